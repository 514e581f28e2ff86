/*
 * Binds the mining tab's widgets by ID and tag as they are created, fills their captions and
 * colors from the string table, and shows crystal yield, VIP bonus, gold cost, city stats, a
 * cooldown and an event with two options. Button clicks send "levy" or "clean_cd" text commands to
 * the server, using the GUID of the first city object of server type 1. Gold spending may first
 * pass through an ask-spend confirmation form, which is skipped when a spend flag is set. OnPaint
 * refreshes the cooldown display about every s_fUpdateTime seconds. m_iNextTabIndex carries a tab
 * switch requested by event handling to the next OnUpdate.
 */
using System;
using Boo.Lang.Runtime;

[Serializable]
public	class cFormCommonTabMining : cFormCommonTab
{
	/// <summary>
	/// Each widget array is sized in the constructor, and a widget's m_iTag picks its slot.
	/// </summary>
	public cGUILabel[] m_LblAction;

	public cGUILabel[] m_LblInfo;

	public cGUILabel[] m_LblInfoValue;

	/// <summary>
	/// Shared refresh interval in seconds for OnPaint, set to 1 by the static constructor.
	/// </summary>
	[NonSerialized]
	public static float s_fUpdateTime;

	public cGUILabel m_LblCD;

	public cGUIButton m_BtnCD;

	public cGUIPanel m_PanCDIcon;

	public cGUIButton[] m_Btn;

	public cGUILabel[] m_LblCityInfo;

	public cGUILabel[] m_LblCityInfoValue;

	public cGUILabel m_LblEvent;

	public cGUILayout m_InfoEvent;

	public cGUIButton[] m_BtnEvent;

	public cGUILayout[] m_LayourEvent;

	public cGUITabControl m_TabEvent;

	/// <summary>
	/// Per-instance time accumulated since the last UpdateUI call made from OnPaint.
	/// </summary>
	public float m_fUpdateTime;

	/// <summary>
	/// -1 means no tab switch is pending; SetEvent sets 1 and OnBtnEventClick sets 0, and OnUpdate
	/// applies and clears it.
	/// </summary>
	public int m_iNextTabIndex;

	/// <summary>
	/// Last crystal yield passed to SetValue, kept even when negative; OnBtnClick adds it to
	/// current crystal to check capacity.
	/// </summary>
	public int m_iGetCrystal;

	/// <summary>
	/// Gold cost shown to the player and checked by OnMultiUse; SetValue updates it only for
	/// positive amounts, so a later 0 or negative keeps the previous cost.
	/// </summary>
	public int m_iGoldNeed;

	public cFormCommonTabMining()
	{
		// These sizes bound the valid m_iTag values in OnNewComponent, where a larger tag would
		// index out of range.
		this.m_LblAction = new cGUILabel[2];
		this.m_LblInfo = new cGUILabel[3];
		this.m_LblInfoValue = new cGUILabel[3];
		this.m_Btn = new cGUIButton[2];
		this.m_LblCityInfo = new cGUILabel[7];
		this.m_LblCityInfoValue = new cGUILabel[7];
		this.m_BtnEvent = new cGUIButton[2];
		this.m_LayourEvent = new cGUILayout[2];
		// Starts with no pending tab switch.
		this.m_iNextTabIndex = -1;
	}

