// Stand-in for the Unity engine's Input, KeyCode, Touch and GUI Event: keys are set by the host (EngineHost.Press/Hold).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Return = 13, Escape = 27, Space = 32,
		A = 97, D = 100, I = 105, J = 106, K = 107, O = 111, P = 112, S = 115, U = 117, W = 119, Y = 121,
		KeypadEnter = 271,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		JoystickButton0 = 330, JoystickButton1 = 331, JoystickButton3 = 333, JoystickButton4 = 334, JoystickButton5 = 335,
		JoystickButton10 = 340
	}

	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }
	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>();
		internal static HashSet<KeyCode> now = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();

		// Called at the start of each frame: what the host set becomes this frame's key state.
		internal static void NextFrame()
		{
			lock (held)
			{
				before = now;
				now = new HashSet<KeyCode>(held);
				now.UnionWith(pressed);
				pressed.Clear();
			}
		}
		internal static void Reset() { lock (held) { held.Clear(); pressed.Clear(); now.Clear(); before.Clear(); } }
		internal static IEnumerable<KeyCode> Downs() { foreach (KeyCode k in now) if (!before.Contains(k)) yield return k; }

		public static bool GetKey(KeyCode key) { return now.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return now.Contains(key) && !before.Contains(key); }
		/// <summary>
		/// Every axis reads 0 here and any name is accepted, while Unity reads the configured axis
		/// and throws for a name that is not set up.
		/// </summary>
		public static float GetAxis(string axisName) { return 0f; }
		public static float GetAxisRaw(string axisName) { return 0f; }
		/// <summary>
		/// Mouse and touch always read as idle here, unlike Unity, which reports the live device
		/// state.
		/// </summary>
		public static bool GetMouseButton(int button) { return false; }
		public static Vector3 mousePosition { get { return Vector3.zero; } }
		public static int touchCount { get { return 0; } }
		public static Touch[] touches { get { return new Touch[0]; } }
		public static Touch GetTouch(int index) { return new Touch(); }
	}

	public enum EventType { MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, KeyDown = 4, KeyUp = 5, ScrollWheel = 6, Repaint = 7, Layout = 8 }
	public class Event
	{
		public static Event current { get; internal set; }
		public EventType type { get; set; }
		public KeyCode keyCode { get; set; }
		public bool isKey { get { return type == EventType.KeyDown || type == EventType.KeyUp; } }
	}
}
