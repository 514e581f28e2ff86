/*
 * Shows a raid chapter screen with one clickable icon per section, plus one for the boss, inside a
 * scroll panel. OnNewComponent decodes each child's m_iTag into a role and an index, and keeps the
 * hidden sample widgets that AddPanel clones for every icon. OnShow seeds the chapter and section
 * from player progress on its first run and then calls RebuildInterface. RebuildInterface reads
 * the chapter from the string table, rebuilds the icons, picks the selected section, fills the
 * layout text and updates the arrows. Arrow clicks, swipes and FastChapterClick change m_iNowC and
 * rebuild. A second click on the selected icon enters that section.
 */
using UnityEngine;
using System;
using System.Text;
using Boo.Lang;

[System.Serializable]
public class cFormRaid01 : cGUIForm
{
	/// <summary>
	/// True until the first OnShow, or until SetFourceBoss(…, true). While true, OnShow resets the
	/// chapter and section from player progress.
	/// </summary>
	public bool m_bFirst;
	public cGUIButton m_labTitle;
	public cGUIButton[] m_btn = new cGUIButton[2];
	public cGUIScrollPanel m_SP;
	public cGUILayout m_layout;
	/// <summary>
	/// Holds the template widgets from the layout, which stay hidden. AddPanel copies their rects
	/// and styles for every real icon.
	/// </summary>
	public cFormRaid01.sampleIcon m_SampleIcon;
	/// <summary>
	/// Stores sampleIcon objects in creation order, in parallel with the children of m_SP.
	/// FindIconUseSID searches it by tag.
	/// </summary>
	public UnityScript.Lang.Array m_IconList = new UnityScript.Lang.Array();
	public int m_iNowC;
	/// <summary>
	/// Holds the tag (1-based position) of the selected icon, not a section id.
	/// </summary>
	public int m_iNowS;
	public string m_sSectionKOGD;
	public bool m_bChapterClear;
	public int m_iMaxSectionCnt;
	/// <summary>
	/// Holds the boss section id read from "sectionboss_id", or 0 when the chapter has none.
	/// AddPanel compares ids against it to pick boss keys.
	/// </summary>
	public int m_szBossSection;
	/// <summary>
	/// Set by SetFourceBoss and used once by RebuildInterface, which selects the boss icon and then
	/// clears it.
	/// </summary>
	public bool m_bFourceBoss;
	/// <summary>
	/// Filled by getAchievementScore: element 0 becomes the achievement caption, and element 1
	/// above zero selects Icon015.
	/// </summary>
	public int[] m_iNeedData = new int[2];
	public cGUIPanel m_panelAchIcon;
	public cGUILabel m_labelAchIcon;

	[System.Serializable]
	public class sampleIcon
	{
		public cGUIPanel m_basePanel;
		public cGUIPanel m_icon;
		public cGUILabel m_label;
		/// <summary>
		/// Shows the selection frame texture when true and clears the base panel's icon when false.
		/// </summary>
		public virtual void SetFrameOn(bool inBool)
		{
			if (inBool)
				m_basePanel.SetIcon("Assets/Resources/Interface/Texture/Add025.tga");
			else
				m_basePanel.SetIcon(null);
		}
	}












	#region FIVE_PRETTY_MAN

	/// <summary>
	/// Puts the form in its first-show state, with m_bFirst true and an empty icon list.
	/// </summary>
	public cFormRaid01()
	{
		m_bFirst = true;
		m_btn = new cGUIButton[2];
		m_SampleIcon = new cFormRaid01.sampleIcon();
		m_IconList = new UnityScript.Lang.Array();
		m_iNeedData = new int[2];
	}
	
