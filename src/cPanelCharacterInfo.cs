/*
 * Draws one battle character's info panel: a portrait background, name and level labels, HP and SP
 * bars, and an army icon, all inside a GUI group offset by iX and iY. Bar textures are static and
 * shared by every panel; each is requested only while still null and is filled in later by its
 * load callback. OnResize scales the shared default rects once. CaleSizePos then derives this
 * frame's clip and slide rects from the character's HP and SP, and OnPaint draws with them, so
 * CaleSizePos must run before OnPaint each frame. When HP or SP changes, the bar holds the old
 * value for m_ChangeTime and then slides linearly to the new value over another m_ChangeTime.
 */
using System;
using UnityEngine;

[Serializable]
public class cPanelCharacterInfo
{
	[NonSerialized]
	public static Texture2D barbg;
	[NonSerialized]
	public static Texture2D barhp;
	[NonSerialized]
	public static Texture2D barspfull;
	[NonSerialized]
	public static Texture2D barsp;
	[NonSerialized]
	public static Texture2D barspflash;
	/// <summary>
	/// Set by OnResize so the default rects are scaled at most once; later calls with another rate
	/// are ignored.
	/// </summary>
	[NonSerialized]
	public static bool bInited;

	/// <summary>
	/// Length in seconds of each animation phase: the hold at the old value, then the slide to the
	/// new one.
	/// </summary>
	[NonSerialized]
	public static float m_ChangeTime = 0.4f;
	/// <summary>
	/// Unscaled layout. The HP, SP, flash and icon rects are relative to the panel group opened in
	/// OnPaint.
	/// </summary>
	[NonSerialized]
	public static Rect m_DefaultRect = new Rect(0f, 0f, 171f, 120f);
	[NonSerialized]
	public static Rect m_DefaultBGRect = new Rect(0f, 0f, 173f, 120f);
	[NonSerialized]
	public static Rect m_DefaultHPRect = new Rect(80f, 55f, 81f, 15f);
	[NonSerialized]
	public static Rect m_DefaultSPRect = new Rect(80f, 75f, 81f, 14f);
	[NonSerialized]
	public static Rect m_DefaultSPFlashRect = new Rect(73f, 70f, 94f, 21f);
	[NonSerialized]
	public static Rect m_DefaultIconRect = new Rect(0f, 63f, 30f, 30f);

	private const string TexturePath = "Assets/Resources/Interface/Texture/";
	private const string DefaultColorKey = "90701001";

	public Texture2D icon;
	public Texture2D texHeroBG;
	public int iX;
	public int iY;
	/// <summary>
	/// Last settled HP and SP. They move to the character's current value only when a slide
	/// finishes.
	/// </summary>
	public float iPreHP;
	public float iPreSP;
	public cBattleCharacter m_pChar;
	public Rect m_Rect;
	public Rect m_BGRect;
	public Rect m_HPClipRect;
	public Rect m_HPBarMoveRect;
	/// <summary>
	/// The fields ending in S time the hold phase, the others time the slide phase. A value of
	/// m_ChangeTime means that phase is idle.
	/// </summary>
	public float m_fTimePassHPS;
	public float m_fTimePassHP;
	public Rect m_SPClipRect;
	public Rect m_SPBarMoveRect;
	public float m_fTimePassSPS;
	public float m_fTimePassSP;
	public Rect m_IconRect;
	public cGUILabel m_NameLabel;
	public cGUILabel m_LVLabel;
	public int m_TextHeight;

