/// <summary>
/// Two alliance kinds with default values: Bulletin is 0, Board is 1.
/// </summary>
public enum eAllianceType
{
	Bulletin,
	Board,
}
