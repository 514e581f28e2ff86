/*
 * Drives a hero recruitment tab that lists idle heroes, shows the chosen hero's stats, and sends
 * recruit and select commands to the server as text. OnNewComponent binds each child widget by its
 * ID, so it must have run for every widget before OnReady or OnLanguage, which use those fields
 * directly. m_iSelHeroID is the shared selection: SetHero sets it, Clear resets it to -1, and
 * OnMain and OnInfo act only while it is positive. OnShow requests the hero list until
 * OnHeroListInit sets m_bRecruitHeroInit. UpdateUI switches between the detail widgets and the
 * empty-list placeholders.
 */
using System;
using System.Text;
using UnityEngine;

[System.Serializable]
public class cFormCommonTabHeroRecruit : cFormCommonTab
{	
	

	/// <summary>
	/// Clicking this button runs OnMain, which checks the hero slots and crystal funds before
	/// sending the recruit command.
	/// </summary>
	public cGUIButton m_BtnMain;
	public cGUIButton m_BtnInfo;
	public cGUIHeroCard m_PanelHero;
	public cGUILabel[]		m_LblAbTitle;
	public cGUILabel[]		m_LblAbility;
	public cGUIHeroList		m_PanHeroList;
	public cGUILabel				m_pHeroName;
	public cGUILabel				m_pHeroLv;
	public cGUILabel				m_pHeroPrice;
	
	public cGUILabel				m_pCostTitle;
	
	public cGUILabel				m_pSlot;
	public cGUILabel				m_pSlotTitle;
	

	public cGUIPanel m_pPanALL;
	public cGUIPanel[] 	m_pPanNull;
	public cGUILabel[] 	m_pLblTextNull;

	public cGUIPanel m_PanNeedIcon;

	/// <summary>
	/// Holds -1 after Clear and a positive ID after SetHero. Any value of zero or less makes OnMain
	/// and OnInfo return without doing anything.
	/// </summary>
	public int		m_iSelHeroID;
	/// <summary>
	/// Stays false until OnHeroListInit runs, and while it is false every OnShow sends the list
	/// request again.
	/// </summary>
	public bool		m_bRecruitHeroInit;
	
	/// <summary>
	/// Fixes the array sizes, so widgets tagged "abtitle" and "lblability" need m_iTag from 0 to 6,
	/// and "null" and "txtnull" need 0 or 1. Any other tag throws IndexOutOfRangeException in
	/// OnNewComponent.
	/// </summary>
	public cFormCommonTabHeroRecruit()
	{
		m_LblAbTitle 	=  new cGUILabel[7];
		m_LblAbility 	=  new cGUILabel[7];
		m_pPanNull	=  new cGUIPanel[2];
		m_pLblTextNull	=  new cGUILabel[2];
	}
		
	/// <summary>
	/// Matches each widget's m_ID and ignores IDs it does not know. If the widget is not of the
	/// expected type, `as` yields null. For the four cases that then assign a click handler, this
	/// throws NullReferenceException.
	/// </summary>
	public override void OnNewComponent(cGUIBase obj)
	{
		switch(obj.m_ID)
		{
			case "panhero":
				m_PanelHero = obj as cGUIHeroCard;
				// Clicking the hero card opens the same info form as the info button.
				m_PanelHero.m_OnMouseClick = OnInfo;
				break;
			case "abtitle":
				m_LblAbTitle[obj.m_iTag] = obj as cGUILabel;
				break;
			case "lblability":
				m_LblAbility[obj.m_iTag] = obj as cGUILabel;
				break;
			
			case "btninfo":
				m_BtnInfo = obj as cGUIButton;
				m_BtnInfo.m_OnMouseClick = OnInfo;
				break;
				
			case "btnmain":
				m_BtnMain = obj as cGUIButton;
				m_BtnMain.m_OnMouseClick = OnMain;
				break;
				
			case "heropanel":
				m_PanHeroList = obj as cGUIHeroList;
				m_PanHeroList.m_OnHeroClick = OnHeroClick;
				break;
				
			case "name":
				m_pHeroName = obj as cGUILabel;
				break;
				
			case "lv":
				m_pHeroLv = obj as cGUILabel;
				break;
				
			case "price":
				m_pHeroPrice = obj as cGUILabel;
				break;
			
			case "slottitle":
				m_pSlotTitle = obj as cGUILabel;
				break;
				
			case "slot":
				m_pSlot = obj as cGUILabel;
				break;
				
			case "panall":
				 m_pPanALL = obj as cGUIPanel;
				break;
			
			case "costtitle":
				m_pCostTitle = obj as cGUILabel;
				break;
			
			case "null":
				m_pPanNull[obj.m_iTag] = obj as cGUIPanel;
				break;
			
			case "txtnull":
				m_pLblTextNull[obj.m_iTag] = obj as cGUILabel;
				break;
			case "needicon":
				 m_PanNeedIcon = obj as cGUIPanel;
				break;
			
		}
	}
	
