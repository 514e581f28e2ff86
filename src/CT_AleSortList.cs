/*
 * Decodes one page of an alliance listing. Each inner array yields a string at slot 0 and an int
 * at slot 1, collected into aligned lists and sent with the max page, current page and serial to
 * OnServerAlliancePage.
 */
using System;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class CT_AleSortList : NetPacketClient
{
	public DATA_SHORT iMaxPage;

	public DATA_SHORT iNowPage;

	public DATA_MIXED_ARRAY aAleList;

	public DATA_LONG iSN;

	public CT_AleSortList(int id)
		: base(id)
	{
		iMaxPage = new DATA_SHORT(args);
		iNowPage = new DATA_SHORT(args);
		aAleList = new DATA_MIXED_ARRAY(args);
		iSN = new DATA_LONG(args);
	}

	public override void MsgUpdate()
	{
		Debug.Log("(CF043)CT_AleSortList");
		cAllianceSystem m_AllianceSystem = main.g_PlayerProp.m_AllianceSystem;
		if (m_AllianceSystem != null)
		{
			List<string> list = new List<string>();
			List<int> list2 = new List<int>();
			MudDataMixedArray value = aAleList.Value;
			int count = value.GetCount();
			for (int i = 0; i < count; i++)
			{
				MudDataMixedArray item_MIXEDARRAY = value.GetItem_MIXEDARRAY(i);
				list.Add(item_MIXEDARRAY.GetItem_STRING(0));
				list2.Add(item_MIXEDARRAY.GetItem_INT(1));
			}
			// Page values pass through as received. An empty aAleList skips the loop and still
			// produces a call with two empty lists.
			m_AllianceSystem.OnServerAlliancePage(iMaxPage.Value, iNowPage.Value, list, list2, iSN.Value);
		}
	}
}
