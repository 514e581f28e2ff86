/*
 * Drives the loading and building of a two-hero battle replay. The constructor (through
 * ParseInitInfo) sets up both characters and sizes buffers for the expected rounds. Parse stores
 * each incoming round, and ProcRoundData turns rounds into battle animations only after
 * CheckReady, polled repeatedly, has moved the state past character loading. CheckReady steps
 * through CurrentState, reports loading progress, and returns true once every round is built and
 * all resources are loaded. GetFlow then hands over the queue of animations in round order, and
 * Repeat rebuilds the characters and reparses the stored rounds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


[System.Serializable]
public class cHeroBattleFlowParser
{
	/// <summary>
	/// States advance in declaration order. ProcRoundData compares them with &lt;, so any new state
	/// must keep that order.
	/// </summary>
	[System.Serializable]
	public enum CurrentState
	{
		eNone,
		eLoadChar,
		eLoadCharEnd,
		eLoadAnimation,
		eLoadEnd,
	}
	
	private string m_szCombatID;
	private cBattleTeam[] m_pBattleTeam;
	private bool m_bGetAllData;
	private byte m_iTotalDataCount;
	private byte m_iGetDataCount;
	private byte m_iProcDataCount;			// 目前已經解析完成的資料數

	/// <summary>
	/// Holds one list of animations per round, indexed by iCombatDataID, so rounds can arrive out
	/// of order and still play in order.
	/// </summary>
	private ArrayList[] m_aBattleFlowTemp;
	private Queue m_aBattleFlow;
	
	public cPKFlowInfo		m_PKFlowInfo;

	/// <summary>
	/// Every received round is kept here, so both Repeat and the deferred processing in CheckReady
	/// can rebuild its animations.
	/// </summary>
	private cCombatRoundData[] m_RoundData;
	private int m_iRoundCount;
	
	private CurrentState m_CurrentState = CurrentState.eNone;
	/// <summary>
	/// While this is true, ProcRoundData changes the last animation of the round it is building so
	/// that its hurt animation becomes m_szLostAnimation.
	/// </summary>
	public bool m_bChangeLastHurt = false;
	public string m_szLostAnimation="die01";

	/// <summary>
	/// 建構
	/// </summary>
	/// <param name="pBattleTeam">Battle team.</param>
	public cHeroBattleFlowParser( cBattleTeam[] pBattleTeam ,cPKFlowInfo Info)
	{
		m_aBattleFlow = new Queue();
		m_CurrentState = CurrentState.eNone;
		
		
		m_pBattleTeam = pBattleTeam;
		if(Info !=null)
		{
			// The scene load starts before the characters are set up, and CheckReady later waits
			// for the resource manager to finish.
			main.g_BattleSceneManager.LoadScene( "10707002");
			ParseInitInfo(Info);
		}
	}
	
	/// <summary>
	/// 設置戰鬥初始資訊
	/// </summary>
	/// <param name="Info">Info.</param>
	public virtual void ParseInitInfo(cPKFlowInfo Info)
	{
		m_PKFlowInfo = Info;
		
		m_CurrentState = CurrentState.eLoadChar;
		ReSetChar();
		
		// The byte cast keeps only the low eight bits, so a count of 300 would be stored as 44.
		m_iTotalDataCount = (byte)Info.iRoundCount;
		
		// 戰鬥編號設定					
		m_szCombatID = "0001";
		
		// Both arrays are sized to the round count, so every iCombatDataID must be below it.
		m_aBattleFlowTemp = new ArrayList[m_iTotalDataCount];
		
		m_RoundData = new cCombatRoundData[m_iTotalDataCount];

		
	}
	
	
	/// <summary>
	/// 設置人物
	/// </summary>
	public virtual void ReSetChar()
	{
        cFormHeroBattleScene pFormBatlle=null;
        if (main.g_DesktopGame)
		{
			pFormBatlle = (main.g_DesktopGame as cGUIDesktop).GetForm (typeof(cFormHeroBattleScene)) as cFormHeroBattleScene;
		}
		
		// Team 0 stands on the left facing 270 degrees and team 1 on the right facing 90 degrees.
		// ProcRoundData looks teams up by iAtkerTeam.
		m_pBattleTeam[0] = new cBattleTeam(0, cBattleSceneDefine.GetLeftHeroPosition(), Quaternion.Euler(0,270,0), 2);
		m_pBattleTeam[1] = new cBattleTeam(1, cBattleSceneDefine.GetRightHeroPosition(), Quaternion.Euler(0, 90, 0), 2);
			
		
		// 設定 1P
		string szResourceName = main.g_StringTable.GetString(m_PKFlowInfo.atkInfo.HeroID.ToString(), "army_model");
		// When the hero has no model entry the string table yields "Null", and a fixed fallback
		// model id is used instead.
		if(szResourceName == "Null")
            szResourceName = "91201101";
		m_pBattleTeam[0].SetCharacter(szResourceName, 1);
		cBattleCharacter pChar = m_pBattleTeam[0].GetCharacter(1);
		
          pChar.m_iHP = m_PKFlowInfo.atkInfo.MaxHP;                         // 基礎血量
          pChar.m_iMaxHP = m_PKFlowInfo.atkInfo.MaxHP;				        // 最大血量

        pChar.m_iSP = 0;                                // 基礎魔力
        pChar.m_iMaxSP = 100;				            // 最大魔力
        pChar.m_iLV = m_PKFlowInfo.atkInfo.Level;       // 座騎等級
        
        string szHeroID = m_PKFlowInfo.atkInfo.HeroID.ToString();
        // Angle brackets are stripped before the id is stored as the hero key and used to look up
        // the name.
        szHeroID = szHeroID.Replace("<", string.Empty);
        szHeroID = szHeroID.Replace(">", string.Empty);
        
        pChar.m_szHero = szHeroID;                                          //英雄名稱
        pChar.m_szName = main.g_StringTable.GetString(szHeroID, "hero_name");       // 名稱      
        pChar.m_iArmyClass = main.g_StringTable.GetInt(m_PKFlowInfo.atkInfo.HeroID.ToString(), "army_class");    // 等級        
		if (main.g_DesktopGame)
		{
			pFormBatlle = (main.g_DesktopGame as cGUIDesktop).GetForm (typeof(cFormHeroBattleScene)) as cFormHeroBattleScene;
			// The form receives the character only if it is already open. True marks the attacking
			// side; the defender below passes false.
			if (pFormBatlle != null)
				pFormBatlle.SetCharacter(true, 1, pChar);
		}
		
		
		

		
		// 設定 2P
		szResourceName = main.g_StringTable.GetString(m_PKFlowInfo.defInfo.HeroID.ToString(), "army_model");
        if (szResourceName == "Null")
            szResourceName = "91202101";
        m_pBattleTeam[1].SetCharacter(szResourceName, 1);
        pChar = m_pBattleTeam[1].GetCharacter(1);

          pChar.m_iHP = m_PKFlowInfo.defInfo.MaxHP;                         // 基礎血量
          pChar.m_iMaxHP = m_PKFlowInfo.defInfo.MaxHP;				        // 最大血量

        pChar.m_iSP = 0;                                // 基礎魔力
        pChar.m_iMaxSP = 100;				            // 最大魔力
        pChar.m_iLV = m_PKFlowInfo.defInfo.Level;       // 座騎等級

        szHeroID = m_PKFlowInfo.defInfo.HeroID.ToString();
        szHeroID = szHeroID.Replace("<", string.Empty);
        szHeroID = szHeroID.Replace(">", string.Empty);
        
        pChar.m_szHero = szHeroID;                                                          //英雄名稱
        pChar.m_szName = main.g_StringTable.GetString(szHeroID, "hero_name");       // 名稱      
        pChar.m_iArmyClass = main.g_StringTable.GetInt(m_PKFlowInfo.defInfo.HeroID.ToString(), "army_class");    // 等級        
		if (main.g_DesktopGame)
		{
			pFormBatlle = (main.g_DesktopGame as cGUIDesktop).GetForm (typeof(cFormHeroBattleScene)) as cFormHeroBattleScene;
			if (pFormBatlle != null)
				pFormBatlle.SetCharacter(false, 1 , pChar);
		}

	}
	
	// 解析戰鬥資訊
	public virtual void Parse(cCombatRoundData pData)
	{
		// A round with a mismatched id is reported to the log and to the chat form, and is then
		// dropped.
		if(pData.szCombatID != m_szCombatID)
		{
			Debug.LogError("新接收戰報編號與起始戰報編號不符!");
			cGUIForm pForm = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormChat));
			if(pForm!=null)
			{
				pForm.Show();
				(pForm as cFormChat).AddTextToInfo("新接收戰報編號與起始戰報編號不符!");
			}
		}
		else
		{
			// The round is stored before processing, so CheckReady can build it later if the state
			// has not yet reached eLoadAnimation.
			m_RoundData[pData.iCombatDataID] = pData;
			m_iGetDataCount++;
			// 如果目前執行到的狀態是等待接收資料則立即解析資料
			ProcRoundData(pData);
		}
	}

	public virtual void ProcRoundData(cCombatRoundData pData)
	{
		// Before eLoadAnimation nothing is built. The round stays in m_RoundData, and CheckReady
		// processes it on entering that state.
		if(m_CurrentState < CurrentState.eLoadAnimation )
			return;
		
		m_aBattleFlowTemp[pData.iCombatDataID] = new ArrayList();
		
		// 紀錄動畫列表
		int iCount = pData.aRoundInfo.Count;
		for(int i=0;i<iCount;i++)
		{
			cCombatRoundInfo pCombatRoundInfo = pData.aRoundInfo[i] as cCombatRoundInfo;
			
			// 建立動畫需要的資訊
			cBattleAnimationInfo pInfo = new cBattleAnimationInfo();
			
			pInfo.pMyTeam = m_pBattleTeam[pCombatRoundInfo.iAtkerTeam];
			// The enemy is whichever team did not attack. Attacker team 1 faces team 0, and any
			// other value faces team 1.
			pInfo.pEnemyTeam = (pCombatRoundInfo.iAtkerTeam == 1) ? m_pBattleTeam[0] : m_pBattleTeam[1];
			pInfo.szSkillID = pCombatRoundInfo.szSkillID;
			pInfo.pAtker = m_pBattleTeam[pCombatRoundInfo.iAtkerTeam].GetCharacter(pCombatRoundInfo.iAtker);
			
			pInfo.m_iRoundIndex = pCombatRoundInfo.iRound;
			// m_iRoundCount keeps the highest round index seen across all processed rounds.
			if (m_iRoundCount < pInfo.m_iRoundIndex) { m_iRoundCount=pInfo.m_iRoundIndex;}
				
			pInfo.bCrit = pCombatRoundInfo.bCritial;
			pInfo.iAddSP = pCombatRoundInfo.iAddSP;
			// ArrayList.Clone is a shallow copy: the list is new, but its event objects are shared
			// with the round data.
			pInfo.aBattleEvent = pCombatRoundInfo.aEvent.Clone() as ArrayList;
			
			
			// 需要的資料都收集好了,建立回合動畫
			cBattleAnimation pAnimation = new cBattleAnimation( pInfo );
			
			// Only the last animation of the round gets its hurt reaction replaced.
			if (m_bChangeLastHurt && (i == (iCount - 1)))
			{
				ChangeHurtAnimation (pAnimation);
			}
			m_aBattleFlowTemp[pData.iCombatDataID].Add(pAnimation);
			
		}

		// Completion is judged by how many rounds were processed, not by which ones. When the
		// count reaches the total, each per-round list is appended to the queue in index order.
		// For example, with three rounds arriving as 2, 0, 1, the queue still plays 0, 1, 2.
		m_iProcDataCount ++;
		// 已經接收完畢所有資料了
		if(m_iProcDataCount == m_iTotalDataCount)
		{
			m_bGetAllData = true;
			
			// 依順序加入戰報播放佇列
			for(int i=0;i<m_aBattleFlowTemp.Length;i++)
			{
				for(int j=0;j< m_aBattleFlowTemp[i].Count;j++)
				{
					cBattleAnimation pAnimation = m_aBattleFlowTemp[i][j] as cBattleAnimation;
					m_aBattleFlow.Enqueue(pAnimation);
				}
			}
		}
	}
	public virtual void ChangeHurtAnimation(cBattleAnimation pAnimation)
	{
		// bdone is always true, so both checks below stop at the first hurt event found.
		bool bdone=true;

		ArrayList Event = pAnimation.m_aDoEventGroup;
		int iGroupCount=Event.Count;
		bool bAnimation=false;
		cBattleCharacter battletarget=null;
		for (int i = 0; i < iGroupCount; i++) 
		{
			cBatleEventGroup BEGEvent=Event[i] as cBatleEventGroup;
			ArrayList EvnetList= BEGEvent.m_aDoEvent;
			int iEventCount=EvnetList.Count;
			// Events are scanned from the end of each group, so the change lands on the last hurt
			// event of the first group that has one.
			for(int j=iEventCount-1;j>=0;j--)
			{
				cBattleAnimationEvent BGEvent =null;
				string szanim=null;
				BGEvent =  EvnetList[j] as cBattleAnimationEvent ;
				if(BGEvent.szEventName =="cBattleEventAnimation")
				{
					szanim = (BGEvent as cBattleEventAnimation).m_szAnimation;
					// The hurt animation is replaced by m_szLostAnimation, and a play-once
					// animation state for the same target is inserted just before it. The loop
					// breaks right after, so the shifted index is not visited again.
					if(szanim.IndexOf("hurt") !=-1)
					{
						(BGEvent as cBattleEventAnimation).m_szAnimation =m_szLostAnimation;
						battletarget=(BGEvent as cBattleEventAnimation).m_pTarget;
						cBattleEventAnimationState battleani=new cBattleEventAnimationState(battletarget, WrapMode.Once);
						EvnetList.Insert (j, battleani);
						bAnimation=true;
					}
				}
				else if(BGEvent.szEventName =="cBattleEventPlayAnimation")
				{
					szanim = (BGEvent as cBattleEventPlayAnimation).m_szAnimation;
					if(szanim.IndexOf("hurt") !=-1)
					{
						// A nested animation is handled by recursing into it, which changes its
						// own last hurt event.
						ChangeHurtAnimation((BGEvent as cBattleEventPlayAnimation).m_Animation);
						bAnimation=true;
					}
				}

				if(bAnimation==bdone)
				{
					break;
				}
			}
			
			if(bAnimation==bdone)
				return;
		}

	}

	/// <summary>
	/// 重播戰報
	/// </summary>
	public virtual void Repeat()
	{
		// A fresh queue drops the animations from the previous playback before rebuilding.
		m_aBattleFlow = new Queue();
		
		// 清除之前的攻防資訊
		for(int i =0; i<m_pBattleTeam.Length;i++)
			m_pBattleTeam[i].Destroy();
		
		// 重新設置人物
		m_CurrentState = CurrentState.eLoadChar;
		// The state returns to eLoadChar, so the Parse calls below only store rounds. CheckReady
		// must be polled again to rebuild the animations.
		ReSetChar();
		
		// The counters are reset so that processing can count up to m_iTotalDataCount again.
		m_iGetDataCount = 0;
		m_iProcDataCount = 0;
		
	   // Rounds are fed back in stored order. Every slot must have been filled earlier, because
	   // Parse reads szCombatID from each one.
	   for(int i=0;i< m_iTotalDataCount;i++)
			Parse(m_RoundData[i]);
		
	}
	
	/// <summary>
	/// 檢查戰鬥場景是否準備好
	/// </summary>
	/// <returns>The ready.</returns>
	public virtual bool CheckReady()
	{
		// Without a desktop or a loading form, the messages are skipped but the state still
		// advances.
		cGUIForm pForm = (main.g_DesktopGame)? (main.g_DesktopGame as cGUIDesktop).GetForm(typeof(cFormLoading)) : null;
		
		
		
		
		switch(m_CurrentState)
		{
		case CurrentState.eNone:
			if(pForm != null)
				(pForm as cFormLoading).ShowContent(main.g_StringTable.GetMessage("battlescene_0002"));
			break;
			
		case CurrentState.eLoadChar:
			if(pForm != null)
				(pForm as cFormLoading).ShowContent(main.g_StringTable.GetMessage("battlescene_0003"));
			OnProgress(0.35f);
			
			// The state stays at eLoadChar until the resource manager reports that nothing is
			// loading, then moves on at that call.
			if(!main.g_ResourcesMgr.IsLoading())
				m_CurrentState = CurrentState.eLoadCharEnd;
			break;
			
		case CurrentState.eLoadCharEnd:
			if(pForm != null)
				(pForm as cFormLoading).ShowContent(main.g_StringTable.GetMessage("battlescene_0004"));
			OnProgress(0.65f);
			
			// The state changes before the loop because ProcRoundData ignores rounds while the
			// state is below eLoadAnimation. Rounds received so far are built now, and only the
			// last of them gets the hurt change. For example, with 5 of 8 rounds received, index 4
			// is flagged, and rounds arriving later through Parse are built without the change.
			m_CurrentState = CurrentState.eLoadAnimation;
			
			for(int i=0;i<m_iGetDataCount;i++)
			{
				if(i==m_iGetDataCount-1)
					m_bChangeLastHurt = true;
				ProcRoundData(m_RoundData[i]);
			}
			m_bChangeLastHurt = false;
			break;
	
		case CurrentState.eLoadAnimation:
			if(pForm != null)
			{
				if(!m_bGetAllData)
				{
					(pForm as cFormLoading).ShowContent(main.g_StringTable.GetMessage("battlescene_0005"));
					OnProgress(0.75f);
				}
				else
				{
					if(main.g_ResourcesMgr.IsLoading())
					{
						(pForm as cFormLoading).ShowContent(main.g_StringTable.GetMessage("battlescene_0006"));
						OnProgress(0.90f);

					}
				}
			}
			
			
			// Loading finishes only when all rounds are built and no resources are still loading;
			// otherwise the next poll checks again.
			if(m_bGetAllData && !main.g_ResourcesMgr.IsLoading())
			{
				Debug.Log("FlowParser CurrentState.eLoadEnd");
				m_CurrentState = CurrentState.eLoadEnd;
			}
			break;
			
		case CurrentState.eLoadEnd:
			

			OnProgress(1f);

			break;
		}
		
		// Callers poll until this returns true. Once reached, eLoadEnd is not left inside this
		// method.
		return m_CurrentState == CurrentState.eLoadEnd;
	}
	
	/// <summary>
	/// 進度更新
	/// </summary>
	public virtual void OnProgress(float fProgess)
	{
		if(main.g_DesktopGame)
		{
			cGUIForm pForm = (main.g_DesktopGame as cGUIDesktop).GetForm(typeof(cFormLoading));
			if(pForm != null)
				(pForm as cFormLoading).ShowBar(fProgess);
		}
	}
	
	/// <summary>
	/// 取得播放佇列
	/// </summary>
	/// <returns>The flow.</returns>
	public virtual Queue GetFlow()
    {
        return m_aBattleFlow;
    }
	
	/// <summary>
	/// Builds a sample initial info with eight rounds and passes it to the battle scene manager's
	/// OnGetServerHeroInitData.
	/// </summary>
	public static void LoadTest()
	{
		cPKFlowInfo Info = new cPKFlowInfo();
        Info.atkInfo.Name = "攻方玩家名稱";
		Info.atkInfo.Level = 10;
		Info.atkInfo.HeroID = 10101001;
		Info.atkInfo.Military = 1200;
		Info.atkInfo.MaxHP = 2000;
		
		
		Info.defInfo.Name = "守方玩家名稱";
		Info.defInfo.Level = 11;
		Info.defInfo.HeroID = 10102001;
		Info.defInfo.Military = 1000;
		Info.defInfo.MaxHP = 20000;

        Info.iResult = 0;
		
		
		Info.iRoundCount = 8;
		Info.allRound = new cAttackData[Info.iRoundCount];
        Info.allRound[0] = new cAttackData( 1, 111 );
        Info.allRound[1] = new cAttackData( 2, 222 );
        Info.allRound[2] = new cAttackData( 3, 333 );
        Info.allRound[3] = new cAttackData( 4, 444 );
        Info.allRound[4] = new cAttackData( 5, 555 );
        Info.allRound[5] = new cAttackData( 2, 666 );
        Info.allRound[6] = new cAttackData( 5, 2777 );
        Info.allRound[7] = new cAttackData( 1, 2400 );
		
		 
		main.g_BattleSceneManager.OnGetServerHeroInitData( Info );
	}
}
