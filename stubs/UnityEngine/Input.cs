// Stand-in for UnityEngine.Input (Unity 4): the host feeds it the user's typed commands.
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class Input
	{
		// names held down, and those going down this frame; a mouse button is named "mouse 0", "mouse 1", ...
		static HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), releaseNext = new HashSet<string>();
		static List<KeyValuePair<string, bool>> queued = new List<KeyValuePair<string, bool>>();
		static Dictionary<string, float> axes = new Dictionary<string, float>();

		public static Vector3 mousePosition;
		// host: the object whose collider is under the mouse; its scripts get OnMouseOver each frame, as Unity's mouse events
		public static GameObject mouseOver;

		// host: a button or mouse button ("mouse 0") goes down in the next frame and up in the frame after
		public static void Press(string name) { Hold(name); releaseNext.Add(name); }
		// host: it goes down in the next frame and stays down until Release
		public static void Hold(string name) { queued.Add(new KeyValuePair<string, bool>(name, true)); }
		public static void Release(string name) { queued.Add(new KeyValuePair<string, bool>(name, false)); }
		// host: a click of mouse button 0 (left), 1 (right), ...
		public static void Click(int button) { Press("mouse " + button); }
		// host: an axis keeps this value until set again

		// called by the frame loop at the start and the end of each frame
		internal static void BeginFrame()
		{
			foreach (var q in queued) {
				if (q.Value) {
					if (held.Add(q.Key)) down.Add(q.Key);
				} else {
					held.Remove(q.Key);
				}
			}
			queued.Clear();
		}

		internal static void EndFrame()
		{
			down.Clear();
			foreach (var n in releaseNext) Release(n);
			releaseNext.Clear();
		}

		public static bool GetButton(string buttonName) { return held.Contains(buttonName); }
		public static bool GetButtonDown(string buttonName) { return down.Contains(buttonName); }
		public static bool GetMouseButton(int button) { return held.Contains("mouse " + button); }
		public static bool GetMouseButtonDown(int button) { return down.Contains("mouse " + button); }
		public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0; }
	}
}
