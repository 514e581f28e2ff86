/*
 * Applies a skill-point change to a target in one step, using an animation that CalcSP prepares
 * when the event is created.
 */
using System;
using Boo.Lang.Runtime;

[Serializable]
public class cBattleEventAddSP : cBattleAnimationEvent
{
	private cBattleCharacter m_pTarget;

	private int m_iValue;

	private cBattleAnimation m_buff;

	private bool m_bHasDo;

	public cBattleEventAddSP(cBattleCharacter pTarget,
		int iValue)
	{
		m_pTarget = pTarget;
		m_iValue = iValue;
		m_buff = m_pTarget.CalcSP(m_iValue);
	}

	public override void Destroy()
	{
		// Once Do has passed the buff to AddSP, Destroy leaves it alone; only a buff that was
		// never applied is destroyed here.
		if (!m_bHasDo && m_buff != null)
		{
			m_buff.Destroy();
		}
	}

	public override bool Do(float fdeltaTime)
	{
		m_bHasDo = true;
		m_pTarget.AddSP(m_iValue, m_buff);
		return true;
	}
}
