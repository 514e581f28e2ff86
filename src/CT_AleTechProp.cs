/*
 * Forwards a byte type code and a mixed array to the alliance system's OnServerTechProp, doing
 * nothing if the player has no alliance system object.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class CT_AleTechProp : NetPacketClient
{
	public DATA_BYTE iTYPE;

	public DATA_MIXED_ARRAY aData;

	public CT_AleTechProp(int id)
		: base(id)
	{
		iTYPE = new DATA_BYTE(args);
		aData = new DATA_MIXED_ARRAY(args);
	}

	public override void MsgUpdate()
	{
		Debug.Log("(CF054)CAleTechProp");
		cAllianceSystem m_AllianceSystem = main.g_PlayerProp.m_AllianceSystem;
		if (m_AllianceSystem != null)
		{
			m_AllianceSystem.OnServerTechProp(this);
		}
	}
}
