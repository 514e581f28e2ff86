/*
 * Shows a challenge bracket of six player slots sent by the server, with a countdown, connector
 * textures and a champion slot. The GUI builder hands each child control to OnNewComponent, which
 * stores it by ID and tag and attaches click handlers; OnReady then sets the localized captions.
 * ServerSetData stores the round type and deadline, refills the slots from nested server arrays,
 * and then redraws connectors, status text and player icons in that order. OnUpdate turns the
 * stored deadline into a clock each frame. Leaving runs unloadform to restore whatever screen
 * belonged to the area recorded in OnShow, then sends "challenge 7" and hides.
 */
using UnityEngine;
using System.Collections;
using System;
using static TcpSocket;

[Serializable]
public class cFormWarChallenge1 : cGUIForm
{
	/// <summary>
	/// Values are compared with the iType sent to ServerSetData and kept in m_iState; only
	/// eChallengeOver puts a player in the champion slot.
	/// </summary>
	[Serializable]
	public enum eChallengeType
	{
		eChallenge4 = 6,
		eChallenge2 = 7,
		eChallengeOver = 8,
	}

	public cGUILabel[] 				m_labCaption;
	public cGUIPanel 				m_panelTitle;
	public cGUIButton[] 			m_btnFunc;
	public cGUILabel[] 				m_labInfo;
	public cGUILabel 				m_labTime;
	public cGUIPanel[] 				m_panelPlayerBase;
	public cGUIPanel[] 				m_panelTicketBase;
	public cGUIPanel				m_panelchampion;
	public cGUIButton 				m_BtnChat;
	public cGUIPanel[] 				m_panelLine;
	public cGUIPanel[] 				m_panelRow;
	
	public cGUIPanel                m_panelHeroIcon;
	public cGUILabel[]              m_labHeroData;

	/// <summary>
	/// Absolute deadline in Time.realtimeSinceStartup seconds, not a duration; OnUpdate subtracts
	/// the current time from it.
	/// </summary>
	public int					  	m_iTotalTime;
	public int 						m_iSelectPeople = -1;
	/// <summary>
	/// Player ID that the tag-1 button sends as "challenge 4 &lt;id&gt;"; ServerSetData sets it
	/// from the slot matching the active row.
	/// </summary>
	public string 					m_strSelectPeople;
	/// <summary>
	/// Last iType received; SetFormPlayerData reads it to decide whether to fill the champion
	/// panel.
	/// </summary>
	public int  					m_iState;

	public ArrayList 				m_PlayerList = new ArrayList();
	/// <summary>
	/// Six slots filled in pairs (0,1), (2,3), (4,5) from consecutive server list entries; elements
	/// stay null until the first ServerSetData with a player list, which is what the null checks on
	/// slot 0 detect.
	/// </summary>
	public cWarChallengeplayer[] 	m_PlayerArray = new cWarChallengeplayer[6];
	/// <summary>
	/// Winner of the last pair in the list that had a result; it refers to the same object as that
	/// slot.
	/// </summary>
	public cWarChallengeplayer    m_championPlayerArray;
	/// <summary>
	/// Area type captured in OnShow; unloadform uses it to choose which screen to restore.
	/// </summary>
	private int						m_MapArea;
	/// <summary>
	/// Array lengths must cover every m_iTag the layout assigns, since OnNewComponent stores tagged
	/// controls by index and a larger tag would throw.
	/// </summary>
	public cFormWarChallenge1()
	{
		m_labCaption 			= new cGUILabel[4];
		m_btnFunc 				= new cGUIButton[2];
		m_labInfo 				= new cGUILabel[3];

		m_panelPlayerBase		= new cGUIPanel[6];
		m_panelTicketBase 		= new cGUIPanel[4];

		m_panelLine 			= new cGUIPanel[4];
		m_panelRow 				= new cGUIPanel[4];

        m_labHeroData           = new cGUILabel[3];

	}

