/*
 * Drives a timed war screen. OnNewComponent binds each child widget by its string id, or by id
 * plus m_iTag for the array slots, and wires the click handlers. OnReady then colors those widgets
 * and sets up two effect panels, so it needs every id to have been bound. Server data comes in
 * through Init, as one positional array, or through SetValue, as key/value pairs; both store state
 * and refresh captions. The buttons send "war_battle" text commands tagged with m_iWarId. OnShow
 * starts a real-time tick that OnUpdate uses to count down four timers, and OnHide stops it.
 */
using System;
using Boo.Lang.Runtime;

[Serializable]
public class cFormResourceWar : cGUIForm
{
	public cGUILabel m_LabelTitle;
	public cGUIButton m_BtnExit;
	public cGUIButton m_BtnGetOut;
	public cGUILabel m_LabelTimeText;
	public cGUILabel m_LabelTitleTime;
	public cGUIButton m_BtnAtk;
	public cGUIButton m_BtnDef;
	/// <summary>
	/// Panels come in pairs: slot 2k + m_iAtkOrDef picks a column. Slots 0-7 are toggled by
	/// UpdateBtnAtk and slots 8-15 by SetStatus and Init.
	/// </summary>
	public cGUIPanel[] m_PnlStatus = new cGUIPanel[16];
	/// <summary>
	/// Indexes 0/1 hold the attack value and 2/3 the defence value; m_iAtkOrDef picks which one of
	/// each pair gets written.
	/// </summary>
	public cGUILabel[] m_LabelStatus = new cGUILabel[4];
	/// <summary>
	/// Filled in order by SetStatus, one label per set status bit. Only Init clears them.
	/// </summary>
	public cGUILabel[] m_LabelStatus2 = new cGUILabel[4];
	public cGUIPanel m_PnlSolo;
	public cGUILabel m_LabelSoloTitle;
	public cGUILabel m_LabelSoloTime;
	public cGUILabel m_LabelSoloAlliance;
	public cGUILabel m_LabelSoloVS;
	public cGUILabel m_LabelSoloEnemy;
	public cGUIButton m_BtnSolo;
	public cGUILabel m_LabelReady;
	public cGUIButton m_BtnExploitsCheer;
	public cGUIButton m_BtnGemCheer;
	public cGUIPanel m_PnlCoolDownIcon;
	public cGUILabel m_LabelCoolDownTime;
	public cGUIPanel m_PnlSummon;
	public cGUILabel m_LabelMagicSoldier;
	public cGUILabel m_LabelSoldierAmount;
	public cGUIButton m_BtnSummon;
	public cGUIButton m_BtnChannel;
	/// <summary>
	/// Two one-shot effect panels, chosen by m_iAtkOrDef when SetValue reports a positive attack or
	/// defence value.
	/// </summary>
	public cGUIPanel[] m_PanFx = new cGUIPanel[2];
	public cGUILabel m_LabelExploits;
	public cGUILabel m_LabelGem;
	public cGUILabel m_LabelExploitsNeed;
	public cGUILabel m_LabelGemNeed;
	/// <summary>
	/// Init and OpenUI set this to true; CloseUI, OnExitClick and a confirmed CallBack set it to
	/// false.
	/// </summary>
	public bool m_bUse;
	/// <summary>
	/// Set to 0 when the attacker name equals the player's alliance id, otherwise 1. It picks the
	/// column in m_PnlStatus, m_LabelStatus and m_PanFx, so UpdateBtnAtk must run before SetStatus,
	/// SetAtkValue and SetDefValue.
	/// </summary>
	public int m_iAtkOrDef;
	public int m_iWarId;
	/// <summary>
	/// Real-time stamp of the previous OnUpdate. OnShow sets it and OnHide zeroes it, and zero
	/// stops the countdown ticking.
	/// </summary>
	public float m_fNowTime;
	/// <summary>
	/// Real seconds gathered since the last one-second countdown step.
	/// </summary>
	public float m_fPassTime;
	/// <summary>
	/// The four fields m_fTitleTime, m_fSoloTime, m_fSoloCoolDown and m_fCheerCoolDown hold
	/// remaining seconds, clamped at 0; OnUpdate lowers them by 1 per tick.
	/// </summary>
	public float m_fTitleTime;
	public int m_iAtkAmount;
	public string m_szAtkName = string.Empty;
	public int m_iDefAmount;
	public string m_szDefName = string.Empty;
	public float m_fSoloTime;
	public float m_fSoloCoolDown;
	public float m_fCheerCoolDown;
	/// <summary>
	/// Called once per child widget. Ids that match no branch are ignored. The tagged ids store the
	/// widget at m_iTag, so tags must fit the array sizes (16, 4, 4 and 2).
	/// </summary>
	public override void OnNewComponent(cGUIBase obj)
	{
		string id = obj.m_ID;
		if ((id == "title"))
		{
			m_LabelTitle = obj as cGUILabel;
		}
		else if ((id == "exit"))
		{
			m_BtnExit = (obj as cGUIButton);
			m_BtnExit.m_OnMouseClick = OnExitClick;
		}
		else if ((id == "GetOut"))
		{
			m_BtnGetOut = (obj as cGUIButton);
			m_BtnGetOut.m_OnMouseClick = OnGetOutClick;
		}
		else if ((id == "TimeText"))
		{
			m_LabelTimeText = obj as cGUILabel;
		}
		else if ((id == "TitleTime"))
		{
			m_LabelTitleTime = obj as cGUILabel;
		}
		else if ((id == "BtnAtk"))
		{
			m_BtnAtk = (obj as cGUIButton);
			m_BtnAtk.m_OnMouseClick = OnBtnAtkClick;
		}
		else if ((id == "BtnDef"))
		{
			m_BtnDef = (obj as cGUIButton);
			m_BtnDef.m_OnMouseClick = OnBtnDefClick;
		}
		else if ((id == "Pnl"))
		{
			m_PnlStatus[obj.m_iTag] = (obj as cGUIPanel);
		}
		else if ((id == "PanelSummon"))
		{
			m_PnlSummon = obj as cGUIPanel;
		}
		else if ((id == "LabelStatus"))
		{
			m_LabelStatus[obj.m_iTag] = (obj as cGUILabel);
		}
		else if ((id == "Status"))
		{
			m_LabelStatus2[obj.m_iTag] = (obj as cGUILabel);
			// Shadow mode 2 is set here at bind time, so every status label picks it up before any
			// caption is written.
			m_LabelStatus2[obj.m_iTag].m_iShadowMode = 2;
		}
		else if ((id == "PnlSolo"))
		{
			m_PnlSolo = obj as cGUIPanel;
		}
		else if ((id == "SoloTitle"))
		{
			m_LabelSoloTitle = obj as cGUILabel;
		}
		else if ((id == "SoloTime"))
		{
			m_LabelSoloTime = obj as cGUILabel;
		}
		else if ((id == "SoloAlliance"))
		{
			m_LabelSoloAlliance = obj as cGUILabel;
		}
		else if ((id == "SoloVS"))
		{
			m_LabelSoloVS = obj as cGUILabel;
		}
		else if ((id == "SoloEnemy"))
		{
			m_LabelSoloEnemy = obj as cGUILabel;
		}
		else if ((id == "BtnSolo"))
		{
			m_BtnSolo = (obj as cGUIButton);
			m_BtnSolo.m_OnMouseClick = OnBtnSoloClick;
		}
		else if ((id == "ready"))
		{
			m_LabelReady = obj as cGUILabel;
		}
		else if ((id == "ExploitsCheer"))
		{
			// Word wrap is turned on only when the English define flag is set, so longer captions
			// can fit on the button.
			if (main.__define_eng__)
			{
				obj.m_GUIStyle.wordWrap = true;
			}
			m_BtnExploitsCheer = (obj as cGUIButton);
			m_BtnExploitsCheer.m_OnMouseClick = OnBtnExploitsCheerClick;
		}
		else if ((id == "GemCheer"))
		{
			if (main.__define_eng__)
			{
				obj.m_GUIStyle.wordWrap = true;
			}
			m_BtnGemCheer = (obj as cGUIButton);
			m_BtnGemCheer.m_OnMouseClick = OnBtnGemCheerClick;
		}
		else if ((id == "CoolDownIcon"))
		{
			m_PnlCoolDownIcon = obj as cGUIPanel;
		}
		else if ((id == "CoolDownTime"))
		{
			m_LabelCoolDownTime = obj as cGUILabel;
		}
		else if ((id == "MagicSoldier"))
		{
			m_LabelMagicSoldier = obj as cGUILabel;
		}
		else if ((id == "SoldierAmount"))
		{
			m_LabelSoldierAmount = obj as cGUILabel;
		}
		else if ((id == "Summon"))
		{
			m_BtnSummon = (obj as cGUIButton);
			m_BtnSummon.m_OnMouseClick = OnBtnSummonClick;
		}
		else if ((id == "Channel"))
		{
			m_BtnChannel = (obj as cGUIButton);
			m_BtnChannel.m_OnMouseClick = OnBtnChannelClick;
		}
		else if ((id == "fx"))
		{
			m_PanFx[obj.m_iTag] = (obj as cGUIPanel);
		}
		else if ((id == "Exploits"))
		{
			m_LabelExploits = obj as cGUILabel;
		}
		else if ((id == "Gem"))
		{
			m_LabelGem = obj as cGUILabel;
		}
		else if ((id == "ExploitsNeed"))
		{
			m_LabelExploitsNeed = obj as cGUILabel;
		}
		else if ((id == "GemNeed"))
		{
			m_LabelGemNeed = obj as cGUILabel;
		}
	}
	/// <summary>
	/// OnLanguage runs first so captions exist before coloring. Every label colored below must
	/// already be bound, because none is null-checked.
	/// </summary>
	public override void OnReady()
	{
		OnLanguage();
		m_LabelTitle.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		m_LabelTimeText.SetTextColor(cGUIDesktop.g_GUIColor["90701004"]);
		m_LabelTitleTime.SetTextColor(cGUIDesktop.g_GUIColor["90701005"]);
		m_BtnAtk.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		m_BtnDef.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		for (int i = 0; (i < 4); i = (i + 1))
		{
			m_LabelStatus[i].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		}
		m_LabelSoloTitle.SetTextColor(cGUIDesktop.g_GUIColor["90701014"]);
		m_LabelSoloTime.SetTextColor(cGUIDesktop.g_GUIColor["90701005"]);
		m_LabelSoloAlliance.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		m_LabelSoloVS.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		m_LabelSoloEnemy.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		m_LabelCoolDownTime.SetTextColor(cGUIDesktop.g_GUIColor["90701005"]);
		m_LabelMagicSoldier.SetTextColor(cGUIDesktop.g_GUIColor["90701004"]);
		m_LabelSoldierAmount.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		m_LabelReady.SetTextColor(cGUIDesktop.g_GUIColor["90701012"]);
		m_LabelExploitsNeed.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		m_LabelGemNeed.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		// Both effect panels get the same icon list. They play once, stay hidden until SetValue
		// shows them, and ignore the mouse so they don't block clicks on the widgets under them.
		m_PanFx[0].AddIconList("Fx_a040", 1, 8);
		m_PanFx[0].m_eAnimeMode = cGUIPanel.eAnimMode.once;
		m_PanFx[0].m_iImageIndex = 0;
		m_PanFx[0].Hide();
		m_PanFx[0].m_fDeltaTime = 0.1f;
		m_PanFx[0].SetIgnoreMouse(true);
		m_PanFx[1].AddIconList("Fx_a040", 1, 8);
		m_PanFx[1].m_eAnimeMode = cGUIPanel.eAnimMode.once;
		m_PanFx[1].m_iImageIndex = 0;
		m_PanFx[1].Hide();
		m_PanFx[1].m_fDeltaTime = 0.1f;
		m_PanFx[1].SetIgnoreMouse(true);
	}
	/// <summary>
	/// Only the fixed captions are set here. Init can later swap the title according to the war
	/// type.
	/// </summary>
	public override void OnLanguage()
	{
		m_LabelTitle.SetCaption(main.g_StringTable.GetMessage("UIResourceWar_0008"));
		m_LabelTimeText.SetCaption(main.g_StringTable.GetMessage("UIResourceWar_0001"));
		m_LabelSoloVS.SetCaption("VS");
		m_BtnSolo.SetCaption(main.g_StringTable.GetMessage("UIResourceWar_0002"));
		m_BtnExploitsCheer.SetCaption(main.g_StringTable.GetMessage("UIResourceWar_0003"));
		m_BtnGemCheer.SetCaption(main.g_StringTable.GetMessage("UIResourceWar_0004"));
		m_LabelMagicSoldier.SetCaption(main.g_StringTable.GetMessage("UIResourceWar_0005"));
		m_BtnSummon.SetCaption(main.g_StringTable.GetMessage("UIResourceWar_0006"));
		m_LabelReady.SetCaption(main.g_StringTable.GetMessage("UIResourceWar_0012"));
	}
	/// <summary>
	/// Hides the form, then sends a recall whose code depends on area type 1 or 6. Any other area
	/// type sends nothing.
	/// </summary>
	public virtual void OnExitClick(cGUIBase obj)
	{
		m_bUse = false;
		this.Hide();
		if ((main.g_PlayerProp.iAreaType == 1))
		{
			TcpSocket.MudServerMgr.SRecall.SendData(11801, 0, 0);
		}
		else if ((main.g_PlayerProp.iAreaType == 6))
		{
			TcpSocket.MudServerMgr.SRecall.SendData(11805, 0, 0);
		}
	}
	/// <summary>
	/// Asks for confirmation through the shared cFormMultiUse popup. Its choice comes back through
	/// CallBack.
	/// </summary>
	public virtual void OnGetOutClick(cGUIBase obj)
	{
		cGUIForm form = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMultiUse));
		if ((form != null))
		{
			(form as cFormMultiUse).m_OnSelected = CallBack;
			(form as cFormMultiUse).SetContent(main.g_StringTable.GetMessage("UIResourceWar_0017"), main.g_StringTable.GetMessage("UIResourceWar_0016"));
			((cFormMultiUse)form).Popup();
		}
	}
	/// <summary>
	/// Button 0 confirms. It sends "war_battle 4 &lt;war id&gt;", hides the form and sends the same
	/// area-based recall as OnExitClick. Any other button does nothing.
	/// </summary>
	public virtual void CallBack(int btn)
	{
		if ((btn == 0))
		{
			m_bUse = false;
			TcpSocket.MudServerMgr.SInput.SendData(RuntimeServices.op_Addition("war_battle 4 ", m_iWarId.ToString()));
			this.Hide();
			if ((main.g_PlayerProp.iAreaType == 1))
			{
				TcpSocket.MudServerMgr.SRecall.SendData(11801, 0, 0);
			}
			else if ((main.g_PlayerProp.iAreaType == 6))
			{
				TcpSocket.MudServerMgr.SRecall.SendData(11805, 0, 0);
			}
		}
	}
	/// <summary>
	/// Each of these three handlers sends one subcommand with the war id; for example, war id 1203
	/// gives "war_battle 11 1203".
	/// </summary>
	public virtual void OnBtnAtkClick(cGUIBase obj)
	{
		TcpSocket.MudServerMgr.SInput.SendData(RuntimeServices.op_Addition("war_battle 11 ", m_iWarId.ToString()));
	}
	public virtual void OnBtnDefClick(cGUIBase obj)
	{
		TcpSocket.MudServerMgr.SInput.SendData(RuntimeServices.op_Addition("war_battle 21 ", m_iWarId.ToString()));
	}
	public virtual void OnBtnSoloClick(cGUIBase obj)
	{
		TcpSocket.MudServerMgr.SInput.SendData(RuntimeServices.op_Addition("war_battle 7 ", m_iWarId.ToString()));
	}
	/// <summary>
	/// Needs iResSoul of at least 10 times the player level, the same figure OnShow puts in
	/// m_LabelExploitsNeed. At level 15, 149 fails and 150 sends "war_battle 5 &lt;id&gt;". On
	/// failure, the message template has its &lt;TYPE&gt; filled in and is shown in cFormSysVIM.
	/// </summary>
	public virtual void OnBtnExploitsCheerClick(cGUIBase obj)
	{
		if (((10 * main.g_PlayerProp.iLevel) > main.g_PlayerProp.iResSoul))
		{
			string message = string.Empty;
			message = main.g_StringTable.GetString("12701038", "string_content");
			message = message.Replace("<TYPE>", main.g_StringTable.GetString("12701032", "string_content"));
			if (((message.Length > 0) && main.g_DesktopGame))
			{
				cGUIForm form = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormSysVIM));
				if ((form != null))
				{
					(form as cFormSysVIM).Parse(message);
				}
			}
		}
		else
		{
			TcpSocket.MudServerMgr.SInput.SendData(RuntimeServices.op_Addition("war_battle 5 ", m_iWarId.ToString()));
		}
	}
	/// <summary>
	/// When spend flag 21 is already set, the confirmation is skipped and OnMultiUse(0) is called
	/// directly. Otherwise the ask-spend popup is bound to flag 21 and returns its choice to
	/// OnMultiUse.
	/// </summary>
	public virtual void OnBtnGemCheerClick(cGUIBase obj)
	{
		bool bSkipAsk = true;
		if ((main.g_PlayerProp.m_bSpendFlag[21] == bSkipAsk))
		{
			this.OnMultiUse(0);
		}
		else
		{
			cFormAskSpend askSpend = (((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormAskSpend)) as cFormAskSpend);
			if ((askSpend != null))
			{
				askSpend.SetSpendCheck(21);
				askSpend.SetContent(main.g_StringTable.GetMessage("UIResourceWar_0013"));
				askSpend.m_OnSelected = OnMultiUse;
				askSpend.Popup();
			}
		}
	}
	/// <summary>
	/// Button 0 goes ahead. It needs iResGold of at least 2, matching the "2" in m_LabelGemNeed.
	/// With less, it offers the store through StoreCallBack instead of sending "war_battle 6
	/// &lt;id&gt;".
	/// </summary>
	public virtual void OnMultiUse(int btn)
	{
		if ((btn == 0))
		{
			if ((main.g_PlayerProp.iResGold < 2))
			{
				cGUIForm form = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMultiUse));
				if ((form != null))
				{
					(form as cFormMultiUse).m_OnSelected = StoreCallBack;
					(form as cFormMultiUse).SetContent(main.g_StringTable.GetMessage("UIAccountSettingMsg_003"), main.g_StringTable.GetMessage("multiuse", 3));
					((cFormMultiUse)form).Popup();
				}
			}
			else
			{
				TcpSocket.MudServerMgr.SInput.SendData(RuntimeServices.op_Addition("war_battle 6 ", m_iWarId.ToString()));
			}
		}
	}
	public virtual void StoreCallBack(int btn)
	{
		if ((btn == 0))
		{
			main.g_PlayerProp.CashFlowControl();
		}
	}
	/// <summary>
	/// Opens the enlist tab of cFormCommon. If that form is absent, nothing happens.
	/// </summary>
	public virtual void OnBtnSummonClick(cGUIBase obj)
	{
		cFormCommon formCommon = (((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormCommon)) as cFormCommon);
		if ((formCommon != null))
		{
			formCommon.ShowTab(eFormCommonTab.eTabEnlist);
		}
	}
	public virtual void OnBtnChannelClick(cGUIBase obj)
	{
		cFormChannel formChannel = (((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormChannel)) as cFormChannel);
		((cFormChannel)formChannel).ShowToFront();
	}
	/// <summary>
	/// Expects array positions 0-14 in the same order as the SetValue keys. Status slots 8-15 are
	/// hidden and status captions are cleared first, so SetStatus starts from a blank state.
	/// </summary>
	public virtual void Init(MudDataMixedArray mixArray)
	{
		int i = 8;
		for (; (i < 16); i = (i + 1))
		{
			m_PnlStatus[i].SetVisible(false);
		}
		i = 0;
		for (; (i < 4); i = (i + 1))
		{
			m_LabelStatus2[i].SetCaption(string.Empty);
		}
		m_bUse = true;
		SetTitleTime(mixArray.GetItem_INT(0));
		m_iWarId = mixArray.GetItem_INT(1);
		m_iAtkAmount = mixArray.GetItem_INT(2);
		m_szAtkName = mixArray.GetItem_STRING(3);
		// UpdateBtnAtk sets m_iAtkOrDef here, before SetStatus, SetAtkValue and SetDefValue read
		// it below.
		UpdateBtnAtk();
		m_iDefAmount = mixArray.GetItem_INT(4);
		m_szDefName = mixArray.GetItem_STRING(5);
		UpdateBtnDef();
		SetSoloType(mixArray.GetItem_INT(6));
		SetSoloTime(mixArray.GetItem_INT(7));
		SetSoloAlliance(mixArray.GetItem_STRING(8));
		SetSoloEnemy(mixArray.GetItem_STRING(9));
		SetSoloCooldown(mixArray.GetItem_INT(10));
		SetCheerCooldown(mixArray.GetItem_INT(11));
		SetStatus((byte)(mixArray.GetItem_INT(12)));
		SetAtkValue(mixArray.GetItem_INT(13));
		SetDefValue(mixArray.GetItem_INT(14));
		main.g_PlayerProp.m_iWarId = m_iWarId;
		// The war type is looked up by war id. Types 1 and 2 pick a title; any other value keeps
		// the caption from OnLanguage.
		int warType = main.g_StringTable.GetInt(m_iWarId.ToString(), "war_type");
		if ((warType == 1))
		{
			m_LabelTitle.SetCaption(main.g_StringTable.GetMessage("ResourceWarList_0014"));
		}
		else if ((warType == 2))
		{
			m_LabelTitle.SetCaption(main.g_StringTable.GetMessage("UIResourceWar_0008"));
		}
		this.ShowToFront();
	}
	/// <summary>
	/// Each item is a [key, value] pair using the same numbering as Init's positions, so only the
	/// fields named get updated. Items apply in array order, so a key 3 name change moves
	/// m_iAtkOrDef only for the keys that come after it.
	/// </summary>
	public virtual void SetValue(MudDataMixedArray mixArray)
	{
		int count = mixArray.GetCount();
		for (int i = 0; (i < count); i = (i + 1))
		{
			MudDataMixedArray item = mixArray.GetItem_MIXEDARRAY(i);
			int key = item.GetItem_INT(0);
			if ((key == 0))
			{
				SetTitleTime(item.GetItem_INT(1));
			}
			else if ((key == 1))
			{
				// Only the form's copy of the war id changes here; the player property that Init
				// sets is left as it was.
				m_iWarId = item.GetItem_INT(1);
			}
			else if ((key == 2))
			{
				m_iAtkAmount = item.GetItem_INT(1);
				UpdateBtnAtk();
			}
			else if ((key == 3))
			{
				m_szAtkName = item.GetItem_STRING(1);
				UpdateBtnAtk();
			}
			else if ((key == 4))
			{
				m_iDefAmount = item.GetItem_INT(1);
				UpdateBtnDef();
			}
			else if ((key == 5))
			{
				m_szDefName = item.GetItem_STRING(1);
				UpdateBtnDef();
			}
			else if ((key == 6))
			{
				SetSoloType(item.GetItem_INT(1));
			}
			else if ((key == 7))
			{
				SetSoloTime(item.GetItem_INT(1));
			}
			else if ((key == 8))
			{
				SetSoloAlliance(item.GetItem_STRING(1));
			}
			else if ((key == 9))
			{
				SetSoloEnemy(item.GetItem_STRING(1));
			}
			else if ((key == 10))
			{
				SetSoloCooldown(item.GetItem_INT(1));
			}
			else if ((key == 11))
			{
				SetCheerCooldown(item.GetItem_INT(1));
			}
			else if ((key == 12))
			{
				SetStatus((byte)(item.GetItem_INT(1)));
			}
			else if ((key == 13))
			{
				SetAtkValue(item.GetItem_INT(1));
				// A positive value also plays the effect sound and restarts the effect panel for
				// the player's column. A zero or negative value only updates the label.
				if ((item.GetItem_INT(1) > 0))
				{
					main.g_SoundManger.Play3DEffectSound("90905005", null, true);
					m_PanFx[m_iAtkOrDef].SetAnimate(true);
					m_PanFx[m_iAtkOrDef].Show();
				}
			}
			else if ((key == 14))
			{
				SetDefValue(item.GetItem_INT(1));
				if ((item.GetItem_INT(1) > 0))
				{
					main.g_SoundManger.Play3DEffectSound("90905005", null, true);
					m_PanFx[m_iAtkOrDef].SetAnimate(true);
					m_PanFx[m_iAtkOrDef].Show();
				}
			}
		}
	}
	public virtual void CloseUI()
	{
		m_bUse = false;
		this.Hide();
	}
	public virtual void OpenUI()
	{
		m_bUse = true;
		this.ShowToFront();
	}
	/// <summary>
	/// iTime is a seconds count from 1970-01-01 08:00 UTC, turned into remaining time against the
	/// server clock and clamped at 0. For example, 125 s left gives minutes 2 and seconds 5, shown
	/// as "02：05" with a full-width colon; 6000 s gives "100：00".
	/// </summary>
	public virtual void SetTitleTime(int iTime)
	{
		System.DateTime endTime = new System.DateTime(1970, 1, 1, 8, 0, 0, System.DateTimeKind.Utc).AddSeconds((double)iTime);
		System.TimeSpan remain = endTime.Subtract(main.g_PlayerProp.iServerTime);
		m_fTitleTime = (float)remain.TotalSeconds;
		if ((m_fTitleTime < 0))
		{
			m_fTitleTime = 0;
		}
		int minutes = (int)((m_fTitleTime / 60));
		int seconds = (int)((m_fTitleTime % 60));
		string text = string.Format("{0:00}：{1:00}", minutes, seconds);
		m_LabelTitleTime.SetCaption(text);
		// The same text is copied to the member form's timer label when that form exists.
		cFormResourceWarMember memberForm = (((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormResourceWarMember)) as cFormResourceWarMember);
		if ((memberForm != null))
		{
			memberForm.m_LabelTitleTime.SetCaption(text);
		}
	}
	/// <summary>
	/// fTime is a signed delta, and OnUpdate passes -1. Once the timer reaches 0 this returns
	/// early, so a finished timer stops refreshing.
	/// </summary>
	public virtual void UpdateTitleTime(float fTime)
	{
		if ((m_fTitleTime > 0))
		{
			m_fTitleTime = (m_fTitleTime + fTime);
			if ((m_fTitleTime < 0))
			{
				m_fTitleTime = 0;
			}
			int minutes = (int)((m_fTitleTime / 60));
			int seconds = (int)((m_fTitleTime % 60));
			string text = string.Format("{0:00}：{1:00}", minutes, seconds);
			m_LabelTitleTime.SetCaption(text);
			cFormResourceWarMember memberForm = (((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormResourceWarMember)) as cFormResourceWarMember);
			if ((memberForm != null))
			{
				memberForm.m_LabelTitleTime.SetCaption(text);
			}
		}
	}
	/// <summary>
	/// The caption shows the name, the amount and a fixed "/24". When the attacker is the player's
	/// alliance, m_iAtkOrDef becomes 0 and slots 0, 2, 4, 6 show; otherwise it becomes 1 and slots
	/// 1, 3, 5, 7 show.
	/// </summary>
	public virtual void UpdateBtnAtk()
	{
		string caption = string.Format("{0}  {1}/24", m_szAtkName, m_iAtkAmount);
		m_BtnAtk.SetCaption(main.g_StringTable.Translate(caption));
		if ((m_szAtkName == main.g_PlayerProp.m_szAlliacneID))
		{
			m_iAtkOrDef = 0;
			for (int i = 0; (i < 8); i = (i + 1))
			{
				if (((i % 2) == 0))
				{
					m_PnlStatus[i].SetVisible(true);
				}
				else
				{
					m_PnlStatus[i].SetVisible(false);
				}
			}
		}
		else
		{
			m_iAtkOrDef = 1;
			for (int j = 0; (j < 8); j = (j + 1))
			{
				if (((j % 2) == 0))
				{
					m_PnlStatus[j].SetVisible(false);
				}
				else
				{
					m_PnlStatus[j].SetVisible(true);
				}
			}
		}
	}
	public virtual void UpdateBtnDef()
	{
		string caption = string.Format("{0}  {1}/24", m_szDefName, m_iDefAmount);
		m_BtnDef.SetCaption(main.g_StringTable.Translate(caption));
	}
	/// <summary>
	/// Type 4 hides the solo panel. Types 1-3 show it with their own title, and any other value
	/// shows it with whatever title it had before.
	/// </summary>
	public virtual void SetSoloType(int iType)
	{
		if ((iType == 4))
		{
			m_PnlSolo.SetVisible(false);
		}
		else
		{
			m_PnlSolo.SetVisible(true);
			int soloType = iType;
			if ((soloType == 1))
			{
				m_LabelSoloTitle.SetCaption(main.g_StringTable.GetMessage("UIResourceWar_0009"));
			}
			else if ((soloType == 2))
			{
				m_LabelSoloTitle.SetCaption(main.g_StringTable.GetMessage("UIResourceWar_0010"));
			}
			else if ((soloType == 3))
			{
				m_LabelSoloTitle.SetCaption(main.g_StringTable.GetMessage("UIResourceWar_0011"));
			}
		}
	}
	/// <summary>
	/// Same conversion and "mm：ss" format as SetTitleTime, but the result goes only to the solo
	/// label.
	/// </summary>
	public virtual void SetSoloTime(int iTime)
	{
		System.DateTime endTime = new System.DateTime(1970, 1, 1, 8, 0, 0, System.DateTimeKind.Utc).AddSeconds((double)iTime);
		System.TimeSpan remain = endTime.Subtract(main.g_PlayerProp.iServerTime);
		m_fSoloTime = (float)remain.TotalSeconds;
		if ((m_fSoloTime < 0))
		{
			m_fSoloTime = 0;
		}
		int minutes = (int)((m_fSoloTime / 60));
		int seconds = (int)((m_fSoloTime % 60));
		string text = string.Format("{0:00}：{1:00}", minutes, seconds);
		m_LabelSoloTime.SetCaption(text);
	}
	public virtual void UpdateSoloTime(float fTime)
	{
		if ((m_fSoloTime > 0))
		{
			m_fSoloTime = (m_fSoloTime + fTime);
			if ((m_fSoloTime < 0))
			{
				m_fSoloTime = 0;
			}
			int minutes = (int)((m_fSoloTime / 60));
			int seconds = (int)((m_fSoloTime % 60));
			string text = string.Format("{0:00}：{1:00}", minutes, seconds);
			m_LabelSoloTime.SetCaption(text);
		}
	}
	public virtual void SetSoloAlliance(string szNamne)
	{
		m_LabelSoloAlliance.SetCaption(szNamne);
	}
	public virtual void SetSoloEnemy(string szNamne)
	{
		m_LabelSoloEnemy.SetCaption(szNamne);
	}
	/// <summary>
	/// The solo button stays disabled while any cooldown remains, and is enabled at 0.
	/// </summary>
	public virtual void SetSoloCooldown(int iTime)
	{
		System.DateTime endTime = new System.DateTime(1970, 1, 1, 8, 0, 0, System.DateTimeKind.Utc).AddSeconds((double)iTime);
		System.TimeSpan remain = endTime.Subtract(main.g_PlayerProp.iServerTime);
		m_fSoloCoolDown = (float)remain.TotalSeconds;
		if ((m_fSoloCoolDown < 0))
		{
			m_fSoloCoolDown = 0;
		}
		if ((m_fSoloCoolDown > 0))
		{
			m_BtnSolo.SetEnabled(false);
		}
		else
		{
			m_BtnSolo.SetEnabled(true);
		}
	}
	/// <summary>
	/// Runs only while the cooldown is positive, so the button is re-enabled on the tick that
	/// reaches 0.
	/// </summary>
	public virtual void UpdateSoloCooldown(float fTime)
	{
		if ((m_fSoloCoolDown > 0))
		{
			m_fSoloCoolDown = (m_fSoloCoolDown + fTime);
			if ((m_fSoloCoolDown < 0))
			{
				m_fSoloCoolDown = 0;
			}
			if ((m_fSoloCoolDown > 0))
			{
				m_BtnSolo.SetEnabled(false);
			}
			else
			{
				m_BtnSolo.SetEnabled(true);
			}
		}
	}
	/// <summary>
	/// While time remains, the cooldown icon and a "mm：ss" countdown are shown; at 0 both are
	/// hidden or blanked. The cheer buttons are left as they are.
	/// </summary>
	public virtual void SetCheerCooldown(int iTime)
	{
		System.DateTime endTime = new System.DateTime(1970, 1, 1, 8, 0, 0, System.DateTimeKind.Utc).AddSeconds((double)iTime);
		System.TimeSpan remain = endTime.Subtract(main.g_PlayerProp.iServerTime);
		m_fCheerCoolDown = (float)remain.TotalSeconds;
		if ((m_fCheerCoolDown < 0))
		{
			m_fCheerCoolDown = 0;
		}
		if ((m_fCheerCoolDown > 0))
		{
			m_PnlCoolDownIcon.SetVisible(true);
			int minutes = (int)((m_fCheerCoolDown / 60));
			int seconds = (int)((m_fCheerCoolDown % 60));
			string text = string.Format("{0:00}：{1:00}", minutes, seconds);
			m_LabelCoolDownTime.SetCaption(text);
		}
		else
		{
			m_PnlCoolDownIcon.SetVisible(false);
			m_LabelCoolDownTime.SetCaption(string.Empty);
		}
	}
	/// <summary>
	/// Like UpdateSoloCooldown, this stops working once the cooldown is 0, so the hide branch runs
	/// only on the tick that reaches 0.
	/// </summary>
	public virtual void UpdateCheerCooldown(float fTime)
	{
		if ((m_fCheerCoolDown > 0))
		{
			m_fCheerCoolDown = (m_fCheerCoolDown + fTime);
			if ((m_fCheerCoolDown < 0))
			{
				m_fCheerCoolDown = 0;
			}
			if ((m_fCheerCoolDown > 0))
			{
				m_PnlCoolDownIcon.SetVisible(true);
				int minutes = (int)((m_fCheerCoolDown / 60));
				int seconds = (int)((m_fCheerCoolDown % 60));
				string text = string.Format("{0:00}：{1:00}", minutes, seconds);
				m_LabelCoolDownTime.SetCaption(text);
			}
			else
			{
				m_PnlCoolDownIcon.SetVisible(false);
				m_LabelCoolDownTime.SetCaption(string.Empty);
			}
		}
	}
	/// <summary>
	/// Only the low four bits are read. Each set bit, in the order 1, 2, 4, 8, takes the next pair
	/// starting at slot 8 and the next status label. For example, btStatus 5 with m_iAtkOrDef 1
	/// fills panel 9 and label 0, then panel 11 and label 1, and the loop hides panels 13 and 15.
	/// With 0, every pair from slot 8 up is hidden.
	/// </summary>
	public virtual void SetStatus(byte btStatus)
	{
		int index = 6;
		if (((btStatus & 1) != 0))
		{
			index = (index + 2);
			m_PnlStatus[(index + m_iAtkOrDef)].SetVisible(true);
			m_PnlStatus[(index + m_iAtkOrDef)].SetIcon("Assets/Resources/Interface/Texture/Icon025.tga");
			// (index - 6) / 2 - 1 maps index 8, 10, 12, 14 to labels 0-3. Labels that are not
			// reached keep their old captions.
			m_LabelStatus2[(((index - 6) / 2) - 1)].SetCaption(main.g_StringTable.GetMessage("ResourceWarList_0016"));
		}
		if (((btStatus & 2) != 0))
		{
			index = (index + 2);
			m_PnlStatus[(index + m_iAtkOrDef)].SetVisible(true);
			m_PnlStatus[(index + m_iAtkOrDef)].SetIcon("Assets/Resources/Interface/Texture/Icon026.tga");
			m_LabelStatus2[(((index - 6) / 2) - 1)].SetCaption(main.g_StringTable.GetMessage("ResourceWarList_0017"));
		}
		if (((btStatus & 4) != 0))
		{
			index = (index + 2);
			m_PnlStatus[(index + m_iAtkOrDef)].SetVisible(true);
			m_PnlStatus[(index + m_iAtkOrDef)].SetIcon("Assets/Resources/Interface/Texture/Icon027.tga");
			m_LabelStatus2[(((index - 6) / 2) - 1)].SetCaption(main.g_StringTable.GetMessage("ResourceWarList_0018"));
		}
		if (((btStatus & 8) != 0))
		{
			index = (index + 2);
			m_PnlStatus[(index + m_iAtkOrDef)].SetVisible(true);
			m_PnlStatus[(index + m_iAtkOrDef)].SetIcon("Assets/Resources/Interface/Texture/Icon028.tga");
			m_LabelStatus2[(((index - 6) / 2) - 1)].SetCaption(main.g_StringTable.GetMessage("ResourceWarList_0019"));
		}
		// The loop hides only the player's column in the pairs that were left over; the other
		// column is left untouched.
		for (int i = (index + 2); (i < 16); i = (i + 2))
		{
			m_PnlStatus[(i + m_iAtkOrDef)].SetVisible(false);
		}
	}
	public virtual void SetAtkValue(int iVal)
	{
		// Writes to slot 0 or 1 according to m_iAtkOrDef, so the other slot of the pair keeps its
		// old value.
		m_LabelStatus[(0 + m_iAtkOrDef)].SetCaption(iVal.ToString());
	}
	public virtual void SetDefValue(int iVal)
	{
		m_LabelStatus[(2 + m_iAtkOrDef)].SetCaption(iVal.ToString());
	}
	/// <summary>
	/// Adds up the real time between frames. Once a full second has built up, all four countdowns
	/// step down by 1 and 1 is taken off the total, so the remainder carries over. Only one step
	/// runs per frame, so a 3.5 s stall is worked off over the next three frames.
	/// </summary>
	public override void OnUpdate()
	{
		base.OnUpdate();
		if ((m_fNowTime > 0))
		{
			m_fPassTime = (m_fPassTime + (UnityEngine.Time.realtimeSinceStartup - m_fNowTime));
			if ((m_fPassTime >= 1))
			{
				this.UpdateTitleTime(-1);
				this.UpdateSoloTime(-1);
				this.UpdateSoloCooldown(-1);
				this.UpdateCheerCooldown(-1);
				m_fPassTime = (m_fPassTime - 1);
			}
			m_fNowTime = UnityEngine.Time.realtimeSinceStartup;
		}
	}
	/// <summary>
	/// Turns off camera controls 2 and 3 and map control while the form is open, and resets the
	/// tick base so OnUpdate starts from now. The need labels use the same figures as the click
	/// checks: 10 times the level, and 2. The summon panel shows only from level 14 up.
	/// </summary>
	public override void OnShow()
	{
		cCityCameraSetting.ToggleControl(2, false);
		cCityCameraSetting.ToggleControl(3, false);
		main.g_2DMapManager.m_bCanCtrl = false;
		m_fNowTime = UnityEngine.Time.realtimeSinceStartup;
		m_fPassTime = 0;
		if ((main.g_PlayerProp != null))
		{
			m_LabelSoldierAmount.SetCaption(RuntimeServices.op_Addition(RuntimeServices.op_Addition(main.g_PlayerProp.iResTroop.ToString(), " / "), main.g_PlayerProp.iResTroopMax.ToString()));
			m_LabelExploits.SetCaption(main.g_PlayerProp.iResSoul.ToString());
			m_LabelExploits.SetTextColor(main.g_PlayerProp.colorResSoul);
			m_LabelGem.SetCaption(main.g_PlayerProp.iResGold.ToString());
			m_LabelGem.SetTextColor(main.g_PlayerProp.colorResGold);
			int exploitsNeed = (10 * main.g_PlayerProp.iLevel);
			m_LabelExploitsNeed.SetCaption(exploitsNeed.ToString());
			m_LabelGemNeed.SetCaption("2");
			if ((main.g_PlayerProp.iLevel < 14))
			{
				m_PnlSummon.SetVisible(false);
			}
			else
			{
				m_PnlSummon.SetVisible(true);
			}
		}
		main.g_SoundManger.PlayBGM("90999008");
	}
	/// <summary>
	/// Undoes OnShow's camera, map and music changes. Zeroing m_fNowTime stops OnUpdate's countdown
	/// until the next OnShow.
	/// </summary>
	public override void OnHide()
	{
		cCityCameraSetting.ToggleControl(2, true);
		cCityCameraSetting.ToggleControl(3, true);
		main.g_2DMapManager.m_bCanCtrl = true;
		m_fNowTime = 0;
		main.g_SoundManger.PlayPreviousBGM();
	}
}
