/// <summary>
/// Language of the string tables; the real ones are 1-based (cFormLanguage stores button + 1).
/// </summary>
public enum eLanguage
{
	None,
	Big5,
	GB,
	English,
	CHINESE = Big5,
}