	public override void OnReady()
	{
		OnLanguage();
	}
	
	public override void OnLanguage()
	{
		m_BtnInfo.SetCaption(main.g_StringTable.GetMessage("UIAllinfo_000"));
		// Fixes the list source to idle heroes. This runs on every language change as well as from
		// OnReady.
		m_PanHeroList.m_iSourceType = cGUIHeroList.eHeroArray.eIdleHero;
		
		m_LblAbTitle[0].SetCaption(main.g_StringTable.GetMessage("heroprop0000"));
		m_LblAbTitle[0].SetTextColor(cGUIDesktop.g_GUIColor["90701006"]);
		
		m_LblAbTitle[1].SetCaption(main.g_StringTable.GetMessage("heroprop0001"));
		m_LblAbTitle[1].SetTextColor(cGUIDesktop.g_GUIColor["90701006"]);
		
		m_LblAbTitle[2].SetCaption(main.g_StringTable.GetMessage("heroprop0002"));
		m_LblAbTitle[2].SetTextColor(cGUIDesktop.g_GUIColor["90701006"]);
		
		m_LblAbTitle[3].SetCaption(main.g_StringTable.GetMessage("heroprop0003"));
		m_LblAbTitle[3].SetTextColor(cGUIDesktop.g_GUIColor["90701006"]);
		
		m_LblAbTitle[4].SetCaption(main.g_StringTable.GetMessage("heroprop0004"));
		m_LblAbTitle[4].SetTextColor(cGUIDesktop.g_GUIColor["90701006"]);
				
		m_LblAbTitle[5].SetCaption(main.g_StringTable.GetMessage("heroprop0005"));
		m_LblAbTitle[5].SetTextColor(cGUIDesktop.g_GUIColor["90701006"]);
				
		// The seventh title uses a different string key from the six before it, and SetHero fills
		// the matching row with the special skill.
		m_LblAbTitle[6].SetCaption(main.g_StringTable.GetMessage("heroprop0010"));
		m_LblAbTitle[6].SetTextColor(cGUIDesktop.g_GUIColor["90701006"]);
		
		m_LblAbility[0].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		m_LblAbility[1].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		m_LblAbility[2].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		m_LblAbility[3].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		m_LblAbility[4].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		m_LblAbility[5].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		m_LblAbility[6].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		
		m_pHeroPrice.SetTextColor(cGUIDesktop.g_GUIColor["90701007"]);
		m_pHeroName.SetTextColor(cGUIDesktop.g_GUIColor["90701011"]);
		m_pHeroLv.SetTextColor(cGUIDesktop.g_GUIColor["90701014"]);
		
		m_BtnMain.SetCaption(main.g_StringTable.GetMessage("commontab_herorecruit_0000"));
		m_BtnMain.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		
		m_pSlotTitle.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		m_pSlotTitle.SetCaption(main.g_StringTable.GetMessage("commontab_herotrain_0009"));
		m_pSlot.SetTextColor(cGUIDesktop.g_GUIColor["90701007"]);
		
		m_pCostTitle.SetCaption(main.g_StringTable.GetMessage("armyinfo_0004"));
		m_pCostTitle.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		
		
		m_pLblTextNull[0].SetCaption(main.g_StringTable.GetMessage("commontab_herorecruit_0001"));
		m_pLblTextNull[0].SetTextColor(cGUIDesktop.g_GUIColor["90701003"]);
		
		m_pLblTextNull[1].SetCaption(main.g_StringTable.GetMessage("commontab_herorecruit_0002"));
		m_pLblTextNull[1].SetTextColor(cGUIDesktop.g_GUIColor["90701003"]);
		
		
	}
	
	
	/// <summary>
	/// Sends only the hero ID to the server. The selection and labels here do not change until
	/// SetHero is called.
	/// </summary>
	public virtual void OnHeroClick(cHero pHero)
	{
		TcpSocket.MudServerMgr.SInput.SendData( "hero 7 " + pHero.m_iID.ToString());
	}
	
