/*
 * Drives a hero-training tab: the player picks a hero, one of four timed training modes and one of
 * two special training modes, sees costs and countdowns, and sends text commands to the server
 * through TcpSocket.MudServerMgr. OnNewComponent stores each widget by ID and tag as the layout
 * builds it, OnReady and OnLanguage set up frames and captions, and OnShow applies VIP masks and
 * picks default choices on first display. OnUpdate calls UpdateCD about once a second, which
 * refreshes the countdown labels and the m_bTrainStart flag that OnTrain and OnTrainEnd branch on.
 * Spending actions open a confirmation popup unless the player's spend flag at that index is set,
 * in which case the result callback is called straight away with 0, the value every callback
 * treats as confirm.
 */
using Boo.Lang.Runtime;
using UnityEngine;

using System;


[Serializable]
public class cFormCommonTabHeroTrainNew : cFormCommonTab
{
	/// <summary>
	/// Counts of timed training choices (4) and special training choices (2), matching the array
	/// sizes set in the constructor and the loop bounds used throughout.
	/// </summary>
	[Serializable]
	public enum eMax
	{
		eTrainMax = 4,
		eSPTrainMax = 2
	}

	/// <summary>
	/// Seconds of unscaled time between UpdateCD refreshes in OnUpdate.
	/// </summary>
	[NonSerialized]
	public static float s_fUpdateTime = 1f;

	/// <summary>
	/// Soul cost factor per summed building level; UpdateHeroTrain multiplies it by the total level
	/// and by 3, so a total level of 12 costs 12 * 10 * 3 = 360.
	/// </summary>
	[NonSerialized]
	public static int m_iTrainSoulBase = 10;

	/// <summary>
	/// Experience factor per summed building level; a total level of 12 gives 14400, shown as 43200
	/// or 57600 depending on the special mode.
	/// </summary>
	[NonSerialized]
	public static int m_iTrainExpBase = 1200;

	public cGUIHeroList m_PanHeroList;

	public cGUITabControl m_Tab;

	public cGUIPanel[] m_PanSelect;

	public cGUIPanel[] m_PanTrainIcon;

	public cGUIPanel[] m_PanMask;

	public cGUILabel m_LblExp;

	public cGUILabel m_pSlot;

	public cGUILabel m_pSlotTitle;

	public cGUIButton m_BtnAddSlot;

	public cGUIButton m_BtnTrain;

	public cGUIButton m_BtnEnd;

	public cGUILabel m_LblTrainCD;

	public cGUIPanel[] m_PanVipMask;

	public cGUILayout m_ezLayoutINFO;

	/// <summary>
	/// Selected timed mode, written only by OnTrainIconClick and read by the cost getters and the
	/// command OnTrain and OnMultiUse send.
	/// </summary>
	public eHeroTrainTime m_iCurTrainTimeMode;

	public eHeroTrainType m_iCurTrainTypeMode;

	/// <summary>
	/// True while the selected hero had remaining training time at the last UpdateCD; OnTrain
	/// refuses to start and OnTrainEnd offers to stop based on it.
	/// </summary>
	public bool m_bTrainStart;

	/// <summary>
	/// Unscaled seconds collected since the last UpdateCD call.
	/// </summary>
	public float m_fUpdateTime;

	public cGUILabel m_LblAddExp;

	public cGUILabel[] m_LblSpMoney;

	public cGUILabel[] m_SpecilaTrainLabel;

	public cGUIPanel[] m_SpIcon;

	public cGUIPanel[] m_SpSelect;

	public cGUILabel m_SpecialExpLabel;

	public cGUIPanel m_SpecialTrainIcon;

	public cGUIButton m_BtnSpTrain;

	public cGUIPanel m_PanCD;

	public cGUILabel m_LblCD;

	public cGUIButton m_BtnReborn;

	public cGUILabel m_LblRebornLv;

	public cGUIPanel m_PanSPMask;

	public cGUILabel m_LblRebornInfo;

	/// <summary>
	/// 0 or 1, set by OnSPIconClick; picks the soul branch or the gold branch in OnSpBtnClick and
	/// the x3 or x4 experience multiplier.
	/// </summary>
	public int m_iCurSpecialTrainMode;

	/// <summary>
	/// Cached by UpdateHeroTrain so UpdateSpecialTrain and OnSpBtnClick can use the cost and gain
	/// without a hero argument; both stay 0 until a hero has been set.
	/// </summary>
	public int m_iTrainNeedSoul;

	public int m_iTrainAddExp;

	/// <summary>
	/// Set by SetHero only for a hero with a positive ID; OnReborn returns early while it is 0.
	/// </summary>
	public int m_iSelHeroID;

	/// <summary>
	/// Makes OnShow pick the default icons only once, so later shows keep the player's last choice.
	/// </summary>
	public bool m_bFirstTime;

	/// <summary>
	/// Arrays are sized here before OnNewComponent fills them by tag, so widget tags must be 0 to 3
	/// for the training arrays and 0 or 1 for the special and VIP arrays.
	/// </summary>
	public cFormCommonTabHeroTrainNew()
	{
		m_PanSelect = new cGUIPanel[4];
		m_PanTrainIcon = new cGUIPanel[4];
		m_PanMask = new cGUIPanel[4];
		m_PanVipMask = new cGUIPanel[2];
		m_iCurTrainTimeMode = eHeroTrainTime.eNone;
		m_iCurTrainTypeMode = eHeroTrainType.eNone;
		m_LblSpMoney = new cGUILabel[2];
		m_SpecilaTrainLabel = new cGUILabel[2];
		m_SpIcon = new cGUIPanel[2];
		m_SpSelect = new cGUIPanel[2];
		m_bFirstTime = true;
	}

