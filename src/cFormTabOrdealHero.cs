/*
 * Shows the heroes that can be bought with ordeal progress and lets the player inspect or buy the
 * selected one. OnReady sets the hero list to draw from the ordeal hero source, and the list
 * reports clicks to OnHeroClick. OnHeroClick fills the card, stat labels, price and required
 * stage, and records the hero's ID in m_iSelHeroID. The info and summon actions do nothing until
 * that ID is positive; then they open the hero info form or send a buy command to the server. The
 * player's current stage is read from the sibling ordeal tab each time this tab is shown.
 */
using System;
using UnityEngine;
using static TcpSocket;

[Serializable]
public class cFormTabOrdealHero : cFormCommonTab
{
	public cGUIButton			m_BtnInfo;
	public cGUIHeroCard			m_PanelHero;		//人物组合体
	public cGUILabel[]			m_LblAbTitle = new cGUILabel[7];		//人物属性的显示
	public cGUILabel[]			m_LblAbility = new cGUILabel[7];		//人物属性的显示
	public cGUIHeroList			m_PanHeroList;		//总的英雄显示区域
	
	public cGUILabel			m_pHeroName;		// name
	public cGUILabel[]			m_pSlot = new cGUILabel[2]	;
	public cGUIPanel[]			m_pMoney = new cGUIPanel[3]	;		// [money]
	public cGUILabel[]			m_pSlotTitle =new cGUILabel[3] 	;    	//slot 标题
	
	public cGUIButton 			m_BtnSummon;		// 招募
	
	/// <summary>
	/// Copied from the ordeal tab in OnShow and shown as the player's reached stage.
	/// </summary>
	public int					m_iOrdealStage;
	/// <summary>
	/// ID of the last clicked hero; zero means none, which blocks info and summon.
	/// </summary>
	public int					m_iSelHeroID;
	
