/*
 * Shows a single image on a panel that ignores the mouse and starts hidden. SetBackGround with a
 * null or empty name clears and hides it; with any other name it shows the image and fades it in
 * over one second.
 */
using UnityEngine;

[System.Serializable]
public class cFormBackground : cGUIForm
{
	public cGUIPanel	m_panelBase;
	

	public override void OnNewComponent(cGUIBase obj)
	{
		switch( obj.m_ID )
		{
		case "bk":
			m_panelBase = obj as cGUIPanel;
			break;
		}
	}
	
	public override void OnReady()
	{
		m_panelBase.SetIgnoreMouse(1);
		SetIgnoreMouse(1);
		SetVisible(false);
	}
	
	public override void OnShow()
	{
	}
	
	
	public virtual void SetBackGround( string fname )
	{
		if( fname == null || fname.Length == 0 )
		{
			m_panelBase.SetIcon( null );
			SetVisible(false);
		}
		else
		{
			m_panelBase.SetIcon( fname );
			SetVisible(true);
			m_panelBase.FadeIn(1.0f);
		}
	}

	public override void OnPaint()
	{
		base.OnPaint();
	}
}
