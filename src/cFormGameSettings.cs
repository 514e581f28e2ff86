/*
 * Implements a settings form with two tabs, a seven-checkbox game-settings panel and a 32-row
 * spending-reminder list, and saves both to text files. OnNewComponent binds the child widgets by
 * their IDs and wires their handlers. OnLanguage sets the captions and defaults, loads the
 * game-settings file, builds the reminder rows from a template panel and then loads the reminder
 * file; that order matters because the loaders write into the rows CreateData makes. The checkbox
 * handlers apply each choice to the sound manager and player properties at once and set
 * m_IsChanged. OnHide writes both files only when that flag is set.
 */
using System;
using UnityEngine;

[Serializable]
public class cFormGameSettings : cGUIForm
{
	[Serializable]
	public enum e
	{
		/// <summary>
		/// Equals the length of m_BtnCheck and m_LabelText; the loops below use the literal 7 and
		/// the enum is not read in this class.
		/// </summary>
		eSettingCount = 7
	}

	public cGUIPanel m_PanelBG;

	public cGUILabel m_LabelTitle;

	public cGUIButton m_BtnExit;

	/// <summary>
	/// Indexed by each button's m_iTag: 0 and 1 switch tabs, 2 plays the opening movie and 3 quits.
	/// </summary>
	public cGUIButton[] m_Btn = new cGUIButton[4];

	public string sBtnOnIcon;

	public string sBtnOffIcon;

	public cFormGameSetting Settingform;

	public cFormRemind Remindform;

	public cGUIPanel m_PanelSetting;

	/// <summary>
	/// Each box's m_bDown holds its state; index i is line i of the game-settings file.
	/// </summary>
	public cGUICheckBox[] m_BtnCheck = new cGUICheckBox[7];

	public cGUILabel[] m_LabelText = new cGUILabel[7];

	public string TotalBox;

	public string m_SaveName = "GameSetting.txt";

	public cGUIPanel m_PanelSpend;

	public cGUILabel m_LabelSpendTitle;

	public cGUICheckBox m_CheckAll;

	public cGUILabel m_LabelAll;

	public cGUIScrollPanel m_ScrollPanelCheck;

	public cGUIPanel m_PanelCheck;

	public cGUICheckBox m_cBtnCheck;

	public cGUILabel m_LabelMsg;

	/// <summary>
	/// The reminder arrays hold 32 rows, so m_CheckBtnValue and CreateData's count must not exceed
	/// 32.
	/// </summary>
	public cGUIPanel[] m_newPanelCheck = new cGUIPanel[32];

	public cGUICheckBox[] m_newBtnCheck = new cGUICheckBox[32];

	public cGUILabel[] m_newLabelMsg = new cGUILabel[32];

	public int m_CheckBtnValue;

	public string TotalRemand;

	public string m_RemindSavename;

	/// <summary>
	/// Set by every checkbox handler and cleared in OnHide, so files are only written after a real
	/// edit.
	/// </summary>
	public bool m_IsChanged;

