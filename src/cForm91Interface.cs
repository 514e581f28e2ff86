/*
 * Small menu form that binds four tagged buttons and a title panel as the GUI system creates them.
 * While it is shown, city camera control, GUI cursor control and 2D map control are switched off,
 * and hiding switches them back on. Captions come from the string table, with English defaults
 * when an entry is missing. Buttons 1 to 3 call community, BBS and feedback actions on
 * main.g_Brirovo only when main.__define_91__ is set.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class cForm91Interface : cGUIForm
{
	public cGUIButton[] m_Btn = new cGUIButton[4];
	public cGUIPanel m_Title;
	public override void OnNewComponent(cGUIBase obj)
	{
		switch (obj.m_ID)
		{
		case "btn":
			// m_iTag indexes the four-slot array, so a "btn" component must carry a tag from 0 to
			// 3.
			m_Btn[obj.m_iTag] = (obj as cGUIButton);
			m_Btn[obj.m_iTag].m_OnMouseClick= OnBtnClick;
			break;
		case "Title":
			m_Title = obj as cGUIPanel;
			break;
		}
	}
	

	public override void OnShow()
	{
		// OnHide reverses these three settings, so OnShow and OnHide must stay paired or control
		// stays off.
		cCityCameraSetting.ToggleControl(eControlDemand.kCtrlFromGUI, false);
		cCityCameraSetting.ToggleControl(eControlDemand.kCursorFromGUI, false);
		main.g_2DMapManager.m_bCanCtrl = false;

	}
	
	public override void OnLanguage()
	{
		
	}
	public override void OnReady()
	{
		string strMsg = null;      
		strMsg = main.g_StringTable.GetMessage("91Interface_0000");
        // A returned literal "Null" counts as a missing entry and is replaced by the English
        // default.
        strMsg = (strMsg != "Null") ? strMsg : "User Center";
		m_Title.SetCaption(strMsg);
		
		strMsg = main.g_StringTable.GetMessage("91Interface_0001");
        strMsg = (strMsg != "Null") ? strMsg : "Community";
		m_Btn[1].SetCaption(strMsg);
		
		strMsg = main.g_StringTable.GetMessage("91Interface_0002");
        strMsg = (strMsg != "Null") ? strMsg : "BBS";
		m_Btn[2].SetCaption(strMsg);
		
		strMsg = main.g_StringTable.GetMessage("91Interface_0003");
        strMsg = (strMsg != "Null") ? strMsg : "FeedBack";
		m_Btn[3].SetCaption(strMsg);
		
		// Button 0 gets no caption, and its click only hides the form.
		m_Btn[0].SetCaption(string.Empty);
	}
	public override void OnHide()
	{
		cCityCameraSetting.ToggleControl(eControlDemand.kCtrlFromGUI, true);
		cCityCameraSetting.ToggleControl(eControlDemand.kCursorFromGUI, true);
		main.g_2DMapManager.m_bCanCtrl = true;

	}
	public virtual void OnBtnClick(cGUIBase obj)
	{
		switch (obj.m_iTag)
		{
		case 0:
			break;
		case 1:
			if (main.__define_91__)
			{
				main.g_Brirovo.Community();
			}
			break;
		case 2:
			if (main.__define_91__)
			{
				main.g_Brirovo.BBS();
			}
			break;
		case 3:
			if (main.__define_91__)
			{
				main.g_Brirovo.FeedBack();
			}
			break;
		default:
			break;
		}
		// Every tag, including 0 and unknown ones, reaches Hide, which in turn restores camera and
		// map control.
		Hide();
	}
}
