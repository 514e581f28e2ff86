/*
 * Drives one round's skill animation. A cBattleAnimationParser built from a cBattleAnimationInfo
 * loads the list of event groups, and Update, called with each frame's delta, advances every group
 * on one shared clock and drops each group as it finishes. When no groups remain, an optional
 * fallback group taken from the parser's null round runs before GetIsEnd turns true. Destroy
 * releases whatever groups are left.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
[System.Serializable]
public class cBattleRoundEvent : object
{
	public eBattleRoundEventType iEventID;
	public eTeamPosition iTeam;
	public int iPosition;
	public int iValue;
	public cBattleRoundEvent()
	{
	}
}
[System.Serializable]
public class cBattleAnimationInfo : object
{
	public int m_iRoundIndex;
	public cBattleCharacter pAtker;
	public string szSkillID;
	public bool bCrit;
	public int iAddSP;
	public cBattleTeam pMyTeam;
	public cBattleTeam pEnemyTeam;
	public ArrayList aBattleEvent;
	public cBattleAnimationInfo()
	{
		aBattleEvent = new ArrayList();
	}
}
[System.Serializable]
public class cBattleAnimation : object
{
	public bool m_bEnd;
	public float m_fTime;
	public cBattleAnimationParser m_pParser;
	public string m_szSKillID;
	public ArrayList m_aDoEventGroup;
	public cBatleEventGroup m_UnProcEventGroup;
	public bool m_bShowUnProcEvent;
	public bool m_bHasStart;
	public int m_iRoundIndex;
	private bool m_bInitialized;
	public cBattleAnimation()
	{
		if (m_bInitialized)
		{
			return;
		}
		m_aDoEventGroup = new ArrayList();
		m_UnProcEventGroup = new cBatleEventGroup();
		m_bShowUnProcEvent = true;
		m_bInitialized = true;
	}
	/// <summary>
	/// With null info there is no parser and the group list stays empty, so Update goes straight to
	/// the fallback-group branch.
	/// </summary>
	public cBattleAnimation(cBattleAnimationInfo info)
	{
		if (!m_bInitialized)
		{
			 m_aDoEventGroup = new ArrayList();
			 m_UnProcEventGroup = new cBatleEventGroup();
			 m_bShowUnProcEvent = true;
			 m_bInitialized = true;
		}
		if (info != null)
		{
			 m_pParser = new cBattleAnimationParser(info);
			 m_szSKillID = info.szSkillID;
			 m_iRoundIndex = info.m_iRoundIndex;
			 m_aDoEventGroup = m_pParser.LoadSkill();
		}
	}
	public virtual string GetSkillID()
	{
		return m_szSKillID;
	}
	public virtual void Destroy()
	{
		if (m_aDoEventGroup != null)
		{
			int iCount = m_aDoEventGroup.Count;
			for (int i = 0; i < iCount; i++)
			{
				cBatleEventGroup g = m_aDoEventGroup[i] as cBatleEventGroup;
				g.Destroy();
			}
			m_aDoEventGroup.Clear();
			m_aDoEventGroup = null;
			m_pParser = null;
		}
	}
	public virtual void ShowUnProcEvent(bool bShow)
	{
		m_bShowUnProcEvent = bShow;
	}
	public virtual int GetRoundIndex()
	{
		return m_iRoundIndex;
	}
	public virtual float GetTimePass()
	{
		return m_fTime;
	}
	public virtual bool GetIsEnd()
	{
		return m_bEnd;
	}
	public virtual void Update(float fdeltaTime)
	{
		// The fallback group is fetched on the first Update, after the round is logged. Without a
		// parser, the empty group made here in the constructor stays in place.
		if (!m_bHasStart)
		{
			m_bHasStart = true;
			if (m_pParser != null)
			{
				m_pParser.LogRoundInfo();
				m_UnProcEventGroup = m_pParser.LoadNullRound()[0] as cBatleEventGroup;
			}
		}
		m_fTime += fdeltaTime;
		// With no groups left, the animation ends as soon as the fallback group's Do reports done,
		// or at once when the fallback is hidden.
		if (m_aDoEventGroup.Count == 0)
		{
			if (m_bShowUnProcEvent)
			{
				if (m_UnProcEventGroup.Do(m_fTime, fdeltaTime))
				{
					m_bEnd = true;
					return;
				}
			}
			else
			{
				m_bEnd = true;
				return;
			}
		}
		int iCount = m_aDoEventGroup.Count;
		for (int i = 0; i < iCount; i++)
		{
			cBatleEventGroup g = m_aDoEventGroup[i] as cBatleEventGroup;
			// A finished group is destroyed and removed in place. Stepping i and iCount back keeps
			// the next group, which shifts into slot i, from being skipped.
			if (g.Do(m_fTime, fdeltaTime))
			{
				g.Destroy();
				m_aDoEventGroup.RemoveAt(i);
				i--;
				iCount--;
			}
		}
	}
}
