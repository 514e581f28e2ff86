/*
 * Drives the in-app store form from server purchase states, doing nothing unless
 * main.__define_IAP__ is set. States 6 and 7 both call init_inventory with the array, flagged 1
 * and 0. State 1 reports success with the array and state 2 reports failure. States 5, 4 and 3
 * each trigger a store action without data.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class CT_CBuyGemUI : NetPacketClient
{
	public DATA_BYTE bServerData;

	public DATA_MIXED_ARRAY bServerData_Array;

	public CT_CBuyGemUI(int id)
		: base(id)
	{
		bServerData = new DATA_BYTE(args);
		bServerData_Array = new DATA_MIXED_ARRAY(args);
	}

	public override void MsgUpdate()
	{
		if (!main.__define_IAP__)
		{
			return;
		}
		int value = bServerData.Value;
		MudDataMixedArray value2 = bServerData_Array.Value;
		Debug.Log(RuntimeServices.op_Addition("BuyState= ", value));
		cFormStoreAndroid cFormStoreAndroid2 = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormStoreAndroid)) as cFormStoreAndroid;
		if (value == 6)
		{
			cFormStoreAndroid2.init_inventory(value2, 1);
		}
		else if (value == 7)
		{
			cFormStoreAndroid2.init_inventory(value2, 0);
		}
		else if (value == 1)
		{
			cFormStoreAndroid2.PurchaseSuccessFromServer(value2);
		}
		else if (value == 5)
		{
			cFormStoreAndroid2.IntentPurchase();
		}
		else if (value == 4)
		{
			cFormStoreAndroid2.StartUpCheckTXT();
		}
		else if (value == 3)
		{
			cFormStoreAndroid2.CheckForEndPurchase();
		}
		else if (value == 2)
		{
			cFormStoreAndroid2.PurchaseFailFromServer();
		}
		// This log line is reached for every state, including values that matched no branch.
		Debug.Log("done buy state!");
	}
}
