/*
 * Receives a tab selector byte and a mixed mapping of items, finds the item-bank tab inside the
 * common form, and forwards the mapping to it only when the selector is 1.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;


[Serializable]
public class CT_CVirtualList : NetPacketClient
{
    public DATA_BYTE bServerData;
    public DATA_MIXED_MAPPING bServerData1;

    public CT_CVirtualList( int id ) : base(id)
	{
        bServerData = new DATA_BYTE(args);
        bServerData1 = new DATA_MIXED_MAPPING(args);


    }
    public override void MsgUpdate()
	{
		 int iFormTab = bServerData.Value;
		 MudDataMixedMapping aItemList = bServerData1.Value;
		 cFormTabItemBank dForm = null;
		 dForm = (((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormCommon)) as cFormCommon).GetTab(eFormCommonTab.eTabItemBank) as cFormTabItemBank;
		// Any selector other than 1 is ignored, so the mapping is dropped.
		switch (iFormTab)
		{
			case 1:
			{
				dForm.ServerSetItemBankData(aItemList);
			}
			break;
		}
    }
}
