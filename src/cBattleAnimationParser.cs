using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Turns one round (cBattleAnimationInfo) into event groups. LoadSkill reads the skill script of
/// szSkillID (cSkillDefine): each component becomes events of its group, started at its time. A
/// command's first argument names who it acts on: A the attacker, T every fighter named by the
/// round's server events, M / E every fighter of the attacker's / the other team.
/// Commands and arguments (effects are BattleScene/Effect ids, sounds BattleScene/Audio ids):
///   Animation(who, clip, sound)           PlayAnimation(who, skillID)
///   FlyEffect(effect, srcBone, dstBone, moveTime, yaw, sound, dieTime)  from A to each of T
///   TimeEffect(who, effect, bone, liveTime, yaw, sound)   AreaEffect(who, effect, yaw, liveTime, sound)
///   StateEffect(who, effect)   Rotate(who, effect, liveTime)   Sound(who, sound)
///   Show(who)  Hide(who)  ShowName(who)  ShowSkill([name])  ShowCrit()  AddSP()
///   Camera(firstMs, secondMs)  Shock()  VS()  Delay()
///   Damage()  the round's damage and heal events as damage boards; State()  its state events.
/// Server events that no Damage/State took, and an SP gain that no AddSP took, are left for
/// LoadNullRound, which plays them in one group after the skill.
/// </summary>
[Serializable]
public class cBattleAnimationParser
{
	/// <summary>
	/// The attacker of the last round parsed; used as the source when a round has no attacker.
	/// </summary>
	[NonSerialized]
	public static cBattleCharacter m_pSourceAtker;

	private cBattleAnimationInfo m_Info;
	private bool[] m_bProcessed;
	private bool m_bSPProcessed;

	public cBattleAnimationParser(cBattleAnimationInfo info)
	{
		m_Info = info;
		if (m_Info.aBattleEvent == null)
			m_Info.aBattleEvent = new ArrayList();
		m_bProcessed = new bool[m_Info.aBattleEvent.Count];
	}

	public virtual ArrayList LoadSkill()
	{
		ArrayList aGroup = new ArrayList();
		if (string.IsNullOrEmpty(m_Info.szSkillID))
			return aGroup;
		cSkillAnimation pSkill = cSkillDefine.GetSkill(m_Info.szSkillID);
		if (pSkill == null)
			return aGroup;
		for (int i = 0; i < pSkill.m_iGroupCount; i++)
		{
			cBatleEventGroup pGroup = new cBatleEventGroup();
			pGroup.AddDelayTime(pSkill.m_fDelay);
			aGroup.Add(pGroup);
		}
		int iCount = pSkill.m_aSkillComponent.Count;
		for (int i = 0; i < iCount; i++)
		{
			cSkillComponent pComp = pSkill.m_aSkillComponent[i] as cSkillComponent;
			if (pComp.m_iGroup < 0 || pComp.m_iGroup >= aGroup.Count)
				continue;
			ArrayList aEvent = CreateEvent(pComp.m_szCommand, pComp.m_aStringParameter);
			for (int j = 0; j < aEvent.Count; j++)
			{
				cBattleAnimationEvent pEvent = aEvent[j] as cBattleAnimationEvent;
				pEvent.SetStartTime(pComp.m_fStartTime);
				(aGroup[pComp.m_iGroup] as cBatleEventGroup).m_aDoEvent.Add(pEvent);
			}
		}
		return aGroup;
	}

	/// <summary>
	/// One group with the round's server events that the skill did not show, all starting at once.
	/// </summary>
	public virtual ArrayList LoadNullRound()
	{
		ArrayList aGroup = new ArrayList();
		cBatleEventGroup pGroup = new cBatleEventGroup();
		pGroup.m_aDoEvent.AddRange(CreateEvent("Damage", new Queue()));
		pGroup.m_aDoEvent.AddRange(CreateEvent("State", new Queue()));
		pGroup.m_aDoEvent.AddRange(CreateEvent("AddSP", new Queue()));
		aGroup.Add(pGroup);
		return aGroup;
	}

	public virtual void LogRoundInfo()
	{
		string szText = "回合" + m_Info.m_iRoundIndex + ": " + m_Info.szSkillID;
		if (m_Info.pAtker != null)
			szText += " 攻方:" + m_Info.pAtker.GetTeamIndex() + "-" + m_Info.pAtker.GetPositionIndex();
		int iCount = m_Info.aBattleEvent.Count;
		for (int i = 0; i < iCount; i++)
		{
			cBattleRoundEvent e = m_Info.aBattleEvent[i] as cBattleRoundEvent;
			szText += " <" + e.iEventID + " " + (int)e.iTeam + "-" + e.iPosition + " " + e.iValue + ">";
		}
		Debug.Log(szText);
	}

