/*
 * Drives a quest tracker on the game HUD. OnNewComponent binds child widgets by ID, and the "Icon"
 * and "main" widgets are slotted by their m_iTag. Btn shows or hides the quest panel and swaps its
 * own icon. The daily label and the main-quest labels open tabs of cFormCommon. SetDaily fills the
 * daily line and icon slot 3, and SetMain fills slots 0-2 from the player's main-quest list. Both
 * size each label from CountWords, so captions must be set before the width is computed.
 */
using UnityEngine;
using System;
using System.Text;
using Boo.Lang;

[System.Serializable]
public class cFormQuestList : cGUIForm
{
	public cGUIButton m_LabelDaily;
	public cGUIButton m_Btn;
	/// <summary>
	/// Slots 0-2 pair with the m_LabelMain entries of the same index, and slot 3 belongs to the
	/// daily line, so "Icon" tags must be 0-3.
	/// </summary>
	public cGUIPanel[] m_PnlIcon = new cGUIPanel[4];
	public cGUIButton[] m_LabelMain = new cGUIButton[3];
	public cGUIPanel m_Pnl;
	/// <summary>
	/// The "Icon" and "main" cases store by obj.m_iTag, so a tag outside the array bounds throws
	/// here.
	/// </summary>
	public override void OnNewComponent(cGUIBase obj)
	{
		switch(obj.m_ID)
		{
		case "Daily":
			m_LabelDaily = obj as cGUIButton;
			m_LabelDaily.m_OnMouseClick = OnDailyClick;
			break;
			
		case "Btn" :
			m_Btn = obj as cGUIButton;
			m_Btn.m_OnMouseClick = OnClick;
			break;
			
		case "Quest" :
			m_Pnl = obj as cGUIPanel;
			m_Pnl.SetIgnoreMouse(true);
			break;
			
		case "Icon" :
			m_PnlIcon[obj.m_iTag] = obj as cGUIPanel;
			m_PnlIcon[obj.m_iTag].SetIgnoreMouse(true);
			break;
			
		case "main" :
			m_LabelMain[obj.m_iTag] = obj as cGUIButton;
			m_LabelMain[obj.m_iTag].m_OnMouseClick = OnMainClick;
			break;
		}
	}

	/// <summary>
	/// The panel's visibility and Btn's icon are set as a pair: Btn184 goes with hidden and Btn185
	/// with shown, matching OnClick. The form ends up with the panel shown and the daily label
	/// hidden until SetDaily reveals it.
	/// </summary>
	public override void OnReady()
	{
		m_Pnl.SetVisible(false);
		m_Btn.SetIcon("Assets/Resources/Interface/Texture/Btn184.tga");
		OnLanguage();
		m_Pnl.SetVisible(true);
		m_Btn.SetIcon("Assets/Resources/Interface/Texture/Btn185.tga");
		this.SetIgnoreMouse(true);
		m_LabelDaily.SetVisible(false);
	}
	
	public override void OnLanguage()
	{
	}
	
	public virtual void OnClick(cGUIBase obj)
	{
		if (m_Pnl.IsVisible()) 
		{
			m_Pnl.SetVisible(false);
			m_Btn.SetIcon("Assets/Resources/Interface/Texture/Btn184.tga");
		}
		else
		{
			m_Pnl.SetVisible(true);
			m_Btn.SetIcon("Assets/Resources/Interface/Texture/Btn185.tga");
		}
	}

	public virtual void OnDailyClick(cGUIBase obj)
	{
		cFormCommon FormCommon = main.g_DesktopGame.GetForm(typeof(cFormCommon)) as cFormCommon;
		if (FormCommon != null)
			(FormCommon as cFormCommon).ShowTab(eFormCommonTab.eTabQuestDaily);
	}
	
