/*
 * Displays a roster of challenge players in a scrolling grid, with a countdown and the local
 * player's main hero stats. ServerSetData parses each server update into m_PlayerListNew and
 * labels the player's own status. SetLoserData then either lays out a first roster directly, or
 * strips survivors from m_PlayerListOld so that only players missing from the new roster remain
 * there. OnUpdate runs a small state machine: eBreakIcon marks those leftover icons as broken and
 * waits more than three seconds, then eSortOut calls SortData to rebuild the grid from the new
 * roster. OnHide resets the stage and both lists, so the next update counts as a first roster.
 */
using System;

[Serializable]
public class cFormWarChallenge32To8 : cGUIForm
{
	/// <summary>
	/// Caption labels indexed by component tag 0..3; OnLanguage fills all four, so every slot must
	/// be wired before OnReady.
	/// </summary>
	public cGUILabel[] m_labCaption = new cGUILabel[4];
	public cGUIPanel m_panelTitle;
	public cGUIButton[] m_btnFunc = new cGUIButton[2];
	public System.Collections.ArrayList m_PlayerList = new System.Collections.ArrayList();
	public cGUILabel[] m_labInfo = new cGUILabel[3];
	public cGUILabel m_labTime;
	public cGUIScrollPanel m_SP;
	public cGUIPanel m_panelHeroIcon;
	public cGUILabel[] m_labHeroData = new cGUILabel[3];
	/// <summary>
	/// Players currently drawn in the grid, where each entry's m_iTag is its icon index in m_SP.
	/// After SetLoserData with an existing roster, it holds only the players missing from the new
	/// roster.
	/// </summary>
	public System.Collections.ArrayList m_PlayerListOld = new System.Collections.ArrayList();
	/// <summary>
	/// Roster from the latest server update, waiting to be merged into m_PlayerListOld by SortData
	/// or SetLoserData.
	/// </summary>
	public System.Collections.ArrayList m_PlayerListNew = new System.Collections.ArrayList();
	/// <summary>
	/// Whole-second realtime stamp of the last roster change; eBreakIcon waits until more than 3
	/// seconds have passed since it.
	/// </summary>
	public int m_iTimeNow;
	public int m_iStage = 0;
	public int m_iChallengeType = 0;
	public cGUIButton m_BtnChat;
	/// <summary>
	/// Absolute deadline in realtimeSinceStartup seconds, not a duration; OnUpdate subtracts the
	/// current time to get the remaining seconds.
	/// </summary>
	public int m_iTotalTime;
	/// <summary>
	/// Area type captured in OnShow, so unloadform branches on the area the form was opened from
	/// even if the area changes meanwhile.
	/// </summary>
	private int m_MapArea;
	
	[Serializable]
	public enum eChallengeType
	{
		eNerverOpen = 0,
		eChallenge32 = 2,
		eChallenge16 = 3,
		eChallenge8 = 4,
	}
	
	[Serializable]
	public enum eStage
	{
		eShowIcon = 0,
		eBreakIcon = 1,
		eSortOut = 2,
	}
	
