/*
 * Displays the player's invite code, the usage count against a ceiling, and the available points,
 * and can copy the code to the clipboard. OnShow sets the captions and sends the invite 1 0
 * request. ReceiveData fills the value labels from a MudDataMixedArray. Copying uses Unity's IMGUI
 * TextEditor state object, and a confirmation is then shown on the system message form.
 */
using UnityEngine;

[System.Serializable]
public class cFormInvite : cGUIForm {

    public cGUILabel m_NameLabel;
    public cGUILabel m_CodeLabel;
    public cGUILabel m_CeilingLabel;
    public cGUILabel m_NumberLabel;

    public cGUILabel m_NameText;
    public cGUILabel m_CodeText;
    public cGUILabel m_CeilingText;
    public cGUILabel m_NumberText;

    public cGUIButton m_BtnCopy;

    public cGUILabel m_TitleLabel;
    public cGUIButton m_BtnExit;


    public override void OnNewComponent(cGUIBase obj)
    {
        string id = obj.m_ID;

        if (id == "NameLabel" ) m_NameLabel = obj as cGUILabel;
        else if (id == "CodeLabel" ) m_CodeLabel = obj as cGUILabel;
        else if (id == "CeilingLabel" ) m_CeilingLabel = obj as cGUILabel;
        else if (id == "NumberLabel" ) m_NumberLabel = obj as cGUILabel;
        else if (id == "NameText" ) m_NameText = obj as cGUILabel;
        else if (id == "CodeText" ) m_CodeText = obj as cGUILabel;
        else if (id == "CeilingText" ) m_CeilingText = obj as cGUILabel;
        else if (id == "NumberText" ) m_NumberText = obj as cGUILabel;
        else if (id == "TitleLabel" ) m_TitleLabel = obj as cGUILabel;
        else if (id == "ExitBtn" )
        {
            m_BtnExit = obj as cGUIButton;
            m_BtnExit.m_OnMouseClick = OnExitBtnClick;     
        }
        else if (id == "BtnCopy" )
        {
            m_BtnCopy = obj as cGUIButton;
            m_BtnCopy.m_OnMouseClick = OnCopyBtnClick;     
        }
       
    }

    public virtual void OnExitBtnClick(cGUIBase obj)
    {
        Hide();
    }

    public virtual void OnCopyBtnClick(cGUIBase obj)
    {
        // Loads the code caption into the TextEditor tied to the current keyboard control, selects
        // all, and calls Copy, which writes to the system clipboard. If no editor state comes
        // back, nothing is copied and no message appears.
        TextEditor te = (TextEditor) GUIUtility.GetStateObject(typeof(TextEditor), GUIUtility.keyboardControl); 
        if (te != null) 
        {
	        te.content= new GUIContent( m_CodeText.m_strCaption );
	        te.SelectAll();
	        te.Copy();

			cGUIForm Form = main.g_DesktopGame.GetForm(typeof(cFormSysVIM));
			
			string ActionCode = main.g_StringTable.GetMessage("UIInviteInput_008");
			(Form as cFormSysVIM).Parse(ActionCode);
        }
    }

    public override void OnReady()
    {
        OnLanguage();
    }

    public override void OnLanguage()
    {

    }

    public override void OnShow()
    {
        
        // Captions are set on every show because OnLanguage is empty in this form.
        m_TitleLabel.SetCaption(main.g_StringTable.GetMessage("UIInvite_000"));
        m_NameLabel.SetCaption(main.g_StringTable.GetMessage("UIInvite_001"));
        m_CodeLabel.SetCaption(main.g_StringTable.GetMessage("UIInvite_002"));
        m_CeilingLabel.SetCaption(main.g_StringTable.GetMessage("UIInvite_003"));
        m_NumberLabel.SetCaption(main.g_StringTable.GetMessage("UIInvite_004"));

        m_BtnCopy.SetCaption(main.g_StringTable.GetMessage("UIInvite_005"));

        TcpSocket.MudServerMgr.SInput.SendData( "invite 1 0" );
        
    }

    public virtual void ReceiveData(MudDataMixedArray arr)
    {
        // The array layout read here: index 0 is the code string, 1 the used count, 2 the ceiling,
        // and 3 the available points.
        string invite_code = arr.GetItem_STRING(0);
        int invite_usedcount = arr.GetItem_INT(1);
        int ceiling = arr.GetItem_INT(2);
        int available_point = arr.GetItem_INT(3);
                    
        m_NameText.SetCaption(main.g_PlayerProp.PlayerName);
        m_CodeText.SetCaption( invite_code );
        // Usage is shown as used/ceiling; for example, 3 and 10 give "3/10".
        m_CeilingText.SetCaption(invite_usedcount.ToString() + "/" +ceiling.ToString());
        m_NumberText.SetCaption(available_point .ToString() );
    }
}
