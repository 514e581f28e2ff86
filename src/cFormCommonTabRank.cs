/*
 * Drives a ranking tab that asks the server for one of six leaderboards and shows the reply as up
 * to 100 rows in a scroll panel. The GUI loader hands each child to OnNewComponent, which stores
 * it and wires the tab buttons. Each tab click, or OnShow, clears the old rows, records the page
 * in m_page and sends a text command. When a reply is handed to Log or LogArena, CreateData
 * rebuilds the rows from the template panel and setData fills and colours them. Clicking a row
 * sends that row's name to the player-info channel and opens the info form.
 */
using UnityEngine;
using System;
[System.Serializable]
public class cFormCommonTabRank :cFormCommonTab 
{
	/// <summary>
	/// Tab buttons, one per leaderboard. Each click handler lights its own button with BtnOnIcon
	/// and sets the other five to BtnOffIcon.
	/// </summary>
	public cGUIButton m_BtnAttack;
	public cGUIButton m_BtnPower;
	public cGUIButton m_BtnLevel;
	public cGUIButton m_BtnOrdeal;
	public cGUIButton m_BtnArena;
	public cGUIButton m_BtnBossWar;
	
	/// <summary>
	/// Column headings. Only m_TitlePower changes per tab; it names the value shown in the last
	/// column.
	/// </summary>
	public cGUILabel m_TitleRank;
	public cGUILabel m_TitleName;
	public cGUILabel m_TitleCountry;
	public cGUILabel m_TitlePower;
	
	/// <summary>
	/// m_PanelList and its children below are the row template. CreateData copies it 100 times into
	/// m_ScrollPanelList.
	/// </summary>
	public cGUIScrollPanel m_ScrollPanelList;
	public cGUIPanel m_PanelList;
	public cGUIButton m_BtnList;
	
	public cGUILabel m_RankList;
	public cGUILabel m_NameList;
	public cGUILabel m_CountryList;
	public cGUILabel m_PowerList;
	
	public cGUILabel m_Message1;
	public cGUILabel m_Message2;
	
	/// <summary>
	/// Fixed pool of 100 rows. Index i in every array belongs to the same row i, which CreateData
	/// fills. Rows beyond 99 do not exist, so a list is assumed to have at most 100 entries.
	/// </summary>
	public cGUIPanel[]   newPanelList = new cGUIPanel[100];
	public cGUIButton[]  newBtnList = new cGUIButton[100];
	public cGUILabel[]   newRankList = new cGUILabel[100];
	public cGUILabel[]   newNameList = new cGUILabel[100];
	public cGUILabel[]   newCountryList = new cGUILabel[100];
	public cGUILabel[]   newPowerList = new cGUILabel[100];
	
	/// <summary>
	/// Selected tab, 1 to 6, in the order Attack, Power, Level, Ordeal, Arena, BossWar. setData
	/// switches on it, so any other value, including the initial 0, leaves the rows unfilled.
	/// </summary>
	public int m_page;
	/// <summary>
	/// Index of the row last clicked, taken from the button's m_iTag.
	/// </summary>
	public int ButtonTag;
	/// <summary>
	/// Icon paths are assigned only in OnLanguage, so they are empty until that has run.
	/// </summary>
	public string BtnOnIcon;
	public string BtnOffIcon;
	
	/// <summary>
	/// Entries of the list being shown. cleanData uses its count to know how many rows to blank.
	/// </summary>
	public MudDataMixedArray rank_list;
	public int sno;
	public MudDataMixedArray PlaterRank;
	public string m_MailPlayer;
	
	/// <summary>
	/// One-shot requests for OnShow to open the Arena or BossWar tab instead of the default tab.
	/// OnShow clears each flag once it has used it.
	/// </summary>
	public bool m_bArena = false;
	public bool m_bBossWar = false;
	
