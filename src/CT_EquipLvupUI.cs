/*
 * Passes a pair of values from the server, a short and a byte, to the enhance tab of the common
 * form through ServerSetProbability, in field order.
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
public class CT_EquipLvupUI : NetPacketClient {
	public DATA_SHORT bServerData;
	public DATA_BYTE bServerData1;

	public CT_EquipLvupUI (int id)
		: base (id)
	{
		
		bServerData = new DATA_SHORT (args);
		bServerData1 = new DATA_BYTE (args);
	}

	public override void MsgUpdate ()
	{
		int serverData = bServerData.Value;
		int serverData1 = bServerData1.Value;
		
		cFormEnhance form = null;
		cFormCommon mForm = (cFormCommon)((cGUIDesktop)main.g_DesktopGame).GetForm (typeof(cFormCommon));
		// The enhance tab is fetched and updated whether or not the common form is visible.
		form = mForm.GetTab (eFormCommonTab.eTabEnhance) as cFormEnhance;
		form.ServerSetProbability (serverData,serverData1);
		
	}
}
