/*
 * Applies a single formation change: type 0 sets the current formation, and any other type writes
 * iHero into a condition slot of that formation; the formation tab is refreshed afterwards.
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
public class CT_FormProp : NetPacketClient {
	public DATA_BYTE iType;
	public DATA_BYTE iValue;
	public DATA_LONG iHero;

	public CT_FormProp (int id)
		: base (id)
	{
		iType = new DATA_BYTE (args);
		iValue = new DATA_BYTE (args);
		iHero = new DATA_LONG (args);
	}
	
	public override void MsgUpdate ()
	{
		Debug.Log ("(CF032)CFormProp");		
		int type = iType.Value;
		if (type == 0) { //current formation
			main.g_PlayerProp.m_iCurrentFormation = iValue.Value - 1; //Server is 1 base, Client is 0 base
		} else {
			// Both indexes are 1-based, e.g. type 2, value 4 and hero 1005 set
			// m_Formation[1].m_iCondition[3] = 1005; the list must already hold that formation, as
			// built by CT_FormInit.
			main.g_PlayerProp.m_Formation [type-1].m_iCondition[iValue.Value-1] = iHero.Value;
			if (type == 1 && iHero.Value > 0) {
				// Placing a hero above 0 in the first formation passes the slot and hero to the
				// newbie flow and runs step 7.
				main.g_PlayerProp.SetNewbieArg ((int)iValue.Value, iHero.Value);
				main.g_PlayerProp.RunNewbieStep (7);
			}
		}
		
		if ((UnityEngine.Object)main.g_DesktopGame) {
			cFormCommon _formMain = (cFormCommon)((cGUIDesktop)main.g_DesktopGame).GetForm (typeof(cFormCommon));
			if (null != _formMain) {
				((cFormCommonTabNewFormation)_formMain.GetTab (eFormCommonTab.eTabNewFormation)).UpdateUI ();
			}
		}		
	}
}