	/// <summary>
	/// Dispatches on the widget ID; IDs not listed are ignored. Click handlers are attached here,
	/// so buttons created through this path are the only ones wired.
	/// </summary>
	public override void OnNewComponent(cGUIBase obj)
	{
		string m_ID = obj.m_ID;
		if (m_ID == "action")
		{
			this.m_LblAction[obj.m_iTag] = (obj as cGUILabel);
			this.m_LblAction[obj.m_iTag].SetShadowMode(0);
		}
		else if (m_ID == "info")
		{
			this.m_LblInfo[obj.m_iTag] = (obj as cGUILabel);
		}
		else if (m_ID == "infovalue")
		{
			this.m_LblInfoValue[obj.m_iTag] = (obj as cGUILabel);
			this.m_LblInfoValue[obj.m_iTag].SetShadowMode(0);
		}
		else if (m_ID == "btn")
		{
			this.m_Btn[obj.m_iTag] = (obj as cGUIButton);
			this.m_Btn[obj.m_iTag].m_OnMouseClick = new s_OnGUIEventHandler(this.OnBtnClick);
		}
		else if (m_ID == "cd")
		{
			this.m_LblCD = (obj as cGUILabel);
			// The cooldown label and the "btncd" button both route to OnBtnCDClick.
			this.m_LblCD.m_OnMouseClick = new s_OnGUIEventHandler(this.OnBtnCDClick);
		}
		else if (m_ID == "btncd")
		{
			this.m_BtnCD = (obj as cGUIButton);
			this.m_BtnCD.m_OnMouseClick = new s_OnGUIEventHandler(this.OnBtnCDClick);
		}
		else if (m_ID == "event")
		{
			this.m_LblEvent = (obj as cGUILabel);
		}
		else if (m_ID == "eventinfo")
		{
			this.m_InfoEvent = (obj as cGUILayout);
		}
		else if (m_ID == "btnevent")
		{
			this.m_BtnEvent[obj.m_iTag] = (obj as cGUIButton);
			this.m_BtnEvent[obj.m_iTag].m_OnMouseClick = new s_OnGUIEventHandler(this.OnBtnEventClick);
		}
		else if (m_ID == "cityinfo")
		{
			this.m_LblCityInfo[obj.m_iTag] = (obj as cGUILabel);
		}
		else if (m_ID == "cityinfovalue")
		{
			this.m_LblCityInfoValue[obj.m_iTag] = (obj as cGUILabel);
		}
		else if (m_ID == "cdicon")
		{
			this.m_PanCDIcon = (obj as cGUIPanel);
		}
		else if (m_ID == "tab")
		{
			this.m_TabEvent = (obj as cGUITabControl);
		}
		else if (m_ID == "eventlayout")
		{
			this.m_LayourEvent[obj.m_iTag] = (obj as cGUILayout);
			// Event option layouts ignore the mouse.
			this.m_LayourEvent[obj.m_iTag].SetIgnoreMouse(true);
		}
	}

	/// <summary>
	/// Runs after the widgets are bound, since OnLanguage and SetEvent dereference them.
	/// SetEvent(0) starts the tab on the no-event text.
	/// </summary>
	public override void OnReady() 
	{
		this.OnLanguage();
		this.m_InfoEvent.m_bAlignToCenter = false;
		this.SetEvent(0);
	}

