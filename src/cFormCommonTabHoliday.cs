/*
 * Runs the holiday tab of a common form. It binds its widgets by ID and tag as they are created,
 * fills the fixed captions from the "HOLIDAY" message table, and sends "holiday 1" to the server
 * each time the tab is shown. The SetData, Progress, SetReward and SetTime handlers store the
 * player's holiday state and fill the widgets that depend on data. OnUpdate counts down the title
 * timer one second at a time from real elapsed time. m_fNowTime is both the last tick timestamp
 * and the on/off switch for that countdown: OnShow sets it and OnHide clears it.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class cFormCommonTabHoliday : cFormCommonTab
{
	public cGUILabel[] m_LblTile = { };
	public cGUIPanel m_PnlIcon;
	public cGUILayout[] m_Layout = { };
	public cGUILabel[] m_LblText = { };
	public cGUIButton[] m_Btn = { };
	public cGUILabel m_lbCD;
	/// <summary>
	/// Realtime timestamp of the last OnUpdate tick. Zero means the countdown is paused.
	/// </summary>
	public float m_fNowTime;
	/// <summary>
	/// Real seconds gathered since the last one-second decrement. It stays below 1 after each tick.
	/// </summary>
	public float m_fPassTime;
	/// <summary>
	/// Seconds left on the countdown, kept as a float and clamped at zero.
	/// </summary>
	public float m_fTitleTime;
	/// <summary>
	/// These sizes fix the valid tags: title 0-2, layout 0-2, text 0-4 and btn 0-1. A widget tagged
	/// outside that range throws IndexOutOfRangeException in OnNewComponent.
	/// </summary>
	public cFormCommonTabHoliday()
	{
		m_LblTile = new cGUILabel[3];
		m_Layout = new cGUILayout[3];
		m_LblText = new cGUILabel[5];
		m_Btn = new cGUIButton[2];
	}
	/// <summary>
	/// Stores each created widget by its ID, using m_iTag as the array slot. Unknown IDs are
	/// ignored. If the widget is not the expected type, the `as` cast stores null.
	/// </summary>
	public override void OnNewComponent(cGUIBase obj)
	{
		string iD = obj.m_ID;
		if (iD == "title")
			m_LblTile[obj.m_iTag] = obj as cGUILabel;
		else if (iD == "Icon")
			m_PnlIcon = obj as cGUIPanel;
		else if (iD == "layout")
			m_Layout[obj.m_iTag] = obj as cGUILayout;
		else if (iD == "text")
			m_LblText[obj.m_iTag] = obj as cGUILabel;
		else if (iD == "btn")
		{
			m_Btn[obj.m_iTag] = obj as cGUIButton;
			// Both buttons share one handler, and OnBtn tells them apart by tag.
			m_Btn[obj.m_iTag].m_OnMouseClick = OnBtn;
		}
		else if (iD == "cd")
			m_lbCD = obj as cGUILabel;
	}
	public override void OnReady()
	{
		// This runs after the widgets are bound, because OnLanguage indexes straight into the
		// arrays and would throw NullReferenceException on any slot left unbound.
		OnLanguage();
	}
	/// <summary>
	/// Sets only the fixed texts. Title 0, texts 2 and 4, and layouts 1 and 2 are filled from
	/// server data instead.
	/// </summary>
	public override void OnLanguage()
	{
		m_LblTile[1].SetCaption(main.g_StringTable.GetMessage("HOLIDAY", 7));
		m_LblTile[2].SetCaption(main.g_StringTable.GetMessage("HOLIDAY", 25));
		// The layout is cleared first so that running this again after a language change replaces
		// the message rather than adding to it.
		m_Layout[0].ClearAll();
		m_Layout[0].ParseMsg(main.g_StringTable.GetMessage("HOLIDAY", 2));
		m_LblText[0].SetCaption(main.g_StringTable.GetMessage("HOLIDAY", 3));
		m_LblText[1].SetCaption(main.g_StringTable.GetMessage("HOLIDAY", 4));
		m_LblText[3].SetCaption(main.g_StringTable.GetMessage("HOLIDAY", 5));
		m_Btn[0].SetCaption(main.g_StringTable.GetMessage("HOLIDAY", 6));
		m_Btn[1].SetCaption(main.g_StringTable.GetMessage("HOLIDAY", 27));
	}
	public override void OnShow(cFormCommon pFormCommon)
	{
		bool bTrue = true;
		// Rebuilds the tab strip. The limited-time tab is always added, the activity tab from
		// level 22, and the holiday tab only while m_bHoliday is set. The holiday tab is then
		// selected.
		pFormCommon.AddTab(eFormCommonTab.eTabLimitTimeAct);
		if (main.g_PlayerProp.iLevel >= 22)
			pFormCommon.AddTab(eFormCommonTab.eTabActivity);
		if (main.g_PlayerProp.m_bHoliday == bTrue)
			pFormCommon.AddTab(eFormCommonTab.eTabHoliday);
		pFormCommon.SetCurrentTab(eFormCommonTab.eTabHoliday);
		TcpSocket.MudServerMgr.SInput.SendData("holiday 1");
		// Restarts the countdown clock. Clearing the leftover fraction stops a partial second from
		// an earlier showing from firing a tick at once.
		m_fNowTime = Time.realtimeSinceStartup;
		m_fPassTime = 0;
	}
	public override void OnHide()
	{
		// This pauses the countdown without changing m_fTitleTime. Time spent hidden is not
		// subtracted when the tab is shown again, because OnShow resets the timestamp.
		m_fNowTime = 0;
	}
	/// <summary>
	/// Item 0 is a flag. Any value other than 1 clears m_bHoliday and returns with the widgets
	/// unchanged. Item 1 is the holiday ID, and its string form is the row key for every string
	/// table lookup below.
	/// </summary>
	public virtual void SetData(MudDataMixedArray mixArray)
	{
		int j;
		if (mixArray.GetItem_INT(0) != 1)
		{
			main.g_PlayerProp.m_bHoliday = false;
			return;
		}
		main.g_PlayerProp.m_bHoliday = true;
		main.g_PlayerProp.m_iHolidayID = mixArray.GetItem_INT(1);
		main.g_PlayerProp.m_iH_ChapterID = main.g_StringTable.GetInt(Convert.ToString(main.g_PlayerProp.m_iHolidayID), "raid_chapter_id");
		m_Layout[2].ClearAll();
		// A chapter ID of 0 hides button 1 and shows message 28. Any other ID shows the button and
		// message 26.
		if (main.g_PlayerProp.m_iH_ChapterID == 0)
		{
			m_Btn[1].Hide();
			m_Layout[2].ParseMsg(main.g_StringTable.GetMessage("HOLIDAY", 28));
		}
		else
		{
			m_Btn[1].Show();
			m_Layout[2].ParseMsg(main.g_StringTable.GetMessage("HOLIDAY", 26));
		}
		m_LblTile[0].SetCaption(main.g_StringTable.GetString(Convert.ToString(main.g_PlayerProp.m_iHolidayID), "holiday_name"));
		// Builds a numbered list in which only fields equal to 1 add a line, and j counts just
		// those lines. For example, with explore_spend=1, blacksmith_spend=0 and eqlvup_spend=1
		// the text is "1.<msg 8>\n2.<msg 10>\n". If no field is set, an empty text is parsed.
		string ntxt = string.Empty;
		j = 1;
		if (main.g_StringTable.GetInt(Convert.ToString(main.g_PlayerProp.m_iHolidayID), "explore_spend") == 1)
		{
			ntxt = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(ntxt, j.ToString()), "."), main.g_StringTable.GetMessage("HOLIDAY", 8)), "\n");
			j++;
		}
		if (main.g_StringTable.GetInt(Convert.ToString(main.g_PlayerProp.m_iHolidayID), "blacksmith_spend") == 1)
		{
			ntxt = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(ntxt, j.ToString()), "."), main.g_StringTable.GetMessage("HOLIDAY", 9)), "\n");
			j++;
		}
		if (main.g_StringTable.GetInt(Convert.ToString(main.g_PlayerProp.m_iHolidayID), "eqlvup_spend") == 1)
		{
			ntxt = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(ntxt, j.ToString()), "."), main.g_StringTable.GetMessage("HOLIDAY", 10)), "\n");
			j++;
		}
		if (main.g_StringTable.GetInt(Convert.ToString(main.g_PlayerProp.m_iHolidayID), "mold_spend") == 1)
		{
			ntxt = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(ntxt, j.ToString()), "."), main.g_StringTable.GetMessage("HOLIDAY", 11)), "\n");
			j++;
		}
		if (main.g_StringTable.GetInt(Convert.ToString(main.g_PlayerProp.m_iHolidayID), "herosp_spend") == 1)
		{
			ntxt = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(ntxt, j.ToString()), "."), main.g_StringTable.GetMessage("HOLIDAY", 12)), "\n");
			j++;
		}
		if (main.g_StringTable.GetInt(Convert.ToString(main.g_PlayerProp.m_iHolidayID), "salary_gain") == 1)
		{
			ntxt = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(ntxt, j.ToString()), "."), main.g_StringTable.GetMessage("HOLIDAY", 13)), "\n");
			j++;
		}
		if (main.g_StringTable.GetInt(Convert.ToString(main.g_PlayerProp.m_iHolidayID), "levy_gain") == 1)
		{
			ntxt = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(ntxt, j.ToString()), "."), main.g_StringTable.GetMessage("HOLIDAY", 14)), "\n");
			j++;
		}
		if (main.g_StringTable.GetInt(Convert.ToString(main.g_PlayerProp.m_iHolidayID), "banquet_gain") == 1)
		{
			ntxt = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(ntxt, j.ToString()), "."), main.g_StringTable.GetMessage("HOLIDAY", 15)), "\n");
			j++;
		}
		if (main.g_StringTable.GetInt(Convert.ToString(main.g_PlayerProp.m_iHolidayID), "alchemy_gain") == 1)
		{
			ntxt = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(ntxt, j.ToString()), "."), main.g_StringTable.GetMessage("HOLIDAY", 16)), "\n");
			j++;
		}
		if (main.g_StringTable.GetInt(Convert.ToString(main.g_PlayerProp.m_iHolidayID), "trade_gain") == 1)
		{
			ntxt = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(ntxt, j.ToString()), "."), main.g_StringTable.GetMessage("HOLIDAY", 17)), "\n");
			j++;
		}
		if (main.g_StringTable.GetInt(Convert.ToString(main.g_PlayerProp.m_iHolidayID), "raid_gain") == 1)
		{
			ntxt = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(ntxt, j.ToString()), "."), main.g_StringTable.GetMessage("HOLIDAY", 18)), "\n");
			j++;
		}
		if (main.g_StringTable.GetInt(Convert.ToString(main.g_PlayerProp.m_iHolidayID), "raidboss_gain") == 1)
		{
			ntxt = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(ntxt, j.ToString()), "."), main.g_StringTable.GetMessage("HOLIDAY", 19)), "\n");
			j++;
		}
		if (main.g_StringTable.GetInt(Convert.ToString(main.g_PlayerProp.m_iHolidayID), "banquet_gainsoul") == 1)
		{
			ntxt = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(ntxt, j.ToString()), "."), main.g_StringTable.GetMessage("HOLIDAY", 20)), "\n");
			j++;
		}
		if (main.g_StringTable.GetInt(Convert.ToString(main.g_PlayerProp.m_iHolidayID), "hero_train") == 1)
		{
			ntxt = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(ntxt, j.ToString()), "."), main.g_StringTable.GetMessage("HOLIDAY", 21)), "\n");
			j++;
		}
		if (main.g_StringTable.GetInt(Convert.ToString(main.g_PlayerProp.m_iHolidayID), "levy_times") == 1)
		{
			ntxt = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(ntxt, j.ToString()), "."), main.g_StringTable.GetMessage("HOLIDAY", 22)), "\n");
			j++;
		}
		if (main.g_StringTable.GetInt(Convert.ToString(main.g_PlayerProp.m_iHolidayID), "magic_levy") == 1)
		{
			ntxt = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(ntxt, j.ToString()), "."), main.g_StringTable.GetMessage("HOLIDAY", 23)), "\n");
			j++;
		}
		if (main.g_StringTable.GetInt(Convert.ToString(main.g_PlayerProp.m_iHolidayID), "token") == 1)
		{
			ntxt = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(ntxt, j.ToString()), "."), main.g_StringTable.GetMessage("HOLIDAY", 24)), "\n");
			j++;
		}
		m_Layout[1].ClearAll();
		m_Layout[1].ParseMsg(ntxt);
		string path = main.g_StringTable.GetString(Convert.ToString(main.g_PlayerProp.m_iHolidayID), "pic_id");
		// An empty or missing pic_id leaves whatever icon the panel already shows.
		if (!String.IsNullOrEmpty(path))
		{
			// Joins the name onto the texture folder path before it is handed to SetIcon.
			path = String.Format(RuntimeServices.op_Addition("Assets/Resources/Interface/Texture/", path));
			m_PnlIcon.SetIcon(path);
		}
	}
	/// <summary>
	/// Unpacks one int: bits 0-7 are the mob, bits 8-15 the section, and the remaining high bits
	/// the chapter. For example, 0x030205 gives mob 5, section 2 and chapter 3. Because the shift
	/// is arithmetic, a negative value gives a negative chapter.
	/// </summary>
	public virtual void Progress(MudDataMixedArray mixArray)
	{
		int value = mixArray.GetItem_INT(0);
		main.g_PlayerProp.iMob_Max_H = value & 255;
		main.g_PlayerProp.iSection_Max_H = (value >> 8) & 255;
		main.g_PlayerProp.iChapter_Max_H = (value >> 16);
	}
	public virtual void SetReward(MudDataMixedArray mixArray)
	{
		int iBuy = mixArray.GetItem_INT(0);
		int iUsable = mixArray.GetItem_INT(1);
		m_LblText[2].SetCaption(iBuy.ToString());
		m_LblText[4].SetCaption(iUsable.ToString());
		// Button 0 is enabled only while the second value is positive, so a count of 0 or less
		// disables it.
		if (iUsable > 0)
			m_Btn[0].SetEnabled(true);
		else
			m_Btn[0].SetEnabled(false);
	}
	public virtual void SetTime(MudDataMixedArray mixArray)
	{
		// Item 0 is the remaining time in seconds.
		SetTitleTime(mixArray.GetItem_INT(0));
	}
	public override void OnUpdate(bool bVisible)
	{
		if (!bVisible)
			return;
		if (m_fNowTime > 0)
		{
			// Adds up the real time between frames and takes off at most one second per frame,
			// keeping the remainder. For example, 0.7 + 0.5 = 1.2 gives one tick with 0.2 left.
			// After a 3-second stall the countdown catches up one second per frame.
			m_fPassTime += Time.realtimeSinceStartup - m_fNowTime;
			if (m_fPassTime >= 1.0f)
			{
				UpdateTitleTime(-1);
				m_fPassTime -= 1;
			}
			m_fNowTime = Time.realtimeSinceStartup;
		}
	}
	/// <summary>
	/// Sets the countdown outright, clamping negative input to 0, and shows it as days plus
	/// h:mm:ss. For example, 90061 shows as "1&lt;Activity_006&gt; 1:01:01". The hour is not
	/// zero-padded.
	/// </summary>
	public virtual void SetTitleTime(int iTime)
	{
		m_fTitleTime = iTime;
		if (m_fTitleTime < 0)
			m_fTitleTime = 0;
		int day = (int)Math.Floor((double)(m_fTitleTime / 86400));
		int hour = (int)Math.Floor((double)((m_fTitleTime % 86400) / 3600));
		int minute = (int)Math.Floor((double)((m_fTitleTime % 86400) % 3600 / 60));
		int second = (int)Math.Floor((double)((m_fTitleTime % 86400) % 3600 % 60));
		string new_time = String.Format("{0}{1} {2}:{3:00}:{4:00}", day, main.g_StringTable.GetMessage("Activity_006"), hour, minute, second);
		m_lbCD.SetCaption(new_time);
	}
	public virtual void UpdateTitleTime(float fTime)
	{
		// Once the countdown reaches 0 it stays there, and the label is no longer redrawn. Only
		// SetTitleTime can start it again.
		if (m_fTitleTime <= 0)
			return;
		// OnUpdate passes -1, so each call takes off one second. A larger step is clamped so the
		// countdown never goes below zero.
		m_fTitleTime += fTime;
		if (m_fTitleTime < 0)
			m_fTitleTime = 0;
		int day = (int)Math.Floor((double)(m_fTitleTime / 86400));
		int hour = (int)Math.Floor((double)((m_fTitleTime % 86400) / 3600));
		int minute = (int)Math.Floor((double)((m_fTitleTime % 86400) % 3600 / 60));
		int second = (int)Math.Floor((double)((m_fTitleTime % 86400) % 3600 % 60));
		string new_time = String.Format("{0}{1} {2}:{3:00}:{4:00}", day, main.g_StringTable.GetMessage("Activity_006"), hour, minute, second);
		m_lbCD.SetCaption(new_time);
	}
	/// <summary>
	/// Tag 0 sends "holiday 2". Tag 1 sends recall 11804, turns off city and 2D map updates, brings
	/// the holiday raid form to the front if it exists, and hides the common form.
	/// </summary>
	public virtual void OnBtn(cGUIBase obj)
	{
		if (obj.m_iTag == 0)
		{
			TcpSocket.MudServerMgr.SInput.SendData("holiday 2");
		}
		else if (obj.m_iTag == 1)
		{
			TcpSocket.MudServerMgr.SRecall.SendData(11804, 0, 0);
			cCityServerUpdate.DisableMap();
			c2DMapServerUpdate.DisableMap();
			cGUIForm raid = main.g_DesktopGame.GetForm(typeof(cFormHolidayRaid01));
			if (raid != null)
				(raid as cFormHolidayRaid01).ShowToFront();
			cFormCommon com = main.g_DesktopGame.GetForm(typeof(cFormCommon)) as cFormCommon;
			if (com != null)
				com.Hide();
		}
	}
}
