/*
 * Shows a modal-style info dialog with a title and rich-text body chosen by type. While it is
 * shown, camera gestures and 2D map control are switched off, and OnHide switches them back on.
 * OpenInfo stores the type and SetPageUI refills the layout and brings the form to the front;
 * OnLanguage instead reloads a fixed default body.
 */
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class cFormAllInfo: cGUIForm
{
	[System.Serializable]
	public enum eType
	{
		eDrawCard,
	}
	
	 // 组件
	public cGUIButton						m_Btn;
	public cGUILayout						m_Layout;
	public cGUILabel						m_Title;
	
	public int 							m_iInfoType = 0;

	public override void OnNewComponent(cGUIBase obj)
	{
		switch(obj.m_ID)
		{
		case "ExitBtn":
			m_Btn = obj as cGUIButton;
			m_Btn.m_OnMouseClick = OnBtnClick;
			break;
		case "Layout":
			m_Layout = obj as cGUILayout;
			break;
		case "TitleLabel":
			m_Title = obj as cGUILabel;
			break;
		}
	}
	
	public override void OnShow()
	{
		cCityCameraSetting.ToggleControl( (int)cCityCameraSetting.eInput.GESTURE_MOVE, false );
		cCityCameraSetting.ToggleControl( (int)cCityCameraSetting.eInput.GESTURE_ZOOM, false );
		
		main.g_2DMapManager.m_bCanCtrl = false;
	}
	
	public override void OnHide()
	{
		cCityCameraSetting.ToggleControl( (int)cCityCameraSetting.eInput.GESTURE_MOVE, true );
		cCityCameraSetting.ToggleControl( (int)cCityCameraSetting.eInput.GESTURE_ZOOM, true );
		main.g_2DMapManager.m_bCanCtrl = true;
	}

	public override void OnReady()
	{
		OnLanguage ();
	}

	public override void OnLanguage()
	{
		m_Layout.ClearAll ();
		// This default body replaces any type-specific page whenever the language reloads.
		m_Layout.ParseMsg (main.g_StringTable.GetMessage ("UIWorldBoss_0028"));
	}
	
	public virtual void OnBtnClick(cGUIBase obj)
	{
		Hide();
	}

	public virtual void OpenInfo(int iType)
	{
		m_iInfoType = iType;
		
		SetPageUI ();
	}
	
	public virtual void SetPageUI()
	{
		m_Layout.ClearAll ();
		
		// Only eDrawCard fills the page; any other type leaves the layout cleared and the title
		// unchanged, yet still brings the form forward.
		switch(m_iInfoType)
		{
		case (int)eType.eDrawCard:
			m_Title.SetCaption( main.g_StringTable.GetMessage("formBuyHero_0016") );
			m_Layout.ParseMsg (main.g_StringTable.GetMessage ("formBuyHero_0017"));
			break;
		}

		ShowToFront ();
	}	
}
