/*
 * Fades the label in over the first second after OnShow, holds it opaque for the next second,
 * fades it out over the third, then hides the form. OnHide zeroes the start time, which makes
 * OnPaint skip the animation until the next show.
 */
using UnityEngine;

[System.Serializable]
public class cFormMapLabel : cGUIForm
{
	public cGUILabel m_label;

	public float m_TotalTime;

	public float m_StartTime;

	public override void OnNewComponent(cGUIBase obj)
	{
		if (obj.m_ID == "lab")
		{
			m_label = obj as cGUILabel;
		}
	}

	public override void OnReady()
	{
		SetIgnoreMouse(eGUI_IGNORE_MOUSECTRL.eGUIIGNOREMOUSE_GUI);
	}

	public override void OnPaint()
	{
		if (m_StartTime == 0)
		{
			return;
		}
		m_TotalTime = Time.realtimeSinceStartup - m_StartTime;
		if (m_TotalTime < 1f)
		{
			m_label.m_fAlpha = m_TotalTime;
		}
		else if (m_TotalTime < 2f)
		{
			m_label.m_fAlpha = 1f;
		}
		else if (m_TotalTime < 3f)
		{
			// At 2.5 seconds the alpha is 3 - 2.5 = 0.5.
			m_label.m_fAlpha = 3f - m_TotalTime;
		}
		else
		{
			Hide();
		}
		base.OnPaint();
	}

	public override void OnShow()
	{
		m_label.m_fAlpha = 0;
		m_StartTime = Time.realtimeSinceStartup;
	}

	public virtual void SetLabel(string inStr)
	{
		m_label.SetCaption(inStr);
	}

	public override void OnHide()
	{
		m_TotalTime = 0;
		m_StartTime = 0;
	}
}
