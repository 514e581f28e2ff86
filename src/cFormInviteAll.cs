/*
 * Shows the player's own invite details and also accepts someone else's invite code, on two panels
 * switched by a pair of tab buttons. OnShow resets to the details panel, gives tab 0 the Btn002
 * icon, and sends invite 1 0. ReceiveData fills the details panel. When the data names an inviter,
 * it replaces the edit box and entry button with a label carrying that name. OnEntryClick sends
 * invite 2 with the typed code and keeps the code in m_inputsuccess, so InviteSuccess can display
 * it after the edit box has been cleared.
 */
using UnityEngine;

[System.Serializable]
public class cFormInviteAll : cGUIForm 
{

    public cGUILabel m_TitleLabel;
    public cGUIButton m_ExitBtn;

    /// <summary>
    /// Tab buttons indexed by m_iTag; both go to OnBtnChangePanel, which reads the tag to choose a
    /// panel.
    /// </summary>
    public cGUIButton[] m_Btn = new cGUIButton[2];

    public cGUIPanel m_ShowInvitePanel;
    /// <summary>
    /// Each two-element label array pairs a heading at index 0, captioned in OnLanguage, with a
    /// value at index 1, filled in ReceiveData.
    /// </summary>
    public cGUILabel[] m_ShowInviteName= new cGUILabel[2];
    public cGUILabel[] m_ShowInviteAlready = new cGUILabel[2];
    public cGUILabel[] m_ShowInviteDiff = new cGUILabel[2];
    public cGUILabel[] m_ShowInviteCode = new cGUILabel[2];
    public cGUIButton m_CopyBtn;

    public cGUIButton m_ShareBtn;

    public cGUIPanel m_InputInvitePanel;
    public cGUIEdit m_InputInviteEdit;
    public cGUILabel m_InputInviteLabel;
    public cGUILabel m_InputInviteTitle;
    public cGUILayout m_InputInviteInfo;
    public cGUIButton m_EntryBtn;

    /// <summary>
    /// Holds the last submitted code, because the edit box is cleared right after sending.
    /// </summary>
    public string m_inputsuccess;

    public cFormInviteAll()
    {
       
    }

    public override void OnNewComponent(cGUIBase obj)
    {
        string id = obj.m_ID;

        if (id == "TitleLabel" ) m_TitleLabel = obj as cGUILabel;
        else if (id == "ExitBtn" )
        {
            m_ExitBtn = obj as cGUIButton;
            m_ExitBtn.m_OnMouseClick = OnExitBtnClick;     
        }
        else if (id == "Btn" )
        {
            m_Btn[obj.m_iTag] = obj as cGUIButton;
            m_Btn[obj.m_iTag].m_OnMouseClick = OnBtnChangePanel;     
        }
        else if (id == "ShowInviteName" ) m_ShowInviteName[obj.m_iTag] = obj as cGUILabel;
        else if (id == "ShowInvitePanel" ) m_ShowInvitePanel = obj as cGUIPanel;
        else if (id == "ShowInviteAlready" ) m_ShowInviteAlready[obj.m_iTag] = obj as cGUILabel;
        else if (id == "ShowInviteDiff" ) m_ShowInviteDiff[obj.m_iTag] = obj as cGUILabel;
        else if (id == "ShowInviteCode" ) m_ShowInviteCode[obj.m_iTag] = obj as cGUILabel;
        else if (id == "CopyBtn" )
        {
            m_CopyBtn = obj as cGUIButton;
            m_CopyBtn.m_OnMouseClick = OnCopyClick;     
        }
        else if (id == "ShareBtn" ) m_ShareBtn = obj as cGUIButton;
        else if (id == "InputInvitePanel" ) m_InputInvitePanel = obj as cGUIPanel;
        else if (id == "InputInviteEdit" ) m_InputInviteEdit = obj as cGUIEdit;
        else if (id == "InputInviteLabel" ) m_InputInviteLabel = obj as cGUILabel;
        else if (id == "InputInviteTitle" ) m_InputInviteTitle = obj as cGUILabel;
        else if (id == "InputInviteInfo" ) m_InputInviteInfo = obj as cGUILayout;
        else if (id == "EntryBtn" )
        {
            m_EntryBtn = obj as cGUIButton;
            m_EntryBtn.m_OnMouseClick = OnEntryClick;     
        }
    }

    public virtual void OnExitBtnClick(cGUIBase obj)
    {
        Hide();
    }

    public virtual void OnCopyClick(cGUIBase obj)
    {
    }
 
    public virtual void OnEntryClick(cGUIBase obj)
    {
        // Whatever the edit box holds, including an empty string, is appended to invite 2 and
        // sent.
        string INVITECODE = m_InputInviteEdit.GetText().ToString();
        TcpSocket.MudServerMgr.SInput.SendData("invite 2 " + INVITECODE);

        m_inputsuccess = INVITECODE;
        m_InputInviteEdit.SetText(string.Empty);
    }

