/*
 * Shows battle damage and heal numbers as floating digit images, and manages battle characters and
 * the pool that reuses them. A board is created on a team's center object and advanced by its
 * manager each frame. The manager destroys the board once its Update reports the end of its
 * lifetime. A character loads its mob prefab and applies its base pose when loading ends. Each
 * frame it ticks its buff animations, handles death and keeps its shadow under it. The pool keeps
 * one character per position index and reuses it when the mob name matches.
 */
using System.Collections;
using System;
using System.Text;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Boo.Lang.Runtime;

/// <summary>
/// One floating number: it pops in, settles, rises, fades and then reports its end. All instances
/// share the static digit textures, which the first instance creates.
/// </summary>
[Serializable]
public class cAllianceBattleDamageBoard : c3DBoardLayout
{
    /// <summary>
    /// Must hold only digit characters, because OnDraw parses each character on its own with
    /// int.Parse.
    /// </summary>
    private string m_szDamage;
    private bool m_bHeal;

    /// <summary>
    /// Seconds since creation, summed by Update; scale, upward drift and alpha are all derived from
    /// it.
    /// </summary>
    private float m_fTimePass;
    /// <summary>
    /// Upward drift in pixels; it only grows while time is past s_fScaleOutTime and up to
    /// m_fFadeOutTime.
    /// </summary>
    private float m_fOffsetY;
    private float m_fScale;

    /// <summary>
    /// Timeline in seconds: 0 to 0.25 grows 0.7 to 1.5, 0.25 to 0.35 shrinks to 1.0, 0.35 to 1.0
    /// rises at 50 per second, 1.0 to 1.35 fades out, then the board ends.
    /// </summary>
    [NonSerialized]
    private static float m_fLiveTime = 1.35f;
    [NonSerialized]
    private static float m_fFadeOutTime = 1.0f;
    [NonSerialized]
    private static float m_fMoveSpeed = 50f;
    [NonSerialized]
    private static float s_fScaleInTime = 0.25f;
    [NonSerialized]
    private static float s_fScaleOutTime = 0.35f;
    [NonSerialized]
    private static float s_fMinScale = 0.7f;
    [NonSerialized]
    private static float s_fMaxScale = 1.5f;
    [NonSerialized]
    private static float s_fSize = 24;

    /// <summary>
    /// Ten glyphs cut from the lower 46 pixel rows of the sheet (Unity pixel rows count up from the
    /// bottom); s_BaseHealPic takes the next 46 rows up.
    /// </summary>
    [NonSerialized]
    private static Texture2D[] s_BasePic;
    [NonSerialized]
    private static Texture2D[] s_BaseHealPic;

    /// <summary>
    /// Width starts at one s_fSize cell per character, e.g. "123" gives 72 by 24; Update then
    /// rescales it each frame.
    /// </summary>
    public cAllianceBattleDamageBoard(GameObject obj, string szDamage, bool bHeal)
        : base(obj)
    {
        if (s_BasePic == null)
            CreateTexture();
        SetIgnoreMouse(true);
        SetVisible(true);
        pBoardHelper.SetAlignTop();

        m_bHeal = bHeal;

        m_OnDrawEvent = OnDraw;
        m_Rect.width = szDamage.Length * s_fSize;
        m_Rect.height = s_fSize;
        m_szDamage = szDamage;
        OnUpdate();
    }

