public partial class cGUIBase
{
	/// <summary>
	/// Values of SetIgnoreMouse(int), which the callers name: 1 makes the control itself ignore
	/// the pointer while its children still take it (see getFocus).
	/// </summary>
	public class eIgnoreMouseChild
	{
		public const int SELF = 1, OnlyMouse = 1, eGUIIGNOREMOUSE_GUI = 1;
	}
}
