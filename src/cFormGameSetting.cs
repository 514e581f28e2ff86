/*
 * Shows three check boxes and keeps their states in a per-account text file. OnReady checks all
 * three, reads the account name from the first line of account.txt and loads
 * "<name>GameSetting.txt", one "1" or "0" line per box. Any toggle rebuilds that text, rewrites
 * the file and applies the states through CheckOutSetting to sound volume, background music and
 * building labels.
 */
using System;
using System.IO;
using Boo;
using UnityEngine;
using Boo.Lang.Runtime;


[Serializable]
public class cFormGameSetting : cGUIForm
{
	/// <summary>
	/// Index 0 controls volume, 1 background music and 2 building labels, as applied in
	/// CheckOutSetting.
	/// </summary>
	public cGUICheckBox[] m_BtnCheck = new cGUICheckBox[3];

	public cGUILabel[] m_LabelText = new cGUILabel[4];

	/// <summary>
	/// Built up by OnSaveBtnClick and emptied by SaveAccount once written.
	/// </summary>
	public string TotalBox;

	/// <summary>
	/// Null until LoadAccount reads a first line from account.txt.
	/// </summary>
	public string m_SaveName;

	public cFormGameSetting()
	{
	}

	public override void OnNewComponent(cGUIBase obj)
	{
		string m_ID = obj.m_ID;
		if (m_ID == "CheckBtn")
		{
			m_BtnCheck[obj.m_iTag] = obj as cGUICheckBox;
			m_BtnCheck[obj.m_iTag].m_OnChanged = OnAccountChecked;
		}
		else if (m_ID == "TextLabel")
		{
			m_LabelText[obj.m_iTag] = obj as cGUILabel;
		}
	}

	public virtual void OnSaveBtnClick()
	{
		// Each box adds "1" or "0" plus CRLF, so checked, unchecked, checked gives
		// "1\r\n0\r\n1\r\n".
		if (m_BtnCheck[0].m_bDown)
		{
			TotalBox = TotalBox + "1" + "\r\n";
		}
		else
		{
			TotalBox = TotalBox + "0" + "\r\n";
		}
		if (m_BtnCheck[1].m_bDown)
		{
			TotalBox = TotalBox + "1" + "\r\n";
		}
		else
		{
			TotalBox = TotalBox + "0" + "\r\n";
		}
		if (m_BtnCheck[2].m_bDown)
		{
			TotalBox = TotalBox + "1" + "\r\n";
		}
		else
		{
			TotalBox = TotalBox + "0" + "\r\n";
		}
		SaveAccount(m_SaveName, TotalBox);
	}

	public virtual void OnAccountChecked(cGUIBase obj)
	{
		OnSaveBtnClick();
	}

	public override void OnReady()
	{
		m_LabelText[0].SetCaption(main.g_StringTable.GetMessage("UIGameSettingTextMessage_0001"));
		m_LabelText[1].SetCaption(main.g_StringTable.GetMessage("UIGameSettingTextMessage_0002"));
		m_LabelText[2].SetCaption(main.g_StringTable.GetMessage("UIGameSettingTextMessage_0004"));
		// All boxes start checked, so a missing file or a missing line leaves that box on.
		m_BtnCheck[0].m_bDown = true;
		m_BtnCheck[0].ToggleImage();
		m_BtnCheck[1].m_bDown = true;
		m_BtnCheck[1].ToggleImage();
		m_BtnCheck[2].m_bDown = true;
		m_BtnCheck[2].ToggleImage();
		LoadAccount("account.txt");
		OnLanguage();
	}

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
		// A checked music box passes false to SwitchBMG, the reverse of the volume and label
		// boxes.
		if (m_BtnCheck[1].m_bDown)
		{
			cSoundManager.SwitchBMG(false);
		}
		else
		{
			cSoundManager.SwitchBMG(true);
		}
		if (m_BtnCheck[2].m_bDown)
		{
			main.g_PlayerProp.SetBuildingLabel(true);
		}
		else
		{
			main.g_PlayerProp.SetBuildingLabel(false);
		}
	}

	public override void OnLanguage()
	{
	}

	public virtual void DeleteAccount(string filename)
	{
		string text = cStringTable.ParseFilePath(filename);
		if (File.Exists(text))
		{
			File.Delete(text);
		}
	}

	public virtual void LoadSetting(string filename)
	{
		string text = cStringTable.ParseFilePath(filename);
		if (File.Exists(text))
		{
			StreamReader streamReader = new StreamReader(text);
			if (!(streamReader == null))
			{
				string text2 = null;
				// Reads at most three lines; any line other than "1" unchecks its box, and lines
				// past the end leave the default.
				for (int i = 0; i < 3; i++)
				{
					text2 = streamReader.ReadLine();
					if (text2 != null)
					{
						if (text2 == "1")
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
				// Settings are applied only when the settings file exists.
				CheckOutSetting();
				streamReader.Close();
			}
		}
	}

	public virtual void LoadAccount(string filename)
	{
		string text = cStringTable.ParseFilePath(filename);
		if (File.Exists(text))
		{
			StreamReader streamReader = new StreamReader(text);
			if (!(streamReader == null))
			{
				string text2 = streamReader.ReadLine();
				if (text2 != null)
				{
					// The first line prefixes the file name, so "x" gives "xGameSetting.txt".
					m_SaveName = text2 + "GameSetting.txt";
					LoadSetting(m_SaveName);
				}
				streamReader.Close();
			}
		}
	}

	public virtual void SaveAccount(string filename, string obj)
	{
		string text = cStringTable.ParseFilePath(filename);
		if (File.Exists(text))
		{
			// The old file is removed before CreateText writes the new one; WriteLine adds one
			// more line break after the third value.
			File.Delete(text);
		}
		StreamWriter streamWriter = File.CreateText(text);
		if (!(streamWriter == null))
		{
			streamWriter.WriteLine(obj);
			streamWriter.Close();
		}
		// Cleared so the next save starts from empty, then the new states take effect right away.
		TotalBox = string.Empty;
		CheckOutSetting();
	}

	public override void OnShow()
	{
	}
}
