/*
 * Holds two longs, a mixed tech list and a serial, and passes the whole packet to the alliance
 * system's OnServerTechInfo when that system exists; the receiver parses aTechList itself.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class CT_AleTechInfo : NetPacketClient
{
	public DATA_LONG iDefTech;

	public DATA_LONG iCBNow;

	public DATA_MIXED_ARRAY aTechList;

	public DATA_LONG iSN;

	public CT_AleTechInfo(int id)
		: base(id)
	{
		iDefTech = new DATA_LONG(args);
		iCBNow = new DATA_LONG(args);
		aTechList = new DATA_MIXED_ARRAY(args);
		iSN = new DATA_LONG(args);
	}

	public override void MsgUpdate()
	{
		Debug.Log("(CF053)CT_AleTechInfo");
		cAllianceSystem m_AllianceSystem = main.g_PlayerProp.m_AllianceSystem;
		if (m_AllianceSystem != null)
		{
			m_AllianceSystem.OnServerTechInfo(this);
		}
	}
}