	/// <summary>
	/// Called once per child widget; the string ID decides which field receives the widget and
	/// which click handler is hooked, and arrays are indexed by the widget's m_iTag.
	/// </summary>
	public override void OnNewComponent(cGUIBase obj)
	{
		switch (obj.m_ID)
		{
		case "tab":
			m_Tab = obj as cGUITabControl;
			break;
		case "slottitle":
			m_pSlotTitle = obj as cGUILabel;
			break;
		case "slot":
			m_pSlot = obj as cGUILabel;
			break;
		case "addslot":
			m_BtnAddSlot = obj as cGUIButton;
			m_BtnAddSlot.m_OnMouseClick = OnAddSlot;
			break;
		case "heropanel":
			m_PanHeroList = obj as cGUIHeroList;
			m_PanHeroList.m_OnHeroClick = OnHeroClick;
			break;
		case "trainSelect":
			m_PanSelect[obj.m_iTag] = obj as cGUIPanel;
			break;
		case "trainIcon":
			m_PanTrainIcon[obj.m_iTag] = obj as cGUIPanel;
			// The clicked object is cast back to a panel so one handler serves all four icons,
			// told apart by tag.
			m_PanTrainIcon[obj.m_iTag].m_OnMouseClick = pClicked => OnTrainIconClick(pClicked as cGUIPanel);
			break;
		case "labelexp":
			m_LblExp = obj as cGUILabel;
			break;
		case "btntrain":
			m_BtnTrain = obj as cGUIButton;
			m_BtnTrain.m_OnMouseClick = OnTrain;
			break;
		case "btnend":
			m_BtnEnd = obj as cGUIButton;
			m_BtnEnd.m_OnMouseClick = OnTrainEnd;
			break;
		case "traincd":
			m_LblTrainCD = obj as cGUILabel;
			break;
		case "trainMask":
			m_PanMask[obj.m_iTag] = obj as cGUIPanel;
			break;
		case "vipMask":
			m_PanVipMask[obj.m_iTag] = obj as cGUIPanel;
			break;
		case "layoutInfo":
			m_ezLayoutINFO = obj as cGUILayout;
			break;
		case "addexp":
			m_LblAddExp = obj as cGUILabel;
			break;
		case "spMoney":
			m_LblSpMoney[obj.m_iTag] = obj as cGUILabel;
			break;
		case "spIcon":
			m_SpIcon[obj.m_iTag] = obj as cGUIPanel;
			m_SpIcon[obj.m_iTag].m_OnMouseClick = pClicked => OnSPIconClick(pClicked as cGUIPanel);
			break;
		case "spSelect":
			m_SpSelect[obj.m_iTag] = obj as cGUIPanel;
			break;
		case "SpecialExpLabel":
			m_SpecialExpLabel = obj as cGUILabel;
			break;
		case "SpecialTrainIcon":
			m_SpecialTrainIcon = obj as cGUIPanel;
			break;
		case "btnSP":
			m_BtnSpTrain = obj as cGUIButton;
			m_BtnSpTrain.m_OnMouseClick = OnSpBtnClick;
			break;
		case "cdpanel":
			m_PanCD = obj as cGUIPanel;
			m_PanCD.m_OnMouseClick = OnCDClick;
			break;
		case "spcd":
			m_LblCD = obj as cGUILabel;
			m_LblCD.m_OnMouseClick = OnCDClick;
			break;
		case "spType":
			m_SpecilaTrainLabel[obj.m_iTag] = obj as cGUILabel;
			break;
		case "rebornBtn":
			m_BtnReborn = obj as cGUIButton;
			// The clicked widget is ignored; OnReborn works from the stored hero ID.
			m_BtnReborn.m_OnMouseClick = pClicked => OnReborn();
			break;
		case "rebornLv":
			m_LblRebornLv = obj as cGUILabel;
			break;
		case "SpMask":
			m_PanSPMask = obj as cGUIPanel;
			break;
		case "rebornTip":
			m_LblRebornInfo = obj as cGUILabel;
			// Word wrap lets the reborn tip span several lines in its label.
			obj.m_GUIStyle.wordWrap = true;
			break;
		}
	}

	/// <summary>
	/// VIP gating: levels 1 to 4 unlock the first masked choice only, 5 to 10 unlock both and the
	/// special mask, and any other level including 0 keeps everything masked. Example: VIP 3 hides
	/// mask 0 and shows mask 1.
	/// </summary>
	public override void OnShow(cFormCommon pFormCommon)
	{
		int iVIPLevel = main.g_PlayerProp.iVIPLevel;
		switch (iVIPLevel)
		{
		case 1:
		case 2:
		case 3:
		case 4:
			((cGUIBase)m_PanVipMask[0]).Hide();
			((cGUIBase)m_PanVipMask[1]).Show();
			((cGUIBase)m_PanSPMask).Show();
			break;
		case 5:
		case 6:
		case 7:
		case 8:
		case 9:
		case 10:
			((cGUIBase)m_PanVipMask[0]).Hide();
			((cGUIBase)m_PanVipMask[1]).Hide();
			((cGUIBase)m_PanSPMask).Hide();
			break;
		default:
			((cGUIBase)m_PanVipMask[0]).Show();
			((cGUIBase)m_PanVipMask[1]).Show();
			((cGUIBase)m_PanSPMask).Show();
			break;
		}
		// Sibling tabs are registered on every show before this tab is made current.
		pFormCommon.AddTab(eFormCommonTab.eTabHero);
		pFormCommon.AddTab(eFormCommonTab.eTabHeroTrain);
		pFormCommon.AddTab(eFormCommonTab.eTabHeroArmy);
		pFormCommon.AddTab(eFormCommonTab.eTabNewFormation);
		pFormCommon.AddTab(eFormCommonTab.eTabHeroRecruit);
		pFormCommon.AddTab(eFormCommonTab.eTabHeroDictionary);
		pFormCommon.SetCurrentTab(eFormCommonTab.eTabHeroTrain);
		// First show selects special mode 0 and timed icon 0, giving 1H at 100%; UpdateUI below
		// then refreshes the labels with those choices.
		if (m_bFirstTime)
		{
			OnSPIconClick(m_SpIcon[0]);
			OnTrainIconClick(m_PanTrainIcon[0]);
			m_bFirstTime = false;
		}
		UpdateUI();
	}

