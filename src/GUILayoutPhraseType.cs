/// <summary>
/// Three phrase kinds, MSG, LINK and IMAGE, numbered 0 to 2.
/// </summary>
public enum GUILayoutPhraseType
{
	MSG,
	LINK,
	IMAGE,
}
