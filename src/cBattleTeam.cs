/*
 * Keeps one battle side: a cloned array of slot positions, the characters standing in them, and
 * the facing used when spawning. Characters are placed with SetCharacter, driven each frame by
 * Update, shifted by Move and released by Destroy. All of these share the m_pCharacter array,
 * which Destroy sets to null and SetCharacter recreates. Team 0 that is neither hero nor alliance
 * takes its characters from main.g_BattleCharacterPool and releases them with DestroyOther, while
 * every other team builds and destroys its own. Slot 7's position anchors the optional centre
 * object, and slot 9 spawns with the pet rotation.
 */
using System;
using UnityEngine;

[System.Serializable]
public class cBattleTeam
{
    private int                 m_iTeamIndex    ;
    private Vector3[]           m_v3Position    ;
    /// <summary>
    /// Sized to s_iMaxCreatureCount; a null slot is empty, and the whole array is null between
    /// Destroy and the next SetCharacter.
    /// </summary>
    private cBattleCharacter[]  m_pCharacter    = new cBattleCharacter[cBattleSceneDefine.s_iMaxCreatureCount];
    private Quaternion          m_qRotate       ;
    private Quaternion          m_qPetRotate    ;
    private GameObject          m_CenterObj     ;
    /// <summary>
    /// Sum of every Move offset since construction or the last SetPosition(Vector3[]); e.g.
    /// Move((1,0,0)) then Move((0,0,2)) gives (1,0,2).
    /// </summary>
    private Vector3             m_v3TotalMove   ;
    /// <summary>
    /// Recomputed by Update: true when no slot held a character as that Update began.
    /// </summary>
    private bool                m_bDead         ;
    private bool                m_bHero         ;
    private bool                m_bAlliance     ;

    public cBattleTeam(int iTeamIndex, Vector3[] v3Position, Quaternion qRotate)
    {
        m_iTeamIndex    = iTeamIndex;
        // Cloned so that later SetPosition and Move calls don't write into the caller's array.
        m_v3Position    = v3Position.Clone() as Vector3[];
        m_qRotate       = qRotate;
        m_v3TotalMove   = Vector3.zero;
    }

    /// <summary>
    /// Only this constructor sets m_qPetRotate, which SetCharacter uses for slot 9; the others
    /// leave it at the default quaternion.
    /// </summary>
    public cBattleTeam(int iTeamIndex, Vector3[] v3Position, Quaternion qRotate, Quaternion qPetRotate)
    {
        m_iTeamIndex    = iTeamIndex;
        m_v3Position    = v3Position.Clone() as Vector3[];
        m_qRotate       = qRotate;
        m_qPetRotate    = qPetRotate;
        m_v3TotalMove   = Vector3.zero;
    }

    /// <summary>
    /// iMode 1 marks an alliance team with the given positions; iMode 2 marks a hero team whose
    /// nine slots all start at v3Position[0].
    /// </summary>
    public cBattleTeam(int iTeamIndex, Vector3[] v3Position, Quaternion qRotate, int iMode)
    {
        if(iMode == 1)
        {
            m_iTeamIndex    = iTeamIndex;
            m_v3Position    = v3Position.Clone() as Vector3[];
            m_qRotate       = qRotate;
            m_v3TotalMove   = Vector3.zero;
            m_bAlliance     = true;
        }
        else if(iMode == 2)
        {
            m_iTeamIndex    = iTeamIndex;
            // Nine entries, so slots 0 to 8 are the indices this team's position array accepts.
            m_v3Position    = new Vector3[9];
            for(int i = 0; i < 9; i++)
                m_v3Position[i] = v3Position[0];
            m_qRotate       = qRotate;
            m_v3TotalMove   = Vector3.zero;
            m_bHero         = true;
        }
    }

    /// <summary>
    /// Created lazily at slot 7's position; Update then keeps it on slot 7, and Destroy removes it.
    /// </summary>
    public virtual GameObject GetCenterObj()
    {
        if(m_CenterObj == null)
        {
            m_CenterObj = new GameObject();
            m_CenterObj.transform.position = m_v3Position[7];
        }
        return m_CenterObj;
    }

    public virtual void Destroy()
    {
        if(m_pCharacter != null)
        {
            for(int i = 0; i < cBattleSceneDefine.s_iMaxCreatureCount; i++)
            {
                // Same test as SetCharacter: pooled characters go back through DestroyOther, and
                // the rest are destroyed.
                if(m_iTeamIndex == 0 && !m_bHero && !m_bAlliance)
                {
                    if(m_pCharacter[i] != null)
                        m_pCharacter[i].DestroyOther();
                }
                else if(m_pCharacter[i] != null)
                {
                    m_pCharacter[i].Destroy();
                }
            }
        }
        m_pCharacter = null;
        // The pool is disabled for any non-hero, non-alliance team, whatever its index.
        if(!m_bHero && !m_bAlliance)
            main.g_BattleCharacterPool.Disable();
        if(m_CenterObj != null)
        {
            UnityEngine.Object.Destroy(m_CenterObj);
            m_CenterObj = null;
        }
    }

