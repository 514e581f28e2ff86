/*
 * Shows a looping busy animation while the client waits, with a timeout. OnShow starts the
 * animation, arms a 10-second deadline, and turns off camera controls 2 and 3 and 2D map control.
 * OnHide undoes all of that. OnPaint hides the form and calls cVIMControl.WaitServerMsg once the
 * deadline passes.
 */
using System;
using UnityEngine;

[Serializable]
public class cFormLoadAni : cGUIForm
{
	private cGUIPanel m_Ani;

	private float m_fTimeout;

	public cFormLoadAni()
	{
		// An absolute Time.time deadline. The value 1000 matters only until OnShow calls
		// ResetTimeout.
		this.m_fTimeout = 1000f;
	}

	public override void OnNewComponent(cGUIBase obj)
	{
		string a = obj.m_ID;
		if (a == "Icon")
		{
			m_Ani = (cGUIPanel)obj;
		}
	}

	public override void OnReady()
	{   
		m_Ani.AddIconList("Fx_a010", 1, 6);
		m_Ani.m_eAnimeMode = cGUIPanel.eAnimMode.loop;
		m_Ani.m_iImageIndex = 0;
		m_Ani.Hide();
		m_Ani.m_fDeltaTime = 0.2f;
		m_Ani.SetIgnoreMouse(true);
		Hide();
	}

	public override void OnShow()
	{
		m_Ani.SetAnimate(true);
		m_Ani.Show();
		ResetTimeout(10);
        cCityCameraSetting.ToggleControl(2, false);
        cCityCameraSetting.ToggleControl(3, false);
        main.g_2DMapManager.m_bCanCtrl = false;
    }

	public override void OnHide()
	{
        m_Ani.SetAnimate(false);
        m_Ani.Hide();
        cCityCameraSetting.ToggleControl(2, true);
        cCityCameraSetting.ToggleControl(3, true);
        main.g_2DMapManager.m_bCanCtrl = true;
    }
    

    public override void OnPaint()
	{
		if (!m_bVisible)
		{
			return;
		}
		base.OnPaint();
		// Checked only while the form is visible. Example: shown at Time.time 42, the deadline is
		// 52, so from the first paint at or after 52 the form hides and the waiting message
		// appears.
		if (Time.time >= m_fTimeout)
		{
			Hide();
			cVIMControl.WaitServerMsg(main.g_StringTable.GetMessage("login_0030"));
			cVIMControl.ResetTime();
		}
	}

	public virtual void ResetTimeout(float timeout)
	{
		m_fTimeout = Time.time + timeout;
	}
}
