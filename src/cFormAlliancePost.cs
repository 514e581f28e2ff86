/*
 * Lets a player edit the alliance bulletin or board text and send it to the server. SetType picks
 * the mode, its captions and its length limit. OnOK turns the text into the matching alliance
 * command and sends it only when the player's alliance rank is high enough. OK, Cancel and Close
 * all hide the window, but only Cancel clears the edit.
 */
using System;

[Serializable]
public class cFormAlliancePost : cGUIForm
{
    public cGUIPanel m_PanTitle;
    public cGUIEdit m_Edit;
    public cGUILabel m_LblTitleEdit;
    public cGUIButton m_BtnClose;
    public cGUIButton m_BtnOK;
    public cGUIButton m_BtnCancel;
    public eAllianceType m_eType;

    public override void OnNewComponent(cGUIBase obj)
    {
        switch (obj.m_ID)
        {
            case "title":
                m_PanTitle = obj as cGUIPanel;
                break;

            case "titleedit":
                m_LblTitleEdit = obj as cGUILabel;
                break;

            case "edit":
                m_Edit = obj as cGUIEdit;
                break;

            case "close":
                m_BtnClose = obj as cGUIButton;
                m_BtnClose.m_OnMouseClick = OnClose;
                break;

            case "btn0":
                m_BtnOK = obj as cGUIButton;
                m_BtnOK.m_OnMouseClick = OnOK;
                break;

            case "btn1":
                m_BtnCancel = obj as cGUIButton;
                m_BtnCancel.m_OnMouseClick = OnCancel;
                break;
        }
    }

    /// <summary>
    /// The 75-character limit set here is replaced by SetType with 150 for Board or 60 for
    /// Bulletin, so SetType has to run after OnReady for its limit to hold.
    /// </summary>
    public override void OnReady()
    {
        OnLanguage();
        m_Edit.SetMaxLength(75);
        m_Edit.SetMultiLineMode(true);
    }

    /// <summary>
    /// The captions set here are the board ones (0000, 0001), so a language change after
    /// SetType(Bulletin) shows board captions until SetType runs again.
    /// </summary>
    public override void OnLanguage()
    {
        m_PanTitle.SetCaption(main.g_StringTable.GetMessage("alliancepost_0000"));
        m_PanTitle.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
        m_Edit.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);

        m_LblTitleEdit.SetCaption(main.g_StringTable.GetMessage("alliancepost_0001"));
        m_LblTitleEdit.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);

        m_BtnOK.SetCaption(main.g_StringTable.GetMessage("alliancepost_0002"));
        m_BtnOK.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);

        m_BtnCancel.SetCaption(main.g_StringTable.GetMessage("alliancepost_0003"));
        m_BtnCancel.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
    }

    public virtual void SetText(string str)
    {
        m_Edit.SetText(str);
    }

    public virtual void OnClose(cGUIBase obj)
    {
        Hide();
    }

    public virtual void OnOK(cGUIBase obj)
    {
        string strText = m_Edit.GetText();
        string strCmd = string.Empty;

        // Any type other than Bulletin or Board leaves strCmd empty, and the length check below
        // then sends nothing.
        switch (m_eType)
        {
            case eAllianceType.Bulletin: strCmd = "alliance 14 " + strText; break;
            case eAllianceType.Board: strCmd = "alliance 17 " + strText; break;
        }

        int iRank = main.g_PlayerProp.m_iAlliacneClass;

        // Below s_iRankDupety nothing is sent, yet the window still closes and the text stays in
        // the edit.
        if (iRank >= cAllianceSystem.s_iRankDupety)
        {
            if (strCmd.Length > 0) TcpSocket.MudServerMgr.SInput.SendData(strCmd);
        }

        Hide();
    }

    public virtual void OnCancel(cGUIBase obj)
    {
        m_Edit.SetText(string.Empty);
        Hide();
    }

    public override void OnPaint()
    {
        // Skips drawing entirely while the form is hidden.
        if (!m_bVisible) return;
        base.OnPaint();
    }

    public virtual void SetType(eAllianceType eType)
    {
        m_eType = eType;

        if (m_eType == eAllianceType.Board)
        {
            m_PanTitle.SetCaption(main.g_StringTable.GetMessage("alliancepost_0000"));
            m_LblTitleEdit.SetCaption(main.g_StringTable.GetMessage("alliancepost_0001"));
            m_Edit.SetMaxLength(150);
        }
        else if (m_eType == eAllianceType.Bulletin)
        {
            m_PanTitle.SetCaption(main.g_StringTable.GetMessage("alliancepost_0004"));
            m_LblTitleEdit.SetCaption(main.g_StringTable.GetMessage("alliancepost_0005"));
            m_Edit.SetMaxLength(60);
        }
    }
}
