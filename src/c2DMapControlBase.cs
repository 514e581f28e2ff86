/*
 * Reads mouse or touch input each frame and reduces it to a pan offset and a zoom delta for the 2D
 * map. The frame contract is that Update(skip) runs first, and then GetOffset and GetZoomValue
 * read its result. c2DMapControlBase keeps per-finger state in cTouchFD records held in m_Fingers
 * and answers these queries from the current record, which each subclass picks in its constructor.
 * The mouse, single-touch and double-touch subclasses fill LastOff and the zoom value in their own
 * ways. The factory maps an integer type to a touch control or to the no-op interface.
 */
using UnityEngine;
using System;

/// <summary>
/// Default control that ignores input: Update does nothing, the offset is always zero and the zoom
/// value is 1.
/// </summary>
[System.Serializable]
public class c2DMapControlInterface
{
	//--------------------------------------------------------------
	public c2DMapControlInterface()
	{
	}//end func
	
	//--------------------------------------------------------------
	public virtual void Update(float inSkip){
	}//end func
	
	//--------------------------------------------------------------
	public virtual UnityEngine.Vector2 GetOffset()
	{
		return Vector2.zero;
	}//end func
	
	//--------------------------------------------------------------
	public virtual float GetZoomValue()
	{
		return 1.0f;
	}//end func
	
	//--------------------------------------------------------------
}//end class

/// <summary>
/// Per-finger tracking record. m_LastPos is the last sampled position, m_LastOff the movement in
/// the last frame, m_fSkip the frame time passed to Update and m_fZoomValue the last zoom change;
/// m_iFID is used by the double-touch control, which marks "no finger" with -1.
/// </summary>
[System.Serializable]
public class cTouchFD
{
	//--------------------------------------------------------------
	public Vector2 m_Archor;
	public Vector2 m_LastPos;
	public Vector2 m_LastOff;
	public Vector2 m_Speed;
	public float m_fSkip;
	public float m_fZoomValue;
	public int m_iFID;
	
	//--------------------------------------------------------------
	public cTouchFD()
	{
		m_Archor		= new Vector2(0,0);
		m_LastPos		= new Vector2(0,0);
		m_LastOff		= new Vector2(0,0);
		// Speed scales LastOff in GetOffset; it starts at 100 on both axes and can be changed
		// through SetSpeed.
		m_Speed			= new Vector2(100, 100);
		m_fSkip			= 0;
		m_fZoomValue	= 0;
	}//end func
}//end class

/// <summary>
/// All getters, including GetOffset and GetZoomValue, dereference m_CurTouchFD, so a subclass must
/// select a record with SetCurTouchFd before they are called; the shown subclasses do this in their
/// constructors.
/// </summary>
[System.Serializable]
public class c2DMapControlBase : c2DMapControlInterface
{
	//--------------------------------------------------------------
	public UnityScript.Lang.Array m_Fingers;
	public cTouchFD m_CurTouchFD;
	
	//--------------------------------------------------------------
	public c2DMapControlBase()
	{
		// m_Fingers is an untyped UnityScript array, so entries are cast back to cTouchFD when
		// read.
		m_Fingers	= new UnityScript.Lang.Array();
	}//end func
	
	//--------------------------------------------------------------
	public virtual bool ChkArrayRgn(int index)
	{
		// True only for 0 <= index < length; on an empty array every index fails.
		return ( index >= 0 && index < m_Fingers.length )?(true):(false);
	}//end func
	
	//--------------------------------------------------------------
	public virtual int GetNumberOfTouch()
	{
		return m_Fingers.length;
	}//end func
	
	//--------------------------------------------------------------
	public virtual void SetCurTouchFd(int index)
	{
		// An out-of-range index is ignored and leaves the current record as it was, which is null
		// until a valid index is set; the 'as' cast also gives null for an entry that is not a
		// cTouchFD.
		if( ChkArrayRgn (index) )
			m_CurTouchFD	=	m_Fingers[index] as cTouchFD;
	}//end func
	
	//--------------------------------------------------------------
	public virtual void SetCurTouchFd(cTouchFD inTFD)
	{
		m_CurTouchFD	=	inTFD;
	}//end func
	
	
	//--------------------------------------------------------------
	public virtual Vector2 GetArchor()
	{
		return m_CurTouchFD.m_Archor;
	}//end func
	
	//--------------------------------------------------------------
	public virtual void SetArchor(Vector2 inPos)
	{
		m_CurTouchFD.m_Archor	=	inPos;
	}//end func
	
	//--------------------------------------------------------------	
	public virtual UnityEngine.Vector2 GetSpeed()
	{
		return m_CurTouchFD.m_Speed;
	}//end func

