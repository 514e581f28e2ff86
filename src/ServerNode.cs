using System;

/// <summary>
/// One game server of the world list (cFormSelectHero): names, status ("1", "2", "3", or "-1"
/// when closed), the player's character count there and the new-server mark.
/// </summary>
[Serializable]
public class ServerNode
{
	public int m_iIndex;
	public string m_EnName;
	public string m_ChName;
	public string m_Alias;
	public string m_Status;
	public int m_Chars;
	public bool m_IsNew;
}
