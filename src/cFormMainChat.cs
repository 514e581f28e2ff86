/*
 * Shows the latest main-chat line as an overlay that hides itself after a timeout. OnNewComponent
 * captures the "layout" and "chatBase" widgets and routes their clicks to OnChatClick.
 * AddTextToMainChat replaces the text and restarts the timer in m_fTimeNow, and each frame
 * OnUpdate reads that timer to set the base panel's alpha and hide the form.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class cFormMainChat : cGUIForm
{
	public cGUILayout m_layoutChat;

	public cGUIPanel m_panelBase;

	public float m_fTimeNow;

	private float m_fFadeOutKeepTime;

	private float m_fFadeOutTime;

	private float m_fTimePass;

	private float m_fLiveTime;

	public bool m_QuickOpen;

	public bool m_firstTime;

	public cFormMainChat()
	{
		m_fFadeOutKeepTime = 5f;
		m_fFadeOutTime = 1.5f;
		m_fLiveTime = 4f;
		m_firstTime = true;
	}

	public override void OnNewComponent(cGUIBase obj)
	{
		string text = obj.m_ID;
		if (text == "layout")
		{
			m_layoutChat = (obj as cGUILayout);
			m_layoutChat.m_OnMouseClick = new cGUIEventHandler(OnChatClick);
			m_layoutChat.m_ScrollToBottom = false;
		}
		else if (text == "chatBase")
		{
			m_panelBase = (obj as cGUIPanel);
			m_panelBase.m_OnMouseClick = new cGUIEventHandler(OnChatClick);
		}
	}

	public override void OnReady()
	{
		((cGUIBase)this).SetIgnoreMouse(1);
		m_layoutChat.SetChatMode(true);
	}

	public override void OnShow()
	{
		if (m_firstTime)
		{
			SwitchQuickOpen2();
		}
	}

	public override void OnHide()
	{
	}

	public virtual void AddTextToMainChat(string str, int flag)
	{
		// Clearing first means the layout holds only the newest message, and restarting the timer
		// makes OnUpdate treat it as fresh.
		m_layoutChat.ClearAll();
		m_layoutChat.ParseMsg(str);
		m_fTimeNow = Time.realtimeSinceStartup;
		cGUIForm val = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormPermanentReward));
		// While the permanent reward form is up, the text and timer still change but the form is
		// not shown.
		if (val.IsVisible())
		{
			return;
		}
		// Flag 0 raises the form only when the full chat form is hidden, flag 1 always shows it,
		// and any other flag leaves visibility unchanged.
		switch (flag)
		{
		case 0:
			cGUIForm form = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormChat));
			if (!form.IsVisible())
			{
				((cGUIForm)this).ShowToFront();
			}
			break;
		case 1:
			((cGUIForm)this).Show();
			break;
		}
	}

	public virtual void OnChatClick(cGUIBase obj)
	{
		if (main.g_PlayerProp != null)
		{
			if (!main.g_PlayerProp.m_bBattling)
			{
				cFormChannel form = (cFormChannel)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormChannel));
				form.ShowToFront();
			}
		}
	}

	public virtual void OnLinkClick(object data)
	{
		// Expects comma-separated fields: "item" first, then five integers used as the cEquipItem
		// constructor argument, level, crit, rebound hurt and anti hurt. Any other first field is
		// ignored.
		string[] array = ((string)data).Split(char.Parse(","));
		if (array[0] != "item")
		{
			return;
		}
		cFormEquipInfo form = (cFormEquipInfo)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormEquipInfo));
		cEquipItem cEquipItem2 = new cEquipItem(UnityBuiltins.parseInt(array[1]));
		cEquipItem2.m_iLevel = UnityBuiltins.parseInt(array[2]);
		cEquipItem2.m_iCrit = UnityBuiltins.parseInt(array[3]);
		cEquipItem2.m_iReboundHurt = UnityBuiltins.parseInt(array[4]);
		cEquipItem2.m_iAntiHurt = UnityBuiltins.parseInt(array[5]);
		form.ShowInfo(cEquipItem2, 1);
	}

	public override void OnUpdate()
	{
		base.OnUpdate();
		if (!m_bVisible)
		{
			return;
		}
		float num = 1f;
		m_fTimePass = Time.realtimeSinceStartup - m_fTimeNow;
		// With the constructor's values (keep 5, live 4), num never falls between 0 and 1. Once
		// more than 5 seconds pass, m_fTimePass is clamped to 4 and num = (4 - 4) / (4 - 5) = 0,
		// so the panel stays opaque and then the form hides at once.
		if (m_fTimePass > m_fFadeOutKeepTime)
		{
			if (m_fLiveTime <= m_fTimePass)
			{
				m_fTimePass = m_fLiveTime;
			}
			num = (m_fLiveTime - m_fTimePass) / (m_fLiveTime - m_fFadeOutKeepTime);
		}
		if (num <= 0f)
		{
			((cGUIForm)this).Hide();
		}
		m_panelBase.m_fAlpha = num;
	}

	public virtual void SwitchQuickOpen(bool @bool)
	{
		m_QuickOpen = @bool;
		if (@bool)
		{
			((cGUIBase)m_layoutChat).SetIgnoreMouse(false);
			((cGUIBase)m_panelBase).SetIgnoreMouse(false);
			m_layoutChat.m_OnMouseClick = new cGUIEventHandler(OnChatClick);
			m_panelBase.m_OnMouseClick = new cGUIEventHandler(OnChatClick);
			return;
		}
		((cGUIBase)m_layoutChat).SetIgnoreMouse(2);
		((cGUIBase)m_panelBase).SetIgnoreMouse(2);
		m_layoutChat.m_OnMouseClick = null;
		m_panelBase.m_OnMouseClick = null;
	}

	/// <summary>
	/// Does the same as SwitchQuickOpen but reapplies the stored m_QuickOpen instead of setting it;
	/// OnShow calls it while m_firstTime is true.
	/// </summary>
	public virtual void SwitchQuickOpen2()
	{
		if (m_QuickOpen)
		{
			((cGUIBase)m_layoutChat).SetIgnoreMouse(false);
			((cGUIBase)m_panelBase).SetIgnoreMouse(false);
			m_layoutChat.m_OnMouseClick = new cGUIEventHandler(OnChatClick);
			m_panelBase.m_OnMouseClick = new cGUIEventHandler(OnChatClick);
			return;
		}
		((cGUIBase)m_layoutChat).SetIgnoreMouse(2);
		((cGUIBase)m_panelBase).SetIgnoreMouse(2);
		m_layoutChat.m_OnMouseClick = null;
		m_panelBase.m_OnMouseClick = null;
	}
}