	/// <summary>
	/// Starts with no selection frame visible; OnShow or a click shows one afterwards.
	/// </summary>
	public override void OnReady()
	{
		for (int i = 0; i < 4; i++)
		{
			((cGUIBase)m_PanSelect[i]).Hide();
		}
		for (int j = 0; j < 2; j++)
		{
			((cGUIBase)m_SpSelect[j]).Hide();
		}
		// Asks the hero list to mark heroes that are training.
		m_PanHeroList.m_bMarkHeroTraining = true;
		m_ezLayoutINFO.ClearAll();
		m_ezLayoutINFO.ParseMsg(main.g_StringTable.GetMessage("commontab_herotrain_0034"));
	}

	/// <summary>
	/// Applies localized captions and colors from the string and color tables; it touches only the
	/// two first tab strings.
	/// </summary>
	public override void OnLanguage()
	{
		((cGUIBase)m_BtnTrain).SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		m_BtnTrain.SetCaption(main.g_StringTable.GetMessage("commontab_herotrain_0011"));
		((cGUIBase)m_BtnEnd).SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		m_BtnEnd.SetCaption(main.g_StringTable.GetMessage("commontab_herotrain_0012"));
		((cGUIBase)m_pSlotTitle).SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		m_pSlotTitle.SetCaption(main.g_StringTable.GetMessage("commontab_herotrain_0009"));
		((cGUIBase)m_pSlot).SetTextColor(cGUIDesktop.g_GUIColor["90701007"]);
		((cGUIBase)m_BtnAddSlot).SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		m_BtnAddSlot.SetCaption(main.g_StringTable.GetMessage("commontab_herotrain_0010"));
		m_BtnSpTrain.SetCaption(main.g_StringTable.GetMessage("commontab_herotrain_0013"));
		m_Tab.m_TabString[0] = main.g_StringTable.GetMessage("commontab_herotrain_0000");
		m_Tab.m_TabString[1] = main.g_StringTable.GetMessage("commontab_herotrain_0001");
	}

	/// <summary>
	/// Redraws the hero list, re-applies the list's own selected ID, then refreshes the special
	/// training labels from cached values.
	/// </summary>
	public virtual void UpdateUI()
	{
		m_PanHeroList.UpdateUI();
		m_PanHeroList.SelHero(m_PanHeroList.m_iSelHeroID, true);
		UpdateSpecialTrain();
	}

	public virtual void OnHeroClick(cHero pHero)
	{
		SetHero(pHero);
	}

	/// <summary>
	/// A null hero or one with ID 0 or below is ignored and the previous selection stays.
	/// </summary>
	public virtual void SetHero(cHero pHero)
	{
		if (pHero != null && pHero.m_iID > 0)
		{
			m_PanHeroList.SelHero(pHero.m_iID, false);
			// Rebirth level threshold grows by 5 per rebirth: 2 rebirths give 70, and the button
			// is enabled only once the hero's level reaches it.
			int iReBirth = 60 + pHero.m_iReBirth * 5;
			m_LblRebornLv.SetCaption(RuntimeServices.op_Addition(main.g_StringTable.GetMessage("commontab_herotrain_0031"), iReBirth.ToString()));
			if (iReBirth <= pHero.m_iLevel)
			{
				m_BtnReborn.m_bEnabled = true;
				((cGUIBase)m_BtnReborn).SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
			}
			else
			{
				m_BtnReborn.m_bEnabled = false;
				((cGUIBase)m_BtnReborn).SetTextColor(cGUIDesktop.g_GUIColor["90701003"]);
			}
			m_iSelHeroID = pHero.m_iID;
			// Recomputes costs and masks for the new hero; it must run after m_iSelHeroID is
			// stored.
			UpdateHeroTrain(pHero);
		}
	}

	/// <summary>
	/// Shows only the clicked icon's selection frame, then maps tag to mode: 0 is 1H/100%, 1 is
	/// 8H/100%, 2 is 24H/150%, 3 is 72H/200%.
	/// </summary>
	public virtual void OnTrainIconClick(cGUIPanel obj)
	{
		for (int i = 0; i < 4; i++)
		{
			((cGUIBase)m_PanSelect[i]).Hide();
		}
		((cGUIBase)m_PanSelect[obj.m_iTag]).Show();
		int iTag = obj.m_iTag;
		switch (iTag)
		{
		case 0:
			m_iCurTrainTimeMode = eHeroTrainTime.eTrain1H;
			m_iCurTrainTypeMode = eHeroTrainType.eTrainPrecent100;
			break;
		case 1:
			m_iCurTrainTimeMode = eHeroTrainTime.eTrain8H;
			m_iCurTrainTypeMode = eHeroTrainType.eTrainPrecent100;
			break;
		case 2:
			m_iCurTrainTimeMode = eHeroTrainTime.eTrain24H;
			m_iCurTrainTypeMode = eHeroTrainType.eTrainPrecent150;
			break;
		case 3:
			m_iCurTrainTimeMode = eHeroTrainTime.eTrain72H;
			m_iCurTrainTypeMode = eHeroTrainType.eTrainPrecent200;
			break;
		}
	}

	/// <summary>
	/// Shows only the clicked special icon's frame; tag 0 sets mode 0, tag 1 sets mode 1, then the
	/// cost and gain labels are refreshed.
	/// </summary>
	public virtual void OnSPIconClick(cGUIPanel obj)
	{
		for (int i = 0; i < 2; i++)
		{
			((cGUIBase)m_SpSelect[i]).Hide();
		}
		((cGUIBase)m_SpSelect[obj.m_iTag]).Show();
		int iTag = obj.m_iTag;
		if (iTag != 0)
		{
			if (iTag == 1)
			{
				m_iCurSpecialTrainMode = 1;
			}
		}
		else
		{
			m_iCurSpecialTrainMode = 0;
		}
		UpdateSpecialTrain();
	}

