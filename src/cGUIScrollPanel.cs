/*
 * A scroll area whose content can be dragged with the mouse and keeps drifting with slowing speed
 * after release. The mouse handlers of its children are pointed at the panel (direct children in
 * OnReady, a whole subtree in SetChildEvent), so a drag anywhere over the content scrolls it.
 * OnMouseMove moves m_Position and records a speed. OnMouseUp resets m_TimeAfterMouseUp, and each
 * OnPaint then applies and reduces that speed until m_AutoStopTime has passed. While a drag is
 * under way m_bIgnoreChild makes getFocus return the panel rather than a child. Dragging and
 * hidden bars depend on the static cGUIScrollView.ScrollShow as well as the panel's own flags.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable()]
public class cGUIScrollPanel : cGUIBase
{
	public Rect m_ViewRect = new Rect(0, 0, 0, 0);
	public Vector2 m_Position = Vector2.zero;
	public float m_ScrollBarW = 16.0f;
	public float m_ScrollBarH = 22.0f;
	
	public Vector2 m_MoveSpeed = new Vector2(0, 0);
	/// <summary>
	/// The slowdown per second, set to the last mouse delta divided by m_AutoStopTime so the speed
	/// falls to zero in about that time.
	/// </summary>
	public Vector2 m_MoveSpeedAcc = new Vector2(0, 0);
	public float m_TimeAfterMouseUp = 0;//鼠标操作之后经过的时间
	[System.NonSerialized()]
	public static float m_AutoStopTime = 1.0f;//鼠标操作多久之后开始自动停止
	public bool m_bIgnoreChild = false;
	public cGUIBase m_preFocus = null;
	
	//Scroll是否由鼠标控制
	public bool m_bCanMoveByMouse = true;
	public bool m_bShowScrollBar = true;//由鼠标控制滑动时Scroll-Bar不显示
	public Vector2 m_FixedPageSize = new Vector2(0, 0);
	
	public cGUIScrollPanel() : base () {
		m_iType = EGUI_TYPE.eGUIScrollPanel;
		
		m_ChildList = new UnityScript.Lang.Array();
		
		m_OnMouseMove = OnMouseMove;
		m_OnMouseUp = OnMouseUp;
		m_OnMouseDown = OnMouseDown;
	}
	
	public override void  CalcSize(Vector2 scale, float rate)
	{
		base.CalcSize(scale, rate);
		m_ViewRect.width = m_ViewRect.width * scale.x;
		m_ViewRect.height = m_ViewRect.height * rate;
	}
	
	/// <summary>
	/// Recurses into every descendant, so controls nested in children also scroll the panel when
	/// dragged.
	/// </summary>
	public virtual  void  SetChildEvent(cGUIBase cbase)
	{
		cbase.m_OnMouseMove = OnMouseMove;
		cbase.m_OnMouseUp = OnMouseUp;
		cbase.m_OnMouseDown = OnMouseDown;
		if (RuntimeServices.EqualityOperator(cbase.m_ChildList, null))
		{
		}
		else
		{
			int i = cbase.m_ChildList.length;
			int limit = i - 1;
			for (int i2=0; i2<=limit; i2++)
			{
				cGUIBase child = (cGUIBase) cbase.m_ChildList[i2];
				SetChildEvent(child);
			}
		}
	}
	
	public override void  OnReady()
	{
		m_ViewRect = new Rect(0, 0, 0, 0);
		int limit = m_ChildList.length - 1;
		for (int i=0; i<=limit; i++)
		{
			cGUIBase pChild = (cGUIBase) m_ChildList[i];
			pChild.m_OnMouseMove = OnMouseMove;
			pChild.m_OnMouseUp = OnMouseUp;
			pChild.m_OnMouseDown = OnMouseDown;
			// The content extent grows to the far edge of each child: a child ending at y 300 sets
			// the height to 300 when 316 exceeds the current extent.
			if ((pChild.m_Rect.yMax + m_ScrollBarW) > m_ViewRect.yMax)
			{
				m_ViewRect.height = pChild.m_Rect.yMax;
			}
			if ((pChild.m_Rect.xMax + m_ScrollBarH) > m_ViewRect.xMax)
			{
				m_ViewRect.width = pChild.m_Rect.xMax;
			}
		}
		
		// When the content is smaller than the panel, the view is set to the panel size minus the
		// bar thickness: a 200-tall panel with 150 of content gets a height of 184.
		if (m_ViewRect.height < m_Rect.height)
		{
			m_ViewRect.height = m_Rect.height - m_ScrollBarW;
		}
		if (m_ViewRect.width < m_Rect.width)
		{
			m_ViewRect.width = m_Rect.width - m_ScrollBarH;
		}
	}
	
	public override cGUIBase getFocus(Vector2 pos)
	{
		if (m_bVisible && m_Rect.Contains(pos))
		{
			if (!m_bIgnoreChild && !RuntimeServices.EqualityOperator(m_ChildList, null))
			{
				int i = m_ChildList.length;
				int limit = i - 1;
				for (int i2=limit; i2>=0; i2--)
				{
					cGUIBase child = (cGUIBase) m_ChildList[i2];
					// Child rects are in content coordinates, so the point is made relative to the
					// panel and shifted by the scroll position.
					cGUIBase child2 = child.getFocus(new Vector2(pos.x - m_Rect.x + m_Position.x, pos.y - m_Rect.y + m_Position.y));
					if (child2 != null)
					{
						// A hit child whose m_bIgnoreMouse is 3 gives null rather than handing
						// focus back to the panel.
						return (child2.m_bIgnoreMouse != 3) ? child2 : null;
					}
				}
			}
			return (m_bIgnoreMouse != 1) ? this : null;
		}
		return null;
	}
	
	public virtual  void  SetMoveByMouse(bool bCan)
	{
		m_bCanMoveByMouse = bCan;
		if (!m_bCanMoveByMouse || !cGUIScrollView.ScrollShow)
		{
			m_bIgnoreChild = false;
			m_TimeAfterMouseUp = m_AutoStopTime;
			m_MoveSpeed = Vector2.zero;
			m_MoveSpeedAcc = Vector2.zero;
		}
	}
	
	public virtual  Vector2 GetScrollPos()
	{
		return  m_Position;
	}
	public virtual  void  SetScrollPos(Vector2 v2Pos)
	{
		m_Position = v2Pos;
	}
	
	public override void  OnMouseMove(cGUIBase obj)
	{
		// Nothing moves when the content fits inside the panel in both directions.
		if (!(m_ViewRect.height > m_Rect.height) && !(m_ViewRect.width > m_Rect.width))
		{
			return ;
		}
		
		if (m_bCanMoveByMouse && cGUIScrollView.ScrollShow)
		{
			Vector2 MousePosDelta = cGUIDesktop.g_MousePosDelta;
			// Moves slower than 100 pixels per second are ignored: a delta of 1 over 0.02 s is 50
			// per second. During a drag such moves still refresh the state, but with zero
			// movement.
			if (!(Mathf.Abs(MousePosDelta.magnitude) / Time.deltaTime >= 100))
			{
				if (!m_bIgnoreChild)
				{
					return;
				}
				MousePosDelta = Vector2.zero;
			}
			
			m_MoveSpeed = -MousePosDelta;
			m_Position += m_MoveSpeed;
			// Uses the raw mouse delta even when the movement above was zeroed, so a slow final
			// move leaves a small slowdown rate.
			m_MoveSpeedAcc = cGUIDesktop.g_MousePosDelta / m_AutoStopTime;
			m_bIgnoreChild = true;
			m_TimeAfterMouseUp = m_AutoStopTime;
		}
	}
	
	public override void  OnMouseDown(cGUIBase obj)
	{
		if (m_bCanMoveByMouse && cGUIScrollView.ScrollShow)
		{
			// A press stops any drift: a zero speed and a timer already at m_AutoStopTime both
			// stop the drift step in OnPaint.
			m_TimeAfterMouseUp = m_AutoStopTime;
			m_MoveSpeed = Vector2.zero;
			m_MoveSpeedAcc = Vector2.zero;
		}
	}
	
	public override void  OnMouseUp(cGUIBase obj)
	{
		if (m_bCanMoveByMouse && cGUIScrollView.ScrollShow)
		{
			m_bIgnoreChild = false;
			// Setting the timer to 0 lets OnPaint keep the content drifting after release.
			m_TimeAfterMouseUp = 0;
		}
	}
	
	public override void  OnPaint()
	{
		if (!m_bVisible)
		{
			return ;
		}
		
		GUI.enabled = m_bEnabled;
		
		if (m_GUIStyle != null)
			GUI.Box(m_Rect, string.Empty, m_GUIStyle);
		
		Vector2 lastPos = m_Position;
		if (!RuntimeServices.EqualityOperator(m_ChildList, null))
		{
			// GUI.skin is shared by all controls, so its scrollbar settings are saved here and
			// restored after EndScrollView, after the bars were hidden for this panel.
			Texture2D horizontalScrollbar1 = GUI.skin.horizontalScrollbar.normal.background;
			Texture2D horizontalScrollbarThumb = GUI.skin.horizontalScrollbarThumb.normal.background;
			Texture2D verticalScrollbar = GUI.skin.verticalScrollbar.normal.background;
			Texture2D verticalScrollbarThumb = GUI.skin.verticalScrollbarThumb.normal.background;
			float horizontalScrollbar1Width = GUI.skin.horizontalScrollbar.fixedWidth;
			float horizontalScrollbarThumbWidth = GUI.skin.horizontalScrollbarThumb.fixedWidth;

			if (!m_bShowScrollBar || !cGUIScrollView.ScrollShow)
			{
				GUI.skin.horizontalScrollbar.fixedWidth = 0;
				GUI.skin.horizontalScrollbarThumb.fixedWidth = 0;
				GUI.skin.horizontalScrollbar.normal.background = null;
				GUI.skin.horizontalScrollbarThumb.normal.background = null;
				GUI.skin.verticalScrollbar.normal.background = null;
				GUI.skin.verticalScrollbarThumb.normal.background = null;
			}
			
			// BeginScrollView returns the position after any scrollbar input this frame; it is
			// compared with m_Position later to see which input wins.
			lastPos = GUI.BeginScrollView(m_Rect, lastPos, m_ViewRect);
			
			int limit = m_ChildList.length - 1;
			for (int i=0; i<=limit; i++)
			{
				cGUIBase pChild = (cGUIBase) m_ChildList[i];
				if (RuntimeServices.EqualityOperator(pChild.m_Parent, null))
				{
					pChild.m_Parent = this;
				}

				Rect rChildRect = pChild.m_Rect;
				
				// Children wholly above or below the visible band are not painted: with scroll 100
				// and height 200 the band is 100 to 300, so a child from 320 to 350 is skipped.
				if (!(rChildRect.yMin >= (m_Rect.height + lastPos.y)) && !(rChildRect.yMax <= (lastPos.y)))
				{
					pChild.OnPaint();
				}
			}
			GUI.EndScrollView();
			GUI.skin.horizontalScrollbar.fixedWidth = horizontalScrollbar1Width;
			GUI.skin.horizontalScrollbarThumb.fixedWidth = horizontalScrollbarThumbWidth;
			GUI.skin.horizontalScrollbar.normal.background = horizontalScrollbar1;
			GUI.skin.horizontalScrollbarThumb.normal.background = horizontalScrollbarThumb;
			GUI.skin.verticalScrollbar.normal.background = verticalScrollbar;
			GUI.skin.verticalScrollbarThumb.normal.background = verticalScrollbarThumb;
		}
		GUI.enabled = true;
		
		
		if (m_bCanMoveByMouse && cGUIScrollView.ScrollShow)
		{
			// If focus left the panel since the last frame, this is treated as a release, so
			// drifting starts even when no mouse-up reached the panel.
			if (RuntimeServices.EqualityOperator(m_preFocus, this) && !RuntimeServices.EqualityOperator(cGUIDesktop.g_Focus, this))
			{
				OnMouseUp(this);
			}
			m_preFocus = cGUIDesktop.g_Focus;
			
			float fdeltatime = (Time.deltaTime / Time.timeScale);
			// Drift applies only when the scrollbars left the position alone this frame; otherwise
			// the scrollbar position is taken as it is.
			if (m_Position == lastPos && (!(m_TimeAfterMouseUp >= m_AutoStopTime)))
			{
				Vector2 AccChangeRate = m_MoveSpeedAcc * fdeltatime;
				// The change is capped so the speed stops at zero instead of reversing: a speed of
				// 3 with a change of -5 becomes a change of -3, and the slowdown on that axis
				// ends.
				if (Mathf.Abs(AccChangeRate.y) > Mathf.Abs(m_MoveSpeed.y))
				{
					m_MoveSpeedAcc.y = 0;
					AccChangeRate.y = -m_MoveSpeed.y;
				}
				if (Mathf.Abs(AccChangeRate.x) > Mathf.Abs(m_MoveSpeed.x))
				{
					m_MoveSpeedAcc.x = 0;
					AccChangeRate.x = -m_MoveSpeed.x;
				}
				m_MoveSpeed = m_MoveSpeed + AccChangeRate;
				
				m_Position += m_MoveSpeed;
				m_TimeAfterMouseUp += fdeltatime;
			}
			else
			{
				m_Position = lastPos;
			}
		}
	}

	public override cGUIBase Clone() {
		cGUIScrollPanel res = new cGUIScrollPanel();
		CopyTo(res);
		res.m_ViewRect = new Rect(m_ViewRect.x, m_ViewRect.y, m_ViewRect.width, m_ViewRect.height);
		return res;
	}
}
