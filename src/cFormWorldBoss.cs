/// <summary>
/// Runs the world boss panel. OnNewComponent binds child widgets by ID and wires their click
/// handlers. The server-driven WorldBossPrepare, WorldBossOnGoing and WorldBossEnd set m_iPhase to
/// 1, 2 or 3, fill the labels, and call UpDateStage to set the start and cheer buttons for that
/// phase. Outside phase 3, OnUpdate ticks once a second, counting the title timer down and, in
/// phase 2, showing the start cooldown. Button handlers check formation, troops, VIP level, spend
/// flags and gold, then open prompts or send world_boss commands over the socket, and showing or
/// hiding the form toggles camera and map control.
/// </summary>
[System.Serializable]
public class cFormWorldBoss : cGUIForm
{
	[System.Serializable]
	public enum Stage
	{
		None,
		Prepare,
		Going,
		End,
		COUNT
	}

	public cGUIButton m_BtnExit;

	public cGUILabel m_LabelTitleTime;

	public cGUILabel m_LabelExploits;

	public cGUILabel m_LabelGem;

	public cGUILabel m_LabelExploitsNeed;

	public cGUILabel m_LabelGemNeed;

	public cGUIButton m_BtnExploitsCheer;

	public cGUIButton m_BtnGemCheer;

	public cGUIButton m_BtnChannel;

	public cGUILabel[] m_LabelSymbol;

	public cGUILabel[] m_LabelKingdom;

	public cGUILabel[] m_LabelText;

	public cGUIButton m_BtnStart;

	public cGUIButton m_BtnRank;

	public cGUIButton m_BtnOpenReward;

	public cGUILabel m_LabelTitleBar;

	public cGUIProgressBar m_bar;

	/// <summary>
	/// Seconds gathered since the last one-second tick in OnUpdate; SetTitleTime and OnShow reset
	/// it to zero.
	/// </summary>
	public float m_fPassTime;

	/// <summary>
	/// Remaining seconds on the title countdown; UpdateTitleTime stops changing it once it is zero
	/// or below.
	/// </summary>
	public float m_fTitleTime;

	public string m_szBossName;

	public int m_iStage;

	public int m_iSelfScore;

	public int m_iAllProgress;

	/// <summary>
	/// Panel phase: 0 after construction or exit, 1 from WorldBossPrepare, 2 from WorldBossOnGoing,
	/// 3 from WorldBossEnd; UpDateStage, CheckCD and OnUpdate branch on it.
	/// </summary>
	public int m_iPhase;

	/// <summary>
	/// Filled by GetCD in CheckCD; its iTime is read as the seconds left.
	/// </summary>
	public cPlayerProp.cCDown m_pBossCD;

	/// <summary>
	/// True while CheckCD sees cooldown left, which makes OnBtnStartClick and OnTroopClick take the
	/// clear-cooldown path instead of sending the start command.
	/// </summary>
	public bool m_bCDing;

	public cFormWorldBoss()
	{
		// Each array holds three labels, indexed by the m_iTag of the widgets bound in
		// OnNewComponent.
		m_LabelSymbol = new cGUILabel[3];
		m_LabelKingdom = new cGUILabel[3];
		m_LabelText = new cGUILabel[3];
		m_szBossName = string.Empty;
		m_iPhase = 0;
		m_pBossCD = new cPlayerProp.cCDown();
	}

