/*
 * Draws a styled box with a caption, then paints its children inside its rect, with tint, alpha,
 * rotation and scale applied. OnUpdate drives timed alpha changes: a fade in, hold and fade out
 * sequence, or a repeating flash. The image list feeds three display styles: a single image, frame
 * animation advanced during OnPaint, and a two-image check box. OnPaint also draws an optional
 * small icon and a second text line on top.
 */
using UnityEngine;
using System;

[System.Serializable]
public class cGUIPanel : cGUIBase {
	public string m_strCaption = "" ;
	/// <summary>
	/// Called after the box is drawn and before the children, with this panel and its rect.
	/// </summary>
	public DrawEventCallBack m_OnDrawEvent ; // 화면출력 전에 발생하는 이벤트
	public float m_fAlpha = 1.0f ;
	public bool m_bGray ;
	public float m_fRotate ;
	public Vector2 m_v2Scale = Vector2.one ;

	public cGUIImageList m_ImageList = new cGUIImageList() ;
	public int m_ImageValue ;
	public EndCallBack m_FadeInAndFadeOutEnd ;

	public Texture2D m_SmallIcon ;
	/// <summary>
	/// Value 1 puts the small icon at the right edge; any other value puts it at the left.
	/// </summary>
	public int m_SmallIconAlign = 1 ;
	public string m_strSmallText = "" ;
	public Color m_SmallTextColor = new Color(255/255f,255/255f,255/255f) ;

	public bool m_bCheck = false ;

	[System.Serializable]
	public enum e {
		normal, animate, check
	}
	public e m_eStyle = e.normal ;

	public int m_iImageIndex = -1 ;
	public bool m_bAnimate ;
	public float m_fDeltaTime = 0.2f ;
	/// <summary>
	/// Time.time at which the animation moves to the next frame.
	/// </summary>
	public float m_fNextTime ;
	
	[System.Serializable]
	public enum eAnimMode {
		once, loop,
	}
	public eAnimMode m_eAnimeMode = eAnimMode.loop ;

	public float m_fFadeIn ;
	/// <summary>
	/// Alpha during the fade in is the elapsed share of this total.
	/// </summary>
	public float m_fFadeInTotal ; // 페이드인 되는 시간값을 기억함
	public float m_fFadeOut ;
	public float m_fFadeOutTotal ;
	/// <summary>
	/// The value 999 marks a FadeIn with no fade out, which ends at full alpha.
	/// </summary>
	public float m_fKeep ;
	public bool m_bFadeInAndFadeOut ;

	public bool m_bFlash ;
	public int m_iFlashTime = 0 ;
	public int m_FlashType = -1 ;

	public GUIStyle m_GUIStyle2 ;

	public cGUIPanel()
	{
		m_iType = EGUI_TYPE.eGUIPanel ;
		
		m_ChildList = new UnityScript.Lang.Array() ;
	}

	public override void OnUpdate()
	{
		base.OnUpdate() ;
		if ( m_bVisible == false ) return ;
		
		if ( m_bFadeInAndFadeOut == true )
		{
			// Dividing by Time.timeScale undoes the game's time scale, so fades run at a real-time
			// pace.
			float delta = Time.deltaTime / Time.timeScale ;

			if ( m_fFadeIn > 0 )
			{
				m_fFadeIn -= delta ;
				// For a 2-second fade with 1.5 seconds left, alpha is (2 - 1.5) / 2 = 0.25.
				m_fAlpha = (m_fFadeInTotal - m_fFadeIn) / m_fFadeInTotal ;
				// The end callback fires here only when no fade out follows.
				if ( m_fFadeIn <= 0 && m_fFadeOut <= 0 && m_FadeInAndFadeOutEnd != null ) m_FadeInAndFadeOutEnd() ;
			}
			else if ( m_fKeep == 999 )
			{
				m_bFadeInAndFadeOut = false ;
				m_fAlpha = 1.0f ;
			}
			else if ( m_fKeep > 0 )
			{
				m_fKeep -= delta ;
				m_fAlpha = 1.0f ;
			}
			else if ( m_fFadeOut > 0 )
			{
				m_fFadeOut -= delta ;
				if ( m_fFadeOut <= 0 )
				{
					m_fAlpha = 1 ;
					// The fade out ends by hiding the panel, and alpha is reset to 1 for the next
					// time it is shown.
					m_bVisible = false ;
					m_bFadeInAndFadeOut = false ;
					if ( m_FadeInAndFadeOutEnd != null ) m_FadeInAndFadeOutEnd() ;
				}
				else
				{
					m_fAlpha = m_fFadeOut / m_fFadeOutTotal ;
				}
			}
		}

		if ( m_bFlash )
		{
			float delta = Time.deltaTime / Time.timeScale ;
			
			if ( delta > m_iFlashTime )
			{
				// The direction reverses at each bound, so alpha swings between about 0 and 1 in
				// steps of 0.05, 20 frames per sweep.
				if ( m_fAlpha >= 1 ) m_FlashType = -1 ;
				else if ( m_fAlpha <= 0 ) m_FlashType = 1 ;
				
				m_fAlpha += 0.05f * m_FlashType ;
			}
		}
	}

