/*
 * Shows a vertical list of text rows as labels inside a scroll view. OnReady creates that scroll
 * view, and every other member uses it, so OnReady must run first. Each row's tag equals its
 * position and its y equals position times m_iItemHeight. SetItemHeight and RemoveItem keep that
 * rule, and a click reports the row's tag through m_OnItemClick. In chat mode each row fades out
 * over m_fFadeTime, expired rows are removed during painting, and the list hides once it is empty.
 */
using UnityEngine;
using System;
using UnityScript.Lang;

[System.Serializable]
public class cGUIList : cGUIBase {
	
	/// <summary>
	/// Created in OnReady; all row labels live in this scroll view's child list, not in the list's
	/// own.
	/// </summary>
	public cGUIScrollView m_ScrollView ; // 스크롤 보드
	public bool m_bShowScrollBar = true ; // 스크롤바 보임 유무
	/// <summary>
	/// Stays -1 until a row is clicked; SetItemCount sets it back to -1 because the rows are
	/// replaced.
	/// </summary>
	public int m_iItemIndex = -1 ; // item index
	public int m_iItemHeight = 24 ; // item text height
	public ItemClickCallBack m_OnItemClick ; // item 클릭시 
	public ScrollViewDrawItemHandler m_OnDrawItemEvent ;

	/// <summary>
	/// Zero or less means no cap on rows added through AddItem(string, Color).
	/// </summary>
	public int m_iLimitCount ;
	public bool m_IsChatMode ;
	/// <summary>
	/// Seconds a chat row takes to go from fully opaque to removal.
	/// </summary>
	public float m_fFadeTime = 2.0f ;
	
	public cGUIList()
	{
		m_iType = EGUI_TYPE.eGUIList ;
		if ( m_ChildList == null ) m_ChildList = new UnityScript.Lang.Array() ;
	}
	
	public override void OnReady()
	{
		m_ScrollView = new cGUIScrollView() ;
		// Fills the whole control from its local origin; CalcSize applies the same rect again
		// after scaling.
		m_ScrollView.m_Rect = new Rect(0,0, m_Rect.width, m_Rect.height) ;
		m_ScrollView.m_Parent = this ;
		m_ChildList.Add( m_ScrollView ) ;
	}

	public override void CalcSize(Vector2 scale, float rate)
	{
		base.CalcSize(scale, rate) ;
		
		m_ScrollView.m_Rect = new Rect(0, 0, m_Rect.width, m_Rect.height) ;
	}

	public virtual void ShowScrollBar(bool visible)
	{
		m_ScrollView.m_ScrollVisible = visible ;
	}

	protected virtual cGUILabel AddItem()
	{
		// The new row's index is the current row count, and it sets both the tag and the y
		// position.
		int index = m_ScrollView.m_ChildList.length ;
		
		cGUILabel obj = new cGUILabel() ;
		obj.m_iTag = index ;
		obj.m_Value = 0.0f ;
		// A fresh style copies only the text color, alignment and font size from the list's style.
		obj.m_GUIStyle = new GUIStyle() ;
		if ( m_GUIStyle != null )
		{
			obj.m_GUIStyle.normal.textColor = m_GUIStyle.normal.textColor ;
			obj.m_GUIStyle.alignment = m_GUIStyle.alignment ;
			obj.m_GUIStyle.fontSize = m_GUIStyle.fontSize ;
		}
		obj.m_OnMouseClick = OnItemClick ;
		
		// Items are stacked by index, so item 3 with height 24 sits at y = 72; RemoveItem
		// restacks positions.
		obj.m_Rect.y = index * m_iItemHeight ;
		// Leaves 16 pixels for the vertical scroll bar, the same width SetItemCount takes off the
		// view rect.
		if ( m_bShowScrollBar ) obj.m_Rect.width = obj.m_Rect.width - 16 ;
		
		m_ScrollView.m_ChildList.Add( obj ) ;
		
		return obj ;
	}

	public virtual cGUILabel[] SetItemCount( int count )
	{
		m_iItemIndex = -1 ;
		// clear
		m_ScrollView.m_ChildList.Clear() ;

		// A zero or negative count leaves the list empty and returns null.
		if ( count <= 0 ) return null ;

		// The content height covers every row, so 10 rows of height 24 give a 240-pixel view.
		m_ScrollView.m_ViewRect = new Rect(0, 0, m_Rect.width - 16, m_iItemHeight * count) ;
		
		m_ScrollView.m_ChildList.Clear() ;

		for ( int i = 0 ; i < count ; i++ )
		{
			AddItem() ;
		}
		if ( m_OnDrawItemEvent != null )
			m_ScrollView.m_OnDrawItemEvent = m_OnDrawItemEvent ;  
		
		// Returns the new labels as a typed array so the caller can fill in captions.
		return m_ScrollView.m_ChildList.ToBuiltin( typeof(cGUILabel) ) as cGUILabel[] ;
	}