	public override void OnNewComponent(cGUIBase obj)
	{
		// Widgets are matched by m_ID, and tagged ones are stored at m_iTag, which must be inside
		// the target array's bounds.
		switch (obj.m_ID)
		{
		case "GameSettingBG":
			m_PanelBG = (obj as cGUIPanel);
			m_PanelBG.SetIgnoreMouse(true);
			break;
		case "TitleLabel":
			m_LabelTitle = (obj as cGUILabel);
			break;
		case "ExitBtn":
			m_BtnExit = (obj as cGUIButton);
			m_BtnExit.m_OnMouseClick = OnExitBtnClick;
			break;
		case "Btn":
			m_Btn[obj.m_iTag] = (obj as cGUIButton);
			m_Btn[obj.m_iTag].m_OnMouseClick = OnBtnClick;
			break;
		case "SettingPanel":
			m_PanelSetting = (obj as cGUIPanel);
			break;
		case "CheckBtn":
			m_BtnCheck[obj.m_iTag] = (obj as cGUICheckBox);
			m_BtnCheck[obj.m_iTag].m_OnChanged = this.OnAccountChecked;
			break;
		case "TextLabel":
			m_LabelText[obj.m_iTag] = (obj as cGUILabel);
			break;
		case "SpendPanel":
			m_PanelSpend = (obj as cGUIPanel);
			break;
		case "SpendTitle":
			m_LabelSpendTitle = (obj as cGUILabel);
			break;
		case "CheckAll":
			m_CheckAll = (obj as cGUICheckBox);
			m_CheckAll.m_OnChanged = this.OnAllChecked;
			break;
		case "TextAll":
			m_LabelAll = (obj as cGUILabel);
			break;
		case "CheckScrollPanel":
			m_ScrollPanelCheck = (obj as cGUIScrollPanel);
			break;
		case "CheckPanel":
			m_PanelCheck = (obj as cGUIPanel);
			// This panel is only a template that CreateData copies once per reminder row.
			m_PanelCheck.SetIgnoreMouse(true);
			break;
		case "MsgLabel":
			m_LabelMsg = (obj as cGUILabel);
			break;
		}
	}

	public virtual void OnBtnClick(cGUIBase obj)
	{
		switch (obj.m_iTag)
		{
		case 0:
			m_Btn[0].SetIcon(sBtnOnIcon);
			m_Btn[1].SetIcon(sBtnOffIcon);
			m_PanelSetting.Show();
			m_PanelSpend.Hide();
			break;
		case 1:
			m_Btn[0].SetIcon(sBtnOffIcon);
			m_Btn[1].SetIcon(sBtnOnIcon);
			m_PanelSetting.Hide();
			m_PanelSpend.Show();
			break;
		case 2:
			Hide();
			// The BGM is stopped before the movie and restarted after it, so the music does not
			// play over it.
			main.g_SoundManger.StopBGM();
			iPhoneUtils.PlayMovie("Opening.mp4", Color.black, iPhoneMovieControlMode.CancelOnTouch);
			main.g_SoundManger.RePlayBGM();
			break;
		case 3:
			// "quit" is sent to the server before the application closes.
			TcpSocket.MudServerMgr.SInput.SendData("quit");
			Application.Quit();
			break;
		}
	}

	public virtual void OnExitBtnClick(cGUIBase obj)
	{
		// Hides both tab panels before the form itself, so the next OnShow starts from a known
		// state.
		m_PanelSetting.Hide();
		m_PanelSpend.Hide();
		Hide();
	}

	public override void OnReady()
	{
		OnLanguage();
	}

