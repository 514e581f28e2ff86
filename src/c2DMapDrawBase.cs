/*
 * Holds the geometry that drawing the 2D map works from: start position, centre, screen size,
 * background texture size, global icon size, zoom and the index of the topmost hit icon.
 * c2DMapDrawInterface gives every operation a default that does nothing or returns zero, 0 scale
 * or no hit. c2DMapDrawBase stores the values behind the setters and getters. Sizes are stored as
 * given and are multiplied by the desktop's scale rate only when read. Drawing, control handling
 * and alignment are left to subclasses.
 */
using UnityEngine;

using System;
using Boo.Lang;
using UnityScript.Lang;

[System.Serializable]
public class c2DMapDrawInterface
{
	//--------------------------------------------------------------
	public static int FAILED_HIT		= -1;
	public static int ICON_Y_FIX		= 14;
	
	//--------------------------------------------------------------
	public c2DMapDrawInterface()
	{
	}//end func
	
	//--------------------------------------------------------------
	public virtual void SetStartPos(Vector2 inPos)
	{
	}//end func
	//--------------------------------------------------------------
	public virtual void SetScreenSize(Vector2 inSize)
	{
	}//end func
	//--------------------------------------------------------------
	public virtual void SetBackTexSize(Vector2 inSize)
	{
	}//end func
	//--------------------------------------------------------------
	public virtual void SetGlobalIconSize(Vector2 inSize)
	{
	}//end func
	
	//--------------------------------------------------------------
	public virtual void SetCenterPos(Vector2 inPos)
	{
	}//end func
	
	//--------------------------------------------------------------
	public virtual Vector2 GetStartPos()
	{
		Vector2 lStartPos = default(Vector2);
		return lStartPos;
	}//end func
	
	//--------------------------------------------------------------
	public virtual float GetScale()
	{
		// The interface reports a scale of 0; c2DMapDrawBase overrides this with its zoom value,
		// which starts at 1.
		return ( 0 );
	}//end func
	
	//--------------------------------------------------------------
	public virtual int GetTopHitIndex()
	{
		return FAILED_HIT;
	}//end func
	//--------------------------------------------------------------
	public virtual void ResetTopHitIndex()
	{
	}//end func
	
	//--------------------------------------------------------------
	public virtual Vector2	UpdateControl(Vector2 inPage, Vector2 inRawOffset)
	{
		return Vector2.zero;
	}//end func
	
	//--------------------------------------------------------------
	public virtual Vector2	UpdateControl(Vector2 inPage, Vector2 inRawOffset, float inScale)
	{
		return Vector2.zero;
	}//end func
	
	//--------------------------------------------------------------
	public virtual void Draw(float inSkip)
	{
	}//end func
	
	//--------------------------------------------------------------
	public virtual void AlignToCenter(Vector2 inPage)
	{
	}//end func
	
	//--------------------------------------------------------------
	public virtual void AlignToPoint(Vector2 inPoint)
	{
	}//end func
}//end class


/// <summary>
/// Stores the drawing state for one map set; the map set is private, and subclasses reach it
/// through GetMapSet.
/// </summary>
[System.Serializable]
public class c2DMapDrawBase : c2DMapDrawInterface
{
	//-----------------------------------------------------------------
	[System.Serializable]
	public enum e{
		/// <summary>
		/// Every member of this enum has the value 0, so the members are equal to one another and
		/// cannot be told apart by value.
		/// </summary>
		SCR_W	=	0,
		SCR_H	=	0,
		BG_W	=	0,
		BG_H	=	0,
		MAP_W	=	0,
		MAP_H	=	0,
		GLOBAL_ICON_W	=	0,
		GLOBAL_ICON_H	=	0
	}
	
	//--------------------------------------------------------------
	private c2DMapSet m_pMapSet;
	public Vector2 m_StartPos;
	public Vector2 m_CenterPos;
	public Vector2 m_ScreenSize;
	public Vector2 m_BackTexSize;
	public float m_fZoomValue;
	/// <summary>
	/// Index of the topmost hit icon, or FAILED_HIT when there is none; subclasses set it through
	/// SetTopHitIndex and callers clear it with ResetTopHitIndex.
	/// </summary>
	private int	m_iTopHitIndex;
	
	private Vector2 m_GlobalIconSize;
	/// <summary>
	/// The constructor sets this to true, and no method of this class changes it afterwards.
	/// </summary>
	private bool	m_bUseGlobalIconSize;