	public override void OnNewComponent(cGUIBase obj)
	{
		string id = obj.m_ID;
		switch (id)
		{
		case "Bar":
			m_bar = (obj as cGUIProgressBar);
			m_bar.SetIgnoreMouse(true);
			m_bar.SetPercent(0.01f);
			break;
		case "Title":
			m_LabelTitleBar = (obj as cGUILabel);
			break;
		case "Quit":
			m_BtnExit = (obj as cGUIButton);
			m_BtnExit.m_OnMouseClick = OnExitClick;
			break;
		case "TitleTime":
			m_LabelTitleTime = (obj as cGUILabel);
			break;
		case "Exploits":
			m_LabelExploits = (obj as cGUILabel);
			break;
		case "Gem":
			m_LabelGem = (obj as cGUILabel);
			break;
		case "ExploitsNeed":
			m_LabelExploitsNeed = (obj as cGUILabel);
			break;
		case "GemNeed":
			m_LabelGemNeed = (obj as cGUILabel);
			break;
		case "ExploitsCheer":
			// When main.__define_eng__ is set, word wrap is turned on in this button's style
			// before the button is stored.
			if (main.__define_eng__)
			{
				obj.m_GUIStyle.wordWrap = true;
			}
			m_BtnExploitsCheer = (obj as cGUIButton);
			m_BtnExploitsCheer.m_OnMouseClick = OnBtnExploitsCheerClick;
			break;
		case "GemCheer":
			if (main.__define_eng__)
			{
				obj.m_GUIStyle.wordWrap = true;
			}
			m_BtnGemCheer = (obj as cGUIButton);
			m_BtnGemCheer.m_OnMouseClick = OnBtnGemCheerClick;
			break;
		case "Channel":
			m_BtnChannel = (obj as cGUIButton);
			m_BtnChannel.m_OnMouseClick = OnBtnChannelClick;
			break;
		case "OpenReward":
			m_BtnOpenReward = (obj as cGUIButton);
			m_BtnOpenReward.m_OnMouseClick = this.OnBtnOpenRewardClick;
			break;
		case "Symbol":
			// m_iTag must be 0, 1 or 2 because the arrays have three slots; any other tag throws.
			m_LabelSymbol[obj.m_iTag] = (obj as cGUILabel);
			m_LabelSymbol[obj.m_iTag].SetIgnoreMouse(true);
			break;
		case "Kingdom":
			m_LabelKingdom[obj.m_iTag] = (obj as cGUILabel);
			m_LabelKingdom[obj.m_iTag].SetIgnoreMouse(true);
			break;
		case "Text":
			m_LabelText[obj.m_iTag] = (obj as cGUILabel);
			m_LabelText[obj.m_iTag].SetIgnoreMouse(true);
			break;
		case "Start":
			m_BtnStart = (obj as cGUIButton);
			m_BtnStart.m_OnMouseClick = OnBtnStartClick;
			break;
		case "Rank":
			if (main.__define_eng__)
			{
				obj.m_GUIStyle.wordWrap = true;
			}
			m_BtnRank = (obj as cGUIButton);
			m_BtnRank.m_OnMouseClick = OnBtnRankClick;
			break;
		}
	}

	public override void OnReady()
	{
		// OnLanguage writes to all three symbol labels, so the Symbol widgets tagged 0 to 2 must
		// already be bound when this runs.
		OnLanguage();
	}

	public override void OnLanguage()
	{
		m_LabelSymbol[0].SetCaption("\uff1a");
		m_LabelSymbol[1].SetCaption("\uff1a");
		m_LabelSymbol[2].SetCaption("\uff1a");
	}

	public virtual void OnExitClick(cGUIBase obj)
	{
		((cGUIForm)this).Hide();
		main.g_PlayerProp.m_bBossWar = false;
		TcpSocket.MudServerMgr.SInput.SendData("world_boss 3");
		m_iPhase = 0;
	}

