/*
 * Holds the client-side state of the logged-in player: resources, heroes, formations, mail,
 * cooldown timers, quest and chapter progress, and a running server clock. Most setters store a
 * field and then push the new value into whichever desktop forms are open, found through
 * main.g_DesktopGame. Update is meant to run every frame: it advances each cooldown timer and each
 * hero, recomputes a pulsing alpha, and rolls the stored server time forward in whole seconds. The
 * constructor resets all fields, builds 26 cooldown slots (four of them with an option flag set),
 * and starts loading two announcement boards. Mail is kept in three lists indexed by mail type 0
 * to 2.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public partial class cPlayerProp
{
	/// <summary>
	/// Several unrelated groups of constants share this one enum, so their values overlap. Area
	/// types run 0 to 11 with AREA_COUNT 12. The eAreaType*, PVE_* and TYPE_* names reuse area
	/// values. Cooldown slots CD_* run 0 to 25 with CD_COUNT 26, which matches the length of
	/// m_CDList. Mail kinds run 0 to 2 with MAIL_COUNT 3, which matches m_MailList. A value from
	/// one group can therefore equal a value from another; for example, CD_BATTLE and AREA_Ordeal
	/// are both 9.
	/// </summary>
	[Serializable]
	public enum e
	{
		INIT_VALUE = 0,
		AREA_UNKNOWN = 0,
		AREA_WORLD = 1,
		AREA_REGION = 2,
		AREA_RES = 3,
		AREA_Raid01 = 4,
		AREA_Raid02 = 5,
		AREA_CITY = 6,
		AREA_RaidBoss = 7,
		AREA_PK = 8,
		AREA_Ordeal = 9,
		AREA_Holiday01 = 10,
		AREA_Holiday02 = 11,
		AREA_COUNT = 12,
		eAreaTypeField = AREA_RES,
		eAreaTypeWorldRaid = AREA_Raid01,
		eAreaTypeMultiWorldRaid = AREA_Raid02,
		eAreaTypeCity = AREA_CITY,
		eAreaTypeRaidParty = AREA_RaidBoss,
		eAreaTypeKingWar = AREA_PK,
		eAreaTypeByIndex = AREA_Ordeal,
		eAreaTypeHolidayWorldRaid = AREA_Holiday01,
		eAreaTypeHolidayMultiWorldRaid = AREA_Holiday02,
		PVE_RAID_01 = AREA_Raid01,
		PVE_RAID_02 = AREA_Raid02,
		TYPE_UNKNOWN = AREA_UNKNOWN,
		TYPE_WORLD = AREA_WORLD,
		TYPE_REGION = AREA_REGION,
		TYPE_FIELD = AREA_RES,
		TYPE_RESAREA = AREA_Raid01,
		TYPE_CITY = AREA_CITY,
		/// <summary>
		/// CD_* values index m_CDList. The constructor's literal indices 16, 13, 20 and 18 are
		/// CD_MOVE, CD_GATHER, CD_DEVELOP and CD_ROB.
		/// </summary>
		CD_BUILDING_00 = 0,
		CD_BUILDING_01 = 1,
		CD_BUILDING_02 = 2,
		CD_BUILDING_03 = 3,
		CD_BUILDING_04 = 4,
		CD_BUILDING_05 = 5,
		CD_BUILDING_06 = 6,
		CD_BUILDING_07 = 7,
		CD_BUILDING_08 = 8,
		CD_BATTLE = 9,
		CD_MINE = 10,
		CD_MAGIC = 11,
		CD_TRAIN = 12,
		CD_GATHER = 13,
		CD_ELITE = 14,
		CD_PROTECE = 15,
		CD_MOVE = 16,
		CD_INVEST = 17,
		CD_ROB = 18,
		CD_ENLIST = 19,
		CD_DEVELOP = 20,
		CD_EQ_LEVELUP = 21,
		CD_EXPLOER = 22,
		CD_LEAVE_ALLIANCE = 23,
		CD_ALCHEMY = 24,
		CD_WORLD_BOSS = 25,
		CD_COUNT = 26,
		/// <summary>
		/// MAIL_* values are the mailType indexes that CheckMailType accepts.
		/// </summary>
		MAIL_SYSTEM = 0,
		MAIL_USER = 1,
		MAIL_BATTLE = 2,
		MAIL_COUNT = 3
	}

	/// <summary>
	/// NOCLEAR (1) is the value the constructor writes into iOption on four cooldown slots, and
	/// SetCD keeps that value when it copies new data in. COUNT follows as 2.
	/// </summary>
	[Serializable]
	public enum eCDOption
	{
		NOCLEAR = 1,
		COUNT
	}

	/// <summary>
	/// There are 32 entries, and COUNT is 32, which equals the length of m_bSpendFlag, so every Sp_
	/// value is a valid index into that array.
	/// </summary>
	[Serializable]
	public enum eSpend
	{
		Sp_BuildCD = 0,
		Sp_Strengthen = 1,
		Sp_DrawCard = 2,
		Sp_TrainerSlot = 3,
		Sp_Action = 4,
		Sp_Army = 5,
		Sp_TaxCD = 6,
		Sp_TaxForce = 7,
		Sp_TrainCD = 8,
		Sp_StorageSlot = 9,
		Sp_AttackNPC = 10,
		Sp_MythTime = 11,
		Sp_MythType = 12,
		Sp_ExploreCD = 13,
		Sp_AlchemyCD = 14,
		Sp_AlchemyForce = 15,
		Sp_AtOnceDaily = 16,
		Sp_RefreshDaily = 17,
		Sp_StuntTrainSlot = 18,
		Sp_ExpeditionFast = 19,
		Sp_HeroTrain = 20,
		Sp_GemCheer = 21,
		Sp_GemCulture = 22,
		Sp_GoldCulture = 23,
		Sp_GoldFly = 24,
		Sp_BossWarCD = 25,
		Sp_Lottery = 26,
		Sp_LotteryGem = 27,
		Sp_HuntConReward = 28,
		Sp_CheckPlayer = 29,
		Sp_GemExplore = 30,
		Sp_GemInaExplore = 31,
		COUNT = 32
	}

	[Serializable]
	public class stQuestDaily
	{
		public int m_iQuestID;

		public int m_iQuestSchedule;

		public int m_iPrevStarNum;

		public int m_iFreeReflash;

		public int m_iCompleteTime;

		public virtual void stQuestMain()
		{
		}
	}

	/// <summary>
	/// One countdown timer. iTime holds the remaining whole seconds, and iClearTime holds the
	/// Time.realtimeSinceStartup second at which the countdown ends. iFlag holds one of the FLAG_*
	/// statics. Update recomputes iTime from iClearTime instead of subtracting frame time, so the
	/// timer stays tied to real time even across skipped frames.
	/// </summary>
	[Serializable]
	public class cCDown
	{
		public int iTime;

		public int iClearTime;

		public int iFlag;

		public int iCount;

		public int iMaxCount;

		public int iOption;

		/// <summary>
		/// The FLAG_* values are shared statics rather than per-timer state; iFlag is compared
		/// against them.
		/// </summary>
		[NonSerialized]
		public static int FLAG_EXPIRED = 1;

		[NonSerialized]
		public static int FLAG_OK = 0;

		[NonSerialized]
		public static int FLAG_UNUSEABLE = -1;

		[NonSerialized]
		public static int FLAG_UNKNOW = -2;

		public cCDown()
		{
			// A new timer starts idle, with zero time and counts and with the FLAG_UNKNOW flag.
			Reset();
		}

		/// <summary>
		/// iClearTime is left unchanged here. That has no effect, because Update reads iClearTime
		/// only while iTime is above zero.
		/// </summary>
		public virtual void Reset()
		{
			iTime = 0;
			iFlag = FLAG_UNKNOW;
			iCount = 0;
			iMaxCount = 0;
			iOption = 0;
		}

		/// <summary>
		/// All six fields are copied, including iOption; cPlayerProp.SetCD puts its own iOption
		/// back afterwards.
		/// </summary>
		public virtual void CopyFrom(cCDown inData)
		{
			iTime = inData.iTime;
			iFlag = inData.iFlag;
			iCount = inData.iCount;
			iMaxCount = inData.iMaxCount;
			iClearTime = inData.iClearTime;
			iOption = inData.iOption;
		}

		/// <summary>
		/// Stores t as the remaining seconds and the end moment as now plus t, truncated to an int.
		/// Example: at realtimeSinceStartup 100.7 with t 30, iClearTime becomes 130. An Update at
		/// 101.2 then gives 130 - 101 = 29.
		/// </summary>
		public virtual void SetClearTime(int t)
		{
			iTime = t;
			iClearTime = (int)(Time.realtimeSinceStartup + (float)t);
		}

		public virtual float GetNowSeconds()
		{
			// Reads the local wall clock as seconds since DateTime's zero tick. This is a
			// different time base from the realtimeSinceStartup values the other timer methods
			// use.
			return (float)new TimeSpan(DateTime.Now.Ticks).TotalSeconds;
		}

		public virtual void Update(float fdeltaTime)
		{
			// A timer at zero is idle. It only starts counting again after SetClearTime or
			// CopyFrom gives it a positive iTime.
			if (iTime > 0)
			{
				// The remaining time is derived from the fixed end moment and the floored current
				// time, not from fdeltaTime.
				iTime = iClearTime - Mathf.FloorToInt(Time.realtimeSinceStartup);
				if (iTime <= 0)
				{
					iTime = 0;
					// When the countdown reaches zero, only an expired timer moves to FLAG_OK; any
					// other flag stays as it is.
					if (iFlag == FLAG_EXPIRED)
					{
						iFlag = FLAG_OK;
					}
				}
			}
		}

		/// <summary>
		/// Formats iTime as two-digit fields, with the hours field only when at least one hour
		/// remains. Example: 3725 splits into 1 h, 2 min, 5 s and gives "01:02:05", while 125 gives
		/// "02:05". Hours above 99 print with more digits.
		/// </summary>
		public virtual string GetCDTimeString()
		{
			string format = "{0:00}";
			int iRemain = iTime;
			int iHour = iRemain / 3600;
			iRemain -= iHour * 3600;
			int iMinute = iRemain / 60;
			iRemain -= iMinute * 60;
			int iSecond = iRemain;
			string result = string.Empty;
			string part;
			if (iHour > 0)
			{
				part = string.Format(format, iHour);
				// RuntimeServices.op_Addition acts as string concatenation here.
				result = RuntimeServices.op_Addition(result, RuntimeServices.op_Addition(part, ":"));
			}
			part = string.Format(format, iMinute);
			result = RuntimeServices.op_Addition(result, RuntimeServices.op_Addition(part, ":"));
			part = string.Format(format, iSecond);
			return RuntimeServices.op_Addition(result, part);
		}
	}

	public bool CDbuildState = false;

	public bool CDstrengthenState = false;

	public bool CDFightState = false;

	public bool CDlevyState = false;

	public bool CDAddTrainState = false;

	public bool CDAddBankState = false;

	public bool CDBuyMoveState = false;

	public bool CDReTrainState = false;

	/// <summary>
	/// These three display flags are pushed to the city terrain set by ReBuildingName and
	/// SetBuildingIcon.
	/// </summary>
	public bool bBuildingName = false;

	public bool bBuildingLabel = true;

	public bool bBuildingIcon = true;

	public string PlayerGUID = string.Empty;

	public string PlayerID = string.Empty;

	public string PlayerName = string.Empty;

	public int PlayerKD = 0;

	public int iLevel = 0;

	public int iVIPLevel = 0;

	public int iLvLimit = 0;

	public int iVIPExp = 0;

	public int iSeason = 0;

	public int iMaxBagSize = 0;

	public int iHeroTrainSlot = 0;

	public int iHeroSlot = 0;

	public int iRank = 0;

	public int iResGold = 0;

	public int iResCrystal = 0;

	public int iResMagic = 0;

	public int iResRep = 0;

	public int iResSoul = 0;

	public int iResTroop = 0;

	public int iResCrystalMax = 0;

	public int iResMagicMax = 0;

	public int iResTroopMax = 0;

	public bool m_bArena = false;

	public bool m_bBossWar = false;

	/// <summary>
	/// Holds an e.AREA_* value. ShowBubblePanel acts only when it is 1, 2, 3 or 6.
	/// </summary>
	public int iAreaType = 0;

	public int iAreaID = 0;

	public int iBaseArea = 0;

	public int iMyCastleID = 0;

	public int iCurCastleID = 0;

	public int iAreaCurPage = 0;

	public int iAreaMaxPage = 0;

	public int iCastleLevel = 0;

	public int iCurMemRobCastleID = -1;

	public int iMythTimes = 0;

	public int iLotteTimes = 0;

	public int ibanquetTimes = 0;

	public int iHuntTimes = 0;

	/// <summary>
	/// iServerTime is advanced by Update in whole seconds. iServerStartTime is the
	/// realtimeSinceStartup of the last sync or frame, and fTimeLeft gathers the leftover fraction
	/// of a second.
	/// </summary>
	public DateTime iServerTime;

	public int iServerRealTime = 0;

	public float iServerStartTime = 0f;

	public float fTimeLeft = 0f;

	public int iAlcTimes = 0;

	public int iAlcForcePrize = 0;

	/// <summary>
	/// ResetAll fills all four slots with new AlchemyItem objects.
	/// </summary>
	public AlchemyItem[] cAlcItem = new AlchemyItem[4];

	public int m_iWarId = 0;

	public int m_ibackUI = 0;

	public int m_iHasNewMail = 0;

	public bool m_bMailOpen = false;

	/// <summary>
	/// Holds one Array per mail type 0 to 2. ResetAll and ClearMailList put fresh, empty Arrays
	/// into these slots.
	/// </summary>
	public Array[] m_MailList = new Array[3];

	public int m_iNewSysMail = 0;

	public int m_iNewPlayerMail = 0;

	public int m_iNewBattleMail = 0;

	public int iToken = 0;

	public int iFreeToken00 = 0;

	public int iFreeToken01 = 0;

	public int iFreeToken02 = 0;

	public int iFreeToken03 = 0;

	public int iFreeToken04 = 0;

	public int iFreeToken05 = 0;

	public int iOption = 0;

	public int m_iSpirit = 0;

	public int m_iPetMagic = 0;

	public int m_OrdealToken = 0;

	public bool m_bGuide = false;

	public int iChapter_Max_H = 0;

	public int iSection_Max_H = 0;

	public int iMob_Max_H = 0;

	public bool m_bHoliday = false;

	public int m_iHolidayID = 0;

	public int m_iH_ChapterID = 0;

	public bool m_bHolidayRaid = false;

	public int iChapter_old_H = 0;

	public int iSection_old_H = 0;

	public int iChapter_Max = 0;

	public int iSection_Max = 0;

	public int iMob_Max = 0;

	public int iChapter_Select = 2;

	public int iSection_Select = 2;

	public int iMob_Select = 2;

	public int iChapter_old = 0;

	public int iSection_old = 0;

	public int iMob_old = 0;

	public int iChapter_skip = 1;

	public int iSection_skip = 1;

	public int iMob_skip = 1;

	public int iBossStatus = 0;

	public int iBossStatusNow = 0;

	public Array aBossStatusList = new Array();

	public Array aMainQuest = new Array();

	public stQuestDaily QuestDaily = new stQuestDaily();

	/// <summary>
	/// Holds 26 timers indexed by e.CD_* values. Callers reach them only through indexes checked by
	/// CheckCDIndex.
	/// </summary>
	private cCDown[] m_CDList;

	public List<cHero> m_Hero;

	/// <summary>
	/// A value of -1 means no main hero; ResetAll and DelHero set it to -1.
	/// </summary>
	public int m_iMainHeroID;

	public List<cHero> m_IdleHero;

	public List<cHero> m_OrdealHero;

	public List<cHero> m_PlayerInfoHero;

	public int iRefreshArmyTimes;

	public List<cFormation> m_Formation;

	/// <summary>
	/// ResetAll sets this to -1. It must hold a valid index into m_Formation before
	/// GetNowTotalHeroTroop or GetNowFormationHeroCount is called.
	/// </summary>
	public int m_iCurrentFormation;

	public cAllianceSystem m_AllianceSystem = new cAllianceSystem();

	public string m_szAlliacneID = string.Empty;

	public int m_iAlliacneClass = 0;

	public Dictionary<int, cEquipItem[]> m_HeroEquipList = new Dictionary<int, cEquipItem[]>();

	public Dictionary<int, cEquipItem[]> m_PlayerInfoHeroEquipList = new Dictionary<int, cEquipItem[]>();

	public cLimitTimeActManger m_LimitTimeActManger = new cLimitTimeActManger();

	public ArrayList m_BackEquipList = new ArrayList();

	public ArrayList m_GemList = new ArrayList();

	public ArrayList m_PersonalEquipList = new ArrayList();

	public cEquipItem[] m_PersonalEquipArray = new cEquipItem[3];

	public cEquipItem m_EquipForChange = new cEquipItem();

	/// <summary>
	/// Recomputed every Update as a value that swings between 0 and 1.
	/// </summary>
	public float m_fAlpha;

	/// <summary>
	/// Each fAlphaRes* field stores the realtimeSinceStartup of the last change to that resource,
	/// written by the matching Set_iRes* method.
	/// </summary>
	public float fAlphaResGold;

	public float fAlphaResCrystal;

	public float fAlphaResMagic;

	public float fAlphaResRep;

	public float fAlphaResSoul;

	public float fAlphaResTroop;

	/// <summary>
	/// Each colorRes* field is set to one of two GUI colours, depending on whether the resource
	/// last went up or down. ResetAll sets them back to white.
	/// </summary>
	public Color colorResGold;

	public Color colorResCrystal;

	public Color colorResMagic;

	public Color colorResRep;

	public Color colorResSoul;

	public Color colorResTroop;

	public ArrayList m_arrayTechNologyList = new ArrayList();

	public int m_iNewbieStep;

	public int m_iNewbieStep2;

	public int m_iNewbieStep3;

	/// <summary>
	/// Holds a comma-joined pair written by SetNewbieArg; GetNewbieInt and GetNewbieString read it
	/// back by field index.
	/// </summary>
	public string m_iNewbieArg;

	public bool m_bDownloadReward = false;

	public bool m_bDownloadReward2 = false;

	public bool m_bPking = false;

	public int m_iRewardTime = 0;

	public bool m_bWarMail = false;

	public bool m_bInCityMap = false;

	public bool m_bCommonUse = false;

	public bool m_bCameraAuto = true;

	public long[] NUM_WearMedal = new long[5];

	public Array NUM_GetMedal = new Array();

	public Array NUM_NotGetMedal = new Array();

	public Array EXP_Medal = new Array();

	public Array VALUE_NotGetMedal = new Array();

	public int C_WearMedal = 0;

	public int C_GetMedal = 0;

	public int C_NotGetMedal = 0;

	public int m_HeroExpeditionSlot;

	public int m_iHeroExpeditionCount;

	public bool m_bBattling = false;

	/// <summary>
	/// The length 32 equals eSpend.COUNT.
	/// </summary>
	public bool[] m_bSpendFlag = new bool[32];

	public int m_GoldFly_Time = 0;

	public bool m_bBubblePanel = true;

	public XMLBoardLoader XMLLoader = null;

	public XMLBoardLoader XMLDailyLoader = null;

	public bool m_bOrdealGuide = false;

	public int m_bOrdealStage;

	public bool m_bLetter;

	public int m_VirtualExpedition = 0;

	public int m_VirtualSpecialTrain = 0;

	/// <summary>
	/// The order matters. ResetAll runs before m_CDList exists, and it does not touch m_CDList.
	/// </summary>
	public cPlayerProp()
	{
		ResetAll();
		// The 26 slots match e.CD_COUNT. Each slot gets its own cCDown, so the timers never share
		// an object.
		m_CDList = new cCDown[26];
		for (int i = 0; i < 26; i++)
		{
			m_CDList[i] = new cCDown();
		}
		// These four slots get iOption 1 (eCDOption.NOCLEAR). SetCD keeps this value when it
		// copies server data in.
		m_CDList[16].iOption = 1;
		m_CDList[13].iOption = 1;
		m_CDList[20].iOption = 1;
		m_CDList[18].iOption = 1;
		for (int i = 0; i < 32; i++)
		{
			m_bSpendFlag[i] = false;
		}
		// Reads iLvLimit from the string table, so main.g_StringTable must already be loaded when
		// a cPlayerProp is built.
		iLvLimit = main.g_StringTable.GetInt("20001003", "value");
		string boardURL = string.Empty;
		// The main.__define_* flags are tested in order and the first match wins. Inside the first
		// branch, __define_apple__ selects a separate board path. When no flag matches, the
		// default assigned here stays.
		boardURL = "http://203.0.113.10/bass_announce/announce_board.xml";
		if (main.__define_gbcb__)
		{
			boardURL = "http://announce-a.example/bass_announce/announce_board.xml";
			if (main.__define_apple__)
			{
				boardURL = "http://announce-a.example/bass_announce_ios/announce_board.xml";
			}
		}
		else if (main.__define_Brirovo__)
		{
			boardURL = "http://203.0.113.10/bass_announce_test/announce_board.xml";
		}
		else if (main.__define_ralvilor_cb__)
		{
			boardURL = "http://announce-b.example/bass_announce/announce_board.xml";
		}
		else if (main.__define_ralvilor__)
		{
			if (main.__define_eng__)
			{
				boardURL = "http://203.0.113.20/bass_announce_test/announce_board.xml";
			}
			else
			{
				boardURL = "http://203.0.113.20/bass_announce_test/announce_board.xml";
			}
		}
		string dailyBoardURL = string.Empty;
		// The daily board URL is chosen by the same chain of build flags as the main board.
		dailyBoardURL = "http://203.0.113.10/bass_announce/announce_daily.xml";
		if (main.__define_gbcb__)
		{
			dailyBoardURL = "http://announce-a.example/bass_announce/announce_daily.xml";
			if (main.__define_apple__)
			{
				dailyBoardURL = "http://announce-a.example/bass_announce_ios/announce_daily.xml";
			}
		}
		else if (main.__define_Brirovo__)
		{
			dailyBoardURL = "http://203.0.113.10/bass_announce_test/announce_daily.xml";
		}
		else if (main.__define_ralvilor_cb__)
		{
			dailyBoardURL = "http://announce-b.example/bass_announce/announce_daily.xml";
		}
		else if (main.__define_ralvilor__)
		{
			if (main.__define_eng__)
			{
				dailyBoardURL = "http://203.0.113.20/bass_announce_test/announce_daily.xml";
			}
			else
			{
				dailyBoardURL = "http://203.0.113.20/bass_announce_test/announce_daily.xml";
			}
		}
		// Both URLs pass through main.OnHttpHost. Its result is what gets logged and loaded.
		boardURL = main.OnHttpHost(boardURL);
		dailyBoardURL = main.OnHttpHost(dailyBoardURL);
		Debug.Log(RuntimeServices.op_Addition("boardURL : ", boardURL));
		Debug.Log(RuntimeServices.op_Addition("Daily boardURL : ", dailyBoardURL));
		// Each board gets its own loader, and each starts its own load here.
		XMLLoader = new XMLBoardLoader();
		XMLLoader.LoadXMLAnnounce(boardURL);
		XMLDailyLoader = new XMLBoardLoader();
		XMLDailyLoader.LoadXMLAnnounce(dailyBoardURL);
	}

	/// <summary>
	/// Returns fields to their starting values. Most collections are replaced with new instances,
	/// so any reference held elsewhere keeps the old contents. Fields not written here keep their
	/// values; these include the chapter progress fields, the mail counters and bBuildingName.
	/// </summary>
	public virtual void ResetAll()
	{
		bBuildingLabel = true;
		PlayerGUID = string.Empty;
		PlayerID = string.Empty;
		PlayerName = string.Empty;
		iLevel = 0;
		iVIPLevel = 0;
		iVIPExp = 0;
		iSeason = 0;
		iResGold = 0;
		iResCrystal = 0;
		iResMagic = 0;
		iResRep = 0;
		iResSoul = 0;
		iResTroop = 0;
		iAlcTimes = 0;
		iAlcForcePrize = 0;
		cAlcItem[0] = new AlchemyItem();
		cAlcItem[1] = new AlchemyItem();
		cAlcItem[2] = new AlchemyItem();
		cAlcItem[3] = new AlchemyItem();
		m_iHasNewMail = 0;
		m_bMailOpen = false;
		// A fresh Array is made for each of the three mail types, so GetMailList never returns
		// null for a valid type after a reset.
		for (int i = 0; i < 3; i++)
		{
			m_MailList[i] = new Array();
		}
		iToken = 0;
		iFreeToken00 = 0;
		iFreeToken01 = 0;
		iFreeToken02 = 0;
		iFreeToken03 = 0;
		iFreeToken04 = 0;
		iFreeToken05 = 0;
		iOption = 0;
		iMaxBagSize = 0;
		// -1 marks that there is no main hero and no selected formation.
		m_iMainHeroID = -1;
		m_iCurrentFormation = -1;
		m_Hero = new List<cHero>();
		m_IdleHero = new List<cHero>();
		m_OrdealHero = new List<cHero>();
		m_PlayerInfoHero = new List<cHero>();
		m_Formation = new List<cFormation>();
		m_AllianceSystem = new cAllianceSystem();
		m_HeroEquipList = new Dictionary<int, cEquipItem[]>();
		m_PlayerInfoHeroEquipList = new Dictionary<int, cEquipItem[]>();
		m_BackEquipList = new ArrayList();
		m_GemList = new ArrayList();
		m_PersonalEquipList = new ArrayList();
		// Unlike the lists above, the medal Arrays are cleared in place, so existing references
		// see the empty state.
		NUM_GetMedal.clear();
		NUM_NotGetMedal.clear();
		VALUE_NotGetMedal.clear();
		EXP_Medal.clear();
		C_WearMedal = 0;
		C_GetMedal = 0;
		C_NotGetMedal = 0;
		// The technology list is replaced, and the technology tab is told to refresh, only when a
		// desktop GUI exists and cFormCommon can be found.
		if ((bool)main.g_DesktopGame)
		{
			cFormTechnology cFormTechnology;
			m_arrayTechNologyList = new ArrayList();
			cFormCommon cFormCommon = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormCommon)) as cFormCommon;
			if (cFormCommon != null)
			{
				cFormTechnology = cFormCommon.GetTab(eFormCommonTab.eTabFormTech) as cFormTechnology;
				cFormTechnology.OnReady();
			}
		}
		fAlphaResGold = 0f;
		fAlphaResCrystal = 0f;
		fAlphaResMagic = 0f;
		fAlphaResRep = 0f;
		fAlphaResSoul = 0f;
		fAlphaResTroop = 0f;
		colorResGold = new Color(1f, 1f, 1f);
		colorResCrystal = new Color(1f, 1f, 1f);
		colorResMagic = new Color(1f, 1f, 1f);
		colorResRep = new Color(1f, 1f, 1f);
		colorResSoul = new Color(1f, 1f, 1f);
		colorResTroop = new Color(1f, 1f, 1f);
		m_bBattling = false;
		m_bInCityMap = false;
		// ResetAll sets m_bCommonUse to true, while its field initializer sets it to false.
		m_bCommonUse = true;
		iAreaType = 0;
	}

	/// <summary>
	/// Stores the count, then refreshes the lottery form's free-times display, but only while that
	/// form is visible.
	/// </summary>
	public virtual void SetMythTimes(int iVal)
	{
		iMythTimes = iVal;
		if ((bool)main.g_DesktopGame)
		{
			cFormLottery cFormLottery = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormLottery)) as cFormLottery;
			if (cFormLottery != null && cFormLottery.IsVisible())
			{
				cFormLottery.SetLotteFreeTimes(iVal);
			}
		}
	}

	/// <summary>
	/// Stores the count, then refreshes the lottery form's amount display, but only while that form
	/// is visible.
	/// </summary>
	public virtual void SetLotteTimes(int iVal)
	{
		iLotteTimes = iVal;
		if ((bool)main.g_DesktopGame)
		{
			cFormLottery cFormLottery = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormLottery)) as cFormLottery;
			if (cFormLottery != null && cFormLottery.IsVisible())
			{
				cFormLottery.SetLotteAmount(iVal);
			}
		}
	}

	/// <summary>
	/// Converts a seconds count to a DateTime from the base built in the code. That base carries an
	/// eight-hour offset while its Kind stays Utc. The method then records realtimeSinceStartup as
	/// Update's starting point and clears the fractional accumulator. Example: iTime 3600 gives the
	/// base plus one hour.
	/// </summary>
	public virtual void SetServerTime(long iTime)
	{
		iServerTime = new DateTime(1970, 1, 1, 8, 0, 0, DateTimeKind.Utc).AddSeconds(iTime);
		iServerStartTime = Time.realtimeSinceStartup;
		fTimeLeft = 0f;
	}

	/// <summary>
	/// Walks the chapter down until the string table has a name for it. Example: iVal 12 checks ID
	/// 13512000. If that returns "Null", it checks 11 at 13511000, and so on. Each step down also
	/// sets the section maximum to 4 and the mob maximum to 10. If the first chapter exists, the
	/// section and mob maximums are left untouched.
	/// </summary>
	public virtual void SetMaxChapter(int iVal)
	{
		iChapter_Max = iVal;
		int iChapterID = 0;
		iChapterID = 13500000 + 1000 * iChapter_Max;
		while (main.g_StringTable.GetString(iChapterID.ToString(), "chapter_name") == "Null")
		{
			iChapter_Max--;
			iChapterID = 13500000 + 1000 * iChapter_Max;
			iSection_Max = 4;
			iMob_Max = 10;
		}
	}

	/// <summary>
	/// Stores the value and forwards it to the war spirit tab when cFormCommon and that tab both
	/// exist.
	/// </summary>
	public virtual void SetPetMagic(int iVal)
	{
		m_iPetMagic = iVal;
		if ((bool)main.g_DesktopGame)
		{
			cFormCommon cFormCommon = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormCommon)) as cFormCommon;
			if (cFormCommon != null)
			{
				cFormCommonTabWarSpirit cFormCommonTabWarSpirit = cFormCommon.GetTab(eFormCommonTab.eTabWarSpirit) as cFormCommonTabWarSpirit;
				if (cFormCommonTabWarSpirit != null)
				{
					cFormCommonTabWarSpirit.SetPetMagic(m_iPetMagic);
				}
			}
		}
	}

	/// <summary>
	/// Stores the class, then has both the alliance info tab and the alliance join tab re-check the
	/// player's class whenever cFormCommon exists.
	/// </summary>
	public virtual void SetAlliacneClass(int iVal)
	{
		m_iAlliacneClass = iVal;
		if ((bool)main.g_DesktopGame)
		{
			cFormCommon cFormCommon = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormCommon)) as cFormCommon;
			if (cFormCommon != null)
			{
				(cFormCommon.GetTab(eFormCommonTab.eTabAllianceInfo) as cFormCommonTabAllianceInfo).CheckPlayerClass();
				(cFormCommon.GetTab(eFormCommonTab.eTabAllianceJoin) as cFormCommonTabAllianceJoin).CheckPlayerClass();
			}
		}
	}

	/// <summary>
	/// Returns early when the count has not changed, so the tab caption is only rebuilt on a real
	/// change. A count of 0 shows the bare caption; any other count appends it in brackets.
	/// Example: 3 gives "&lt;caption&gt;(3)".
	/// </summary>
	public virtual void SetNewSysMail(int iVal)
	{
		if (m_iNewSysMail == iVal)
		{
			return;
		}
		m_iNewSysMail = iVal;
		if (!main.g_DesktopGame)
		{
			return;
		}
		cFormCommon cFormCommon = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormCommon)) as cFormCommon;
		if (cFormCommon == null)
		{
			return;
		}
		string caption = string.Empty;
		if (iVal == 0)
		{
			caption = main.g_StringTable.GetMessage("commontab_0019");
		}
		else
		{
			caption = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(main.g_StringTable.GetMessage("commontab_0019"), "("), iVal.ToString()), ")");
		}
		cFormCommon.ChangeTabCaption(eFormCommonTab.eTabSysMail, caption);
	}

	/// <summary>
	/// Uses the same caption rule as SetNewSysMail, applied to the user mail tab.
	/// </summary>
	public virtual void SetNewPlayerMail(int iVal)
	{
		if (m_iNewPlayerMail == iVal)
		{
			return;
		}
		m_iNewPlayerMail = iVal;
		if (!main.g_DesktopGame)
		{
			return;
		}
		cFormCommon cFormCommon = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormCommon)) as cFormCommon;
		if (cFormCommon == null)
		{
			return;
		}
		string caption = string.Empty;
		if (iVal == 0)
		{
			caption = main.g_StringTable.GetMessage("commontab_0020");
		}
		else
		{
			caption = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(main.g_StringTable.GetMessage("commontab_0020"), "("), iVal.ToString()), ")");
		}
		cFormCommon.ChangeTabCaption(eFormCommonTab.eTabUserMail, caption);
	}

	/// <summary>
	/// Uses the same caption rule as SetNewSysMail, applied to the war mail tab.
	/// </summary>
	public virtual void SetNewBattleMail(int iVal)
	{
		if (m_iNewBattleMail == iVal)
		{
			return;
		}
		m_iNewBattleMail = iVal;
		if (!main.g_DesktopGame)
		{
			return;
		}
		cFormCommon cFormCommon = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormCommon)) as cFormCommon;
		if (cFormCommon == null)
		{
			return;
		}
		string caption = string.Empty;
		if (iVal == 0)
		{
			caption = main.g_StringTable.GetMessage("commontab_0021");
		}
		else
		{
			caption = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(main.g_StringTable.GetMessage("commontab_0021"), "("), iVal.ToString()), ")");
		}
		cFormCommon.ChangeTabCaption(eFormCommonTab.eTabWarMail, caption);
	}

	public virtual int GetPlayerKD()
	{
		return PlayerKD;
	}

	/// <summary>
	/// Performs a linear search, unboxing each list element as an int and returning true on the
	/// first equal value.
	/// </summary>
	public virtual bool HaveBossStatus(int iStatus)
	{
		for (int i = 0; i < aBossStatusList.Count; i++)
		{
			int iListStatus = RuntimeServices.UnboxInt32(aBossStatusList[i]);
			if (iStatus == iListStatus)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Stores the value and re-initialises the hero illustration tab with it when that tab exists.
	/// </summary>
	public virtual void SetPlayerKD(int iKD)
	{
		cFormCommonTabHeroIllustration cFormCommonTabHeroIllustration = null;
		PlayerKD = iKD;
		cFormCommon cFormCommon = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormCommon)) as cFormCommon;
		if (cFormCommon != null)
		{
			cFormCommonTabHeroIllustration = cFormCommon.GetTab(eFormCommonTab.eTabHeroIllustration) as cFormCommonTabHeroIllustration;
			if (cFormCommonTabHeroIllustration != null)
			{
				cFormCommonTabHeroIllustration.Initailize(PlayerKD);
			}
		}
	}

	/// <summary>
	/// Sends both flags to the city terrain set. When the city manager or the terrain set is not
	/// loaded, nothing is applied; the stored flags are used on the next call.
	/// </summary>
	public virtual void ReBuildingName()
	{
		if (main.g_CityManager != null && main.g_CityManager.m_pTerSetMain != null)
		{
			main.g_CityManager.m_pTerSetMain.SetAllDynamicObjectLabel(bBuildingName, bBuildingLabel);
		}
	}

	public virtual void SetBuildingName(bool inbool)
	{
		bBuildingName = inbool;
		ReBuildingName();
	}

	public virtual void SetBuildingLabel(bool inbool)
	{
		bBuildingLabel = inbool;
		ReBuildingName();
	}

	/// <summary>
	/// Stores the flag and applies it to every dynamic city object when the terrain set exists.
	/// </summary>
	public virtual void SetBuildingIcon(bool inbool)
	{
		bBuildingIcon = inbool;
		if (main.g_CityManager != null && main.g_CityManager.m_pTerSetMain != null)
		{
			main.g_CityManager.m_pTerSetMain.SetAllDynamicObjectIcon(inbool);
		}
	}

	/// <summary>
	/// Stores the count and refreshes the arena form's counts when that form exists.
	/// </summary>
	public virtual void SetToken(int iVal)
	{
		iToken = iVal;
		if ((bool)main.g_DesktopGame)
		{
			cFormArena cFormArena = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormArena)) as cFormArena;
			if (cFormArena != null)
			{
				cFormArena.RefleshTimes();
			}
		}
	}

	/// <summary>
	/// Compares the new value with the old one before storing it. A rise sets one GUI colour and,
	/// if boolSound is set, plays a sound. A fall sets another colour and, with sound on, also
	/// posts a message showing the amount lost. Example: going from 500 to 420 replaces "{0}" with
	/// 80. Equal values leave the colour unchanged. The gem labels on the resource war and world
	/// boss forms are updated only while those forms are visible.
	/// </summary>
	public virtual void Set_iResGold(int inVal, bool boolSound)
	{
		if (inVal > iResGold)
		{
			colorResGold = cGUIDesktop.g_GUIColor["90701009"];
			if (boolSound)
			{
				main.g_SoundManger.Play3DEffectSound("90905002", null, true);
			}
		}
		if (inVal < iResGold)
		{
			colorResGold = cGUIDesktop.g_GUIColor["90701005"];
			if (boolSound)
			{
				main.g_SoundManger.Play3DEffectSound("90905004", null, true);
				string text = main.g_StringTable.GetMessage("multiuse_0004");
				text = text.Replace("{0}", (iResGold - inVal).ToString());
				cGUIForm cGUIForm = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormSysVIM));
				if (cGUIForm != null)
				{
					(cGUIForm as cFormSysVIM).Parse(text);
				}
			}
		}
		iResGold = inVal;
		fAlphaResGold = Time.realtimeSinceStartup;
		cFormResourceWar cFormResourceWar = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormResourceWar)) as cFormResourceWar;
		if (cFormResourceWar != null && cFormResourceWar.IsVisible())
		{
			cFormResourceWar.m_LabelGem.SetCaption(iResGold.ToString());
			cFormResourceWar.m_LabelGem.SetTextColor(colorResGold);
		}
		cFormWorldBoss cFormWorldBoss = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormWorldBoss)) as cFormWorldBoss;
		if (cFormWorldBoss != null && cFormWorldBoss.IsVisible())
		{
			cFormWorldBoss.m_LabelGem.SetCaption(iResGold.ToString());
		}
	}

	/// <summary>
	/// Follows the same rise and fall pattern as Set_iResGold, with its own sounds, no loss message
	/// and no form update.
	/// </summary>
	public virtual void Set_iResCrystal(int inVal, bool boolSound)
	{
		if (inVal > iResCrystal)
		{
			colorResCrystal = cGUIDesktop.g_GUIColor["90701009"];
			if (boolSound)
			{
				main.g_SoundManger.Play3DEffectSound("90905001", null, true);
			}
		}
		if (inVal < iResCrystal)
		{
			colorResCrystal = cGUIDesktop.g_GUIColor["90701005"];
			if (boolSound)
			{
				main.g_SoundManger.Play3DEffectSound("90905003", null, true);
			}
		}
		iResCrystal = inVal;
		fAlphaResCrystal = Time.realtimeSinceStartup;
	}

	public virtual void Set_iResMagic(int inVal)
	{
		// Because flag is true, the comparison below passes only while cFormCommon is visible.
		// Only then does the war spirit tab re-check what can be spent.
		bool flag = true;
		if (inVal > iResMagic)
		{
			colorResMagic = cGUIDesktop.g_GUIColor["90701009"];
		}
		if (inVal < iResMagic)
		{
			colorResMagic = cGUIDesktop.g_GUIColor["90701005"];
		}
		iResMagic = inVal;
		fAlphaResMagic = Time.realtimeSinceStartup;
		if ((bool)main.g_DesktopGame)
		{
			cFormCommon cFormCommon = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormCommon)) as cFormCommon;
			if (cFormCommon != null && cFormCommon.m_bVisible == flag)
			{
				cFormCommonTabWarSpirit cFormCommonTabWarSpirit = cFormCommon.GetTab(eFormCommonTab.eTabWarSpirit) as cFormCommonTabWarSpirit;
				if (cFormCommonTabWarSpirit != null)
				{
					cFormCommonTabWarSpirit.CheckSpend();
				}
			}
		}
	}

	/// <summary>
	/// Sets the colour by direction of change and stamps the time. No form is refreshed.
	/// </summary>
	public virtual void Set_iResRep(int inVal)
	{
		if (inVal > iResRep)
		{
			colorResRep = cGUIDesktop.g_GUIColor["90701009"];
		}
		if (inVal < iResRep)
		{
			colorResRep = cGUIDesktop.g_GUIColor["90701005"];
		}
		iResRep = inVal;
		fAlphaResRep = Time.realtimeSinceStartup;
	}

	/// <summary>
	/// Updates the exploits labels on the resource war and world boss forms only while each is
	/// visible. Only the resource war label also takes the new colour.
	/// </summary>
	public virtual void Set_iResSoul(int inVal)
	{
		if (inVal > iResSoul)
		{
			colorResSoul = cGUIDesktop.g_GUIColor["90701009"];
		}
		if (inVal < iResSoul)
		{
			colorResSoul = cGUIDesktop.g_GUIColor["90701005"];
		}
		iResSoul = inVal;
		fAlphaResSoul = Time.realtimeSinceStartup;
		cFormResourceWar cFormResourceWar = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormResourceWar)) as cFormResourceWar;
		if (cFormResourceWar != null && cFormResourceWar.IsVisible())
		{
			cFormResourceWar.m_LabelExploits.SetCaption(iResSoul.ToString());
			cFormResourceWar.m_LabelExploits.SetTextColor(colorResSoul);
		}
		cFormWorldBoss cFormWorldBoss = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormWorldBoss)) as cFormWorldBoss;
		if (cFormWorldBoss != null && cFormWorldBoss.IsVisible())
		{
			cFormWorldBoss.m_LabelExploits.SetCaption(iResSoul.ToString());
		}
	}

	/// <summary>
	/// The soldier label shows "troop / max" and is built from main.g_PlayerProp, not from this
	/// instance.
	/// </summary>
	public virtual void Set_iResTroop(int inVal)
	{
		if (inVal > iResTroop)
		{
			colorResTroop = cGUIDesktop.g_GUIColor["90701009"];
		}
		if (inVal < iResTroop)
		{
			colorResTroop = cGUIDesktop.g_GUIColor["90701005"];
		}
		iResTroop = inVal;
		fAlphaResTroop = Time.realtimeSinceStartup;
		cFormResourceWar cFormResourceWar = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormResourceWar)) as cFormResourceWar;
		if (cFormResourceWar != null && cFormResourceWar.IsVisible())
		{
			cFormResourceWar.m_LabelSoldierAmount.SetCaption(RuntimeServices.op_Addition(RuntimeServices.op_Addition(main.g_PlayerProp.iResTroop.ToString(), " / "), main.g_PlayerProp.iResTroopMax.ToString()));
		}
	}

	/// <summary>
	/// Performs a linear search by m_TechnologyID and returns the first match, or null when there
	/// is none.
	/// </summary>
	public virtual cTechnology GetTech(int iID)
	{
		int count = m_arrayTechNologyList.Count;
		for (int i = 0; i < count; i++)
		{
			cTechnology cTechnology = m_arrayTechNologyList[i] as cTechnology;
			if (cTechnology.m_TechnologyID == iID)
			{
				return cTechnology;
			}
		}
		return null;
	}

	public virtual int GetHeroCount()
	{
		if (RuntimeServices.EqualityOperator(m_Hero, null))
		{
			return 0;
		}
		return m_Hero.Count;
	}

	/// <summary>
	/// Returns the first hero with a matching m_iID, or null when the list is missing or has no
	/// match.
	/// </summary>
	public virtual cHero GetHero(int iID)
	{
		if (RuntimeServices.EqualityOperator(m_Hero, null))
		{
			return null;
		}
		int count = m_Hero.Count;
		for (int i = 0; i < count; i++)
		{
			cHero cHero = m_Hero[i] as cHero;
			if (cHero.m_iID == iID)
			{
				return cHero;
			}
		}
		return null;
	}

	/// <summary>
	/// Removes the first hero with the given ID. If it was the main hero, m_iMainHeroID becomes -1.
	/// Every formation slot in m_iCondition that held the ID is set to 0, and the hero or formation
	/// tab is refreshed if it is the current tab. The method returns right after the removal, so
	/// the cached count is never used after RemoveAt. It returns false when no hero matches.
	/// </summary>
	public virtual bool DelHero(int iHeroID)
	{
		if (RuntimeServices.EqualityOperator(m_Hero, null))
		{
			return false;
		}
		int count = m_Hero.Count;
		for (int i = 0; i < count; i++)
		{
			if (m_Hero[i].m_iID != iHeroID)
			{
				continue;
			}
			if (iHeroID == m_iMainHeroID)
			{
				m_iMainHeroID = -1;
			}
			m_Hero.RemoveAt(i);
			if (!RuntimeServices.EqualityOperator(m_Formation, null))
			{
				int formationCount = m_Formation.Count;
				for (int j = 0; j < formationCount; j++)
				{
					for (int k = 0; k < m_Formation[j].m_iCondition.Length; k++)
					{
						if (m_Formation[j].m_iCondition[k] == iHeroID)
						{
							m_Formation[j].m_iCondition[k] = 0;
						}
					}
				}
			}
			cFormCommon cFormCommon = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormCommon)) as cFormCommon;
			if (!RuntimeServices.EqualityOperator(null, cFormCommon))
			{
				if (cFormCommon.IsVisible())
				{
					if (RuntimeServices.EqualityOperator(cFormCommon.GetCurrentTab(), cFormCommon.GetTab(eFormCommonTab.eTabHero)))
					{
						(cFormCommon.GetTab(eFormCommonTab.eTabHero) as cFormCommonTabHero).UpdateUI();
					}
					if (RuntimeServices.EqualityOperator(cFormCommon.GetCurrentTab(), cFormCommon.GetTab(eFormCommonTab.eTabNewFormation)))
					{
						(cFormCommon.GetTab(eFormCommonTab.eTabNewFormation) as cFormCommonTabNewFormation).UpdateUI();
					}
				}
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Performs a linear search over aMainQuest by m_iQuestID and returns the first match, or null
	/// when there is none.
	/// </summary>
	public virtual stQuestMain QueryQuestData(int inQuestID)
	{
		int count = aMainQuest.Count;
		for (int i = 0; i < count; i++)
		{
			stQuestMain stQuestMain = aMainQuest[i] as stQuestMain;
			if (stQuestMain.m_iQuestID == inQuestID)
			{
				return stQuestMain;
			}
		}
		return null;
	}

	/// <summary>
	/// Sorts using the Array's default comparison of its elements.
	/// </summary>
	public virtual void SortQuestWithID()
	{
		aMainQuest.Sort();
	}

	/// <summary>
	/// Sorts using cHero's default comparison. The method always returns null, including when the
	/// list is missing.
	/// </summary>
	public virtual object SortOrdealHero()
	{
		if (RuntimeServices.EqualityOperator(m_OrdealHero, null))
		{
			return null;
		}
		m_OrdealHero.Sort();
		return null;
	}

	public virtual object SortIdleHero()
	{
		if (RuntimeServices.EqualityOperator(m_IdleHero, null))
		{
			return null;
		}
		m_IdleHero.Sort();
		return null;
	}

	public virtual object SortHero()
	{
		if (RuntimeServices.EqualityOperator(m_Hero, null))
		{
			return null;
		}
		m_Hero.Sort();
		return null;
	}

	public virtual cHero GetOrdealHero(int iID)
	{
		if (RuntimeServices.EqualityOperator(m_OrdealHero, null))
		{
			return null;
		}
		int count = m_OrdealHero.Count;
		for (int i = 0; i < count; i++)
		{
			cHero cHero = m_OrdealHero[i] as cHero;
			if (cHero.m_iID == iID)
			{
				return cHero;
			}
		}
		return null;
	}

	public virtual cHero GetPlayerInfoHero(int iID)
	{
		if (RuntimeServices.EqualityOperator(m_PlayerInfoHero, null))
		{
			return null;
		}
		int count = m_PlayerInfoHero.Count;
		for (int i = 0; i < count; i++)
		{
			cHero cHero = m_PlayerInfoHero[i] as cHero;
			if (cHero.m_iID == iID)
			{
				return cHero;
			}
		}
		return null;
	}

	public virtual cHero GetIdleHero(int iID)
	{
		if (RuntimeServices.EqualityOperator(m_IdleHero, null))
		{
			return null;
		}
		int count = m_IdleHero.Count;
		for (int i = 0; i < count; i++)
		{
			cHero cHero = m_IdleHero[i] as cHero;
			if (cHero.m_iID == iID)
			{
				return cHero;
			}
		}
		return null;
	}

	/// <summary>
	/// Returns 0 when the list is missing.
	/// </summary>
	public virtual int GetIdleHeroCount()
	{
		if (RuntimeServices.EqualityOperator(m_IdleHero, null))
		{
			return 0;
		}
		return m_IdleHero.Count;
	}

	/// <summary>
	/// Valid indexes are 0 to 25, matching the length of m_CDList.
	/// </summary>
	public virtual bool CheckCDIndex(int i)
	{
		bool bValid = i >= 0;
		if (bValid)
		{
			bValid = i < 26;
		}
		return bValid;
	}

	/// <summary>
	/// Copies the incoming timer into the slot but puts back the slot's own iOption afterwards, so
	/// the NOCLEAR option set by the constructor survives updates. Returns false for a null input
	/// or an index outside the valid range.
	/// </summary>
	public virtual bool SetCD(int inIndex, cCDown inData)
	{
		if (RuntimeServices.EqualityOperator(null, inData))
		{
			return false;
		}
		if (!CheckCDIndex(inIndex))
		{
			return false;
		}
		int iOption = m_CDList[inIndex].iOption;
		m_CDList[inIndex].CopyFrom(inData);
		m_CDList[inIndex].iOption = iOption;
		return true;
	}

	/// <summary>
	/// Copies the stored timer into the caller's object, so later changes to that object leave the
	/// slot untouched.
	/// </summary>
	public virtual bool GetCD(int inIndex, cCDown outData)
	{
		if (RuntimeServices.EqualityOperator(null, outData))
		{
			return false;
		}
		if (!CheckCDIndex(inIndex))
		{
			return false;
		}
		outData.CopyFrom(m_CDList[inIndex]);
		return true;
	}

	/// <summary>
	/// Returns the stored object itself, so any change the caller makes affects the live timer.
	/// </summary>
	public virtual cCDown GetCD(int inIndex)
	{
		if (CheckCDIndex(inIndex))
		{
			return m_CDList[inIndex];
		}
		return null;
	}

	/// <summary>
	/// Scans all 26 slots, not only the CD_BUILDING_* ones, and returns the first timer whose flag
	/// is FLAG_OK.
	/// </summary>
	public virtual cCDown CheckBuildingCDFlagOK()
	{
		cCDown cd = null;
		for (int i = 0; i < 26; i++)
		{
			cd = m_CDList[i];
			if (cd.iFlag == cCDown.FLAG_OK)
			{
				return cd;
			}
		}
		return null;
	}

	public virtual void Update()
	{
		// Recovers unscaled frame time. Example: deltaTime 0.01 at timeScale 0.5 gives 0.02.
		float fDelta = Time.deltaTime / Time.timeScale;
		cCDown[] array = m_CDList;
		int i = 0;
		for (int length = array.Length; i < length; i++)
		{
			cCDown cd = array[i];
			cd.Update(fDelta);
		}
		if (m_Hero != null)
		{
			// Each element is coerced to cHero if needed before its Update is called.
			IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(m_Hero);
			while (enumerator.MoveNext())
			{
				object current = enumerator.Current;
				if (!(current is cHero))
				{
					current = RuntimeServices.Coerce(current, typeof(cHero));
				}
				cHero cHero = (cHero)current;
				cHero.Update(fDelta);
				UnityRuntimeServices.Update(enumerator, cHero);
			}
		}
		// Computes (cos(15t) + 1) / 2, which cycles between 0 and 1 roughly every 0.42 seconds.
		m_fAlpha = (Mathf.Cos(Time.realtimeSinceStartup * 15f) + 1f) * 0.5f;
		// Adds the real time elapsed since the last frame. Once at least one second has gathered,
		// the whole seconds go onto iServerTime, the top bar's clock is refreshed, and the
		// fraction is kept. Example: 1.3 adds 1 second and keeps 0.3.
		fTimeLeft += Time.realtimeSinceStartup - iServerStartTime;
		if (!(fTimeLeft < 1f))
		{
			int iSeconds = (int)fTimeLeft;
			iServerTime = iServerTime.AddSeconds(iSeconds);
			UpdateMaintopTime();
			fTimeLeft -= (float)iSeconds;
		}
		// Resets the reference point so the next frame measures only its own interval.
		iServerStartTime = Time.realtimeSinceStartup;
	}

	public virtual void UpdateMaintopTime()
	{
		cFormMainTop cFormMainTop = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMainTop)) as cFormMainTop;
		if (cFormMainTop != null)
		{
			cFormMainTop.UpdateServerTime(iServerTime);
		}
	}

	/// <summary>
	/// Counts only the back-pack equipment whose m_iTimeLeft is 0.
	/// </summary>
	public virtual int GetEquipItemNum()
	{
		int count = 0;
		for (int i = 0; i < m_BackEquipList.Count; i++)
		{
			cEquipItem cEquipItem = null;
			cEquipItem = m_BackEquipList[i] as cEquipItem;
			if (cEquipItem.m_iTimeLeft == 0)
			{
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// Sums the levels of every city object of server types 4, 9 and 6 to recompute the troop,
	/// crystal and magic caps. A type with no objects leaves its cap unchanged. The method always
	/// returns 0.
	/// </summary>
	public virtual int CalcMaxResourcesCount()
	{
		int iFactor = 0;
		int iBase = 0;
		int iNum = 0;
		cCityObjData[] dObjectDataByServerType = main.g_CityManager.GetDObjectDataByServerType(4);
		if (dObjectDataByServerType != null && dObjectDataByServerType.Length > 0)
		{
			int iTroopLevel = 0;
			for (int i = 0; i < dObjectDataByServerType.Length; i++)
			{
				iTroopLevel += dObjectDataByServerType[i].iLevel;
			}
			iFactor = main.g_StringTable.GetInt("ResTroopMax", "value");
			// Example: two objects at levels 3 and 2 with a factor of 100 give (5 + 1) × 100 =
			// 600.
			iResTroopMax = (iTroopLevel + 1) * iFactor;
			cFormResourceWar cFormResourceWar = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormResourceWar)) as cFormResourceWar;
			if (cFormResourceWar != null && cFormResourceWar.IsVisible())
			{
				cFormResourceWar.m_LabelSoldierAmount.SetCaption(RuntimeServices.op_Addition(RuntimeServices.op_Addition(main.g_PlayerProp.iResTroop.ToString(), " / "), main.g_PlayerProp.iResTroopMax.ToString()));
			}
		}
		dObjectDataByServerType = main.g_CityManager.GetDObjectDataByServerType(9);
		if (dObjectDataByServerType != null && dObjectDataByServerType.Length > 0)
		{
			int iCrystalLevel = 0;
			for (int i = 0; i < dObjectDataByServerType.Length; i++)
			{
				iCrystalLevel += dObjectDataByServerType[i].iLevel;
			}
			// The summed level is split into tens and ones. Example: level 23 gives tens 2 and
			// ones 3, so the cap is base + 3 × (2 × num + 3) × factor. With num 10, factor 1 and
			// base 0, that is 69.
			int iTens = iCrystalLevel / 10;
			int iOnes = iCrystalLevel % 10;
			iFactor = main.g_StringTable.GetInt("ResCrystalMax", "value");
			iBase = main.g_StringTable.GetInt("ResCrystalBase", "value");
			iNum = main.g_StringTable.GetInt("ResCrystalNum", "value");
			iResCrystalMax = iBase + (1 + iTens) * (iTens * iNum + iOnes) * iFactor;
		}
		dObjectDataByServerType = main.g_CityManager.GetDObjectDataByServerType(6);
		if (dObjectDataByServerType != null && dObjectDataByServerType.Length > 0)
		{
			int iMagicLevel = 0;
			for (int i = 0; i < dObjectDataByServerType.Length; i++)
			{
				iMagicLevel += dObjectDataByServerType[i].iLevel;
			}
			iBase = main.g_StringTable.GetInt("ResMagicInitial", "value");
			iFactor = main.g_StringTable.GetInt("ResMagicMax", "value");
			// The magic cap grows linearly: initial value plus summed level times factor.
			iResMagicMax = iBase + iMagicLevel * iFactor;
		}
		return 0;
	}

	/// <summary>
	/// Sums CalcTotalTroop(true) over every hero in m_Hero.
	/// </summary>
	public virtual int GetTotalHeroTroop()
	{
		cHero cHero = null;
		int total = 0;
		for (int i = 0; i < m_Hero.Count; i++)
		{
			cHero = m_Hero[i] as cHero;
			total += cHero.CalcTotalTroop(true);
		}
		return total;
	}

	/// <summary>
	/// Sums m_iArmy only for heroes that IsHeroIn finds in the current formation, meaning it does
	/// not return -1.
	/// </summary>
	public virtual int GetNowTotalHeroTroop()
	{
		cHero cHero = null;
		int total = 0;
		cFormation cFormation = m_Formation[m_iCurrentFormation] as cFormation;
		for (int i = 0; i < m_Hero.Count; i++)
		{
			cHero = m_Hero[i] as cHero;
			if (cFormation.IsHeroIn(cHero.m_iID) != -1)
			{
				total += cHero.m_iArmy;
			}
		}
		return total;
	}

	public virtual int GetNowFormationHeroCount()
	{
		cHero cHero = null;
		int count = 0;
		cFormation cFormation = m_Formation[m_iCurrentFormation] as cFormation;
		for (int i = 0; i < m_Hero.Count; i++)
		{
			cHero = m_Hero[i] as cHero;
			if (cFormation.IsHeroIn(cHero.m_iID) != -1)
			{
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// Opens a confirmation popup and wires its result to OnAskLevy.
	/// </summary>
	public virtual void AskLevy()
	{
		cGUIForm cGUIForm = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMultiUse));
		string mess = main.g_StringTable.GetMessage("commontab_mining_0022");
		(cGUIForm as cFormMultiUse).m_OnSelected = OnAskLevy;
		(cGUIForm as cFormMultiUse).SetContent(main.g_StringTable.GetMessage("multiuse_0002"), mess);
		(cGUIForm as cFormMultiUse).Popup();
	}

	/// <summary>
	/// Acts only on choice 0. It fetches building 0's data and, if found, sends "levy &lt;GUID&gt;
	/// 3" to the server.
	/// </summary>
	public virtual void OnAskLevy(int index)
	{
		if (index == 0 && main.g_CityManager != null)
		{
			cCityObjData cCityObjData = new cCityObjData();
			if (main.g_CityManager.GetBuildingData(0, cCityObjData))
			{
				TcpSocket.MudServerMgr.SInput.SendData(RuntimeServices.op_Addition(RuntimeServices.op_Addition("levy ", cCityObjData.GUID), " 3"));
			}
		}
	}

	public virtual void RunNewbieStep(int arg)
	{
		cFormNoobScript cFormNoobScript = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormNoobScript)) as cFormNoobScript;
		if (cFormNoobScript != null)
		{
			cFormNoobScript.RunScript(arg);
		}
	}

	/// <summary>
	/// Stores the pair as "a,b". Example: (5, 7) gives "5,7".
	/// </summary>
	public virtual void SetNewbieArg(int arg1, int arg2)
	{
		m_iNewbieArg = string.Format("{0},{1}", arg1, arg2);
	}

	public virtual void SetNewbieArg(string arg1, string arg2)
	{
		m_iNewbieArg = RuntimeServices.op_Addition(RuntimeServices.op_Addition(arg1, ","), arg2);
	}

	/// <summary>
	/// Splits the stored pair on commas and parses the field at arg1. A null argument string or an
	/// empty field gives 0. arg1 must be a valid field index.
	/// </summary>
	public virtual int GetNewbieInt(int arg1)
	{
		if (null == m_iNewbieArg)
		{
			return 0;
		}
		string[] args = m_iNewbieArg.Split(new char[] { ',' });
		return (!string.IsNullOrEmpty(args[arg1])) ? UnityBuiltins.parseInt(args[arg1]) : 0;
	}

	/// <summary>
	/// Works like GetNewbieInt but returns the raw text, with an empty string for a null argument
	/// string or an empty field.
	/// </summary>
	public virtual string GetNewbieString(int arg1)
	{
		if (null == m_iNewbieArg)
		{
			return string.Empty;
		}
		string[] args = m_iNewbieArg.Split(new char[] { ',' });
		return (!string.IsNullOrEmpty(args[arg1])) ? args[arg1] : string.Empty;
	}

	public virtual bool CheckMailType(int type)
	{
		return type >= 0 && type <= 2;
	}

	/// <summary>
	/// Stores a copy of the node, so later changes to the caller's node do not reach the list. An
	/// invalid mail type is ignored.
	/// </summary>
	public virtual void AddMail2List(int mailType, cMailNode mNode)
	{
		if (CheckMailType(mailType))
		{
			cMailNode cMailNode = new cMailNode();
			cMailNode.CopyFrom(mNode);
			m_MailList[mailType].Add(cMailNode);
		}
	}

	/// <summary>
	/// Orders mail newest first. Example: with m_time values 5 and 9, comparing 5 against 9 returns
	/// 1, so 9 sorts ahead of 5. Equal times return 0.
	/// </summary>
	public virtual int mailCompare(cMailNode Node1, cMailNode Node2)
	{
		int result = 0;
		if (Node1.m_time < Node2.m_time)
		{
			result = 1;
		}
		else if (Node1.m_time > Node2.m_time)
		{
			result = -1;
		}
		return result;
	}

	public virtual void SortMailList(int mailType)
	{
		if (CheckMailType(mailType))
		{
			m_MailList[mailType].Sort((x, y) => mailCompare(x as cMailNode, y as cMailNode));
		}
	}

	/// <summary>
	/// Returns the first node whose m_id equals id, or null for no match or an invalid type.
	/// </summary>
	public virtual cMailNode GetNodeInList(int mailType, string id)
	{
		if (CheckMailType(mailType))
		{
			Array array = m_MailList[mailType] as Array;
			for (int i = 0; i < array.Count; i++)
			{
				cMailNode cMailNode = array[i] as cMailNode;
				if (cMailNode.m_id == id)
				{
					return cMailNode;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Removes only the first node with a matching id.
	/// </summary>
	public virtual void DelMailNode(int mailType, string id)
	{
		if (CheckMailType(mailType))
		{
			Array array = m_MailList[mailType] as Array;
			for (int i = 0; i < array.Count; i++)
			{
				cMailNode cMailNode = array[i] as cMailNode;
				if (cMailNode.m_id == id)
				{
					array.RemoveAt(i);
					break;
				}
			}
		}
	}

	public virtual void ClearMailList(int mailType)
	{
		if (CheckMailType(mailType))
		{
			m_MailList[mailType] = new Array();
		}
	}

	/// <summary>
	/// Returns the live Array, so the caller's edits change the stored list. Returns null for an
	/// invalid type.
	/// </summary>
	public virtual Array GetMailList(int mailType)
	{
		if (!CheckMailType(mailType))
		{
			return null;
		}
		return m_MailList[mailType] as Array;
	}

	public virtual void SetBubblePanel(bool @bool)
	{
		m_bBubblePanel = @bool;
		ShowBubblePanel();
	}

	/// <summary>
	/// Forwards the setting to the main chat form's quick-open switch when a desktop GUI exists.
	/// </summary>
	public virtual void SetQuickSwitchChat(bool @bool)
	{
		cFormMainChat cFormMainChat = null;
		if ((bool)main.g_DesktopGame)
		{
			cFormMainChat = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMainChat)) as cFormMainChat;
			cFormMainChat.SwitchQuickOpen(@bool);
		}
	}

	/// <summary>
	/// Acts only when the area type is 1, 2, 3 or 6. While cFormCommon is hidden, the bubble form
	/// is shown or hidden to match m_bBubblePanel. The raid check runs afterwards, so a visible
	/// raid party list or raid boss form always leaves the bubble hidden.
	/// </summary>
	public virtual void ShowBubblePanel()
	{
		object mainTop = null;
		object bubble = null;
		if (main.g_PlayerProp.iAreaType == 1 || main.g_PlayerProp.iAreaType == 2 || main.g_PlayerProp.iAreaType == 3 || main.g_PlayerProp.iAreaType == 6)
		{
			mainTop = (((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMainTop)) as cFormMainTop);
			if (!((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormCommon)).IsVisible())
			{
				bubble = (((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMainBubble)) as cFormMainBubble);
				if (RuntimeServices.ToBool(bubble))
				{
					if (m_bBubblePanel)
					{
						(bubble as cFormMainBubble).Show();
					}
					else
					{
						(bubble as cFormMainBubble).Hide();
					}
				}
			}
			if (((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormRaidPartyList)).IsVisible() || ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormRaidBoss)).IsVisible())
			{
				bubble = (((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMainBubble)) as cFormMainBubble);
				if (RuntimeServices.ToBool(bubble))
				{
					(bubble as cFormMainBubble).Hide();
				}
			}
		}
	}

	/// <summary>
	/// Forwards a system message to the channel form when it exists.
	/// </summary>
	public virtual void AddSystem(string Msg)
	{
		cFormChannel cFormChannel = (cFormChannel)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormChannel));
		if (cFormChannel != null)
		{
			cFormChannel.AddSystem(Msg);
		}
	}

	/// <summary>
	/// With __define_IAP__ set, the Android store form is brought to the front. Otherwise, with
	/// either of the two other flags set, "buy_gem 7" is sent to the server if the manager exists.
	/// When none of these flags is set, nothing happens.
	/// </summary>
	public virtual void CashFlowControl()
	{
		if (main.__define_IAP__)
		{
			cFormStoreAndroid cFormStoreAndroid = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormStoreAndroid)) as cFormStoreAndroid;
			if (cFormStoreAndroid != null)
			{
				cFormStoreAndroid.ShowToFront();
			}
		}
		else if (main.__define_Brirovo__ || main.__define_ralvilor__)
		{
			if (TcpSocket.MudServerMgr != null)
			{
				TcpSocket.MudServerMgr.SInput.SendData("buy_gem 7");
			}
		}
	}
}
