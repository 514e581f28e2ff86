/*
 * Sets the target character's animation wrap mode and reports done on the first Do.
 */
using System;
using UnityEngine;

[Serializable]
public class cBattleEventAnimationState : cBattleAnimationEvent
{
	private cBattleCharacter m_pTarget;

	private WrapMode m_eWrapMode;

	public cBattleEventAnimationState(
		cBattleCharacter pTarget,
		WrapMode pmode)
	{
		m_pTarget = pTarget;
		m_eWrapMode = pmode;
	}

	public override bool Do(float fdeltaTime)
	{
		m_pTarget.SetAnimationState(m_eWrapMode);
		return true;
	}
}
