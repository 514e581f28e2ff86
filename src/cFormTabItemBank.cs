/*
 * Lists a player's banked items as a scrollable column of clickable rows and shows details for the
 * selected one. Server data arrives in ServerSetItemBankData as id-to-count pairs, which rebuild
 * m_ItemList and call SetItemMenu. SetItemMenu creates one row per item, caches each item's icon
 * and name from the string table, and selects the first row when nothing is selected. Clicking a
 * row highlights it, stores the matching cItemBank in m_cSelectEquip and calls SetItemInfo.
 * SetItemInfo fills the icon, name and detail layouts from the cached fields.
 */
using UnityEngine;
using System.Collections;
using System;



[System.Serializable()]
public class cItemBank : System.IComparable
{
	public int m_iItemID;//itemID
	public string m_StrItemName;
	public int m_iItemNum;
	public string m_StrIconID;
	public cItemBank()
	{
	}
	/// <summary>
	/// Orders by item id ascending, using the difference of the two ids: 5 against 3 returns 2.
	/// </summary>
	public virtual int CompareTo(System.Object obj)
	{
		cItemBank other = obj as cItemBank;
		return m_iItemID - other.m_iItemID;
	}
}

[System.Serializable()]
public class cFormTabItemBank : cFormCommonTab
{
	public cGUIScrollPanel m_SP;
	public cGUILayout m_ezLayoutINFO;
	public cGUILayout m_ezLayoutName;
	public cGUIPanel m_ezPanelIcon;
	public cGUIPanel m_pItemNameBase;
	public cGUIPanel m_pItemInfoBase;
	public bool m_firstTime;
	public ArrayList m_ItemList;
	public cItemBank m_cSelectEquip;
	public cFormTabItemBank()
	{
		m_firstTime = true;
		m_ItemList = new ArrayList();
	}
	public override void OnNewComponent(cGUIBase obj)
	{
		string objID = obj.m_ID;
		if (objID == "ScrollPanel")
		{
			m_SP = obj as cGUIScrollPanel;
		}
		else if (objID == "ItemPanel")
		{
			m_ezPanelIcon = obj as cGUIPanel;
		}
		else if (objID == "ItemNameBase")
		{
			m_pItemNameBase = obj as cGUIPanel;
		}
		else if (objID == "InfoBase")
		{
			m_pItemInfoBase = obj as cGUIPanel;
		}
		else if (objID == "LayoutItemName")
		{
			m_ezLayoutName = obj as cGUILayout;
			m_ezLayoutName.m_bAlignToCenter = false;
		}
		else if (objID == "LayoutInfo")
		{
			m_ezLayoutINFO = obj as cGUILayout;
			m_ezLayoutINFO.m_bAlignToCenter = false;
		}
	}
	public override void OnReady()
	{
	}
	public override void OnLanguage()
	{
	}
	/// <summary>
	/// Tabs are added in a fixed order, and the explore tab appears only from level 25. The "inv 3"
	/// command is sent to the server between tab additions, and the item bank tab is then made
	/// current.
	/// </summary>
	public override void OnShow(cFormCommon pFormCommon)
	{
		//add tab on the cFormCommon
		pFormCommon.AddTab(eFormCommonTab.eTabHeroEquip);

		string sCommand=null;
		sCommand = "inv 3";
		TcpSocket.MudServerMgr.SInput.SendData(sCommand);
		pFormCommon.AddTab(eFormCommonTab.eTabBank);
		pFormCommon.AddTab(eFormCommonTab.eTabEnhance);
		if ( main.g_PlayerProp.iLevel >= 25 )
			pFormCommon.AddTab(eFormCommonTab.eTabExplore);
		pFormCommon.AddTab(eFormCommonTab.eTabItemBank);
		pFormCommon.SetCurrentTab(eFormCommonTab.eTabItemBank);
	}
	public override void OnHide()
	{
	}
	/// <summary>
	/// Every row is reset to the normal background before the clicked one gets the highlight
	/// texture. The row's m_iTag is its index into m_ItemList, set in SetItemMenu, so it matches
	/// only the list the rows were built from.
	/// </summary>
	public virtual void OnItemIConClick(cGUIBase cbtn)
	{
		cGUIPanel pTempBase;
		string pTempPath=null;
		for (int index = 0; index < m_SP.m_ChildList.Count; ++index)
		{
			pTempBase = (cGUIPanel)m_SP.m_ChildList[index];
			pTempPath = "Assets/Resources/Interface/Texture/Btn051.tag";
			pTempBase.SetIcon(pTempPath);
		}
			pTempPath = "Assets/Resources/Interface/Texture/Btn052";
			cbtn.SetIcon(pTempPath);
			m_cSelectEquip = (cItemBank)m_ItemList[cbtn.m_iTag];
			SetItemInfo();
	}
	
