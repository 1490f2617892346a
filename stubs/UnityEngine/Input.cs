// Stand-in for the engine's (UnityEngine) Input: the touch screen, mouse, keys and accelerometer, fed by the host. No game
// controller is attached, so every axis reads 0.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { None = 0, Space = 32, Y = 121, Escape = 27 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		// What the host sets for the coming frames.
		internal static readonly Dictionary<int, Vector2> fingers = new Dictionary<int, Vector2>();
		internal static readonly HashSet<string> heldKeys = new HashSet<string>();
		internal static Vector3 accel = new Vector3(0, 0, -1);

		static Dictionary<int, Vector2> lastFingers = new Dictionary<int, Vector2>();
		static HashSet<string> lastKeys = new HashSet<string>(), keys = new HashSet<string>();
		static Touch[] current = new Touch[0];

		internal static void BeginFrame() {
			List<Touch> frameTouches = new List<Touch>();
			foreach (KeyValuePair<int, Vector2> f in fingers) {
				Vector2 before;
				TouchPhase phase = !lastFingers.TryGetValue(f.Key, out before) ? TouchPhase.Began : before == f.Value ? TouchPhase.Stationary : TouchPhase.Moved;
				frameTouches.Add(new Touch { fingerId = f.Key, position = f.Value, phase = phase });
			}
			foreach (KeyValuePair<int, Vector2> f in lastFingers)
				if (!fingers.ContainsKey(f.Key)) frameTouches.Add(new Touch { fingerId = f.Key, position = f.Value, phase = TouchPhase.Ended });
			current = frameTouches.ToArray();
			lastFingers = new Dictionary<int, Vector2>(fingers);
			lastKeys = keys;
			keys = new HashSet<string>(heldKeys);
		}

		public static Touch[] touches { get { return (Touch[])current.Clone(); } }
		public static int touchCount { get { return current.Length; } }
		public static Vector3 mousePosition { get { return current.Length > 0 ? current[0].position : Vector3.zero; } }
		public static bool GetMouseButton(int button) { return button == 0 && current.Any(t => t.fingerId == 0 && t.phase != TouchPhase.Ended); }
		public static bool GetMouseButtonDown(int button) { return button == 0 && current.Any(t => t.fingerId == 0 && t.phase == TouchPhase.Began); }
		public static Vector3 acceleration { get { return accel; } }

		static string Name(KeyCode k) { return k.ToString().ToLowerInvariant(); }
		/// <summary>
		/// An unknown key name simply reads as not pressed in this stub, where Unity throws for a
		/// key name it does not know.
		/// </summary>
		public static bool GetKey(string name) { return keys.Contains(name); }
		public static bool GetKeyDown(string name) { return keys.Contains(name) && !lastKeys.Contains(name); }
		public static bool GetKeyUp(string name) { return !keys.Contains(name) && lastKeys.Contains(name); }
		public static bool GetKey(KeyCode k) { return GetKey(Name(k)); }
		public static bool GetKeyDown(KeyCode k) { return GetKeyDown(Name(k)); }
		public static bool anyKeyDown { get { return keys.Any(k => !lastKeys.Contains(k)) || current.Any(t => t.phase == TouchPhase.Began); } }
		public static float GetAxis(string name) { return 0; }
	}
}