	public override void OnLanguage()
	{
		m_LabelTitle.SetCaption(main.g_StringTable.GetMessage("UIAccountSettingMsg_004"));
		sBtnOnIcon = "Assets/Resources/Interface/Texture/Btn002.tga";
		sBtnOffIcon = "Assets/Resources/Interface/Texture/Btn001.tga";
		m_Btn[0].SetCaption(main.g_StringTable.GetMessage("UIAccountSettingMsg_002"));
		m_Btn[1].SetCaption(main.g_StringTable.GetMessage("UIAccountSettingMsg_003"));
		m_Btn[2].SetCaption(main.g_StringTable.GetMessage("UIAccountSettingMsg_010"));
		m_Btn[3].SetCaption(main.g_StringTable.GetMessage("UIVIPBtnMessage_003"));
		m_LabelText[0].SetCaption(main.g_StringTable.GetMessage("UIGameSettingTextMessage_0001"));
		m_LabelText[1].SetCaption(main.g_StringTable.GetMessage("UIGameSettingTextMessage_0002"));
		m_LabelText[2].SetCaption(main.g_StringTable.GetMessage("UIGameSettingTextMessage_0004"));
		m_LabelText[3].SetCaption(main.g_StringTable.GetMessage("UIGameSettingTextMessage_0005"));
		m_LabelText[4].SetCaption(main.g_StringTable.GetMessage("UIGameSettingTextMessage_0006"));
		m_LabelText[5].SetCaption(main.g_StringTable.GetMessage("UIGameSettingTextMessage_0007"));
		m_LabelText[6].SetCaption(main.g_StringTable.GetMessage("UIGameSettingTextMessage_0008"));
		// These defaults apply when no settings file exists; with the defaults, box 5 starts
		// unchecked and the other six start checked. LoadSetting then overrides any line it reads.
		m_BtnCheck[0].m_bDown = true;
		m_BtnCheck[0].ToggleImage();
		m_BtnCheck[1].m_bDown = true;
		m_BtnCheck[1].ToggleImage();
		m_BtnCheck[2].m_bDown = true;
		m_BtnCheck[2].ToggleImage();
		m_BtnCheck[3].m_bDown = true;
		m_BtnCheck[3].ToggleImage();
		m_BtnCheck[4].m_bDown = true;
		m_BtnCheck[4].ToggleImage();
		m_BtnCheck[5].m_bDown = false;
		m_BtnCheck[5].ToggleImage();
		m_BtnCheck[6].m_bDown = true;
		m_BtnCheck[6].ToggleImage();
		m_SaveName = "GameSetting.txt";
		LoadSetting(m_SaveName);
		m_RemindSavename = "RemindSetting.txt";
		// Must run before RemindLoadSetting, which writes into the rows CreateData creates.
		m_CheckBtnValue = 32;
		CreateData(m_CheckBtnValue);
		RemindLoadSetting(m_RemindSavename);
		m_LabelSpendTitle.SetCaption(main.g_StringTable.GetMessage("UIAccountSettingMsg_006"));
		m_LabelSpendTitle.SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
		m_LabelAll.SetCaption(main.g_StringTable.GetMessage("UIAccountSettingMsg_007"));
		// Button 3 is hidden here, so the quit action is not visible on this form.
		m_Btn[3].Hide();
	}

	public override void OnShow()
	{
		m_PanelSetting.Show();
		m_PanelSpend.Hide();
		m_Btn[0].SetIcon(sBtnOnIcon);
		m_Btn[1].SetIcon(sBtnOffIcon);
		// Rebuilding the list resets every row to unchecked, so CheckSpendFlag runs next to
		// restore the rows from the player's spend flags.
		m_CheckBtnValue = 32;
		CreateData(m_CheckBtnValue);
		CheckSpendFlag();
		cCityCameraSetting.ToggleControl(2, false);
		cCityCameraSetting.ToggleControl(3, false);
		// Camera controls 2 and 3 and map control are turned off while the form is open and turned
		// back on in OnHide.
		main.g_2DMapManager.m_bCanCtrl = false;
	}

	public override void OnHide()
	{
		// The files are written only if a checkbox changed since the form was shown.
		if (m_IsChanged)
		{
			OnSaveBtnClick();
			SaveSpendStatus();
		}
		// Cleared even when nothing was saved, so the next showing starts clean.
		m_IsChanged = false;
		cCityCameraSetting.ToggleControl(2, true);
		cCityCameraSetting.ToggleControl(3, true);
		main.g_2DMapManager.m_bCanCtrl = true;
	}

	public virtual void OnSaveBtnClick()
	{
		// Builds one "1" or "0" per checkbox with CRLF. WriteLine adds a final newline, so the
		// file has seven value lines and one empty line.
		TotalBox = string.Empty;
		for (int i = 0; i < 7; i++)
		{
			if (m_BtnCheck[i].m_bDown)
			{
				TotalBox = TotalBox + "1" + "\r\n";
			}
			else
			{
				TotalBox = TotalBox + "0" + "\r\n";
			}
		}
		SaveAccount(m_SaveName, TotalBox);
	}

	/// <summary>
	/// The handler does not use obj; it re-applies all seven settings instead of only the one that
	/// changed.
	/// </summary>
	public virtual void OnAccountChecked(cGUIBase obj)
	{
		m_IsChanged = true;
		CheckOutSetting();
	}

