using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Text board over a fighter (the skill name): hidden until Start, then shown for s_fLiveTime
/// seconds and fading out in the last s_fFadeOutTime. Update returns true when
/// done, and the owning event destroys it.
/// </summary>
[Serializable]
public class cBattleSkillBoard : c3DBoardLayout
{
	private cBattleCharacter m_pTarget;
	private string m_szText;
	private bool m_bStart;
	private float m_fTimePass;

	[NonSerialized]
	private static float s_fLiveTime = 1.2f;
	[NonSerialized]
	private static float s_fFadeOutTime = 0.4f;

	public cBattleSkillBoard(cBattleCharacter pTarget, string szText)
		: base(pTarget != null ? pTarget.GetObject() : null)
	{
		m_pTarget = pTarget;
		m_szText = szText;
		SetIgnoreMouse(true);
		SetVisible(false);
		pBoardHelper.SetAlignTop();
	}

	public virtual void Start()
	{
		m_bStart = true;
		m_fTimePass = 0;
		if (m_pTarget != null)
		{
			SetObject(m_pTarget.GetObject());
			pBoardHelper.UpdateBound();
		}
		SetText(m_szText);
		m_fAlpha = 1.0f;
		SetVisible(true);
	}

	public virtual bool Update(float fDeltaTime)
	{
		if (!m_bStart)
			return false;
		m_fTimePass += fDeltaTime;
		// The board fades over the last part of its life.
		if (m_fTimePass > s_fLiveTime - s_fFadeOutTime)
			m_fAlpha = Mathf.Clamp01((s_fLiveTime - m_fTimePass) / s_fFadeOutTime);
		if (m_fTimePass >= s_fLiveTime)
		{
			SetVisible(false);
			return true;
		}
		return false;
	}
}

/// <summary>
/// The fighter's name over its head, shown like the skill name.
/// </summary>
[Serializable]
public class cBattleNameBoard : cBattleSkillBoard
{
	public cBattleNameBoard(cBattleCharacter pTarget)
		: base(pTarget, pTarget != null ? pTarget.m_szName : string.Empty)
	{
	}
}

/// <summary>
/// The critical-hit mark over the attacker, shown like the skill name.
/// </summary>
[Serializable]
public class cBattleCritBoard : cBattleSkillBoard
{
	public cBattleCritBoard(cBattleCharacter pTarget)
		: base(pTarget, "爆擊!")
	{
	}
}

/// <summary>
/// Damage or heal digits over a fighter, drawn like the alliance boards. Created with the round and
/// kept hidden (its Update does nothing) until the damage event starts it. Type 2 is a heal and
/// uses the heal digits; the value is shown without sign.
/// </summary>
[Serializable]
public class cBattleDamageBoard : cAllianceBattleDamageBoard
{
	private cBattleCharacter m_pTarget;
	private bool m_bStart;

	public cBattleDamageBoard(cBattleCharacter pTarget, int iDamage, int iType)
		: base(pTarget.GetObject(), Math.Abs(iDamage).ToString(), iType == 2)
	{
		m_pTarget = pTarget;
		SetVisible(false);
	}

	public virtual void Start()
	{
		m_bStart = true;
		SetObject(m_pTarget.GetObject());
		pBoardHelper.UpdateBound();
		SetVisible(true);
	}

	public override bool Update(float fDeltaTime)
	{
		if (!m_bStart)
			return false;
		return base.Update(fDeltaTime);
	}
}

/// <summary>
/// Owns the damage boards of a battle: Update advances them and destroys those that finish.
/// </summary>
[Serializable]
public class cBattleDamageBoardManager
{
	private ArrayList m_aAllDamageBoard;
	public cBattleDamageBoardManager() { m_aAllDamageBoard = new ArrayList(); }
	public virtual cBattleDamageBoard NewDamageBoard(cBattleCharacter pTarget, int iDamage, int iType)
	{
		if (pTarget == null)
			return null;
		cBattleDamageBoard pNewBoard = new cBattleDamageBoard(pTarget, iDamage, iType);
		m_aAllDamageBoard.Add(pNewBoard);
		return pNewBoard;
	}
	public virtual void Clear()
	{
		int iSize = m_aAllDamageBoard.Count;
		for (int i = 0; i < iSize; ++i)
			(m_aAllDamageBoard[i] as cBattleDamageBoard).Destroy();
		m_aAllDamageBoard.Clear();
	}
	public virtual void Update(float fDeltaTime)
	{
		int iSize = m_aAllDamageBoard.Count;
		for (int i = 0; i < iSize; ++i)
		{
			cBattleDamageBoard pBoard = m_aAllDamageBoard[i] as cBattleDamageBoard;
			if (pBoard.Update(fDeltaTime))
			{
				pBoard.Destroy();
				m_aAllDamageBoard.RemoveAt(i);
				i--;
				iSize--;
			}
		}
	}
}

/// <summary>
/// HP bar over a fighter. ShowDamaged shows it for s_fShowTime seconds with the new HP; while it
/// shows, IsShowing is true (a dead hero waits for it before it counts as finished).
/// </summary>
[Serializable]
public class cBattleCharacterHPBar : c3DBoardLayout
{
	private cBattleCharacter m_pTarget;
	private float m_fShowTime;
	private int m_iHP;

	[NonSerialized]
	private static float s_fShowTime = 1.5f;
	[NonSerialized]
	private static float s_fWidth = 80f;
	[NonSerialized]
	private static float s_fHeight = 10f;

	public cBattleCharacterHPBar(cBattleCharacter pTarget)
		: base(pTarget.GetObject())
	{
		m_pTarget = pTarget;
		SetIgnoreMouse(true);
		SetVisible(false);
		pBoardHelper.SetAlignTop();
		m_Rect.width = s_fWidth;
		m_Rect.height = s_fHeight;
		m_OnDrawEvent = OnDraw;
	}

	public virtual void Hide()
	{
		m_fShowTime = 0;
		SetVisible(false);
	}

	public virtual bool IsShowing()
	{
		return m_fShowTime > 0;
	}

	public virtual void ShowDamaged(int iDamage, int iHP, int iType)
	{
		m_iHP = (iHP < 0) ? 0 : iHP;
		SetObject(m_pTarget.GetObject());
		pBoardHelper.UpdateBound();
		m_fShowTime = s_fShowTime;
		SetVisible(true);
	}

	public virtual void Update(float fDeltaTime)
	{
		if (m_fShowTime <= 0)
			return;
		m_fShowTime -= fDeltaTime;
		if (m_fShowTime <= 0)
			Hide();
	}

	public virtual void OnDraw(cGUIBase obj, Rect rect)
	{
		float fRate = (m_pTarget.m_iMaxHP > 0) ? Mathf.Clamp01((float)m_iHP / m_pTarget.m_iMaxHP) : 0;
		GUI.Box(rect, string.Empty);
		Rect rcHP = rect;
		rcHP.width = rect.width * fRate;
		GUI.Box(rcHP, m_iHP.ToString());
	}
}
