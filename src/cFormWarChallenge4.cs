/*
 * Shows an eight-slot challenge board where the player can pick an opponent to challenge, with a
 * countdown and the main hero's stats. ServerSetData parses each update into m_PlayerList, clears
 * every slot, and sets the ticket marker and challenge-button state. It then places player i in
 * slot panel i and labels the player's own status. Clicking an icon stores its player ID in
 * m_strSelectPeople. The challenge button checks the selection and crystal balance, then opens a
 * multi-use popup whose callback, OnBuySelected, sends the challenge command.
 */
using System;

[Serializable]
public class cFormWarChallenge4 : cGUIForm
{
	public cGUILabel[] m_labCaption = new cGUILabel[4];
	public cGUIPanel m_panelTitle;
	public cGUIButton[] m_btnFunc = new cGUIButton[2];
	public cGUILabel[] m_labInfo = new cGUILabel[3];
	/// <summary>
	/// Both labels receive the same countdown text each frame.
	/// </summary>
	public cGUILabel[] m_labTime = new cGUILabel[2];
	/// <summary>
	/// One panel per slot, indexed 0..7; each holds at most one icon, as its first child.
	/// </summary>
	public cGUIPanel[] m_panelPlayerBase = new cGUIPanel[8];
	/// <summary>
	/// Per-slot ticket markers; ServerSetData hides them all and then shows at most the one the
	/// server names.
	/// </summary>
	public cGUIPanel[] m_panelTicketBase = new cGUIPanel[8];
	public cGUIPanel m_ChallengeTimeBase;
	public cGUIPanel m_panelHeroIcon;
	public cGUILabel[] m_labHeroData = new cGUILabel[3];
	public System.Collections.ArrayList m_PlayerList = new System.Collections.ArrayList();
	/// <summary>
	/// Absolute deadline in realtimeSinceStartup seconds, set from the server's remaining time.
	/// </summary>
	public int m_iTotalTime;
	public cGUIButton m_BtnChat;
	/// <summary>
	/// ID of the clicked player. System.String.Empty means no selection, and OnShow and OnHide
	/// reset it to that.
	/// </summary>
	public System.String m_strSelectPeople;
	private int m_MapArea;
	
	[Serializable]
	public enum eConsant
	{
		/// <summary>
		/// Number of slot panels; the loops over ticket and player panels rely on all eight being
		/// wired.
		/// </summary>
		ePalyerMax = 8,
	}
	
	/// <summary>
	/// Binds children by m_ID, storing arrayed ones at their m_iTag; tags must stay below each
	/// array's length (4, 2, 3, 2, 8, 8 and 3 in field order).
	/// </summary>
	public override void  OnNewComponent(cGUIBase obj)
	{
		string objID = obj.m_ID;
		if (objID == "BtnExit")
		{
			cGUIButton btn = obj as cGUIButton;
			btn.m_OnMouseClick = OnExitClick;
		}
		else if (objID == "panelTitle")
		{
			m_panelTitle = obj as cGUIPanel;
		}
		else if (objID == "labelCaption")
		{
			m_labCaption[obj.m_iTag] = obj as cGUILabel;
		}
		else if (objID == "btnFunc")
		{
			m_btnFunc[obj.m_iTag] = obj as cGUIButton;
			m_btnFunc[obj.m_iTag].m_OnMouseClick = delegate (cGUIBase sender) { OnMouseClick(sender as cGUIButton); };
		}
		else if (objID == "LabelInfo")
		{
			m_labInfo[obj.m_iTag] = obj as cGUILabel;
		}
		else if (objID == "labelTime")
		{
			m_labTime[obj.m_iTag] = obj as cGUILabel;
		}
		else if (objID == "playerbase")
		{
			m_panelPlayerBase[obj.m_iTag] = obj as cGUIPanel;
		}
		else if (objID == "TicketBase")
		{
			m_panelTicketBase[obj.m_iTag] = obj as cGUIPanel;
		}
		else if (objID == "CDBase")
		{
			m_ChallengeTimeBase = obj as cGUIPanel;
		}
		else if (objID == "BtnChat")
		{
			m_BtnChat = obj as cGUIButton;
			m_BtnChat.m_OnMouseClick = OnChatClick;
		}
		else if (objID == "heroIcon")
		{
			m_panelHeroIcon = obj as cGUIPanel;
		}
		else if (objID == "heroData")
		{
			m_labHeroData[obj.m_iTag] = obj as cGUILabel;
		}
	}
	