	/// <summary>
	/// Sets static captions and colors only; value labels get their text from SetValue, SetCityInfo
	/// and OnShow.
	/// </summary>
	public override void OnLanguage()
	{
		this.m_LblAction[0].SetCaption(main.g_StringTable.GetMessage("commontab_0000"));
		this.m_LblAction[0].SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
		this.m_LblAction[1].SetCaption(main.g_StringTable.GetMessage("commontab_mining_0004"));
		this.m_LblAction[1].SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
		this.m_LblEvent.SetTextColor(cGUIDesktop.g_GUIColor["90701006"]);
		this.m_LblCD.SetTextColor(cGUIDesktop.g_GUIColor["90701005"]);
		this.m_LayourEvent[0].SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
		this.m_LayourEvent[1].SetTextColor(cGUIDesktop.g_GUIColor["90701010"]);
		this.m_LayourEvent[0].m_bAlignToCenter = true;
		this.m_LayourEvent[1].m_bAlignToCenter = true;
		this.m_LayourEvent[0].m_bAlignToVerticalCenter = true;
		this.m_LayourEvent[1].m_bAlignToVerticalCenter = true;
		this.m_LblInfo[0].SetCaption(main.g_StringTable.GetMessage("commontab_mining_0000"));
		this.m_LblInfo[0].SetTextColor(cGUIDesktop.g_GUIColor["90701004"]);
		this.m_LblInfo[1].SetCaption(main.g_StringTable.GetMessage("commontab_mining_0001"));
		this.m_LblInfo[1].SetTextColor(cGUIDesktop.g_GUIColor["90701004"]);
		this.m_LblInfo[2].SetCaption(main.g_StringTable.GetMessage("commontab_mining_0002"));
		this.m_LblInfo[2].SetTextColor(cGUIDesktop.g_GUIColor["90701004"]);
		this.m_LblInfoValue[0].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		this.m_LblInfoValue[1].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		this.m_LblInfoValue[2].SetTextColor(cGUIDesktop.g_GUIColor["90701007"]);
		this.m_LblCityInfo[0].SetCaption(main.g_StringTable.GetMessage("commontab_mining_0010"));
		this.m_LblCityInfo[0].SetTextColor(cGUIDesktop.g_GUIColor["90701004"]);
		this.m_LblCityInfo[1].SetCaption(main.g_StringTable.GetMessage("commontab_mining_0011"));
		this.m_LblCityInfo[1].SetTextColor(cGUIDesktop.g_GUIColor["90701004"]);
		this.m_LblCityInfo[2].SetCaption(main.g_StringTable.GetMessage("commontab_mining_0012"));
		this.m_LblCityInfo[2].SetTextColor(cGUIDesktop.g_GUIColor["90701004"]);
		this.m_LblCityInfo[3].SetCaption(main.g_StringTable.GetMessage("commontab_mining_0013"));
		this.m_LblCityInfo[3].SetTextColor(cGUIDesktop.g_GUIColor["90701004"]);
		this.m_LblCityInfo[4].SetCaption(main.g_StringTable.GetMessage("commontab_mining_0014"));
		this.m_LblCityInfo[4].SetTextColor(cGUIDesktop.g_GUIColor["90701004"]);
		this.m_LblCityInfo[5].SetCaption(main.g_StringTable.GetMessage("commontab_mining_0015"));
		this.m_LblCityInfo[5].SetTextColor(cGUIDesktop.g_GUIColor["90701004"]);
		// City info slot 6 gets its caption in SetValue, because that caption includes the VIP
		// level.
		this.m_LblCityInfo[6].SetTextColor(cGUIDesktop.g_GUIColor["90701004"]);
		this.m_LblCityInfoValue[0].SetTextColor(cGUIDesktop.g_GUIColor["90701010"]);
		this.m_LblCityInfoValue[1].SetTextColor(cGUIDesktop.g_GUIColor["90701010"]);
		this.m_LblCityInfoValue[2].SetTextColor(cGUIDesktop.g_GUIColor["90701010"]);
		this.m_LblCityInfoValue[3].SetTextColor(cGUIDesktop.g_GUIColor["90701010"]);
		this.m_LblCityInfoValue[4].SetTextColor(cGUIDesktop.g_GUIColor["90701010"]);
		this.m_LblCityInfoValue[5].SetTextColor(cGUIDesktop.g_GUIColor["90701010"]);
		this.m_LblCityInfoValue[6].SetTextColor(cGUIDesktop.g_GUIColor["90701010"]);
		this.m_Btn[0].SetCaption(main.g_StringTable.GetMessage("commontab_mining_0004"));
		this.m_Btn[0].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		this.m_Btn[1].SetCaption(main.g_StringTable.GetMessage("commontab_mining_0005"));
		this.m_Btn[1].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		this.m_TabEvent.m_TabString[0] = main.g_StringTable.GetMessage("commontab_mining_0016");
		this.m_TabEvent.m_TabString[1] = main.g_StringTable.GetMessage("commontab_mining_0017");
	}

	/// <summary>
	/// Tag 0 sends option 1 ("levy &lt;GUID&gt; 4 1") and any other tag sends option 2, then asks
	/// OnUpdate to switch to tab 0. Nothing is sent when no type-1 city object exists.
	/// </summary>
	public virtual void OnBtnEventClick(cGUIBase obj) 
	{
		cCityObjData[] dObjectDataByServerType = main.g_CityManager.GetDObjectDataByServerType(1);
		if (dObjectDataByServerType.Length <= 0)
		{
			return;
		}
		if (obj.m_iTag == 0)
		{
			TcpSocket.MudServerMgr.SInput.SendData("levy " + dObjectDataByServerType[0].GUID + " 4 1");
		}
		else
		{
			TcpSocket.MudServerMgr.SInput.SendData("levy " + dObjectDataByServerType[0].GUID + " 4 2");
		}
		this.m_iNextTabIndex = 0;
	}

