/*
 * Drives a bank tab that lists stored equipment as a five-column icon grid, shows the selected
 * item's details, and sends take-out, expand, sell and use commands to the server as text.
 * OnNewComponent binds the GUI parts by ID, and OnReady sets fixed captions and reads the slot
 * cap. SetFormBankEquipItem rebuilds the grid from the player's stored list. Clicking an icon sets
 * m_cSelectEquip, which SetItemInfo, OnPaint and every button handler read. UpdateFormBank
 * computes m_iMoney, which OnBuySelected later checks against gold, so it must run before an
 * expand purchase.
 */
using System;
using UnityScript.Lang;
using UnityEngine;
using static TcpSocket;

[Serializable]
public class cFormBank : cFormCommonTab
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
	public cGUILabel m_pLblTime;
	public cGUILabel m_pLblGridNum;
	public cGUIPanel m_pClockIcon;
	public cGUIPanel m_pTimeBase;
	public cGUIPanel[] m_pNoItemBase = new cGUIPanel[2];
	public cGUIButton m_btnShowEquip;
	public cGUIPanel[] m_labelmoneyBase = new cGUIPanel[2];
	public cGUIPanel m_pMoneyIcon;
	/// <summary>
	/// Slot cap read from the string table in OnReady; once the bag size reaches it, UpdateFormBank
	/// hides the expand controls.
	/// </summary>
	public int m_iBankMax;
	/// <summary>
	/// Currently selected stored item, or null when nothing is selected; every detail view and
	/// button action works on this item.
	/// </summary>
	public cEquipItem m_cSelectEquip;
	/// <summary>
	/// Price of the next expansion, set by UpdateFormBank and compared with the player's gold in
	/// OnBuySelected.
	/// </summary>
	public int m_iMoney;
	
	public override void OnNewComponent( cGUIBase obj )
	{
		// m_iTag indexes the fixed-size arrays, so a tag of 2 or more on a two-element group, or 4
		// or more on BtnFunc, throws when the component arrives. BtnFunc tags 0 to 3 become the
		// cases of OnBtnFuncClick.
		switch ( obj.m_ID )
		{
			case "ScrollPanel": m_SP = obj as cGUIScrollPanel; break;
			case "ItemPanel": m_ezPanelIcon = obj as cGUIPanel; break;
			case "ItemNameBase": m_pItemNameBase = obj as cGUIPanel; break;
			case "InfoBase": m_pItemInfoBase = obj as cGUIPanel; break;
			case "LayoutItemName":
				m_ezLayoutName = obj as cGUILayout;
				m_ezLayoutName.m_bAlignToCenter = false;
				break;
			case "LayoutInfo":
				m_ezLayoutINFO = obj as cGUILayout;
				m_ezLayoutINFO.m_bAlignToCenter = false;
				break;
			case "itemInfo": m_ezItemINFO = obj as cGUILayout; break;
			case "BtnFunc": m_btnUpgrade[obj.m_iTag] = obj as cGUIButton;
							m_btnUpgrade[obj.m_iTag].m_OnMouseClick = OnBtnFuncClick; break;
			case "labCaption": m_pLblCaption[obj.m_iTag] = obj as cGUILabel; break;
			case "labelmoney": m_pLblMoney[obj.m_iTag] = obj as cGUILabel; m_pLblMoney[obj.m_iTag].SetShadowMode(0); break;
			case "LabelTime": m_pLblTime = obj as cGUILabel; break;//等待时间
			case "labSlotNum": m_pLblGridNum = obj as cGUILabel; break;//道具栏格数
			case "ClockIcon": m_pClockIcon = obj as cGUIPanel; break;
			case "TimeBase": m_pTimeBase = obj as cGUIPanel; break;
			case "NoItembase": m_pNoItemBase[obj.m_iTag] = obj as cGUIPanel; break;//背包为空
			case "Btnshow": m_btnShowEquip = obj as cGUIButton; 
							m_btnShowEquip.m_OnMouseClick = o => OnShowEquipClick( o as cGUIButton ); break;
			case "labelmoneyBase": m_labelmoneyBase[obj.m_iTag] = obj as cGUIPanel; break;
			case "moneyIcon": m_pMoneyIcon = obj as cGUIPanel; break;
		}
	}
	
	public override void OnReady() 
	{
		m_pLblCaption[0].SetCaption( main.g_StringTable.GetMessage("formBank_0005") );
		m_pLblCaption[1].SetCaption( main.g_StringTable.GetMessage("formBank_0004") );
		
		m_btnUpgrade[0].SetCaption( main.g_StringTable.GetMessage("formBank_0001") );
		m_btnUpgrade[1].SetCaption( main.g_StringTable.GetMessage("formBank_0002") ); 
		m_btnUpgrade[2].SetCaption( main.g_StringTable.GetMessage("formBank_0003") );
		m_btnUpgrade[3].SetCaption( main.g_StringTable.GetMessage("formBank_0010") );

		// The sell and use buttons start hidden, and SetItemInfo shows them only for a selected
		// item.
		m_btnUpgrade[2].Hide();
		m_btnUpgrade[3].Hide();
		m_pNoItemBase[0].SetCaption( main.g_StringTable.GetMessage("UIHeroEquip_0009") );
		m_pNoItemBase[1].SetCaption( main.g_StringTable.GetMessage("UIHeroEquip_0008") );
		
		m_ezItemINFO.ParseMsg( main.g_StringTable.GetMessage("formBank_0013") );
		
		m_iBankMax = main.g_StringTable.GetInt("WarehouseSlotMax","value");
	}
	
	public override void OnLanguage(){}
	
	public override void OnShow( cFormCommon pFormCommon ) 
	{
		pFormCommon.AddTab(eFormCommonTab.eTabHeroEquip);
		pFormCommon.AddTab(eFormCommonTab.eTabBank);
		pFormCommon.AddTab(eFormCommonTab.eTabEnhance);
		// The explore tab is added only at player level 25 or above, so the tab set differs by
		// level.
		if( main.g_PlayerProp.iLevel >= 25) pFormCommon.AddTab(eFormCommonTab.eTabExplore);
		pFormCommon.AddTab(eFormCommonTab.eTabItemBank);
		
		pFormCommon.SetCurrentTab(eFormCommonTab.eTabBank);
		
		UpdateFormBank();
		
		SetItemInfo();	
	}
	
	public virtual void SetFormBankEquipItem()		   //背包内道具
	{	
		if( main.g_PlayerProp == null ) return;	
		// Starts with a fresh child list so icons from an earlier build are dropped, not
		// duplicated.
		m_SP.m_ChildList = new UnityScript.Lang.Array();
		
		int iCount = main.g_PlayerProp.m_BackEquipList.Count;

		for ( int Index = 0; Index < iCount; Index ++ )
		{
			
			cEquipItem ItemEquip = null;
			ItemEquip = (cEquipItem)main.g_PlayerProp.m_BackEquipList[Index];
			
			cGUIItemIcon btn = new cGUIItemIcon();
			
			btn.SetEquipItem( ItemEquip );
			// The tag is the item's index in m_BackEquipList, which OnItemIConClick uses to find
			// the item again.
			btn.m_iTag = Index;
			
			// Places icons five to a row on a 110-unit pitch, each 100 units square, before screen
			// scaling; index 7 gives column 2 and row 1, which puts it at (240, 130).
			Rect childRect = new Rect( 20+Index%5*110,20+Index/5*110 , 100, 100);
			childRect = main.g_DesktopGame.GetScaleRect( childRect );
			
			btn.m_Rect = childRect;
			
			btn.m_GUIStyle = new UnityEngine.GUIStyle();
			
			btn.m_OnMouseClick = o => OnItemIConClick( o as cGUIItemIcon );
			
			m_SP.m_ChildList.Add( btn );
		}
		
		if( iCount <= 0 ) m_pNoItemBase[0].Show();
		else m_pNoItemBase[0].Hide();
		
		SetItemInfo();
		UpdateFormBank();
		// The scroll panel is readied only after all children are added, so it sees the full list.
		m_SP.OnReady();
	}
	
	public virtual void OnItemIConClick( cGUIItemIcon cbtn )  //点击道具查看道具信息
	{
		if( main.g_PlayerProp == null ) return;
		
		// Every icon is reset with ShowSelect(1) before the clicked one gets ShowSelect(0), so
		// only one shows as selected.
		for ( int k=0; k<m_SP.m_ChildList.length; k++ )
		{
			cGUIItemIcon back = m_SP.m_ChildList[k] as cGUIItemIcon;
			back.ShowSelect(1);
		}
		
		// The tag is checked against the grid size but used to index the stored list. This works
		// because both are built together in SetFormBankEquipItem. An out-of-range tag clears the
		// selection and rebuilds the grid.
		if ( cbtn.m_iTag >= 0 && cbtn.m_iTag < m_SP.m_ChildList.length )
		{
			cbtn.ShowSelect(0);
			m_cSelectEquip = (cEquipItem)(main.g_PlayerProp.m_BackEquipList[cbtn.m_iTag]);
			SetItemInfo( );		
		}
		else
		{
			InitFromBank();
			SetFormBankEquipItem();
		}
	}
	
	public virtual void SetItemInfo()
	{
		// With no selection, the else branch clears the name, details, icon, price and timer and
		// shows the empty-detail panel.
		if( m_cSelectEquip != null )
		{					
			string iTempPath = null;
			int id = m_cSelectEquip.GetItemIcon();
			iTempPath = "Assets/Resources/Interface/Texture/" + id;
			
			m_ezPanelIcon.SetIcon(iTempPath);
			
			m_btnShowEquip.Show();
			//名称
			m_ezLayoutName.ClearAll();
			m_ezLayoutName.ParseMsg( m_cSelectEquip.GetNameToolTip() );
			//信息
			string strTemp =null;
			m_ezLayoutINFO.ClearAll();
			strTemp = m_cSelectEquip.GetToolTip();
			m_ezLayoutINFO.ParseMsg (strTemp);	
			strTemp = m_cSelectEquip.GetLevelToolTip(0);
			m_ezLayoutINFO.ParseMsg (strTemp);
			
			m_btnUpgrade[2].Show();
			m_pItemInfoBase.Show();
			m_pNoItemBase[1].Hide();
			
			int iTotleCost = 0;
			// Sums an upgrade cost over each level from the item's level down to 1. The base value
			// comes from row 13102000 plus an offset that runs from 0 to level minus 1. The
			// multiplier comes from row 13103001 plus quality, in the column named by item type.
			// Each step adds base times multiplier divided by 125 with integer division; for
			// example, 250 times 3 adds 6.
			for(int i=m_cSelectEquip.GetItemLevel();i>=1;i--)//循环计算强化等级所要的钱
			{  
				int nID;
				int nbase,nindex;
				 
				nID = 13102000;
				nID = nID + m_cSelectEquip.GetItemLevel() - i;
				nbase =  main.g_StringTable.GetInt(nID.ToString(),"eq_lvup_value");
				
				nID = 13103001;
				nID += m_cSelectEquip.GetItemQuality();
				
				string meun = null;
				switch(m_cSelectEquip.GetItemType())
				{
					case 10201:
						meun = "weapon";
						break;
					case 10202:
						meun = "armor";
						break;
					case 10203:
						meun = "metal";
						break;
					case 10204:
						meun = "clock";
						break;
					case 10205:
						meun = "book";
						break;
					case 10206:
						meun = "shield";
						break;	
					case 10207:
						meun = "jewel";
						break;
				}
				nindex = main.g_StringTable.GetInt(nID.ToString(),meun);
				iTotleCost += nbase*nindex/125;
				if (iTotleCost < 0)
					iTotleCost = 0;
			}
			int price;
			price = 0;
			// The displayed value is the item's own price plus that accumulated cost.
			price = m_cSelectEquip.GetItemPrice()+iTotleCost;
			m_pLblMoney[1].SetCaption( price.ToString() );
			
			// Types 10201 to 10208 keep the sell button and the formBank_0010 caption. All other
			// types hide the sell button and the money panel and use the formBank_0012 caption.
			switch(m_cSelectEquip.GetItemType())
			{
				case 10201:
				case 10202:
				case 10203:
				case 10204:	
				case 10205:
				case 10206:
				case 10207:
				case 10208:
					m_btnUpgrade[2].Show();
					m_btnUpgrade[3].SetCaption( main.g_StringTable.GetMessage("formBank_0010") );
					m_labelmoneyBase[0].Show();
					break;
				case 10211:
				case 10212:
				case 10215:
					m_btnUpgrade[2].Hide();
					m_btnUpgrade[3].SetCaption( main.g_StringTable.GetMessage("formBank_0012") );
					m_labelmoneyBase[0].Hide();
					break;
				default:
					m_btnUpgrade[2].Hide();
					m_btnUpgrade[3].SetCaption( main.g_StringTable.GetMessage("formBank_0012") );
					m_labelmoneyBase[0].Hide();
					break;
			}
			
			// When no time is left, the take-out button gives way to the use button and the timer
			// is hidden. While time remains, take-out and the countdown are shown instead.
			if( m_cSelectEquip.m_iTimeLeft <= 0 )   //取出按钮
			{
				m_btnUpgrade[0].Hide();
				m_btnUpgrade[3].Show();
				m_pClockIcon.Hide();
				m_pLblTime.Hide();
				m_pTimeBase.Hide();
			} else {
				m_btnUpgrade[0].Show();
				m_btnUpgrade[3].Hide();
				m_pClockIcon.Show();
				m_pLblTime.Show();
				m_pTimeBase.Show();
			}
		} else {
			m_ezLayoutINFO.ClearAll();
			m_ezLayoutName.ClearAll();
			m_pLblTime.SetCaption(" ");
			m_ezPanelIcon.m_GUIStyle.normal.background = null;
			m_btnShowEquip.Hide();
			m_pLblMoney[1].SetCaption( System.String.Empty );
			
			m_btnUpgrade[2].Hide();
			m_pItemInfoBase.Hide();
			m_pNoItemBase[1].Show();
		}
	}
	
	public override void OnPaint( bool bVisible ) //显示道具保存时间
	{	
		if( bVisible == false ) return;
		
		if( m_cSelectEquip != null )
		{
			int iTempInt = m_cSelectEquip.m_iTimeLeft;
			string strTempStr = null;
			int iHour = 0;
			int iMin = 0;
			int iSec = 0;
			// Remaining seconds are m_iTimeLeft minus seconds since startup, floored at zero.
			iTempInt= (int)(iTempInt - Time.realtimeSinceStartup);
			if(iTempInt <= 0)
				iTempInt = 0;
			
			// The remaining seconds are split into hours, minutes and seconds with no zero
			// padding: 3725 seconds displays as "1:2:5", and 65 as "1:5".
			iHour = iTempInt/3600;
			iMin = (iTempInt%3600)/60;
			iSec = (iTempInt%3600)%60;
			if( iHour >0 )
				strTempStr = "" + iHour + ":" + iMin + ":" + iSec;
			else if( iMin >0 )
				strTempStr = "" + iMin + ":" + iSec;
			else
				strTempStr = "" + iSec;
			
			m_pLblTime.SetCaption( strTempStr );
		}		
	}
	
	/// <summary>
	/// Clears the selection and its detail widgets without rebuilding the grid; callers follow with
	/// SetFormBankEquipItem when the list must be redrawn.
	/// </summary>
	public virtual void InitFromBank()
	{
		m_ezPanelIcon.m_GUIStyle.normal.background = null;
		@m_cSelectEquip = null;
		m_btnShowEquip.Hide();
		m_pLblTime.SetCaption(" ");
		m_ezLayoutINFO.ClearAll();
		m_ezLayoutName.ClearAll();
		m_pLblMoney[1].SetCaption( " " );
	}
	
	public virtual void UpdateFormBank()
	{	  
		string strTemp;
		strTemp = null;
		// Appending to a null string still yields the text, giving a label such as "12/20" for
		// items held against bag size.
		strTemp += main.g_PlayerProp.GetEquipItemNum() + "/" + main.g_PlayerProp.iMaxBagSize;
		m_pLblGridNum.SetCaption( strTemp );
		int temp;
		temp = main.g_StringTable.GetInt("BankMoney","value");
		// The expansion price is the slots above 9 times the BankMoney rate, floored at zero; a
		// bag size of 14 at a rate of 100 costs 500.
		this.@m_iMoney = (main.g_PlayerProp.iMaxBagSize-9)*temp;
		if(m_iMoney <= 0)
			m_iMoney = 0;
		
		m_pLblMoney[0].SetCaption( m_iMoney.ToString() );
		
		// At or past m_iBankMax, the price, icon and expand button are hidden and a cap message
		// takes their place.
		if( main.g_PlayerProp.iMaxBagSize >= m_iBankMax )
		{
			m_pLblMoney[0].Hide();
			this.m_pMoneyIcon.Hide();
			m_btnUpgrade[1].Hide();
			this.@m_labelmoneyBase[1].SetCaption( main.g_StringTable.GetMessage("formBank_0014") );
			m_pLblCaption[0].SetCaption( System.String.Empty );
		}
		else
		{
			m_pLblMoney[0].Show();
			this.m_pMoneyIcon.Show();
			m_btnUpgrade[1].Show();
			this.@m_labelmoneyBase[1].SetCaption( System.String.Empty );
			m_pLblCaption[0].SetCaption( main.g_StringTable.GetMessage("formBank_0005") );
		}
	}
	
	/// <summary>
	/// Empties the grid and drops the selection but redraws nothing itself.
	/// </summary>
	public virtual void ReFresh()
	{
		m_SP.m_ChildList = new UnityScript.Lang.Array();
		@m_cSelectEquip = null;
	}
	
	public virtual void OnBtnFuncClick( cGUIBase obj )
	{	
		bool bSpendFlag = true;
		
		if( !main.g_DesktopGame )
			return;
		
		cFormMultiUse objForm = main.g_DesktopGame.GetForm(typeof(cFormMultiUse)) as cFormMultiUse;
		cGUIForm ObjCountmsg = main.g_DesktopGame.GetForm(typeof(cFormSysVIM));
		// Without the system-message form or the multi-use form, no button does anything.
		if(ObjCountmsg == null)return;
		string strSysMsg = null;
		string strInput =null;
		if( objForm != null )
		{
			switch ( obj.m_iTag ) //按钮 取出 扩充 出售 使用
			{
				case 0: //取出
					// Take-out is refused with a message when the bag is full; otherwise the
					// command carries the item's GUID.
					if( main.g_PlayerProp.GetEquipItemNum()>=main.g_PlayerProp.iMaxBagSize )
					{
						strSysMsg = main.g_StringTable.GetString("12701001");
						(ObjCountmsg as cFormSysVIM).Parse(strSysMsg);
					}
					else if( m_cSelectEquip != null )
					{	
						strInput += "inv 1 "+m_cSelectEquip.m_strGUID;
						MudServerMgr.SInput.SendData( strInput );
					}
					break;
				case 1: //扩充
					// Spend flag 9 set means the player skipped confirmation, so the purchase goes
					// straight to OnBuySelected(0). Otherwise a confirm dialog is raised with
					// check 9 and calls OnBuySelected on answer.
					if (main.g_PlayerProp.m_bSpendFlag[9]==bSpendFlag)
					{
						OnBuySelected( 0 );
					}
					else
					{
						cFormAskSpend objAskSpend = main.g_DesktopGame.GetForm(typeof(cFormAskSpend)) as cFormAskSpend;
				
						if( objAskSpend != null )
						{
							objAskSpend.SetSpendCheck(9);
							objAskSpend.SetContent(main.g_StringTable.GetMessage("formBank_0007"));
							objAskSpend.m_OnSelected = OnBuySelected;
							objAskSpend.Popup();
						}	
					}
					break;
 				case 2: //出售
 				{
					objForm.m_OnSelected = OnSellSelected;
					// The confirmation text depends on the item: items below level 2 or of type
					// 10208 get one message, all others another.
					if(m_cSelectEquip.m_iLevel < 2 || m_cSelectEquip.GetItemType() == 10208)
						objForm.SetContent( main.g_StringTable.GetMessage("formBank_0008"), main.g_StringTable.GetMessage("formBank_0009") );
					else
						objForm.SetContent( main.g_StringTable.GetMessage("formBank_0008"), main.g_StringTable.GetMessage("formBank_0011") );
					objForm.Popup();
					break;
				}
				case 3: //使用
					// Types 10201 to 10207 open the hero-equip tab with this item and 10208 opens
					// the weapon tab; any other type is sent to the server as a use command.
					if(m_cSelectEquip.GetItemType()==10201 || m_cSelectEquip.GetItemType()==10202 || m_cSelectEquip.GetItemType()==10203
					   || m_cSelectEquip.GetItemType()==10204 || m_cSelectEquip.GetItemType()==10205 || m_cSelectEquip.GetItemType()==10206
					   || m_cSelectEquip.GetItemType()==10207 )
					{				
						cFormHeroEquip pFormHeroEquip = null;
						cFormCommon pFormEquipTabCommon = main.g_DesktopGame.GetForm(typeof(cFormCommon)) as cFormCommon;
						if( pFormEquipTabCommon != null )
						{		
							(pFormEquipTabCommon as cFormCommon).ShowTab( eFormCommonTab.eTabHeroEquip );
							pFormHeroEquip = pFormEquipTabCommon.GetTab(eFormCommonTab.eTabHeroEquip) as cFormHeroEquip;
							pFormHeroEquip.ShowFromEquip(m_cSelectEquip);			
						}
					}
					else if (m_cSelectEquip.GetItemType()==10208)
					{
						cFormCommon pFormWeaponTabCommon = main.g_DesktopGame.GetForm(typeof(cFormCommon)) as cFormCommon;
						if( pFormWeaponTabCommon != null )
						{		
							(pFormWeaponTabCommon as cFormCommon).ShowTab( eFormCommonTab.eTabHeroWeapon );
						}
					}
					else
					{
                        strInput += "use "+m_cSelectEquip.m_strGUID;	
						MudServerMgr.SInput.SendData( strInput );	
					}
					break;
			}
		}
	}
		
	public virtual void OnBuySelected( int index ) //不存档扩充消耗金币
	{
		// Only answer 0 proceeds; if m_iMoney exceeds gold, a dialog offers the store through
		// StoreCallBack instead of sending "inv 2".
		if( index == 0 )
		{
			if(m_iMoney > main.g_PlayerProp.iResGold)
			{//金币不足
				cGUIForm Objmsg = main.g_DesktopGame.GetForm(typeof(cFormMultiUse));
				if( Objmsg != null )
				{
					(Objmsg as cFormMultiUse).m_OnSelected = StoreCallBack;
					(Objmsg as cFormMultiUse).SetContent(main.g_StringTable.GetMessage("UIAccountSettingMsg_003"),main.g_StringTable.GetMessage("multiuse",3));
					(Objmsg as cFormMultiUse).Popup();	
				}
			}
			else
		   		MudServerMgr.SInput.SendData( "inv 2" );
		}
	}
	
	public virtual void StoreCallBack( int btn )
	{
		// Button 0 of the low-gold dialog hands off to the player's cash flow handling.
		if(btn == 0)
			main.g_PlayerProp.CashFlowControl();
	}
		
	public virtual void goToFoemEnhance( int index )
	{
		if( this.m_cSelectEquip == null ) return;
		// Only index 0 acts: it switches to the enhance tab and opens its level-down view.
		switch ( index )
		{
		case 0:  //直接去太虚阁
			cFormEnhance pFormEnhanceTabForm;
			
			cFormCommon pFormCommonTabForm = main.g_DesktopGame.GetForm(typeof(cFormCommon)) as cFormCommon;
			pFormEnhanceTabForm = pFormCommonTabForm.GetTab(eFormCommonTab.eTabEnhance) as cFormEnhance;
			pFormCommonTabForm.ShowTab(eFormCommonTab.eTabEnhance);
			pFormEnhanceTabForm.ShowEquipLevelDown();
			break;
		}		
	}
	
	
	public virtual void OnSellSelected( int index )
	{
		if( this.m_cSelectEquip == null ) return;
		if( index == 0 )
		{
			cGUIForm Objmsg = main.g_DesktopGame.GetForm(typeof(cFormSysVIM));
			if( Objmsg == null ) return;
			string strSysMsg = null;
			int price = this.m_cSelectEquip.GetItemPrice();
			// The sale is refused when the item's base price would exceed the remaining crystal
			// room; with a maximum of 1000, a current 900 and a price of 150, 150 is over 100 and
			// a message is shown.
			if( price >main.g_PlayerProp.iResCrystalMax-main.g_PlayerProp.iResCrystal ) {
				strSysMsg = main.g_StringTable.GetString("12701004");
				(Objmsg as cFormSysVIM).Parse(strSysMsg);
				return;
			}
			
			string strInput = null;
			
			// The sell command carries the item's GUID; the lists here are not changed locally.
			strInput += "shop 3 "+ m_cSelectEquip.m_strGUID;
			MudServerMgr.SInput.SendData( strInput );
			
		}
	}	
	
	public virtual void OnShowEquipClick( cGUIButton obj ) 
	{
		// Posts the selected item as a link to the chat channel form.
		if (m_cSelectEquip != null) 
		{
			cFormChannel pFormChannel = main.g_DesktopGame.GetForm(typeof(cFormChannel)) as cFormChannel;
			pFormChannel.PostLink(m_cSelectEquip, 0);	
		}
	}
	

}
