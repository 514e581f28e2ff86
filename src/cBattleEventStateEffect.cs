/*
 * Attaches a status effect prefab above a target character and keeps it there until the event is
 * destroyed. Do never returns true, so this event does not finish on its own. The prefab is loaded
 * and kept inactive in the constructor; the first Do parents it to the target, turns it on and
 * raises it.
 */
using System;
using UnityEngine;

[Serializable]
public class cBattleEventStateEffect : cBattleAnimationEvent
{
	private cBattleCharacter m_pTarget;

	private cBattlePrefab m_pEffect;

	private string m_szEffectName;

	private bool m_bHasDo;

	public cBattleEventStateEffect(
		cBattleCharacter pTarget,
		string szEffect)
	{
		m_pTarget = pTarget;
		m_szEffectName = szEffect;
		m_pEffect = new cBattlePrefab(m_szEffectName, new cBattlePrefabLoadCallBack(this.OnLoadEnd));
	}

	public virtual void OnLoadEnd(cBattlePrefab obj)
	{
		obj.GetObject().SetActive(false);
	}

	public override void Destroy()
	{
		// Once attached, the effect is removed through the target and the reference is cleared; an
		// effect that was never attached is destroyed directly.
		if (m_pEffect != null)
		{
			if (m_bHasDo)
			{
				m_pTarget.RemoveChild(m_pEffect, true);
				m_pEffect = null;
			}
			else
			{
				m_pEffect.Destroy();
			}
		}
	}

	public override bool Do(float fdeltaTime)
	{
		if (!m_bHasDo)
		{
			m_pEffect.SetParent(m_pTarget, string.Empty);
			m_pEffect.GetObject().SetActive(true);
			// The height is divided by the target's scale because the effect is a child of the
			// target; at scale 1.5 it sits at 2.
			var nY = 3f / m_pTarget.GetScale();
			UnityEngine.Vector3 v;
			v = m_pEffect.GetObject().transform.localPosition;
			v.y = nY;
			{
				m_pEffect.GetObject().transform.localPosition = v;
			}

			m_bHasDo = true;
		}
		return false;
	}
}
