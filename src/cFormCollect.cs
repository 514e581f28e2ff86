/*
 * Builds a dialog from GUI components that arrive by ID through OnNewComponent, storing the panel,
 * title, layout, close button, and tagged label and button arrays. OnReady fills three labels with
 * localized text. Showing the dialog centers its panel. Both the close button and button 0 hide
 * the dialog. SetShowType re-enables both buttons and swaps button 1's caption to match the chosen
 * mode.
 */
using System;
using System.IO.Ports;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
public class cFormCollect : cGUIForm
{
    [Serializable]
    public enum eShowType
    {
		TYPE_NORMAL = 0,
		TYPE_CD
    }

	public cGUIButton[] m_btn;
	public cGUIButton m_btnClose;
	public cGUILabel m_labTitle;
	public cGUILabel[] m_labText;
	public cGUILayout m_layoutText;
	public cGUIPanel m_panel;
	public eShowType m_ShowType;
	public ulong m_iCDTime;

	/// <summary>
	/// The array sizes fix the valid tags: buttons use tags 0 to 1 and labels use tags 0 to 7. A
	/// larger tag makes OnNewComponent throw.
	/// </summary>
	public cFormCollect()
	{
	    m_btn = new cGUIButton[2];
	    m_labText = new cGUILabel[8];
	    m_ShowType = eShowType.TYPE_NORMAL;
	}

	public override void OnNewComponent(cGUIBase obj)
	{
        int iTag = obj.m_iTag;
	    string id = obj.m_ID;
	    switch(id) {
	        case "base":
	            m_panel = obj as cGUIPanel;
	            
	            break;
	        case "title":
	            m_labTitle = obj as cGUILabel;
	            break;
	        case "lb":
	            // The component's tag is used directly as the array slot, so a label tagged 3
	            // fills m_labText[3].
	            m_labText[iTag] = obj as cGUILabel;
	            break;
	        case "binfo":
	            m_layoutText = obj as cGUILayout;
	            // The font size is applied once, when the layout is registered, and not on every
	            // show.
	            m_layoutText.m_GUIStyle.fontSize = 20;
	            break;
	        case "close":
	            m_btnClose = obj as cGUIButton;
	            m_btnClose.m_OnMouseClick = this.OnCloseBtnClick;
	            break;
	        case "btn":
	            m_btn[iTag] = obj as cGUIButton;
	            m_btn[iTag].m_OnMouseClick = this.OnBtnClickBase;
	            break;
	    }
	}

	public override void OnReady ()
	{
		this.OnLanguage();
	}

	public override void OnLanguage ()
	{
		// Labels 1, 3 and 5 must already be registered, or SetCaption is called on null.
		m_labText[1].SetCaption(main.g_StringTable.GetMessage("collect", 11));
		m_labText[3].SetCaption(main.g_StringTable.GetMessage("collect", 12));
		m_labText[5].SetCaption(main.g_StringTable.GetMessage("collect", 13));
	}
	
	public override void OnShow ()
	{
		// Centering on every show keeps the panel centered if it was moved or resized while
		// hidden.
		m_panel.AlignToCenter();
	}

	public override void OnHide ()
	{
	}

	public override void OnPaint ()
	{
		base.OnPaint();
	}

	public virtual void OnCloseBtnClick (cGUIBase obj)
	{
		this.Hide();
	}

	public virtual void OnBtnClickBase (cGUIBase obj)
	{
	    int iTag = obj.m_iTag;
	    switch (iTag) {
			// Tag 0 closes the dialog the same way OnCloseBtnClick does.
			case 0:
				this.Hide();
	            break;
			case 1:
	            break;
	    }
	}

	public virtual void SetShowType (eShowType inType)
	{
	    int i;
	    // Both buttons must already be registered. They are re-enabled here so that each call
	    // starts from the same state.
	    for (i = 0; i < 2; i++) {
	        m_btn[i].m_bEnabled = true;
	    }
	    // A value outside the two enum members leaves the caption and m_ShowType unchanged.
	    switch (inType) {
			case eShowType.TYPE_NORMAL:
				m_btn[1].SetCaption(main.g_StringTable.GetMessage("regionareainfo", 101));
				m_ShowType = eShowType.TYPE_NORMAL;
	            break;
	        case eShowType.TYPE_CD:
				m_btn[1].SetCaption(main.g_StringTable.GetMessage("regionareainfo", 111));
				m_ShowType = eShowType.TYPE_CD;
	            break;
	    }
	}

	public virtual void ServerUpdate (CT_RegionAreaInfo inData)
	{
	}
}
