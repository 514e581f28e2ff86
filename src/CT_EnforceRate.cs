/*
 * Forwards a percentage received from the server to the main bubble form's equipment rate display,
 * when that form exists; a type byte is read along with it.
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
public class CT_EnforceRate : NetPacketClient {
	public DATA_BYTE bServerType;
	public DATA_SHORT bServerData;

	public CT_EnforceRate (int id)
		: base (id)
	{
		
		bServerType = new DATA_BYTE (args);
		bServerData = new DATA_SHORT (args);
	}

	public override void MsgUpdate ()
	{
		int _type = bServerType.Value;
		int _percent = bServerData.Value;		
		
		cFormMainBubble form = (cFormMainBubble)((cGUIDesktop)main.g_DesktopGame).GetForm (typeof(cFormMainBubble));
		if (form != null)
			(form as cFormMainBubble).UpdateEquipRate (_percent);
	}

}
