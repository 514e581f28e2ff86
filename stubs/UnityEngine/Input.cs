// Stand-in for the UnityEngine engine: Input. The state is what the host queued through FrameLoop.Tap and
// FrameLoop.Key; one finger at a time, and mouse button 0 follows it as Unity does on a touch screen.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		internal static readonly Queue<Vector2> s_PendingTaps = new Queue<Vector2>();	// top-left origin
		internal static readonly List<KeyCode> s_PendingKeys = new List<KeyCode>();
		static List<KeyCode> s_Keys = new List<KeyCode>();	// pressed this frame
		static bool s_Touching;
		static TouchPhase s_Phase;
		static Vector2 s_TouchPos;	// top-left origin
		internal static Vector2 s_MouseGUIPos;	// top-left origin, where the finger last was
		static int s_FingerId;

		// One frame on: a Began touch ends, an Ended one lifts, then the next queued tap begins.
		internal static void BeginFrame()
		{
			s_Keys = new List<KeyCode>(s_PendingKeys);
			s_PendingKeys.Clear();
			if (s_Touching && s_Phase == TouchPhase.Began) s_Phase = TouchPhase.Ended;
			else
			{
				s_Touching = false;
				if (s_PendingTaps.Count > 0)
				{
					s_TouchPos = s_PendingTaps.Dequeue();
					s_Touching = true;
					s_Phase = TouchPhase.Began;
					s_FingerId++;
				}
			}
			if (s_Touching) s_MouseGUIPos = s_TouchPos;
		}

		internal static void Reset()
		{
			s_PendingTaps.Clear(); s_PendingKeys.Clear(); s_Keys.Clear();
			s_Touching = false; s_MouseGUIPos = Vector2.zero; s_FingerId = 0;
		}

		internal static bool TouchBegan { get { return s_Touching && s_Phase == TouchPhase.Began; } }
		internal static bool TouchEnded { get { return s_Touching && s_Phase == TouchPhase.Ended; } }
		internal static List<KeyCode> KeysThisFrame { get { return s_Keys; } }

		public static int touchCount { get { return s_Touching ? 1 : 0; } }
		public static Touch GetTouch(int index)
		{
			if (index < 0 || index >= touchCount) throw new ArgumentException("Index out of bounds.");
			return new Touch(s_FingerId, new Vector2(s_TouchPos.x, Screen.height - s_TouchPos.y), s_Phase);
		}
		public static Vector3 mousePosition { get { return new Vector3(s_MouseGUIPos.x, Screen.height - s_MouseGUIPos.y, 0); } }
		public static bool GetMouseButton(int button) { return button == 0 && s_Touching && s_Phase != TouchPhase.Ended; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && TouchBegan; }
		public static bool GetKey(KeyCode key) { return s_Keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_Keys.Contains(key); }
		public static bool anyKey { get { return s_Keys.Count > 0 || GetMouseButton(0); } }
		public static float GetAxis(string axisName) { return 0f; }
	}
}
