/*
 * Displays a small dialog with a fixed English caption whose close button hides it. Each time it
 * is shown, it recentres and stores in button_shift the x position that centres a 100-pixel-wide
 * element within it.
 */
using System;
using UnityEngine;

[Serializable]
public class cFormQuality : cGUIForm
{
	public int button_shift;

	public override void OnNewComponent(cGUIBase obj)
	{
		if (obj.m_ID == "btnClose")
		{
			(obj as cGUIButton).m_OnMouseClick = OnCloseClick;
		}
	}

	public override void OnReady()
	{
		OnLanguage();
		m_bHasInput = true;
	}

	public override void OnLanguage()
	{
		SetCaption("Display Quality");
	}

	public override void OnShow()
	{
		AlignToCenter();
		button_shift = (int)(m_Rect.x + (m_Rect.width - 100f) / 2f);
	}

	public virtual void OnCloseClick(cGUIBase obj)
	{
		Hide();
	}

	public override void OnPaint()
	{
	}
}