	public cPanelCharacterInfo(cBattleCharacter pChar)
	{
		// Starting every timer at m_ChangeTime marks both animations as finished, so nothing
		// animates on the first frame.
		m_fTimePassHPS = m_ChangeTime;
		m_fTimePassHP = m_ChangeTime;
		m_fTimePassSPS = m_ChangeTime;
		m_fTimePassSP = m_ChangeTime;
		m_TextHeight = 24;

		if (barbg == null)
			main.g_ResourcesMgr.LoadIcon(TexturePath + "gcProcessBar00.tga", new LoadEndCallBack(OnbarbgEnd));
		if (barhp == null)
			main.g_ResourcesMgr.LoadIcon(TexturePath + "gcProcessBar01.tga", new LoadEndCallBack(OnbarhpEnd));
		if (barspfull == null)
			main.g_ResourcesMgr.LoadIcon(TexturePath + "gcProcessBar03.tga", new LoadEndCallBack(OnbarspfullEnd));
		if (barsp == null)
			main.g_ResourcesMgr.LoadIcon(TexturePath + "gcProcessBar02.tga", new LoadEndCallBack(OnbarspEnd));
		if (barspflash == null)
			main.g_ResourcesMgr.LoadIcon(TexturePath + "Barflash001.tga", new LoadEndCallBack(OnbarspflashEnd));

		// Loads are asynchronous, so icon and texHeroBG stay null until their callbacks run.
		// OnPaint skips them while they are null.
		string path = TexturePath + main.g_StringTable.GetString(pChar.m_iArmy.ToString(), "army_type");
		main.g_ResourcesMgr.LoadIcon(path, new LoadEndCallBack(LoadEnd));
		path = TexturePath + main.g_StringTable.GetString(pChar.m_szHero, "combat_icon");
		main.g_ResourcesMgr.LoadIcon(path, new LoadEndCallBack(LoadEndBG));

		m_pChar = pChar;

		m_NameLabel = new cGUILabel();
		m_NameLabel.m_GUIStyle = new GUIStyle();
		m_NameLabel.m_GUIStyle.fontSize = m_TextHeight;
		m_NameLabel.m_GUIStyle.alignment = TextAnchor.MiddleCenter;
		m_NameLabel.SetCaption(m_pChar.m_szName);

		// Types 3, 2 and 1 each get their own name colour. Every other type uses the default key,
		// which the level label also uses.
		string colorKey;
		switch (m_pChar.m_iType)
		{
			case 3:
				colorKey = "90701007";
				break;
			case 2:
				colorKey = "90701012";
				break;
			case 1:
				colorKey = "90701011";
				break;
			default:
				colorKey = DefaultColorKey;
				break;
		}
		m_NameLabel.SetTextColor(cGUIDesktop.g_GUIColor[colorKey]);

		m_LVLabel = new cGUILabel();
		m_LVLabel.m_GUIStyle = new GUIStyle();
		m_LVLabel.m_GUIStyle.fontSize = m_TextHeight;
		m_LVLabel.m_GUIStyle.alignment = TextAnchor.MiddleRight;
		m_LVLabel.SetTextColor(cGUIDesktop.g_GUIColor[DefaultColorKey]);
		m_LVLabel.SetCaption(main.g_StringTable.GetMessage("heroinfo_0000") + m_pChar.m_iLV.ToString());

		// Seeding the previous values with the current ones keeps the first CaleSizePos from
		// starting an animation.
		iPreHP = pChar.m_iHP;
		iPreSP = pChar.m_iSP;
	}

	public virtual void OnbarbgEnd(object obj)
	{
		// The "as" cast leaves the field null if the loaded object is not a Texture2D.
		barbg = obj as Texture2D;
	}

	public virtual void OnbarhpEnd(object obj)
	{
		barhp = obj as Texture2D;
	}

	public virtual void OnbarspfullEnd(object obj)
	{
		barspfull = obj as Texture2D;
	}

	public virtual void OnbarspEnd(object obj)
	{
		barsp = obj as Texture2D;
	}

	public virtual void OnbarspflashEnd(object obj)
	{
		barspflash = obj as Texture2D;
	}

	public virtual void LoadEnd(object obj)
	{
		icon = obj as Texture2D;
	}

	public virtual void LoadEndBG(object obj)
	{
		texHeroBG = obj as Texture2D;
	}

	public static void OnResize(float fScaleRate)
	{
		if (bInited)
			return;
		bInited = true;

		ScaleRect(ref m_DefaultRect, fScaleRate);
		ScaleRect(ref m_DefaultBGRect, fScaleRate);
		ScaleRect(ref m_DefaultHPRect, fScaleRate);
		ScaleRect(ref m_DefaultSPRect, fScaleRate);
		ScaleRect(ref m_DefaultIconRect, fScaleRate);
		ScaleRect(ref m_DefaultSPFlashRect, fScaleRate);
	}

