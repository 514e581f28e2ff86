/// <summary>
/// Its only member, eKingdom_None, has value 0, the enum's default.
/// </summary>
public enum eKingdom
{
	eKingdom_None,
}
