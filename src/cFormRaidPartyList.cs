/*
 * Shows one raid boss's details and a scrollable list of open parties for that raid, and lets the
 * player create a party, join one or start quick matching. OnNewComponent binds the layout's
 * components by ID, and OnReady and OnLanguage then fill in their captions and colors. Server data
 * comes in three ways: SetFormRaidPartyList loads the full list, UpdatePartyList adds or updates
 * one party by captain name, and DelPartyData removes one. Each of them rebuilds the rows through
 * SetPartyListMenu and then restores the highlight through SetSelect. m_PartyDataList and
 * m_SP.m_ChildList are kept parallel by index, and m_iSelectPartyNum and m_iSelectParty track the
 * chosen row. Create and join go through CheckAttack, which can raise a cFormMultiUse dialog whose
 * answer goes to OnTroopClick or OnTroopClick2.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class cFormRaidPartyList : cGUIForm
{
	public  cGUIButton             m_btnExit;
	/// <summary>
	/// Indexed by m_iTag. OnBtnFuncClick treats tag 0 as create, tag 1 as join the selected party
	/// and tag 2 as quick match.
	/// </summary>
	public  cGUIButton[]           m_BynFunc = new cGUIButton[3];
	public  cGUILabel              m_labelTitle;
 	/// <summary>
 	/// Holds cPartyListData entries. Entry i belongs to row panel i in m_SP.m_ChildList, and that
 	/// panel's m_iTag is i, so both lists must stay the same length and order.
 	/// </summary>
 	public  ArrayList              m_PartyDataList  = new ArrayList();
    public  cGUIScrollPanel        m_SP;

	public	int	m_iRaidID;
	/// <summary>
	/// Index of the highlighted row, or -1 when there is none. m_iSelectParty is the data entry at
	/// that same index.
	/// </summary>
	public	int	m_iSelectPartyNum;
 	public cPartyListData          m_iSelectParty;

    /// <summary>
    /// Slots 0 to 6 are filled by SetUiData with the raid's values.
    /// </summary>
    public	cGUILabel[]	m_labelData = new cGUILabel[7];
	public	cGUILabel[]	m_InfoTitle = new cGUILabel[7];	
	public	cGUILayout	m_layoutItem;

    public  cGUIPanel     m_Info;
	public  cGUIButton    m_ChatBtn;
	public  cGUILabel[]   m_PartyLabelTitle = new cGUILabel[4];

	/// <summary>
	/// Called once per component with its layout ID, which must match a case string exactly. Tagged
	/// components are stored at m_iTag, so tags must fit the arrays: 0-2 for BtnFunc, 0-6 for
	/// InfoLabel and InfoTitle, and 0-3 for PartyLabelTitle.
	/// </summary>
	public override void OnNewComponent(cGUIBase obj)
	{
		switch (obj.m_ID)
		{	
			case "ScrollPanel" :
				m_SP = obj as cGUIScrollPanel;
				break;				
			case "labealTitle" :
				m_labelTitle = obj as cGUILabel;
				break;
			case "BtnFunc" :
				m_BynFunc[obj.m_iTag] = obj as cGUIButton;
				// The sender is cast back to cGUIButton so the handler can switch on its m_iTag.
				m_BynFunc[obj.m_iTag].m_OnMouseClick = btn => OnBtnFuncClick(btn as cGUIButton);
				break;
			case "btnExit" :
				m_btnExit   = obj as cGUIButton;   
				m_btnExit.m_OnMouseClick = btn => OnBtnClick(btn as cGUIButton);
				break;

			case "InfoLabel":
				m_labelData[obj.m_iTag]  = obj as cGUILabel;
				break;
	        case "InfoTitle":
				m_InfoTitle[obj.m_iTag] = obj as cGUILabel;
				break;
			case "InfoLayout":
				m_layoutItem = obj as cGUILayout;
				break; 
			case "Info":
				m_Info = obj as cGUIPanel;
				break;
			case "PartyLabelTitle":
				m_PartyLabelTitle[obj.m_iTag] = obj as cGUILabel;
				break;
			case "ChatBtn":
				m_ChatBtn = obj as cGUIButton;
				m_ChatBtn.m_OnMouseClick = OnChatClick;
				break; 
		}
	}

	/// <summary>
	/// OnLanguage dereferences the info titles, m_Info, the party column titles and m_ChatBtn, so
	/// every one of them must already be bound by OnNewComponent when this runs.
	/// </summary>
	public override void OnReady()
	{
		OnLanguage ();
		SetIgnoreMouse(1);
		m_BynFunc[0].SetCaption(main.g_StringTable.GetMessage("UIParty_0001"));
		m_BynFunc[1].SetCaption(main.g_StringTable.GetMessage("UIParty_0002"));
		m_BynFunc[2].SetCaption(main.g_StringTable.GetMessage("fastcrusade_0000"));
	}
	
	public virtual void OnChatClick (cGUIBase obj)
	{
		cGUIForm iForm = (main.g_DesktopGame as cGUIDesktop).GetForm(typeof(cFormChannel));
		if (iForm != null)	iForm.ShowToFront();
	}
	
	public override void OnLanguage()
	{
		 // The seven info titles share one color entry, and the info panel and the four party
		 // column titles share another.
		 m_InfoTitle[0].SetTextColor(cGUIDesktop.g_GUIColor["90701004"]);
		 m_InfoTitle[1].SetTextColor(cGUIDesktop.g_GUIColor["90701004"]);
		 m_InfoTitle[2].SetTextColor(cGUIDesktop.g_GUIColor["90701004"]);
 		 m_InfoTitle[3].SetTextColor(cGUIDesktop.g_GUIColor["90701004"]);
		 m_InfoTitle[4].SetTextColor(cGUIDesktop.g_GUIColor["90701004"]);
		 m_InfoTitle[5].SetTextColor(cGUIDesktop.g_GUIColor["90701004"]);
		 m_InfoTitle[6].SetTextColor(cGUIDesktop.g_GUIColor["90701004"]);

		 m_InfoTitle[0].SetCaption(main.g_StringTable.GetMessage("UIRaidPartyList_001"));//力量勢力
		 m_InfoTitle[1].SetCaption(main.g_StringTable.GetMessage("UIRaidPartyList_002"));//危险等级
		 m_InfoTitle[2].SetCaption(main.g_StringTable.GetMessage("UIRaidPartyList_003"));
		 m_InfoTitle[3].SetCaption(main.g_StringTable.GetMessage("UIRaidPartyList_004"));
		 m_InfoTitle[4].SetCaption(main.g_StringTable.GetMessage("UIRaidPartyList_005"));
		 m_InfoTitle[5].SetCaption(main.g_StringTable.GetMessage("UIRaidPartyList_006"));
		 m_InfoTitle[6].SetCaption(main.g_StringTable.GetMessage("UIRaidPartyList_007"));
		 
		 m_Info.SetTextColor(cGUIDesktop.g_GUIColor["90701006"]);
		 m_PartyLabelTitle[0].SetTextColor(cGUIDesktop.g_GUIColor["90701006"]);
		 m_PartyLabelTitle[1].SetTextColor(cGUIDesktop.g_GUIColor["90701006"]);
		 m_PartyLabelTitle[2].SetTextColor(cGUIDesktop.g_GUIColor["90701006"]);
		 m_PartyLabelTitle[3].SetTextColor(cGUIDesktop.g_GUIColor["90701006"]);
		 
 		 m_Info.SetCaption(main.g_StringTable.GetMessage("UIRaidPartyList_000"));
		 m_PartyLabelTitle[0].SetCaption(main.g_StringTable.GetMessage("UIRaidPartyList_008"));
		 m_PartyLabelTitle[1].SetCaption(main.g_StringTable.GetMessage("UIRaidPartyList_009"));
		 m_PartyLabelTitle[2].SetCaption(main.g_StringTable.GetMessage("UIRaidPartyList_010"));
		 m_PartyLabelTitle[3].SetCaption(main.g_StringTable.GetMessage("UIRaidPartyList_011"));
 		 m_ChatBtn.SetCaption(main.g_StringTable.GetMessage("UIRaidPartyList_012"));
		
	}								                                              

	/// <summary>
	/// Returns early, without hiding the main top, bottom and bubble forms, when the desktop or the
	/// background form is missing. When the background form is not visible, sends "party 10
	/// &lt;raid id&gt;" and hides this form instead of refreshing the selection.
	/// </summary>
	public override void OnShow()
	{
		if(!main.g_DesktopGame)  return;
		cGUIForm Form = (main.g_DesktopGame as cGUIDesktop).GetForm(typeof(cFormBackground));
     
        if (Form == null)         
        	return;
		if(Form.IsVisible())
		{
			// The area type is set only on the visible-background path, before the current row is
			// re-highlighted.
			main.g_PlayerProp.iAreaType = 7;
			SetSelect(m_iSelectPartyNum);
		}
		else
		{
		
	 		TcpSocket.MudServerMgr.SInput.SendData("party 10 "+m_iRaidID);
			Hide();		
		}	
		
		cFormMainTop maintop 		= (main.g_DesktopGame as cGUIDesktop).GetForm(typeof(cFormMainTop)) as cFormMainTop ;
		cFormMainBottom mainbottom 	= (main.g_DesktopGame as cGUIDesktop).GetForm(typeof(cFormMainBottom)) as cFormMainBottom;
		cFormMainBubble MainBubble 	= (main.g_DesktopGame as cGUIDesktop).GetForm(typeof(cFormMainBubble)) as cFormMainBubble;
		// These three forms are hidden whichever branch above was taken.
		mainbottom.Hide();
		maintop.HideBtn();
		MainBubble.Hide();
	}
	
	/// <summary>
	/// Sends "party 10" with the current m_iRaidID, so the raid ID must still be the one this list
	/// was opened for.
	/// </summary>
	public override void OnHide()
	{
 		TcpSocket.MudServerMgr.SInput.SendData("party 10 "+m_iRaidID);
	}
	
	public virtual void OnBtnAtkClick(cGUIButton obj)  	{	}
	
	public virtual void SetFormPartyBoss(int iID, int iAtkNum)
	{
		SetUiData(iID,iAtkNum);
	}	

	/// <summary>
	/// Every value is read from the raid's string-table row, keyed by the decimal text of iID.
	/// m_iRaidID is set first so that later commands and list loads use this raid.
	/// </summary>
	public virtual void SetUiData(int iID, int iAtkNum)
	{
 		string 	 szPath			= null;	  
        int		 iVal;
        int 	 iAreaMax;
 
 		m_iRaidID = iID;
 
		// An rd_kingdom value of 1 picks one message, and any other value picks the other.
		iVal = main.g_StringTable.GetInt(iID.ToString(),"rd_kingdom");
		if (iVal ==1)
 	  		m_labelData[0].SetCaption(main.g_StringTable.GetMessage("UIraidBoss_0010"));
		else
 	  		m_labelData[0].SetCaption(main.g_StringTable.GetMessage("UIraidBoss_0009"));
 
		iVal = main.g_StringTable.GetInt(iID.ToString(),"rd_mob_lv");
        m_labelData[1].SetCaption(iVal.ToString());

		iVal = main.g_StringTable.GetInt(iID.ToString(),"rd_victory");
        m_labelData[2].SetCaption(iVal.ToString());

		iVal = main.g_StringTable.GetInt(iID.ToString(),"rd_num");
        m_labelData[3].SetCaption(iVal.ToString());
		    
		// rd_base and rd_max_ppl fill the two placeholders of the UIraidBoss_0006 template. For
		// example, 3 and 10 give that template with 3 and 10 in place.
		iVal = main.g_StringTable.GetInt(iID.ToString(),"rd_base");
        iAreaMax	  =   main.g_StringTable.GetInt(iID.ToString(),"rd_max_ppl");
        szPath	= main.g_StringTable.GetMessage("UIraidBoss_0006");
        szPath   =   string.Format(szPath,iVal,iAreaMax);
        m_labelData[4].SetCaption(szPath);
  
		szPath = main.g_StringTable.GetString(iID.ToString(),"raid_mob_name");
		m_labelTitle.SetCaption(szPath);
		    
		szPath     =   main.g_StringTable.GetString(iID.ToString(),"rd_ui_icon");
 
		//獎勵 需要等級 獎勵數量
		iVal	= main.g_StringTable.GetInt(iID.ToString(),"rd_reward");		  
		iAreaMax	= main.g_StringTable.GetInt(iVal.ToString(),"group_id1");
  
        cEquipItem iPropEquip = new cEquipItem(iAreaMax);		    
  		szPath = main.g_StringTable.GetString(iAreaMax.ToString(),"icon_num");
 
		// The layout is cleared before the item tooltip is parsed, so text from a previously shown
		// raid does not build up.
		m_layoutItem.ClearAll();		
 		m_layoutItem.ParseMsg(iPropEquip.GetNameToolTip());

		// iVal still holds the reward group ID, so the minimum count comes from the same group
		// row.
		iAreaMax	= main.g_StringTable.GetInt(iVal.ToString(),"reward1_min");
        m_labelData[5].SetCaption(iAreaMax.ToString());

		//獎勵等級
		string	   szarr		= null;
		int	   iRate;
  		// Integer division by 100 drops the remainder. For example, 9150 becomes 91, which is over
  		// 90 and gets the top tier; 9000 becomes 90, which gets the >=75 tier; 950 becomes 9,
  		// which falls to the last tier.
  		iRate   	=	main.g_StringTable.GetInt(iVal.ToString(),"group_rate1")/100;
		szarr		=	main.g_StringTable.GetMessage("mobgroup_0010"); 
        if (iRate>90)      szarr =  szarr + main.g_StringTable.GetMessage("mobgroup_0012");
        else if(iRate>=75) szarr =  szarr + main.g_StringTable.GetMessage("mobgroup_0013");
        else if(iRate>=50) szarr =  szarr + main.g_StringTable.GetMessage("mobgroup_0014");
        else if(iRate>=30) szarr =  szarr + main.g_StringTable.GetMessage("mobgroup_0015");
        else if(iRate>=10) szarr =  szarr + main.g_StringTable.GetMessage("mobgroup_0016");   
        else 			   szarr =  szarr + main.g_StringTable.GetMessage("mobgroup_0017");  
		 
        m_labelData[6].SetCaption(szarr);
	}

	/// <summary>
	/// Only tag 202 does anything: it sends "raid 5 &lt;raid id&gt;" and hides the form. Any other
	/// tag is ignored.
	/// </summary>
	public virtual void OnBtnClick(cGUIButton obj)   
  	{  		
    	int iVal = 0;	 
  		iVal = obj.m_iTag;	 
  		switch (iVal)
  		{
  		case 202 :
  			TcpSocket.MudServerMgr.SInput.SendData("raid 5 "+m_iRaidID);
  			Hide();
  			break;
 
  		}
    }
    
    
	/// <summary>
	/// Returns true only when the formation exists and has heroes, tokens plus free tokens add up
	/// to at least 1, and, for level 16 and above, the missing troops do not exceed the reserve.
	/// iVal picks the dialog callback: 1 for create, 2 for join.
	/// </summary>
	public virtual bool CheckAttack(int iVal)
	{	
  		cFormMultiUse	Form							= null;
  		

		if (main.g_DesktopGame)
			Form = (cFormMultiUse)(main.g_DesktopGame as cGUIDesktop).GetForm(typeof(cFormMultiUse));			
		
			if(main.g_PlayerProp.m_Formation == null || main.g_PlayerProp.GetNowFormationHeroCount() == 0)
			{
				if (Form!=null)
				{					
					Form.SetContent(main.g_StringTable.GetMessage("multiuse_0002"), 
       					main.g_StringTable.GetMessage("formationhero_0003"),0);
					Form.Popup();
				}
				return false;
			}
			// With no tokens it asks the server to buy one and returns false, so the click that
			// led here does nothing more.
			if ((main.g_PlayerProp.iToken + main.g_PlayerProp.iFreeToken05)<1)
			{
				TcpSocket.MudServerMgr.SInput.SendData("buy_token 1");	             
				return false;
			}	
			
		if (main.g_PlayerProp.iLevel>=16)
		{
			
			int iReTroop = main.g_PlayerProp.GetNowTotalHeroTroop();	
			int iAreaMax = main.g_PlayerProp.GetTotalHeroTroop();
			
			// Missing troops are the total capacity minus the current troops. For example, 500 -
			// 300 = 200 is more than a reserve of 150, so the dialog pops up and false is
			// returned.
			if ((iAreaMax - iReTroop) > main.g_PlayerProp.iResTroop)
			{
				Form.SetContent(
        			main.g_StringTable.GetMessage("formmultiuse",0),//強度不足 
       				main.g_StringTable.GetMessage("raid03_0004"),//一鍵補兵
       				main.g_StringTable.GetMessage("raid03_0005"));//出戰
       			// Any iVal other than 1 or 2 shows the dialog but leaves whatever m_OnSelected
       			// handler it already had.
       			if (iVal	== 1)	
       				Form.m_OnSelected = OnTroopClick;
       			else if (iVal == 2)
       				Form.m_OnSelected = OnTroopClick2;
				Form.Popup();
				return false;
			}
		}		
		return true;
	}

	public virtual void OnBtnFuncClick(cGUIButton obj)
    {	   
    	int iVal = 0;

 
    	iVal = obj.m_iTag;		       	
       switch (iVal)
       {
       case 0:	
       	
       		// The troop dialog passes 1 so that its confirm choice leads to OnTroopClick and the
       		// create-party form.
       		if (!CheckAttack(1))
			return;
      		cFormRaidCreateParty iForm = (main.g_DesktopGame as cGUIDesktop).GetForm(typeof(cFormRaidCreateParty)) as cFormRaidCreateParty;
            if (iForm != null)   	      	
            	iForm.OpenCreateParty(m_iRaidID);
       		break;
       		
       	case 1:
       		
       		// With no selected party, join does nothing, and CheckAttack is not called.
       		if (m_iSelectParty!=null)
       		{
       			if (!CheckAttack(2))
					return;
			 	TcpSocket.MudServerMgr.SInput.SendData("party 2 "+m_iRaidID+" "+ m_iSelectParty.m_szCaptainName);
       		}		
       		break;
       	case 2:       		      
       		// The "party 11" command is sent before the quick-match form is brought forward, even
       		// when that form cannot be found.
       		TcpSocket.MudServerMgr.SInput.SendData("party 11");
       		cFormFastCrusade form = (cFormFastCrusade)(main.g_DesktopGame as cGUIDesktop).GetForm(typeof(cFormFastCrusade));
			if (form != null)
				form.ShowToFront();      		
       		break;
       }
    }     
    
    /// <summary>
    /// Dialog answer from CheckAttack(1). Choice 0 opens the create-party form without checking
    /// troops again, and choice 1 opens the enlist tab of cFormCommon.
    /// </summary>
    public virtual void OnTroopClick(int iSel)
    {
    	if (iSel	==  0)
    	{		
      		cFormRaidCreateParty iForm = (cFormRaidCreateParty)(main.g_DesktopGame as cGUIDesktop).GetForm(typeof(cFormRaidCreateParty));
            if (iForm != null)   	      	
            	iForm.OpenCreateParty(m_iRaidID);
    	}		
    	if (iSel	==  1)
    	{		
    		cGUIForm Loc_iForm = (main.g_DesktopGame as cGUIDesktop).GetForm(typeof(cFormCommon));
       		(Loc_iForm as cFormCommon).ShowTab(eFormCommonTab.eTabEnlist);
		}
    }
    /// <summary>
    /// Dialog answer from CheckAttack(2). Choice 0 sends the join command for m_iSelectParty
    /// directly, so it depends on the selection still being the one that was current when the
    /// dialog opened.
    /// </summary>
    public virtual void OnTroopClick2(int iSel)
    {
    	if (iSel	==  0)
    	{		

			 	TcpSocket.MudServerMgr.SInput.SendData("party 2 "+m_iRaidID+" "+ m_iSelectParty.m_szCaptainName);
    	}		
    	if (iSel	==  1)
    	{		
    		cGUIForm Loc_iForm = (main.g_DesktopGame as cGUIDesktop).GetForm(typeof(cFormCommon));
       		(Loc_iForm as cFormCommon).ShowTab(eFormCommonTab.eTabEnlist);
		}
    }
    
	/// <summary>
	/// Only choice 0 acts, and only when GetCD finds cooldown 9. The cost is the remaining time
	/// divided by 600, rounded up; for example, 1250 gives 2.08, which becomes 3. If iResGold is
	/// below the cost, the store prompt is shown; otherwise the clean_cd command is sent.
	/// </summary>
	public virtual void OnCleanCD(int iSel)
	{
		if(iSel	==  0)
		{
	  		cPlayerProp.cCDown T = new cPlayerProp.cCDown();
			if(main.g_PlayerProp.GetCD(9, T))
			{
				float fTime = T.iTime;
				int iVal = Mathf.CeilToInt(fTime/600);
				if(main.g_PlayerProp.iResGold < iVal)
				{
					cFormMultiUse form = (main.g_DesktopGame as cGUIDesktop).GetForm(typeof(cFormMultiUse)) as cFormMultiUse;
					if(form != null)
					{
						form.m_OnSelected = StoreCallBack;
						form.SetContent("", main.g_StringTable.GetMessage("multiuse", 3));
						form.Popup();			// IF gold < iVal show store
					}
				}
				else
				{
	            	int	iID			= (int)CT_CoolDown.e.CD_COMBAT_CD_TYPE;						
					string	szQuestCMD	= "clean_cd "+iID;
					TcpSocket.MudServerMgr.SInput.SendData(szQuestCMD);
				}
			}
		}
	}
	
	/// <summary>
	/// The button index is ignored; any answer starts the cash-flow control.
	/// </summary>
	public virtual void StoreCallBack(int btn)
	{
		main.g_PlayerProp.CashFlowControl();
	}	

	/// <summary>
	/// m_iRaidID is set before SetInitPartyList because that method reads rd_max_ppl for this raid.
	/// Row 0 is selected only when the list is not empty.
	/// </summary>
	public virtual void SetFormRaidPartyList(int iID, MudDataMixedArray mixArray)
	{
		m_iRaidID = iID;
 
 		string 	 szPath			= null;
	    szPath = main.g_StringTable.GetString(iID.ToString(),"raid_mob_name");
		m_labelTitle.SetCaption(szPath);

	    ShowToFront();
	    
		SetInitPartyList(mixArray);
		SetPartyListMenu();
	    if (m_PartyDataList.Count != 0)
     		SetSelect(0);

	}

		
	 /// <summary>
	 /// Replaces the list. The fields of each party array are: 0 is the captain name, 1 the level
	 /// condition, 2 the team condition code, 3 the team condition text and 4 the member count. The
	 /// maximum member count comes from the raid table, not from the server.
	 /// </summary>
	 public virtual void SetInitPartyList(MudDataMixedArray mixArray)
    {
    	m_PartyDataList = new ArrayList();
 		int		 iVal;
    	for(iVal = 0; iVal < mixArray.GetCount(); iVal++ )
    	{
    		MudDataMixedArray PartyMixDataArray = mixArray.GetItem_MIXEDARRAY(iVal);  		
    		cPartyListData PartyListData = new cPartyListData();
    		PartyListData.m_szCaptainName    = PartyMixDataArray.GetItem_STRING(0);
    		PartyListData.m_iLevelCond       = PartyMixDataArray.GetItem_INT(1);
    		PartyListData.m_iTeamCond        = PartyMixDataArray.GetItem_INT(2);
    		PartyListData.m_szTeamCond       = PartyMixDataArray.GetItem_STRING(3);
    		PartyListData.m_iPartyMemberNum  = PartyMixDataArray.GetItem_INT(4);
    		PartyListData.m_iPartyMaxMemberNum  =  main.g_StringTable.GetInt(m_iRaidID.ToString(),"rd_max_ppl");
    		m_PartyDataList.Add(PartyListData);
    	}
    }


	 /// <summary>
	 /// Only the first element of mixArray is read. The captain name is the key: a matching entry
	 /// is overwritten in place, and otherwise a new entry is appended at the end, so existing
	 /// indices and the current selection keep pointing at the same parties.
	 /// </summary>
	 public virtual void UpdatePartyList(MudDataMixedArray mixArray)
	 {
	 
   		MudDataMixedArray PartyMixDataArray = mixArray.GetItem_MIXEDARRAY(0);
 		
   		int lenPartyList = m_PartyDataList.Count;
  		string PartyName = PartyMixDataArray.GetItem_STRING(0);	
  		int IsInList=0;    
    	for(int iVal = 0; iVal < lenPartyList; iVal++ )
    	{
				cPartyListData	PartyListData = m_PartyDataList[iVal] as cPartyListData;
				if(PartyName == PartyListData.m_szCaptainName)
				{
    				PartyListData.m_szCaptainName    = PartyMixDataArray.GetItem_STRING(0);
    				PartyListData.m_iLevelCond       = PartyMixDataArray.GetItem_INT(1);
    				PartyListData.m_iTeamCond        = PartyMixDataArray.GetItem_INT(2);
    				PartyListData.m_szTeamCond       = PartyMixDataArray.GetItem_STRING(3);
    				PartyListData.m_iPartyMemberNum  = PartyMixDataArray.GetItem_INT(4);
       				PartyListData.m_iPartyMaxMemberNum  =  main.g_StringTable.GetInt(m_iRaidID.ToString(),"rd_max_ppl");
       				IsInList    = 1;
       				break;
				}
		}
 
		if(IsInList == 0)
		{
    		cPartyListData NewPartyListData = new cPartyListData();
    		NewPartyListData.m_szCaptainName    = PartyMixDataArray.GetItem_STRING(0);
    		NewPartyListData.m_iLevelCond       = PartyMixDataArray.GetItem_INT(1);
    		NewPartyListData.m_iTeamCond        = PartyMixDataArray.GetItem_INT(2);
    		NewPartyListData.m_szTeamCond       = PartyMixDataArray.GetItem_STRING(3);
    		NewPartyListData.m_iPartyMemberNum  = PartyMixDataArray.GetItem_INT(4);
    		NewPartyListData.m_iPartyMaxMemberNum  =  main.g_StringTable.GetInt(m_iRaidID.ToString(),"rd_max_ppl");
    		m_PartyDataList.Add(NewPartyListData);
		}
		// The rows are rebuilt from the list first, and only then is the same index highlighted
		// again.
		SetPartyListMenu();
		SetSelect(m_iSelectPartyNum);
	}
	
	/// <summary>
	/// The selection is adjusted before RemoveAt, so Count is still the old size. With three
	/// parties and row 2 selected, deleting row 0 moves the selection to 1, which is the same
	/// party. Deleting the selected row picks row 0 if others remain, and -1 if it was the last
	/// one.
	/// </summary>
	public virtual void DelPartyData(MudDataMixedArray mixArray)
	{
   		MudDataMixedArray PartyMixDataArray = mixArray.GetItem_MIXEDARRAY(0);
 		
   		int lenPartyList = m_PartyDataList.Count;
  		string PartyName = PartyMixDataArray.GetItem_STRING(0);    
    	for(int iVal = 0; iVal < lenPartyList; iVal++ )
    	{
				cPartyListData	PartyListData = m_PartyDataList[iVal] as cPartyListData;
				if(PartyName == PartyListData.m_szCaptainName)
				{
					if((m_iSelectPartyNum == iVal) && m_PartyDataList.Count > 1)
						m_iSelectPartyNum = 0;
					else if (m_iSelectPartyNum == iVal)
						m_iSelectPartyNum = -1;
					else if (m_iSelectPartyNum >  iVal && m_PartyDataList.Count > 1)
						m_iSelectPartyNum--;
         			m_PartyDataList.RemoveAt(iVal);
						
         			break;
				}
		}
		// Runs even when no captain matched, so the rows are rebuilt and re-highlighted either
		// way.
		SetPartyListMenu();
		SetSelect(m_iSelectPartyNum);
	}
	
	/// <summary>
	/// The vertical clip offset is used only when the screen is wider than 2000 and taller than
	/// 1500. Half of that offset is taken off each label's y position.
	/// </summary>
	public virtual void SetPartyListMenu()
	{
		int clipOffY	= 0;
		if(main.g_DesktopGame.m_ScreenWidth <= 2000 || main.g_DesktopGame.m_ScreenHeight <= 1500)
 			clipOffY		= 0;
		else
 			clipOffY		= (int)cGUIDesktop.ClipRect.y; 

		int iVal;
		// Each old row panel releases its font texture before the child list is replaced with an
		// empty one.
		for(iVal = 0;iVal<m_SP.m_ChildList.length;iVal++)
        {
    		cGUIBase GUITemp = m_SP.m_ChildList[iVal] as cGUIBase;
  			GUITemp.ReleaseFontTexture();
		}	
        m_SP.m_ChildList = new UnityScript.Lang.Array();
        int lenPartyList = m_PartyDataList.Count;
		for(iVal = 0; iVal < lenPartyList; iVal++ )
        {
			string szTip	 = null;
			string	szPath		= null;
			cPartyListData	PartyListData = m_PartyDataList[iVal] as cPartyListData;
			string szPartyNum	 = null;
			
			szPath = "Assets/Resources/Interface/Texture/Btn051.tag";
			cGUIPanel Panel = new cGUIPanel();
			Panel.m_iTag = iVal;
			// Each row is a quarter of the panel's height and 95% of its width, and x works out to
			// 1% of the width. For a 400-high panel, rows are 100 high and start at y = 3, 103,
			// 203 and so on.
			Rect NewRect = new Rect(m_SP.m_Rect.width/2-m_SP.m_Rect.width*0.98f/2,(3+m_SP.m_Rect.height*0.25f*iVal),m_SP.m_Rect.width*0.95f,(m_SP.m_Rect.height*0.25f));
			Panel.m_Rect = NewRect;
			Panel.m_GUIStyle = new GUIStyle();
			Panel.SetIcon(szPath);
            Panel.m_GUIStyle.border.top = 5;
            Panel.m_GUIStyle.border.bottom = 5;
            Panel.m_GUIStyle.border.left = 5;
            Panel.m_GUIStyle.border.right = 5;
			Panel.m_OnMouseClick  = MouseClick;

			cGUILabel CaptainName = new cGUILabel();
			CaptainName.m_GUIStyle = new GUIStyle();
			// Label rects are given in design coordinates and scaled by GetScaleRect. The row
			// panel's rect is not scaled, since it is already relative to m_SP.
			NewRect = new Rect(10,Panel.m_Rect.height/2-15-clipOffY/2,200,30);			//rect
			NewRect = (main.g_DesktopGame as cGUIDesktop).GetScaleRect(NewRect);
			CaptainName.m_Rect = NewRect;			
			CaptainName.m_GUIStyle.fontSize = 24;
			CaptainName.m_GUIStyle.alignment = TextAnchor.MiddleLeft;
 			CaptainName.SetIgnoreMouse(1);
 			CaptainName.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
 			CaptainName.SetCaption(PartyListData.m_szCaptainName);
 					
 			cGUILabel MemberNum = new cGUILabel();
			MemberNum.m_GUIStyle = new GUIStyle();
			NewRect = new Rect(160,Panel.m_Rect.height/2-15-clipOffY/2,150,30);			//rect
			NewRect = (main.g_DesktopGame as cGUIDesktop).GetScaleRect(NewRect);
			MemberNum.m_Rect = NewRect;			
			MemberNum.m_GUIStyle.fontSize = 24;
			MemberNum.m_GUIStyle.alignment = TextAnchor.MiddleLeft;
  			MemberNum.SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
			// Shows current over maximum members, for example "3/10".
			szPartyNum 	 = PartyListData.m_iPartyMemberNum+"/"+PartyListData.m_iPartyMaxMemberNum;
 			MemberNum.SetIgnoreMouse(1);
			MemberNum.SetCaption(szPartyNum);

			cGUILabel LvCond = new cGUILabel();
			LvCond.m_GUIStyle = new GUIStyle();
			NewRect = new Rect(300,Panel.m_Rect.height/2-15-clipOffY/2,200,30);			//rect
			NewRect = (main.g_DesktopGame as cGUIDesktop).GetScaleRect(NewRect);
			LvCond.m_Rect = NewRect;			
			LvCond.m_GUIStyle.fontSize = 24;
			LvCond.m_GUIStyle.alignment = TextAnchor.MiddleLeft;
			LvCond.SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
		    LvCond.SetIgnoreMouse(1);
		    // A level condition of 0 shows the no-condition message; any other value is formatted
		    // into UIParty_0013.
		    if(PartyListData.m_iLevelCond == 0)
		    {
		    	szTip = main.g_StringTable.GetMessage("UIParty_0015");
		    	szPartyNum = main.g_StringTable.GetMessage("PartyCond_0000");
		    	LvCond.SetCaption(szPartyNum);
		    }
		    else
		    {
				szTip = main.g_StringTable.GetMessage("UIParty_0015");
		    	szPartyNum = main.g_StringTable.GetMessage("UIParty_0013");
				szPartyNum = string.Format(szPartyNum,PartyListData.m_iLevelCond);
				LvCond.SetCaption(szPartyNum);
			}

			cGUILabel RaceCond = new cGUILabel();
			RaceCond.m_GUIStyle = new GUIStyle();
			NewRect = new Rect(360,Panel.m_Rect.height/2-15-clipOffY/2,200,30);			//rect
			NewRect = (main.g_DesktopGame as cGUIDesktop).GetScaleRect(NewRect);
			RaceCond.m_Rect = NewRect;			
			RaceCond.m_GUIStyle.fontSize = 24;
			RaceCond.m_GUIStyle.alignment = TextAnchor.MiddleRight;
			RaceCond.SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
			RaceCond.SetIgnoreMouse(1);
			// A team condition code of 0 shows PartyCond entry 0; any other code shows the
			// server's condition text run through Translate.
			if(PartyListData.m_iTeamCond == 0)
		    {
		    	szTip = main.g_StringTable.GetMessage("UIParty_0016");
		    	szPartyNum = main.g_StringTable.GetMessage("PartyCond",0);
		    	RaceCond.SetCaption(szPartyNum);	    			
		    }
		    else
		    {
		    	string szTeamCond = main.g_StringTable.Translate(PartyListData.m_szTeamCond);
		    	szTip = main.g_StringTable.GetMessage("UIParty_0016");
		    	RaceCond.SetCaption(szTeamCond);
      		}

			// Each row panel is clickable through MouseClick, and the labels inside it ignore the
			// mouse, so a click anywhere on the row reports the panel's tag.
			m_SP.m_ChildList.Add(Panel);
			Panel.m_ChildList.Add(CaptainName);
			Panel.m_ChildList.Add(MemberNum);
			Panel.m_ChildList.Add(LvCond);
			Panel.m_ChildList.Add(RaceCond);

        }

		// Called once, after every row has been added.
		m_SP.OnReady();	

	}
		    
	/// <summary>
	/// The first click on a row selects it. A second click on the row that is already selected acts
	/// like the join button, going through CheckAttack(2) first. The row is then selected either
	/// way.
	/// </summary>
	public virtual  void MouseClick(cGUIBase obj)
	{
		

		if(m_iSelectPartyNum == obj.m_iTag && m_iSelectParty!= null)
		{
 			if (!CheckAttack(2))
				return;
		 	TcpSocket.MudServerMgr.SInput.SendData("party 2 "+m_iRaidID+" "+ m_iSelectParty.m_szCaptainName);
		}
		SetSelect(obj.m_iTag);
	}
	
	/// <summary>
	/// With no rows, the selection is cleared to -1 and null. An index out of range, such as -1
	/// after a deletion, falls back to 0. The previous row gets its normal icon back only if its
	/// index is still valid, and the new row gets the highlighted icon.
	/// </summary>
	public virtual	void SetSelect(int iIndex)
	{
		
		if(m_SP.m_ChildList.Count == 0)
		{
			m_iSelectPartyNum = -1;
			m_iSelectParty = null;		
			return;
		}
		if(iIndex < 0 || iIndex >= m_SP.m_ChildList.Count)
			iIndex = 0;
		string	szPath		= null;
		cGUIPanel Panel;
			
		if((m_iSelectPartyNum >= 0) && (m_iSelectPartyNum < m_SP.m_ChildList.Count) )
		{
			szPath = "Assets/Resources/Interface/Texture/Btn051.tag";
			Panel = m_SP.m_ChildList[m_iSelectPartyNum] as cGUIPanel;
			Panel.SetIcon(szPath);
		}
		szPath = "Assets/Resources/Interface/Texture/Btn052.tag";
		Panel = m_SP.m_ChildList[iIndex] as cGUIPanel;
		Panel.SetIcon(szPath);
		// Uses the same index in m_PartyDataList, which relies on the two lists having matching
		// counts.
		m_iSelectParty = m_PartyDataList[iIndex] as cPartyListData;
		m_iSelectPartyNum = iIndex;


	}


}
