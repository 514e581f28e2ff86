/*
 * Tab of the common form that lists the player's gems as icons in a scroll panel and shows the
 * selected gem's name, tooltips and computed price. Server actions are sent as text commands
 * through TcpSocket.MudServerMgr.SInput. OnNewComponent binds widgets by ID and tag, OnReady sets
 * captions and hides unused controls, and OnShow registers the three tabs before refreshing the
 * display. The current selection is kept in m_cSelectEquip, and SetItemInfo, OnPaint, the function
 * buttons and the popup callbacks all read it. Confirmation popups reuse cFormMultiUse through its
 * m_OnSelected callback, and each callback acts only on index 0.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class cFormGemBank : cFormCommonTab
{
	public cGUIScrollPanel m_SP;
	public cGUILayout m_ezLayoutINFO;
	public cGUILayout m_ezItemINFO;
	public cGUILayout m_ezLayoutName;
	public cGUIPanel m_ezPanelIcon;
	public cGUIPanel m_pItemNameBase;
	public cGUIPanel m_pItemInfoBase;
	public cGUILabel[] m_pLblCaption = new cGUILabel[2];
	public cGUIButton[] m_btnUpgrade = new cGUIButton[4];
	public cGUILabel[] m_pLblMoney = new cGUILabel[2];
	public cGUILabel m_pLblTime; // Sales Time
	public cGUILabel m_pLblGridNum;
	public cGUIPanel m_pClockIcon;
	public cGUIPanel m_pTimeBase;
	public cGUIPanel[] m_pNoItemBase = new cGUIPanel[2];
	public cGUIButton m_btnShowEquip;
	public cGUIPanel[] m_labelmoneyBase = new cGUIPanel[2];
	public cGUIPanel m_pMoneyIcon;
	
	/// <summary>
	/// Slot limit read from the WarehouseSlotMax row of the string table in OnReady.
	/// </summary>
	public int m_iBankMax;
	/// <summary>
	/// Timestamp that throttles button 1; it is set when the tab is shown and again after each
	/// send.
	/// </summary>
	public float m_MouseDownTime;
	public cEquipItem m_cSelectEquip;
	/// <summary>
	/// Value computed in UpdateFormBank from bag size and compared with the player's gold in
	/// OnBuySelected.
	/// </summary>
	public int m_iMoney;

	public override void OnNewComponent(cGUIBase obj)
	{
		switch (obj.m_ID)
		{
		case "ScrollPanel":
			m_SP = obj as cGUIScrollPanel;
			break;
		case "ItemPanel":
			m_ezPanelIcon = obj as cGUIPanel;
			break;
		case "ItemNameBase":
			m_pItemNameBase = obj as cGUIPanel;
			break;
		case "InfoBase":
			m_pItemInfoBase = obj as cGUIPanel;
			break;
		case "LayoutItemName":
			m_ezLayoutName = obj as cGUILayout;
			m_ezLayoutName.m_bAlignToCenter = false;
			break;
		case "LayoutInfo":
			m_ezLayoutINFO = obj as cGUILayout;
			m_ezLayoutINFO.m_bAlignToCenter = false;
			break;
		case "itemInfo":
			m_ezItemINFO = obj as cGUILayout;
			break;
		case "BtnFunc":
			// The four function buttons share OnBtnFuncClick, which branches on this tag (0 to 3).
			m_btnUpgrade[obj.m_iTag] = obj as cGUIButton;
			m_btnUpgrade[obj.m_iTag].m_OnMouseClick = OnBtnFuncClick;
			break;
		case "labCaption":
			m_pLblCaption[obj.m_iTag] = obj as cGUILabel;
			break;
		case "labelmoney":
			m_pLblMoney[obj.m_iTag] = obj as cGUILabel;
			m_pLblMoney[obj.m_iTag].SetShadowMode(0);
			break;
		case "LabelTime":
			m_pLblTime = obj as cGUILabel;
			break;
		case "labSlotNum":
			m_pLblGridNum = obj as cGUILabel;
			break;
		case "ClockIcon":
			m_pClockIcon = obj as cGUIPanel;
			break;
		case "TimeBase":
			m_pTimeBase = obj as cGUIPanel;
			break;
		case "NoItembase":
			m_pNoItemBase[obj.m_iTag] = obj as cGUIPanel;
			break;
		case "Btnshow":
			m_btnShowEquip = obj as cGUIButton;
			// The lambda casts the sender so the click fits OnShowEquipClick's cGUIButton
			// parameter.
			m_btnShowEquip.m_OnMouseClick = (btn) => OnShowEquipClick((cGUIButton)btn);
			break;
		case "labelmoneyBase":
			m_labelmoneyBase[obj.m_iTag] = obj as cGUIPanel;
			break;
		case "moneyIcon":
			m_pMoneyIcon = obj as cGUIPanel;
			break;
		}
	}
	public override void OnReady()
	{
		m_pLblCaption[0].SetCaption(main.g_StringTable.GetMessage("formBank_0005"));
		m_pLblCaption[1].SetCaption(main.g_StringTable.GetMessage("formBank_0004"));
		m_btnUpgrade[0].SetCaption(main.g_StringTable.GetMessage("formBank_0001"));
		m_btnUpgrade[1].SetCaption(main.g_StringTable.GetMessage("FormGem_005"));
		m_btnUpgrade[2].SetCaption(main.g_StringTable.GetMessage("formBank_0003"));
		m_btnUpgrade[3].SetCaption(main.g_StringTable.GetMessage("formBank_0010"));
		// Buttons 0, 2 and 3 end up hidden here, so button 1, which UpdateFormBank shows, is the
		// only function button visible.
		m_btnUpgrade[2].Hide();
		m_btnUpgrade[3].Hide();
		
		m_pNoItemBase[0].SetCaption(main.g_StringTable.GetMessage("UIHeroEquip_0009"));
		m_pNoItemBase[1].SetCaption(main.g_StringTable.GetMessage("UIHeroEquip_0008"));	
		m_ezItemINFO.ParseMsg(main.g_StringTable.GetMessage("FormGem_006"));
		m_iBankMax = main.g_StringTable.GetInt("WarehouseSlotMax", "value");
		
		m_btnUpgrade[0].Hide();
		m_labelmoneyBase[0].Hide();
		m_pClockIcon.Hide();
		m_pLblTime.Hide();
		m_pTimeBase.Hide();
	}
	public override void OnLanguage()
	{
		
	}
	public override void OnShow(cFormCommon pFormCommon)
	{
		// Tabs are added before one is made current, so the gem bank tab exists when it is
		// selected.
		pFormCommon.AddTab(eFormCommonTab.eTabGemBank);
		pFormCommon.AddTab(eFormCommonTab.eTabGem);
		pFormCommon.AddTab(eFormCommonTab.eTabPunchHole);
		pFormCommon.SetCurrentTab(eFormCommonTab.eTabGemBank);
		UpdateFormBank();
		SetItemInfo();
		// Resetting the timer here blocks button 1 for 0.5 s after the tab opens.
		m_MouseDownTime = Time.realtimeSinceStartup;
	}
	// Add From Bank Panel
	public virtual void SetFormBankEquipItem()
	{
		if (main.g_PlayerProp == null)
		{
			return;
		}
		// The old icons are dropped by replacing the list, but the current selection is kept.
		m_SP.m_ChildList = new Array();
		int iEquipItemNum = main.g_PlayerProp.m_GemList.Count;
		for (int i = 0; i < iEquipItemNum; i++)
		{
			cEquipItem pEquip = null;
			if (main.g_PlayerProp.m_GemList[i] is cEquipItem)
			{
				pEquip = (cEquipItem)main.g_PlayerProp.m_GemList[i];
			}
			else
			{
				// Entries that are not cEquipItem go through the Boo runtime coercion, which
				// throws if the conversion fails.
				pEquip = (cEquipItem)Boo.Lang.Runtime.RuntimeServices.Coerce(main.g_PlayerProp.m_GemList[i], typeof( cEquipItem) );
			}
			
			cGUIItemIcon pItemIcon = new cGUIItemIcon();
			pItemIcon.SetEquipItem(pEquip);
			// The tag is the gem's list index, which OnItemIConClick uses to find the gem again.
			pItemIcon.m_iTag = i;
			// Icons form a five-column grid with a 110-unit pitch and a 20-unit margin; for
			// example, i = 7 falls in column 2 and row 1, giving (240, 130, 100, 100) before
			// desktop scaling.
			Rect rect = new Rect( 20 + i % 5*110 , 20 + i / 5*110, 100, 100);
			rect = main.g_DesktopGame.GetScaleRect(rect);
			pItemIcon.m_Rect = rect;
			pItemIcon.m_GUIStyle = new GUIStyle();
			pItemIcon.m_OnMouseClick = (btn) => OnItemIConClick((cGUIItemIcon)btn);
			m_SP.m_ChildList.Add(pItemIcon);
		}
		// With no gems, the first placeholder panel is shown in place of the grid.
		if(0 >= iEquipItemNum)
		{
			m_pNoItemBase[0].Show();
		}
		else
		{
			m_pNoItemBase[0].Hide();
		}
		SetItemInfo();
		UpdateFormBank();
		// The scroll panel is readied only after its child list has been filled.
		m_SP.OnReady();             
	}
	public virtual void OnItemIConClick(cGUIItemIcon cbtn)
	{
		if(main.g_PlayerProp == null)
		{
			return;
		}
		// Every icon is first reset with ShowSelect(1), so only the clicked icon keeps
		// ShowSelect(0).
		for (int i = 0; i < m_SP.m_ChildList.length; i++)
		{
			cGUIItemIcon pItem = m_SP.m_ChildList[i] as cGUIItemIcon;
			pItem.ShowSelect(1);
		}
		// A tag outside the current list clears the selection and rebuilds the grid.
		if (cbtn.m_iTag < m_SP.m_ChildList.length && cbtn.m_iTag >= 0)
		{
			cbtn.ShowSelect(0);
			if (main.g_PlayerProp.m_GemList[cbtn.m_iTag] is cEquipItem)
			{
				m_cSelectEquip = (cEquipItem)main.g_PlayerProp.m_GemList[cbtn.m_iTag];
			}
			else
			{
				m_cSelectEquip = (cEquipItem)Boo.Lang.Runtime.RuntimeServices.Coerce( main.g_PlayerProp.m_GemList[cbtn.m_iTag], typeof(cEquipItem));
			}
			SetItemInfo();
		}
		else
		{
			InitFromBank();		
			SetFormBankEquipItem();
		}
	}
	// Setting Message Box Word
	public virtual void SetItemInfo()
	{
		if(m_cSelectEquip != null)
		{
			string strIcon = null;
			int iPic = m_cSelectEquip.GetItemIcon();
			// The texture path is built from the numeric icon id the item returns.
			strIcon = "Assets/Resources/Interface/Texture/" + iPic.ToString();
			m_ezPanelIcon.SetIcon(strIcon);
			
			m_btnShowEquip.Show();
			// 裝備名稱
			m_ezLayoutName.ClearAll();
			m_ezLayoutName.ParseMsg(m_cSelectEquip.GetNameToolTip());
			
			string strInfo = null;
			m_ezLayoutINFO.ClearAll();
			// 裝備說明
			strInfo = m_cSelectEquip.GetToolTip();
			m_ezLayoutINFO.ParseMsg(strInfo);
			// 裝備說明
			strInfo = m_cSelectEquip.GetLevelToolTip(0);
			m_ezLayoutINFO.ParseMsg(strInfo);
			
			strInfo = string.Empty;
			m_ezLayoutINFO.ParseMsg(strInfo);
			
			m_pItemInfoBase.Show();
			m_pNoItemBase[1].Hide();
			
			// calculation equipment of upgrade price			
			int iUpPrice = 0;			
			// The upgrade price sums one term per level from the item level down to 1, using level
			// rows 13102000 to 13102000 + level - 1 and quality row 13103001 + quality, with the
			// column picked by item type. For example, a value of 250 with a quality value of 10
			// adds 250 * 10 / 125 = 20, and level 0 adds nothing.
			for (int i = m_cSelectEquip.GetItemLevel(); 1 <= i; --i)
			{
				int n1 = 13102000 ;
				int iLvUpgradeValue = 0;				
				n1 = n1 + m_cSelectEquip.GetItemLevel() - i;
				iLvUpgradeValue = main.g_StringTable.GetInt(n1.ToString(), "eq_lvup_value");
				int n2 = 13103001;
				int iQuaItemValue = 0;				
				n2 = n2 + m_cSelectEquip.GetItemQuality();				
				string strRemark = null;				
				switch (m_cSelectEquip.GetItemType())
				{
				case 10201:
					strRemark = "weapon";
					break;
				case 10202:
					strRemark = "armor";
					break;
				case 10203:
					strRemark = "metal";
					break;
				case 10204:
					strRemark = "clock";
					break;
				case 10205:
					strRemark = "book";
					break;
				case 10206:
					strRemark = "shield";
					break;
				case 10207:
					strRemark = "jewel";
					break;
				default:
					break;
				}
				iQuaItemValue = main.g_StringTable.GetInt(n2.ToString(), strRemark);
				iUpPrice = iUpPrice + iLvUpgradeValue * iQuaItemValue / 125;
				// The running total is clamped at zero after each step, so negative table values
				// cannot push it below 0.
				if (iUpPrice < 0)
				{
					iUpPrice = 0;
				}             
			}			
			int iCost = 0;
			// The displayed cost is the item's base price plus the summed upgrade price.
			iCost = m_cSelectEquip.GetItemPrice() + iUpPrice;
			m_pLblMoney[1].SetCaption(iCost.ToString());			
		}
		else
		{
			// update information
			m_ezLayoutINFO.ClearAll();
			m_ezLayoutName.ClearAll();
			m_pLblTime.SetCaption(" ");
			m_ezPanelIcon.m_GUIStyle.normal.background = null;
			m_btnShowEquip.Hide();
			m_pLblMoney[1].SetCaption(string.Empty);		
			m_btnUpgrade[2].Hide();
			m_pItemInfoBase.Hide();
			m_pNoItemBase[1].Show();
		}
	}
	// Timer automatically update
	public override void OnPaint(bool bVisible)
	{
		// The countdown is skipped while the tab is not visible.
		if (!bVisible)
		{
			return;
		}
		if (m_cSelectEquip != null)
		{
			int iTime = m_cSelectEquip.m_iTimeLeft;
			string strTmsg = null;       
			
			int iHour = 0;
			int iMin = 0;
			int iSec = 0;
			// m_iTimeLeft is treated as an end time on the realtimeSinceStartup clock, and the
			// remaining time is clamped at 0. For example, 3725 s left displays as "1:2:5", with
			// no zero padding.
			iTime = (int) (iTime - Time.realtimeSinceStartup);
			if (iTime <= 0)
			{
				iTime = 0;
			}
			iHour = iTime / 3600;
			iMin = iTime % 3600 / 60;
			iSec = iTime % 3600 % 60;
			if (0 < iHour)
			{
				strTmsg = strTmsg + iHour + ":" + iMin + ":" + iSec;
			}
			else if (0 < iMin)
			{
				strTmsg = strTmsg + iMin + ":" + iSec;
			}
			else
			{
				strTmsg = strTmsg + iSec;
			}
			m_pLblTime.SetCaption(strTmsg);
		}
	}
	// init inventory information
	public virtual void InitFromBank()
	{
		// This clears the selection and its display but leaves the icon grid in place.
		m_ezPanelIcon.m_GUIStyle.normal.background = null;
		m_cSelectEquip = null;
		m_btnShowEquip.Hide();
		m_pLblTime.SetCaption(" ");
		m_ezLayoutINFO.ClearAll();
		m_ezLayoutName.ClearAll();
		m_pLblMoney[1].SetCaption(" ");
	}
	// Update Inventory Grids Money
	public virtual void UpdateFormBank()
	{ 
		string strMsg=null;		
		// The label shows used slots over bag size, for example "12/20".
		strMsg = strMsg + main.g_PlayerProp.GetEquipItemNum() + "/" + main.g_PlayerProp.iMaxBagSize;
		m_pLblGridNum.SetCaption(strMsg);
		
		
		// For example, a bag size of 20 gives (20 - 9) * 5 = 55, and any size of 9 or less gives
		// 0.
		m_iMoney = (main.g_PlayerProp.iMaxBagSize - 9) * 5;
		if (m_iMoney < 0)
		{
			m_iMoney = 0;
		}		
		m_pLblMoney[0].SetCaption(m_iMoney.ToString());
		
		m_pLblMoney[0].Hide();
		m_pMoneyIcon.Hide();
		
		m_btnUpgrade[1].Show();
		m_labelmoneyBase[1].Hide();	
		m_pLblCaption[0].Hide();
	}
	
	public virtual void ReFresh()
	{
		m_SP.m_ChildList = new Array();
		m_cSelectEquip = null;
	}
	// Make your selection function
	public virtual void OnBtnFuncClick(cGUIBase obj)
	{
		if(main.g_DesktopGame == null)
		{
			return;
		}
		// If either the multi-use form or the message form is missing, no button does anything,
		// even buttons that do not use them.
		cFormMultiUse pFormMultiUse =  main.g_DesktopGame.GetForm( typeof(cFormMultiUse)) as cFormMultiUse;
		cGUIForm pVIMForm =  main.g_DesktopGame.GetForm( typeof(cFormSysVIM));
		if(pVIMForm == null)
		{
			return;
		}
		string strErr = null;
		string strB = null;
		if (pFormMultiUse != null)
		{
			switch (obj.m_iTag)
			{
				case 0:
				// Case 0 needs a selection, because it reads m_cSelectEquip.m_strGUID. A full bag
				// shows message 12701001 instead of sending.
				if (main.g_PlayerProp.GetEquipItemNum() >= main.g_PlayerProp.iMaxBagSize)
				{
					strErr = main.g_StringTable.GetString("12701001");
					(pVIMForm as cFormSysVIM).Parse(strErr);            
				}
				else
				{
					strB = strB + "inv 1 " + m_cSelectEquip.m_strGUID;
					TcpSocket.MudServerMgr.SInput.SendData(strB);
				}
				break;
				case 1:
				// This sends at most one "mosaic 4" per 0.5 s, and the timer restarts only when a
				// command is sent.
				float fMouseDownTime = Time.realtimeSinceStartup - m_MouseDownTime;
				if (fMouseDownTime >= 0.5f)
				{
					m_MouseDownTime = Time.realtimeSinceStartup;
					strB = strB + "mosaic 4";
					TcpSocket.MudServerMgr.SInput.SendData(strB);
				}
				break;
				// Sell Selection
				case 2:
				// The callback is set before the popup opens. The confirmation text depends on
				// whether the level is below 2 or the type is 10208.
				pFormMultiUse.m_OnSelected = OnSellSelected;
				if (m_cSelectEquip.m_iLevel < 2 || m_cSelectEquip.GetItemType() == 10208)
				{
					pFormMultiUse.SetContent(main.g_StringTable.GetMessage("formBank_0008"),main.g_StringTable.GetMessage("formBank_0009"));
				}
				else
				{
					pFormMultiUse.SetContent(main.g_StringTable.GetMessage("formBank_0008"),main.g_StringTable.GetMessage("formBank_0011"));
				}
				pFormMultiUse.Popup();
				break;
				// Equipping process	
				case 3:
				// The seven types that price lookups map to columns open the hero equip tab, type
				// 10208 opens the hero weapon tab, and any other type sends "use" with the item's
				// GUID.
				if (m_cSelectEquip.GetItemType() == 10201 || m_cSelectEquip.GetItemType() == 10202 || m_cSelectEquip.GetItemType() == 10203 || m_cSelectEquip.GetItemType() == 10204 || m_cSelectEquip.GetItemType() == 10205 || m_cSelectEquip.GetItemType() == 10206 || m_cSelectEquip.GetItemType() == 10207)
				{
					cFormHeroEquip pFormHeroEquip = null;
					cFormCommon pFormCommon =  main.g_DesktopGame.GetForm( typeof(cFormCommon)) as cFormCommon;
					if (pFormCommon != null)
					{
						pFormCommon.ShowTab(eFormCommonTab.eTabHeroEquip);
						pFormHeroEquip =  pFormCommon.GetTab( eFormCommonTab.eTabHeroEquip) as cFormHeroEquip;
						pFormHeroEquip.ShowFromEquip(m_cSelectEquip);
					}
				}
				else if (m_cSelectEquip.GetItemType() == 10208)
				{
					cFormCommon pFormCommon =  main.g_DesktopGame.GetForm( typeof(cFormCommon)) as cFormCommon;
					if (pFormCommon != null)
					{
						pFormCommon.ShowTab(eFormCommonTab.eTabHeroWeapon);
					}
				}
				else
				{
					strB =  strB + "use " + m_cSelectEquip.m_strGUID;
					TcpSocket.MudServerMgr.SInput.SendData(strB);
				}             
				break;
			}
		}
	}
	/// <summary>
	/// On index 0, a cost above the player's gold opens a popup whose answer goes to StoreCallBack;
	/// otherwise "inv 2" is sent.
	/// </summary>
	public virtual void OnBuySelected(int index)
	{
		if (index == 0)
		{
			if (m_iMoney > main.g_PlayerProp.iResGold)
			{
				cGUIForm pMultiUseForm = main.g_DesktopGame.GetForm(typeof(cFormMultiUse));
				if (pMultiUseForm != null)
				{
					
					(pMultiUseForm as cFormMultiUse).m_OnSelected = StoreCallBack;
					(pMultiUseForm as cFormMultiUse).SetContent(main.g_StringTable.GetMessage("UIAccountSettingMsg_003"),main.g_StringTable.GetMessage("multiuse",3));
					(pMultiUseForm as cFormMultiUse).Popup();
				}
			}
			else
			{
				TcpSocket.MudServerMgr.SInput.SendData("inv 2");
			}
		}
	}
	
	/// <summary>
	/// Only index 0 triggers CashFlowControl.
	/// </summary>
	public virtual void StoreCallBack(int btn)
	{
		if (btn == 0)
		{
			main.g_PlayerProp.CashFlowControl();
		}
	}
	/// <summary>
	/// On index 0, this switches to the enhance tab and calls ShowEquipLevelDown there. It needs
	/// the common form to be registered.
	/// </summary>
	public virtual void goToFoemEnhance(int index)
	{
		if (m_cSelectEquip == null)
		{
			return;
		}
		if (index == 0)
		{
			cFormEnhance pFormEnhance = null;
			cFormCommon pFormCommon =  main.g_DesktopGame.GetForm( typeof(cFormCommon)) as cFormCommon;
			pFormEnhance =  pFormCommon.GetTab(eFormCommonTab.eTabEnhance) as cFormEnhance;
			pFormCommon.ShowTab(eFormCommonTab.eTabEnhance);
			pFormEnhance.ShowEquipLevelDown();
		}
	}
	/// <summary>
	/// The sale is sent only if the price fits the free crystal capacity. For example, with a
	/// maximum of 1000 and 900 held, a price of 150 shows message 12701004, while a price of 100
	/// sends "shop 3" with the item's GUID.
	/// </summary>
	public virtual void OnSellSelected(int index)
	{
		if(m_cSelectEquip == null)
		{
			return;
		}
		if (index == 0)
		{
			cGUIForm pVIMForm =  main.g_DesktopGame.GetForm(typeof(cFormSysVIM));
			if(pVIMForm == null)
			{
				return;
			}
			int iPrice = m_cSelectEquip.GetItemPrice();
			string strMsg = null;
			if (iPrice > main.g_PlayerProp.iResCrystalMax - main.g_PlayerProp.iResCrystal)
			{
				strMsg = main.g_StringTable.GetString("12701004");
				(pVIMForm as cFormSysVIM).Parse(strMsg);
			}
			else
			{
				string strB = null;
				strB = strB + "shop 3 " + m_cSelectEquip.m_strGUID;
				TcpSocket.MudServerMgr.SInput.SendData(strB);
			}
		}
	}
	// link
	public virtual void OnShowEquipClick(cGUIButton obj)
	{
		// The selected gem is posted as a link to the channel form with argument 0.
		if (m_cSelectEquip != null)
		{
			cFormChannel pFormChannel =  main.g_DesktopGame.GetForm( typeof(cFormChannel)) as cFormChannel;
			pFormChannel.PostLink(m_cSelectEquip, 0);
		}
	}
	
}
