/*
 * Dialog for donating crystals to one alliance technology. SetMax stores the tech id and sets the
 * slider range from the remaining need and the player's crystals. UpdateUI keeps the count edit
 * and the slider in step; OnUpdate calls it about every 0.1 seconds of real time, and SetMax and
 * the Max button call it too. The donate button sends the edit's count with the tech id, and both
 * main buttons reset the slider and hide the window. While the dialog is shown, the alliance tech
 * tab's list and controls are disabled, and hiding enables them again.
 */
using UnityEngine;


[System.Serializable]
public class cFormAllianceTechResearch : cGUIForm
{
    [System.NonSerialized]
    public static float s_fUpdateTime = 0.1f;

    public cGUIPanel m_PanTitle;
    public cGUIButton m_BtnClose;
    public cGUILabel m_LblCount;
    public cGUIEdit m_EditCount;
    public cGUIButton m_BtnMax;
    /// <summary>
    /// Filled by each button's m_iTag: 0 donates, 1 only closes.
    /// </summary>
    public cGUIButton[] m_BtnMain = new cGUIButton[2];
    public cGUISlider m_Slider;
    public cGUILabel m_LblDonate;
    public cGUILabel m_LblDonateTitle;

    public string m_szTech;
    /// <summary>
    /// Last typed number already pushed to the slider. An unchanged edit is not applied again,
    /// which lets a slider drag win over stale text.
    /// </summary>
    public int m_iPreCount;
    public float m_fUpdateTime;

    public override void OnNewComponent(cGUIBase obj)
    {
        switch (obj.m_ID)
        {
            case "title": m_PanTitle = obj as cGUIPanel; break;
            case "close": m_BtnClose = obj as cGUIButton; m_BtnClose.m_OnMouseClick = OnClose; break;
            case "counttitle": m_LblCount = obj as cGUILabel; break;
            case "count": m_EditCount = obj as cGUIEdit; m_EditCount.m_OnEnter = OnEditEnter; break;
            case "btnmax": m_BtnMax = obj as cGUIButton; m_BtnMax.m_OnMouseClick = OnMax; break;
            case "slider": m_Slider = obj as cGUISlider; break;
            case "Button": m_BtnMain[obj.m_iTag] = obj as cGUIButton; m_BtnMain[obj.m_iTag].m_OnMouseClick = OnMain; break;
            case "donate": m_LblDonate = obj as cGUILabel; break;
            case "donatetitle": m_LblDonateTitle = obj as cGUILabel; break;

        }
    }

    public override void OnReady()
    {
        OnLanguage();
    }

    public override void OnShow()
    {
        if (main.g_DesktopGame)
        {
            cFormCommon tab = main.g_DesktopGame.GetForm(typeof(cFormCommon)) as cFormCommon;

            if (tab != null)
            {
                (tab.GetTab(eFormCommonTab.eTabAllianceTech) as cFormCommonTabAllianceTech).m_SPanList.m_bEnabled = false;
                (tab.GetTab(eFormCommonTab.eTabAllianceTech) as cFormCommonTabAllianceTech).SetAllEnable(false);
            }

        }
    }

    public override void OnHide()
    {
        if (main.g_DesktopGame)
        {
            cFormCommon tab = main.g_DesktopGame.GetForm(typeof(cFormCommon)) as cFormCommon;

            if (tab != null)
            {
                (tab.GetTab(eFormCommonTab.eTabAllianceTech) as cFormCommonTabAllianceTech).m_SPanList.m_bEnabled = true;
                (tab.GetTab(eFormCommonTab.eTabAllianceTech) as cFormCommonTabAllianceTech).SetAllEnable(true);
            }

        }
    }

