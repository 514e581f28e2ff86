/*
 * Reads the market's mana price, price status and deal amount from a key-value mapping, pushes
 * them into the marketing tab of the common form and shows that tab.
 */
using System;
using System.Net.Sockets;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using UnityEngine;
using Boo;
using System.Reflection.Emit;

[System.Serializable]
public class CT_DealUI : NetPacketClient {
	public DATA_MIXED_MAPPING aData;

	public CT_DealUI (int id)
		: base (id)
	{
		aData = new DATA_MIXED_MAPPING (args);
	}

	public override void MsgUpdate ()
	{
		Debug.Log ("(CF021)CT_LevyUI ");
		int cnt = aData.Value.GetCount ();
		int ManaPrice = -1;
		int Status = -1;
		int DealAmount = -1;
		// Keys not listed in eDealType are ignored, a missing key leaves its value at -1, and a
		// repeated key keeps the last value seen.
		for (int i = 0; i < cnt; i++) {
			int keyInt = aData.Value.GetKey_INT (i);
			int ItemInt = aData.Value.GetItem_INT (i);
			switch (keyInt) {
			case (int)eDealType.MANA_UNIT_PRICE :
				ManaPrice = ItemInt;
				break;
			case (int)eDealType.MANA_PRICE_STSTUS :
				Status = ItemInt;
				break;
			case (int)eDealType.DEAL_MANA_AMOUNT :
				DealAmount = ItemInt;
				break;
			}
		}
		if ((UnityEngine.Object)main.g_DesktopGame) {
			cFormCommon _formMain = (cFormCommon)((cGUIDesktop)main.g_DesktopGame).GetForm (typeof(cFormCommon));
			if (_formMain != null) {
				((cFormCommonTabMarketing)_formMain.GetTab (eFormCommonTab.eTabMarketing)).SetValue ((float)ManaPrice, Status, DealAmount);
				_formMain.ShowTab (eFormCommonTab.eTabMarketing);
			}
		}
	}
	
	[System.Serializable]
	public enum eDealType : int {
		MANA_UNIT_PRICE = 1,
		MANA_PRICE_STSTUS = 2,
		DEAL_MANA_AMOUNT = 4,
	}
}
