// Stand-in for Unity's immediate-mode GUI (GUI, GUILayout, GUIStyle, GUISkin, GUIStyleState,
// GUILayoutOption, TextAnchor, Font): nothing is drawn; each pass records its labels and buttons,
// and a button the host clicked by its text returns true once.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class Font : Object
	{
	}

	public class GUIStyleState
	{
		public Color textColor { get; set; } = Color.black;
	}

	public class GUIStyle
	{
		public GUIStyleState normal { get; set; } = new GUIStyleState();
		public Font font { get; set; }
		public int fontSize { get; set; }
		public float fixedHeight { get; set; }
		public bool stretchWidth { get; set; } = true;
		public TextAnchor alignment { get; set; }
		public RectOffset margin { get; set; } = new RectOffset();

		public GUIStyle() { }
		public GUIStyle(GUIStyle other)
		{
			if (other == null) return;
			normal = new GUIStyleState { textColor = other.normal.textColor };
			font = other.font; fontSize = other.fontSize; fixedHeight = other.fixedHeight;
			stretchWidth = other.stretchWidth; alignment = other.alignment;
			margin = new RectOffset(other.margin.left, other.margin.right, other.margin.top, other.margin.bottom);
		}
		public static GUIStyle none { get { return new GUIStyle(); } }
	}

	public class GUISkin : ScriptableObject
	{
		public GUIStyle button { get; set; } = new GUIStyle();
	}

	public sealed class GUILayoutOption
	{
	}

	public static class GUI
	{
		static string s_Click;
		static List<string> s_Labels = new List<string>(), s_Buttons = new List<string>();

		/// <summary>Labels (and boxes) drawn by the last OnGUI pass.</summary>
		public static List<string> Labels { get; private set; } = new List<string>();
		/// <summary>Buttons (their text, or their texture's name) drawn by the last OnGUI pass.</summary>
		public static List<string> Buttons { get; private set; } = new List<string>();

		public static GUISkin skin { get; set; } = new GUISkin();
		public static Color color { get; set; } = Color.white;
		public static Color backgroundColor { get; set; } = Color.white;
		public static int depth { get; set; }

		// ---- host side ----
		public static void Click(string label) { s_Click = label; }

		internal static void BeginPass()
		{
			s_Labels = new List<string>();
			s_Buttons = new List<string>();
			KeyCode down = Input.keyDownThisFrame, up = Input.keyUpThisFrame;
			// One event per pass: a key down, else a key up, else Repaint; Unity instead calls
			// OnGUI once per event, with Layout and Repaint passes each frame.
			Event.current = down != KeyCode.None ? new Event { type = EventType.KeyDown, keyCode = down }
				: up != KeyCode.None ? new Event { type = EventType.KeyUp, keyCode = up }
				: new Event { type = EventType.Repaint };
		}

		internal static void EndPass()
		{
			Labels = s_Labels;
			Buttons = s_Buttons;
			if (s_Click != null && s_Buttons.Count > 0)
			{
				Engine.Log("[gui] no button \"" + s_Click + "\"");
				s_Click = null;
			}
		}

		internal static void Clear() { s_Click = null; Labels = new List<string>(); Buttons = new List<string>(); }

		internal static bool ButtonPressed(string text)
		{
			s_Buttons.Add(text);
			if (s_Click == null || s_Click != text) return false;
			s_Click = null;
			Engine.Log("[gui] click " + text);
			return true;
		}
		internal static void AddLabel(string text) { s_Labels.Add(text); }

		// ---- game side ----
		public static bool Button(Rect position, string text, GUIStyle style) { return ButtonPressed(text); }
		public static bool Button(Rect position, Texture image, GUIStyle style) { return ButtonPressed(image == null ? "" : image.name); }
		public static void Label(Rect position, string text) { AddLabel(text); }
		public static void Label(Rect position, string text, GUIStyle style) { AddLabel(text); }
		/// <summary>
		/// Returns the text unchanged, unlike Unity, where typing edits it.
		/// </summary>
		public static string TextField(Rect position, string text, GUIStyle style) { return text; }
		public static void DrawTexture(Rect position, Texture image) { }
		public static void SetNextControlName(string name) { }
		public static void FocusControl(string name) { }
	}

	public static class GUILayout
	{
		/// <summary>
		/// The height is dropped; areas, groups and options do nothing here, unlike Unity's layout.
		/// </summary>
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		/// <summary>
		/// True only on the pass whose button text matches a click the host queued, and never from
		/// the mouse, unlike Unity.
		/// </summary>
		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.ButtonPressed(text); }
		public static void Label(string text, params GUILayoutOption[] options) { GUI.AddLabel(text); }
		public static void Box(string text, params GUILayoutOption[] options) { GUI.AddLabel(text); }
	}
}