	public virtual void CloseBuildingIconAndLabel()
	{
		main.g_PlayerProp.SetBuildingLabel(false);
		main.g_PlayerProp.SetBuildingIcon(false);
		main.g_PlayerProp.SetBuildingName(false);
	}

	/// <summary>
	/// Re-applies only boxes 2, 3 and 6 and undoes CloseBuildingIconAndLabel, which turns those
	/// three displays off.
	/// </summary>
	public virtual void ResetBuildingIconAndLabel()
	{
		if (m_BtnCheck[2].m_bDown)
		{
			main.g_PlayerProp.SetBuildingLabel(true);
		}
		else
		{
			main.g_PlayerProp.SetBuildingLabel(false);
		}
		if (m_BtnCheck[3].m_bDown)
		{
			main.g_PlayerProp.SetBuildingIcon(true);
		}
		else
		{
			main.g_PlayerProp.SetBuildingIcon(false);
		}
		if (m_BtnCheck[6].m_bDown)
		{
			main.g_PlayerProp.SetBuildingName(true);
		}
		else
		{
			main.g_PlayerProp.SetBuildingName(false);
		}
	}

	/// <summary>
	/// Maps box 0 to volume, 1 to BGM, 2 to building label, 3 to building icon, 4 to bubble panel,
	/// 5 to quick chat switch and 6 to building name. Box 1 is inverted: when it is checked,
	/// SwitchBMG gets false.
	/// </summary>
	public virtual void CheckOutSetting()
	{
		if (m_BtnCheck[0].m_bDown)
		{
			cSoundManager.SetVolumn(true);
		}
		else
		{
			cSoundManager.SetVolumn(false);
		}
		m_BtnCheck[0].ToggleImage();
		if (m_BtnCheck[1].m_bDown)
		{
			cSoundManager.SwitchBMG(false);
		}
		else
		{
			cSoundManager.SwitchBMG(true);
		}
		m_BtnCheck[1].ToggleImage();
		if (m_BtnCheck[2].m_bDown)
		{
			main.g_PlayerProp.SetBuildingLabel(true);
		}
		else
		{
			main.g_PlayerProp.SetBuildingLabel(false);
		}
		m_BtnCheck[2].ToggleImage();
		if (m_BtnCheck[3].m_bDown)
		{
			main.g_PlayerProp.SetBuildingIcon(true);
		}
		else
		{
			main.g_PlayerProp.SetBuildingIcon(false);
		}
		m_BtnCheck[3].ToggleImage();
		if (m_BtnCheck[4].m_bDown)
		{
			main.g_PlayerProp.SetBubblePanel(true);
		}
		else
		{
			main.g_PlayerProp.SetBubblePanel(false);
		}
		m_BtnCheck[4].ToggleImage();
		if (m_BtnCheck[5].m_bDown)
		{
			main.g_PlayerProp.SetQuickSwitchChat(true);
		}
		else
		{
			main.g_PlayerProp.SetQuickSwitchChat(false);
		}
		m_BtnCheck[5].ToggleImage();
		if (m_BtnCheck[6].m_bDown)
		{
			main.g_PlayerProp.SetBuildingName(true);
		}
		else
		{
			main.g_PlayerProp.SetBuildingName(false);
		}
	}

	public virtual void DeleteAccount(string filename)
	{
		string text = cStringTable.ParseFilePath(filename);
		if (System.IO.File.Exists(text))
		{
			System.IO.File.Delete(text);
		}
	}

