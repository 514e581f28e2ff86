// Stand-in for the UnityEngine engine: GUIElement, GUITexture and GUIText, the component-based screen
// overlays (kept as values only; they draw nothing).
namespace UnityEngine
{
	public class GUIElement : Behaviour
	{
	}

	public class GUITexture : GUIElement
	{
		public Texture texture;
		public Rect pixelInset;
		public Color color;
	}

	public class GUIText : GUIElement
	{
		public string text;
	}
}