	/// <summary>
	/// Spend flag 3 skips confirmation and goes straight to OnResultAddSlot with confirm.
	/// </summary>
	public virtual void OnAddSlot(cGUIBase obj)
	{
		if (main.g_PlayerProp.m_bSpendFlag[3])
		{
			OnResultAddSlot(0);
			return;
		}
		cFormAskSpend pAskSpend = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormAskSpend)) as cFormAskSpend;
		if (pAskSpend != null)
		{
			// Slot price grows by 50 per slot above 2 with a floor of 10: 2 slots gives 0, raised
			// to 10; 4 slots gives 100.
			int iGold = (main.g_PlayerProp.iHeroTrainSlot - 2) * 50;
			if (iGold < 10)
			{
				iGold = 10;
			}
			string message = main.g_StringTable.GetMessage("commontab_herotrain_0016");
			message = message.Replace("<Gold>", iGold.ToString());
			pAskSpend.SetSpendCheck(3);
			pAskSpend.m_OnSelected = OnResultAddSlot;
			pAskSpend.SetContent(message);
			pAskSpend.Popup();
		}
	}

	/// <summary>
	/// Recomputes the same slot price as OnAddSlot, so both formulas must stay in step; too little
	/// gold offers the store, enough gold sends the add-slot command.
	/// </summary>
	public virtual void OnResultAddSlot(int iSel)
	{
		if (iSel == 0)
		{
			int iGold = (main.g_PlayerProp.iHeroTrainSlot - 2) * 50;
			if (iGold < 10)
			{
				iGold = 10;
			}
			if (iGold > main.g_PlayerProp.iResGold)
			{
				cGUIForm form = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMultiUse));
				if (form != null)
				{
					cFormMultiUse pMultiUse = form as cFormMultiUse;
					pMultiUse.m_OnSelected = StoreCallBack;
					pMultiUse.SetContent(string.Empty, main.g_StringTable.GetMessage("multiuse", 3));
					pMultiUse.Popup();
				}
			}
			else
			{
				TcpSocket.MudServerMgr.SInput.SendData("hero 13");
			}
		}
	}

	/// <summary>
	/// Only button 0 leads on to CashFlowControl; any other button just closes.
	/// </summary>
	public virtual void StoreCallBack(int btn)
	{
		if (btn == 0)
		{
			main.g_PlayerProp.CashFlowControl();
		}
	}

	/// <summary>
	/// Fills the experience, cost and mask display for one hero and caches the special training
	/// cost and gain.
	/// </summary>
	private void UpdateHeroTrain(cHero pHero)
	{
		// Builds a table key from the hero level padded to three digits, e.g. level 7 gives
		// "13101007", and reads exp_value from that row.
		string format = "13101{0:000}";
		format = string.Format(format, pHero.m_iLevel);
		int iExpValue = main.g_StringTable.GetInt(format, "exp_value");
		// Shows remaining experience over the level total: exp_value 500 with hero exp 120 gives
		// "380/500"; both labels get the same text.
		m_LblExp.SetCaption(RuntimeServices.op_Addition(RuntimeServices.op_Addition((iExpValue - pHero.m_iExp).ToString(), "/"), iExpValue.ToString()));
		m_SpecialExpLabel.SetCaption(RuntimeServices.op_Addition(RuntimeServices.op_Addition((iExpValue - pHero.m_iExp).ToString(), "/"), iExpValue.ToString()));
		// Sums the levels of city objects of server type 3; a null result leaves the total at 0,
		// so cost and gain become 0.
		cCityObjData[] dObjectDataByServerType = main.g_CityManager.GetDObjectDataByServerType(3);
		int iTotalLevel = 0;
		if (dObjectDataByServerType != null)
		{
			for (int i = 0; i < dObjectDataByServerType.Length; i++)
			{
				iTotalLevel += dObjectDataByServerType[i].iLevel;
			}
		}
		m_iTrainNeedSoul = iTotalLevel * m_iTrainSoulBase * 3;
		m_iTrainAddExp = iTotalLevel * m_iTrainExpBase;
		// With a nonzero virtual special training count, the cost is shown as 1 with the alternate
		// icon and label instead of the soul cost; UpdateSpecialTrain repeats this choice.
		if (main.g_PlayerProp.m_VirtualSpecialTrain == 0)
		{
			m_LblSpMoney[0].SetCaption(m_iTrainNeedSoul.ToString());
			((cGUIBase)m_SpecialTrainIcon).SetIcon("Assets/Resources/Interface/Texture/In_icon005.tga");
			m_SpecilaTrainLabel[0].SetCaption(main.g_StringTable.GetMessage("commontab_herotrain_0020"));
		}
		else
		{
			m_LblSpMoney[0].SetCaption("1");
			((cGUIBase)m_SpecialTrainIcon).SetIcon("Assets/Resources/Interface/Texture/In_icon064.tga");
			m_SpecilaTrainLabel[0].SetCaption(main.g_StringTable.GetMessage("commontab_herotrain_0026"));
		}
		// Gold fly price is the use count plus one, capped at 20: 4 uses give 5, 25 uses give 20.
		int iGoldFlyCost = ((main.g_PlayerProp.m_GoldFly_Time + 1 >= 20) ? 20 : (main.g_PlayerProp.m_GoldFly_Time + 1));
		m_LblSpMoney[1].SetCaption(iGoldFlyCost.ToString());
		switch (m_iCurSpecialTrainMode)
		{
		case 0:
			m_LblAddExp.SetCaption((m_iTrainAddExp * 3).ToString());
			break;
		case 1:
			m_LblAddExp.SetCaption((m_iTrainAddExp * 4).ToString());
			break;
		}
		// A hero not in training unmasks all four choices and offers the train button.
		if (pHero.m_fTrainEndTime <= 0)
		{
			((cGUIBase)m_PanMask[0]).Hide();
			((cGUIBase)m_PanMask[1]).Hide();
			((cGUIBase)m_PanMask[2]).Hide();
			((cGUIBase)m_PanMask[3]).Hide();
			((cGUIBase)m_BtnTrain).SetVisible(true);
			((cGUIBase)m_BtnEnd).SetVisible(false);
			return;
		}
		((cGUIBase)m_BtnTrain).SetVisible(false);
		((cGUIBase)m_BtnEnd).SetVisible(true);
		// A training hero forces the selection to its running mode and masks the other choices; an
		// unlisted mode falls back to choice 0.
		switch (pHero.m_iTrainTimeType)
		{
		case eHeroTrainTime.eTrain1H:
			OnTrainIconClick(m_PanTrainIcon[0]);
			SetUIMask(0);
			break;
		case eHeroTrainTime.eTrain8H:
			OnTrainIconClick(m_PanTrainIcon[1]);
			SetUIMask(1);
			break;
		case eHeroTrainTime.eTrain24H:
			OnTrainIconClick(m_PanTrainIcon[2]);
			SetUIMask(2);
			break;
		case eHeroTrainTime.eTrain72H:
			OnTrainIconClick(m_PanTrainIcon[3]);
			SetUIMask(3);
			break;
		default:
			OnTrainIconClick(m_PanTrainIcon[0]);
			SetUIMask(0);
			break;
		}
	}

	/// <summary>
	/// Masks every choice, then unmasks the given one, and VIP 0 also unmasks choices 2 and 3 while
	/// VIP 1 to 4 unmasks choice 3. Example: VIP 0 with index 1 leaves only choice 0 masked.
	/// </summary>
	public virtual void SetUIMask(int index)
	{
		for (int i = 0; i < 4; i++)
		{
			((cGUIBase)m_PanMask[i]).Show();
		}
		((cGUIBase)m_PanMask[index]).Hide();
		switch (main.g_PlayerProp.iVIPLevel)
		{
		case 0:
			((cGUIBase)m_PanMask[2]).Hide();
			((cGUIBase)m_PanMask[3]).Hide();
			break;
		case 1:
		case 2:
		case 3:
		case 4:
			((cGUIBase)m_PanMask[3]).Hide();
			break;
		}
	}

	/// <summary>
	/// Starts training for the selected hero once slot, level and crystal checks pass, asking for
	/// confirmation when gold is needed.
	/// </summary>
	public virtual void OnTrain(cGUIBase obj)
	{
		string text = string.Empty;
		if (!m_bTrainStart)
		{
			int iNeedCrystal = 0;
			int iNeedGold = 0;
			// Time cost counts as crystal for need type 0 and as gold for type 1; the type cost is
			// always gold. Example: 24H/150% needs 5 + 5 = 10 gold, 8H/100% needs 10000 crystal
			// and no gold.
			if (GetTrainNeedType() == 0)
			{
				iNeedCrystal += GetTrainTimeNeedRes();
			}
			else
			{
				iNeedGold += GetTrainTimeNeedRes();
			}
			iNeedGold += GetTrainTypeNeedRes();
			cHero pTrainHero = null;
			int iTrainingCount = 0;
			// Counts heroes with remaining training time; every list entry is read as a cHero.
			int count = main.g_PlayerProp.m_Hero.Count;
			for (int i = 0; i < count; i++)
			{
				pTrainHero = main.g_PlayerProp.m_Hero[i] as cHero;
				if (pTrainHero.m_fTrainRemainTime > 0)
				{
					iTrainingCount++;
				}
			}
			cHero hero = main.g_PlayerProp.GetHero(m_iSelHeroID);
			if (hero != null)
			{
				// Checks run in order: full slots, hero level not below player level, then short
				// crystal, which calls AskLevy and stops. Gold is checked later in OnMultiUse.
				if (iTrainingCount >= main.g_PlayerProp.iHeroTrainSlot)
				{
					text = main.g_StringTable.GetString("12723007", "string_content");
				}
				else if (hero.m_iLevel >= main.g_PlayerProp.iLevel)
				{
					text = main.g_StringTable.GetString("12723008", "string_content");
				}
				else if (iNeedCrystal > main.g_PlayerProp.iResCrystal)
				{
					main.g_PlayerProp.AskLevy();
					return;
				}
			}
			else
			{
				return;
			}
			if (text.Length > 0)
			{
				if (main.g_DesktopGame != null)
				{
					cGUIForm form = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormSysVIM));
					if (form != null)
					{
						(form as cFormSysVIM).Parse(text);
					}
				}
			}
			else if (iNeedGold > 0)
			{
				if (main.g_PlayerProp.m_bSpendFlag[20])
				{
					OnMultiUse(0);
					return;
				}
				cFormAskSpend pAskSpend = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormAskSpend)) as cFormAskSpend;
				if (pAskSpend != null)
				{
					string message = main.g_StringTable.GetMessage("commontab_herotrain_0017");
					message = message.Replace("<GEM>", iNeedGold.ToString());
					pAskSpend.SetSpendCheck(20);
					pAskSpend.SetContent(message);
					pAskSpend.m_OnSelected = OnMultiUse;
					pAskSpend.Popup();
				}
			}
			else
			{
				// Sends hero ID, time mode and type mode as their integer values; both buttons
				// hide until the next UpdateCD sets them from the remaining time.
				string text2 = "hero 3 {0} {1} {2}";
				int iCurTrainTimeMode = (int)m_iCurTrainTimeMode;
				int iCurTrainTypeMode = (int)m_iCurTrainTypeMode;
				TcpSocket.MudServerMgr.SInput.SendData(string.Format(text2, m_iSelHeroID, iCurTrainTimeMode, iCurTrainTypeMode));
				((cGUIBase)m_BtnTrain).SetVisible(false);
				((cGUIBase)m_BtnEnd).SetVisible(false);
				main.g_PlayerProp.RunNewbieStep(15);
			}
		}
		else
		{
			// A hero already in training gets a message and a refresh instead of a new command.
			text = main.g_StringTable.GetString("12723011", "string_content");
			if (main.g_DesktopGame != null)
			{
				cGUIForm form2 = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormSysVIM));
				if (form2 != null)
				{
					(form2 as cFormSysVIM).Parse(text);
				}
			}
			UpdateUI();
		}
	}

	/// <summary>
	/// Returns 0 for 1H, 4H, 8H and any unlisted mode, and 1 for 24H and 72H.
	/// </summary>
	public virtual int GetTrainNeedType()
	{
		int result = 0;
		switch (m_iCurTrainTimeMode)
		{
		case eHeroTrainTime.eTrain1H:
		case eHeroTrainTime.eTrain4H:
		case eHeroTrainTime.eTrain8H:
			result = 0;
			break;
		case eHeroTrainTime.eTrain24H:
		case eHeroTrainTime.eTrain72H:
			result = 1;
			break;
		}
		return result;
	}

	/// <summary>
	/// The amount means crystal or gold according to GetTrainNeedType; unlisted modes cost 0.
	/// </summary>
	public virtual int GetTrainTimeNeedRes()
	{
		int result = 0;
		switch (m_iCurTrainTimeMode)
		{
		case eHeroTrainTime.eTrain1H:
			result = 0;
			break;
		case eHeroTrainTime.eTrain4H:
			result = 2000;
			break;
		case eHeroTrainTime.eTrain8H:
			result = 10000;
			break;
		case eHeroTrainTime.eTrain24H:
			result = 5;
			break;
		case eHeroTrainTime.eTrain72H:
			result = 50;
			break;
		}
		return result;
	}

	/// <summary>
	/// Always a gold amount, added to the time cost in OnTrain and OnMultiUse; unlisted types cost
	/// 0.
	/// </summary>
	public virtual int GetTrainTypeNeedRes()
	{
		int result = 0;
		switch (m_iCurTrainTypeMode)
		{
		case eHeroTrainType.eTrainPrecent100:
			result = 0;
			break;
		case eHeroTrainType.eTrainPrecent120:
			result = 1;
			break;
		case eHeroTrainType.eTrainPrecent150:
			result = 5;
			break;
		case eHeroTrainType.eTrainPrecent200:
			result = 0;
			break;
		case eHeroTrainType.eTrainPrecent300:
			result = 50;
			break;
		}
		return result;
	}

	/// <summary>
	/// While training, asks for confirmation before stopping; otherwise shows a message and
	/// refreshes.
	/// </summary>
	public virtual void OnTrainEnd(cGUIBase obj)
	{
		if (m_bTrainStart)
		{
			cGUIForm form = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMultiUse));
			if (form != null)
			{
				cFormMultiUse pMultiUse = form as cFormMultiUse;
				pMultiUse.m_OnSelected = EnsureTrainEndClick;
				pMultiUse.SetContent(main.g_StringTable.GetMessage("commontab_herotrain_0018"), main.g_StringTable.GetMessage("commontab_herotrain_0019"));
				pMultiUse.Popup();
			}
			return;
		}
		string text = main.g_StringTable.GetString("12723009", "string_content");
		if (text.Length > 0 && main.g_DesktopGame != null)
		{
			cGUIForm form2 = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormSysVIM));
			if (form2 != null)
			{
				(form2 as cFormSysVIM).Parse(text);
			}
		}
		UpdateUI();
	}

	public virtual void EnsureTrainEndClick(int index)
	{
		if (index == 0)
		{
			string text = "hero 14 {0}";
			// The format holds only {0}, so the command carries just the hero ID and the mode
			// values are not sent.
			TcpSocket.MudServerMgr.SInput.SendData(string.Format(text, m_iSelHeroID, m_iCurTrainTimeMode, m_iCurTrainTypeMode));
		}
	}

	/// <summary>
	/// Recomputes the gold cost the same way as OnTrain, with the time cost counted only for need
	/// type 1, then either offers the store or sends the start command.
	/// </summary>
	public virtual void OnMultiUse(int btn)
	{
		if (btn != 0)
		{
			return;
		}
		int iNeedGold = 0;
		if (GetTrainNeedType() != 0)
		{
			iNeedGold += GetTrainTimeNeedRes();
		}
		iNeedGold += GetTrainTypeNeedRes();
		if (iNeedGold > main.g_PlayerProp.iResGold)
		{
			cGUIForm form = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMultiUse));
			if (form != null)
			{
				cFormMultiUse pMultiUse = form as cFormMultiUse;
				pMultiUse.m_OnSelected = StoreCallBack;
				pMultiUse.SetContent(main.g_StringTable.GetMessage("UIAccountSettingMsg_003"), main.g_StringTable.GetMessage("multiuse", 3));
				pMultiUse.Popup();
			}
			return;
		}
		string text = "hero 3 {0} {1} {2}";
		int iCurTrainTimeMode = (int)m_iCurTrainTimeMode;
		int iCurTrainTypeMode = (int)m_iCurTrainTypeMode;
		TcpSocket.MudServerMgr.SInput.SendData(string.Format(text, m_iSelHeroID, iCurTrainTimeMode, iCurTrainTypeMode));
	}

	/// <summary>
	/// Refreshes three things: the special training cooldown 12, the selected hero's countdown, and
	/// the slot usage label.
	/// </summary>
	public virtual void UpdateCD()
	{
		cPlayerProp.cCDown cCDown = new cPlayerProp.cCDown();
		float iTime;
		int iFlag;
		// When GetCD returns false the cooldown widgets keep their previous state.
		if (main.g_PlayerProp.GetCD(12, cCDown))
		{
			iTime = cCDown.iTime;
			// An active cooldown shows the panel, colored and with the button visible by flag; an
			// expired flag hides the special training button.
			if (!(iTime <= 0f))
			{
				iFlag = cCDown.iFlag;
				if (iFlag == cPlayerProp.cCDown.FLAG_OK)
				{
					((cGUIBase)m_LblCD).SetTextColor(cGUIDesktop.g_GUIColor["90701010"]);
					((cGUIBase)m_BtnSpTrain).SetVisible(true);
				}
				else if (iFlag == cPlayerProp.cCDown.FLAG_EXPIRED)
				{
					((cGUIBase)m_LblCD).SetTextColor(cGUIDesktop.g_GUIColor["90701005"]);
					((cGUIBase)m_BtnSpTrain).SetVisible(false);
				}
				m_LblCD.SetCaption(cCDown.GetCDTimeString());
				((cGUIBase)m_PanCD).SetVisible(true);
			}
			else
			{
				((cGUIBase)m_BtnSpTrain).SetVisible(true);
				((cGUIBase)m_PanCD).SetVisible(false);
			}
		}
		// Without a hero list the countdown and slot label stay as they were.
		if (main.g_PlayerProp.m_Hero == null)
		{
			return;
		}
		cHero hero = main.g_PlayerProp.GetHero(m_iSelHeroID);
		if (hero != null)
		{
			iTime = hero.m_fTrainRemainTime;
			if (!(iTime <= 0f))
			{
				// Remaining seconds become zero-padded parts, with hours left out when zero: 3725
				// gives "01:02:05", 125 gives "02:05". The float is truncated first.
				string format = "{0:00}";
				int iRemain = (int)iTime;
				int iHours = iRemain / 3600;
				iRemain -= iHours * 3600;
				int iMinutes = iRemain / 60;
				iRemain -= iMinutes * 60;
				int iSeconds = iRemain;
				string text = string.Empty;
				string strPart = null;
				if (iHours > 0)
				{
					strPart = string.Format(format, iHours);
					text = RuntimeServices.op_Addition(text, RuntimeServices.op_Addition(strPart, ":"));
				}
				strPart = string.Format(format, iMinutes);
				text = RuntimeServices.op_Addition(text, RuntimeServices.op_Addition(strPart, ":"));
				strPart = string.Format(format, iSeconds);
				text = RuntimeServices.op_Addition(text, strPart);
				m_LblTrainCD.SetCaption(text);
				((cGUIBase)m_BtnTrain).SetVisible(false);
				((cGUIBase)m_BtnEnd).SetVisible(true);
				// This flag is how OnTrain and OnTrainEnd learn whether the hero is training.
				m_bTrainStart = true;
			}
			else
			{
				m_LblTrainCD.SetCaption(main.g_StringTable.GetMessage("commontab_herotrain_0014"));
				m_bTrainStart = false;
				((cGUIBase)m_BtnTrain).SetVisible(true);
				((cGUIBase)m_BtnEnd).SetVisible(false);
			}
		}
		// Slot label shows training heroes over owned slots, e.g. "2/3".
		int iTrainingCount = 0;
		int count = main.g_PlayerProp.m_Hero.Count;
		for (int j = 0; j < count; j++)
		{
			hero = main.g_PlayerProp.m_Hero[j] as cHero;
			if (hero.m_fTrainRemainTime > 0)
			{
				iTrainingCount++;
			}
		}
		m_pSlot.SetCaption(RuntimeServices.op_Addition(RuntimeServices.op_Addition(iTrainingCount.ToString(), "/"), main.g_PlayerProp.iHeroTrainSlot.ToString()));
	}

	/// <summary>
	/// Runs the special training that the selected hero's current session needs, after checking
	/// cost and that the hero is training.
	/// </summary>
	public virtual void OnSpBtnClick(cGUIBase obj)
	{
		cHero pHero = null;
		switch (m_iCurSpecialTrainMode)
		{
		case 0:
		{
			string text = string.Empty;
			// Soul cost applies only when there is no virtual special training.
			if (main.g_PlayerProp.m_VirtualSpecialTrain == 0 && m_iTrainNeedSoul > main.g_PlayerProp.iResSoul)
			{
				text = main.g_StringTable.GetString("12701038", "string_content");
				text = text.Replace("<TYPE>", main.g_StringTable.GetString("12701032", "string_content"));
			}
			pHero = main.g_PlayerProp.GetHero(m_iSelHeroID);
			if (pHero != null)
			{
				// This check runs after the soul check and overwrites its text, so a hero not in
				// training shows that message even when souls are also short.
				if (pHero.m_fTrainRemainTime <= 0f)
				{
					text = main.g_StringTable.GetString("12723009", "string_content");
				}
			}
			else
			{
				return;
			}
			if (text.Length > 0)
			{
				if (main.g_DesktopGame != null)
				{
					cGUIForm form2 = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormSysVIM));
					if (form2 != null)
					{
						(form2 as cFormSysVIM).Parse(text);
					}
				}
			}
			else
			{
				// Sends the soul command with the hero ID and advances newbie step 15.
				TcpSocket.MudServerMgr.SInput.SendData(RuntimeServices.op_Addition("hero 4 ", m_iSelHeroID.ToString()));
				main.g_PlayerProp.RunNewbieStep(15);
			}
			break;
		}
		case 1:
		{
			string text = string.Empty;
			// Same cap as elsewhere written the other way: 19 uses give 20, 20 uses give 21,
			// capped to 20.
			int iGoldFlyCost = ((main.g_PlayerProp.m_GoldFly_Time + 1 <= 20) ? (main.g_PlayerProp.m_GoldFly_Time + 1) : 20);
			// Gold mode needs VIP 5 or more, then enough gold, then a training hero, checked in
			// that order.
			if (main.g_PlayerProp.iVIPLevel < 5)
			{
				text = main.g_StringTable.GetMessage("commontab_herotrain_0023");
			}
			else if (main.g_PlayerProp.iResGold < iGoldFlyCost)
			{
				text = main.g_StringTable.GetMessage("commontab_herotrain_0024");
			}
			else
			{
				pHero = main.g_PlayerProp.GetHero(m_iSelHeroID);
				if (pHero != null)
				{
					if (pHero.m_fTrainRemainTime <= 0f)
					{
						text = main.g_StringTable.GetString("12723009", "string_content");
					}
				}
				else
				{
					return;
				}
			}
			if (text.Length > 0)
			{
				if (main.g_DesktopGame != null)
				{
					cGUIForm form3 = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormSysVIM));
					if (form3 != null)
					{
						(form3 as cFormSysVIM).Parse(text);
					}
				}
			}
			else if (main.g_PlayerProp.m_bSpendFlag[24])
			{
				EnsureGoldFly(0);
			}
			else
			{
				cFormAskSpend pAskSpend = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormAskSpend)) as cFormAskSpend;
				if (pAskSpend != null)
				{
					string message = main.g_StringTable.GetMessage("commontab_herotrain_0025");
					message = message.Replace("<GOLD>", iGoldFlyCost.ToString());
					pAskSpend.SetSpendCheck(24);
					pAskSpend.m_OnSelected = EnsureGoldFly;
					pAskSpend.SetContent(message);
					pAskSpend.Popup();
				}
			}
			break;
		}
		}
	}

	/// <summary>
	/// Refreshes special training labels without a hero, using the cost and gain cached by the last
	/// UpdateHeroTrain.
	/// </summary>
	public virtual void UpdateSpecialTrain()
	{
		int iGoldFlyCost = ((main.g_PlayerProp.m_GoldFly_Time + 1 >= 20) ? 20 : (main.g_PlayerProp.m_GoldFly_Time + 1));
		m_LblSpMoney[1].SetCaption(iGoldFlyCost.ToString());
		if (main.g_PlayerProp.m_VirtualSpecialTrain == 0)
		{
			m_LblSpMoney[0].SetCaption(m_iTrainNeedSoul.ToString());
			((cGUIBase)m_SpecialTrainIcon).SetIcon("Assets/Resources/Interface/Texture/In_icon005.tga");
			m_SpecilaTrainLabel[0].SetCaption(main.g_StringTable.GetMessage("commontab_herotrain_0020"));
		}
		else
		{
			m_LblSpMoney[0].SetCaption("1");
			((cGUIBase)m_SpecialTrainIcon).SetIcon("Assets/Resources/Interface/Texture/In_icon064.tga");
			m_SpecilaTrainLabel[0].SetCaption(main.g_StringTable.GetMessage("commontab_herotrain_0026"));
		}
		switch (m_iCurSpecialTrainMode)
		{
		case 0:
			m_LblAddExp.SetCaption((m_iTrainAddExp * 3).ToString());
			break;
		case 1:
			m_LblAddExp.SetCaption((m_iTrainAddExp * 4).ToString());
			break;
		}
	}

	/// <summary>
	/// Only confirm (0) sends the gold fly command and advances newbie step 15.
	/// </summary>
	public virtual void EnsureGoldFly(int index)
	{
		if (index == 0)
		{
			TcpSocket.MudServerMgr.SInput.SendData(RuntimeServices.op_Addition("hero 17 ", m_iSelHeroID.ToString()));
			main.g_PlayerProp.RunNewbieStep(15);
		}
	}

	public override void OnUpdate(bool bVisible)
	{
		if (bVisible)
		{
			// Dividing by timeScale turns scaled delta into real elapsed time: delta 0.01 at scale
			// 0.5 adds 0.02.
			m_fUpdateTime += Time.deltaTime / Time.timeScale;
			if (!(m_fUpdateTime < s_fUpdateTime))
			{
				UpdateCD();
				// The counter resets to 0, so time beyond the interval is dropped rather than
				// carried over.
				m_fUpdateTime = 0f;
			}
		}
	}

	/// <summary>
	/// Spend flag 8 skips the popup; otherwise the popup for cooldown 12 calls OnCleanCD.
	/// </summary>
	public virtual void OnCDClick(cGUIBase obj)
	{
		if (main.g_PlayerProp.m_bSpendFlag[8])
		{
			OnCleanCD(0);
			return;
		}
		cFormAskSpend pAskSpend = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormAskSpend)) as cFormAskSpend;
		if (pAskSpend != null)
		{
			pAskSpend.SetSpendCheck(8);
			pAskSpend.ShowCleanCD(12, OnCleanCD);
		}
	}

	public virtual void OnCleanCD(int iSel)
	{
		if (iSel == 0)
		{
			cPlayerProp.cCDown cCDown = new cPlayerProp.cCDown();
			if (main.g_PlayerProp.GetCD(12, cCDown))
			{
				float iTime = cCDown.iTime;
				// Price is one gold per started 600 seconds: 1500 seconds rounds up to 3.
				int iGold = Mathf.CeilToInt(iTime / 600f);
				if (main.g_PlayerProp.iResGold < iGold)
				{
					cGUIForm form = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMultiUse));
					if (form != null)
					{
						cFormMultiUse pMultiUse = form as cFormMultiUse;
						pMultiUse.m_OnSelected = StoreCallBack;
						pMultiUse.SetContent(string.Empty, main.g_StringTable.GetMessage("multiuse", 3));
						pMultiUse.Popup();
					}
				}
				else
				{
					int iTag = (int)CT_CoolDown.e.CD_EXP_FLY;
					// Sends the integer value of CD_EXP_FLY as the cooldown to clear.
					TcpSocket.MudServerMgr.SInput.SendData(RuntimeServices.op_Addition("clean_cd ", iTag.ToString()));
				}
			}
		}
	}

	/// <summary>
	/// Opens the rebirth form for the selected hero; no hero or no desktop does nothing.
	/// </summary>
	public virtual void OnReborn()
	{
		if (m_iSelHeroID <= 0 || main.g_DesktopGame == null)
		{
			return;
		}
		cGUIForm form = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormRebornInfo));
		if (form != null)
		{
			(form as cFormRebornInfo).SetHero(m_iSelHeroID);
			form.ShowToFront();
		}
	}

	public virtual int ClientTurnToServerType(int iType)
	{
		return 0;
	}

	public virtual int ClientTurnToServerTime(int iType)
	{
		return 0;
	}

	public virtual int ServerTurnToClientType(int iType)
	{
		return 0;
	}

	public virtual int ServerTurnToClientTime(int iType)
	{
		return 0;
	}
}