	/// <summary>
	/// Adds the child.
	/// </summary>
	public override void OnNewComponent(cGUIBase obj)
	{
		// The hundreds digit selects the role and the remainder the index. Tag 201 gives type 2,
		// index 1, which is m_btn[1]. Tag 402 gives the sample label.
		int nType = (int)(obj.m_iTag / 100);
		int nIndex = (int)(obj.m_iTag % 100);
		switch(nType)
		{
		case 1: // after choose chapter, fast raid button
			m_labTitle = obj as cGUIButton;
			m_labTitle.m_OnMouseClick = OnFastRaidClick;
			break;
			
		case 2: // left right button
			m_btn[nIndex] = obj as cGUIButton;
			m_btn[nIndex].m_OnMouseClick = OnChapterClick;
			break;
			
		case 3: // layout
			m_layout = obj as cGUILayout;
			break;
			
		case 4: // sample icon
			switch(nIndex)
			{
			case 0:
				m_SampleIcon.m_basePanel = obj as cGUIPanel;
				m_SampleIcon.m_basePanel.m_OnMouseClick = o => OnBtnClick((cGUIPanel)o);
				m_SampleIcon.m_basePanel.SetVisible(false);
				break;
				
			case 1:
				m_SampleIcon.m_icon = obj as cGUIPanel;
				m_SampleIcon.m_icon.SetIgnoreMouse(true);
				m_SampleIcon.m_icon.SetVisible(false);
				break;
			    
			case 2:
				m_SampleIcon.m_label = obj as cGUILabel;
				m_SampleIcon.m_label.SetIgnoreMouse(true);
				m_SampleIcon.m_label.SetVisible(false);
				break;
			}
			break;
			
		case 5: // scroll panel
			m_SP = obj as cGUIScrollPanel;
			m_SP.m_bShowScrollBar = false;
			break;
			
		case 6 :
			obj.SetIgnoreMouse(true);
			break;
				
			
		case 7:
			m_panelAchIcon = obj as cGUIPanel;
			m_panelAchIcon.m_OnMouseClick = OnAchClick;
			break;

		case 8:
			m_labelAchIcon = obj as cGUILabel;
			m_labelAchIcon.m_OnMouseClick = OnAchClick;
			break;
		}
	}

	public override void OnReady()
	{
		m_OnMouseSlide = OnFormSlide;
		OnLanguage();
		this.SetIgnoreMouse(true);
	}

	public override void OnLanguage()
	{
	
	}
	
	/// <summary>
	/// Marks area type 4 and raises the shared HUD forms. It seeds chapter and section only on the
	/// first show, then rebuilds. It also records the current max progress into the "_old" fields
	/// and hides both holiday raid forms.
	/// </summary>
	public override void OnShow()
	{
		main.g_PlayerProp.iAreaType = 4;
		SetBackGround();
		
		(main.g_DesktopGame.GetForm(typeof(cFormMainTop)) as cFormMainTop).ShowToFront();
		(main.g_DesktopGame.GetForm(typeof(cFormMainBottom)) as cFormMainBottom).ShowToFront();
		
		(main.g_DesktopGame.GetForm(typeof(cFormMainTop)) as cFormMainTop).ShowBtn();
		(main.g_DesktopGame.GetForm(typeof(cFormMainBubble)) as cFormMainBubble).Hide();

		cGUIForm cForm = main.g_DesktopGame.GetForm(typeof(cFormMedalObtain));
		if (cForm != null && cForm.IsVisible())
			(cForm as cFormMedalObtain).ShowToFront();
		
		if (m_bFirst)
		{
			m_iNowC = main.g_PlayerProp.iChapter_Max;
			m_bChapterClear = false;
			m_iMaxSectionCnt = 0;
			m_szBossSection = 0;
			m_iNowS = main.g_PlayerProp.iSection_Max;
			m_bFirst = false;
		}

		RebuildInterface();

		main.g_SoundManger.PlayBGM(main.g_StringTable.GetString("10704001", "area_bgm"));
		
		main.g_PlayerProp.iSection_old = main.g_PlayerProp.iSection_Max;
		main.g_PlayerProp.iChapter_old = main.g_PlayerProp.iChapter_Max;
		main.g_PlayerProp.iMob_old = main.g_PlayerProp.iMob_Max;

		main.g_PlayerProp.m_bHolidayRaid = false;

		cForm = main.g_DesktopGame.GetForm(typeof(cFormHolidayRaid01));
		if (cForm != null)
			(cForm as cFormHolidayRaid01).Hide();

		cForm = main.g_DesktopGame.GetForm(typeof(cFormHolidayRaid02));
		if (cForm != null)
			(cForm as cFormHolidayRaid02).Hide();
		
		cFormRaid02 FormRaid02 = main.g_DesktopGame.GetForm(typeof(cFormRaid02)) as cFormRaid02;
		if(FormRaid02 != null)
			FormRaid02.m_bShowLoseGuide = false;

		if(main.g_DesktopGame != null)
		{	
			cFormMultiUse FormMultiUse = (cFormMultiUse)main.g_DesktopGame.GetForm(typeof(cFormMultiUse));
			if (FormMultiUse != null && FormMultiUse.IsVisible())
				FormMultiUse.ShowToFront();
		}
	}
		
