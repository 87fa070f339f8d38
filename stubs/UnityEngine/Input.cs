// Stand-in for Unity's Input, Touch, KeyCode, Event, Screen, Resolution and TouchScreenKeyboard:
// the host feeds mouse, keys, touches and keyboard text; edges last one frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, KeypadEnter = 271, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		Menu = 319, Mouse0 = 323
	}

	public struct Touch
	{
		public Vector2 position { get; set; }
	}

	public static class Input
	{
		static readonly Queue<(int kind, Vector3 pos)> s_Pending = new Queue<(int, Vector3)>();
		static readonly Queue<KeyCode> s_PendingKeys = new Queue<KeyCode>();
		static bool s_Held, s_Down, s_Up;
		static KeyCode s_KeyDown, s_KeyUp;
		static int s_PendingTouches, s_Touches;
		static Vector3 s_Delta;

		public static Vector3 mousePosition { get; private set; }

		// ---- host side ----
		public static void Press(Vector3 screenPos) { s_Pending.Enqueue((1, screenPos)); }
		public static void Move(Vector3 screenPos) { s_Pending.Enqueue((0, screenPos)); }
		public static void Release() { s_Pending.Enqueue((2, mousePosition)); }
		public static void Key(KeyCode k) { s_PendingKeys.Enqueue(k); }
		public static void SetTouches(int count) { s_PendingTouches = count; }

		internal static void Clear()
		{
			s_Pending.Clear(); s_PendingKeys.Clear();
			s_Held = s_Down = s_Up = false;
			s_KeyDown = s_KeyUp = KeyCode.None;
			s_PendingTouches = s_Touches = 0;
			mousePosition = Vector3.zero;
		}

		// One button edge per frame: a press and a release queued together land on two frames.
		internal static void BeginFrame()
		{
			s_Down = s_Up = false;
			Vector3 before = mousePosition;
			while (s_Pending.Count > 0)
			{
				var (kind, pos) = s_Pending.Peek();
				if (kind != 0 && (s_Down || s_Up)) break;
				s_Pending.Dequeue();
				if (kind == 2) { s_Up = s_Held; s_Held = false; continue; }
				mousePosition = pos;
				if (kind == 1) { s_Down = !s_Held; s_Held = true; }
			}
			s_Delta = mousePosition - before;
			s_KeyUp = s_KeyDown;
			s_KeyDown = s_PendingKeys.Count > 0 ? s_PendingKeys.Dequeue() : KeyCode.None;
			if (s_KeyDown == KeyCode.Escape && AndroidJavaObject.BackKey()) s_KeyDown = KeyCode.None;	// a video in front takes it
			s_Touches = s_PendingTouches;
			s_PendingTouches = 0;
		}

		internal static KeyCode keyDownThisFrame { get { return s_KeyDown; } }
		internal static KeyCode keyUpThisFrame { get { return s_KeyUp; } }

		// ---- game side ----
		public static bool GetMouseButton(int button) { return button == 0 && s_Held; }
		/// <summary>
		/// Only button 0 is tracked; any other index reads false, unlike Unity.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_Down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_Up; }
		/// <summary>
		/// The key queued by the host goes down for one frame and counts as released the next,
		/// since no key can be held here.
		/// </summary>
		public static bool GetKeyUp(KeyCode key) { return key != KeyCode.None && s_KeyUp == key; }
		// "Mouse X" / "Mouse Y": the pointer's move this frame in pixels times Unity's default sensitivity 0.1.
		public static float GetAxis(string axisName) { return axisName == "Mouse X" ? s_Delta.x * 0.1f : axisName == "Mouse Y" ? s_Delta.y * 0.1f : 0f; }
		public static Touch[] touches
		{
			get
			{
				// Touches carry only a position, all equal to the mouse position, and last only
				// the one frame the host set them for; Unity gives each touch its own finger,
				// phase and position.
				return Enumerable.Range(0, s_Touches)
					.Select(i => new Touch { position = mousePosition }).ToArray();
			}
		}
	}

	public enum EventType { MouseDown = 0, MouseUp = 1, MouseDrag = 3, KeyDown = 4, KeyUp = 5, Repaint = 7, Layout = 8 }

	public class Event
	{
		public EventType type { get; set; }
		public KeyCode keyCode { get; set; }
		public static Event current { get; internal set; } = new Event { type = EventType.Repaint };
	}

	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public static class Screen
	{
		public static int width { get; set; } = 1024;
		public static int height { get; set; } = 768;
		public static float dpi { get; set; } = 160f;
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			// Ignores fullscreen and changes the size at once; Unity applies a new resolution when
			// the current frame ends.
			Screen.width = width;
			Screen.height = height;
		}
	}

	public enum TouchScreenKeyboardType { Default = 0, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }

	public class TouchScreenKeyboard
	{
		static TouchScreenKeyboard s_Last;

		public string text { get; set; }
		public bool active { get; set; }
		public bool done { get; private set; }
		public bool wasCanceled { get; private set; }
		public TouchScreenKeyboardType type { get; private set; }
		bool m_Visible;

		public TouchScreenKeyboard(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure, bool alert, string textPlaceholder)
		{
			this.text = text ?? "";
			type = keyboardType;
			active = m_Visible = true;
			// as in Unity, making one opens it (Open only calls this)
			s_Last = this;
			Engine.Log("[keyboard] open \"" + this.text + "\"");
		}

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure, bool alert, string textPlaceholder)
		{
			return new TouchScreenKeyboard(text, keyboardType, autocorrection, multiline, secure, alert, textPlaceholder);
		}
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType)
		{
			return Open(text, keyboardType, true, false, false, false, "");
		}

		public static bool visible { get { return s_Last != null && s_Last.m_Visible; } }

		// ---- host side ----
		public static TouchScreenKeyboard Current { get { return s_Last != null && s_Last.m_Visible ? s_Last : null; } }
		public static void Type(string s)
		{
			if (Current == null) { Engine.Log("[keyboard] no keyboard open"); return; }
			Current.text = s;
		}
		public static void Submit()
		{
			TouchScreenKeyboard k = Current;
			if (k == null) { Engine.Log("[keyboard] no keyboard open"); return; }
			k.done = true;
			k.m_Visible = false;
			Engine.Log("[keyboard] done \"" + k.text + "\"");
		}
		internal static void Clear() { s_Last = null; }
	}
}