	/// <summary>
	/// Position is scaled along with size so the layout keeps its proportions. For example, a rate
	/// of 2 turns the HP rect (80,55,81,15) into (160,110,162,30).
	/// </summary>
	private static void ScaleRect(ref Rect rect, float fScaleRate)
	{
		rect.x *= fScaleRate;
		rect.y *= fScaleRate;
		rect.width *= fScaleRate;
		rect.height *= fScaleRate;
	}

	public virtual void Destroy()
	{
		if (m_NameLabel != null)
			m_NameLabel.ReleaseFontTexture();
		if (m_LVLabel != null)
			m_LVLabel.ReleaseFontTexture();
		m_NameLabel = null;
		m_LVLabel = null;
	}

	public virtual void CaleSizePos()
	{
		// Only the outer rect gets the panel offset. The inner rects stay relative to the group.
		m_Rect = m_DefaultRect;
		m_Rect.x += iX;
		m_Rect.y += iY;
		m_BGRect = m_DefaultBGRect;

		m_HPBarMoveRect = m_DefaultHPRect;
		// Slides the texture left by the missing fraction so its end meets the clip edge. With max
		// 100, HP 25 and width 81, x is -60.75 and the clip width is 20.25.
		m_HPBarMoveRect.x = -(m_DefaultHPRect.width * (m_pChar.m_iMaxHP - m_pChar.m_iHP) / m_pChar.m_iMaxHP);
		m_HPBarMoveRect.y = 0f;

		m_SPBarMoveRect = m_DefaultSPRect;
		m_SPBarMoveRect.x = -(m_DefaultSPRect.width * (m_pChar.m_iMaxSP - m_pChar.m_iSP) / m_pChar.m_iMaxSP);
		m_SPBarMoveRect.y = 0f;

		m_HPClipRect = m_DefaultHPRect;
		m_HPClipRect.width = m_DefaultHPRect.width * m_pChar.m_iHP / m_pChar.m_iMaxHP;

		// A change starts an animation only when the bar is idle. During the slide, each frame
		// interpolates toward the current HP, so a later change redirects the target.
		if (iPreHP != m_pChar.m_iHP && m_fTimePassHP >= m_ChangeTime)
		{
			m_fTimePassHP = 0f;
			m_fTimePassHPS = 0f;
		}
		// Example: HP drops from 100 to 40 with m_ChangeTime 0.4. For 0.4 s the bar shows 100.
		// Halfway through the slide it shows 100 + (40-100)*0.5 = 70, and at the end iPreHP
		// becomes 40.
		if (m_fTimePassHP < m_ChangeTime)
		{
			float shownHP;
			if (m_fTimePassHPS < m_ChangeTime)
			{
				m_fTimePassHPS += Time.deltaTime;
				shownHP = iPreHP;
			}
			else
			{
				m_fTimePassHP += Time.deltaTime;
				if (m_fTimePassHP >= m_ChangeTime)
				{
					// Clamping makes the last frame show exactly the current value and returns the
					// bar to idle.
					m_fTimePassHP = m_ChangeTime;
					iPreHP = m_pChar.m_iHP;
				}
				shownHP = iPreHP + (m_pChar.m_iHP - iPreHP) * m_fTimePassHP / m_ChangeTime;
			}
			m_HPBarMoveRect.x = -(m_DefaultHPRect.width * (m_pChar.m_iMaxHP - shownHP) / m_pChar.m_iMaxHP);
			m_HPClipRect.width = m_DefaultHPRect.width * shownHP / m_pChar.m_iMaxHP;
			if (m_HPClipRect.width < 0f)
				m_HPClipRect.width = 0f;
		}

		m_SPClipRect = m_DefaultSPRect;
		// Negative SP or zero HP empties the SP bar, and SP above the maximum fills it. Note that
		// the animation block below can overwrite this width while a change is animating.
		if (m_pChar.m_iSP < 0 || m_pChar.m_iHP == 0)
			m_SPClipRect.width = 0f;
		else if (m_pChar.m_iSP > m_pChar.m_iMaxSP)
			m_SPClipRect.width = m_DefaultSPRect.width;
		else
			m_SPClipRect.width = m_DefaultSPRect.width * m_pChar.m_iSP / m_pChar.m_iMaxSP;

		if (iPreSP != m_pChar.m_iSP && m_fTimePassSP >= m_ChangeTime)
		{
			m_fTimePassSPS = 0f;
			m_fTimePassSP = 0f;
		}
		if (m_fTimePassSP < m_ChangeTime)
		{
			float shownSP;
			if (m_fTimePassSPS < m_ChangeTime)
			{
				m_fTimePassSPS += Time.deltaTime;
				shownSP = iPreSP;
			}
			else
			{
				m_fTimePassSP += Time.deltaTime;
				if (m_fTimePassSP >= m_ChangeTime)
				{
					m_fTimePassSP = m_ChangeTime;
					iPreSP = m_pChar.m_iSP;
				}
				shownSP = iPreSP + (m_pChar.m_iSP - iPreSP) * m_fTimePassSP / m_ChangeTime;
			}
			m_SPBarMoveRect.x = -(m_DefaultSPRect.width * (m_pChar.m_iMaxSP - shownSP) / m_pChar.m_iMaxSP);
			m_SPClipRect.width = m_DefaultSPRect.width * shownSP / m_pChar.m_iMaxSP;
			if (m_SPClipRect.width < 0f)
				m_SPClipRect.width = 0f;
		}

		m_IconRect = m_DefaultIconRect;
		// Keeps the bar textures from shifting right when a shown value exceeds its maximum.
		if (m_HPBarMoveRect.x > 0f)
			m_HPBarMoveRect.x = 0f;
		if (m_SPBarMoveRect.x > 0f)
			m_SPBarMoveRect.x = 0f;
	}