    /// <summary>
    /// Runs only once, guarded by the null check. It splits the sheet width into 11 equal cells and
    /// copies the first ten into separate ARGB32 textures for each row band.
    /// </summary>
    public static void CreateTexture()
    {
        if (s_BasePic == null)
        {
            s_BasePic = new Texture2D[10];
            s_BaseHealPic = new Texture2D[10];

            Texture2D BasePic = Resources.Load("Interface/Texture/DamageNumber") as Texture2D;

            int iH = 46;
            // Integer division; for example, a 550 pixel wide sheet gives 50 pixel cells.
            int iW = (int)(BasePic.width / 11);
            for (int i = 0; i < 10; ++i)
            {
                s_BasePic[i] = new Texture2D(iW, iH, TextureFormat.ARGB32, false);
                s_BaseHealPic[i] = new Texture2D(iW, iH, TextureFormat.ARGB32, false);

                for (int j = 0; j < iW; ++j)
                    for (int k = 0; k < iH; ++k)
                    {
                        s_BasePic[i].SetPixel(j, k, new Color(0, 0, 0, 0));
                        s_BaseHealPic[i].SetPixel(j, k, new Color(0, 0, 0, 0));
                    }

                s_BasePic[i].SetPixels(0, 0, iW, iH, BasePic.GetPixels(iW * i, 0, iW, iH));
                s_BaseHealPic[i].SetPixels(0, 0, iW, iH, BasePic.GetPixels(iW * i, iH, iW, iH));

                // Uploads the pixels without building mipmaps and keeps the texture readable.
                s_BasePic[i].Apply(false, false);
                s_BaseHealPic[i].Apply(false, false);
            }
        }
    }
    /// <summary>
    /// Example: at t = 0.1 the scale is 0.7 + 0.4 * 0.8 = 1.02, and at t = 0.3 it is 1.5 - 0.5 *
    /// 0.5 = 1.25. Past 0.35 the scale stays 1.0. Returns true once t reaches 1.35, which tells the
    /// manager to destroy the board.
    /// </summary>
    public virtual bool Update(float fDeltaTime)
    {
        m_fTimePass = m_fTimePass + fDeltaTime;

        m_fScale = 1.0f;
        if (m_fTimePass <= s_fScaleInTime)
            m_fScale = s_fMinScale + (m_fTimePass / s_fScaleInTime) * (s_fMaxScale - s_fMinScale);
        else if (m_fTimePass <= s_fScaleOutTime)
            m_fScale = s_fMaxScale - ((m_fTimePass - s_fScaleInTime) / (s_fScaleOutTime - s_fScaleInTime)) * (s_fMaxScale - 1.0f);
        else if (m_fTimePass <= m_fFadeOutTime)
            m_fOffsetY += fDeltaTime * m_fMoveSpeed;

        // Keeps each glyph cell square; for example, "45" at scale 1.5 becomes 72 by 36.
        float fSize = s_fSize * m_fScale;
        m_Rect.width = m_szDamage.Length * fSize;
        m_Rect.height = fSize;

        return m_fTimePass >= m_fLiveTime;
    }
    /// <summary>
    /// Alpha drops linearly after m_fFadeOutTime; at t = 1.2 it is 0.15 / 0.35, about 0.43. The
    /// previous GUI alpha is restored at the end so later GUI drawing is not faded.
    /// </summary>
    public virtual void OnDraw(cGUIBase obj, Rect rect)
    {
        float fAlpha = 1.0f;
        if (m_fTimePass >= m_fFadeOutTime)
            fAlpha = (m_fLiveTime - m_fTimePass) / (m_fLiveTime - m_fFadeOutTime);

        float fOldColor = GUI.color.a;
        Color color = GUI.color;
        color.a = fAlpha;
        GUI.color = color;

        Rect rectChar = rect;
        // The drift is only applied after the pop-in ends, which matches when Update starts to
        // grow it.
        if (m_fTimePass > s_fScaleOutTime)
            rectChar.y -= m_fOffsetY;
        rectChar.width = rectChar.height = rect.height;

        int iLength = m_szDamage.Length;
        for (int i = 0; i < iLength; ++i)
        {
            // The glyph order is 1 to 9 then 0: '1' maps to index 0, '9' to index 8, and '0' to
            // index 9 after the wrap below.
            int iParseInt = int.Parse((m_szDamage[i]).ToString());
            iParseInt--;
            if (iParseInt < 0)
                iParseInt = 9;
            if (!m_bHeal)
                GUI.DrawTexture(rectChar, s_BasePic[iParseInt]);
            else
                GUI.DrawTexture(rectChar, s_BaseHealPic[iParseInt]);

            rectChar.x += rectChar.width;
        }

        color = GUI.color;
        color.a = fOldColor;
        GUI.color = color;
    }
}

