/*
 * Draws a progress bar in three layers: a background box over the whole rect, the bar image
 * clipped to the filled fraction, and the caption on top. OnReady must run before painting,
 * because it seeds m_BarRect from m_Rect and builds the caption style as a copy of the bar style
 * with its backgrounds removed, so the text does not repeat the bar image. Bar images for the
 * normal, hover and onNormal states are set by callbacks handed to the resource manager's
 * LoadIcon.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable()]
public class cGUIProgressBar : cGUIBase
{
	public string m_strText = string.Empty;
	public GUIStyle m_BarStyle = new GUIStyle();
	public GUIStyle m_TextStyle = new GUIStyle();
	public bool m_bProgressToRight = true;
	/// <summary>
	/// Fill fraction, multiplied by the bar width in OnPaint with no clamping, so 0.5 on a 200-wide
	/// bar fills 100.
	/// </summary>
	private float m_fPercent = 0.0f;
	private Rect m_BarRect = new Rect(0, 0, 0, 0);

	public cGUIProgressBar() : base () {
		m_iType = EGUI_TYPE.eGUIProgressBar;
	}

	public override void OnReady()
	{
		m_BarRect = m_Rect;
		m_TextStyle = new GUIStyle(m_BarStyle);
		m_TextStyle.normal.background = null;
		m_TextStyle.hover.background = null;
		m_TextStyle.onNormal.background = null;
	}
	
	public override void  CalcSize(Vector2 scale, float rate)
	{
		base.CalcSize(scale, rate);
		
		m_BarRect.x = m_BarRect.x * scale.x;
		m_BarRect.y = m_BarRect.y * scale.y;
		m_BarRect.width = m_BarRect.width * rate;
		m_BarRect.height = m_BarRect.height * rate;
	}
	
	public override void  OnPaint()
	{
		
		const bool bVertical = true;
		// The position is taken again from m_Rect on every paint, because the previous paint left
		// group-local offsets in m_BarRect.x and y.
		m_BarRect.x = m_Rect.x;
		m_BarRect.y = m_Rect.y;
		if (!m_bVisible)
		{
			return ;
		}
		
		GUI.enabled = m_bEnabled;
		GUI.Box(m_Rect, string.Empty, m_GUIStyle);//先画底?
		Rect groupRect = m_BarRect;
		
		// The fill width is cut to whole pixels: a width of 200 at 0.25 gives a length of 50.
		int length = (int) (groupRect.width * m_fPercent);
		groupRect.x = m_BarRect.x;
		groupRect.y = m_BarRect.y;
		groupRect.width = length;
		// bVertical is a constant true, so this branch runs when m_bProgressToRight is set: the
		// clip group starts at the bar's left edge and the full bar is drawn at 0 inside it.
		if (m_bProgressToRight == bVertical)
		{
			m_BarRect.x = 0;
		}
		else
		{
			// Filling from the right: with width 200 and length 50, num11 is 150, the group starts
			// 150 further right and the bar is drawn at -150, so only its rightmost 50 pixels
			// show.
			int num11 = (int) (m_BarRect.width - length);
			groupRect.x = m_BarRect.x + num11;
			m_BarRect.x = - num11;
		}
		m_BarRect.y = 0;
		
		
		GUI.BeginGroup(groupRect);
		GUI.Box(m_BarRect, string.Empty, m_BarStyle);
		GUI.EndGroup();
		GUI.Box(m_Rect, m_strText, m_TextStyle);
		GUI.enabled = true;
	}
	
	public virtual void  SetPercent(float percent)
	{
		m_fPercent = percent;
	}
	public virtual void  SetCaption(string inStr)
	{
		m_strText = inStr;
	}
	
	public virtual void  SetBarIcon(string szIcon)
	{
		if (szIcon == null)
		{
			m_BarStyle.normal.background = null;
		}
		else
		{
			main.g_ResourcesMgr.LoadIcon(szIcon, OnNormalBarIconEnd);
		}
	
	}
	public virtual void  OnNormalBarIconEnd(object obj)
	{
		m_BarStyle.normal.background = obj as Texture2D;
	}
	
	public virtual void  SetHoverBarIcon(string szIcon)
	{
		if (szIcon == null)
		{
			m_BarStyle.hover.background = null;
		}
		else
		{
			main.g_ResourcesMgr.LoadIcon(szIcon, OnHoverBarIconEnd);
		}
	
	}
	public virtual void  OnHoverBarIconEnd(object obj)
	{
		m_BarStyle.hover.background = obj as Texture2D;
	}
	
	public virtual void  SetOnNormalBarIcon(string szIcon)
	{
		if (szIcon == null)
		{
			m_BarStyle.onNormal.background = null;
		}
		else
		{
			main.g_ResourcesMgr.LoadIcon(szIcon, OnOnNormalBarIconEnd);
		}
	
	}
	public virtual void  OnOnNormalBarIconEnd(object obj)
	{
		m_BarStyle.onNormal.background = obj as Texture2D;
	}
}
