/*
 * Moves the battle camera onto a skill-using character for a set time, switches to a second shot,
 * then resets it. The constructor decides whether the camera move may happen at all and picks both
 * camera configs by team and slot. Do first rolls a one-time random chance that can skip the
 * event. After that it locks camera changes, moves through the two shots and finally resets the
 * camera and unlocks it. The lock flag on the scene manager is shared state: it is set on the
 * first active step and cleared only when the reset runs.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class cBattleEventCamera : cBattleAnimationEvent
{
	private float m_fLiveTime;

	private float m_fLiveTime2;

	private float m_fTimePass;

	private cCameraConfig m_Camera1;

	private cCameraConfig m_Camera2;

	private bool m_bHasDo;

	private bool m_bHasDo2;

	private cBattleCharacter m_pTarget;

	private bool m_bAction;

	private bool m_bRandom;

	public cBattleEventCamera(
		cBattleCharacter pTarget,
		float fLiveTime,
		float fLiveTime2)
	{
		// m_bAction stays false for a null target and for the id ranges checked below, including a
		// check on the character at GetBattleCharacter(1, 4); Do then finishes at once.
		if (RuntimeServices.EqualityOperator(pTarget, null))
		{
			m_bAction = false;
		}
		else
		{
			var hero_id = UnityBuiltins.parseInt(pTarget.m_szHero);
			if ((hero_id >= 17401001) && (hero_id <= 17401999))
			{
				m_bAction = false;
			}
			else
			{
				var mob_id = UnityBuiltins.parseInt(pTarget.GetMobName());
				if (((mob_id >= 90601201) && (mob_id <= 90601205)) || ((mob_id >= 90602201) && (mob_id <= 90602205)))
				{
					m_bAction = false;
				}
				else
				{
					var someTarget = main.g_BattleSceneManager.GetBattleCharacter(1, 4);
					if (someTarget != null)
					{
						hero_id = UnityBuiltins.parseInt(someTarget.m_szHero);
						if ((hero_id >= 17401001) && (hero_id <= 17401999))
						{
							m_bAction = false;
							return;
						}
					}

					m_bAction = true;
					m_pTarget = pTarget;
					// Both times are divided by 1000, so 1500 becomes 1.5, which is compared with
					// the summed delta in Do.
					m_fLiveTime = fLiveTime / 1000;
					m_fLiveTime2 = fLiveTime2 / 1000;
					var nPosIndex = pTarget.GetPositionIndex();
					int iTeamIndex = pTarget.GetTeamIndex();
					// Team 0 uses the left-side skill cameras and any other team uses the right
					// side; the second shot always uses slot 9.
					if (iTeamIndex == 0)
					{
						m_Camera1 = cBattleSceneDefine.GetLeftSkillCamera(nPosIndex);
						m_Camera2 = cBattleSceneDefine.GetLeftSkillCamera(9);
					}
					else
					{
						m_Camera1 = cBattleSceneDefine.GetRightSkillCamera(nPosIndex);
						m_Camera2 = cBattleSceneDefine.GetRightSkillCamera(9);
					}
				}
			}
		}
	}

	public override bool Do(float fdeltaTime)
	{
		// The roll happens only on the first Do. Range(1, 100) on ints gives 1 to 99, so a
		// frequency of 100 always passes.
		if (!m_bRandom)
		{
			m_bRandom = true;
			UnityEngine.Random.seed = UnityEngine.Time.renderedFrameCount;
			var rand = UnityEngine.Random.Range(1, 100);
			var iFrequent = main.g_StringTable.GetInt("BattleCamTriggle");
			if ((main.g_PlayerProp.iChapter_Select == 1) || (main.g_PlayerProp.iChapter_Select == 2))
			{
				// For example, chapter 1 section 5 gives 15, so the frequency is 50. Chapter 2
				// section 4 gives 24, which keeps the string table value.
				var iSection = main.g_PlayerProp.iChapter_Select * 10 + main.g_PlayerProp.iSection_Select;
				if (iSection < 12)
				{
					iFrequent = 100;
				}
				else if (iSection < 24)
				{
					iFrequent = 50;
				}
			}

			if (rand > iFrequent)
			{
				return true;
			}
		}

		if (!m_bAction)
		{
			return true;
		}

		// With a negative first time, Do keeps returning false and never moves the camera.
		if (!(m_fLiveTime >= 0))
		{
			return false;
		}

		if (!m_bHasDo)
		{
			main.g_BattleSceneManager.SetCameraBySkill(m_pTarget, m_Camera1, 0.5f);
			main.g_BattleSceneManager.m_bLockChangeCamera = true;
			m_bHasDo = true;
		}

		// The reset is checked before the second shot, so if the second time is not later than the
		// first, m_Camera2 is never applied.
		if ((m_fTimePass += fdeltaTime) >= m_fLiveTime2)
		{
			main.g_BattleSceneManager.ResetCamera(m_pTarget);
			main.g_BattleSceneManager.m_bLockChangeCamera = false;
			return true;
		}

		if ((m_fTimePass >= m_fLiveTime) && !m_bHasDo2)
		{
			main.g_BattleSceneManager.SetCameraBySkill2(m_Camera2, 0.5f);
			m_bHasDo2 = true;
		}

		return false;
	}
}
