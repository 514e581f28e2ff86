/*
 * Turns the server's round data for one fight into an ordered animation list. OnGetServerRoundData
 * stores each record by its ID. Once m_iTotalCount records have arrived, Parse groups their events
 * by round into an attacker entry and a defender entry. MakeAnimation then builds a move, attacks
 * and a delay for each round, an optional win effect and an optional back animation. GetFlow hands
 * a unit a fresh queue over that list, and Repeat rebuilds the list from the rounds already
 * parsed.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;

[Serializable]
public class cAllianceBattleAreaUnitParser 
{	
	public	string		m_szCombatID;
	public cCombatRoundData[]	m_pData;
	/// <summary>
	/// Keyed by round number; slot 0 holds events acted by the attacker team and slot 1 events
	/// acted by the defender team.
	/// </summary>
	public Dictionary<int , cBattleAnimationInfo[]>	m_pReadyData;
	public cAllianceBattleArea						m_pAllianceBattleArea;
	
	public int				m_iArea;
	public int				m_iAreaSort;

	public int				m_iGetCount;
	public int				m_iTotalCount;
	
	public string			m_szAtkerName;
	public string			m_szDeferName;
	public int				m_iAtkerLV;
	public int				m_iDeferLV;
	
	public cBattleTeam		m_TeamAtk;
	public cBattleTeam		m_TeamDef;
	
	public bool				bNewL;
	public bool				bNewR;
	/// <summary>
	/// Passed to the back animation; MakeAnimation adds one only when either flag is set.
	/// </summary>
	public bool				bBackL;
	public bool				bBackR;
	/// <summary>
	/// Outcome code read here and by the area; 1 and 2 are handled apart from the other values.
	/// </summary>
	public int				m_iRank;
	
	public List<cBattleAnimation>	m_aMake;
	
	public cAllianceBattleAreaUnitParser()
	{
		m_pReadyData = new	Dictionary<int, cBattleAnimationInfo[]>();
		m_aMake = new List<cBattleAnimation>();
	}	
	
	public virtual	bool	CheckReady()
	{
		return m_iGetCount == m_iTotalCount;
	}
	
	public virtual	Queue	GetFlow()
	{
		// A new Queue is made each call, so a unit draining it leaves m_aMake intact.
		Queue aQueue = new Queue();
		int iCount = m_aMake.Count;
		for(int i=0; i<iCount; i++)
			aQueue.Enqueue(m_aMake[i]);
		
		return aQueue;
	}
	
	public virtual	void	Repeat()
	{
		// Only the animation list is rebuilt; m_pReadyData is kept, so Parse does not run again.
		m_aMake.Clear();
		MakeAnimation();
	}
	
	/// <summary>
	/// Makes the animation.
	/// </summary>
	public virtual	void	MakeAnimation()
	{
		m_aMake.Add(cAllianceBattleAniFactory.CreateMoveAnimation(m_TeamAtk, m_TeamDef));
		
		// Rounds are read as keys 1 to Count, so the round numbers must run from 1 with no gaps,
		// because indexing throws on an absent key. For example, rounds 1 to 3 give one move plus
		// nine entries before the extras.
		var iTotalRound = m_pReadyData.Count;
		for(int i=1; i<=iTotalRound; i++)
		{
			var arrayInfo = m_pReadyData[i];
			m_aMake.Add(cAllianceBattleAniFactory.CreateAtkAnimation(m_TeamAtk, m_TeamDef, arrayInfo[0], m_pAllianceBattleArea	));	
			m_aMake.Add(cAllianceBattleAniFactory.CreateAtkAnimation(m_TeamAtk, m_TeamDef, arrayInfo[1], m_pAllianceBattleArea	));	
			m_aMake.Add(cAllianceBattleAniFactory.CreateDelayAnimation());
		}
		 
		// A rank above 2 plays the win effect on the attacker and rank 1 plays it on the defender;
		// rank 2, and 0 or below, play none.
		if(m_iRank > 2)
			m_aMake.Add(cAllianceBattleAniFactory.CreateEffectAnimation(m_TeamAtk, m_pAllianceBattleArea.m_EffectWin));
		else if(m_iRank ==1)
			m_aMake.Add(cAllianceBattleAniFactory.CreateEffectAnimation(m_TeamDef, m_pAllianceBattleArea.m_EffectWin));
		
		if(bBackL || bBackR)
			m_aMake.Add(cAllianceBattleAniFactory.CreateBackAnimation(m_TeamAtk, m_TeamDef, m_pAllianceBattleArea, bBackL, bBackR));
	}
	
	public virtual	void	OnGetServerRoundData(cCombatRoundData pData)
	{
		// The array is sized on the first arrival. Records may come in any order, since each is
		// placed by its ID, which must be below m_iTotalCount.
		if(m_pData == null)
			m_pData = new cCombatRoundData[m_iTotalCount];
		m_pData[(int)pData.iCombatDataID] = pData;
		// A repeated ID still raises the count while overwriting the earlier record.
		m_iGetCount ++;
		if(m_iGetCount == m_iTotalCount)
		{
			Parse();
			MakeAnimation();
		}
	}
	/// <summary>
	/// Parse This instance.
	/// </summary>
	public virtual	void	Parse()
	{
		for(int i=0; i<m_iTotalCount; i++)
		{
			int iEventLen = m_pData[i].aRoundInfo.Count;
			for(int j=0; j<iEventLen; j++)
			{
				var pInfo = m_pData[i].aRoundInfo[j] as cCombatRoundInfo;
				var iRoundID = pInfo.iRound;
				cBattleAnimationInfo[] pStruct = null;
				
				if(!m_pReadyData.TryGetValue(iRoundID,out pStruct))
				{
					pStruct = new cBattleAnimationInfo[2];
					
					pStruct[0] = new cBattleAnimationInfo();
					pStruct[0].m_iRoundIndex = iRoundID;
					pStruct[0].pMyTeam = m_TeamAtk;
					pStruct[0].pEnemyTeam = m_TeamDef;
					
					pStruct[1] = new cBattleAnimationInfo();
					pStruct[1].m_iRoundIndex = iRoundID;
					pStruct[1].pMyTeam = m_TeamDef;
					pStruct[1].pEnemyTeam = m_TeamAtk;
					
					m_pReadyData.Add(iRoundID, pStruct);
				}		
				var iSkill = pInfo.aEvent.Count;
				for(int f=0; f<iSkill; f++)
					pStruct[pInfo.iAtkerTeam].aBattleEvent.Add(pInfo.aEvent[f]);
			}			
		}
	}
	
}
