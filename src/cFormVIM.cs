/*
 * Always-on-top wait overlay that watches a deadline from OnPaint. In timeout-detect mode the
 * deadline is 30 seconds, after which the network is closed and a close button appears; any key
 * then hides the overlay and brings the login form forward. Otherwise the deadline is 10 seconds
 * and its expiry drives ReConnect, which resends or logs in again through the slave network
 * manager up to twice before popping a message whose answer resets to login.
 */
using UnityEngine;
using UnityScript.Lang;
using static TcpSocket;
[System.Serializable]
public class cFormVIM : cGUIForm
{
	private cGUILabel m_MsgSource;
	private cGUIButton m_CloseBtn;
	private float m_fTimeout;
	private bool m_bDetectTimeout;
	private bool m_bIsTimeout;
	private int m_iRetryCount;
	/// <summary>
	/// 0 means no retry is running, 1 a resend and 2 a reconnect; the value picks the countdown
	/// text.
	/// </summary>
	private int m_bRetryStart;
	public bool m_bOnlyShow;
	public cFormVIM()
	{
		this.m_bDetectTimeout = true;
	}

	public override void OnNewComponent(cGUIBase obj)
	{
		string ls_ID = obj.m_ID;
		switch(ls_ID)
		{
		case "Msg":
			this.m_MsgSource = ((cGUILabel)obj);
			this.m_MsgSource.SetCaption("I am VIM");
			break;
		case "close":
			this.m_CloseBtn = ((cGUIButton)obj);
			this.m_CloseBtn.m_OnMouseClick = (lObj) => this.OnCloseBtnClick();
			this.m_CloseBtn.Hide();
			break;
		}
	}

	public override void OnReady()
	{
		this.SetAlwaysTop(true);
	}

	public override void OnPaint()
	{
		if (this.m_bVisible == false)
		{
			return;
		}
		base.OnPaint();
		if (this.m_CloseBtn.IsVisible() == true)
		{
			if (main.g_DesktopGame.IsAnyKey() == true)
			{
				this.OnCloseBtnClick();
			}
		}
		else
		{
			// m_bOnlyShow turns off all deadline handling until OnHide clears it.
			if (this.m_bOnlyShow == true)
			{
				return;
			}
			if (Time.time >= this.m_fTimeout)
			{
				if (this.m_bDetectTimeout == true)
				{
					if (main.g_NetMgr)
					{
						main.g_NetMgr.Close();
					}
					main.g_DesktopGame.SetLockButton(false);
					this.SetMsg(main.g_StringTable.GetMessage("login_0035"));
					// Showing the close button moves later paints into the key-wait branch, so
					// this block runs once.
					this.m_CloseBtn.Show();
				}
				else
				{
					this.ReConnect();
				}
			}
			if (this.m_bRetryStart != 0)
			{
				// Seconds left, capped at 9 so the countdown stays one digit.
				int lTimeout = UnityBuiltins.parseInt(this.m_fTimeout - Time.time);
				if (lTimeout > 9)
				{
					lTimeout = 9;
				}
				string lText = null;
				if (this.m_bRetryStart == 1)
				{
					lText = string.Format("{0}({1})", main.g_StringTable.GetMessage("login_0030"), lTimeout);
				}
				else
				{
					lText = string.Format("{0}({1})", main.g_StringTable.GetMessage("login_0031"), lTimeout);
				}
				this.SetMsg(lText);
			}
		}
	}

	public virtual void OnCloseBtnClick()
	{
		this.Hide();
		main.g_DesktopGame.SetLockButton(false);
		cGUIForm lFrmLogin = main.g_DesktopGame.GetForm(typeof(cFormLogin));
		if (lFrmLogin != null)
		{
			lFrmLogin.ShowToFront();
		}
	}

	public override void OnHide()
	{
		this.m_bOnlyShow = false;
	}

	public override void OnShow()
	{
		this.AlignToCenter();
		this.m_iRetryCount = 0;
		this.m_bRetryStart = 0;
		this.m_CloseBtn.Hide();
		if (this.m_bDetectTimeout == true)
		{
			// OnShow resets the retry state, so each showing starts with a fresh retry budget.
			this.ResetTimeout(30f);
		}
		else
		{
			this.ResetTimeout(10f);
		}
	}

	public virtual void SetMsg(string inMsg)
	{
		this.m_MsgSource.SetCaption(inMsg);
	}

	public virtual void ResetTimeout(float timeout)
	{
		this.m_fTimeout = Time.time + timeout;
	}

	public virtual void ResetToLogin()
	{
		this.Hide();
		main.ResetToDefault();
	}

	public virtual void RetryError(int btn)
	{
		this.ResetToLogin();
	}

	public virtual void PopMessage()
	{
		cFormMultiUse lMsgBox = (cFormMultiUse)main.g_DesktopGame.GetForm(typeof(cFormMultiUse));
		if (lMsgBox != null)
		{
			lMsgBox.m_OnSelected = this.RetryError;
			lMsgBox.SetContent(main.g_StringTable.GetMessage("multiuse_0002"), main.g_StringTable.GetMessage("loginerr_0022"), 1);
			lMsgBox.Popup();
		}
	}

	public virtual void CallRetry()
	{
		if (main.g_NetMgr == main.g_NetSlave)
		{
			this.m_iRetryCount = 0;
			this.m_bRetryStart = 2;
			// A zero timeout makes the deadline pass on the next paint, which calls ReConnect when
			// detection is off.
			this.ResetTimeout(0f);
		}
	}

	public virtual void ReConnect()
	{
		if (!(main.g_NetMgr == main.g_NetSlave))
		{
			this.PopMessage();
		}
		else
		{
			if (!main.g_NetSlave.IsConnected())
			{
				if (main.g_NetSlave.m_Ticket == string.Empty)
				{
					this.PopMessage();
				}
				else
				{
					cGUIForm lForm = main.g_DesktopGame.GetForm(typeof(cFormMainTop));
					// Logging in again is tried only in the city map, with the main top form
					// either missing or visible.
					if (main.g_PlayerProp.m_bInCityMap && (lForm == null || lForm.IsVisible() == true))
					{
						// The count was reset to 0 in OnShow, so the first two expiries retry and
						// the third pops the message.
						if (++this.m_iRetryCount >= 3)
						{
							this.PopMessage();
						}
						else
						{
							main.g_NetSlave.ReconnectSlogin();
							this.m_bRetryStart = 2;
							this.ResetTimeout(10f);
						}
					}
					else
					{
						this.PopMessage();
					}
				}
			}
			else if (++this.m_iRetryCount >= 3)
			{
				main.g_NetSlave.Close();
				this.PopMessage();
			}
			else
			{
				main.g_NetSlave.ReSend();
				this.m_bRetryStart = 1;
				this.ResetTimeout(10f);
			}
		}
	}

	public virtual void SetDetectTimeout(bool enable)
	{
		this.m_bDetectTimeout = enable;
	}

}
