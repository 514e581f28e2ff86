/*
 * Handles the server's combat-start packet: MsgUpdate frees memory, hides the 2D map, closes a
 * pending guide selection and notifies the mail tab if it is the one on screen. It then copies the
 * decoded header into a cBattleFlowInitInfo and hands it to the battle scene manager. A newbie
 * argument is set from the defender ID and result rank just before that hand-off. The header is
 * also echoed to the chat info panel and the Unity log.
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
public class CT_CombatInit : NetPacketClient {
	public DATA_STRING szCombatID;
	public DATA_STRING szAtkerID;
	public DATA_LONG iAtkerLevel;
	public DATA_STRING szDeferID;
	public DATA_LONG iDeferLevel;
	public DATA_LONG szMapID;
	public DATA_MIXED_ARRAY TeamInfo;
	public DATA_LONG iAtkerLost;
	public DATA_LONG iDeferLost;
	public DATA_BYTE iRank;
	public DATA_LONG_ARRAY RewardInfo;
	public DATA_BYTE iCombatDataCount;
	public DATA_LONG_ARRAY PetInfo;

	public CT_CombatInit (int id)
		: base (id)
	{
		// All thirteen fields are created against the same args, one after another, in the order
		// listed.
		szCombatID = new DATA_STRING (args);

		szAtkerID = new DATA_STRING (args);
		iAtkerLevel = new DATA_LONG (args);

		szDeferID = new DATA_STRING (args);
		iDeferLevel = new DATA_LONG (args);

		szMapID = new DATA_LONG (args);

		TeamInfo = new DATA_MIXED_ARRAY (args);
		iAtkerLost = new DATA_LONG (args);
		iDeferLost = new DATA_LONG (args);
		iRank = new DATA_BYTE (args);
		RewardInfo = new DATA_LONG_ARRAY (args);
		iCombatDataCount = new DATA_BYTE (args);
		PetInfo = new DATA_LONG_ARRAY (args);
	}

	public override void MsgUpdate ()
	{
		// Unity reports systemMemorySize in megabytes, so the terrain set is cleared only on
		// devices with less than 700 MB; every device still hides the map and unloads unused
		// assets.
		if (SystemInfo.systemMemorySize < 700)
			main.g_CityManager.ClearTerrainSet ();
		main.g_2DMapManager.DisableMapDisplay ();
		Resources.UnloadUnusedAssets ();

		//預備指引選單是否要開啟
		cFormGuideSelect form = (cFormGuideSelect)((cGUIDesktop)main.g_DesktopGame).GetForm (typeof(cFormGuideSelect));
		if (form.IsVisible())
			form.GuideIsOK ();
		
		// Mail
		cFormCommon _formMain = (cFormCommon)((cGUIDesktop)main.g_DesktopGame).GetForm (typeof(cFormCommon));
		if (_formMain != null) {
			// tab is read only while the common form is visible; the comparison then checks
			// whether the system-mail tab is the one being shown.
			cFormCommonTab CurrentTab = null, tab = null;
			CurrentTab = _formMain.GetTab (eFormCommonTab.eTabSysMail);
			if (_formMain.IsVisible ())
				tab = _formMain.GetCurrentTab ();
			if (CurrentTab == tab) {
				((cFormCommonTabMailBox)CurrentTab).IsLiveWar ();
			}
		}
		
		cBattleFlowInitInfo flowInfo = new cBattleFlowInitInfo ();
		flowInfo.szCombatID = szCombatID.Value;
		flowInfo.szAtkerID = szAtkerID.Value;
		// Levels arrive as long values but are stored as short; the cast keeps only the low 16
		// bits, so values outside -32768 to 32767 wrap.
		flowInfo.iAtkerLevel = (short)iAtkerLevel.Value;
		
		flowInfo.szDeferID = szDeferID.Value;
		flowInfo.iDeferLevel = (short)iDeferLevel.Value;
		
		// The numeric map ID becomes a string by concatenation, e.g. 1203 becomes "1203".
		flowInfo.szMapID = szMapID.Value + "";
		
		flowInfo.TeamInfo = new cCombatInitInfo (TeamInfo.Value);
		flowInfo.iAtkerLost = iAtkerLost.Value;
		flowInfo.iDeferLost = iDeferLost.Value;
		flowInfo.iRank = iRank.Value;
		flowInfo.RewardInfo = new cCombatRewardInfo (RewardInfo.Value);
		flowInfo.iCombatDataCount = iCombatDataCount.Value;
		
		flowInfo.PetInfo = new cCombatPetInfo (PetInfo.Value);
		
		// The rank is passed to SetNewbieArg as text, e.g. rank 2 becomes "2", and this happens
		// before the battle scene receives the data.
		main.g_PlayerProp.SetNewbieArg (flowInfo.szDeferID, flowInfo.iRank + "");
		main.g_BattleSceneManager.OnGetServerInitData (flowInfo);
		
		// The Unity object test is false when the desktop is null or destroyed; the dump reads
		// iArmy indexes 0 to 17 in two groups of nine, so TeamInfo must expose at least 18 entries
		// here.
		if ((UnityEngine.Object)main.g_DesktopGame && (cFormChat)((cGUIDesktop)main.g_DesktopGame).GetForm (typeof(cFormChat)) != null) {
			((cFormChat)((cGUIDesktop)main.g_DesktopGame).GetForm (typeof(cFormChat))).AddTextToInfo (("--------------------------------------------------------" + "戰報標頭資訊:" + "共有" + flowInfo.iCombatDataCount + "份流程資料\n" + 
			"戰報ID =  " + flowInfo.szCombatID + "\n" + 
			"地圖編號 = " + flowInfo.szMapID + "\n" + 
			"Atker = " + flowInfo.szAtkerID + "\n" + 
			"Defer = " + flowInfo.szDeferID + "\n" + 
			"Formation = {" + 
			flowInfo.TeamInfo.iArmy [0] + "," + 
			flowInfo.TeamInfo.iArmy [1] + "," + 
			flowInfo.TeamInfo.iArmy [2] + "," + 
			flowInfo.TeamInfo.iArmy [3] + "," + 
			flowInfo.TeamInfo.iArmy [4] + "," + 
			flowInfo.TeamInfo.iArmy [5] + "," + 
			flowInfo.TeamInfo.iArmy [6] + "," + 
			flowInfo.TeamInfo.iArmy [7] + "," + 
			flowInfo.TeamInfo.iArmy [8] + "}{" + 
			flowInfo.TeamInfo.iArmy [9] + "," + 
			flowInfo.TeamInfo.iArmy [10] + "," + 
			flowInfo.TeamInfo.iArmy [11] + "," + 
			flowInfo.TeamInfo.iArmy [12] + "," + 
			flowInfo.TeamInfo.iArmy [13] + "," + 
			flowInfo.TeamInfo.iArmy [14] + "," + 
			flowInfo.TeamInfo.iArmy [15] + "," + 
			flowInfo.TeamInfo.iArmy [16] + "," + 
			flowInfo.TeamInfo.iArmy [17] + "}" + 
			"--------------------------------------------------------"));
		}
		
		// Only the header scalars are logged; team, reward and pet details are left out.
		Debug.Log (("CT_CombatInit(mud_ClientFuncIdxBase+9)\n" + 
			"戰報標頭資訊:\n" + 
			"szCombatID = " + flowInfo.szCombatID + "\n" + 
			"szAtkerID = " + flowInfo.szAtkerID + "\n" + 
			"iAtkerLevel = " + flowInfo.iAtkerLevel + "\n" + 
			"szDeferID = " + flowInfo.szDeferID + "\n" + 
			"iDeferLevel = " + flowInfo.iDeferLevel + "\n" + 
			"szMapID = " + flowInfo.szMapID + "\n" +
			"iAtkerLost = " + flowInfo.iAtkerLost + "\n" + 
			"iDeferLost = " + flowInfo.iDeferLost + "\n" + 
			"iRank = " + flowInfo.iRank + "\n" + 
			"iCombatDataCount = " + flowInfo.iCombatDataCount + "\n"));
	}
}
