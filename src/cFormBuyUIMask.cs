/*
 * A form with one title label, whose localized caption is set through OnLanguage when the form
 * becomes ready; showing the form does nothing else.
 */
using UnityEngine;

[System.Serializable()]
public class cFormBuyUIMask : cGUIForm {
	public cGUILabel	m_LabelTitle;

	public override void OnNewComponent (cGUIBase obj)
	{
		switch(obj.m_ID)
		{
			case "TitleLabel":
				m_LabelTitle = obj as cGUILabel;
				break;
			default:
				break;
		}
	}

	public override void OnReady ()
	{
		OnLanguage();
	}
	
	public override void OnLanguage ()
	{
		m_LabelTitle.SetCaption(main.g_StringTable.GetMessage("login_0030"));
	}
	
	public override void OnShow ()
	{
		
	}
}
