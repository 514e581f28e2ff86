/*
 * Shows a plain text message from the server in the chat form's info area; when the desktop
 * returns no chat form, the message is dropped.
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
public class CT_DefaultMsg : NetPacketClient {
	public DATA_STRING Message;

	public CT_DefaultMsg (int id)
		: base (id)
	{
		Message = new DATA_STRING (args);
	}

	public override void MsgUpdate ()
	{
		string strMessage = string.Empty;
		strMessage = Message.Value;

		cFormChat form = (cFormChat)((cGUIDesktop)main.g_DesktopGame).GetForm (typeof(cFormChat));
		if (form != null)
			form.AddTextToInfo (strMessage);
	}
}
