/// <summary>
/// Names three table kinds, GAMEDATA, LANGUAGE and MESSAGE, valued 0, 1 and 2 in declaration order.
/// </summary>
public enum eTableLoad
{
	GAMEDATA,
	LANGUAGE,
	MESSAGE,
}