	//--------------------------------------------------------------
	public	int	m_FontSize;
	
	//--------------------------------------------------------------
	public c2DMapDrawBase(c2DMapSet inMapSet)
	{
		m_FontSize			= 24;
		
		m_pMapSet			= inMapSet;
		m_StartPos			= new Vector2(0,0);
		m_ScreenSize			= new Vector2(UnityScript.Lang.UnityBuiltins.parseFloat(0), 
											UnityScript.Lang.UnityBuiltins.parseFloat(0));
		m_BackTexSize		= new Vector2(UnityScript.Lang.UnityBuiltins.parseFloat(0), 
											UnityScript.Lang.UnityBuiltins.parseFloat(0));
		// The centre copies the back texture size as it stands at this point, so it starts equal
		// to the initial back texture size, not to half of it.
		m_CenterPos			= new Vector2(m_BackTexSize.x, m_BackTexSize.y);
		m_fZoomValue		= 1.0f;
		m_iTopHitIndex		= FAILED_HIT;
		m_GlobalIconSize	= new Vector2(UnityScript.Lang.UnityBuiltins.parseFloat(0), 
											UnityScript.Lang.UnityBuiltins.parseFloat(0));
		m_bUseGlobalIconSize	= true;
	}//end func
	
	//--------------------------------------------------------------
	protected virtual c2DMapSet GetMapSet()
	{
		return m_pMapSet;
	}//end func
	
	//--------------------------------------------------------------
	public override Vector2	GetStartPos()
	{
		return m_StartPos;
	}//end func
	
	//--------------------------------------------------------------
	public virtual void MoveStartPos(Vector2 inOff)
	{
		// Adds the offset to the start position, whereas SetStartPos replaces it.
		m_StartPos				+= inOff;
	}//end func
	
	//--------------------------------------------------------------
	public virtual Vector2 GetCenterPos()
	{
		return m_CenterPos;
	}//end func
	
	//--------------------------------------------------------------
	public virtual Vector2 GetScreenSize()
	{
		return m_ScreenSize;
	}//end func
	
	//--------------------------------------------------------------
	public virtual Vector2 GetBackTexSize()
	{
		// Stored size times the desktop's scale rate at call time; 1024 x 768 at a rate of 1.5
		// reads back as 1536 x 1152, while SetBackTexSize stores the unscaled value.
		return ( m_BackTexSize * ((cGUIDesktop)main.g_DesktopGame).GetScaleRate());
	}//end func

	//--------------------------------------------------------------
	public virtual Vector2 GetGlobalIconSize()
	{
		// Same scaling as GetBackTexSize, applied to the stored global icon size.
		return ( m_GlobalIconSize * ((cGUIDesktop)main.g_DesktopGame).GetScaleRate());
	}//end func

	//--------------------------------------------------------------
	public virtual bool IsUsingGlobalIconSize()
	{
		return ( m_bUseGlobalIconSize );
	}//end func
	
	//--------------------------------------------------------------
	public override float GetScale()
	{
		// Returns the stored zoom value, which is 1 after construction; no method of this class
		// changes it.
		return ( m_fZoomValue );
	}//end func
	
	//--------------------------------------------------------------
	protected virtual void SetTopHitIndex(int i)
	{
		m_iTopHitIndex			= i;
	}//end func
	
	//--------------------------------------------------------------
	public override void SetStartPos(Vector2 inPos)
	{
		m_StartPos 		=	inPos;
	}//end func
	
	//--------------------------------------------------------------
	public override void SetCenterPos(Vector2 inPos)
	{
		m_CenterPos		=	inPos;
	}//end func
	
	//--------------------------------------------------------------
	public override void SetScreenSize(Vector2 inSize)
	{
		m_ScreenSize		=	inSize;
	}//end func
	
	//--------------------------------------------------------------
	public override void SetBackTexSize(Vector2 inSize)
	{
		m_BackTexSize		=	inSize;
	}//end func

	//--------------------------------------------------------------
	public override void SetGlobalIconSize(Vector2 inSize)
	{
		m_GlobalIconSize	=	inSize;
	}//end func
	
	//--------------------------------------------------------------
	public override int GetTopHitIndex()
	{
		return m_iTopHitIndex;
	}//end func
	
	//--------------------------------------------------------------
	public override void ResetTopHitIndex()
	{
		m_iTopHitIndex			= FAILED_HIT;
	}//end func
	//--------------------------------------------------------------
}//end class