	/// <summary>
	/// Matches each loaded child by its m_ID string and keeps a reference to it. The six tab
	/// buttons and the template row button also get their click handlers here. IDs not listed are
	/// ignored.
	/// </summary>
	public override void OnNewComponent (cGUIBase obj)
	{
		string sID = obj.m_ID;
		
		if(sID == "AttackBtn")
		{
			m_BtnAttack = obj as cGUIButton;
			m_BtnAttack.m_OnMouseClick = OnAttackBtnClick;	
			
			
		}
		else if(sID == "PowerBtn")
		{
		    m_BtnPower = obj as cGUIButton;
			m_BtnPower.m_OnMouseClick = OnPowerBtnClick;	
			
		}
		else if(sID == "LevelBtn")
		{
		    m_BtnLevel = obj as cGUIButton;
			m_BtnLevel.m_OnMouseClick = OnLevelkBtnClick;	
			
		}
		else if(sID == "OrdealBtn")
		{
			m_BtnOrdeal = obj as cGUIButton;
			m_BtnOrdeal.m_OnMouseClick = OnOrdealkBtnClick;	
			
		}
		else if(sID == "ArenaBtn")
		{
			m_BtnArena = obj as cGUIButton;
			m_BtnArena.m_OnMouseClick = OnArenaBtnClick;
			
		}
		else if(sID == "BossWarBtn")
		{
			m_BtnBossWar = obj as cGUIButton;
			m_BtnBossWar.m_OnMouseClick = OnBossWarBtnClick;
			
		}
		else if(sID == "RankTitle")
			
			m_TitleRank = obj as cGUILabel;
		else if(sID == "NameTitle")
			
			m_TitleName = obj as cGUILabel;
		else if(sID == "CountryTitle")
			
			m_TitleCountry = obj as cGUILabel;
		else if(sID == "PowerTitle")
			
			m_TitlePower = obj as cGUILabel;
		else if(sID == "ListScrollPanel")
			
			m_ScrollPanelList = obj as cGUIScrollPanel;
		else if(sID == "ListPanel")
			
			m_PanelList = obj as cGUIPanel;
		else if(sID == "ListBtn")
		{	
				m_BtnList = obj as cGUIButton;
				m_BtnList.m_OnMouseClick = OnListBtnClick;				
		}else if(sID == "ListRank")
			
			m_RankList = obj as cGUILabel;
		else if(sID == "ListName")
			
			m_NameList = obj as cGUILabel;
		else if(sID == "ListCountry")
			
			m_CountryList = obj as cGUILabel;
		else if(sID == "ListPower")
			
			m_PowerList = obj as cGUILabel;
		else if(sID == "Message1")
			 
			m_Message1 = obj as cGUILabel;
		else if(sID == "Message2")
			 
			m_Message2 = obj as cGUILabel;
		
		
	}
	/// <summary>
	/// Captions and icon paths are set once the form is ready, which needs every control from
	/// OnNewComponent to exist.
	/// </summary>
	public override void OnReady ()
	{
		OnLanguage();
	}
	/// <summary>
	/// Fills captions from the string table, and each caption follows the current language.
	/// </summary>
	public override void OnLanguage ()
	{
		m_BtnAttack.SetCaption(main.g_StringTable.GetMessage("UIRankBtnMessage_0001"));
		m_BtnPower.SetCaption(main.g_StringTable.GetMessage("UIRankBtnMessage_0002"));
		m_BtnLevel.SetCaption(main.g_StringTable.GetMessage("UIRankBtnMessage_0003"));
		m_BtnOrdeal.SetCaption(main.g_StringTable.GetMessage("UIRankBtnMessage_0004"));
		m_BtnArena.SetCaption(main.g_StringTable.GetMessage("UIArena_0000"));
		m_BtnBossWar.SetCaption(main.g_StringTable.GetMessage("UIWorldBoss_0014"));
		
		m_TitleRank.SetCaption(main.g_StringTable.GetMessage("UIRankTitleMessage_0001"));
		m_TitleName.SetCaption(main.g_StringTable.GetMessage("UIRankTitleMessage_0002"));
		m_TitleCountry.SetCaption(main.g_StringTable.GetMessage("UIRankTitleMessage_0003"));
		m_TitlePower.SetCaption(main.g_StringTable.GetMessage("UIRankTitleMessage_0005"));
		
		
		// These literal captions are replaced by the string-table text set a few lines below.
		m_Message1.SetCaption("Message1");
		m_Message2.SetCaption("Message2");
		
		// The tab and row highlight code reads these two paths when it calls SetIcon, so the paths
		// need to be set before any of that code runs.
		BtnOnIcon = "Assets/Resources/Interface/Texture/Btn002.tga";
		BtnOffIcon= "Assets/Resources/Interface/Texture/Btn001.tga";
		m_Message1.SetCaption(main.g_StringTable.GetMessage("UIRankAttackMessage_0001"));
		m_Message2.SetCaption(main.g_StringTable.GetMessage("UIRankAttackMessage_0002"));
	}
	/// <summary>
	/// Every tab handler follows the same steps: blank the old rows, set m_page, switch the
	/// highlighted button, send the server command, update the heading and messages, and scroll to
	/// the top.
	/// </summary>
	public virtual void OnAttackBtnClick(cGUIBase obj)
	{
		// Runs while rank_list still holds the previous list, so exactly the rows that list showed
		// are hidden.
		cleanData();
		m_page = 1;
		m_BtnAttack.SetIcon(BtnOnIcon);
		m_BtnPower.SetIcon(BtnOffIcon);
		m_BtnLevel.SetIcon(BtnOffIcon);
		m_BtnOrdeal.SetIcon(BtnOffIcon);
		m_BtnArena.SetIcon(BtnOffIcon);
		m_BtnBossWar.SetIcon(BtnOffIcon);
		
		// Only sends the request. The rows are rebuilt later, when the reply is passed to Log.
		TcpSocket.MudServerMgr.SInput.SendData("animate 7 1 0");
		
		
		m_TitlePower.SetCaption(main.g_StringTable.GetMessage("UIRankTitleMessage_0005"));
		m_Message1.SetCaption(main.g_StringTable.GetMessage("UIRankAttackMessage_0001"));
		m_Message2.SetCaption(main.g_StringTable.GetMessage("UIRankAttackMessage_0002"));
		
		// Resets the scroll position to (0,0) so the new list starts from its first row.
		m_ScrollPanelList.SetScrollPos(new Vector2(0,0));
	}
	public virtual void OnPowerBtnClick(cGUIBase obj)
	{
		cleanData();
		m_page = 2;
		m_BtnAttack.SetIcon(BtnOffIcon);
		m_BtnPower.SetIcon(BtnOnIcon);
		m_BtnLevel.SetIcon(BtnOffIcon);
		m_BtnOrdeal.SetIcon(BtnOffIcon);
		m_BtnArena.SetIcon(BtnOffIcon);
		m_BtnBossWar.SetIcon(BtnOffIcon);
		
		
		TcpSocket.MudServerMgr.SInput.SendData("animate 7 2 0");
		m_TitlePower.SetCaption(main.g_StringTable.GetMessage("UIRankTitleMessage_0006"));
		m_Message1.SetCaption(main.g_StringTable.GetMessage("UIRankPowerMessage_0001"));
		m_Message2.SetCaption(main.g_StringTable.GetMessage("UIRankPowerMessage_0002"));
		m_ScrollPanelList.SetScrollPos(new Vector2(0,0));
	}
	/// <summary>
	/// Level and the later tabs set both messages to a single space, which blanks them.
	/// </summary>
	public virtual void OnLevelkBtnClick(cGUIBase obj)
	{
		cleanData();
		m_page = 3;
		m_BtnAttack.SetIcon(BtnOffIcon);
		m_BtnPower.SetIcon(BtnOffIcon);
		m_BtnLevel.SetIcon(BtnOnIcon);
		m_BtnOrdeal.SetIcon(BtnOffIcon);
		m_BtnArena.SetIcon(BtnOffIcon);
		m_BtnBossWar.SetIcon(BtnOffIcon);
		
		TcpSocket.MudServerMgr.SInput.SendData("animate 7 3 0");
		m_TitlePower.SetCaption(main.g_StringTable.GetMessage("UIRankTitleMessage_0007"));
		m_Message1.SetCaption(" ");
		m_Message2.SetCaption(" ");
		
		m_ScrollPanelList.SetScrollPos(new Vector2(0,0));
		
	}
	/// <summary>
	/// The Ordeal button can be clicked only when OnShow has shown it, at level 75 or above.
	/// </summary>
	public virtual void OnOrdealkBtnClick(cGUIBase obj)
	{
		
		cleanData();
		m_page = 4;
		m_BtnAttack.SetIcon(BtnOffIcon);
		m_BtnPower.SetIcon(BtnOffIcon);
		m_BtnLevel.SetIcon(BtnOffIcon);
		m_BtnOrdeal.SetIcon(BtnOnIcon);
		m_BtnArena.SetIcon(BtnOffIcon);
		m_BtnBossWar.SetIcon(BtnOffIcon);
		
		TcpSocket.MudServerMgr.SInput.SendData("ordeal 9");
		m_TitlePower.SetCaption(main.g_StringTable.GetMessage("UIRankTitleMessage_0008"));
		m_Message1.SetCaption(" ");
		m_Message2.SetCaption(" ");
		
		m_ScrollPanelList.SetScrollPos(new Vector2(0,0));
	}
	/// <summary>
	/// Uses the same heading key as the Power tab.
	/// </summary>
	public virtual void OnArenaBtnClick(cGUIBase obj)
	{
		
		cleanData();
		m_page = 5;
		m_BtnAttack.SetIcon(BtnOffIcon);
		m_BtnPower.SetIcon(BtnOffIcon);
		m_BtnLevel.SetIcon(BtnOffIcon);
		m_BtnOrdeal.SetIcon(BtnOffIcon);
		m_BtnArena.SetIcon(BtnOnIcon);
		m_BtnBossWar.SetIcon(BtnOffIcon);
		
		TcpSocket.MudServerMgr.SInput.SendData("arena 6");
		
		m_TitlePower.SetCaption(main.g_StringTable.GetMessage("UIRankTitleMessage_0006"));
		m_Message1.SetCaption(" ");
		m_Message2.SetCaption(" ");
		
		m_ScrollPanelList.SetScrollPos(new Vector2(0,0));
	}
	
