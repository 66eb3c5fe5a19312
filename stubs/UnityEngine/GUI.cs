// Stand-in for Unity's immediate-mode GUI. Nothing is drawn: each control is recorded for the host
// (UnityStandIn.Host.Controls), a click the host queued makes the button under it return true, and
// text the host typed at a point is what the text field there returns.
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class GUIStyle
	{
		public int fontSize;
		public RectOffset padding = new RectOffset();
		public TextAnchor alignment;

		public GUIStyle() { }
		public GUIStyle(GUIStyle other)
		{
			fontSize = other.fontSize;
			padding = new RectOffset { left = other.padding.left, right = other.padding.right, top = other.padding.top, bottom = other.padding.bottom };
			alignment = other.alignment;
		}
	}

	public class GUISkin
	{
		public GUIStyle box = new GUIStyle();
		public GUIStyle button = new GUIStyle();
		public GUIStyle label = new GUIStyle();
		public GUIStyle textField = new GUIStyle();
	}

	public static class GUI
	{
		static readonly Stack<Vector2> groups = new Stack<Vector2>();
		public static GUISkin skin = new GUISkin();

		public static void BeginGroup(Rect position)
		{
			var offset = groups.Count > 0 ? groups.Peek() : new Vector2();
			groups.Push(new Vector2(offset.x + position.x, offset.y + position.y));
		}

		public static void EndGroup() { groups.Pop(); }

		static Rect Draw(string kind, Rect position, string text)
		{
			var offset = groups.Count > 0 ? groups.Peek() : new Vector2();
			var screen = new Rect(position.x + offset.x, position.y + offset.y, position.width, position.height);
			Host.drawn.Add(new Control { kind = kind, text = text, rect = screen });
			return screen;
		}

		/// <summary>
		/// This stub ignores the style argument of every control, while Unity draws Box, Label,
		/// Button and TextField with the style they are given.
		/// </summary>
		public static void Box(Rect position, string text, GUIStyle style) { Draw("Box", position, text); }
		public static void Label(Rect position, string text) { Draw("Label", position, text); }
		public static void Label(Rect position, string text, GUIStyle style) { Draw("Label", position, text); }

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			var screen = Draw("Button", position, text);
			if (Host.clickAt == null || !screen.Contains(Host.clickAt.Value)) return false;
			Host.clickAt = null;
			return true;
		}

		public static string TextField(Rect position, string text, GUIStyle style)
		{
			var screen = Draw("TextField", position, text);
			return Host.typedAt != null && screen.Contains(Host.typedAt.Value) ? Host.typedText : text;
		}
	}
}
