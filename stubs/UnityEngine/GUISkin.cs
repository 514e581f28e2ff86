// Stand-in for the UnityEngine engine: GUISkin, the default styles (only the font and the scrollbar parts src touches).
namespace UnityEngine
{
	public class GUISkin : Object
	{
		public Font font;
		public GUIStyle horizontalScrollbar = new GUIStyle();
		public GUIStyle horizontalScrollbarThumb = new GUIStyle();
		public GUIStyle horizontalScrollbarLeftButton = new GUIStyle();
		public GUIStyle horizontalScrollbarRightButton = new GUIStyle();
		public GUIStyle verticalScrollbar = new GUIStyle();
		public GUIStyle verticalScrollbarThumb = new GUIStyle();
		public GUIStyle verticalScrollbarUpButton = new GUIStyle();
		public GUIStyle verticalScrollbarDownButton = new GUIStyle();
	}
}
