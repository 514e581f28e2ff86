/*
 * Lists the mobs of the section selected in cFormHolidayRaid01 as a grid of five columns by two
 * rows per page, with later pages placed one area width further right. RebuildInterface computes
 * the grid from the sizes of neighbouring forms and creates each icon with AddPanel. Unless the
 * section is already cleared, mobs past m_iNowM get substitute icons and colour index 4 and ignore
 * clicks. Clicking an allowed mob sends a text command to the server. ShowSectionClear and
 * ShowChapterClear start a timer that OnPaint advances; when it reaches m_fClearNeedTime, or the
 * overlay is clicked, OnClearClick closes the overlay and returns to cFormHolidayRaid01.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class cFormHolidayRaid02 : cGUIForm
{
    /// <summary>
    /// The base panel takes clicks; the icon, flash and info children are set to ignore the mouse.
    /// </summary>
    [Serializable]
    public class sampleIcon
    {
        public cGUIPanel m_basePanel;
        public cGUIPanel m_IconPanel;
        public cGUIPanel m_FlashPanel;
        public cGUILayout m_info;
    }

    /// <summary>
    /// Indexed by each mob's raid_mob_type, so those values must lie between 0 and 4; index 4 is
    /// also forced for mobs beyond progress.
    /// </summary>
    [NonSerialized]
    public static string[] MobTypeColor = new string[5] { "90701001", "90701011", "90701009", "90701005", "90701003" };

    public cGUILabel m_labTitle;

    public cGUIButton m_btn;

    public cGUIPanel m_SP;

    public sampleIcon m_SampleIcon;

    public Array m_IconList;

    public int m_iNowS;

    /// <summary>
    /// Mob progress within the current section, set from iMob_Max_H only when the section is not
    /// cleared.
    /// </summary>
    public int m_iNowM;

    public string m_sSectionKOGD;

    /// <summary>
    /// True when the selected section lies below the maximum, which makes every mob shown normally
    /// and clickable.
    /// </summary>
    public bool m_bSectionClear;

    public cGUIPanel m_clearPanel;

    public cGUIPanel m_clrMissionPnl;

    public cGUIPanel m_clrSectionPnl;

    /// <summary>
    /// -1 means no clear overlay is running; otherwise it holds the seconds elapsed since the
    /// overlay started.
    /// </summary>
    public float m_fClearDelayTime;

    public float m_fClearNeedTime;

    /// <summary>
    /// The flash panel of the current mob, whose alpha follows g_PlayerProp.m_fAlpha on every
    /// paint.
    /// </summary>
    public cGUIPanel m_TempPanel;

    /// <summary>
    /// A one-shot flag that OnShow consumes to request a random hint from cFormLoseGuide.
    /// </summary>
    public bool m_bShowLoseGuide;

	public cFormHolidayRaid02()
	{
		m_SampleIcon = new sampleIcon();
		m_IconList = new Array();
		m_fClearDelayTime = -1f;
		m_fClearNeedTime = 6f;
	}

	public override void OnNewComponent(cGUIBase obj)
	{
		// Uses the same group*100+index tag scheme as cFormHolidayRaid01; the button with tag 202
		// returns to the section list.
		int group = obj.m_iTag / 100;
		int index = obj.m_iTag % 100;
		if (group == 1)
		{
			m_labTitle = obj as cGUILabel;
		}
		else if (group == 2)
		{
			m_btn = obj as cGUIButton;
			m_btn.m_OnMouseClick = o => OnBtnClick((cGUIButton)o);
		}
		else if (group == 4)
		{
			if (index == 0)
			{
				m_SampleIcon.m_basePanel = obj as cGUIPanel;
				m_SampleIcon.m_basePanel.m_OnMouseClick = o => OnIconClick((cGUIPanel)o);
			}
			else if (index == 1)
			{
				m_SampleIcon.m_IconPanel = obj as cGUIPanel;
				((cGUIBase)m_SampleIcon.m_IconPanel).SetIgnoreMouse(2);
			}
			else if (index == 2)
			{
				m_SampleIcon.m_info = obj as cGUILayout;
				((cGUIBase)m_SampleIcon.m_info).SetIgnoreMouse(2);
			}
			else if (index == 3)
			{
				m_SampleIcon.m_FlashPanel = obj as cGUIPanel;
				((cGUIBase)m_SampleIcon.m_FlashPanel).SetIgnoreMouse(2);
			}
		}
		else if (group == 5)
		{
			m_SP = obj as cGUIPanel;
			((cGUIBase)m_SP).SetIgnoreMouse(1);
		}
		else if (group == 6)
		{
			m_clearPanel = obj as cGUIPanel;
			obj.m_OnMouseClick = o => OnClearClick((cGUIPanel)o);
		}
		else if (group == 7)
		{
			m_clrMissionPnl = obj as cGUIPanel;
			obj.SetIgnoreMouse(1);
		}
		else if (group == 8)
		{
			m_clrSectionPnl = obj as cGUIPanel;
			obj.SetIgnoreMouse(1);
		}
	}

	public override void OnReady()
	{
		OnLanguage();
		((cGUIBase)this).SetIgnoreMouse(1);
		// i runs from 1 to 8, so each clear panel gets eight frames whose keys are built by
		// appending i, played once.
		for (int i = 1; i < 9; i++)
		{
			m_clrMissionPnl.m_ImageList.AddFormGameUIWWW(string.Format("9081400{0}", i));
			m_clrSectionPnl.m_ImageList.AddFormGameUIWWW(string.Format("9081500{0}", i));
		}
		m_clrMissionPnl.SetAnimateMode(cGUIPanel.eAnimMode.once);
		m_clrSectionPnl.SetAnimateMode(cGUIPanel.eAnimMode.once);
	}

	public override void OnLanguage()
	{
	}

	public override void OnShow()
	{
		main.g_PlayerProp.iAreaType = 11;
		cFormHolidayRaid01 raid01 = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormHolidayRaid01)) as cFormHolidayRaid01;
		m_iNowS = raid01.m_iNowS;
		raid01.SetBackGround();
		// In a cleared section m_iNowM keeps its old value, but the cleared flag overrides it
		// everywhere it is read.
		if (m_iNowS < main.g_PlayerProp.iSection_Max_H)
		{
			m_bSectionClear = true;
		}
		else
		{
			m_bSectionClear = false;
			m_iNowM = main.g_PlayerProp.iMob_Max_H;
		}
		RebuildInterface();
		string bgm = main.g_StringTable.GetString("10704001", "area_bgm");
		main.g_SoundManger.PlayBGM(bgm);
		// When the maximum has grown since cFormHolidayRaid01 recorded it, the overlay plays and
		// that form is set to select the new maximum on its next show.
		if (main.g_PlayerProp.iSection_old_H < main.g_PlayerProp.iSection_Max_H)
		{
			ShowSectionClear();
			raid01.m_iNowS = main.g_PlayerProp.iSection_Max_H;
			raid01.m_bFirst = true;
		}
		main.g_PlayerProp.m_ibackUI = 3;
		if (m_bShowLoseGuide)
		{
			cFormLoseGuide loseGuide = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormLoseGuide)) as cFormLoseGuide;
			loseGuide?.GetHintRandom();
			m_bShowLoseGuide = false;
		}
		main.g_PlayerProp.m_bHolidayRaid = true;
	}

	public virtual void ShowChapterClear()
	{
		// Starting the timer at 0 lets OnPaint count down to the automatic close; the tutorial
		// form is disabled meanwhile.
		m_fClearDelayTime = 0f;
		((cGUIBase)m_clearPanel).SetVisible(true);
		((cGUIBase)m_clrMissionPnl).SetVisible(true);
		m_clrMissionPnl.SetAnimate(true);
		EnableNoobForm(enable: false);
	}

	public virtual void ShowSectionClear()
	{
		m_fClearDelayTime = 0f;
		((cGUIBase)m_clearPanel).SetVisible(true);
		((cGUIBase)m_clrSectionPnl).SetVisible(true);
		m_clrSectionPnl.SetAnimate(true);
		EnableNoobForm(enable: false);
	}

	public override void OnPaint()
	{
		cGUIForm common = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormCommon));
		if ((object)common != null && common.IsVisible())
		{
			return;
		}
		base.OnPaint();
		if (m_TempPanel != null)
		{
			m_TempPanel.m_fAlpha = main.g_PlayerProp.m_fAlpha;
		}
		if (m_fClearDelayTime != -1f)
		{
			// Dividing by timeScale counts real time, e.g. at timeScale 0.5 a scaled delta of 0.01
			// adds 0.02.
			m_fClearDelayTime += Time.deltaTime / Time.timeScale;
			if (m_fClearDelayTime >= m_fClearNeedTime)
			{
				// The automatic close passes null because OnClearClick never reads its argument.
				OnClearClick((cGUIPanel)null);
			}
		}
	}

	/// <summary>
	/// Creates one mob icon at inX,inY with the template size; the flash, icon and info panels are
	/// added to the base in that order, and the name is prefixed with the colour tag for icolor.
	/// </summary>
	public virtual sampleIcon AddPanel(int inX, int inY, string icon, string icon2, string name, int icolor)
	{
		sampleIcon newIcon = new sampleIcon();
		Rect rect = m_SampleIcon.m_basePanel.m_Rect;
		string inStr = null;
		newIcon.m_basePanel = new cGUIPanel();
		newIcon.m_basePanel.m_Rect = new Rect(inX, inY, rect.width, rect.height);
		newIcon.m_basePanel.m_OnMouseClick = o => OnIconClick((cGUIPanel)o);
		newIcon.m_basePanel.m_GUIStyle = new GUIStyle();
		newIcon.m_basePanel.m_ChildList = new Array();
		newIcon.m_IconPanel = new cGUIPanel();
		((cGUIBase)newIcon.m_IconPanel).SetIgnoreMouse(2);
		newIcon.m_IconPanel.m_GUIStyle = new GUIStyle();
		newIcon.m_IconPanel.m_Rect = new Rect(m_SampleIcon.m_IconPanel.m_Rect);
		newIcon.m_FlashPanel = new cGUIPanel();
		((cGUIBase)newIcon.m_FlashPanel).SetIgnoreMouse(2);
		newIcon.m_FlashPanel.m_GUIStyle = new GUIStyle(m_SampleIcon.m_FlashPanel.m_GUIStyle);
		newIcon.m_FlashPanel.m_Rect = new Rect(m_SampleIcon.m_FlashPanel.m_Rect);
		((cGUIBase)newIcon.m_FlashPanel).SetVisible(false);
		newIcon.m_basePanel.m_ChildList.Add((object)newIcon.m_FlashPanel);
		string iconPath = "Assets/Resources/Interface/Texture/" + icon;
		((cGUIBase)newIcon.m_IconPanel).SetIcon(iconPath);
		iconPath = "Assets/Resources/Interface/Texture/" + icon2;
		((cGUIBase)newIcon.m_IconPanel).SetHoverIcon(iconPath);
		newIcon.m_basePanel.m_ChildList.Add((object)newIcon.m_IconPanel);
		newIcon.m_info = new cGUILayout();
		((cGUIBase)newIcon.m_info).SetIgnoreMouse(2);
		newIcon.m_info.m_Rect = new Rect(m_SampleIcon.m_info.m_Rect);
		newIcon.m_info.m_GUIStyle = new GUIStyle(m_SampleIcon.m_info.m_GUIStyle);
		newIcon.m_info.m_bAlignToCenter = true;
		newIcon.m_info.m_ScrollBarWidth = 0;
		newIcon.m_info.m_ScrollToBottom = false;
		inStr = "<color:" + MobTypeColor[icolor] + ">" + name;
		newIcon.m_info.ParseMsg(inStr);
		newIcon.m_basePanel.m_ChildList.Add((object)newIcon.m_info);
		m_IconList.Add((object)newIcon);
		m_SP.m_ChildList.Add((object)newIcon.m_basePanel);
		return newIcon;
	}

	public virtual void ClearAllIcon()
	{
		int length = m_IconList.length;
		for (int i = 0; i < length; i++)
		{
			sampleIcon icon = m_IconList[i] as sampleIcon;
			icon.m_info.ClearAll();
		}
		((CollectionBase)m_SP.m_ChildList).Clear();
		((CollectionBase)m_IconList).Clear();
	}

	public virtual void RebuildInterface()
	{
		// Hides the previous flash panel and drops it, so OnPaint stops changing its alpha.
		if (m_TempPanel != null)
		{
			((cGUIBase)m_TempPanel).SetVisible(false);
			m_TempPanel = null;
		}
		ClearAllIcon();
		cFormMainBottom mainBottom = (cFormMainBottom)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMainBottom));
		cFormMainTop mainTop = (cFormMainTop)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMainTop));
		// The area starts right of the bottom form's raid template and 20 below the title, and
		// ends 10 above the first bottom button and 10 before the top form's mail button.
		Rect rect = default(Rect);
		rect.x = mainBottom.m_RaidTemplete.m_Rect.x + mainBottom.m_RaidTemplete.m_Rect.width;
		rect.y = m_labTitle.m_Rect.y + m_labTitle.m_Rect.height + 20f;
		rect.height = cGUIDesktop.ClipRect.height - (mainBottom.m_ShowBtnArray[0] as cGUIPanel).m_Rect.height - 10f - rect.y;
		rect.width = mainTop.m_PanelRight.m_Rect.x + mainTop.m_MailBtn[0].m_Rect.x - 10f - rect.x;
		string inSectionKOGD = main.g_StringTable.GetString(main.g_PlayerProp.m_iH_ChapterID.ToString(), "section" + m_iNowS.ToString() + "_id");
		string sTemplateKOGD = null;
		// mob_amount plus one, because the loop bound is exclusive and mobs count from 1.
		int mobEnd = main.g_StringTable.GetInt(inSectionKOGD, "mob_amount") + 1;
		int areaWidth = (int)rect.width;
		Vector2 origin = new Vector2(rect.x, rect.y);
		int iconWidth = (int)m_SampleIcon.m_basePanel.m_Rect.width;
		int columns = 5;
		// With an area width of 1000 and an icon width of 150, the gap is (1000-750)/6 = 41 and
		// the step is 191; heights are handled the same way with three gaps around two rows.
		int gapX = (areaWidth - columns * iconWidth) / (columns + 1);
		int stepX = iconWidth + gapX;
		int iconsHeight = (int)(m_SampleIcon.m_basePanel.m_Rect.height * 2);
		int areaHeight = (int)rect.height;
		int gapY = (areaHeight - iconsHeight) / 3;
		int stepY = (int)(m_SampleIcon.m_basePanel.m_Rect.height + (float)gapY);
		sampleIcon icon = null;
		origin.x += (float)gapX;
		origin.y = gapY + rect.y;
		Vector2 cell = new Vector2(0f, 0f);
		int pageOffset = 0;
		for (int mob = 1; mob < mobEnd; mob++)
		{
			sTemplateKOGD = main.g_StringTable.GetString(inSectionKOGD, "mob" + mob.ToString() + "_id");
			int iconId = main.g_StringTable.GetInt(sTemplateKOGD, "section_icon");
			int hoverIconId = default(int);
			int mobType = main.g_StringTable.GetInt(sTemplateKOGD, "raid_mob_type");
			// For a mob beyond progress, an icon below 91002001 uses 91001000 for both images, and
			// a higher icon keeps its id for both.
			if (mob > m_iNowM && !m_bSectionClear)
			{
				if (iconId < 91002001)
				{
					iconId = 91001000;
					hoverIconId = 91001000;
				}
				else if (iconId >= 91002001)
				{
					hoverIconId = iconId;
				}
				mobType = 4;
			}
			else if (iconId == 0)
			{
				// An icon of 0 is derived from the mob number, e.g. mob 3 gives 91001003 with
				// hover 91001103.
				iconId = mob + 91001000;
				hoverIconId = iconId + 100;
			}
			else if (iconId >= 91002001)
			{
				hoverIconId = iconId + 600;
				iconId += 300;
			}
			icon = AddPanel((int)(origin.x + (float)pageOffset + cell.x * (float)stepX), (int)(origin.y + cell.y * (float)stepY), iconId.ToString(), hoverIconId.ToString(), main.g_StringTable.GetString(sTemplateKOGD, "raid_mob_name"), mobType);
			icon.m_basePanel.m_ID = sTemplateKOGD;
			// The tag holds the mob number that OnIconClick compares with m_iNowM.
			icon.m_basePanel.m_iTag = mob;
			if (!m_bSectionClear && mob == m_iNowM)
			{
				((cGUIBase)icon.m_FlashPanel).SetVisible(true);
				m_TempPanel = icon.m_FlashPanel;
			}
			// After the tenth mob, cell.y reaches 2, so the eleventh mob starts at cell 0,0 one
			// area width to the right.
			cell.x += 1f;
			if (cell.x >= (float)columns)
			{
				cell.x = 0f;
				cell.y += 1f;
			}
			if (cell.y >= 2f)
			{
				cell.y = 0f;
				pageOffset += areaWidth;
			}
		}
		sTemplateKOGD = main.g_StringTable.GetString(inSectionKOGD, "section_name");
		m_labTitle.SetCaption(sTemplateKOGD);
	}

	public virtual void OnIconClick(cGUIPanel obj)
	{
		// Mobs past progress ignore clicks unless the section is cleared.
		if (obj.m_iTag > m_iNowM && !m_bSectionClear)
		{
			return;
		}
		// m_ID holds the mob template key set in RebuildInterface.
		string sData = "holiday 6 " + obj.m_ID;
		TcpSocket.MudServerMgr.SInput.SendData(sData);
	}

	public virtual void OnBtnClick(cGUIButton obj)
	{
		int tag = obj.m_iTag;
		if (tag == 202)
		{
			cGUIForm raid01 = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormHolidayRaid01));
			((cGUIForm)(raid01 as cFormHolidayRaid01))?.ShowToFront();
			((cGUIForm)this).Hide();
		}
	}

	/// <summary>
	/// Called by the overlay click and by the timer in OnPaint; resetting the delay to -1 stops
	/// OnPaint from calling it again.
	/// </summary>
	public virtual void OnClearClick(cGUIPanel obj)
	{
		cFormHolidayRaid01 raid01 = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormHolidayRaid01)) as cFormHolidayRaid01;
		((cGUIForm)raid01).ShowToFront();
		m_fClearDelayTime = -1f;
		((cGUIBase)m_clearPanel).SetVisible(false);
		((cGUIBase)m_clrMissionPnl).SetVisible(false);
		((cGUIBase)m_clrSectionPnl).SetVisible(false);
		((cGUIForm)this).Hide();
		EnableNoobForm(enable: true);
	}

	/// <summary>
	/// The tutorial form is toggled only while it exists and is visible.
	/// </summary>
	public virtual void EnableNoobForm(bool enable)
	{
		cGUIForm noobForm = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormNoobScript));
		if (noobForm != null && noobForm.IsVisible())
		{
			((cGUIBase)noobForm).m_bEnabled = enable;
		}
	}
}