	public virtual void FadeInAndFadeOut(float fFadeIn, float fKeep, float fFadeOut, EndCallBack OnEnd )
	{
		m_FadeInAndFadeOutEnd = OnEnd ;
		FadeInAndFadeOut(fFadeIn, fKeep, fFadeOut) ;
	}

	public virtual void FadeInAndFadeOut(float fFadeIn, float fKeep, float fFadeOut)
	{
		// The panel starts visible at alpha 0, and OnUpdate moves through fade in, hold, then fade
		// out.
		m_bVisible = true ;
		m_fAlpha = 0 ;
		m_fFadeIn = fFadeIn ;
		m_fFadeInTotal = fFadeIn ;
		m_fKeep = fKeep ;
		m_fFadeOutTotal = fFadeOut ;
		m_fFadeOut = fFadeOut ;
		m_bFadeInAndFadeOut = true ;
	}

	public virtual void FadeIn(float fFadeIn)
	{
		m_bVisible = true ;
		m_fAlpha = 0 ;
		m_fFadeIn = fFadeIn ;
		m_fFadeInTotal = fFadeIn ;
		// The 999 sentinel makes OnUpdate stop at full alpha after the fade in.
		m_fKeep = 999 ;
		m_bFadeInAndFadeOut = true ;
	}
	
	public virtual void SetCaption(string strCaption)
	{
		if ( strCaption != m_strCaption ) ReleaseFontTexture() ;
		m_strCaption = strCaption ;
	}

	private void _setanimate()
	{
		// Shows the first frame and schedules the next. Frames only advance once SetAnimate(true)
		// sets m_bAnimate.
		m_GUIStyle.normal.background = m_ImageList.Get(0) ;
		m_fNextTime = Time.time + m_fDeltaTime ;
		m_eStyle = e.animate ;
	}
	
	public virtual void AddIconList(int imgNO, int count)
	{
		for ( int i = 0 ; i < count ; i++ )
		{
			// The numbers are added before the string is joined, so imgNO 100 and i 2 give "102".
			string strFile = imgNO + i + "" ;
			m_ImageList.AddFormGameUIWWW(strFile) ;
		}
		
		_setanimate() ;
	}

	public virtual void AddIconListLocal(int imgNO, int count)
	{
		for ( int i = 0 ; i < count ; i++ )
		{
			string strFile = (imgNO + i).ToString() ;
			m_ImageList.AddFormGameUI(strFile) ;
		}
		
		_setanimate() ;
	}

	public virtual void AddIconList(string imgStr, int count, int count2)
	{
		// The range includes both ends, so ("icon", 1, 3) loads icon1, icon2 and icon3.
		for ( int i = count ; i <= count2 ; i++ )
		{
			string strFile = imgStr + i ;
			m_ImageList.AddFormGameUI(strFile) ;
		}
		
		_setanimate() ;
	}

	public virtual void AddImage(string filename)
	{
		m_ImageList.AddFormGameUI(filename) ;
		
		_setanimate() ;
	}

	public virtual void SetNormalImage(string filename)
	{
		if ( filename.Length > 0 ) SetIcon(filename) ;
		else SetIcon(null) ;
		m_eStyle = e.normal ;
		m_bAnimate = false ;
	}

	public virtual Texture2D GetNormalImage()
	{
		return m_GUIStyle.normal.background ;
	}
	
	public virtual void SetCheckImage(string file1, string file2)
	{
		// Image 0 is the unchecked picture and image 1 the checked one, as SetCheck expects.
		ClearImageList() ;
		m_ImageList.AddFormGameUI(file1) ;
		m_ImageList.AddFormGameUI(file2) ;
		
		m_eStyle = e.check ;
		SetCheck(false) ;
	}

	public virtual void SetCheck(bool check)
	{
		if ( check ) m_GUIStyle.normal.background = m_ImageList.Get(1) ;
		else m_GUIStyle.normal.background = m_ImageList.Get(0) ;
		
		m_bCheck = check ;
	}
	
	public virtual bool IsCheck()
	{
		return m_bCheck ;
	}

	public override void OnMouseClick(cGUIBase obj)
	{
		base.OnMouseClick( obj ) ;
		
		// In check style a click only ever sets the box to checked; it never clears it.
		if ( m_eStyle == e.check ) SetCheck(true) ;
	}

	public virtual int GetImageCount()
	{
		return m_ImageList.Count() ;
	}

	public virtual void SetAnimate(bool animate)
	{
		m_bAnimate = animate ;
	}
	
	public virtual void SetAnimateMode(eAnimMode mode)
	{
		m_eAnimeMode = mode ;
	}

	public virtual void ClearImageList()
	{
		m_ImageList.AllClear() ;
		m_ImageValue = 0 ;
	}