	/// <summary>
	/// Gives up silently if there is no type-1 city object.
	/// </summary>
	public virtual void OnBtnClick(cGUIBase obj) 
	{
		bool flag = true;
		cCityObjData[] dObjectDataByServerType = main.g_CityManager.GetDObjectDataByServerType(1);
		if (dObjectDataByServerType.Length <= 0)
		{
			return;
		}
		// Capacity check: with 900 crystal, a yield of 100 and a max of 1000, 1000 <= 1000 passes,
		// while a yield of 101 fails and shows the system message below.
		if (main.g_PlayerProp.iResCrystal + this.m_iGetCrystal <= main.g_PlayerProp.iResCrystalMax)
		{
			// Tag 0 is the gold-paid levy; any other tag sends the plain levy "levy <GUID> 1" and
			// advances newbie step 12.
			if (obj.m_iTag == 0)
			{
				// Spend flag 7 set means the player skipped confirmation, so the gold levy goes
				// straight to OnMultiUse(0).
				if (main.g_PlayerProp.m_bSpendFlag[7] == flag)
				{
					this.OnMultiUse(0);
				}
				else
				{
					cFormAskSpend cFormAskSpend = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormAskSpend)) as cFormAskSpend;
					if (cFormAskSpend != null)
					{
						cFormAskSpend.SetSpendCheck(7);
						string text = null;
						text = main.g_StringTable.GetMessage("armyinfo", 7);
						// The message template receives m_iGoldNeed through string.Format.
						text = string.Format(text, this.m_iGoldNeed);
						cFormAskSpend.SetContent(text);
						cFormAskSpend.m_OnSelected = new s_OnMouseClickDo(this.OnMultiUse);
						cFormAskSpend.Popup();
					}
				}
			}
			else
			{
				TcpSocket.MudServerMgr.SInput.SendData("levy " + dObjectDataByServerType[0].GUID + " 1");
				main.g_PlayerProp.RunNewbieStep(12);
			}
		}
		else
		{
			string @string = main.g_StringTable.GetString("12701004", "string_content");
			if (main.g_DesktopGame)
			{
				cGUIForm form = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormSysVIM));
				if (form != null)
				{
					(form as cFormSysVIM).Parse(@string);
				}
			}
		}
	}

	/// <summary>
	/// Only btn 0, the confirm choice, acts. If m_iGoldNeed exceeds current gold, it opens the
	/// multi-use form with StoreCallBack; otherwise it sends "levy &lt;GUID&gt; 2".
	/// </summary>
	public virtual void OnMultiUse(int btn) 
	{
		if (btn == 0)
		{
			if (this.m_iGoldNeed > main.g_PlayerProp.iResGold)
			{
				cGUIForm form = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMultiUse));
				if (form != null)
				{
					(form as cFormMultiUse).m_OnSelected = new s_OnMouseClickDo(this.StoreCallBack);
					(form as cFormMultiUse).SetContent(main.g_StringTable.GetMessage("UIAccountSettingMsg_003"), main.g_StringTable.GetMessage("multiuse", 3));
					(form as cFormMultiUse).Popup();
				}
			}
			else
			{
				cCityObjData[] dObjectDataByServerType = main.g_CityManager.GetDObjectDataByServerType(1);
				if (dObjectDataByServerType.Length <= 0)
				{
					return;
				}
				TcpSocket.MudServerMgr.SInput.SendData("levy " + dObjectDataByServerType[0].GUID + " 2");
			}
		}
	}

	/// <summary>
	/// Choice 0 from the multi-use form calls CashFlowControl; other choices do nothing.
	/// </summary>
	public virtual void StoreCallBack(int btn) 
	{
		if (btn == 0)
		{
			main.g_PlayerProp.CashFlowControl();
		}
	}

	/// <summary>
	/// Spend flag 6 skips the confirmation and cleans cooldown 10 at once; otherwise the ask-spend
	/// form shows the clean-CD prompt for cooldown 10 and calls back OnCleanCD.
	/// </summary>
	public virtual void OnBtnCDClick(cGUIBase obj) 
	{
		bool flag = true;
		if (main.g_PlayerProp.m_bSpendFlag[6] == flag)
		{
			this.OnCleanCD(0);
		}
		else
		{
			cFormAskSpend cFormAskSpend = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormAskSpend)) as cFormAskSpend;
			if (cFormAskSpend != null)
			{
				cFormAskSpend.SetSpendCheck(6);
				cFormAskSpend.ShowCleanCD(10, new s_OnMouseClickDo(this.OnCleanCD));
			}
		}
	}

	/// <summary>
	/// Does nothing unless iSel is 0 and cooldown 10 exists.
	/// </summary>
	public virtual void OnCleanCD(int iSel) 
	{
		if (iSel == 0)
		{
			cPlayerProp.cCDown cCDown = new cPlayerProp.cCDown();
			if (main.g_PlayerProp.GetCD(10, cCDown))
			{
				float time = (float)cCDown.iTime;
				// Cost is one gold for each started block of 600 in iTime: 1250 / 600 = 2.08,
				// which rounds up to 3.
				int num = UnityEngine.Mathf.CeilToInt(time / 600f);
				if (main.g_PlayerProp.iResGold < num)
				{
					cGUIForm form = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMultiUse));
					if (form != null)
					{
						(form as cFormMultiUse).m_OnSelected = new s_OnMouseClickDo(this.StoreCallBack);
						(form as cFormMultiUse).SetContent(string.Empty, main.g_StringTable.GetMessage("multiuse", 3));
						(form as cFormMultiUse).Popup();
					}
				}
				else
				{
					// The command carries the numeric value of CD_LEVY, not the literal 10 used
					// with GetCD.
					int num2 = (int)CT_CoolDown.e.CD_LEVY;
					string cmd = "clean_cd " + num2;
					TcpSocket.MudServerMgr.SInput.SendData(cmd);
				}
			}
		}
	}

	/// <summary>
	/// Sums building levels per server type, so levels 3 and 5 show as 8. A null array leaves the
	/// sum at 0. Types 2, 10 and 11 fill value slots 1, 3 and 5, the slots SetCityInfo leaves
	/// alone.
	/// </summary>
	public override void OnShow(cFormCommon pFormCommon) 
	{
		cCityObjData[] dObjectDataByServerType = main.g_CityManager.GetDObjectDataByServerType(2);
		int iValue = 0;
		int num;
		if (dObjectDataByServerType != null)
		{
			for (num = 0; num < dObjectDataByServerType.Length; num++)
			{
				iValue += dObjectDataByServerType[num].iLevel;
			}
		}
		this.m_LblCityInfoValue[1].SetCaption(iValue.ToString());
		iValue = 0;
		dObjectDataByServerType = main.g_CityManager.GetDObjectDataByServerType(10);
		if (dObjectDataByServerType != null)
		{
			for (num = 0; num < dObjectDataByServerType.Length; num++)
			{
				iValue += dObjectDataByServerType[num].iLevel;
			}
		}
		this.m_LblCityInfoValue[3].SetCaption(iValue.ToString());
		iValue = 0;
		dObjectDataByServerType = main.g_CityManager.GetDObjectDataByServerType(11);
		if (dObjectDataByServerType != null)
		{
			for (num = 0; num < dObjectDataByServerType.Length; num++)
			{
				iValue += dObjectDataByServerType[num].iLevel;
			}
		}
		this.m_LblCityInfoValue[5].SetCaption(iValue.ToString());
		this.UpdateUI();
		pFormCommon.AddTab(eFormCommonTab.eTabMining);
		// Official rank needs level 17 (0x11) and the retainer tab needs level 28; the mining tab
		// is always added and selected.
		if (main.g_PlayerProp.iLevel >= 0x11)
		{
			pFormCommon.AddTab(eFormCommonTab.eTabOfficialRank);
		}
		if (main.g_PlayerProp.iLevel >= 28)
		{
			pFormCommon.AddTab(eFormCommonTab.eTabRetainer);
		}
		pFormCommon.SetCurrentTab(eFormCommonTab.eTabMining);
	}

	/// <summary>
	/// Refreshes cooldown 10. If GetCD returns false, nothing on the tab changes.
	/// </summary>
	public virtual void UpdateUI() 
	{
		cPlayerProp.cCDown cCDown = new cPlayerProp.cCDown();
		if (main.g_PlayerProp.GetCD(10, cCDown))
		{
			int time = cCDown.iTime;
			if (time > 0)
			{
				// Only FLAG_OK and FLAG_EXPIRED change the color; any other flag keeps the
				// previous color.
				int iFlag = cCDown.iFlag;
				if (iFlag == cPlayerProp.cCDown.FLAG_OK)
				{
					this.m_LblCD.SetTextColor(cGUIDesktop.g_GUIColor["90701010"]);
				}
				else if (iFlag == cPlayerProp.cCDown.FLAG_EXPIRED)
				{
					this.m_LblCD.SetTextColor(cGUIDesktop.g_GUIColor["90701005"]);
				}
				this.m_LblCD.SetCaption(cCDown.GetCDTimeString());
				this.m_LblCD.SetVisible(true);
				this.m_BtnCD.SetVisible(true);
				this.m_PanCDIcon.SetVisible(true);
			}
			else
			{
				// A remaining time of zero or less hides the cooldown label, its button and its
				// icon together.
				this.m_LblCD.SetVisible(false);
				this.m_BtnCD.SetVisible(false);
				this.m_PanCDIcon.SetVisible(false);
			}
			// Button 1 is enabled only when uses remain and the flag is OK; its caption then shows
			// the count, such as "...(3)". Otherwise it reverts to the disabled caption and color.
			if (cCDown.iCount > 0 && cCDown.iFlag == cPlayerProp.cCDown.FLAG_OK)
			{
				this.m_Btn[1].m_bEnabled = true;
				this.m_Btn[1].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
				this.m_Btn[1].SetCaption(main.g_StringTable.GetMessage("commontab_mining_0006") + "(" + cCDown.iCount + ")");
			}
			else
			{
				this.m_Btn[1].SetCaption(main.g_StringTable.GetMessage("commontab_mining_0005"));
				this.m_Btn[1].SetTextColor(cGUIDesktop.g_GUIColor["90701003"]);
				this.m_Btn[1].m_bEnabled = false;
			}
		}
	}

	/// <summary>
	/// Negative amounts skip their labels, so they act as "leave unchanged".
	/// </summary>
	public virtual void SetValue(int iGetCrystal, int iGold) 
	{
		if (iGetCrystal >= 0)
		{
			this.m_LblInfoValue[0].SetCaption(iGetCrystal.ToString());
		}
		this.m_iGetCrystal = iGetCrystal;
		// The VIP row key is 13301000 plus the VIP level, so VIP 3 reads row "13301003".
		int num = 13301000 + main.g_PlayerProp.iVIPLevel;
		int @int = main.g_StringTable.GetInt(num.ToString(), "vip_levy");
		// Integer bonus: a yield of 250 at 15 percent gives 250 * 15 / 100 = 37, with the
		// remainder dropped.
		int num2 = iGetCrystal * @int / 100;
		if (num2 >= 0)
		{
			this.m_LblInfoValue[1].SetCaption(num2.ToString());
		}
		string text = main.g_StringTable.GetMessage("commontab_mining_0003");
		if (iGold > 0)
		{
			this.m_iGoldNeed = iGold;
		}
		if (iGold >= 0)
		{
			// The message template holds a <GOLD> placeholder; an iGold of 0 is still shown even
			// though m_iGoldNeed keeps its old value.
			text = text.Replace("<GOLD>", iGold.ToString());
			this.m_LblInfoValue[2].SetCaption(text);
		}
		string cap = main.g_StringTable.GetMessage("commontab_mining_0020") + "( VIP" + main.g_PlayerProp.iVIPLevel + " )";
		this.m_LblCityInfo[6].SetCaption(cap);
		this.m_LblCityInfoValue[6].SetCaption(@int + "%");
	}

	/// <summary>
	/// A negative argument leaves its label unchanged. Slots 0, 2 and 4 pair with the sums OnShow
	/// writes to 1, 3 and 5.
	/// </summary>
	public virtual void SetCityInfo(int iLOYAL, int iCITY_DEV, int iCORP_TAX) 
	{
		if (iLOYAL >= 0)
		{
			this.m_LblCityInfoValue[0].SetCaption(iLOYAL.ToString());
		}
		if (iCITY_DEV >= 0)
		{
			this.m_LblCityInfoValue[2].SetCaption(iCITY_DEV.ToString());
		}
		if (iCORP_TAX >= 0)
		{
			this.m_LblCityInfoValue[4].SetCaption(iCORP_TAX.ToString());
		}
	}

	/// <summary>
	/// -1 leaves the display untouched. A positive ID loads the name, content and two options from
	/// string table rows keyed by that ID, shows the option buttons and requests tab 1. Zero or any
	/// other negative value shows the no-event message and hides the buttons.
	/// </summary>
	public virtual void SetEvent(int iID) 
	{
		if (iID != -1)
		{
			if (iID > 0)
			{
				string iD = iID.ToString();
				this.m_LblEvent.SetCaption(main.g_StringTable.GetString(iD, "event_name"));
				this.m_InfoEvent.ClearAll();
				this.m_InfoEvent.ParseMsg(main.g_StringTable.GetString(iD, "event_content"));
				this.m_LayourEvent[0].ClearAll();
				this.m_LayourEvent[0].ParseMsg(main.g_StringTable.GetString(iD, "event_option1"));
				this.m_LayourEvent[1].ClearAll();
				this.m_LayourEvent[1].ParseMsg(main.g_StringTable.GetString(iD, "event_option2"));
				this.m_BtnEvent[0].SetVisible(true);
				this.m_BtnEvent[1].SetVisible(true);
				this.m_iNextTabIndex = 1;
			}
			else
			{
				this.m_LblEvent.SetCaption(string.Empty);
				this.m_InfoEvent.ClearAll();
				this.m_InfoEvent.ParseMsg(main.g_StringTable.GetMessage("commontab_mining_0019"));
				this.m_LayourEvent[0].ClearAll();
				this.m_LayourEvent[1].ClearAll();
				this.m_BtnEvent[0].SetVisible(false);
				this.m_BtnEvent[1].SetVisible(false);
			}
		}
	}

	/// <summary>
	/// Applies a pending tab index once, then clears it so later frames don't override the player's
	/// choice.
	/// </summary>
	public override void OnUpdate(bool bVisible) 
	{
		if (this.m_iNextTabIndex != -1)
		{
			this.m_TabEvent.m_TabIndex = this.m_iNextTabIndex;
			this.m_iNextTabIndex = -1;
		}
	}

	public override void OnPaint(bool bVisible) 
	{
		if (bVisible)
		{
			// Time is divided by timeScale, so at a time scale of 0.5 each frame counts double.
			this.m_fUpdateTime += UnityEngine.Time.deltaTime / UnityEngine.Time.timeScale;
			if (this.m_fUpdateTime >= cFormCommonTabMining.s_fUpdateTime)
			{
				this.UpdateUI();
				// Resetting to 0 drops any overshoot, so refreshes land at least s_fUpdateTime
				// apart, about every 60 frames at 60 fps with the default of 1.
				this.m_fUpdateTime = 0f;
			}
		}
	}

	/// <summary>
	/// Sends "levy &lt;GUID&gt; 3" for the first type-1 city object, or nothing when none exists.
	/// </summary>
	public virtual void CallShowUI() 
	{
		cCityObjData[] dObjectDataByServerType = main.g_CityManager.GetDObjectDataByServerType(1);
		if (dObjectDataByServerType.Length <= 0)
		{
			return;
		}
		TcpSocket.MudServerMgr.SInput.SendData("levy " + dObjectDataByServerType[0].GUID + " 3");
	}

	static cFormCommonTabMining()
	{
		cFormCommonTabMining.s_fUpdateTime = 1f;
	}
}
