/*
 * Delivers an exploration result, a byte plus a mixed array, to the explore tab of the common form
 * through ServerSetExplore.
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
public class CT_Explore : NetPacketClient {
	public DATA_BYTE bServerData;
	public DATA_MIXED_ARRAY bServerData1;

	public CT_Explore (int id)
		: base (id)
	{
		
		bServerData = new DATA_BYTE (args);
		bServerData1 = new DATA_MIXED_ARRAY (args);
	}

	public override void MsgUpdate ()
	{
		int serverData = bServerData.Value;
		MudDataMixedArray serverData1 = bServerData1.Value;
		
		cFormExplore form = null;
		cFormCommon mForm = (cFormCommon)((cGUIDesktop)main.g_DesktopGame).GetForm (typeof(cFormCommon));
		// The tab is updated whether or not the common form or the explore tab is currently shown.
		form = mForm.GetTab (eFormCommonTab.eTabExplore) as cFormExplore;
		form.ServerSetExplore (serverData,serverData1);
	}

}
