/*
 * Runs the login screen. Components are bound by ID, and the label, edit, button and check-box
 * arrays are filled by m_iTag. OnLanguage sets captions and decides per build between two modes:
 * the manual account and password panel, with the account restored from a file, or a platform
 * login button with the panel hidden. OnShow starts a version check whose callback,
 * OnUpdateAPKVersion, lets login proceed, pops a dialog pointing elsewhere, or hands the new
 * version to cFormLoadAPK. Logging in connects through main.g_NetMgr, and DoLogin sends the
 * edit-box contents with a channel code chosen from the build flags.
 */
using System;
using Boo.Lang.Runtime;
using Boo.Lang;
using UnityEngine;
using System.IO;
using System.Runtime.CompilerServices;

[Serializable]
public class cFormLogin : cGUIForm
{
    public cGUIPanel basePanel;

    public cGUIPanel panel;

    /// <summary>
    /// The label, edit, button and check arrays are indexed by each component's m_iTag, so tags
    /// must stay below their array lengths.
    /// </summary>
    public cGUILabel[] label = new cGUILabel[4];

    public cGUIEdit[] edit = new cGUIEdit[2];

    /// <summary>
    /// Button tags: 0 logs in with the edit boxes, 1 opens cFormAccount, 2 opens cFormLanguage, 3
    /// starts a platform login, and 4 is a second login option in __define_oppo__ builds.
    /// </summary>
    public cGUIButton[] button = new cGUIButton[5];

    public cGUICheckBox[] check = new cGUICheckBox[2];

    /// <summary>
    /// In __define_ralvilor__ builds, 0 means the automatic platform login in OnPaint has not fired
    /// yet and 1 means it has.
    /// </summary>
    public int m_state;

    /// <summary>
    /// Set by OnUpdateAPKVersion: true when no update is needed, false when the external update
    /// dialog is raised.
    /// </summary>
    public bool canefunLogin = true;

    /// <summary>
    /// Extra login data that DoLogin appends or sends. It is set by DoLogin(userid, ticket,
    /// prompt).
    /// </summary>
    public string m_szPrompt = string.Empty;

    public override void OnNewComponent(cGUIBase obj)
    {
        string a = obj.m_ID;
        if (a == "panel")
        {
            panel = (cGUIPanel) obj;
        }
        else if (a == "panel2")
        {
            basePanel = (cGUIPanel) obj;
        }
        else if (a == "Label")
        {
            label[obj.m_iTag] = (cGUILabel) obj;
        }
        else if (a == "Edit")
        {
            edit[obj.m_iTag] = (cGUIEdit) obj;
            // Both edit boxes accept at most 14 characters.
            edit[obj.m_iTag].m_iMaxLength = 14;
        }
        else if (a == "Button")
        {
            button[obj.m_iTag] = (cGUIButton) obj;
            button[obj.m_iTag].m_OnMouseClick = OnBtnClick;
        }
        else if (a == "Check")
        {
            check[obj.m_iTag] = (cGUICheckBox) obj;
            check[obj.m_iTag].m_OnChanged = OnAccountChecked;
        }
        else if (a == "Version")
        {
            // Builds the version caption. Later flags replace it, checked in the order gbcb,
            // Brirovo, ralvilor_cb, ralvilor. Example: with none of those flags, bundle B and
            // version 1.2, a qa build shows B_1.2GD and other builds show B_1.2OutSide.
            string b = main.g_szBundle + "_";
            if (main.__define_qa__)
                b += main.g_szVersion + "GD";
            else
                b += main.g_szVersion + "OutSide";
            if (main.__define_gbcb__)
            {
                b = main.g_szBundle;
                if (main.__define_BrirovoTest__)
                    b += "TD(Prompt:" + main.g_Brirovo.m_PromptValue + ")";
            }
            else if (main.__define_Brirovo__)
            {
                b = main.g_szVersion + "YunQA";
                if (main.__define_BrirovoTest__)
                    b = main.g_szVersion + "YunQA(Prompt:" + main.g_Brirovo.m_PromptValue + ")";
            }
            else if (main.__define_ralvilor_cb__)
                b = main.g_szBundle;
            else if (main.__define_ralvilor__)
                b = main.g_szVersion + "RalvilorQA";
            ((cGUILabel) obj).SetCaption(b);
        }
    }