	private cBattleCharacter GetAtker()
	{
		return (m_Info.pAtker != null) ? m_Info.pAtker : m_pSourceAtker;
	}

	private cBattleCharacter GetEventTarget(cBattleRoundEvent e)
	{
		cBattleTeam pTeam = null;
		if (m_Info.pMyTeam != null && m_Info.pMyTeam.GetIndex() == (int)e.iTeam)
			pTeam = m_Info.pMyTeam;
		else if (m_Info.pEnemyTeam != null && m_Info.pEnemyTeam.GetIndex() == (int)e.iTeam)
			pTeam = m_Info.pEnemyTeam;
		if (pTeam == null || e.iPosition < 0 || e.iPosition >= cBattleSceneDefine.s_iMaxCreatureCount)
			return null;
		return pTeam.GetCharacter(e.iPosition);
	}

	private ArrayList GetTargets(string szWho)
	{
		ArrayList aChar = new ArrayList();
		if (szWho == "A")
		{
			if (GetAtker() != null)
				aChar.Add(GetAtker());
		}
		else if (szWho == "T")
		{
			int iCount = m_Info.aBattleEvent.Count;
			for (int i = 0; i < iCount; i++)
			{
				cBattleCharacter c = GetEventTarget(m_Info.aBattleEvent[i] as cBattleRoundEvent);
				if (c != null && !aChar.Contains(c))
					aChar.Add(c);
			}
		}
		else if (szWho == "M" || szWho == "E")
		{
			cBattleTeam pTeam = (szWho == "M") ? m_Info.pMyTeam : m_Info.pEnemyTeam;
			if (pTeam != null)
				for (int i = 0; i < cBattleSceneDefine.s_iMaxCreatureCount; i++)
					if (pTeam.GetCharacter(i) != null)
						aChar.Add(pTeam.GetCharacter(i));
		}
		return aChar;
	}

	private static string NextString(Queue aParam)
	{
		return (aParam.Count > 0) ? (aParam.Dequeue() as string) : string.Empty;
	}

	private static float NextFloat(Queue aParam)
	{
		float f = 0;
		float.TryParse(NextString(aParam), NumberStyles.Float, CultureInfo.InvariantCulture, out f);
		return f;
	}

	private static string EffectPath(string szEffect)
	{
		return (szEffect.IndexOf('/') >= 0) ? szEffect : "BattleScene/Effect/" + szEffect;
	}

	/// <summary>
	/// Damage board type: 0 damage, 1 normal damage, 2 heal, 3 critical damage (cBattleCharacter.GetDamaged).
	/// </summary>
	private int GetDamageType(eBattleRoundEventType eType)
	{
		if (eType == eBattleRoundEventType.eHeal)
			return 2;
		if (eType == eBattleRoundEventType.eNormalDamage)
			return 1;
		return m_Info.bCrit ? 3 : 0;
	}

