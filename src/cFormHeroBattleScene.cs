/*
 * Drives the hero-versus-hero battle overlay. OnNewComponent wires child widgets by ID and tag,
 * OnServerData fills both sides' names, icons, levels and full HP from one cPKFlowInfo, and
 * SetCharacter links the live battle characters whose HP OnUpdate animates into the bars. While
 * the form is visible, OnPaint advances three timers in turn: the auto-hiding bottom control bar,
 * the two-line talk bubble and the VS intro sequence. OnShow must run before StartVS, because it
 * records the laid-out VS panel rects that the intro animates from and back to. The speed, repeat
 * and end buttons forward to the global battle scene manager and keep the control bar shown.
 */
using UnityEngine;

[System.Serializable]
public class cFormHeroBattleScene : cGUIForm
{
	[System.Serializable]
	public enum VSState
	{
		None,
		VSing,
		Shake,
		VSDelay,
		Fight,
		End
	}

	[System.NonSerialized]
	public static float m_fAutoHideTime = 7.5f;

	[System.NonSerialized]
	public static float m_fHideTime = 0.5f;

	[System.NonSerialized]
	public static float m_ChangeTime = 0.4f;

	public cGUIPanel m_pPanStart;

	public cGUIButton m_pBtnSpeedUp;

	public cGUIButton m_pBtnSpeedDown;

	public cGUIButton m_pBtnSpeedEnd;

	public cGUIButton m_pBtnChange;

	public cGUIPanel m_pPanelLeft;

	public cGUIPanel m_pPanelRight;

	public cGUIPanel m_pPanelLeftUp;

	public cGUIPanel m_pPanelCenterUp;

	public cGUIPanel m_pPanelRightUp;

	public cGUIPanel m_pBottomPanel;

	public cGUILabel m_pLblRoundCount;

	public cGUILabel m_pLblLeftChar;

	public cGUILabel m_pLblRightChar;

	public float m_fShowBattle = -1f;

	public cBattleCharacter m_pLeftHero;

	public cBattleCharacter m_pRightHero;

	/// <summary>
	/// Index 0 is the attacker on the left and 1 the defender on the right, as OnServerData fills
	/// them; m_pBloodProg, m_iPreHP and the rows of m_pHeroLabels follow the same order.
	/// </summary>
	public cGUIPanel[] m_pHeroPanels = new cGUIPanel[2];

	/// <summary>
	/// First index is the side and second an eLAB slot: 0 level, 1 military, 2 hero name, 3 HP
	/// text.
	/// </summary>
	public cGUILabel[,] m_pHeroLabels = new cGUILabel[2, 4];

	public cGUIPanel m_pPanelTalkBar;

	public cGUIPanel[] m_pPanelTBHIcon = new cGUIPanel[2];

	/// <summary>
	/// Index 0 slides in from the left and 1 from the right; 2 is the centre emblem that UpdateVS
	/// shrinks into place.
	/// </summary>
	public cGUIPanel[] m_pVsPanels = new cGUIPanel[3];

	public cGUIPanel m_pPanWiner;

	public cGUIProgressBar[] m_pBloodProg = new cGUIProgressBar[2];

	public int m_iNowRound;

	public float m_fShowWiner = 3f;

	public float m_fShowWinerNeedTime = 1.8f;

	public float m_fShowWinerLiveTime = 3.5f;

	public float m_fTimePass;

	/// <summary>
	/// Control bar state, using ShowType values: 0 shown, 1 sliding out, 2 sliding in, 3 hidden.
	/// </summary>
	public int m_iNowShowType;

	/// <summary>
	/// Countdown in seconds for the talk bubble: zero or below means idle, and a value of 6 or more
	/// triggers a fresh pair of lines.
	/// </summary>
	public float m_fShowTalking = -1f;

	public string m_szTalk2;

	public float m_fShowVSTime = -1f;

	/// <summary>
	/// Laid-out x of the right VS panel, captured in OnShow and restored after the slide and the
	/// shake.
	/// </summary>
	public int m_iRightOrgX;

