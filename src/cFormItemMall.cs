/*
 * Runs the item-mall tab of the shop window. It builds a shop list from string-table rows and
 * shows it as a grid of item icons in a scroll panel. It keeps one selected item whose picture,
 * tooltips, price and stock count fill the detail area. Stock counts arrive from the server into
 * an array indexed by item index minus one. Buying goes through a confirm popup, then local checks
 * for gold, bag space and stock, and only then sends a purchase command to the server.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class cFormItemMall : cFormCommonTab
{
	public cGUIScrollPanel m_SP;

	public cGUILayout m_ezLayoutINFO;

	public cGUILayout m_ezLayoutName;

	public cGUIPanel m_ezPanelIcon;

	public cGUIPanel m_pItemNameBase;

	public cGUIPanel m_pItemInfoBase;

	public cGUILabel m_pLblCaption;

	public cGUIButton m_btnUpgrade;

	public cGUILabel m_pLblMoney;

	public cGUILabel m_pLblItemNum;

	public cEquipItem m_cSelectEquip;

	public ArrayList m_ShopList;

	public int m_MaxItemNum;

	public int[] m_ItemNumberArray;

	public bool m_firstTime;

	/// <summary>
	/// Binds each child widget to a field by its ID. The two layouts are switched to left
	/// alignment, and the function button is wired to open the buy confirmation.
	/// </summary>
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
			case "BtnFunc":
				m_btnUpgrade = obj as cGUIButton;
				m_btnUpgrade.m_OnMouseClick = this.OnBtnFuncClick;
				break;
			case "labCaption":
				m_pLblCaption = obj as cGUILabel;
				break;
			case "labelmoney":
				m_pLblMoney = obj as cGUILabel;
				break;
			case "LabelTime":
				m_pLblItemNum = obj as cGUILabel;
				break;
		}
	}

	public override void OnReady()
	{
		m_btnUpgrade.SetCaption(main.g_StringTable.GetMessage("formShop_0001"));
		m_pLblCaption.SetCaption(main.g_StringTable.GetMessage("formShop_0002"));
		// The item count comes from the string table and sizes the stock array. It replaces the
		// constructor's default of 50, so OnReady must run before OnShow builds the list.
		m_MaxItemNum = main.g_StringTable.GetInt("GemShopNum", "value");
		m_ItemNumberArray = new int[m_MaxItemNum];
	}

	public override void OnLanguage()
	{
	}

	public override void OnShow(cFormCommon pFormCommon)
	{
		pFormCommon.AddTab(eFormCommonTab.eTabShop);
		pFormCommon.AddTab(eFormCommonTab.eTabItemMall);
		pFormCommon.AddTab(eFormCommonTab.eTabPersonShop);
		pFormCommon.SetCurrentTab(eFormCommonTab.eTabItemMall);
		// The list and icons are built only once. Each item reads row 13002000 + i, so i = 3 reads
		// row 13002003. SetIndex stores the 1-based i, while the icon tag is the 0-based list
		// position.
		if (m_firstTime)
		{
			for (int i = 1; i <= m_MaxItemNum; i++)
			{
				int rowKey = 13002000 + i;
				int itemId = main.g_StringTable.GetInt(rowKey.ToString(), "item_id");
				cEquipItem shopItem = new cEquipItem(itemId);
				shopItem.SetIndex(i);
				m_ShopList.Add(shopItem);
			}
			int count = m_ShopList.Count;
			for (int i = 0; i < count; i++)
			{
				cEquipItem equipItem = null;
				equipItem = (cEquipItem)m_ShopList[i];
				cGUIItemIcon icon = new cGUIItemIcon();
				icon.SetEquipItem(equipItem);
				icon.m_iTag = i;
				// Icons sit in a grid of five columns, 100 wide with 105 spacing, starting at 20.
				// For i = 7 that is column 2 and row 1, so the icon lands at x = 230, y = 125
				// before the desktop scale is applied.
				Rect r = new Rect((20 + i % 5 * 105), (20 + i / 5 * 105), 100f, 100f);
				r = ((cGUIDesktop)main.g_DesktopGame).GetScaleRect(r);
				icon.m_Rect = r;
				icon.m_GUIStyle = new GUIStyle();
				icon.m_OnMouseClick = clicked => OnItemIConClick((cGUIItemIcon)clicked);
				m_SP.m_ChildList.Add(icon);
			}
			m_firstTime = false;
		}
		m_SP.OnReady();
		string input = null;
		input = "shop 1 2";
		TcpSocket.MudServerMgr.SInput.SendData(input);
		// The first item is selected by default, but only when nothing has been selected yet.
		if (m_cSelectEquip == null)
		{
			m_cSelectEquip = (cEquipItem)m_ShopList[0];
			cGUIItemIcon firstIcon = m_SP.m_ChildList[0] as cGUIItemIcon;
			firstIcon.ShowSelect(0);
		}
		SetItemInfo();
	}

	public override void OnHide()
	{
		string input = null;
		input = "shop 4 0";
		TcpSocket.MudServerMgr.SInput.SendData(input);
	}

	public virtual void OnItemIConClick(cGUIItemIcon cbtn)
	{
		// Every icon is drawn unselected (ShowSelect(1)) before the clicked one is marked
		// (ShowSelect(0)). The tag check stops a stray tag from indexing past the list.
		for (int i = 0; i < m_SP.m_ChildList.length; i++)
		{
			cGUIItemIcon icon = m_SP.m_ChildList[i] as cGUIItemIcon;
			icon.ShowSelect(1);
		}
		if (cbtn.m_iTag >= 0 && cbtn.m_iTag < m_SP.m_ChildList.length)
		{
			cbtn.ShowSelect(0);
			m_cSelectEquip = (cEquipItem)m_ShopList[cbtn.m_iTag];
			SetItemInfo();
		}
	}

	/// <summary>
	/// Rebuilds the detail area from the selected item. The info layout gets the general tooltip
	/// followed by the level-0 tooltip, and the price is read from the same 13002000 + index row.
	/// The stock label is refreshed even when nothing is selected.
	/// </summary>
	public virtual void SetItemInfo()
	{
		if (m_cSelectEquip != null)
		{
			string iconPath = null;
			int iItemIconID = m_cSelectEquip.GetItemIcon();
			iconPath = "Assets/Resources/Interface/Texture/" + iItemIconID;
			m_ezPanelIcon.SetIcon(iconPath);
			m_ezLayoutName.ClearAll();
			m_ezLayoutName.ParseMsg(m_cSelectEquip.GetNameToolTip());
			string tooltip = null;
			m_ezLayoutINFO.ClearAll();
			tooltip = m_cSelectEquip.GetToolTip();
			m_ezLayoutINFO.ParseMsg(tooltip);
			tooltip = m_cSelectEquip.GetLevelToolTip(0);
			m_ezLayoutINFO.ParseMsg(tooltip);
			int rowKey = 13002000 + m_cSelectEquip.m_iIndex;
			int price = main.g_StringTable.GetInt(rowKey.ToString(), "price");
			m_pLblMoney.SetCaption(price.ToString());
		}
		updataNum();
	}

	public virtual void OnBtnFuncClick(cGUIBase obj)
	{
		cFormMultiUse multiUse = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMultiUse)) as cFormMultiUse;
		if (multiUse != null)
		{
			if (m_cSelectEquip == null)
			{
				return;
			}
			multiUse.m_OnSelected = OnBuySelected;
			multiUse.SetContent(main.g_StringTable.GetMessage("formBank_0006"), main.g_StringTable.GetMessage("formShop_0003"));
			multiUse.Popup();
		}
	}

	public virtual void OnBuySelected(int index)
	{
		// Only popup choice 0 proceeds; any other choice cancels the purchase.
		if (index != 0)
		{
			return;
		}
		cGUIForm sysForm = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormSysVIM));
		if (!(sysForm == null))
		{
			string ErrorStr = null;
			int iIndex = m_cSelectEquip.GetIndex();
			int rowKey = 13002000 + iIndex;
			int tmp_num = m_ItemNumberArray[iIndex - 1];
			int price = main.g_StringTable.GetInt(rowKey.ToString(), "price");
			// The checks run in a fixed order, so the player sees only the first failing reason:
			// not enough gold, then a full bag, then no stock left.
			if (price > main.g_PlayerProp.iResGold)
			{
				ErrorStr = main.g_StringTable.GetString("12701003");
                (sysForm as cFormSysVIM).Parse(ErrorStr);
			}
			else if (main.g_PlayerProp.GetEquipItemNum() >= main.g_PlayerProp.iMaxBagSize)
			{
				ErrorStr = main.g_StringTable.GetString("12701001");
                (sysForm as cFormSysVIM).Parse(ErrorStr);
			}
			else if (tmp_num <= 0)
			{
				ErrorStr = main.g_StringTable.GetString("12711002");
                (sysForm as cFormSysVIM).Parse(ErrorStr);
			}
			else
			{
				// The server is asked to buy the item ID, not the shop index. The loading wait is
				// shown until the server replies.
				cLoadingControl.WaitServerMsg();
				string input = null;
				input = "shop 2 " + m_cSelectEquip.m_iItemID;
				TcpSocket.MudServerMgr.SInput.SendData(input);
			}
		}
	}

	public virtual void ServerUpDateNumber(MudDataMixedArray mixArray)
	{
		// Copies server counts by position, so entry i belongs to the item whose 1-based index is
		// i + 1.
		for (int i = 0; i < mixArray.GetCount(); i++)
		{
			m_ItemNumberArray[i] = mixArray.GetItem_INT(i);
		}
	}

	public virtual void updataNum()
	{
		int index = 0;
		int maxNumber = 0;
		int remaining = 0;
		string caption = null;
		if (m_cSelectEquip != null)
		{
			index = m_cSelectEquip.GetIndex();
			int rowKey = 13002000 + index;
			maxNumber = main.g_StringTable.GetInt(rowKey.ToString(), "max_number");
			// The index is 1-based, so it is shifted by one. With 3 remaining and a maximum of 10
			// the label reads "3/10".
			remaining = m_ItemNumberArray[index - 1];
			caption = caption + remaining + "/" + maxNumber;
			m_pLblItemNum.SetCaption(caption);
		}
		else
		{
			m_pLblItemNum.SetCaption(" ");
		}
	}

	public cFormItemMall()
	{
		m_ShopList = new ArrayList();
		m_MaxItemNum = 50;
		m_firstTime = true;
	}

	[System.Serializable]
	public enum e
	{
		eMaxItem = 20
	}
}