	public override void OnNewComponent( cGUIBase obj )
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
		case "heropanel":
			m_PanHeroList = obj as cGUIHeroList;
			m_PanHeroList.m_OnHeroClick = OnHeroClick; 
			break;		
		case "name":
			m_pHeroName = obj as cGUILabel;
			break;
		case "slottitle":
			m_pSlotTitle[obj.m_iTag] = obj as cGUILabel;
			break;
		case "slot":
			m_pSlot[obj.m_iTag] = obj as cGUILabel;
			break;
		case "panelMoney":
			m_pMoney[obj.m_iTag] = obj as cGUIPanel;
			break;
		case "reborn":
			m_BtnSummon = obj as cGUIButton;
			m_BtnSummon.m_OnMouseClick = o => OnBtnSummon((cGUIButton)o);
			break;
		// The stunt components fill slot 6 of the stat arrays regardless of their tag.
		case "StuntTitle":
			m_LblAbTitle[6] = obj as cGUILabel;
			break;
		case "StuntLabel":
			m_LblAbility[6] = obj as cGUILabel;
			break;
		}
	}
	
	public override void  OnReady()
	{
		// Texts and colors are applied here once, and again on each language change.
		OnLanguage();
		m_PanHeroList.m_iSourceType = cGUIHeroList.eHeroArray.eOrdealHero;
	}
	
	public override void OnLanguage()
	{
		m_LblAbTitle[0].SetCaption(main.g_StringTable.GetMessage("heroprop0000"));
		m_LblAbTitle[0].SetTextColor( cGUIDesktop.g_GUIColor["90701006"] );
		m_LblAbTitle[1].SetCaption(main.g_StringTable.GetMessage("heroprop0001"));
		m_LblAbTitle[1].SetTextColor( cGUIDesktop.g_GUIColor["90701006"] );
		m_LblAbTitle[2].SetCaption(main.g_StringTable.GetMessage("heroprop0002"));
		m_LblAbTitle[2].SetTextColor( cGUIDesktop.g_GUIColor["90701006"] );
		m_LblAbTitle[3].SetCaption(main.g_StringTable.GetMessage("heroprop0003"));
		m_LblAbTitle[3].SetTextColor( cGUIDesktop.g_GUIColor["90701006"] );
		m_LblAbTitle[4].SetCaption(main.g_StringTable.GetMessage("heroprop0004"));
		m_LblAbTitle[4].SetTextColor( cGUIDesktop.g_GUIColor["90701006"] );
		m_LblAbTitle[5].SetCaption(main.g_StringTable.GetMessage("heroprop0005"));	
		m_LblAbTitle[5].SetTextColor( cGUIDesktop.g_GUIColor["90701006"] );
		m_LblAbTitle[6].SetCaption(main.g_StringTable.GetMessage("heroprop0010"));	
		m_LblAbTitle[6].SetTextColor( cGUIDesktop.g_GUIColor["90701006"] );
		m_LblAbility[0].SetTextColor( cGUIDesktop.g_GUIColor["90701001"] );
		m_LblAbility[1].SetTextColor( cGUIDesktop.g_GUIColor["90701001"] );
		m_LblAbility[2].SetTextColor( cGUIDesktop.g_GUIColor["90701001"] );
		m_LblAbility[3].SetTextColor( cGUIDesktop.g_GUIColor["90701001"] );
		m_LblAbility[4].SetTextColor( cGUIDesktop.g_GUIColor["90701001"] );
		m_LblAbility[5].SetTextColor( cGUIDesktop.g_GUIColor["90701001"] );
		m_LblAbility[6].SetTextColor( cGUIDesktop.g_GUIColor["90701001"] );
		
		m_pHeroName.SetTextColor(cGUIDesktop.g_GUIColor["90701007"]);
		
		
		m_pSlotTitle[0].SetTextColor(cGUIDesktop.g_GUIColor["90701007"]);
		m_pSlotTitle[0].SetCaption( main.g_StringTable.GetMessage("OrdealHero_0001"));

		m_pSlotTitle[1].SetTextColor(cGUIDesktop.g_GUIColor["90701007"]);
		m_pSlotTitle[1].SetCaption(main.g_StringTable.GetMessage("OrdealHero_0002"));
		

		m_pSlotTitle[2].SetCaption( main.g_StringTable.GetMessage("OrdealHero_0003"));	
		
		m_pSlot[0].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		
		m_BtnSummon.SetCaption(main.g_StringTable.GetMessage("OrdealHero_0005"));
		m_BtnSummon.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		
		m_BtnInfo.SetCaption(main.g_StringTable.GetMessage("UIAllinfo_000"));
		
		m_pMoney[1].SetCaption(main.g_StringTable.GetMessage("OrdealHero_0004"));
	}
	
	public override void OnShow( cFormCommon pFormCommon )
	{
		pFormCommon.AddTab(eFormCommonTab.eTabOrdeal);
		pFormCommon.AddTab(eFormCommonTab.eTabOrdealHero);
		pFormCommon.SetCurrentTab(eFormCommonTab.eTabOrdealHero);
		
		// Refreshes the list and counters with the stage stored so far; the stage value is
		// overwritten below once the ordeal tab's count is read.
		UpdatOrdealHeroeUI();
		
		// Reselects the hero the list has stored as selected.
		m_PanHeroList.SelHero(m_PanHeroList.m_iSelHeroID, true);
		
		cFormTabOrdeal FormOrdea = null;
		cFormCommon CommonForm = main.g_DesktopGame.GetForm(typeof(cFormCommon)) as cFormCommon;
		// The count comes from the ordeal tab, which sets it from the server's ordeal data; this
		// needs the common form and its ordeal tab to exist.
		FormOrdea = CommonForm.GetTab (eFormCommonTab.eTabOrdeal) as cFormTabOrdeal;
		m_iOrdealStage = FormOrdea.m_iOrdealStage;
		
		m_pSlot[0].SetCaption( m_iOrdealStage.ToString());						//ordeal occurrence
		m_pMoney[0].SetCaption(main.g_PlayerProp.m_iSpirit.ToString());

	}
	
	public override void OnHide()
	{
	}
	
	public virtual void UpdatOrdealHeroeUI()
	{
		m_PanHeroList.UpdateUI();
		m_pSlot[0].SetCaption( m_iOrdealStage.ToString());						//ordeal occurrence
		m_pMoney[0].SetCaption(main.g_PlayerProp.m_iSpirit.ToString());
	}

	public virtual void OnInfo( cGUIBase obj )
	{
		// Nothing happens until a hero has been clicked.
		if( m_iSelHeroID <= 0 ) return;

		if (main.g_DesktopGame) 
		{
			cGUIForm pForm = null;
			
			// The hero is looked up by ID among the player's ordeal heroes, shown in the info form
			// and brought to front.
			pForm = main.g_DesktopGame.GetForm (typeof(cFormHeroInfo)) as cFormHeroInfo;
			if (pForm != null) {
				(pForm as cFormHeroInfo).SetHero( main.g_PlayerProp.GetOrdealHero (m_iSelHeroID));
				pForm.ShowToFront ();			
			}
		}
	}
	
	public virtual void OnHeroClick( cHero  pHero )
	{
		// set player card
		m_PanelHero.SetHero( pHero );

		// Stats are stored times 100 and shown with integer division, so 1550 shows as 15.
		m_LblAbility[0].SetCaption((pHero.m_iLeaderShip/100).ToString());		// LD
		m_LblAbility[1].SetCaption((pHero.m_iTactics/100).ToString());		// WIT
		m_LblAbility[2].SetCaption((pHero.m_iMagic/100).ToString());		// MAGIC

		// Army is shown as current troops over the total from CalcTotalTroop, for example 300/500.
		m_LblAbility[3].SetCaption(pHero.m_iArmy.ToString() +"/"+ pHero.CalcTotalTroop(false).ToString() );
			
		m_LblAbility[4].SetCaption(main.g_StringTable.GetString(pHero.m_iClass.ToString(),"class_name"));		// class
			
		string sktTemp = main.g_StringTable.GetString(pHero.m_iSkill.ToString(),"skill_name");

		m_LblAbility[5].SetCaption(sktTemp);		// skill

		// A stunt level of zero shows the no-stunt message in the base color. Otherwise the name
		// and level are shown, colored by the stunt's rank 1 to 3; any other rank keeps the
		// label's previous color.
		int iTemp = pHero.m_iStuntLevel;
		if (iTemp != 0)
		{
			string StuntName= main.g_StringTable.GetString(pHero.m_iStunt.ToString(),"hero_sp_name");

			int iTemp1 = main.g_StringTable.GetInt(pHero.m_iStunt.ToString(),"sp_skill_rank");
			switch (iTemp1)
			{
			case 1:
				m_LblAbility[6].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);//普通
				break;	
			case 2:
				m_LblAbility[6].SetTextColor(cGUIDesktop.g_GUIColor["90701011"]);//高级
				break;
			case 3:
				m_LblAbility[6].SetTextColor(cGUIDesktop.g_GUIColor["90701012"]);//稀有
				break;
			}
			
			m_LblAbility[6].SetCaption(StuntName + " Lv."+iTemp);
		}
		else
		{
			m_LblAbility[6].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
			m_LblAbility[6].SetCaption(main.g_StringTable.GetMessage("heroprop0011"));
		}

		// hero name,class rank
		m_iSelHeroID = pHero.m_iID;
		m_pHeroName.SetCaption(pHero.m_szName);		
		// Name color follows hero type 0 to 3; any other type keeps the previous color.
		switch(pHero.m_iType)//class rank
		{
			case 3:
				m_pHeroName.SetTextColor(cGUIDesktop.g_GUIColor["90701007"]);//传说字
				break;			
			case 2:
				m_pHeroName.SetTextColor(cGUIDesktop.g_GUIColor["90701012"]);//稀有字
				break;	
			case 1:
				m_pHeroName.SetTextColor(cGUIDesktop.g_GUIColor["90701011"]);//高级字
				break;
			case 0:
				m_pHeroName.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);//普通
				break;
		}		
		m_pMoney[2].SetCaption(pHero.m_iOrdealPrice.ToString());				//money,price
		m_pSlot[1].SetCaption(pHero.m_iOrdealStage.ToString());				//ordeal occurrence
		
		// Only buy state 3 enables the summon button; any other state disables it and switches its
		// text color.
		if(pHero.m_iOrdealBuyState == 3)
		{
			m_BtnSummon.m_bEnabled = true;
			m_BtnSummon.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		}
		else
		{
			m_BtnSummon.m_bEnabled = false;
			m_BtnSummon.SetTextColor(cGUIDesktop.g_GUIColor["90701003"]);
		}
	}

	/// <summary>
	/// Sends the buy command for the selected hero ID, and does nothing when no hero is selected.
	/// </summary>
	public virtual void OnBtnSummon(cGUIButton obj)
	{
		if( m_iSelHeroID <= 0 ) return;
		
		string sKey = null;
		sKey = "ordeal 8 "+ m_iSelHeroID;
		MudServerMgr.SInput.SendData(sKey);
	}
}