    public override void OnLanguage()
    {
        label[0].SetCaption(main.g_StringTable.GetMessage("login", 1));
        label[1].SetCaption(main.g_StringTable.GetMessage("login", 2));
        label[2].SetCaption(main.g_StringTable.GetMessage("login", 12));
        label[3].SetCaption(main.g_StringTable.GetMessage("login", 13));
        button[0].SetCaption(main.g_StringTable.GetMessage("login", 3));
        button[1].SetCaption(main.g_StringTable.GetMessage("login", 14));
        button[2].SetCaption(main.g_StringTable.GetMessage("login", 5));
        button[3].SetCaption(main.g_StringTable.GetMessage("login", 33));
        button[4].SetCaption(main.g_StringTable.GetMessage("login", 34));
        // check[0] starts ticked, so the account is remembered unless the player unticks it before
        // logging in.
        check[0].m_bDown = true;
        check[1].Hide();
        label[3].Hide();
        // Platform builds hide the manual panel and button 4. Button 4 comes back only in
        // __define_oppo__ builds, and ralvilor builds also hide button 3.
        if (main.__define_Brirovo__ || main.__define_ralvilor__)
        {
            panel.Hide();
            button[4].Hide();
            if (main.__define_ralvilor__)
                button[3].Hide();
            if (main.__define_oppo__)
            {
                if (main.__define_oppo__)
                    button[4].SetCaption(main.g_StringTable.GetMessage("login_0080"));
                button[4].Show();
            }
        }
        else
        {
            // Other builds clear the fields, mask the password box and refill the fields from
            // account.txt.
            edit[0].SetText(string.Empty);
            edit[1].SetText(string.Empty);
            edit[1].m_EditType = EEDIT_TYPE.ePasswd;
            button[3].Hide();
            button[4].Hide();
            LoadAccount("account.txt");
        }
    }

    public override void OnReady()
    {
        OnLanguage();
    }

    public override void OnShow()
    {
        if (main.__define_ralvilor__)
        {
            // Arms the one-time automatic login that OnPaint performs.
            m_state = 0;
            SetIcon("Assets/Resources/Interface/Texture/Bass012.tga");
        }
        main.SendUmengMessage("login");
        if (main.g_Brirovo)
            main.g_Brirovo.m_CanOnResume = false;
        main.m_ShowLogin = true;
        cFormSysVIM FormSystem = (cFormSysVIM) main.g_DesktopGame.GetForm(typeof (cFormSysVIM));
        if (FormSystem != null && FormSystem.IsVisible())
        {
            FormSystem.Hide();
        }
        // The version check is skipped in __define_91__ and __define_qa__ builds. Otherwise
        // OnUpdateAPKVersion receives the result.
        if (!main.__define_91__)
        {
            if (!main.__define_qa__)
                main.g_ResourcesMgr.StartCoroutine_Auto(main.g_ResourcesMgr.UpdateVersion(OnUpdateAPKVersion));
        }
    }

    public virtual void NeedUpdateOtherAPK(int index)
    {
        // index is not used. In ralvilor builds a store page is opened, then
        // g_Brirovo.OnBrirovoCallExit runs when g_Brirovo exists.
        if (main.__define_ralvilor__)
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.app");
        if (main.g_Brirovo)
            main.g_Brirovo.OnBrirovoCallExit(null);
    }

    public virtual void OnUpdateAPKVersion(bool @bool, string newVersion)
    {
        // A false result means no update is needed. A true result either routes the player
        // elsewhere (lt, lenovo and ralvilor_cb builds) or starts the in-game APK update.
        if (!@bool)
        {
            Debug.Log("the pregoress version is the latest version!");
            canefunLogin = true;
        }
        else if (main.__define_lt__ || main.__define_lenovo__ || main.__define_ralvilor_cb__)
        {
            cFormMultiUse cFormMU = (cFormMultiUse) main.g_DesktopGame.GetForm(typeof (cFormMultiUse));
            if (cFormMU != null)
            {
                canefunLogin = false;
                string szMessage = main.g_StringTable.GetMessage("login_0100");
                // When the string table gives back the text "Null", fixed English text is used
                // instead.
                if (szMessage == "Null")
                    szMessage = "KOGD not found login_0100 this message. Need to download new version from another way. Terminate progress";
                string szContent = main.g_StringTable.GetMessage("login_0101");
                if (szContent == "Null")
                    szContent = "KOGD not found login_0101";
                cFormMU.m_OnSelected = NeedUpdateOtherAPK;
                cFormMU.SetContent(szContent, szMessage, 0);
                cFormMU.Popup();
            }
        }
        else
        {
            main.SendUmengMessage("patch");
            Debug.Log("need download updateAPK");
            cFormLoadAPK cFormLoadAPK = (cFormLoadAPK) main.g_DesktopGame.GetForm(typeof (cFormLoadAPK));
            if (cFormLoadAPK != null)
            {
                // SetNewVersion must come before DetermineLoad because the version is part of the
                // local file name. A true result shows the download form. False means the APK was
                // already on disk, and DetermineLoad has already opened it and quit.
                cFormLoadAPK.SetNewVersion(newVersion);
                if (cFormLoadAPK.DetermineLoad())
                {
                    cFormLoadAPK.ShowToFront();
                    Debug.Log("DetermineLoad true");
                }
                else
                {
                    Debug.Log("DetermineLoad false");
                }
            }
        }
    }

