/*
 * One battle area plays a queue of fight units one after another. Each frame, Update takes the
 * next unit when none is active and ticks the active one. When that unit reports done, Update
 * either swaps in the next unit or, if the queue is empty and the unit is ending, reports team
 * losses to the battle scene form and marks the area finished. The area owns four effect prefabs
 * that units reach through their parent area, and two name boards that follow the team centres.
 * SetAreaID derives per-area starting slots, and Destroy releases everything the area holds.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Boo.Lang.Runtime;

[Serializable]
public class cAllianceBattleArea
{	
	/// <summary>
	/// Units still waiting to be fought; Update takes them from the front one at a time.
	/// </summary>
	public Queue<cAllianceBattleAreaUnit>	m_aBattleQueue;
	/// <summary>
	/// The unit being ticked; null before the first dequeue and after Destroy.
	/// </summary>
	public cAllianceBattleAreaUnit			m_pNowBattle;
	
	public Vector3[]		v3AtkerInitPos;
	public Vector3[]		v3DeferInitPos;

	/// <summary>
	/// Set once the queue is empty with no unit active, or once the last unit has finished ending;
	/// from then on Update only keeps ticking the active unit.
	/// </summary>
	public bool				m_bEnd;
	public cBattlePrefab	m_EffectMove;
	public cBattlePrefab	m_EffectAtkR;
	public cBattlePrefab	m_EffectAtkL;
	public cBattlePrefab	m_EffectWin;

	public int				m_iAreaIndex;
	
	[NonSerialized]
	public static bool		s_bShowName=true;
	/// <summary>
	/// Index 0 follows the attacker team centre and index 1 the defender team centre.
	/// </summary>
	public c3DBoardLayout[]	m_NameBoard;

	public 	cAllianceBattleArea(int iAreaID)
	{
		m_NameBoard = new c3DBoardLayout[2];
		m_aBattleQueue = new Queue<cAllianceBattleAreaUnit>();
		SetAreaID(iAreaID);
		LoadEffect();
	}
	
	public virtual 	void	LoadEffect()
	{
		// Each effect is created only while still null, so a second call keeps prefabs already
		// made.
		if(RuntimeServices.EqualityOperator(m_EffectMove, null) ) m_EffectMove = new cBattlePrefab("BattleScene/Effect/90505004", this.OnEffectLoaded);
		if(RuntimeServices.EqualityOperator(m_EffectAtkL, null) ) m_EffectAtkL = new cBattlePrefab("BattleScene/Effect/90505005", this.OnEffectLoaded);
		if(RuntimeServices.EqualityOperator(m_EffectAtkR, null) ) m_EffectAtkR = new cBattlePrefab("BattleScene/Effect/90505003", this.OnEffectLoaded);
		if(RuntimeServices.EqualityOperator(m_EffectWin, null) )  m_EffectWin = new cBattlePrefab("BattleScene/Effect/90505006", this.OnEffectLoaded);
	}			
	public virtual	void	OnEffectLoaded(cBattlePrefab obj)
	{
		// Loaded effects start hidden; the unit's Update switches the move effect on when the
		// teams close in.
		obj.GetObject().SetActive(false);
	}
	public virtual	void 	SetAreaID(int iID)
	{	
		m_iAreaIndex = iID;
		
		// The arrays are cloned so the per-area offsets below do not write into the arrays
		// returned by cBattleSceneDefine.
		v3AtkerInitPos = cBattleSceneDefine.GetLeftTeamPosition().Clone() as Vector3[];
		v3DeferInitPos = cBattleSceneDefine.GetRightTeamPosition().Clone() as Vector3[];
		
		// Nine slots are assumed. Each area shifts 12 units further back on z, attackers move
		// right by 10+ID and defenders move left by 14-ID; for example, area 2 gives z-24,
		// attacker x+12 and defender x-12.
		for(int i=0; i<9; i++)
		{
			v3AtkerInitPos[i].z -= 12 * iID;
			v3AtkerInitPos[i].x += (10 + iID);
			
			v3DeferInitPos[i].z -= 12 * iID;
			v3DeferInitPos[i].x -= (14 - iID);
		}		
		for(int i=0; i<9; i++)
		{
			// Pulls every slot 30% toward slot 4 to tighten the formation. Slot 4 gains zero, so
			// later slots still read its offset value from the first loop.
			v3AtkerInitPos[i] += (v3AtkerInitPos[4] - v3AtkerInitPos[i]) *0.3f;
			v3DeferInitPos[i] += (v3DeferInitPos[4] - v3DeferInitPos[i]) *0.3f;
		}
	}
	
	public virtual 	void	Destroy()
	{
		// The count is read first because each Dequeue shrinks the queue.
		int iCount = m_aBattleQueue.Count;
		for(int i=0; i<iCount; i++)
			(m_aBattleQueue.Dequeue() as cAllianceBattleAreaUnit).Destroy();
		if (m_pNowBattle != null) 
			m_pNowBattle.Destroy();
		m_pNowBattle = null;
		m_aBattleQueue.Clear();
		
		if(m_EffectMove != null)
		{
			m_EffectMove.Destroy(); 
			m_EffectMove = null;
		}
		if(m_EffectAtkL != null)
		{
			m_EffectAtkL.Destroy(); 
			m_EffectAtkL = null;
		}
		if(m_EffectAtkR != null)
		{
			m_EffectAtkR.Destroy(); 
			m_EffectAtkR = null;
		}
		if(m_EffectWin != null)
		{
			m_EffectWin.Destroy();
			m_EffectWin = null;
		}
		
		m_bEnd = false;
		
		if(m_NameBoard[0] != null)
		{
			m_NameBoard[0].Destroy();
			m_NameBoard[0] = null;
		}
		if(m_NameBoard[1] != null)
		{
			m_NameBoard[1].Destroy();
			m_NameBoard[1] = null;
		}		
		
	}

	public virtual 	bool	IsEnd()
	{
		return m_bEnd;	
	}
	
	public	virtual	void	Update(float fdeltaTime)
	{
		// After the area ends, the last unit is still ticked so its teams keep animating, and the
		// name boards of dead teams are hidden.
		if(m_bEnd)
		{	
			if(m_pNowBattle != null)
			{	
				m_pNowBattle.Update(fdeltaTime);
				if(s_bShowName)
				{
					if(m_pNowBattle.m_TeamAtk.IsDead()) m_NameBoard[0].SetVisible(false);
					if(m_pNowBattle.m_TeamDef.IsDead()) m_NameBoard[1].SetVisible(false);
				}
			}
			return;
		}
		
		if(RuntimeServices.EqualityOperator(m_pNowBattle, null))
		{
			if(m_aBattleQueue.Count > 0)
			{			
				m_pNowBattle = m_aBattleQueue.Dequeue();
				
				// The scene form, if open, is told which unit this area now shows.
				if(((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormAleBattleScene)  ) != null)
					(((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormAleBattleScene)  ) as cFormAleBattleScene).SetBattle(m_iAreaIndex, m_pNowBattle);
				
				if(s_bShowName)
				{
					// Boards are built once from the first unit; later units only retarget them.
					if(m_NameBoard[0] == null)
					{
						m_NameBoard[0] = new c3DBoardLayout(m_pNowBattle.m_Parser.m_TeamAtk.GetCenterObj());
						m_NameBoard[0].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
						m_NameBoard[0].SetText(m_pNowBattle.m_Parser.m_szAtkerName);
						m_NameBoard[0].SetIgnoreMouse(true);
						m_NameBoard[0].SetAlignCenter();
						m_NameBoard[0].SetHorAlignLeft();
					}
					if(m_NameBoard[1] == null)
					{
						m_NameBoard[1] = new c3DBoardLayout(m_pNowBattle.m_Parser.m_TeamDef.GetCenterObj());	
						m_NameBoard[1].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
						m_NameBoard[1].SetText(m_pNowBattle.m_Parser.m_szDeferName);
						m_NameBoard[1].SetIgnoreMouse(true);
						m_NameBoard[1].SetAlignCenter();
						m_NameBoard[1].SetHorAlignRight();						
						
						// Only the defender board gets a bound. It starts as a default zero-sized
						// box at the origin and is raised to a max y of 3, so it spans y 0 to 3.
						Bounds pBound = new Bounds();
						float fHeight= 3f;
						Vector3 pMax = pBound.max;
						pMax.y = fHeight;
						pBound.max = pMax;
						
						m_NameBoard[1].pBoardHelper.SetBound(pBound);
					}
				}
					
			}
			else
				m_bEnd = true;
		}
		// This also runs in the frame a unit was just dequeued, so a new unit is ticked at once.
		if(RuntimeServices.EqualityOperator(m_pNowBattle, null) == false)
		{
			// The unit's Update returns true only when its animations are used up and no character
			// on either team is dead.
			if(m_pNowBattle.Update(fdeltaTime))
			{
				cAllianceBattleAreaUnit pNewUnit = null;
				
				if(m_aBattleQueue.Count != 0)
				{
					pNewUnit = m_aBattleQueue.Dequeue();			
					// DESTORY ATK OR DEF
					var bAtk = false;
					var bDef = false;
					var pAtker = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormAleBattleScene) );
							
					// A team object shared with the next unit stays alive; only a team that
					// differs is destroyed and reported as lost.
					if(!RuntimeServices.EqualityOperator(m_pNowBattle.m_TeamAtk, pNewUnit.m_TeamAtk))					
					{
						m_pNowBattle.m_TeamAtk.Destroy();
						bAtk = true;
					}
					if(!RuntimeServices.EqualityOperator(m_pNowBattle.m_TeamDef, pNewUnit.m_TeamDef))					
					{
						m_pNowBattle.m_TeamDef.Destroy();
						bDef = true;
					}					
				
					// The swap happens before the form is notified, so SetBattle receives the new
					// unit.
					m_pNowBattle = pNewUnit;
					if(pAtker != null)
					{
						if(bAtk) (pAtker as cFormAleBattleScene).OnAtkerLost(m_iAreaIndex);
						if(bDef) (pAtker as cFormAleBattleScene).OnDeferLost(m_iAreaIndex);
						
						(pAtker as cFormAleBattleScene).SetBattle(m_iAreaIndex, m_pNowBattle);
					}
					
					if(s_bShowName)
					{
						// Boards are retargeted and re-shown because a dead team may have hidden
						// them.
						m_NameBoard[0].SetObject(m_pNowBattle.m_Parser.m_TeamAtk.GetCenterObj());
						m_NameBoard[0].SetText(m_pNowBattle.m_Parser.m_szAtkerName);
						m_NameBoard[1].SetObject(m_pNowBattle.m_Parser.m_TeamDef.GetCenterObj());
						m_NameBoard[1].SetText(m_pNowBattle.m_Parser.m_szDeferName);
						m_NameBoard[0].SetVisible(true);
						m_NameBoard[1].SetVisible(true);
					}
				}
				else
				{
					// With no further unit, the result is reported by rank: rank 1 loses the
					// attacker, rank 2 loses both, and any other rank loses the defender.
					if(m_pNowBattle.m_bEnding)
					{
						var form = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormAleBattleScene) );
						if(form != null)
						{
							if(m_pNowBattle.m_Parser.m_iRank == 1)
								(form as cFormAleBattleScene).OnAtkerLost(m_iAreaIndex);
							else if(m_pNowBattle.m_Parser.m_iRank == 2)
							{
								(form as cFormAleBattleScene).OnAtkerLost(m_iAreaIndex);
								(form as cFormAleBattleScene).OnDeferLost(m_iAreaIndex);
							}
							else
								(form as cFormAleBattleScene).OnDeferLost(m_iAreaIndex);
						}
							
						// This is set even when the form is absent, so the area still finishes.
						m_bEnd = true;
					}
				}				
			}		
			
			if(s_bShowName)
			{
				if(m_pNowBattle.m_TeamAtk.IsDead()) m_NameBoard[0].SetVisible(false);
				if(m_pNowBattle.m_TeamDef.IsDead()) m_NameBoard[1].SetVisible(false);
			}
		}
	}
	
	/// <summary>
	/// Called from the flow's OnGUI loop; this area draws nothing itself.
	/// </summary>
	public	virtual	void	OnGUI()
	{	
		
	}
}