	/// <summary>
	/// Empties the card and the text fields and resets the selection to -1. Widget visibility and
	/// label colors are left as they are.
	/// </summary>
	public virtual void Clear()
	{
		m_PanelHero.SetHero(null);
		
		m_LblAbility[0].SetCaption(string.Empty);
		m_LblAbility[1].SetCaption(string.Empty);
		m_LblAbility[2].SetCaption(string.Empty);
		m_LblAbility[3].SetCaption(string.Empty);
		m_LblAbility[4].SetCaption(string.Empty);
		m_LblAbility[5].SetCaption(string.Empty);
		m_LblAbility[6].SetCaption(string.Empty);
		
		m_iSelHeroID = -1;
		m_pHeroPrice.SetCaption(string.Empty);
		m_pHeroLv.SetCaption(string.Empty);
		m_pHeroName.SetCaption(string.Empty);
	}
	
	
	/// <summary>
	/// A null hero or an ID of zero or less is ignored, so the previous display and selection stay
	/// in place.
	/// </summary>
	public virtual void SetHero(cHero pHero)
	{
		if(pHero==null) return;
		if(pHero.m_iID<=0)	return;
			
		// Refreshes the list before selecting the hero in it, passing false here, while UpdateUI
		// passes true.
		m_PanHeroList.UpdateUI();
		m_PanHeroList.SelHero(pHero.m_iID, false);
			
		m_PanelHero.SetHero(pHero);
				
		// Integer division drops the remainder, so a leadership of 1550 shows as "15".
		m_LblAbility[0].SetCaption((pHero.m_iLeaderShip/100).ToString());
		
		m_LblAbility[1].SetCaption((pHero.m_iTactics/100).ToString());
		
		m_LblAbility[2].SetCaption((pHero.m_iMagic/100).ToString());
		
		// Shows current army against CalcTotalTroop(false), for example "120/300".
		m_LblAbility[3].SetCaption((pHero.m_iArmy).ToString()+"/"+pHero.CalcTotalTroop(false));
		
		
		m_LblAbility[4].SetCaption(main.g_StringTable.GetString(pHero.m_iClass.ToString(), "class_name"));
		
		string szSkill = main.g_StringTable.GetString(pHero.m_iSkill.ToString(),"skill_name");
		m_LblAbility[5].SetCaption(szSkill);
		
		// A stunt level of 0 shows the placeholder message in the default color. Otherwise the
		// text color depends on sp_skill_rank. A rank other than 1, 2 or 3 keeps whatever color
		// the label already had, which may come from an earlier hero.
		if(pHero.m_iStuntLevel!=0){
			string szStunt = main.g_StringTable.GetString(pHero.m_iStunt.ToString(),"hero_sp_name");
			int pSP = main.g_StringTable.GetInt(pHero.m_iStunt.ToString(),"sp_skill_rank");
			switch( pSP )
			{
				case 1: m_LblAbility[6].SetTextColor( cGUIDesktop.g_GUIColor["90701001"] );	break;
				case 2: m_LblAbility[6].SetTextColor( cGUIDesktop.g_GUIColor["90701011"] );	break;
				case 3: m_LblAbility[6].SetTextColor( cGUIDesktop.g_GUIColor["90701012"] );	break;
			}
			m_LblAbility[6].SetCaption(szStunt+" Lv."+pHero.m_iStuntLevel.ToString());
		}else{
			m_LblAbility[6].SetTextColor( cGUIDesktop.g_GUIColor["90701001"] );
			m_LblAbility[6].SetCaption(main.g_StringTable.GetMessage("heroprop0011"));
		}
		
		// The selection is stored only after all labels are filled, so OnMain and OnInfo see the
		// ID only for a hero that passed both early checks.
		m_iSelHeroID = pHero.m_iID;
		
		m_pHeroPrice.SetCaption(pHero.m_iPrice.ToString());
		m_pHeroLv.SetCaption(main.g_StringTable.GetMessage("formationhero_0000")+pHero.m_iLevel.ToString());
		m_pHeroName.SetCaption(pHero.m_szName);
		// Type 0 and any type not listed get the same color.
		switch(pHero.m_iType)
		{
		   case 3: m_pHeroName.SetTextColor(cGUIDesktop.g_GUIColor["90701007"]); break;
		   case 2: m_pHeroName.SetTextColor(cGUIDesktop.g_GUIColor["90701012"]); break;
		   case 1: m_pHeroName.SetTextColor(cGUIDesktop.g_GUIColor["90701011"]); break;
		   case 0: m_pHeroName.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]); break;
		   default: m_pHeroName.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]); break;
		}
		
	}
	
	/// <summary>
	/// Sends the recruit command only if the selected ID is positive and GetIdleHero finds the
	/// hero. Otherwise the click does nothing.
	/// </summary>
	public virtual void OnMain(cGUIBase obj)
	{	
		if( m_iSelHeroID <= 0)	return;
		cHero hero = main.g_PlayerProp.GetIdleHero(m_iSelHeroID);
		if( hero != null )
		{
			string szErr = string.Empty;
			// The slot check comes first. With 5 slots and 5 heroes, 5 <= 5 fails, so the error is
			// shown even if there is enough crystal.
			if(main.g_PlayerProp.iHeroSlot <= main.g_PlayerProp.GetHeroCount())
				szErr = main.g_StringTable.GetString("12723002","string_content");
			else if(hero.m_iPrice > main.g_PlayerProp.iResCrystal)
			{
				main.g_PlayerProp.AskLevy();	
				return;
			}	
			
			// szErr can only be non-empty from the slot check above.
			if(szErr.Length>0)
			{
				if(main.g_DesktopGame)
				{
					// If the form cannot be found, the error is dropped silently, but the method
					// still returns without recruiting.
					cGUIForm frm = main.g_DesktopGame.GetForm(typeof(cFormSysVIM));
					if(frm!=null)
					{
						(frm as cFormSysVIM).Parse(szErr);
					}
				}
				return;
				
			}
			
			TcpSocket.MudServerMgr.SInput.SendData( "hero 1 " + m_iSelHeroID.ToString() );
		}
	}
	
	public virtual void OnInfo(cGUIBase obj)
	{
		if(m_iSelHeroID<=0)
			return;	
		if(main.g_DesktopGame)
		{
			cGUIForm form = main.g_DesktopGame.GetForm(typeof(cFormHeroInfo));
			// GetIdleHero can return null here, and cFormHeroInfo.SetHero then receives null.
			if(form!=null)
			{
				
				(form as cFormHeroInfo).SetHero(main.g_PlayerProp.GetIdleHero(m_iSelHeroID));
				form.ShowToFront();
			}
		}
	}
	
	/// <summary>
	/// Reached once the server has supplied the list. From then on OnShow stops requesting it, and
	/// the whole panel becomes visible.
	/// </summary>
	public virtual void OnHeroListInit()
	{
		m_bRecruitHeroInit = true;	
		m_pPanALL.SetVisible(true);
		UpdateUI();
	}
	
	/// <summary>
	/// When there is at least one idle hero, the detail widgets are shown and both placeholders
	/// hidden, and when there are none it is the reverse. The list is then refreshed, and the slot
	/// label is updated in both cases.
	/// </summary>
	public virtual void UpdateUI()
	{
		if( main.g_PlayerProp.GetIdleHeroCount() > 0 )
		{
			m_pPanNull[0].SetVisible(false);
			m_pLblTextNull[0].SetVisible(false);
			m_pPanNull[1].SetVisible(false);
			m_pLblTextNull[1].SetVisible(false);
			m_LblAbTitle[0].SetVisible(true);
			m_LblAbTitle[1].SetVisible(true);
			m_LblAbTitle[2].SetVisible(true);
			m_LblAbTitle[3].SetVisible(true);
			m_LblAbTitle[4].SetVisible(true);
			m_LblAbTitle[5].SetVisible(true);
			m_LblAbTitle[6].SetVisible(true);
			m_LblAbility[0].SetVisible(true);
			m_LblAbility[1].SetVisible(true);
			m_LblAbility[2].SetVisible(true);
			m_LblAbility[3].SetVisible(true);
			m_LblAbility[4].SetVisible(true);
			m_LblAbility[5].SetVisible(true);
			m_LblAbility[6].SetVisible(true);
			m_pHeroPrice.SetVisible(true);
			m_pHeroName.SetVisible(true);
			m_pHeroLv.SetVisible(true);
			m_BtnMain.SetVisible(true);
			m_BtnInfo.SetVisible(true);
			m_PanNeedIcon.SetVisible(true);
			
			m_pCostTitle.SetVisible(true);
		}
		else
		{
			m_pPanNull[0].SetVisible(true);
			m_pLblTextNull[0].SetVisible(true);
			m_pPanNull[1].SetVisible(true);
			m_pLblTextNull[1].SetVisible(true);
			// With no idle heroes, the card is emptied, but the label text is left unchanged
			// because the labels are hidden.
			m_PanelHero.SetHero(null);
			m_LblAbTitle[0].SetVisible(false);
			m_LblAbTitle[1].SetVisible(false);
			m_LblAbTitle[2].SetVisible(false);
			m_LblAbTitle[3].SetVisible(false);
			m_LblAbTitle[4].SetVisible(false);
			m_LblAbTitle[5].SetVisible(false);
			m_LblAbTitle[6].SetVisible(false);
			m_LblAbility[0].SetVisible(false);
			m_LblAbility[1].SetVisible(false);
			m_LblAbility[2].SetVisible(false);
			m_LblAbility[3].SetVisible(false);
			m_LblAbility[4].SetVisible(false);
			m_LblAbility[5].SetVisible(false);
			m_LblAbility[6].SetVisible(false);
			m_pHeroPrice.SetVisible(false);
			m_pHeroName.SetVisible(false);
			m_pHeroLv.SetVisible(false);
			m_BtnMain.SetVisible(false);
			m_BtnInfo.SetVisible(false);
			
			m_PanNeedIcon.SetVisible(false);
			
			m_pCostTitle.SetVisible(false);
		}
		
		m_PanHeroList.UpdateUI();
		// Re-selects the list's own stored selection, which can differ from m_iSelHeroID.
		m_PanHeroList.SelHero(m_PanHeroList.m_iSelHeroID, true);
		
		// Shows hero count over slot count, for example "3/5".
		m_pSlot.SetCaption(main.g_PlayerProp.GetHeroCount().ToString()+"/"+main.g_PlayerProp.iHeroSlot.ToString());
	}
	
	public virtual void OnDelHero(object iHeroID)
	{
		// The ID is compared as a boxed value, so it matches only when iHeroID holds an int equal
		// to the selection. A long or string with the same number does not match.
		if( object.Equals(m_iSelHeroID, iHeroID) )
		{
			Clear();
			UpdateUI();	
		}
	}
	
	/// <summary>
	/// Requests the list only until it has been initialized, then refreshes, registers the six hero
	/// tabs in a fixed order, and makes this tab the current one.
	/// </summary>
	public override void OnShow(cFormCommon pFormCommon)
	{
		if(!m_bRecruitHeroInit)
			TcpSocket.MudServerMgr.SInput.SendData("hero 6");		
		
		UpdateUI();
		pFormCommon.AddTab(eFormCommonTab.eTabHero);
		pFormCommon.AddTab(eFormCommonTab.eTabHeroTrain);
		pFormCommon.AddTab(eFormCommonTab.eTabHeroArmy);
		pFormCommon.AddTab(eFormCommonTab.eTabNewFormation);
		pFormCommon.AddTab(eFormCommonTab.eTabHeroRecruit);
		pFormCommon.AddTab(eFormCommonTab.eTabHeroDictionary);
		pFormCommon.SetCurrentTab(eFormCommonTab.eTabHeroRecruit);
	}
	
	
}