	public virtual void LoadSetting(string filename)
	{
		string path = cStringTable.ParseFilePath(filename);
		if (System.IO.File.Exists(path))
		{
			System.IO.StreamReader streamReader = new System.IO.StreamReader(path);
			if (streamReader != null)
			{
				string text = null;
				// Reads up to seven lines. A missing line leaves that box unchanged, and any text
				// other than "1" unchecks it.
				for (int i = 0; i < 7; i++)
				{
					text = streamReader.ReadLine();
					if (text != null)
					{
						if (text == "1")
						{
							m_BtnCheck[i].m_bDown = true;
							m_BtnCheck[i].ToggleImage();
						}
						else
						{
							m_BtnCheck[i].m_bDown = false;
							m_BtnCheck[i].ToggleImage();
						}
					}
				}
				// Pushes the loaded states to sound and player properties; this only happens when
				// the file exists.
				CheckOutSetting();
				streamReader.Close();
			}
		}
	}

	/// <summary>
	/// Any existing file is deleted first, so each save replaces the old contents.
	/// </summary>
	public virtual void SaveAccount(string filename, string obj)
	{
		string text = cStringTable.ParseFilePath(filename);
		if (System.IO.File.Exists(text))
		{
			System.IO.File.Delete(text);
		}
		System.IO.StreamWriter streamWriter = System.IO.File.CreateText(text);
		if (streamWriter != null)
		{
			streamWriter.WriteLine(obj);
			streamWriter.Close();
		}
	}

	/// <summary>
	/// Clears the scroll panel and adds ItemValue copies of the template panel. Row i is placed at
	/// y = 5 + i * (height + 10); for example, with a template height of 40, row 2 sits at 5 + 80 +
	/// 20 = 105.
	/// </summary>
	public virtual void CreateData(int ItemValue)
	{
		m_ScrollPanelCheck.m_ChildList.Clear();
		for (int i = 0; i < ItemValue; i++)
		{
			cGUIPanel cGUIPanel2 = new cGUIPanel();
			cGUIPanel2.m_GUIStyle = new GUIStyle();
			m_PanelCheck.CopyTo(cGUIPanel2);
			cGUIPanel2.SetVisible(true);
			int x = 30;
			int y = (int)(5 + i * m_PanelCheck.m_Rect.height + i * 10);
			cGUIPanel2.m_Rect.x = x;
			cGUIPanel2.m_Rect.y = y;
			cGUIPanel2.m_iTag = i;
			m_ScrollPanelCheck.m_ChildList.Add(cGUIPanel2);
			int count = cGUIPanel2.m_ChildList.Count;
			m_newPanelCheck[i] = (cGUIPanel2 as cGUIPanel);
			for (int j = 0; j < count; j++)
			{
				string id;
				switch (id = (cGUIPanel2.m_ChildList[j] as cGUIBase).m_ID)
				{
				case "CheckBtn":
					m_newBtnCheck[i] = (cGUIPanel2.m_ChildList[j] as cGUICheckBox);
					m_newBtnCheck[i].m_iTag = i;
					m_newBtnCheck[i].m_OnChanged = OnSpendChecked;
					m_newBtnCheck[i].m_bDown = false;
					// Each new box starts unchecked and is tagged with its row, which
					// OnSpendChecked uses as the spend-flag index.
					m_newBtnCheck[i].OnReady();
					m_newBtnCheck[i].ToggleImage();
					break;
				case "MsgLabel":
					m_newLabelMsg[i] = (cGUIPanel2.m_ChildList[j] as cGUILabel);
					m_newLabelMsg[i].m_iTag = i;
					m_newLabelMsg[i].SetIgnoreMouse(true);
					break;
				}
			}
		}
		// The scroll panel is readied only after all rows are added, then setData fills the
		// captions.
		m_ScrollPanelCheck.OnReady();
		setData();
	}

	public virtual void setData()
	{
		for (int i = 0; i < m_CheckBtnValue; i++)
		{
			// Row i shows message "UISpendSettingMsg" numbered i + 1, so the rows use numbers 1 to
			// 32.
			m_newLabelMsg[i].SetCaption(main.g_StringTable.GetMessage("UISpendSettingMsg", i + 1));
		}
	}