	//--------------------------------------------------------------	
	public virtual void SetSpeed(Vector2 inSpeed)
	{
		m_CurTouchFD.m_Speed	=	inSpeed;
	}//end func

	//--------------------------------------------------------------	
	public virtual Vector2 GetLastOff()
	{
		return m_CurTouchFD.m_LastOff;
	}//end func

	//--------------------------------------------------------------	
	public virtual Vector2 GetLastPos()
	{
		return m_CurTouchFD.m_LastPos;
	}//end func
	
	//--------------------------------------------------------------	
	public virtual float GetSkip()
	{
		return m_CurTouchFD.m_fSkip;
	}//end func
	
	//--------------------------------------------------------------
	public override Vector2 GetOffset()
	{
		// Each axis is LastOff times Speed times the frame skip; for example, LastOff (3, -2),
		// Speed (100, 100) and skip 0.016 give (4.8, -3.2).
		return (new Vector2(	m_CurTouchFD.m_LastOff.x * m_CurTouchFD.m_Speed.x * m_CurTouchFD.m_fSkip,
							m_CurTouchFD.m_LastOff.y * m_CurTouchFD.m_Speed.y * m_CurTouchFD.m_fSkip));
	}//end func
	
	//--------------------------------------------------------------
	public override float GetZoomValue()
	{
		// Returns the raw per-frame zoom delta, which is 0 when there was no zoom input, unlike
		// the interface default of 1.
		return ( m_CurTouchFD.m_fZoomValue );
	}//end func
	//--------------------------------------------------------------
}//end class

/// <summary>
/// Mouse control: dragging with the middle button pans, and the scroll wheel gives the zoom delta;
/// it uses a single record, selected in the constructor.
/// </summary>
[System.Serializable]
public class c2DMapControlMouseBasic : c2DMapControlBase
{
	//--------------------------------------------------------------
	public c2DMapControlMouseBasic()
	{
		m_Fingers.Add(new cTouchFD());
		SetCurTouchFd(0);
	}//end func
	
	//--------------------------------------------------------------
	public override void Update(float inSkip)
	{
		m_CurTouchFD.m_fSkip					= inSkip;
		
		UnityEngine.Vector2	lOff				= new Vector2(0,0);
		UnityEngine.Vector2	lMousePos;
		lMousePos							= (UnityEngine.Vector2)Input.mousePosition;
		
		// Button 2 is the middle mouse button. On the press frame only the start position is
		// stored, so the first offset is measured from it on the next frame.
		bool			lbMBtnDown			= Input.GetMouseButtonDown(2);
		bool			lbMBtn				= Input.GetMouseButton(2);

		if(lbMBtnDown)
		{
			m_CurTouchFD.m_LastPos				= lMousePos;		
		}
		else if(lbMBtn)
		{
			lOff.x								= ( lMousePos.x - m_CurTouchFD.m_LastPos.x );
			// Y is taken as last minus current, so the y offset has the opposite sign to the
			// screen y change: moving the mouse up gives a negative y offset.
			lOff.y								= ( m_CurTouchFD.m_LastPos.y - lMousePos.y );
			
			m_CurTouchFD.m_LastPos				= lMousePos;
			
			m_CurTouchFD.m_LastOff.x			= lOff.x;
			m_CurTouchFD.m_LastOff.y			= lOff.y;
			// While dragging, the method returns early, so the zoom value is left unchanged.
			// LastOff is cleared below on any frame without drag movement.
			return;
		}
		
		// Reached on frames without a held middle button, and on the press frame; these frames
		// report zero offset.
		m_CurTouchFD.m_LastOff.x			= lOff.x;
		m_CurTouchFD.m_LastOff.y			= lOff.y;
		
		float	lfMoveVal 					= Input.GetAxis("Mouse ScrollWheel");
		// The wheel axis is scaled by 0.05, so a reading of 0.1 gives a zoom delta of 0.005; with
		// no scrolling the value is 0.
		m_CurTouchFD.m_fZoomValue			= lfMoveVal * 0.05f;
	}//end func
	//--------------------------------------------------------------
}//end class


//==============================================================
//==============================================================
[System.Serializable]
public class c2DMapControlSingleTouch : c2DMapControlBase
{
	//--------------------------------------------------------------
	int FAILED_FID;
	
	//--------------------------------------------------------------
	int m_iTouchFID;
	
	//--------------------------------------------------------------
	public c2DMapControlSingleTouch()
	{
		// -1 marks that no finger is tracked, and m_iTouchFID starts there.
		FAILED_FID			= -1;
		m_iTouchFID			= FAILED_FID;

		// A single record is used; this control never writes the zoom value, so GetZoomValue keeps
		// returning the record's initial 0.
		m_Fingers.Add(new cTouchFD());
		SetCurTouchFd(0);
	}//end func
	