	/// <summary>
	/// The value column gets its own heading key from the world-boss strings.
	/// </summary>
	public virtual void OnBossWarBtnClick(cGUIBase obj)
	{
		
		cleanData();
		m_page = 6;
		m_BtnAttack.SetIcon(BtnOffIcon);
		m_BtnPower.SetIcon(BtnOffIcon);
		m_BtnLevel.SetIcon(BtnOffIcon);
		m_BtnOrdeal.SetIcon(BtnOffIcon);
		m_BtnArena.SetIcon(BtnOffIcon);
		m_BtnBossWar.SetIcon(BtnOnIcon);
		
		TcpSocket.MudServerMgr.SInput.SendData("world_boss 5");
		
		m_TitlePower.SetCaption(main.g_StringTable.GetMessage("UIWorldBoss_0023"));
		m_Message1.SetCaption(" ");
		m_Message2.SetCaption(" ");
		
		m_ScrollPanelList.SetScrollPos(new Vector2(0,0));
	}
	
	/// <summary>
	/// Click handler for the template button only. The copied row buttons use getBtnCount instead.
	/// </summary>
	public virtual void OnListBtnClick(cGUIBase obj)
	{
	}
	
	/// <summary>
	/// Rebuilds all 100 rows from the template and hangs them under the scroll panel. The rows
	/// start hidden, and setData shows only the ones it fills.
	/// </summary>
	public virtual void  CreateData()
	{
		// Drops the rows from any earlier build, so repeated calls do not stack duplicates.
		m_ScrollPanelList.m_ChildList.Clear();	
		
		for(int  i = 0;i <100; i++ )
		{
			newPanelList[i] = new cGUIPanel();
			newPanelList[i].m_GUIStyle = new GUIStyle();
			
			// Each row copies the template's layout and children. The copied children are then
			// found by ID below.
			m_PanelList.CopyTo(newPanelList[i]);
			newPanelList[i].SetVisible(true);
			
			int newx = 0;
			
			// Rows are stacked by the template height. For example, with a height of 30, row 4
			// sits at y = 120.
			int newy = (int)(i * newPanelList[i].m_Rect.height);
			
            newPanelList[i].m_Rect.x = newx;
			newPanelList[i].m_Rect.y = newy;          
			// The tag links the panel to its index in the row arrays.
			newPanelList[i].m_iTag = i;
			
			m_ScrollPanelList.m_ChildList.Add(newPanelList[i]);		
			
			int controlNumber = newPanelList[i].m_ChildList.Count;
			
			// Stays hidden until setData calls Show for an index that has data.
			newPanelList[i].Hide();
			  
			for(int cloa = 0 ;cloa < controlNumber;cloa++)
			{
				// Picks out each child of the copied row by its template ID. Children with other
				// IDs are not stored.
				string pPatch = (newPanelList[i].m_ChildList[cloa] as cGUIBase).m_ID;
				
				switch(pPatch )
				{
				case "ListBtn":
					newBtnList[i] = newPanelList[i].m_ChildList[cloa] as cGUIButton;
					newBtnList[i].m_iTag = i;
					// Every row button shares one handler, which uses m_iTag to find its row.
					newBtnList[i].m_OnMouseClick = getBtnCount;
					break;
					
				case "ListRank":
					newRankList[i] = newPanelList[i].m_ChildList[cloa] as cGUILabel;
					// The labels let mouse input through so that clicks over text still reach the
					// row button.
					newRankList[i].SetIgnoreMouse(true);
					break;
				case "ListName":
					newNameList[i] = newPanelList[i].m_ChildList[cloa] as cGUILabel;
					newNameList[i].SetIgnoreMouse(true);
					break;
				case "ListCountry":
					newCountryList[i] = newPanelList[i].m_ChildList[cloa] as cGUILabel;
					newCountryList[i].SetIgnoreMouse(true);
					break;
				case "ListPower":
					newPowerList[i] = newPanelList[i].m_ChildList[cloa] as cGUILabel;
					newPowerList[i].SetIgnoreMouse(true);
					break;
				}
				
			}
		}
	
		
        // Lets the scroll panel take in its newly added children.
        m_ScrollPanelList.OnReady();
	}
	
