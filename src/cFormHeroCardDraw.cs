/*
 * Plays a hero-card draw animation as a stage machine that OnUpdate advances on each visible frame
 * through m_animateStage. Stage 0 slides the two door panels apart and starts the background
 * effect. Stage 1 waits for that effect to end and starts the burst effect. Stage 2 grows the
 * magic circle while the card flips and slides up into place. Stage 3 sweeps m_PanEffect down over
 * the card through the card's draw callback, while the card pulses and the circles spin and blink.
 * DrawCardGetHero sets the hero and restarts at stage 0, OnShow resets timers and alphas through
 * ResetDrawCard, and clicking the base hides the form.
 */
using System;
using UnityEngine;

[Serializable]
public class cFormHeroCardDraw : cGUIForm
{
	[Serializable]
	public enum eConst
	{
		eCardMoveCondA = 0x1F4,
		eCardMoveFinish = 0x3C0,
		eMagicScaleMax = 0xF
	}

	[Serializable]
	public enum eFadeType
	{
		eFadeOut,
		eFadeIn
	}

	[Serializable]
	public enum eStage
	{
		eOpenDoor,
		eStart,
		eShowCard,
		eFinish
	}

	public cGUIHeroCard m_HeroCard;

	public cGUIPanel m_PanBGEffect;

	public cGUIPanel m_PanMagicEffectR;

	public cGUIPanel m_PanMagicEffectL;

	public cGUIPanel m_PanMagicScale;

	public cGUIPanel m_PanBombEffect;

	public cGUIPanel m_PanDoorR;

	public cGUIPanel m_PanDoorL;

	public cGUIPanel m_PanEffect;

	public cGUIPanel m_Base;

	public int m_iHeroID;

	/// <summary>
	/// Shared by CardMirror in stage 2 and the sweep in stage 3, so the sweep continues from
	/// whatever value the flip left.
	/// </summary>
	public float m_fTimer;

	public float m_fPosTimer;

	public float m_fScaleTimer;

	public float m_fRotateTimerR;

	public float m_fRotateTimerL;

	public float m_fScaleMagic;

	public float m_fOpenDoorTimer;

	public float m_fTimeAnimation = 1f;

	/// <summary>
	/// 0 fades the magic circles out and 1 fades them in; FadeInMagic switches it at the alpha
	/// limits.
	/// </summary>
	public int m_fadeType;

	public float m_fTimeAnimationStuffMirror = 0.5f;

	public float m_StuffMirrorCycle = 1f;

	/// <summary>
	/// Period of the flip's cosine; OnReady sets it to 0.5 / 1 = 0.5 s.
	/// </summary>
	public float m_StuffMirrorTime;

	/// <summary>
	/// Card layout captured on the first OnShow; MoveCard uses m_CardY as the end point of the
	/// slide.
	/// </summary>
	public float m_CardWidth;

	public float m_CardHeight;

	public float m_CardX;

	public float m_CardY;

	/// <summary>
	/// Starts at 3, so a show without DrawCardGetHero runs only the final sweep stage.
	/// </summary>
	public int m_animateStage = 3;

	public bool m_bFirstTime = true;

	public bool m_bScaleToMax;

	/// <summary>
	/// Peak of the card's pulse in ScaleCard2.
	/// </summary>
	public float m_fScaleMax = 1.10000002f;

