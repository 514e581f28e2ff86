/*
 * Asks for a page number for a map recall and sends it to the server with the stored map type and
 * ID. A caller sets the map through SetMapInfo. OnShow refreshes the prompt with the player's
 * maximum page and clears the edit box, and OnHide resets both map fields to 0. The OK button
 * clamps the page to 1..iAreaMaxPage before sending, while Enter sends the parsed number without
 * clamping. Non-numeric input shows a message on the system form and empties the edit box.
 */
using UnityEngine;

//--------------------------
[System.Serializable]
public class cFormInputPage : cGUIForm
{
    [System.Serializable]
    public enum eBTN
    {
        OK = 0,
        CANCEL,
        COUNT   //永遠不要把enum指定給數字
    }

    private bool            m_bFirst;
    private bool            m_bReward;

    public cGUILabel        m_label;
    public cGUIEdit         m_edit;
    /// <summary>
    /// Sized by eBTN.COUNT, so adding a value before COUNT grows the array; each slot is filled by
    /// the button with that m_iTag.
    /// </summary>
    public cGUIButton[]     m_btn = new cGUIButton[(int)eBTN.COUNT];

    public int m_MapType;
    public int m_MapID;

    public cFormInputPage()
    {
        m_bFirst = true;
    }

    public override void OnNewComponent(cGUIBase obj)
    {
        string id = obj.m_ID;
        if (id == "lab")
        {
            m_label = obj as cGUILabel;
            if (main.__define_eng__)
                m_label.m_GUIStyle.wordWrap = true;
        }
        else if (id == "edit")
        {
            m_edit = obj as cGUIEdit;
        }
        else if (id == "btn")
        {
            m_btn[obj.m_iTag] = obj as cGUIButton;
            // The lambda casts the sender so that OnButtonClick receives a typed button.
            m_btn[obj.m_iTag].m_OnMouseClick = sender => OnButtonClick(sender as cGUIButton);
        }
    }

    public override void OnReady()
    {
        OnLanguage();
        m_edit.m_OnEnter = sender => OnEditEnter(sender as cGUIEdit);

    }

    public virtual void SetMapInfo(int intype ,int inid)
    {
        m_MapType = intype;
        m_MapID = inid;
    }

    public virtual void OnEditEnter(cGUIEdit obj)
    {
        int page = 0;

        if (int.TryParse(m_edit.GetText(), out page))
        {
            // A map type of 0 is derived from the ID by integer division; for example, ID 2005
            // gives type 2.
            if (m_MapType == 0)
                m_MapType = m_MapID / 1000;

            TcpSocket.MudServerMgr.SRecall.SendData(m_MapType, m_MapID, page);
            Hide();
        }
        else
        {
            cFormSysVIM formsysvim = main.g_DesktopGame.GetForm(typeof(cFormSysVIM)) as cFormSysVIM;
            formsysvim.Parse(main.g_StringTable.GetMessage("inputpage", 2));
            m_edit.SetText(string.Empty);
        }
    }

    public virtual void OnButtonClick(cGUIButton obj)
    {
        int index = obj.m_iTag;
        switch (index)
        {
            case (int)eBTN.OK :
                int page = 0;        

                if( int.TryParse(m_edit.GetText(),out page) )
                {
                    // Clamping example: with iAreaMaxPage 10, input 15 sends 10, and input 0 or -3
                    // sends 1.
                    if(page > main.g_PlayerProp.iAreaMaxPage)
                        page = main.g_PlayerProp.iAreaMaxPage;

                    if(page < 1)	page=1;
                    if (m_MapType == 0)
                        m_MapType = m_MapID / 1000;
                    TcpSocket.MudServerMgr.SRecall.SendData(m_MapType,m_MapID,page);
                    Hide();
                }
                else
                {
                    cFormSysVIM formsysvim = main.g_DesktopGame.GetForm(typeof(cFormSysVIM)) as cFormSysVIM;
                    formsysvim.Parse(main.g_StringTable.GetMessage("inputpage",2));
                    m_edit.SetText(string.Empty);
                }

                break;
            case (int)eBTN.CANCEL :
                Hide();
                break;
        }
    }

    /// <summary>
    /// Any click that reaches the form's own handler hides the form.
    /// </summary>
    public override void OnMouseClick(cGUIBase obj)
    {
        Hide();
    }

    public override void OnLanguage()
    {
        int size = main.g_PlayerProp.iAreaMaxPage;
        string label = main.g_StringTable.GetMessage("inputpage",1);
        // The inputpage 1 message is a format string, and its {0} receives the maximum page.
        label = string.Format(label, size);
        m_label.SetCaption(label);

        m_btn[0].SetCaption(main.g_StringTable.GetMessage("multiuse", 0));
        m_btn[1].SetCaption(main.g_StringTable.GetMessage("multiuse", 1));
    }

    public override void OnShow()
    {
        int size = main.g_PlayerProp.iAreaMaxPage;
        string label = main.g_StringTable.GetMessage("inputpage",1);
        label = string.Format(label, size);
        m_label.SetCaption(label);

        m_edit.SetText(string.Empty);
    }

    public override void OnHide()
    {
        m_MapType = 0;
        m_MapID = 0;
    }

    public override void OnPaint()
    {
        base.OnPaint();
    }
}