/// <summary>
/// Owns every live board. Update destroys and drops each board that reports its end, and IsEnd is
/// true once none are left.
/// </summary>
[Serializable]
public class cAllianceBattleDamageBoardManager
{
    private ArrayList m_aAllDamageBoard;
    public cAllianceBattleDamageBoardManager() { m_aAllDamageBoard = new ArrayList(); }
    /// <summary>
    /// The board is placed on the team's center object and uses the damage glyph row; NewHealBoard
    /// uses the heal row.
    /// </summary>
    public virtual void NewDamageBoard(cBattleTeam pTeam, int iDamage)
    {
        cAllianceBattleDamageBoard pNewBoard = new cAllianceBattleDamageBoard(pTeam.GetCenterObj(), iDamage.ToString(), false);
        m_aAllDamageBoard.Add(pNewBoard);
    }
    public virtual void NewHealBoard(cBattleTeam pTeam, int iHeal)
    {
        cAllianceBattleDamageBoard pNewBoard = new cAllianceBattleDamageBoard(pTeam.GetCenterObj(), iHeal.ToString(), true);
        m_aAllDamageBoard.Add(pNewBoard);
    }
    public virtual bool IsEnd() { return m_aAllDamageBoard.Count == 0; }
    /// <summary>
    /// Destroys every board at once, whatever its remaining lifetime.
    /// </summary>
    public virtual void Clear()
    {
        int iSize = m_aAllDamageBoard.Count;
        for (int i = 0; i < iSize; ++i)
            (m_aAllDamageBoard[i] as cAllianceBattleDamageBoard).Destroy();
        m_aAllDamageBoard.Clear();
    }
    public virtual void Update(float fDeltaTime)
    {
        int iSize = m_aAllDamageBoard.Count;
        for (int i = 0; i < iSize; ++i)
        {
            cAllianceBattleDamageBoard pBoard = m_aAllDamageBoard[i] as cAllianceBattleDamageBoard;
            if (pBoard.Update(fDeltaTime))
            {
                pBoard.Destroy();
                // Removing in place shifts the next board into slot i, so the index steps back to
                // visit it.
                m_aAllDamageBoard.RemoveAt(i);
                i--;
                iSize--;    //因为移除了几个，所以last也要减
            }
        }
    }
}

/// <summary>
/// A battle unit wrapping a loaded mob prefab, with HP and SP, an HP bar, an optional shadow and a
/// list of attached animations. Heroes and other units differ in SP handling and in death handling.
/// </summary>
[Serializable]
public class cBattleCharacter : cBattlePrefab
{
    /// <summary>
    /// GetDamaged keeps this at 0 or above; IsDead treats 0 or below as dead.
    /// </summary>
    public int m_iHP;
    public int m_iMaxHP;
    public int m_iSP;
    public int m_iMaxSP;
    public bool m_bLockHP;
    public int m_iLV;
    public string m_szName;
    public int m_iType;
    public string m_szHero;
    public int m_iArmy;
    public int m_iArmyClass;

    private int m_iPositionIndex;
    private int m_iTeam;
    /// <summary>
    /// Set once death handling has run, so buff clearing and the fade-out animation happen only
    /// once.
    /// </summary>
    private bool m_bDie;
    private string m_szMobName;
    /// <summary>
    /// Running SP total from CalcSP; only IniCharacter resets it. It decides the single call that
    /// crosses 100.
    /// </summary>
    private int m_iAddUpSP;

    /// <summary>
    /// Animations attached to this unit, identified by skill ID: buff state numbers as strings,
    /// "MPFULL" or "FADEOUT".
    /// </summary>
    private ArrayList m_a_BuffStateAnimation;

    private cBattlePrefab m_pShadow;
    /// <summary>
    /// Filled in OnLoadEnd and null until the model is loaded.
    /// </summary>
    private SkinnedMeshRenderer[] m_pRenderer;

    private Vector3 m_v3BasePosition;
    private Vector3 m_v3BaseRotate;

