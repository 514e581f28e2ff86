/*
 * Shows an emporium search form: `OnReady` sets colors and captions from the GUI color table and
 * the string table, and the search button sends the typed text to the server. `OnShow` clears the
 * input and turns off camera controls 2 and 3 and the 2D map control, and `OnHide` turns them back
 * on, so the two calls must pair. Button tag 0 closes the form.
 */
using Boo.Lang.Runtime;
using UnityEngine;
using Object = UnityEngine.Object;
using cGUIInputBox = cGUIEdit;

[System.Serializable]
public class cFormEmporium : cGUIForm
{
    public cGUIPanel m_EmporiumTitle;
    public cGUILabel[] m_EmporiumInfo;
    /// <summary>
    /// Tag 0 closes the form and tag 1 searches; only button 1 gets a caption and color in
    /// `OnReady`.
    /// </summary>
    public cGUIButton[] m_Btn;
    public cGUIEdit m_EmporiumEdit;
    public cGUILabel m_EmporiumInputTitle;

    public cFormEmporium()
    {
        m_EmporiumInfo = new cGUILabel[2];
        m_Btn = new cGUIButton[2];
    }

    /// <summary>
    /// Tags index two-element arrays, so they must be 0 or 1.
    /// </summary>
    public override void OnNewComponent(cGUIBase obj)
    {
        var id = obj.m_ID;
        if (id == "EmporiumTitle")
            m_EmporiumTitle = obj as cGUIPanel;
        else if (id == "EmporiumInfo")
            m_EmporiumInfo[obj.m_iTag] = obj as cGUILabel;
        else if (id == "Btn")
        {
            m_Btn[obj.m_iTag] = obj as cGUIButton;
            m_Btn[obj.m_iTag].m_OnMouseClick = OnBtnClick;
        }
        else if (id == "EmporiumEdit")
        {
            m_EmporiumEdit = obj as cGUIEdit;
        }
        else if (id == "EmporiumInputTitle")
            m_EmporiumInputTitle = obj as cGUILabel;
    }

    public override void OnReady()
    {
        m_EmporiumTitle.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
        m_EmporiumTitle.SetCaption(main.g_StringTable.GetMessage("UIEmporium_000"));
        m_EmporiumInfo[0].SetTextColor(cGUIDesktop.g_GUIColor["90701004"]);
        m_EmporiumInfo[0].SetCaption(main.g_StringTable.GetMessage("UIEmporium_001"));
        m_EmporiumInfo[1].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
        m_EmporiumInfo[1].SetCaption(main.g_StringTable.GetMessage("UIEmporium_002"));
        m_Btn[1].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
        m_Btn[1].SetCaption(main.g_StringTable.GetMessage("UIEmporium_004"));
        m_EmporiumInputTitle.SetTextColor(cGUIDesktop.g_GUIColor["90701004"]);
        m_EmporiumInputTitle.SetCaption(main.g_StringTable.GetMessage("UIEmporium_003"));
    }

    public override void OnShow()
    {
        // Clears the previous search text on each show.
        m_EmporiumEdit.SetText(string.Empty);
        cCityCameraSetting.ToggleControl(2, false);
        cCityCameraSetting.ToggleControl(3, false);
        main.g_2DMapManager.m_bCanCtrl = false;
    }

    public override void OnHide()
    {
        cCityCameraSetting.ToggleControl(2, true);
        cCityCameraSetting.ToggleControl(3, true);
        main.g_2DMapManager.m_bCanCtrl = true;
    }

    public virtual void OnBtnClick(cGUIBase obj)
    {
        int index = obj.m_iTag;
        if (index == 0)
            Hide();
        else if (index == 1)
        {
            // The input is appended unchanged, so an empty box sends "emporium 1 " with nothing
            // after it.
            string searchTerm = m_EmporiumEdit.GetText().ToString();
            TcpSocket.MudServerMgr.SInput.SendData(RuntimeServices.op_Addition("emporium 1 ", searchTerm));
        }
    }
}
