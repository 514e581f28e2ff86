/*
 * A general confirmation dialog with a title, a text body and three buttons. The SetContent
 * overloads choose which buttons are visible. ParseCommand builds the content from a server
 * message, translating it with key/value substitutions and attaching command strings to buttons 0
 * and 1. On a click, the dialog runs the m_OnSelected callback with the button index, sends the
 * button's command over the socket if one is set, clears both, and hides. Popup makes the dialog
 * modal.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[System.Serializable]
public class cFormMultiUse : cGUIForm
{
	public cGUIPanel title;

	public cGUILayout info;

	/// <summary>
	/// Slots are filled by each button's m_iTag, so the tags must be 0, 1 or 2.
	/// </summary>
	public cGUIButton[] button;

	/// <summary>
	/// Receives the clicked button's index. It is cleared after every click, so it must be set
	/// again before each popup.
	/// </summary>
	public cbMultiuse m_OnSelected;

	public cFormMultiUse()
	{
		button = new cGUIButton[3];
	}

	public override void OnNewComponent(cGUIBase obj)
	{
		switch (obj.m_ID)
		{
		case "title":
			title = obj as cGUIPanel;
			obj.m_iCenterType = CenterType.X;
			break;
		case "Info":
			info = obj as cGUILayout;
			break;
		case "Button":
			button[obj.m_iTag] = obj as cGUIButton;
			button[obj.m_iTag].m_OnMouseClick = OnBtnClick;
			break;
		}
	}

	public override void OnReady()
	{
		OnLanguage();
		button[0].SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
		button[1].SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
		button[2].SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
		title.SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
		info.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		// m_Value holds a server command string. Only buttons 0 and 1 ever carry one.
		button[0].m_Value = null;
		button[1].m_Value = null;
		info.m_bAlignToVerticalCenter = true;
	}

	public override void OnLanguage()
	{
		SetBtnCaption();
	}

	public virtual void SetBtnCaption()
	{
		button[0].SetCaption(main.g_StringTable.GetMessage("multiuse_0000"));
		button[1].SetCaption(main.g_StringTable.GetMessage("multiuse_0001"));
		button[2].SetCaption(main.g_StringTable.GetMessage("multiuse_0000"));
	}

	public virtual void SetBtnCaption(string s1, string s2, string s3)
	{
		button[0].SetCaption(s1);
		button[1].SetCaption(s2);
		button[2].SetCaption(s3);
	}

	public virtual void SetContent(string szTitle, string szInfo)
	{
		title.SetCaption(szTitle);
		// Turns literal backslash-n sequences in the text into real line breaks before layout.
		szInfo = szInfo.Replace("\\n", "\n");
		info.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		info.ClearAll();
		info.ParseMsg(szInfo);
		button[1].SetCaption(main.g_StringTable.GetMessage("multiuse_0001"));
		button[0].Show();
		button[1].Show();
		button[2].Hide();
	}

	/// <summary>
	/// Shows only button 2, captioned from multiuse_0000.
	/// </summary>
	public virtual void SetContent(string szTitle, string szInfo, int btn)
	{
		title.SetCaption(szTitle);
		szInfo = szInfo.Replace("\\n", "\n");
		info.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		info.ClearAll();
		info.ParseMsg(szInfo);
		button[2].SetCaption(main.g_StringTable.GetMessage("multiuse_0000"));
		button[0].Hide();
		button[1].Hide();
		button[2].Show();
	}

	public virtual void SetContent(string szTitle, string szInfo, bool b0, bool b1, bool b2)
	{
		title.SetCaption(szTitle);
		szInfo = szInfo.Replace("\\n", "\n");
		info.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		info.ClearAll();
		info.ParseMsg(szInfo);
		button[0].SetVisible(b0);
		button[1].SetVisible(b1);
		button[2].SetVisible(b2);
	}

	/// <summary>
	/// The caller's caption goes on button 1 and the multiuse_0001 caption on button 2. All three
	/// buttons are shown.
	/// </summary>
	public virtual void SetContent(string szTitle, string szInfo, string szBtnCaption)
	{
		title.SetCaption(szTitle);
		szInfo = szInfo.Replace("\\n", "\n");
		info.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		info.ClearAll();
		info.ParseMsg(szInfo);
		button[1].SetCaption(szBtnCaption);
		button[2].SetCaption(main.g_StringTable.GetMessage("multiuse_0001"));
		button[0].Show();
		button[1].Show();
		button[2].Show();
	}

	public virtual void ParseCommand(byte type, string msg, MudDataMixedMapping info)
	{
		if (msg.Length <= 0)
		{
			return;
		}
		string[] array = msg.Split('\n');
		// If there is no real newline, the method splits on the literal two-character "\n"
		// sequence instead.
		if (array.Length == 1)
		{
			array = msg.Split(new string[1] { "\\n" }, StringSplitOptions.None);
		}
		string msg2 = main.g_StringTable.Translate(array[0]);
		string text = string.Empty;
		// Clears old substitutions, then loads each int or string entry of info by key so
		// Translate can fill placeholders. Other item types are ignored.
		main.g_StringTable.RemoveAllChangeInfo();
		for (int i = 0; i < info.GetCount(); i++)
		{
			byte item_Type = info.GetItem_Type(i);
			string key_STRING = info.GetKey_STRING(i);
			if (item_Type == DefineType.MIXED_TYPE_INT)
			{
				int item_INT = info.GetItem_INT(i);
				main.g_StringTable.AddChangeInfo(key_STRING, item_INT.ToString());
			}
			else if (item_Type == DefineType.MIXED_TYPE_STRING)
			{
				string item_STRING = info.GetItem_STRING(i);
				main.g_StringTable.AddChangeInfo(key_STRING, item_STRING);
			}
		}
		switch (type)
		{
		case 1:
			text = main.g_StringTable.Translate(array[3]);
			main.g_StringTable.RemoveAllChangeInfo();
			SetContent(msg2, text);
			button[0].m_Value = array[1];
			button[1].m_Value = array[2];
			break;
		case 2:
			break;
		case 3:
			text = main.g_StringTable.Translate(array[2]);
			SetContent(msg2, text, 1);
			break;
		}
	}

	public virtual void OnBtnClick(cGUIBase obj)
	{
		if (m_OnSelected != null)
		{
			// The callback runs before the command is sent and before the state is cleared.
			m_OnSelected(obj.m_iTag);
		}
		object value = button[obj.m_iTag].m_Value;
		if (null != value && TcpSocket.MudServerMgr != null)
		{
			ST_Input sInput = TcpSocket.MudServerMgr.SInput;
			object obj2 = value;
			if (!(value is string))
			{
				// Non-string values are converted with the Boo runtime before sending.
				obj2 = RuntimeServices.Coerce(obj2, typeof(string));
			}
			sInput.SendData((string)obj2);
		}
		button[0].m_Value = null;
		button[1].m_Value = null;
		m_OnSelected = null;
		Hide();
	}

	public virtual void Popup()
	{
		ShowToFront();
		main.g_DesktopGame.SetModal(this);
	}

	public override void OnShow()
	{
		AlignToCenter();
		cVIMControl.ConfirmServerMsg();
	}

	/// <summary>
	/// Used when gold is short: choosing button 0 opens the cash-flow action.
	/// </summary>
	public virtual void StoreCallBack(int btn)
	{
		if (btn == 0)
		{
			main.g_PlayerProp.CashFlowControl();
		}
	}

	public virtual void ShowCleanCD(int iCDIndex, cbMultiuse pCallBack)
	{
		cPlayerProp.cCDown cCDown2 = new cPlayerProp.cCDown();
		// Nothing is shown if there is no cooldown at this index.
		if (main.g_PlayerProp.GetCD(iCDIndex, cCDown2))
		{
			string text = main.g_StringTable.GetMessage("dolist_0400");
			float num = cCDown2.iTime;
			int num2 = default(int);
			// The gold cost is the remaining time divided into blocks and rounded up: 120 for
			// index 21, 60 for index 24, and 600 otherwise. For example, 700 at the default gives
			// ceil(1.17) = 2 gold.
			switch (iCDIndex)
			{
			case 21:
				num2 = Mathf.CeilToInt(num / 120f);
				break;
			case 24:
				num2 = Mathf.CeilToInt(num / 60f);
				break;
			default:
				num2 = Mathf.CeilToInt(num / 600f);
				break;
			}
			// When the player has too little gold, a different message is shown and the store
			// callback replaces the caller's.
			if (main.g_PlayerProp.iResGold < num2)
			{
				text = main.g_StringTable.GetMessage("multiuse", 3);
				m_OnSelected = StoreCallBack;
			}
			else
			{
				text = text.Replace("<NUM>", num2.ToString());
				m_OnSelected = pCallBack;
			}
			SetContent(string.Empty, text);
			Popup();
		}
	}
}
