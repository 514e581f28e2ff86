/*
 * Receives a combat report packet made of a type byte and a mixed array, and reacts only by
 * confirming the server message through cVIMControl.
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
public class CT_CombatReport : NetPacketClient {
	public DATA_BYTE iType;
	public DATA_MIXED_ARRAY aMixArray;

	public CT_CombatReport (int id)
		: base (id)
	{
		iType = new DATA_BYTE (args);
		aMixArray = new DATA_MIXED_ARRAY (args);
	}

	public override void MsgUpdate ()
	{		
		cVIMControl.ConfirmServerMsg ();		
	}
}