	/// <summary>
	/// Called once per child component; stores each one by its ID. Every component except the base
	/// ignores the mouse, and the base's click handler hides the form. OnReady and the stage
	/// methods use these fields without null checks, so each ID is expected to be present.
	/// </summary>
	public override void OnNewComponent(cGUIBase obj)
	{
		string text = obj.m_ID;
		if (text == "card")
		{
			this.m_HeroCard = (cGUIHeroCard)obj;
			this.m_HeroCard.SetIgnoreMouse(true);
		}
		else if (text == "bgEffect")
		{
			this.m_PanBGEffect = (cGUIPanel)obj;
			this.m_PanBGEffect.SetIgnoreMouse(true);
		}
		else if (text == "base")
		{
			this.m_Base = (cGUIPanel)obj;
			this.m_Base.m_OnMouseClick = delegate { this.OnBGClick(); };
		}
		else if (text == "effectMagicR")
		{
			this.m_PanMagicEffectR = (cGUIPanel)obj;
			this.m_PanMagicEffectR.SetIgnoreMouse(true);
		}
		else if (text == "effectMagicL")
		{
			this.m_PanMagicEffectL = (cGUIPanel)obj;
			this.m_PanMagicEffectL.SetIgnoreMouse(true);
		}
		else if (text == "MagicScale")
		{
			this.m_PanMagicScale = (cGUIPanel)obj;
			this.m_PanMagicScale.SetIgnoreMouse(true);
		}
		else if (text == "bombEffect")
		{
			this.m_PanBombEffect = (cGUIPanel)obj;
			this.m_PanBombEffect.SetIgnoreMouse(true);
		}
		else if (text == "doorR")
		{
			this.m_PanDoorR = (cGUIPanel)obj;
			this.m_PanDoorR.SetIgnoreMouse(true);
		}
		else if (text == "doorL")
		{
			this.m_PanDoorL = (cGUIPanel)obj;
			this.m_PanDoorL.SetIgnoreMouse(true);
		}
		else if (text == "effect")
		{
			this.m_PanEffect = (cGUIPanel)obj;
			this.m_PanEffect.SetIgnoreMouse(true);
		}
	}

	public override void OnReady()
	{
		// Army panels are hidden, and both one-shot effects are loaded and kept hidden until the
		// stage machine starts them. Each effect gets its own m_fDeltaTime.
		this.m_HeroCard.m_ArmyPanel[0].SetVisible(false);
		this.m_HeroCard.m_ArmyPanel[1].SetVisible(false);
		this.m_PanBGEffect.AddIconList("Fx_a110", 1, 4);
		this.m_PanBGEffect.m_eAnimeMode = cGUIPanel.eAnimMode.once;
		this.m_PanBGEffect.Hide();
		this.m_PanBGEffect.m_fDeltaTime = 0.15f;
		this.m_PanBombEffect.AddIconList("Fx_a100", 1, 8);
		this.m_PanBombEffect.m_eAnimeMode = cGUIPanel.eAnimMode.once;
		this.m_PanBombEffect.Hide();
		this.m_PanBombEffect.m_fDeltaTime = 0.1f;
		this.m_PanEffect.SetVisible(false);
		// y starts at 0; OnShow lifts it by its own height so the sweep begins above the card.
		this.m_PanEffect.m_Rect.y = 0f;
		this.m_StuffMirrorTime = this.m_fTimeAnimationStuffMirror / this.m_StuffMirrorCycle;
		// A negative x scale mirrors the left door horizontally.
		this.m_PanDoorL.m_v2Scale = new Vector2(-1f, 1f);
	}

	public override void OnShow()
	{
		
        // The card's position is read only once, before any animation has moved or scaled its
        // rect.
        if ( m_bFirstTime ) {
	        this.m_CardWidth = this.m_HeroCard.m_Rect.width;
	        this.m_CardHeight = this.m_HeroCard.m_Rect.height;
	        this.m_CardX = this.m_HeroCard.m_Rect.x;
	        this.m_CardY = this.m_HeroCard.m_Rect.y;
	        this.m_bFirstTime = false;
        }

		this.m_PanEffect.m_Rect.y -= this.m_PanEffect.m_Rect.height;
		// ResetDrawCard clears timers but not m_animateStage, so the stage comes from
		// DrawCardGetHero or from the previous run.
		this.ResetDrawCard();
	}

	public override void OnHide()
	{
		// Removes the sweep callback so the card draws plainly; MoveCard installs it again when
		// stage 3 begins.
		this.m_HeroCard.m_OnDrawEvent = null;
	}

	public virtual void DrawCardGetHero(cHero pHero, bool bShow)
	{
		this.m_iHeroID = pHero.m_iID;
		this.m_HeroCard.SetHero(pHero);
		if (bShow)
		{
			this.ShowToFront();
		}
		this.m_animateStage = 0;
	}

	public virtual void OnBGClick()
	{
		this.Hide();
	}

