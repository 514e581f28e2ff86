/*
 * Runs an account-registration form: fields and buttons are wired up as the GUI system reports
 * each named component. The register button checks the name and password locally, then sends the
 * name and a salted crypt hash of the password in an HTTP request. While the request is pending
 * both buttons are disabled and each repaint polls it. The reply picks a localized "login" message
 * shown in a pop-up, and a successful reply also hides the form.
 */
using UnityEngine;
using System.Net.Sockets;
using UnityScript.Lang;
using UnityScript;

[System.Serializable]
public class cFormAccount : cGUIForm
{
	public cGUIPanel title;
	public cGUILabel[] label = new cGUILabel[5];
	public cGUIEdit[] edit = new cGUIEdit[3];
	public cGUIButton button;
	public cGUIPanel panel;
	public cGUIButton close;
	/// <summary>
	/// Request started by OnBtnClick and polled by OnPaint while waitwww is true.
	/// </summary>
	public WWW www;
	public bool waitwww;
	public override void OnNewComponent(cGUIBase obj)
	{
		switch (obj.m_ID)
		{
			case "Title":
			title = obj as cGUIPanel;
			obj.m_iCenterType = CenterType.X;
			break;
			case "Label":
			// The component's m_iTag is the array slot, so label tags must be 0 to 4 and edit tags
			// 0 to 2.
			label[obj.m_iTag] = obj as cGUILabel;
			break;
			case "Edit":
			edit[obj.m_iTag] = obj as cGUIEdit;
			// Matches the 14-character upper bound enforced by CheckAccount.
			edit[obj.m_iTag].m_iMaxLength = 14;
			break;
			case "Button":
			button = obj as cGUIButton;
			button.m_OnMouseClick = OnBtnClick;
			break;
			case "btnClose":
			close = (obj as cGUIButton);
			close.m_OnMouseClick = OnCloseClick;
			break;
			case "Panel":
			panel = obj as cGUIPanel;
			break;
		}
	}
	public override void OnReady()
	{
		OnLanguage();
		// Edit 1 is the password and edit 2 its confirmation; edit 0 is the account name.
		edit[1].m_EditType = EEDIT_TYPE.ePasswd;
		edit[2].m_EditType = EEDIT_TYPE.ePasswd;
		label[3].SetWordWrap(true);
		label[4].SetWordWrap(true);
	}
	public override void OnLanguage()
	{
		label[0].SetCaption(main.g_StringTable.GetMessage("login",1));
		label[1].SetCaption(main.g_StringTable.GetMessage("login",2));
		label[2].SetCaption(main.g_StringTable.GetMessage("login",16));
		label[3].SetCaption(main.g_StringTable.GetMessage("login",21));
		label[4].SetCaption(main.g_StringTable.GetMessage("login",22));
		button.SetCaption(main.g_StringTable.GetMessage("login",14));
		title.SetCaption(main.g_StringTable.GetMessage("login",17));
	}
	public override void OnPaint()
	{
		if (!m_bVisible)
		{
			return;
		}
		base.OnPaint();
		if (waitwww)
		{
			if (www.isDone)
			{
				// Checking "fail" before "ok" means a reply containing both counts as a failure.
				cVIMControl.ConfirmServerMsg();
				int index = 0;
				if (www.error != null)
				{
					index = 25;
				}
				else if (www.text.IndexOf("fail") >= 0)
				{
					// Skips the first five characters, so a reply such as "fail -2" yields -2,
					// which maps to message 23; other codes are used as the message index
					// directly.
					int errcode = UnityScript.Lang.UnityBuiltins.parseInt(www.text.Substring(5));
					switch (errcode)
					{
					case - 1:
						errcode = 26;
						break;
					case - 2:
						errcode = 23;
						break;
					case - 3:
						errcode = 25;
						break;
					default:
						break;
					}
					index = errcode;
				}
				else if (www.text.IndexOf("ok") >= 0)
				{
					index = 24;
					OnCloseClick(null);
				}
				else
				{
					index = 25;
				}
				// Index stays 0 only when a fail reply parses to 0, and then no dialog is shown.
				if (index != 0)
				{
					Dialog(index);
				}
				waitwww = false;
				button.m_bEnabled = true;
				close.m_bEnabled = true;
			}
		}
	}
	
