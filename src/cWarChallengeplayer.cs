/*
 * Holds one listed player's ID, country, slot tag, flag and ticket count.
 */
using System;

[Serializable]
public class cWarChallengeplayer
{
	public System.String m_playerID;
	public int m_iCountry;
	public int m_iTag;
	public bool m_bLose;
	public int m_iTicket;
}