	/// <summary>
	/// Laid-out right edge of the right VS panel, used as that panel's off-screen start x.
	/// </summary>
	public int m_iRightMaxX;

	public Rect m_fLeftRect;

	public float m_fMovaAcc = 7.5f;

	public float m_fVelocity;

	public VSState m_eVSstate = VSState.None;

	public Vector2 m_vVsSize;

	public Vector2 m_vVSCenter;

	public float m_fVSScaleSize = 3f;

	public float m_fVSAnimationTimePass;

	public float m_fVSAnimationNeedTime = 1f;

	/// <summary>
	/// Battle speed passed to the scene manager: 1.3 at normal speed and 2 when sped up.
	/// </summary>
	public float m_fTimeScale = 1.3f;

	public bool m_bShowWin;

	/// <summary>
	/// HP value each side animates from; it catches up with the character's m_iHP at the end of
	/// each animation.
	/// </summary>
	public int[] m_iPreHP = new int[2];

	/// <summary>
	/// Each HP timer starts at m_ChangeTime, which counts as finished, so nothing animates until HP
	/// differs from m_iPreHP. The HPS timers measure the hold stage and the HP timers the easing
	/// stage.
	/// </summary>
	public float m_fLTimePassHPS = m_ChangeTime;

	public float m_fLTimePassHP = m_ChangeTime;

	public float m_fRTimePassHPS = m_ChangeTime;

	public float m_fRTimePassHP = m_ChangeTime;

	public int[] m_iTeamAttak = new int[2];

	public bool m_bShowLeft;

	public cBattlePrefab m_pEffTeam;

	[System.Serializable]
	public enum ShowType
	{
		Normal,
		Hiding,
		Showing,
		Hide
	}

	[System.Serializable]
	public enum eICON
	{
		HERO,
		COUNT
	}

	[System.Serializable]
	public enum eLAB
	{
		LEVEL,
		MILITARY,
		HERO,
		PROG,
		COUNT
	}

	[System.Serializable]
	public enum eSIDE
	{
		LEFT,
		RIGHT
	}

	public override void OnNewComponent(cGUIBase obj)
	{
		// The tag's tens digit picks the row and its units digit the column, so a labels widget
		// tagged 13 lands in m_pHeroLabels[1, 3], the right side's HP text.
		int num = obj.m_iTag / 10;
		int num2 = obj.m_iTag % 10;
		string m_ID = obj.m_ID;
		if (m_ID == "end")
		{
			m_pBtnSpeedEnd = obj as cGUIButton;
			m_pBtnSpeedEnd.m_OnMouseClick = this.OnBtnEnd;
		}
		else if (m_ID == "normal")
		{
			m_pBtnSpeedDown = obj as cGUIButton;
			m_pBtnSpeedDown.m_OnMouseClick = this.OnBtnNormal;
		}
		else if (m_ID == "speed")
		{
			m_pBtnSpeedUp = obj as cGUIButton;
			m_pBtnSpeedUp.m_OnMouseClick = this.OnBtnSpeed;
		}
		else if (m_ID == "lu")
		{
			m_pPanelLeftUp = obj as cGUIPanel;
		}
		else if (m_ID == "cu")
		{
			m_pPanelCenterUp = obj as cGUIPanel;
		}
		else if (m_ID == "ru")
		{
			m_pPanelRightUp = obj as cGUIPanel;
		}
		else if (m_ID == "repeat")
		{
			(obj as cGUIButton).m_OnMouseClick = this.OnBtnRepeat;
		}
		else if (m_ID == "bottomp")
		{
			m_pBottomPanel = obj as cGUIPanel;
		}
		else if (m_ID == "roundcount")
		{
			m_pLblRoundCount = obj as cGUILabel;
		}
		else if (m_ID == "leftchar")
		{
			m_pLblLeftChar = obj as cGUILabel;
		}
		else if (m_ID == "rightchar")
		{
			m_pLblRightChar = obj as cGUILabel;
		}
		else if (m_ID == "start")
		{
			m_pPanStart = obj as cGUIPanel;
			// The start banner stays hidden until the VS intro reaches its Fight stage.
			m_pPanStart.SetIgnoreMouse(true);
			m_pPanStart.SetVisible(_v: false);
		}
		else if (m_ID == "talkbar")
		{
			m_pPanelTalkBar = obj as cGUIPanel;
			obj.SetIgnoreMouse(true);
		}
		else if (m_ID == "tbHeroIcon")
		{
			// For tbHeroIcon, vs and prog the whole tag is the array index, so these tags must fit
			// their arrays or the store throws IndexOutOfRangeException.
			m_pPanelTBHIcon[obj.m_iTag] = obj as cGUIPanel;
			obj.SetIgnoreMouse(true);
		}
		else if (m_ID == "panels")
		{
			m_pHeroPanels[num2] = obj as cGUIPanel;
			obj.SetIgnoreMouse(true);
		}
		else if (m_ID == "labels")
		{
			m_pHeroLabels[num, num2] = obj as cGUILabel;
			obj.SetIgnoreMouse(true);
		}
		else if (m_ID == "vs")
		{
			m_pVsPanels[obj.m_iTag] = obj as cGUIPanel;
			obj.SetIgnoreMouse(true);
		}
		else if (m_ID == "prog")
		{
			m_pBloodProg[obj.m_iTag] = obj as cGUIProgressBar;
			// The right-side bar fills toward the left, mirroring the left-side bar.
			if (obj.m_iTag == 1)
			{
				m_pBloodProg[obj.m_iTag].m_bProgressToRight = false;
			}
		}
		else if (m_ID == "winner")
		{
			m_pPanWiner = obj as cGUIPanel;
		}
	}