	public virtual void OnBtnOpenRewardClick(cGUIBase obj)
	{
		cFormWorldBossReward rewardForm = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormWorldBossReward)) as cFormWorldBossReward;
		if (rewardForm != null)
		{
			((cGUIForm)rewardForm).ShowToFront();
		}
	}

	public virtual void OnBtnChannelClick(cGUIBase obj)
	{
		cFormChannel channelForm = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormChannel)) as cFormChannel;
		if (channelForm != null)
		{
			((cGUIForm)channelForm).ShowToFront();
		}
	}

	public virtual void OnBtnStartClick(cGUIBase obj)
	{
		// Compared against spend flag 25; when that flag is on, the clear-cooldown cost is paid
		// without asking.
		bool bOn = true;
		cFormMultiUse multiUseForm = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMultiUse)) as cFormMultiUse;
		// First gate: with no formation, or no heroes in it, only a message is shown and nothing
		// is sent.
		if (object.ReferenceEquals(main.g_PlayerProp.m_Formation, null) || main.g_PlayerProp.GetNowFormationHeroCount() == 0)
		{
			if (multiUseForm != null)
			{
				multiUseForm.SetContent(main.g_StringTable.GetMessage("multiuse_0002"), main.g_StringTable.GetMessage("formationhero_0003"), 0);
				multiUseForm.Popup();
			}
			return;
		}
		// From level 16 up, the start is refused when the heroes' missing troops exceed the
		// reserve. For example, a total of 5000 and a current 3200 need 1800, so a reserve of 1500
		// opens the prompt, whose answer goes to OnTroopClick.
		if (main.g_PlayerProp.iLevel >= 16)
		{
			int nowTotalHeroTroop = main.g_PlayerProp.GetNowTotalHeroTroop();
			int totalHeroTroop = main.g_PlayerProp.GetTotalHeroTroop();
			if (totalHeroTroop - nowTotalHeroTroop > main.g_PlayerProp.iResTroop)
			{
				if (multiUseForm != null)
				{
					multiUseForm.SetContent(main.g_StringTable.GetMessage("formmultiuse", 0), main.g_StringTable.GetMessage("raid03_0004"), main.g_StringTable.GetMessage("raid03_0005"));
					multiUseForm.m_OnSelected = this.OnTroopClick;
					multiUseForm.Popup();
				}
				return;
			}
		}
		// During a cooldown the start button asks to clear it instead. This is allowed only at or
		// above the VIP level read from the string table; otherwise a system message names that
		// level.
		if (m_bCDing)
		{
			int iNeedVIPLevel = main.g_StringTable.GetInt("WorldBossClrCDVIPLv", "value");
			if (main.g_PlayerProp.iVIPLevel >= iNeedVIPLevel)
			{
				if (main.g_PlayerProp.m_bSpendFlag[25] == bOn)
				{
					this.OnClearCD(0);
				}
				else
				{
					cFormAskSpend askSpendForm = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormAskSpend)) as cFormAskSpend;
					if (askSpendForm != null)
					{
						askSpendForm.SetSpendCheck(25);
						askSpendForm.SetContent(main.g_StringTable.GetMessage("dolist_0700"));
						askSpendForm.m_OnSelected = this.OnClearCD;
						askSpendForm.Popup();
					}
				}
			}
			else if ((bool)(UnityEngine.Object)main.g_DesktopGame)
			{
				string szContent = main.g_StringTable.GetMessage("UIWorldBoss_0026");
				szContent = string.Format(szContent, iNeedVIPLevel);
				cGUIForm form = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormSysVIM));
				if (form != null)
				{
					(form as cFormSysVIM).Parse(szContent);
				}
			}
		}
		else
		{
			// No cooldown: mark the player as in the boss war, send the start command, and disable
			// the button until UpDateStage or CheckCD enables it again.
			main.g_PlayerProp.m_bBossWar = true;
			TcpSocket.MudServerMgr.SInput.SendData("world_boss 2");
			((cGUIBase)m_BtnStart).SetEnabled(false);
		}
	}

	/// <summary>
	/// Answer from the troop prompt. A value of 0 goes on with the same cooldown-or-start steps as
	/// OnBtnStartClick, but without its VIP check; a value of 1 opens the enlist tab of the common
	/// form.
	/// </summary>
	public virtual void OnTroopClick(int iSel)
	{
		bool bOn = true;
		if (iSel == 0)
		{
			if (m_bCDing)
			{
				if (main.g_PlayerProp.m_bSpendFlag[25] == bOn)
				{
					this.OnClearCD(0);
				}
				else
				{
					cFormAskSpend askSpendForm = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormAskSpend)) as cFormAskSpend;
					if (askSpendForm != null)
					{
						askSpendForm.SetSpendCheck(25);
						askSpendForm.SetContent(main.g_StringTable.GetMessage("dolist_0700"));
						askSpendForm.m_OnSelected = this.OnClearCD;
						askSpendForm.Popup();
					}
				}
			}
			else
			{
				main.g_PlayerProp.m_bBossWar = true;
				TcpSocket.MudServerMgr.SInput.SendData("world_boss 2");
				((cGUIBase)m_BtnStart).SetEnabled(false);
			}
		}
		if (iSel == 1)
		{
			cGUIForm form = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormCommon));
			(form as cFormCommon).ShowTab(eFormCommonTab.eTabEnlist);
		}
	}

	/// <summary>
	/// Confirm callback for clearing the cooldown; only btn 0 acts. Below 10 gold it offers the
	/// store through StoreCallBack; otherwise it sends the clear command and disables the start
	/// button.
	/// </summary>
	public virtual void OnClearCD(int btn)
	{
		if (btn == 0)
		{
			if (main.g_PlayerProp.iResGold < 10)
			{
				cGUIForm form = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMultiUse));
				if (form != null)
				{
					(form as cFormMultiUse).m_OnSelected = this.StoreCallBack;
					(form as cFormMultiUse).SetContent(main.g_StringTable.GetMessage("UIAccountSettingMsg_003"), main.g_StringTable.GetMessage("multiuse", 3));
					(form as cFormMultiUse).Popup();
				}
			}
			else
			{
				main.g_PlayerProp.m_bBossWar = true;
				TcpSocket.MudServerMgr.SInput.SendData("world_boss 7");
				((cGUIBase)m_BtnStart).SetEnabled(false);
			}
		}
	}

	public virtual void OnBtnRankClick(cGUIBase obj)
	{
		cFormCommonTabNewRank rankTab = null;
		cFormCommon commonForm = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormCommon)) as cFormCommon;
		// The world boss category is selected on the rank tab before the tab is shown. This form
		// then hides and leaves the battle the way OnExitClick does.
		rankTab = (commonForm.GetTab(eFormCommonTab.eTabNewRank) as cFormCommonTabNewRank);
		if (rankTab != null)
		{
			rankTab.OnCateLogClick(eRankCatelog.eWorldBoss);
		}
		if (commonForm != null)
		{
			commonForm.ShowTab(eFormCommonTab.eTabNewRank);
		}
		((cGUIForm)this).Hide();
		TcpSocket.MudServerMgr.SInput.SendData("world_boss 3");
		main.g_PlayerProp.m_bBossWar = false;
	}

	public virtual void OnBtnExploitsCheerClick(cGUIBase obj)
	{
		// Needs the soul resource to be at least ten times the player level, the same figure
		// OnShow puts in the need label. For example, level 30 needs 300, so holding 299 shows the
		// shortage message.
		if (10 * main.g_PlayerProp.iLevel > main.g_PlayerProp.iResSoul)
		{
			string szMsg = string.Empty;
			szMsg = main.g_StringTable.GetString("12701038", "string_content");
			szMsg = szMsg.Replace("<TYPE>", main.g_StringTable.GetString("12701032", "string_content"));
			// The shortage text has its <TYPE> placeholder replaced and is shown only when it is
			// non-empty and the desktop exists.
			if (szMsg.Length > 0 && (bool)(UnityEngine.Object)main.g_DesktopGame)
			{
				cGUIForm form = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormSysVIM));
				if (form != null)
				{
					(form as cFormSysVIM).Parse(szMsg);
				}
			}
		}
		else
		{
			TcpSocket.MudServerMgr.SInput.SendData("world_boss 4 1");
		}
	}

	public virtual void OnBtnGemCheerClick(cGUIBase obj)
	{
		bool bOn = true;
		// Gem cheering needs VIP level 2 or higher. With spend flag 21 on, OnMultiUse runs
		// directly; otherwise a confirm dialog calls it.
		if (main.g_PlayerProp.iVIPLevel < 2)
		{
			if ((bool)(UnityEngine.Object)main.g_DesktopGame)
			{
				cGUIForm form = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormSysVIM));
				if (form != null)
				{
					(form as cFormSysVIM).Parse(main.g_StringTable.GetMessage("UIWorldBoss_0025"));
				}
			}
		}
		else if (main.g_PlayerProp.m_bSpendFlag[21] == bOn)
		{
			this.OnMultiUse(0);
		}
		else
		{
			cFormAskSpend askSpendForm = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormAskSpend)) as cFormAskSpend;
			if (askSpendForm != null)
			{
				askSpendForm.SetSpendCheck(21);
				askSpendForm.SetContent(main.g_StringTable.GetMessage("UIResourceWar_0013"));
				askSpendForm.m_OnSelected = this.OnMultiUse;
				askSpendForm.Popup();
			}
		}
	}

	/// <summary>
	/// Confirm callback for the gem cheer; only btn 0 acts. It needs at least 2 gold, matching the
	/// "2" shown in the gem need label, and below that it offers the store.
	/// </summary>
	public virtual void OnMultiUse(int btn)
	{
		if (btn == 0)
		{
			if (main.g_PlayerProp.iResGold < 2)
			{
				cGUIForm form = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMultiUse));
				if (form != null)
				{
					(form as cFormMultiUse).m_OnSelected = this.StoreCallBack;
					(form as cFormMultiUse).SetContent(main.g_StringTable.GetMessage("UIAccountSettingMsg_003"), main.g_StringTable.GetMessage("multiuse", 3));
					(form as cFormMultiUse).Popup();
				}
			}
			else
			{
				TcpSocket.MudServerMgr.SInput.SendData("world_boss 4 2");
			}
		}
	}

	/// <summary>
	/// Store prompt answer: 0 goes on to CashFlowControl, and any other value does nothing.
	/// </summary>
	public virtual void StoreCallBack(int btn)
	{
		if (btn == 0)
		{
			main.g_PlayerProp.CashFlowControl();
		}
	}

	public virtual void SetTitleTime(int iTime)
	{
		m_fPassTime = 0f;
		m_fTitleTime = iTime;
		// Positive times show as minutes and seconds. For example, 125 gives 2 and 5, shown as 02
		// and 05 around the separator; zero or less shows 00:00.
		if (!(m_fTitleTime <= 0f))
		{
			int iMin = (int)(m_fTitleTime / 60f);
			int iSec = (int)(m_fTitleTime % 60f);
			string caption = $"{iMin:00}\uff1a{iSec:00}";
			m_LabelTitleTime.SetCaption(caption);
		}
		else
		{
			m_LabelTitleTime.SetCaption("00:00");
		}
	}

	/// <summary>
	/// OnUpdate calls this with -1 each tick, so 125 becomes 124 and shows 02 and 04. Once the time
	/// is zero or below it is left alone, and the label keeps its last caption.
	/// </summary>
	public virtual void UpdateTitleTime(float fTime)
	{
		if (!(m_fTitleTime <= 0f))
		{
			m_fTitleTime += fTime;
			if (!(m_fTitleTime <= 0f))
			{
				int iMin = (int)(m_fTitleTime / 60f);
				int iSec = (int)(m_fTitleTime % 60f);
				string caption = $"{iMin:00}\uff1a{iSec:00}";
				m_LabelTitleTime.SetCaption(caption);
			}
			else
			{
				m_LabelTitleTime.SetCaption("00:00");
			}
		}
	}

	public virtual void CheckCD()
	{
		// Acts only in phase 2 and only when GetCD fills m_pBossCD. The seconds left show on the
		// start button as minutes and seconds (for example, 90 gives 01 and 30), and the button
		// stays enabled so a click takes the clear-cooldown path.
		if (m_iPhase == 2 && main.g_PlayerProp.GetCD(25, m_pBossCD))
		{
			int iTime = m_pBossCD.iTime;
			if (iTime > 0)
			{
				((cGUIBase)m_BtnStart).SetEnabled(true);
				((cGUIBase)m_BtnStart).SetTextColor(cGUIDesktop.g_GUIColor["90701005"]);
				int iMin = iTime / 60;
				int iSec = iTime % 60;
				string caption = $"{iMin:00}\uff1a{iSec:00}";
				m_BtnStart.SetCaption(caption);
				m_bCDing = true;
			}
			else
			{
				// Cooldown over: UpDateStage restores the phase 2 caption, and then m_bCDing is
				// cleared.
				this.UpDateStage();
				m_bCDing = false;
			}
		}
	}

	public virtual void UpDateStage()
	{
		// Phases 1 and 3 disable the start button, each with its own caption, and phase 2 enables
		// it; phase 3 also disables both cheer buttons. Phase 0 changes nothing.
		if (m_iPhase == 1)
		{
			((cGUIBase)m_BtnStart).SetEnabled(false);
			((cGUIBase)m_BtnStart).SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
			m_BtnStart.SetCaption(main.g_StringTable.GetMessage("UIWorldBoss_0012"));
			((cGUIBase)m_BtnExploitsCheer).SetEnabled(true);
			((cGUIBase)m_BtnGemCheer).SetEnabled(true);
		}
		else if (m_iPhase == 2)
		{
			((cGUIBase)m_BtnStart).SetEnabled(true);
			((cGUIBase)m_BtnStart).SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
			m_BtnStart.SetCaption(main.g_StringTable.GetMessage("UIWorldBoss_0003"));
			((cGUIBase)m_BtnExploitsCheer).SetEnabled(true);
			((cGUIBase)m_BtnGemCheer).SetEnabled(true);
		}
		else if (m_iPhase == 3)
		{
			((cGUIBase)m_BtnStart).SetEnabled(false);
			((cGUIBase)m_BtnStart).SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
			m_BtnStart.SetCaption(main.g_StringTable.GetMessage("UIWorldBoss_0022"));
			((cGUIBase)m_BtnExploitsCheer).SetEnabled(false);
			((cGUIBase)m_BtnGemCheer).SetEnabled(false);
		}
	}

	public override void OnUpdate()
	{
		base.OnUpdate();
		// In phase 3 the timer and the cooldown stop updating.
		if (m_iPhase != 3)
		{
			// Dividing by timeScale counts real time, so game time scaling does not speed up or
			// slow down the one-second tick.
			m_fPassTime += UnityEngine.Time.deltaTime / UnityEngine.Time.timeScale;
			if (!(m_fPassTime < 1f))
			{
				this.CheckCD();
				this.UpdateTitleTime(-1f);
				// Subtracting 1 instead of zeroing keeps the remainder, so 1.03 leaves 0.03 and
				// the ticks don't drift.
				m_fPassTime -= 1f;
			}
		}
	}

	public override void OnShow()
	{
		cCityCameraSetting.ToggleControl(2, false);
		cCityCameraSetting.ToggleControl(3, false);
		main.g_2DMapManager.m_bCanCtrl = false;
		m_fPassTime = 0f;
		if (main.g_PlayerProp != null)
		{
			// The resource and cost labels are filled only when player data exists. The exploit
			// need is ten times the level, matching the check in OnBtnExploitsCheerClick.
			m_LabelExploits.SetCaption(main.g_PlayerProp.iResSoul.ToString());
			m_LabelGem.SetCaption(main.g_PlayerProp.iResGold.ToString());
			int iExploitsNeed = 10 * main.g_PlayerProp.iLevel;
			m_LabelExploitsNeed.SetCaption(iExploitsNeed.ToString());
			m_LabelGemNeed.SetCaption("2");
		}
		// Sent every time the form shows; OnHide sends the same command with 1.
		TcpSocket.MudServerMgr.SInput.SendData("world_boss 6 0");
	}

	public override void OnHide()
	{
		cCityCameraSetting.ToggleControl(2, true);
		cCityCameraSetting.ToggleControl(3, true);
		main.g_2DMapManager.m_bCanCtrl = true;
		cGUIForm form = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMask));
		// The mask form is hidden along with this one if it is still visible.
		if (form.IsVisible())
		{
			form.Hide();
		}
		TcpSocket.MudServerMgr.SInput.SendData("world_boss 6 1");
	}

	public virtual void SetTitleBar(int iVal)
	{
		// The caption is m_szBossName followed by the percent. For example, 45 shows the name,
		// then 45%, and fills the bar to 0.45.
		string caption = m_szBossName + iVal + "%";
		m_LabelTitleBar.SetCaption(caption);
		float percent = iVal;
		percent /= 100f;
		m_bar.SetPercent(percent);
	}

	public virtual void SetSelfScore(int iVal)
	{
		m_LabelText[0].SetCaption(iVal.ToString());
	}

	public virtual void SetSelfRank(int iVal)
	{
		// A rank of zero or below shows as ---.
		if (iVal <= 0)
		{
			m_LabelText[1].SetCaption("---");
		}
		else
		{
			m_LabelText[1].SetCaption(iVal.ToString());
		}
	}

	public virtual void SetKingDomProgress(int iProgress, int iVal)
	{
		// iVal picks one of the three kingdom labels and must be 0 to 2.
		m_LabelKingdom[iVal].SetCaption(iProgress + "%");
	}

	public virtual void SetReward()
	{
		cFormWorldBossReward rewardForm = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormWorldBossReward)) as cFormWorldBossReward;
		if (rewardForm != null)
		{
			rewardForm.SetWorldBossReward(m_iStage);
		}
	}

	/// <summary>
	/// Server data: item 0 is the remaining time in seconds and item 1 is the stage. Every progress
	/// label resets to zero, and phase 1 is applied.
	/// </summary>
	public virtual void WorldBossPrepare(MudDataMixedArray mixArray)
	{
		SetTitleTime(mixArray.GetItem_INT(0));
		m_iStage = mixArray.GetItem_INT(1);
		SetReward();
		// Here the name has spaces around the message text, unlike in the OnGoing and End
		// versions.
		m_szBossName = main.g_StringTable.GetString(m_iStage.ToString(), "stage_name") + " " + main.g_StringTable.GetMessage("UIWorldBoss_0007") + " ";
		SetTitleBar(0);
		m_LabelKingdom[0].SetCaption("0%");
		m_LabelKingdom[1].SetCaption("0%");
		m_LabelKingdom[2].SetCaption("0%");
		m_LabelText[0].SetCaption("0");
		m_LabelText[1].SetCaption("0");
		m_LabelText[2].SetCaption("0%");
		m_iPhase = 1;
		this.UpDateStage();
	}

	/// <summary>
	/// Items: 0 is the time, 1 the stage, 2 the player's own score, 3 the player's own rank, 4 the
	/// overall progress percent, and 5 to 7 the three kingdom percents.
	/// </summary>
	public virtual void WorldBossOnGoing(MudDataMixedArray mixArray)
	{
		SetTitleTime(mixArray.GetItem_INT(0));
		m_iStage = mixArray.GetItem_INT(1);
		SetReward();
		m_szBossName = main.g_StringTable.GetString(m_iStage.ToString(), "stage_name") + main.g_StringTable.GetMessage("UIWorldBoss_0007");
		m_iSelfScore = mixArray.GetItem_INT(2);
		SetSelfScore(m_iSelfScore);
		SetSelfRank(mixArray.GetItem_INT(3));
		m_iAllProgress = mixArray.GetItem_INT(4);
		SetTitleBar(m_iAllProgress);
		SetKingDomProgress(mixArray.GetItem_INT(5), 0);
		SetKingDomProgress(mixArray.GetItem_INT(6), 1);
		SetKingDomProgress(mixArray.GetItem_INT(7), 2);
		// UpDateStage runs only on entering phase 2, so repeated progress updates don't overwrite
		// the start button's cooldown caption.
		if (m_iPhase != 2)
		{
			m_iPhase = 2;
			this.UpDateStage();
		}
	}

	/// <summary>
	/// There is no time item here: 0 is the stage, 1 the score, 2 the rank, 3 the overall progress,
	/// and 4 to 6 the kingdom percents. The timer is zeroed, and phase 3 stops OnUpdate's ticks.
	/// </summary>
	public virtual void WorldBossEnd(MudDataMixedArray mixArray)
	{
		SetTitleTime(0);
		m_iStage = mixArray.GetItem_INT(0);
		SetReward();
		m_szBossName = main.g_StringTable.GetString(m_iStage.ToString(), "stage_name") + main.g_StringTable.GetMessage("UIWorldBoss_0007");
		m_iSelfScore = mixArray.GetItem_INT(1);
		SetSelfScore(m_iSelfScore);
		SetSelfRank(mixArray.GetItem_INT(2));
		m_iAllProgress = mixArray.GetItem_INT(3);
		SetTitleBar(m_iAllProgress);
		SetKingDomProgress(mixArray.GetItem_INT(4), 0);
		SetKingDomProgress(mixArray.GetItem_INT(5), 1);
		SetKingDomProgress(mixArray.GetItem_INT(6), 2);
		m_iPhase = 3;
		this.UpDateStage();
	}

	/// <summary>
	/// Win and loss both hand OpBossWarReward to their result form as its callback.
	/// </summary>
	public virtual void WorldBossWin()
	{
		cFormFinish finishForm = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormFinish)) as cFormFinish;
		if (finishForm != null)
		{
			finishForm.ShowFinish(this.OpBossWarReward);
		}
	}

	public virtual void WorldBossLoss()
	{
		cFormFailed failedForm = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormFailed)) as cFormFailed;
		if (failedForm != null)
		{
			failedForm.ShowFailed(this.OpBossWarReward);
		}
	}

	public virtual void OpBossWarReward()
	{
		cFormBossWarReward bossWarRewardForm = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormBossWarReward)) as cFormBossWarReward;
		// The battle reward form opens only when its m_bCanOpen is set.
		if (bossWarRewardForm != null && bossWarRewardForm.m_bCanOpen)
		{
			((cGUIForm)bossWarRewardForm).ShowToFront();
		}
	}

	public virtual void WorldBossCheer(MudDataMixedArray mixArray)
	{
		// Item 0 is the cheer percent, shown in the third text label.
		int iCheer = mixArray.GetItem_INT(0);
		m_LabelText[2].SetCaption(iCheer + "%");
	}
}
