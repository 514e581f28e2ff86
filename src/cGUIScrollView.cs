/*
 * A container that paints its children inside a Unity scroll view, or inside a plain clipping
 * group when m_ScrollVisible or the static ScrollShow is off. After each child is painted, an
 * optional m_OnDrawItemEvent gets the child's position, index and height, so the owner can draw
 * extras for each item. ScrollShow is static and is also read by cGUIScrollPanel, so changing it
 * affects every instance of both.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

public delegate void ScrollViewDrawItemHandler(cGUIBase parent, int x, int y, int index, int height);

[System.Serializable()]
public class cGUIScrollView : cGUIBase
{
	[System.NonSerialized()]
	public static bool ScrollShow=true;
	public Rect m_ViewRect = new Rect(0, 0, 0, 0);
	public Vector2 m_Position = Vector2.zero;
	public ScrollViewDrawItemHandler m_OnDrawItemEvent;
	public bool m_ScrollVisible = true;
	
	public cGUIScrollView() : base () {
		
		m_iType = EGUI_TYPE.eGUIScrollView;
		
		m_ChildList = new UnityScript.Lang.Array();
		
	}
	
	public override void  CalcSize(Vector2 scale, float rate)
	{
		base.CalcSize(scale, rate);
		m_ViewRect.width = m_ViewRect.width * scale.x;
		m_ViewRect.height = m_ViewRect.height * rate;
	}
	
	public override void  OnPaint()
	{
		if (!m_bVisible)
		{
			return ;
		}
		
		GUI.enabled = m_bEnabled;
		if ((!RuntimeServices.EqualityOperator(m_ChildList, null) && m_ChildList.length > 0))
		{
			//如果模式是关着的（只涉及滑动模式，不涉及其它）
			if (m_ScrollVisible && ScrollShow)
			{
				m_Position = GUI.BeginScrollView(m_Rect, m_Position, m_ViewRect);
			}
			else
			{
				GUI.BeginGroup(m_Rect);
			}
			
			int limit = m_ChildList.length - 1;
			for (int i=0; i<=limit; i++)
			{
				cGUIBase pChild = (cGUIBase) m_ChildList[i];
				pChild.OnPaint();
				
				if (RuntimeServices.EqualityOperator(m_OnDrawItemEvent, null))
				{
				}
				else
				{
					// The callback gets this view's parent, not the view itself, with coordinates
					// cut to whole pixels.
					m_OnDrawItemEvent(m_Parent, (int) pChild.m_Rect.x, (int) pChild.m_Rect.y, i, (int) pChild.m_Rect.height);
				}
			}
			//如果模式是关着的（只涉及滑动模式，不涉及其它）
			if (m_ScrollVisible && ScrollShow)
			{
				GUI.EndScrollView();
			}
			else
			{
				GUI.EndGroup();
			}
		}
		
		GUI.enabled = true;
		
		
		
	}
	
	public virtual  bool ScrollBarVisible()
	{
		return  m_ScrollVisible;
	}
	public virtual  void  ShowScrollBar()
	{
		m_ScrollVisible = true;
	}
	public virtual  void  HideScrollBar()
	{
		m_ScrollVisible = false;
		// The position goes back to zero because the plain group used while hidden cannot scroll.
		m_Position = Vector2.zero;
	}
	/// <summary>
	/// The height is at least the panel height, the width is the panel width minus 16, and the
	/// origin is always 0,0: a 300×200 panel with rc 500×150 gets a view of 284×200.
	/// </summary>
	public virtual  void  SetViewRect(Rect rc)
	{
		if (rc.height < m_Rect.height)
		{
			rc.height = m_Rect.height;
		}
		rc.width = m_Rect.width - 16;
		m_ViewRect = new Rect(0, 0, rc.width, rc.height);
	}

	public override cGUIBase Clone() {
		cGUIScrollView res = new cGUIScrollView();
		CopyTo(res);
		res.m_ViewRect = new Rect(m_ViewRect.x, m_ViewRect.y, m_ViewRect.width, m_ViewRect.height);
		if (ScrollBarVisible())
		{
			res.ShowScrollBar();
		}
		else
		{
			res.HideScrollBar();
		}
		return res;
	}
}
