// Stand-in for the UnityEngine engine: TextEditor, the state of an edited text; copying goes to no clipboard.
namespace UnityEngine
{
	public class TextEditor
	{
		public GUIContent content = new GUIContent();
		public void SelectAll() { }
		public void Copy() { }
	}
}
