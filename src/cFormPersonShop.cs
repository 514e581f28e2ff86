/*
 * Runs the personal-shop tab of the common shop form: on show it sends a list request, and the
 * server's stock mapping comes back through ServerUpDateNumber. The first reply builds paired
 * arrays of shop ids and stock counts, sorts them by id and lays out an icon grid through
 * ShowToShop; later replies update one count. Each shop item keeps its array position through
 * SetIndex, which SetItemInfo, updataNum and OnBuySelected use to look up price, VIP rank and
 * stock. A purchase passes a confirmation popup and local checks before the command is sent, and
 * hiding the tab sends a closing command.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class cFormPersonShop : cFormCommonTab
{
	[Serializable]
	public enum e
	{
		eMaxItem = 20
	}

	public cGUIScrollPanel m_SP;
	public cGUILayout m_ezLayoutINFO;
	public cGUILayout m_ezLayoutName;
	public cGUIPanel m_ezPanelIcon;
	public cGUIPanel m_pPanelGem;
	public cGUIPanel m_pIconGem;
	public cGUIPanel m_pItemNameBase;
	public cGUIPanel m_pItemInfoBase;
	public cGUILabel m_pLblCaption;
	public cGUIButton m_btnUpgrade;
	public cGUILabel m_pLblMoney;
	public cGUILabel m_pLblItemNum;
	/// <summary>
	/// Currently selected item; its GetIndex() is its position in m_ItemIDArray and
	/// m_ItemNumberArray.
	/// </summary>
	public cEquipItem m_cSelectEquip;
	/// <summary>
	/// Holds a cEquipItem for each entry in sorted-id order; icon tags index into it.
	/// </summary>
	public ArrayList m_ShopList;
	public int m_MaxItemNum;
	/// <summary>
	/// Stock counts paired with m_ItemIDArray; they are null until the first reply, which lets
	/// ServerUpDateNumber tell a full list from a single update.
	/// </summary>
	public int[] m_ItemNumberArray;
	public int[] m_ItemIDArray;

	public cFormPersonShop()
	{
		m_ShopList = new ArrayList();
		m_MaxItemNum = 50;
	}

	public virtual void OnItemIConClick(cGUIItemIcon cbtn)
	{
		// Sets every icon to state 1 and then the clicked one to 0, so only one icon shows as
		// selected.
		for (int i = 0; i < m_SP.m_ChildList.length; i = checked(i + 1))
		{
			(m_SP.m_ChildList[i] as cGUIItemIcon).ShowSelect(1);
		}
		// A tag outside the icon range leaves the selection and the info panel unchanged.
		if (cbtn.m_iTag >= 0 && cbtn.m_iTag < m_SP.m_ChildList.length)
		{
			cbtn.ShowSelect(0);
			object obj = m_ShopList[cbtn.m_iTag];
			if (!(obj is cEquipItem))
			{
				// ArrayList holds objects, so the entry is coerced to cEquipItem before the cast.
				obj = RuntimeServices.Coerce(obj, typeof(cEquipItem));
			}
			m_cSelectEquip = (cEquipItem)obj;
			SetItemInfo();
		}
	}

	public virtual void SetItemInfo()
	{
		if (m_cSelectEquip != null)
		{
			string text = null;
			int itemIcon = m_cSelectEquip.GetItemIcon();
			text = RuntimeServices.op_Addition("Assets/Resources/Interface/Texture/", itemIcon.ToString());
			m_ezPanelIcon.SetIcon(text);
			m_ezLayoutName.ClearAll();
			m_ezLayoutName.ParseMsg(m_cSelectEquip.GetNameToolTip());
			string msg = null;
			m_ezLayoutINFO.ClearAll();
			msg = m_cSelectEquip.GetToolTip();
			m_ezLayoutINFO.ParseMsg(msg);
			msg = m_cSelectEquip.GetLevelToolTip(0);
			m_ezLayoutINFO.ParseMsg(msg);
			// Price and VIP rank come from the shop-id row, not from the item id.
			int shopId = m_ItemIDArray[m_cSelectEquip.GetIndex()];
			int vipRank = main.g_StringTable.GetInt(shopId.ToString(), "vip_rank");
			if (vipRank > 0)
			{
				msg = string.Format(main.g_StringTable.GetMessage("formShop_0005"), vipRank);
				m_ezLayoutINFO.ParseMsg(msg);
			}
			int price = main.g_StringTable.GetInt(shopId.ToString(), "price");
			m_pLblMoney.SetCaption(price.ToString());
			// Buying is enabled only when the player's VIP level meets the rank (rank 0 always
			// passes) and stock is above zero.
			if (main.g_PlayerProp.iVIPLevel >= vipRank && m_ItemNumberArray[m_cSelectEquip.GetIndex()] > 0)
			{
				m_btnUpgrade.SetEnabled(true);
			}
			else
			{
				m_btnUpgrade.SetEnabled(false);
			}
		}
		updataNum();
	}

	public virtual void OnBtnFuncClick(cGUIBase obj)
	{
		cFormMultiUse multiUse = main.g_DesktopGame.GetForm(typeof(cFormMultiUse)) as cFormMultiUse;
		if (multiUse != null)
		{
			// With no selection, no popup opens.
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
		// Only choice 0 of the popup buys.
		if (index == 0)
		{
			cGUIForm form = main.g_DesktopGame.GetForm(typeof(cFormSysVIM));
			if (form != null)
			{
				string text = null;
				int itemIndex = m_cSelectEquip.GetIndex();
				int shopId = m_ItemIDArray[itemIndex];
				int stock = m_ItemNumberArray[itemIndex];
				int price = main.g_StringTable.GetInt(shopId.ToString(), "price");
				// Checks run in order: not enough gold, then a full bag, then no stock; the first
				// one that fails shows its message and nothing is sent.
				if (price > main.g_PlayerProp.iResGold)
				{
					text = main.g_StringTable.GetString("12701003");
					(form as cFormSysVIM).Parse(text);
				}
				else if (main.g_PlayerProp.GetEquipItemNum() >= main.g_PlayerProp.iMaxBagSize)
				{
					text = main.g_StringTable.GetString("12701001");
					(form as cFormSysVIM).Parse(text);
				}
				else if (stock <= 0)
				{
					text = main.g_StringTable.GetString("12711002");
					(form as cFormSysVIM).Parse(text);
				}
				else
				{
					cLoadingControl.WaitServerMsg();
					string str = null;
					// The purchase command carries the item's m_iItemID, not its shop id.
					str = RuntimeServices.op_Addition("shop 2 ", m_cSelectEquip.m_iItemID);
					TcpSocket.MudServerMgr.SInput.SendData(str);
				}
			}
		}
	}

	public override void OnReady()
	{
		m_btnUpgrade.SetCaption(main.g_StringTable.GetMessage("formShop_0001"));
		m_pLblCaption.SetCaption(main.g_StringTable.GetMessage("formShop_0004"));
		m_MaxItemNum = main.g_StringTable.GetInt("GemShopNum", "value");
	}

	public override void OnLanguage()
	{
	}

	public override void OnShow(cFormCommon pFormCommon)
	{
		pFormCommon.AddTab(eFormCommonTab.eTabShop);
		pFormCommon.AddTab(eFormCommonTab.eTabItemMall);
		pFormCommon.AddTab(eFormCommonTab.eTabPersonShop);
		pFormCommon.SetCurrentTab(eFormCommonTab.eTabPersonShop);
		// Clearing the arrays makes the next reply rebuild the whole list, and clearing the
		// selection makes ShowToShop pick the first item.
		m_ItemNumberArray = null;
		m_ItemIDArray = null;
		m_cSelectEquip = null;
		string msg = null;
		msg = "shop 1 3";
		TcpSocket.MudServerMgr.SInput.SendData(msg);
	}

	public override void OnHide()
	{
		string msg = null;
		msg = "shop 4 0";
		TcpSocket.MudServerMgr.SInput.SendData(msg);
	}

	public override void OnNewComponent(cGUIBase obj)
	{
		string iD = obj.m_ID;
		if (iD == "ScrollPanel")
		{
			m_SP = obj as cGUIScrollPanel;
		}
		else if (iD == "ItemPanel")
		{
			m_ezPanelIcon = obj as cGUIPanel;
		}
		else if (iD == "ItemNameBase")
		{
			m_pItemNameBase = obj as cGUIPanel;
		}
		else if (iD == "InfoBase")
		{
			m_pItemInfoBase = obj as cGUIPanel;
		}
		else if (iD == "LayoutItemName")
		{
			m_ezLayoutName = obj as cGUILayout;
			m_ezLayoutName.m_bAlignToCenter = false;
		}
		else if (iD == "LayoutInfo")
		{
			m_ezLayoutINFO = obj as cGUILayout;
			m_ezLayoutINFO.m_bAlignToCenter = false;
		}
		else if (iD == "BtnFunc")
		{
			m_btnUpgrade = obj as cGUIButton;
			m_btnUpgrade.m_OnMouseClick = OnBtnFuncClick;
		}
		else if (iD == "labCaption")
		{
			m_pLblCaption = obj as cGUILabel;
		}
		else if (iD == "labelmoney")
		{
			m_pLblMoney = obj as cGUILabel;
		}
		else if (iD == "LabelTime")
		{
			m_pLblItemNum = obj as cGUILabel;
		}
		else if (iD == "IconGem")
		{
			m_pIconGem = obj as cGUIPanel;
		}
		else if (iD == "panel")
		{
			m_pPanelGem = obj as cGUIPanel;
		}
	}

	public virtual void ServerUpDateNumber(MudDataMixedMapping DataMixMapping)
	{
		if (m_ItemNumberArray != null)
		{
			// Update path: it reads only the first key/count pair and writes the count to the
			// matching id; an id that is not in the list changes nothing.
			int key = DataMixMapping.GetKey_INT(0);
			int count = ((MudDataMixedArray)DataMixMapping).GetItem_INT(0);
			for (int i = 0; i < m_ItemIDArray.Length; i = checked(i + 1))
			{
				if (m_ItemIDArray[i] == key)
				{
					m_ItemNumberArray[i] = count;
					break;
				}
			}
			updataNum();
			return;
		}
		// Full-list path: both arrays take the mapping's count.
		m_ItemNumberArray = new int[DataMixMapping.GetCount()];
		m_ItemIDArray = new int[DataMixMapping.GetCount()];
		for (int i = 0; i < DataMixMapping.GetCount(); i = checked(i + 1))
		{
			int itemKey = DataMixMapping.GetKey_INT(i);
			int itemCount = ((MudDataMixedArray)DataMixMapping).GetItem_INT(i);
			m_ItemIDArray[i] = itemKey;
			m_ItemNumberArray[i] = itemCount;
		}
		// Exchange sort by ascending shop id that swaps counts in step, so the pairs stay matched;
		// e.g. ids [30,10,20] with counts [a,b,c] become [10,20,30] with [b,c,a].
		for (int i = 0; i < checked(DataMixMapping.GetCount() - 1); i = checked(i + 1))
		{
			for (int j = checked(i + 1); j < DataMixMapping.GetCount(); j = checked(j + 1))
			{
				if (m_ItemIDArray[i] <= m_ItemIDArray[j])
				{
					continue;
				}
				int swap = m_ItemIDArray[i];
				m_ItemIDArray[i] = m_ItemIDArray[j];
				m_ItemIDArray[j] = swap;
				swap = m_ItemNumberArray[i];
				m_ItemNumberArray[i] = m_ItemNumberArray[j];
				m_ItemNumberArray[j] = swap;
			}
		}
		ShowToShop();
	}

	public virtual void ShowToShop()
	{
		// Both lists are rebuilt from scratch, so icons and m_ShopList entries sit at equal
		// positions.
		m_ShopList.Clear();
		m_SP.m_ChildList.Clear();
		for (int i = 0; i < m_ItemIDArray.Length; i = checked(i + 1))
		{
			int shopId = m_ItemIDArray[i];
			int itemId = main.g_StringTable.GetInt(shopId.ToString(), "item_id");
			cEquipItem equipItem = new cEquipItem(itemId);
			// The index links the item back to its position in the sorted arrays.
			equipItem.SetIndex(i);
			m_ShopList.Add(equipItem);
		}
		int itemCount = m_ShopList.Count;
		for (int i = 0; i < itemCount; i = checked(i + 1))
		{
			cEquipItem shopItem = null;
			object obj = m_ShopList[i];
			if (!(obj is cEquipItem))
			{
				obj = RuntimeServices.Coerce(obj, typeof(cEquipItem));
			}
			shopItem = (cEquipItem)obj;
			cGUIItemIcon itemIcon = new cGUIItemIcon();
			itemIcon.SetEquipItem(shopItem);
			itemIcon.m_iTag = i;
			// Grid of five columns at a 105-pixel pitch with 100 × 100 icons before scaling; e.g.
			// i = 7 lands in column 2, row 1, at (230, 125).
			Rect rect = new Rect(20 + i % 5 * 105, 20 + i / 5 * 105, 100, 100);
			rect = main.g_DesktopGame.GetScaleRect(rect);
			itemIcon.m_Rect = rect;
			itemIcon.m_GUIStyle = new GUIStyle();
			itemIcon.m_OnMouseClick = clicked => OnItemIConClick((cGUIItemIcon)clicked);
			m_SP.m_ChildList.Add(itemIcon);
		}
		m_SP.OnReady();
		// When nothing is selected, the first item is selected.
		if (itemCount > 0 && m_cSelectEquip == null)
		{
			object first = m_ShopList[0];
			if (!(first is cEquipItem))
			{
				first = RuntimeServices.Coerce(first, typeof(cEquipItem));
			}
			m_cSelectEquip = (cEquipItem)first;
			cGUIItemIcon firstIcon = m_SP.m_ChildList[0] as cGUIItemIcon;
			firstIcon.ShowSelect(0);
		}
		// Runs even with no items; without a selection it only updates the stock label.
		SetItemInfo();
		// An empty list hides the price, gem icons and buy button.
		if (itemCount == 0)
		{
			m_pPanelGem.Hide();
			m_pIconGem.Hide();
			m_pLblMoney.Hide();
			m_btnUpgrade.Hide();
		}
		else
		{
			m_pPanelGem.Show();
			m_pIconGem.Show();
			m_pLblMoney.Show();
			m_btnUpgrade.Show();
		}
	}

	public virtual void updataNum()
	{
		// With a selection it shows that item's stock; with none, an empty list gets the
		// empty-shop message and a non-empty one gets a blank caption.
		if (m_cSelectEquip != null)
		{
			int index = m_cSelectEquip.GetIndex();
			int stock = m_ItemNumberArray[index];
			m_pLblItemNum.SetCaption(RuntimeServices.op_Addition(main.g_StringTable.GetMessage("formShop_0002"), stock.ToString()));
		}
		else if (m_ItemIDArray.Length == 0)
		{
			m_pLblItemNum.SetCaption(main.g_StringTable.GetMessage("formShop_0006"));
		}
		else
		{
			m_pLblItemNum.SetCaption(" ");
		}
	}
}
