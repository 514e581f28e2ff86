/*
 * Account settings form that binds a title, an exit button and four tagged labels and buttons as
 * components are created. OnReady fills every caption through OnLanguage. Button 1 brings the VIP
 * form to the front, button 3 brings the game settings form, button 2 only logs, button 0 does
 * nothing, and the exit button hides the form.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class cFormAccountSetting : cGUIForm
{
    public cGUILabel m_LabelTitle;
    public cGUIButton m_BtnExit;
    public cGUIButton[] m_BtnItem = new cGUIButton[4];
    public cGUILabel[] m_LabelMsg = new cGUILabel[4];

    public override void OnLanguage()
    {
        m_LabelTitle.SetCaption(main.g_StringTable.GetMessage("UIAccountSettingMsg_005"));
        this.m_LabelMsg[0].SetCaption(main.g_StringTable.GetMessage("UIVIPBtnMessage_001"));
        // This caption is fixed text and does not go through the string table.
        this.m_LabelMsg[1].SetCaption("VIP");
        this.m_LabelMsg[2].SetCaption(main.g_StringTable.GetMessage("UIAccountSettingMsg_001"));
        this.m_LabelMsg[3].SetCaption(main.g_StringTable.GetMessage("UIAccountSettingMsg_002"));
    }

    public override void OnNewComponent(cGUIBase obj)
    {
        switch (obj.m_ID)
        {
            case "TitleLabel":
                this.m_LabelTitle = obj as cGUILabel;
                break;

            case "label":
                // The tag indexes the four-slot label array, so it must be between 0 and 3.
                this.m_LabelMsg[obj.m_iTag] = obj as cGUILabel;
                break;

            case "ExitBtn":
                this.m_BtnExit = obj as cGUIButton;
                m_BtnExit.m_OnMouseClick = OnExitBtnClick;
                break;

            case "Btn":
                // Buttons share one handler, which tells them apart by the same tag used here as
                // the index.
                this.m_BtnItem[obj.m_iTag] = obj as cGUIButton;
                this.m_BtnItem[obj.m_iTag].m_OnMouseClick = OnBtnClick;
                break;

        }
    }

    public virtual void OnBtnClick(cGUIBase obj)
    {
        switch (obj.m_iTag)
        {
            case 0:
                return;

            case 1:
                // Both forms are looked up on the game desktop by type, and the VIP form is shown
                // only when the lookup finds it.
                cFormVIP pFormVIP = (cFormVIP) ((cGUIDesktop) main.g_DesktopGame).GetForm(typeof(cFormVIP));
                if (pFormVIP != null)
                {
                    pFormVIP.ShowToFront();
                }
                break;

            case 2:
                Debug.Log("Btn2");
                break;

            case 3:
                // This assumes the game settings form is registered on the desktop, because the
                // result is used directly.
                cFormGameSettings pGameSettings = (cFormGameSettings) ((cGUIDesktop) main.g_DesktopGame).GetForm(typeof(cFormGameSettings));
                pGameSettings.ShowToFront();
                break;
        }
    }

    public override void OnReady()
    {
        // Captions are set only here and in OnLanguage itself, so they are filled once the form is
        // ready.
        this.OnLanguage();
    }

    public override void OnShow()
    {
    }

    public virtual void OnExitBtnClick(cGUIBase obj)
    {
        this.Hide();
    }
}
