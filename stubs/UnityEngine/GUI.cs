// Stands in for the Unity engine: the immediate-mode GUI that OnGUI calls. GUI coordinates run from the top left.
// A button is pressed when this frame's tap ends in its rect; what was drawn is kept for the host to print.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Records each drawn widget, shifted by open groups, and answers input from the host's click,
	/// held point and typed text.
	/// </summary>
	public class GUIStyle
	{
		public int fontSize;

		/// <summary>
		/// Any name gives a new default style, unlike Unity, which looks it up in the current skin.
		/// </summary>
		public static implicit operator GUIStyle(string name) { return new GUIStyle(); }
	}

	public static class GUI
	{
		public static Color color = Color.white;

		internal static List<string> drawn = new List<string>();
		internal static Vector2? click, held;
		internal static string typed;
		static Rect? focus;
		static Stack<Vector2> groups = new Stack<Vector2>();
		static Vector2 offset;

		internal static void BeginFrame()
		{
			drawn.Clear();
			groups.Clear();
			offset = Vector2.zero;
			color = Color.white;
		}

		static Rect Place(Rect r) { return new Rect(r.x + offset.x, r.y + offset.y, r.width, r.height); }

		static void Draw(string kind, Rect r, string content) { drawn.Add(kind + " " + r + (content == null ? "" : " \"" + content + "\"")); }

		public static bool Button(Rect position, string text)
		{
			Rect r = Place(position);
			Draw("Button", r, text);
			return click.HasValue && r.Contains(click.Value);
		}

		public static bool RepeatButton(Rect position, Texture image, GUIStyle style)
		{
			Rect r = Place(position);
			Draw("RepeatButton", r, image == null ? "" : image.name);
			return held.HasValue && r.Contains(held.Value);
		}

		public static string TextField(Rect position, string text, int maxLength)
		{
			Rect r = Place(position);
			if (click.HasValue && r.Contains(click.Value)) focus = r;
			if (typed != null && focus == r) {
				text = typed.Length > maxLength ? typed.Substring(0, maxLength) : typed;
				typed = null;
			}
			Draw("TextField", r, text);
			return text;
		}

		public static void Label(Rect position, string text) { Draw("Label", Place(position), text); }

		public static void DrawTexture(Rect position, Texture image) { Draw("Texture", Place(position), image == null ? "" : image.name); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { DrawTexture(position, image); }

		public static void BeginGroup(Rect position)
		{
			groups.Push(offset);
			offset = new Vector2(offset.x + position.x, offset.y + position.y);
		}

		public static void EndGroup() { offset = groups.Count > 0 ? groups.Pop() : Vector2.zero; }
	}
}