	/// <summary>
	/// The background texture set here is the fixed path, whatever the chapter.
	/// </summary>
	public virtual void SetBackGround()
	{
		object FormBackground = null;
		int nBasicBackID = 13500000;
		nBasicBackID += 1000 * m_iNowC;
		string szBattleID = nBasicBackID.ToString();

		szBattleID = "Assets/Resources/2DMap/Background/90407001.tga";
		FormBackground = main.g_DesktopGame.GetForm(typeof(cFormBackground));
		(FormBackground as cFormBackground).SetBackGround(szBattleID);
	}

	/// <summary>
	/// Skips painting entirely while cFormCommon is visible.
	/// </summary>
	public override void OnPaint()
	{
		cGUIForm FormCommon = main.g_DesktopGame.GetForm(typeof(cFormCommon));
		if (FormCommon != null)
			if (FormCommon.IsVisible())
				return;
		base.OnPaint();
	}	
		
	public override void CalcSize(Vector2 scale, float rate)
	{
		base.CalcSize(scale, rate);
	}
	#endregion














	/// <summary>
	/// Clones the sample template into a base panel → icon → label tree appended to m_SP. The tag
	/// is the child count before the add plus 1, so icons get tags 1, 2, 3… in order, and m_ID
	/// keeps the section id for OnBtnClick. The parsed icon number picks the textures. If the icon
	/// is unlocked or the chapter is cleared, an icon "5000" shows 5001 with hover 5002. If it is
	/// locked, both stay 5000. A text that does not parse sets no textures.
	/// </summary>
	public virtual cFormRaid01.sampleIcon AddPanel(int inID)
	{
		bool bTrue = true;
		string szID = inID.ToString();
		int nIndex = m_SP.m_ChildList.length;
		cFormRaid01.sampleIcon sample = new cFormRaid01.sampleIcon();
		sample.m_basePanel = new cGUIPanel();
		sample.m_basePanel.m_Rect = new Rect(m_SampleIcon.m_basePanel.m_Rect);
		sample.m_basePanel.m_OnMouseClick = o => OnBtnClick((cGUIPanel)o);
		sample.m_basePanel.m_GUIStyle = new GUIStyle(m_SampleIcon.m_basePanel.m_GUIStyle);
		sample.m_basePanel.m_ChildList = new UnityScript.Lang.Array();
		sample.m_icon = new cGUIPanel();
		sample.m_icon.SetIgnoreMouse(true);
		sample.m_icon.m_GUIStyle = new GUIStyle(m_SampleIcon.m_icon.m_GUIStyle);
		sample.m_icon.m_Rect = new Rect(m_SampleIcon.m_icon.m_Rect);
		sample.m_icon.m_Parent = sample.m_basePanel;
		sample.m_icon.m_ChildList = new UnityScript.Lang.Array();
		sample.m_basePanel.m_ChildList.Add(sample.m_icon);
		sample.m_label = new cGUILabel();
		sample.m_label.SetIgnoreMouse(true);
		sample.m_label.m_Rect = new Rect(m_SampleIcon.m_label.m_Rect);
		sample.m_label.m_GUIStyle = new GUIStyle(m_SampleIcon.m_label.m_GUIStyle);
		// set font wordWrap
		if( main.__define_eng__ ) sample.m_label.m_GUIStyle.wordWrap = true;
			
		sample.m_label.m_Parent = sample.m_icon;
		sample.m_icon.m_ChildList.Add(sample.m_label);
		sample.m_basePanel.m_ID = szID;
		sample.m_basePanel.m_iTag = nIndex + 1;
		string szText = null;
		if (inID != m_szBossSection)
			szText = main.g_StringTable.GetString(szID, "section_icon");
		else
			szText = main.g_StringTable.GetString(szID, "rd_icon");
		long li = 0;
		long liBigG = 0;
		if (long.TryParse(szText, out li))
		{
			liBigG = li + 2;
			if (!m_bChapterClear && nIndex < main.g_PlayerProp.iSection_Max)
				li += 1;
			else if (m_bChapterClear == bTrue)
				li += 1;
			else
				liBigG = li;
		}
		if (li != 0)
		{
			szText = "Assets/Resources/Interface/Texture/" + li.ToString();
			sample.m_icon.SetIcon(szText);
		}
		if (liBigG != 0)
		{
			szText = "Assets/Resources/Interface/Texture/" + liBigG.ToString();
			sample.m_icon.SetHoverIcon(szText);
		}
		if (inID != m_szBossSection)
			sample.m_label.SetCaption(main.g_StringTable.GetString(szID, "section_name"));
		else
			sample.m_label.SetCaption(main.g_StringTable.GetString(szID, "raid_mob_name"));
		// Icons are laid out left to right, each one template-width apart starting at x = 0.
		sample.m_basePanel.m_Rect.x = m_SampleIcon.m_basePanel.m_Rect.width * nIndex;
		sample.m_basePanel.m_Rect.y = 0;
		sample.m_basePanel.m_Parent = m_SP;
		m_SP.m_ChildList.Add(sample.m_basePanel);
		m_IconList.Add(sample);
		return sample;
	}
	
