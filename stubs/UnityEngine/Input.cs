// Stand-in for the Unity engine's Input, Touch, TouchScreenKeyboard and immediate-mode GUI, fed by the player's typed commands.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's touch, key, on-screen keyboard and immediate-mode GUI input, with state set
	/// between frames and cleared each frame, and does less than Unity where noted below.
	/// </summary>
	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled,
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public TouchPhase phase { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
	}

	public enum KeyCode
	{
		None,
		Backspace = 8,
		Return = 13,
		Escape = 27,
		Space = 32,
		RightShift = 303,
		LeftShift = 304,
		RightAlt = 307,
		LeftAlt = 308,
		Menu = 319,
	}

	public static class Input
	{
		private static Touch[] _touches = new Touch[0];
		private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
		private static bool mouseHeld, mouseDown, mouseUp;

		public static Touch[] touches { get { return (Touch[])_touches.Clone(); } }
		public static int touchCount { get { return _touches.Length; } }
		public static Vector3 mousePosition { get; private set; }
		public static string inputString { get; internal set; }

		/// <summary>
		/// Only the left button (0) is tracked here, so buttons 1 and 2 always give false, unlike
		/// Unity, which reports the right and middle mouse buttons.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }

		/// <summary>
		/// The one finger of the player for the next frame; the mouse follows it, as on a device.
		/// </summary>
		internal static void SetFinger(TouchPhase phase, Vector2 position)
		{
			Vector2 last = _touches.Length > 0 ? _touches[0].position : position;
			Touch t = new Touch();
			t.fingerId = 0;
			t.phase = phase;
			t.position = position;
			t.deltaPosition = phase == TouchPhase.Began ? Vector2.zero : position - last;
			t.deltaTime = Time.FrameSeconds;
			_touches = new Touch[] { t };
			mousePosition = position;
			mouseDown = phase == TouchPhase.Began;
			mouseUp = phase == TouchPhase.Ended;
			mouseHeld = phase != TouchPhase.Ended;
		}

		internal static void PressKey(KeyCode key, bool pressed)
		{
			if (pressed)
			{
				held.Add(key);
				down.Add(key);
			}
			else
			{
				held.Remove(key);
				up.Add(key);
			}
		}

		/// <summary>
		/// A finger that has ended leaves the screen; key presses and releases last one frame.
		/// </summary>
		internal static void EndFrame()
		{
			if (_touches.Length > 0 && _touches[0].phase == TouchPhase.Ended)
			{
				_touches = new Touch[0];
			}
			else if (_touches.Length > 0 && _touches[0].phase != TouchPhase.Stationary)
			{
				Touch t = _touches[0];
				t.phase = TouchPhase.Stationary;
				t.deltaPosition = Vector2.zero;
				_touches[0] = t;
			}
			mouseDown = mouseUp = false;
			down.Clear();
			up.Clear();
			inputString = "";
		}

		internal static void Reset()
		{
			_touches = new Touch[0];
			held.Clear();
			mouseHeld = false;
			EndFrame();
		}
	}

	public enum TouchScreenKeyboardType
	{
		Default,
		ASCIICapable,
		NumbersAndPunctuation,
		URL,
		NumberPad,
		PhonePad,
		NamePhonePad,
		EmailAddress,
	}

	/// <summary>
	/// The on-screen keyboard: the player's "type" command finishes the open one.
	/// </summary>
	public class TouchScreenKeyboard
	{
		internal static TouchScreenKeyboard open;

		public string text;
		public bool active;
		public bool done;

		public static TouchScreenKeyboard Open(string text) { return Open(text, TouchScreenKeyboardType.Default); }

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType type, bool autocorrection = true, bool multiline = false, bool secure = false, bool alert = false, string textPlaceholder = "")
		{
			open = new TouchScreenKeyboard { text = text, active = true };
			Debug.Log("TouchScreenKeyboard open: \"" + text + "\" " + type + (autocorrection ? "" : " no-autocorrect") + (multiline ? " multiline" : "") + (secure ? " secure" : "") + (alert ? " alert" : "") + (textPlaceholder != "" ? " placeholder \"" + textPlaceholder + "\"" : ""));
			return open;
		}

		public static bool visible { get { return open != null && open.active; } }

		internal static bool Finish(string typed)
		{
			if (open == null || !open.active)
			{
				return false;
			}
			open.text = typed;
			open.done = true;
			open.active = false;
			return true;
		}
	}

	public class GUILayoutOption
	{
	}

	public static class GUIUtility
	{
		public static int hotControl;
	}

	/// <summary>
	/// Immediate-mode GUI: a button returns true once for the label that the player's "click" names; the controls drawn
	/// in the last frame are kept for "show".
	/// </summary>
	public static class GUI
	{
		internal static string pendingClick;
		internal static readonly List<string> drawn = new List<string>();
		private static readonly List<string> drawing = new List<string>();

		internal static void BeginFrame()
		{
			drawing.Clear();
		}

		internal static void EndFrame()
		{
			drawn.Clear();
			drawn.AddRange(drawing);
		}

		internal static bool Button(string text)
		{
			drawing.Add("[" + text + "]");
			if (pendingClick != null && pendingClick == text)
			{
				pendingClick = null;
				return true;
			}
			return false;
		}

		internal static void Label(string text)
		{
			drawing.Add(text);
		}

		/// <summary>
		/// The rectangle is ignored in this stub, unlike Unity, which draws and hit-tests the
		/// button at that position.
		/// </summary>
		public static bool Button(Rect position, string text) { return Button(text); }
		public static void Label(Rect position, string text) { Label(text); }
	}

	public static class GUILayout
	{
		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Button(text); }
		public static void Label(string text, params GUILayoutOption[] options) { GUI.Label(text); }
		/// <summary>
		/// The returned option carries no width, so GUILayout lays nothing out by it, unlike Unity.
		/// </summary>
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }

		/// <summary>
		/// This does nothing in this stub, unlike Unity, which confines the following GUILayout
		/// controls to the given screen rectangle.
		/// </summary>
		public static void BeginArea(Rect screenRect)
		{
		}

		public static void EndArea()
		{
		}
	}
}
