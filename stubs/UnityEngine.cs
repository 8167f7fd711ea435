// Stand-in for the Unity engine (namespace UnityEngine): objects, components, the order of messages,
// coroutines, invokes and scene loads, with only the members the game calls. Host is the part a player
// program drives: it builds scenes, runs frames and feeds input. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName = string.Empty;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		// A destroyed object counts as null, as in Unity.
		public static implicit operator bool(Object o) { return o is not null && !o.destroyed; }
		public static bool operator ==(Object a, Object b) { return ReferenceEquals(a, b) || (!a && !b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return base.Equals(o); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static Object Instantiate(Object original)
		{
			Transform t = original is GameObject ? ((GameObject)original).transform : ((Component)original).transform;
			return Instantiate(original, t.position, t.rotation);
		}

		// Copies the object with its children and components; references inside the copy point at the copies.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			GameObject copy = clone(source, null, copies);
			foreach (KeyValuePair<Object, Object> pair in copies)
				if (pair.Key is Component && !(pair.Key is Transform))
					copyFields(pair.Key, pair.Value, copies);
			copy.name = source.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (GameObject g in copy.tree())
				foreach (MonoBehaviour b in g.behaviours())
					if (!b.awoken && b.gameObject.activeInHierarchy)
						b.wake();
			return copies[original];
		}

		static GameObject clone(GameObject source, Transform parent, Dictionary<Object, Object> copies)
		{
			GameObject g = new GameObject(source.name);
			g.layer = source.layer;
			g.tag = source.tag;
			g.self = source.self;
			g.transform.parent = parent;
			g.transform.position = source.transform.position;
			g.transform.rotation = source.transform.rotation;
			copies[source] = g;
			copies[source.transform] = g.transform;
			foreach (Component c in source.components)
				if (!(c is Transform))
					copies[c] = g.add((Component)Activator.CreateInstance(c.GetType()));
			foreach (Transform child in source.transform)
				clone(child.gameObject, g.transform, copies);
			return g;
		}

		/// <summary>
		/// All instance fields are copied here, private and non-serialized ones too, while Unity's
		/// Instantiate copies only serialized fields and leaves the rest at their defaults.
		/// </summary>
		static void copyFields(Object source, Object copy, Dictionary<Object, Object> copies)
		{
			for (Type t = source.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object value = f.GetValue(source);
					Object inside;
					if (value is Object && copies.TryGetValue((Object)value, out inside))
						value = inside;
					f.SetValue(copy, value);
				}
		}

		/// <summary>
		/// Destruction happens at once here and sends OnDisable but no OnDestroy, while Unity
		/// delays it until after the current Update loop and sends OnDestroy.
		/// </summary>
		public static void Destroy(Object o)
		{
			if (o is GameObject)
				((GameObject)o).destroy();
			else if (o is Component)
			{
				((Component)o).go.components.Remove((Component)o);
				o.destroyed = true;
			}
		}

		/// <summary>
		/// Here a child makes its root object survive loads, while Unity's DontDestroyOnLoad works
		/// only on root objects and warns for a child.
		/// </summary>
		public static void DontDestroyOnLoad(Object o)
		{
			GameObject g = o as GameObject ?? ((Component)o).gameObject;
			while (g.transform.parent is not null)
				g = g.transform.parent.gameObject;
			g.keep = true;
		}
	}

	public class GameObject : Object
	{
		public int layer;
		public string tag = "Untagged";
		internal bool self = true;
		internal bool keep;
		internal List<Component> components = new List<Component>();
		Transform trans;

		public GameObject(string name)
		{
			this.name = name;
			trans = add(new Transform());
			Host.objects.Add(this);
		}

		public Transform transform { get { return trans; } }
		public bool activeSelf { get { return self; } }
		public bool activeInHierarchy { get { return self && !destroyed && (trans.parent is null || trans.parent.gameObject.activeInHierarchy); } }
		public bool active { get { return self; } set { SetActive(value); } }

		internal T add<T>(T c) where T : Component
		{
			c.go = this;
			components.Add(c);
			return c;
		}

		public T AddComponent<T>() where T : Component, new() { return add(new T()); }

		public T GetComponent<T>() where T : Component { return (T)components.Find(c => c is T); }

		internal IEnumerable<MonoBehaviour> behaviours()
		{
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour)
					yield return (MonoBehaviour)c;
		}

		internal List<GameObject> tree()
		{
			List<GameObject> all = new List<GameObject> { this };
			foreach (Transform child in trans)
				all.AddRange(child.gameObject.tree());
			return all;
		}

		/// <summary>
		/// Turning an object on sends no OnEnable here, and its Awake waits for the next frame,
		/// while Unity sends Awake (when due) and OnEnable inside SetActive(true).
		/// </summary>
		public void SetActive(bool value)
		{
			if (value || !activeInHierarchy)
			{
				self = value;
				return;
			}
			List<GameObject> was = tree().FindAll(g => g.activeInHierarchy);
			self = false;
			Host.disabled(was);
		}

		internal void destroy()
		{
			if (destroyed)
				return;
			List<GameObject> all = tree();
			List<GameObject> was = all.FindAll(g => g.activeInHierarchy);
			foreach (GameObject g in all)
			{
				g.destroyed = true;
				g.components.ForEach(c => c.destroyed = true);
				Host.objects.Remove(g);
			}
			trans.parent = null;
			Host.disabled(was);
		}

		// Calls the method of that name, private too, on this object's behaviours.
		public void SendMessage(string method, object value = null)
		{
			bool received = false;
			foreach (MonoBehaviour b in behaviours())
				received |= b.send(method, value);
			if (!received)
				Debug.Log("SendMessage " + method + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			return Host.objects.Find(g => g.name == name && g.activeInHierarchy);
		}

		/// <summary>
		/// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Host.objects.FindAll(g => g.tag == tag && g.activeInHierarchy).ToArray();
		}
	}

	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }

		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
	}

	public class Transform : Component, IEnumerable
	{
		/// <summary>
		/// Positions are world values only, so a child stays put when its parent moves, unlike
		/// Unity, where children follow their parent.
		/// </summary>
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		Transform parentTransform;
		List<Transform> children = new List<Transform>();

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if (parentTransform is not null)
					parentTransform.children.Remove(this);
				parentTransform = value;
				if (value is not null)
					value.children.Add(this);
			}
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForEndOfFrame
	{
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken, started;
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal void wake()
		{
			awoken = true;
			send("Awake");
		}

		internal bool send(string method, object value = null)
		{
			MethodInfo m;
			(Type, string) key = (GetType(), method);
			if (!methods.TryGetValue(key, out m))
				methods[key] = m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null)
				return false;
			m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
			return true;
		}

		// Runs to the first yield at once; an inactive object starts none.
		public void StartCoroutine(IEnumerator routine)
		{
			if (gameObject.activeInHierarchy)
				Host.step(new Host.Routine { owner = this, routine = routine });
		}

		public void InvokeRepeating(string method, float delay, float rate)
		{
			Host.invokes.Add(new Host.Invoke { owner = this, method = method, next = Time.time + delay, rate = rate });
		}

		public void CancelInvoke(string method)
		{
			Host.invokes.RemoveAll(v => v.owner == this && v.method == method);
		}
	}

	public static class Host
	{
		internal class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator routine;
			public int frame;
			public float until;
			public bool endOfFrame;
		}

		internal class Invoke
		{
			public MonoBehaviour owner;
			public string method;
			public float next, rate;
		}

		public const float frameTime = 1f / 60f;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Routine> routines = new List<Routine>();
		internal static List<Invoke> invokes = new List<Invoke>();
		internal static int pendingLevel = -1;
		internal static bool quit;
		static double time;

		/// <summary>Builds scene n: what Unity does from the scene files.</summary>
		public static Action<int> buildScene;

		internal static void reset()
		{
			foreach (GameObject g in objects.ToArray())
				g.destroy();
			routines.Clear();
			invokes.Clear();
			PlayerPrefs.values.Clear();
			Random.generator = new System.Random(1);
			time = Time.time = 0;
			Time.frameCount = 0;
			Time.timeScale = 1;
			AudioListener.volume = 1;
			Input.acceleration = Input.mousePosition = Vector3.zero;
			pendingLevel = -1;
			quit = false;
		}

		/// <summary>Takes a prefab out of the scene: it gets no messages and is found by no search.</summary>
		internal static void asset(GameObject prefab)
		{
			foreach (GameObject g in prefab.tree())
				objects.Remove(g);
		}

		internal static void load(int level)
		{
			pendingLevel = -1;
			foreach (GameObject g in objects.ToArray())
				if (g.transform.parent is null && !g.keep)
					g.destroy();
			Application.loadedLevel = level;
			buildScene(level);
		}

		internal static void disabled(List<GameObject> was)
		{
			foreach (GameObject g in was)
				foreach (MonoBehaviour b in g.behaviours())
					b.send("OnDisable");
			routines.RemoveAll(r => !r.owner.gameObject.activeInHierarchy);
			invokes.RemoveAll(v => !v.owner.gameObject.activeInHierarchy);
		}

		internal static void step(Routine r)
		{
			routines.Remove(r);
			if (!r.routine.MoveNext() || !r.owner.gameObject.activeInHierarchy)
				return;
			object wait = r.routine.Current;
			r.frame = Time.frameCount;
			r.until = wait is WaitForSeconds ? Time.time + ((WaitForSeconds)wait).seconds : 0;
			r.endOfFrame = wait is WaitForEndOfFrame;
			routines.Add(r);
		}

		static void each(Action<MonoBehaviour> act)
		{
			foreach (GameObject g in objects.ToArray())
				foreach (MonoBehaviour b in g.behaviours())
					if (b.gameObject.activeInHierarchy && !b.destroyed)
						act(b);
		}

		static void tick(bool endOfFrame)
		{
			if (!endOfFrame)
				foreach (Invoke v in invokes.ToArray())
					if (invokes.Contains(v) && Time.time >= v.next)
					{
						v.next += v.rate;
						v.owner.send(v.method);
					}
			foreach (Routine r in routines.ToArray())
				if (routines.Contains(r) && r.endOfFrame == endOfFrame && (endOfFrame || (r.frame < Time.frameCount && Time.time >= r.until)))
					step(r);
		}

		/// <summary>One frame: Awake, Start, Update, invokes and coroutines, LateUpdate, OnGUI, the end of the frame, a pending scene load.</summary>
		public static void frame()
		{
			Time.frameCount++;
			Time.deltaTime = frameTime * Time.timeScale;
			time += Time.deltaTime;
			Time.time = (float)time;
			each(b => { if (!b.awoken) b.wake(); });
			each(b => { if (!b.started) { b.started = true; b.send("Start"); } });
			each(b => b.send("Update"));
			tick(false);
			each(b => b.send("LateUpdate"));
			gui();
			tick(true);
			Input.escape = false;
			if (pendingLevel >= 0)
				load(pendingLevel);
		}

		internal static void gui()
		{
			GUI.drawn.Clear();
			each(b => b.send("OnGUI"));
		}

		/// <summary>A click at x, y from the top left: an event pass of OnGUI, then a repaint.</summary>
		internal static void click(float x, float y)
		{
			GUI.click = new Vector2(x, y);
			gui();
			GUI.click = null;
			gui();
		}

		/// <summary>A press held at x, y from the top left, or none.</summary>
		internal static void press(Vector2? at)
		{
			GUI.held = at;
			Input.fire1 = at.HasValue;
			if (at.HasValue)
				Input.mousePosition = new Vector3(at.Value.x, Screen.height - at.Value.y, 0);
		}
	}
}
