// Stand-in for the UnityEngine engine: TextAnchor and TextClipping, the text placement enums of GUIStyle.
namespace UnityEngine
{
	public enum TextAnchor
	{
		UpperLeft = 0, UpperCenter = 1, UpperRight = 2,
		MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5,
		LowerLeft = 6, LowerCenter = 7, LowerRight = 8,
	}

	public enum TextClipping
	{
		Overflow = 0,
		Clip = 1,
	}
}
