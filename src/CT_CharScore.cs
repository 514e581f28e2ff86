/*
 * Applies the full character snapshot from the server to the global player properties. One mixed
 * array, indexed by the nested enum e, is read field by field into main.g_PlayerProp, partly by
 * plain assignment and partly through setters. MsgUpdate also derives castle level and raid
 * limits, picks which resource download list to check, and finally refreshes the hunt counter on
 * the bubble form. Nothing runs until the player properties object exists.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;


[Serializable]
public class CT_CharScore : NetPacketClient
{
    public DATA_MIXED_ARRAY Data;

    public CT_CharScore( int id ) : base(id)
	{
		Data = new DATA_MIXED_ARRAY(args);


    }
    public override void MsgUpdate()
	{
		 int i;
		 int tmpInt;
		// Without player properties every write below would throw, so the packet is dropped.
		if(RuntimeServices.EqualityOperator(null, main.g_PlayerProp))
			return;
		main.g_PlayerProp.PlayerGUID = Data.Value.GetItem_STRING((int)e.IDX_GUID); 
		main.g_PlayerProp.PlayerID = Data.Value.GetItem_STRING((int)e.IDX_ID); 
		main.g_PlayerProp.PlayerName = Data.Value.GetItem_STRING((int)e.IDX_NAME); 
		main.g_PlayerProp.PlayerKD = Data.Value.GetItem_INT((int)e.IDX_KINGDOM); 
		main.g_PlayerProp.iVIPLevel = Data.Value.GetItem_INT((int)e.IDX_PROP_VIP_RANK); 
		main.g_PlayerProp.iVIPExp = Data.Value.GetItem_INT((int)e.IDX_PROP_VIP_EXP); 
		main.g_PlayerProp.SetMythTimes( Data.Value.GetItem_INT((int)e.IDX_myth_count)); 
		main.g_PlayerProp.ibanquetTimes = Data.Value.GetItem_INT((int)e.IDX_banquet_count); 
		main.g_PlayerProp.iHuntTimes = Data.Value.GetItem_INT((int)e.IDX_hunt_count); 
		main.g_PlayerProp.SetServerTime( Data.Value.GetItem_INT((int)e.IDX_server_day_time) );	
		// Convert.ToInt32 rounds the float seconds to the nearest integer, with halves going to
		// even.
		int nowTime = Convert.ToInt32( Time.realtimeSinceStartup );
		main.g_PlayerProp.iServerRealTime = Data.Value.GetItem_INT((int)e.IDX_server_day_time);
		// The stored value is server day time minus local uptime, so adding realtimeSinceStartup
		// gives the server time advanced by elapsed local time; e.g. server 50000 received at
		// uptime 120 stores 49880.
		main.g_PlayerProp.iServerRealTime -=  nowTime;
		main.g_PlayerProp.Set_iResGold( Data.Value.GetItem_INT((int)e.IDX_RES_GOLD), false ); 
		main.g_PlayerProp.Set_iResCrystal( Data.Value.GetItem_INT((int)e.IDX_RES_CRYSTAL),false ); 
		main.g_PlayerProp.Set_iResMagic( Data.Value.GetItem_INT((int)e.IDX_RES_MAGIC) ); 
		main.g_PlayerProp.Set_iResRep( Data.Value.GetItem_INT((int)e.IDX_RES_REP) ); 
		main.g_PlayerProp.Set_iResSoul( Data.Value.GetItem_INT((int)e.IDX_RES_SOUL) ); 
		main.g_PlayerProp.Set_iResTroop( Data.Value.GetItem_INT((int)e.IDX_RES_TROOP) ); 
		main.g_PlayerProp.m_iSpirit = Data.Value.GetItem_INT((int)e.IDX_PROP_SPIRIT);
		main.g_PlayerProp.m_OrdealToken = Data.Value.GetItem_INT((int)e.IDX_PROP_ORDEAL_TOKEN);
		main.g_PlayerProp.SetToken( Data.Value.GetItem_INT((int)e.IDX_TOKEN) );
		MudDataMixedArray pArr = Data.Value.GetItem_MIXEDARRAY((int)e.IDX_FTOKEN);
		// Free-token counts are updated only when the nested array is present; otherwise the
		// previous values stay.
		if (null != pArr) { 
			main.g_PlayerProp.iFreeToken00 = pArr.GetItem_INT((int)e.IDX_FTOKEN_TYPE00); 
			main.g_PlayerProp.iFreeToken01 = pArr.GetItem_INT((int)e.IDX_FTOKEN_TYPE01); 
			main.g_PlayerProp.iFreeToken02 = pArr.GetItem_INT((int)e.IDX_FTOKEN_TYPE02); 
			main.g_PlayerProp.iFreeToken03 = pArr.GetItem_INT((int)e.IDX_FTOKEN_TYPE03); 
			main.g_PlayerProp.iFreeToken04 = pArr.GetItem_INT((int)e.IDX_FTOKEN_TYPE04); 
			main.g_PlayerProp.iFreeToken05 = pArr.GetItem_INT((int)e.IDX_FTOKEN_TYPE05); 
		}
		main.g_PlayerProp.iOption = Data.Value.GetItem_INT((int)e.IDX_OPTION);
		main.g_PlayerProp.iMaxBagSize = Data.Value.GetItem_INT((int)e.IDX_MAX_BAG_SIZE);
		main.g_PlayerProp.iHeroTrainSlot = Data.Value.GetItem_INT((int)e.IDX_HERO_TRAIN_SLOT);
		main.g_PlayerProp.iHeroSlot = Data.Value.GetItem_INT((int)e.IDX_MAX_HERO_SLOT);
		main.g_PlayerProp.m_GoldFly_Time = Data.Value.GetItem_INT((int)e.IDX_GoldFly_Time);
		main.g_PlayerProp.m_HeroExpeditionSlot = Data.Value.GetItem_INT((int)e.IDX_HERO_SP_SLOT);
		main.g_PlayerProp.m_szAlliacneID = Data.Value.GetItem_STRING((int)e.IDX_ALLAINCE);
		main.g_PlayerProp.SetAlliacneClass( Data.Value.GetItem_INT((int)e.IDX_ALE_RANK));
		tmpInt = Data.Value.GetItem_INT((int)e.IDX_MY_CASTLE);	
		main.g_PlayerProp.iMyCastleID = tmpInt;
		// The level is taken from the string table row keyed by the castle id, in the level_limit
		// column.
		main.g_PlayerProp.iCastleLevel = main.g_StringTable.GetInt(tmpInt.ToString(), "level_limit");
		tmpInt = Data.Value.GetItem_INT((int)e.IDX_RAIDNUM);					// Sec,Chapter,Mob
		// The raid value packs three counters: bits 0–7 hold mob, bits 8–15 section, and bit 16
		// upward chapter; e.g. 787205 (0x0C0305) gives mob 5, section 3 and chapter 12.
		main.g_PlayerProp.iMob_Max = ((tmpInt ) & 255);
		main.g_PlayerProp.iSection_Max = ((tmpInt >> 8) & 255); 
		// The chapter part is not masked, so every bit from 16 upward, sign included, ends up in
		// the chapter.
		main.g_PlayerProp.SetMaxChapter(  tmpInt >> 16 );
		MudDataMixedArray pBossID = Data.Value.GetItem_MIXEDARRAY((int)e.IDX_BOSS_STATUS);
		// The boss list is rebuilt only when the array is non-empty; an empty or absent array
		// leaves the previous list in place.
		if (pBossID != null && pBossID.GetCount() > 0) {
			main.g_PlayerProp.aBossStatusList = new UnityScript.Lang.Array();
			for (i = 0; i < pBossID.GetCount(); i++) {
				tmpInt = pBossID.GetItem_INT(i);
				main.g_PlayerProp.aBossStatusList.Add(tmpInt);
			}
		}
		main.g_PlayerProp.iRefreshArmyTimes = Data.Value.GetItem_INT((int)e.IDX_REFRESH_ARMY_TIMES);
		main.g_PlayerProp.m_iNewbieStep = Data.Value.GetItem_INT((int)e.IDX_NEWBIE_STEP);
		main.g_PlayerProp.m_iNewbieStep2 = Data.Value.GetItem_INT((int)e.IDX_NEWBIE_STEP2);
		main.g_PlayerProp.m_iNewbieStep3 = Data.Value.GetItem_INT((int)e.IDX_NEWBIE_STEP3);
		main.g_PlayerProp.SetPetMagic( Data.Value.GetItem_INT((int)e.IDX_PET_MAGIC));
		Debug.Log("Data.Value = " + Data.Value);
		// iChapter_Max is read after SetMaxChapter has run; e.g. level 80 with chapter 13 selects
		// Check3thList, while level 99 with chapter 12 selects Check2ndList.
		int iLv = main.g_StringTable.GetInt(main.g_PlayerProp.iMyCastleID.ToString(), "level_limit");
		if (iLv >= 100 || main.g_PlayerProp.iChapter_Max >= 13) {
			main.g_ResourceDownload.Check3thList();
		}else{
			main.g_ResourceDownload.Check2ndList();
		}
		main.g_PlayerProp.m_VirtualExpedition = Data.Value.GetItem_INT((int)e.IDX_VIRTUAL_EXPEDITION);
		main.g_PlayerProp.m_VirtualSpecialTrain = Data.Value.GetItem_INT((int)e.IDX_VIRTUAL_TRAIN);
		main.g_PlayerProp.SetLotteTimes(Data.Value.GetItem_INT((int)e.IDX_VIRTUAL_LOTTE));

		// The bubble form receives the freshly stored hunt count, so this must stay after the
		// iHuntTimes assignment.
		cFormMainBubble form = (((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMainBubble)) as cFormMainBubble);
		if (null != form)
		{
			form.UpdateHuntTimeArray(main.g_PlayerProp.iHuntTimes);
		}
    }
	/// <summary>
	/// These are positions in the snapshot array. IDX_FTOKEN_TYPE00 to 05 instead index the nested
	/// array at IDX_FTOKEN, which is why their values repeat 0 to 5, and IDX_FTOKEN_COUNT is 6, one
	/// past the last of them; positions 34 and 35 have no name.
	/// </summary>
	[Serializable]
	public enum e{
		IDX_GUID = 0,
		IDX_ID = 1,
		IDX_NAME = 2,
		IDX_KINGDOM = 3,
		IDX_TOKEN = 4,
		IDX_FTOKEN = 5,
		IDX_RES_GOLD = 6,
		IDX_RES_CRYSTAL = 7,
		IDX_RES_MAGIC = 8,
		IDX_RES_TROOP = 9,
		IDX_RES_SOUL = 10,
		IDX_RES_REP = 11,
		IDX_OPTION = 12,
		IDX_RAIDNUM = 13,
		IDX_GIFT1 = 14,
		IDX_GIFT2 = 15,
		IDX_GIFT3 = 16,
		IDX_GIFT4 = 17,
		IDX_GIFT5 = 18,
		IDX_MAX_BAG_SIZE = 19,
		IDX_HERO_TRAIN_SLOT = 20,
		IDX_MAX_HERO_SLOT = 21,
		IDX_ALLAINCE = 22,
		IDX_ALE_RANK = 23,
		IDX_PROP_VIP_RANK = 24,		
		IDX_BOSS_STATUS = 25,
		IDX_REFRESH_ARMY_TIMES = 26,
		IDX_MY_CASTLE = 27,
		IDX_NEWBIE_STEP = 28,
		IDX_PROP_VIP_EXP = 29,
		IDX_myth_count = 30,
		IDX_banquet_count = 31,
		IDX_hunt_count = 32,
		IDX_server_day_time = 33,
		IDX_PROP_ORDEAL_TOKEN = 36,
		IDX_FTOKEN_TYPE00 = 0,
		IDX_FTOKEN_TYPE01 = 1,
		IDX_FTOKEN_TYPE02 = 2,
		IDX_FTOKEN_TYPE03 = 3,
		IDX_FTOKEN_TYPE04 = 4,
		IDX_FTOKEN_TYPE05 = 5,
		IDX_FTOKEN_COUNT = 6,
		IDX_GoldFly_Time = 37,
		IDX_HERO_SP_SLOT = 38,
		IDX_NEWBIE_STEP2 = 39,
		IDX_PROP_SPIRIT = 40,
		IDX_PET_MAGIC = 41,
		IDX_VIRTUAL_EXPEDITION = 42,
		IDX_VIRTUAL_TRAIN = 43,
		IDX_NEWBIE_STEP3 = 44,
		IDX_VIRTUAL_LOTTE = 45,
		
	}
}
