/*
 * Shows a VIP explanation form: a title, an exit button that only hides the form, and a scrollable
 * message layout. OnNewComponent stores the controls by ID. OnReady then fills the layout from a
 * localized message and sets the title through OnLanguage.
 */
using System;
using UnityEngine;

[Serializable]
public class cFormVIPExplain : cGUIForm
{
    public cGUILabel m_LabelTitle;
    public cGUIButton m_BtnExit;

    public cGUIScrollPanel m_PanelScrollPanel;

    public cGUIPanel m_PanelMsg;
    public cGUILabel m_LabelMsg;
    public cGUILayout m_LayoutMsg;
    public int m_MsgValue;

    public cGUIPanel[] m_newPanelMsg;
    public cGUILabel[] m_newLabelMsg;
    public cGUILayout[] m_newLayoutMsg;

    public cFormVIPExplain()
    {
        // Ten-element arrays are allocated here but not filled by OnNewComponent.
        m_newPanelMsg = new cGUIPanel[10];
        m_newLabelMsg = new cGUILabel[10];
        m_newLayoutMsg = new cGUILayout[10];
    }

    public override void OnNewComponent(cGUIBase obj)
    {
        switch (obj.m_ID)
        {
            case "TitleLabel":
                m_LabelTitle = (cGUILabel)obj;
                break;
            case "ExitBtn":
                m_BtnExit = (cGUIButton)obj;
                m_BtnExit.m_OnMouseClick = OnExitBtnClick;
                break;
            case "PanelScrollPanel":
                m_PanelScrollPanel = (cGUIScrollPanel)obj;
                break;
            case "MsgLabel":
                m_LabelMsg = (cGUILabel)obj;
                break;
            case "MsgPanel":
                m_PanelMsg = (cGUIPanel)obj;
                break;
            case "MsgLayout":
                m_LayoutMsg = (cGUILayout)obj;
                break;

        }
    }

    public virtual void OnExitBtnClick(cGUIBase obj)
    {
        Hide();
    }

    public override void OnReady()
    {
        // The line cap is raised before the layout is cleared and the message is parsed in, so it
        // applies to the parsed text.
        m_LayoutMsg.m_iMaxLineCount = 300;
        m_MsgValue = 10;

        m_LayoutMsg.ClearAll();
        m_LayoutMsg.ParseMsg(main.g_StringTable.GetMessage("UIVIPExplain_001"));

        OnLanguage();
    }

    public override void OnLanguage()
    {
        m_LabelTitle.SetCaption(main.g_StringTable.GetMessage("UIVIPExplainTitleMsg_001"));
        // Title color comes from the shared GUI color table by key.
        m_LabelTitle.SetTextColor(cGUIDesktop.g_GUIColor["90701026"]);
        
    }

    public override void OnShow()
    {

    }
}
