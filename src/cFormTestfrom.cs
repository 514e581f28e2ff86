/*
 * Test panel whose buttons are bound by component ID as the form loads; they hide the panel, quit
 * the game after telling the server, toggle the battle scene load flag or toggle the chat form,
 * and the sound button does nothing.
 */
using UnityEngine;
using static TcpSocket;
[System.Serializable]
public class cFormTestfrom : cGUIForm
{
	public cGUIButton m_BtnSound;
	public cGUIButton m_BtnExit;
	public cGUILabel m_LabelTitle;
	public cFormTestfrom()
	{
	}

	public override void OnNewComponent(cGUIBase obj)
	{
		string ls_ID = obj.m_ID;
		switch(ls_ID)
		{
		case "ExitBtn":
			this.m_BtnExit = ((cGUIButton)obj);
			this.m_BtnExit.m_OnMouseClick = this.OnExitClick;
			break;
		case "TitleLabel":
			this.m_LabelTitle = ((cGUILabel)obj);
			break;
		case "sound":
			this.m_BtnSound = ((cGUIButton)obj);
			this.m_BtnSound.m_OnMouseClick = this.OnSound;
			break;
		case "exit":
			obj.m_OnMouseClick = this.OnExit;
			break;
		case "battle":
			obj.m_OnMouseClick = this.OnBattle;
			break;
		case "info":
			obj.m_OnMouseClick = this.OnInfo;
			break;
		}
	}

	public override void OnReady()
	{
		this.m_LabelTitle.SetCaption("測試區");
	}

	public override void OnShow()
	{
		// The form is pinned to the right edge only when the desktop clip rect has a positive left
		// offset: for a 1280-wide screen, an offset of 40 and a form width of 300, x becomes 940.
		if (cGUIDesktop.ClipRect.x > 0)
		{
			this.m_Rect.x = ((float)main.g_DesktopGame.m_ScreenWidth - cGUIDesktop.ClipRect.x - this.m_Rect.width);
		}
		base.OnShow();
	}

	public virtual void OnExitClick(cGUIBase obj)
	{
		base.Hide();
	}

	public virtual void OnSound(cGUIBase obj)
	{
	}

	public virtual void OnExit(cGUIBase obj)
	{
		// The server is told before the application exits.
		TcpSocket.MudServerMgr.SInput.SendData("quit");
		Application.Quit();
	}

	public virtual void OnBattle(cGUIBase obj)
	{
		main.g_BattleSceneManager.m_bLoadScene = !main.g_BattleSceneManager.m_bLoadScene;
	}

	public virtual void OnInfo(cGUIBase obj)
	{
		cGUIForm lForm = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormChat));
		if (lForm != null)
		{
			if (lForm.IsVisible() == false)
			{
				lForm.Show();
			}
			else
			{
				lForm.Hide();
			}
		}
	}

}