	public virtual void SetSmallIcon(string filename)
	{
		main.g_ResourcesMgr.LoadIcon(filename, OnIconEnd) ;
	}
	
	public virtual void OnIconEnd(object obj)
	{
		m_SmallIcon = obj as Texture2D ;
	}
	
	public virtual void SetSmallIcon(string filename, int align)
	{
		main.g_ResourcesMgr.LoadIcon(filename, OnIconEnd) ;
		m_SmallIconAlign = align ;
	}
	
	public override void OnPaint()
	{
		if ( m_bVisible == false ) return ;
		// For input events other than repaint and layout, a panel with no children does nothing.
		if ( Event.current.type != EventType.Repaint && Event.current.type != EventType.Layout )
			if ( m_ChildList == null || m_ChildList.length == 0 ) return ;

		Color saveColor = GUI.color ;
		Color color = GUI.color ;

		// Gray mode tints the drawing to 40 percent brightness; the panel's alpha then scales the
		// opacity.
		if ( m_bGray )
		{
			color.r = 0.4f ;
			color.g = 0.4f ;
			color.b = 0.4f ;
			color.a = 1 ;
		}
		else
		{
			color.r = 1 ;
			color.g = 1 ;
			color.b = 1 ;
			color.a = 1 ;
		}

		color.a *= m_fAlpha ;
		GUI.color = color ;

		Matrix4x4 saveMatrix = GUI.matrix ;
		// Scales and rotates around the rect's centre; the saved matrix is restored after the
		// children are drawn.
		if ( m_fRotate != 0 || m_v2Scale != Vector2.one )
		{
			Vector2 vPos = new Vector2(m_Rect.x + m_Rect.width * 0.5f, m_Rect.y + m_Rect.height * 0.5f) ;
			GUIUtility.ScaleAroundPivot( m_v2Scale, vPos ) ;
			GUIUtility.RotateAroundPivot( m_fRotate, vPos ) ;
		}

		Box(m_Rect, m_strCaption, m_GUIStyle) ;
		if ( m_OnDrawEvent != null ) m_OnDrawEvent(this, m_Rect) ;
		
		if ( m_ChildList != null )
		{
			GUI.BeginGroup(m_Rect) ;
			for ( int i = 0 ; i < m_ChildList.length ; i++ )
			{
				cGUIBase obj = m_ChildList[i] as cGUIBase ;
				// Children with no parent adopt this panel when painted.
				if ( obj.m_Parent == null ) obj.m_Parent = this ;
				obj.OnPaint() ;
			}
			GUI.EndGroup() ;
		}
		GUI.matrix = saveMatrix ;

		GUI.color = saveColor ;
		GUI.enabled = true ;

		if ( m_bAnimate )
		{
			float time = Time.time ;
			if ( time >= m_fNextTime )
			{
				m_fNextTime = time + m_fDeltaTime ;
				
				++m_iImageIndex ;
				// Past the last frame, once mode resets the index to -1 and hides the panel; loop
				// mode wraps to frame 0. With 3 images, index 3 wraps to 0.
				if ( m_iImageIndex >= m_ImageList.Count() )
				{
					switch ( m_eAnimeMode )
					{
					case eAnimMode.once:
						m_fNextTime = 0 ;
						m_iImageIndex = -1 ;
						m_bAnimate = false ;
						Hide() ;
						break ;
					case eAnimMode.loop:
						m_iImageIndex = 0 ;
						m_GUIStyle.normal.background = m_ImageList.Get(m_iImageIndex) ;
						break ;
					}
				}
				else
				{
					m_GUIStyle.normal.background = m_ImageList.Get(m_iImageIndex) ;
				}
			}
		}

		if ( m_SmallIcon )
		{
			// The icon size follows the game's scale rate so it matches scaled layouts.
			float width = m_SmallIcon.width * main.g_DesktopGame.GetScaleRate() ;
			float height = m_SmallIcon.height * main.g_DesktopGame.GetScaleRate() ;
			int x = 0 ;
			if ( m_SmallIconAlign == 1 )
				x = (int)(m_Rect.x + (m_Rect.width - width) - 4) ;
			else
				x = (int)(m_Rect.x + 4) ;
			// Centres the icon vertically in the rect.
			float y = m_Rect.y + (m_Rect.height - height)/2 ;
			GUI.DrawTexture(new Rect(x, y, width, height), m_SmallIcon) ;
		}

		if ( m_GUIStyle2 != null )
		{
			if ( m_strSmallText.Length > 0 )
			{
				Box(m_Rect, m_strSmallText, m_GUIStyle2) ;
			}
		}
	}
	
	public override cGUIBase Clone()
	{
		// Copies the base fields plus the draw callback and alpha; all other panel fields keep
		// their constructor defaults.
		cGUIPanel ret = new cGUIPanel() ;
		base.CopyTo(ret) ;
		ret.m_OnDrawEvent = m_OnDrawEvent ;
		ret.m_fAlpha = m_fAlpha ;
		return ret ;
	}
}