	public override void OnReady()
	{
		SetIgnoreMouse(true);
		// The bar starts in the shown state, and setting m_fShowWiner to its live time marks the
		// winner banner as already expired.
		m_iNowShowType = 0;
		m_fShowWiner = m_fShowWinerLiveTime;
	}

	public virtual void SetRound(int iCount)
	{
		// The label is rewritten only when the round number changes.
		if (m_iNowRound != iCount)
		{
			m_iNowRound = iCount;
			m_pLblRoundCount.SetCaption(m_iNowRound.ToString());
		}
	}

	public virtual void OnServerData(cPKFlowInfo Info)
	{
		// The attacker goes on the left (index 0) and the defender on the right (index 1).
		m_pLblLeftChar.SetCaption(Info.atkInfo.Name);
		m_pLblRightChar.SetCaption(Info.defInfo.Name);
		string text = Info.atkInfo.HeroID.ToString();
		string defHeroID = Info.defInfo.HeroID.ToString();
		string iconName = null;
		// Each hero's icon file name comes from the string table row keyed by its HeroID and is
		// prefixed with the texture folder.
		iconName = "Assets/Resources/Interface/Texture/" + main.g_StringTable.GetString(text, "icon");
		m_pHeroPanels[0].SetIcon(iconName);
		iconName = main.g_StringTable.GetString(defHeroID, "icon");
		iconName = "Assets/Resources/Interface/Texture/" + iconName;
		m_pHeroPanels[1].SetIcon(iconName);
		m_pPanelTalkBar.SetVisible(false);
		m_pPanelTBHIcon[0].SetVisible(false);
		m_pPanelTBHIcon[1].SetVisible(false);
		// The talk bar icons copy the hero panels' backgrounds, so these lines must follow the
		// SetIcon calls above.
		m_pPanelTBHIcon[0].m_GUIStyle.normal.background = m_pHeroPanels[0].m_GUIStyle.normal.background;
		m_pPanelTBHIcon[1].m_GUIStyle.normal.background = m_pHeroPanels[1].m_GUIStyle.normal.background;
		string text2 = main.g_StringTable.GetString(text, "hero_name");
		m_pHeroLabels[0, 2].SetCaption(text2);
		string text3 = main.g_StringTable.GetString(text, "hero_type");
		// int.Parse throws if the hero_type entry is not an integer. Types 0 to 3 each pick a name
		// colour, and any other value falls back to the type 0 colour.
		int num = int.Parse(text3);
		switch (num)
		{
		case 3:
			m_pHeroLabels[0, 2].SetTextColor(cGUIDesktop.g_GUIColor["90701007"]);
			break;
		case 2:
			m_pHeroLabels[0, 2].SetTextColor(cGUIDesktop.g_GUIColor["90701012"]);
			break;
		case 1:
			m_pHeroLabels[0, 2].SetTextColor(cGUIDesktop.g_GUIColor["90701011"]);
			break;
		case 0:
			m_pHeroLabels[0, 2].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
			break;
		default:
			m_pHeroLabels[0, 2].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
			break;
		}
		text2 = main.g_StringTable.GetString(defHeroID, "hero_name");
		m_pHeroLabels[1, 2].SetCaption(text2);
		text3 = main.g_StringTable.GetString(defHeroID, "hero_type");
		int num2 = int.Parse(text3);
		switch (num2)
		{
		case 3:
			m_pHeroLabels[1, 2].SetTextColor(cGUIDesktop.g_GUIColor["90701007"]);
			break;
		case 2:
			m_pHeroLabels[1, 2].SetTextColor(cGUIDesktop.g_GUIColor["90701012"]);
			break;
		case 1:
			m_pHeroLabels[1, 2].SetTextColor(cGUIDesktop.g_GUIColor["90701011"]);
			break;
		case 0:
			m_pHeroLabels[1, 2].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
			break;
		default:
			m_pHeroLabels[1, 2].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
			break;
		}
		m_pHeroLabels[0, 0].SetCaption("Lv " + Info.atkInfo.Level);
		m_pHeroLabels[1, 0].SetCaption("Lv " + Info.defInfo.Level);
		text2 = Info.atkInfo.MaxHP.ToString();
		// Both sides start full, with the bar at 100% and text such as 1200 / 1200 built from
		// MaxHP.
		m_pBloodProg[0].SetPercent(1f);
		m_pHeroLabels[0, 3].SetCaption(text2 + " / " + text2);
		text2 = Info.defInfo.MaxHP.ToString();
		m_pHeroLabels[1, 3].SetCaption(text2 + " / " + text2);
		m_pBloodProg[1].SetPercent(1f);
		m_pHeroLabels[0, 1].SetCaption(Info.atkInfo.Military.ToString());
		m_pHeroLabels[1, 1].SetCaption(Info.defInfo.Military.ToString());
	}

