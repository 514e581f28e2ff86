/*
 * Builds the battle animations for one alliance battle area. Each factory method wraps one or more
 * events in a single event group, adds that group to a new animation and returns it. The move,
 * attack, retreat, effect and delay steps are each built separately, so a caller can queue them in
 * whatever order the battle needs. The attack step works out its damage totals and timing from the
 * round info it is given.
 */
using System;
using UnityEngine;

[System.Serializable]
public class cAllianceBattleAniFactory
{
    public cAllianceBattleAniFactory()
    {
    }

    /// <summary>
    /// Adds one move event for each team, each aimed at the other, to the same group. The two teams
    /// therefore close in on each other from both sides.
    /// </summary>
    public static cBattleAnimation CreateMoveAnimation(cBattleTeam pTeamAtk, cBattleTeam pTeamDef)
    {
        cBattleAnimation pAni = new cBattleAnimation();
        cBatleEventGroup pAniPart = new cBatleEventGroup();

        cBattleAnimationEvent pMove1 = new cBattleEventAleMove(pTeamAtk, pTeamDef);
        pAniPart.m_aDoEvent.Add(pMove1);

        cBattleAnimationEvent pMove2 = new cBattleEventAleMove(pTeamDef, pTeamAtk);
        pAniPart.m_aDoEvent.Add(pMove2);


        pAni.m_aDoEventGroup.Add(pAniPart);

        return pAni;
    }


    /// <summary>
    /// Whichever of the two teams equals pInfo.pMyTeam goes in as the attacking side. The attack
    /// event then reads its round events from that team's point of view.
    /// </summary>
    public static cBattleAnimation CreateAtkAnimation(cBattleTeam pTeamAtk, cBattleTeam pTeamDef, cBattleAnimationInfo pInfo, cAllianceBattleArea Area)
    {
        cBattleAnimation pAni = new cBattleAnimation();
        cBatleEventGroup pAniPart1 = new cBatleEventGroup();

        cBattleAnimationEvent pAtk = null;

        if (pInfo.pMyTeam == pTeamAtk)
            pAtk = new cBattleEventAleAtk(pTeamAtk, pTeamDef, pInfo, Area);
        else
            pAtk = new cBattleEventAleAtk(pTeamDef, pTeamAtk, pInfo, Area);
        pAniPart1.m_aDoEvent.Add(pAtk);

        pAni.m_aDoEventGroup.Add(pAniPart1);

        return pAni;
    }


    /// <summary>
    /// The flags choose which side retreats. The left team returns to the area's attacker start
    /// positions and the right team to the defender start positions. If both flags are false, the
    /// group is still added but holds no events.
    /// </summary>
    public static cBattleAnimation CreateBackAnimation(cBattleTeam pTeamA, cBattleTeam pTeamD, cAllianceBattleArea pArea,
        bool bBackL, bool bBackR)
    {
        cBattleAnimation pAni = new cBattleAnimation();
        cBatleEventGroup pAniGroup = new cBatleEventGroup();

        if (
        bBackL)
        {
            cBattleAnimationEvent pBack = new cBattleEventAleBack(pTeamA, pArea.v3AtkerInitPos);
            pAniGroup.m_aDoEvent.Add(pBack);
        }
        if (bBackR)
        {
            cBattleAnimationEvent pBack = new cBattleEventAleBack(pTeamD, pArea.v3DeferInitPos);
            pAniGroup.m_aDoEvent.Add(pBack);
        }
        pAni.m_aDoEventGroup.Add(pAniGroup);

        return pAni;
    }
    /// <summary>
    /// The only event is a plain base event whose start time is set to 0.08.
    /// </summary>
    public static cBattleAnimation CreateDelayAnimation()
    {
        cBattleAnimation pAni = new cBattleAnimation();
        cBatleEventGroup pAniPart = new cBatleEventGroup();

        cBattleAnimationEvent pDelay = new cBattleAnimationEvent();
        pDelay.SetStartTime(0.08f);
        pAniPart.m_aDoEvent.Add(pDelay);

        pAni.m_aDoEventGroup.Add(pAniPart);

        return pAni;
    }

    /// <summary>
    /// Shows the given prefab effect on the given team.
    /// </summary>
    public static cBattleAnimation CreateEffectAnimation(cBattleTeam pTeam, cBattlePrefab pEffect)
    {
        cBattleAnimation pAni = new cBattleAnimation();
        cBatleEventGroup pAniPart = new cBatleEventGroup();

        cBattleAnimationEvent pAtkSound = new cBattleEventAleEffect(pTeam,pEffect);
        pAniPart.m_aDoEvent.Add(pAtkSound);

        pAni.m_aDoEventGroup.Add(pAniPart);

        return pAni;
    }
}
