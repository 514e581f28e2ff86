/*
 * Tracks one team's combined HP and wins for an alliance battle HUD panel. SetTeam sums the HP of
 * the team's characters, OnDamaged and OnHeal adjust the current HP, and OnUpdate slides the HP
 * bar toward the lost fraction and marks the team lost at zero HP. OnWin lights one star per
 * round, and the next SetTeam call clears the round's win and lost flags.
 */
using System;
using UnityEngine;

[Serializable]
public class cPanelAleTeamInfo
{
	public cGUIPanel m_PanHP;
	/// <summary>
	/// Up to five star panels, indexed by each child's m_iTag.
	/// </summary>
	public cGUIPanel[] m_PanWin;
	public cGUIPanel m_PanHPBar;
	public cBattleTeam m_pTeam;
	public float m_fTotalHP;
	public float m_fCurHP;
	public int m_iWinCount;
	public bool m_bIsWin;
	public bool m_bIsLost;
	public bool m_bShow;

	public cPanelAleTeamInfo()
	{
		this.m_PanWin = new cGUIPanel[5];
		this.m_bShow = true;
	}

	public virtual void OnReady()
	{
		// m_PanHP must be assigned before OnReady, which takes the bar and the star panels from
		// its children by ID.
		int count = this.m_PanHP.m_ChildList.Count;
		for (int i = 0; i < count; i++)
		{
			object obj = this.m_PanHP.m_ChildList[i];
			if (!(obj is cGUIBase))
			{
				obj = Boo.Lang.Runtime.RuntimeServices.Coerce(obj, typeof(cGUIBase));
			}
			cGUIBase cGUIBase = (cGUIBase)obj;
			switch (cGUIBase.m_ID)
			{
				case "teamhpbar":
					this.m_PanHPBar = (cGUIBase as cGUIPanel);
					break;
				case "star":
					this.m_PanWin[cGUIBase.m_iTag] = (cGUIBase as cGUIPanel);
					break;
			}
		}
	}

	public virtual void Repeat()
	{
		this.m_pTeam = null;
	}

	public virtual void SetTeam(cBattleTeam pTeam)
	{
		// The totals and stars are reset only when a different team is given, so calling again
		// with the same team keeps its win count.
		if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(this.m_pTeam, pTeam))
		{
			this.m_pTeam = pTeam;
			this.m_fTotalHP = 0f;
			this.m_fCurHP = 0f;
			for (int i = 0; i < 5; i++)
			{
				this.m_PanWin[i].SetVisible(false);
			}
			this.m_iWinCount = 0;
			for (int i = 0; i < cBattleSceneDefine.s_iMaxTeamCount; i++)
			{
				if (pTeam.GetCharacter(i) != null)
				{
					this.m_fTotalHP += (float)pTeam.GetCharacter(i).m_iMaxHP;
					this.m_fCurHP += (float)pTeam.GetCharacter(i).m_iHP;
				}
			}
		}
		// Win and lost flags are cleared on every call, which lets OnWin count the next round.
		this.m_bIsWin = false;
		this.m_bIsLost = false;
	}

	public virtual void OnDamaged(int iDamage)
	{
		this.m_fCurHP -= (float)iDamage;
		if (this.m_fCurHP < 0f)
		{
			this.m_fCurHP = 0f;
		}
	}

	public virtual void OnHeal(int iHeal)
	{
		// Healing is not capped, but OnUpdate clamps the bar offset so it never moves past full.
		this.m_fCurHP += (float)iHeal;
	}

	public virtual void OnUpdate()
	{
		if (!this.m_bShow)
		{
			return;
		}
		if (this.m_fCurHP <= 0f)
		{
			this.m_bIsLost = true;
		}
		if (this.m_fTotalHP > 0f)
		{
			// Target offset is minus the bar width times the lost fraction: width 100, total 1000,
			// current 250 gives -75.
			float num = -(this.m_PanHPBar.m_Rect.width * (this.m_fTotalHP - this.m_fCurHP) / this.m_fTotalHP);
			if (num > 0f)
			{
				num = 0f;
			}
			float num2 = num - this.m_PanHPBar.m_Rect.x;
			// Moves 5*deltaTime of the remaining distance each frame, clamped so it never
			// overshoots the target.
			float num3 = num2 * Time.deltaTime * 5f;
			if (Mathf.Abs(num3) > Mathf.Abs(num2))
			{
				num3 = num2;
			}
			this.m_PanHPBar.m_Rect.x = this.m_PanHPBar.m_Rect.x + num3;
		}
		else
		{
			this.m_PanHPBar.m_Rect.x = 0f;
		}
	}

	public virtual bool IsLost()
	{
		return this.m_bIsLost;
	}

	public virtual bool IsWin()
	{
		return this.m_bIsWin;
	}

	public virtual void OnWin()
	{
		// The flag limits this to one star per round until SetTeam clears it, and the first win
		// fills star slot 0.
		if (!this.m_bIsWin)
		{
			this.m_bIsWin = true;
			this.m_iWinCount++;
			this.m_PanWin[this.m_iWinCount - 1].SetVisible(true);
		}
	}
}
