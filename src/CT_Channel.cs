/*
 * Delivers a chat message: MsgUpdate unpacks channel, sender, text, an alliance byte and a room
 * mapping and passes them to the channel form's ServerSandMsg, provided the desktop and the form
 * both exist.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;


[Serializable]
public class CT_Channel : NetPacketClient
{
    public DATA_BYTE bServerData1;
    public DATA_STRING bServerData2;
    public DATA_STRING bServerData3;
    public DATA_BUFFER bServerData4;
    public DATA_BYTE bServerData5;
    public DATA_MIXED_MAPPING bServerData6;

    public CT_Channel( int id ) : base(id)
	{
        bServerData1 = new DATA_BYTE(args);
        bServerData2 = new DATA_STRING(args);
        bServerData3 = new DATA_STRING(args);
        bServerData4 = new DATA_BUFFER(args);
        bServerData5 = new DATA_BYTE(args);
        bServerData6 = new DATA_MIXED_MAPPING(args);


    }
    public override void MsgUpdate()
	{
		 int e_iChannel = bServerData1.Value;
		 string name = bServerData2.Value;
		 string msg = bServerData3.Value;
		 // The GM marker is fixed to the string "0" for every message from this packet.
		 string gm = "0";
		 int iAllaince = bServerData5.Value;
		 MudDataMixedMapping room = bServerData6.Value;
		 
		 cFormChannel form = null;
		// UnityEngine.Object's bool conversion is false both for null and for a destroyed desktop,
		// so the form lookup is skipped in either case.
		if ((UnityEngine.Object)main.g_DesktopGame)
			form = (cFormChannel)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormChannel));
	
		if (form != null)
		{
			form.ServerSandMsg(e_iChannel, name, msg, gm, iAllaince, room);
		}
    }
}
