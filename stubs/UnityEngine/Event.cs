// Stand-in for the UnityEngine engine: Event and EventType, the IMGUI event that OnGUI sees.
namespace UnityEngine
{
	public enum EventType
	{
		MouseDown = 0,
		MouseUp = 1,
		KeyDown = 4,
		Repaint = 7,
		Layout = 8,
		Used = 12,
		mouseDown = 0,
		mouseUp = 1,
		keyDown = 4,
	}

	public class Event
	{
		static Event s_Current = new Event { type = EventType.Layout };
		public static Event current { get { return s_Current; } set { s_Current = value; } }

		public EventType type;
		public KeyCode keyCode;
		public bool isKey { get { return type == EventType.KeyDown; } }
		// In the GUI space of the group being drawn (top-left origin).
		public Vector2 mousePosition { get { return GUI.ScreenToGUI(Input.s_MouseGUIPos); } }
	}
}
