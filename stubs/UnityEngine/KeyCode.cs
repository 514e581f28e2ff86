// Stand-in for the UnityEngine engine: KeyCode, with Unity's names and values (only the keys src names).
namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Escape = 27,
		UpArrow = 273,
		DownArrow = 274,
		F1 = 282,
	}
}