    public virtual void OnBtnClick(cGUIBase obj)
    {
        if (((obj.m_iTag == 0)))
        {
            // Login needs both the server manager and the network manager. With fewer than 4
            // characters in either box, the click does nothing.
            if (((TcpSocket.MudServerMgr != null) && (bool)main.g_NetMgr))
            {
                if (((edit[0].GetTextLength() < 4) || (edit[1].GetTextLength() < 4)))
                {
                    return;
                }
                cVIMControl.WaitServerMsg2(main.g_StringTable.GetMessage("login_0030"));
                main.__define_master_login__ = true;
                main.__define_selecthero__ = true;
                main.g_NetMgr.DoConnect();
                // The remember choice is applied after connecting: ticked saves the account name
                // to account.txt, unticked deletes the file.
                if (check[0].m_bDown)
                    SaveAccount("account.txt");
                else
                    DeleteAccount("account.txt");
            }
        }
        else if (((obj.m_iTag == 1)))
        {
            cGUIForm cFormAV = main.g_DesktopGame.GetForm(typeof (cFormAccount));
            if (cFormAV != null)
            {
                cFormAV.ShowToFront();
                main.g_DesktopGame.SetModal(cFormAV);
            }
        }
        else if (((obj.m_iTag == 2)))
        {
            cGUIForm cFormLanguage = main.g_DesktopGame.GetForm(typeof (cFormLanguage));
            if (cFormLanguage != null)
            {
                cFormLanguage.ShowToFront();
                main.g_DesktopGame.SetModal(cFormLanguage);
            }
        }
        else if (((obj.m_iTag == 3)))
        {
            main.SendUmengMessage("account");
            if (main.__define_Brirovo__)
                main.g_Brirovo.Login();
            else if (main.__define_ralvilor__ && (bool)main.g_ralvilorPlatform)
                main.g_ralvilorPlatform.Login();
        }
        else if (((obj.m_iTag == 4) && main.__define_oppo__))
            main.g_Brirovo.LoginOtherBtn();
    }

    public virtual void DoLogin()
    {
        main.SendCysanexMessage("SL");
        string a = edit[0].GetText();
        string b = edit[1].GetText();
        // The first matching flag picks the login message and channel code. Ralvilor builds use
        // MLLogin2 with code 120 and the prompt. Channel builds send only the user ID, with an
        // empty password.
        if (main.__define_ralvilor__)
            TcpSocket.MudServerMgr.MLLogin2.SendData(a, b, 120, m_szPrompt);
        else if (main.__define_Brirovo__)
        {
            if (main.__define_91__)
                TcpSocket.MudServerMgr.MLLogin.SendData(a, string.Empty, 100);
            else if (main.__define_360__)
                TcpSocket.MudServerMgr.MLLogin.SendData(a, string.Empty, 110);
            else if (main.__define_uc__)
                TcpSocket.MudServerMgr.MLLogin.SendData(a, string.Empty, 111);
            else if (main.__define_wan__)
                TcpSocket.MudServerMgr.MLLogin.SendData(a, string.Empty, 112);
            else if (main.__define_xia__)
                TcpSocket.MudServerMgr.MLLogin.SendData(a, string.Empty, 113);
            else if (main.__define_yyh__)
                TcpSocket.MudServerMgr.MLLogin.SendData(a, string.Empty, 114);
            else if (main.__define_lenovo__)
                TcpSocket.MudServerMgr.MLLogin.SendData(a, string.Empty, 115);
            else if (main.__define_oppo__)
                TcpSocket.MudServerMgr.MLLogin.SendData(a, string.Empty, 116);
            else if (main.__define_duoku__)
                TcpSocket.MudServerMgr.MLLogin.SendData(a, string.Empty, 117);
            else if (main.__define_pp__)
                TcpSocket.MudServerMgr.MLLogin.SendData(a, string.Empty, 118);
            else if (main.__define_wanpu__)
                TcpSocket.MudServerMgr.MLLogin.SendData(a, string.Empty, 121);
            else
            {
                // Default __define_Brirovo__ path: user abc and prompt #xyz give abc#1#xyz, which
                // is sent with the password and code 10.
                a += "#1";
                a += m_szPrompt;
                TcpSocket.MudServerMgr.MLLogin.SendData(a, b, 10);
            }
            main.SendUmengMessage("validate");
        }
        else
            TcpSocket.MudServerMgr.MLLogin.SendData(edit[0].GetText(), edit[1].GetText(), 0);
    }

