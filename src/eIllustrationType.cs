/// <summary>
/// Kind of a hero illustration slot (0 is the empty default of cDataNode.m_iType).
/// </summary>
public enum eIllustrationType
{
	eIllustrationType_Default,
	eIllustrationType_General,
	eIllustrationType_Symbol,
}