	public virtual void SetItemMenu()
	{
		int icount = m_ItemList.Count;
		string sPath=null;
		// Replacing the child list drops all previous rows, while m_ItemList itself is left as it
		// is.
		m_SP.m_ChildList = new UnityScript.Lang.Array();
		for (int i = 0; i < icount; i++)
		{
			cItemBank cTempItem = (cItemBank)m_ItemList[i];
			string strIcon=null;
		    strIcon = "Assets/Resources/Interface/Texture/Btn001.tag";
			cGUIPanel pTempMenu = new cGUIPanel();
			// Rows take 95% of the panel width, centered, and 20% of its height. Each row steps
			// down by 21% of the height, plus 3. A 500×400 panel gives 475-wide, 80-high rows at x
			// 12.5 and y 3, 87 and 171.
			pTempMenu.m_Rect = new Rect(m_SP.m_Rect.width / 2 - ((m_SP.m_Rect.width)*0.95f) / 2, 3 + (m_SP.m_Rect.height)*0.21f * i, (m_SP.m_Rect.width)*0.95f, (m_SP.m_Rect.height)*0.2f);
			pTempMenu.m_GUIStyle = new GUIStyle();
			pTempMenu.SetIcon(strIcon);
			pTempMenu.m_GUIStyle.border.top = 20;
			pTempMenu.m_GUIStyle.border.bottom = 20;
			pTempMenu.m_GUIStyle.border.left = 20;
			pTempMenu.m_GUIStyle.border.right = 20;
			pTempMenu.m_OnMouseClick = this.OnItemIConClick;
			pTempMenu.m_iTag = i;
			Rect tempRect;

			//item INFO1
			cGUIPanel ItemInfoModelBtn = new cGUIPanel();
				// The icon box is scaled by the desktop. The resolved icon name is cached on the
				// item so SetItemInfo can build the same path later.
				tempRect = new Rect(10 , 10 , 80, 80);
				tempRect = ((cGUIDesktop)main.g_DesktopGame).GetScaleRect(tempRect);
			ItemInfoModelBtn.m_Rect = tempRect;
			ItemInfoModelBtn.m_GUIStyle = new GUIStyle();
			sPath = main.g_StringTable.GetString(cTempItem.m_iItemID.ToString(), "v_item_icon2");
			cTempItem.m_StrIconID = sPath;
			string iconPath = "Assets/Resources/Interface/Texture/" + sPath;
			ItemInfoModelBtn.SetIcon(iconPath);
			cGUILabel pTemplabel = new cGUILabel();
			pTemplabel.m_GUIStyle = new GUIStyle();
			tempRect = new Rect( 120, 1.0f/2*(pTempMenu.m_Rect.height) - 37, (pTempMenu.m_Rect.width)*0.8f, 30 );
			pTemplabel.m_Rect = tempRect;
			pTemplabel.m_GUIStyle.fontSize = 24;
			pTemplabel.m_GUIStyle.alignment = TextAnchor.MiddleCenter;
			pTemplabel.SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
			sPath = main.g_StringTable.GetString(cTempItem.m_iItemID.ToString(), "v_item_name");
			cTempItem.m_StrItemName = sPath;
			pTemplabel.SetCaption(sPath);
			// The child label, count and base all ignore the mouse. Only the row panel has a click
			// handler.
			pTemplabel.SetIgnoreMouse(true);


			//INTO2 item num
			cGUILabel pTemplabel2 = new cGUILabel();
			pTemplabel2.m_GUIStyle = new GUIStyle();
			pTemplabel2.m_Rect = new Rect(120, 1.0f/2*(pTempMenu.m_Rect.height), (pTempMenu.m_Rect.width)*0.8f, 1.0f/2*(pTempMenu.m_Rect.height));
			pTemplabel2.m_GUIStyle.fontSize = 24;
			pTemplabel2.m_GUIStyle.alignment = TextAnchor.MiddleCenter;
			pTemplabel2.m_GUIStyle.border.top = 10;
			pTemplabel2.m_GUIStyle.border.bottom = 10;
			pTemplabel2.m_GUIStyle.border.left = 10;
			pTemplabel2.m_GUIStyle.border.right = 10;
			strIcon = "Assets/Resources/Interface/Texture/TM_title001.tag";
			pTemplabel2.SetIcon(strIcon);
			pTemplabel2.SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
			pTemplabel2.SetCaption(cTempItem.m_iItemNum.ToString());
			pTemplabel2.SetIgnoreMouse(true);

			//Info3
			cGUIPanel pTempBase = new cGUIPanel();
			pTempBase.m_Rect = new Rect( 120, 1.0f/2*(pTempMenu.m_Rect.height) - 5, (pTempMenu.m_Rect.width)*0.8f, 17);
			pTempBase.m_GUIStyle = new GUIStyle();
			sPath = main.g_StringTable.GetString(cTempItem.m_iItemID.ToString(), "section_icon");
			strIcon = "Assets/Resources/Interface/Texture/Add011.tag";
			pTempBase.SetIcon(strIcon);
			pTempBase.SetIgnoreMouse(true);
			//show item
			m_SP.m_ChildList.Add(pTempMenu);
			pTempMenu.m_ChildList.Add(ItemInfoModelBtn);
			pTempMenu.m_ChildList.Add(pTemplabel);
			pTempMenu.m_ChildList.Add(pTemplabel2);
			pTempMenu.m_ChildList.Add(pTempBase);
			// The scroll panel's OnReady runs after each row is added, so it sees the list as it
			// grows.
			m_SP.OnReady();
		}
		// This runs when nothing is selected, as after ServerSetItemBankData nulls the selection.
		// An empty list leaves the selection null, and SetItemInfo is then not called.
		if (m_cSelectEquip == null && m_SP.m_ChildList.Count > 0)
			OnItemIConClick(m_SP.m_ChildList[0] as cGUIBase);
	}
	public virtual void SetItemInfo()
	{
		// With no selection the icon, name and info layouts keep whatever they showed before.
		if(m_cSelectEquip!=null)
		{
			string path=null;
			string sPath=null;
			sPath = m_cSelectEquip.m_StrIconID;
			path = "Assets/Resources/Interface/Texture/";
			path = path + sPath;
			m_ezPanelIcon.SetIcon(path);
			m_ezLayoutName.ClearAll();
			m_ezLayoutName.ParseMsg(m_cSelectEquip.m_StrItemName);
			string getString=null;

			m_ezLayoutINFO.ClearAll();
			getString = main.g_StringTable.GetString(m_cSelectEquip.m_iItemID.ToString(), "v_item_get");
			m_ezLayoutINFO.ParseMsg(getString);
		}
	}
	public virtual void OnBtnFuncClick(cGUIBase obj)
	{
	}
	/// <summary>
	/// Builds four entries with consecutive ids starting at 89901026 and counts 0 through 3. They
	/// are appended to whatever m_ItemList already holds before the rows are rebuilt.
	/// </summary>
	public virtual void ServerSetItemBankData()
	{
		for (int i = 0 ; i <4; i++ )
		{
			cItemBank cTempEquip = new cItemBank();
			cTempEquip.m_iItemID = (89901026 + i);
			cTempEquip.m_iItemNum = i;
			m_ItemList.Add(cTempEquip);
		}

		SetItemMenu();
	}
	public virtual void ServerSetItemBankData(MudDataMixedMapping DataMixMapping)
	{
		// A new list and a null selection make the rebuilt menu select its first row again. Each
		// entry's int key is the item id and its int value is the count.
		m_ItemList = new ArrayList();
		m_cSelectEquip = null;
		int iItemCount = DataMixMapping.GetCount();

		for (int i = 0; i <iItemCount; i++)
		{
			cItemBank cItemData = new cItemBank();
			int iItemID = DataMixMapping.GetKey_INT(i);
			int iItemNum = DataMixMapping.GetItem_INT(i);
			cItemData.m_iItemID = iItemID;
			cItemData.m_iItemNum = iItemNum;
			m_ItemList.Add(cItemData);
		}
		SetItemMenu();
	}
}
