/*
 * Holds one alliance's listing data and turns its kingdom number into a localized country name
 * through the string table.
 */
using System;
using System.Collections;
using UnityEngine;
[Serializable]
public class cAlliance
{
	public string m_szID;
	public string m_szLeader;
	public int m_iLV;
	public int m_iKingdom;
	public int m_iRanking;
	public int m_iMemberCount;
	public int m_iMaxMemberCount;
	public string m_szDeclare;
	public string m_szBoard;
	public int m_iSeriesNumber;
	public int m_iFlag;
	public int m_iPage;
	public ArrayList m_pLandList;
	public cAlliance ()
	{
		m_szID = string.Empty;
		m_szLeader = string.Empty;
		m_szDeclare = string.Empty;
		m_szBoard = string.Empty;
		m_pLandList = new ArrayList ();
	}
	public virtual string GetCountry ()
	{
		// {0:000} pads to three digits: kingdom 7 gives "regionareainfo_1007", and 1234 gives
		// "regionareainfo_11234".
		string format = "regionareainfo_1{0:000}";
		string key = string.Format (format, m_iKingdom);
		return main.g_StringTable.GetMessage (key);
	}
}
