/*
 * Turns one chunk of battle flow from the server into round objects for the battle scene.
 * CT_CombatData confirms the message, logs it and echoes a line to the chat form when one is
 * present, then builds a cCombatRoundData. Its constructor walks a three-level array and creates
 * one cCombatRoundInfo per entry, and each of those decodes attacker slot, skill, critical flag,
 * SP gain and grouped hit events into cBattleRoundEvent items.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;


[Serializable]
public class cCombatRoundInfo{
	public int iAtker;
	public string szSkillID;
	public bool bCritial;
	public int iRound;
	public ArrayList aEvent;
	public int iAtkerTeam;
	public int iAddSP;
	
	private bool __XSCachedReadOnlyTypeInitialized;
	
	public cCombatRoundInfo()
	{
		// The flag is false in every new instance, so the event list is always allocated here.
		if ( __XSCachedReadOnlyTypeInitialized ) {
			return;
		}
		aEvent = (new ArrayList() as ArrayList);
		__XSCachedReadOnlyTypeInitialized = true;
	}
	
	public cCombatRoundInfo( MudDataMixedArray pEvent ,  int iRoundCount )
	{
		if ( __XSCachedReadOnlyTypeInitialized ) {
		}
		else {
			aEvent = (new ArrayList() as ArrayList);
			__XSCachedReadOnlyTypeInitialized = true;
		}
		// Slots 1–9 map to team 0 and slots 10–18 to team 1, both as 0-based positions; e.g. 3
		// gives position 2 on team 0, and 12 gives position 2 on team 1.
		int atker = pEvent.GetItem_INT(0);
		iAtker = (atker <= 9) ? (atker) : (atker-9);
		iAtker--;
		iAtkerTeam = (atker > 9) ? (1) : (0);
		szSkillID = Convert.ToString(pEvent.GetItem_INT(1));
		bCritial = pEvent.GetItem_INT(2) != 0;
		iAddSP = pEvent.GetItem_INT(3);
		iRound = iRoundCount;
		string debugText = "回合"+iRound.ToString()+": "+ ((iAtkerTeam != 0) ? ("右") : ("左")) +iAtker.ToString()+" : "+ szSkillID +" 士氣 +"+iAddSP.ToString() +((!bCritial)? (string.Empty) : (" 爆擊"))+" 事件:";
	
		int total = pEvent.GetCount();
		// After the four header items the entry holds pairs of an event id and an array of (slot,
		// value) pairs, so both loops step by 2.
		for(int i = 4 ; i < total ; i+=2){
			int evtID = pEvent.GetItem_INT(i);
			MudDataMixedArray evtInfo = pEvent.GetItem_MIXEDARRAY(i+1);
			for(int j = 0; j < evtInfo.GetCount(); j+=2){
				cBattleRoundEvent evt = new cBattleRoundEvent();
				evt.iEventID = (eBattleRoundEventType)evtID;
				int ID = evtInfo.GetItem_INT(j);
				evt.iTeam = (eTeamPosition)((ID > 9) ? 1 : 0);
				// Targets use the same 1–18 slot numbering as the attacker.
				evt.iPosition = (ID <= 9 ) ? ID : ID - 9; 
				evt.iPosition = evt.iPosition-1;
				evt.iValue = evtInfo.GetItem_INT(j+1);
				aEvent.Add(evt);
				debugText+="<"+ ((evt.iTeam != eTeamPosition.eLeftTeam) ? ("右") : ("左")) +evt.iPosition.ToString()+"("+ID.ToString()+")"+" "+((eBattleRoundEventType)(evtID)).ToString()+" "+ evt.iValue.ToString()+">";
			}				
		}
	}
	
}

[Serializable]
public class cCombatRoundData{	
	public string szCombatID;
	public byte iCombatDataID;
	public ArrayList aRoundInfo;
	private bool __XSCachedReadOnlyTypeInitialized;
	
	public cCombatRoundData( string ID ,  byte DataID )
	{
		if ( __XSCachedReadOnlyTypeInitialized ) {
		}
		else {
			aRoundInfo = (new ArrayList() as ArrayList);
			__XSCachedReadOnlyTypeInitialized = true;
		}
		szCombatID = ID;
		// The id is stored as DataID minus one; a DataID of 0 wraps to 255 through the byte cast.
		iCombatDataID = (byte)(DataID -1);
	}
	
	public cCombatRoundData( string ID ,  byte DataID ,  MudDataMixedArray pEvent )
	{
		if ( __XSCachedReadOnlyTypeInitialized ) {
		}
		else {
			aRoundInfo = (new ArrayList() as ArrayList);
			__XSCachedReadOnlyTypeInitialized = true;
		}
		szCombatID = ID;
		iCombatDataID = (byte)(DataID -1);
		// A null array leaves aRoundInfo empty.
		if ( pEvent != null )
		{
			int l1Size = pEvent.GetCount() ;			
			for ( int l1Idx = 0 ; l1Idx < l1Size ; l1Idx++ )
			{
				MudDataMixedArray l2Event = pEvent.GetItem_MIXEDARRAY(l1Idx);
				int l2Size = l2Event.GetCount();
				for(int l2Idx = 0 ; l2Idx < l2Size ; l2Idx++ )
				{
					MudDataMixedArray l3Event = l2Event.GetItem_MIXEDARRAY(l2Idx);
					int l3Size = l3Event.GetCount();
					// Round numbers are 1-based within a chunk and offset by ten per chunk; e.g.
					// DataID 2 gives iCombatDataID 1, so outer index 0 becomes round 11.
					aRoundInfo.Add( new cCombatRoundInfo(l3Event , (l1Idx + 1) + (iCombatDataID*10)) );
				}
			}
		}
	}
}

[Serializable]
public class CT_CombatData : NetPacketClient
{
    public DATA_STRING	szCombatID;
    public DATA_BYTE	iCombatDataID;
    public DATA_MIXED_ARRAY aEvent;

    public CT_CombatData( int id ) : base(id)
	{
        szCombatID = new DATA_STRING(args);
        iCombatDataID = new DATA_BYTE(args);
        aEvent = new DATA_MIXED_ARRAY(args);


    }
    public override void MsgUpdate()
	{
		cVIMControl.ConfirmServerMsg();
		Debug.Log("CT_CombatData(mud_ClientFuncIdxBase+10)"+"戰報ID :"+szCombatID.Value+" 第"+iCombatDataID.Value.ToString()+"份"+"\n");
		if((UnityEngine.Object)main.g_DesktopGame && ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormChat)) != null )
			(((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormChat)) as cFormChat).AddTextToInfo("戰鬥流程資訊:"+szCombatID.Value+" 第"+iCombatDataID.Value.ToString()+"份 資料");
		cCombatRoundData combatdata = new cCombatRoundData(szCombatID.Value , iCombatDataID.Value , aEvent.Value);
		// The round data goes to the battle scene manager whether or not the chat form existed.
		main.g_BattleSceneManager.OnGetServerRoundData(combatdata);
    }
}