	public virtual void MoveDoor()
	{
		// The timer is in seconds and Lerp clamps t to 0..1, so the doors take one second: the
		// right door moves from 260 to 960 and the left from 0 to -700. The background effect
		// starts once the right door passes 500, at t = 240 / 700 ≈ 0.34 s, and SetAnimate and
		// Show are called again on every later frame of this stage. At t ≥ 1, x is exactly 960 and
		// stage 1 begins.
		this.m_fOpenDoorTimer += Time.deltaTime;
		this.m_PanDoorR.m_Rect.x = Mathf.Lerp(260f, 960f, this.m_fOpenDoorTimer);
		this.m_PanDoorL.m_Rect.x = Mathf.Lerp(0f, -700f, this.m_fOpenDoorTimer);
		if (this.m_PanDoorR.m_Rect.x >= 500f)
		{
			this.m_PanBGEffect.SetAnimate(true);
			this.m_PanBGEffect.Show();
		}
		if (this.m_PanDoorR.m_Rect.x >= 960f)
		{
			this.m_animateStage = 1;
		}
	}

	public virtual void RotateMagicR()
	{
		// Spins at 100 degrees per second. The left timer counts down and C#'s % keeps the sign,
		// so after 4 s the right circle is at 400 % 360 = 40 and the left is at -40, turning the
		// other way.
		this.m_fRotateTimerR += Time.deltaTime;
		this.m_PanMagicEffectR.m_fRotate = ((this.m_fRotateTimerR * 100) % 360);
	}

	public virtual void RotateMagicL()
	{
		this.m_fRotateTimerL -= Time.deltaTime;
		this.m_PanMagicEffectL.m_fRotate = ((this.m_fRotateTimerL * 100) % 360);
	}

	public virtual void ScaleMagic()
	{
		// Grows 20 units per second, so the scale passes 15, the value of eMagicScaleMax, after
		// 0.75 s. From then on alpha drops by 0.05 per frame, so the fade speed depends on frame
		// rate.
		this.m_fScaleMagic += Time.deltaTime * 20f;
		this.m_PanMagicScale.m_v2Scale = new Vector2(this.m_fScaleMagic, this.m_fScaleMagic);
		if (this.m_fScaleMagic > 15f)
		{
			this.m_PanMagicScale.m_fAlpha -= 0.05f;
		}
	}

	public virtual void FadeInMagic()
	{
		// Ping-pongs both circles' alpha by 0.03 per frame, between about 0 and just over 0.7.
		// Only the left alpha is tested, and the right one follows in step. From the reset alpha
		// of 1, the first fade-out takes about 34 frames.
		if (this.m_fadeType == 0)
		{
			this.m_PanMagicEffectL.m_fAlpha -= 0.03f;
			this.m_PanMagicEffectR.m_fAlpha -= 0.03f;
			if (this.m_PanMagicEffectL.m_fAlpha <= 0f)
			{
				this.m_fadeType = 1;
			}
		}
		else
		{
			this.m_PanMagicEffectL.m_fAlpha += 0.03f;
			this.m_PanMagicEffectR.m_fAlpha += 0.03f;
			if (this.m_PanMagicEffectL.m_fAlpha > 0.7f)
			{
				this.m_fadeType = 0;
			}
		}
	}

	public virtual void CardMirror()
	{
		// Flips the card by cosine-scaling its width. With the 0.5 s period, the x scale goes 1,
		// then 0 at 0.125 s, -1 (mirrored) at 0.25 s, 0 at 0.375 s, and back near 1 at 0.5 s.
		// Dividing by timeScale keeps the flip at real-time speed.
		if (this.m_fTimer < this.m_fTimeAnimationStuffMirror)
		{
			this.m_fTimer += Time.deltaTime / Time.timeScale;
			float f = this.m_fTimer * 2f * 3.14159274f / this.m_StuffMirrorTime;
			f = Mathf.Cos(f);
			this.m_HeroCard.m_v2Scale = new Vector2(f, 1f);
		}
	}

	public virtual void MoveCard()
	{
		// Slides the card up from y = 600 to m_CardY in 1/3 s, centred horizontally in the form.
		// Lerp returns exactly m_CardY once t ≥ 1, so the equality test ends stage 2. The slide
		// takes about 0.33 s, so CardMirror stops near cos(2π·0.33/0.5) ≈ -0.5, and ScaleCard2
		// then overwrites the scale.
		this.m_fPosTimer += Time.deltaTime * 3;
		this.m_HeroCard.m_Rect.x = (this.m_Rect.width - this.m_HeroCard.m_Rect.width) / 2;
		this.m_HeroCard.m_Rect.y = Mathf.Lerp(600f, this.m_CardY, this.m_fPosTimer);
		if (this.m_HeroCard.m_Rect.y == this.m_CardY)
		{
			this.m_animateStage = 3;
			this.m_HeroCard.m_OnDrawEvent = OnCardDraw;
		}
	}

