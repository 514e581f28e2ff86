/*
 * Shows a prefab effect on a team for 1.5 seconds. On the first call the effect is turned on,
 * placed at the team's slot 4 and given its yaw. Later calls keep it on that slot and report done
 * once the lifetime passes.
 */
using System;
using UnityEngine;

[System.Serializable]
public class cBattleEventAleEffect : cBattleAnimationEvent
{
    private float m_fLiveTime = 1.5f;
    private float m_fTimePass = 0;
    private cBattleTeam m_pTeam = null;
    private bool m_bHasDo = false;
    private cBattlePrefab m_pEffect = null;
    private float m_fYawAngle = 0;
    public cBattleEventAleEffect(cBattleTeam pTeam, cBattlePrefab pEffect)
    {
        m_pTeam = pTeam;
        m_pEffect = pEffect;
        // Team index 0 gets a 180 degree yaw, so the effect faces the other way from other teams.
        if (pTeam.GetIndex() == 0)
            m_fYawAngle = 180;
        else
            m_fYawAngle = 0;

    }

    /// <summary>
    /// Turns the effect off when the event is destroyed.
    /// </summary>
    public override void Destroy()
    {
        m_pEffect.GetObject().SetActive(false);
    }
    public override bool Do(float fdeltaTime)
    {
        if (m_bHasDo)
        {
            m_fTimePass += fdeltaTime;
            m_pEffect.GetObject().transform.position = m_pTeam.GetPosition(4);
            // A negative lifetime would keep the event running with no end.
            if (m_fLiveTime >= 0 && m_fTimePass >= m_fLiveTime)
                return true;
        }
        else
        {
            m_pEffect.GetObject().SetActive(true);
            m_pEffect.GetObject().transform.position = m_pTeam.GetPosition(4);
            //朝向
            Quaternion qRotation = m_pEffect.GetObject().transform.rotation;
            // Only the y Euler angle is replaced; the x and z tilt of the effect stays as it was.
            Vector3 v3Euler = qRotation.eulerAngles;
            v3Euler.y = m_fYawAngle;
            qRotation.eulerAngles = v3Euler;
            m_pEffect.GetObject().transform.rotation = qRotation;

            m_bHasDo = true;
        }

        return false;
    }
}
