/*
 * Walks one team toward the other until it stops near the midpoint between them. Position slot 1
 * of each team is the reference. The first call shows the team and starts its walk clip, and each
 * later call moves it by speed times frame time.
 */
using System;
using UnityEngine;

[System.Serializable]
public class cBattleEventAleMove :cBattleAnimationEvent
{
    /// <summary>
    /// The closest the moving team's slot 1 may get to the midpoint.
    /// </summary>
    [NonSerialized]
    public static float m_fMinDistance = 1.8f;
    public cBattleTeam m_pMoveTeam = null;
    public cBattleTeam m_pTargetTeam = null;
    public float fMoveSpeed = 7.5f;
    public bool m_bStart = false;

    public cBattleEventAleMove(cBattleTeam pTeamMove, cBattleTeam pTargetTeam)
    {
        m_pMoveTeam = pTeamMove;
        m_pTargetTeam = pTargetTeam;
    }

    public virtual void PlayAnimation(string szAnimation, float fSpeed)
    {
        for (int j = 0; j < cBattleSceneDefine.s_iMaxTeamCount; j++)
        {
            cBattleCharacter pCharacter = m_pMoveTeam.GetCharacter(j);
            if (pCharacter != null)
            {
                if (pCharacter.GetObject().animation.IsPlaying(szAnimation))
                    pCharacter.GetObject().animation.Stop();
                pCharacter.GetObject().animation.CrossFade(szAnimation);
                foreach (AnimationState iter in pCharacter.GetObject().animation)
                    iter.speed = fSpeed;
            }
        }
    }
    public override bool Do(float fdeltaTime)
    {
        if (!m_bStart)
        {
            m_pMoveTeam.Show();
            m_bStart = true;
            PlayAnimation("walk",2);
        }

        // The midpoint is worked out again each frame. Because the other team may also be moving,
        // the target shifts as both close in.
        Vector3 v3TargetPos = (m_pTargetTeam.GetPosition(1) +m_pMoveTeam.GetPosition(1))/2;
        Vector3 v3Dir = (v3TargetPos - m_pMoveTeam.GetPosition(1)) ;
        Vector3 pp1 = m_pTargetTeam.GetPosition(1);
        Vector3 pp2 = m_pMoveTeam.GetPosition(1);
        float fDis = v3Dir.magnitude;
        if (fDis > m_fMinDistance)
        {
            v3Dir.Normalize();
            Vector3 v3DeletaMove = v3Dir * fdeltaTime * fMoveSpeed;
            float fMoveDis = v3DeletaMove.magnitude;
            // Example: 1.9 from the midpoint with a step of 7.5 × 0.02 = 0.15. Since 1.9 − 0.15 <
            // 1.8, the team moves only 0.1, stops exactly 1.8 away and goes idle.
            if (fDis - fMoveDis < m_fMinDistance)//直接到达目的地，位置限制
            {
                v3DeletaMove.Normalize();
                v3DeletaMove *= (fDis - m_fMinDistance);
                m_pMoveTeam.Move(v3DeletaMove);
                PlayAnimation("idle", 1);
                return true;
            }
            else
                m_pMoveTeam.Move(v3DeletaMove);
        }
        else
        {
            return true;
        }
        return false;
    }

}