	public virtual void OnPaint()
	{
		if (m_pChar == null)
			return;

		// Everything up to the matching EndGroup is drawn in panel-relative coordinates.
		GUI.BeginGroup(m_Rect);
		if (texHeroBG)
			GUI.DrawTexture(m_BGRect, texHeroBG);
		GUI.DrawTexture(m_DefaultHPRect, barbg);
		GUI.DrawTexture(m_DefaultSPRect, barbg);

		m_NameLabel.m_Rect = m_DefaultRect;
		m_LVLabel.m_Rect = m_DefaultRect;
		m_LVLabel.m_Rect.width = m_DefaultRect.width - 20;

		int textHeight = m_TextHeight;
		// The name sits at 76.5% of the background height and the level at 24%.
		m_NameLabel.m_Rect.y = m_DefaultBGRect.height * 0.765f;
		m_NameLabel.m_Rect.height = textHeight;
		m_NameLabel.OnPaint();
		m_LVLabel.m_Rect.y = m_DefaultBGRect.height * 0.24f;
		m_LVLabel.m_Rect.height = textHeight;
		m_LVLabel.OnPaint();

		// The clip group shows only the filled part of the SP texture. The bar is skipped entirely
		// while the settled SP is not positive.
		if (iPreSP > 0f)
		{
			GUI.BeginGroup(m_SPClipRect);
			if (iPreHP > 0f)
			{
				if (m_pChar.m_iMaxSP <= m_pChar.m_iSP)
					GUI.DrawTexture(m_SPBarMoveRect, barspfull);
				else
					GUI.DrawTexture(m_SPBarMoveRect, barsp);
			}
			GUI.EndGroup();

			// The slide offset reaches 0 only at full SP. The flash overlay's alpha follows
			// |cos(πt)|, pulsing once per second, and GUI.color is restored afterwards so later
			// draws are not faded.
			if (m_SPBarMoveRect.x >= 0f && iPreHP > 0f)
			{
				Color oldColor = GUI.color;
				Color flashColor = GUI.color;
				flashColor.a = Mathf.Abs(Mathf.Cos(Time.timeSinceLevelLoad * 3.1415927f));
				GUI.color = flashColor;
				GUI.DrawTexture(m_DefaultSPFlashRect, barspflash);
				GUI.color = oldColor;
			}
		}

		// Unlike SP, the HP bar is drawn every frame, clipped to the shown fraction.
		GUI.BeginGroup(m_HPClipRect);
		GUI.DrawTexture(m_HPBarMoveRect, barhp);
		GUI.EndGroup();

		if (icon)
			GUI.DrawTexture(m_IconRect, icon);
		GUI.EndGroup();
	}
}
