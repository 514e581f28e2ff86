// Stand-in for the UnityEngine engine: the input and OnGUI part of the frame loop. The host queues taps,
// drags, pinches, keys and typed text; each frame's Repaint leaves what was drawn in LastFrame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class FrameLoop
	{
		public struct DrawnItem
		{
			public string Kind;
			public Rect Rect;
			public string Text;
		}

		public static List<DrawnItem> LastFrame = new List<DrawnItem>();

		// (x, y) from the top-left corner: Began next frame, Ended the frame after.
		public static void Tap(float x, float y)
		{
			int id = ++Input.s_FingerId;
			Input.s_PendingTouches.Enqueue(new[] { new Touch(id, new Vector2(x, y), TouchPhase.Began) });
			Input.s_PendingTouches.Enqueue(new[] { new Touch(id, new Vector2(x, y), TouchPhase.Ended) });
		}

		// One finger from (x1, y1) to (x2, y2), top-left origin: Began, `hold` frames Stationary there,
		// `frames` Moved steps in a line, then Ended at (x2, y2).
		public static void Drag(float x1, float y1, float x2, float y2, int frames, int hold = 0)
		{
			int id = ++Input.s_FingerId;
			Vector2 a = new Vector2(x1, y1), b = new Vector2(x2, y2);
			Input.s_PendingTouches.Enqueue(new[] { new Touch(id, a, TouchPhase.Began) });
			for (int i = 0; i < hold; i++) Input.s_PendingTouches.Enqueue(new[] { new Touch(id, a, TouchPhase.Stationary) });
			for (int i = 1; i <= frames; i++) Input.s_PendingTouches.Enqueue(new[] { new Touch(id, a + (b - a) * ((float)i / frames), TouchPhase.Moved) });
			Input.s_PendingTouches.Enqueue(new[] { new Touch(id, b, TouchPhase.Ended) });
		}

		// Two fingers on a horizontal line through (cx, cy), top-left origin, fromDistance apart: both
		// Began, `frames` Moved steps to toDistance apart, then both Ended.
		public static void Pinch(float cx, float cy, float fromDistance, float toDistance, int frames)
		{
			int id1 = ++Input.s_FingerId, id2 = ++Input.s_FingerId;
			for (int i = 0; i <= frames + 1; i++)
			{
				float h = Mathf.Lerp(fromDistance, toDistance, (float)Math.Min(i, frames) / frames) / 2f;
				TouchPhase phase = i == 0 ? TouchPhase.Began : i > frames ? TouchPhase.Ended : TouchPhase.Moved;
				Input.s_PendingTouches.Enqueue(new[] { new Touch(id1, new Vector2(cx - h, cy), phase), new Touch(id2, new Vector2(cx + h, cy), phase) });
			}
		}

		public static void Key(KeyCode key) { Input.s_PendingKeys.Add(key); }

		// Finishes the open keyboard with this text; if none is open, the next one opened gets it.
		public static void Type(string text)
		{
			if (TouchScreenKeyboard.visible) TouchScreenKeyboard.s_Open.Finish(text);
			else TouchScreenKeyboard.s_PendingText = text;
		}

		internal static void BeginInputFrame() { Input.BeginFrame(); }

		// Layout, then a MouseDown (finger down) or MouseUp (finger up), one KeyDown per key, then Repaint.
		internal static void RunOnGUI(Action callAllOnGUI)
		{
			List<Event> events = new List<Event> { new Event { type = EventType.Layout } };
			if (Input.TouchBegan) events.Add(new Event { type = EventType.MouseDown });
			if (Input.TouchEnded) events.Add(new Event { type = EventType.MouseUp });
			foreach (KeyCode k in Input.KeysThisFrame) events.Add(new Event { type = EventType.KeyDown, keyCode = k });
			events.Add(new Event { type = EventType.Repaint });
			foreach (Event e in events)
			{
				bool repaint = e.type == EventType.Repaint;
				Event.current = e;
				GUI.BeginPass(repaint);
				List<DrawnItem> drawn;
				try { callAllOnGUI(); }
				finally { drawn = GUI.EndPass(); }
				if (repaint) LastFrame = drawn;
			}
		}

		static partial void ResetInput()
		{
			Input.Reset();
			GUI.Reset();
			GUIUtility.Reset();
			TouchScreenKeyboard.s_Open = null;
			TouchScreenKeyboard.s_PendingText = null;
			LastFrame = new List<DrawnItem>();
		}
	}
}