    private cBattleCharacterHPBar m_HPBar;
    /// <summary>
    /// The requested visibility is stored so it can be applied again when the model or the shadow
    /// finishes loading.
    /// </summary>
    private bool m_bVisible;
    public bool m_bHero;
    public bool m_bAlliance = false;
    public cBattleCharacter m_pTempChar;

    [NonSerialized]
    public static int m_iTotalChar;
    /// <summary>
    /// Raised once per finished model load; m_szLoadingName holds the path of the most recent load.
    /// </summary>
    [NonSerialized]
    public static int m_iCountChar;
    [NonSerialized]
    public static string m_szLoadingName = string.Empty;

    /// <summary>
    /// Loads the mob model and creates the HP bar. The load callback is set after the base pose is
    /// stored, and runs at once if the model was already there.
    /// </summary>
    public cBattleCharacter(string szMobName, int iTeamIndex, int iPositionIndex, Vector3 v3Pos, Vector3 v3Rot)
        : base("BattleScene/Mob/" + szMobName, null)
    {
        m_szMobName = szMobName;
        m_iTeam = iTeamIndex;
        m_iPositionIndex = iPositionIndex;
        m_v3BasePosition = v3Pos;
        m_v3BaseRotate = v3Rot;
        m_a_BuffStateAnimation = new ArrayList();
        IniCharacter();
        m_HPBar = new cBattleCharacterHPBar(this);
        m_fLoadEndCallBack = OnLoadEnd;
        if (IsReady())
            OnLoadEnd(this);
    }

    /// <summary>
    /// Adds the base rotation on top of the prefab's own rotation; for example, a prefab at yaw 90
    /// with base yaw 180 ends at 270.
    /// </summary>
    public virtual void OnLoadEnd(cBattlePrefab obj)
    {
        GetObject().transform.position = m_v3BasePosition;
        Quaternion qRot = GetObject().transform.rotation;
        qRot.eulerAngles = GetObject().transform.rotation.eulerAngles + m_v3BaseRotate;
        GetObject().transform.rotation = qRot;

        Component[] atComp = GetObject().GetComponentsInChildren(typeof(SkinnedMeshRenderer));
        m_pRenderer = new SkinnedMeshRenderer[atComp.Length];
        for (int i = 0; i < atComp.Length; ++i)
            m_pRenderer[i] = atComp[i] as SkinnedMeshRenderer;

        SetVisible(m_bVisible);

        m_szLoadingName = "BattleScene/Mob/" + m_szMobName;

        m_iCountChar++;
    }

    public virtual Vector3 GetBasePosition() { return m_v3BasePosition; }

    /// <summary>
    /// Resets the stats to 100/100 HP and 0/100 SP. The pool calls this on reuse; buff animations
    /// and visibility are left as they are.
    /// </summary>
    public virtual void IniCharacter()
    {
        m_iHP = 100;
        m_iMaxHP = 100;
        m_iSP = 0;
        m_iMaxSP = 100;
        m_bLockHP = false;
        m_bDie = false;
        m_iAddUpSP = 0;
    }

    /// <summary>
    /// Removes the old base rotation and then adds the new one. Example: yaw 270 with base 180,
    /// given 45, becomes 90 and then 135. Needs the loaded object.
    /// </summary>
    public virtual void SetRotate(Vector3 v3Rot)
    {
        Vector3 v3 = GetObject().transform.rotation.eulerAngles;
        v3 -= m_v3BaseRotate;
        Quaternion qRot = GetObject().transform.rotation;
        qRot.eulerAngles = v3;
        GetObject().transform.rotation = qRot;

        v3 = GetObject().transform.rotation.eulerAngles;
        v3 += v3Rot;
        qRot = GetObject().transform.rotation;
        qRot.eulerAngles = v3;
        GetObject().transform.rotation = qRot;

        m_v3BaseRotate = v3Rot;
    }

    public virtual cBattleCharacterHPBar GetHPBar() { return m_HPBar; }

    /// <summary>
    /// Stores the shadow and applies the stored visibility to it.
    /// </summary>
    public virtual void OnShadowLoadEnd(cBattlePrefab obj)
    {
        m_pShadow = obj;
        SetVisible(m_bVisible);
    }