	/// <summary>
	/// Toggles the channel form's visibility, and does nothing if the desktop has no such form.
	/// </summary>
	public virtual void  OnChatClick(cGUIBase obj)
	{
		cGUIForm channeform = ((cGUIDesktop) main.g_DesktopGame).GetForm(typeof(cFormChannel));
		if (channeform != null)
		{
			if (!channeform.IsVisible())
			{
				channeform.ShowToFront();
			}
			else
			{
				channeform.Hide();
			}
		}
	}
	
	/// <summary>
	/// Also captions all eight ticket panels, so each one must exist before OnReady.
	/// </summary>
	public override void  OnLanguage()
	{
		m_BtnChat.SetCaption(main.g_StringTable.GetMessage("UIWarChallenge_0020"));
		
		m_labCaption[0].SetCaption(main.g_StringTable.GetMessage("UIWarChallenge_0002"));
		m_labCaption[1].SetCaption(main.g_StringTable.GetMessage("UIWarChallenge_0003"));
		m_labCaption[2].SetCaption(main.g_StringTable.GetMessage("UIWarChallenge_0004"));
		m_labCaption[3].SetCaption(main.g_StringTable.GetMessage("UIWarChallenge_0005"));
		
		m_btnFunc[0].SetCaption(main.g_StringTable.GetMessage("UIWarChallenge_0006"));
		m_btnFunc[1].SetCaption(main.g_StringTable.GetMessage("UIWarChallenge_0009"));
		
		for (int count = 0; count < (int) eConsant.ePalyerMax; count++)
		{
			m_panelTicketBase[count].SetCaption(main.g_StringTable.GetMessage("UIWarChallenge_0012"));
		}
	}
	
	public override void  OnReady()
	{
		OnLanguage();
	}
	
	public override void  OnShow()
	{
		m_MapArea = main.g_PlayerProp.iAreaType;
		m_strSelectPeople = System.String.Empty;
		SetHeroData();
	}
	
	/// <summary>
	/// Drops each slot's icon so the hidden form keeps no stale players.
	/// </summary>
	public override void  OnHide()
	{
		for (int i = 0; i < (int) eConsant.ePalyerMax; i++)
		{
			m_panelPlayerBase[i].m_ChildList = new UnityScript.Lang.Array();
		}
		m_strSelectPeople = System.String.Empty;
	}
	
	/// <summary>
	/// Creates one icon per player in the matching slot panel, sized to the panel with origin 0,0;
	/// a ninth player would index past m_panelPlayerBase. Icons are appended, so callers must clear
	/// the slots first, as ServerSetData does.
	/// </summary>
	public virtual void  SetFormPlayerData()
	{
		int Count = m_PlayerList.Count;
		cWarChallengeplayer info = null;
		
		for (int i = 0; i < Count; i++)
		{
			info = m_PlayerList[i] as cWarChallengeplayer;
			
			cGUIBattlePlayerIcon icon = new cGUIBattlePlayerIcon();
			icon.m_Rect = new UnityEngine.Rect(0, 0, m_panelPlayerBase[i].m_Rect.width, m_panelPlayerBase[i].m_Rect.height);
			icon.OnReady();
			icon.SetPlayerData(info.m_playerID, info.m_iCountry, info.m_iTicket);
			icon.m_OnMouseClick = MouseIconClick;
			// The icon tag indexes m_PlayerList, which MouseIconClick uses to look up the clicked
			// player.
			icon.m_iTag = i;
			m_panelPlayerBase[i].m_ChildList.Add(icon);
			
			info.m_iTag = i;
		}
	}
	
