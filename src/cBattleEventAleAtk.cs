/*
 * Plays one attack exchange between two teams and applies its results. The constructor sums the
 * damage and heal values from the round events, split by side, and sets the timing windows. Damage
 * against the defenders above a tenth of their total max HP stretches those windows. On each
 * frame, Do advances the clock. When the defenders took damage, EffectUpdate pushes both teams
 * along the line between them and then eases them back, and the effect follows the defenders.
 * Damage and heal boards appear once their times pass. At the end, damage is taken off HP and both
 * teams go idle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class cBattleEventAleAtk : cBattleAnimationEvent
{
    /// <summary>
    /// Pause between repeated pushes. It also feeds the total lifetime and the board times when
    /// more than one push is planned.
    /// </summary>
    [NonSerialized]
    public static float s_fStopTime = 0;
    /// <summary>
    /// Time-scale step per extra push. With a push count of 1 the scale is (1 + 0)/1 = 1, so it has
    /// no effect.
    /// </summary>
    [NonSerialized]
    public static float s_fAddTimeScale = 1;
    /// <summary>
    /// Extra time after the last push before the event ends.
    /// </summary>
    [NonSerialized]
    public static float s_fEndTime = 0.05f;
    public cBattleTeam m_pAtkTeam = null;
    public cBattleTeam m_pDefTeam = null;
    public cBattlePrefab m_pEffect = null;
    public cAllianceBattleArea m_Area = null;
    //伤血数字  
    public int m_iAllDamageM = -1;
    public int m_iAllDamageE = -1;
    public int m_iAllHealM = -1;
    public int m_iAllHealE = -1;
    /// <summary>
    /// Filled in step with m_aAllDamage, one entry per damage or heal event, so the same index
    /// pairs a character with its value.
    /// </summary>
    public List<cBattleCharacter> m_pAllChar = new List<cBattleCharacter>();
    public List<int> m_aAllDamage = new List<int>();

    public float m_fTimePass = 0;
    public float m_fLiveTime = 0;
    public float m_fMoveStartTime = 0;
    public float m_fPushOnceTime = 0;

    /// <summary>
    /// 0 means pushing, 1 means easing back and 2 means settled. It starts at 2, so the first frame
    /// of the push window triggers EffectReady.
    /// </summary>
    public int m_iMoving = 2;
    public bool bDamageShowed = false;
    public bool bHealShowed = false;
    /// <summary>
    /// Distance between position slot 1 of the two start layouts. It caps how far the attacker team
    /// may drift from where it started.
    /// </summary>
    public float fMaxMoveDis = 0;
    public int m_iPushCount = 1;


    public float fMoveSpeed = 15;
    public float fMoveAcc = 50;
    public float fBackSpeed = 0.8f;


    public float m_fShowDamageTime = 0.02f;
    public float m_fShowHealTime = 0.08f;
    public float m_fMoveTime = 0.11f;
    public float m_fBackTime = 0.16f;


    public cBattleEventAleAtk(cBattleTeam pTeamAtk, cBattleTeam pTargetTeam, cBattleAnimationInfo pInfo, cAllianceBattleArea Area)
    {
        m_pAtkTeam = pTeamAtk;
        m_pDefTeam = pTargetTeam;
        // A team index of 1 takes the area's left attack effect. Any other index takes the right
        // one.
        if (m_pAtkTeam.GetIndex() == 1)
            m_pEffect = Area.m_EffectAtkL;
        else
            m_pEffect = Area.m_EffectAtkR;
        m_Area = Area;
        fMaxMoveDis = (m_Area.v3AtkerInitPos[1] - m_Area.v3DeferInitPos[1]).magnitude;

        // Sums the max HP of every occupied slot in the target team. The sum is the baseline for
        // the heavy-hit test below.
        int iSunHP = 0;
        for (int i = 0; i < cBattleSceneDefine.s_iMaxTeamCount; i++)
        {
            cBattleCharacter pChar = pTargetTeam.GetCharacter(i);
            if (pChar != null)
                iSunHP += pChar.m_iMaxHP;
        }

        if (null != pInfo.aBattleEvent)
        {
            int iCount = pInfo.aBattleEvent.Count;
            for (int i = 0; i < iCount; ++i)
            {
                // An event counts for this team when its team number equals the attacker's index.
                // Otherwise it is credited to the target team, and its iPosition picks the
                // character.
                if ((pInfo.aBattleEvent[i] as cBattleRoundEvent).iEventID == eBattleRoundEventType.eDamage || (pInfo.aBattleEvent[i] as cBattleRoundEvent).iEventID == eBattleRoundEventType.eNormalDamage)
                {
                    if ((int)(pInfo.aBattleEvent[i] as cBattleRoundEvent).iTeam == pTeamAtk.GetIndex())
                    {
                        if (m_iAllDamageM < 0)
                            m_iAllDamageM = 0;

                        m_iAllDamageM += (pInfo.aBattleEvent[i] as cBattleRoundEvent).iValue;
                        m_pAllChar.Add(pTeamAtk.GetCharacter((pInfo.aBattleEvent[i] as cBattleRoundEvent).iPosition));
                    }
                    else
                    {
                        if (m_iAllDamageE < 0)
                            m_iAllDamageE = 0;

                        m_iAllDamageE += (pInfo.aBattleEvent[i] as cBattleRoundEvent).iValue;
                        m_pAllChar.Add(pTargetTeam.GetCharacter((pInfo.aBattleEvent[i] as cBattleRoundEvent).iPosition));
                    }

                    m_aAllDamage.Add((pInfo.aBattleEvent[i] as cBattleRoundEvent).iValue);
                }
                else if ((pInfo.aBattleEvent[i] as cBattleRoundEvent).iEventID == eBattleRoundEventType.eHeal)
                {
                    if ((int)(pInfo.aBattleEvent[i] as cBattleRoundEvent).iTeam == pTeamAtk.GetIndex())
                    {
                        if (m_iAllHealM < 0)
                            m_iAllHealM = 0;

                        m_iAllHealM += (pInfo.aBattleEvent[i] as cBattleRoundEvent).iValue;
                        m_pAllChar.Add(pTeamAtk.GetCharacter((pInfo.aBattleEvent[i] as cBattleRoundEvent).iPosition));
                    }
                    else
                    {
                        if (m_iAllHealE < 0)
                            m_iAllHealE = 0;

                        m_iAllHealE += (pInfo.aBattleEvent[i] as cBattleRoundEvent).iValue;
                        m_pAllChar.Add(pTargetTeam.GetCharacter((pInfo.aBattleEvent[i] as cBattleRoundEvent).iPosition));
                    }

                    // Heals are stored negated, so the end-of-event HP step can tell them apart
                    // from damage and skip them.
                    m_aAllDamage.Add(-(pInfo.aBattleEvent[i] as cBattleRoundEvent).iValue);
                }
            }
        }
        else
        {
            m_fTimePass = m_fLiveTime;//没事件时快速播放  
            m_fLiveTime = 0;
        }

        m_iPushCount = 1;
        // Example: target max HP summing to 1000 and 150 damage taken, which is more than 100.
        // Move speed goes from 15 to 26.25, move time from 0.11 to 0.1925 and back time from 0.16
        // to 0.2425.
        if (m_iAllDamageE > iSunHP*0.1f)
        {
            float fLimitTime = 0.75f;
            fMoveSpeed += fMoveSpeed * fLimitTime;
            m_fLiveTime += m_fLiveTime * fLimitTime;

            m_fShowDamageTime += m_fShowDamageTime * fLimitTime;
            m_fShowHealTime += m_fShowHealTime * fLimitTime;

            // Back time must grow before move time, because it adds 0.75 of the original move
            // time. This keeps the gap between them at 0.05.
            m_fBackTime += m_fMoveTime * fLimitTime;
            m_fMoveTime += m_fMoveTime * fLimitTime;

            m_iPushCount = 1;
        }

        int iChangeTimeCount = m_iPushCount - 1;

        // With one push, iChangeTimeCount is 0 and the scale is 1. The lines that follow then
        // leave the times as they are, apart from lifetime.
        float fTimeScale = (1 + iChangeTimeCount * s_fAddTimeScale) / m_iPushCount;
        m_fMoveTime *= fTimeScale;
        m_fBackTime *= fTimeScale;
        m_fPushOnceTime = m_fBackTime;
        m_fShowDamageTime *= fTimeScale;
        m_fShowHealTime *= fTimeScale;
        // Lifetime is the push count times back time plus pauses plus the end tail. Example: 1 ×
        // 0.16 + 0 + 0.05 = 0.21, or 0.2925 after the heavy-hit stretch.
        m_fLiveTime = m_iPushCount * m_fBackTime + iChangeTimeCount * s_fStopTime + s_fEndTime;
        m_fShowDamageTime += iChangeTimeCount * (m_fBackTime + s_fStopTime * 0.5f);
        m_fShowHealTime += iChangeTimeCount * (m_fBackTime + s_fStopTime * 0.5f);
    }


    /// <summary>
    /// Skips dead and empty slots. A clip already playing is stopped first so CrossFade restarts
    /// it. Every clip state then gets the given speed, and a negative speed plays the clip
    /// backwards.
    /// </summary>
    public virtual void PlayAnimation(cBattleTeam pTeam, string szAnimation, float fSpeed)
    {
        for (int j = 0; j < cBattleSceneDefine.s_iMaxTeamCount; j++)
        {
            cBattleCharacter pCharacter = pTeam.GetCharacter(j);
            if (pCharacter != null && !pCharacter.IsDead())
            {
                if (pCharacter.GetObject().animation.IsPlaying(szAnimation))
                    pCharacter.GetObject().animation.Stop();
                pCharacter.GetObject().animation.CrossFade(szAnimation);
                foreach (AnimationState iter in pCharacter.GetObject().animation)
                    iter.speed = fSpeed;
            }
        }
    }
    /// <summary>
    /// Activates the effect and restarts the default clip of each Animation found under it.
    /// </summary>
    public virtual void ReplayEffect(cBattlePrefab pEffect)
    {
        pEffect.GetObject().SetActive(true);
        Animation[] aniPlayer = pEffect.GetObject().GetComponentsInChildren<Animation>();
        for (int i = 0; i < aniPlayer.Length; ++i)
        {
            Animation uiPlayer = (Animation)(aniPlayer[i]);
            string sUIAnimationName = uiPlayer.clip.name;
            uiPlayer.Stop();
            uiPlayer.CrossFade(sUIAnimationName);
        }
    }
    /// <summary>
    /// The attacker walks forward at double speed, while the defender plays walk reversed, as if
    /// pushed back.
    /// </summary>
    public virtual void EffectReady()
    {
        if (m_iPushCount == 1)
            ReplayEffect(m_pEffect);
        PlayAnimation(m_pAtkTeam, "walk", 2);
        PlayAnimation(m_pDefTeam, "walk", -2);
    }

    /// <summary>
    /// Runs only when the defenders took damage. The team speed grows by fMoveAcc each second, so
    /// later frames move farther.
    /// </summary>
    public virtual void EffectUpdate(float fdeltaTime)
    {
        if (m_iAllDamageE > 0)
        {
            fMoveSpeed += fMoveAcc * fdeltaTime;
            if (m_fTimePass <= m_fMoveTime)
            {
                if (m_fTimePass >= m_fMoveStartTime)
                {
                    if (m_iMoving != 0)
                    {
                        m_iMoving = 0;
                        EffectReady();
                    }

                    // The direction runs from the attacker's slot 7 to the defender's slot 7. Both
                    // teams get the same step, so their spacing stays the same.
                    Vector3 v3Dir = (m_pDefTeam.GetPosition(7) - m_pAtkTeam.GetPosition(7));
                    v3Dir.Normalize();
                    Vector3 v3DeletaMove = v3Dir * fdeltaTime * fMoveSpeed;
                    // A step is skipped if it would carry the attacker's total move past
                    // fMaxMoveDis.
                    if ((m_pAtkTeam.GetTotalMove() + v3DeletaMove).magnitude <= fMaxMoveDis)
                    {
                        m_pAtkTeam.Move(v3DeletaMove);
                        m_pDefTeam.Move(v3DeletaMove);
                    }
                }
            }
            else if (m_fTimePass < m_fBackTime)
            {
                // Easing back uses the reversed direction at 0.8 of the current speed, with the
                // same distance cap.
                if (m_iMoving != 1)
                    m_iMoving = 1;

                Vector3 v3Dir = (m_pDefTeam.GetPosition(7) - m_pAtkTeam.GetPosition(7));
                v3Dir.Normalize();
                Vector3 v3DeletaMove = -v3Dir * fdeltaTime * fMoveSpeed * fBackSpeed;
                if ((m_pAtkTeam.GetTotalMove() + v3DeletaMove).magnitude <= fMaxMoveDis)
                {
                    m_pAtkTeam.Move(v3DeletaMove);
                    m_pDefTeam.Move(v3DeletaMove);
                }
            }
            else
            {
                // Once past back time, both teams return to normal-speed walk, only once, on
                // entering state 2.
                if (m_iMoving != 2)
                {
                    m_iMoving = 2;
                    PlayAnimation(m_pAtkTeam, "walk", 1);
                    PlayAnimation(m_pDefTeam, "walk", 1);
                }

                // Further pushes move the start, move and back windows forward by one push plus
                // the pause.
                if (m_iPushCount > 1)
                {
                    --m_iPushCount;
                    m_fMoveStartTime += m_fPushOnceTime + s_fStopTime;
                    m_fMoveTime += m_fPushOnceTime + s_fStopTime;
                    m_fBackTime += m_fPushOnceTime + s_fStopTime;
                }
            }
        }

        // The effect follows the defender's slot 4 every frame.
        if(m_pEffect != null)
            m_pEffect.GetObject().transform.position = m_pDefTeam.GetPosition(4);
    }
    /// <summary>
    /// Returns true once lifetime has passed. The early return keeps the end-of-event steps from
    /// running twice.
    /// </summary>
    public override bool Do(float fdeltaTime)
    {
        if (m_fTimePass >= m_fLiveTime)
            return true;

        m_fTimePass += fdeltaTime;
        if (m_iAllDamageE > 0)
            EffectUpdate(fdeltaTime);

        // Shows a damage board for each side with a total of 0 or more. The battle form, if open,
        // gets all four totals as they stand, -1 included.
        if (m_fTimePass >= m_fShowDamageTime && !bDamageShowed)
        {
            if (m_iAllDamageM >= 0)
                main.g_BattleSceneManager.GetAleDamageBoardMgr().NewDamageBoard(m_pAtkTeam, m_iAllDamageM);
            if (m_iAllDamageE >= 0)
                main.g_BattleSceneManager.GetAleDamageBoardMgr().NewDamageBoard(m_pDefTeam, m_iAllDamageE);
            bDamageShowed = true;

            if (main.g_DesktopGame)
            {
                cGUIForm pForm = ((cGUIDesktop)(main.g_DesktopGame)).GetForm(typeof(cFormAleBattleScene));
                if (pForm != null)
                {
                    (pForm as cFormAleBattleScene).OnDamage(m_Area.m_iAreaIndex, m_pAtkTeam.GetIndex(), m_iAllDamageM);
                    (pForm as cFormAleBattleScene).OnDamage(m_Area.m_iAreaIndex, m_pDefTeam.GetIndex(), m_iAllDamageE);
                    (pForm as cFormAleBattleScene).OnHeal(m_Area.m_iAreaIndex, m_pAtkTeam.GetIndex(), m_iAllHealM);
                    (pForm as cFormAleBattleScene).OnHeal(m_Area.m_iAreaIndex, m_pDefTeam.GetIndex(), m_iAllHealE);
                }
            }
        }

        // Heal boards follow their own, later show time, using the same -1 check.
        if (m_fTimePass >= m_fShowHealTime && !bHealShowed)
        {
            if (m_iAllHealM >= 0)
                main.g_BattleSceneManager.GetAleDamageBoardMgr().NewHealBoard(m_pAtkTeam, m_iAllHealM);
            if (m_iAllHealE >= 0)
                main.g_BattleSceneManager.GetAleDamageBoardMgr().NewHealBoard(m_pDefTeam, m_iAllHealE);
            bHealShowed = true;
        }


        // Takes each damage value off its character's HP. Heal entries (negative) and missing
        // characters are skipped. Both teams then go idle and the effect is hidden.
        if (m_fTimePass >= m_fLiveTime)
        {
            int iCount = m_pAllChar.Count;
            for(int index=0;index < iCount;++index)
            {
                if (m_pAllChar[index] == null || m_aAllDamage[index] < 0)
                    continue;

                m_pAllChar[index].m_iHP -= m_aAllDamage[index];
            }

            PlayAnimation(m_pAtkTeam, "idle", 1);
            PlayAnimation(m_pDefTeam, "idle", 1);
            m_pEffect.GetObject().SetActive(false);
            return true;
        }
        return false;
    }
}
