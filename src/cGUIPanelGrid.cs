/*
 * Lays out copies of a template panel in a scrolling grid of m_GridSize columns by rows. OnReady
 * takes the first child as the template and empties the child list; the grid then paints and
 * hit-tests its scroll view directly. SetCount rebuilds the cells from clones and hands them the
 * grid's mouse callbacks.
 */
using UnityEngine;

[System.Serializable]
public class cGUIPanelGrid : cGUIBase
{
	public Vector2 m_GridSize ;
	public Rect m_BgRect ;
	
	public cGUIPanel m_Panel ;
	
	protected cGUIScrollView m_ScrollView ;
	
	public cGUIPanelGrid()
	{
		m_iType = EGUI_TYPE.eGUIPanelGrid ;
	}
	
	public override void OnReady()
	{
		// The background leaves 16 pixels on the right for the scroll bar.
		m_BgRect = new Rect(m_Rect.x, m_Rect.y, m_Rect.width-16, m_Rect.height) ;

		if ( m_ChildList != null && m_ChildList.length > 0 )
		{
			m_Panel = m_ChildList[0] as cGUIPanel ;
			
			m_ScrollView = new cGUIScrollView() ;
			m_ScrollView.m_Rect = m_Rect ;
			m_ScrollView.m_Parent = this ;
			
			// The template is kept only in m_Panel; the scroll view is never added as a child, so
			// OnPaint draws it directly.
			m_ChildList.Clear() ;		
		}
	}
	
	public override cGUIBase getFocus(Vector2 pos) 
	{
		if ( m_bVisible && m_Rect.Contains(pos) && m_ScrollView != null && m_bIgnoreMouse == 0 )
		{
			// Converts the point to the grid's local coordinates before asking the scroll view.
			return m_ScrollView.getFocus(new Vector2(pos.x - m_Rect.x, pos.y - m_Rect.y)) ;
		}
		return null ;
	}

	public override void OnPaint()
	{
		if ( m_bVisible == false ) return ;

		GUI.enabled = m_bEnabled ;

		GUI.Box(m_BgRect, "", m_GUIStyle) ;
		
		if ( m_ScrollView != null ) 
			m_ScrollView.OnPaint() ;

		GUI.enabled = true ;
	}
	
	public virtual cGUIPanel[] SetCount(int count)
	{
		if ( m_Panel == null && count <= 0 ) return null ;
		
		// Rounds up to whole rows: with 4 columns, 10 cells give 2 full rows plus 1 partial row,
		// so 3 rows.
		int lineCount = count / Mathf.FloorToInt(m_GridSize.x) + ((count % Mathf.FloorToInt(m_GridSize.x)) <= 0 ? 0 : 1) ;
		// Each row is as tall as the visible height divided by the visible row count.
		float height = m_Rect.height/m_GridSize.y * lineCount ;
		m_ScrollView.m_ViewRect = new Rect(0, 0, m_Rect.width - 16, height) ;
		
		Rect r = m_Panel.m_Rect ;
		r = new Rect(r.x, r.y, r.width, r.height) ;

		// A cell's width and height are the cell pitch; each clone keeps the template's own size.
		float w = (m_Rect.width - 16)/m_GridSize.x ;
		float h = m_Rect.height/m_GridSize.y ;
		
		m_ScrollView.m_ChildList.Clear() ;
		int px = 0 ;
		int py = 0 ;
		for ( int i = 0 ; i < count ; i++ )
		{
			cGUIPanel obj = m_Panel.Clone() as cGUIPanel ;
			obj.m_iTag = i ;
			// Clones get the grid's callbacks, and the grid's own mouse overrides do nothing.
			obj.m_OnMouseDown = m_OnMouseDown ;
			obj.m_OnMouseUp = m_OnMouseUp ;
			obj.m_OnMouseClick = m_OnMouseClick ;
			obj.m_Rect = new Rect(r.x + px * w, r.y + py * h, r.width, r.height) ;
			
			m_ScrollView.m_ChildList.Add( obj ) ;
			
			// Moves to the next row after every m_GridSize.x cells.
			if ( (++px)>=m_GridSize.x )
			{
				px = 0 ;
				py++ ;
			}
		}
		
		return m_ScrollView.m_ChildList.ToBuiltin( typeof(cGUIPanel) ) as cGUIPanel[] ;
	}

	public override cGUIBase Clone()
	{
		cGUIPanelGrid ret = new cGUIPanelGrid() ;
		base.CopyTo(ret) ;
		ret.m_BgRect = new Rect(m_BgRect.x, m_BgRect.y, m_BgRect.width, m_BgRect.height) ;
		return ret ;
	}

	public override void OnMouseDown(cGUIBase obj)
	{
	}

	public override void OnMouseUp(cGUIBase obj)
	{
	}

	public override void OnMouseClick(cGUIBase obj)
	{
	}
	
}
