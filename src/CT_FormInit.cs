/*
 * Rebuilds the player's formation list from the server. MsgUpdate sets the current formation index
 * and creates one cFormation per entry with its ID, tech ID, localized name and tip. When an entry
 * is a nested array, it copies nine condition values from it. Finally it refreshes the formation
 * tab if that tab is on screen.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Text;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using UnityEngine;
using Boo;
using System.Reflection.Emit;


[System.Serializable]
public class CT_FormInit : NetPacketClient {
	public DATA_BYTE iDefault;
	public DATA_MIXED_ARRAY aFormatInfo;

	public CT_FormInit (int id)
		: base (id)
	{
		iDefault = new DATA_BYTE (args);
		aFormatInfo = new DATA_MIXED_ARRAY (args);
	}
	
	public override void MsgUpdate ()
	{
		Debug.Log ("(CF031)CT_FormInit");
		int defaultIdx = iDefault.Value;		
		// e.g. a server default of 3 becomes client index 2.
		main.g_PlayerProp.m_iCurrentFormation = defaultIdx - 1; //Server is 1 base, Client is 0 base
		MudDataMixedArray fmtData = aFormatInfo.Value;
		int fmtCount = fmtData.GetCount ();
		// The list is replaced, not merged, so earlier formations are discarded.
		main.g_PlayerProp.m_Formation = new List<cFormation> ();
		for (int i = 1; i < fmtCount; ++i) { //0 index is int type for count
			cFormation fmt = new cFormation ();
			int type = fmtData.GetItem_Type (i);
			// Entry i maps to offset i - 1, so entry 1 gets iFormationID_Start and iTechID_Start
			// themselves.
			fmt.m_iID = cFormation.iFormationID_Start + i - 1;
			fmt.m_iTechID = cFormation.iTechID_Start + i - 1;
			fmt.m_szName = main.g_StringTable.GetString (fmt.m_iID.ToString (), "form_name");
			fmt.m_szInfo = main.g_StringTable.GetString (fmt.m_iID.ToString (), "form_tip");
			// Entries that are not arrays keep whatever conditions a new cFormation starts with.
			if (type == DefineType.MIXED_TYPE_ARRAY) {
				MudDataMixedArray condData = fmtData.GetItem_MIXEDARRAY (i);
				for (int j = 0; j < 9; ++j) {
					fmt.m_iCondition [j] = condData.GetItem_INT (j + 1); //0 index is int type for count
				}
			}
			main.g_PlayerProp.m_Formation.Add (fmt);
		}
		//refresh ui if window opened
		cFormCommon _formMain = (cFormCommon)((cGUIDesktop)main.g_DesktopGame).GetForm (typeof(cFormCommon));
		if (null != _formMain && _formMain.IsVisible () && _formMain.GetCurrentTab () == _formMain.GetTab (eFormCommonTab.eTabNewFormation)) {
			((cFormCommonTabNewFormation)_formMain.GetTab (eFormCommonTab.eTabNewFormation)).UpdateUI ();
		}
		Debug.Log ("(CF031)CT_FormInit");
	}
}
