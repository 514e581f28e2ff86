// Stand-in for the UnityEngine engine: the input and OnGUI part of the frame loop. The host queues taps,
// keys and typed text; each frame's Repaint leaves what was drawn in LastFrame.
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
		public static void Tap(float x, float y) { Input.s_PendingTaps.Enqueue(new Vector2(x, y)); }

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
