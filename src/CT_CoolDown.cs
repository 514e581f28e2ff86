/*
 * Applies a server cooldown update to the player's properties and refreshes the affected UI.
 * MsgUpdate maps the server's cooldown code (enum e) to a cPlayerProp.eCoolDown slot. It builds a
 * cCDown from the clear time, flag, count and maximum count and stores it with SetCD. Depending on
 * the code, it then rebuilds the alchemy tab or relabels the mining tab.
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
public class CT_CoolDown : NetPacketClient {
	public DATA_SHORT Type;
	public DATA_LONG Time1;
	public DATA_SHORT Flag;
	public DATA_SHORT Count;
	public DATA_SHORT MaxCount;

	public CT_CoolDown (int id)
		: base (id)
	{
		Type = new DATA_SHORT (args);
		Time1 = new DATA_LONG (args);
		Flag = new DATA_SHORT (args);
		Count = new DATA_SHORT (args);
		MaxCount = new DATA_SHORT (args);
	}
	
	/// <summary>
	/// Server cooldown codes 1 to 22; any code not matched by a case reaches the default branch and
	/// is dropped.
	/// </summary>
	[System.Serializable]
	public enum e:int {
		CD_BUILDING_0 = 1,
		CD_BUILDING_1 = 2,
		CD_BUILDING_2 = 3,
		CD_BUILDING_3 = 4,
		CD_BUILDING_4 = 5,
		CD_BUILDING_5 = 6,
		CD_BUILDING_6 = 7,
		CD_BUILDING_7 = 8,
		CD_BUILDING_8 = 9,
		CD_LEVY = 10,	// 徵收
		CD_LEVY_MANA = 11,
		CD_LEVY_ARMY = 12,
		CD_DEVELOP = 13,
		CD_EXP_FLY = 14,
		CD_COMBAT_CD_TYPE = 15,
		CD_EQ_LVUP_CD_TYPE = 16,
		CD_MOVE_CD_TYPE = 17,
		CD_RAVEN_CD_TYPE = 18,
		CD_EXPLORE_CD_TYPE = 19,
		CD_LEAVE_ALLIANCE = 20,
		CD_ALCHEMY = 21,
		CD_WORLD_BOSS = 22,
		
	}
	
	/// <summary>
	/// Sentinel meaning no slot was chosen; cd_type holds it until the switch assigns a slot.
	/// </summary>
	[NonSerialized] public static int FAILED_CD_TYPE = -1;
	
	public override void MsgUpdate ()
	{
		// Nothing is applied until player properties exist.
		if (null == main.g_PlayerProp) return;
		int cd_type = FAILED_CD_TYPE;
		switch (Type.Value) {
		// Building codes 1 to 9 map in order onto camp slots 1 to 9, e.g. code 3 (CD_BUILDING_2)
		// selects BUILD_CAMP3.
		case (int)e.CD_BUILDING_0 : cd_type = (int)cPlayerProp.eCoolDown.BUILD_CAMP1		; break;
		case (int)e.CD_BUILDING_1 : cd_type = (int)cPlayerProp.eCoolDown.BUILD_CAMP2		; break;
		case (int)e.CD_BUILDING_2 : cd_type = (int)cPlayerProp.eCoolDown.BUILD_CAMP3		; break;
		case (int)e.CD_BUILDING_3 : cd_type = (int)cPlayerProp.eCoolDown.BUILD_CAMP4		; break;
		case (int)e.CD_BUILDING_4 : cd_type = (int)cPlayerProp.eCoolDown.BUILD_CAMP5		; break;
		case (int)e.CD_BUILDING_5 : cd_type = (int)cPlayerProp.eCoolDown.BUILD_CAMP6		; break;
		case (int)e.CD_BUILDING_6 : cd_type = (int)cPlayerProp.eCoolDown.BUILD_CAMP7		; break;
		case (int)e.CD_BUILDING_7 : cd_type = (int)cPlayerProp.eCoolDown.BUILD_CAMP8		; break;
		case (int)e.CD_BUILDING_8 : cd_type = (int)cPlayerProp.eCoolDown.BUILD_CAMP9		; break;
		case (int)e.CD_LEVY       : cd_type = (int)cPlayerProp.eCoolDown.RESOURCE_LEVY	; break;
		case (int)e.CD_LEVY_MANA  : cd_type = (int)cPlayerProp.eCoolDown.MANAFLOW_LEVY	; break;
		case (int)e.CD_LEVY_ARMY  : cd_type = (int)cPlayerProp.eCoolDown.ARMY_LEVY		; break;
		case (int)e.CD_DEVELOP    : cd_type = (int)cPlayerProp.eCoolDown.DEVELOP		; break;
		case (int)e.CD_EXP_FLY    : cd_type = (int)cPlayerProp.eCoolDown.EXP_FLY		; break;
		case (int)e.CD_COMBAT_CD_TYPE 	  : cd_type = (int)cPlayerProp.eCoolDown.COMBAT_CD_TYPE		; break;
		case (int)e.CD_EQ_LVUP_CD_TYPE	  : cd_type = (int)cPlayerProp.eCoolDown.EQ_LVUP_CD_TYPE	; break;
		case (int)e.CD_MOVE_CD_TYPE		  : cd_type = (int)cPlayerProp.eCoolDown.MOVE_CD_TYPE		; break;
		case (int)e.CD_RAVEN_CD_TYPE	  : cd_type = (int)cPlayerProp.eCoolDown.RAVEN_CD_TYPE		; break;
		case (int)e.CD_EXPLORE_CD_TYPE	  : cd_type = (int)cPlayerProp.eCoolDown.EXPLORE_CD_TYPE	; break;
		case (int)e.CD_LEAVE_ALLIANCE   : cd_type = (int)cPlayerProp.eCoolDown.LEAVE_ALLIANCE	; break;
		case (int)e.CD_WORLD_BOSS   : cd_type = (int)cPlayerProp.eCoolDown.WORLD_BOSS_CD_TYPE	; break;
		case (int)e.CD_ALCHEMY			  : cd_type = (int)cPlayerProp.eCoolDown.ALCHEMY	; break;
		// Unknown codes leave without touching player state or UI.
		default: return;
		}
		if (FAILED_CD_TYPE == cd_type) return;
		cPlayerProp.cCDown tCoolDown = new cPlayerProp.cCDown ();
		// Time1 is passed raw to SetClearTime; flag and both counts are copied as sent.
		tCoolDown.SetClearTime (Time1.Value);
		tCoolDown.iFlag = Flag.Value;
		tCoolDown.iCount = Count.Value;
		tCoolDown.iMaxCount = MaxCount.Value;
		
		main.g_PlayerProp.SetCD (cd_type, tCoolDown);
		
		cFormCommonTab tabCurrent = null;
		cFormCommon formMain = (cFormCommon)((cGUIDesktop)main.g_DesktopGame).GetForm (typeof(cFormCommon));
		cFormCommonTab formTab = null;
		// formTab is read only while the common form is visible; the alchemy case compares it with
		// the alchemy tab to decide whether to rebuild.
		if (formMain.IsVisible ())
			formTab = formMain.GetCurrentTab ();
		tabCurrent = formMain.GetTab (eFormCommonTab.eTabAlchemy);
		switch (Type.Value) {
		case (int)e.CD_ALCHEMY :
			if (tabCurrent == formTab)
				((cFormCommonTabAlchemy)tabCurrent).RebuildInterface ();	
			break;
		case (int)e.CD_LEVY :			
			string str = string.Empty;
			// When the levy count is nonzero, the mining tab caption shows it in brackets, e.g.
			// count 3 gives the base text plus "(3)"; at zero only the base text is shown.
			if (tCoolDown.iCount == 0) {
				str = main.g_StringTable.GetMessage ("commontab_0000");
			} else {
				str = main.g_StringTable.GetMessage ("commontab_0000") + "(" + tCoolDown.iCount + ")";
			}
			formMain.ChangeTabCaption (eFormCommonTab.eTabMining, str);			
			break;
		}
	}

}