	public virtual void OnSpendChecked(cGUIBase obj)
	{
		int iTag = obj.m_iTag;
		// Copies the toggled row into the player's spend flag. Unticking any row also clears the
		// check-all state.
		main.g_PlayerProp.m_bSpendFlag[iTag] = m_newBtnCheck[iTag].m_bDown;
		m_IsChanged = true;
		if (m_CheckAll.m_bDown)
		{
			m_CheckAll.m_bDown = false;
		}
	}

	public virtual void OnAllChecked(cGUIBase obj)
	{
		m_IsChanged = true;
		for (int i = 0; i < m_CheckBtnValue; i++)
		{
			// Copies the check-all state into every spend flag and row box.
			main.g_PlayerProp.m_bSpendFlag[i] = m_CheckAll.m_bDown;
			m_newBtnCheck[i].m_bDown = m_CheckAll.m_bDown;
		}
	}

	public virtual void CheckSpendFlag()
	{
		for (int i = 0; i < m_CheckBtnValue; i++)
		{
			m_newBtnCheck[i].m_bDown = main.g_PlayerProp.m_bSpendFlag[i];
		}
	}

	public virtual void SaveSpendStatus()
	{
		// Writes the check-all state as the first line, followed by one line per spend flag, in
		// the order RemindLoadSetting reads them.
		if (m_CheckAll.m_bDown)
		{
			TotalRemand = TotalRemand + "1" + "\r\n";
		}
		else
		{
			TotalRemand = TotalRemand + "0" + "\r\n";
		}
		for (int i = 0; i < m_CheckBtnValue; i++)
		{
			if (main.g_PlayerProp.m_bSpendFlag[i])
			{
				TotalRemand = TotalRemand + "1" + "\r\n";
			}
			else
			{
				TotalRemand = TotalRemand + "0" + "\r\n";
			}
		}
		RemindSaveAccount(m_RemindSavename, TotalRemand);
	}

	public virtual void RemindDeleteAccount(string filename)
	{
		string text = cStringTable.ParseFilePath(filename);
		if (System.IO.File.Exists(text))
		{
			System.IO.File.Delete(text);
		}
	}

	public virtual void RemindLoadSetting(string filename)
	{
		string path = cStringTable.ParseFilePath(filename);
		if (System.IO.File.Exists(path))
		{
			System.IO.StreamReader streamReader = new System.IO.StreamReader(path);
			if (streamReader != null)
			{
				string text = null;
				// The first line restores check-all; a missing line leaves it unchanged.
				text = streamReader.ReadLine();
				if (text != null)
				{
					if (text == "1")
					{
						m_CheckAll.m_bDown = true;
					}
					else
					{
						m_CheckAll.m_bDown = false;
					}
				}
				// Each following line sets both the row box and the matching player spend flag, so
				// the form and the game state agree after loading.
				for (int i = 0; i < m_CheckBtnValue; i++)
				{
					text = streamReader.ReadLine();
					if (text != null)
					{
						if (text == "1")
						{
							m_newBtnCheck[i].m_bDown = true;
							m_newBtnCheck[i].ToggleImage();
							main.g_PlayerProp.m_bSpendFlag[i] = true;
						}
						else
						{
							m_newBtnCheck[i].m_bDown = false;
							m_newBtnCheck[i].ToggleImage();
							main.g_PlayerProp.m_bSpendFlag[i] = false;
						}
					}
				}
				streamReader.Close();
			}
		}
	}

	public virtual void RemindSaveAccount(string filename, string obj)
	{
		string text = cStringTable.ParseFilePath(filename);
		if (System.IO.File.Exists(text))
		{
			System.IO.File.Delete(text);
		}
		System.IO.StreamWriter streamWriter = System.IO.File.CreateText(text);
		if (streamWriter != null)
		{
			streamWriter.WriteLine(obj);
			streamWriter.Close();
		}
		// Emptying TotalRemand here means the next SaveSpendStatus starts a fresh file body
		// instead of appending to the last one.
		TotalRemand = string.Empty;
	}
}