    public virtual void DoLogin(string userid, string ticket, string prompt)
    {
        // An empty user ID is ignored. Otherwise the values go into the edit boxes, where
        // DoLogin() reads them.
        if ((userid == string.Empty))
            return;
        edit[0].SetText(userid);
        edit[1].SetText(ticket);
        // In __define_Brirovo__ builds the prompt gets a leading "#", which DoLogin places after
        // "#1".
        if (main.__define_Brirovo__)
            m_szPrompt = "#" + prompt;
        else if (main.__define_ralvilor__)
            m_szPrompt = prompt;
        cVIMControl.WaitServerMsg2(main.g_StringTable.GetMessage("login_0030"));
        main.g_NetMgr.DoConnect();
        SetIcon("Assets/Resources/Interface/Texture/Bass026.tga");
    }

    public virtual void LoginError(int btn)
    {
        // Clearing m_OnSelected drops any handler left on the shared dialog, such as
        // NeedUpdateOtherAPK, before main.ResetToDefault runs. btn is not used.
        cFormMultiUse cFormMU = (cFormMultiUse)main.g_DesktopGame.GetForm(typeof (cFormMultiUse));
        if (cFormMU != null)
	        cFormMU.m_OnSelected = null;
        main.ResetToDefault();
    }

    public virtual void OnAccountChecked(cGUIBase obj)
    {
    }

    public virtual void DeleteAccount(string filename)
    {
        // Every account-file method maps the name through cStringTable.ParseFilePath.
        string szFullFileName = cStringTable.ParseFilePath(filename);
        if (File.Exists(szFullFileName))
        {
            File.Delete(szFullFileName);
        }
    }

    public virtual void LoadAccount(string filename)
    {
        string szFullFileName = cStringTable.ParseFilePath(filename);
        if (File.Exists(szFullFileName))
        {
            StreamReader cReader = new StreamReader(szFullFileName);
            if (!RuntimeServices.EqualityOperator(cReader, null))
            {
                // The first line holds the account name and the second the password. A missing
                // line leaves that box unchanged.
                string szString = cReader.ReadLine();
                if (szString != null)
                {
                    edit[0].SetText(szString);
                }
                szString = cReader.ReadLine();
                if (szString != null)
                {
                    edit[1].SetText(szString);
                }
                cReader.Close();
            }
        }
    }

    public virtual void SaveAccount(string filename)
    {
        string szFullFileName = cStringTable.ParseFilePath(filename);
        // The old file is removed and a new one is written with the account name and an empty
        // second line. As a result, LoadAccount restores the name and sets the password box to an
        // empty string.
        if (File.Exists(szFullFileName))
        {
            File.Delete(szFullFileName);
        }
        StreamWriter cWriter = File.CreateText(szFullFileName);
        if (!RuntimeServices.EqualityOperator(cWriter, null))
        {
            cWriter.WriteLine(edit[0].GetText());
            cWriter.WriteLine(string.Empty);
            cWriter.Close();
        }
    }

    public override void OnPaint()
    {
        if (main.__define_ralvilor__)
        {
            // Until the automatic login fires, base.OnPaint is skipped. The form waits until
            // button 0 is enabled and no cFormMultiUse dialog is visible, then clicks button 3
            // once through OnBtnClick and clears the icon.
            if (m_state == 0)
            {
                if (!button[0].IsEnabled())
                    return;
                cFormMultiUse cFormMU = (cFormMultiUse)main.g_DesktopGame.GetForm(typeof (cFormMultiUse));
                if (cFormMU != null && cFormMU.IsVisible())
                    return;
                OnBtnClick(button[3]);
                SetIcon(null);
                m_state = 1;
            }
            else
                base.OnPaint();
        }
        else
        {
            base.OnPaint();
            if (main.__define_Brirovo__)
                return;

            // Outside __define_Brirovo__ builds, the edit boxes are disabled on every paint while
            // a language, account or multi-use form is visible, and re-enabled once none is. The
            // same variable is reused for all three lookups.
            cGUIForm cFormAccount = main.g_DesktopGame.GetForm(typeof (cFormLanguage));
            if (cFormAccount != null && cFormAccount.IsVisible())
            {
                ShowEditBox(false);
                return;
            }
            cFormAccount = main.g_DesktopGame.GetForm(typeof (cFormAccount));
            if (cFormAccount != null && cFormAccount.IsVisible())
            {
                ShowEditBox(false);
                return;
            }
            cFormAccount = main.g_DesktopGame.GetForm(typeof (cFormMultiUse));
            if (cFormAccount != null && cFormAccount.IsVisible())
            {
                ShowEditBox(false);
                return;
            }
            ShowEditBox(true);
        }
    }

    public virtual void ShowEditBox(bool visible)
    {
        // Only toggles the enabled state; the boxes stay visible.
        edit[0].SetEnabled(visible);
        edit[1].SetEnabled(visible);
    }
}
