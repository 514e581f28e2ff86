/*
 * The arena form binds its labels, panels and buttons as the GUI system reports each component by
 * ID and tag, then fills them from server data arrays. SetArenaInit applies a full snapshot: own
 * rank, combat, victories, free tries, reward states and up to six opponents. It then brings the
 * form to the front, and the Update* methods later change parts of the same state. Picking an
 * opponent or a reward sends an "arena" text command over the socket. A challenge also shows the
 * mask form, which SetArenaInit or OnHide hides again. OnShow turns off city camera and map
 * control and OnHide restores it, with m_bCloseCity deciding whether the city display returns.
 */
using System;
using UnityEngine;

[Serializable]
public class cFormArena : cGUIForm
{
	/// <summary>
	/// One opponent row, rebuilt by SetFightData; an m_iNumber of 0 marks an empty slot that
	/// UpdateFightDateUI hides.
	/// </summary>
	[Serializable]
	public class cDataNode
	{
		public string m_szFightId;
		public int m_iCountry;
		public int m_iCombat;
		public int m_iNumber;
		public cDataNode()
		{
			m_szFightId = string.Empty;
		}
	}
	public cGUIButton m_BtnExit;
	public cGUILabel m_LblTitle;
	public cGUIPanel m_PnlIcon;
	/// <summary>
	/// OnNewComponent indexes these arrays by the component's m_iTag, so the layout's tags must
	/// stay within each array's size or the assignment throws.
	/// </summary>
	public cGUILabel[] m_LblSelfInfo = new cGUILabel[4];
	public cGUILabel[] m_LblTxt = new cGUILabel[6];
	public cGUILabel m_LblTimes;
	public cGUILabel[] m_LblNumber = new cGUILabel[6];
	public cGUILabel[] m_LblCombat = new cGUILabel[6];
	public cGUILabel[] m_LblFightID = new cGUILabel[6];
	public cGUIPanel[] m_Panel = new cGUIPanel[6];
	public cGUIButton[] m_BtnSelect = new cGUIButton[6];
	public cGUIButton[] m_BtnReward = new cGUIButton[4];
	public cGUIButton m_BtnRank;
	public cGUIButton m_BtnReport;
	public cGUILabel m_LblNoCombat;
	public cGUILayout m_TimeText;
	/// <summary>
	/// Six opponent slots read by OnBtnSelect through the select button's tag, so slot i pairs with
	/// button tag i.
	/// </summary>
	public cFormArena.cDataNode[] m_DataList = new cFormArena.cDataNode[6];
	/// <summary>
	/// Own rank from the server; 0 gets its own caption in SetSelfNumber and its own numbering in
	/// SetFightData, and 1 hides all opponent rows.
	/// </summary>
	public int m_iSelfNumber;
	/// <summary>
	/// Last state stored per reward button; only state 1 makes the button clickable.
	/// </summary>
	public int[] m_iReward = new int[4];
	/// <summary>
	/// Rank number of the last chosen opponent, kept so OnMultiUseSelect can resend the same
	/// challenge.
	/// </summary>
	public int m_iSelect;
	public int m_iFreeTimes;
    /// <summary>
    /// Set to true again on every OnShow; OnBtnRank clears it so OnHide leaves the city display
    /// switched off.
    /// </summary>
    public bool m_bCloseCity = true;
    /// <summary>
    /// Each tagged ID fills the array slot given by m_iTag, and unknown IDs are ignored. The "as"
    /// casts give null for a component of another type, so the call right after would throw.
    /// </summary>
    public override void OnNewComponent(cGUIBase obj)
	{
		string m_ID = obj.m_ID;
		switch (m_ID)
		{
		case "exit":
			this.m_BtnExit = (obj as cGUIButton);
		    this.m_BtnExit.m_OnMouseClick = this.OnExitClick;
			return;
		case "title":
			this.m_LblTitle = (obj as cGUILabel);
		    this.m_LblTitle.SetShadowMode(0);
		    this.m_LblTitle.SetIgnoreMouse(true);
			return;
		case "Icon":
			this.m_PnlIcon = (obj as cGUIPanel);
			this.m_PnlIcon.SetIgnoreMouse(true);
			return;
		case "SelfInfo":
			this.m_LblSelfInfo[obj.m_iTag] = (obj as cGUILabel);
			this.m_LblSelfInfo[obj.m_iTag].SetIgnoreMouse(true);
			return;
		case "Text":
			this.m_LblTxt[obj.m_iTag] = (obj as cGUILabel);
			this.m_LblTxt[obj.m_iTag].SetIgnoreMouse(true);
			return;
		case "NoCombat":
			this.m_LblNoCombat = (obj as cGUILabel);
			this.m_LblNoCombat.SetIgnoreMouse(true);
			return;
		case "Times":
			this.m_LblTimes = (obj as cGUILabel);
			this.m_LblTimes.SetIgnoreMouse(true);
			return;
		case "Number":
			this.m_LblNumber[obj.m_iTag] = (obj as cGUILabel);
			this.m_LblNumber[obj.m_iTag].SetIgnoreMouse(true);
			return;
		case "Combat":
			this.m_LblCombat[obj.m_iTag] = (obj as cGUILabel);
			this.m_LblCombat[obj.m_iTag].SetIgnoreMouse(true);
			return;
		case "FightID":
			this.m_LblFightID[obj.m_iTag] = (obj as cGUILabel);
			this.m_LblFightID[obj.m_iTag].SetIgnoreMouse(true);
			return;
		case "Pnl":
			this.m_Panel[obj.m_iTag] = (obj as cGUIPanel);
			this.m_Panel[obj.m_iTag].SetIgnoreMouse(true);
			return;
		case "Select":
			this.m_BtnSelect[obj.m_iTag] = (obj as cGUIButton);
		    this.m_BtnSelect[obj.m_iTag].m_OnMouseClick = this.OnBtnSelect;
			// Click cooldown on challenge buttons, limiting how fast repeated "arena 2" commands
			// can be sent.
			this.m_BtnSelect[obj.m_iTag].m_iClickCDTime = 1.5f;
			return;
		case "Reward":
			this.m_BtnReward[obj.m_iTag] = (obj as cGUIButton);
		    this.m_BtnReward[obj.m_iTag].m_OnMouseClick = this.OnBtnReward;
			return;
		case "Rank":
			this.m_BtnRank = (obj as cGUIButton);
		    this.m_BtnRank.m_OnMouseClick = this.OnBtnRank;
			return;
		case "Report":
			this.m_BtnReport = (obj as cGUIButton);
		    this.m_BtnReport.m_OnMouseClick = this.OnBtnReport;
			return;
		case "TimeText":
			this.m_TimeText = (obj as cGUILayout);
			return;
		}
	}
	/// <summary>
	/// Assumes every component named here was already registered by OnNewComponent; a missing one
	/// throws.
	/// </summary>
	public override void OnReady()
	{
		this.OnLanguage();
		this.m_LblTitle.SetTextColor(cGUIDesktop.g_GUIColor["90701007"]);
		this.m_LblNoCombat.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		this.m_LblTxt[0].SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
		this.m_LblTxt[1].SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
		this.m_LblTxt[2].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		this.m_LblTxt[3].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		this.m_LblTxt[4].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		this.m_LblTxt[5].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		this.m_BtnRank.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		this.m_BtnReport.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		this.m_BtnReport.SetVisible(false);
	}
	/// <summary>
	/// The three goal labels format the same message with 3, 10 and 30. TimeText is cleared before
	/// parsing so a language change does not append a second copy.
	/// </summary>
	public override void OnLanguage()
	{
		this.m_LblTitle.SetCaption(main.g_StringTable.GetMessage("UIArena_0000"));
		this.m_LblNoCombat.SetCaption(main.g_StringTable.GetMessage("UIArena_0012"));
		this.m_LblTxt[0].SetCaption(main.g_StringTable.GetMessage("UIArena_0006"));
		this.m_LblTxt[1].SetCaption(main.g_StringTable.GetMessage("UIArena_0007"));
		this.m_LblTxt[2].SetCaption(main.g_StringTable.GetMessage("UIArena_0009"));
		this.m_LblTxt[3].SetCaption(string.Format(main.g_StringTable.GetMessage("UIArena_0010"), 3));
		this.m_LblTxt[4].SetCaption(string.Format(main.g_StringTable.GetMessage("UIArena_0010"), 10));
		this.m_LblTxt[5].SetCaption(string.Format(main.g_StringTable.GetMessage("UIArena_0010"), 30));
		this.m_BtnRank.SetCaption(main.g_StringTable.GetMessage("UIArena_0001"));
		this.m_BtnReport.SetCaption(main.g_StringTable.GetMessage("UIArena_0002"));
		this.m_TimeText.ClearAll();
		this.m_TimeText.ParseMsg(main.g_StringTable.GetMessage("UIArena_0015"));
	}
	public virtual void OnExitClick(cGUIBase obj)
	{
		this.Hide();
	}
	public virtual void OnBtnSelect(cGUIBase obj)
	{
		// m_iNumber is the rank computed in SetFightData, not the slot index: with own rank 20,
		// slot 2 holds rank 16.
		this.m_iSelect = this.m_DataList[obj.m_iTag].m_iNumber;
		cFormMask cFormMask = (cFormMask)main.g_DesktopGame.GetForm(typeof(cFormMask));
		cFormMask.Show();
		// Sends "arena 2 <rank>", e.g. "arena 2 16", and sets the arena flag before waiting for
		// the reply.
		TcpSocket.MudServerMgr.SInput.SendData("arena " + 2 + " " + this.m_iSelect);
		main.g_PlayerProp.m_bArena = true;
		cLoadingControl.WaitServerMsg();
	}
	/// <summary>
	/// Resends the stored challenge only when btn is 0; any other value does nothing.
	/// </summary>
	public virtual void OnMultiUseSelect(int btn)
	{
		if (btn == 0)
		{
			TcpSocket.MudServerMgr.SInput.SendData("arena " + 2 + " " + this.m_iSelect);
			main.g_PlayerProp.m_bArena = true;
			cLoadingControl.WaitServerMsg();
		}
	}
	public virtual void OnBtnReward(cGUIBase obj)
	{
		// Tag 0 sends "arena 3"; tags 1 to 3 send "arena 4" with the tag minus one, so tag 2 sends
		// "arena 4 1".
		if (obj.m_iTag == 0)
		{
			TcpSocket.MudServerMgr.SInput.SendData("arena " + 3);
		}
		else
		{
			int btn = obj.m_iTag - 1;
			TcpSocket.MudServerMgr.SInput.SendData("arena " + 4 + " " + btn);
		}
	}
	public virtual void OnBtnRank(cGUIBase obj)
	{
	    cFormCommon cFormCommon = main.g_DesktopGame.GetForm(typeof(cFormCommon)) as cFormCommon;
        // Below level 22 the arena still closes but no rank tab opens, and OnHide shows the city again.
        if (main.g_PlayerProp.iLevel >= 22)
        {
            // Cleared before Hide so that OnHide skips restoring the city display while the rank
            // tab is open.
            this.m_bCloseCity = false;
            cFormCommon.ShowTab(eFormCommonTab.eTabNewRank);
        }
		this.Hide();
	}
	public virtual void OnBtnReport(cGUIBase obj)
	{
	}
	/// <summary>
	/// Expected items: 0 own rank, 1 combat, 2 victories, 3 free tries, 4 own reward state, 5 a
	/// nested array of three reward states, 6 a nested opponent array. The rank is stored before
	/// SetFightData because opponent numbers derive from it. A missing nested array leaves the
	/// previous rewards or opponents as they were.
	/// </summary>
	public virtual void SetArenaInit(MudDataMixedArray mixArray)
	{
		this.m_LblSelfInfo[0].SetCaption(main.g_PlayerProp.PlayerID);
        // The icon name is 30 plus PlayerKD, so a PlayerKD of 2 loads "Icon032".
        var LvIcon = 30 + main.g_PlayerProp.PlayerKD;
	    this.m_PnlIcon.SetIcon("Assets/Resources/Interface/Texture/"+ "Icon0" + LvIcon);
		this.m_iSelfNumber = mixArray.GetItem_INT(0);
		this.SetSelfNumber(this.m_iSelfNumber);
		this.SetCombat(mixArray.GetItem_INT(1));
		this.SetVictory(mixArray.GetItem_INT(2));
		this.SetTimes(mixArray.GetItem_INT(3));
		this.SetReward(0, mixArray.GetItem_INT(4));
		MudDataMixedArray mixedArray = mixArray.GetItem_MIXEDARRAY(5);
		if (mixedArray != null)
		{
			this.SetReward(1, mixedArray.GetItem_INT(0));
			this.SetReward(2, mixedArray.GetItem_INT(1));
			this.SetReward(3, mixedArray.GetItem_INT(2));
		}
		MudDataMixedArray fight = mixArray.GetItem_MIXEDARRAY(6);
		if (fight != null)
		{
			this.SetFightData(fight);
		}
		main.g_SoundManger.PlayBGM("90999004");
		// Hides the mask that OnBtnSelect showed, now that the data has arrived.
		cFormMask cFormMask = (cFormMask)main.g_DesktopGame.GetForm(typeof(cFormMask));
		if (cFormMask.IsVisible())
		{
			cFormMask.Hide();
		}
		base.ShowToFront();
	}
	/// <summary>
	/// Item 0 is own rank and item 1 is victories. Opponent numbers stay as they were until the
	/// next SetFightData.
	/// </summary>
	public virtual void UpdateArenaSelf(MudDataMixedArray mixArray)
	{
		this.m_iSelfNumber = mixArray.GetItem_INT(0);
		this.SetSelfNumber(this.m_iSelfNumber);
		this.SetVictory(mixArray.GetItem_INT(1));
	}
	public virtual void UpdateArenaSelfReward(MudDataMixedArray mixArray)
	{
		this.SetReward(0, mixArray.GetItem_INT(0));
	}
	public virtual void UpdateArenaReward(MudDataMixedArray mixArray)
	{
		this.SetReward(1, mixArray.GetItem_INT(0));
		this.SetReward(2, mixArray.GetItem_INT(1));
		this.SetReward(3, mixArray.GetItem_INT(2));
	}
	public virtual void UpdateArenaFight(MudDataMixedArray mixArray)
	{
		this.SetFightData(mixArray);
	}
	public virtual void UpdateArenaTimes(MudDataMixedArray mixArray)
	{
		this.SetTimes(mixArray.GetItem_INT(0));
	}
    /// <summary>
    /// Reapplies the stored free count so the token fallback in SetTimes picks up a changed token
    /// value.
    /// </summary>
    public virtual void RefleshTimes()
    {
        this.SetTimes(this.m_iFreeTimes);
    }
    /// <summary>
    /// When free tries reach 0 or below, the label shows the player's token count instead, with
    /// another caption. That count is colored by whether any tokens remain. The free count is also
    /// passed to the main bubble form when that form exists.
    /// </summary>
    public virtual void SetTimes(int iVal)
	{
		this.m_iFreeTimes = iVal;
		this.m_LblTimes.SetCaption(iVal.ToString());
		if (iVal > 0)
		{
			this.m_LblTxt[1].SetCaption(main.g_StringTable.GetMessage("UIArena_0007"));
			this.m_LblTimes.SetTextColor(cGUIDesktop.g_GUIColor["90701012"]);
		}
		else
		{
			this.m_LblTxt[1].SetCaption(main.g_StringTable.GetMessage("UIArena_0016"));
			this.m_LblTimes.SetCaption(main.g_PlayerProp.iToken.ToString());
			if (main.g_PlayerProp.iToken > 0)
			{
				this.m_LblTimes.SetTextColor(cGUIDesktop.g_GUIColor["90701012"]);
			}
			else
			{
				this.m_LblTimes.SetTextColor(cGUIDesktop.g_GUIColor["90701005"]);
			}
		}
        cFormMainBubble cFormMainBubble = main.g_DesktopGame.GetForm(typeof(cFormMainBubble)) as cFormMainBubble;
        if (cFormMainBubble != null)
        {
            cFormMainBubble.UpdateArenaArray(this.m_iFreeTimes);
        }
    }
	/// <summary>
	/// Each opponent takes three items: id string, country, combat. count/3 rows are read, so
	/// leftover items are dropped and rows past six are ignored, while unfilled slots get number 0.
	/// Numbering: own rank 0 gives 994 to 999, rank 1 to 6 gives 1 to 6, and otherwise rank-6+i, so
	/// rank 20 gives 14 to 19.
	/// </summary>
	public virtual void SetFightData(MudDataMixedArray mixArray)
	{
		int num = mixArray.GetCount() / 3;
		for (int i = 0; i < 6; i++)
		{
			this.m_DataList[i] = new cFormArena.cDataNode();
			if (i < num)
			{
				this.m_DataList[i].m_szFightId = mixArray.GetItem_STRING(i * 3);
				this.m_DataList[i].m_iCountry = mixArray.GetItem_INT(i * 3 + 1);
				this.m_DataList[i].m_iCombat = mixArray.GetItem_INT(i * 3 + 2);
				if (this.m_iSelfNumber == 0)
				{
					this.m_DataList[i].m_iNumber = 994 + i;
				}
				else if (this.m_iSelfNumber <= 6)
				{
					this.m_DataList[i].m_iNumber = i + 1;
				}
				else
				{
					this.m_DataList[i].m_iNumber = this.m_iSelfNumber - 6 + i;
				}
			}
			else
			{
				this.m_DataList[i].m_szFightId = string.Empty;
				this.m_DataList[i].m_iCountry = 0;
				this.m_DataList[i].m_iCombat = 0;
				this.m_DataList[i].m_iNumber = 0;
			}
		}
		this.UpdateFightDateUI();
	}
	/// <summary>
	/// Own rank 1 hides every row and shows the NoCombat label. Otherwise only slots with a nonzero
	/// number show.
	/// </summary>
	public virtual void UpdateFightDateUI()
	{
		if (this.m_iSelfNumber == 1)
		{
			this.m_LblNoCombat.SetVisible(true);
			for (int i = 0; i < 6; i++)
			{
				this.m_Panel[i].SetVisible(false);
				this.m_BtnSelect[i].SetVisible(false);
			}
		}
		else
		{
			this.m_LblNoCombat.SetVisible(false);
			for (int j = 0; j < 6; j++)
			{
				if (this.m_DataList[j].m_iNumber == 0)
				{
					this.m_Panel[j].SetVisible(false);
					this.m_BtnSelect[j].SetVisible(false);
				}
				else
				{
					this.m_Panel[j].SetVisible(true);
					this.m_BtnSelect[j].SetVisible(true);
					this.m_LblNumber[j].SetCaption(this.m_DataList[j].m_iNumber.ToString() + " " + main.g_StringTable.GetMessage("UIArena_0008"));
					this.m_LblCombat[j].SetCaption(this.m_DataList[j].m_iCombat.ToString());
					this.m_LblFightID[j].SetCaption(this.m_DataList[j].m_szFightId);
                    // Country picks the button art, e.g. country 1 gives "Btn157" and hover
                    // "Btn157-2".
                    var iconID = 156 + this.m_DataList[j].m_iCountry;
					this.m_BtnSelect[j].SetIcon("Assets/Resources/Interface/Texture/Btn"  + iconID);
					this.m_BtnSelect[j].SetHoverIcon("Assets/Resources/Interface/Texture/Btn" + iconID + "-2");
				}
			}
		}
	}
	/// <summary>
	/// Rank 0 shows a fixed message; any other rank is wrapped in a prefix and suffix message.
	/// </summary>
	public virtual void SetSelfNumber(int iVal)
	{
		if (iVal == 0)
		{
			this.m_LblSelfInfo[2].SetCaption(main.g_StringTable.GetMessage("UIArena_0013"));
		}
		else
		{
			string caption = main.g_StringTable.GetMessage("UIArena_0004") + " " + iVal + " " + main.g_StringTable.GetMessage("UIArena_0008");
			this.m_LblSelfInfo[2].SetCaption(caption);
		}
	}
	public virtual void SetCombat(int iVal)
	{
		string caption = main.g_StringTable.GetMessage("UIArena_0005") + " " + iVal;
		this.m_LblSelfInfo[1].SetCaption(caption);
	}
	public virtual void SetVictory(int iVal)
	{
		// Uses the same format message as the 3, 10 and 30 goal labels in OnLanguage.
		string caption = string.Format(main.g_StringTable.GetMessage("UIArena_0010"), iVal);
		this.m_LblSelfInfo[3].SetCaption(caption);
	}
	/// <summary>
	/// The icon number is a per-index base (102, 105, 108, 111) plus the state, so index 2 with
	/// state 1 gives "Btn109". An index above 3 throws on m_iReward.
	/// </summary>
	public virtual void SetReward(int iIndex, int iVal)
	{
		this.m_iReward[iIndex] = iVal;
		int num = 0;
		switch (iIndex)
		{
		case 0:
			num = 102 + iVal;
			break;
		case 1:
			num = 105 + iVal;
			break;
		case 2:
			num = 108 + iVal;
			break;
		case 3:
			num = 111 + iVal;
			break;
		}
		this.m_BtnReward[iIndex].SetIcon("Assets/Resources/Interface/Texture/Btn" + num);
		if (iVal == 1)
		{
			this.m_BtnReward[iIndex].SetIgnoreMouse(false);
		}
		else
		{
			this.m_BtnReward[iIndex].SetIgnoreMouse(true);
		}
	}
	/// <summary>
	/// Blocks city camera controls 2 and 3 and map control, and marks the raid and battle reward
	/// forms as in arena use. In area type 6 the city display is hidden.
	/// </summary>
	public override void OnShow()
	{
		cCityCameraSetting.ToggleControl(2, false);
		cCityCameraSetting.ToggleControl(3, false);
		main.g_2DMapManager.m_bCanCtrl = false;
		cFormRaid02 cFormRaid = main.g_DesktopGame.GetForm(typeof(cFormRaid02)) as cFormRaid02;
	    if (cFormRaid != null)
	    {
	        cFormRaid.m_bShowLoseGuide = false;
	    }
	    cGUIForm form = main.g_DesktopGame.GetForm(typeof(cFormBattleReward));
		if (form != null)
		{
			(form as cFormBattleReward).m_bArena = true;
		}
		main.g_PlayerProp.m_ibackUI = 0;
		if (main.g_PlayerProp.iAreaType == 6)
		{
			main.g_CityManager.SwitchDisplay(false);
		}
		this.m_bCloseCity = true;
	}
	/// <summary>
	/// Undoes OnShow and restores the previous background music. The city display returns only in
	/// area type 6 when m_bCloseCity is still true.
	/// </summary>
	public override void OnHide()
	{
		bool flag=true;
		cFormMask cFormMask = (cFormMask)main.g_DesktopGame.GetForm(typeof(cFormMask));
		if (cFormMask.IsVisible())
		{
			cFormMask.Hide();
		}
		cCityCameraSetting.ToggleControl(2, true);
		cCityCameraSetting.ToggleControl(3, true);
		main.g_2DMapManager.m_bCanCtrl = true;
		main.g_SoundManger.PlayPreviousBGM();
		if (main.g_PlayerProp.iAreaType == 6 && this.m_bCloseCity == flag)
		{
			main.g_CityManager.SwitchDisplay(true);
		}
	}
}