	/// <summary>
	/// obj.m_iTag is the clicked label's slot (0-2). The tab is shown first so that GetTab can
	/// return it before SetIndex receives that slot.
	/// </summary>
	public virtual void OnMainClick(cGUIBase obj)
	{
		cFormCommon FormCommon = main.g_DesktopGame.GetForm(typeof(cFormCommon)) as cFormCommon;
		if (FormCommon != null)
		{
			(FormCommon as cFormCommon).ShowTab(eFormCommonTab.eTabQuestMain);
			cFormQuestCommMain FormQuestCommMain = FormCommon.GetTab(eFormCommonTab.eTabQuestMain) as cFormQuestCommMain;
			if (FormQuestCommMain != null)
				FormQuestCommMain.SetIndex(obj.m_iTag);
		}
	}

	/// <summary>
	/// A zero iCompleteTime hides the daily line. Otherwise the progress shown is need minus
	/// iQuestSchedule: with a need of 10 and a schedule of 3 the caption ends "7/10". It uses the
	/// type-1 colour and icon only when the schedule is 0.
	/// </summary>
	public virtual void SetDaily(int iCompleteTime, int iQuestID, int iQuestSchedule)
	{
		if (iCompleteTime == 0)
		{
			m_LabelDaily.Hide();
			m_PnlIcon[3].Hide();
		}
		else
		{
			m_LabelDaily.Show();
			m_PnlIcon[3].Show();
			int nNeedCount = main.g_StringTable.GetInt(iQuestID.ToString(), "quest_param_a2");
			int nNowCount = nNeedCount - iQuestSchedule;
			string szText = "(" + main.g_StringTable.GetMessage("questdaily_0018") + ")" + main.g_StringTable.GetString(iQuestID.ToString(), "quest_name") + " " + nNowCount.ToString() + "/" + nNeedCount.ToString();
			m_LabelDaily.SetCaption(szText);
			int nWords = CountWords(szText);
			if (nWords < 1)
				nWords = 1;
			// GUIStyle.fontSize is an int, so the halving truncates. With size 15, 20 width units
			// and a scale of 1, the width is 7 * 20 * 1 = 140.
			m_LabelDaily.m_Rect.width = m_LabelDaily.m_GUIStyle.fontSize / 2 * nWords * main.g_DesktopGame.GetScaleRate();
			if (nNowCount == nNeedCount)
			{
				m_LabelDaily.SetTextColor(cGUIDesktop.g_GUIColor["90701009"]);
				m_PnlIcon[3].SetIcon(GetTypeIconName(1));
			}
			else
			{
				m_LabelDaily.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
				m_PnlIcon[3].SetIcon(GetTypeIconName(0));
			}
		}
	}
		
	/// <summary>
	/// Counts width units rather than words: each char at or below 127 adds 1 and any other char
	/// adds 2. For example, "ab" followed by two non-ASCII chars gives 6. An empty string returns
	/// 0, and callers raise that to 1.
	/// </summary>
	public virtual int CountWords(System.String name)
	{
		if(name == string.Empty) 
			return 0;
		int nCount = 0;
		char szName;
		int nTimes = 0;
		char[] name_char = name.ToCharArray();

		nCount = 0;
		for(nTimes=0; nTimes<name_char.Length; nTimes++)
		{
			szName = (char)name_char[nTimes];
			if (szName <= 127)
				nCount += 1;
			else
				nCount+= 2;
		}
		return nCount;
	}

