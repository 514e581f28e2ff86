// Stand-in for the UnityEngine engine: GUIContent, the text, image and tooltip a GUI control shows.
namespace UnityEngine
{
	public class GUIContent
	{
		public string text;
		public Texture image;
		public string tooltip;
		public GUIContent() { text = ""; tooltip = ""; }
		public GUIContent(string text) { this.text = text; tooltip = ""; }
		public GUIContent(string text, string tooltip) { this.text = text; this.tooltip = tooltip; }
		public GUIContent(Texture image) { text = ""; this.image = image; tooltip = ""; }
		public GUIContent(GUIContent src) { text = src.text; image = src.image; tooltip = src.tooltip; }
	}
}
