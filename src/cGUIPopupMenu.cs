/*
 * Shows a drop-down list of text buttons inside a scroll view, placed relative to a parent form.
 * Show records the menu's offset from the form and registers the menu with the form; OnPaint
 * re-applies that offset each frame, so the menu follows the form. Clicking an item reports its
 * index through OnSelected, then closes the menu and fires OnClosed.
 */
using UnityEngine;

[System.Serializable]
public class cGUIPopupMenu : cGUIBase {

	public int m_TextHeight = 24 ;
	
	public IntCallBack OnSelected ;
	public EndCallBack OnClosed ;
	
	protected string[] m_Items ;
	
	protected cGUIScrollView m_ScrollView ;
	/// <summary>
	/// Offset from the parent form's position, set in Show.
	/// </summary>
	public Vector2 m_SeekPos = Vector2.zero ;

	public cGUIForm m_ParentForm ;
	
	public cGUIPopupMenu()
	{
		m_iType = EGUI_TYPE.eGUIPopupMenu ;
		
		m_GUIStyle = new GUIStyle() ;
		m_ChildList = new UnityScript.Lang.Array() ;
	}
	
	public override void OnReady()
	{
		m_ScrollView = new cGUIScrollView() ;
		m_ScrollView.m_GUIStyle = m_GUIStyle ;
		m_ScrollView.m_Rect = m_Rect ;
		m_ScrollView.m_ViewRect = m_Rect ;
		// The item area leaves 16 pixels for the scroll bar.
		m_ScrollView.m_ViewRect.width = m_ScrollView.m_ViewRect.width - 16 ;
		m_ScrollView.m_Parent = this ;
		m_ChildList.Add( m_ScrollView ) ;
	}
	
	public override void OnPaint()
	{
		if ( m_bVisible == false ) return ;
		GUI.enabled = m_bEnabled ;
	
		// Needs m_ParentForm to be set before painting.
		m_Rect.x = m_SeekPos.x + m_ParentForm.m_Rect.x ;
		m_Rect.y = m_SeekPos.y + m_ParentForm.m_Rect.y ;
	
		GUI.Box(m_Rect, "", m_GUIStyle) ;
		
		if ( m_ChildList != null )
		{
			GUI.BeginGroup(m_Rect) ;
			for ( int i = 0 ; i < m_ChildList.length ; i++ )
			{
				(m_ChildList[i] as cGUIBase).OnPaint() ;
			}
			GUI.EndGroup() ;
		}

		GUI.enabled = true ;
	}
	
	public virtual void SetItems(string[] items)
	{
		m_Items = items ;
		if ( m_Items != null )
		{
			// Every button shares this menu's style object; its background is cleared while the
			// buttons are built, then restored.
			Texture2D bkTex = m_GUIStyle.normal.background ;
			m_GUIStyle.normal.background = null ;
			m_ScrollView.m_ChildList.Clear() ;
			for ( int i = 0 ; i < m_Items.Length ; i++ )
			{
				cGUIButton btn = new cGUIButton() ;
				btn.m_Parent = this ;
				btn.m_GUIStyle = m_GUIStyle ;
				btn.m_OnMouseClick = DoMouseClick ;
				btn.m_iTag = i ;
				// Items stack by index, so the third item with a text height of 24 sits at y = 48.
				btn.m_Rect = new Rect(0, i * m_TextHeight, m_Rect.width, m_TextHeight) ;
				btn.SetContent(m_Items[i], "") ;
				m_ScrollView.m_ChildList.Add( btn ) ;
			}
			m_GUIStyle.normal.background = bkTex ;
		}
	}
	
	public virtual void DoMouseClick(cGUIBase obj)
	{
		if ( OnSelected != null ) OnSelected( obj.m_iTag ) ;
		// Closing follows the selection, so OnSelected runs before OnClosed.
		Close() ;
	}
	
	public virtual void Close()
	{
		m_bVisible = false ;
		if ( OnClosed != null ) OnClosed() ;
	}
	
	public override void Show()
	{
		m_bVisible = true ;
		if ( m_ParentForm != null )
		{
			m_SeekPos.x = m_Rect.x - m_ParentForm.m_Rect.x ;
			m_SeekPos.y = m_Rect.y - m_ParentForm.m_Rect.y ;
			m_ParentForm.m_PopupMenu = this ;
		}
	}
	
	public override cGUIBase Clone()
	{
		cGUIPopupMenu ret = new cGUIPopupMenu() ;
		base.CopyTo(ret) ;
		ret.m_TextHeight = m_TextHeight ;
		ret.m_SeekPos = m_SeekPos ;
		ret.m_ParentForm = m_ParentForm ;
		ret.OnSelected = OnSelected ;
		ret.OnClosed = OnClosed ;
		
		// OnReady gives the copy its own scroll view; items are not copied, so the copy needs
		// SetItems.
		ret.OnReady() ;
		return ret ;
	}
}