	/// <summary>
	/// Binds each child component by its m_ID. Arrayed components are stored at their m_iTag, and a
	/// tag beyond the array length throws IndexOutOfRangeException.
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
			// The lambda casts the sender so both function buttons share OnMouseClick, which
			// dispatches on the button's tag.
			m_btnFunc[obj.m_iTag].m_OnMouseClick = delegate (cGUIBase sender) { OnMouseClick(sender as cGUIButton); };
		}
		else if (objID == "LabelInfo")
		{
			m_labInfo[obj.m_iTag] = obj as cGUILabel;
		}
		else if (objID == "labelTime")
		{
			m_labTime = obj as cGUILabel;
		}
		else if (objID == "ScrollPanel")
		{
			m_SP = obj as cGUIScrollPanel;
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
	/// Toggles the channel form: shows it in front if hidden, hides it if visible, and does nothing
	/// when the desktop has no such form.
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
	
	public override void  OnLanguage()
	{
		m_BtnChat.SetCaption(main.g_StringTable.GetMessage("UIWarChallenge_0020"));
		m_labCaption[0].SetCaption(main.g_StringTable.GetMessage("UIWarChallenge_0002"));
		m_labCaption[1].SetCaption(main.g_StringTable.GetMessage("UIWarChallenge_0003"));
		m_labCaption[2].SetCaption(main.g_StringTable.GetMessage("UIWarChallenge_0004"));
		m_labCaption[3].SetCaption(main.g_StringTable.GetMessage("UIWarChallenge_0005"));
		m_btnFunc[0].SetCaption(main.g_StringTable.GetMessage("UIWarChallenge_0006"));
		m_btnFunc[1].SetCaption(main.g_StringTable.GetMessage("UIWarChallenge_0007"));
	}
	
	public override void  OnReady()
	{
		OnLanguage();
	}
	
	public override void  OnShow()
	{
		// Captured here rather than read at exit time, because unloadform branches on it.
		m_MapArea = main.g_PlayerProp.iAreaType;
		SetHeroData();
	}
	
	/// <summary>
	/// Returning to eShowIcon with empty lists makes the next ServerSetData take SetLoserData's
	/// first-roster branch.
	/// </summary>
	public override void  OnHide()
	{
		m_iChallengeType = 0;
		m_iStage = (int) eStage.eShowIcon;
		m_PlayerListOld = new System.Collections.ArrayList();
		m_PlayerListNew = new System.Collections.ArrayList();
	}
	
	public virtual void  OnExitClick(cGUIBase obj)
	{
		// Desktop forms are restored before the server is told and before this form hides.
		unloadform();
		TcpSocket.MudServerMgr.SInput.SendData("challenge 7");
		Hide();
	}
	
	public virtual void  OnMouseClick(cGUIButton obj)
	{
		int iTag = obj.m_iTag;
		if (iTag == 0)
		{
			TcpSocket.MudServerMgr.SInput.SendData("challenge 2");
		}
		else if (iTag == 1)
		{
		}
	}
	
	/// <summary>
	/// Rebuilds the scroll panel's icons from m_PlayerListOld, four per row in 210x80 cells with
	/// 4-pixel gaps, then scales them to the desktop. Example: index 5 lands at column 1, row 1, so
	/// x = 222 and y = 92 before scaling.
	/// </summary>
	public virtual void  SetFormPlayerData()
	{
		int Count = m_PlayerListOld.Count;
		cWarChallengeplayer32To8 info = null;
		
		m_SP.m_ChildList = new UnityScript.Lang.Array();
		for (int i = 0; i < Count; i++)
		{
			info = m_PlayerListOld[i] as cWarChallengeplayer32To8;
			cGUIBattlePlayerIcon icon = new cGUIBattlePlayerIcon();
			
			UnityEngine.Rect rect = new UnityEngine.Rect(i % 4 * 214 + 8, i / 4 * 84 + 8, 210, 80);
			rect = ((cGUIDesktop) main.g_DesktopGame).GetScaleRect(rect);
			
			icon.m_Rect = rect;
			icon.OnReady();
			icon.SetPlayerData(info.m_playerID, info.m_iCountry, 0);
			m_SP.m_ChildList.Add(icon);
			
			// Records the icon index so eBreakIcon can still find this player's icon after other
			// entries are removed from the list.
			info.m_iTag = i;
		}
		m_SP.OnReady();
	}
	
	public override void  OnUpdate()
	{
		if (IsVisible())
		{
			switch (m_iStage)
			{
				case (int) eStage.eBreakIcon:
					int Count = m_PlayerListOld.Count;
					cWarChallengeplayer32To8 info = null;
					int i = 0;
					// Empties the whole list in one frame, breaking the icon of every remaining
					// player, that is, every player eliminated this round; the stamp is refreshed
					// on each removal.
					while (m_PlayerListOld.Count > 0)
					{
						info = m_PlayerListOld[0] as cWarChallengeplayer32To8;
						cGUIBattlePlayerIcon icon = m_SP.m_ChildList[info.m_iTag] as cGUIBattlePlayerIcon;
						icon.ShowBreakIcon(1);
						i++;
						m_iTimeNow = (int) UnityEngine.Time.realtimeSinceStartup;
						m_PlayerListOld.RemoveAt(0);
					}
					
					// Stays in eBreakIcon until more than 3 seconds have elapsed since the stamp,
					// so the broken icons stay visible before the grid is rebuilt.
					if (m_PlayerListOld.Count == 0 && !(UnityEngine.Time.realtimeSinceStartup - m_iTimeNow <= 3))
					{
						m_iStage = (int) eStage.eSortOut;
					}
					break;
				case (int) eStage.eSortOut:
					// SortData sets the stage back to eShowIcon, so this runs once per round.
					SortData();
					break;
			}
			
			int iTime = m_iTotalTime;
			System.String showString = null;
			int iHour;
			iHour = default(int);
			int iMinute;
			iMinute = default(int);
			int iSecond;
			iSecond = default(int);
			// Example: 125 seconds sent at realtime 1000 gives m_iTotalTime 1125, and at realtime
			// 1010 this is 115, shown as "01:55". 3725 would show "01:02:05" and 42 shows "00:42";
			// a passed deadline clamps to "00:00".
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
			
			m_labTime.SetCaption(showString);
		}
		
		base.OnUpdate();
	}
	
	/// <summary>
	/// Appends the pending roster to m_PlayerListOld, which eBreakIcon has already emptied, clears
	/// the pending list and redraws the grid.
	/// </summary>
	public virtual void  SortData()
	{
		int Count = m_PlayerListNew.Count;
		cWarChallengeplayer32To8 addInfo = null;
		cWarChallengeplayer32To8 info = null;
		
		for (int i = 0; i < Count; i++)
		{
			addInfo = m_PlayerListNew[i] as cWarChallengeplayer32To8;
			m_PlayerListOld.Add(addInfo);
		}
		
		m_PlayerListNew = new System.Collections.ArrayList();
		SetFormPlayerData();
		m_iStage = (int) eStage.eShowIcon;
	}
	
	/// <summary>
	/// Payload layout read here: item 0 is seconds remaining, 1 optional info label text, 2 a
	/// record code, and 3 an array of players, each with its ID string at 0 and country int at 1. A
	/// null player array leaves both lists and the stage untouched.
	/// </summary>
	public virtual void  ServerSetData(int iType, MudDataMixedArray pArryData)
	{
		// Converted to an absolute deadline so OnUpdate can count down without further server
		// input.
		m_iTotalTime = (int) (pArryData.GetItem_INT(0) + UnityEngine.Time.realtimeSinceStartup);
		System.String labelName = pArryData.GetItem_STRING(1);
		int record = pArryData.GetItem_INT(2);
		
		if (!System.String.IsNullOrEmpty(labelName))
		{
			m_labInfo[0].SetCaption(labelName);
		}
		
		MudDataMixedArray msgData = pArryData.GetItem_MIXEDARRAY(3);
		
		if (msgData != null)
		{
			m_PlayerListNew = new System.Collections.ArrayList();
			
			for (int i = 0; i < msgData.GetCount(); i++)
			{
				MudDataMixedArray msgTreeeData = msgData.GetItem_MIXEDARRAY(i);
				cWarChallengeplayer32To8 player = new cWarChallengeplayer32To8();
				
				player.m_iCountry = msgTreeeData.GetItem_INT(1);
				player.m_playerID = msgTreeeData.GetItem_STRING(0);
				m_PlayerListNew.Add(player);
			}
			
			// Must run before SetLoserData, which on a first roster moves the entries out of
			// m_PlayerListNew and clears it.
			CheckPlayerState(iType);
			SetLoserData();
		}
		
		System.String showtxt = "UIWarTitle_000";
		// Message keys are built by appending the number, e.g. iType 3 gives "UIWarTitle_0003".
		showtxt += iType;
		m_panelTitle.SetCaption(main.g_StringTable.GetMessage(showtxt));
		showtxt = "UIWarRecord_000" + record;
		m_labInfo[2].SetCaption(main.g_StringTable.GetMessage(showtxt));
		m_iChallengeType = iType;
		
		if (!IsVisible())
		{
			ShowToFront();
		}
	}
	
	/// <summary>
	/// With an existing roster, removes from m_PlayerListOld each player also listed in the new
	/// roster, matched by ID with at most one removal per new player, and switches to eBreakIcon;
	/// the pending roster waits for SortData. Without one, the new roster is displayed at once.
	/// </summary>
	public virtual void  SetLoserData()
	{
		int Count = m_PlayerListNew.Count;
		cWarChallengeplayer32To8 Newinfo = null;
		cWarChallengeplayer32To8 Oldinfo = null;
		
		if (m_PlayerListOld.Count > 0)
		{
			for (int i = 0; i < Count; i++)
			{
				Newinfo = m_PlayerListNew[i] as cWarChallengeplayer32To8;
				for (int j = 0; j < m_PlayerListOld.Count; j++)
				{
					Oldinfo = m_PlayerListOld[j] as cWarChallengeplayer32To8;
					
					if (Newinfo.m_playerID == Oldinfo.m_playerID)
					{
						m_PlayerListOld.RemoveAt(j);
						break;
					}
				}
			}
			
			m_iStage = (int) eStage.eBreakIcon;
		}
		else
		{
			for (int j = 0; j < Count; j++)
			{
				Newinfo = m_PlayerListNew[j] as cWarChallengeplayer32To8;
				m_PlayerListOld.Add(Newinfo);
			}
			m_PlayerListNew = new System.Collections.ArrayList();
			SetFormPlayerData();
		}
		
		// Starts the eBreakIcon wait from the moment the update arrived.
		m_iTimeNow = (int) UnityEngine.Time.realtimeSinceStartup;
	}
	
	/// <summary>
	/// Sets the personal status label to the iType-specific message when the local player's name is
	/// in the new roster, otherwise to "UIWarplayer_0000".
	/// </summary>
	public virtual void  CheckPlayerState(int iType)
	{
		int check = 0;
		
		int Count = m_PlayerListNew.Count;
		
		cWarChallengeplayer32To8 info = null;
		
		for (int i = 0; i < Count; i++)
		{
			info = m_PlayerListNew[i] as cWarChallengeplayer32To8;
			
			if (info.m_playerID == main.g_PlayerProp.PlayerName)
			{
				check = 1;
				break;
			}
		}
		
		if (check == 1)
		{
			System.String showtxt = "UIWarplayer_000" + iType;
			m_labInfo[1].SetCaption(main.g_StringTable.GetMessage(showtxt));
		}
		else
		{
			m_labInfo[1].SetCaption(main.g_StringTable.GetMessage("UIWarplayer_0000"));
		}
	}
	
	/// <summary>
	/// Restores the display behind this form according to the stored area type. The area-5 branch
	/// reads the live iAreaType instead, and area 0 restores nothing.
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
			
			// The raid forms are switched only when cFormRaid02 exists.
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
	/// Fills the hero panel with the icon path from the hero's table entry, then sums
	/// "main_attr_base" over the first three equipment slots by main type 801, 802 and 803.
	/// Example: tactics 1250, an 801 item of 30 and an 803 item of 40 give label 0 = 30 + 12 = 42
	/// and label 1 = 42 * 100 + 40 = 4240.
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
		
		// Integer division drops any part of tactics below 100.
		sum[0] = sum[0] + hero.m_iTactics / 100;
		m_labHeroData[0].SetCaption(sum[0].ToString());
		
		sum[2] = sum[0] * 100 + sum[2];
		m_labHeroData[1].SetCaption(sum[2].ToString());
		
		m_labHeroData[2].SetCaption(hero.m_szName);
	}
}