	public virtual void SetCharacter(bool bIsLeft, int iIndex, cBattleCharacter pChar)
	{
		// Seeding m_iPreHP with the current HP means OnUpdate sees no change and starts no
		// animation for the newly linked character.
		if (bIsLeft)
		{
			m_pLeftHero = pChar;
			m_iPreHP[0] = pChar.m_iHP;
		}
		else
		{
			m_pRightHero = pChar;
			m_iPreHP[1] = pChar.m_iHP;
		}
	}

	public override void OnShow()
	{
		m_pLblRoundCount.SetCaption(string.Empty);
		ShowControlBar();
		main.g_BattleSceneManager.TimeScale(m_fTimeScale);
		// These lines capture the designer layout of the VS panels before hiding them. StartVS and
		// UpdateVS move the panels from and back to these values, so OnShow must come first.
		m_iRightOrgX = (int)m_pVsPanels[1].m_Rect.x;
		m_vVsSize = new Vector2(m_pVsPanels[2].m_Rect.width, m_pVsPanels[2].m_Rect.height);
		// Centre of the VS emblem, which stays fixed while UpdateVS scales the emblem.
		m_vVSCenter = new Vector2(m_pVsPanels[2].m_Rect.x + m_vVsSize.x * 0.5f, m_pVsPanels[2].m_Rect.y + m_vVsSize.y * 0.5f);
		m_iRightMaxX = (int)(m_pVsPanels[1].m_Rect.x + m_pVsPanels[1].m_Rect.width);
		m_fLeftRect = m_pVsPanels[0].m_Rect;
		m_pVsPanels[0].SetVisible(_v: false);
		m_pVsPanels[1].SetVisible(_v: false);
		m_pVsPanels[2].SetVisible(_v: false);
	}

