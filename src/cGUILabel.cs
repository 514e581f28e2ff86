using System;
using UnityEngine;

[System.Serializable]
public class cGUILabel : cGUIBase
{
	public String 	m_strCaption;
	public float 	m_fAlpha;
	public float 	m_fTime;
	
	public cGUILabel ():base()
	{
		m_strCaption = String.Empty;
		m_fAlpha	=1;
		m_fTime		=1;
		
		m_iType = EGUI_TYPE.eGUILabel;
	}

	// An virtual constructor. Must be in each derived class
	// Creates an object of derived type and
	// copies data in the object calling 
	// this method.
	public override cGUIBase Clone ()
	{
		// The clone copies the caption. Alpha and time come from the constructor defaults, which
		// are 1.
		cGUILabel pLabel = new cGUILabel();
		this.CopyTo( pLabel );
		
		pLabel.m_strCaption	=m_strCaption;

		return pLabel;
	}

	public override void OnReady ()
	{
	}

	/// <summary>
	/// Text is drawn only in Layout and Repaint events. Input events return early.
	/// </summary>
	public override void OnPaint ()
	{
		if(!m_bVisible)	return;
		if( (Event.current.type != EventType.Layout) && (Event.current.type != EventType.Repaint))	return;
		
		GUI.enabled = m_bEnabled;
		
		Color bgColor = GUI.color;
				
		// The label alpha multiplies the alpha already set on GUI.color, so an outer fade and this
		// one combine. The colour is restored after drawing so later widgets are unaffected.
		float fColorP	=GUI.color.a *m_fAlpha;
		Color drawColor	=GUI.color;
		drawColor.a	=fColorP;
		GUI.color   =drawColor;
		DrawString( m_Rect, m_strCaption );
	
		
		GUI.color = bgColor;
		

		GUI.enabled = true;
	}

	
	
	
	public virtual void SetCaption( String str)
	{
		if(m_strCaption != str)
		    m_strCaption = str;
	}
	
	
	public virtual string GetCaption()
	{	
		return m_strCaption;
	}
}
