/*
 * Handles the alliance-battle start packet: MsgUpdate frees terrain and asset memory, then unpacks
 * the header, the name list and the list of individual battles into a cAllianceBattleFlowInitInfo.
 * It logs a summary and passes the result to the battle scene manager. Each entry of the battle
 * list is itself a mixed array whose fixed slots fill one cAllianceBattleUnitInfo.
 */
using System;
using System.Net.Sockets;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using UnityEngine;
using Boo;
using System.Reflection.Emit;

/// <summary>
/// One battle inside the alliance fight, filled from slots 0 to 6 of its mixed array: combat ID,
/// area, attacker index, defender index, team layout, rank and data count.
/// </summary>
[System.Serializable]
public class cAllianceBattleUnitInfo
{
	//戰鬥的
	public string szCombatID;
	public int iAtkerIndex;
	public int iDeferIndex;
	public cCombatInitInfo TeamInfo;
	//其他
	public int iArea;
	public byte iRank;
	public byte iDataCount;
}

//軍團戰_流程資料
[System.Serializable]
public class cAllianceBattleFlowInitInfo
{
	public string szCombatID; 	//戰鬥編號
	public string szAleAtk; //攻方
	public string szAleDef; //守方
	public string szMap;//地圖編號
	public int iAtkNun;	//攻方參戰人數
	public int iDefNun; //守方參戰人數
	
	public string[] PlayerName; // [0]主將,[1]攻守方
	public int[] PlayerLV; //[0]主將,[1]攻守方
	public byte iRank; //結果
	
	public cAllianceBattleUnitInfo[] AllCombat;
	
	public cCombatRewardInfo RewardInfo;//將勝方贏利

}

[System.Serializable]
public class CT_CombatRaid : NetPacketClient {
	public DATA_STRING szCombatID;
	public DATA_STRING szAtkerID;
	public DATA_STRING szDeferID;
	public DATA_LONG szMapID;
	public DATA_BYTE iAtkTeamNum;
	public DATA_BYTE iDefTeamNum;
	public DATA_MIXED_ARRAY TeamInfo;
	public DATA_MIXED_ARRAY CombatInfo;

	public DATA_BYTE iRank;
	public DATA_LONG_ARRAY RewardInfo;

	public CT_CombatRaid (int id)
		: base (id)
	{
		// The ten fields are bound to the shared args in this order.
		szCombatID = new DATA_STRING (args);
		szAtkerID = new DATA_STRING (args);
		szDeferID = new DATA_STRING (args);
		szMapID = new DATA_LONG (args);
		iAtkTeamNum = new DATA_BYTE (args);
		iDefTeamNum = new DATA_BYTE (args);
		TeamInfo = new DATA_MIXED_ARRAY (args);
		CombatInfo = new DATA_MIXED_ARRAY (args);
		iRank = new DATA_BYTE (args);
		RewardInfo = new DATA_LONG_ARRAY (args);
	}

	public override void MsgUpdate ()
	{
		// Unlike the single-combat packet, terrain is cleared here on every device regardless of
		// memory size.
		main.g_CityManager.ClearTerrainSet ();
		main.g_2DMapManager.DisableMapDisplay ();
		Resources.UnloadUnusedAssets ();//UNITY 記憶體
		
		cAllianceBattleFlowInitInfo flowInfo = new cAllianceBattleFlowInitInfo ();
		flowInfo.szCombatID = szCombatID.Value;	
		
		flowInfo.szAleAtk = szAtkerID.Value;
		flowInfo.szAleDef = szDeferID.Value;
		flowInfo.szMap = szMapID.Value + "";
		flowInfo.iAtkNun = iAtkTeamNum.Value;
		flowInfo.iDefNun = iDefTeamNum.Value;//參與玩家人數
		MudDataMixedArray data = TeamInfo.Value;	//基本資料-攻守方
		int DataNum = data.GetCount ();
		flowInfo.PlayerName = new string[DataNum];
		flowInfo.PlayerLV = new int[DataNum];
		// PlayerName gets one string per TeamInfo item, read by position.
		for (int i = 0; i < DataNum; i++) {
			flowInfo.PlayerName [i] = data.GetItem_STRING (i);
		}
		MudDataMixedArray ArmyArray = CombatInfo.Value;	//各場戰報資料
		DataNum = ArmyArray.GetCount ();
		flowInfo.AllCombat = new cAllianceBattleUnitInfo[DataNum];
		for (int j = 0; j < DataNum; j++) {
			MudDataMixedArray Combat = ArmyArray.GetItem_MIXEDARRAY (j);
			flowInfo.AllCombat [j] = new cAllianceBattleUnitInfo ();
			flowInfo.AllCombat [j].szCombatID = Combat.GetItem_STRING (0);
			flowInfo.AllCombat [j].iArea = Combat.GetItem_INT (1);
			flowInfo.AllCombat [j].iAtkerIndex = Combat.GetItem_INT (2);
			flowInfo.AllCombat [j].iDeferIndex = Combat.GetItem_INT (3);
			flowInfo.AllCombat [j].TeamInfo = new cCombatInitInfo (Combat.GetItem_MIXEDARRAY (4));
			// Rank and data count arrive as int and are cast to byte, which keeps the low 8 bits,
			// e.g. 300 becomes 44.
			flowInfo.AllCombat [j].iRank = (byte)Combat.GetItem_INT (5);
			flowInfo.AllCombat [j].iDataCount = (byte)Combat.GetItem_INT (6);
		}

		flowInfo.iRank = iRank.Value;
		flowInfo.RewardInfo = new cCombatRewardInfo (RewardInfo.Value);
		
		// Log runs before the scene manager gets the data and reads the PlayerName and AllCombat
		// lengths, so both arrays must already be set.
		Log (flowInfo);
		
		main.g_BattleSceneManager.OnGetServerAleInitData (flowInfo);
	}

	//查看軍團戰詳細資訊	
	public virtual void Log (cAllianceBattleFlowInitInfo FlowInfo)
	{
		// Builds one summary string, where the team count is the PlayerName length and the battle
		// count is the AllCombat length. It goes to the chat info panel when that form exists, and
		// to the Unity log in every case.
		String msg = "-----軍團戰----CT_CombatRaid(mud_ClientFuncIdxBase+73):-----";
		msg += "戰報ID: " + FlowInfo.szCombatID + "\n";
		msg += "攻方: " + FlowInfo.szAleAtk + " |  ";
		msg += "守方: " + FlowInfo.szAleDef + "\n";
		msg += "地圖編號:" + FlowInfo.szMap + "\n";
		msg += "總人數攻方:" + FlowInfo.iAtkNun + " |  ";
		msg += "守方:" + FlowInfo.iDefNun + "\n";
		msg += "隊伍數:" + FlowInfo.PlayerName.Length + "  ";
		msg += "戰報數:" + FlowInfo.AllCombat.Length + "\n";
		msg += "Rank:" + FlowInfo.iRank;
		
		if ((UnityEngine.Object)main.g_DesktopGame && (cFormChat)((cGUIDesktop)main.g_DesktopGame).GetForm (typeof(cFormChat)) != null) {
			((cFormChat)((cGUIDesktop)main.g_DesktopGame).GetForm (typeof(cFormChat))).AddTextToInfo (msg);
		}		
		Debug.Log (msg);
	}
	
}
