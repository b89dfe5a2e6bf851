// Stand-in for the Unity 4 engine (UnityEngine.dll), which is absent here: the immediate-mode GUI.
// Nothing is drawn; each Repaint records what it would draw (kind, screen rect, text or texture
// name) for the host to read. Buttons answer the MouseUp inside their rect, once per click.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum EventType { MouseDown = 0, MouseUp = 1, MouseDrag = 3, KeyDown = 4, KeyUp = 5, Repaint = 7, Layout = 8, Used = 12, Ignore = 11 }

	public class Event
	{
		internal Vector2 screenMouse;
		public static Event current { get; internal set; }
		public EventType type;
		public Vector2 delta;
		public int button;
		// Relative to the innermost group, as in Unity.
		public Vector2 mousePosition { get { return screenMouse - GUI.Offset; } set { screenMouse = value + GUI.Offset; } }
		public void Use () { type = EventType.Used; }
	}

	public enum ScaleMode { StretchToFill, ScaleToFit }

	public class GUIContent
	{
		public string text = "";
		public static GUIContent none { get { return new GUIContent (""); } }
		public GUIContent () { }
		public GUIContent (string text) { this.text = text ?? ""; }
	}

	[Serializable]
	public class GUIStyleState
	{
		public Texture2D background;
	}

	[Serializable]
	public class GUIStyle
	{
		public string name = "";
		public GUIStyleState normal = new GUIStyleState (), onActive = new GUIStyleState ();
		public RectOffset border = new RectOffset (), padding = new RectOffset ();
		public Font font;
		public int fontSize;
		public TextAnchor alignment;
		public bool wordWrap;
		public Vector2 contentOffset;

		public GUIStyle () { }
		public GUIStyle (GUIStyle other)
		{
			name = other.name;
			normal = Copy (other.normal); onActive = Copy (other.onActive);
			border = Copy (other.border); padding = Copy (other.padding);
			font = other.font; fontSize = other.fontSize; alignment = other.alignment;
			wordWrap = other.wordWrap; contentOffset = other.contentOffset;
		}
		static GUIStyleState Copy (GUIStyleState s) { return new GUIStyleState { background = s.background }; }
		static RectOffset Copy (RectOffset r) { return new RectOffset (r.left, r.right, r.top, r.bottom); }

		public static GUIStyle none { get { return new GUIStyle { name = "none" }; } }
		public static implicit operator GUIStyle (string name) { return GUI.skin.GetStyle (name); }

		int Size { get { return fontSize > 0 ? fontSize : 14; } }
		public float lineHeight { get { return (float)Math.Round (Size * 1.2f); } }
		// Text is measured at half the font size a character: there are no glyphs here.
		public Vector2 CalcSize (GUIContent content)
		{
			float w = 0;
			string[] lines = content.text.Split ('\n');
			foreach (string line in lines)
				w = Math.Max (w, line.Length * Size * 0.5f);
			return new Vector2 (w + padding.horizontal, lines.Length * lineHeight + padding.vertical);
		}
		public void CalcMinMaxWidth (GUIContent content, out float minWidth, out float maxWidth)
		{
			maxWidth = CalcSize (content).x;
			float longestWord = 0;
			foreach (string word in content.text.Split (' ', '\n'))
				longestWord = Math.Max (longestWord, word.Length * Size * 0.5f);
			minWidth = wordWrap ? longestWord + padding.horizontal : maxWidth;
		}
		// Where the text's character at index stands, measured as CalcSize measures.
		public Vector2 GetCursorPixelPosition (Rect position, GUIContent content, int cursorStringIndex)
		{
			string before = content.text.Substring (0, Math.Min (cursorStringIndex, content.text.Length));
			int line = before.Split ('\n').Length - 1;
			int column = before.Length - before.LastIndexOf ('\n') - 1;
			string[] lines = content.text.Split ('\n');
			float lineWidth = lines [line].Length * Size * 0.5f, inner = position.width - padding.horizontal;
			float x = alignment == TextAnchor.UpperCenter || alignment == TextAnchor.MiddleCenter || alignment == TextAnchor.LowerCenter ? (inner - lineWidth) / 2f
				: alignment == TextAnchor.UpperRight || alignment == TextAnchor.MiddleRight || alignment == TextAnchor.LowerRight ? inner - lineWidth : 0f;
			return new Vector2 (position.x + padding.left + x + column * Size * 0.5f, position.y + padding.top + line * lineHeight);
		}
		public void Draw (Rect position, string text, bool isHover, bool isActive, bool on, bool hasKeyboardFocus) { Draw (position, new GUIContent (text), isHover, isActive, on, hasKeyboardFocus); }
		/// <summary>
		/// Draws as a plain label through GUI.Label, recording the normal background and the text;
		/// the hover, active, on and focus flags are ignored, while Unity picks the style state
		/// that matches them.
		/// </summary>
		public void Draw (Rect position, GUIContent content, bool isHover, bool isActive, bool on, bool hasKeyboardFocus) { GUI.Label (position, content, this); }
		public float CalcHeight (GUIContent content, float width)
		{
			float inner = Math.Max (1f, width - padding.horizontal);
			int lines = 0;
			foreach (string line in content.text.Split ('\n'))
				lines += wordWrap ? Math.Max (1, (int)Math.Ceiling (line.Length * Size * 0.5f / inner)) : 1;
			return lines * lineHeight + padding.vertical;
		}
	}

	public class GUISkin : ScriptableObject
	{
		public GUIStyle box = new GUIStyle { name = "box" }, button = new GUIStyle { name = "button" }, label = new GUIStyle { name = "label" };
		public GUIStyle textField = new GUIStyle { name = "textfield" }, window = new GUIStyle { name = "window" }, scrollView = new GUIStyle { name = "scrollview" };
		public GUIStyle horizontalScrollbar = new GUIStyle { name = "horizontalscrollbar" }, verticalScrollbar = new GUIStyle { name = "verticalscrollbar" };
		public GUIStyle[] customStyles = new GUIStyle[0];

		public GUIStyle FindStyle (string styleName)
		{
			foreach (GUIStyle s in new[] { box, button, label, textField, window, scrollView, horizontalScrollbar, verticalScrollbar })
				if (string.Equals (s.name, styleName, StringComparison.OrdinalIgnoreCase))
					return s;
			foreach (GUIStyle s in customStyles)
				if (s != null && string.Equals (s.name, styleName, StringComparison.OrdinalIgnoreCase))
					return s;
			return null;
		}
		public GUIStyle GetStyle (string styleName)
		{
			GUIStyle s = FindStyle (styleName);
			if (s == null) {
				Debug.LogWarning ("Unable to find style '" + styleName + "' in skin '" + name + "'");
				return GUIStyle.none;
			}
			return s;
		}
	}

	public class GUI
	{
		static readonly GUISkin defaultSkin = new GUISkin { name = "default" };
		static readonly List<Rect> groups = new List<Rect> ();
		static GUISkin currentSkin;
		public static Color color = Color.white, backgroundColor = Color.white, contentColor = Color.white;
		public static bool enabled = true, changed;
		public static GUISkin skin { get { return currentSkin ?? defaultSkin; } set { currentSkin = value; } }

		internal static Vector2 Offset {
			get {
				Vector2 o = Vector2.zero;
				foreach (Rect r in groups)
					o += r.position;
				return o;
			}
		}
		internal static void ResetState ()
		{
			color = backgroundColor = contentColor = Color.white;
			enabled = true;
			currentSkin = null;
			groups.Clear ();
		}
		internal static Rect ToScreen (Rect r) { Vector2 o = Offset; return new Rect (r.x + o.x, r.y + o.y, r.width, r.height); }
		internal static void Record (string kind, Rect screenRect, string content)
		{
			if (Event.current != null && Event.current.type == EventType.Repaint)
				Host.Drawn.Add (new Host.DrawCall { kind = kind, rect = screenRect, content = content });
		}
		static void Draw (string kind, Rect position, GUIContent content, GUIStyle style)
		{
			if (Event.current == null || Event.current.type != EventType.Repaint)
				return;
			Rect r = ToScreen (position);
			if (style != null && style.normal.background != null)
				Record ("texture", r, style.normal.background.name);
			if (!string.IsNullOrEmpty (content.text))
				Record (kind, r, content.text);
		}

		public static void Label (Rect position, string text) { Label (position, new GUIContent (text), skin.label); }
		public static void Label (Rect position, string text, GUIStyle style) { Label (position, new GUIContent (text), style); }
		public static void Label (Rect position, GUIContent content, GUIStyle style) { Draw ("label", position, content, style); }

		public static void Box (Rect position, string text, GUIStyle style) { Box (position, new GUIContent (text), style); }
		public static void Box (Rect position, GUIContent content, GUIStyle style) { Draw ("box", position, content, style); }

		public static bool Button (Rect position, string text) { return Button (position, new GUIContent (text), skin.button); }
		public static bool Button (Rect position, string text, GUIStyle style) { return Button (position, new GUIContent (text), style); }
		public static bool Button (Rect position, GUIContent content) { return Button (position, content, skin.button); }
		public static bool Button (Rect position, GUIContent content, GUIStyle style)
		{
			Event e = Event.current;
			if (e == null)
				return false;
			if (e.type == EventType.Repaint) {
				Rect r = ToScreen (position);
				if (style != null && style.normal.background != null)
					Record ("texture", r, style.normal.background.name);
				Record ("button", r, content.text);
				return false;
			}
			// Any MouseUp inside the rect clicks, even if the press began elsewhere, whereas
			// Unity's button clicks only when the MouseDown also hit it; the rect and the mouse
			// are both group-relative here.
			if (!enabled || !position.Contains (e.mousePosition))
				return false;
			if (e.type == EventType.MouseDown) {
				e.Use ();
			} else if (e.type == EventType.MouseUp) {
				e.Use ();
				changed = true;
				return true;
			}
			return false;
		}

		public static void DrawTexture (Rect position, Texture image) { DrawTexture (position, image, ScaleMode.StretchToFill, true, 0f); }
		public static void DrawTexture (Rect position, Texture image, ScaleMode scaleMode) { DrawTexture (position, image, scaleMode, true, 0f); }
		/// <summary>
		/// scaleMode, alphaBlend and imageAspect are ignored and the whole rect is recorded, where
		/// Unity would fit or crop the image by scaleMode.
		/// </summary>
		public static void DrawTexture (Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect)
		{
			Record ("texture", ToScreen (position), image == null ? null : image.name);
		}
		/// <summary>
		/// texCoords are ignored: the whole texture and rect are recorded.
		/// </summary>
		public static void DrawTextureWithTexCoords (Rect position, Texture image, Rect texCoords) { DrawTexture (position, image); }

		public static void BeginGroup (Rect position) { BeginGroup (position, GUIContent.none, GUIStyle.none); }
		public static void BeginGroup (Rect position, GUIStyle style) { BeginGroup (position, GUIContent.none, style); }
		public static void BeginGroup (Rect position, string text) { BeginGroup (position, new GUIContent (text), GUIStyle.none); }
		public static void BeginGroup (Rect position, string text, GUIStyle style) { BeginGroup (position, new GUIContent (text), style); }
		/// <summary>
		/// Only offsets later controls by the group's origin; nothing is clipped to the group rect
		/// as in Unity.
		/// </summary>
		public static void BeginGroup (Rect position, GUIContent content, GUIStyle style)
		{
			Draw ("label", position, content, style);
			groups.Add (position);
		}
		public static void EndGroup ()
		{
			if (groups.Count > 0)
				groups.RemoveAt (groups.Count - 1);
		}

		/// <summary>
		/// No scroll bars are drawn or answered and nothing is clipped: the view is a group shifted
		/// by the scroll position, which comes back unchanged.
		/// </summary>
		public static Vector2 BeginScrollView (Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical)
		{
			groups.Add (new Rect (position.x - scrollPosition.x, position.y - scrollPosition.y, viewRect.width, viewRect.height));
			return scrollPosition;
		}
		public static Vector2 BeginScrollView (Rect position, Vector2 scrollPosition, Rect viewRect, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar)
		{
			return BeginScrollView (position, scrollPosition, viewRect, false, false);
		}
	}

	public sealed class GUILayoutOption
	{
	}

	// Lays its labels out top-down from the group's origin.
	public class GUILayout
	{
		static float y;
		internal static void ResetState () { y = 0; }
		/// <summary>
		/// Both do nothing here: labels still stack at x 0 from the group's top, each as tall as
		/// CalcSize gives, and layout options are ignored.
		/// </summary>
		public static void BeginVertical (GUIStyle style, params GUILayoutOption[] options) { }
		public static void EndVertical () { }
		public static void Label (string text, params GUILayoutOption[] options) { Label (text, GUI.skin.label, options); }
		public static void Label (string text, GUIStyle style, params GUILayoutOption[] options)
		{
			GUIContent c = new GUIContent (text);
			Vector2 size = style.CalcSize (c);
			GUI.Label (new Rect (0, y, size.x, size.y), c, style);
			y += size.y;
		}
	}
}
