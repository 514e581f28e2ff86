/// <summary>
/// A tri-state bool; the mail tab passes it to SetIgnoreMouse(int), where true is 1.
/// </summary>
public static class eTRIBOOL
{
	public const int TriTrue = 1;
}