	public virtual void ScaleCard()
	{
	}

	public virtual void ScaleCard2()
	{
		// The timer climbs 15 per second, so the scale reaches 1.1 in about 1/15 s and sets
		// m_bScaleToMax. The timer stays past 1, so from the next frame Lerp(1.1, 1, t) gives 1
		// and the card stays at normal size until ResetDrawCard.
		this.m_fScaleTimer += Time.deltaTime * 15;
		float num = default(float);
		if (!this.m_bScaleToMax)
		{
			num = Mathf.Lerp(1f, this.m_fScaleMax, this.m_fScaleTimer);
		}
		else
		{
			num = Mathf.Lerp(this.m_fScaleMax, 1f, this.m_fScaleTimer);
		}
		if (num >= this.m_fScaleMax)
		{
			this.m_bScaleToMax = true;
		}
		this.m_HeroCard.m_v2Scale = new Vector2(num, num);
	}

	public override void OnUpdate()
	{
		base.OnUpdate();
		if (this.m_bVisible)
		{
			int animateStage = this.m_animateStage;
			if (animateStage == 0)
			{
				this.MoveDoor();
			}
			else if (animateStage == 1)
			{
				// Waits until the one-shot background effect has cleared its m_bAnimate flag, then
				// starts the burst effect.
				if (!this.m_PanBGEffect.m_bAnimate)
				{
					this.m_animateStage = 2;
					this.m_PanBombEffect.SetAnimate(true);
					this.m_PanBombEffect.Show();
				}
			}
			else if (animateStage == 2)
			{
				this.m_PanMagicScale.Show();
				this.ScaleMagic();
				this.m_HeroCard.Show();
				this.CardMirror();
				this.MoveCard();
			}
			else if (animateStage == 3)
			{
				// At m_fTimer 0 the effect's y is minus its height (above the card), and at
				// m_fTimeAnimation it equals the card height (below it). m_fTimer carries over
				// from the flip, so the sweep starts about a third of the way in, and y keeps
				// growing after that.
				this.m_fTimer += Time.deltaTime / Time.timeScale;
				float num = (this.m_HeroCard.m_Rect.height + this.m_PanEffect.m_Rect.height) * (this.m_fTimer / this.m_fTimeAnimation);
				this.m_PanEffect.m_Rect.y = num - this.m_PanEffect.m_Rect.height;
				this.ScaleCard2();
				this.m_PanMagicScale.Show();
				this.ScaleMagic();
				this.m_PanMagicEffectL.Show();
				this.m_PanMagicEffectR.Show();
				this.RotateMagicR();
				this.RotateMagicL();
				this.FadeInMagic();
			}
		}
	}

	public virtual void ResetDrawCard()
	{
		// Rotation timers and m_fadeType keep their values, so the circles resume from their last
		// angle and fade direction.
		this.m_fTimer = 0;
		this.m_fPosTimer = 0;
		this.m_fScaleTimer = 0;
		this.m_fScaleMagic = 0;
		this.m_fOpenDoorTimer = 0;
		this.m_HeroCard.Hide();
		this.m_PanMagicEffectL.Hide();
		this.m_PanMagicEffectR.Hide();
		this.m_PanMagicEffectL.m_fAlpha = 1;
		this.m_PanMagicEffectR.m_fAlpha = 1;
		this.m_PanMagicScale.m_fAlpha = 1;
		this.m_PanMagicScale.m_v2Scale = new Vector2(1f, 1f);
		this.m_bScaleToMax = false;
	}

	public virtual void OnCardDraw(cGUIBase obj, Rect rc)
	{
		// BeginGroup makes rc the origin and clip area, so the effect panel, shifted left to
		// centre it on the card when it is wider, is drawn only within the card. It is made
		// visible just for this OnPaint call and hidden again afterwards.
		GUI.BeginGroup(rc);
		this.m_PanEffect.SetVisible(true);
		this.m_PanEffect.m_Rect.x = -(this.m_PanEffect.m_Rect.width - this.m_HeroCard.m_Rect.width) / 2;
		this.m_PanEffect.OnPaint();
		this.m_PanEffect.SetVisible(false);
		GUI.EndGroup();
	}
}