	public override void OnHide()
	{
	}

	public override void CalcSize(Vector2 scale, float rate)
	{
		base.CalcSize(scale, rate);
		// Passes the scale rate on to cPanelCharacterInfo's static resize handler.
		cPanelCharacterInfo.OnResize(rate);
	}

	/// <summary>
	/// Asks the scene manager to end the battle. Like the other button handlers, it then calls
	/// ShowControlBar, which restarts the auto-hide countdown.
	/// </summary>
	public virtual void OnBtnEnd(cGUIBase obj)
	{
		main.g_BattleSceneManager.ShowEnd();
		ShowControlBar();
	}

	public virtual void OnBtnNormal(cGUIBase obj)
	{
		m_fTimeScale = 1.3f;
		main.g_BattleSceneManager.TimeScale(m_fTimeScale);
		// Normal speed and fast speed each set their own pair of icons on both speed buttons.
		m_pBtnSpeedUp.SetIcon("Assets/Resources/Interface/Texture/Btn077.tga");
		m_pBtnSpeedDown.SetIcon("Assets/Resources/Interface/Texture/Btn076.tga");
		ShowControlBar();
	}

	public virtual void OnBtnSpeed(cGUIBase obj)
	{
		m_fTimeScale = 2f;
		main.g_BattleSceneManager.TimeScale(m_fTimeScale);
		m_pBtnSpeedUp.SetIcon("Assets/Resources/Interface/Texture/Btn078.tga");
		m_pBtnSpeedDown.SetIcon("Assets/Resources/Interface/Texture/Btn075.tga");
		ShowControlBar();
	}

	public virtual void OnBtnRepeat(cGUIBase obj)
	{
		main.g_BattleSceneManager.Repeat();
		ShowControlBar();
	}

	public override void OnUpdate()
	{
		base.OnUpdate();
		if (m_pLeftHero != null)
		{
			// A new HP change is picked up only after the previous animation has finished. A
			// change that arrives mid-animation does not restart it, but the easing below reads
			// the live m_iHP each frame, so it still ends on the latest value.
			if (m_iPreHP[0] != m_pLeftHero.m_iHP && !(m_fLTimePassHP < m_ChangeTime))
			{
				m_fLTimePassHP = 0f;
				m_fLTimePassHPS = 0f;
			}
			if (!(m_fLTimePassHP >= m_ChangeTime))
			{
				float num;
				// Stage one holds the old HP for m_ChangeTime, and stage two eases linearly to the
				// live HP. For example, with m_ChangeTime 0.4 and HP falling from 1000 to 600, 0.2
				// s into stage two gives 1000 + (600 - 1000) * 0.2 / 0.4 = 800.
				if (m_fLTimePassHPS >= m_ChangeTime)
				{
					m_fLTimePassHP += Time.deltaTime;
					if (!(m_fLTimePassHP < m_ChangeTime))
					{
						// Clamping the timer and adopting the live HP ends the animation, so num
						// then equals the live HP exactly.
						m_fLTimePassHP = m_ChangeTime;
						m_iPreHP[0] = m_pLeftHero.m_iHP;
					}
					num = (float)m_iPreHP[0] + (float)(m_pLeftHero.m_iHP - m_iPreHP[0]) * m_fLTimePassHP / m_ChangeTime;
				}
				else
				{
					m_fLTimePassHPS += Time.deltaTime;
					num = m_iPreHP[0];
				}
				// The text shows the floored value, so 799.6 appears as 799, while the bar uses
				// the unfloored fraction.
				string caption = $"{Mathf.FloorToInt(num)} / {m_pLeftHero.m_iMaxHP}";
				m_pHeroLabels[0, 3].SetCaption(caption);
				m_pBloodProg[0].SetPercent(num / (float)m_pLeftHero.m_iMaxHP);
			}
		}
		if (m_pRightHero == null)
		{
			return;
		}
		// The right side repeats the left side's two-stage HP animation with its own timers.
		if (m_iPreHP[1] != m_pRightHero.m_iHP && !(m_fRTimePassHP < m_ChangeTime))
		{
			m_fRTimePassHP = 0f;
			m_fRTimePassHPS = 0f;
		}
		if (!(m_fRTimePassHP >= m_ChangeTime))
		{
			float num;
			if (m_fRTimePassHPS >= m_ChangeTime)
			{
				m_fRTimePassHP += Time.deltaTime;
				if (!(m_fRTimePassHP < m_ChangeTime))
				{
					m_fRTimePassHP = m_ChangeTime;
					m_iPreHP[1] = m_pRightHero.m_iHP;
				}
				num = (float)m_iPreHP[1] + (float)(m_pRightHero.m_iHP - m_iPreHP[1]) * m_fRTimePassHP / m_ChangeTime;
			}
			else
			{
				m_fRTimePassHPS += Time.deltaTime;
				num = m_iPreHP[1];
			}
			string caption2 = $"{Mathf.FloorToInt(num)} / {m_pRightHero.m_iMaxHP}";
			m_pHeroLabels[1, 3].SetCaption(caption2);
			m_pBloodProg[1].SetPercent(num / (float)m_pRightHero.m_iMaxHP);
		}
	}