	/// <summary>
	/// Deselects the first icon of each filled slot, selects the clicked one and remembers its
	/// player ID for the challenge button.
	/// </summary>
	public virtual void  MouseIconClick(cGUIBase obj)
	{
		cGUIBattlePlayerIcon icon = null;
		for (int i = 0; i < (int) eConsant.ePalyerMax; i++)
		{
			if (m_panelPlayerBase[i].m_ChildList.Count > 0)
			{
				icon = m_panelPlayerBase[i].m_ChildList[0] as cGUIBattlePlayerIcon;
				icon.ShowSelect(false);
			}
		}
		
		icon = obj as cGUIBattlePlayerIcon;
		icon.ShowSelect(true);
		
		cWarChallengeplayer info = null;
		info = m_PlayerList[obj.m_iTag] as cWarChallengeplayer;
		
		m_strSelectPeople = info.m_playerID;
	}
	
	public virtual void  OnExitClick(cGUIBase obj)
	{
		unloadform();
		TcpSocket.MudServerMgr.SInput.SendData("challenge 7");
		Hide();
	}
	
	public virtual void  OnMouseClick(cGUIButton obj)
	{
		// Unity objects convert to false when null or destroyed, so clicks are ignored once the
		// desktop is gone.
		if (!(UnityEngine.Object) main.g_DesktopGame)
		{
			return ;
		}
		
		cFormMultiUse multiUseForm = ((cGUIDesktop) main.g_DesktopGame).GetForm(typeof(cFormMultiUse)) as cFormMultiUse;
		
		cGUIForm SysVim = ((cGUIDesktop) main.g_DesktopGame).GetForm(typeof(cFormSysVIM));
		if (SysVim == null)
		{
			return ;
		}
		
		System.String vimStr = null;
		int iTag = obj.m_iTag;
		if (iTag == 0)
		{
			TcpSocket.MudServerMgr.SInput.SendData("challenge 2");
		}
		else if (iTag == 1)
		{
			// With no selection, a table string is shown through the system form instead of the
			// popup.
			if (m_strSelectPeople == System.String.Empty)
			{
				vimStr = main.g_StringTable.GetString("12741037", "string_content");
				(SysVim as cFormSysVIM).Parse(vimStr);
			}
			else
			{
				// Below 5000 crystals, AskLevy is called and this form hides instead of opening
				// the popup.
				if (main.g_PlayerProp.iResCrystal < 5000)
				{
					main.g_PlayerProp.AskLevy();
					Hide();
					return ;
				}
				
				// The popup reports the chosen option through OnBuySelected.
				multiUseForm.m_OnSelected = OnBuySelected;
				multiUseForm.SetContent(main.g_StringTable.GetMessage("formBank_0006"), main.g_StringTable.GetMessage("UIWarChallenge_0013"));
				multiUseForm.Popup();
			}
		}
	}
	
	/// <summary>
	/// Sends "challenge 3 " followed by the selected ID only when option 0 is chosen. The selection
	/// is checked again in case it was cleared after the popup opened.
	/// </summary>
	public virtual void  OnBuySelected(int index)
	{
		if (index == 0 && m_strSelectPeople != System.String.Empty)
		{
			System.String Sendstr = "challenge 3 " + m_strSelectPeople;
			TcpSocket.MudServerMgr.SInput.SendData(Sendstr);
		}
	}
	