	public virtual int GetItemCount()
	{
		return m_ScrollView.m_ChildList.length ;
	}

	public virtual void OnItemClick(cGUIBase obj)
	{
		// The tag is the row's current position because RemoveItem renumbers rows.
		m_iItemIndex = obj.m_iTag ;
		if ( m_OnItemClick != null ) m_OnItemClick( this, obj.m_iTag) ;
	}

	public virtual int GetItemHeight()
	{
		return m_iItemHeight ;
	}

	public virtual void SetItemHeight(int iH)
	{
		// 이미 같은 사이즈라면 재계산이 무의미함
		if ( m_iItemHeight == iH ) return ;
		m_iItemHeight = iH ;
		
		cGUILabel label ;
		// Restacks every row at the new height; with iH = 30, row 2 moves to y = 60.
		for ( int i = 0 ; i < m_ScrollView.m_ChildList.length ; i++ )
		{
			label = m_ScrollView.m_ChildList[i] as cGUILabel ;
			label.m_Rect.height = iH ;
			label.m_Rect.y = i * iH ;
		}
	}

	public virtual void SetLimitCount(int count)
	{
		m_iLimitCount = count ;
	}
	
	public virtual void RemoveItem( int index )
	{
		// Indices at or past the end are ignored.
		if ( index >= m_ScrollView.m_ChildList.length ) return ;
		
		m_ScrollView.m_ChildList.RemoveAt(index) ;
		// Renumbers the rows after the removed one; with height 24, the old row 3 becomes tag 2 at
		// y = 48.
		for ( int i = 0 ; i < m_ScrollView.m_ChildList.length ; i++ )
		{
			(m_ScrollView.m_ChildList[i] as cGUILabel).m_iTag = i ;
			(m_ScrollView.m_ChildList[i] as cGUILabel).m_Rect.y = i * m_iItemHeight ;
		}
	}

	public virtual void AddItem(string str, Color color)
	{
		if ( m_iLimitCount > 0 )
		{
			// With a limit of 5 and 5 rows, adding a sixth first drops row 0, so only the newest 5
			// stay.
			if ( (m_ScrollView.m_ChildList.length+1) > m_iLimitCount )
			{
				RemoveItem(0) ;
			}
		}
		
		cGUILabel obj = AddItem() ;
		obj.SetCaption(str) ;
		obj.SetTextColor(color) ;
		if ( m_IsChatMode )
		{
			// Stores the expiry time; OnPaint turns the time left into the row's alpha.
			obj.m_fTime = Time.time + m_fFadeTime ;
		}
		
		obj.SetIgnoreMouse( m_bIgnoreMouse ) ;
		
		// Showing on each add makes a chat list reappear after it hid itself when it emptied.
		Show() ;
	}
	
	public override void OnPaint()
	{
		if ( IsVisible() == false ) return ;
		
		base.OnPaint() ;
		
		if ( m_IsChatMode )
		{
			for ( int i = 0 ; i < m_ScrollView.m_ChildList.length ; i++ )
			{
				cGUILabel obj = m_ScrollView.m_ChildList[i] as cGUILabel ;
				// Alpha is the time left divided by the fade time, so 1 second left of 2 gives
				// 0.5; it turns negative once the row has expired.
				obj.m_fAlpha = (obj.m_fTime - Time.time) / m_fFadeTime ;
				if ( obj.m_fAlpha < 0 )
				{
					RemoveItem(i) ;
					// Removal shifts the later rows' indices, so at most one expired row goes per
					// paint.
					break ;
				}
			}
			if ( m_ScrollView.m_ChildList.length <= 0 ) Hide() ;
		}
		
	}

	public virtual void SetChatMode(bool mode)
	{
		m_IsChatMode = mode ;
	}

	public override void SetIgnoreMouse( bool ignore )
	{
		base.SetIgnoreMouse(ignore) ;
		
		// Updates rows that already exist; AddItem(string, Color) applies the setting to later
		// rows.
		for ( int i = 0 ; i < m_ScrollView.m_ChildList.length ; i++ )
		{
			cGUILabel obj = m_ScrollView.m_ChildList[i] as cGUILabel ;
			obj.SetIgnoreMouse(ignore) ;
		}
	}
}