	public virtual void ShowControlBar()
	{
		// A hidden bar starts sliding back in, and a shown bar has its auto-hide countdown
		// restarted. A bar that is already sliding keeps going.
		if (m_iNowShowType == 3)
		{
			m_iNowShowType = 2;
			m_fTimePass = 0f;
		}
		if (m_iNowShowType == 0)
		{
			m_fTimePass = 0f;
		}
		// The bottom panel is stretched to the form's current width on every call.
		m_pBottomPanel.m_Rect.width = m_Rect.width;
	}

	public virtual void UpdateConctolBar()
	{
		// Dividing by Time.timeScale undoes Unity's time scaling, so the bar's timing runs in real
		// seconds at any battle speed.
		m_fTimePass += Time.deltaTime / Time.timeScale;
		switch (m_iNowShowType)
		{
		case 0:
			if (!(m_fTimePass <= m_fAutoHideTime))
			{
				m_fTimePass = 0f;
				m_iNowShowType = 1;
			}
			break;
		case 1:
			// Moves the bar up by its height in proportion to elapsed time. With m_fHideTime 0.5,
			// at 0.25 s y is minus half the height.
			m_pBottomPanel.m_Rect.y = (0f - m_fTimePass / m_fHideTime) * m_pBottomPanel.m_Rect.height;
			if (!(m_fTimePass < m_fHideTime))
			{
				m_fTimePass = 0f;
				m_iNowShowType = 3;
				m_pBottomPanel.m_Rect.y = 0f - m_pBottomPanel.m_Rect.height;
			}
			break;
		case 2:
			// Mirror of hiding: y runs from minus the height at 0 s back to 0 at m_fHideTime.
			m_pBottomPanel.m_Rect.y = (0f - (m_fHideTime - m_fTimePass) / m_fHideTime) * m_pBottomPanel.m_Rect.height;
			if (!(m_fTimePass < m_fHideTime))
			{
				m_fTimePass = 0f;
				m_iNowShowType = 0;
				m_pBottomPanel.m_Rect.y = 0f;
			}
			break;
		}
	}

	public virtual void StartShowTalking()
	{
		// The six seconds give three to the first line and three to the second. Because the value
		// is exactly 6, UpdateTalkingPanel does the setup on the next paint.
		m_fShowTalking = 6f;
	}

	public override void OnPaint()
	{
		base.OnPaint();
		if (IsVisible())
		{
			UpdateConctolBar();
			UpdateTalkingPanel();
			UpdateVS();
		}
	}

