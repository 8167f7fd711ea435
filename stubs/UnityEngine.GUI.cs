// Stand-in for Unity's immediate-mode GUI (namespace UnityEngine): nothing is drawn; each pass keeps
// what it drew for the host to print. A Button is true in the pass where the host's click lands in it,
// a RepeatButton while the host's press is held there.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture2D : Object
	{
	}

	public class GUIStyle
	{
	}

	public class GUISkin : Object
	{
		public GUIStyle[] customStyles;
	}

	public class GUIContent
	{
		public string text = string.Empty;
		public Texture2D image;
	}

	public static class GUI
	{
		public static GUISkin skin;
		internal static Vector2? click, held;
		internal static List<string> drawn = new List<string>();
		static Vector2 group;

		static Rect draw(string kind, Rect r, string text, Texture2D image)
		{
			r = new Rect(r.x + group.x, r.y + group.y, r.width, r.height);
			drawn.Add(kind + " " + r.x + "," + r.y + " " + r.width + "x" + r.height
				+ (string.IsNullOrEmpty(text) ? "" : " \"" + text.Replace("\n", " | ") + "\"") + (image ? " " + image.name : ""));
			return r;
		}

		static bool at(Rect r, Vector2? point) { return point.HasValue && r.Contains(point.Value); }

		public static void Label(Rect position, string text, GUIStyle style = null) { draw("label", position, text, null); }
		public static bool Button(Rect position, string text, GUIStyle style) { return at(draw("button", position, text, null), click); }
		public static bool Button(Rect position, GUIContent content) { return at(draw("button", position, content.text, content.image), click); }
		public static bool RepeatButton(Rect position, string text, GUIStyle style) { return at(draw("repeat", position, text, null), held); }
		public static void BeginGroup(Rect position, GUIStyle style) { group = new Vector2(position.x, position.y); }
		public static void EndGroup() { group = new Vector2(0, 0); }
	}
}
