/*
 * Pairs a short type code with a mixed data array and hands the whole packet to the alliance
 * system's ServerChangeBelongProp, which decides what the type code means.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class CT_AleBelongProp : NetPacketClient
{
	public DATA_SHORT iType;

	public DATA_MIXED_ARRAY aData;

	public CT_AleBelongProp(int id)
		: base(id)
	{
		iType = new DATA_SHORT(args);
		aData = new DATA_MIXED_ARRAY(args);
	}

	public override void MsgUpdate()
	{
		Debug.Log("(CF049)CT_AleBelongProp");
		main.g_PlayerProp.m_AllianceSystem.ServerChangeBelongProp(this);
	}
}
