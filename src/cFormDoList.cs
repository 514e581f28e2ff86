/*
 * Drives a two-tab panel: one tab lists 15 cooldown rows, the other shows six free-token slots.
 * cFormDoList receives each child widget through OnNewComponent and wraps "item" panels in cDoItem
 * and "token" panels in cFreeToken, keyed by their m_iTag. OnReady then binds each wrapper to its
 * own children. While the form is visible, OnPaint calls UpdateUI about once per s_fUpdateTims
 * seconds; UpdateUI reads cooldown state from main.g_PlayerProp and restyles every row. A row
 * click may open a form to clear the cooldown, run the row's action once the cooldown is over, or
 * offer to buy a slot, and the result is sent to the server as a text command.
 */
using UnityScript.Lang;
using System;
using UnityEngine;
/// <summary>
/// One cooldown row. OnReady must run before any other method, since SetCDIndex, ShowCDTime and
/// Update all dereference the child widgets it finds.
/// </summary>
[System.Serializable]
public class cDoItem  
{
	public cGUIPanel m_PanItem = null;
	public cGUILabel m_LblType = null;	
	public cGUILabel m_LblCDTime = null;
	public cGUIButton m_BtnCD = null;
	public cGUIPanel m_PanIcon = null;
	public cGUIPanel m_PanMask = null;
	/// <summary>
	/// The value -1 means no cooldown is assigned, and Update returns at once for such a row.
	/// </summary>
	public int m_CDIndex = -1;
	public string m_szNoCD = string.Empty;
	public string m_szNoCount = string.Empty;
	public string m_szType = string.Empty;
	public string m_szIcon = string.Empty;
	/// <summary>
	/// Holds the time from the previous ShowCDTime call, so the mask, button and colour are
	/// restyled only when the time crosses between zero and positive. Setting it to 1 and passing a
	/// zero time forces the finished-state styling.
	/// </summary>
	public int m_CDTime = 0;
	public bool m_bIsForPurchase = false;
	public cDoItem(cGUIPanel PanItem)
	{
		m_PanItem = PanItem;
	}
	public virtual void OnReady()
	{
		// Children are matched by m_ID, and an unmatched ID leaves its field null; the colour call
		// after the loop needs a child with ID "type" to have been found.
		int iSize = m_PanItem.m_ChildList.Count;
		
		for(int i = 0; i < iSize; i++)
		{
			cGUIBase Object = m_PanItem.m_ChildList[i] as cGUIBase;
			string szName = Object.m_ID;
			if(szName == "cd")
			{
				m_BtnCD = Object as cGUIButton;
				Object.SetIgnoreMouse(true);
			}
			else if (szName == "cdtime")
			{
				m_LblCDTime = Object as cGUILabel;
				Object.SetIgnoreMouse(true);
			}
			else if (szName == "icon")
			{
				m_PanIcon = Object as cGUIPanel;
				Object.SetIgnoreMouse(true);
			}
			else if (szName == "type")
			{
				m_LblType = Object as cGUILabel;
				Object.SetIgnoreMouse(true);
			}
			else if (szName == "mask")
			{
				m_PanMask = Object as cGUIPanel;
				Object.SetIgnoreMouse(true);
			}
		}
		m_LblType.SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
	}
	public virtual void SetVisible(bool bVisible)
	{
		m_PanItem.SetVisible(bVisible);
	}
	/// <summary>
	/// Maps the cooldown index to string-table keys for the row title and finished text, plus an
	/// icon file. An index not in the switch leaves both keys empty and keeps the previous
	/// m_szIcon. m_szNoCount is set only for 9, 10, 13, 18 and 24 and otherwise keeps its old
	/// value.
	/// </summary>
	public virtual void SetCDIndex(int icCDownIndex)
	{
		m_CDIndex = icCDownIndex;
		string szMsg = string.Empty;
		string szNoCD = string.Empty;
		string szIcon = string.Empty;
		switch(icCDownIndex)
		{
			case 0:
			case 1:
			case 2:
			case 3:
			case 4:
			case 5:
			case 6:
			case 7:
			case 8:
				szMsg = "dolist_0101";
				szNoCD = "dolist_0201";
				m_szIcon = "In_icon019.tga";
				break;
			case 9:
				szMsg = "dolist_0102";
				szNoCD = "dolist_0202";
				m_szIcon = "In_icon014.tga";
				m_szNoCount = main.g_StringTable.GetMessage("dolist_0217");
				break;
			case 10:
				szMsg = "dolist_0103";
				szNoCD = "dolist_0203";
				m_szIcon = "In_icon015.tga";
				m_szNoCount = main.g_StringTable.GetMessage("dolist_0213");
				break;
			case 11:
				szMsg = "dolist_0104";
				szNoCD = "dolist_0204";
				m_szIcon = "In_icon016.tga";
				break;
			case 12:
				szMsg = "dolist_0105";
				szNoCD = "dolist_0205";
				m_szIcon = "In_icon017.tga";
				break;
			case 13:
				szMsg = "dolist_0106";
				szNoCD = "dolist_0206";
				m_szIcon = "In_icon018.tga";
				m_szNoCount = main.g_StringTable.GetMessage("dolist_0214");
				break;
			case 14:
				szMsg = "dolist_0107";
				szNoCD = "dolist_0107";
				m_szIcon = "In_icon020.tga";
				break;
			case 15:
				szMsg = "dolist_0108";
				szNoCD = "dolist_0208";
				m_szIcon = "In_icon021.tga";
				break;
			case 16:
				szMsg = "dolist_0109";
				szNoCD = "dolist_0209";
				m_szIcon = "In_icon022.tga";
				break;
			case 20:
				szMsg = "dolist_0110";
				szNoCD = "dolist_0210";
				m_szIcon = "In_icon023.tga";
				break;
			case 18:
				szMsg = "dolist_0111";
				szNoCD = "dolist_0211";
				m_szIcon = "In_icon024.tga";
				m_szNoCount = main.g_StringTable.GetMessage("dolist_0216");
				break;
			case 24:
				szMsg = "dolist_0112";
				szNoCD = "dolist_0212";
				m_szIcon = "In_icon042.tga";
				m_szNoCount = main.g_StringTable.GetMessage("dolist_0215");
				break;
		}
		m_szType = main.g_StringTable.GetMessage(szMsg);
		m_szNoCD = main.g_StringTable.GetMessage(szNoCD);
		m_PanIcon.SetIcon("Assets/Resources/Interface/Texture/" + m_szIcon);
		m_LblType.SetCaption(m_szType);
		// A zero-time FLAG_OK record with m_CDTime at 1 takes the finished branch of ShowCDTime,
		// so the row starts with its mask hidden and its finished text shown until Update reads
		// the real state.
		m_CDTime = 1;
		cPlayerProp.cCDown	CDown = new cPlayerProp.cCDown();
		CDown.iTime = 0;
		CDown.iFlag = cPlayerProp.cCDown.FLAG_OK;
		ShowCDTime(CDown);
	}
	public virtual void SetIsForPurchase(bool bForPurchase)
	{
		// Returning on an unchanged value keeps the purchase caption from being rewritten
		// needlessly.
		if(m_bIsForPurchase == bForPurchase)
			return;
		if(bForPurchase){
			m_LblCDTime.SetTextColor(cGUIDesktop.g_GUIColor["90701006"]);
			m_LblCDTime.SetCaption(main.g_StringTable.GetMessage("dolist_0300"));
			m_PanItem.SetIgnoreMouse(false);
		} else {
			// Leaving purchase mode resets the row the same way SetCDIndex does, so the next
			// Update redraws it from real cooldown data.
			m_CDTime = 1;
			cPlayerProp.cCDown	CDown = new cPlayerProp.cCDown();
			CDown.iTime = 0;
			CDown.iFlag = cPlayerProp.cCDown.FLAG_OK;
			ShowCDTime(CDown);
		}
		m_bIsForPurchase = bForPurchase;
	}
	public virtual void Update()
	{
		// Unassigned rows and rows in purchase mode are not refreshed from cooldown data, so a
		// purchase caption stays in place.
		if(m_CDIndex == -1)
			return;
		if(m_bIsForPurchase)
			return;
		cPlayerProp.cCDown	CDown = new cPlayerProp.cCDown();
		// When GetCD returns false the row is left as it is.
		if(main.g_PlayerProp.GetCD(m_CDIndex, CDown)){
			int iFlag = CDown.iFlag;
			if(iFlag == cPlayerProp.cCDown.FLAG_OK || iFlag == cPlayerProp.cCDown.FLAG_EXPIRED)
			{
				ShowCDTime(CDown);
			}
			else if (iFlag == cPlayerProp.cCDown.FLAG_UNUSEABLE)
			{
				// Any flag other than FLAG_OK or FLAG_EXPIRED hides the row.
				SetVisible(false);
			}
			else
			{
				SetVisible(false);
			}
			// With a count limit, the title becomes m_szType followed by, for example, "3/5" for
			// iCount 3 and iMaxCount 5. Index 9 then overrides this with the token count over a
			// fixed 50.
			if(CDown.iMaxCount > 0)
				m_LblType.SetCaption(	m_szType + CDown.iCount + "/" + CDown.iMaxCount);
			if(m_CDIndex == 9)
				m_LblType.SetCaption(	m_szType + main.g_PlayerProp.iToken + "/50");
		}
	}
	/// <summary>
	/// A positive time rewrites the countdown text on each call, but it sets the button, mask and
	/// colour only on the first positive call after a zero; the button stays hidden when iOption is
	/// 1. A non-positive time after a positive one hides the mask and button and shows m_szNoCD.
	/// Used-up counts then override the caption.
	/// </summary>
	public virtual void ShowCDTime(cPlayerProp.cCDown cdData)
	{
		int iTime = cdData.iTime;
		int iFlag = cdData.iFlag;
		if(iTime > 0){
			if(m_CDTime <= 0){
				if(cdData.iOption == 1)
					m_BtnCD.SetVisible(false);
				else
					m_BtnCD.SetVisible(true);
				m_PanMask.SetVisible(true);
				if(iFlag == cPlayerProp.cCDown.FLAG_OK)
					m_LblCDTime.SetTextColor(cGUIDesktop.g_GUIColor["90701010"]);
				else if (iFlag == cPlayerProp.cCDown.FLAG_EXPIRED)
					m_LblCDTime.SetTextColor(cGUIDesktop.g_GUIColor["90701005"]);
				m_PanItem.SetIgnoreMouse(false);
			}
			m_LblCDTime.SetCaption(cdData.GetCDTimeString());
		}
		else if (m_CDTime > 0) {
			m_PanMask.SetVisible(false);
			m_BtnCD.SetVisible(false);
			m_LblCDTime.SetTextColor(cGUIDesktop.g_GUIColor["90701010"]);
			m_LblCDTime.SetCaption(m_szNoCD);
			m_PanItem.SetIgnoreMouse(false);
		}
		// When a limited count is used up (iCount 0 with iMaxCount above 0), indexes 10, 13, 18
		// and 24 show m_szNoCount instead, and index 10 also hides the mask and button.
		if(cdData.iMaxCount > 0 && cdData.iCount == 0){
			if(m_CDIndex == 10){
				m_LblCDTime.SetTextColor(cGUIDesktop.g_GUIColor["90701010"]);
				m_LblCDTime.SetCaption(m_szNoCount);
				m_PanMask.SetVisible(false);
				m_BtnCD.SetVisible(false);
			} else if (m_CDIndex == 13) {
				m_LblCDTime.SetTextColor(cGUIDesktop.g_GUIColor["90701005"]);
				m_LblCDTime.SetCaption(m_szNoCount);
			} else if (m_CDIndex  == 24) {
				m_LblCDTime.SetTextColor(cGUIDesktop.g_GUIColor["90701010"]);
				m_LblCDTime.SetCaption(m_szNoCount);
			} else if (m_CDIndex == 18) {
				m_LblCDTime.SetTextColor(cGUIDesktop.g_GUIColor["90701010"]);
				m_LblCDTime.SetCaption(m_szNoCount);					
			}
		}
		if(m_CDIndex == 9 && main.g_PlayerProp.iToken == 0){
			m_LblCDTime.SetTextColor(cGUIDesktop.g_GUIColor["90701010"]);
			m_LblCDTime.SetCaption(m_szNoCount);
		}
		// Stored last so the next call can detect the transition.
		m_CDTime = iTime;
	}
}
/// <summary>
/// One free-token slot. Its title is a cGUILayout filled by ParseMsg rather than a plain label, and
/// OnReady must run before SetTitle or SetCanUse.
/// </summary>
[System.Serializable]
public class cFreeToken  
{
	public cGUIPanel m_PanItem = null;
	public cGUILayout m_LblType = null;
	public cGUIPanel m_PanIcon = null;
	public cGUIPanel m_PanMask = null;
	public cFreeToken(cGUIPanel PanItem)
	{ m_PanItem = PanItem;}
	public virtual void OnReady()
	{
		int iSize = m_PanItem.m_ChildList.Count;
		
		for(int i = 0; i < iSize; i++)
		{
			cGUIBase Object = m_PanItem.m_ChildList[i] as cGUIBase;
			string szName = Object.m_ID;
			if( szName == "icon" )
			{
				m_PanIcon = Object as cGUIPanel;
				Object.SetIgnoreMouse(true);
			}
			else if (szName == "type")
			{
				m_LblType = Object as cGUILayout;
				Object.SetIgnoreMouse(true);
			}
			else if (szName == "mask")
			{
				m_PanMask = Object as cGUIPanel;
				Object.SetIgnoreMouse(true);
			}	
		}
	}
	public virtual void SetTitle(string szTitle)
	{
		m_LblType.ClearAll();
		m_LblType.ParseMsg(szTitle);
	}
	public virtual void SetCanUse(bool bCanUse)
	{
		// Usable slots hide the mask; unusable ones show it and use a different text colour.
		if(bCanUse){
			m_PanMask.SetVisible(false);
			m_LblType.SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
		} else {
			m_PanMask.SetVisible(true);
			m_LblType.SetTextColor(cGUIDesktop.g_GUIColor["90701003"]);
		}
	}
}
[System.Serializable]
public class cFormDoList :  cGUIForm
{
	/// <summary>
	/// OnNewComponent indexes these arrays by each widget's m_iTag, so a token tag of 6 or more, or
	/// an item tag of 15 or more, throws.
	/// </summary>
	public cFreeToken[] m_Token = new cFreeToken[6];
	public cDoItem[] m_CDItem = new cDoItem[15];
	public cGUILayout m_LayoutTips = null;
	public cGUITabControl m_Tab = null;
	public int m_iSelCleanCD = 0;
	/// <summary>
	/// Seconds counted since the last UpdateUI; it is reset to 0 when it reaches s_fUpdateTims.
	/// </summary>
	public float m_fUpdateTime = 0f;
	[System.NonSerialized]
	public static float	s_fUpdateTims = 1f;
	public override void OnNewComponent(cGUIBase obj)
	{
		string szName = obj.m_ID;
		if(szName == "item")
		{
			// The click handler receives the panel, whose m_iTag is this same slot index, and that
			// is how OnDoClick finds the row.
			m_CDItem[obj.m_iTag] = new cDoItem(obj as cGUIPanel);
			m_CDItem[obj.m_iTag].m_PanItem.m_OnMouseClick = OnDoClick;
		}
		else if (szName == "back")
			obj.m_OnMouseClick = OnClick;
		else if (szName == "token")
		{
			obj.SetIgnoreMouse(true);
			m_Token[obj.m_iTag] = new cFreeToken(obj as cGUIPanel);
		}
		else if(szName == "tab")
			m_Tab = (obj as cGUITabControl);
		else if(szName == "tips")
			m_LayoutTips = (obj as cGUILayout);
	}
	public override void OnReady()
	{
		// Every one of the 15 item and 6 token slots must have been created by OnNewComponent, or
		// these loops hit a null entry. OnLanguage runs after the wrappers are bound because
		// SetTitle uses their layouts.
		for(int i = 0; i < 15; i++)
			m_CDItem[i].OnReady();
		for(int i = 0; i < 6; i++)
			m_Token[i].OnReady();
		m_Token[0].m_PanIcon.SetIcon("Assets/Resources/Interface/Texture/In_icon008.tga");
		m_Token[1].m_PanIcon.SetIcon("Assets/Resources/Interface/Texture/In_icon009.tga");
		m_Token[2].m_PanIcon.SetIcon("Assets/Resources/Interface/Texture/In_icon010.tga");
		m_Token[3].m_PanIcon.SetIcon("Assets/Resources/Interface/Texture/In_icon011.tga");
		m_Token[4].m_PanIcon.SetIcon("Assets/Resources/Interface/Texture/In_icon012.tga");
		m_Token[5].m_PanIcon.SetIcon("Assets/Resources/Interface/Texture/In_icon013.tga");
		OnLanguage();
		ReSet();
	}
	public virtual void ShowDoList()
	{
		ShowToFront();
		// Tab 1 is the cooldown list and tab 0 the free tokens, matching the tab captions set in
		// OnLanguage.
		m_Tab.m_TabIndex = 1;
	}
	public virtual void ShowFreeToken()
	{
		ShowToFront();
		m_Tab.m_TabIndex = 0;
	}
	public override void OnLanguage()
	{
		m_Token[0].SetTitle(main.g_StringTable.GetMessage("freetoken_0100"));
		m_Token[1].SetTitle(main.g_StringTable.GetMessage("freetoken_0101"));
		m_Token[2].SetTitle(main.g_StringTable.GetMessage("freetoken_0102"));
		m_Token[3].SetTitle(main.g_StringTable.GetMessage("freetoken_0103"));
		m_Token[4].SetTitle(main.g_StringTable.GetMessage("freetoken_0104"));
		m_Token[5].SetTitle(main.g_StringTable.GetMessage("freetoken_0105"));
		m_Tab.m_TabString[0] = main.g_StringTable.GetMessage("freetoken_0000");
		m_Tab.m_TabString[1] = main.g_StringTable.GetMessage("dolist_0000");
		m_LayoutTips.ParseMsg(main.g_StringTable.GetMessage("freetoken_0001"));
	}
	public virtual void SetDoList(int index, int icCDownIndex)
	{
		m_CDItem[index].SetCDIndex(icCDownIndex);
		m_CDItem[index].SetVisible(true);
	}
	public virtual void OnDoClick(cGUIBase obj)
	{
		// Nothing happens if no cFormMultiUse form is found. m_iSelCleanCD is stored first because
		// CleanCDSelect, reached later through a callback or through NoAsk, reads it to choose the
		// server id.
		bool bl = true;
		int index = obj.m_iTag;
		cFormMultiUse MultiUseForm = ((cGUIForm)(main.g_DesktopGame.GetForm(typeof(cFormMultiUse)))) as cFormMultiUse;
		if(MultiUseForm != null)
		{
			m_iSelCleanCD = m_CDItem[index].m_CDIndex;
			if(!m_CDItem[index].m_bIsForPurchase)
			{
				cPlayerProp.cCDown	CDown = new cPlayerProp.cCDown();
				// Each else pairs with the nearest open if: the first with the 13-or-10 test and
				// the second with the iTime test. So while the cooldown runs, the click offers to
				// clear it, and once iTime is zero or less the click performs the row's action.
				if(main.g_PlayerProp.GetCD(m_CDItem[index].m_CDIndex, CDown))
				if(CDown.iTime > 0)
				if(m_CDItem[index].m_CDIndex == 13 || m_CDItem[index].m_CDIndex == 10)
				{
					// Rows 10 and 13 can be cleared only while their count is above zero, and
					// iOption 1 makes the click do nothing.
					if(CDown.iCount > 0)
					{
						if(CDown.iOption == 1)
							return;
						MultiUseForm.ShowCleanCD(m_CDItem[index].m_CDIndex, CleanCDSelect);
					}
				}
				else
				{
					if(CDown.iOption == 1)
						return;
					if(m_CDItem[index].m_CDIndex >= 0 && m_CDItem[index].m_CDIndex <= 8)
					{
						// For rows 0 to 8, a true m_bSpendFlag[0] skips the question and goes
						// straight to the gold check; otherwise the spend form asks first, with
						// spend check 0.
						if(main.g_PlayerProp.m_bSpendFlag[0] == bl)
						{
							// NoAsk is passed the clicked index. Indexes 0 to 8 are all priced
							// by the default rate.
							NoAsk(m_CDItem[index].m_CDIndex);
						}
						else
						{
							cFormAskSpend frmAskSpend = (main.g_DesktopGame.GetForm(typeof(cFormAskSpend))) as cFormAskSpend;
							if(frmAskSpend != null)
							{
								frmAskSpend.SetSpendCheck(0);
								frmAskSpend.ShowCleanCD(m_CDItem[index].m_CDIndex, CleanCDSelect);
							}
						}
					}
					else
					{
						MultiUseForm.ShowCleanCD(m_CDItem[index].m_CDIndex, CleanCDSelect);
					}
				} else {
					string	T_MSG;
					cGUIForm common_form = main.g_DesktopGame.GetForm(typeof(cFormCommon));
					cCityObjData[ ] DataS = null;
					// Finished rows act by index: 10 and 13 send a levy command for the first city
					// object of the matching type, 12 and 24 open a tab of the common form, 20
					// opens the develop form, and 9 buys a token only when none are left. Other
					// indexes do nothing.
					switch(m_CDItem[index].m_CDIndex)
					{
						case 10:
							DataS = main.g_CityManager.GetDObjectDataByServerType(eObjectType.ObjectType_YAMEN);
							if(DataS.Length <= 0)
								return;
							T_MSG = "levy " + DataS[0].GUID+ " 3" ;
							TcpSocket.MudServerMgr.SInput.SendData( T_MSG ) ;
							break; 
						case 12: // hero train
							(common_form as cFormCommon).ShowTab(eFormCommonTab.eTabHeroTrain);
							break;
						case 20:
							(main.g_DesktopGame.GetForm(typeof(cFormDevelop)) as cFormDevelop).m_bDoListCall = true;
							(main.g_DesktopGame.GetForm(typeof(cFormDevelop)) as cFormDevelop).ShowToFront();
							break;
						case 13:
							DataS = main.g_CityManager.GetDObjectDataByServerType(eObjectType.ObjectType_BLACKBEAR);
							if(DataS == null)
								return;
							if(DataS.Length <= 0)
								return;
							T_MSG = "levy_mana " + DataS[0].GUID ;
							TcpSocket.MudServerMgr.SInput.SendData( T_MSG ) ;
							break;
						case 24:
							(common_form as cFormCommon).ShowTab(eFormCommonTab.eTabAlchemy);
							break;
						case 9:
							if(main.g_PlayerProp.iToken == 0)
							{
								TcpSocket.MudServerMgr.SInput.SendData("buy_token 1") ;
								Hide();
							}
							break;
					}
				}
			}
			else
			{
				// Counts rows 0 to 8 whose flag is FLAG_OK or FLAG_EXPIRED.
				int iRNum = 0;
				for(int i = 0; i < 15; i++)
				{
					if(m_CDItem[i].m_CDIndex >= 0 && m_CDItem[i].m_CDIndex <= 8)
					{
						int iFlag =  main.g_PlayerProp.GetCD(m_CDItem[i].m_CDIndex).iFlag;
						if(iFlag == cPlayerProp.cCDown.FLAG_EXPIRED || iFlag == cPlayerProp.cCDown.FLAG_OK){
							iRNum++;
						}
					}
				}
				int iInitBuildingAmount = 2;
				// The price grows by 50 per counted row: 3 rows give (3 - 2 + 1) * 50 = 100. With
				// one row or none, the price is 0 or below, and buy_bcd is sent without a
				// confirmation.
				int iNumber = (iRNum - iInitBuildingAmount + 1) * 50;
				if(iNumber > 0)
				{
					string szMsg = main.g_StringTable.GetMessage("dolist_0500");
					szMsg = szMsg.Replace("<NUM>", iNumber.ToString());
					MultiUseForm.m_OnSelected = PurchaseBuildingSelect;
					MultiUseForm.SetContent(string.Empty, szMsg);
					MultiUseForm.Popup();
				}
				else
					PurchaseBuildingSelect(0);
			}

		}
	}
	public virtual void NoAsk(int iCDIndex)
	{
		cPlayerProp.cCDown	CDown = new cPlayerProp.cCDown();
		if(main.g_PlayerProp.GetCD(iCDIndex, CDown))
		{
			string szMsg = main.g_StringTable.GetMessage("dolist_0400");
			// The gold cost is the remaining time divided by a per-index rate and rounded up. By
			// default a time of 1500 gives ceil(1500 / 600) = 3; index 24 divides by 60 and index
			// 21 by 120.
			float fTime = (float)(CDown.iTime);
			int iGold = new int();
			switch(iCDIndex)
			{
				case 21:
					iGold = Mathf.CeilToInt(fTime/120);
					break;
				case 24:
					iGold = Mathf.CeilToInt(fTime/60);
					break;
				default:
					iGold = Mathf.CeilToInt(fTime/600);
					break;
			}
			// With too little gold, a message pops up whose button 0 calls CashFlowControl through
			// StoreCallBack. Otherwise the clear goes ahead as if confirmed, using the
			// m_iSelCleanCD that OnDoClick set.
			if(main.g_PlayerProp.iResGold < iGold)
			{
				cGUIForm	NoGold_form = main.g_DesktopGame.GetForm(typeof(cFormMultiUse));
				if(NoGold_form != null)
				{
					(NoGold_form as cFormMultiUse).m_OnSelected = StoreCallBack;
					(NoGold_form as cFormMultiUse).SetContent(string.Empty, main.g_StringTable.GetMessage("multiuse", 3));
					(NoGold_form as cFormMultiUse).Popup();
				}
			}
			else
				CleanCDSelect(0);
		}
	}
	public virtual void StoreCallBack(int btn)
	{
		if(btn == 0)
			main.g_PlayerProp.CashFlowControl();
	}
	public virtual void PurchaseBuildingSelect(int iSel)
	{
		// Only button 0 sends the purchase; OnDoClick also calls this directly with 0 when the
		// price needs no confirmation.
		if(iSel == 0)
			TcpSocket.MudServerMgr.SInput.SendData("buy_bcd") ;
	}
	public virtual void CleanCDSelect(int iSel)
	{
		// Translates the cooldown index into the server's id: 0 to 8 become 1 to 9, 9 becomes 15,
		// 10 stays 10, 12 becomes 14, 19 becomes 12 and 24 becomes 21. Indexes 11, 13 to 16, 18
		// and 20 leave id at 0 and still send "clean_cd 0", while any other index sends nothing.
		if(iSel == 0)
		{
			int id = 0;
			switch(m_iSelCleanCD)
			{
				case 0:
					id = 1;
					break;
				case 1:
					id = 2;
					break;
				case 2:
					id = 3;
					break;
				case 3:
					id = 4;
					break;
				case 4:
					id = 5;
					break;
				case 5:
					id = 6;
					break;
				case 6:
					id = 7;
					break;
				case 7:
					id = 8;
					break;
				case 8:
					id = 9;
					break;
				case 9:
					id = 15;
					break;
				case 10:
					id = 10;
					break;
				case 11:
					break;
				case 12:
					id = 14;
					break;
				case 13:
				case 14:
				case 15:
				case 16:
				case 18:
					break;
				case 19:
					id = 12;
					break;
				case 20:
					break;
				case 24:
					id = 21;
					break;
				default:
					return;
			}
			string T_MSG = "clean_cd " + id;
			TcpSocket.MudServerMgr.SInput.SendData(T_MSG) ;	
		}
	}
	public virtual void OnClick(cGUIBase obj)
	{
		Hide();
	}
	public virtual void ReSet()
	{
		for(int i = 0; i < 15; i++)
			m_CDItem[i].SetVisible(false);
	}
	/// <summary>
	/// Rows 0 to 8 flagged FLAG_UNUSEABLE go into purchase mode and all other rows leave it.
	/// Because each pass first clears the mode and then sets it again, an unusable row is reset and
	/// re-captioned every time.
	/// </summary>
	public virtual void CheckPurchaseBuildingCD()
	{
		for(int i = 0; i < 15; i++)
			if(m_CDItem[i].m_CDIndex >= 0 && m_CDItem[i].m_CDIndex <= 8)
			{
				m_CDItem[i].SetIsForPurchase(false);
				int	iFlag = main.g_PlayerProp.GetCD(m_CDItem[i].m_CDIndex).iFlag;
				if(iFlag == cPlayerProp.cCDown.FLAG_UNUSEABLE)
				{
					m_CDItem[i].SetIsForPurchase(true);
				}
			} else {
				m_CDItem[i].SetIsForPurchase(false);
			}
	}
	public override void OnHide()
	{
		// Restores camera controls 2 and 3 and the map control that OnShow disabled.
		cCityCameraSetting.ToggleControl(	2,	true	);
		cCityCameraSetting.ToggleControl(	3,	true	);	
		main.g_2DMapManager.m_bCanCtrl = true;
	}
	public override void OnShow()
	{
		cCityCameraSetting.ToggleControl(	2,	false	);
		cCityCameraSetting.ToggleControl(	3,	false	);	
		main.g_2DMapManager.m_bCanCtrl = false;
		// Every show hides all rows, reassigns slots 0 to 8 to cooldown indexes 0 to 8 and
		// refreshes them; slots 9 to 14 stay hidden unless SetDoList is called for them.
		ReSet();
		SetDoList(0,0);
		SetDoList(1,1);
		SetDoList(2,2);
		SetDoList(3,3);
		SetDoList(4,4);
		SetDoList(5,5);
		SetDoList(6,6);
		SetDoList(7,7);
		SetDoList(8,8);
		UpdateUI();
	}
	public virtual void UpdateUI()
	{
		// Runs before the row updates so that rows in purchase mode are skipped by Update.
		CheckPurchaseBuildingCD();
		for(int i = 0; i < 15; i++)
			m_CDItem[i].Update();
		// Slot order differs from the counters' numbering (slot 1 reads iFreeToken05, for
		// example); the trailing comments name each slot.
		m_Token[0].SetCanUse(main.g_PlayerProp.iFreeToken00 > 0);	//farm
		m_Token[1].SetCanUse(main.g_PlayerProp.iFreeToken05 > 0);	//alchemy
		m_Token[2].SetCanUse(main.g_PlayerProp.iFreeToken01 > 0);	//labor
		m_Token[3].SetCanUse(main.g_PlayerProp.iFreeToken02 > 0);	//herotrain
		m_Token[4].SetCanUse(main.g_PlayerProp.iFreeToken04 > 0);	//building
		m_Token[5].SetCanUse(main.g_PlayerProp.iFreeToken03 > 0);	//develop
	}
	public override void OnPaint()
	{
		if(!m_bVisible)
			return;
		// Dividing by timeScale makes the refresh interval follow real time rather than scaled
		// game time.
		m_fUpdateTime +=Time.deltaTime/Time.timeScale;
		if(m_fUpdateTime >= s_fUpdateTims)
		{
			m_fUpdateTime = 0;
			UpdateUI();
		}
		base.OnPaint();
	}
}
