/// <summary>
/// Control types of cCityCameraSetting.ToggleControl, which takes an int (0 all, 1 rotate,
/// 2 move, 3 zoom). Callers name the move/zoom pair that every modal form turns off and on in
/// several ways.
/// </summary>
public static class CameraControl
{
	public const int Move = 2, Angle = 3;
	public const int ENABLE_TOUCH = 2, TWIST_CITY = 3;
	public const int window = 2, button = 3;
	public const int kCtrlFromGUI = 2, kCursorFromGUI = 3;
}