	/// <summary>
	/// Called for each child control as the form is built; tagged controls share an ID and are told
	/// apart by m_iTag.
	/// </summary>
	public override void OnNewComponent (cGUIBase obj)
	{
		switch (obj.m_ID)
		{
			case "BtnExit" :
			{
				cGUIButton btnExit = (cGUIButton)obj;
				btnExit.m_OnMouseClick = OnExitClick;
				break ;
			}
			case "panelTitle" :
				m_panelTitle = (cGUIPanel)obj;
				break ;
			case "labelCaption" :
				m_labCaption[obj.m_iTag] = (cGUILabel)obj;
				break ;
			case "btnFunc" :
				m_btnFunc[obj.m_iTag] = (cGUIButton)obj;
				// Both function buttons go to OnMouseClick, which uses the button's tag to choose
				// the command.
				m_btnFunc[obj.m_iTag].m_OnMouseClick = btn => OnMouseClick((cGUIButton)btn);
				break ;
			case "LabelInfo" :
				m_labInfo[obj.m_iTag] = (cGUILabel)obj;
				break ;
			case "labelTime" :
				m_labTime = (cGUILabel)obj;
				break ;
			case "playerbase" :
				m_panelPlayerBase[obj.m_iTag] = (cGUIPanel)obj;
				break ;
			case "TicketBase" :
				m_panelTicketBase[obj.m_iTag] = (cGUIPanel)obj;
				break ;
			case "championbase" :
				m_panelchampion = (cGUIPanel)obj;
				break ;
			case "panelRow" :
				m_panelRow[obj.m_iTag] = (cGUIPanel)obj;
				break ;
			case "panelLine" :
				m_panelLine[obj.m_iTag] = (cGUIPanel)obj;
				break ;
			case "BtnChat" :
			{
				m_BtnChat = (cGUIButton)obj;
				m_BtnChat.m_OnMouseClick = OnChatClick;
				break ;
			}
            case "heroIcon":
                m_panelHeroIcon = (cGUIPanel)obj;
                break;
            case "heroData":
                m_labHeroData[obj.m_iTag] = (cGUILabel)obj;
                break;
		}
	}
	/// <summary>
	/// Toggles the chat channel form: shows it in front if hidden, hides it otherwise; nothing
	/// happens if that form isn't registered.
	/// </summary>
	public virtual void OnChatClick (cGUIBase obj)
	{
		cGUIForm form = (cGUIForm)main.g_DesktopGame.GetForm (typeof (cFormChannel));
		if (form != null)
		{
			if (form.IsVisible () == false)
				form.ShowToFront ();
			else form.Hide ();
		}
	}
	/// <summary>
	/// Indexes fixed slots, so every captioned control must already have been wired by
	/// OnNewComponent; OnReady guarantees this by calling it after building.
	/// </summary>
	public override void OnLanguage()
	{
		m_BtnChat.SetCaption (main.g_StringTable.GetMessage ("UIWarChallenge_0020"));
		m_labCaption [0].SetCaption (main.g_StringTable.GetMessage ("UIWarChallenge_0002"));
		m_labCaption [1].SetCaption (main.g_StringTable.GetMessage ("UIWarChallenge_0003"));
		m_labCaption [2].SetCaption (main.g_StringTable.GetMessage ("UIWarChallenge_0004"));
		m_labCaption [3].SetCaption (main.g_StringTable.GetMessage ("UIWarChallenge_0005"));
		
		m_btnFunc [0].SetCaption (main.g_StringTable.GetMessage ("UIWarChallenge_0006"));
		m_btnFunc [1].SetCaption (main.g_StringTable.GetMessage ("UIWarChallenge_0010"));
		
		for (int i = 0; i < 4; i++)
			m_panelTicketBase [i].SetCaption (main.g_StringTable.GetMessage ("UIWarChallenge_0012"));
	}
	public override void OnReady()
	{
		OnLanguage ();
	}
	public override void OnShow ()
	{
		// Recorded at show time so unloadform restores the screen for the area the form was opened
		// from.
		m_MapArea = main.g_PlayerProp.iAreaType;
        SetHeroData();
	}
	public override void OnHide ()
	{
		
	}
	public virtual void OnExitClick (cGUIBase obj)
	{
        unloadform();
		MudServerMgr.SInput.SendData ("challenge 7");
		Hide ();
	}
	/// <summary>
	/// Tag 0 sends a plain "challenge 2"; tag 1 sends "challenge 4" followed by the selected
	/// player's ID.
	/// </summary>
	public virtual void OnMouseClick (cGUIButton obj)
	{
		switch (obj.m_iTag)
		{
			case 0 :
				MudServerMgr.SInput.SendData ("challenge 2");
				break ;
			case 1 :
				if (m_strSelectPeople != string.Empty)
				{
				string str = "challenge 4 " + m_strSelectPeople;
				MudServerMgr.SInput.SendData (str);
				}
				break ;
		}
	}
	public override void OnUpdate ()
	{
		if (IsVisible () == true)
		{
			// Remaining seconds = deadline minus current time, clamped to zero. For example, 3725
			// gives "01:02:05", 125 gives "02:05" and 45 gives "00:45"; hours show only when
			// nonzero.
			int iTotalSec = m_iTotalTime;
			string str = null;
			int iHour, iMin, iSec;
			
			iTotalSec = (int)(iTotalSec - Time.realtimeSinceStartup);
			if (iTotalSec <= 0)
				iTotalSec = 0;
			iHour = iTotalSec/3600;
			iMin = (iTotalSec % 3600) / 60;
			iSec = (iTotalSec % 3600) % 60;
			if (iHour > 0)
			str = iHour.ToString ("00") + ":" + iMin.ToString ("00") + ":" + iSec.ToString ("00");
			else if (iMin > 0)
				str = iMin.ToString ("00") + ":" + iSec.ToString ("00");
			else str = "00:" + iSec.ToString ("00");
			m_labTime.SetCaption (str);
			
		}
		base.OnUpdate ();
	}
	/// <summary>
	/// Expects item 0 = remaining seconds, 1 = info label text, 2 = record index, 3 = active row
	/// (1–4, or 0 for none), 4 = list of pairs. Each pair holds two player arrays (ID, country,
	/// ticket) and a result: 0 means the first lost, 1 means the second lost, anything else means
	/// no loss yet.
	/// </summary>
	public virtual void ServerSetData (int iType, MudDataMixedArray pArryData)
	{
		m_iState = iType;
		// Turns the relative seconds into an absolute deadline, so the countdown keeps running
		// between server updates.
		m_iTotalTime = (int)(pArryData.GetItem_INT (0)+ Time.realtimeSinceStartup);
		string strLable = pArryData.GetItem_STRING (1);
		int iRecord = pArryData.GetItem_INT (2);
		int iActRow = pArryData.GetItem_INT (3);
		// An empty or null label leaves the previous text in place.
		if (!string.IsNullOrEmpty (strLable))
			m_labInfo [0].SetCaption (strLable);
		MudDataMixedArray ListData = pArryData.GetItem_MIXEDARRAY (4);
		if (ListData != null){
			// Fresh objects are created for all six slots each update so values from an earlier
			// bracket don't carry over, even for pairs missing from this list.
			for (int i = 0; i < 6; i++)
					m_PlayerArray[i] = new cWarChallengeplayer();
				
			for(int j = 0; j < ListData.GetCount(); j++)
			{
				MudDataMixedArray PlayerData = ListData.GetItem_MIXEDARRAY (j);
				cWarChallengeplayer PlayerBase = new cWarChallengeplayer();
				if (PlayerData != null)
				{
					MudDataMixedArray PlayerOne = PlayerData.GetItem_MIXEDARRAY (0);
					MudDataMixedArray PlayerTwo = PlayerData.GetItem_MIXEDARRAY (1);
					int win = PlayerData.GetItem_INT (2);
	                
					m_PlayerArray [j * 2].m_iCountry = PlayerOne.GetItem_INT (1);
					m_PlayerArray [j * 2].m_playerID = PlayerOne.GetItem_STRING (0);
					m_PlayerArray [j * 2].m_iTicket = PlayerOne.GetItem_INT (2);
	
					m_PlayerArray [j * 2 + 1].m_iCountry = PlayerTwo.GetItem_INT (1);
					m_PlayerArray [j * 2 + 1].m_playerID = PlayerTwo.GetItem_STRING (0);
					m_PlayerArray [j * 2 + 1].m_iTicket = PlayerTwo.GetItem_INT (2);
					if (win == 0)
					{
						m_PlayerArray[j * 2].m_bLose = true;
						m_PlayerArray[j * 2 + 1].m_bLose = false;
						m_championPlayerArray = m_PlayerArray[j * 2 + 1];
					}
					else if (win == 1)
					{
						m_PlayerArray[j * 2].m_bLose = false;
						m_PlayerArray[j * 2 + 1].m_bLose = true;
						m_championPlayerArray = m_PlayerArray[j * 2];
					}
					else 
					{
						m_PlayerArray[j * 2].m_bLose = false;
						m_PlayerArray[j * 2 + 1].m_bLose = false;
					}
				}
			}
		}
		// Message key is built by appending the number, e.g. iType 7 gives "UIWarTitle_0007"; the
		// record key works the same way.
		string szTitle = "UIWarTitle_000";
		szTitle += (int)(iType);
		m_panelTitle.SetCaption (main.g_StringTable.GetMessage (szTitle));
		
		szTitle = "UIWarRecord_000";
		szTitle += (int)iRecord;
		m_labInfo[2].SetCaption (main.g_StringTable.GetMessage (szTitle));
		
		// Clears only the first four player panels and hides every ticket marker before the active
		// row's marker is shown again; SetFormPlayerData clears all six later.
		for (int i = 0; i < 4; i++)
		{
			m_panelPlayerBase[i].m_ChildList = new UnityScript.Lang.Array();
			m_panelTicketBase[i].Hide ();	
		}
		if (iActRow > 0)
		{
			// Row is 1-based; row 1 shows ticket marker 0 and selects the player in slot 0.
			int iBaseIndex = iActRow - 1;
			m_panelTicketBase[iBaseIndex].Show ();
			m_strSelectPeople = m_PlayerArray[iBaseIndex] != null ? m_PlayerArray[iBaseIndex].m_playerID : string.Empty;
			m_btnFunc[1].Show ();
		}
		else
			m_btnFunc[1].Hide ();
		
		// These run after the slots are filled because they read m_PlayerArray; each returns early
		// while slot 0 is still null.
		CheckLine (iType);
		CheckPlayerState (iType);
		SetFormPlayerData ();
		if (IsVisible () == false)
		ShowToFront ();
	}
	/// <summary>
	/// Rebuilds the icon in each of the six panels from its slot and writes the panel index back
	/// into the player's m_iTag.
	/// </summary>
	public virtual void SetFormPlayerData ()
	{
		if(m_PlayerArray[0] == null)
			return ;
		cWarChallengeplayer player = null;
		for (int j = 0; j < 6; j++)
			m_panelPlayerBase[j].m_ChildList = new UnityScript.Lang.Array();	
		
		for (int i = 0; i < 6; i++)
		{
			player = m_PlayerArray[i];
			cGUIBattlePlayerIcon optionPanel = new cGUIBattlePlayerIcon();
			optionPanel.m_Rect = new Rect(0, 0, m_panelPlayerBase[i].m_Rect.width, m_panelPlayerBase[i].m_Rect.height);
			// OnReady runs before SetPlayerData, with the icon sized to fill its host panel.
			optionPanel.OnReady();
			optionPanel.SetPlayerData(player.m_playerID, player.m_iCountry, player.m_iTicket);
			optionPanel.ShowLose(player.m_bLose);
			m_panelPlayerBase[i].m_ChildList.Add(optionPanel);
			player.m_iTag = i;
		}

		// Only eChallengeOver adds the champion icon; every other state empties the champion
		// panel.
		if(m_iState == 8)
		{
			player = m_championPlayerArray;
			cGUIBattlePlayerIcon optionPanel = new cGUIBattlePlayerIcon();
			optionPanel.m_Rect = new Rect(0, 0, m_panelchampion.m_Rect.width, m_panelchampion.m_Rect.height);
			optionPanel.OnReady();
			optionPanel.SetPlayerData(player.m_playerID, player.m_iCountry, player.m_iTicket);
			
			optionPanel.Showchampion(true);
			m_panelchampion.m_ChildList.Add(optionPanel);
		}
		else m_panelchampion.m_ChildList = new UnityScript.Lang.Array();

		
	}
	/// <summary>
	/// Sets the status line by checking whether the local player's name is in the slots for this
	/// round: 0–3 for eChallenge4, 4–5 for the other two. When found, the key carries the type,
	/// e.g. "UIWarplayer_0006"; otherwise "UIWarplayer_0000" is used. Other types leave the label
	/// unchanged.
	/// </summary>
	public virtual void CheckPlayerState (int iType)
	{
		if(m_PlayerArray[0] == null)
			return;
		int selectId = 0;
		cWarChallengeplayer player = null;
		switch (iType)
		{
			case (int)eChallengeType.eChallenge4:
			{
				for (int i = 0; i < 4; i++)
				{
					player = m_PlayerArray [i] as cWarChallengeplayer;
					if (player.m_playerID == main.g_PlayerProp.PlayerName)
					{
						selectId = 1;
						break ;	
					}
				}
				if (selectId == 1)
				{
					string str = "UIWarplayer_000";
					str += iType;
					m_labInfo [1].SetCaption (main.g_StringTable.GetMessage (str));
				}
				else
					m_labInfo [1].SetCaption (main.g_StringTable.GetMessage ("UIWarplayer_0000"));
				break ;
			}
				
			case (int)eChallengeType.eChallenge2:
			{
				for (int i = 4; i < 6; i++)
				{
					player = m_PlayerArray [i] as cWarChallengeplayer;
					if (player.m_playerID == main.g_PlayerProp.PlayerName)
					{
						selectId = 1;
						break ;
					}
				}
				if (selectId == 1)
				{
					string str = "UIWarplayer_000";
					str += iType;
					m_labInfo [1].SetCaption (main.g_StringTable.GetMessage (str));
				}
				else
					m_labInfo [1].SetCaption (main.g_StringTable.GetMessage ("UIWarplayer_0000"));
				break ;
			}
				
			case (int)eChallengeType.eChallengeOver:
			{
				for (int i = 4; i < 6; i++)
				{
					player = m_PlayerArray [i] as cWarChallengeplayer;
					if (player.m_playerID == main.g_PlayerProp.PlayerName)
					{
						selectId = 1;
						break ;
					}
				}
				if (selectId == 1)
				{
					string str = "UIWarplayer_000";
					str += iType;
					m_labInfo [1].SetCaption (main.g_StringTable.GetMessage (str));
				}
				else
					m_labInfo [1].SetCaption (main.g_StringTable.GetMessage ("UIWarplayer_0000"));
				break ;
			}
		}
	}
	/// <summary>
	/// Chooses connector textures from the loss flags. eChallenge4 resets every line and row to the
	/// plain textures. Later rounds give the "_Y" line texture to the winning side of pairs (0,1)
	/// and (2,3), and in eChallengeOver also the row for pair (4,5): if slot 4 lost, row 3 gets
	/// "_Y", otherwise row 2.
	/// </summary>
	public virtual void CheckLine (int iType)
	{
		bool bCheck = true;
		if(m_PlayerArray[0] == null)
			return ;
		switch (iType)
		{
			case (int)eChallengeType.eChallenge4:
				for (int i = 0; i < 4; i++)
				{
					m_panelLine [i].SetIcon ("Assets/Resources/Interface/Texture/Add055.tga");
					m_panelRow [i].SetIcon ("Assets/Resources/Interface/Texture/Add056.tga");
				}
				break ;
			case (int)eChallengeType.eChallenge2:
			{	
				if (m_PlayerArray [0].m_bLose == bCheck)
				{
					m_panelLine [1].SetIcon ("Assets/Resources/Interface/Texture/Add055_Y.tga");
					m_panelLine [0].SetIcon ("Assets/Resources/Interface/Texture/Add055.tga");
				}
				else
				{
					m_panelLine [0].SetIcon ("Assets/Resources/Interface/Texture/Add055_Y.tga");
					m_panelLine [1].SetIcon ("Assets/Resources/Interface/Texture/Add055.tga");	
				}
				if (m_PlayerArray [2].m_bLose == bCheck)
				{
					m_panelLine [2].SetIcon ("Assets/Resources/Interface/Texture/Add055.tga");
					m_panelLine [3].SetIcon ("Assets/Resources/Interface/Texture/Add055_Y.tga");
				}
				else
				{
					m_panelLine [2].SetIcon ("Assets/Resources/Interface/Texture/Add055_Y.tga");
					m_panelLine [3].SetIcon ("Assets/Resources/Interface/Texture/Add055.tga");
				}
				m_panelRow [0].SetIcon ("Assets/Resources/Interface/Texture/Add056_Y.tga");
				m_panelRow [1].SetIcon ("Assets/Resources/Interface/Texture/Add056_Y.tga");
				break ;
			}
				
			case (int)eChallengeType.eChallengeOver:
			{
				if (m_PlayerArray [0].m_bLose == bCheck)
				{
					m_panelLine [1].SetIcon ("Assets/Resources/Interface/Texture/Add055_Y.tga");
					m_panelLine [0].SetIcon ("Assets/Resources/Interface/Texture/Add055.tga");
				}
				else
				{
					m_panelLine [0].SetIcon ("Assets/Resources/Interface/Texture/Add055_Y.tga");
					m_panelLine [1].SetIcon ("Assets/Resources/Interface/Texture/Add055.tga");	
				}
				if (m_PlayerArray [2].m_bLose == bCheck)
				{
					m_panelLine [2].SetIcon ("Assets/Resources/Interface/Texture/Add055.tga");
					m_panelLine [3].SetIcon ("Assets/Resources/Interface/Texture/Add055_Y.tga");
				}
				else
				{
					m_panelLine [2].SetIcon ("Assets/Resources/Interface/Texture/Add055_Y.tga");
					m_panelLine [3].SetIcon ("Assets/Resources/Interface/Texture/Add055.tga");
				}
				if (m_PlayerArray [4].m_bLose == bCheck)
				{
					m_panelRow [2].SetIcon ("Assets/Resources/Interface/Texture/Add056.tga");
					m_panelRow [3].SetIcon ("Assets/Resources/Interface/Texture/Add056_Y.tga");
				}
				else
				{
					m_panelRow [2].SetIcon ("Assets/Resources/Interface/Texture/Add056_Y.tga");
					m_panelRow [3].SetIcon ("Assets/Resources/Interface/Texture/Add056.tga");
				}

				m_panelRow [0].SetIcon ("Assets/Resources/Interface/Texture/Add056_Y.tga");
				m_panelRow [1].SetIcon ("Assets/Resources/Interface/Texture/Add056_Y.tga");
				break ;
			}
		}
	}
	/// <summary>
	/// Restores the screen beneath the form according to m_MapArea: area 6 sends a recall message
	/// and turns the city display back on, areas 4 and 7 bring the main top and bottom forms
	/// forward, and any other nonzero area turns the 2D map display back on. Area 0 does nothing.
	/// </summary>
	public virtual void unloadform()
	{
        
		object obj = null;
		if (m_MapArea == 6)
		{
			
            MudServerMgr.SRecall.SendData(11805,0,0);
			main.g_CityManager.SwitchDisplay(true);
			
		}
		else if (m_MapArea == 4)
		{
			obj = main.g_DesktopGame.GetForm(typeof(cFormMainTop));
			(obj as cFormMainTop).ShowToFront();
			
			obj = main.g_DesktopGame.GetForm(typeof(cFormMainBottom));
			(obj as cFormMainBottom).ShowToFront();
		}
		else if (main.g_PlayerProp.iAreaType == 5)
		{
			main.g_DesktopGame.GetForm(typeof(cFormMainBottom)).ShowToFront();
			
			cGUIForm form1 = (cGUIForm)main.g_DesktopGame.GetForm(typeof(cFormRaid01));
			cGUIForm form2 = (cGUIForm)main.g_DesktopGame.GetForm(typeof(cFormRaid02));	
			
			// Raid forms are switched only when the second raid form exists; the bottom bar is
			// brought forward either way.
			if (form2 != null)
			{	
				(main.g_DesktopGame.GetForm(typeof(cFormRaid01)) as cFormRaid01).Hide();
				(main.g_DesktopGame.GetForm(typeof(cFormRaid03)) as cFormRaid03).Hide();
				
				(form1 as cFormRaid01).SetBackGround();
				
				(form2 as cFormRaid02).ShowToFront();		
			}
			
        }
        else if (m_MapArea == 7)
        {
            obj = main.g_DesktopGame.GetForm(typeof(cFormMainTop));
            (obj as cFormMainTop).ShowToFront();

            obj = main.g_DesktopGame.GetForm(typeof(cFormMainBottom));
            (obj as cFormMainBottom).ShowToFront();
			
        }
		else if (m_MapArea != 0)
			main.g_2DMapManager.SwitchMapDisplay(true);		
	}
    /// <summary>
    /// Shows the main hero's icon, name and two values built from the first three personal
    /// equipment slots. Items of main type 801, 802 or 803 add their "main_attr_base" table value
    /// to the first, second or third total.
    /// </summary>
    public virtual void SetHeroData()
    {
        cHero pMainHero = main.g_PlayerProp.GetHero(main.g_PlayerProp.m_iMainHeroID);

        cEquipItem pItem = null;
        int iItemID = 0;
        int[] attrData = new int[3];

        if (main.g_PlayerProp != null)
        {
			// Icon path is the texture folder plus the "icon" integer looked up under the hero's
			// ID.
			string str = "Assets/Resources/Interface/Texture/" + main.g_StringTable.GetInt(main.g_PlayerProp.m_iMainHeroID.ToString(), "icon");
            m_panelHeroIcon.SetIcon(str);
        }

        for (int iPos = 0; iPos < 3; iPos++)
        {
            pItem = main.g_PlayerProp.m_PersonalEquipArray[iPos];
            if (pItem != null)
            {
                int iMainType = pItem.GetItemMainType();

                if (iMainType == 801)
                {
                    iItemID = main.g_StringTable.GetInt(pItem.m_iItemID.ToString(), "main_attr_base");

                    attrData[0] = attrData[0] + iItemID;
                }
                else if (iMainType == 802)
                {
                    iItemID = main.g_StringTable.GetInt(pItem.m_iItemID.ToString(), "main_attr_base");

                    attrData[1] = attrData[1] + iItemID;
                }
                else if (iMainType == 803)
                {
                    iItemID = main.g_StringTable.GetInt(pItem.m_iItemID.ToString(), "main_attr_base");

                    attrData[2] = attrData[2] + iItemID;
                }
            }
        }

        // Tactics is divided by 100 with integer division. For example, an 801 item with base 20
        // and tactics 350 give 20 + 3 = 23, and an 803 item with base 5 then makes the second
        // label 23 × 100 + 5 = 2305.
        attrData[0] = attrData[0] + pMainHero.m_iTactics / 100;
        m_labHeroData[0].SetCaption(attrData[0].ToString());

        attrData[2] = attrData[0] * 100 + attrData[2];
        m_labHeroData[1].SetCaption(attrData[2].ToString());

        m_labHeroData[2].SetCaption(pMainHero.m_szName);

    }
}
/// <summary>
/// Plain data holder with a player ID, country and tag; it has no behavior of its own.
/// </summary>
[Serializable]
public class cWarChallengeplayer32To8
{
	public string	m_playerID;
	public int		m_iCountry;
	public int      m_iTag;
	
	public cWarChallengeplayer32To8()
	{
	}
}
