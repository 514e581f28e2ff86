/*
 * Splits a mixed array of pairs into two parallel lists, strings from slot 0 and ints from slot 1
 * of each inner array. It hands both lists, with the serial, to OnServerMemberList.
 */
using System;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class CT_AleMemList : NetPacketClient
{
	public DATA_MIXED_ARRAY aData;

	public DATA_LONG iSN;

	public CT_AleMemList(int id)
		: base(id)
	{
		aData = new DATA_MIXED_ARRAY(args);
		iSN = new DATA_LONG(args);
	}

	public override void MsgUpdate()
	{
		Debug.Log("(CF050)CT_AleMemList");
		cAllianceSystem m_AllianceSystem = main.g_PlayerProp.m_AllianceSystem;
		if (m_AllianceSystem != null)
		{
			List<string> list = new List<string>();
			List<int> list2 = new List<int>();
			MudDataMixedArray value = aData.Value;
			int count = value.GetCount();
			// Index i in both lists comes from the same inner array, so the lists stay equal in
			// length and aligned; e.g. [["A",5],["B",2]] gives [A,B] and [5,2].
			for (int i = 0; i < count; i++)
			{
				MudDataMixedArray item_MIXEDARRAY = value.GetItem_MIXEDARRAY(i);
				list.Add(item_MIXEDARRAY.GetItem_STRING(0));
				list2.Add(item_MIXEDARRAY.GetItem_INT(1));
			}
			m_AllianceSystem.OnServerMemberList(list, list2, iSN.Value);
		}
	}
}