	/// <summary>
	/// Makes three passes over aMainQuest, taking type 1 first, then type 2, then type 0, and stops
	/// once three slots are filled. Entries that are not stQuestMain are skipped, and nothing
	/// changes when g_PlayerProp is null.
	/// </summary>
	public virtual void SetMain()
	{
		if (main.g_PlayerProp != null)
		{
			UnityScript.Lang.Array MainQuest = main.g_PlayerProp.aMainQuest;
			stQuestMain stTMPQuest = null;
			int nQuestCount = MainQuest.length;
			int x;
			int nIndex = 0;
			string szText = null;
			int nWords = 0;
			for (x = 0; x < MainQuest.length && nIndex < 3; x++)
			{
				stTMPQuest = MainQuest[x] as stQuestMain;
				if (stTMPQuest != null && stTMPQuest.m_iQuestType == 1)
				{
					szText = main.g_StringTable.GetString(stTMPQuest.m_iQuestID.ToString(), "quest_name");
					nWords = CountWords(szText);
					if (nWords < 1)
						nWords = 1;
					m_LabelMain[nIndex].SetCaption(szText);
					m_LabelMain[nIndex].SetTextColor(cGUIDesktop.g_GUIColor[GetTypeColor(stTMPQuest.m_iQuestType)]);
					m_LabelMain[nIndex].m_Rect.width = m_LabelMain[nIndex].m_GUIStyle.fontSize / 2 * nWords * main.g_DesktopGame.GetScaleRate();
					m_PnlIcon[nIndex].SetIcon(GetTypeIconName(stTMPQuest.m_iQuestType));
					nIndex += 1;
				}
			}
			for (x = 0; x < MainQuest.length && nIndex < 3; x++)
			{
				stTMPQuest = MainQuest[x] as stQuestMain;
				if (stTMPQuest != null && stTMPQuest.m_iQuestType == 2)
				{
					szText = main.g_StringTable.GetString(stTMPQuest.m_iQuestID.ToString(), "quest_name");
					nWords = CountWords(szText);
					if (nWords < 1)
						nWords = 1;
					m_LabelMain[nIndex].SetCaption(szText);
					m_LabelMain[nIndex].SetTextColor(cGUIDesktop.g_GUIColor[GetTypeColor(stTMPQuest.m_iQuestType)]);
					m_LabelMain[nIndex].m_Rect.width = m_LabelMain[nIndex].m_GUIStyle.fontSize / 2 * nWords * main.g_DesktopGame.GetScaleRate();
					m_PnlIcon[nIndex].SetIcon(GetTypeIconName(stTMPQuest.m_iQuestType));
					nIndex += 1;
				}
			}
			for (x = 0; x < MainQuest.length && nIndex < 3; x++)
			{
				stTMPQuest = MainQuest[x] as stQuestMain;
				if (stTMPQuest != null && stTMPQuest.m_iQuestType == 0)
				{
					szText = main.g_StringTable.GetString(stTMPQuest.m_iQuestID.ToString(), "quest_name");
					nWords = CountWords(szText);
					if (nWords < 1)
						nWords = 1;
					m_LabelMain[nIndex].SetCaption(szText);
					m_LabelMain[nIndex].SetTextColor(cGUIDesktop.g_GUIColor[GetTypeColor(stTMPQuest.m_iQuestType)]);
					m_LabelMain[nIndex].m_Rect.width = m_LabelMain[nIndex].m_GUIStyle.fontSize / 2 * nWords * main.g_DesktopGame.GetScaleRate();
					m_PnlIcon[nIndex].SetIcon(GetTypeIconName(stTMPQuest.m_iQuestType));
					nIndex += 1;
				}
			}
			// Slots left over after the passes are blanked: empty caption, a 2-pixel width and no
			// icon background.
			for (int x2 = nIndex; x2 < 3; x2++)
			{
				m_LabelMain[x2].SetCaption(string.Empty);
				m_LabelMain[x2].m_Rect.width = 2f;
				m_PnlIcon[x2].m_GUIStyle.normal.background = null;
			}
		}
	}

	/// <summary>
	/// A type other than 0-2 returns the bare folder path with no file name.
	/// </summary>
	public virtual string GetTypeIconName(int inType)
	{
		string szFileName = "Assets/Resources/Interface/Texture/";
		switch(inType)
		{
		case 0:
			szFileName += "Add027";
			break;
			
		case 1:
			szFileName += "Add026";
			break;
			
		case 2:
			szFileName += "Add028";
			break;
		}
		return szFileName;
	}

	/// <summary>
	/// Returns a key into cGUIDesktop.g_GUIColor, and an unknown type gives an empty string. The
	/// type-0 and type-1 keys are the same ones SetDaily uses for in-progress and finished.
	/// </summary>
	public virtual string GetTypeColor(int inType)
	{
		string szFileName = string.Empty;
		switch(inType)
		{
			case 0:
				szFileName = "90701001";
			break;
			
		case 1:
				szFileName = "90701009";
			break;
			
		case 2:
				szFileName = "90701007";
			break;
		}
		return szFileName;
	}

}