	/// <summary>
	/// Blanks and hides the rows used by the current rank_list. Rows past its count are left as
	/// they are.
	/// </summary>
	public virtual void cleanData()
	{
		// Nothing has been shown before the first list arrives, so there is nothing to clear.
		if(rank_list == null)
			return;
	int listNumber = rank_list.GetCount();
		
	for(int i = 0; i<listNumber;i++)
	{
	PlaterRank = rank_list.GetItem_MIXEDARRAY(i);
	
		newRankList[i].SetCaption(string.Empty); 
		newNameList[i].SetCaption(string.Empty);
		newCountryList[i].SetCaption(string.Empty);
		newPowerList[i].SetCaption(string.Empty);
	
        newPanelList[i].Hide();
	}
	}
	/// <summary>
	/// Writes rank_list into the rows for the current m_page. All six cases do the same work: fill
	/// and show each row, then recolour the first three rows and the player's own row.
	/// </summary>
	public virtual void setData()
	{
		
	int listNumber = rank_list.GetCount();
   // Each entry is read as a string at 0 for the name, an int at 1 for the region and an int at 2
   // for the value column.
   switch(m_page)
   {
   case 1:
		for(int i = 0; i<listNumber;i++)
		{
		   PlaterRank= rank_list.GetItem_MIXEDARRAY(i);
		
		   // The rank shown comes from list order, not from the data, so row 0 shows "1".
		   newRankList[i].SetCaption((i+1).ToString());
		   newNameList[i].SetCaption(PlaterRank.GetItem_STRING(0));
		   // Builds the string-table key by appending the region number. For example, a region of
		   // 5 gives "regionareainfo_1005".
		   newCountryList[i].SetCaption(main.g_StringTable.GetMessage("regionareainfo_100" + PlaterRank.GetItem_INT(1)));
		   newPowerList[i].SetCaption(PlaterRank.GetItem_INT(2).ToString());
		 
	   // Every row first gets the default colour, which clears the highlights from an earlier
	   // fill.
	   newRankList[i].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
	   newNameList[i].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
	   newCountryList[i].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
	   newPowerList[i].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		   
           newPanelList[i].Show();
           // Runs once for each shown row, so the scroll panel is refreshed after every row is
           // added.
           m_ScrollPanelList.OnReady();
		}
		// Colours the top three rows even when the list is shorter. With 2 entries, hidden row 2
		// is recoloured as well.
		for(int j = 0 ;j <3;j++)
		{
		newRankList[j].SetTextColor(cGUIDesktop.g_GUIColor["90701014"]);
		
		newNameList[j].SetTextColor(cGUIDesktop.g_GUIColor["90701014"]);
		newCountryList[j].SetTextColor(cGUIDesktop.g_GUIColor["90701014"]);
		newPowerList[j].SetTextColor(cGUIDesktop.g_GUIColor["90701014"]);
		}
		for(int k=0; k <listNumber;k++)
		{
		// Exact caption match against the player's name. Because this runs after the top-three
		// pass, it overrides that colour for the player's own row.
		if(newNameList[k].m_strCaption == main.g_PlayerProp.PlayerName)
		{
		newRankList[k].SetTextColor(cGUIDesktop.g_GUIColor["90701011"]);
		newNameList[k].SetTextColor(cGUIDesktop.g_GUIColor["90701011"]); 
		newCountryList[k].SetTextColor(cGUIDesktop.g_GUIColor["90701011"]);
		newPowerList[k].SetTextColor(cGUIDesktop.g_GUIColor["90701011"]);
			    
		}
		}
		   
   break;
	// Same as case 1.
	case 2:
		for(int i = 0; i<listNumber;i++)
		{
		   PlaterRank= rank_list.GetItem_MIXEDARRAY(i);
		
		   newRankList[i].SetCaption((i+1).ToString());
		   newNameList[i].SetCaption(PlaterRank.GetItem_STRING(0));
		   newCountryList[i].SetCaption(main.g_StringTable.GetMessage("regionareainfo_100" + PlaterRank.GetItem_INT(1)));
		   newPowerList[i].SetCaption(PlaterRank.GetItem_INT(2).ToString());
		 
	   newRankList[i].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
	   newNameList[i].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
	   newCountryList[i].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
	   newPowerList[i].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		   
           newPanelList[i].Show();
           m_ScrollPanelList.OnReady();
		}
		for(int j = 0 ;j <3;j++)
		{
		newRankList[j].SetTextColor(cGUIDesktop.g_GUIColor["90701014"]);
		
		newNameList[j].SetTextColor(cGUIDesktop.g_GUIColor["90701014"]);
		newCountryList[j].SetTextColor(cGUIDesktop.g_GUIColor["90701014"]);
		newPowerList[j].SetTextColor(cGUIDesktop.g_GUIColor["90701014"]);
		}
		for(int k=0; k <listNumber;k++)
		{
		if(newNameList[k].m_strCaption == main.g_PlayerProp.PlayerName)
		{
		newRankList[k].SetTextColor(cGUIDesktop.g_GUIColor["90701011"]);
		newNameList[k].SetTextColor(cGUIDesktop.g_GUIColor["90701011"]); 
		newCountryList[k].SetTextColor(cGUIDesktop.g_GUIColor["90701011"]);
		newPowerList[k].SetTextColor(cGUIDesktop.g_GUIColor["90701011"]);
			    
		}
		}
   break;
	// Same as case 1.
	case 3:
		for(int i = 0; i<listNumber;i++)
		{
		   PlaterRank= rank_list.GetItem_MIXEDARRAY(i);
		
		   newRankList[i].SetCaption((i+1).ToString());
		   newNameList[i].SetCaption(PlaterRank.GetItem_STRING(0));
		   newCountryList[i].SetCaption(main.g_StringTable.GetMessage("regionareainfo_100" + PlaterRank.GetItem_INT(1)));
		   newPowerList[i].SetCaption(PlaterRank.GetItem_INT(2).ToString());
		 
	   newRankList[i].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
	   newNameList[i].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
	   newCountryList[i].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
	   newPowerList[i].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		   
           newPanelList[i].Show();
           m_ScrollPanelList.OnReady();
		}
		for(int j = 0 ;j <3;j++)
		{
		newRankList[j].SetTextColor(cGUIDesktop.g_GUIColor["90701014"]);
		
		newNameList[j].SetTextColor(cGUIDesktop.g_GUIColor["90701014"]);
		newCountryList[j].SetTextColor(cGUIDesktop.g_GUIColor["90701014"]);
		newPowerList[j].SetTextColor(cGUIDesktop.g_GUIColor["90701014"]);
		}
		for(int k=0; k <listNumber;k++)
		{
		if(newNameList[k].m_strCaption == main.g_PlayerProp.PlayerName)
		{
		newRankList[k].SetTextColor(cGUIDesktop.g_GUIColor["90701011"]);
		newNameList[k].SetTextColor(cGUIDesktop.g_GUIColor["90701011"]); 
		newCountryList[k].SetTextColor(cGUIDesktop.g_GUIColor["90701011"]);
		newPowerList[k].SetTextColor(cGUIDesktop.g_GUIColor["90701011"]);
			    
		}
		}
   break;
   // Same as case 1.
   case 4:
		for(int i = 0; i<listNumber;i++)
		{
		   PlaterRank= rank_list.GetItem_MIXEDARRAY(i);
		
		   newRankList[i].SetCaption((i+1).ToString());
		   newNameList[i].SetCaption(PlaterRank.GetItem_STRING(0));
		   newCountryList[i].SetCaption(main.g_StringTable.GetMessage("regionareainfo_100" + PlaterRank.GetItem_INT(1)));
		   newPowerList[i].SetCaption(PlaterRank.GetItem_INT(2).ToString());
		 
	   newRankList[i].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
	   newNameList[i].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
	   newCountryList[i].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
	   newPowerList[i].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		   
           newPanelList[i].Show();
           m_ScrollPanelList.OnReady();
		}
		for(int j = 0 ;j <3;j++)
		{
		newRankList[j].SetTextColor(cGUIDesktop.g_GUIColor["90701014"]);
		
		newNameList[j].SetTextColor(cGUIDesktop.g_GUIColor["90701014"]);
		newCountryList[j].SetTextColor(cGUIDesktop.g_GUIColor["90701014"]);
		newPowerList[j].SetTextColor(cGUIDesktop.g_GUIColor["90701014"]);
		}
		for(int k=0; k <listNumber;k++)
		{
		if(newNameList[k].m_strCaption == main.g_PlayerProp.PlayerName)
		{
		newRankList[k].SetTextColor(cGUIDesktop.g_GUIColor["90701011"]);
		newNameList[k].SetTextColor(cGUIDesktop.g_GUIColor["90701011"]); 
		newCountryList[k].SetTextColor(cGUIDesktop.g_GUIColor["90701011"]);
		newPowerList[k].SetTextColor(cGUIDesktop.g_GUIColor["90701011"]);
			    
		}
		}
   break;
   // Same as case 1.
   case 5:
		for(int i = 0; i<listNumber;i++)
		{
		   PlaterRank= rank_list.GetItem_MIXEDARRAY(i);
		
		   newRankList[i].SetCaption((i+1).ToString());
		   newNameList[i].SetCaption(PlaterRank.GetItem_STRING(0));
		   newCountryList[i].SetCaption(main.g_StringTable.GetMessage("regionareainfo_100" + PlaterRank.GetItem_INT(1)));
		   newPowerList[i].SetCaption(PlaterRank.GetItem_INT(2).ToString());
		 
	   newRankList[i].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
	   newNameList[i].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
	   newCountryList[i].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
	   newPowerList[i].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		   
           newPanelList[i].Show();
           m_ScrollPanelList.OnReady();
		}
		for(int j = 0 ;j <3;j++)
		{
		newRankList[j].SetTextColor(cGUIDesktop.g_GUIColor["90701014"]);
		
		newNameList[j].SetTextColor(cGUIDesktop.g_GUIColor["90701014"]);
		newCountryList[j].SetTextColor(cGUIDesktop.g_GUIColor["90701014"]);
		newPowerList[j].SetTextColor(cGUIDesktop.g_GUIColor["90701014"]);
		}
		for(int k=0; k <listNumber;k++)
		{
		if(newNameList[k].m_strCaption == main.g_PlayerProp.PlayerName)
		{
		newRankList[k].SetTextColor(cGUIDesktop.g_GUIColor["90701011"]);
		newNameList[k].SetTextColor(cGUIDesktop.g_GUIColor["90701011"]); 
		newCountryList[k].SetTextColor(cGUIDesktop.g_GUIColor["90701011"]);
		newPowerList[k].SetTextColor(cGUIDesktop.g_GUIColor["90701011"]);
			    
		}
		}
   break;
   // Same as case 1.
   case 6:
		for(int i = 0; i<listNumber;i++)
		{
		   PlaterRank= rank_list.GetItem_MIXEDARRAY(i);
		
		   newRankList[i].SetCaption((i+1).ToString());
		   newNameList[i].SetCaption(PlaterRank.GetItem_STRING(0));
		   newCountryList[i].SetCaption(main.g_StringTable.GetMessage("regionareainfo_100" + PlaterRank.GetItem_INT(1)));
		   newPowerList[i].SetCaption(PlaterRank.GetItem_INT(2).ToString());
		 
	   newRankList[i].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
	   newNameList[i].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
	   newCountryList[i].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
	   newPowerList[i].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		   
           newPanelList[i].Show();
           m_ScrollPanelList.OnReady();
		}
		for(int j = 0 ;j <3;j++)
		{
		newRankList[j].SetTextColor(cGUIDesktop.g_GUIColor["90701014"]);
		
		newNameList[j].SetTextColor(cGUIDesktop.g_GUIColor["90701014"]);
		newCountryList[j].SetTextColor(cGUIDesktop.g_GUIColor["90701014"]);
		newPowerList[j].SetTextColor(cGUIDesktop.g_GUIColor["90701014"]);
		}
		for(int k=0; k <listNumber;k++)
		{
		if(newNameList[k].m_strCaption == main.g_PlayerProp.PlayerName)
		{
		newRankList[k].SetTextColor(cGUIDesktop.g_GUIColor["90701011"]);
		newNameList[k].SetTextColor(cGUIDesktop.g_GUIColor["90701011"]); 
		newCountryList[k].SetTextColor(cGUIDesktop.g_GUIColor["90701011"]);
		newPowerList[k].SetTextColor(cGUIDesktop.g_GUIColor["90701011"]);
			    
		}
		}
   break;
   }
	}
	
