public partial class cGUIEdit
{
	/// <summary>
	/// Members take the default values 0, 1 and 2 in declaration order.
	/// </summary>
	public enum EEDIT_TYPE
	{
		eNormal,
		eMultiLine,
		ePasswd,
	}
}
