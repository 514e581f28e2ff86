// Stand-in for the UnityEngine engine: TouchScreenKeyboard. The host types the text (FrameLoop.Type),
// which finishes the keyboard.
namespace UnityEngine
{
	public enum TouchScreenKeyboardType
	{
		Default = 0,
	}

	public class TouchScreenKeyboard
	{
		internal static TouchScreenKeyboard s_Open;
		internal static string s_PendingText;	// typed before any keyboard was open

		public string text;
		public bool done;
		public bool wasCanceled;

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType = TouchScreenKeyboardType.Default,
			bool autocorrection = true, bool multiline = false, bool secure = false)
		{
			s_Open = new TouchScreenKeyboard { text = text };
			if (s_PendingText != null) { s_Open.Finish(s_PendingText); s_PendingText = null; }
			return s_Open;
		}

		public static bool visible { get { return s_Open != null && !s_Open.done && !s_Open.wasCanceled; } }

		internal void Finish(string typed) { text = typed; done = true; }
	}
}
