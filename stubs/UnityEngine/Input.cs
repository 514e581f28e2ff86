// Stand-in for the UnityEngine engine: Input. The state is what the host queued through FrameLoop.Tap,
// FrameLoop.Drag, FrameLoop.Pinch and FrameLoop.Key: one queued frame of touches a frame, and mouse
// button 0 follows the first touch as Unity does on a touch screen.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		internal static readonly Queue<Touch[]> s_PendingTouches = new Queue<Touch[]>();	// top-left origin, one entry a frame
		internal static readonly List<KeyCode> s_PendingKeys = new List<KeyCode>();
		static List<KeyCode> s_Keys = new List<KeyCode>();	// pressed this frame
		static Touch[] s_Touches = new Touch[0];
		internal static Vector2 s_MouseGUIPos;	// top-left origin, where the finger last was
		internal static int s_FingerId;

		// One frame on: the next queued frame of touches, or none.
		internal static void BeginFrame()
		{
			s_Keys = new List<KeyCode>(s_PendingKeys);
			s_PendingKeys.Clear();
			s_Touches = s_PendingTouches.Count > 0 ? s_PendingTouches.Dequeue() : new Touch[0];
			if (s_Touches.Length > 0) s_MouseGUIPos = s_Touches[0].position;
		}

		internal static void Reset()
		{
			s_PendingTouches.Clear(); s_PendingKeys.Clear(); s_Keys.Clear();
			s_Touches = new Touch[0]; s_MouseGUIPos = Vector2.zero; s_FingerId = 0;
		}

		internal static bool TouchBegan { get { return s_Touches.Length > 0 && s_Touches[0].phase == TouchPhase.Began; } }
		internal static bool TouchEnded { get { return s_Touches.Length > 0 && s_Touches[0].phase == TouchPhase.Ended; } }
		internal static List<KeyCode> KeysThisFrame { get { return s_Keys; } }

		public static int touchCount { get { return s_Touches.Length; } }
		public static Touch GetTouch(int index)
		{
			if (index < 0 || index >= touchCount) throw new ArgumentException("Index out of bounds.");
			Touch t = s_Touches[index];
			return new Touch(t.fingerId, new Vector2(t.position.x, Screen.height - t.position.y), t.phase);
		}
		public static Vector3 mousePosition { get { return new Vector3(s_MouseGUIPos.x, Screen.height - s_MouseGUIPos.y, 0); } }
		public static bool GetMouseButton(int button) { return button == 0 && s_Touches.Length > 0 && !TouchEnded; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && TouchBegan; }
		public static bool GetKey(KeyCode key) { return s_Keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_Keys.Contains(key); }
		public static bool anyKey { get { return s_Keys.Count > 0 || GetMouseButton(0); } }
		public static float GetAxis(string axisName) { return 0f; }
	}
}