	public virtual cFormRaid01.sampleIcon FindIconUseSID(int inID)
	{
		cFormRaid01.sampleIcon retIcon = null;
		foreach (cFormRaid01.sampleIcon sample_Icon in m_IconList)
		{
			if (sample_Icon.m_basePanel.m_iTag == inID)
			{
				retIcon = sample_Icon;
				break;
			}
		}
		return retIcon;
	}
	
	/// <summary>
	/// Releases each label's font texture before dropping both lists, so that the next AddPanel
	/// calls restart tags at 1.
	/// </summary>
	public virtual void ClearAllIcon()
	{
		int nMax = m_IconList.length;
		int x;
		for (x = 0; x < nMax; x++)
		{
			cFormRaid01.sampleIcon nIcon = m_IconList[x] as cFormRaid01.sampleIcon;
			nIcon.m_label.ReleaseFontTexture();
		}
		m_SP.m_ChildList.Clear();
		m_IconList.Clear();
	}
	
	// rebuild
	public virtual void RebuildInterface()
	{
		int x;
		ClearAllIcon();
		cFormRaid01.sampleIcon sample = null;
		int nBasicBackID = 13500000;
		nBasicBackID += 1000 * m_iNowC;
		string szBattleID = nBasicBackID.ToString();
		m_labTitle.SetCaption(main.g_StringTable.GetString(szBattleID, "chapter_name"));

		int nSectionAmount = main.g_StringTable.GetInt(szBattleID, "section_amount") + 1;
		// m_bChapterClear is true only for chapters below iChapter_Max, and AddPanel and
		// OnBtnClick treat it as "all sections unlocked".
		if ((m_iNowC >= 1 && m_iNowC < main.g_PlayerProp.iChapter_Max))
		{
			m_bChapterClear = true;
			m_iNowS = nSectionAmount - 1;
		}
		else
		{
			m_bChapterClear = false;
			m_iNowS = 1;
		}
		// On the newest chapter the selection follows iSection_Max, while earlier chapters select
		// their last section. A result of 4 is then lowered to 3.
		if (m_iNowC == main.g_PlayerProp.iChapter_Max)
			m_iNowS = main.g_PlayerProp.iSection_Max;
		else
			m_iNowS = nSectionAmount - 1;
		// remove 1 section, we don't want show ???(hile) mob
		if (m_iNowS == 4)
			m_iNowS = 3;
		// The message key for the selected section is the chapter id plus 100 per section: section
		// 2 of chapter 3 gives 13503200.
		int nIDPlus = nBasicBackID + (100 * m_iNowS);
		string szSection = nIDPlus.ToString();
		for (x = 1; x < nSectionAmount; x++)
		{
			sample = AddPanel(main.g_StringTable.GetInt(szBattleID, "section" + x.ToString() + "_id"));
		}
		m_szBossSection = main.g_StringTable.GetInt(szBattleID, "sectionboss_id");

		if (m_szBossSection != 0)
		{
			sample = AddPanel(m_szBossSection);
			int bitStatus = main.g_PlayerProp.iBossStatus >> ((m_iNowC - 1) % 32) & 1;
		}
		// The scroll panel is readied only after all icons are added, and the scroll position is
		// reset to the start.
		m_SP.OnReady();
		m_SP.SetScrollPos(Vector2.zero);
		// A forced boss selects the icon tagged nSectionAmount (the boss icon) and reads the
		// message at chapter id + 700.
		if (m_bFourceBoss)
		{
			szSection = (nBasicBackID + 700).ToString();
			sample = FindIconUseSID(nSectionAmount);
			m_bFourceBoss = false;
		}
		else
			sample = FindIconUseSID(m_iNowS);
		
		// init layout
		string szText = main.g_StringTable.GetString(szSection, "section_msg");
		m_layout.ClearAll();
		m_layout.ParseMsg(szText);
		CheckButtonShow();
		if (sample != null)
			sample.SetFrameOn(true);

		// Chapters 5 and 13 first check for an unfinished resource download. For chapter 13 the
		// view falls back to chapter 12 and rebuilds, which reaches SetAchievement. Otherwise the
		// achievement icon is refreshed directly.
		if (m_iNowC == 5 && !main.g_PlayerProp.m_bDownloadReward && main.g_ResourceDownload.Check2ndListNeedDownload())
			main.g_ResourceDownload.Download2ndList();
		else if (m_iNowC == 13 && !main.g_PlayerProp.m_bDownloadReward2 && main.g_ResourceDownload.Check3thListNeedDownload())
		{
			main.g_ResourceDownload.Download3thList();
			m_iNowC = 12;
			RebuildInterface();
		}
		else
			SetAchievement();
	}

