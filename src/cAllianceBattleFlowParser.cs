/*
 * Turns an alliance battle report into per-area playback queues for three display areas. The
 * constructor loads the map scene, then builds one cAllianceBattleAreaUnitParser per combat,
 * grouped by area. For each combat it links attacker and defender teams that are cached per player
 * index, and works out which side walks on or leaves between consecutive fights in the same area.
 * Round data then arrives through OnGetServerRoundData; when every combat reports ready, all
 * parsers are queued into their areas and the stage flips to 1, which GetReady polls while
 * updating the loading form. Repeat reuses the cached teams and requeues the parsers, Destroy
 * tears everything down, and the static helpers build a fixed 12-combat report and push it through
 * the battle scene manager.
 */
using UnityEngine;
using System.Collections.Generic;//需要使用List函數



//Page:分拆戰報
[System.Serializable]
public class cAllianceBattleFlowParser
{
	//static Operation	
	[System.NonSerialized]
	public static int		s_iBattleAreaCount = 3;
	//member
	public string			m_szCombatID;//本戰報的ID
	//initinfo
	public string			m_szAleAtker;//行動聯盟名子
	/// <summary>
	/// Alliance names and player names in the form "&lt;key&gt;" are treated as string-table keys
	/// and resolved during ParseInitInfo; any other value is kept as given.
	/// </summary>
	public string			m_szAleDefer;//出征聯盟名子
	public int				m_iAtkerNum;//行動聯盟人數
	public int				m_iDeferNum;//出征聯盟人數
	/// <summary>
	/// Kept after parsing so that Repeat and RepeatTeam can walk the same combats again, in the
	/// same order, without the server sending them again.
	/// </summary>
	public cAllianceBattleUnitInfo[]	m_AllCombatInfo;//所有戰鬥的分項資訊
	/// <summary>
	/// One slot per entry in the init info's PlayerName array, filled lazily by SetTeam. A player
	/// who fights in several combats shares one team object across all of them, and the swap logic
	/// compares these references.
	/// </summary>
	public List<cBattleTeam>		m_pBattleTeam;//建構中的隊伍資訊

	//	anim data

	public List<cAllianceBattleAreaUnitParser>[]	m_AllBattle;//依區域儲存的戰報陣列
	/// <summary>
	/// Per-area number of parsers; after parsing it equals m_AllBattle[i].Count. Repeat iterates by
	/// this value rather than by the list count.
	/// </summary>
	public int[]			m_iBattleCount;//依區域儲存的戰報數量

