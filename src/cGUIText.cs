/// <summary>
/// Text shadow modes of the GUI controls. SetShadowMode takes the mode as an int (cGUIBase:
/// 0 none, 1 black shadow, 2 grey outline), so the names are int constants; the callers spell
/// the same set several ways.
/// </summary>
public static class cGUIText
{
	public class eSHADOW_MODE
	{
		public const int SM_None = 0, eSRM_None = 0, None = 0, NONE = 0, NO = 0, NORMAL = 1;
	}
	public class eShadowMode : eSHADOW_MODE {}
	public class eShadoeMode : eSHADOW_MODE {}
	public class TextShadow : eSHADOW_MODE {}
}
