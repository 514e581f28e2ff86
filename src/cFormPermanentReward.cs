/*
 * Shows a 14-slot reward calendar whose reward rows are read from the string table. OnNewComponent
 * binds each slot's widgets by tag, and OnReady captions each slot with its day. GetDataFromServer
 * then fills in names and icons, marks received and shaded slots, and writes the day's reward
 * text. The button sends the stored day code to the server; GetSuccessFromServer starts a
 * shrinking stamp animation that OnUpdate drives through Animate, which ends in a popup whose
 * selection hides the form. m_IsLogin switches between a claimable mode and a view-only mode where
 * the exit button shows and icons open equipment details.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class cFormPermanentReward : cGUIForm
{
	/// <summary>
	/// Per-slot widget arrays, all indexed by the widget's m_iTag (0–13 as sized in the
	/// constructor); slot i is day i + 1.
	/// </summary>
	public cGUIPanel[] m_BaseReceive;
	public cGUILabel[] m_BaseName;
	public cGUIPanel[] m_BaseIcon;
	public cGUILabel[] m_BaseDay;
	public cGUIPanel[] m_BaseShader;
	public cGUIPanel[] m_BaseSmallIcon;
	public cGUILayout m_Layout;
	public cGUIButton m_Exit;
	public cGUIButton m_btn;
	public bool m_IsLogin;
	public bool m_AnimateFlag;
	public int m_AnimateDay;
	public int m_IndexDay;
	public float m_fTimer;
	public float m_fTimeAnimation;
	/// <summary>
	/// Starting scale of the receive stamp; Animate shrinks it linearly to 1.
	/// </summary>
	public int m_Ratio;
	/// <summary>
	/// Base key of the reward rows; a slot's row key is m_KOGDindex + slot + m_index * 100.
	/// </summary>
	public int m_KOGDindex;
	public Rect m_OriginalRect;
	/// <summary>
	/// Raw day code from the last GetDataFromServer call; it stays -1 until then, which keeps
	/// OnBtnClick from sending.
	/// </summary>
	public int m_RegDay;
	/// <summary>
	/// m_index is the hundreds part of the day code and m_Day the remainder, today's slot.
	/// </summary>
	public int m_index;
	public int m_Day;

	public override void OnNewComponent(cGUIBase obj)
	{
		string iD = obj.m_ID;
		// m_iTag must be in 0–13 or the array store throws; every slot widget except the icon
		// ignores the mouse, so only icons take clicks.
		if (iD == "BaseReceive")
		{
			m_BaseReceive[obj.m_iTag] = obj as cGUIPanel;
			m_BaseReceive[obj.m_iTag].SetIgnoreMouse(true);
		}
		else if (iD == "BaseShader")
		{
			m_BaseShader[obj.m_iTag] = obj as cGUIPanel;
			m_BaseShader[obj.m_iTag].SetIgnoreMouse(true);
		}
		else if (iD == "BaseName")
		{
			m_BaseName[obj.m_iTag] = obj as cGUILabel;
			m_BaseName[obj.m_iTag].SetIgnoreMouse(true);
		}
		else if (iD == "BaseIcon")
		{
			m_BaseIcon[obj.m_iTag] = obj as cGUIPanel;
			m_BaseIcon[obj.m_iTag].m_OnMouseClick = OnIconClick;
		}
		else if (iD == "BaseDay")
		{
			m_BaseDay[obj.m_iTag] = obj as cGUILabel;
			m_BaseDay[obj.m_iTag].SetIgnoreMouse(true);
		}
		else if (iD == "btn")
		{
			m_btn = obj as cGUIButton;
			m_btn.m_OnMouseClick = OnBtnClick;
		}
		else if (iD == "Layout")
		{
			m_Layout = obj as cGUILayout;
		}
		else if (iD == "Exit")
		{
			m_Exit = obj as cGUIButton;
			m_Exit.m_OnMouseClick = OnExitClick;
		}
		else if (iD == "BaseSmallIcon")
		{
			m_BaseSmallIcon[obj.m_iTag] = obj as cGUIPanel;
			m_BaseSmallIcon[obj.m_iTag].SetIgnoreMouse(true);
		}
	}

	public virtual void OnIconClick(cGUIBase obj)
	{
		// Equipment details open only in view-only mode; in login mode icon clicks do nothing.
		if (!m_IsLogin)
		{
			// Reward tier from player level: up to 20 gives 1, 21–40 gives 2, 41–60 gives 3, 61–80
			// gives 4, above 80 gives 5; e.g. level 45 reads column reward_id3. Animate and
			// GetDataFromServer repeat the same ladder.
			int rewardLevel = 1;
			if (main.g_PlayerProp.iLevel > 20 && main.g_PlayerProp.iLevel <= 40)
			{
				rewardLevel = 2;
			}
			else if (main.g_PlayerProp.iLevel > 40 && main.g_PlayerProp.iLevel <= 60)
			{
				rewardLevel = 3;
			}
			else if (main.g_PlayerProp.iLevel > 60 && main.g_PlayerProp.iLevel <= 80)
			{
				rewardLevel = 4;
			}
			else if (main.g_PlayerProp.iLevel > 80)
			{
				rewardLevel = 5;
			}
			string rewardId = main.g_StringTable.GetString((m_KOGDindex + obj.m_iTag + m_index * 100).ToString(), RuntimeServices.op_Addition("reward_id", rewardLevel.ToString()));
			// A v_item_name of "Null" marks the id as equipment, so it is parsed as an equipment
			// id and shown in the equipment info form; plain items open nothing.
			if (main.g_StringTable.GetString(rewardId, "v_item_name") == "Null")
			{
				cEquipItem equipItem = new cEquipItem(int.Parse(rewardId));
				cFormEquipInfo form = main.g_DesktopGame.GetForm(typeof(cFormEquipInfo)) as cFormEquipInfo;
				if (form != null)
				{
					form.ShowInfo(equipItem, 1);
				}
			}
		}
	}

	public virtual void OnExitClick(cGUIBase obj)
	{
		Hide();
	}

	public virtual void OnBtnClick(cGUIBase obj)
	{
		if (m_RegDay >= 0)
		{
			// Sends the full day code, hundreds part included.
			TcpSocket.MudServerMgr.SInput.SendData(RuntimeServices.op_Addition("animate 11 ", m_RegDay.ToString()));
		}
	}

	public override void OnReady()
	{
		// Starts every slot unreceived and unshaded and captions it with its 1-based day number.
		for (int i = 0; i < m_BaseReceive.Length; i = checked(i + 1))
		{
			m_BaseReceive[i].Hide();
			m_BaseShader[i].Hide();
			string message = main.g_StringTable.GetMessage("PermanentReward_0003");
			message = message.Replace("<DAY>", (i + 1).ToString());
			m_BaseDay[i].SetCaption(message);
		}
	}

	public override void OnLanguage()
	{
	}

	public override void OnShow()
	{
		cFormMask form = main.g_DesktopGame.GetForm(typeof(cFormMask)) as cFormMask;
		if (form != null && form.IsVisible())
		{
			form.Hide();
		}
		// Login mode hides the exit button and lets the claim button take clicks; view-only mode
		// does the reverse.
		if (m_IsLogin)
		{
			m_Exit.Hide();
			m_btn.SetIgnoreMouse(false);
		}
		else
		{
			m_Exit.Show();
			m_btn.SetIgnoreMouse(true);
		}
	}

	public override void OnHide()
	{
		// Clears the flag that GetDataFromServer raises in login mode.
		main.g_ShowFormControlA.ShowForm[1] = false;
	}

	public override void OnUpdate()
	{
		// The animation advances only while the form is visible, so hiding the form partway
		// freezes the stamp.
		if (IsVisible() && m_AnimateFlag)
		{
			Animate();
		}
		base.OnUpdate();
	}

	public virtual void Animate()
	{
		if (m_fTimer < m_fTimeAnimation)
		{
			// Progress is taken before the timer advances, so the first frame draws the full
			// m_Ratio scale; e.g. with m_Ratio 5, progress 0.5 gives 5 - 4 × 0.5 = 3.
			float progress = m_fTimer / m_fTimeAnimation;
			// Dividing by Time.timeScale removes game time scaling from the step.
			m_fTimer += Time.deltaTime / Time.timeScale;
			float scale = (float)m_Ratio - ((float)m_Ratio - 1f) * progress;
			m_BaseReceive[m_AnimateDay].m_v2Scale = new Vector2(scale, scale);
			m_BaseReceive[m_AnimateDay].Show();
		}
		else
		{
			// Runs once: clearing the flag stops OnUpdate from calling back in.
			m_AnimateFlag = false;
			m_BaseReceive[m_AnimateDay].m_Rect = m_OriginalRect;
			int rewardLevel = 1;
			if (main.g_PlayerProp.iLevel > 20 && main.g_PlayerProp.iLevel <= 40)
			{
				rewardLevel = 2;
			}
			else if (main.g_PlayerProp.iLevel > 40 && main.g_PlayerProp.iLevel <= 60)
			{
				rewardLevel = 3;
			}
			else if (main.g_PlayerProp.iLevel > 60 && main.g_PlayerProp.iLevel <= 80)
			{
				rewardLevel = 4;
			}
			else if (main.g_PlayerProp.iLevel > 80)
			{
				rewardLevel = 5;
			}
			// The row key uses the full day code, so code 205 reads row m_KOGDindex + 205, the
			// same row that slot 5 of index 2 shows.
			string rewardId = main.g_StringTable.GetString((m_KOGDindex + m_IndexDay).ToString(), RuntimeServices.op_Addition("reward_id", rewardLevel.ToString()));
			string rewardAmount = main.g_StringTable.GetString((m_KOGDindex + m_IndexDay).ToString(), RuntimeServices.op_Addition("reward_amount", rewardLevel.ToString()));
			string rewardName = main.g_StringTable.GetString(rewardId, "v_item_name");
			if (rewardName == "Null")
			{
				rewardName = main.g_StringTable.GetString(rewardId, "equip_name");
			}
			string message = main.g_StringTable.GetMessage("PermanentReward_0001");
			message = message.Replace("<REWARD>", rewardName);
			message = message.Replace("<NUM>", rewardAmount);
			ShowMultiUse(message);
		}
	}

	public virtual void GetSuccessFromServer(int day)
	{
		m_IndexDay = day;
		// The hundreds part is dropped to get the slot, so day 205 animates slot 5; the result
		// must be below 14.
		m_AnimateDay = day % 100;
		m_fTimer = 0f;
		// Saves the rect so Animate can restore it; the receive and shader panels are hidden so
		// that the animation brings the stamp back in.
		m_OriginalRect = m_BaseReceive[m_AnimateDay].m_Rect;
		m_BaseReceive[m_AnimateDay].Hide();
		m_BaseShader[m_AnimateDay].Hide();
		m_AnimateFlag = true;
	}

	public virtual void GetFailFromServer()
	{
		string message = main.g_StringTable.GetMessage("PermanentReward_0002");
		ShowMultiUse(message);
	}

	public virtual void GetDataFromServer(int day, int IsGet)
	{
		// Login mode raises a show flag instead of bringing the form to the front.
		if (m_IsLogin)
		{
			main.g_ShowFormControlA.ShowForm[1] = true;
		}
		else
		{
			ShowToFront();
		}
		m_RegDay = day;
		// Splits the code: 205 gives m_index 2 (the block of reward rows) and m_Day 5 (today's
		// slot).
		m_index = day / 100;
		m_Day = day % 100;
		int rewardLevel = 1;
		Debug.Log(RuntimeServices.op_Addition("level is", main.g_PlayerProp.iLevel));
		if (main.g_PlayerProp.iLevel > 20 && main.g_PlayerProp.iLevel <= 40)
		{
			rewardLevel = 2;
		}
		else if (main.g_PlayerProp.iLevel > 40 && main.g_PlayerProp.iLevel <= 60)
		{
			rewardLevel = 3;
		}
		else if (main.g_PlayerProp.iLevel > 60 && main.g_PlayerProp.iLevel <= 80)
		{
			rewardLevel = 4;
		}
		else if (main.g_PlayerProp.iLevel > 80)
		{
			rewardLevel = 5;
		}
		for (int i = 0; i < m_BaseReceive.Length; i = checked(i + 1))
		{
			// Example: m_index 2 and slot 3 read row 13706203.
			string rewardId = main.g_StringTable.GetString((m_KOGDindex + i + m_index * 100).ToString(), RuntimeServices.op_Addition("reward_id", rewardLevel.ToString()));
			string rewardAmount = main.g_StringTable.GetString((m_KOGDindex + i + m_index * 100).ToString(), RuntimeServices.op_Addition("reward_amount", rewardLevel.ToString()));
			string text = main.g_StringTable.GetString(rewardId, "v_item_name");
			// Items show their name plus amount and the v_item_icon2 texture; otherwise the row is
			// treated as equipment, shown by name without an amount and with its icon_num texture
			// if one exists.
			if (text != "Null")
			{
				m_BaseName[i].SetCaption(RuntimeServices.op_Addition(text, rewardAmount.ToString()));
				text = RuntimeServices.op_Addition("Assets/Resources/Interface/Texture/", main.g_StringTable.GetString(rewardId, "v_item_icon2"));
				m_BaseSmallIcon[i].SetIcon(text);
			}
			else if (text == "Null")
			{
				m_BaseName[i].SetCaption(main.g_StringTable.GetString(rewardId, "equip_name"));
				text = main.g_StringTable.GetString(rewardId, "icon_num");
				if (text != "Null")
				{
					text = RuntimeServices.op_Addition("Assets/Resources/Interface/Texture/", text);
					m_BaseSmallIcon[i].SetIcon(text);
				}
			}
		}
		// Slots before today count as received, and today's slot only when IsGet is 1; m_Day must
		// then be below 14.
		for (int i = 0; i < m_Day; i = checked(i + 1))
		{
			m_BaseReceive[i].Show();
		}
		if (IsGet == 1)
		{
			m_BaseReceive[m_Day].Show();
		}
		// Login mode shades the slots after today and leaves today unshaded; view-only mode shades
		// nothing.
		if (m_IsLogin)
		{
			for (int i = checked(m_Day + 1); i < m_BaseReceive.Length; i = checked(i + 1))
			{
				m_BaseShader[i].Show();
			}
		}
		else
		{
			for (int i = 0; i < m_BaseReceive.Length; i = checked(i + 1))
			{
				m_BaseShader[i].Hide();
			}
		}
		// The layout text describes today's reward, read from the row keyed by the full code.
		string dayRewardId = main.g_StringTable.GetString((m_KOGDindex + day).ToString(), RuntimeServices.op_Addition("reward_id", rewardLevel.ToString()));
		string dayRewardAmount = main.g_StringTable.GetString((m_KOGDindex + day).ToString(), RuntimeServices.op_Addition("reward_amount", rewardLevel.ToString()));
		string dayRewardName = main.g_StringTable.GetString(dayRewardId, "v_item_name");
		if (dayRewardName == "Null")
		{
			dayRewardName = main.g_StringTable.GetString(dayRewardId, "equip_name");
		}
		string message = main.g_StringTable.GetMessage("PermanentReward_0000");
		message = message.Replace("<REWARD>", dayRewardName);
		message = message.Replace("<NUM>", dayRewardAmount);
		m_Layout.ClearAll();
		m_Layout.ParseMsg(message);
	}

	public virtual void ShowMultiUse(string str)
	{
		cFormMultiUse multiUse = main.g_DesktopGame.GetForm(typeof(cFormMultiUse)) as cFormMultiUse;
		if (multiUse != null)
		{
			// The callback is reassigned on every popup, so any choice runs OnMultiExitClick.
			multiUse.m_OnSelected = OnMultiExitClick;
			multiUse.SetContent(main.g_StringTable.GetMessage("PermanentReward_0004"), str, 0);
			multiUse.Popup();
		}
	}

	public virtual void OnMultiExitClick(int index)
	{
		Hide();
		// Camera controls 2 and 3 are turned back on only when the daily board is not showing;
		// otherwise they are set off.
		if (!main.g_DesktopGame.GetForm(typeof(cFormDailyBoard)).IsVisible())
		{
			cCityCameraSetting.ToggleControl(2, true);
			cCityCameraSetting.ToggleControl(3, true);
		}
		else
		{
			cCityCameraSetting.ToggleControl(2, false);
			cCityCameraSetting.ToggleControl(3, false);
		}
	}

	public cFormPermanentReward()
	{
		// The six slot arrays share length 14; loops run over m_BaseReceive.Length and index the
		// others with the same counter, so all the lengths must match.
		m_BaseReceive = new cGUIPanel[14];
		m_BaseName = new cGUILabel[14];
		m_BaseIcon = new cGUIPanel[14];
		m_BaseDay = new cGUILabel[14];
		m_BaseShader = new cGUIPanel[14];
		m_BaseSmallIcon = new cGUIPanel[14];
		m_IsLogin = true;
		m_fTimeAnimation = 0.5f;
		m_Ratio = 5;
		m_KOGDindex = 13706000;
		m_RegDay = -1;
	}
}