	/// <summary>
	/// Created in Init, one per area index. Each area's initial positions are read by SetTeam and
	/// RepeatTeam, and its battle queue is filled once all round data is ready.
	/// </summary>
	public cAllianceBattleArea[]            m_BattleArea;//戰場顯示資料儲存類陣列
	public int						m_iTotalBattleCount;//總戰鬥場數 
	/// <summary>
	/// Incremented in OnGetServerRoundData when a delivery leaves its parser ready; compared with
	/// m_iTotalBattleCount to decide when to queue playback.
	/// </summary>
	public int						m_iReadyCount;//已處理好的數量
	/// <summary>
	/// Set back to 0 by Repeat while it rebuilds and by Destroy; GetReady only returns true at 1.
	/// </summary>
	public int						m_iStage;//0無任何資料 1已收到全部資料開始顯示
	//Creator
	public cAllianceBattleFlowParser(cAllianceBattleFlowInitInfo pData)
	{
		m_pBattleTeam = new List<cBattleTeam>();
		// The array of lists is allocated here, but the lists themselves are created in Init, so
		// Init must run before anything indexes m_AllBattle[i].
		m_AllBattle = new List<cAllianceBattleAreaUnitParser>[s_iBattleAreaCount];
		m_iBattleCount = new int[s_iBattleAreaCount];

		// Init has to come before ParseInitInfo, because parsing reads m_BattleArea for team
		// positions and stores area references in each parser.
		Init();
		main.g_BattleSceneManager.LoadScene(pData.szMap);
		ParseInitInfo(pData);
	}
	//解析初始資訊
	void ParseInitInfo(cAllianceBattleFlowInitInfo Info)
	{
		// Starts at zero because parsers only become ready as round data arrives afterwards.
		m_iReadyCount = 0;
		m_szCombatID = Info.szCombatID;
		m_szAleAtker = Info.szAleAtk;
		m_szAleDefer = Info.szAleDef;
		m_iAtkerNum = Info.iAtkNun;
		m_iDeferNum = Info.iDefNun;
		//<>內容有像stringtable依key查詢
		int i;

		//設定適當的聯盟名稱
		if (m_szAleAtker.Length > 0)
		if (((m_szAleAtker[0]=='<') && (m_szAleAtker[m_szAleAtker.Length-1]=='>')))
		{
			// Replace strips every '<' and '>' in the string, not only the outer pair; for example
			// "<abc>" becomes the key "abc", which is then looked up in the "rd_team_name" table.
			// The Length check above keeps the index lookups off empty strings.
			m_szAleAtker = m_szAleAtker.Replace("<",string.Empty);
			m_szAleAtker = m_szAleAtker.Replace(">",string.Empty);
			m_szAleAtker = main.g_StringTable.GetString(m_szAleAtker,"rd_team_name");
		}

		// Same bracket-key resolution as the attacker name, applied to the defending alliance
		// name.
		if (m_szAleDefer.Length > 0)
		if (((m_szAleDefer[0]=='<') && (m_szAleDefer[m_szAleDefer.Length-1]=='>')))
		{
			m_szAleDefer = m_szAleDefer.Replace("<",string.Empty);
			m_szAleDefer = m_szAleDefer.Replace(">",string.Empty);
			m_szAleDefer = main.g_StringTable.GetString(m_szAleDefer,"rd_team_name");
		}

		// Resolved names are written back into Info.PlayerName so that the parser setup below
		// picks up the looked-up text through the same array.
		for(i=0; i<Info.PlayerName.Length; i++)	
		{
			//先檢查是否為敵國字
			string szName = Info.PlayerName[i];
			if (szName.Length > 0)
			if (((szName[0]=='<') && (szName[szName.Length-1]=='>')))
			{
				szName = szName.Replace("<",string.Empty);
				szName = szName.Replace(">",string.Empty);
				// Player names use the "name" table, unlike the alliance names above, which use
				// "rd_team_name".
				szName = main.g_StringTable.GetString(szName,"name");
				Info.PlayerName[i] = szName;
			}


			// Adds one null slot per player. This keeps m_pBattleTeam.Count equal to
			// PlayerName.Length, so every iAtkerIndex and iDeferIndex of a combat must be a valid
			// player index.
			m_pBattleTeam.Add(null);
		}
		
		//開始分析戰鬥資料
		m_AllCombatInfo = Info.AllCombat;
		// Combats are processed in array order, and that order also decides the playback order
		// inside each area.
		m_iTotalBattleCount = m_AllCombatInfo.Length;

		for(i=0; i<m_iTotalBattleCount; i++)
		{
			cAllianceBattleUnitInfo pUnitInfo = m_AllCombatInfo[i];

			cAllianceBattleAreaUnitParser BattleData = new cAllianceBattleAreaUnitParser();
			BattleData = new cAllianceBattleAreaUnitParser();
			BattleData.m_szCombatID = pUnitInfo.szCombatID;
			// PlayerLV is indexed with the same player indices, so it must be at least as long as
			// PlayerName.
			BattleData.m_szAtkerName = Info.PlayerName[pUnitInfo.iAtkerIndex];
			BattleData.m_szDeferName = Info.PlayerName[pUnitInfo.iDeferIndex];
			BattleData.m_iAtkerLV = Info.PlayerLV[pUnitInfo.iAtkerIndex];
			BattleData.m_iDeferLV = Info.PlayerLV[pUnitInfo.iDeferIndex];
			BattleData.m_iRank = pUnitInfo.iRank;
			BattleData.m_iGetCount = 0;
			// The expected count comes from the combat's iDataCount; m_iGetCount begins at 0
			// before any round data arrives.
			BattleData.m_iTotalCount = pUnitInfo.iDataCount;
			BattleData.m_iArea = pUnitInfo.iArea;
			// SetTeam has to run before the swap logic below, because the comparisons there read
			// m_TeamAtk and m_TeamDef.
			SetTeam(BattleData,pUnitInfo);

			//	設定換人
			if (m_iBattleCount[pUnitInfo.iArea]==0)	//沒有前一場了
			{
				// The first combat in an area has no predecessor, so both teams enter fresh.
				BattleData.bNewL = true;
				BattleData.bNewR = true;
			}
			else
			{
				cAllianceBattleAreaUnitParser LastBattle = m_AllBattle[BattleData.m_iArea][m_iBattleCount[pUnitInfo.iArea]-1];
				// The comparison is by reference. Because teams are cached per player index, it is
				// true exactly when the same attacking player fights again in this area. In that
				// case the team neither re-enters nor leaves after the previous fight.
				if (LastBattle.m_TeamAtk==BattleData.m_TeamAtk)
				{
					BattleData.bNewL = false;
					LastBattle.bBackL = false;
				}
				else
				{
					// When the left team changes, the previous fight's left team is marked to
					// leave only if that fight's rank is 2 or more. Example: a previous rank of 8
					// sets bBackL, while a rank of 1 leaves it untouched.
					if (LastBattle.m_iRank>=2)
					LastBattle.bBackL = true;
					BattleData.bNewL = true;
				}

				if (LastBattle.m_TeamDef==BattleData.m_TeamDef)
				{
					BattleData.bNewR = false;
					LastBattle.bBackR = false;
				}
				else
				{	
					// The mirror rule for the right side: the previous defender is marked to leave
					// only when that fight's rank is 2 or less. A rank of exactly 2 therefore
					// satisfies both the left and the right rule.
					if (LastBattle.m_iRank<=2)
					LastBattle.bBackR = true;
					BattleData.bNewR = true;
				}
			}
			//	設定換人結束
	
			BattleData.m_iAreaSort = m_iBattleCount[pUnitInfo.iArea];
			m_iBattleCount[pUnitInfo.iArea]++;
			// The parser keeps a reference to its area's display object, which is shared by every
			// fight in that area.
			BattleData.m_pAllianceBattleArea = m_BattleArea[pUnitInfo.iArea];	//設定顯示用資料

			// Lists and counts grow together, so m_AllBattle[area][m_iBattleCount[area]-1] above
			// is always the previous fight in that area.
			m_AllBattle[BattleData.m_iArea].Add(BattleData);
		}

		//結局專用
		for(i=0; i<s_iBattleAreaCount; i++)
		if (m_iBattleCount[i]>0)
		{
			// The last fight in each area has no successor to set its leave flags. Only a rank of
			// exactly 2 marks both sides to leave here; any other rank keeps the flags as they
			// were.
			cAllianceBattleAreaUnitParser LastBattle = m_AllBattle[i][m_iBattleCount[i]-1];
			if (LastBattle.m_iRank==2)
			{
				// Areas that received no combats are skipped by the count check above.
				LastBattle.bBackR = true;
				LastBattle.bBackL = true;
			}
		}
	}
	//設定隊伍
	void SetTeam(cAllianceBattleAreaUnitParser BattleData,cAllianceBattleUnitInfo pUnitInfo)
	{

		// Builds each team at most once per player index. A team is placed at the initial
		// positions of the area in which the player first appears, and later combats reuse the
		// same object. If iAtkerIndex equals iDeferIndex, only the left team is created and both
		// sides get that same object.
		if (m_pBattleTeam[pUnitInfo.iAtkerIndex]==null)
		{
			cBattleTeam pTeam = new cBattleTeam(0,m_BattleArea[BattleData.m_iArea].v3AtkerInitPos
				,cBattleSceneDefine.GetLeftTeamRotate(),1);
			// TeamInfo slots 0–8 describe the attacking side and map directly to team positions
			// 0–8; slots with a null or empty name are skipped, so no character is set there.
			for(int i=0; i<9; i++)
			if (string.IsNullOrEmpty(pUnitInfo.TeamInfo.szName[i])==false)
			{
				// The icon is looked up by army id in the "boss_fight_icon" table; when the table
				// returns the literal text "Null", a fixed icon id is used instead.
				string icon = main.g_StringTable.GetString(pUnitInfo.TeamInfo.iArmy[i].ToString(),"boss_fight_icon");
				if(icon=="Null")
					icon="90601101";
				pTeam.SetCharacter(icon,i);
				cBattleCharacter pChar = pTeam.GetCharacter(i);

				pChar.m_iHP = pUnitInfo.TeamInfo.iHP[i];
				pChar.m_iMaxHP = pUnitInfo.TeamInfo.iMaxHP[i];
				// SP always starts at 0 out of 100, whatever the init data holds.
				pChar.m_iSP = 0;
				pChar.m_iMaxSP = 100;
				pChar.m_iLV = pUnitInfo.TeamInfo.iLV[i];
				string szKey = pUnitInfo.TeamInfo.szName[i];
				
				//如果是敵國文字轉化為實值名稱
				szKey = szKey.Replace("<",string.Empty);
				szKey = szKey.Replace(">",string.Empty);
				pChar.m_szHero = szKey;
				pChar.m_szName = main.g_StringTable.GetString(szKey,"hero_name");

				pChar.m_iArmy = pUnitInfo.TeamInfo.iArmy[i];
			}
			m_pBattleTeam[pUnitInfo.iAtkerIndex] = pTeam;
		}	

		if (m_pBattleTeam[pUnitInfo.iDeferIndex]==null)
		{
			cBattleTeam pTeam = new cBattleTeam(1,m_BattleArea[BattleData.m_iArea].v3DeferInitPos
				,cBattleSceneDefine.GetRightTeamRotate(),1);
			// Slots 9–17 belong to the defending side and are shifted by 9 onto team positions
			// 0–8; for example, slot 13 fills position 4.
			for(int i=9; i<18; i++)
			if (string.IsNullOrEmpty(pUnitInfo.TeamInfo.szName[i])==false)
			{
				string icon = main.g_StringTable.GetString(pUnitInfo.TeamInfo.iArmy[i].ToString(),"boss_fight_icon");
				if(icon=="Null")
					icon="90601101";
				pTeam.SetCharacter(icon,i-9);
				cBattleCharacter pChar = pTeam.GetCharacter(i-9);


				pChar.m_iHP = pUnitInfo.TeamInfo.iHP[i];
				pChar.m_iMaxHP = pUnitInfo.TeamInfo.iMaxHP[i];
				pChar.m_iSP = 0;
				pChar.m_iMaxSP = 100;
				pChar.m_iLV = pUnitInfo.TeamInfo.iLV[i];
				
				string szKey = pUnitInfo.TeamInfo.szName[i];

				//如果是敵國文字轉化為實值名稱
				szKey = szKey.Replace("<",string.Empty);
				szKey = szKey.Replace(">",string.Empty);
				pChar.m_szHero = szKey;
				pChar.m_szName = main.g_StringTable.GetString(szKey,"hero_name");

				pChar.m_iArmy = pUnitInfo.TeamInfo.iArmy[i];
			}
			m_pBattleTeam[pUnitInfo.iDeferIndex] = pTeam;
		}	

		// The parser receives the cached references, not copies, so every fight involving the same
		// player drives the same team object.
		BattleData.m_TeamAtk = m_pBattleTeam[pUnitInfo.iAtkerIndex];
		BattleData.m_TeamDef = m_pBattleTeam[pUnitInfo.iDeferIndex];



	}
	//戰報
	public virtual void OnGetServerRoundData(cCombatRoundData pData)
	{
		// The combat ID is searched linearly across all areas. The break only ends the inner loop,
		// so if an ID occurs in more than one area, each match receives the data and may be
		// counted.
		bool bFind = false;
		for(int i=0; i<s_iBattleAreaCount; i++)
		{
			int iCount = m_AllBattle[i].Count;
			for(int k=0; k<iCount; k++)
			if (m_AllBattle[i][k].m_szCombatID==pData.szCombatID)
			{
				m_AllBattle[i][k].OnGetServerRoundData(pData);
				bFind = true;
				if (m_AllBattle[i][k].CheckReady())
				m_iReadyCount++;
				break;
			}
		}
		
		// An unknown ID only logs an error; the readiness check below still runs.
		if(!bFind)
		Debug.LogError("cAllianceBattleFlowParser:收到不屬於軍團戰的戰報!" + " " + pData.szCombatID);




		// This fires on the delivery that brings the ready count up to the total. Each parser is
		// wrapped in a new cAllianceBattleAreaUnit and queued area by area, in parse order. With
		// zero combats, any delivery makes 0 equal 0, which sets the stage with empty queues.
		if(m_iReadyCount==m_iTotalBattleCount)	//沒有需要的就轉下一個
		{
			for(int i=0; i<s_iBattleAreaCount; i++)
			{
				int iCount = m_AllBattle[i].Count;
				for(int k=0; k<iCount; k++)
				m_BattleArea[i].m_aBattleQueue.Enqueue(new cAllianceBattleAreaUnit(m_AllBattle[i][k]));
			}

			// From here on, GetReady can report true once resource loading has finished.
			m_iStage = 1;
		}
	}
	//初始完
	void Init()
	{
		// Creates the area display objects with their index and empty per-area lists. It relies on
		// the constructor having allocated m_AllBattle and is only called from the constructor.
		m_iStage = 0;
		m_BattleArea = new cAllianceBattleArea[s_iBattleAreaCount];
		for(int i=0; i<s_iBattleAreaCount; i++)
		{
			m_BattleArea[i] = new cAllianceBattleArea(i);
			m_AllBattle[i] = new List<cAllianceBattleAreaUnitParser>();
		}
	}
	/// <summary>
	/// Polled to decide when to start showing the battle. If a loading form is open, it first shows
	/// "ready/total" and moves the bar. The float copies avoid integer division: 6 of 12 gives 0.35
	/// + 0.5 = 0.85, while integer math would give 0.
	/// </summary>
	public virtual bool GetReady()	//是否開始顯示
	{
		//更新文字狀況
		cGUIForm pForm=null;
		if(main.g_DesktopGame)
			pForm = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormLoading));
		if (pForm!=null)
		{
			float fCurCount = m_iReadyCount;
			float fTotalCount = m_iTotalBattleCount;
			((cFormLoading)pForm).ShowContent(main.g_StringTable.GetMessage("battlescene_0005") + " "
				+ m_iReadyCount.ToString() + "/" + m_iTotalBattleCount.ToString());
			((cFormLoading)pForm).ShowBar(0.35f + fCurCount / fTotalCount);
		}


		// Returns true only when all round data has been queued (stage 1) and the resource manager
		// is no longer loading.
		bool bRet = m_iStage==1;
		if (bRet)
			bRet = !main.g_ResourcesMgr.IsLoading();

		return bRet;
	}
	public virtual cAllianceBattleArea[] GetBattleArea()
	{
		// Returns the live array, not a copy; Destroy nulls its entries.
		return m_BattleArea;
	}
	//重播
	public virtual void Repeat()
	{
		// Replays the already received report without new server data. Stage stays at 0 while
		// rebuilding, so GetReady reports false until the queues are filled again.
		m_iStage = 0;
		//刪除舊隊伍，但是只重新設定隊伍
		
		int iCount = m_pBattleTeam.Count;
		// Existing teams are destroyed first; RepeatTeam then sets characters on these same
		// objects again instead of creating new ones.
		for(int i=0; i<iCount; i++)
		if (m_pBattleTeam[i]!=null)
		m_pBattleTeam[i].Destroy();

		// Recomputed from the stored combat array, which gives the same value as the original
		// parse.
		m_iTotalBattleCount = m_AllCombatInfo.Length;
		RepeatTeam();

		//刪除現有區域
		for(int j=0; j<s_iBattleAreaCount; j++)
		{
			//先刪除現有的資料，然後再重新設定	
			m_BattleArea[j].Destroy();
			
			// Each area is destroyed and its effects reloaded before its parsers are reset and
			// queued again. Queueing follows m_iBattleCount, so the replay runs in the original
			// order.
			m_BattleArea[j].LoadEffect();
			int iBattleCount = m_iBattleCount[j];
			for(int k=0; k<iBattleCount; k++)
			{
				m_AllBattle[j][k].Repeat();
				m_BattleArea[j].m_aBattleQueue.Enqueue(new cAllianceBattleAreaUnit(m_AllBattle[j][k]));
			}
		}

		m_iStage = 1;//開始執行

	}

	public virtual void Destroy()
	{
		// Stage goes to 0 so GetReady stops reporting true. Each non-null area is destroyed and
		// its slot nulled.
		m_iStage = 0;
		for (int i=0; i<3; i++)
		{
			if (m_BattleArea[i]!=null)
			{
				m_BattleArea[i].Destroy();
				m_BattleArea[i] = null;
			}
		
			// The team list is emptied completely on the first pass of the area loop; on later
			// passes Count is already 0 and the loop does nothing. Null slots are removed without
			// a Destroy call.
			while(m_pBattleTeam.Count>0)
			{
				if (m_pBattleTeam[0]!=null)
					m_pBattleTeam[0].Destroy();
				m_pBattleTeam.RemoveAt(0);
			}
			
		}
	}
	
	/// <summary>
	/// Puts each team used by the report back into its starting state, using the first combat in
	/// which that team appears. It resets position and rotation from that combat's area and
	/// reapplies characters from that combat's TeamInfo, with the same slot mapping as SetTeam.
	/// </summary>
	void RepeatTeam()
	{
		//重設置這次戰報中會用到的隊伍，不要重新new
		bool[] abFind = new bool[m_pBattleTeam.Count];
		int i;
		for(i=0; i<m_pBattleTeam.Count; i++)
		abFind[i] = false;

		//開始遍歷現有戰報
		for(int j=0; j<m_iTotalBattleCount; j++)
		{
			cAllianceBattleUnitInfo pUnitInfo = m_AllCombatInfo[j];
			// The test reads as "not yet refreshed". It relies on every index used by a combat
			// having a team, which SetTeam ensured during the original parse.
			if (!abFind[pUnitInfo.iAtkerIndex]==true)//如果還沒刷新過
			{
				abFind[pUnitInfo.iAtkerIndex] = true;
				//從這裡開始
				cBattleTeam pTeam = m_pBattleTeam[pUnitInfo.iAtkerIndex];
				// The left team goes back to the attacker start of the area of its first combat,
				// matching where SetTeam first placed it.
				pTeam.SetPosition(m_BattleArea[pUnitInfo.iArea].v3AtkerInitPos);
				pTeam.SetRotate(cBattleSceneDefine.GetLeftTeamRotate());

				for(i=0; i<9; i++)
				if (string.IsNullOrEmpty(pUnitInfo.TeamInfo.szName[i])==false)
				{
					string icon = main.g_StringTable.GetString(pUnitInfo.TeamInfo.iArmy[i].ToString(),"boss_fight_icon");
					if(icon=="Null")
						icon="90601101";
					pTeam.SetCharacter(icon,i);
					cBattleCharacter pChar = pTeam.GetCharacter(i);

					pChar.m_iHP = pUnitInfo.TeamInfo.iHP[i];
					pChar.m_iMaxHP = pUnitInfo.TeamInfo.iMaxHP[i];
					pChar.m_iSP = 0;
					pChar.m_iMaxSP = 100;
					pChar.m_iLV = pUnitInfo.TeamInfo.iLV[i];
					string szKey = pUnitInfo.TeamInfo.szName[i];
					
					//如果是敵國文字轉化為實值名稱
					szKey = szKey.Replace("<",string.Empty);
					szKey = szKey.Replace(">",string.Empty);
					pChar.m_szHero = szKey;
					pChar.m_szName = main.g_StringTable.GetString(szKey,"hero_name");
					pChar.m_iArmy = pUnitInfo.TeamInfo.iArmy[i];
				}
			}

			if (!abFind[pUnitInfo.iDeferIndex]==true)//如果還沒刷新過
			{
				abFind[pUnitInfo.iDeferIndex] = true;
				//從這裡開始
				cBattleTeam pTeam = m_pBattleTeam[pUnitInfo.iDeferIndex];
				pTeam.SetPosition(m_BattleArea[pUnitInfo.iArea].v3DeferInitPos);
				pTeam.SetRotate(cBattleSceneDefine.GetRightTeamRotate());

				// Same 9-to-0 shift as SetTeam for the defending half of TeamInfo.
				for(i=9; i<18; i++)
				if (string.IsNullOrEmpty(pUnitInfo.TeamInfo.szName[i])==false)
				{
					string icon = main.g_StringTable.GetString(pUnitInfo.TeamInfo.iArmy[i].ToString(),"boss_fight_icon");
					if(icon=="Null")
						icon="90601101";
					pTeam.SetCharacter(icon,i-9);
					cBattleCharacter pChar = pTeam.GetCharacter(i-9);

					pChar.m_iHP = pUnitInfo.TeamInfo.iHP[i];
					pChar.m_iMaxHP = pUnitInfo.TeamInfo.iMaxHP[i];
					pChar.m_iSP = 0;
					pChar.m_iMaxSP = 100;
					pChar.m_iLV = pUnitInfo.TeamInfo.iLV[i];
					string szKey = pUnitInfo.TeamInfo.szName[i];
					
					//如果是敵國文字轉化為實值名稱
					szKey = szKey.Replace("<",string.Empty);
					szKey = szKey.Replace(">",string.Empty);
					pChar.m_szHero = szKey;
					pChar.m_szName = main.g_StringTable.GetString(szKey,"hero_name");
					pChar.m_iArmy = pUnitInfo.TeamInfo.iArmy[i];
				}
			}

		}




	}
	//Util

	public static void LoadTest()
	{
		// Builds a fixed report with 18 players and 12 combats; combat i is routed to area i % 3,
		// so each area gets four fights. It then feeds the report and matching round data through
		// the battle scene manager.
		cAllianceBattleFlowInitInfo initinfo = new cAllianceBattleFlowInitInfo();
		initinfo.szCombatID = "000001";
		initinfo.szAleAtk = "攻方";
		initinfo.szAleDef = "守方";
		initinfo.szMap = "10707001";
		// Both arrays get 18 entries because the combats below use player indices 0 through 17.
		initinfo.PlayerName = new string[18];
		initinfo.PlayerLV = new int[18];
		for(int i=0; i<18; i++)
		{
			initinfo.PlayerName[i] = "Player" + i.ToString();
			initinfo.PlayerLV[i] = i;
		}
		initinfo.iAtkNun = 10;
		initinfo.iDefNun = 10;
		initinfo.iRank = 8;

		initinfo.AllCombat = new cAllianceBattleUnitInfo[12];
		for (int i=0; i<12; i++)
		{
			initinfo.AllCombat[i] = new cAllianceBattleUnitInfo();
			initinfo.AllCombat[i].szCombatID = "UnitID" + i.ToString();
			// Each combat expects a count of 2, and each Create helper below sends exactly two
			// cCombatRoundData messages per combat ID.
			initinfo.AllCombat[i].iDataCount = 2;
		}

		initinfo.AllCombat[0].iAtkerIndex = 0;
		initinfo.AllCombat[0].iDeferIndex = 1;
		initinfo.AllCombat[0].iArea = 0;
		initinfo.AllCombat[0].iRank = 8;		
		initinfo.AllCombat[0].TeamInfo =  CreateTeamInfo();

		initinfo.AllCombat[1].iAtkerIndex = 2;
		initinfo.AllCombat[1].iDeferIndex = 3;
		initinfo.AllCombat[1].iArea = 1;
		initinfo.AllCombat[1].iRank = 2;
		initinfo.AllCombat[1].TeamInfo =  CreateTeamInfo();	

		initinfo.AllCombat[2].iAtkerIndex = 4;
		initinfo.AllCombat[2].iDeferIndex = 5;
		initinfo.AllCombat[2].iArea = 2;
		initinfo.AllCombat[2].iRank = 1;
		initinfo.AllCombat[2].TeamInfo =  CreateTeamInfo();	

		// Player 0 attacks again in area 0. In the parse, this gives combat 3 bNewL false, while
		// its new defender gives bNewR true. Combat 0 has rank 8, which fails the "rank 2 or less"
		// rule, so its bBackR stays unset.
		initinfo.AllCombat[3].iAtkerIndex = 0;
		initinfo.AllCombat[3].iDeferIndex = 6;
		initinfo.AllCombat[3].iArea = 0;
		initinfo.AllCombat[3].iRank = 8;				
		initinfo.AllCombat[3].TeamInfo =  CreateTeamInfo();
		
		initinfo.AllCombat[4].iAtkerIndex = 8;
		initinfo.AllCombat[4].iDeferIndex = 9;
		initinfo.AllCombat[4].iArea = 1;
		initinfo.AllCombat[4].iRank = 8;			
		initinfo.AllCombat[4].TeamInfo =  CreateTeamInfo();

		// Player 10 attacks combat 5 against defender 5 again in area 2. After combat 2 (rank 1)
		// the left side changes without setting bBackL, and the right side stays.
		initinfo.AllCombat[5].iAtkerIndex = 10;
		initinfo.AllCombat[5].iDeferIndex = 5;
		initinfo.AllCombat[5].iArea = 2;
		initinfo.AllCombat[5].iRank = 8;		
		initinfo.AllCombat[5].TeamInfo =  CreateTeamInfo();
		
		initinfo.AllCombat[6].iAtkerIndex = 0;
		initinfo.AllCombat[6].iDeferIndex = 7;
		initinfo.AllCombat[6].iArea = 0;
		initinfo.AllCombat[6].iRank = 8;		
		initinfo.AllCombat[6].TeamInfo =  CreateTeamInfo();
		
		initinfo.AllCombat[7].iAtkerIndex = 8;
		initinfo.AllCombat[7].iDeferIndex = 11;
		initinfo.AllCombat[7].iArea = 1;
		initinfo.AllCombat[7].iRank = 1;	
		initinfo.AllCombat[7].TeamInfo =  CreateTeamInfo();
		
		initinfo.AllCombat[8].iAtkerIndex = 10;
		initinfo.AllCombat[8].iDeferIndex = 12;
		initinfo.AllCombat[8].iArea = 2;
		initinfo.AllCombat[8].iRank = 2;		
		initinfo.AllCombat[8].TeamInfo =  CreateTeamInfo();
		
		initinfo.AllCombat[9].iAtkerIndex = 13;
		initinfo.AllCombat[9].iDeferIndex = 14;
		initinfo.AllCombat[9].iArea = 0;
		initinfo.AllCombat[9].iRank = 8;			
		initinfo.AllCombat[9].TeamInfo =  CreateTeamInfo();
		
		initinfo.AllCombat[10].iAtkerIndex = 15;
		initinfo.AllCombat[10].iDeferIndex = 11;
		initinfo.AllCombat[10].iArea = 1;
		initinfo.AllCombat[10].iRank = 8;		
		initinfo.AllCombat[10].TeamInfo =  CreateTeamInfo();
		
		// Combat 11 changes both sides after combat 8, whose rank is 2, so combat 8 gets both
		// leave flags. As the last fight in area 2 with rank 2, combat 11 itself also gets both
		// flags from the final loop.
		initinfo.AllCombat[11].iAtkerIndex = 16;
		initinfo.AllCombat[11].iDeferIndex = 17;
		initinfo.AllCombat[11].iArea = 2;
		initinfo.AllCombat[11].iRank = 2;		
		initinfo.AllCombat[11].TeamInfo =  CreateTeamInfo();

		initinfo.iRank = 8;
		initinfo.RewardInfo = new cCombatRewardInfo();
		initinfo.RewardInfo.aRewardInfo = new int[10];
		initinfo.RewardInfo.aRewardInfo[0] = 89901011;
		initinfo.RewardInfo.aRewardInfo[1] = 200;

		initinfo.RewardInfo.aRewardInfo[2] = 89901013;
		initinfo.RewardInfo.aRewardInfo[3] = 2444;

		initinfo.RewardInfo.aRewardInfo[4] = ItemCommon.ITEM_SOUL;
		initinfo.RewardInfo.aRewardInfo[5] = 879;
		
		initinfo.RewardInfo.aRewardInfo[6] = 89901020;
		initinfo.RewardInfo.aRewardInfo[7] = 54;

		initinfo.RewardInfo.aRewardInfo[8] = 10201041;
		initinfo.RewardInfo.aRewardInfo[9] = 88789;



		// Only the init data is passed here; the round data for each combat follows through the
		// Create helpers.
		main.g_BattleSceneManager.OnGetServerAleInitData(initinfo);


		// Every rank-8 combat gets CreateWin, every rank-2 combat gets CreateDraw and every rank-1
		// combat gets CreateLost.
		CreateWin("UnitID0");
		CreateDraw("UnitID1");
		CreateLost("UnitID2");

		CreateWin("UnitID3");
		CreateWin("UnitID4");
		CreateWin("UnitID5");
		
		CreateWin("UnitID6");
		CreateLost("UnitID7");
		CreateDraw("UnitID8");
		
		CreateWin("UnitID9");
		CreateWin("UnitID10");
		CreateDraw("UnitID11");
	}
	public static cCombatInitInfo CreateTeamInfo()
	{
		// Fills only the even slots 0, 2, 4, 6 and 8 on the left and the odd slots 9 to 17 on the
		// right. After the 9-offset, both sides therefore use team positions 0, 2, 4, 6 and 8; all
		// other slots are left unset here.
		cCombatInitInfo pInitInfo = new cCombatInitInfo();
		pInitInfo.szName[0] = "name";
		pInitInfo.szName[2] = "name";
		pInitInfo.szName[4] = "name";
		pInitInfo.szName[6] = "name";
		pInitInfo.szName[8] = "name";

		pInitInfo.szName[9] = "name";
		pInitInfo.szName[11] = "name";
		pInitInfo.szName[13] = "name";
		pInitInfo.szName[15] = "name";
		pInitInfo.szName[17] = "name";
		
		pInitInfo.iLV[0] = 1;
		pInitInfo.iLV[2] = 1;
		pInitInfo.iLV[4] = 1;
		pInitInfo.iLV[6] = 1;
		pInitInfo.iLV[8] = 1;
		
		pInitInfo.iLV[9] = 1;
		pInitInfo.iLV[11] = 1;
		pInitInfo.iLV[13] = 1;
		pInitInfo.iLV[15] = 1;
		pInitInfo.iLV[17] = 1;

		pInitInfo.iArmy[0] = 10301101;
		pInitInfo.iArmy[2] = 10301201;
		pInitInfo.iArmy[4] = 10301202;
		pInitInfo.iArmy[6] = 10301301;
		pInitInfo.iArmy[8] = 10301101;

		pInitInfo.iArmy[9] = 10301101;
		pInitInfo.iArmy[11] = 10301301;
		pInitInfo.iArmy[13] = 10301201;
		pInitInfo.iArmy[15] = 10301202;
		pInitInfo.iArmy[17] = 10301101;

		// All ten units start at full health, 10000 out of 10000.
		pInitInfo.iHP[0] = 10000;
		pInitInfo.iHP[2] = 10000;
		pInitInfo.iHP[4] = 10000;
		pInitInfo.iHP[6] = 10000;
		pInitInfo.iHP[8] = 10000;
		
		pInitInfo.iHP[9] = 10000;
		pInitInfo.iHP[11] = 10000;
		pInitInfo.iHP[13] = 10000;
		pInitInfo.iHP[15] = 10000;
		pInitInfo.iHP[17] = 10000;
		


		pInitInfo.iMaxHP[0] = 10000;
		pInitInfo.iMaxHP[2] = 10000;
		pInitInfo.iMaxHP[4] = 10000;
		pInitInfo.iMaxHP[6] = 10000;
		pInitInfo.iMaxHP[8] = 10000;
		
		pInitInfo.iMaxHP[9] = 10000;
		pInitInfo.iMaxHP[11] = 10000;
		pInitInfo.iMaxHP[13] = 10000;
		pInitInfo.iMaxHP[15] = 10000;
		pInitInfo.iMaxHP[17] = 10000;
		return pInitInfo;		
	}

	public static void CreateLost(string szCombatID)
	{
		// Two messages are built for the given combat ID, with second constructor arguments 1 and
		// 2. The right side's attacks land on the left team: positions 0, 2 and 4 take 3333 in the
		// first message and 6777 in the second, 10110 in total. Positions 6 and 8 take 10000 at
		// the end.
		cCombatRoundData RoundData = new cCombatRoundData(szCombatID,1);
		cCombatRoundInfo RoundInfo = new cCombatRoundInfo();
		RoundInfo.iAtker = 0;
		RoundInfo.szSkillID = "10902203";
		RoundInfo.bCritial = true;
		RoundInfo.iRound = 1;
		// Team 1 acts on eLeftTeam here, and team 0 acts on eRightTeam in the next entry;
		// CreateWin uses the mirrored assignment.
		RoundInfo.iAtkerTeam = 1;
		RoundInfo.iAddSP = 100;

		cBattleRoundEvent Event = new cBattleRoundEvent();
		Event.iEventID = eBattleRoundEventType.eDamage;
		Event.iTeam = eTeamPosition.eLeftTeam;
		Event.iPosition = 0;
		Event.iValue = 3333;
		RoundInfo.aEvent.Add(Event);

		Event = new cBattleRoundEvent();
		Event.iEventID = eBattleRoundEventType.eDamage;
		Event.iTeam = eTeamPosition.eLeftTeam;
		Event.iPosition = 2;
		Event.iValue = 3333;
		RoundInfo.aEvent.Add(Event);

		Event = new cBattleRoundEvent();
		Event.iEventID = eBattleRoundEventType.eDamage;
		Event.iTeam = eTeamPosition.eLeftTeam;
		Event.iPosition = 4;
		Event.iValue = 3333;
		RoundInfo.aEvent.Add(Event);
		
		RoundData.aRoundInfo.Add(RoundInfo);
		
		RoundInfo = new cCombatRoundInfo();
		RoundInfo.iAtker = 1;		
		RoundInfo.szSkillID = "10902202";
		RoundInfo.bCritial = false;
		RoundInfo.iRound = 1;
		RoundInfo.iAtkerTeam = 0;
		
		Event = new cBattleRoundEvent();
		Event.iEventID = eBattleRoundEventType.eDamage;
		Event.iTeam = eTeamPosition.eRightTeam;
		Event.iPosition = 8;
		Event.iValue = 5000;
		RoundInfo.aEvent.Add(Event);
		
		RoundData.aRoundInfo.Add(RoundInfo);

		RoundInfo = new cCombatRoundInfo();
		RoundInfo.iAtker = 2;
		RoundInfo.szSkillID = "10902201";
		RoundInfo.bCritial = true;
		RoundInfo.iRound = 1;
		// A heal of 5000 on right position 8 exactly matches the 5000 damage dealt to it just
		// before.
		RoundInfo.iAddSP = 100;
		RoundInfo.iAtkerTeam = 1;
		
		Event = new cBattleRoundEvent();
		Event.iEventID = eBattleRoundEventType.eHeal;
		Event.iTeam = eTeamPosition.eRightTeam;
		Event.iPosition = 8;
		Event.iValue = 5000;
		RoundInfo.aEvent.Add(Event);
		
		RoundData.aRoundInfo.Add(RoundInfo);

		RoundInfo = new cCombatRoundInfo();
		RoundInfo.iAtker = 3;
		RoundInfo.szSkillID = "10902104";
		RoundInfo.bCritial = true;
		RoundInfo.iRound = 1;
		RoundInfo.iAtkerTeam = 0;
		
		Event = new cBattleRoundEvent();
		Event.iEventID = eBattleRoundEventType.eDamage;
		Event.iTeam = eTeamPosition.eRightTeam;
		Event.iPosition = 0;
		Event.iValue = 4321;
		RoundInfo.aEvent.Add(Event);

		Event = new cBattleRoundEvent();
		Event.iEventID = eBattleRoundEventType.eDamage;
		Event.iTeam = eTeamPosition.eRightTeam;
		Event.iPosition = 2;
		Event.iValue = 4321;
		RoundInfo.aEvent.Add(Event);
		
		RoundData.aRoundInfo.Add(RoundInfo);
		
		// The first message is delivered before the second one is built; the parser counts
		// deliveries for its combat ID.
		main.g_BattleSceneManager.OnGetServerRoundData(RoundData);
		


		//創建一個結束訊息



		cCombatRoundData LastData = new cCombatRoundData(szCombatID,2);
		// This second message carries all of round 2 and finishes off the left team's filled
		// positions.
		RoundInfo = new cCombatRoundInfo();
		RoundInfo.iAtker = 0;
		RoundInfo.szSkillID = "10902203";
		RoundInfo.bCritial = true;
		RoundInfo.iRound = 2;
		RoundInfo.iAtkerTeam = 1;
		RoundInfo.iAddSP = 100;
		
		Event = new cBattleRoundEvent();
		Event.iEventID = eBattleRoundEventType.eDamage;
		Event.iTeam = eTeamPosition.eLeftTeam;
		Event.iPosition = 0;
		Event.iValue = 6777;
		RoundInfo.aEvent.Add(Event);
		
		Event = new cBattleRoundEvent();
		Event.iEventID = eBattleRoundEventType.eDamage;
		Event.iTeam = eTeamPosition.eLeftTeam;
		Event.iPosition = 2;
		Event.iValue = 6777;
		RoundInfo.aEvent.Add(Event);
		
		Event = new cBattleRoundEvent();
		Event.iEventID = eBattleRoundEventType.eDamage;
		Event.iTeam = eTeamPosition.eLeftTeam;
		Event.iPosition = 4;
		Event.iValue = 6777;
		RoundInfo.aEvent.Add(Event);
		
		LastData.aRoundInfo.Add(RoundInfo);
		
		RoundInfo = new cCombatRoundInfo();
		RoundInfo.iAtker = 1;		
		RoundInfo.szSkillID = "10902202";
		RoundInfo.bCritial = false;
		RoundInfo.iRound = 2;
		RoundInfo.iAtkerTeam = 0;
		
		Event = new cBattleRoundEvent();
		Event.iEventID = eBattleRoundEventType.eDamage;
		Event.iTeam = eTeamPosition.eRightTeam;
		Event.iPosition = 4;
		Event.iValue = 3210;
		RoundInfo.aEvent.Add(Event);
		
		LastData.aRoundInfo.Add(RoundInfo);
		
		RoundInfo = new cCombatRoundInfo();
		RoundInfo.iAtker = 2;
		RoundInfo.szSkillID = "10902201";
		RoundInfo.bCritial = true;
		RoundInfo.iRound = 2;
		RoundInfo.iAddSP = 100;
		RoundInfo.iAtkerTeam = 1;
		
		Event = new cBattleRoundEvent();
		Event.iEventID = eBattleRoundEventType.eHeal;
		Event.iTeam = eTeamPosition.eRightTeam;
		Event.iPosition = 0;
		Event.iValue = 4321;
		RoundInfo.aEvent.Add(Event);
		
		Event = new cBattleRoundEvent();
		Event.iEventID = eBattleRoundEventType.eHeal;
		Event.iTeam = eTeamPosition.eRightTeam;
		Event.iPosition = 2;
		Event.iValue = 4321;
		RoundInfo.aEvent.Add(Event);
		
		Event = new cBattleRoundEvent();
		Event.iEventID = eBattleRoundEventType.eHeal;
		Event.iTeam = eTeamPosition.eRightTeam;
		Event.iPosition = 4;
		Event.iValue = 3210;
		RoundInfo.aEvent.Add(Event);

		Event = new cBattleRoundEvent();
		Event.iEventID = eBattleRoundEventType.eDamage;
		Event.iTeam = eTeamPosition.eLeftTeam;
		Event.iPosition = 6;
		// Damage of 10000 equals the full HP set in CreateTeamInfo, so left positions 6 and 8 each
		// take exactly their maximum HP in this one event.
		Event.iValue = 10000;
		RoundInfo.aEvent.Add(Event);

		Event = new cBattleRoundEvent();
		Event.iEventID = eBattleRoundEventType.eDamage;
		Event.iTeam = eTeamPosition.eLeftTeam;
		Event.iPosition = 8;
		Event.iValue = 10000;
		RoundInfo.aEvent.Add(Event);

		
		LastData.aRoundInfo.Add(RoundInfo);
		main.g_BattleSceneManager.OnGetServerRoundData(LastData);

	}
	public static void CreateDraw(string szCombatID)
	{
		// Same sequence of actors, skills and target positions as CreateWin, but every damage and
		// heal value is 0, so no unit's HP total changes.
		cCombatRoundData RoundData = new cCombatRoundData(szCombatID,1);
		cCombatRoundInfo RoundInfo = new cCombatRoundInfo();
		RoundInfo.iAtker = 0;
		RoundInfo.szSkillID = "10902203";
		RoundInfo.bCritial = true;
		RoundInfo.iRound = 1;
		RoundInfo.iAtkerTeam = 0;
		RoundInfo.iAddSP = 100;

		cBattleRoundEvent Event = new cBattleRoundEvent();
		Event.iEventID = eBattleRoundEventType.eDamage;
		Event.iTeam = eTeamPosition.eRightTeam;
		Event.iPosition = 0;
		Event.iValue = 0;
		RoundInfo.aEvent.Add(Event);

		Event = new cBattleRoundEvent();
		Event.iEventID = eBattleRoundEventType.eDamage;
		Event.iTeam = eTeamPosition.eRightTeam;
		Event.iPosition = 2;
		Event.iValue = 0;
		RoundInfo.aEvent.Add(Event);

		Event = new cBattleRoundEvent();
		Event.iEventID = eBattleRoundEventType.eDamage;
		Event.iTeam = eTeamPosition.eRightTeam;
		Event.iPosition = 4;
		Event.iValue = 0;
		RoundInfo.aEvent.Add(Event);
		
		RoundData.aRoundInfo.Add(RoundInfo);
		
		RoundInfo = new cCombatRoundInfo();
		RoundInfo.iAtker = 1;		
		RoundInfo.szSkillID = "10902202";
		RoundInfo.bCritial = false;
		RoundInfo.iRound = 1;
		RoundInfo.iAtkerTeam = 1;
		
		Event = new cBattleRoundEvent();
		Event.iEventID = eBattleRoundEventType.eDamage;
		Event.iTeam = eTeamPosition.eLeftTeam;
		Event.iPosition = 8;
		Event.iValue = 0;
		RoundInfo.aEvent.Add(Event);
		
		RoundData.aRoundInfo.Add(RoundInfo);
		
		RoundInfo = new cCombatRoundInfo();
		RoundInfo.iAtker = 2;
		RoundInfo.szSkillID = "10902201";
		RoundInfo.bCritial = true;
		RoundInfo.iRound = 1;
		RoundInfo.iAddSP = 100;
		RoundInfo.iAtkerTeam = 0;
		
		Event = new cBattleRoundEvent();
		Event.iEventID = eBattleRoundEventType.eHeal;
		Event.iTeam = eTeamPosition.eLeftTeam;
		Event.iPosition = 8;
		Event.iValue = 0;
		RoundInfo.aEvent.Add(Event);
		
		RoundData.aRoundInfo.Add(RoundInfo);
		
		RoundInfo = new cCombatRoundInfo();
		RoundInfo.iAtker = 3;
		RoundInfo.szSkillID = "10902104";
		RoundInfo.bCritial = true;
		RoundInfo.iRound = 1;
		RoundInfo.iAtkerTeam = 1;
		
		Event = new cBattleRoundEvent();
		Event.iEventID = eBattleRoundEventType.eDamage;
		Event.iTeam = eTeamPosition.eLeftTeam;
		Event.iPosition = 0;
		Event.iValue = 0;
		RoundInfo.aEvent.Add(Event);
		
		Event = new cBattleRoundEvent();
		Event.iEventID = eBattleRoundEventType.eDamage;
		Event.iTeam = eTeamPosition.eLeftTeam;
		Event.iPosition = 2;
		Event.iValue = 0;
		RoundInfo.aEvent.Add(Event);
		
		RoundData.aRoundInfo.Add(RoundInfo);
		
		// The zero-value first message still counts toward the parser's expected two deliveries.
		main.g_BattleSceneManager.OnGetServerRoundData(RoundData);
		
		
		
		
		
		//創建一個結束訊息
		
		
		
		cCombatRoundData LastData = new cCombatRoundData(szCombatID,2);
		RoundInfo = new cCombatRoundInfo();
		RoundInfo.iAtker = 0;
		RoundInfo.szSkillID = "10902203";
		RoundInfo.bCritial = true;
		RoundInfo.iRound = 2;
		RoundInfo.iAtkerTeam = 0;
		RoundInfo.iAddSP = 100;
		
		Event = new cBattleRoundEvent();
		Event.iEventID = eBattleRoundEventType.eDamage;
		Event.iTeam = eTeamPosition.eRightTeam;
		Event.iPosition = 0;
		Event.iValue = 0;
		RoundInfo.aEvent.Add(Event);
		
		Event = new cBattleRoundEvent();
		Event.iEventID = eBattleRoundEventType.eDamage;
		Event.iTeam = eTeamPosition.eRightTeam;
		Event.iPosition = 2;
		Event.iValue = 0;
		RoundInfo.aEvent.Add(Event);
		
		Event = new cBattleRoundEvent();
		Event.iEventID = eBattleRoundEventType.eDamage;
		Event.iTeam = eTeamPosition.eRightTeam;
		Event.iPosition = 4;
		Event.iValue = 0;
		RoundInfo.aEvent.Add(Event);
		
		LastData.aRoundInfo.Add(RoundInfo);
		
		RoundInfo = new cCombatRoundInfo();
		RoundInfo.iAtker = 1;		
		RoundInfo.szSkillID = "10902202";
		RoundInfo.bCritial = false;
		RoundInfo.iRound = 2;
		RoundInfo.iAtkerTeam = 1;
		
		Event = new cBattleRoundEvent();
		Event.iEventID = eBattleRoundEventType.eDamage;
		Event.iTeam = eTeamPosition.eLeftTeam;
		Event.iPosition = 4;
		Event.iValue = 0;
		RoundInfo.aEvent.Add(Event);
		
		LastData.aRoundInfo.Add(RoundInfo);
		
		RoundInfo = new cCombatRoundInfo();
		RoundInfo.iAtker = 2;
		RoundInfo.szSkillID = "10902201";
		RoundInfo.bCritial = true;
		RoundInfo.iRound = 2;
		RoundInfo.iAddSP = 100;
		RoundInfo.iAtkerTeam = 0;
		
		Event = new cBattleRoundEvent();
		Event.iEventID = eBattleRoundEventType.eHeal;
		Event.iTeam = eTeamPosition.eLeftTeam;
		Event.iPosition = 0;
		Event.iValue = 0;
		RoundInfo.aEvent.Add(Event);
		
		Event = new cBattleRoundEvent();
		Event.iEventID = eBattleRoundEventType.eHeal;
		Event.iTeam = eTeamPosition.eLeftTeam;
		Event.iPosition = 2;
		Event.iValue = 0;
		RoundInfo.aEvent.Add(Event);
		
		Event = new cBattleRoundEvent();
		Event.iEventID = eBattleRoundEventType.eHeal;
		Event.iTeam = eTeamPosition.eLeftTeam;
		Event.iPosition = 4;
		Event.iValue = 0;
		RoundInfo.aEvent.Add(Event);
		
		Event = new cBattleRoundEvent();
		Event.iEventID = eBattleRoundEventType.eDamage;
		Event.iTeam = eTeamPosition.eRightTeam;
		Event.iPosition = 0;
		Event.iValue = 0;
		RoundInfo.aEvent.Add(Event);
		
		Event = new cBattleRoundEvent();
		Event.iEventID = eBattleRoundEventType.eDamage;
		Event.iTeam = eTeamPosition.eRightTeam;
		Event.iPosition = 2;
		Event.iValue = 0;
		RoundInfo.aEvent.Add(Event);
		
		Event = new cBattleRoundEvent();
		Event.iEventID = eBattleRoundEventType.eDamage;
		Event.iTeam = eTeamPosition.eRightTeam;
		Event.iPosition = 4;
		Event.iValue = 0;
		RoundInfo.aEvent.Add(Event);


		Event = new cBattleRoundEvent();
		Event.iEventID = eBattleRoundEventType.eDamage;
		Event.iTeam = eTeamPosition.eRightTeam;
		Event.iPosition = 6;
		Event.iValue = 0;
		RoundInfo.aEvent.Add(Event);
		
		Event = new cBattleRoundEvent();
		Event.iEventID = eBattleRoundEventType.eDamage;
		Event.iTeam = eTeamPosition.eRightTeam;
		Event.iPosition = 8;
		Event.iValue = 0;
		RoundInfo.aEvent.Add(Event);
		
		LastData.aRoundInfo.Add(RoundInfo);
		// The second delivery completes this combat's expected count of 2.
		main.g_BattleSceneManager.OnGetServerRoundData(LastData);
	}	
	public static void CreateWin(string szCombatID)
	{
		// Mirror of CreateLost: team 0 acts on eRightTeam. Right positions 0, 2 and 4 take 3333 +
		// 6777 = 10110 in total, and positions 6 and 8 take 10000 in round 2.
		cCombatRoundData RoundData = new cCombatRoundData(szCombatID,1);
		cCombatRoundInfo RoundInfo = new cCombatRoundInfo();
		RoundInfo.iAtker = 0;
		RoundInfo.szSkillID = "10902203";
		RoundInfo.bCritial = true;
		RoundInfo.iRound = 1;
		RoundInfo.iAtkerTeam = 0;
		RoundInfo.iAddSP = 100;

		cBattleRoundEvent Event = new cBattleRoundEvent();
		Event.iEventID = eBattleRoundEventType.eDamage;
		Event.iTeam = eTeamPosition.eRightTeam;
		Event.iPosition = 0;
		Event.iValue = 3333;
		RoundInfo.aEvent.Add(Event);

		Event = new cBattleRoundEvent();
		Event.iEventID = eBattleRoundEventType.eDamage;
		Event.iTeam = eTeamPosition.eRightTeam;
		Event.iPosition = 2;
		Event.iValue = 3333;
		RoundInfo.aEvent.Add(Event);

		Event = new cBattleRoundEvent();
		Event.iEventID = eBattleRoundEventType.eDamage;
		Event.iTeam = eTeamPosition.eRightTeam;
		Event.iPosition = 4;
		Event.iValue = 3333;
		RoundInfo.aEvent.Add(Event);
		
		RoundData.aRoundInfo.Add(RoundInfo);
		
		RoundInfo = new cCombatRoundInfo();
		RoundInfo.iAtker = 1;		
		RoundInfo.szSkillID = "10902202";
		RoundInfo.bCritial = false;
		RoundInfo.iRound = 1;
		RoundInfo.iAtkerTeam = 1;
		
		Event = new cBattleRoundEvent();
		Event.iEventID = eBattleRoundEventType.eDamage;
		Event.iTeam = eTeamPosition.eLeftTeam;
		Event.iPosition = 8;
		Event.iValue = 5000;
		RoundInfo.aEvent.Add(Event);
		
		RoundData.aRoundInfo.Add(RoundInfo);
		
		RoundInfo = new cCombatRoundInfo();
		RoundInfo.iAtker = 2;
		RoundInfo.szSkillID = "10902201";
		RoundInfo.bCritial = true;
		RoundInfo.iRound = 1;
		RoundInfo.iAddSP = 100;
		RoundInfo.iAtkerTeam = 0;
		
		Event = new cBattleRoundEvent();
		Event.iEventID = eBattleRoundEventType.eHeal;
		Event.iTeam = eTeamPosition.eLeftTeam;
		Event.iPosition = 8;
		Event.iValue = 5000;
		RoundInfo.aEvent.Add(Event);
		
		RoundData.aRoundInfo.Add(RoundInfo);

		RoundInfo = new cCombatRoundInfo();
		RoundInfo.iAtker = 3;
		RoundInfo.szSkillID = "10902104";
		RoundInfo.bCritial = true;
		RoundInfo.iRound = 1;
		RoundInfo.iAtkerTeam = 1;
		
		Event = new cBattleRoundEvent();
		Event.iEventID = eBattleRoundEventType.eDamage;
		Event.iTeam = eTeamPosition.eLeftTeam;
		Event.iPosition = 0;
		Event.iValue = 4321;
		RoundInfo.aEvent.Add(Event);

		Event = new cBattleRoundEvent();
		Event.iEventID = eBattleRoundEventType.eDamage;
		Event.iTeam = eTeamPosition.eLeftTeam;
		Event.iPosition = 2;
		Event.iValue = 4321;
		RoundInfo.aEvent.Add(Event);
		
		RoundData.aRoundInfo.Add(RoundInfo);
		
		// The first of the two messages for this combat ID, matching the iDataCount of 2 set in
		// LoadTest.
		main.g_BattleSceneManager.OnGetServerRoundData(RoundData);
		
		
		
		
		
		//創建一個結束訊息
		
		
		
		cCombatRoundData LastData = new cCombatRoundData(szCombatID,2);
		RoundInfo = new cCombatRoundInfo();
		RoundInfo.iAtker = 0;
		RoundInfo.szSkillID = "10902203";
		RoundInfo.bCritial = true;
		RoundInfo.iRound = 2;
		RoundInfo.iAtkerTeam = 0;
		RoundInfo.iAddSP = 100;
		
		Event = new cBattleRoundEvent();
		Event.iEventID = eBattleRoundEventType.eDamage;
		Event.iTeam = eTeamPosition.eRightTeam;
		Event.iPosition = 0;
		Event.iValue = 6777;
		RoundInfo.aEvent.Add(Event);
		
		Event = new cBattleRoundEvent();
		Event.iEventID = eBattleRoundEventType.eDamage;
		Event.iTeam = eTeamPosition.eRightTeam;
		Event.iPosition = 2;
		Event.iValue = 6777;
		RoundInfo.aEvent.Add(Event);
		
		Event = new cBattleRoundEvent();
		Event.iEventID = eBattleRoundEventType.eDamage;
		Event.iTeam = eTeamPosition.eRightTeam;
		Event.iPosition = 4;
		Event.iValue = 6777;
		RoundInfo.aEvent.Add(Event);

		LastData.aRoundInfo.Add(RoundInfo);
		
		RoundInfo = new cCombatRoundInfo();
		RoundInfo.iAtker = 1;		
		RoundInfo.szSkillID = "10902202";
		RoundInfo.bCritial = false;
		RoundInfo.iRound = 2;
		RoundInfo.iAtkerTeam = 1;
		
		Event = new cBattleRoundEvent();
		Event.iEventID = eBattleRoundEventType.eDamage;
		Event.iTeam = eTeamPosition.eLeftTeam;
		Event.iPosition = 4;
		Event.iValue = 3210;
		RoundInfo.aEvent.Add(Event);

		LastData.aRoundInfo.Add(RoundInfo);
		
		RoundInfo = new cCombatRoundInfo();
		RoundInfo.iAtker = 2;
		RoundInfo.szSkillID = "10902201";
		RoundInfo.bCritial = true;
		RoundInfo.iRound = 2;
		RoundInfo.iAddSP = 100;
		RoundInfo.iAtkerTeam = 0;
		
		Event = new cBattleRoundEvent();
		Event.iEventID = eBattleRoundEventType.eHeal;
		Event.iTeam = eTeamPosition.eLeftTeam;
		Event.iPosition = 0;
		Event.iValue = 4321;
		RoundInfo.aEvent.Add(Event);
		
		Event = new cBattleRoundEvent();
		Event.iEventID = eBattleRoundEventType.eHeal;
		Event.iTeam = eTeamPosition.eLeftTeam;
		Event.iPosition = 2;
		Event.iValue = 4321;
		RoundInfo.aEvent.Add(Event);
		
		Event = new cBattleRoundEvent();
		Event.iEventID = eBattleRoundEventType.eHeal;
		Event.iTeam = eTeamPosition.eLeftTeam;
		Event.iPosition = 4;
		Event.iValue = 3210;
		RoundInfo.aEvent.Add(Event);

		Event = new cBattleRoundEvent();
		Event.iEventID = eBattleRoundEventType.eDamage;
		Event.iTeam = eTeamPosition.eRightTeam;
		Event.iPosition = 6;
		Event.iValue = 10000;
		// Damage of 10000 equals the right team's full HP at positions 6 and 8.
		RoundInfo.aEvent.Add(Event);

		Event = new cBattleRoundEvent();
		Event.iEventID = eBattleRoundEventType.eDamage;
		Event.iTeam = eTeamPosition.eRightTeam;
		Event.iPosition = 8;
		Event.iValue = 10000;
		RoundInfo.aEvent.Add(Event);

		
		LastData.aRoundInfo.Add(RoundInfo);
		// After this call, the combat has received both messages set by iDataCount in LoadTest.
		main.g_BattleSceneManager.OnGetServerRoundData(LastData);
	}	
}
