// Stand-in for Unity's time, input, screen, scenes, resources, saved settings, log, web requests,
// sound, camera and physics parts (namespace UnityEngine): state only, with no device behind it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;

namespace UnityEngine
{
	public static class Time
	{
		public static float time;
		public static float deltaTime;
		public static float timeScale = 1;
		internal static int frameCount;
		/// <summary>
		/// Returns deltaTime unchanged, where Unity smooths it over recent frames.
		/// </summary>
		public static float smoothDeltaTime { get { return deltaTime; } }
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
	}

	public enum KeyCode { Escape }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 deltaPosition;
		public float deltaTime;
	}

	public static class Input
	{
		internal static bool escape, fire1;
		public static Vector3 mousePosition;
		public static Vector3 acceleration;
		public static int touchCount { get { return 0; } }
		public static Touch GetTouch(int index) { return new Touch(); }
		/// <summary>
		/// Ignores which key is asked and returns the escape flag, where Unity is true only in the
		/// frame that key went down.
		/// </summary>
		public static bool GetKeyDown(KeyCode key) { return escape; }
		public static bool GetButton(string button) { return button == "Fire1" && fire1; }
	}

	public static class Application
	{
		public static int loadedLevel;
		public static void LoadLevel(int level) { Host.pendingLevel = level; }
		public static void Quit() { Host.quit = true; }
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public static class Resources
	{
		// Resources/<name>.txt beside the program.
		public static Object Load(string name, Type type)
		{
			// The type argument is ignored and only a .txt file beside the program is read as a
			// TextAsset. Unity loads assets packed under Resources and filters them by type.
			string path = Path.Combine(AppContext.BaseDirectory, "Resources", name + ".txt");
			return File.Exists(path) ? new TextAsset { name = name, text = File.ReadAllText(path) } : null;
		}
	}

	// Kept in memory for the run.
	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> values = new Dictionary<string, object>();
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static int GetInt(string key, int fallback = 0) { return HasKey(key) ? (int)values[key] : fallback; }
		public static string GetString(string key, string fallback = "") { return HasKey(key) ? (string)values[key] : fallback; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	// A real HTTP GET, finished before the frame goes on.
	public class WWW
	{
		static HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		public string text = string.Empty;
		public string error;

		public WWW(string url)
		{
			try
			{
				text = client.GetStringAsync(url).GetAwaiter().GetResult();
			}
			catch (Exception e)
			{
				error = e.GetBaseException().Message;
			}
		}

		public bool isDone { get { return true; } }
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
	}

	public class AudioClip : Object
	{
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class AudioSource : Component
	{
		public AudioClip clip;
		public bool loop;
		public bool isPlaying;
		public void Play() { isPlaying = true; }
		public void Pause() { isPlaying = false; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { }
	}

	public class Camera : Component
	{
		public static Camera mainCamera
		{
			get
			{
				GameObject main = Host.objects.Find(g => g.tag == "MainCamera" && g.activeInHierarchy);
				return main ? main.GetComponent<Camera>() : null;
			}
		}
	}

	public class Collider : Component
	{
	}

	public class ParticleEmitter : Component
	{
		public bool emit;
	}

	public class Material : Object
	{
	}
}
