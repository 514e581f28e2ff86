/*
 * Shows the mobs of one raid chapter and section as a grid of clickable icons, five columns by two
 * rows per page, with further pages laid out to the right. OnNewComponent binds template controls
 * by tag. OnShow reads the chapter and section from cFormRaid01, decides whether the section is
 * fully cleared, and rebuilds the grid. It may also start a chapter or section clear animation,
 * which OnPaint dismisses after m_fClearNeedTime seconds. Clicking an unlocked icon sends a raid
 * command and stores the selection in g_PlayerProp. ServerUpdateRecord fills mRecordMap, which
 * AddPanel reads for score badges, so records must arrive before RebuildInterface for badges to
 * appear.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;
using Array = UnityScript.Lang.Array;

[Serializable]
public class cFormRaid02 : cGUIForm
{
	/// <summary>
	/// Indexed by the mob type that AddPanel receives as icolor. RebuildInterface forces index 4
	/// for locked mobs, and any type outside 0..4 would throw.
	/// </summary>
	[NonSerialized]
	public static string[] MobTypeColor = new string[]
	{
		"90701001",
		"90701011",
		"90701009",
		"90701005",
		"90701003"
	};
	public cGUILabel m_labTitle;
	public cGUIButton m_btn;
	public cGUIPanel m_SP;
	/// <summary>
	/// Template controls bound from tags 400 to 404. AddPanel copies their rects and styles for
	/// every new icon, so all five must be bound before RebuildInterface runs.
	/// </summary>
	public cFormRaid02.sampleIcon m_SampleIcon = new cFormRaid02.sampleIcon();
	public Array m_IconList = new Array();
	public int m_iNowC;
	public int m_iNowS;
	/// <summary>
	/// Highest reachable mob index, 1-based. It is set only when the shown section is the player's
	/// current frontier, and it is read only while m_bSectionClear is false.
	/// </summary>
	public int m_iNowM;
	public string m_sSectionKOGD;
	/// <summary>
	/// True when the shown chapter or section is behind the player's maximum, which unlocks every
	/// mob.
	/// </summary>
	public bool m_bSectionClear;
	public cGUIPanel m_clearPanel;
	public cGUIPanel m_clrMissionPnl;
	public cGUIPanel m_clrSectionPnl;
	/// <summary>
	/// -1 means no clear animation is running. Any other value is the real seconds elapsed, which
	/// OnPaint advances.
	/// </summary>
	public float m_fClearDelayTime = -1f;
	public float m_fClearNeedTime = 6f;
	/// <summary>
	/// Flash panel of the current target mob. OnPaint copies g_PlayerProp.m_fAlpha onto it every
	/// frame.
	/// </summary>
	public cGUIPanel m_TempPanel;
	public bool m_bShowLoseGuide;
	/// <summary>
	/// Filled by SetAchievement: [0] becomes the caption, and [1] &gt; 0 selects Icon015 instead of
	/// Icon016.
	/// </summary>
	public int[] m_iNeedData = new int[2];
	public cGUIPanel m_panelAchIcon;
	public cGUILabel m_labelAchIcon;
	/// <summary>
	/// Maps a mob id to its server record value. Only mobs present here get a score badge in
	/// AddPanel.
	/// </summary>
	public Hashtable mRecordMap = new Hashtable();
	public override void OnNewComponent(cGUIBase obj)
	{
		// The hundreds pick the control group and the remainder picks the sub-part. For example,
		// tag 403 gives group 4, part 3, the flash panel template.
		int num = obj.m_iTag / 100;
		int num2 = obj.m_iTag % 100;
		switch (num)
		{
		case 1:
			this.m_labTitle = obj as cGUILabel;
			break;
		case 2:
			this.m_btn = obj as cGUIButton;
			this.m_btn.m_OnMouseClick = o => this.OnBtnClick(o as cGUIButton);
			break;
		case 4:
			switch (num2)
			{
			case 0:
				this.m_SampleIcon.m_basePanel = obj as cGUIPanel;
				this.m_SampleIcon.m_basePanel.m_OnMouseClick = o => this.OnIconClick(o as cGUIPanel);
				break;
			case 1:
				this.m_SampleIcon.m_IconPanel = obj as cGUIPanel;
				this.m_SampleIcon.m_IconPanel.SetIgnoreMouse(2);
				break;
			case 2:
				this.m_SampleIcon.m_info = obj as cGUILayout;
				this.m_SampleIcon.m_info.SetIgnoreMouse(2);
				break;
			case 3:
				this.m_SampleIcon.m_FlashPanel = obj as cGUIPanel;
				this.m_SampleIcon.m_FlashPanel.SetIgnoreMouse(2);
				break;
			case 4:
				this.m_SampleIcon.m_ScorePanel = obj as cGUIPanel;
				this.m_SampleIcon.m_ScorePanel.SetIgnoreMouse(2);
				break;
			}
			break;
		case 5:
			this.m_SP = obj as cGUIPanel;
			this.m_SP.SetIgnoreMouse(1);
			break;
		case 6:
			this.m_clearPanel = obj as cGUIPanel;
			obj.m_OnMouseClick = o => this.OnClearClick(o as cGUIPanel);
			break;
		case 7:
			this.m_clrMissionPnl = obj as cGUIPanel;
			obj.SetIgnoreMouse(1);
			break;
		case 8:
			this.m_clrSectionPnl = obj as cGUIPanel;
			obj.SetIgnoreMouse(1);
			break;
		case 9:
			this.m_panelAchIcon = obj as cGUIPanel;
			this.m_panelAchIcon.m_OnMouseClick = this.OnAchClick;
			break;
		case 10:
			this.m_labelAchIcon = obj as cGUILabel;
			this.m_labelAchIcon.m_OnMouseClick = this.OnAchClick;
			break;
		}
	}

	public override void OnReady()
	{
		this.OnLanguage();
		this.SetIgnoreMouse(1);
		// Loads eight animation frames per panel by appending 1..8 to each key prefix.
		for (int i = 1; i < 9; i++)
		{
			this.m_clrMissionPnl.m_ImageList.AddFormGameUIWWW(string.Format("{0}{1}", new object[]
			{
				"9081400",
				i
			}));
			this.m_clrSectionPnl.m_ImageList.AddFormGameUIWWW(string.Format("{0}{1}", new object[]
			{
				"9081500",
				i
			}));
		}
		this.m_clrMissionPnl.SetAnimateMode(cGUIPanel.eAnimMode.once);
		this.m_clrSectionPnl.SetAnimateMode(cGUIPanel.eAnimMode.once);
	}

	public override void OnLanguage()
	{
	}

	public override void OnShow()
	{
		main.g_PlayerProp.iAreaType = 5;
		cFormRaid01 cFormRaid = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormRaid01)) as cFormRaid01;
		this.m_iNowC = cFormRaid.m_iNowC;
		this.m_iNowS = cFormRaid.m_iNowS;
		cFormRaid.SetBackGround();
		// An earlier chapter, or an earlier section of the max chapter, counts as fully cleared.
		// Otherwise this is the frontier, and only mobs up to iMob_Max are reachable.
		if (this.m_iNowC < main.g_PlayerProp.iChapter_Max)
		{
			this.m_bSectionClear = true;
		}
		else if (this.m_iNowS < main.g_PlayerProp.iSection_Max)
		{
			this.m_bSectionClear = true;
		}
		else
		{
			this.m_bSectionClear = false;
			this.m_iNowM = main.g_PlayerProp.iMob_Max;
		}
		this.RebuildInterface();
		main.g_SoundManger.PlayBGM(main.g_StringTable.GetString("10704001", "area_bgm"));
		// A new chapter takes precedence: the chapter clear is shown and the rest of the setup is
		// skipped. A new section also moves cFormRaid01 to the new max section.
		if (main.g_PlayerProp.iChapter_old < main.g_PlayerProp.iChapter_Max)
		{
			this.ShowChapterClear();
			cFormRaid.m_bFirst = true;
		}
		else
		{
			if (main.g_PlayerProp.iSection_old < main.g_PlayerProp.iSection_Max)
			{
				this.ShowSectionClear();
				cFormRaid.m_iNowS = main.g_PlayerProp.iSection_Max;
				cFormRaid.m_bFirst = true;
			}
			main.g_PlayerProp.m_ibackUI = 3;
			// The lose guide hint is consumed once, then the flag is reset.
			if (this.m_bShowLoseGuide)
			{
				cFormLoseGuide cFormLoseGuide = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormLoseGuide)) as cFormLoseGuide;
				if (cFormLoseGuide != null)
				{
					cFormLoseGuide.GetHintRandom();
				}
				this.m_bShowLoseGuide = false;
			}
			main.g_PlayerProp.m_bHolidayRaid = false;
			// These forms are raised back above this one if they are visible.
			cFormMultiUse cFormMultiUse = (cFormMultiUse)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMultiUse));
			if (cFormMultiUse != null && cFormMultiUse.IsVisible())
			{
				cFormMultiUse.ShowToFront();
			}
			cGUIForm form = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMedalObtain));
			if (form != null && form.IsVisible())
			{
				(form as cFormMedalObtain).ShowToFront();
			}
		}
	}

	public virtual void ShowChapterClear()
	{
		// Starting the timer at 0 lets OnPaint count toward auto-dismiss. The noob script form
		// stays disabled until OnClearClick enables it again.
		this.m_fClearDelayTime = 0f;
		this.m_clearPanel.SetVisible(true);
		this.m_clrMissionPnl.SetVisible(true);
		this.m_clrMissionPnl.SetAnimate(true);
		this.EnableNoobForm(false);
	}

	public virtual void ShowSectionClear()
	{
		this.m_fClearDelayTime = 0f;
		this.m_clearPanel.SetVisible(true);
		this.m_clrSectionPnl.SetVisible(true);
		this.m_clrSectionPnl.SetAnimate(true);
		this.EnableNoobForm(false);
	}

	public override void OnPaint()
	{
		// While cFormCommon is visible, nothing is painted and the clear timer pauses.
		cGUIForm form = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormCommon));
		if (form != null && form.IsVisible())
		{
			return;
		}
		base.OnPaint();
		if (this.m_TempPanel != null)
		{
			this.m_TempPanel.m_fAlpha = main.g_PlayerProp.m_fAlpha;
		}
		if (this.m_fClearDelayTime == -1f)
		{
			return;
		}
		// Dividing by timeScale turns the scaled delta into real seconds, so the delay ignores
		// game speed changes.
		this.m_fClearDelayTime += Time.deltaTime / Time.timeScale;
		if (this.m_fClearDelayTime >= this.m_fClearNeedTime)
		{
			this.OnClearClick(null);
		}
	}

	public virtual cFormRaid02.sampleIcon AddPanel(int inX, int inY, string icon, string icon2, string name, int icolor, int mob)
	{
		// Builds a fresh icon whose base panel sits at (inX, inY) with the template's size. Its
		// children are the flash panel (hidden), the icon, the name text and an optional score
		// badge, all copying template rects.
		cFormRaid02.sampleIcon sampleIcon = new cFormRaid02.sampleIcon();
		Rect rect = this.m_SampleIcon.m_basePanel.m_Rect;
		sampleIcon.m_basePanel = new cGUIPanel();
		sampleIcon.m_basePanel.m_Rect = new Rect((float)inX, (float)inY, rect.width, rect.height);
		sampleIcon.m_basePanel.m_OnMouseClick = o => this.OnIconClick(o as cGUIPanel);
		sampleIcon.m_basePanel.m_GUIStyle = new GUIStyle();
		sampleIcon.m_basePanel.m_ChildList = new Array();
		sampleIcon.m_FlashPanel = new cGUIPanel();
		sampleIcon.m_FlashPanel.SetIgnoreMouse(2);
		sampleIcon.m_FlashPanel.m_GUIStyle = new GUIStyle(this.m_SampleIcon.m_FlashPanel.m_GUIStyle);
		sampleIcon.m_FlashPanel.m_Rect = new Rect(this.m_SampleIcon.m_FlashPanel.m_Rect);
		sampleIcon.m_FlashPanel.SetVisible(false);
		sampleIcon.m_basePanel.m_ChildList.Add(sampleIcon.m_FlashPanel);
		sampleIcon.m_IconPanel = new cGUIPanel();
		sampleIcon.m_IconPanel.SetIgnoreMouse(2);
		sampleIcon.m_IconPanel.m_GUIStyle = new GUIStyle();
		sampleIcon.m_IconPanel.m_Rect = new Rect(this.m_SampleIcon.m_IconPanel.m_Rect);
		string icon3 = "Assets/Resources/Interface/Texture/" + icon;
		sampleIcon.m_IconPanel.SetIcon(icon3);
		icon3 = "Assets/Resources/Interface/Texture/" + icon2;
		sampleIcon.m_IconPanel.SetHoverIcon(icon3);
		sampleIcon.m_basePanel.m_ChildList.Add(sampleIcon.m_IconPanel);
		sampleIcon.m_info = new cGUILayout();
		sampleIcon.m_info.SetIgnoreMouse(2);
		sampleIcon.m_info.m_Rect = new Rect(this.m_SampleIcon.m_info.m_Rect);
		sampleIcon.m_info.m_GUIStyle = new GUIStyle(this.m_SampleIcon.m_info.m_GUIStyle);
		sampleIcon.m_info.m_bAlignToCenter = true;
		sampleIcon.m_info.m_ScrollBarWidth = 0;
		sampleIcon.m_info.m_ScrollToBottom = false;
		// The name is prefixed with a color tag chosen by mob type.
		string msg = "<color:" + cFormRaid02.MobTypeColor[icolor] + ">" + name;
		sampleIcon.m_info.ParseMsg(msg);
		sampleIcon.m_basePanel.m_ChildList.Add(sampleIcon.m_info);
		if (this.mRecordMap.ContainsKey(mob))
		{
			int num = RuntimeServices.UnboxInt32(this.mRecordMap[mob]);
			sampleIcon.m_ScorePanel = new cGUIPanel();
			sampleIcon.m_ScorePanel.SetIgnoreMouse(2);
			sampleIcon.m_ScorePanel.m_GUIStyle = new GUIStyle();
			sampleIcon.m_ScorePanel.m_Rect = new Rect(this.m_SampleIcon.m_ScorePanel.m_Rect);
			// The texture number is 80 minus the record, padded to three digits: a record of 5
			// gives In_icon075.
			icon3 = string.Format("Assets/Resources/Interface/Texture/In_icon{0:000}", 80 - num);
			sampleIcon.m_ScorePanel.SetIcon(icon3);
			sampleIcon.m_basePanel.m_ChildList.Add(sampleIcon.m_ScorePanel);
		}
		// The icon is kept in m_IconList and its base panel is attached to the scroll panel for
		// drawing.
		this.m_IconList.Add(sampleIcon);
		this.m_SP.m_ChildList.Add(sampleIcon.m_basePanel);
		return sampleIcon;
	}

	public virtual void ClearAllIcon()
	{
		int length = this.m_IconList.length;
		for (int i = 0; i < length; i++)
		{
			cFormRaid02.sampleIcon sampleIcon = this.m_IconList[i] as cFormRaid02.sampleIcon;
			// Clears each info layout's text, then detaches every icon from m_SP.
			sampleIcon.m_info.ClearAll();
		}
		this.m_SP.m_ChildList.Clear();
	}

	public virtual void RebuildInterface()
	{
		if (this.m_TempPanel != null)
		{
			this.m_TempPanel.SetVisible(false);
			this.m_TempPanel = null;
		}
		this.ClearAllIcon();
		cFormMainBottom cFormMainBottom = (cFormMainBottom)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMainBottom));
		cFormMainTop cFormMainTop = (cFormMainTop)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMainTop));
		Rect rect = default(Rect);
		// The grid area runs from the right edge of the bottom bar's raid template to 10 before
		// the top bar's mail button. Vertically it runs from 20 below the title to 10 above the
		// bottom buttons.
		rect.x = cFormMainBottom.m_RaidTemplete.m_Rect.x + cFormMainBottom.m_RaidTemplete.m_Rect.width;
		rect.y = this.m_labTitle.m_Rect.y + this.m_labTitle.m_Rect.height + 20f;
		rect.height = cGUIDesktop.ClipRect.height - (cFormMainBottom.m_ShowBtnArray[0] as cGUIPanel).m_Rect.height - 10f - rect.y;
		rect.width = cFormMainTop.m_PanelRight.m_Rect.x + cFormMainTop.m_MailBtn[0].m_Rect.x - 10f - rect.x;
		// Section key = 13500000 + 1000*chapter + 100*section. Chapter 2, section 3 gives
		// "13502300".
		int num = 13500000;
		num += 1000 * this.m_iNowC;
		num += 100 * this.m_iNowS;
		string sectionKOGD = num.ToString();
		string text = null;
		// Plus one so the loop covers mobs 1 to mob_amount inclusive.
		int num2 = main.g_StringTable.GetInt(sectionKOGD, "mob_amount") + 1;
		int num3 = (int)rect.width;
		Vector2 vector = new Vector2(rect.x, rect.y);
		int num4 = num3;
		int num5 = (int)this.m_SampleIcon.m_basePanel.m_Rect.width;
		int num6 = 5;
		// Five columns with six equal gaps. Width 800 and icon width 100 give a gap of (800-500)/6
		// = 50 and a column step of 150.
		int num7 = (num4 - num6 * num5) / (num6 + 1);
		int num8 = num5 + num7;
		int num9 = (int)((float)this.m_SampleIcon.m_basePanel.m_Rect.height * 2f);
		int num10 = (int)rect.height;
		// Two rows with three equal gaps. Height 400 and icon height 80 give a gap of (400-160)/3
		// = 80 and a row step of 160.
		int num11 = (num10 - num9) / 3;
		int num12 = (int)((float)this.m_SampleIcon.m_basePanel.m_Rect.height + (float)num11);
		cFormRaid02.sampleIcon sampleIcon = null;
		vector.x += (float)num7;
		vector.y += (float)num11;
		Vector2 vector2 = new Vector2(0f, 0f);
		int num14 = 0;
		for (int i = 1; i < num2; i++)
		{
			text = main.g_StringTable.GetString(sectionKOGD, "mob" + i + "_id");
			int num15 = main.g_StringTable.GetInt(text, "section_icon");
			int num16 = 0;
			int num17 = main.g_StringTable.GetInt(text, "raid_mob_type");
			// Locked mob: icon ids below 91002001 become the placeholder 91001000 for both images,
			// larger ids reuse their own id for hover, and the type is forced to 4.
			if (i > this.m_iNowM && !this.m_bSectionClear)
			{
				if (num15 < 91002001)
				{
					num15 = 91001000;
					num16 = 91001000;
				}
				else if (num15 >= 91002001)
				{
					num16 = num15;
				}
				num17 = 4;
			}
			else if (num15 == 0)
			{
				// An unset icon id is derived from the index: mob 3 gets icon 91001003 and hover
				// 91001103.
				num15 = i + 91001000;
				num16 = num15 + 100;
			}
			else if (num15 >= 91002001)
			{
				// Hover is computed before the icon shift: 91002001 gives hover 91002601 and icon
				// 91002301. Other non-zero ids keep hover "0".
				num16 = num15 + 600;
				num15 += 300;
			}
			// x = start + page offset + column*step, and y = start + row*step. The mob id string,
			// parsed as an int, is the record lookup key.
			sampleIcon = this.AddPanel((int)(vector.x + (float)num14 + vector2.x * (float)num8), (int)(vector.y + vector2.y * (float)num12), num15.ToString(), num16.ToString(), main.g_StringTable.GetString(text, "raid_mob_name"), num17, UnityBuiltins.parseInt(text));
			sampleIcon.m_basePanel.m_ID = text;
			// The 1-based mob index is stored as the tag, and OnIconClick compares it to m_iNowM.
			sampleIcon.m_basePanel.m_iTag = i;
			if (!this.m_bSectionClear && i == this.m_iNowM)
			{
				sampleIcon.m_FlashPanel.SetVisible(true);
				this.m_TempPanel = sampleIcon.m_FlashPanel;
			}
			// After five columns the next row starts. After two rows a new page starts one full
			// width to the right, so mob 11 opens page two.
			vector2.x += 1f;
			if (vector2.x >= (float)num6)
			{
				vector2.x = 0f;
				vector2.y += 1f;
			}
			if (vector2.y >= 2f)
			{
				vector2.y = 0f;
				num14 += num3;
			}
		}
		text = string.Concat(new string[]
		{
			this.m_iNowC.ToString(),
			" - ",
			this.m_iNowS.ToString(),
			"  ",
			main.g_StringTable.GetString(sectionKOGD, "section_name")
		});
		this.m_labTitle.SetCaption(text);
		this.SetAchievement();
	}

	public virtual void OnIconClick(cGUIPanel obj)
	{
		// Clicks on locked icons are ignored.
		if (obj.m_iTag > this.m_iNowM && !this.m_bSectionClear)
		{
			return;
		}
		// Sends the mob id, records the chosen chapter, section and mob, and snapshots the current
		// maxima into the skip fields.
		TcpSocket.MudServerMgr.SInput.SendData("raid 4 " + obj.m_ID);
		main.g_PlayerProp.iChapter_Select = this.m_iNowC;
		main.g_PlayerProp.iSection_Select = this.m_iNowS;
		main.g_PlayerProp.iMob_Select = obj.m_iTag;
		main.g_PlayerProp.iSection_skip = main.g_PlayerProp.iSection_Max;
		main.g_PlayerProp.iChapter_skip = main.g_PlayerProp.iChapter_Max;
		main.g_PlayerProp.iMob_skip = main.g_PlayerProp.iMob_Max;
	}

	public virtual void OnBtnClick(cGUIButton obj)
	{
		int iTag = obj.m_iTag;
		// Only tag 202 is handled: it returns to cFormRaid01 and hides this form.
		if (iTag == 202)
		{
			cGUIForm form = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormRaid01));
			if (form != null)
			{
				(form as cFormRaid01).ShowToFront();
			}
			this.Hide();
		}
	}

	public virtual void OnClearClick(cGUIPanel obj)
	{
		// Shared by clicks and by OnPaint's timeout, which passes null. Resetting the timer to -1
		// stops OnPaint's countdown.
		cFormRaid01 cFormRaid = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormRaid01)) as cFormRaid01;
		cFormRaid.ShowToFront();
		this.m_fClearDelayTime = -1f;
		this.m_clearPanel.SetVisible(false);
		this.m_clrMissionPnl.SetVisible(false);
		this.m_clrSectionPnl.SetVisible(false);
		this.Hide();
		this.EnableNoobForm(true);
	}

	public virtual void EnableNoobForm(bool enable)
	{
		cGUIForm form = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormNoobScript));
		// The noob form is toggled only while it is visible.
		if (form != null && form.IsVisible())
		{
			form.m_bEnabled = enable;
		}
	}

	public virtual void ServerUpdateRecord(MudDataMixedMapping DataMixMapping)
	{
		for (int i = 0; i < DataMixMapping.GetCount(); i++)
		{
			// Entries are merged into mRecordMap, overwriting existing keys. Keys absent from this
			// update are kept.
			int key_INT = DataMixMapping.GetKey_INT(i);
			int item_INT = DataMixMapping.GetItem_INT(i);
			this.mRecordMap[key_INT] = item_INT;
		}
	}

	public virtual void SetAchievement()
	{
		string icon = null;

		cFormCommon obdoorCF = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormCommon)) as cFormCommon;
		cFormAchievement formScores = obdoorCF.GetTab(eFormCommonTab.eTabAchievement) as cFormAchievement;
		// Fetches the per-chapter achievement score pair from the achievement tab of cFormCommon.
		this.m_iNeedData = formScores.getAchievementScore(this.m_iNowC);
		if (this.m_iNeedData[1] > 0)
		{
			icon = "Assets/Resources/Interface/Texture/Icon015.tag";
		}
		else
		{
			icon = "Assets/Resources/Interface/Texture/Icon016.tag";
		}
		this.m_panelAchIcon.SetIcon(icon);
		this.m_panelAchIcon.SetCaption(this.m_iNeedData[0].ToString());
	}

	public virtual void OnAchClick(cGUIBase obj)
	{
		// Shared by the achievement panel and its label, and opens the achievement tab.
		cFormCommon cFormCommon = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormCommon)) as cFormCommon;
		cFormCommon.ShowTab(eFormCommonTab.eTabAchievement);
	}

	[Serializable]
	public class sampleIcon
	{
		/// <summary>
		/// One grid cell. Only m_basePanel receives clicks, and its children are drawn inside it.
		/// </summary>
		public cGUIPanel m_basePanel;
		public cGUIPanel m_IconPanel;
		public cGUIPanel m_FlashPanel;
		public cGUILayout m_info;
		public cGUIPanel m_ScorePanel;
	}
}