	/// <summary>
	/// Looks up the region name and passes it, with the other values, to the info form, then brings
	/// that form to the front.
	/// </summary>
	public virtual void setPlayerInfoData(string naem,string level,string officer,string alliance,string region, string page,int arena)
	{
		cFormInfo Form =((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormInfo)) as cFormInfo;
		
		// The region string is used as a key under the "raid_name" column.
		string regionstr = main.g_StringTable.GetString(region,"raid_name");
		
		Form.setData(naem , level , officer , alliance,regionstr,page,arena );
		
		Form.ShowToFront();
	}
	
	/// <summary>
	/// Row click. Requests player info by the name in the clicked row, highlights that row and
	/// tells the info form the call came from the ranking tab.
	/// </summary>
	public virtual void getBtnCount(cGUIBase obj)
	{
		ButtonTag = obj.m_iTag;
		
		// The request carries the caption text, so an empty row sends an empty name.
		TcpSocket.MudServerMgr.SPlayerInfo.SendData(this.newNameList[obj.m_iTag].m_strCaption);
		
		// Highlights stay until clearPanelBackground resets them.
		newPanelList[ButtonTag].SetIcon(BtnOnIcon);
		
		cFormInfo Form =((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormInfo)) as cFormInfo;
		
		Form.CallFromRank();
	}
	
