/*
 * Walks one team back to a set of start positions, steering by slot 4. When the team arrives,
 * every character in it has HP set to 0 and the event reports done.
 */
using System;
using UnityEngine;

[System.Serializable]
public class cBattleEventAleBack :cBattleAnimationEvent
{
    public cBattleTeam m_pMoveTeam = null;
    public Vector3[] m_v3BackPos = null;
    public float fMoveSpeed = 5;
    public bool m_bStart = false;
    public cBattleEventAleBack(cBattleTeam pTeam, Vector3[] v3BackPos)
    {
        m_pMoveTeam = pTeam;
        m_v3BackPos = v3BackPos;
    }

    public virtual void PlayAnimation(cBattleTeam pTeam, string szAnimation, float fSpeed)
    {
        for (int j = 0; j < cBattleSceneDefine.s_iMaxTeamCount; j++)
        {
            cBattleCharacter pCharacter = pTeam.GetCharacter(j);
            if (pCharacter != null)
            {
                if (pCharacter.GetObject().animation.IsPlaying(szAnimation))
                    pCharacter.GetObject().animation.Stop();
                pCharacter.GetObject().animation.CrossFade(szAnimation);
                foreach (AnimationState iter in pCharacter.GetObject().animation)
                    iter.speed = fSpeed;


                // Alongside the clip, the team is turned: index 0 gets the right-team rotation and
                // any other index the left-team one.
                if (pTeam.GetIndex() == 0)
                    pTeam.SetRotate(cBattleSceneDefine.GetRightTeamRotate());
                else
                    pTeam.SetRotate(cBattleSceneDefine.GetLeftTeamRotate());
            }
        }
    }

    /// <summary>
    /// Returns true when slot 4 is within 1 unit of its target. Example: 1.05 away with a step of 5
    /// × 0.02 = 0.1; since 1.05 − 0.1 &lt; 1, the team moves only 0.05, lands exactly 1 away and
    /// goes idle.
    /// </summary>
    public virtual bool UpdateMove(cBattleTeam pTeam, Vector3[] v3BackPos, float fdeltaTime)
    {
        Vector3 v3Dir = (v3BackPos[4] - pTeam.GetPosition(4));
        float fDis = v3Dir.magnitude;
        if (fDis > 1)
        {
            v3Dir.Normalize();
            Vector3 v3DeletaMove = v3Dir * fdeltaTime * fMoveSpeed;
            float fMoveDis = v3DeletaMove.magnitude;
            if (fDis - fMoveDis < 1)//直接到达目的地，位置限制
            {
                v3DeletaMove.Normalize();
                v3DeletaMove *= (fDis - 1);
                pTeam.Move(v3DeletaMove);
                PlayAnimation(pTeam, "idle", 1);
                return true;
            }
            else
                pTeam.Move(v3DeletaMove);
        }
        else
        {
            return true;
        }
        return false;
    }
    public override bool Do(float fdeltaTime)
    {
        // The walk clip at double speed is started only on the first call.
        if (!m_bStart)
        {
            m_bStart = true;
            PlayAnimation(m_pMoveTeam, "walk", 2);
        }

        bool bMove = UpdateMove(m_pMoveTeam, m_v3BackPos, fdeltaTime);
        if (bMove)
        {
            // HP is cleared only on the frame the move completes, for every occupied slot.
            for (int i = 0; i < cBattleSceneDefine.s_iMaxTeamCount; i++)
            {
                cBattleCharacter pChar = m_pMoveTeam.GetCharacter(i);
                if (pChar != null)
                    pChar.m_iHP = 0;
            }
        }

        return bMove;
    }
}