    public override void OnLanguage()
    {
        m_PanTitle.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
        m_PanTitle.SetCaption(main.g_StringTable.GetMessage("alliance_tech_research_0000"));

        m_LblCount.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
        m_LblCount.SetCaption(main.g_StringTable.GetMessage("alliance_tech_research_0001"));
        m_EditCount.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
        m_BtnMax.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
        m_BtnMax.SetCaption(main.g_StringTable.GetMessage("commontab_market_0006"));

        m_BtnMain[0].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
        m_BtnMain[0].SetCaption(main.g_StringTable.GetMessage("multiuse_0000"));
        m_BtnMain[1].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
        m_BtnMain[1].SetCaption(main.g_StringTable.GetMessage("multiuse_0001"));

        m_LblDonate.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
        m_LblDonateTitle.SetCaption(main.g_StringTable.GetMessage("alliance_tech_research_0002"));
        m_LblDonateTitle.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
    }

    /// <summary>
    /// The slider runs from 1 up to the smaller of the remaining need and the player's crystals.
    /// For example, now 40, max 100, crystals 25 gives a range of 1..25. When nothing can be donated, the range
    /// collapses to 0 and the donate button is hidden.
    /// </summary>
    public virtual void SetMax(string szTech, int iNow, int iMax)
    {
        m_LblDonate.SetCaption(iNow.ToString() + "/" + iMax.ToString());
        int iMyDonate = iMax - iNow;

        if (iMyDonate > main.g_PlayerProp.iResCrystal)
        {
            iMyDonate = main.g_PlayerProp.iResCrystal;
        }

        m_szTech = szTech;

        m_Slider.m_fRightValue = iMyDonate;
        m_Slider.m_fLeftValue = 1;

        m_Slider.m_fValue = m_Slider.m_fLeftValue;
        m_BtnMain[0].SetVisible(true);

        if (iMyDonate < 1)
        {
            m_Slider.m_fRightValue = m_Slider.m_fLeftValue = m_Slider.m_fValue = 0;
            m_BtnMain[0].SetVisible(false);
        }

        UpdateUI();
    }

    /// <summary>
    /// Text that parses and differs from m_iPreCount is put into the slider, run through CalcValue
    /// and read back, and the edit then shows the slider's result. Text that does not parse is
    /// replaced with the slider's current value, so typing "abc" restores the slider's number.
    /// </summary>
    public virtual void OnEditEnter(cGUIBase obj)
    {
        int number;

        if (int.TryParse(m_EditCount.GetText(), out number))
        {
            if (m_iPreCount != number)
            {
                m_iPreCount = number;
                m_Slider.m_fValue = number;
                m_Slider.CalcValue();
                number = (int)m_Slider.m_fValue;
                m_EditCount.SetText(number.ToString());
            }
        }
        else
        {
            number = (int)m_Slider.m_fValue;
            m_EditCount.SetText(number.ToString());
        }
    }

    public virtual void OnClose(cGUIBase obj)
    {
        Hide();
    }

    public virtual void OnMax(cGUIBase obj)
    {
        m_Slider.m_fValue = m_Slider.m_fRightValue;
        UpdateUI();
    }

    public virtual void OnMain(cGUIBase obj)
    {
        // The count sent is the edit text as it stands, not the slider value.
        string szValue = m_EditCount.GetText();

        if (obj.m_iTag == 0) TcpSocket.MudServerMgr.SInput.SendData("alliance 19 " + m_szTech + " " + szValue);

        // Resets the slider to its low end before hiding.
        m_Slider.m_fValue = m_Slider.m_fLeftValue;
        Hide();
    }

    public virtual void UpdateUI()
    {
        bool bTmp = true;
        // Reads the edit first so a typed value reaches the slider, then writes the slider's value
        // back, which is how slider drags appear in the edit; the write happens only while the
        // form is visible.
        OnEditEnter(m_EditCount);
        int number = (int)m_Slider.m_fValue;
        if (m_bVisible == bTmp) m_EditCount.SetText(number.ToString());
    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        // Dividing by timeScale measures real time, so the interval holds when the game is slowed
        // or sped up; with a timeScale of 0.5 and a deltaTime of 0.01, it adds 0.02.
        m_fUpdateTime += Time.deltaTime / Time.timeScale;

        if (!(m_fUpdateTime < s_fUpdateTime))
        {
            UpdateUI();
            m_fUpdateTime = 0;
        }
    }
}
