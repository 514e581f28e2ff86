/*
 * Plays one fight between an attacker team and a defender team by running, in order, the
 * animations its parser built. Update ticks both teams and moves to the next animation whenever
 * the current one ends. Once the animations are used up, it flags m_bEnding and returns true only
 * if no character on either side is dead. While both teams live and stand within 3 units of each
 * other, it shows the parent area's move effect at their midpoint.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;

[Serializable]
public class cAllianceBattleAreaUnit
{	
	public bool			m_bEnding;
	
	public Queue		m_aBattle;
	public cBattleAnimation m_pNowAnimation;
	
	
	public cBattleTeam	m_TeamAtk;
	public cBattleTeam	m_TeamDef;
	
	public cAllianceBattleAreaUnitParser	m_Parser;
	public cAllianceBattleArea				m_pParentArea;
	
	public 	cAllianceBattleAreaUnit(cAllianceBattleAreaUnitParser parser)
	{
		m_aBattle = new Queue();
		m_Parser = parser;		
		m_pParentArea = m_Parser.m_pAllianceBattleArea;
		m_TeamAtk = m_Parser.m_TeamAtk;
		m_TeamDef = m_Parser.m_TeamDef;
		// Replaces the empty queue made above with a new queue over the parser's built animations.
		m_aBattle = parser.GetFlow();
	}

	public virtual	void	Destroy()
	{
		if(m_pNowAnimation!=null) m_pNowAnimation.Destroy();
		m_pNowAnimation = null;
		
		// The count is read first because Dequeue shrinks the queue.
		int iCount = m_aBattle.Count;
		for(int i=0; i<iCount; i++)
			(m_aBattle.Dequeue() as cBattleAnimation).Destroy();
		
		m_aBattle.Clear();
		
		m_Parser = null;
	}

	public virtual	bool	Update(float fdeltaTime)
	{
		m_TeamAtk.Update(fdeltaTime);
		m_TeamDef.Update(fdeltaTime);
		
            // A finished animation is destroyed before the next one is taken, so only one is live
            // at a time.
            if (m_pNowAnimation == null || m_pNowAnimation.GetIsEnd())
            {
		if(m_pNowAnimation != null)
		{
			m_pNowAnimation.Destroy();
			m_pNowAnimation = null;
		}
		
		if( m_aBattle.Count > 0)
		{					
			m_pNowAnimation = m_aBattle.Dequeue() as cBattleAnimation;	
		}
		else
		{
			m_bEnding = true;
			
			bool bToEnd = true;	
			// Any non-null dead character on either team blocks the true result, so the caller
			// keeps ticking this unit.
			for(int i=0; i<cBattleSceneDefine.s_iMaxTeamCount; i++)
			{
				var pChar = m_TeamAtk.GetCharacter(i);
				if(!RuntimeServices.EqualityOperator(pChar, null) && pChar.IsDead() )
				{
					bToEnd = false; break;					
				}
				pChar = m_TeamDef.GetCharacter(i);
				if(!RuntimeServices.EqualityOperator(pChar, null) && pChar.IsDead() )
				{
					bToEnd = false; break;
				}
			}
			if(bToEnd)
				return true;
		}
    }
            
        if(m_pNowAnimation!=null)  m_pNowAnimation.Update(fdeltaTime);
        
        // Distance is measured between slot 1 of each team. A gap of 2.5 shows the effect halfway
        // between them, while a gap of 3 or more hides it.
        if(!m_TeamDef.IsDead() && !m_TeamAtk.IsDead() && !((m_TeamDef.GetPosition(1) - m_TeamAtk.GetPosition(1)).magnitude >=3) && !m_bEnding)
        {
			m_pParentArea.m_EffectMove.GetObject().SetActive(true);
			
			var v3Pos = (m_TeamDef.GetPosition(1) - m_TeamAtk.GetPosition(1)) * 0.5f + m_TeamAtk.GetPosition(1);
			
			m_pParentArea.m_EffectMove.GetObject().transform.position = v3Pos;
		}
		else
			m_pParentArea.m_EffectMove.GetObject().SetActive(false);
		return false;
	}
}
