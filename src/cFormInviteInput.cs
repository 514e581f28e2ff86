/*
 * Lets the player enter an invite code of up to 20 characters and submit it with the invite 2
 * command. Cancel does not close the form directly. It opens the shared multi-use popup with a
 * confirmation text and routes the chosen button index back to BtnAlarmClick.
 */
using UnityEngine;

[System.Serializable]
public class cFormInviteInput : cGUIForm {

    public cGUIPanel m_Title;
    public cGUILabel m_TextLabel;
    public cGUILayout m_TextLayout;
    public cGUIEdit m_EditInput;
    public cGUIButton m_BtnEntry;
    public cGUIButton m_BtnCancel;

    public override void OnNewComponent(cGUIBase obj)
    {
        string id = obj.m_ID;

        if (id == "Title" ) m_Title = obj as cGUIPanel;
        else if (id == "TextLabel" ) m_TextLabel = obj as cGUILabel;
        else if (id == "TextLayout" ) m_TextLayout = obj as cGUILayout;
        else if (id == "EditInput" )
        {
            m_EditInput = obj as cGUIEdit;
            m_EditInput.m_OnMouseClick = OnEditExtraction;
            // The 20-character cap is set when the edit box is bound, before OnReady runs.
            m_EditInput.m_iMaxLength = 20;
        }        
        else if (id == "BtnEntry" )
        {
            m_BtnEntry = obj as cGUIButton;
            m_BtnEntry.m_OnMouseClick = OnEntry;     
        }
        else if (id == "BtnCancel" )
        {
            m_BtnCancel = obj as cGUIButton;
            m_BtnCancel.m_OnMouseClick = OnCancel;     
        }
    }

    public override void OnLanguage()
    {
        m_Title.SetCaption(main.g_StringTable.GetMessage("UIInviteInput_000"));

        m_TextLabel.SetCaption(main.g_StringTable.GetMessage("UIInviteInput_001"));

        m_TextLayout.ClearAll();
        m_TextLayout.ParseMsg(main.g_StringTable.GetMessage("UIInviteInput_003"));

        m_BtnEntry.SetCaption(main.g_StringTable.GetMessage("UIInviteInput_004"));
        m_BtnCancel.SetCaption(main.g_StringTable.GetMessage("UIInviteInput_005"));

    }

    public override void OnReady()
    {
        OnLanguage();
    }

    public override void OnShow()
    {
    }

    public virtual void OnEditExtraction(cGUIBase obj)
    {
    }

    public virtual void OnEntry(cGUIBase obj)
    {

        // The typed code is sent to the server unchanged; this method neither hides the form nor
        // clears the edit box.
        string INVITECODE = m_EditInput.GetText().ToString();
        TcpSocket.MudServerMgr.SInput.SendData( "invite 2 " + INVITECODE);

    }

    /// <summary>
    /// Receives the index chosen in the multi-use popup. Index 0 returns at once and index 1 runs
    /// an empty block, so neither one hides this form.
    /// </summary>
    public virtual void BtnAlarmClick(int index)
    {
        if (index == 0)
            return;
        else if (index == 1)
        {

        }
    }

    public virtual void InviteSuccess()
    {
        Debug.Log("type code successlly");
    }

    public virtual void OnCancel(cGUIBase obj)
    {
        cFormMultiUse multiuse = main.g_DesktopGame.GetForm(typeof(cFormMultiUse)) as cFormMultiUse;

        string title = main.g_StringTable.GetMessage("UIInviteInput_007");
        string content = main.g_StringTable.GetMessage("UIInviteInput_006");
        Debug.Log("OnlyTimeLayout= " + title );
        // The callback is assigned before SetContent and Popup, so the popup's selection is routed
        // to BtnAlarmClick.
        multiuse.m_OnSelected = BtnAlarmClick;
        multiuse.SetContent(content, title);
        multiuse.Popup();
    }
}