    public virtual void OnBtnChangePanel(cGUIBase obj)
    {
        // The active tab gets Btn002 and the other gets Btn001. Tag 0 shows the invite details,
        // tag 1 shows code entry, and any other tag does nothing.
        string Pic2 = "Assets/Resources/Interface/Texture/Btn002.tga";
        string Pic1 = "Assets/Resources/Interface/Texture/Btn001.tga";

        int Tag = obj.m_iTag;

        if (Tag == 0)
        {
            m_InputInvitePanel.Hide();
            m_ShowInvitePanel.Show();

            m_Btn[0].SetIcon(Pic2);
            m_Btn[1].SetIcon(Pic1);
        }
        else if(Tag == 1)
        {
            m_ShowInvitePanel.Hide();
            m_InputInvitePanel.Show();

            m_Btn[0].SetIcon(Pic1);
            m_Btn[1].SetIcon(Pic2);
        }
    }



    public override void OnReady()
    {
        // The share button is hidden once here and is not shown again in this form; OnLanguage
        // likewise hides the copy button.
        m_ShareBtn.Hide();
        OnLanguage();

    }

    public override void OnLanguage()
    {

        m_TitleLabel.SetCaption(main.g_StringTable.GetMessage("UIInviteAll_008"));

        m_Btn[0].SetCaption(main.g_StringTable.GetMessage("UIInviteAll_000"));
        m_Btn[1].SetCaption(main.g_StringTable.GetMessage("UIInviteAll_001"));

        m_ShowInviteName[0].SetCaption(main.g_StringTable.GetMessage("UIInviteAll_002"));
        m_ShowInviteCode[0].SetCaption(main.g_StringTable.GetMessage("UIInviteAll_003"));
        m_ShowInviteDiff[0].SetCaption(main.g_StringTable.GetMessage("UIInviteAll_004"));
        m_ShowInviteAlready[0].SetCaption(main.g_StringTable.GetMessage("UIInviteAll_005"));
        m_ShareBtn.SetCaption(main.g_StringTable.GetMessage("UIInviteAll_007"));
        m_CopyBtn.SetCaption(main.g_StringTable.GetMessage("UIInviteAll_006"));
        m_CopyBtn.Hide();

        m_InputInviteTitle.SetCaption(main.g_StringTable.GetMessage("UIInviteAll_009"));
        // The layout is cleared before parsing, so repeated language changes do not append the
        // text twice.
        m_InputInviteInfo.ClearAll();
        m_InputInviteInfo.ParseMsg(main.g_StringTable.GetMessage("UIInviteAll_011"));
        m_EntryBtn.SetCaption(main.g_StringTable.GetMessage("UIInviteAll_010"));
    }

    public override void OnShow()
    {

        string Pic = "Assets/Resources/Interface/Texture/Btn002.tga"; 
        m_Btn[0].SetIcon(Pic);
        Pic = "Assets/Resources/Interface/Texture/Btn001.tga";
        m_Btn[1].SetIcon(Pic);

        m_InputInvitePanel.Hide();
        m_ShowInvitePanel.Show();

        TcpSocket.MudServerMgr.SInput.SendData( "invite 1 0" );
    }

    public virtual void ReceiveData(MudDataMixedArray arr)
    {
        string invite_code = arr.GetItem_STRING(0);
        int invite_usedcount= arr.GetItem_INT(1);
        int ceiling = arr.GetItem_INT(2);
        int left_point = arr.GetItem_INT(3);
        string invite_name = arr.GetItem_STRING(4);
 
        m_ShowInviteName[1].SetCaption(main.g_PlayerProp.PlayerName);
        m_ShowInviteCode[1].SetCaption(invite_code);
        // Remaining invites are the ceiling minus the used count; ceiling 10 and used 3 show 7,
        // and the result is negative if used exceeds the ceiling.
        m_ShowInviteDiff[1].SetCaption((ceiling - invite_usedcount).ToString());
        m_ShowInviteAlready[1].SetCaption(invite_usedcount.ToString());

        // An empty inviter name keeps the edit box visible, and the entry button keeps whatever
        // visibility it had. A non-empty name hides the entry button and edit box and shows the
        // name in the label.
        if (invite_name == string.Empty)
        {
            m_InputInviteLabel.Hide();
            m_InputInviteEdit.Show();
        }
        else
        {
            m_EntryBtn.Hide();
            m_InputInviteEdit.Hide();
            m_InputInviteLabel.SetCaption(invite_name);
            m_InputInviteLabel.Show();
        }

    }

    public virtual void InviteSuccess()
    {
        // Shows the code kept by OnEntryClick in place of the edit box and entry button.
        string success_invitecode = m_inputsuccess;
        m_EntryBtn.Hide();
        m_InputInviteEdit.Hide();

        m_InputInviteLabel.SetCaption(success_invitecode);
        m_InputInviteLabel.Show();
    }
}
