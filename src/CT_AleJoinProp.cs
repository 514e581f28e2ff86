/*
 * Forwards a byte type code and a mixed data array to the alliance system's OnServerJoinChange,
 * skipping the call when the player has no alliance system object.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class CT_AleJoinProp : NetPacketClient
{
	public DATA_BYTE iType;

	public DATA_MIXED_ARRAY aData;

	public CT_AleJoinProp(int id)
		: base(id)
	{
		iType = new DATA_BYTE(args);
		aData = new DATA_MIXED_ARRAY(args);
	}

	public override void MsgUpdate()
	{
		Debug.Log("(CF057)CT_AleJoinProp");
		cAllianceSystem m_AllianceSystem = main.g_PlayerProp.m_AllianceSystem;
		if (m_AllianceSystem != null)
		{
			m_AllianceSystem.OnServerJoinChange(this);
		}
	}
}
