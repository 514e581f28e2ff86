/*
 * Runs a tabbed equipment enhancement screen. It lists either the bag's equipment or one hero's
 * equipment as a grid of icons, shows the selected item's details and costs, and sends plain text
 * commands over TcpSocket for upgrading, downgrading, clearing a cooldown and a two-slot "mold"
 * merge flow. OnNewComponent binds named child widgets and handlers, OnReady sets captions and
 * saves the full tab lists, and OnShow rebuilds the tabs by player level. Nearly every handler
 * reads and writes m_cSelectEquip, m_MergeArray, m_iMergeIconIndex, m_iMargeType and m_bIsMarging,
 * then redraws through SetItemInfo, SetMergeIcon and SetMargeButton. The Server-prefixed methods
 * are not called inside this class; they apply values passed in, while OnUpdate polls cooldown id
 * 21 and advances the merge animation stage each frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using Array = UnityScript.Lang.Array;

[Serializable]
public class cFormEnhance : cFormCommonTab
{
	/// <summary>
	/// Values 1 and 2 match the ints kept in m_iEnhanceShowType: 1 lists the bag, and any other
	/// value lists the selected hero's slots.
	/// </summary>
	[Serializable]
	public enum eShowType
	{
		eShowBank = 1,
		eShowHero
	}

	/// <summary>
	/// Stages of the two-item merge animation. OnBtnMergrClick sets eMergeStart. OnUpdate moves to
	/// eFinish once the slot-1 icon has faded to zero alpha, then sends the merge command and
	/// returns to eNone.
	/// </summary>
	[Serializable]
	public enum eStage
	{
		eNone,
		eMergeStart,
		eFinish
	}

	public cGUIScrollPanel m_SP;

	public cGUILayout m_ezLayoutINFO;

	public cGUILayout m_ezLayoutName;

	public cGUIPanel m_ezPanelIcon;

	public cGUIPanel m_DragPanelIcon;

	public cGUIHeroList m_HeroList;

	public cGUIButton m_btnExchange;

	/// <summary>
	/// Indexed by widget tag 0 to 2, and OnbtnUpgradeClick switches on that same tag to choose
	/// upgrade, single downgrade or the confirmed downgrade.
	/// </summary>
	public cGUIButton[] m_btnUpgrade = new cGUIButton[3];

	public cGUILabel[] m_labelCaption = new cGUILabel[3];

	/// <summary>
	/// Slot 0 shows the probability boost cost, 1 the upgrade price, 2 the downgrade value, and 3
	/// the cost text of the current merge mode.
	/// </summary>
	public cGUILabel[] m_labelMoney = new cGUILabel[4];

	public cGUILabel m_labelProb;

	public cGUITabControl m_Tab;

	public cGUIPanel m_pItemNameBase;

	public cGUIPanel m_pItemInfoBase;

	public cGUIButton m_BtncdTime;

	public cGUIButton m_btnShowBank;

	/// <summary>
	/// Passed to SetFormEnhacneEquipItem(int). OnShowBankClick sets 1 (bag list) and
	/// OnHeroListClick sets 2 (hero list).
	/// </summary>
	public int m_iEnhanceShowType;

	/// <summary>
	/// Runs parallel to m_SP.m_ChildList. The icon built at position i gets m_iTag = i, and click
	/// handlers use that tag to look up the item here, so the two must be rebuilt together.
	/// </summary>
	public ArrayList m_EnhanEquipList = new ArrayList();

	public cGUIProgressBar m_bar;

	public cGUILabel m_labelTime;

	public cGUIButton m_btnUpProb;

	/// <summary>
	/// Boost toggle: 1 is off and 2 is on. The number goes straight into the "equip 4" and "equip
	/// 9" commands, and 2 also turns on the gold check against m_iUpProbPrice.
	/// </summary>
	public int m_iIsbtnUpProbDown;

	public cGUIPanel m_probCostBase;

	public cGUIPanel m_pcdTimeBase;

	/// <summary>
	/// Reused every frame by OnUpdate as the output buffer for GetCD.
	/// </summary>
	public cPlayerProp.cCDown cdData = new cPlayerProp.cCDown();

	/// <summary>
	/// Set by SetItemInfo and compared against the player's crystal before any upgrade is sent.
	/// </summary>
	public int m_iUpGradePrice;

	/// <summary>
	/// Set by ServerSetProbability. It is checked against gold only while the boost toggle is 2.
	/// </summary>
	public int m_iUpProbPrice;

	public cGUILabel[] m_labMoneyTitle = new cGUILabel[4];

	public cGUIPanel[] m_pNoItemBase = new cGUIPanel[2];

	public cGUIButton[] m_btnChangeEquip = new cGUIButton[2];

	public cEquipItem m_cSelectEquip;

	public cGUIPanel m_panelLift;

	public cGUIButton m_btnShowEquip;

	public cHero m_cSelectHero;

	public cGUIItemIcon[] m_MergeIcon = new cGUIItemIcon[2];

	public cGUIButton m_btnMerge;

	public cGUIButton m_btnPutMergeItem;

	public cGUIButton[] m_btnChangeType = new cGUIButton[2];

	public cGUILabel m_labChangeType;

	/// <summary>
	/// Time of the last relevant click. A second click on the same item within 0.5 seconds counts
	/// as a double click in OnItemIConClick and OnMergeEquipItemIconClick.
	/// </summary>
	public float m_MouseDownTime;

	/// <summary>
	/// Merge slot (0 or 1) that the next placed item goes into. Only OnMergeEquipItemIconClick and
	/// OnMergeEquipItemIconClickForServer change it.
	/// </summary>
	public int m_iMergeIconIndex;

	/// <summary>
	/// Slot 0 holds the main merge item and slot 1 the second item. Slot 1 is used only in merge
	/// mode 0, and UpdateMergeUI clears it in every other mode.
	/// </summary>
	public cEquipItem[] m_MergeArray = new cEquipItem[2];

	/// <summary>
	/// True from ServerSetMargeData until ServerFinishMargeData. While true, the merge button
	/// cancels and the put button accepts, and the icon grid stops accepting double-click
	/// placement.
	/// </summary>
	public bool m_bIsMarging;

	/// <summary>
	/// Merge mode, cycled between 0 and a VIP-dependent maximum by OnBtnChangeTypeClick. It is also
	/// appended to string-table keys and, in modes 1 to 4, chooses the "mold" sub-command.
	/// </summary>
	public int m_iMargeType = 1;

	public cEquipItem m_MargeItem;

	public cGUILabel[] m_labMargemsg = new cGUILabel[7];

	public cGUILabel[] m_margeData = new cGUILabel[3];

	public cGUIPanel m_IconMoney;

	public cGUIPanel m_MargeBaseIcon;

	/// <summary>
	/// Read and advanced each frame by OnUpdate.
	/// </summary>
	public cFormEnhance.eStage m_iMergeStage = cFormEnhance.eStage.eNone;

	/// <summary>
	/// Full tab caption list saved in OnReady. OnShow copies from it because it replaces
	/// m_Tab.m_TabString with a new Array on every show.
	/// </summary>
	public Array m_aTabString;

	/// <summary>
	/// Full tab child list, kept in step with m_aTabString by index.
	/// </summary>
	public Array m_aTabChildArray;

	public bool m_FirstTime = true;

	public cGUIButton m_BtnOneUpgrade;

	public cGUICheckBox m_BtnUpTimeCD;

	public cGUILabel m_LabelUpTimeCD;

	/// <summary>
	/// Sum of the three stat deltas from ServerSetMargeData. If it is positive, cancelling a merge
	/// first asks for confirmation.
	/// </summary>
	public int imergeCount;

	/// <summary>
	/// Called once per child widget as the form is built. It matches the widget's m_ID, stores a
	/// typed reference and hooks up click handlers. Where a field is an array, m_iTag picks the
	/// slot, so each tag must fall inside that array's fixed length.
	/// </summary>
	public override void OnNewComponent(cGUIBase obj)
	{
		switch (obj.m_ID)
		{
		case "heropanelEnch":
			this.m_HeroList = (obj as cGUIHeroList);
			this.m_HeroList.m_OnHeroClick = this.OnHeroListClick;
			break;
		case "tabcrl":
			this.m_Tab = (obj as cGUITabControl);
			break;
		case "bar":
			this.m_bar = (obj as cGUIProgressBar);
			break;
		case "LabelTime":
			this.m_labelTime = (obj as cGUILabel);
			break;
		case "labelCaption":
			// Tag 0 to 2 here; OnReady sets captions on all three, so each must be bound before it
			// runs.
			this.m_labelCaption[obj.m_iTag] = (obj as cGUILabel);
			break;
		case "labelMoney":
			this.m_labelMoney[obj.m_iTag] = (obj as cGUILabel);
			// Money labels are drawn with shadow mode 0.
			this.m_labelMoney[obj.m_iTag].SetShadowMode(0);
			break;
		case "labProb":
			this.m_labelProb = (obj as cGUILabel);
			break;
		case "probCostBase":
			this.m_probCostBase = (obj as cGUIPanel);
			break;
		case "ScrollPanel":
			this.m_SP = (obj as cGUIScrollPanel);
			break;
		case "ItemPanel":
			this.m_ezPanelIcon = (obj as cGUIPanel);
			break;
		case "ItemNameBase":
			this.m_pItemNameBase = (obj as cGUIPanel);
			break;
		case "InfoBase":
			this.m_pItemInfoBase = (obj as cGUIPanel);
			break;
		case "LayoutItemName":
			this.m_ezLayoutName = (obj as cGUILayout);
			// Both text layouts keep left alignment because the tooltip text parsed into them in
			// SetItemInfo is multi-line.
			this.m_ezLayoutName.m_bAlignToCenter = false;
			break;
		case "LayoutInfo":
			this.m_ezLayoutINFO = (obj as cGUILayout);
			this.m_ezLayoutINFO.m_bAlignToCenter = false;
			break;
		case "BtnUpgrade":
			this.m_btnUpgrade[obj.m_iTag] = (obj as cGUIButton);
			this.m_btnUpgrade[obj.m_iTag].m_OnMouseClick = this.OnbtnUpgradeClick;
			break;
		case "BtnChange":
			this.m_btnChangeEquip[obj.m_iTag] = (obj as cGUIButton);
			// The delegate passes a cGUIBase, so the lambda casts it back to cGUIButton for the
			// typed handler.
			this.m_btnChangeEquip[obj.m_iTag].m_OnMouseClick = sender => this.OnbtnChangeClick(sender as cGUIButton);
			break;
		case "btnUpProb":
			this.m_btnUpProb = (obj as cGUIButton);
			this.m_btnUpProb.m_OnMouseClick = this.OnbtnUpProbClick;
			break;
		case "cdTimeBase":
			this.m_pcdTimeBase = (obj as cGUIPanel);
			// The cooldown panel and the time button share OnBtnCDClick, so clicking either one
			// offers the cooldown clear.
			this.m_pcdTimeBase.m_OnMouseClick = this.OnBtnCDClick;
			break;
		case "btnTime":
			this.m_BtncdTime = (obj as cGUIButton);
			this.m_BtncdTime.m_OnMouseClick = this.OnBtnCDClick;
			break;
		case "moneyTitle":
			this.m_labMoneyTitle[obj.m_iTag] = (obj as cGUILabel);
			break;
		case "NoItembase":
			this.m_pNoItemBase[obj.m_iTag] = (obj as cGUIPanel);
			break;
		case "panelLift":
			this.m_panelLift = (obj as cGUIPanel);
			break;
		case "Btnshow":
			this.m_btnShowEquip = (obj as cGUIButton);
			this.m_btnShowEquip.m_OnMouseClick = sender => this.OnShowEquipClick(sender as cGUIButton);
			break;
		case "MergeIcon":
			this.m_MergeIcon[obj.m_iTag] = (obj as cGUIItemIcon);
			// Both merge slots share one handler, which tells them apart by the icon's m_iTag.
			this.m_MergeIcon[obj.m_iTag].m_OnMouseClick = sender => this.OnMergeEquipItemIconClick(sender as cGUIItemIcon);
			break;
		case "btnMarge":
			this.m_btnMerge = (obj as cGUIButton);
			this.m_btnMerge.m_OnMouseClick = sender => this.OnBtnMergrClick(sender as cGUIButton);
			break;
		case "btnSetItem":
			this.m_btnPutMergeItem = (obj as cGUIButton);
			this.m_btnPutMergeItem.m_OnMouseClick = sender => this.OnBtnPutMergrClick(sender as cGUIButton);
			break;
		case "btnChangeType":
			this.m_btnChangeType[obj.m_iTag] = (obj as cGUIButton);
			this.m_btnChangeType[obj.m_iTag].m_OnMouseClick = sender => this.OnBtnChangeTypeClick(sender as cGUIButton);
			break;
		case "labelType":
			this.m_labChangeType = (obj as cGUILabel);
			break;
		case "labMargemsg":
			this.m_labMargemsg[obj.m_iTag] = (obj as cGUILabel);
			break;
		case "margeData":
			this.m_margeData[obj.m_iTag] = (obj as cGUILabel);
			break;
		case "IconMoney":
			this.m_IconMoney = (obj as cGUIPanel);
			break;
		case "itemMargebase":
			this.m_MargeBaseIcon = (obj as cGUIPanel);
			break;
		case "bankButtom":
			this.m_btnShowBank = (obj as cGUIButton);
			this.m_btnShowBank.m_OnMouseClick = sender => this.OnShowBankClick(sender as cGUIButton);
			break;
		case "BtnOneUpgrade":
			this.m_BtnOneUpgrade = (obj as cGUIButton);
			this.m_BtnOneUpgrade.m_OnMouseClick = this.OnBtnOneUpgrade;
			break;
		case "BtnUpTimeCD":
			this.m_BtnUpTimeCD = (obj as cGUICheckBox);
			break;
		case "LabelUpTimeCD":
			this.m_LabelUpTimeCD = (obj as cGUILabel);
			break;
		}
	}

	/// <summary>
	/// Runs after OnNewComponent has bound the widgets. Every array slot used here must already be
	/// filled, or the caption call fails on a null element.
	/// </summary>
	public override void OnReady()
	{
		this.m_labelCaption[0].SetCaption(main.g_StringTable.GetMessage("UIEnhance_0001"));
		this.m_labelCaption[1].SetCaption(main.g_StringTable.GetMessage("UIEnhance_0002"));
		this.m_labelCaption[2].SetCaption(main.g_StringTable.GetMessage("UIEnhance_0014"));
		this.m_btnUpgrade[0].SetCaption(main.g_StringTable.GetMessage("UIEnhance_0005"));
		this.m_btnUpgrade[1].SetCaption(main.g_StringTable.GetMessage("UIEnhance_0006"));
		this.m_btnUpgrade[2].SetCaption(main.g_StringTable.GetMessage("UIEnhance_0013"));
		this.m_Tab.m_TabString[0] = main.g_StringTable.GetMessage("UIEnhance_0005");
		this.m_Tab.m_TabString[1] = main.g_StringTable.GetMessage("UIEnhance_0006");
		this.m_Tab.m_TabString[2] = main.g_StringTable.GetMessage("UIEnhance_0021");
		this.m_labMoneyTitle[0].SetCaption(main.g_StringTable.GetMessage("UIEnhance_0003"));
		this.m_labMoneyTitle[1].SetCaption(main.g_StringTable.GetMessage("UIEnhance_0003"));
		this.m_labMoneyTitle[2].SetCaption(main.g_StringTable.GetMessage("UIEnhance_0015"));
		this.m_labMoneyTitle[3].SetCaption(main.g_StringTable.GetMessage("UIEnhance_0003"));
		this.m_pNoItemBase[0].SetCaption(main.g_StringTable.GetMessage("UIHeroEquip_0009"));
		this.m_pNoItemBase[1].SetCaption(main.g_StringTable.GetMessage("UIHeroEquip_0008"));
		this.m_btnChangeEquip[0].SetCaption(main.g_StringTable.GetMessage("UIHeroEquip_0001"));
		this.m_btnChangeEquip[1].SetCaption(main.g_StringTable.GetMessage("UIHeroEquip_0010"));
		this.m_btnPutMergeItem.SetCaption(main.g_StringTable.GetMessage("UIEnhance_0023"));
		this.m_btnMerge.SetCaption(main.g_StringTable.GetMessage("UIEnhance_0021"));
		this.m_labMargemsg[0].SetCaption(main.g_StringTable.GetMessage("UIEnhance_0016"));
		this.m_labMargemsg[1].SetCaption(main.g_StringTable.GetMessage("UIEnhance_0017"));
		this.m_labMargemsg[2].SetCaption(main.g_StringTable.GetMessage("UIEnhance_0018"));
		this.m_labMargemsg[3].SetCaption(main.g_StringTable.GetMessage("UIEnhance_0019"));
		this.m_labMargemsg[4].SetCaption(main.g_StringTable.GetMessage("UIEnhance_0020"));
		this.m_labMargemsg[5].SetCaption(main.g_StringTable.GetMessage("UIEnhance_0033"));
		this.m_labMargemsg[6].SetCaption(main.g_StringTable.GetMessage("UIEnhance_0034"));
		this.m_btnShowBank.SetCaption(main.g_StringTable.GetMessage("UIEnhance_0032"));
		// The boost starts off, so the cost panel is hidden and upgrades are sent with boost value
		// 1.
		this.m_iIsbtnUpProbDown = 1;
		this.m_probCostBase.Hide();
		this.m_labelTime.SetIgnoreMouse(true);
		// The change buttons stay hidden until SetItemInfo shows button 0 for a selected item.
		this.m_btnChangeEquip[0].Hide();
		this.m_btnChangeEquip[1].Hide();
		// These keep references to the tab's original arrays. OnShow then assigns new Arrays to
		// the tab, so these copies stay intact and can be reused on every show.
		this.m_aTabString = this.m_Tab.m_TabString;
		this.m_aTabChildArray = this.m_Tab.m_TabChildList;
		this.m_BtnOneUpgrade.SetCaption(main.g_StringTable.GetMessage("UIEnhance_0040"));
		this.m_LabelUpTimeCD.SetCaption(main.g_StringTable.GetMessage("UIEnhance_0041"));
	}

	public override void OnLanguage()
	{
	}

	/// <summary>
	/// Rebuilds the shared tab bar, clears the selection, refreshes the hero list and requests
	/// data. It also resets the visible enhance tabs from the saved full lists according to player
	/// level.
	/// </summary>
	public override void OnShow(cFormCommon pFormCommon)
	{
		pFormCommon.AddTab(eFormCommonTab.eTabHeroEquip);
		pFormCommon.AddTab(eFormCommonTab.eTabBank);
		pFormCommon.AddTab(eFormCommonTab.eTabEnhance);
		if (main.g_PlayerProp.iLevel >= 25)
		{
			// The explore tab is added only at player level 25 or higher.
			pFormCommon.AddTab(eFormCommonTab.eTabExplore);
		}
		pFormCommon.AddTab(eFormCommonTab.eTabItemBank);
		pFormCommon.SetCurrentTab(eFormCommonTab.eTabEnhance);
		// Clearing the selection lets the next list rebuild auto-select its first item.
		this.m_cSelectEquip = null;
		this.m_HeroList.UpdateUI();
		this.m_HeroList.SelHero(this.m_HeroList.m_iSelHeroID, true);
		string sTxt = null;
		sTxt = "equip 5";
		TcpSocket.MudServerMgr.SInput.SendData(sTxt);
		// The key is built by appending the mode number. For example, mode 1 gives
		// "UIEnhanceType_0001", and only modes 0 to 9 keep this four-digit form.
		sTxt = "UIEnhanceType_000" + this.m_iMargeType;
		this.m_labChangeType.SetCaption(main.g_StringTable.GetMessage(sTxt));
		sTxt = "UIEnhanceTypeMoney_000" + this.m_iMargeType;
		this.m_labelMoney[3].SetCaption(main.g_StringTable.GetMessage(sTxt));
		TcpSocket.MudServerMgr.SInput.SendData("mold 8");
		this.SetMargeButton();
		// The tab index is reset to 0 and the first two tabs are always present; the third (the
		// merge tab, index 2 in OnItemIConClick) is added only at level 80 or higher.
		this.m_Tab.m_TabString = new Array();
		this.m_Tab.m_TabChildList = new Array();
		this.m_Tab.m_TabIndex = 0;
		this.m_Tab.m_TabString.Add(this.m_aTabString[0]);
		this.m_Tab.m_TabChildList.Add(this.m_aTabChildArray[0]);
		this.m_Tab.m_TabString.Add(this.m_aTabString[1]);
		this.m_Tab.m_TabChildList.Add(this.m_aTabChildArray[1]);
		if (main.g_PlayerProp.iLevel >= 80)
		{
			this.m_Tab.m_TabString.Add(this.m_aTabString[2]);
			this.m_Tab.m_TabChildList.Add(this.m_aTabChildArray[2]);
		}
	}

	/// <summary>
	/// Runs each frame. It shows or hides the cooldown timer for cooldown id 21 and drives the
	/// merge animation state machine.
	/// </summary>
	public override void OnUpdate(bool type)
	{
		base.OnUpdate(false);
		int iTime = 0;
		// If GetCD returns false, iTime stays 0 and the cooldown panel and label are hidden below.
		if (main.g_PlayerProp.GetCD(21, this.cdData))
		{
			iTime = this.cdData.iTime;
			int iFlag = this.cdData.iFlag;
			// The text colour reflects the cooldown flag. Any flag other than these two keeps the
			// previous colour.
			if (iFlag == cPlayerProp.cCDown.FLAG_OK)
			{
				this.m_labelTime.SetTextColor(cGUIDesktop.g_GUIColor["90701010"]);
			}
			else if (iFlag == cPlayerProp.cCDown.FLAG_EXPIRED)
			{
				this.m_labelTime.SetTextColor(cGUIDesktop.g_GUIColor["90701005"]);
			}
		}
		if (iTime > 0)
		{
			this.m_pcdTimeBase.Show();
			this.m_labelTime.Show();
			this.m_labelTime.SetCaption(this.cdData.GetCDTimeString());
		}
		else
		{
			this.m_pcdTimeBase.Hide();
			this.m_labelTime.Hide();
		}
		// eMergeStart and eFinish test the same alpha condition, so the command goes out at the
		// earliest on the frame after the fade ends.
		switch (this.m_iMergeStage)
		{
		case cFormEnhance.eStage.eMergeStart:
			if (this.m_MergeIcon[1].m_ItemIcon.m_fAlpha <= 0f)
			{
				this.m_iMergeStage = cFormEnhance.eStage.eFinish;
			}
			break;
		case cFormEnhance.eStage.eFinish:
			// If either merge slot has been emptied during the fade, the stage stays at eFinish
			// and nothing is sent until both slots are filled again.
			if (this.m_MergeIcon[1].m_ItemIcon.m_fAlpha <= 0f && this.m_MergeArray[0] != null && this.m_MergeArray[1] != null)
			{
				// Sends both GUIDs, slot 0 first, then returns to eNone so the command goes out
				// only once per merge.
				string sTxt = "mold 1 " + this.m_MergeArray[0].m_strGUID + " " + this.m_MergeArray[1].m_strGUID;
				TcpSocket.MudServerMgr.SInput.SendData(sTxt);
				this.m_iMergeStage = cFormEnhance.eStage.eNone;
			}
			break;
		}
	}

	/// <summary>
	/// Builds the icon grid from both the bag and every hero's equipment, then auto-selects the
	/// first entry if nothing is selected.
	/// </summary>
	public virtual void SetFormEnhacneEquipItem()
	{
		if (main.g_PlayerProp == null)
		{
			return;
		}
		// Releases the old icons' font textures before the child list is replaced, since those
		// icons are dropped here.
		for (int i = 0; i < this.m_SP.m_ChildList.length; i++)
		{
			cGUIItemIcon itemIcon = this.m_SP.m_ChildList[i] as cGUIItemIcon;
			itemIcon.ReleaseFontTexture();
		}
		this.m_EnhanEquipList = new ArrayList();
		this.m_SP.m_ChildList = new Array();
		int iSlot = 0;
		// Bag items count only if m_iItemSite is 0 and the item type is not one of the three
		// excluded type codes.
		for (int i = 0; i < main.g_PlayerProp.m_BackEquipList.Count; i++)
		{
			cEquipItem equipItem = null;
			object obj = main.g_PlayerProp.m_BackEquipList[i];
			if (!(obj is cEquipItem))
			{
				obj = RuntimeServices.Coerce(obj, typeof(cEquipItem));
			}
			equipItem = (cEquipItem)obj;
			int itemType = equipItem.GetItemType();
			if (equipItem.m_iItemSite == 0 && itemType != 10208 && itemType != 10211 && itemType != 10212)
			{
				this.m_EnhanEquipList.Add(equipItem);
			}
		}
		// The enumerator is advanced exactly Count times, which walks each hero entry once, the
		// same as a foreach.
		Dictionary<int, cEquipItem[]>.Enumerator enumerator = main.g_PlayerProp.m_HeroEquipList.GetEnumerator();
		for (int j = 0; j < main.g_PlayerProp.m_HeroEquipList.Count; j++)
		{
			enumerator.MoveNext();
			if (enumerator.Current.Value != null)
			{
				cEquipItem[] heroEquips = new cEquipItem[8];
				heroEquips = enumerator.Current.Value;
				// All eight hero slots are scanned here, including slot 0.
				for (int i = 0; i < 8; i++)
				{
					if (heroEquips[i] != null)
					{
						this.m_EnhanEquipList.Add(heroEquips[i]);
					}
				}
			}
		}
		// Order comes from the items' own comparison. Icons are built after sorting, so the tag i
		// matches the sorted position.
		this.m_EnhanEquipList.Sort();
		for (int i = 0; i < this.m_EnhanEquipList.Count; i++)
		{
			cEquipItem equipItem = null;
			object obj = this.m_EnhanEquipList[i];
			if (!(obj is cEquipItem))
			{
				obj = RuntimeServices.Coerce(obj, typeof(cEquipItem));
			}
			equipItem = (cEquipItem)obj;
			cGUIItemIcon itemIcon = new cGUIItemIcon();
			itemIcon.SetEquipItem(equipItem);
			itemIcon.m_iTag = i;
			// Lays the grid out in 4 columns on an 83-pixel pitch with 80-pixel cells and a
			// 3-pixel margin. For example, iSlot 5 gives column 1, row 1, at (86, 86) before
			// desktop scaling.
			Rect rect = new Rect((float)(3 + iSlot % 4 * 83), (float)(3 + iSlot / 4 * 83), 80f, 80f);
			rect = ((cGUIDesktop)main.g_DesktopGame).GetScaleRect(rect);
			itemIcon.m_Rect = rect;
			itemIcon.OnResize();
			itemIcon.m_GUIStyle = new GUIStyle();
			itemIcon.m_OnMouseClick = sender => this.OnItemIConClick(sender as cGUIItemIcon);
			this.m_SP.m_ChildList.Add(itemIcon);
			iSlot++;
		}
		// Lets the scroll panel lay out the new children.
		this.m_SP.OnReady();
		// With an empty list, the info text is cleared and both placeholder panels are shown.
		if (this.m_EnhanEquipList.Count <= 0)
		{
			this.m_ezLayoutName.ClearAll();
			this.m_ezLayoutINFO.ClearAll();
			this.m_pNoItemBase[0].Show();
			this.m_pNoItemBase[1].Show();
			this.m_btnChangeEquip[0].Hide();
			this.m_btnChangeEquip[1].Hide();
		}
		else
		{
			this.m_pNoItemBase[0].Hide();
		}
		// Auto-selects the first icon only when nothing is selected, so a selection kept across a
		// refresh is left alone.
		if (this.m_cSelectEquip == null && this.m_EnhanEquipList.Count > 0)
		{
			object childObj = this.m_SP.m_ChildList[0];
			if (!(childObj is cGUIItemIcon))
			{
				childObj = RuntimeServices.Coerce(childObj, typeof(cGUIItemIcon));
			}
			cGUIItemIcon firstIcon = (cGUIItemIcon)childObj;
			if (RuntimeServices.ToBool(this.m_EnhanEquipList[0]))
			{
				cFormEnhance form = this;
				object itemObj = this.m_EnhanEquipList[0];
				if (!(itemObj is cEquipItem))
				{
					itemObj = RuntimeServices.Coerce(itemObj, typeof(cEquipItem));
				}
				form.m_cSelectEquip = (cEquipItem)itemObj;
				firstIcon.ShowSelect(0);
				this.SetItemInfo();
			}
		}
	}

	/// <summary>
	/// Same as the parameterless version, but limited to one source: 1 takes the filtered bag, and
	/// any other value takes the hero in m_cSelectHero. It also marks the merge slot-0 item and
	/// toggles the icon panel and show button.
	/// </summary>
	public virtual void SetFormEnhacneEquipItem(int iType)
	{
		if (main.g_PlayerProp == null)
		{
			return;
		}
		for (int i = 0; i < this.m_SP.m_ChildList.length; i++)
		{
			cGUIItemIcon itemIcon = this.m_SP.m_ChildList[i] as cGUIItemIcon;
			itemIcon.ReleaseFontTexture();
		}
		this.m_EnhanEquipList = new ArrayList();
		this.m_SP.m_ChildList = new Array();
		int iSlot = 0;
		if (iType == 1)
		{
			for (int i = 0; i < main.g_PlayerProp.m_BackEquipList.Count; i++)
			{
				cEquipItem equipItem = null;
				object obj = main.g_PlayerProp.m_BackEquipList[i];
				if (!(obj is cEquipItem))
				{
					obj = RuntimeServices.Coerce(obj, typeof(cEquipItem));
				}
				equipItem = (cEquipItem)obj;
				int itemType = equipItem.GetItemType();
				if (equipItem.m_iItemSite == 0 && itemType != 10208 && itemType != 10211 && itemType != 10212)
				{
					this.m_EnhanEquipList.Add(equipItem);
				}
			}
		}
		else
		{
			// Uses m_cSelectHero, so for any value other than 1 a hero must have been selected
			// through OnHeroListClick.
			int iID = this.m_cSelectHero.GetID();
			if (main.g_PlayerProp.m_HeroEquipList.ContainsKey(iID))
			{
				cEquipItem[] equip = null;
				if (main.g_PlayerProp.m_HeroEquipList.TryGetValue(iID, out equip))
				{
					// Starts at slot 1, so hero slot 0 is not listed in this view.
					for (int i = 1; i < 8; i++)
					{
						if (equip[i] != null)
						{
							this.m_EnhanEquipList.Add(equip[i]);
						}
					}
				}
			}
		}
		this.m_EnhanEquipList.Sort();
		for (int i = 0; i < this.m_EnhanEquipList.Count; i++)
		{
			cEquipItem listItem = null;
			object listObj = this.m_EnhanEquipList[i];
			if (!(listObj is cEquipItem))
			{
				listObj = RuntimeServices.Coerce(listObj, typeof(cEquipItem));
			}
			listItem = (cEquipItem)listObj;
			cGUIItemIcon listIcon = new cGUIItemIcon();
			listIcon.SetEquipItem(listItem);
			// Matching by GUID marks the item already placed in merge slot 0 with a lock icon.
			if (this.m_MergeArray[0] != null && this.m_MergeArray[0].m_strGUID == listItem.m_strGUID)
			{
				listIcon.ShowLock(true);
			}
			listIcon.m_iTag = i;
			Rect rect = new Rect((float)(3 + iSlot % 4 * 83), (float)(3 + iSlot / 4 * 83), 80f, 80f);
			rect = ((cGUIDesktop)main.g_DesktopGame).GetScaleRect(rect);
			listIcon.m_Rect = rect;
			listIcon.OnResize();
			listIcon.m_GUIStyle = new GUIStyle();
			listIcon.m_OnMouseClick = sender => this.OnItemIConClick(sender as cGUIItemIcon);
			this.m_SP.m_ChildList.Add(listIcon);
			iSlot++;
		}
		this.m_SP.OnReady();
		// Unlike the other overload, an empty list also hides the large item icon and the show
		// button.
		if (this.m_EnhanEquipList.Count <= 0)
		{
			this.m_ezLayoutName.ClearAll();
			this.m_ezLayoutINFO.ClearAll();
			this.m_pNoItemBase[0].Show();
			this.m_pNoItemBase[1].Show();
			this.m_btnChangeEquip[0].Hide();
			this.m_btnChangeEquip[1].Hide();
			this.m_ezPanelIcon.Hide();
			this.m_btnShowEquip.Hide();
		}
		else
		{
			this.m_pNoItemBase[0].Hide();
			this.m_ezPanelIcon.Show();
			this.m_btnShowEquip.Show();
		}
		// Auto-selects the first entry when the selection was cleared, for example by
		// OnHeroListClick or OnShow.
		if (this.m_cSelectEquip == null && this.m_EnhanEquipList.Count > 0)
		{
			object childObj = this.m_SP.m_ChildList[0];
			if (!(childObj is cGUIItemIcon))
			{
				childObj = RuntimeServices.Coerce(childObj, typeof(cGUIItemIcon));
			}
			cGUIItemIcon firstIcon = (cGUIItemIcon)childObj;
			cFormEnhance form = this;
			object itemObj = this.m_EnhanEquipList[0];
			if (!(itemObj is cEquipItem))
			{
				itemObj = RuntimeServices.Coerce(itemObj, typeof(cEquipItem));
			}
			form.m_cSelectEquip = (cEquipItem)itemObj;
			firstIcon.ShowSelect(0);
			this.SetItemInfo();
		}
	}

	/// <summary>
	/// Handles a click on a grid icon. On the merge tab outside a merge, the first click selects
	/// and a quick second click on the same item tries to place it into the active merge slot.
	/// Elsewhere a click just selects. All panels are redrawn at the end.
	/// </summary>
	public virtual void OnItemIConClick(cGUIItemIcon cbtn)
	{
		if (main.g_PlayerProp == null)
		{
			return;
		}
		cGUIForm sysForm = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormSysVIM));
		if (sysForm == null)
		{
			// All rejection messages go through this system form, so the handler does nothing
			// without it.
			return;
		}
		string message = null;
		cEquipItem equipItem = null;
		// Clears every highlight; the clicked icon is highlighted again at the end.
		for (int i = 0; i < this.m_SP.m_ChildList.length; i++)
		{
			cGUIItemIcon itemIcon = this.m_SP.m_ChildList[i] as cGUIItemIcon;
			itemIcon.ShowSelect(1);
		}
		if (this.m_Tab.m_TabIndex == 2 && !this.m_bIsMarging)
		{
			// A second click counts only if this icon's item is already the selection.
			if (this.m_cSelectEquip != null && RuntimeServices.EqualityOperator(this.m_EnhanEquipList[cbtn.m_iTag], this.m_cSelectEquip))
			{
				float elapsed = 0f;
				elapsed = Time.realtimeSinceStartup - this.m_MouseDownTime;
				if (elapsed < 0.5f)
				{
					object clickedObj = this.m_EnhanEquipList[cbtn.m_iTag];
					if (!(clickedObj is cEquipItem))
					{
						clickedObj = RuntimeServices.Coerce(clickedObj, typeof(cEquipItem));
					}
					equipItem = (cEquipItem)clickedObj;
					// Checks run in order and the first failure shows its message: quality below
					// 5, the excluded type in slot 0, slot 1 without slot 0, unequal quality,
					// unequal type (unless the candidate is type 10214), level above 1 in slot 1,
					// a non-zero site in slot 1, or the same item as slot 0. For example, slot 0
					// at quality 5 and type 10201 accepts a quality-5, level-1, site-0 type 10214
					// item into slot 1.
					if (equipItem.GetItemQuality() < 5)
					{
						message = main.g_StringTable.GetMessage("UIEnhance_0026");
						((cFormSysVIM)sysForm).Parse(message);
					}
					else if (equipItem.GetItemType() == 10214 && this.m_iMergeIconIndex == 0)
					{
						message = main.g_StringTable.GetMessage("UIEnhance_0027");
						((cFormSysVIM)sysForm).Parse(message);
					}
					else if (this.m_iMergeIconIndex == 1 && RuntimeServices.EqualityOperator(this.m_MergeArray[0], null))
					{
						message = main.g_StringTable.GetMessage("UIEnhance_0027");
						((cFormSysVIM)sysForm).Parse(message);
					}
					else if (this.m_iMergeIconIndex == 1 && this.m_MergeArray[0].GetItemQuality() != equipItem.GetItemQuality())
					{
						message = main.g_StringTable.GetMessage("UIEnhance_0030");
						((cFormSysVIM)sysForm).Parse(message);
					}
					else if (this.m_iMergeIconIndex == 1 && this.m_MergeArray[0].GetItemType() != equipItem.GetItemType() && equipItem.GetItemType() != 10214)
					{
						message = main.g_StringTable.GetMessage("UIEnhance_0035");
						((cFormSysVIM)sysForm).Parse(message);
					}
					else if (this.m_iMergeIconIndex == 1 && equipItem.GetItemLevel() > 1)
					{
						message = main.g_StringTable.GetMessage("UIEnhance_0028");
						((cFormSysVIM)sysForm).Parse(message);
					}
					else if (this.m_iMergeIconIndex == 1 && equipItem.m_iItemSite != 0)
					{
						message = main.g_StringTable.GetMessage("UIEnhance_0029");
						((cFormSysVIM)sysForm).Parse(message);
					}
					else if (RuntimeServices.EqualityOperator(this.m_MergeArray[0], equipItem))
					{
						message = main.g_StringTable.GetMessage("UIEnhance_0031");
						((cFormSysVIM)sysForm).Parse(message);
					}
					else
					{
						cEquipItem[] mergeArray = this.m_MergeArray;
						int iMergeIconIndex = this.m_iMergeIconIndex;
						object mergeObj = this.m_EnhanEquipList[cbtn.m_iTag];
						if (!(mergeObj is cEquipItem))
						{
							mergeObj = RuntimeServices.Coerce(mergeObj, typeof(cEquipItem));
						}
						mergeArray[iMergeIconIndex] = (cEquipItem)mergeObj;
						// Redraws the slot through the non-timed path, which also makes the slot's
						// item the selection and sets m_iMergeIconIndex.
						this.OnMergeEquipItemIconClickForServer(this.m_MergeIcon[this.m_iMergeIconIndex]);
						if (this.m_iMergeIconIndex == 0)
						{
							// Only slot 0 marks its grid icon with a lock.
							cbtn.ShowLock(true);
						}
					}
					// In mode 0 with slot 0 active, this runs after whichever branch above ran and
					// moves focus to slot 1, so the next double click fills the second slot.
					if (this.m_iMergeIconIndex == 0 && this.m_iMargeType == 0)
					{
						this.OnMergeEquipItemIconClickForServer(this.m_MergeIcon[1]);
					}
				}
				else
				{
					// A slow second click restarts the timer, so a later click can still count as
					// a double click.
					this.m_MouseDownTime = Time.realtimeSinceStartup;
				}
			}
			else
			{
				cFormEnhance form = this;
				object selectObj = this.m_EnhanEquipList[cbtn.m_iTag];
				if (!(selectObj is cEquipItem))
				{
					selectObj = RuntimeServices.Coerce(selectObj, typeof(cEquipItem));
				}
				// A different item becomes the selection and starts the double-click timer.
				form.m_cSelectEquip = (cEquipItem)selectObj;
				this.m_MouseDownTime = Time.realtimeSinceStartup;
			}
		}
		else
		{
			cFormEnhance form = this;
			object selectObj = this.m_EnhanEquipList[cbtn.m_iTag];
			if (!(selectObj is cEquipItem))
			{
				selectObj = RuntimeServices.Coerce(selectObj, typeof(cEquipItem));
			}
			// Outside the merge tab, or during a merge, a click only changes the selection.
			form.m_cSelectEquip = (cEquipItem)selectObj;
		}
		cbtn.ShowSelect(0);
		this.SetItemInfo();
		this.SetMergeIcon();
		this.SetMargeButton();
	}

	/// <summary>
	/// Toggles the probability boost between 1 and 2, swapping the button icon and showing or
	/// hiding the cost panel. The style border is set only when turning it on.
	/// </summary>
	public virtual void OnbtnUpProbClick(cGUIBase cbtn)
	{
		string icon;
		if (this.m_iIsbtnUpProbDown == 1)
		{
			this.m_iIsbtnUpProbDown = 2;
			icon = null;
			icon = "Assets/Resources/Interface/Texture/Add_btn004.tga";
			this.m_btnUpProb.SetIcon(icon);
			this.m_btnUpProb.m_GUIStyle.border.top = 3;
			this.m_btnUpProb.m_GUIStyle.border.bottom = 3;
			this.m_btnUpProb.m_GUIStyle.border.left = 3;
			this.m_btnUpProb.m_GUIStyle.border.right = 3;
			this.m_probCostBase.Show();
		}
		else
		{
			this.m_iIsbtnUpProbDown = 1;
			icon = "Assets/Resources/Interface/Texture/Add_btn003.tga";
			this.m_btnUpProb.SetIcon(icon);
			this.m_probCostBase.Hide();
		}
	}

	/// <summary>
	/// Index 0 is the confirming choice of the popup; any other index does nothing.
	/// </summary>
	public virtual void StoreCallBack(int btn)
	{
		if (btn == 0)
		{
			main.g_PlayerProp.CashFlowControl();
		}
	}

	/// <summary>
	/// Sends the "equip 9" upgrade with the same checks as the tag-0 upgrade, plus a cooldown mode
	/// taken from the check box. For example, boost on and box checked send "equip 9 &lt;guid&gt; 2
	/// 2".
	/// </summary>
	public virtual void OnBtnOneUpgrade(cGUIBase cbtn)
	{
		if (!(UnityEngine.Object)main.g_DesktopGame)
		{
			return;
		}
		cGUIForm sysForm = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormSysVIM));
		if (sysForm == null)
		{
			return;
		}
		if (this.m_cSelectEquip == null)
		{
			return;
		}
		string message = null;
		string command = null;
		cCityObjData buildingData = new cCityObjData();
		if (main.g_CityManager.GetBuildingData(4, buildingData) && this.m_cSelectEquip.m_iLevel >= buildingData.iLevel)
		{
			message = main.g_StringTable.GetString("12719004");
			message = message.Replace("<BUILDING>", main.g_StringTable.GetString("10601005"));
			((cFormSysVIM)sysForm).Parse(message);
		}
		else if (this.m_iUpGradePrice > main.g_PlayerProp.iResCrystal)
		{
			main.g_PlayerProp.AskLevy();
		}
		else if (this.m_iIsbtnUpProbDown == 2 && this.m_iUpProbPrice > main.g_PlayerProp.iResGold)
		{
			cGUIForm multiUseForm = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMultiUse));
			if (multiUseForm != null)
			{
				((cFormMultiUse)multiUseForm).m_OnSelected = this.StoreCallBack;
				((cFormMultiUse)multiUseForm).SetContent(string.Empty, main.g_StringTable.GetMessage("multiuse", 3));
				((cFormMultiUse)multiUseForm).Popup();
			}
		}
		else
		{
			// Checked box gives 2 and unchecked gives 1.
			int cdMode = (!this.m_BtnUpTimeCD.m_bDown) ? 1 : 2;
			command = "equip 9 " + this.m_cSelectEquip.m_strGUID + " " + this.m_iIsbtnUpProbDown + " " + cdMode;
			TcpSocket.MudServerMgr.SInput.SendData(command);
		}
	}

	/// <summary>
	/// Tag 0 upgrades, tag 1 downgrades by one level, and tag 2 opens a confirmation whose callback
	/// sends the "equip 7" command. Every path needs a desktop, the system form and a selected
	/// item.
	/// </summary>
	public virtual void OnbtnUpgradeClick(cGUIBase cbtn)
	{
		bool spendFlag = true;
		if (!(UnityEngine.Object)main.g_DesktopGame)
		{
			return;
		}
		cGUIForm sysForm = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormSysVIM));
		if (sysForm == null)
		{
			return;
		}
		if (this.m_cSelectEquip == null)
		{
			return;
		}
		string message = null;
		string command = null;
		switch (cbtn.m_iTag)
		{
		case 0:
		{
			cCityObjData buildingData = new cCityObjData();
			if (main.g_CityManager.GetBuildingData(4, buildingData) && this.m_cSelectEquip.m_iLevel >= buildingData.iLevel)
			{
				message = main.g_StringTable.GetString("12719004");
				message = message.Replace("<BUILDING>", main.g_StringTable.GetString("10601005"));
				((cFormSysVIM)sysForm).Parse(message);
			}
			else if (this.m_iUpGradePrice > main.g_PlayerProp.iResCrystal)
			{
				main.g_PlayerProp.AskLevy();
			}
			else if (this.m_iIsbtnUpProbDown == 2 && this.m_iUpProbPrice > main.g_PlayerProp.iResGold)
			{
				cGUIForm multiUseForm = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMultiUse));
				if (multiUseForm != null)
				{
					((cFormMultiUse)multiUseForm).m_OnSelected = this.StoreCallBack;
					((cFormMultiUse)multiUseForm).SetContent(string.Empty, main.g_StringTable.GetMessage("multiuse", 3));
					((cFormMultiUse)multiUseForm).Popup();
				}
			}
			else
			{
				cPlayerProp.cCDown cdown = new cPlayerProp.cCDown();
				// If cooldown 21 has expired and spend flag 1 is set, a "clean_cd" is sent before
				// the upgrade command, so both go out in that order on the same click.
				if (main.g_PlayerProp.GetCD(21, cdown))
				{
					if (cdown.iFlag == cPlayerProp.cCDown.FLAG_EXPIRED)
					{
						if (main.g_PlayerProp.m_bSpendFlag[1] == spendFlag)
						{
							int cdType = (int)CT_CoolDown.e.CD_EQ_LVUP_CD_TYPE;
							string sTxt = "clean_cd " + cdType;
							TcpSocket.MudServerMgr.SInput.SendData(sTxt);
						}
					}
				}
				// Format is "equip 4 <guid> <boost>", where boost is 1 or 2.
				command = "equip 4 " + this.m_cSelectEquip.m_strGUID + " " + this.m_iIsbtnUpProbDown;
				TcpSocket.MudServerMgr.SInput.SendData(command);
			}
			break;
		}
		case 1:
			// Items at level 1 or lower cannot go down; tag 1 and tag 2 both refuse with the same
			// message.
			if (this.m_cSelectEquip.m_iLevel <= 1)
			{
				message = main.g_StringTable.GetString("12719008");
				((cFormSysVIM)sysForm).Parse(message);
			}
			else
			{
				command = "equip 6 " + this.m_cSelectEquip.m_strGUID;
				TcpSocket.MudServerMgr.SInput.SendData(command);
			}
			break;
		case 2:
			if (this.m_cSelectEquip.m_iLevel <= 1)
			{
				message = main.g_StringTable.GetString("12719008");
				((cFormSysVIM)sysForm).Parse(message);
			}
			else
			{
				cGUIForm confirmForm = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMultiUse));
				if (confirmForm != null)
				{
					((cFormMultiUse)confirmForm).m_OnSelected = this.EnsureDecreaseAllLevelClick;
					((cFormMultiUse)confirmForm).SetContent(main.g_StringTable.GetMessage("UIEnhanceTip_000"), main.g_StringTable.GetMessage("UIEnhanceTip_001"));
					((cFormMultiUse)confirmForm).Popup();
				}
			}
			break;
		}
	}

	/// <summary>
	/// Confirm callback for the tag-2 downgrade. It reads m_cSelectEquip when the choice is made,
	/// not when the popup opened.
	/// </summary>
	public virtual void EnsureDecreaseAllLevelClick(int index)
	{
		if (index == 0)
		{
			string sTxt = "equip 7 " + this.m_cSelectEquip.m_strGUID;
			TcpSocket.MudServerMgr.SInput.SendData(sTxt);
		}
	}

	/// <summary>
	/// Applies a probability percentage and an icon flag. The boost cost shown and stored is 100
	/// minus the probability, capped at 10. For example, 95 gives 5 and 40 gives 10.
	/// </summary>
	public virtual void ServerSetProbability(int iProb, int iFlag)
	{
		string icon = null;
		switch (iFlag)
		{
		case 1:
			icon = "Assets/Resources/Interface/Texture/Add023.tga";
			break;
		case 2:
			icon = "Assets/Resources/Interface/Texture/Add024.tga";
			break;
		}
		// A flag other than 1 or 2 leaves icon null when passed to SetIcon.
		this.m_panelLift.SetIcon(icon);
		string probText = iProb + "%";
		this.m_labelProb.SetCaption(probText);
		// The bar takes a fraction, so 75 becomes 0.75.
		float percent = (float)iProb / 100f;
		this.m_bar.SetPercent(percent);
		string costText = null;
		int probCost = 100 - iProb;
		if (probCost > 10)
		{
			probCost = 10;
		}
		// Concatenating an int onto a null string gives just the number's text.
		costText += probCost;
		this.m_labelMoney[0].SetCaption(costText);
		this.m_iUpProbPrice = probCost;
	}

	/// <summary>
	/// Fills the item icon, name and tooltip layouts for the selection and computes the upgrade
	/// price and downgrade value from string-table rows. With no selection it shows the placeholder
	/// and hides the change buttons.
	/// </summary>
	public virtual void SetItemInfo()
	{
		if (this.m_cSelectEquip != null)
		{
			string icon = null;
			int itemIcon = this.m_cSelectEquip.GetItemIcon();
			// The icon path is the texture folder plus the item's numeric icon id, with no file
			// extension added.
			icon = "Assets/Resources/Interface/Texture/" + itemIcon;
			this.m_ezPanelIcon.SetIcon(icon);
			this.m_ezLayoutName.ClearAll();
			this.m_ezLayoutName.ParseMsg(this.m_cSelectEquip.GetNameToolTip());
			string msg = null;
			this.m_ezLayoutINFO.ClearAll();
			msg = this.m_cSelectEquip.GetToolTip();
			this.m_ezLayoutINFO.ParseMsg(msg);
			msg = this.m_cSelectEquip.GetLevelToolTip(0);
			this.m_ezLayoutINFO.ParseMsg(msg);
			int levelKey = 13102000;
			levelKey += this.m_cSelectEquip.GetItemLevel();
			// Row keys are a base number plus the item level; the previous level's row gives the
			// downgrade value.
			int levelValue = main.g_StringTable.GetInt(levelKey.ToString(), "eq_lvup_value");
			int prevLevelKey = 13102000;
			prevLevelKey = prevLevelKey + this.m_cSelectEquip.GetItemLevel() - 1;
			int prevLevelValue = main.g_StringTable.GetInt(prevLevelKey.ToString(), "eq_lvup_value");
			// The quality row is a base plus the item quality, and the column is picked from the
			// item type below.
			int qualityKey = 13103001;
			qualityKey += this.m_cSelectEquip.GetItemQuality();
			string key = null;
			int itemType = this.m_cSelectEquip.GetItemType();
			// Only types 10201 to 10207 map to a column name; any other type leaves key null for
			// the lookup.
			switch (itemType)
			{
			case 10201:
				key = "weapon";
				break;
			case 10202:
				key = "armor";
				break;
			case 10203:
				key = "metal";
				break;
			case 10204:
				key = "clock";
				break;
			case 10205:
				key = "book";
				break;
			case 10206:
				key = "shield";
				break;
			case 10207:
				key = "jewel";
				break;
			}
			int typeRate = main.g_StringTable.GetInt(qualityKey.ToString(), key);
			// Integer division truncates. For example, levelValue 500 and typeRate 120 give 600,
			// and a previous value of 400 gives 400 * 120 / 125 = 384.
			int upgradePrice = levelValue * typeRate / 100;
			this.m_iUpGradePrice = upgradePrice;
			int downgradeValue = prevLevelValue * typeRate / 125;
			// Negative values are clamped to zero before display.
			if (downgradeValue < 0)
			{
				downgradeValue = 0;
			}
			this.m_labelMoney[1].SetCaption(upgradePrice.ToString());
			this.m_labelMoney[2].SetCaption(downgradeValue.ToString());
			this.m_pNoItemBase[1].Hide();
			// Only change button 0 is shown here; button 1 is shown nowhere in this class.
			this.m_btnChangeEquip[0].Show();
		}
		else
		{
			this.m_pNoItemBase[1].Show();
			this.m_btnChangeEquip[0].Hide();
			this.m_btnChangeEquip[1].Hide();
		}
	}

	/// <summary>
	/// If spend flag 1 is already set, the clear happens with no dialog; otherwise the ask-spend
	/// form is shown for cooldown 21, with OnCleanCD as the callback.
	/// </summary>
	public virtual void OnBtnCDClick(cGUIBase obj)
	{
		bool b = true;
		if (main.g_PlayerProp.m_bSpendFlag[1] == b)
		{
			this.OnCleanCD(0);
		}
		else
		{
			cFormAskSpend askSpend = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormAskSpend)) as cFormAskSpend;
			if (askSpend != null)
			{
				askSpend.SetSpendCheck(1);
				askSpend.ShowCleanCD(21, this.OnCleanCD);
			}
		}
	}

	/// <summary>
	/// Clears cooldown 21 when index 0 is chosen. The gold cost is the remaining time divided by
	/// 120, rounded up; for example, 250 gives 3. If gold is short, the store popup is opened
	/// instead of sending "clean_cd".
	/// </summary>
	public virtual void OnCleanCD(int iSel)
	{
		if (iSel == 0)
		{
			cPlayerProp.cCDown cdown = new cPlayerProp.cCDown();
			if (main.g_PlayerProp.GetCD(21, cdown))
			{
				float cdTime = (float)cdown.iTime;
				int goldCost = Mathf.CeilToInt(cdTime / 120f);
				if (main.g_PlayerProp.iResGold < goldCost)
				{
					cGUIForm multiUseForm = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMultiUse));
					if (multiUseForm != null)
					{
						((cFormMultiUse)multiUseForm).m_OnSelected = this.StoreCallBack;
						((cFormMultiUse)multiUseForm).SetContent(string.Empty, main.g_StringTable.GetMessage("multiuse", 3));
						((cFormMultiUse)multiUseForm).Popup();
					}
				}
				else
				{
					int cdType = (int)CT_CoolDown.e.CD_EQ_LVUP_CD_TYPE;
					string sTxt = "clean_cd " + cdType;
					TcpSocket.MudServerMgr.SInput.SendData(sTxt);
				}
			}
		}
	}

	/// <summary>
	/// Tag 0 switches to the hero equipment tab and opens the selected item there. Tag 1 posts the
	/// item as a link in the channel form.
	/// </summary>
	public virtual void OnbtnChangeClick(cGUIButton obj)
	{
		int tag = obj.m_iTag;
		if (tag == 0)
		{
			cFormHeroEquip heroEquip = null;
			cFormCommon formCommon = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormCommon)) as cFormCommon;
			if (formCommon != null)
			{
				formCommon.ShowTab(eFormCommonTab.eTabHeroEquip);
				heroEquip = (formCommon.GetTab(eFormCommonTab.eTabHeroEquip) as cFormHeroEquip);
				heroEquip.ShowFromEquip(this.m_cSelectEquip);
			}
		}
		else if (tag == 1)
		{
			cFormChannel channel = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormChannel)) as cFormChannel;
			channel.PostLink(this.m_cSelectEquip, 0);
		}
	}

	/// <summary>
	/// Posts the selected item to the channel only when one is selected.
	/// </summary>
	public virtual void OnShowEquipClick(cGUIButton obj)
	{
		if (this.m_cSelectEquip != null)
		{
			cFormChannel channel = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormChannel)) as cFormChannel;
			channel.PostLink(this.m_cSelectEquip, 0);
		}
	}

	/// <summary>
	/// Jumps to the second enhance tab, which OnShow always adds.
	/// </summary>
	public virtual void ShowEquipLevelDown()
	{
		this.m_Tab.m_TabIndex = 1;
	}

	/// <summary>
	/// Handles clicks on the two merge slots. Slot 0 always responds. Slot 1 responds only in mode
	/// 0 outside a merge. A click highlights the slot, sets button captions and icons for the merge
	/// state and selects the slot's item, and a quick second click empties the slot.
	/// </summary>
	public virtual void OnMergeEquipItemIconClick(cGUIItemIcon cbtn)
	{
		if (main.g_PlayerProp == null)
		{
			return;
		}
		if (cbtn.m_iTag == 0)
		{
			for (int i = 0; i < 2; i++)
			{
				this.m_MergeIcon[i].ShowSelect(1);
			}
			cbtn.ShowSelect(0);
			if (this.m_MergeArray[cbtn.m_iTag] != null)
			{
				if (this.m_bIsMarging)
				{
					this.m_btnMerge.SetCaption(main.g_StringTable.GetMessage("UIEnhance_0025"));
					this.m_btnPutMergeItem.SetCaption(main.g_StringTable.GetMessage("UIEnhance_0022"));
					string icon = null;
					icon = "Assets/Resources/Interface/Texture/Btn003.tga";
					this.m_btnMerge.SetIcon(icon);
					icon = "Assets/Resources/Interface/Texture/Btn004.tga";
					this.m_btnMerge.SetHoverIcon(icon);
					icon = "Assets/Resources/Interface/Texture/Btn059.tga";
					this.m_btnPutMergeItem.SetIcon(icon);
					icon = "Assets/Resources/Interface/Texture/Btn060.tga";
					this.m_btnPutMergeItem.SetHoverIcon(icon);
				}
				else
				{
					this.m_btnPutMergeItem.SetCaption(main.g_StringTable.GetMessage("UIEnhance_0024"));
					this.m_btnMerge.SetCaption(main.g_StringTable.GetMessage("UIEnhance_0021"));
					string icon;
					icon = "Assets/Resources/Interface/Texture/Btn059.tga";
					this.m_btnMerge.SetIcon(icon);
					icon = "Assets/Resources/Interface/Texture/Btn060.tga";
					this.m_btnMerge.SetHoverIcon(icon);
					icon = "Assets/Resources/Interface/Texture/Btn003.tga";
					this.m_btnPutMergeItem.SetIcon(icon);
					icon = "Assets/Resources/Interface/Texture/Btn004.tga";
					this.m_btnPutMergeItem.SetHoverIcon(icon);
				}
				// The double-click test works as in the grid handler: the slot's item must already
				// be the selection and be clicked again within 0.5 seconds.
				if (this.m_cSelectEquip != null && RuntimeServices.EqualityOperator(this.m_MergeArray[cbtn.m_iTag], this.m_cSelectEquip))
				{
					float elapsed = 0f;
					elapsed = Time.realtimeSinceStartup - this.m_MouseDownTime;
					if (elapsed < 0.5f && !this.m_bIsMarging)
					{
						// Slot 1 is emptied before slot 0, so the final redraw call leaves slot 0
						// as the active slot.
						this.m_MergeArray[1] = null;
						this.OnMergeEquipItemIconClickForServer(this.m_MergeIcon[1]);
						this.m_MergeArray[0] = null;
						this.OnMergeEquipItemIconClickForServer(this.m_MergeIcon[0]);
					}
					else
					{
						this.m_MouseDownTime = Time.realtimeSinceStartup;
					}
				}
				else
				{
					this.m_cSelectEquip = this.m_MergeArray[cbtn.m_iTag];
					this.m_MouseDownTime = Time.realtimeSinceStartup;
				}
			}
			else
			{
				this.m_btnPutMergeItem.SetCaption(main.g_StringTable.GetMessage("UIEnhance_0023"));
				this.m_btnMerge.SetCaption(main.g_StringTable.GetMessage("UIEnhance_0021"));
				// Clicking an empty slot while an item with site 2 is selected changes the
				// selection to m_PersonalEquipArray at this slot's tag.
				if (this.m_cSelectEquip != null && this.m_cSelectEquip.m_iItemSite == 2)
				{
					this.m_cSelectEquip = main.g_PlayerProp.m_PersonalEquipArray[cbtn.m_iTag];
				}
			}
			this.SetItemInfo();
			this.SetMergeIcon();
			// Set after SetItemInfo and SetMergeIcon, so the next placement goes into the clicked
			// slot.
			this.m_iMergeIconIndex = cbtn.m_iTag;
		}
		else if (cbtn.m_iTag == 1 && this.m_iMargeType == 0 && !this.m_bIsMarging)
		{
			for (int i = 0; i < 2; i++)
			{
				this.m_MergeIcon[i].ShowSelect(1);
			}
			cbtn.ShowSelect(0);
			if (this.m_MergeArray[cbtn.m_iTag] != null)
			{
				if (this.m_bIsMarging)
				{
					this.m_btnPutMergeItem.SetCaption(main.g_StringTable.GetMessage("UIEnhance_0022"));
					this.m_btnMerge.SetCaption(main.g_StringTable.GetMessage("UIEnhance_0025"));
					string icon;
					icon = "Assets/Resources/Interface/Texture/Btn003.tga";
					this.m_btnMerge.SetIcon(icon);
					icon = "Assets/Resources/Interface/Texture/Btn004.tga";
					this.m_btnMerge.SetHoverIcon(icon);
					icon = "Assets/Resources/Interface/Texture/Btn059.tga";
					this.m_btnPutMergeItem.SetIcon(icon);
					icon = "Assets/Resources/Interface/Texture/Btn060.tga";
					this.m_btnPutMergeItem.SetHoverIcon(icon);
				}
				else
				{
					string icon;
					icon = "Assets/Resources/Interface/Texture/Btn059.tga";
					this.m_btnMerge.SetIcon(icon);
					icon = "Assets/Resources/Interface/Texture/Btn060.tga";
					this.m_btnMerge.SetHoverIcon(icon);
					icon = "Assets/Resources/Interface/Texture/Btn003.tga";
					this.m_btnPutMergeItem.SetIcon(icon);
					icon = "Assets/Resources/Interface/Texture/Btn004.tga";
					this.m_btnPutMergeItem.SetHoverIcon(icon);
					this.m_btnPutMergeItem.SetCaption(main.g_StringTable.GetMessage("UIEnhance_0024"));
					this.m_btnMerge.SetCaption(main.g_StringTable.GetMessage("UIEnhance_0021"));
				}
				if (this.m_cSelectEquip != null && RuntimeServices.EqualityOperator(this.m_MergeArray[cbtn.m_iTag], this.m_cSelectEquip))
				{
					float elapsed = 0f;
					elapsed = Time.realtimeSinceStartup - this.m_MouseDownTime;
					if (elapsed < 0.5f)
					{
						// Only slot 1 is emptied here; slot 0 keeps its item.
						this.m_MergeArray[cbtn.m_iTag] = null;
						this.OnMergeEquipItemIconClickForServer(this.m_MergeIcon[1]);
					}
					else
					{
						this.m_MouseDownTime = Time.realtimeSinceStartup;
					}
				}
				else
				{
					this.m_cSelectEquip = this.m_MergeArray[cbtn.m_iTag];
					this.m_MouseDownTime = Time.realtimeSinceStartup;
				}
			}
			else
			{
				this.m_btnPutMergeItem.SetCaption(main.g_StringTable.GetMessage("UIEnhance_0023"));
				this.m_btnMerge.SetCaption(main.g_StringTable.GetMessage("UIEnhance_0021"));
				if (this.m_cSelectEquip != null && this.m_cSelectEquip.m_iItemSite == 2)
				{
					this.m_cSelectEquip = main.g_PlayerProp.m_PersonalEquipArray[cbtn.m_iTag];
				}
			}
			this.SetItemInfo();
			this.SetMergeIcon();
			this.m_iMergeIconIndex = cbtn.m_iTag;
		}
		// Runs for every click, even when neither branch matched, so the merge button state is
		// always recomputed.
		this.SetMargeButton();
	}

	/// <summary>
	/// Redraws one merge slot and makes it active without double-click timing. Callers use it after
	/// changing m_MergeArray. When the slot is filled, its item becomes the selection. A slot-1
	/// call outside mode 0, or during a merge, changes nothing.
	/// </summary>
	public virtual void OnMergeEquipItemIconClickForServer(cGUIItemIcon cbtn)
	{
		if (main.g_PlayerProp == null)
		{
			return;
		}
		if (cbtn.m_iTag == 0)
		{
			for (int i = 0; i < 2; i++)
			{
				this.m_MergeIcon[i].ShowSelect(1);
			}
			cbtn.ShowSelect(0);
			if (this.m_MergeArray[cbtn.m_iTag] != null)
			{
				if (this.m_bIsMarging)
				{
					this.m_btnPutMergeItem.SetCaption(main.g_StringTable.GetMessage("UIEnhance_0022"));
					this.m_btnMerge.SetCaption(main.g_StringTable.GetMessage("UIEnhance_0025"));
					string icon = null;
					icon = "Assets/Resources/Interface/Texture/Btn003.tga";
					this.m_btnMerge.SetIcon(icon);
					icon = "Assets/Resources/Interface/Texture/Btn004.tga";
					this.m_btnMerge.SetHoverIcon(icon);
					icon = "Assets/Resources/Interface/Texture/Btn059.tga";
					this.m_btnPutMergeItem.SetIcon(icon);
					icon = "Assets/Resources/Interface/Texture/Btn060.tga";
					this.m_btnPutMergeItem.SetHoverIcon(icon);
				}
				else
				{
					string icon;
					icon = "Assets/Resources/Interface/Texture/Btn059.tga";
					this.m_btnMerge.SetIcon(icon);
					icon = "Assets/Resources/Interface/Texture/Btn060.tga";
					this.m_btnMerge.SetHoverIcon(icon);
					icon = "Assets/Resources/Interface/Texture/Btn003.tga";
					this.m_btnPutMergeItem.SetIcon(icon);
					icon = "Assets/Resources/Interface/Texture/Btn004.tga";
					this.m_btnPutMergeItem.SetHoverIcon(icon);
					this.m_btnPutMergeItem.SetCaption(main.g_StringTable.GetMessage("UIEnhance_0024"));
					this.m_btnMerge.SetCaption(main.g_StringTable.GetMessage("UIEnhance_0021"));
				}
				this.m_cSelectEquip = this.m_MergeArray[cbtn.m_iTag];
			}
			else
			{
				this.m_btnPutMergeItem.SetCaption(main.g_StringTable.GetMessage("UIEnhance_0023"));
				this.m_btnMerge.SetCaption(main.g_StringTable.GetMessage("UIEnhance_0021"));
				if (this.m_cSelectEquip != null && this.m_cSelectEquip.m_iItemSite == 2)
				{
					this.m_cSelectEquip = main.g_PlayerProp.m_PersonalEquipArray[cbtn.m_iTag];
				}
			}
			this.SetItemInfo();
			this.SetMergeIcon();
			this.m_iMergeIconIndex = cbtn.m_iTag;
		}
		else if (cbtn.m_iTag == 1 && this.m_iMargeType == 0 && !this.m_bIsMarging)
		{
			for (int i = 0; i < 2; i++)
			{
				this.m_MergeIcon[i].ShowSelect(1);
			}
			cbtn.ShowSelect(0);
			if (this.m_MergeArray[cbtn.m_iTag] != null)
			{
				if (this.m_bIsMarging)
				{
					this.m_btnPutMergeItem.SetCaption(main.g_StringTable.GetMessage("UIEnhance_0022"));
					this.m_btnMerge.SetCaption(main.g_StringTable.GetMessage("UIEnhance_0025"));
					string icon;
					icon = "Assets/Resources/Interface/Texture/Btn003.tga";
					this.m_btnMerge.SetIcon(icon);
					icon = "Assets/Resources/Interface/Texture/Btn004.tga";
					this.m_btnMerge.SetHoverIcon(icon);
					icon = "Assets/Resources/Interface/Texture/Btn059.tga";
					this.m_btnPutMergeItem.SetIcon(icon);
					icon = "Assets/Resources/Interface/Texture/Btn060.tga";
					this.m_btnPutMergeItem.SetHoverIcon(icon);
				}
				else
				{
					string icon;
					icon = "Assets/Resources/Interface/Texture/Btn059.tga";
					this.m_btnMerge.SetIcon(icon);
					icon = "Assets/Resources/Interface/Texture/Btn060.tga";
					this.m_btnMerge.SetHoverIcon(icon);
					icon = "Assets/Resources/Interface/Texture/Btn003.tga";
					this.m_btnPutMergeItem.SetIcon(icon);
					icon = "Assets/Resources/Interface/Texture/Btn004.tga";
					this.m_btnPutMergeItem.SetHoverIcon(icon);
					this.m_btnPutMergeItem.SetCaption(main.g_StringTable.GetMessage("UIEnhance_0024"));
					this.m_btnMerge.SetCaption(main.g_StringTable.GetMessage("UIEnhance_0021"));
				}
				this.m_cSelectEquip = this.m_MergeArray[cbtn.m_iTag];
			}
			else
			{
				this.m_btnPutMergeItem.SetCaption(main.g_StringTable.GetMessage("UIEnhance_0023"));
				this.m_btnMerge.SetCaption(main.g_StringTable.GetMessage("UIEnhance_0021"));
				if (this.m_cSelectEquip != null && this.m_cSelectEquip.m_iItemSite == 2)
				{
					this.m_cSelectEquip = main.g_PlayerProp.m_PersonalEquipArray[cbtn.m_iTag];
				}
			}
			this.SetItemInfo();
			this.SetMergeIcon();
			this.m_iMergeIconIndex = cbtn.m_iTag;
		}
	}

	/// <summary>
	/// Clears both merge icons and then draws each filled slot. ShowItemPlace gets 0 when
	/// m_iItemSite is above 10 and 1 otherwise.
	/// </summary>
	public virtual void SetMergeIcon()
	{
		for (int i = 0; i < 2; i++)
		{
			this.m_MergeIcon[i].SetEquipItem(null);
		}
		for (int i = 0; i < 2; i++)
		{
			cEquipItem equipItem = this.m_MergeArray[i];
			if (equipItem != null)
			{
				this.m_MergeIcon[i].SetEquipItem(equipItem);
				if (equipItem.m_iItemSite > 10)
				{
					this.m_MergeIcon[i].ShowItemPlace(0);
				}
				else
				{
					this.m_MergeIcon[i].ShowItemPlace(1);
				}
			}
		}
	}

	/// <summary>
	/// Takes a merge result. It places the item with the given GUID into slot 0, shows the three
	/// signed stat deltas, sets the merging state and refreshes the list and merge UI.
	/// </summary>
	public virtual void ServerSetMargeData(string guid, MudDataMixedArray mixArray, int iItemSite)
	{
		cEquipItem equipItem = null;
		// Site 0 or 1 searches the bag with no early exit, so a later match overwrites an earlier
		// one. Any other site is used as a hero key, and the first match in its eight slots wins.
		// If nothing matches, slot 0 keeps its old item.
		if (iItemSite == 0 || iItemSite == 1)
		{
			for (int i = 0; i < main.g_PlayerProp.m_BackEquipList.Count; i++)
			{
				equipItem = (main.g_PlayerProp.m_BackEquipList[i] as cEquipItem);
				if (equipItem != null && equipItem.m_strGUID == guid)
				{
					this.m_MergeArray[0] = equipItem;
				}
			}
		}
		else
		{
			cEquipItem[] heroEquips = null;
			if (main.g_PlayerProp.m_HeroEquipList.TryGetValue(iItemSite, out heroEquips))
			{
				for (int i = 0; i < 8; i++)
				{
					equipItem = heroEquips[i];
					if (equipItem != null && equipItem.m_strGUID == guid)
					{
						this.m_MergeArray[0] = equipItem;
						break;
					}
				}
			}
		}
		this.m_bIsMarging = true;
		string caption = null;
		int delta0 = mixArray.GetItem_INT(0);
		int delta1 = mixArray.GetItem_INT(1);
		int delta2 = mixArray.GetItem_INT(2);
		// Negative deltas use one colour, and zero or positive ones get a "+" and the other
		// colour. For example, 0 shows "+0".
		if (delta0 < 0)
		{
			caption = delta0.ToString();
			this.m_margeData[0].SetTextColor(cGUIDesktop.g_GUIColor["90701005"]);
			this.m_margeData[0].SetCaption(caption);
		}
		else
		{
			caption = "+" + delta0;
			this.m_margeData[0].SetTextColor(cGUIDesktop.g_GUIColor["90701012"]);
			this.m_margeData[0].SetCaption(caption);
		}
		if (delta1 < 0)
		{
			caption = delta1.ToString();
			this.m_margeData[1].SetTextColor(cGUIDesktop.g_GUIColor["90701005"]);
			this.m_margeData[1].SetCaption(caption);
		}
		else
		{
			caption = "+" + delta1;
			this.m_margeData[1].SetTextColor(cGUIDesktop.g_GUIColor["90701012"]);
			this.m_margeData[1].SetCaption(caption);
		}
		if (delta2 < 0)
		{
			caption = delta2.ToString();
			this.m_margeData[2].SetTextColor(cGUIDesktop.g_GUIColor["90701005"]);
			this.m_margeData[2].SetCaption(caption);
		}
		else
		{
			caption = "+" + delta2;
			this.m_margeData[2].SetTextColor(cGUIDesktop.g_GUIColor["90701012"]);
			this.m_margeData[2].SetCaption(caption);
		}
		// For example, deltas -2, 3 and 0 sum to 1, so a later cancel asks for confirmation first.
		this.imergeCount = delta0 + delta1 + delta2;
		this.ReflashEnchanceList();
		this.SetMergeIcon();
		this.UpdateMergeUI();
	}

	/// <summary>
	/// Sets the merge and put button icons for the merge state, the cost icon and base icon for the
	/// mode, and the enable state of the merge button. Outside mode 0, or during a merge, it clears
	/// slot 1 and makes slot 0 active again.
	/// </summary>
	public virtual void UpdateMergeUI()
	{
		if (this.m_bIsMarging)
		{
			this.m_btnPutMergeItem.SetCaption(main.g_StringTable.GetMessage("UIEnhance_0022"));
			this.m_btnMerge.SetCaption(main.g_StringTable.GetMessage("UIEnhance_0025"));
			string icon = null;
			icon = "Assets/Resources/Interface/Texture/Btn003.tga";
			this.m_btnMerge.SetIcon(icon);
			icon = "Assets/Resources/Interface/Texture/Btn004.tga";
			this.m_btnMerge.SetHoverIcon(icon);
			icon = "Assets/Resources/Interface/Texture/Btn059.tga";
			this.m_btnPutMergeItem.SetIcon(icon);
			icon = "Assets/Resources/Interface/Texture/Btn060.tga";
			this.m_btnPutMergeItem.SetHoverIcon(icon);
		}
		else
		{
			string icon;
			icon = "Assets/Resources/Interface/Texture/Btn059.tga";
			this.m_btnMerge.SetIcon(icon);
			icon = "Assets/Resources/Interface/Texture/Btn060.tga";
			this.m_btnMerge.SetHoverIcon(icon);
			icon = "Assets/Resources/Interface/Texture/Btn003.tga";
			this.m_btnPutMergeItem.SetIcon(icon);
			icon = "Assets/Resources/Interface/Texture/Btn004.tga";
			this.m_btnPutMergeItem.SetHoverIcon(icon);
		}
		// Modes 0 and 1 use one cost icon and higher modes the other.
		if (this.m_iMargeType < 2)
		{
			string icon = "Assets/Resources/Interface/Texture/In_icon002.tga";
			this.m_IconMoney.SetIcon(icon);
		}
		else
		{
			string icon = "Assets/Resources/Interface/Texture/In_icon001.tga";
			this.m_IconMoney.SetIcon(icon);
		}
		if (this.m_iMargeType == 0 && !this.m_bIsMarging)
		{
			string icon = "Assets/Resources/Interface/Texture/Icon005.tga";
			this.m_MargeBaseIcon.SetIcon(icon);
		}
		else
		{
			string icon = "Assets/Resources/Interface/Texture/Icon014.tga";
			this.m_MargeBaseIcon.SetIcon(icon);
			// Slot 1 is emptied before the slot-0 redraw call, which also makes slot 0's item the
			// selection when it is filled.
			this.m_MergeArray[1] = null;
			this.m_MergeIcon[1].ShowSelect(1);
			this.OnMergeEquipItemIconClickForServer(this.m_MergeIcon[0]);
			this.SetMergeIcon();
		}
		this.SetMargeButton();
	}

	/// <summary>
	/// During a merge the button is enabled so the merge can be cancelled. Otherwise mode 0 needs
	/// both slots filled and other modes need only slot 0.
	/// </summary>
	public virtual void SetMargeButton()
	{
		if (!this.m_bIsMarging)
		{
			if (this.m_iMargeType == 0)
			{
				if (RuntimeServices.EqualityOperator(this.m_MergeArray[0], null) || RuntimeServices.EqualityOperator(this.m_MergeArray[1], null))
				{
					this.m_btnMerge.m_bEnabled = false;
				}
				else
				{
					this.m_btnMerge.m_bEnabled = true;
				}
			}
			else if (RuntimeServices.EqualityOperator(this.m_MergeArray[0], null))
			{
				this.m_btnMerge.m_bEnabled = false;
			}
			else
			{
				this.m_btnMerge.m_bEnabled = true;
			}
		}
		else
		{
			this.m_btnMerge.m_bEnabled = true;
		}
	}

	/// <summary>
	/// Ends the merge state, blanks the deltas and restores the idle captions. It then redraws the
	/// slots, merge UI and item info in that order.
	/// </summary>
	public virtual void ServerFinishMargeData()
	{
		this.m_bIsMarging = false;
		this.m_margeData[0].SetCaption(string.Empty);
		this.m_margeData[1].SetCaption(string.Empty);
		this.m_margeData[2].SetCaption(string.Empty);
		this.m_btnPutMergeItem.SetCaption(main.g_StringTable.GetMessage("UIEnhance_0024"));
		this.m_btnMerge.SetCaption(main.g_StringTable.GetMessage("UIEnhance_0021"));
		this.SetMergeIcon();
		this.UpdateMergeUI();
		this.SetItemInfo();
	}

	/// <summary>
	/// Outside a merge, mode 0 only starts the slot-1 fade and OnUpdate sends the two-item command
	/// later. Modes 1 to 4 send "mold" with the mode plus one; for example, mode 3 sends "mold 4
	/// &lt;guid&gt;". During a merge it cancels, asking first when imergeCount is positive.
	/// </summary>
	public virtual void OnBtnMergrClick(cGUIButton obj)
	{
		if (!(UnityEngine.Object)main.g_DesktopGame)
		{
			return;
		}
		cGUIForm sysForm = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormSysVIM));
		if (sysForm == null)
		{
			return;
		}
		string command = null;
		if (!this.m_bIsMarging)
		{
			switch (this.m_iMargeType)
			{
			case 0:
				if (this.m_MergeArray[0] != null && this.m_MergeArray[1] != null)
				{
					this.m_MergeIcon[1].ShowHideIcon(-1);
					this.m_iMergeStage = cFormEnhance.eStage.eMergeStart;
				}
				break;
			case 1:
				if (this.m_MergeArray[0] != null)
				{
					command = "mold 2 " + this.m_MergeArray[0].m_strGUID;
					TcpSocket.MudServerMgr.SInput.SendData(command);
				}
				break;
			case 2:
				if (this.m_MergeArray[0] != null)
				{
					command = "mold 3 " + this.m_MergeArray[0].m_strGUID;
					TcpSocket.MudServerMgr.SInput.SendData(command);
				}
				break;
			case 3:
				if (this.m_MergeArray[0] != null)
				{
					command = "mold 4 " + this.m_MergeArray[0].m_strGUID;
					TcpSocket.MudServerMgr.SInput.SendData(command);
				}
				break;
			case 4:
				if (this.m_MergeArray[0] != null)
				{
					command = "mold 5 " + this.m_MergeArray[0].m_strGUID;
					TcpSocket.MudServerMgr.SInput.SendData(command);
				}
				break;
			}
		}
		else if (this.imergeCount > 0)
		{
			cFormMultiUse multiUse = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMultiUse)) as cFormMultiUse;
			if (multiUse != null)
			{
				multiUse.m_OnSelected = this.OnBtnEnsureCancel;
				multiUse.SetContent(string.Empty, main.g_StringTable.GetMessage("UIEnhance_0042"));
				multiUse.Popup();
			}
		}
		else
		{
			this.OnBtnEnsureCancel(0);
		}
	}

	/// <summary>
	/// Index 0 confirms. It sends the cancel command for the slot-0 item and restores full opacity
	/// on the slot-1 icon, which OnUpdate's stage checks wait to reach zero.
	/// </summary>
	public virtual void OnBtnEnsureCancel(int index)
	{
		if (index == 0)
		{
			string sTxt = "mold 7 " + this.m_MergeArray[0].m_strGUID;
			TcpSocket.MudServerMgr.SInput.SendData(sTxt);
			this.m_MergeIcon[1].m_ItemIcon.m_fAlpha = 1f;
		}
	}

	public virtual void OnBtnPutMergrClick(cGUIButton obj)
	{
		cGUIForm sysForm = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormSysVIM));
		if (sysForm == null)
		{
			return;
		}
		string message = null;
		cEquipItem equipItem = null;
		string sTxt = null;
		// The put button has three roles. While merging it accepts the result. When the active
		// slot is filled it removes the item. When the slot is empty it validates the selected
		// item, if one is chosen, with the same rules as the double-click path and places it.
		if (this.m_bIsMarging)
		{
			// Accepting sends "mold 6" with slot 0's GUID and restores the slot-1 icon's opacity,
			// as the cancel path does.
			sTxt = "mold 6 " + this.m_MergeArray[0].m_strGUID;
			TcpSocket.MudServerMgr.SInput.SendData(sTxt);
			this.m_MergeIcon[1].m_ItemIcon.m_fAlpha = 1f;
		}
		else if (!RuntimeServices.EqualityOperator(this.m_MergeArray[this.m_iMergeIconIndex], null))
		{
			// Emptying slot 0 while slot 1 is filled clears both, slot 1 first, so slot 0 ends up
			// active.
			if (this.m_iMergeIconIndex == 0 && !RuntimeServices.EqualityOperator(this.m_MergeArray[1], null))
			{
				this.m_MergeArray[1] = null;
				this.OnMergeEquipItemIconClickForServer(this.m_MergeIcon[1]);
				this.m_MergeArray[0] = null;
				this.OnMergeEquipItemIconClickForServer(this.m_MergeIcon[0]);
			}
			else
			{
				this.m_MergeArray[this.m_iMergeIconIndex] = null;
				this.OnMergeEquipItemIconClickForServer(this.m_MergeIcon[this.m_iMergeIconIndex]);
			}
		}
		else if (this.m_cSelectEquip != null)
		{
			equipItem = this.m_cSelectEquip;
			if (equipItem.GetItemQuality() < 5)
			{
				message = main.g_StringTable.GetMessage("UIEnhance_0026");
				((cFormSysVIM)sysForm).Parse(message);
			}
			else if (equipItem.GetItemType() == 10214 && this.m_iMergeIconIndex == 0)
			{
				message = main.g_StringTable.GetMessage("UIEnhance_0027");
				((cFormSysVIM)sysForm).Parse(message);
			}
			else if (this.m_iMergeIconIndex == 1 && RuntimeServices.EqualityOperator(this.m_MergeArray[0], null))
			{
				message = main.g_StringTable.GetMessage("UIEnhance_0027");
				((cFormSysVIM)sysForm).Parse(message);
			}
			else if (this.m_iMergeIconIndex == 1 && this.m_MergeArray[0].GetItemQuality() != equipItem.GetItemQuality())
			{
				message = main.g_StringTable.GetMessage("UIEnhance_0030");
				((cFormSysVIM)sysForm).Parse(message);
			}
			else if (this.m_iMergeIconIndex == 1 && this.m_MergeArray[0].GetItemType() != equipItem.GetItemType() && equipItem.GetItemType() != 10214)
			{
				message = main.g_StringTable.GetMessage("UIEnhance_0035");
				((cFormSysVIM)sysForm).Parse(message);
			}
			else if (this.m_iMergeIconIndex == 1 && equipItem.GetItemLevel() > 1)
			{
				message = main.g_StringTable.GetMessage("UIEnhance_0028");
				((cFormSysVIM)sysForm).Parse(message);
			}
			else if (this.m_iMergeIconIndex == 1 && equipItem.m_iItemSite != 0)
			{
				message = main.g_StringTable.GetMessage("UIEnhance_0029");
				((cFormSysVIM)sysForm).Parse(message);
			}
			else if (RuntimeServices.EqualityOperator(this.m_MergeArray[0], equipItem))
			{
				message = main.g_StringTable.GetMessage("UIEnhance_0031");
				((cFormSysVIM)sysForm).Parse(message);
			}
			else
			{
				// Placement passes the same checks as the double-click path, and in mode 0 focus
				// moves on to slot 1 afterwards.
				this.m_MergeArray[this.m_iMergeIconIndex] = this.m_cSelectEquip;
				this.OnMergeEquipItemIconClickForServer(this.m_MergeIcon[this.m_iMergeIconIndex]);
				if (this.m_iMergeIconIndex == 0 && this.m_iMargeType == 0)
				{
					this.OnMergeEquipItemIconClickForServer(this.m_MergeIcon[1]);
				}
			}
		}
		this.SetMergeIcon();
		this.SetMargeButton();
		// Rebuilds the grid so the lock marker follows the current slot-0 item.
		this.SetFormEnhacneEquipItem(this.m_iEnhanceShowType);
	}

	/// <summary>
	/// Cycles the merge mode, wrapping at both ends. The top mode is 2 below VIP 1, 3 for VIP 1 to
	/// 5 and 4 from VIP 6, capped by the table's ReforgeModeNum value. For example, VIP 3 with a
	/// limit of 4 gives modes 0 to 3, and pressing tag 1 at 3 returns to 0.
	/// </summary>
	public virtual void OnBtnChangeTypeClick(cGUIButton obj)
	{
		int maxType = 2;
		string sTxt = null;
		int modeLimit = main.g_StringTable.GetInt("ReforgeModeNum", "value");
		if (main.g_PlayerProp.iVIPLevel < 1)
		{
			maxType = 2;
		}
		else if (main.g_PlayerProp.iVIPLevel < 6)
		{
			maxType = 3;
		}
		else
		{
			maxType = 4;
		}
		if (maxType > modeLimit)
		{
			maxType = modeLimit;
		}
		int tag = obj.m_iTag;
		if (tag == 0)
		{
			if (this.m_iMargeType <= 0)
			{
				this.m_iMargeType = maxType;
			}
			else
			{
				this.m_iMargeType--;
			}
		}
		else if (tag == 1)
		{
			if (this.m_iMargeType >= maxType)
			{
				this.m_iMargeType = 0;
			}
			else
			{
				this.m_iMargeType++;
			}
		}
		sTxt = "UIEnhanceType_000" + this.m_iMargeType;
		this.m_labChangeType.SetCaption(main.g_StringTable.GetMessage(sTxt));
		sTxt = "UIEnhanceTypeMoney_000" + this.m_iMargeType;
		this.m_labelMoney[3].SetCaption(main.g_StringTable.GetMessage(sTxt));
		// UpdateMergeUI clears slot 1 when the new mode is not 0.
		this.UpdateMergeUI();
	}

	/// <summary>
	/// Switches to the clicked hero's equipment. Clearing the selection makes the rebuild select
	/// that hero's first item.
	/// </summary>
	public virtual void OnHeroListClick(cHero pHero)
	{
		string icon = null;
		icon = "Assets/Resources/Interface/Texture/Btn155.tga";
		this.m_btnShowBank.SetIcon(icon);
		this.m_cSelectHero = pHero;
		this.m_cSelectEquip = null;
		this.m_iEnhanceShowType = 2;
		this.SetFormEnhacneEquipItem(this.m_iEnhanceShowType);
	}

	/// <summary>
	/// Switches to the bag view and clears the hero list's highlight; the current item selection is
	/// kept.
	/// </summary>
	public virtual void OnShowBankClick(cGUIButton obj)
	{
		string icon = null;
		icon = "Assets/Resources/Interface/Texture/Btn156.tga";
		this.m_btnShowBank.SetIcon(icon);
		this.m_HeroList.ClearSelect();
		this.m_iEnhanceShowType = 1;
		this.SetFormEnhacneEquipItem(this.m_iEnhanceShowType);
	}

	/// <summary>
	/// Rebuilds the grid in the current view mode, used after ServerSetMargeData changes the items.
	/// </summary>
	public virtual void ReflashEnchanceList()
	{
		this.SetFormEnhacneEquipItem(this.m_iEnhanceShowType);
	}
}
