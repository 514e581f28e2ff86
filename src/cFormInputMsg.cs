/*
 * Collects a free-text message of up to 50 characters and sends it to the server as a region_area
 * command. OnNewComponent binds components by ID. OnReady applies captions through OnLanguage and
 * then sets up the edit box. Both buttons go to OnBtnClickBase, which tells them apart by m_iTag.
 */
using UnityEngine;

[System.Serializable]
public class cFormInputMsg : cGUIForm
{
    [System.Serializable]
    public enum eShowType
    {
        TYPE_0 = 0,
        TYPE_1,
        TYPE_2,
        TYPE_3
    }

    /// <summary>
    /// Indexed by the button's m_iTag: 0 sends and 1 closes. OnLanguage captions both, so both must
    /// be bound before OnReady.
    /// </summary>
    public cGUIButton[]		m_btn = new cGUIButton[2];
    public cGUILabel		m_labInfo;
    public cGUILabel 		m_labTitle;
	public cGUIEdit 		m_editBox;
	public cGUIPanel 	    m_panel;
	public eShowType		m_ShowType = eShowType.TYPE_0;
    public int              m_StringIndex = 0;

    public override void OnNewComponent(cGUIBase obj)
    {
		int tag = obj.m_iTag;
		string id = obj.m_ID;
		if(id=="basePanel") 	m_panel= obj as cGUIPanel;
		else if(id=="labInfo")	        m_labInfo=obj as cGUILabel;
		else if(id=="labTitle")
		{
			m_labTitle=obj as cGUILabel;
            m_labTitle.SetShadowMode(0);
		}
        else if (id == "editBox") { m_editBox = obj as cGUIEdit; m_editBox.SetWordWrap(true); }
		else if(id=="btn")
		{
			m_btn[tag]=obj as cGUIButton;
            m_btn[tag].m_OnMouseClick       = OnBtnClickBase;
		}
    }

    public override void OnReady()
    {
		 OnLanguage();
        m_editBox.m_iMaxLength = 50;
        m_editBox.m_OnKeyDown			= OnKeyDown;
        m_editBox.SetMultiLineMode(true);
    }
    public override void OnLanguage()
    {
        // The button captions use indices 0 and 1 of the inputmsg entry; the title uses 100 and
        // the info label uses 200.
        for(int i = 0; i < 2; i++)
            m_btn[i].SetCaption(main.g_StringTable.GetMessage("inputmsg", i));

        m_labTitle.SetCaption(main.g_StringTable.GetMessage("inputmsg", 100));
        m_labInfo.SetCaption(main.g_StringTable.GetMessage("inputmsg", 200));
    }

    public override void OnShow()
    {
        m_panel.AlignToCenter();
    }

    public override void OnHide()
    {
        
    }

    public override void OnPaint()
    {
        base.OnPaint();
    }

    public virtual void OnKeyDown(cGUIBase obj, KeyCode keycode)
    {
    }

    public virtual void OnBtnClickBase(cGUIBase obj)
    {
        int btn_index = obj.m_iTag;

        switch (btn_index)
        {
            //發送
            case 0:
                string txt = m_editBox.GetText();
                // Empty text sends nothing but still hides the form. Otherwise the text gets the
                // region_area 3 prefix, so "hi" is sent as "region_area 3 hi", and the box is
                // cleared.
                if (txt.Length > 0)
                {
                    TcpSocket.MudServerMgr.SInput.SendData("region_area 3 " + m_editBox.GetText());
                    m_editBox.SetText(string.Empty);
                }
                Hide();
                break;
            //離開
            case 1:

                Hide();

                break;
        }
    }

    public virtual void  SetShowType(eShowType inType)
    {
    }
}