	#region CALL_BACK_FUNCTION

	/// <summary>
	/// Passes the chapter currently shown to cFormFastRaid.
	/// </summary>
	public virtual void OnFastRaidClick(cGUIBase obj)
	{
		cGUIForm FastRaid = main.g_DesktopGame.GetForm(typeof(cFormFastRaid));
		if (FastRaid != null)
			(FastRaid as cFormFastRaid).OpenFastRaid(m_iNowC);
	}
	
	// when click left/right chapter button
	public virtual void OnChapterClick(cGUIBase obj)
	{
		int nIndex = obj.m_iTag;
		switch(nIndex)
		{
		case 200: // left
			if (m_iNowC > 1)
			{
				m_iNowC -= 1;
				RebuildInterface();
			}
			break;
		
		case 201: // right
			if (m_iNowC < main.g_PlayerProp.iChapter_Max)
			{
				m_iNowC += 1;
				RebuildInterface();
			}
			break;
		}
	}
	
	/// <summary>
	/// Accepts 1..iChapter_Max inclusive and ignores other values without rebuilding.
	/// </summary>
	public virtual void FastChapterClick(int index)
	{
		if (index > 0 && index < main.g_PlayerProp.iChapter_Max + 1)
		{
			m_iNowC = index;
			RebuildInterface();
		}
	}
	