	//--------------------------------------------------------------
	public virtual int GetTouchFID()
	{
		return m_iTouchFID;
	}//end func
	
	//--------------------------------------------------------------
	public override void Update(float inSkip)
	{
		m_CurTouchFD.m_fSkip					= inSkip;
		
		UnityEngine.Vector2	lOff				= new Vector2(0,0);
		UnityEngine.Vector2 lCurTPos;
		UnityEngine.Touch 	lCurTouch;

		int	lTouchCount							= Input.touchCount;
		
		// With no touches, the tracked finger is released.
		if(0 == lTouchCount)
		{
			m_iTouchFID			= FAILED_FID;
		}
		else if(1 == lTouchCount)
		{
			lCurTouch							= Input.GetTouch(0);
			
			// The first frame with one touch only adopts the finger and stores its position;
			// movement is measured from the following frame on.
			if(m_iTouchFID == FAILED_FID)
			{
				m_iTouchFID						= lCurTouch.fingerId;
				m_CurTouchFD.m_LastPos			= lCurTouch.position;		
			}
			else if(m_iTouchFID == lCurTouch.fingerId)
			{
				lCurTPos								= lCurTouch.position;
		
				lOff.x								= ( lCurTPos.x - m_CurTouchFD.m_LastPos.x );
				lOff.y								= ( m_CurTouchFD.m_LastPos.y - lCurTPos.y );
				
				m_CurTouchFD.m_LastPos				= lCurTPos;		
			}
			else
			{
				// A different finger has replaced the tracked one. Tracking is dropped this frame
				// and the new finger is adopted on the next, so no jump from the old position is
				// reported.
				m_iTouchFID							= FAILED_FID;
			}
			
		}
		else
		{
			// Two or more touches cancel the drag.
			m_iTouchFID			= FAILED_FID;	
		}//endif
		
		// LastOff stays zero unless the same finger was tracked on consecutive frames.
		m_CurTouchFD.m_LastOff.x				= lOff.x;
		m_CurTouchFD.m_LastOff.y				= lOff.y;
	}//end func
}//end class
//==============================================================
//==============================================================

//==============================================================
//==============================================================
[System.Serializable]
public class c2DMapControlDoubleTouch : c2DMapControlBase
{
	//--------------------------------------------------------------
	int FAILED_FID;
	
	//--------------------------------------------------------------
	public float m_LastDist;
	/// <summary>
	/// FD1 is also the current record (index 0), so it holds the drag offset and zoom that the base
	/// getters read; for FD2 only the second finger's ID is stored.
	/// </summary>
	public cTouchFD	m_CurTouchFD1;
	public cTouchFD	m_CurTouchFD2;

	/// <summary>
	/// Touch count from the previous frame, used to restart tracking when the gesture switches
	/// between one and two fingers.
	/// </summary>
	public int oldTCount;
	
	//--------------------------------------------------------------
	public c2DMapControlDoubleTouch()
	{
		FAILED_FID			= -1;
		
		m_CurTouchFD1		= new cTouchFD();
		m_CurTouchFD2		= new cTouchFD();

		// Index 0 is m_CurTouchFD1, so the SetCurTouchFd(0) call below makes it the current
		// record.
		m_Fingers.Add(m_CurTouchFD1);
		m_Fingers.Add(m_CurTouchFD2);
		
		SetCurTouchFd(0);
		
		//init FID
		m_CurTouchFD1.m_iFID	= FAILED_FID;
		m_CurTouchFD2.m_iFID	= FAILED_FID;
		
		oldTCount				= 0;
	}//end func
	
	//--------------------------------------------------------------
	public virtual int GetTouchFID()
	{
		return m_CurTouchFD1.m_iFID;
	}//end func
	
	//--------------------------------------------------------------
	public virtual void Reset()
	{
		//init FID
		m_CurTouchFD1.m_iFID	= FAILED_FID;
		m_CurTouchFD2.m_iFID	= FAILED_FID;
		oldTCount				= 0;
		// Only FD1's zoom is cleared, because FD1 is the record GetZoomValue reads.
		m_CurTouchFD1.m_fZoomValue	= 0;
	}//end func
	
