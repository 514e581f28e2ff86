/*
 * Runs the hero tab of a shared form: it binds GUI components by ID as they are created, applies
 * localized captions and colors, fills the detail area when a hero in the list is clicked, and
 * turns button clicks into server commands or other forms. OnNewComponent has to bind every label
 * and button before OnReady calls OnLanguage, which uses them without null checks. OnHeroClick
 * records m_iSelHeroID, and the main, reborn, info and dismiss handlers do nothing while it is 0
 * or less. OnShow refreshes the list and slot count, then registers the six hero-related tabs.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[System.Serializable]
public class cFormCommonTabHero : cFormCommonTab
{
	public cGUIButton	m_BtnMain;
	public cGUIButton	m_BtnInfo;
	public cGUIHeroCard	m_PanelHero;
	/// <summary>
	/// Seven entries: indices 0 to 5 are filled through each component's m_iTag, and index 6
	/// through the "StuntTitle" and "StuntLabel" IDs, so a tag outside 0 to 6 throws.
	/// </summary>
	public cGUILabel[]	m_LblAbTitle = new cGUILabel[7];
	public cGUILabel[]	m_LblAbility = new cGUILabel[7];
	public cGUIHeroList	m_PanHeroList;

	public cGUILabel	m_pHeroName;
	public cGUILabel	m_pHeroLv;

	public cGUILabel	m_pSlot;
	public cGUILabel	m_pSlotTitle;

	public cGUIButton	m_BtnDismiss;
	public cGUIButton	m_BtnReborn;

	public cGUILabel	m_pLblTurnNeed;
	public cGUILabel	m_pLblTurn;

	public cGUIButton	m_BtnDescribe;
	
	// Variable
	// ================================================
	public int m_iSelHeroID = 0;
	
	// Function
	// ================================================	
	
	public override void OnNewComponent(cGUIBase obj)
	{
		// Each component is matched on its m_ID, and IDs with no case are ignored. An `as` cast
		// yields null on a type mismatch, so the cases that then assign m_OnMouseClick would
		// throw.
		switch (obj.m_ID)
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
		case "slottitle":
			m_pSlotTitle = obj as cGUILabel;
			break;
		case "slot":
			m_pSlot = obj as cGUILabel;
			break;
		case "dismiss":
			m_BtnDismiss = obj as cGUIButton;
			m_BtnDismiss.m_OnMouseClick = OnDelHeroClick;
			break;
		case "reborn":
			m_BtnReborn = obj as cGUIButton;
			// The lambda drops the sender because OnReborn takes no parameter.
			m_BtnReborn.m_OnMouseClick = (cGUIBase sender) => OnReborn();
			break;
		case "turn":
			m_pLblTurn = obj as cGUILabel;
			break;
		case "turnneed":
			m_pLblTurnNeed = obj as cGUILabel;
			break;
		case "describe":
			m_BtnDescribe = obj as cGUIButton;
			m_BtnDescribe.m_OnMouseClick = OnDescribe;
			break;
		case "StuntTitle":
			m_LblAbTitle[6] = obj as cGUILabel;
			break;
		case "StuntLabel":
			m_LblAbility[6] = obj as cGUILabel;
			break;
		}
	}

	public override void OnReady()
	{
		OnLanguage();
	}

	public override void OnLanguage()
	{
		// The header labels get their captions here, and title 6 (the stunt row) uses key
		// heroprop0010 instead of continuing the 0000–0005 sequence.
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
		m_LblAbTitle[6].SetCaption(main.g_StringTable.GetMessage("heroprop0010"));
		m_LblAbTitle[6].SetTextColor(cGUIDesktop.g_GUIColor["90701006"]);
		
		// The value labels only get a base color here. Their captions come from OnHeroClick.
		m_LblAbility[0].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		m_LblAbility[1].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);		
		m_LblAbility[2].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);		
		m_LblAbility[3].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);		
		m_LblAbility[4].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);		
		m_LblAbility[5].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);		
		m_LblAbility[6].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		
		m_pHeroName.SetTextColor(cGUIDesktop.g_GUIColor["90701007"]);
		m_pHeroLv.SetTextColor(cGUIDesktop.g_GUIColor["90701014"]);
		
		m_pSlotTitle.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		m_pSlotTitle.SetCaption(main.g_StringTable.GetMessage("commontab_herotrain_0009"));
		m_pSlot.SetTextColor(cGUIDesktop.g_GUIColor["90701007"]);
		
		m_BtnDismiss.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		m_BtnDismiss.SetCaption(main.g_StringTable.GetMessage("commontab_hero_0000"));
		
		m_pLblTurnNeed.SetTextColor(cGUIDesktop.g_GUIColor["90701014"]);
		m_pLblTurnNeed.SetCaption(main.g_StringTable.GetMessage("commontab_hero_0001"));
		m_pLblTurn.SetTextColor(cGUIDesktop.g_GUIColor["90701014"]);
		m_pLblTurn.SetCaption(main.g_StringTable.GetMessage("heroprop0009"));
		
		m_BtnReborn.SetCaption(main.g_StringTable.GetMessage("commontab_hero_0002"));
		m_BtnReborn.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		
		m_BtnInfo.SetCaption(main.g_StringTable.GetMessage("UIAllinfo_000"));
	}

	// ================================================
	// Function
	// ================================================
	public virtual void OnHeroClick(cHero pHero)
	{
		m_PanelHero.SetHero(pHero);
		// Stats are divided by 100 with integer division, so 1599 shows as "15".
		m_LblAbility[0].SetCaption((pHero.m_iLeaderShip / 100).ToString());
		m_LblAbility[1].SetCaption((pHero.m_iTactics / 100).ToString());
		m_LblAbility[2].SetCaption((pHero.m_iMagic / 100).ToString());
		// Shows the current army against CalcTotalTroop(false), for example "300/500".
		m_LblAbility[3].SetCaption(pHero.m_iArmy.ToString() + "/" + pHero.CalcTotalTroop(false).ToString());
		m_LblAbility[4].SetCaption(main.g_StringTable.GetString(pHero.m_iClass.ToString(), "class_name"));
		string skillname = main.g_StringTable.GetString(pHero.m_iSkill.ToString(), "skill_name");
		m_LblAbility[5].SetCaption(skillname);
		// A stunt level of 0 shows the heroprop0011 message in the base color instead of a stunt
		// name.
		if(pHero.m_iStuntLevel != 0)
		{
			string spname = main.g_StringTable.GetString(pHero.m_iStunt.ToString(), "hero_sp_name");
			int htemplvcolor = main.g_StringTable.GetInt(pHero.m_iStunt.ToString(), "sp_skill_rank");
			// The sp_skill_rank value picks the color. Any value other than 1 to 3 leaves the
			// color the label already had.
			switch (htemplvcolor)
			{
			case 1:
				m_LblAbility[6].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
				break;
			case 2:
				m_LblAbility[6].SetTextColor(cGUIDesktop.g_GUIColor["90701011"]);
				break;
			case 3:
				m_LblAbility[6].SetTextColor(cGUIDesktop.g_GUIColor["90701012"]);
				break;
			}
			// Builds name + " Lv." + level, for example a level-2 stunt ends in " Lv.2".
			m_LblAbility[6].SetCaption(RuntimeServices.op_Addition(RuntimeServices.op_Addition(spname, " Lv."),pHero.m_iStuntLevel.ToString()));
		}else{
			m_LblAbility[6].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
			m_LblAbility[6].SetCaption(main.g_StringTable.GetMessage("heroprop0011"));
		}
			
			
		// Saved before the button states below, which compare against it.
		m_iSelHeroID = pHero.m_iID;
		
		m_pHeroLv.SetCaption(RuntimeServices.op_Addition(main.g_StringTable.GetMessage("formationhero_0000"),pHero.m_iLevel.ToString()));
		
		m_pHeroName.SetCaption(pHero.m_szName);
		
		// Hero types 0 to 3 each map to a name color. Any other type keeps the current color.
		switch (pHero.m_iType)
		{
		case 3:
			m_pHeroName.SetTextColor(cGUIDesktop.g_GUIColor["90701007"]);
			break;
		case 2:
			m_pHeroName.SetTextColor(cGUIDesktop.g_GUIColor["90701012"]);
			break;
		case 1:
			m_pHeroName.SetTextColor(cGUIDesktop.g_GUIColor["90701011"]);
			break;
		case 0:
			m_pHeroName.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
			break;
		}
		
		// The main button is hidden when the selected hero is already the player's main hero.
		if (m_iSelHeroID == main.g_PlayerProp.m_iMainHeroID)
			m_BtnMain.SetVisible(false);
		else
			m_BtnMain.SetVisible(true);
		
		// The required level starts at 60 and rises by 5 per rebirth. With 2 rebirths it is 70, so
		// the button is enabled only at level 70 or above.
		int hrebornneedlv = 60 + pHero.m_iReBirth *5;
		
		// String plus int concatenation appends the required level to the localized prefix.
		m_pLblTurnNeed.SetCaption(main.g_StringTable.GetMessage("commontab_hero_0001") + hrebornneedlv);
		m_pLblTurn.SetCaption(RuntimeServices.op_Addition(RuntimeServices.op_Addition(main.g_StringTable.GetMessage("heroprop0009")," "),pHero.m_iReBirth.ToString()));
		
		if (hrebornneedlv <= pHero.m_iLevel)
		{
			m_BtnReborn.m_bEnabled = true;
			m_BtnReborn.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		}else{
			m_BtnReborn.m_bEnabled = false;
			m_BtnReborn.SetTextColor(cGUIDesktop.g_GUIColor["90701003"]);
		}
		
		
		
	}
	
	public virtual void OnMain(cGUIBase obj)
	{
		// Only sends "hero 8 <id>". Nothing is updated locally here.
		if(m_iSelHeroID>0)
			TcpSocket.MudServerMgr.SInput.SendData("hero 8 "+m_iSelHeroID);
	}
	
	public virtual void OnReborn()
	{	
		// Needs both a selection and the desktop before it looks up the reborn form.
		if (m_iSelHeroID > 0 && main.g_DesktopGame)
		{
			// GetForm looks the form up by type. When it returns null, the click does nothing.
			cGUIForm form = (main.g_DesktopGame as cGUIDesktop).GetForm(typeof(cFormRebornInfo));
			if (form != null)
			{
				(form as cFormRebornInfo).SetHero(m_iSelHeroID);
				form.ShowToFront();
			}
		}
	}
	
	public virtual void OnDescribe(cGUIBase obj)
	{
		// Unlike the other handlers, this needs no selected hero.
		cFormMultiUse form = (cFormMultiUse)((main.g_DesktopGame as cGUIDesktop).GetForm(typeof(cFormMultiUse)));
		if (form != null)
		{
			// Fills the shared multi-use popup with a title and the hero description text.
			form.SetContent(main.g_StringTable.GetMessage("multiuse",2), main.g_StringTable.GetMessage("commontab_hero_0006"), 0);
			form.Popup();
		}
	}
	
	public virtual void OnInfo(cGUIBase obj)
	{
		// Returns early so the info form never receives an ID of 0 or less.
		if(m_iSelHeroID<=0)
			return;
		
		if (main.g_DesktopGame)
		{
			cGUIForm form = (main.g_DesktopGame as cGUIDesktop).GetForm(typeof(cFormHeroInfo));
			if (form != null)
			{
				(form as cFormHeroInfo).SetHero(m_iSelHeroID);
				form.ShowToFront();
			}
		}
	}
	
	public virtual void OnDelHero(int heroID)
	{
		// Resets the list's shared selection to -1 before rebuilding the tab.
		cGUIHeroList.g_SelHeroID = -1;
		UpdateUI();
	}
	
	public virtual void OnDelHeroClick(cGUIBase obj)
	{		
		// Without a selected hero, no dialog opens.
		if(m_iSelHeroID <=0)
			return;
				
		// The same multi-use form is reused for confirmation, and its result goes to
		// EnsureDismiss.
		cGUIForm form = (main.g_DesktopGame as cGUIDesktop).GetForm(typeof(cFormMultiUse));
		
		// When m_iExpeditionType is above -1, the body text comes from commontab_hero_0004,
		// otherwise from commontab_hero_0005. Both branches share the title and callback.
		if (main.g_PlayerProp.GetHero(m_iSelHeroID).m_iExpeditionType>-1)
		{		
			(form as cFormMultiUse).m_OnSelected = EnsureDismiss;
			(form as cFormMultiUse).SetContent(main.g_StringTable.GetMessage("commontab_hero_0003"), main.g_StringTable.GetMessage("commontab_hero_0004"));
			(form as cFormMultiUse).Popup();
		}else{
			(form as cFormMultiUse).m_OnSelected = EnsureDismiss;
			(form as cFormMultiUse).SetContent(main.g_StringTable.GetMessage("commontab_hero_0003"), main.g_StringTable.GetMessage("commontab_hero_0005"));
			(form as cFormMultiUse).Popup();
		}
	}
	
	public virtual void EnsureDismiss(int index)
	{
		// Only choice index 0 sends the dismiss command "hero 2 <id>". Any other index closes
		// without effect.
		if (index == 0)
			TcpSocket.MudServerMgr.SInput.SendData("hero 2 "+m_iSelHeroID);
	}
	
	public virtual void UpdateUI()
	{
		// Rebuilds the list first, then reselects the ID the list held, so the detail area follows
		// the current data.
		m_PanHeroList.UpdateUI();
		m_PanHeroList.SelHero(m_PanHeroList.m_iSelHeroID,true);
		// Shows owned heroes against available slots, for example "5/8".
		m_pSlot.SetCaption(RuntimeServices.op_Addition(RuntimeServices.op_Addition(main.g_PlayerProp.GetHeroCount().ToString(),"/"),main.g_PlayerProp.iHeroSlot.ToString()));
	}
	
	public override void OnShow(cFormCommon pFormCommon)
	{
		// Refreshes before the tabs are registered, so the tab opens with current data.
		UpdateUI();
		
		// Registers the six tabs in this order, then makes the hero tab current.
		pFormCommon.AddTab(eFormCommonTab.eTabHero);
		pFormCommon.AddTab(eFormCommonTab.eTabHeroTrain);
		pFormCommon.AddTab(eFormCommonTab.eTabHeroArmy);
		pFormCommon.AddTab(eFormCommonTab.eTabNewFormation);
		pFormCommon.AddTab(eFormCommonTab.eTabHeroRecruit);
		pFormCommon.AddTab(eFormCommonTab.eTabHeroDictionary);
		pFormCommon.SetCurrentTab(eFormCommonTab.eTabHero);
	}
}
