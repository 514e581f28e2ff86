/*
 * Shows the sections of the current holiday chapter as a horizontally scrolling row of clickable
 * panels. Each panel is cloned from template components that OnNewComponent registers and hides.
 * OnShow sets the background, hides competing forms, chooses the selected section and calls
 * RebuildInterface to recreate every panel. A first click on a reached section selects it and
 * shows its message; clicking the selected section again hides this form and brings
 * cFormHolidayRaid02 to the front. That form reads m_iNowS, and it can reset m_iNowS and m_bFirst
 * on this form.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class cFormHolidayRaid01 : cGUIForm
{
    /// <summary>
    /// Groups one section panel: the base panel takes clicks, while its icon child and the label
    /// under the icon ignore the mouse.
    /// </summary>
    [Serializable]
    public class sampleIcon
    {
        public cGUIPanel m_basePanel;

        public cGUIPanel m_icon;

        public cGUILabel m_label;

        /// <summary>
        /// The selection frame is drawn as the base panel's own icon, so passing false clears it by
        /// setting that icon to null.
        /// </summary>
        public virtual void SetFrameOn(bool inBool)
        {
            if (inBool)
            {
                ((cGUIBase)m_basePanel).SetIcon("Assets/Resources/Interface/Texture/Add025.tga");
            }
            else
            {
                ((cGUIBase)m_basePanel).SetIcon((string)null);
            }
        }
    }

    /// <summary>
    /// When true, the next OnShow resets m_iNowS to the highest reached section; cFormHolidayRaid02
    /// sets it back to true after a section is newly cleared.
    /// </summary>
    public bool m_bFirst;
    public cGUILabel m_labTitle;
    public cGUIScrollPanel m_SP;
    public cGUILayout m_layout;
    public sampleIcon m_SampleIcon;

    /// <summary>
    /// Holds the sampleIcon objects in the same order as their base panels in m_SP, so each entry's
    /// tag equals its position plus one.
    /// </summary>
    public Array m_IconList;

    /// <summary>
    /// The 1-based position of the selected section, matched against panel tags; cFormHolidayRaid02
    /// copies it to know which section to list.
    /// </summary>
    public int m_iNowS;

	public cFormHolidayRaid01()
	{
		m_bFirst = true;
		m_SampleIcon = new sampleIcon();
		m_IconList = new Array();
	}

	public override void OnNewComponent(cGUIBase obj)
	{
		// The tag encodes group and index as group*100+index, so tag 402 gives group 4, index 2,
		// which is the label template.
		int group = obj.m_iTag / 100;
		int index = obj.m_iTag % 100;
		if (group == 1)
		{
			m_labTitle = obj as cGUILabel;
		}
		else if (group == 3)
		{
			m_layout = obj as cGUILayout;
		}
		else if (group == 4)
		{
			if (index == 0)
			{
				// The templates stay hidden and only supply rectangles and styles that AddPanel
				// copies.
				m_SampleIcon.m_basePanel = obj as cGUIPanel;
				m_SampleIcon.m_basePanel.m_OnMouseClick = o => OnBtnClick((cGUIPanel)o);
				((cGUIBase)m_SampleIcon.m_basePanel).SetVisible(false);
			}
			else if (index == 1)
			{
				m_SampleIcon.m_icon = obj as cGUIPanel;
				((cGUIBase)m_SampleIcon.m_icon).SetIgnoreMouse(1);
				((cGUIBase)m_SampleIcon.m_icon).SetVisible(false);
			}
			else if (index == 2)
			{
				m_SampleIcon.m_label = obj as cGUILabel;
				((cGUIBase)m_SampleIcon.m_label).SetIgnoreMouse(1);
				((cGUIBase)m_SampleIcon.m_label).SetVisible(false);
			}
		}
		else if (group == 5)
		{
			m_SP = obj as cGUIScrollPanel;
			m_SP.m_bShowScrollBar = false;
		}
		else if (group == 6)
		{
			obj.SetIgnoreMouse(1);
		}
	}

	public override void OnReady()
	{
		OnLanguage();
		((cGUIBase)this).SetIgnoreMouse(1);
	}

	public override void OnLanguage()
	{
	}

	public override void OnShow()
	{
		cCityServerUpdate.DisableMap();
		c2DMapServerUpdate.DisableMap();
		main.g_2DMapManager.Cleanup();
		main.g_PlayerProp.iAreaType = 10;
		object form = null;
		SetBackGround();
		cFormMainTop mainTop = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMainTop)) as cFormMainTop;
		((cGUIForm)mainTop).ShowToFront();
		cFormMainBottom mainBottom = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMainBottom)) as cFormMainBottom;
		((cGUIForm)mainBottom).ShowToFront();
		cFormMainBubble mainBubble = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMainBubble)) as cFormMainBubble;
		((cGUIForm)mainBubble).Hide();
		// Later shows keep the previous selection unless m_bFirst has been set again.
		if (m_bFirst)
		{
			m_iNowS = main.g_PlayerProp.iSection_Max_H;
			m_bFirst = false;
		}
		RebuildInterface();
		string bgm = main.g_StringTable.GetString("10704001", "area_bgm");
		main.g_SoundManger.PlayBGM(bgm);
		// Records the current maximum, so cFormHolidayRaid02.OnShow can tell when it has grown and
		// play the section-clear overlay.
		main.g_PlayerProp.iSection_old_H = main.g_PlayerProp.iSection_Max_H;
		main.g_PlayerProp.m_bHolidayRaid = true;
		form = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormRaid01));
		if (RuntimeServices.ToBool(form))
		{
			((cGUIForm)(form as cFormRaid01)).Hide();
		}
		form = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormRaid02));
		if (RuntimeServices.ToBool(form))
		{
			((cGUIForm)(form as cFormRaid02)).Hide();
		}
	}

	public virtual void SetBackGround()
	{
		// The background file name comes from the chapter's base_map entry, e.g. a value X gives
		// ".../Background/X.tga".
		string mapName = main.g_StringTable.GetString(main.g_PlayerProp.m_iH_ChapterID.ToString(), "base_map");
		object form = null;
		form = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormBackground));
		string inFilename = "Assets/Resources/2DMap/Background/" + mapName + ".tga";
		(form as cFormBackground).SetBackGround(inFilename);
	}

	public override void OnPaint()
	{
		cGUIForm common = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormCommon));
		// Nothing is painted while cFormCommon is visible.
		if ((object)common != null && common.IsVisible())
		{
			return;
		}
		base.OnPaint();
	}

	public override void CalcSize(Vector2 scale, float rate)
	{
		base.CalcSize(scale, rate);
	}

	/// <summary>
	/// Builds a base-to-icon-to-label panel tree from copies of the template rects and styles, tags
	/// it with its position plus one, places it one template width further right, and appends it to
	/// both m_SP and m_IconList.
	/// </summary>
	public virtual sampleIcon AddPanel(int inID)
	{
		string text = inID.ToString();
		int length = m_SP.m_ChildList.length;
		sampleIcon icon = new sampleIcon();
		icon.m_basePanel = new cGUIPanel();
		icon.m_basePanel.m_Rect = new Rect(m_SampleIcon.m_basePanel.m_Rect);
		icon.m_basePanel.m_OnMouseClick = o => OnBtnClick((cGUIPanel)o);
		icon.m_basePanel.m_GUIStyle = new GUIStyle(m_SampleIcon.m_basePanel.m_GUIStyle);
		icon.m_basePanel.m_ChildList = new Array();
		icon.m_icon = new cGUIPanel();
		((cGUIBase)icon.m_icon).SetIgnoreMouse(1);
		icon.m_icon.m_GUIStyle = new GUIStyle(m_SampleIcon.m_icon.m_GUIStyle);
		icon.m_icon.m_Rect = new Rect(m_SampleIcon.m_icon.m_Rect);
		icon.m_icon.m_Parent = icon.m_basePanel;
		icon.m_icon.m_ChildList = new Array();
		icon.m_basePanel.m_ChildList.Add((object)icon.m_icon);
		icon.m_label = new cGUILabel();
		((cGUIBase)icon.m_label).SetIgnoreMouse(1);
		icon.m_label.m_Rect = new Rect(m_SampleIcon.m_label.m_Rect);
		icon.m_label.m_GUIStyle = new GUIStyle(m_SampleIcon.m_label.m_GUIStyle);
		icon.m_label.m_Parent = icon.m_icon;
		icon.m_icon.m_ChildList.Add((object)icon.m_label);
		icon.m_basePanel.m_ID = text;
		icon.m_basePanel.m_iTag = length + 1;
		string sectionIcon = main.g_StringTable.GetString(text, "section_icon");
		long result = 0L;
		long result2 = 0L;
		// If section_icon parses to 500 and the section is reached, the normal icon is 501 and the
		// hover icon is 502; if it is not reached, both are 500. If parsing fails, both are 0.
		if (long.TryParse(sectionIcon, out result))
		{
			result2 = result + 2;
			// length is the 0-based position, so position 2 (section 3) counts as reached when the
			// maximum is at least 3.
			if (length < main.g_PlayerProp.iSection_Max_H)
			{
				result += 1;
			}
			else
			{
				result2 = result;
			}
		}
		string iconPath = "Assets/Resources/Interface/Texture/" + result.ToString();
		((cGUIBase)icon.m_icon).SetIcon(iconPath);
		iconPath = "Assets/Resources/Interface/Texture/" + result2.ToString();
		((cGUIBase)icon.m_icon).SetHoverIcon(iconPath);
		icon.m_label.SetCaption(main.g_StringTable.GetString(text, "section_name"));
		icon.m_basePanel.m_Rect.x = m_SampleIcon.m_basePanel.m_Rect.width * (float)length;
		icon.m_basePanel.m_Rect.y = 0f;
		icon.m_basePanel.m_Parent = m_SP;
		m_SP.m_ChildList.Add((object)icon.m_basePanel);
		m_IconList.Add((object)icon);
		return icon;
	}

	/// <summary>
	/// Matches on the base panel's tag, which is the 1-based position set by AddPanel; returns null
	/// when nothing matches.
	/// </summary>
	public virtual sampleIcon FindIconUseSID(int inID)
	{
		sampleIcon found = null;
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator((object)m_IconList);
		while (enumerator.MoveNext())
		{
			sampleIcon icon = (sampleIcon)enumerator.Current;
			if (icon.m_basePanel.m_iTag == inID)
			{
				found = icon;
				UnityRuntimeServices.Update(enumerator, (object)icon);
				return found;
			}
		}
		return found;
	}

	/// <summary>
	/// Releases each label's font texture before dropping all panel references, so no texture stays
	/// held by discarded labels.
	/// </summary>
	public virtual void ClearAllIcon()
	{
		int length = m_IconList.length;
		for (int i = 0; i < length; i++)
		{
			sampleIcon icon = m_IconList[i] as sampleIcon;
			((cGUIBase)icon.m_label).ReleaseFontTexture();
		}
		((CollectionBase)m_SP.m_ChildList).Clear();
		((CollectionBase)m_IconList).Clear();
	}

	public virtual void RebuildInterface()
	{
		ClearAllIcon();
		sampleIcon icon = null;
		string chapterId = main.g_PlayerProp.m_iH_ChapterID.ToString();
		m_labTitle.SetCaption(main.g_StringTable.GetString(chapterId, "chapter_name"));
		int sectionAmount = main.g_StringTable.GetInt(chapterId, "section_amount");
		// Section ids come from the chapter keys section1_id up to sectionN_id, where N is
		// section_amount.
		for (int i = 1; i <= sectionAmount; i++)
		{
			int sectionId = main.g_StringTable.GetInt(chapterId, "section" + i.ToString() + "_id");
			icon = AddPanel(sectionId);
		}
		// Scrolls so the selected panel is at the left edge, e.g. a width of 120 with m_iNowS 3
		// gives an x of 240.
		m_SP.OnReady();
		Vector2 inPos = new Vector2(m_SampleIcon.m_basePanel.m_Rect.width * (float)(m_iNowS - 1), 0f);
		m_SP.SetScrollPos(inPos);
		icon = FindIconUseSID(m_iNowS);
		icon?.SetFrameOn(inBool: true);
	}

	public virtual void OnBtnClick(cGUIPanel obj)
	{
		int tag = obj.m_iTag;
		// Sections past the reached maximum ignore clicks.
		if (tag > main.g_PlayerProp.iSection_Max_H)
		{
			return;
		}
		if (tag != m_iNowS)
		{
			sampleIcon icon = FindIconUseSID(m_iNowS);
			icon?.SetFrameOn(inBool: false);
			m_iNowS = tag;
			icon = FindIconUseSID(m_iNowS);
			icon?.SetFrameOn(inBool: true);
			// m_ID holds the section id string set in AddPanel, so the message is looked up per
			// section.
			string message = main.g_StringTable.GetString(obj.m_ID, "section_msg");
			m_layout.ClearAll();
			m_layout.ParseMsg(message);
		}
		else
		{
			cGUIForm raid02 = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormHolidayRaid02));
			if ((object)raid02 != null)
			{
				((cGUIForm)(raid02 as cFormHolidayRaid02)).ShowToFront();
			}
			((cGUIForm)this).Hide();
		}
	}
}
