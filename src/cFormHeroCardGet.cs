/*
 * Presents a newly obtained hero card in two timed steps that OnUpdate runs while the form is
 * visible. Step 1 spins, grows and fades in the card along a log curve, and step 2 sweeps
 * m_PanEffect down over the card through its draw callback. Stage 3 then waits for any key,
 * checked in OnPaint, and OnClick hides the form and calls SetWaitCard on cFormDrawCard. GetHero
 * prepares a caption naming the hero, which appears after the sweep and fades out; DrawCardGetHero
 * shows the base panel and skips the caption.
 */
using System;
using UnityEngine;

[Serializable]
public class cFormHeroCardGet : cGUIForm
{
	[Serializable]
	public enum eConst
	{
		eAnimationTypeMaxFrame = 3
	}

	[Serializable]
	public enum eStage
	{
		eStep1,
		eStep2,
		eStep3,
		eMaxStage
	}

	public cGUIHeroCard m_HeroCard;

	public cGUILabel m_Layout;

	public cGUIPanel m_PanEffect;

	public cGUIPanel m_Base;

	public cGUIPanel m_BaseFlash;

	public float m_fTimeAnimation = 1f;

	public float m_fTimer;

	public int m_iHeroID;

	public float m_fFadeoutTimer;

	public int m_AnimationStage;

	public float m_fAnimationStage1Time = 0.7f;

	public float m_fAnimationStage2Time = 0.7f;

	public float m_fAnimationStage2Time2 = 0.7f;

	/// <summary>
	/// Set in OnShow so that the next OnHide clears m_iHeroID once.
	/// </summary>
	public bool m_bCanClear;

	/// <summary>
	/// True on the draw-card path, where it stops the caption from appearing after the sweep.
	/// </summary>
	public bool m_bDrawCard;

	public cFormHeroCardGet()
	{
		// Field initialisers run before this body, so m_fTimer starts at 1; OnShow resets it
		// anyway.
		this.m_fTimer = this.m_fTimeAnimation;
	}

	public override void OnNewComponent(cGUIBase obj)
	{
		string text = obj.m_ID;
		if (text == "card")
		{
			this.m_HeroCard = (cGUIHeroCard)obj;
			this.m_HeroCard.m_OnDrawEvent = OnCardDraw;
			this.m_HeroCard.SetIgnoreMouse(true);
		}
		else if (text == "layout")
		{
			this.m_Layout = (cGUILabel)obj;
			this.m_Layout.SetIgnoreMouse(true);
		}
		else if (text == "effect")
		{
			this.m_PanEffect = (cGUIPanel)obj;
			this.m_PanEffect.SetIgnoreMouse(true);
		}
		else if (text == "base")
		{
			this.m_Base = (cGUIPanel)obj;
			this.m_Base.SetIgnoreMouse(true);
		}
	}

	public override void OnReady()
	{
		// Caption colour comes from a global table keyed by a string ID; the caption and effect
		// start hidden.
		this.m_Layout.SetTextColor(cGUIDesktop.g_GUIColor["90701006"]);
		this.m_Layout.SetVisible(false);
		this.m_PanEffect.SetVisible(false);
		this.m_PanEffect.m_Rect.y = 0f;
		this.m_HeroCard.m_ArmyPanel[0].SetVisible(false);
		this.m_HeroCard.m_ArmyPanel[1].SetVisible(false);
	}

	public virtual void OnClick()
	{
		this.Hide();
		// Clears the draw-card flag, so a later GetHero run shows the caption again.
		this.m_bDrawCard = false;
		this.m_Base.Hide();
		this.m_HeroCard.ShowFlash(1);
		cFormDrawCard cFormDrawCard2 = (cFormDrawCard)main.g_DesktopGame.GetForm(typeof(cFormDrawCard));
		cFormDrawCard2.SetWaitCard();
	}

	public virtual void GetHero(cHero pHero, bool bShow)
	{
		this.m_Base.Hide();
		this.m_iHeroID = pHero.m_iID;
		this.m_HeroCard.SetHero(pHero);
		// <HERONAME> in the string-table text is replaced with the hero's name; the caption stays
		// hidden until AnimationStep2 ends.
		string message = main.g_StringTable.GetMessage("herocardget_0001");
		message = message.Replace("<HERONAME>", pHero.m_szName);
		this.m_Layout.SetCaption(message);
		this.m_Layout.SetVisible(false);
		if (bShow)
		{
			this.ShowToFront();
		}
	}

	public virtual void DrawCardGetHero(cHero pHero, bool bShow)
	{
		this.m_Base.Show();
		this.m_bDrawCard = true;
		this.m_iHeroID = pHero.m_iID;
		this.m_HeroCard.SetHero(pHero);
		if (bShow)
		{
			this.ShowToFront();
		}
	}

	public override void OnShow()
	{
		// Every show restarts step 1 with its 0.7 s duration and resets the caption fade. The
		// effect is lifted by its own height, and AnimationStep2 recomputes its y each frame.
		this.m_fTimeAnimation = this.m_fAnimationStage1Time;
		this.m_fTimer = 0;
		this.m_fFadeoutTimer = 0;
		this.m_Layout.SetVisible(false);
		this.m_Layout.m_fAlpha = 1f;
		this.m_PanEffect.m_Rect.y -= this.m_PanEffect.m_Rect.height;
		this.m_AnimationStage = 1;
		this.m_bCanClear = true;
	}