	private ArrayList CreateEvent(string szCommand, Queue aParam)
	{
		ArrayList aEvent = new ArrayList();
		ArrayList aChar = null;
		string szWho = string.Empty;
		switch (szCommand)
		{
		case "Animation": case "PlayAnimation": case "TimeEffect": case "AreaEffect": case "StateEffect":
		case "Rotate": case "Sound": case "Show": case "Hide": case "ShowName":
			szWho = NextString(aParam);
			aChar = GetTargets(szWho);
			break;
		}
		switch (szCommand)
		{
		case "Animation":
		{
			string szClip = NextString(aParam);
			string szSound = NextString(aParam);
			foreach (cBattleCharacter c in aChar)
				aEvent.Add(new cBattleEventAnimation(c, szClip, szSound));
			break;
		}
		case "PlayAnimation":
		{
			string szSkill = NextString(aParam);
			foreach (cBattleCharacter c in aChar)
				aEvent.Add(new cBattleEventPlayAnimation(c, szSkill));
			break;
		}
		case "FlyEffect":
		{
			string szEffect = EffectPath(NextString(aParam));
			string szSrcBone = NextString(aParam);
			string szDstBone = NextString(aParam);
			float fMoveTime = NextFloat(aParam);
			float fYaw = NextFloat(aParam);
			string szSound = NextString(aParam);
			float fDieTime = NextFloat(aParam);
			cBattleCharacter pSource = GetAtker();
			foreach (cBattleCharacter c in GetTargets("T"))
				aEvent.Add(new cBattleEventFlyEffect(szEffect, pSource, c, szSrcBone, szDstBone, fMoveTime, fYaw, szSound, fDieTime));
			break;
		}
		case "TimeEffect":
		{
			string szEffect = EffectPath(NextString(aParam));
			string szBone = NextString(aParam);
			float fLiveTime = NextFloat(aParam);
			float fYaw = NextFloat(aParam);
			string szSound = NextString(aParam);
			foreach (cBattleCharacter c in aChar)
				aEvent.Add(new cBattleEventTimeEffect(szEffect, c, szBone, fLiveTime, fYaw, szSound));
			break;
		}
		case "AreaEffect":
		{
			string szEffect = EffectPath(NextString(aParam));
			float fYaw = NextFloat(aParam);
			float fLiveTime = NextFloat(aParam);
			string szSound = NextString(aParam);
			foreach (cBattleCharacter c in aChar)
				aEvent.Add(new cBattleEventAreaEffect(szEffect, c.GetBasePosition(), fYaw, fLiveTime, szSound));
			break;
		}
		case "StateEffect":
		{
			string szEffect = EffectPath(NextString(aParam));
			foreach (cBattleCharacter c in aChar)
				aEvent.Add(new cBattleEventStateEffect(c, szEffect));
			break;
		}
		case "Rotate":
		{
			string szEffect = EffectPath(NextString(aParam));
			float fLiveTime = NextFloat(aParam);
			foreach (cBattleCharacter c in aChar)
				aEvent.Add(new cBattleEventRotate(szEffect, c, fLiveTime));
			break;
		}
		case "Sound":
		{
			string szSound = NextString(aParam);
			foreach (cBattleCharacter c in aChar)
				aEvent.Add(new cBattleEventPlaySound(c, szSound));
			break;
		}
		case "Show":
			foreach (cBattleCharacter c in aChar)
				aEvent.Add(new cBattleEventShow(c));
			break;
		case "Hide":
			foreach (cBattleCharacter c in aChar)
				aEvent.Add(new cBattleEventHide(c));
			break;
		case "ShowName":
			foreach (cBattleCharacter c in aChar)
				aEvent.Add(new cBattleEventShowName(c));
			break;
		case "ShowSkill":
		{
			string szName = NextString(aParam);
			if (szName.Length == 0)
				szName = main.g_StringTable.GetString(m_Info.szSkillID, "skill_name");
			if (GetAtker() != null)
				aEvent.Add(new cBattleEventShowSkill(GetAtker(), szName));
			break;
		}
		case "ShowCrit":
			if (m_Info.bCrit && GetAtker() != null)
				aEvent.Add(new cBattleEventShowCrit(GetAtker()));
			break;
		case "AddSP":
			if (!m_bSPProcessed && m_Info.iAddSP != 0 && m_Info.pAtker != null)
				aEvent.Add(new cBattleEventAddSP(m_Info.pAtker, m_Info.iAddSP));
			m_bSPProcessed = true;
			break;
		case "Camera":
		{
			float fTime1 = NextFloat(aParam);
			float fTime2 = NextFloat(aParam);
			aEvent.Add(new cBattleEventCamera(GetAtker(), fTime1, fTime2));
			break;
		}
		case "Shock":
			aEvent.Add(new cBattleCameraShock());
			break;
		case "VS":
			aEvent.Add(new cBattleShowVS());
			break;
		case "Delay":
			aEvent.Add(new cBattleAnimationEvent());
			break;
		case "Damage":
		case "State":
		{
			int iCount = m_Info.aBattleEvent.Count;
			for (int i = 0; i < iCount; i++)
			{
				cBattleRoundEvent e = m_Info.aBattleEvent[i] as cBattleRoundEvent;
				bool bState = (e.iEventID == eBattleRoundEventType.eGetState);
				if (m_bProcessed[i] || e.iEventID == eBattleRoundEventType.eNothing || bState != (szCommand == "State"))
					continue;
				m_bProcessed[i] = true;
				cBattleCharacter c = GetEventTarget(e);
				if (c == null)
					continue;
				if (bState)
					aEvent.Add(new cBattleEventState(c, 3, e.iValue));
				else
				{
					c.m_pTempChar = GetAtker();
					aEvent.Add(new cBattleEventDamageBoard(c, e.iValue, GetDamageType(e.iEventID)));
				}
			}
			break;
		}
		default:
			Debug.Log("未知技能指令: " + szCommand + " (" + m_Info.szSkillID + ")");
			break;
		}
		return aEvent;
	}
}