	/// <summary>
	/// Payload: item 0 is seconds remaining, 1 optional info label, 2 a record code, 3 a ticket
	/// slot number, and 4 the players, each with ID at 0, country at 1 and ticket at 2. A null
	/// player array keeps the previous m_PlayerList, which is still redrawn below.
	/// </summary>
	public virtual void  ServerSetData(int iType, MudDataMixedArray pArryData)
	{
		m_iTotalTime = (int) (pArryData.GetItem_INT(0) + UnityEngine.Time.realtimeSinceStartup);
		System.String labelName = pArryData.GetItem_STRING(1);
		int record = pArryData.GetItem_INT(2);
		int iNoticket = pArryData.GetItem_INT(3);
		
		if (!System.String.IsNullOrEmpty(labelName))
		{
			m_labInfo[0].SetCaption(labelName);
		}
		
		MudDataMixedArray msgData = pArryData.GetItem_MIXEDARRAY(4);
		
		if (msgData != null)
		{
			m_PlayerList = new System.Collections.ArrayList();
			
			for (int i = 0; i < msgData.GetCount(); i++)
			{
				MudDataMixedArray msgTreeeData = msgData.GetItem_MIXEDARRAY(i);
				cWarChallengeplayer player = new cWarChallengeplayer();
				
				player.m_iCountry = msgTreeeData.GetItem_INT(1);
				player.m_playerID = msgTreeeData.GetItem_STRING(0);
				player.m_iTicket = msgTreeeData.GetItem_INT(2);
				m_PlayerList.Add(player);
			}
		}
		
		System.String showtxt = "UIWarTitle_000";
		showtxt += iType;
		m_panelTitle.SetCaption(main.g_StringTable.GetMessage(showtxt));
		showtxt = "UIWarRecord_000" + record;
		m_labInfo[2].SetCaption(main.g_StringTable.GetMessage(showtxt));
		
		// Every slot is cleared and every ticket marker hidden before redrawing, because
		// SetFormPlayerData only appends.
		for (int i = 0; i < (int) eConsant.ePalyerMax; i++)
		{
			m_panelPlayerBase[i].m_ChildList = new UnityScript.Lang.Array();
			m_panelTicketBase[i].Hide();
		}
		
		// Positive values are 1-based slots: 3 shows ticket panel 2 and disables the challenge
		// button. Zero shows and enables the button along with the timer base; a negative value
		// hides both.
		if (iNoticket > 0)
		{
			int index = iNoticket - 1;
			m_panelTicketBase[index].Show();
			m_btnFunc[1].m_bEnabled = false;
			m_ChallengeTimeBase.Hide();
		}
		else if (iNoticket == 0)
		{
			m_btnFunc[1].Show();
			m_btnFunc[1].m_bEnabled = true;
			m_ChallengeTimeBase.Show();
		}
		else
		{
			m_btnFunc[1].Hide();
			m_ChallengeTimeBase.Hide();
		}
		
		SetFormPlayerData();
		CheckPlayerState();
		
		if (!IsVisible())
		{
			ShowToFront();
		}
	}
	
	public override void  OnUpdate()
	{
		if (IsVisible())
		{
			int iTime = m_iTotalTime;
			System.String showString = null;
			int iHour;
			iHour = default(int);
			int iMinute;
			iMinute = default(int);
			int iSecond;
			iSecond = default(int);
			// Remaining seconds are the deadline minus now, clamped at zero. The text is
			// "hh:mm:ss" from one hour up and "mm:ss" below, so 65 seconds shows "01:05".
			iTime = (int) (iTime - UnityEngine.Time.realtimeSinceStartup);
			if (iTime <= 0)
			{
				iTime = 0;
			}
			iHour = iTime / 3600;
			iMinute = iTime % 3600 / 60;
			iSecond = iTime % 3600 % 60;
			if (iHour > 0)
			{
				showString = showString + iHour.ToString("00") + ":" + iMinute.ToString("00") + ":" + iSecond.ToString("00");
			}
			else if (iMinute > 0)
			{
				showString = showString + iMinute.ToString("00") + ":" + iSecond.ToString("00");
			}
			else
			{
				showString = showString + "00:" + iSecond.ToString("00");
			}
			
			m_labTime[0].SetCaption(showString);
			m_labTime[1].SetCaption(showString);
		}
		
		base.OnUpdate();
	}
	
	/// <summary>
	/// Shows "UIWarplayer_0005" when the local player's name is in m_PlayerList, otherwise
	/// "UIWarplayer_0000".
	/// </summary>
	public virtual void  CheckPlayerState()
	{
		int check = 0;
		
		int Count = m_PlayerList.Count;
		
		cWarChallengeplayer info = null;
		
		for (int i = 0; i < Count; i++)
		{
			info = m_PlayerList[i] as cWarChallengeplayer;
			
			if (info.m_playerID == main.g_PlayerProp.PlayerName)
			{
				check = 1;
				break;
			}
		}
		
		if (check == 1)
		{
			m_labInfo[1].SetCaption(main.g_StringTable.GetMessage("UIWarplayer_0005"));
		}
		else
		{
			m_labInfo[1].SetCaption(main.g_StringTable.GetMessage("UIWarplayer_0000"));
		}
	}
	
