/*
 * Prepares a 3D effect sound on the target's transform when the event is created, and plays it on
 * the first Do.
 */
using System;
using Boo.Lang.Runtime;

[Serializable]
public class cBattleEventPlaySound : cBattleAnimationEvent
{
	private cBattleCharacter m_pTarget;

	private c3DSound m_Sound;

	public cBattleEventPlaySound(
		cBattleCharacter pTarget,
		string szSound)
	{
		m_pTarget = pTarget;
		// With no target or no target object, m_Sound stays null and Do only reports done.
		if (m_pTarget != null && m_pTarget.GetObject())
		{
			m_Sound = main.g_BattleSceneManager.GetSoundMgr().Play3DEffectSound(szSound, m_pTarget.GetObject().transform, false);
		}
	}

	public override bool Do(float fdeltaTime)
	{
		if (m_Sound != null)
		{
			m_Sound.Play();
		}
		return true;
	}
}
