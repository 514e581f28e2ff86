/*
 * Defines the timed steps of a battle animation. A base event has a latched start check, and its
 * subclasses fly an effect between two points, pin an effect to a character bone, place an effect
 * at a position, play a character clip, run a nested animation, show damage, or add and remove a
 * buff. SetStartTime and SetGroup tie each event to a time and to a cBatleEventGroup whose delay
 * shifts that time. Do takes the frame delta and returns true once the event is finished. Effect
 * prefabs load asynchronously, so the constructors create the prefab and sound, and each OnLoadEnd
 * hides the loaded object until Do shows it.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
[System.Serializable]
public class cBattleAnimationEvent : object
{
	private bool m_bHasStart;
	protected float m_fStartTime;
	protected cBatleEventGroup m_pGroup;
	public string szEventName;
	public cBattleAnimationEvent()
	{
	}
	/// <summary>
	/// The check latches: once the time passes the start time plus the group's current delay, it
	/// stays true even if the delay grows later. Example: with start 1.0 and group delay 0.5, it
	/// first returns true for a time above 1.5; exactly 1.5 is still false.
	/// </summary>
	public virtual bool CheckStart(float fTimePass)
	{
		if (!m_bHasStart)
		{
			if (m_pGroup != null)
			{
				if ((fTimePass > (m_fStartTime + m_pGroup.m_fDelayTime)))
				{
					m_bHasStart = true;
				}
			}
			else
			{
				if ((fTimePass > m_fStartTime))
				{
					m_bHasStart = true;
				}
			}
		}
		return m_bHasStart;
	}
	public virtual void SetStartTime(float fStartTime)
	{
		m_fStartTime = fStartTime;
	}
	public virtual float GetStartTime()
	{
		return m_fStartTime;
	}
	public virtual void SetGroup(cBatleEventGroup pGroup)
	{
		m_pGroup = pGroup;
	}
	public virtual cBatleEventGroup GetGroup()
	{
		return m_pGroup;
	}
	public virtual void Destroy()
	{
	}
	/// <summary>
	/// The base event does nothing and finishes on its first step.
	/// </summary>
	public virtual bool Do(float fdeltaTime)
	{
		return true;
	}
}
[System.Serializable]
public class cBattleEventFlyEffect : cBattleAnimationEvent
{
	private cBattlePrefab m_pEffect;
	private Vector3 m_v3Source;
	private Vector3 m_v3Target;
	private string m_szEffectName;
	/// <summary>
	/// Travel speed in units per second, equal to the team distance divided by fMoveSpeed. That
	/// makes fMoveSpeed the number of seconds needed to cross the team distance.
	/// </summary>
	private float m_fSecMoveSpeed;
	private float m_fMoveSpeed;
	private bool m_bHasDo;
	/// <summary>
	/// Seconds the effect stays at the target after it arrives. It is 0.5 unless a constructor's
	/// fDieTime replaces it.
	/// </summary>
	private float m_fDelayKill;
	private float m_fYawAngle;
	private c3DSound m_Sound;
	private bool m_bInitialized;
	public cBattleEventFlyEffect(string szEffectName, cBattleCharacter pSource, cBattleCharacter pTarget, string szSourceBoneName, string szTargetBoneName, float fMoveSpeed, float fYawAngle, string szSound, float fDieTime)
	{
		if (!m_bInitialized)
		{
			 m_fDelayKill = ( 0.5f);
			 m_bInitialized = true;
		}
		// A missing effect name, source or target leaves m_pEffect null and requests no sound, so
		// Do finishes on its first step.
		if (szEffectName == null || RuntimeServices.EqualityOperator(pSource, null) || RuntimeServices.EqualityOperator(pTarget, null))
		{
			return;
		}
		szEventName = "cBattleEventFlyEffect";
		m_szEffectName = szEffectName;
		// Source and target positions are read from the named bones once, here. Later movement of
		// either character does not change the path.
		m_v3Source = pSource.FindTransform(pSource.GetObject().transform, szSourceBoneName).position;
		m_v3Target = pTarget.FindTransform(pTarget.GetObject().transform, szTargetBoneName).position;
		m_fSecMoveSpeed = ( (cBattleSceneDefine.GetTeamDestince()) / fMoveSpeed);
		m_fMoveSpeed = fMoveSpeed;
		m_Sound = ((cBattleSceneManager)main.g_BattleSceneManager).GetSoundMgr().Play3DEffectSound(szSound, null, false);
		 m_pEffect = new cBattlePrefab(m_szEffectName, OnLoadEnd);
		 m_fYawAngle = fYawAngle;
		 m_fDelayKill = fDieTime;
	}
	public cBattleEventFlyEffect(string szEffectName, Vector3 v3Source, Vector3 v3Target, float fMoveSpeed, float fYawAngle, string szSound, float fDieTime)
	{
		if (!m_bInitialized)
		{
			 m_fDelayKill = ( 0.5f);
			 m_bInitialized = true;
		}
		szEventName = "cBattleEventFlyEffect";
		m_szEffectName = szEffectName;
		m_v3Source = v3Source;
		m_v3Target = v3Target;
		m_fMoveSpeed = fMoveSpeed;
		m_fSecMoveSpeed = ( (cBattleSceneDefine.GetTeamDestince()) / fMoveSpeed);
		m_Sound = ((cBattleSceneManager)main.g_BattleSceneManager).GetSoundMgr().Play3DEffectSound(szSound, null, false);
		 m_pEffect = new cBattlePrefab(m_szEffectName, OnLoadEnd);
		 m_fYawAngle = fYawAngle;
		 m_fDelayKill = fDieTime;
	}
	public cBattleEventFlyEffect(string szEffectName, cBattleCharacter pSource, string szSourceBoneName, Vector3 v3Target, float fMoveSpeed, float fYawAngle, string szSound, float fDieTime)
	{
		if (!m_bInitialized)
		{
			 m_fDelayKill = ( 0.5f);
			 m_bInitialized = true;
		}
		szEventName = "cBattleEventFlyEffect";
		m_szEffectName = szEffectName;
		m_v3Source = pSource.FindTransform(pSource.GetObject().transform, szSourceBoneName).position;
		m_v3Target = v3Target;
		 // The target's height is set to the source bone's height so the effect flies level.
		 m_v3Target.y = m_v3Source.y;
		m_fSecMoveSpeed = ( (cBattleSceneDefine.GetTeamDestince()) / fMoveSpeed);
		m_fMoveSpeed = fMoveSpeed;
		m_Sound = ((cBattleSceneManager)main.g_BattleSceneManager).GetSoundMgr().Play3DEffectSound(szSound, null, false);
		 m_pEffect = new cBattlePrefab(m_szEffectName, OnLoadEnd);
		 m_fYawAngle = fYawAngle;
		 m_fDelayKill = fDieTime;
	}
	/// <summary>
	/// Parks the loaded effect at the source, hidden, with the sound parented to it, until the
	/// first Do shows it.
	/// </summary>
	public virtual void OnLoadEnd(cBattlePrefab obj)
	{
		if (m_Sound != null)
		{
			m_Sound.SetParentTransform(obj.GetObject().transform);
		}
		obj.GetObject().transform.position = m_v3Source;
		obj.GetObject().SetActive(false);
	}
	public override void Destroy()
	{
		if (m_pEffect != null)
		{
			m_pEffect.Destroy();
		}
		// The sound is freed here only if it never started playing.
		if (m_Sound != null && !m_bHasDo)
		{
			((cBattleSceneManager)main.g_BattleSceneManager).GetSoundMgr().DestroySound(m_Sound);
		}
	}
	public override bool Do(float fdeltaTime)
	{
		if (m_pEffect == null)
		{
			return true;
		}
		if (m_bHasDo)
		{
			// m_v3Source follows the effect's current position, so v is the path still to cover.
			// Once that is shorter than one frame's step, the effect snaps to the target and the
			// linger countdown runs; the event ends when the countdown reaches zero. Example: at 5
			// units/s with 0.1 s frames each step is 0.5 units, so with 0.3 units left the effect
			// snaps.
			Vector3 v = m_v3Target - m_v3Source;
			if ((v.magnitude < (m_fSecMoveSpeed * fdeltaTime)))
			{
				m_pEffect.GetObject().transform.position = m_v3Target;
				 m_fDelayKill -= fdeltaTime;
				return m_fDelayKill <= 0;
			}
			else
			{
				v.Normalize();
				Vector3 v1 = (( (v * m_fSecMoveSpeed) * fdeltaTime));
				m_pEffect.GetObject().transform.position = m_pEffect.GetObject().transform.position + v1;
				m_v3Source = m_pEffect.GetObject().transform.position;
				return false;
			}
		}
		else
		{
			// The first step shows the effect at the source, turns it by the extra yaw and plays
			// the sound. Movement starts on the next step.
			m_pEffect.GetObject().SetActive(true);
			m_pEffect.GetObject().transform.position = m_v3Source;
			float f = m_pEffect.GetObject().transform.rotation.eulerAngles.y + m_fYawAngle;
			Quaternion r = m_pEffect.GetObject().transform.rotation;
			Vector3 qq = r.eulerAngles;
			 qq.y = f;
			 r.eulerAngles = qq;
			m_pEffect.GetObject().transform.rotation = r;
			// Passes the group the travel time beyond fMoveSpeed seconds, which needs SetGroup to
			// have been called. Example: team distance 10 and fMoveSpeed 2 give 5 units/s; a
			// 15-unit path takes 3 s, so AddDelayTime gets 1.
			m_pGroup.AddDelayTime(( (m_v3Target - m_v3Source).magnitude) / m_fSecMoveSpeed - m_fMoveSpeed);
			 m_bHasDo = true;
			if (m_Sound != null)
			{
				m_Sound.Play();
			}
			return false;
		}
	}
}
[System.Serializable]
public class cBattleEventTimeEffect : cBattleAnimationEvent
{
	/// <summary>
	/// Seconds the effect stays after it is attached. A negative value means Do never reports done
	/// on its own.
	/// </summary>
	private float m_fLiveTime;
	private float m_fTimePass;
	private cBattleCharacter m_pSource;
	private cBattlePrefab m_pEffect;
	private string m_szEffectName;
	private string m_szLinkBoneName;
	private bool m_bHasDo;
	private float m_fYawAngle;
	private c3DSound m_Sound;
	public cBattleEventTimeEffect(string szEffectName, cBattleCharacter pTarget, string szLinkBoneName, float fLiveTime, float fYawAngle, string szSound)
	{
		szEventName = "cBattleEventTimeEffect";
		m_pSource = pTarget;
		m_szEffectName = szEffectName;
		m_szLinkBoneName = szLinkBoneName;
		m_fLiveTime = fLiveTime;
		m_Sound = ((cBattleSceneManager)main.g_BattleSceneManager).GetSoundMgr().Play3DEffectSound(szSound, null, false);
		 m_pEffect = new cBattlePrefab(m_szEffectName, OnLoadEnd);
		 m_fYawAngle = fYawAngle;
	}
	public virtual void OnLoadEnd(cBattlePrefab obj)
	{
		obj.GetObject().SetActive(false);
		if (m_Sound != null)
		{
			m_Sound.SetParentTransform(obj.GetObject().transform);
		}
	}
	/// <summary>
	/// Once attached, the effect is removed from the character with destroy set; before that, the
	/// unattached prefab is destroyed directly. The sound is freed only if it was played.
	/// </summary>
	public override void Destroy()
	{
		if (m_bHasDo)
		{
			m_pSource.RemoveChild(m_pEffect, true);
		}
		else if (m_pEffect != null)
		{
			m_pEffect.Destroy();
		}
		if (m_Sound != null && m_bHasDo)
		{
			((cBattleSceneManager)main.g_BattleSceneManager).GetSoundMgr().DestroySound(m_Sound);
		}
	}
	public override bool Do(float fdeltaTime)
	{
		if (m_bHasDo)
		{
			// Time counts only from the attach step, so the life time starts there rather than at
			// construction.
			if (m_fLiveTime >= 0)
			{
				m_fTimePass += fdeltaTime;
				return (m_fTimePass >= m_fLiveTime);
			}
			else
			{
				return false;
			}
		}
		// Returns false until the prefab has finished loading. The effect is then shown, attached
		// to the character's named bone and turned by the extra yaw.
		if (RuntimeServices.EqualityOperator(m_pEffect, null) || m_pEffect.GetObject() == null)
		{
			return false;
		}
		m_pEffect.GetObject().SetActive(true);
		m_pEffect.SetParent(m_pSource, m_szLinkBoneName);
		m_bHasDo = true;
		float f = m_pEffect.GetObject().transform.rotation.eulerAngles.y + m_fYawAngle;
		Quaternion r = m_pEffect.GetObject().transform.rotation;
		Vector3 qq = r.eulerAngles;
		 qq.y = f;
		 r.eulerAngles = qq;
		m_pEffect.GetObject().transform.rotation = r;
		if (m_Sound != null)
		{
			m_Sound.Play();
		}
		return false;
	}
}
[System.Serializable]
public class cBattleEventAreaEffect : cBattleAnimationEvent
{
	private float m_fLiveTime;
	private float m_fTimePass;
	private Vector3 m_v3Position;
	private string m_szEffectName;
	private bool m_bHasDo;
	private cBattlePrefab m_pEffect;
	private float m_fYawAngle;
	private c3DSound m_Sound;
	public cBattleEventAreaEffect(string szEffectName, Vector3 v3Position, float fYawAngle, float fLiveTime, string szSound)
	{
		szEventName = "cBattleEventAreaEffect";
		m_v3Position = v3Position;
		m_szEffectName = szEffectName;
		m_fLiveTime = fLiveTime;
		m_fYawAngle = fYawAngle;
		m_Sound = ((cBattleSceneManager)main.g_BattleSceneManager).GetSoundMgr().Play3DEffectSound(szSound, null, false);
		 m_pEffect = new cBattlePrefab(m_szEffectName, OnLoadEnd);
	}
	public virtual void OnLoadEnd(cBattlePrefab obj)
	{
		if (m_Sound != null)
		{
			m_Sound.SetParentTransform(obj.GetObject().transform);
		}
		// Adds the prefab's own loaded local offset to the requested position, so the asset's
		// offset is kept.
		obj.GetObject().transform.position = m_v3Position + obj.m_v3SourcePos;
		obj.GetObject().SetActive(false);
	}
	public override void Destroy()
	{
		if (m_pEffect != null)
		{
			m_pEffect.Destroy();
		}
		if (m_Sound != null && m_bHasDo)
		{
			((cBattleSceneManager)main.g_BattleSceneManager).GetSoundMgr().DestroySound(m_Sound);
		}
	}
	public override bool Do(float fdeltaTime)
	{
		if (m_bHasDo)
		{
			// Life time counts from the step that showed the effect. A negative life time means
			// the event never reports done.
			m_fTimePass += fdeltaTime;
			if (m_fLiveTime >= 0)
			{
				return (m_fTimePass >= m_fLiveTime);
			}
			else
			{
				return false;
			}
		}
		m_pEffect.GetObject().SetActive(true);
		m_pEffect.GetObject().transform.position = m_v3Position + m_pEffect.m_v3SourcePos;
		float f = m_pEffect.GetObject().transform.rotation.eulerAngles.y + m_fYawAngle;
		Quaternion r = m_pEffect.GetObject().transform.rotation;
		Vector3 qq = r.eulerAngles;
		 qq.y = f;
		 r.eulerAngles = qq;
		m_pEffect.GetObject().transform.rotation = r;
		 m_bHasDo = true;
		if (m_Sound != null)
		{
			m_Sound.Play();
		}
		return false;
	}
}
[System.Serializable]
public class cBattleEventAnimation : cBattleAnimationEvent
{
	public cBattleCharacter m_pTarget;
	public string m_szAnimation;
	private bool m_bHasDo;
	private float m_fLiveTime;
	private c3DSound m_Sound;
	public cBattleEventAnimation(cBattleCharacter pTarget, string szAnimation, string szSound)
	{
		szEventName = "cBattleEventAnimation";
		m_pTarget = pTarget;
		m_szAnimation = szAnimation;
		// No sound is requested when the target has no object. Otherwise the sound is parented to
		// the target's transform.
		if (m_pTarget != null && m_pTarget.GetObject() != null)
		{
			m_Sound = ((cBattleSceneManager)main.g_BattleSceneManager).GetSoundMgr().Play3DEffectSound(szSound, m_pTarget.GetObject().transform, false);
		}
		else
		{
			m_Sound = null;
		}
	}
	public override void Destroy()
	{
		if (m_Sound != null && m_bHasDo)
		{
			((cBattleSceneManager)main.g_BattleSceneManager).GetSoundMgr().DestroySound(m_Sound);
		}
	}
	public override bool Do(float fdeltaTime)
	{
		if (!m_bHasDo)
		{
			// A clip that is already playing is stopped first, so the cross-fade restarts it
			// instead of continuing it.
			if (m_pTarget.GetObject().animation.IsPlaying(m_szAnimation))
			{
				m_pTarget.GetObject().animation.Stop();
			}
			m_pTarget.GetObject().animation.CrossFade(m_szAnimation);
			// The event lasts the clip's length, counted down from this step. Example: a 1.2 s
			// clip with 0.5 s frames leaves 0.7, then 0.2, then -0.3, so the third step returns
			// true.
			m_fLiveTime = m_pTarget.GetObject().animation.GetClip(m_szAnimation).length;
			if (m_Sound != null)
			{
				m_Sound.Play();
			}
			m_bHasDo = true;
		}
		m_fLiveTime -= fdeltaTime;
		return (m_fLiveTime < 0);
	}
}
[System.Serializable]
public class cBattleEventPlayAnimation : cBattleAnimationEvent
{
	public cBattleCharacter m_pTarget;
	public string m_szAnimation;
	public cBattleAnimation m_Animation;
	/// <summary>
	/// Builds a nested cBattleAnimation whose skill id is the animation name and whose attacker is
	/// the target. The info carries no teams or events.
	/// </summary>
	public cBattleEventPlayAnimation(cBattleCharacter pTarget, string szAnimation)
	{
		szEventName = "cBattleEventPlayAnimation";
		m_pTarget = pTarget;
		m_szAnimation = szAnimation;
		cBattleAnimationInfo info = new cBattleAnimationInfo();
		 info.szSkillID = szAnimation;
		 info.pAtker = pTarget;
		 m_Animation = new cBattleAnimation(info);
	}
	public override void Destroy()
	{
		if (m_Animation != null)
		{
			m_Animation.Destroy();
		}
	}
	public override bool Do(float fdeltaTime)
	{
		// Each step advances the nested animation by the frame delta. The nested animation is
		// destroyed here as soon as it ends.
		m_Animation.Update(fdeltaTime);
		if (m_Animation.GetIsEnd())
		{
			m_Animation.Destroy();
			return true;
		}
		return false;
	}
}
[System.Serializable]
public class cBattleEventDamageBoard : cBattleAnimationEvent
{
	private cBattleCharacter m_pTarget;
	private int m_iDamage;
	private int m_iType;
	public cBattleDamageBoard m_board;
	private bool m_bStart;
	public cBattleCharacter m_pSource;
	/// <summary>
	/// The board is requested when the event is built. It is only started, together with applying
	/// the damage to the target, on the first step.
	/// </summary>
	public cBattleEventDamageBoard(cBattleCharacter pTarget, int iDamage, int iType)
	{
		 m_pSource = pTarget.m_pTempChar;
		szEventName = "cBattleEventDamageBoard";
		m_pTarget = pTarget;
		m_iDamage = iDamage;
		m_iType = iType;
		 m_board = ((cBattleSceneManager)main.g_BattleSceneManager).GetDamageBoardMgr().NewDamageBoard(m_pTarget, iDamage, iType);
	}
	public override void Destroy()
	{
	}
	/// <summary>
	/// Always finishes on its first step. The m_bStart guard keeps the damage from being applied
	/// twice if Do is called again.
	/// </summary>
	public override bool Do(float fdeltaTime)
	{
		if (!m_bStart)
		{
			if (m_board != null)
			{
				m_board.Start();
			}
			m_pTarget.GetDamaged(m_iDamage, m_iType);
			 m_bStart = true;
		}
		return true;
	}
}
[System.Serializable]
public class cBattleEventState : cBattleAnimationEvent
{
	private cBattleCharacter m_pTarget;
	private int m_iType;
	private int m_iValue;
	private cBattleAnimation m_buff;
	private bool m_bHasDo;
	/// <summary>
	/// Type 3 adds a buff, loaded now so it is ready when the step runs. Type 4 removes the buff
	/// named by iValue, and any other type does nothing.
	/// </summary>
	public cBattleEventState(cBattleCharacter pTarget, int iType, int iValue)
	{
		szEventName = "cBattleEventState";
		m_pTarget = pTarget;
		m_iType = iType;
		m_iValue = iValue;
		if (m_iType == 3)
		{
			 m_buff = m_pTarget.LoadBuffState(iValue);
		}
	}
	public override void Destroy()
	{
		// A buff already passed to AddBuffState by Do is not destroyed here; only a buff that was
		// never added is.
		if (!m_bHasDo && m_buff != null)
		{
			m_buff.Destroy();
		}
	}
	public override bool Do(float fdeltaTime)
	{
		// Finishes in one step, whatever the type.
		if (m_iType == 3)
		{
			m_pTarget.AddBuffState(m_iValue, m_buff);
		}
		else if (m_iType == 4)
		{
			m_pTarget.DelBuffState(m_iValue);
		}
		 m_bHasDo = true;
		return true;
	}
}