	public virtual void PopDialog(string msg)
	{
		cFormMultiUse pFormMultiUse = (cFormMultiUse)main.g_DesktopGame.GetForm(typeof(cFormMultiUse));
		if (pFormMultiUse != null)
		{
			pFormMultiUse.SetContent(main.g_StringTable.GetMessage("multiuse_0002"), msg, 1);
			pFormMultiUse.Popup();
		}
	}
	public virtual void Dialog(int index)
	{
		string msg = main.g_StringTable.GetMessage("login",index);
		// The string table returns "Null" for a missing entry, so the raw code is shown instead.
		if (msg == "Null")
		{
			msg = string.Format("errcode:{0}", index);
		}
		PopDialog(msg);
	}
	public virtual void Dialog(int index, int err)
	{
		// The message text acts as a format string whose {0} receives err.
		string msg = string.Format(main.g_StringTable.GetMessage("login",index), err);
		PopDialog(msg);
	}
	public virtual int CheckAccount(string name, int word)
	{
		int _result;
		// Returns 1 for a bad length, 2 for a bad character, or 0 if valid; "abc" with word 4
		// gives 1.
		if (name.Length < word || name.Length > 14)
		{
			_result = 1;
		}
		else
		{
			for (int i = 0; i < name.Length; i++)
			{
				char c = name[i];
				// Only ASCII digits and letters pass; "user_1" gives 2 because '_' lies between
				// '[' and '`'.
				if (c <= '/' || ':' <= c && c <= '@' || '[' <= c && c <= '`' || c >= '{')
				{
					_result = 2;
					return _result;
				}
			}
			_result = 0;
		}
		return _result;
	}
	public virtual void OnBtnClick(cGUIBase obj)
	{
		int ret = CheckAccount(edit[0].GetText(), 4);
		if (ret != 0)
		{
			Dialog(21);
		}
		else
		{
			ret = CheckAccount(edit[1].GetText(), 8);
			if (ret != 0)
			{
				Dialog(22);
			}
			else
			{
				if (edit[1].GetText() != edit[2].GetText())
				{
					Dialog(20);
				}
				else
				{
					button.m_bEnabled = false;
					close.m_bEnabled = false;
					
					// Six random bytes encode to eight Base64 characters with no padding. '+'
					// becomes '.' before they are used as the "$1$" salt.
					string prepos = PasswordSharp.CryptUtils.Crypt(edit[1].GetText(), "$1$" + System.Convert.ToBase64String(System.Security.Cryptography.RandomNumberGenerator.GetBytes(6)).Replace('+', '.') + "$");
					string url = null;
					if (main.__define_qa__)
					{
						url = string.Format("http://qa-member.example/game/register_bass?gameacc={0}&password={1}", edit[0].GetText(), prepos );
					}
					else
					{
						url = string.Format("http://member.example/game/register_bass?gameacc={0}&password={1}", edit[0].GetText(), prepos );
					}
					// Runs after the QA choice, so this flag overrides it.
					if (main.__define_apple__)
					{
						url = string.Format("http://member.example/game/register_bass_outside?gameacc={0}&password={1}", edit[0].GetText(), prepos );
					}
					url = main.OnHttpHost(url);
					cVIMControl.WaitServerMsg2(main.g_StringTable.GetMessage("login_0030"));
					waitwww = true;
					www = new WWW(url);
				}
			}
		}
	}
	public virtual void OnCloseClick(cGUIBase obj)
	{
		Hide();
	}
	public override void OnShow()
	{
		panel.AlignToCenter();
	}
}
