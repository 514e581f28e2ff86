/*
 * Turns a mixed array of names plus a serial number into a list of strings for the alliance
 * system's OnServerJoinList, doing nothing when the player has no alliance system object.
 */
using System;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class CT_AleJoinList : NetPacketClient
{
	public DATA_MIXED_ARRAY aData;

	public DATA_LONG iSN;

	public CT_AleJoinList(int id)
		: base(id)
	{
		aData = new DATA_MIXED_ARRAY(args);
		iSN = new DATA_LONG(args);
	}

	public override void MsgUpdate()
	{
		Debug.Log("(CF055)CT_AleJoinList");
		cAllianceSystem m_AllianceSystem = main.g_PlayerProp.m_AllianceSystem;
		if (m_AllianceSystem != null)
		{
			List<string> members = new List<string>();
			MudDataMixedArray value = aData.Value;
			// Only the type of item 0 is checked. If it is not a string, an empty list is still
			// delivered with the serial, so the receiver gets a call either way.
			if (value.GetItem_Type(0) != DefineType.MIXED_TYPE_STRING)
			{
				m_AllianceSystem.OnServerJoinList(members, iSN.Value);
				return;
			}
			int count = value.GetCount();
			// Every item is read as a string on the strength of item 0's type; later items are not
			// checked.
			for (int i = 0; i < count; i++)
			{
				members.Add(value.GetItem_STRING(i));
			}
			m_AllianceSystem.OnServerJoinList(members, iSN.Value);
		}
	}
}