	public virtual void UpdateTalkingPanel()
	{
		if (!(m_fShowTalking <= 0f))
		{
			// Only the first paint after StartShowTalking sees 6 or more, so the lines are chosen
			// once per run.
			if (!(m_fShowTalking < 6f))
			{
				m_pPanelTalkBar.SetVisible(true);
				m_pPanelTBHIcon[0].SetVisible(true);
				m_pPanelTBHIcon[1].SetVisible(false);
				// Random.Range with int arguments excludes the upper bound, so both indexes fall
				// in 1 to 10, and the loop keeps them different.
				int num = Random.Range(0, 10) + 1;
				int num2;
				do
				{
					num2 = Random.Range(0, 10) + 1;
				}
				while (num2 == num);
				m_szTalk2 = main.g_StringTable.GetMessage("herobattle", num2);
				string caption = main.g_StringTable.GetMessage("herobattle", num);
				m_pPanelTalkBar.SetCaption(caption);
			}
			float num3 = m_fShowTalking;
			// Unlike the control bar and the VS intro, this countdown uses scaled time, so it
			// follows Time.timeScale.
			m_fShowTalking -= Time.deltaTime;
			// True only on the frame where the countdown crosses 3 s. It switches the icon to the
			// second speaker and the caption to the saved second line.
			if (!(num3 <= 3f) && !(m_fShowTalking > 3f))
			{
				m_pPanelTBHIcon[0].SetVisible(false);
				m_pPanelTBHIcon[1].SetVisible(true);
				m_pPanelTalkBar.SetCaption(m_szTalk2);
			}
			if (!(m_fShowTalking > 0f))
			{
				m_pPanelTalkBar.SetVisible(false);
				m_pPanelTBHIcon[0].SetVisible(false);
				m_pPanelTBHIcon[1].SetVisible(false);
			}
		}
	}

	public virtual void StartVS()
	{
		m_fShowVSTime = 6f;
		m_pVsPanels[0].SetVisible(_v: true);
		m_pVsPanels[1].SetVisible(_v: true);
		m_pVsPanels[2].SetVisible(_v: true);
		// Places the left panel one width beyond the left edge and the right panel at its laid-out
		// right edge, the starting points of the slide.
		m_pVsPanels[0].m_Rect.x = 0f - m_pVsPanels[0].m_Rect.width;
		m_pVsPanels[1].m_Rect.x = m_iRightMaxX;
		m_fVSAnimationTimePass = 0f;
		m_eVSstate = VSState.VSing;
	}