    public virtual void LockHP(bool bLock) { m_bLockHP = bLock; }

    /// <summary>
    /// Destroys each attached animation, then the shadow and the HP bar, and finally the prefab
    /// itself.
    /// </summary>
    public override void Destroy()
    {
        for (; m_a_BuffStateAnimation.Count > 0; m_a_BuffStateAnimation.RemoveAt(0))
            (m_a_BuffStateAnimation[0] as cBattleAnimation).Destroy();
        if (m_pShadow != null)
        {
            m_pShadow.Destroy();
            m_pShadow = null;
        }

        if (m_HPBar != null)
        {
            m_HPBar.Destroy();
            m_HPBar = null;
        }

        base.Destroy();
    }
    public virtual void DestroyOther()
    {
        for (; m_a_BuffStateAnimation.Count > 0; m_a_BuffStateAnimation.RemoveAt(0))
            (m_a_BuffStateAnimation[0] as cBattleAnimation).Destroy();
        SetVisible(false);

        if (m_HPBar != null)
            m_HPBar.Hide();    // DestroyOther 的時候，就不需要再播傷害數字了 (多英雄時會出現)
    }
    public virtual int GetPositionIndex() { return m_iPositionIndex; }
    public virtual int GetTeamIndex() { return m_iTeam; }
    public virtual string GetMobName() { return m_szMobName; }

