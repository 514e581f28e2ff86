// Stand-in for the UnityEngine engine: Font (a dynamic font that has every glyph) and CharacterInfo.
namespace UnityEngine
{
	public class Font : Object
	{
		public Font() { }
		public bool GetCharacterInfo(char ch, out CharacterInfo info) { info = new CharacterInfo(); return true; }
		public void RequestCharactersInTexture(string characters) { }
	}

	public struct CharacterInfo
	{
	}
}