	/// <summary>
	/// Resets every row's highlight. It needs CreateData to have run, because the array slots are
	/// empty before that.
	/// </summary>
	public virtual void clearPanelBackground()
	{
		for (int i = 0; i < this.newPanelList.Length; i++)
		{
		newPanelList[i].SetIcon(BtnOffIcon);
		}
	}
	/// <summary>
	/// Builds the tab bar, then shows or hides the Ordeal and Arena buttons by player level and
	/// chooses which list to request.
	/// </summary>
	public override void OnShow (cFormCommon pFormCommon)
	{
		
		
		pFormCommon.AddTab(eFormCommonTab.eTabAchievement);
		pFormCommon.AddTab(eFormCommonTab.eTabHeroIllustration);
		pFormCommon.AddTab(eFormCommonTab.eTabMedal);
		// The ranking tab is added only from level 22, but it is made current either way.
		if (main.g_PlayerProp.iLevel >= 22)
			pFormCommon.AddTab(eFormCommonTab.eTabNewRank);
		
		pFormCommon.SetCurrentTab(eFormCommonTab.eTabNewRank);
		
	   if(main.g_PlayerProp.iLevel >= 75)
			m_BtnOrdeal.Show();
	   else
		    m_BtnOrdeal.Hide();
		
		// The Arena unlock level comes from the string table, not from a constant.
		int ActiveLv = main.g_StringTable.GetInt("ArenaActiveLv","value");
		
		// Below that level the Arena button is hidden and no list is requested at all, and any
		// pending m_bBossWar stays set.
		if(main.g_PlayerProp.iLevel >= ActiveLv)
		{
			m_BtnArena.Show();
			
			// Arena takes priority if both flags are set. Only the flag that was used is cleared.
			if(m_bArena)
			{
				OnArenaBtnClick(null);
				m_bArena = false;
			}
			else if(m_bBossWar)
			{
				OnBossWarBtnClick(null);
				m_bBossWar = false;
			}
			else
			{
				
				// Default Attack page. Unlike OnAttackBtnClick, it does not change the BossWar
				// icon, the messages or the scroll position.
				cleanData();
				m_page = 1;
						
				TcpSocket.MudServerMgr.SInput.SendData("animate 7 1 0");
						
				m_TitlePower.SetCaption(main.g_StringTable.GetMessage("UIRankTitleMessage_0005"));
		
				m_BtnAttack.SetIcon(BtnOnIcon);
				m_BtnPower.SetIcon(BtnOffIcon);
				m_BtnLevel.SetIcon(BtnOffIcon);
				m_BtnOrdeal.SetIcon(BtnOffIcon);
				m_BtnArena.SetIcon(BtnOffIcon);
				
				m_ScrollPanelList.OnReady();
			}
			
		}
		else
			m_BtnArena.Hide();
	}
	
	public override void OnUpdate (bool bVisible)
	{
		
	}
	
	public override void OnPaint (bool bVisible)
	{
		
	}
	
	/// <summary>
	/// Handles a reply whose item 0 is the list of entries and whose item 1 is stored in sno.
	/// </summary>
	public virtual void Log(MudDataMixedArray ary)
	{
        rank_list = null;
        rank_list = ary.GetItem_MIXEDARRAY(0);
		
		// The rows are rebuilt before setData runs, and setData writes into the new arrays.
		CreateData();
		sno = ary.GetItem_INT(1);
		setData();
	}
	
	/// <summary>
	/// Handles a reply where the whole array is the list. sno is set to zero.
	/// </summary>
	public virtual void LogArena(MudDataMixedArray ary)
	{
        rank_list = null;
        rank_list = ary;
		
		CreateData();
		sno = 0;
		setData();
	}
}