    /// <summary>
    /// Builds the lookup key "1560" + attacker class + "00" + own class, e.g. 2 and 3 give
    /// "15602003". An "atk_def" value of "0" returns -1 and "1" returns 1; any other value, "-1"
    /// included, returns 0.
    /// </summary>
    public virtual int CheckLifeBeat(int armyclass)
    {
        string armyKey =  "1560"+((int)armyclass).ToString() + "00" + m_iArmyClass.ToString();
        string lifeAtkDef = main.g_StringTable.GetString(armyKey, "atk_def");
        switch(lifeAtkDef)
        {
            case "0":
                return -1;
            case "1":
                return 1;
            case "-1":
                return 0;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Types 0, 1 and 3 subtract HP; type 2 adds HP and passes a negative value to the bar. Other
    /// types change nothing but still show. With HP locked, nothing is shown. Example: HP 30 hit
    /// for 50 shows -20, then HP is clamped to 0.
    /// </summary>
    public virtual void GetDamaged(int iDamege, int iType)
    {
        if (!m_bLockHP)
        {
            switch (iType)
            {
                case 0:
                case 1:
                case 3:
                    m_iHP -= iDamege;
                    break;
                case 2:
                    m_iHP += iDamege;
                    iDamege = -iDamege;
                    break;
            }

            m_HPBar.ShowDamaged(iDamege, m_iHP, 0);
        }
        if (m_iHP < 0)
            m_iHP = 0;
    }

    /// <summary>
    /// Returns an MPFULL animation only on the call where the running total crosses 100; e.g. 80 +
    /// 30 yields one, and later calls yield null. Heroes always get null, but their total still
    /// grows.
    /// </summary>
    public virtual cBattleAnimation CalcSP(int iValue)
    {
        cBattleAnimation pAni = null;
        if (m_iAddUpSP < 100 && (m_iAddUpSP + iValue >= 100))
        {
            cBattleAnimationInfo pAniInfo = new cBattleAnimationInfo();
            pAniInfo.szSkillID = "MPFULL";
            pAniInfo.pAtker = this;

            m_iAddUpSP += iValue;

            // 英雄的技能由外面自己加
            // (有兩個英雄時，會出現此動畫同時由兩個英雄身上出現)
            if (!m_bHero)
            {
                pAni = new cBattleAnimation(pAniInfo);
            }
        }
        else
            m_iAddUpSP += iValue;

        return pAni;
    }


    /// <summary>
    /// When SP falls from 100 or more to below 100, the first MPFULL animation is removed; e.g. 100
    /// - 100 drops it and leaves 0. Heroes keep their own m_iSP.
    /// </summary>
    public virtual void AddSP(int iValue, cBattleAnimation pAni)
    {
        if (m_iSP >= 100 && m_iSP + iValue < 100)
        {
            int iSize = m_a_BuffStateAnimation.Count;
            for (int i = 0; i < iSize; ++i)
            {
                cBattleAnimation pOne = m_a_BuffStateAnimation[i] as cBattleAnimation;
                if (pOne.GetSkillID() == "MPFULL")
                {
                    pOne.Destroy();
                    m_a_BuffStateAnimation.RemoveAt(i);
                    break;
                }
            }
        }

        if (pAni != null)
            m_a_BuffStateAnimation.Add(pAni);

        // 英雄的魔法值會自己跑，不受此影響
        if (!m_bHero)
            m_iSP += iValue;
    }

    /// <summary>
    /// The skill ID is the state number as text; AddBuffState later matches on that same text.
    /// </summary>
    public virtual cBattleAnimation LoadBuffState(int iValue)
    {
        cBattleAnimationInfo pAniInfo = new cBattleAnimationInfo();
        pAniInfo.szSkillID = iValue.ToString();
        pAniInfo.pAtker = this;

        return new cBattleAnimation(pAniInfo);
    }
    /// <summary>
    /// Keeps at most one animation per state. A duplicate is destroyed at once, so the caller must
    /// not keep using it.
    /// </summary>
    public virtual void AddBuffState(int iState, cBattleAnimation ani)
    {
        string szState = iState.ToString();

        int iSize = m_a_BuffStateAnimation.Count;
        for (int i = 0; i < iSize; ++i)
        {
            cBattleAnimation pOne = m_a_BuffStateAnimation[i] as cBattleAnimation;
            if (pOne.GetSkillID() == szState)
            {
                // 在此避免有人重給同個狀態,造成刪除的問題unknow
                ani.Destroy();
                return;
            }
        }

        Debug.Log("新增狀態:" + iState.ToString() + "\nPosition = " + m_iPositionIndex.ToString() + "\nTeam = " + m_iTeam.ToString());
        m_a_BuffStateAnimation.Add(ani);
    }
    /// <summary>
    /// Removes only the first match, and logs an error when no match exists.
    /// </summary>
    public virtual void DelBuffState(int iState)
    {
        string szState = iState.ToString();

        int iSize = m_a_BuffStateAnimation.Count;
        Boolean bFindState = false;
        for (int i = 0; i < iSize; ++i)
        {
            cBattleAnimation pOne = m_a_BuffStateAnimation[i] as cBattleAnimation;
            if (pOne.GetSkillID() == szState)
            {
                pOne.Destroy();
                m_a_BuffStateAnimation.RemoveAt(i);
                bFindState = true;
                break;
            }
        }
        Debug.Log("移除狀態:" + iState.ToString() + "\nPosition = " + m_iPositionIndex.ToString() + "\nTeam = " + m_iTeam.ToString());
        if(bFindState == false)
            Debug.LogError("角色身上沒有狀態 卻要移除狀態:" + szState);
    }

    private void AddDeadAnimation()
    {
        cBattleAnimationInfo pAniInfo = new cBattleAnimationInfo();
        pAniInfo.szSkillID = "FADEOUT";
        pAniInfo.pAtker = this;

        cBattleAnimation pAni = new cBattleAnimation(pAniInfo);
        m_a_BuffStateAnimation.Add(pAni);
    }

    public virtual Boolean IsDead() { return (m_iHP <= 0); }
    /// <summary>
    /// Returns true only for a non-hero that is dead and fully faded out, so the caller can retire
    /// it. Heroes return early once done, which skips the HP bar and shadow updates.
    /// </summary>
    public virtual Boolean Update(float fDeltaTime)
    {
        if (GetObject() == null)
            return false;

        // After this loop, iSize counts the animations that were still running before any death
        // handling.
        int iSize = m_a_BuffStateAnimation.Count;
        for (int i = 0; i < iSize; ++i)
        {
            cBattleAnimation pAni = m_a_BuffStateAnimation[i] as cBattleAnimation;
            pAni.Update(fDeltaTime);
            if (pAni.GetIsEnd())
            {
                pAni.Destroy();
                m_a_BuffStateAnimation.RemoveAt(i);
                i--;
                iSize--;
            }
        }

        if (m_bHero)
        {
            // A dead hero waits until its HP bar stops showing before its animations are cleared.
            if (IsDead() && !m_HPBar.IsShowing())
            {
                if (!m_bDie) for (; m_a_BuffStateAnimation.Count > 0; m_a_BuffStateAnimation.RemoveAt(0))
                    (m_a_BuffStateAnimation[0] as cBattleAnimation).Destroy();
                m_bDie = true;
                if (iSize == 0 && GetChildCount() == 0 && m_a_BuffStateAnimation.Count == 0 && !GetObject().animation.isPlaying)
                    return false;
            }
            if (!m_bDie && !GetObject().animation.isPlaying)
                if (!IsDead() && GetObject())
                    GetObject().animation.Play("idle");
        }
        else
        {
            if (IsDead())
            {
                // On the first dead tick the buffs and shadow are dropped and the fade-out is
                // queued. Because iSize predates that step, the return check below cannot pass on
                // the same tick.
                if (!m_bDie)
                {
                    for (; m_a_BuffStateAnimation.Count > 0; m_a_BuffStateAnimation.RemoveAt(0))
                        (m_a_BuffStateAnimation[0] as cBattleAnimation).Destroy();
                    if (m_pShadow != null)
                    {
                        m_pShadow.Destroy();
                        m_pShadow = null;
                    }
                    // 播死亡動畫
                    AddDeadAnimation();
                }
                m_bDie = true;
                if (iSize == 0 && GetChildCount() == 0 && m_a_BuffStateAnimation.Count == 0 && GetObject().animation.IsPlaying("idle"))
                    return true;
            }
            // Restarting idle whenever no clip plays is also what lets a dead unit meet the idle
            // check above.
            if (!GetObject().animation.isPlaying)
                GetObject().animation.Play("idle");
        }

        if(m_HPBar != null)
            m_HPBar.Update(fDeltaTime);

        // The shadow follows the character horizontally while its height stays at the scene's
        // character Y.
        if (m_pShadow != null && m_pShadow.IsReady())
        {
            // 影子的位置="角色的水平面位置x" + "角色Y軸位置"
            m_pShadow.GetObject().transform.position = GetObject().transform.position;
            float m_yCharacter = cBattleSceneDefine.GetCharacterY();
            Vector3 v3Pos = m_pShadow.GetObject().transform.position;
            v3Pos.y = m_yCharacter;
            m_pShadow.GetObject().transform.position = v3Pos;
        }

        return false;
    }
    public virtual Boolean GetVisible() { return m_bVisible; }
    /// <summary>
    /// Only the flag is stored until the model is ready. When showing, the renderers of children
    /// named k_magic001, k_magic002 and so on are turned off, up to the first missing name.
    /// </summary>
    public virtual void SetVisible(Boolean bVisible)
    {
        m_bVisible = bVisible;

        if (IsReady())
        {
            if (GetObject() == null)
                return;

            GetObject().SetActive(bVisible);

            if (bVisible)
            {
                int iIndex = 0;
                while (true)
                {
                    iIndex++;
                    string szIndex = iIndex.ToString();
                    // Left-pads with zeros to three digits; for example, 7 becomes "007".
                    for (; szIndex.Length < 3; )
                        szIndex = szIndex.Insert(0, "0");
                    Transform pMagicObj = FindTransform(GetObject().transform, "k_magic" + szIndex);
                    if (pMagicObj)
                        pMagicObj.gameObject.renderer.enabled = false;
                    else
                        break;
                }
            }

            if(m_pShadow != null && m_pShadow.IsReady())
            {
                m_pShadow.GetObject().SetActive(bVisible);
                // 影子的位置="角色的水平面位置x" + "角色Y軸位置"
                m_pShadow.GetObject().transform.position = GetObject().transform.position;
                float m_yCharacter = cBattleSceneDefine.GetCharacterY();
                Vector3 v3Pos = m_pShadow.GetObject().transform.position;
                v3Pos.y = m_yCharacter;
                m_pShadow.GetObject().transform.position = v3Pos;
            }
        }
    }
    public virtual SkinnedMeshRenderer[] GetRender() { return m_pRenderer; }

    /// <summary>
    /// Needs at least one loaded renderer. The first mesh's size is mapped by its transform, and x
    /// and z are halved so the box is centered and starts at y 0; e.g. size (2,3,4) gives min
    /// (-1,0,-2) and max (1,3,2).
    /// </summary>
    public override Bounds GetLocalBound()
    {
        Transform pTrans = m_pRenderer[0].gameObject.transform;
        Vector3 v3Size = m_pRenderer[0].sharedMesh.bounds.max - m_pRenderer[0].sharedMesh.bounds.min;
        v3Size = pTrans.localToWorldMatrix * v3Size;

        Vector3 v3Orig = pTrans.localToWorldMatrix * Vector3.zero;
        v3Size = v3Size - v3Orig;
        v3Size.x = v3Size.x * 0.5f;
        v3Size.z = v3Size.z * 0.5f;

        Bounds oRetBounds = new Bounds();
        oRetBounds.min = new Vector3(-v3Size.x, 0, -v3Size.z);
        oRetBounds.max = v3Size;

        return oRetBounds;
    }

    public virtual float GetScale() { return GetObject().transform.localScale.y; }
}

/// <summary>
/// One slot per position index, sized by s_iMaxCreatureCount, so any index outside that range fails
/// in GetCharacter.
/// </summary>
[Serializable]
public class cBattleCharacterPool
{
    public cBattleCharacter[] m_pBattleCharacterPool;
    public Shader m_shader;
    public cBattleCharacterPool()
    {
        m_pBattleCharacterPool = new cBattleCharacter[cBattleSceneDefine.s_iMaxCreatureCount];
        m_shader = Shader.Find("Mob");
    }

    /// <summary>
    /// A matching mob name only resets the stats; the team, position and pose arguments are not
    /// applied again. A different name destroys the old unit and builds a new one in that slot.
    /// </summary>
    public virtual cBattleCharacter GetCharacter(string szMobName, int iTeamIndex, int iPositionIndex, Vector3 v3Pos, Vector3 v3Rot)
    {
        int iIndex = (iPositionIndex);
        cBattleCharacter pChar = m_pBattleCharacterPool[iIndex] as cBattleCharacter;
        if (pChar != null)
        {
            if (pChar.GetMobName() == szMobName)
            {
                Debug.Log("CharacterPool Success:" + szMobName + " Team:" + iTeamIndex + " Pos:" + iPositionIndex);
                pChar.IniCharacter();
                return pChar;
            }
            else
            {
                pChar.Destroy();
                pChar = null;
            }
        }
        pChar = new cBattleCharacter(szMobName, iTeamIndex, iPositionIndex, v3Pos, v3Rot);
        m_pBattleCharacterPool[iIndex] = pChar;
        Debug.Log("CharacterPool False:" + szMobName + " Team:" + iTeamIndex + " Pos:" + iPositionIndex);
        return pChar;
    }

    /// <summary>
    /// Hides every pooled unit, sets the first renderer's material back to the "Mob" shader and
    /// moves the unit back to its base position. Needs each unit's model to be loaded.
    /// </summary>
    public virtual void Disable()
    {
        for (int i = 0; i < cBattleSceneDefine.s_iMaxCreatureCount; ++i)
        {
            cBattleCharacter pBattleCharacter = m_pBattleCharacterPool[i] as cBattleCharacter;
            if (pBattleCharacter != null)
            {
                pBattleCharacter.SetVisible(false);
                if (pBattleCharacter.GetRender() != null)
                    if (pBattleCharacter.GetRender()[0] && pBattleCharacter.GetRender()[0].material)
                        pBattleCharacter.GetRender()[0].material.shader = m_shader;
                pBattleCharacter.GetObject().transform.position = pBattleCharacter.GetBasePosition();
            }
        }
    }
}
