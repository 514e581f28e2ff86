/*
 * Shows the end-of-duel result screen. OnShow starts a sound chosen by m_iRusult, and ShowWiner
 * displays a result banner that UpdateShowWiner, driven from OnPaint, hides after
 * m_fShowWinerLiveTime real seconds. The exit button unloads to the 2D map, hides the battle scene
 * form and clears the player's PK flag. It then sends the server a follow-up command chosen from
 * the player's back-UI state, plus any queued m_szOnHideString.
 */
using UnityEngine;

[System.Serializable]
public class cFormHeroBattleWin : cGUIForm
{
	public int m_iRank;

	public int m_iAtkerLost;

	public int m_iDeferLost;

	public string m_szWiner;

	/// <summary>
	/// 0 selects the first sound and banner texture, and any other value selects the second.
	/// </summary>
	public int m_iRusult;

	public c3DSound m_sound;

	public float m_fShowWiner = 3f;

	public float m_fShowWinerNeedTime = 1.8f;

	public float m_fShowWinerLiveTime = 3.5f;

	public cGUIPanel m_pPanWiner;

	public cGUILabel m_pLabWiner;

	public cGUIButton m_pBtnExit;

	public bool m_bShowWin;

	public string m_szOnHideString;

	public override void OnNewComponent(cGUIBase obj)
	{
		string m_ID = obj.m_ID;
		if (m_ID == "winer")
		{
			m_pPanWiner = obj as cGUIPanel;
		}
		else if (m_ID == "name")
		{
			m_pLabWiner = obj as cGUILabel;
		}
		else if (m_ID == "exit")
		{
			m_pBtnExit = obj as cGUIButton;
			m_pBtnExit.m_OnMouseClick = this.OnBtnExit;
		}
	}

	public override void OnReady()
	{
		// Starting at the live time marks the banner as expired until ShowWiner resets it.
		m_fShowWiner = m_fShowWinerLiveTime;
		OnLanguage();
	}

	public override void OnLanguage()
	{
		m_pBtnExit.SetCaption(main.g_StringTable.GetMessage("battlereward_0001"));
		m_pBtnExit.SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
	}

	public virtual void SetWinnerName(string szName)
	{
		m_pLabWiner.SetCaption(main.g_StringTable.GetMessage("herobattle_0020") + szName);
		m_pLabWiner.SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
	}

	public override void OnShow()
	{
		if (m_iRusult == 0)
		{
			m_sound = main.g_BattleSceneManager.GetSoundMgr().Play2DEffectSound("90999006", true);
		}
		else
		{
			m_sound = main.g_BattleSceneManager.GetSoundMgr().Play2DEffectSound("90999007", true);
		}
		m_pPanWiner.SetVisible(_v: false);
	}

	public override void OnHide()
	{
		// Destroys the sound started in OnShow and clears the reference, so a repeated hide does
		// not destroy it a second time.
		if (m_sound != null)
		{
			main.g_BattleSceneManager.GetSoundMgr().DestroySound(m_sound);
		}
		m_sound = null;
	}

	public virtual void ShowWiner()
	{
		m_fShowWiner = 0f;
		int num = 90816000;
		if (m_iRusult != 0)
		{
			num = 90817000;
		}
		m_pPanWiner.SetIcon("Assets/Resources/Interface/Texture/" + num + ".tga");
		m_pPanWiner.Show();
		m_bShowWin = true;
		ShowToFront();
	}

	public virtual void UpdateShowWiner()
	{
		if (m_bShowWin)
		{
			m_fShowWiner += Time.deltaTime / Time.timeScale;
			if (!(m_fShowWiner < m_fShowWinerLiveTime))
			{
				m_pPanWiner.Hide();
				m_bShowWin = false;
			}
		}
	}

	public override void OnUpdate()
	{
		base.OnUpdate();
	}

	public virtual void OnBtnExit(cGUIBase obj)
	{
		bool flag = true;
		main.g_BattleSceneManager.UnloadSceneTo2DMap();
		m_fShowWiner = m_fShowWinerLiveTime;
		cGUIForm form = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormHeroBattleScene));
		if (form != null)
		{
			((cFormHeroBattleScene)form).Hide();
		}
		main.g_PlayerProp.m_bPking = false;
		// A set letter flag is only cleared and suppresses the back-UI commands; otherwise
		// m_ibackUI 1 or 2 chooses which command is sent, and any other value sends none.
		if (main.g_PlayerProp.m_bLetter == flag)
		{
			main.g_PlayerProp.m_bLetter = false;
		}
		else if (main.g_PlayerProp.m_ibackUI == 1)
		{
			TcpSocket.MudServerMgr.SInput.SendData("challenge 1");
		}
		else if (main.g_PlayerProp.m_ibackUI == 2)
		{
			TcpSocket.MudServerMgr.SInput.SendData("war_battle 8 " + main.g_PlayerProp.m_iWarId);
		}
		Hide();
		// The queued command is sent once and then cleared.
		if (!string.IsNullOrEmpty(m_szOnHideString))
		{
			TcpSocket.MudServerMgr.SInput.SendData(m_szOnHideString);
			m_szOnHideString = null;
		}
	}

	public override void OnPaint()
	{
		base.OnPaint();
		if (IsVisible())
		{
			UpdateShowWiner();
		}
	}
}