    public virtual int GetIndex()
    {
        return m_iTeamIndex;
    }

    /// <summary>
    /// iPosition indexes both the character array and the position array, so it must be valid for
    /// both.
    /// </summary>
    public virtual void SetCharacter(string szModel, int iPosition)
    {
        if(m_pCharacter == null)
            m_pCharacter = new cBattleCharacter[cBattleSceneDefine.s_iMaxCreatureCount];

        // Slot 9 faces by the pet rotation; every other slot faces by the team rotation.
        Vector3 v3Rotate = (iPosition == 9) ? m_qPetRotate.eulerAngles : m_qRotate.eulerAngles;
        if(m_iTeamIndex == 0 && !m_bHero && !m_bAlliance)
            m_pCharacter[iPosition] = main.g_BattleCharacterPool.GetCharacter(szModel, m_iTeamIndex, iPosition, m_v3Position[iPosition], v3Rotate);
        else
            m_pCharacter[iPosition] = new cBattleCharacter(szModel, m_iTeamIndex, iPosition, m_v3Position[iPosition], v3Rotate);

        // The flags are copied after the character is obtained, so a pooled character also takes
        // this team's flags.
        m_pCharacter[iPosition].m_bHero     = m_bHero;
        m_pCharacter[iPosition].m_bAlliance = m_bAlliance;
    }

    public virtual cBattleCharacter GetCharacter(int iPositionIndex)
    {
        // Null for an empty slot and for every slot after Destroy.
        if(m_pCharacter == null || m_pCharacter[iPositionIndex] == null)
            return null;
        return m_pCharacter[iPositionIndex];
    }

    public virtual Vector3 GetPosition(int iPositionIndex)
    {
        return m_v3Position[iPositionIndex];
    }

    public virtual void SetPosition(int iPositionIndex, Vector3 vPos)
    {
        m_v3Position[iPositionIndex] = vPos;
    }

    /// <summary>
    /// Replaces all positions and resets the accumulated move, so GetTotalMove counts only from
    /// here.
    /// </summary>
    public virtual void SetPosition(Vector3[] v3Position)
    {
        m_v3Position    = v3Position.Clone() as Vector3[];
        m_v3TotalMove   = Vector3.zero;
    }

    public virtual void Move(Vector3 v3Move)
    {
        // Walks only the first s_iMaxTeamCount slots. A dead character's object stays put, but its
        // stored slot position still shifts, so a later SetCharacter in that slot places the new
        // character at the moved spot.
        for(int i = 0; i < cBattleSceneDefine.s_iMaxTeamCount; i++)
        {
            if(m_pCharacter != null && m_pCharacter[i] != null && !m_pCharacter[i].IsDead())
                m_pCharacter[i].GetObject().transform.position = m_pCharacter[i].GetObject().transform.position + v3Move;
            m_v3Position[i] = m_v3Position[i] + v3Move;
        }
        m_v3TotalMove += v3Move;
    }

    public virtual Vector3 GetTotalMove()
    {
        return m_v3TotalMove;
    }

    /// <summary>
    /// m_qPetRotate is left unchanged, and only the first s_iMaxTeamCount slots are turned.
    /// </summary>
    public virtual void SetRotate(Quaternion qRotate)
    {
        m_qRotate = qRotate;
        if(m_pCharacter != null)
        {
            for(int i = 0; i < cBattleSceneDefine.s_iMaxTeamCount; i++)
            {
                if(m_pCharacter[i] != null)
                    m_pCharacter[i].SetRotate(qRotate.eulerAngles);
            }
        }
    }

    public virtual void Show()
    {
        if(m_pCharacter != null)
        {
            for(int i = 0; i < cBattleSceneDefine.s_iMaxCreatureCount; i++)
            {
                if(m_pCharacter[i] != null)
                    m_pCharacter[i].SetVisible(true);
            }
        }
    }

    public virtual bool IsDead()
    {
        return m_bDead;
    }

    public virtual void Update(float fDeltaTime)
    {
        // Any occupied slot clears this flag before its Update runs, so a team whose last
        // character is removed this frame still reads alive until the next Update.
        m_bDead = true;
        if(m_pCharacter != null)
        {
            for(int i = 0; i < cBattleSceneDefine.s_iMaxCreatureCount; i++)
            {
                if(m_pCharacter[i] == null)
                    continue;
                m_bDead = false;
                // A true return means the character is finished: it is released the same way
                // Destroy releases it, and its slot is cleared.
                if(m_pCharacter[i].Update(fDeltaTime))
                {
                    if(m_iTeamIndex == 0 && !m_bHero && !m_bAlliance)
                        m_pCharacter[i].DestroyOther();
                    else
                        m_pCharacter[i].Destroy();
                    m_pCharacter[i] = null;
                }
            }
        }
        if(m_CenterObj != null)
            m_CenterObj.transform.position = m_v3Position[7];
    }
}