	public override void OnHide()
	{
		// HasHero turns false after the first hide following a show.
		if (this.m_bCanClear)
		{
			this.m_bCanClear = false;
			this.m_iHeroID = 0;
		}
	}

	public virtual void ClearHeroId()
	{
		this.m_iHeroID = 0;
	}

	public virtual bool HasHero()
	{
		return this.m_iHeroID != 0;
	}

	public virtual void OnCardDraw(cGUIBase obj, Rect rc)
	{
		GUI.BeginGroup(rc);
		// The sweep is painted inside the card's clip group only during stage 2; in other stages
		// the effect stays hidden with x reset to 0.
		if (this.m_AnimationStage == 2)
		{
			this.m_PanEffect.m_Rect.x = -(this.m_PanEffect.m_Rect.width - this.m_HeroCard.m_Rect.width) / 2;
			this.m_PanEffect.SetVisible(true);
			this.m_PanEffect.OnPaint();
			this.m_PanEffect.SetVisible(false);
		}
		else
		{
			this.m_PanEffect.SetVisible(false);
			this.m_PanEffect.m_Rect.x = 0f;
		}
		GUI.EndGroup();
	}

	public override void OnUpdate()
	{
		base.OnUpdate();
		if (this.IsVisible())
		{
			if (this.m_AnimationStage == 1)
			{
				this.AnimationStep1();
				this.m_HeroCard.m_OnDrawEvent = null;
			}
			else if (this.m_AnimationStage == 2)
			{
				this.AnimationStep2();
				this.m_HeroCard.m_OnDrawEvent = OnCardDraw;
				this.m_HeroCard.ShowFlash(0);
			}
			// The caption timer runs in seconds, independent of timeScale. At 3.5 s the caption
			// hides, and OnPaint fades its alpha between 2 and 3.5 s.
			if (this.m_Layout.IsVisible())
			{
				if (this.m_fFadeoutTimer < 3.5f)
				{
					this.m_fFadeoutTimer += Time.deltaTime / Time.timeScale;
				}
				else
				{
					this.m_Layout.SetVisible(false);
				}
			}
		}
	}

	public virtual void AnimationStep1()
	{
		if (this.m_fTimer < this.m_fTimeAnimation)
		{
			// Progress is read before the timer advances, so each frame uses the previous frame's
			// time. log10(1 + 9p) maps 0..1 onto 0..1 with a fast start: at p = 0.5 it is about
			// 0.74, giving scale 0.75 and rotation ≈ 94 degrees.
			float num = this.m_fTimer / this.m_fTimeAnimation;
			this.m_fTimer += Time.deltaTime / Time.timeScale;
			float num2 = num;
			float num3 = Mathf.Log10(1 + num * 9);
			float num4 = 0.01f + num3;
			float fRotate = 360f - num3 * 360f;
			this.m_HeroCard.m_fRotate = fRotate;
			this.m_HeroCard.m_v2Scale = new Vector2(num4, num4);
			// The alpha rises linearly to 1 and is set to 1 when the step ends, so the card
			// fades in.
			this.m_HeroCard.m_fAlpha = num2;
		}
		else
		{
			// The last frame's progress is below 1, so the card is snapped to rest here before
			// step 2 starts with its own duration.
			this.m_HeroCard.m_fRotate = 0f;
			this.m_HeroCard.m_v2Scale = Vector2.one;
			this.m_HeroCard.m_fAlpha = 1f;
			this.m_fTimeAnimation = this.m_fAnimationStage2Time;
			this.m_fTimer = 0;
			this.m_AnimationStage = 2;
		}
	}

	public virtual void AnimationStep2()
	{
		if (this.m_fTimer < this.m_fTimeAnimation)
		{
			// On the last frame the timer is clamped to the duration, so the effect ends exactly
			// at y = card height and stage 3 begins.
			this.m_fTimer += Time.deltaTime / Time.timeScale;
			if (this.m_fTimer >= this.m_fTimeAnimation)
			{
				this.m_fTimer = this.m_fTimeAnimation;
				this.m_AnimationStage = 3;
				if (!this.m_bDrawCard)
				{
					this.m_Layout.SetVisible(true);
				}
			}
			// y runs from minus the effect height (above the card) to the card height (below it).
			float num = (this.m_HeroCard.m_Rect.height + this.m_PanEffect.m_Rect.height) * (this.m_fTimer / this.m_fTimeAnimation);
			this.m_PanEffect.m_Rect.y = num - this.m_PanEffect.m_Rect.height;
		}
	}

	public override void OnPaint()
	{
		if (this.IsVisible())
		{
			base.OnPaint();
			// Any key closes the form only in stage 3. Otherwise, between 2 and 3.5 s the caption
			// alpha falls linearly; at 2.75 s it is 1 - 0.75 / 1.5 = 0.5.
			if (main.g_DesktopGame.IsAnyKey() && this.m_AnimationStage == 3)
			{
				this.OnClick();
			}
			else if (this.m_fFadeoutTimer > 2f && this.m_fFadeoutTimer < 3.5f)
			{
				this.m_Layout.m_fAlpha = 1f - (this.m_fFadeoutTimer - 2f) / 1.5f;
			}
		}
	}
}