	// on section-icon clicked
	public virtual void OnBtnClick(cGUIPanel obj)
	{
		int nSection = obj.m_iTag;
		if (!m_bChapterClear && nSection > main.g_PlayerProp.iSection_Max)
			return;
		if (nSection != m_iNowS)
		{
			cFormRaid01.sampleIcon panel = null;
			// re-set icon of old section
			panel = FindIconUseSID(m_iNowS);
			if (panel != null)
				panel.SetFrameOn(false);
		
			//get icon & layout of new section
			m_iNowS = nSection;
			panel = FindIconUseSID(m_iNowS);
			if (panel != null)
				panel.SetFrameOn(true);
			string szText = main.g_StringTable.GetString(obj.m_ID, "section_msg");
			m_layout.ClearAll();
			m_layout.ParseMsg(szText);
		}
		else
		{
			// m_ID always holds the numeric id set by AddPanel. A normal section hands over to
			// cFormRaid02, while the boss section sends the raid request with its id.
			int nSectionID = int.Parse(obj.m_ID);
			if (nSectionID != m_szBossSection)
			{
				cGUIForm Form02 = main.g_DesktopGame.GetForm(typeof(cFormRaid02));
				if (Form02 != null)
					(Form02 as cFormRaid02).ShowToFront();
				this.Hide();
			}
			else
				TcpSocket.MudServerMgr.SInput.SendData("raid 5 " + nSectionID);
		}
		
	}

	#endregion
		
	/// <summary>
	/// The left arrow shows only above chapter 1, and the right arrow only below iChapter_Max.
	/// </summary>
	public virtual void CheckButtonShow()
	{
		if (m_iNowC <= 1)
			m_btn[0].SetVisible(false);
		else if (m_iNowC > 1)
			m_btn[0].SetVisible(true);
		
		if (m_iNowC < main.g_PlayerProp.iChapter_Max)
			m_btn[1].SetVisible(true);
		else
			m_btn[1].SetVisible(false);
	}
	
	/// <summary>
	/// When the flag is true, the chapter is fixed and m_bFirst is cleared so that the next OnShow
	/// keeps this chapter. A false flag only clears the force.
	/// </summary>
	public virtual void SetFourceBoss(int iCh, bool iFlag)
	{
		bool bTrue = true;
		m_bFourceBoss = iFlag;
		if (m_bFourceBoss == bTrue)
		{
			m_iNowC = iCh;
			m_bFirst = false;
		}
	}

	/// <summary>
	/// A leftward swipe (negative x) acts as the right arrow and a rightward one as the left arrow.
	/// A zero x does nothing.
	/// </summary>
	public virtual void OnFormSlide(cGUIBase obj, Vector2 pos)
	{
		if (!(pos.x >= 0))
			OnChapterClick(m_btn[1]);
		else if (!(pos.x <= 0))
			OnChapterClick(m_btn[0]);
	}

	/// <summary>
	/// Reads the score for the chapter shown from the achievement tab of cFormCommon, which must
	/// already exist.
	/// </summary>
	public virtual void SetAchievement()
	{
		string szFileName = null;
		cFormAchievement FormAch = null;

		cFormCommon FormCommon = main.g_DesktopGame.GetForm(typeof(cFormCommon)) as cFormCommon;
		FormAch = FormCommon.GetTab(eFormCommonTab.eTabAchievement) as cFormAchievement;

		m_iNeedData = FormAch.getAchievementScore(m_iNowC);

		if (m_iNeedData[1] > 0)
			szFileName = "Assets/Resources/Interface/Texture/Icon015.tag";
		else
			szFileName = "Assets/Resources/Interface/Texture/Icon016.tag";
		m_panelAchIcon.SetIcon(szFileName);
		m_panelAchIcon.SetCaption(m_iNeedData[0].ToString());
	}

	/// <summary>
	/// Switches cFormCommon to its achievement tab. It is reached from both the achievement icon
	/// and its label.
	/// </summary>
	public virtual void OnAchClick(cGUIBase obj)
	{
		cFormCommon frmCommon = main.g_DesktopGame.GetForm(typeof(cFormCommon)) as cFormCommon;
		frmCommon.ShowTab(eFormCommonTab.eTabAchievement);
	}
}