	public virtual void UpdateVS()
	{
		if (m_eVSstate == VSState.None)
		{
			return;
		}
		// Real-time step, computed as in UpdateConctolBar.
		float num = Time.deltaTime / Time.timeScale;
		m_fVSAnimationTimePass += num;
		if (m_eVSstate == VSState.VSing)
		{
			if (!(m_fVSAnimationTimePass <= m_fVSAnimationNeedTime))
			{
				m_fVSAnimationTimePass = m_fVSAnimationNeedTime;
			}
			// The emblem scale follows constant-acceleration motion from 20 with an initial rate
			// of -12.5, with the acceleration solved so it lands on exactly 1 at
			// m_fVSAnimationNeedTime. With a need time of 1, the acceleration is 2 * (1 - 20 +
			// 12.5) = -13, so the scale is 20 - 6.25 - 1.625 = 12.125 at 0.5 s and 1 at 1 s.
			float num2 = -12.5f;
			m_fVSScaleSize = 20f;
			float num3 = 2f * (1f - m_fVSScaleSize - num2 * m_fVSAnimationNeedTime) / (m_fVSAnimationNeedTime * m_fVSAnimationNeedTime);
			float num4 = num2 * m_fVSAnimationTimePass + 0.5f * num3 * m_fVSAnimationTimePass * m_fVSAnimationTimePass;
			float num5 = m_fVSScaleSize + num4;
			float t = m_fVSAnimationTimePass / m_fVSAnimationNeedTime;
			// Both side panels travel the left panel's width linearly over the same time, and the
			// emblem fades in as its alpha goes from 0 to 1.
			int num6 = (int)Mathf.Lerp(0f, m_pVsPanels[0].m_Rect.width, t);
			m_pVsPanels[0].m_Rect.x = 0f - m_pVsPanels[0].m_Rect.width + num6;
			m_pVsPanels[1].m_Rect.x = m_iRightMaxX - num6;
			// The scaled rect stays centred on m_vVSCenter.
			m_pVsPanels[2].m_Rect = new Rect(m_vVSCenter.x - m_vVsSize.x * num5 * 0.5f, m_vVSCenter.y - m_vVsSize.y * num5 * 0.5f, m_vVsSize.x * num5, m_vVsSize.y * num5);
			m_pVsPanels[2].m_fAlpha = m_fVSAnimationTimePass / m_fVSAnimationNeedTime;
			if (!(m_fVSAnimationTimePass < m_fVSAnimationNeedTime))
			{
				// Snaps every panel to its laid-out rect and full alpha before moving to Shake.
				m_pVsPanels[0].m_Rect.x = 0f;
				m_pVsPanels[1].m_Rect.x = m_iRightOrgX;
				m_pVsPanels[2].m_Rect = new Rect(m_vVSCenter.x - m_vVsSize.x * 0.5f, m_vVSCenter.y - m_vVsSize.y * 0.5f, m_vVsSize.x, m_vVsSize.y);
				m_pVsPanels[2].m_fAlpha = 1f;
				m_eVSstate = VSState.Shake;
				m_fVSAnimationTimePass = 0f;
			}
			return;
		}
		if (m_eVSstate == VSState.Shake)
		{
			if (!(m_fVSAnimationTimePass <= 0.8f))
			{
				m_fVSAnimationTimePass = 0.8f;
			}
			float num7 = m_fVSAnimationTimePass / 0.8f;
			// Pushes the side panels apart by up to about 60 units at the midpoint of the 0.8 s
			// shake and back again. The end branch then snaps them to their layout x.
			num7 = 60f * Mathf.Sin(num7 * 3.1141593f);
			m_pVsPanels[0].m_Rect.x = 0f - num7;
			m_pVsPanels[1].m_Rect.x = (float)m_iRightOrgX + num7;
			if (!(m_fVSAnimationTimePass < 0.8f))
			{
				m_pVsPanels[0].m_Rect.x = 0f;
				m_pVsPanels[1].m_Rect.x = m_iRightOrgX;
				m_eVSstate = VSState.VSDelay;
				m_fVSAnimationTimePass = 0f;
			}
			return;
		}
		// After a 2 s hold the VS panels give way to the start banner, which shows for 2 s more
		// before the sequence returns to None.
		if (m_eVSstate == VSState.VSDelay)
		{
			if (!(m_fVSAnimationTimePass < 2f))
			{
				m_pVsPanels[0].SetVisible(_v: false);
				m_pVsPanels[1].SetVisible(_v: false);
				m_pVsPanels[2].SetVisible(_v: false);
				m_pPanStart.SetVisible(_v: true);
				m_eVSstate = VSState.Fight;
				m_fVSAnimationTimePass = 0f;
			}
		}
		else if (m_eVSstate == VSState.Fight)
		{
			if (!(m_fVSAnimationTimePass < 2f))
			{
				m_pPanStart.SetVisible(_v: false);
				m_eVSstate = VSState.None;
				m_fVSAnimationTimePass = 0f;
			}
		}
		else if (m_eVSstate == VSState.End && !(m_fVSAnimationTimePass < 0.5f))
		{
			m_eVSstate = VSState.None;
			m_fVSAnimationTimePass = 0f;
		}
	}

	public virtual void ShowWiner()
	{
		// Restarting m_fShowWiner at 0 lets UpdateShowWiner hide the banner after
		// m_fShowWinerLiveTime real seconds.
		m_fShowWiner = 0f;
		m_pPanWiner.SetIcon("Assets/Resources/Interface/Texture/90817000.tga");
		m_pPanWiner.Show();
		m_bShowWin = true;
		ShowToFront();
	}

	public virtual void UpdateShowWiner()
	{
		if (m_bShowWin)
		{
			// Accumulates real time, computed as in UpdateConctolBar.
			m_fShowWiner += Time.deltaTime / Time.timeScale;
			if (!(m_fShowWiner < m_fShowWinerLiveTime))
			{
				m_pPanWiner.Hide();
				m_bShowWin = false;
			}
		}
	}
}