	//--------------------------------------------------------------
	public override void Update(float inSkip)
	{
		m_CurTouchFD1.m_fSkip					= inSkip;
		
		UnityEngine.Vector2	lOff				= new Vector2(0,0);
		UnityEngine.Vector2 lCurTPos;
		UnityEngine.Touch 	lCurT1;
		UnityEngine.Touch 	lCurT2;
		
		int	lTouchCount							= Input.touchCount;
		
		if(0 == lTouchCount)
		{
			Reset();
		}
		else if(1 == lTouchCount)
		{
			// Coming from a pinch, tracking restarts so the drag is not measured from a stale
			// position.
			if(2 == oldTCount)
			{
				Reset();
			}
			oldTCount				= 1;
			
			//PlayerTouch1
			lCurT1							= Input.GetTouch(0);
				
			// One finger never zooms, so the zoom delta is set to 0 on every such frame.
			m_CurTouchFD1.m_fZoomValue		= 0;
			
			if(m_CurTouchFD1.m_iFID == FAILED_FID)
			{
				m_CurTouchFD1.m_iFID				= lCurT1.fingerId;
				m_CurTouchFD1.m_LastPos				= lCurT1.position;		
			}
			else if(m_CurTouchFD1.m_iFID == lCurT1.fingerId)
			{
				lCurTPos							= lCurT1.position;
				lOff.x								= ( lCurTPos.x - m_CurTouchFD1.m_LastPos.x );
				lOff.y								= ( m_CurTouchFD1.m_LastPos.y - lCurTPos.y );
				
				m_CurTouchFD1.m_LastPos				= lCurTPos;		
			}
			else
			{
				m_CurTouchFD1.m_iFID				= FAILED_FID;
			}//endif
		}
		else if(2 == lTouchCount)
		{
			// Coming from a one-finger drag, tracking restarts so the pinch begins with fresh
			// finger IDs and a fresh distance.
			if(1 == oldTCount)
			{
				Reset();
			}
			oldTCount				= 2;
			
			//PlayerTouch1
			lCurT1				= Input.GetTouch(0);
			//PlayerTouch2
			lCurT2				= Input.GetTouch(1);

			float	lCurDist		= Vector2.Distance(lCurT1.position, lCurT2.position);
			
			// On the first two-finger frame only the finger IDs and the start distance are stored;
			// zoom is measured from the next frame.
			if( m_CurTouchFD1.m_iFID == FAILED_FID &&
				m_CurTouchFD2.m_iFID == FAILED_FID)
			{
				m_CurTouchFD1.m_iFID	= lCurT1.fingerId;
				m_CurTouchFD2.m_iFID	= lCurT2.fingerId;
				
				m_LastDist			= lCurDist;
			}
			else if( m_CurTouchFD1.m_iFID == lCurT1.fingerId &&
					 m_CurTouchFD2.m_iFID == lCurT2.fingerId)
			{
				// Zoom delta is the change in finger distance times 0.0005: fingers going from 200
				// to 260 pixels apart give 0.03, and moving closer gives a negative value.
				m_CurTouchFD1.m_fZoomValue	= ( lCurDist - m_LastDist )*0.0005f;
				m_LastDist					= lCurDist;
			}
			else
			{
				m_CurTouchFD1.m_iFID			= FAILED_FID;
				m_CurTouchFD2.m_iFID			= FAILED_FID;
			}//end if
		}
		else
		{
			//initial
			m_CurTouchFD1.m_iFID				= FAILED_FID;
			m_CurTouchFD2.m_iFID				= FAILED_FID;
			// Three or more touches release both fingers. The count is stored as is, so a later
			// one- or two-finger frame does not match the 1/2 switch checks, but the IDs are
			// already cleared and tracking restarts anyway.
			oldTCount							= lTouchCount;
		}//endif

		// LastOff is non-zero only after a one-finger drag frame; during a pinch the map does not
		// pan.
		m_CurTouchFD.m_LastOff.x				= lOff.x;
		m_CurTouchFD.m_LastOff.y				= lOff.y;
	}//end func
}//end class
//==============================================================
//==============================================================

[System.Serializable]
public class c2DMapControlHandleFactoryBase
{
	//--------------------------------------------------------------
	public c2DMapControlHandleFactoryBase()
	{}//end func
	
	//--------------------------------------------------------------
	public virtual c2DMapControlInterface Create(int inType)
	{
		// Type 1 gives the double-touch control, and types 2, 4 and 5 all give the single-touch
		// control; this factory never creates the mouse control.
		switch(inType)
		{
			case 1:
			{
				return (new c2DMapControlDoubleTouch());
			}
			
			case 2:
			{
				return (new c2DMapControlSingleTouch());
			}
			
			case 4:
			{
				return (new c2DMapControlSingleTouch());
			}
			
			case 5:
			{
				return (new c2DMapControlSingleTouch());
			}
		}//endswitch

		// Any other type gets the plain interface, which ignores input.
		return (new c2DMapControlInterface());
	}//end func
	//--------------------------------------------------------------
}//end class
