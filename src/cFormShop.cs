/*
 * Runs the shop tab of the common form. On its first display it builds one equipment item per
 * configured slot and lays their icons out in a five-column grid on the scroll panel. Every
 * display sends a shop command to the server, selects the first item if nothing is selected yet,
 * and fills the icon, name, description and price widgets through SetItemInfo. The buy button
 * checks crystal and bag space before it sends a purchase command for the selected item. Hiding
 * the tab sends another shop command.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class cFormShop : cFormCommonTab
{
	[System.Serializable]
	public enum e
	{
		eMaxItem = 50
	}

	public cGUIScrollPanel	m_SP; 
	public cGUILayout m_ezLayoutINFO;
	public cGUILayout m_ezLayoutName;
	public cGUIPanel m_ezPanelIcon;
	public cGUIPanel m_pItemNameBase;
	public cGUIPanel m_pItemInfoBase;
	public cGUIButton m_btnUpgrade;
	public cGUILabel m_pLblMoney;

	/// <summary>
	/// Cleared at the end of the first OnShow, so the item list and the icons are built only once
	/// per form instance.
	/// </summary>
	public bool m_firstTime = true;

	public ArrayList m_ShopList = new ArrayList();
	/// <summary>
	/// OnReady replaces this default with the "CrystalShopNum" value from the string table, and
	/// OnShow builds that many slots.
	/// </summary>
	public int m_MaxItemNum = 50;

	public cEquipItem m_cSelectEquip;

	public cFormShop() 
	{
	}

    /// <summary>
    /// Stores each child widget by its m_ID. The two layouts have centring turned off, and the
    /// button is wired to OnBtnFuncClick.
    /// </summary>
    public override void OnNewComponent(cGUIBase obj)
    {
        string Value = obj.m_ID;

        if (Value == "ScrollPanel")
        {
            m_SP = obj as cGUIScrollPanel;
            return;
        }
        if (Value == "ItemPanel")
        {
            m_ezPanelIcon = obj as cGUIPanel;
        }
        else if (Value == "ItemNameBase")
        {
            m_pItemNameBase = obj as cGUIPanel;
        }
        else if (Value == "InfoBase")
        {
            m_pItemInfoBase = obj as cGUIPanel;
        }
        else if (Value == "LayoutItemName")
        {
            m_ezLayoutName = obj as cGUILayout;
            m_ezLayoutName.m_bAlignToCenter = false;
        }
        else if (Value == "LayoutInfo")
        {
            m_ezLayoutINFO = obj as cGUILayout;
            m_ezLayoutINFO.m_bAlignToCenter = false;
        }
        else if (Value == "BtnFunc")
        {
            m_btnUpgrade = obj as cGUIButton;	
            m_btnUpgrade.m_OnMouseClick = OnBtnFuncClick ;
        }
        else if (Value == "labelmoney")
        {
            m_pLblMoney = obj as cGUILabel;
        }
    }	
 
	public override void OnReady() 
	{
		m_btnUpgrade.SetCaption(main.g_StringTable.GetMessage("formShop_0001"));
		m_MaxItemNum = main.g_StringTable.GetInt("CrystalShopNum","value");
	}
	
	public override void OnLanguage() 
	{} 
	
	public override void OnShow(cFormCommon pFormCommon)
	{
		pFormCommon.AddTab( eFormCommonTab.eTabShop );
		pFormCommon.AddTab( eFormCommonTab.eTabItemMall);
		pFormCommon.AddTab(eFormCommonTab.eTabPersonShop);
		pFormCommon.SetCurrentTab( eFormCommonTab.eTabShop );

		if( m_firstTime )
		{
			// Slots are numbered from 1, and slot i reads its item ID from the string-table row
			// 13001000 + i, so slot 3 reads row "13001003". SetIndex keeps the slot number so that
			// the price row can be rebuilt later.
			for( int i=1; i<=m_MaxItemNum; ++i)
			{
				//Init Lv 1  Weapon
				int nItemID = 13001000 + i;
				int nItem = main.g_StringTable.GetInt(nItemID.ToString(), "item_id");
				cEquipItem Equip = new cEquipItem(nItem);
				Equip.SetIndex(i);
				
				m_ShopList.Add(Equip);
				
			}
			
			int EquipNum = m_ShopList.Count;
			for (int i = 0; i < EquipNum; ++i)
			{
				cEquipItem EquipCell = null as cEquipItem;
				EquipCell = m_ShopList[i] as cEquipItem;
				string Text = null;
				
				cGUIItemIcon EqBtn = new cGUIItemIcon();
				int EqIndex = m_SP.m_ChildList.Count;
				
				EqBtn.SetEquipItem(EquipCell);
				
				// The tag is the item's position in m_ShopList, which OnItemIConClick uses to find
				// the selected equipment.
				EqBtn.m_iTag = i;
				// Icons sit on a 105-unit pitch, five per row. For i = 7 that is column 2 and row
				// 1, giving the rect (230, 125, 100, 100) before scaling.
				Rect WndRect = new Rect((float)(20 + (i % 5) * 105), (float)(20 + (i / 5) * 105), (float)100, (float)100);
				WndRect = main.g_DesktopGame.GetScaleRect(WndRect);
				EqBtn.m_Rect = WndRect;
				EqBtn.m_GUIStyle = new GUIStyle();
				EqBtn.m_OnMouseClick = obj => OnItemIConClick(obj as cGUIItemIcon);
				m_SP.m_ChildList.Add(EqBtn);
				
			}
			
			m_firstTime = false;
		}
		
		
		m_SP.OnReady();
		
		string mString = null;
		mString = "shop 1 1";
		TcpSocket.MudServerMgr.SInput.SendData(mString);
		
		//init select item
		if( m_cSelectEquip == null)
		{
			// Runs only while nothing is selected. It takes the first list entry and the first
			// child icon together, so both lists must be non-empty and in the same order.
			m_cSelectEquip = m_ShopList[0] as cEquipItem;
			cGUIItemIcon Btn = (m_SP.m_ChildList[0] as cGUIItemIcon) as cGUIItemIcon;
			Btn.ShowSelect(0); 
		}
		
		SetItemInfo();
	}
	
	public override void OnHide() 
	{
		string mString = null;
		mString = "shop 4 0";
		TcpSocket.MudServerMgr.SInput.SendData(mString);
	}

	public virtual void OnItemIConClick(cGUIItemIcon cbtn)
	{
		int i;
		cGUIItemIcon Btn = null;
		
		// Every icon first gets ShowSelect(1), then the clicked one gets ShowSelect(0), the same
		// value OnShow uses for the default selection. A tag outside the child range leaves all
		// icons unselected and the selection unchanged.
		for( i =0; i < m_SP.m_ChildList.length ; ++i )
		{
			Btn = m_SP.m_ChildList[i] as cGUIItemIcon;
			Btn.ShowSelect(1);
		}
		
		if( cbtn.m_iTag >= 0 && cbtn.m_iTag < m_SP.m_ChildList.length )
		{
			cbtn.ShowSelect(0);
			m_cSelectEquip = m_ShopList[cbtn.m_iTag] as cEquipItem;
			SetItemInfo();
		}
	} 

	public virtual void SetItemInfo()
	{
		if( m_cSelectEquip != null )
		{
			string Cell = null;
			int	nIcom = m_cSelectEquip.GetItemIcon();
			Cell = "Assets/Resources/Interface/Texture/" + nIcom;
			m_ezPanelIcon.SetIcon(Cell);
           
			m_ezLayoutName.ClearAll();
			m_ezLayoutName.ParseMsg(m_cSelectEquip.GetNameToolTip());
            
            string DescText = null;
            // One ClearAll, then two messages in turn: the tooltip and the level-0 tooltip.
            m_ezLayoutINFO.ClearAll();
			DescText = m_cSelectEquip.GetToolTip();
            m_ezLayoutINFO.ParseMsg(DescText);

			DescText = m_cSelectEquip.GetLevelToolTip(0);
			m_ezLayoutINFO.ParseMsg(DescText);
			
			int ItemID = 13001000+m_cSelectEquip.m_iIndex;
			int Price = main.g_StringTable.GetInt(ItemID.ToString(), "price");
		
			m_pLblMoney.SetCaption(Price.ToString());
		}
	}
	
	public virtual void OnBtnFuncClick(cGUIBase obj)
	{
		cGUIForm MsgWindow = null as cGUIForm;
		MsgWindow = ( main.g_DesktopGame.GetForm(typeof(cFormSysVIM)) as cGUIForm );
		
		// The message form is used only for the bag-full text, yet if it is missing no branch
		// runs.
		if( MsgWindow == null ) return;
		
		string Text = null;
		int ItemID = 13001000+m_cSelectEquip.m_iIndex;
		int Price = main.g_StringTable.GetInt(ItemID.ToString(), "price");
		
		// Order matters. A price equal to the crystal count passes, and too little crystal calls
		// AskLevy even when the bag is also full.
		if ( Price > main.g_PlayerProp.iResCrystal )
		{
			main.g_PlayerProp.AskLevy();
		}
		else if (main.g_PlayerProp.GetEquipItemNum() >= main.g_PlayerProp.iMaxBagSize)
		{
			 Text = main.g_StringTable.GetString("12701001");
			(MsgWindow as cFormSysVIM).Parse(Text);
		}
		else
		{
			cLoadingControl.WaitServerMsg();
			
			// Get Shop Item
			string mString = null;
			mString = "shop 2 " + m_cSelectEquip.m_iItemID;
			TcpSocket.MudServerMgr.SInput.SendData(mString);	
		}
	}
}
