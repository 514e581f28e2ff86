/*
 * Shows a text label as a GUI layout pinned to a GameObject on screen. The constructor adds the
 * layout to cGUIDesktop.g_UI3DBoard and Destroy removes it, so each instance must be destroyed to
 * leave that list. Each OnUpdate asks cUI3DBoardHelper for the object's screen point and places
 * m_Rect around it by the alignments. OnPaint then draws with m_fAlpha and calls m_OnDrawEvent
 * with the final rect.
 */
using System;
using UnityEngine;

[System.Serializable]
public class c3DBoardLayout : cGUILayout
{
	public cUI3DBoardHelper pBoardHelper = null;
	
	public float m_fAlpha	=	1.0f;
	
	public		string					m_szStr			= null;

	public		Action<cGUIBase,Rect>	m_OnDrawEvent	= null;

	public c3DBoardLayout(GameObject obj)
	{
		m_bFixFontSize = false;
		pBoardHelper = new cUI3DBoardHelper(obj);
		m_GUIStyle = new GUIStyle();
		m_GUIStyle.fontSize = 24;
		if(cGUIDesktop.g_GUIColor!=null)	SetTextColor( cGUIDesktop.g_GUIColor["90701001"] );

		if(cGUIDesktop.g_UI3DBoard!=null)	cGUIDesktop.g_UI3DBoard.Add(this);
		m_ScrollBarWidth = 0;
	}

	public virtual void	Destroy	()
	{
		ClearAll_Internal();
		if(cGUIDesktop.g_UI3DBoard!=null)	cGUIDesktop.g_UI3DBoard.Remove(this);

	}

	public virtual void SetObject(GameObject pTarget) { pBoardHelper.SetObject(pTarget); }

	/// <summary>
	/// A font size of 0 falls back to 24.
	/// </summary>
	public virtual void SetText		( string szStr, float fontsize )			{ 
		if(fontsize == 0) fontsize = 24;
		m_GUIStyle.fontSize = (int)fontsize;
		SetText(szStr);
	}
	/// <summary>
	/// The box is at least 256 by 64 before scaling by the desktop's scale rate. E.g. text
	/// measuring 100 by 30 at rate 1.5 gives a 384 by 96 rect; OnUpdate sets its position.
	/// </summary>
	public virtual void SetText		( string szStr )			{ 
		m_szStr = szStr;
		float w = m_GUIStyle.CalcSize(new GUIContent(szStr)).x;
		float h = m_GUIStyle.CalcSize(new GUIContent(szStr)).y;
		
		if(w<256) w = 256;
		w *= ((cGUIDesktop)(main.g_DesktopGame)).GetScaleRate();
		
		if(h<64) h = 64;
		h *= ((cGUIDesktop)(main.g_DesktopGame)).GetScaleRate();

		
		m_Rect = new Rect( 0, 0, w, h );
		ClearAll();
		ParseMsg(szStr);
	}
	public virtual void SetAlignTop(){	pBoardHelper.SetAlignTop(); }
	public virtual void SetAlignCenter(){	pBoardHelper.SetAlignCenter(); }
	public virtual void SetAlignBottom(){	pBoardHelper.SetAlignBottom(); }
	
	[System.Serializable]
	public enum eAlign{ eAlignLeft, eAlignCenter, eAlignRight };
	public eAlign m_Align = eAlign.eAlignCenter;
	public virtual void	SetHorAlignLeft()	{ m_Align = eAlign.eAlignCenter; }
	public virtual void	SetHorAlignRight()	{ m_Align = eAlign.eAlignRight; }
	public virtual void	SetHorAlignCenter()	{ m_Align = eAlign.eAlignLeft; }
	public override	void OnUpdate			()
	{
		if( !IsVisible() )		return;

		Vector3 vec = pBoardHelper.GetScreenPosition();
		// Centre puts the box's middle on the point, right puts its left edge there, and left puts
		// its right edge there.
		if(m_Align == eAlign.eAlignCenter)	m_Rect.x = vec.x - m_Rect.width /2;
		if(m_Align == eAlign.eAlignRight)	m_Rect.x = vec.x;
		if(m_Align == eAlign.eAlignLeft)	m_Rect.x = vec.x - m_Rect.width;

		// Top puts the box above the point and center centres it on the point. Any other value
		// starts the box one box height below the point.
		if( pBoardHelper.m_eAlien == cUI3DBoardHelper.eAlign.eAlignTop )
			m_Rect.y = vec.y - m_Rect.height;
		else if( pBoardHelper.m_eAlien == cUI3DBoardHelper.eAlign.eAlignCenter )
			m_Rect.y = vec.y - m_Rect.height/2;
		else
			m_Rect.y = vec.y + m_Rect.height;
		
		base.OnUpdate();
	}
	
	public override	void OnPaint	()	
	{
		if( !IsVisible() )		return;

		// Scrollbar size and GUI alpha are global skin state, so they are changed only around
		// base.OnPaint and restored for other GUI code.
		float fScrollBarWidth = GUI.skin.verticalScrollbar.fixedWidth;
		float fScrollBarHeight = GUI.skin.verticalScrollbar.fixedHeight;
		GUI.skin.verticalScrollbar.fixedWidth = 0;
		GUI.skin.verticalScrollbar.fixedHeight = 0;

		float fAlpha = GUI.color.a;
		Color c = GUI.color;
		c.a = m_fAlpha;
		GUI.color = c;
		base.OnPaint();
		c = GUI.color;
		c.a = fAlpha;
		GUI.color = c;

		GUI.skin.verticalScrollbar.fixedWidth = fScrollBarWidth;
		GUI.skin.verticalScrollbar.fixedHeight = fScrollBarHeight;
		
		if( m_OnDrawEvent!=null )
		{
			m_OnDrawEvent( this, m_Rect);
		}
	}

}
