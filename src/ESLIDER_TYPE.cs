/// <summary>
/// Slider orientation: eHorizontal is 0, eVertical is 1.
/// </summary>
public enum ESLIDER_TYPE
{
	eHorizontal,
	eVertical,
}
