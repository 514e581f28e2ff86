/*
 * Unpacks a card-draw result of two mixed arrays and two long values and hands all four, in field
 * order, to the draw-card form's ServerSetData.
 */
using System;
using System.Net.Sockets;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using UnityEngine;
using Boo;
using System.Reflection.Emit;

[Serializable]
public class CT_DrawCard : NetPacketClient {
	public DATA_MIXED_ARRAY bServerData;
	public DATA_MIXED_ARRAY bServerData1;
	public DATA_LONG bServerData2;
	public DATA_LONG bServerData3;

	public CT_DrawCard (int id)
		: base (id)
	{
		
		// The four fields are bound to args in this order, the same order in which MsgUpdate
		// passes their values on.
		bServerData = new DATA_MIXED_ARRAY (args);
		bServerData1 = new DATA_MIXED_ARRAY (args);
		bServerData2 = new DATA_LONG (args);
		bServerData3 = new DATA_LONG (args);
	}

	public override void MsgUpdate ()
	{
		MudDataMixedArray serverData = bServerData.Value;
		MudDataMixedArray serverData1 = bServerData1.Value;
		int serverData2 = bServerData2.Value;
		int serverData3 = bServerData3.Value;
		
		cFormDrawCard form = ((cGUIDesktop)main.g_DesktopGame).GetForm (typeof(cFormDrawCard)) as cFormDrawCard;
		form.ServerSetData (serverData,serverData1,serverData2,serverData3);
	}
}