	/// <summary>
	/// Restores the display behind the form by the area type captured in OnShow. The area-5 test
	/// reads the live iAreaType, and area 0 restores nothing.
	/// </summary>
	public virtual void  unloadform()
	{
		System.Object Desktop = null;
		if (m_MapArea == 6)
		{
			TcpSocket.MudServerMgr.SRecall.SendData(11805, 0, 0);
			main.g_CityManager.SwitchDisplay(true);
		}
		else if (m_MapArea == 4)
		{
			Desktop = ((cGUIDesktop) main.g_DesktopGame).GetForm(typeof(cFormMainTop));
			(Desktop as cFormMainTop).ShowToFront();
			Desktop = ((cGUIDesktop) main.g_DesktopGame).GetForm(typeof(cFormMainBottom));
			(Desktop as cFormMainBottom).ShowToFront();
		}
		else if (main.g_PlayerProp.iAreaType == 5)
		{
			((cFormMainBottom) ((cGUIDesktop) main.g_DesktopGame).GetForm(typeof(cFormMainBottom))).ShowToFront();
			cGUIForm raidForm1 = ((cGUIDesktop) main.g_DesktopGame).GetForm(typeof(cFormRaid01));
			cGUIForm raidForm2 = ((cGUIDesktop) main.g_DesktopGame).GetForm(typeof(cFormRaid02));
			
			if (raidForm2 != null)
			{
				((cFormRaid01) ((cGUIDesktop) main.g_DesktopGame).GetForm(typeof(cFormRaid01))).Hide();
				((cFormRaid03) ((cGUIDesktop) main.g_DesktopGame).GetForm(typeof(cFormRaid03))).Hide();
				(raidForm1 as cFormRaid01).SetBackGround();
				(raidForm2 as cFormRaid02).ShowToFront();
			}
		}
		else if (m_MapArea == 7)
		{
			Desktop = ((cGUIDesktop) main.g_DesktopGame).GetForm(typeof(cFormMainTop));
			(Desktop as cFormMainTop).ShowToFront();
			Desktop = ((cGUIDesktop) main.g_DesktopGame).GetForm(typeof(cFormMainBottom));
			(Desktop as cFormMainBottom).ShowToFront();
		}
		else if (m_MapArea != 0)
		{
			main.g_2DMapManager.SwitchMapDisplay(true);
		}
	}
	
	/// <summary>
	/// Fills the hero panel by summing equipment base values by main type 801, 802 and 803 over the
	/// first three slots. Label 0 is the 801 sum plus tactics / 100, label 1 is label 0 × 100 plus
	/// the 803 sum, and label 2 is the hero's name. Example: tactics 899 with no items shows 8 and
	/// 800.
	/// </summary>
	public virtual void  SetHeroData()
	{
		cHero hero = main.g_PlayerProp.GetHero(main.g_PlayerProp.m_iMainHeroID);
		cEquipItem item = null;
		int temp = 0;
		int[] sum = new int[3];
		
		if (main.g_PlayerProp != null)
		{
			System.String temps = "Assets/Resources/Interface/Texture/" + main.g_StringTable.GetInt(main.g_PlayerProp.m_iMainHeroID.ToString(), "icon");
			m_panelHeroIcon.SetIcon(temps);
		}
		
		for (int i = 0; i < 3; i++)
		{
			item = main.g_PlayerProp.m_PersonalEquipArray[i];
			
			if (item != null)
			{
				int type = item.GetItemMainType();
				if (type == 801)
				{
					temp = main.g_StringTable.GetInt(item.m_iItemID.ToString(), "main_attr_base");
					sum[0] = sum[0] + temp;
				}
				else if (type == 802)
				{
					temp = main.g_StringTable.GetInt(item.m_iItemID.ToString(), "main_attr_base");
					sum[1] = sum[1] + temp;
				}
				else if (type == 803)
				{
					temp = main.g_StringTable.GetInt(item.m_iItemID.ToString(), "main_attr_base");
					sum[2] = sum[2] + temp;
				}
			}
		}
		
		sum[0] = sum[0] + hero.m_iTactics / 100;
		m_labHeroData[0].SetCaption(sum[0].ToString());
		
		sum[2] = sum[0] * 100 + sum[2];
		m_labHeroData[1].SetCaption(sum[2].ToString());
		
		m_labHeroData[2].SetCaption(hero.m_szName);
	}
}
