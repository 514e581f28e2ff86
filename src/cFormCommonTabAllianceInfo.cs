using System;

[Serializable]
public class cFormCommonTabAllianceInfo : cFormCommonTab
{
    public cGUILabel m_LblAllianceName; //聯盟Name
    public cGUILabel m_LblAllianceLv; //聯盟Lv
    public cGUIPanel m_PanAllianceFlag; //聯盟Flag

    public cGUILabel m_LblTitleRank; //聯盟名次
    public cGUILabel m_LblRank; //聯盟名次值
    public cGUILabel m_LblTitleCountry; //聯盟國籍
    public cGUILabel m_LblCountry; //聯盟國籍值
    public cGUILabel m_LblTitleAmount; //聯盟人數
    public cGUILabel m_LblAmount; //聯盟人數值
    public cGUILabel m_LblTtitleLeader; //聯盟族長
    public cGUILabel m_LblLeader; //聯盟族長值

    public cGUIButton m_BtnEdit; //編輯公告
    public cGUILabel m_LblTitleEvent;//聯盟事件
    public cGUILayout m_LayoutLand; //聯盟事件值
    public cGUILayout m_LayoutMsg; //聯盟公告
    public cGUIAllianFlag m_Flag; 

    public override void OnNewComponent(cGUIBase obj)
    {
        switch (obj.m_ID)
        {
            case "name":
                m_LblAllianceName = obj as cGUILabel;
                break;
            case "lv":
                m_LblAllianceLv = obj as cGUILabel;
                break;
            case "flag":
                m_PanAllianceFlag = obj as cGUIPanel;
                // UpdateAlliance calls m_Flag.SetAlliance, so the "flag" component must arrive
                // before any update; m_Flag is only created here.
                m_Flag = new cGUIAllianFlag(m_PanAllianceFlag);
                break;
            case "titlerank":
                m_LblTitleRank = obj as cGUILabel;
                break;
            case "rank":
                m_LblRank = obj as cGUILabel;
                break;
            case "titlecountry":
                m_LblTitleCountry = obj as cGUILabel;
                break;
            case "country":
                m_LblCountry = obj as cGUILabel;
                break;
            case "titleamount":
                m_LblTitleAmount = obj as cGUILabel;
                break;
            case "amount":
                m_LblAmount = obj as cGUILabel;
                break;
            case "titleleader":
                m_LblTtitleLeader = obj as cGUILabel;
                break;
            case "layoutmsg":
                m_LayoutMsg = obj as cGUILayout;
                break;
            case "leader":
                m_LblLeader = obj as cGUILabel;
                break;
            case "btnedit":
                m_BtnEdit = obj as cGUIButton;
                m_BtnEdit.m_OnMouseClick = OnEdit;
                break;
            case "titleAle":
                m_LblTitleEvent = obj as cGUILabel;
                break;
            case "layoutLand":
                m_LayoutLand = obj as cGUILayout;
                break;
        }
    }
    public override void OnReady()
    {
        // OnLanguage dereferences every label, layout and button, so all components must have been
        // delivered by OnNewComponent before OnReady runs.
        OnLanguage();
    }
    public override void OnLanguage()
    {
        m_LblAllianceName.SetTextColor(cGUIDesktop.g_GUIColor["90701011"]);
        m_LblAllianceLv.SetTextColor(cGUIDesktop.g_GUIColor["90701007"]);
        m_LblTitleRank.SetCaption(main.g_StringTable.GetMessage("commontab_alliance_all_0000"));
        m_LblTitleRank.SetTextColor(cGUIDesktop.g_GUIColor["90701004"]);
        m_LblRank.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
        m_LblTitleCountry.SetCaption(main.g_StringTable.GetMessage("commontab_alliance_all_0001"));
        m_LblTitleCountry.SetTextColor(cGUIDesktop.g_GUIColor["90701004"]);
        m_LblCountry.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
        m_LblTitleAmount.SetCaption(main.g_StringTable.GetMessage("commontab_alliance_all_0002"));
        m_LblTitleAmount.SetTextColor(cGUIDesktop.g_GUIColor["90701004"]);
        m_LblAmount.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
        m_LblTtitleLeader.SetCaption(main.g_StringTable.GetMessage("commontab_alliance_all_0003"));
        m_LblTtitleLeader.SetTextColor(cGUIDesktop.g_GUIColor["90701004"]);
        m_LayoutMsg.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
        m_LayoutLand.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
        m_BtnEdit.SetCaption(main.g_StringTable.GetMessage("commontab_alliance_info_0000"));
        m_BtnEdit.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
        m_LblTitleEvent.SetCaption(main.g_StringTable.GetMessage("commontab_alliance_info_0001"));
        m_LblTitleEvent.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
    }

    public virtual void OnEdit(cGUIBase obj)
    {
        int ClassID = main.g_PlayerProp.m_iAlliacneClass;
        // Uses the same rank threshold as CheckPlayerClass, so the handler rejects low ranks even
        // if the button is somehow shown.
        if (ClassID >= cAllianceSystem.s_iRankDupety)
        {
            cGUIForm pForm = (cGUIForm)main.g_DesktopGame.GetForm(typeof(cFormAlliancePost));
            if (pForm != null)
            {
                (pForm as cFormAlliancePost).SetType(eAllianceType.Board);
                // The layout was filled with the filtered board text, whereas UpdateAlliance hands
                // the post form the unfiltered m_szBoard.
                string oriText = m_LayoutMsg.GetText();
                // An empty board leaves the post form's text untouched instead of setting it to
                // empty.
                if (!string.IsNullOrEmpty(oriText))
                    (pForm as cFormAlliancePost).SetText(oriText);
                pForm.ShowToFront();
            }
        }
    }


    public virtual void UpdateAlliance(cAlliance pAlliance)
    {
        // A null alliance changes nothing, so every label keeps its previous contents.
        if (pAlliance != null)
        {
            //更新文字
            m_LblAllianceName.SetCaption(pAlliance.m_szID);
            // The level is appended to a string-table prefix, e.g. prefix + 5.
            m_LblAllianceLv.SetCaption(main.g_StringTable.GetMessage("commontab_alliance_all_0009") + pAlliance.m_iLV);
            m_LblRank.SetCaption(pAlliance.m_iRanking.ToString());
            m_LblCountry.SetCaption(pAlliance.GetCountry());
            // Shown as members over capacity, e.g. 12 of 30 gives "12/30".
            m_LblAmount.SetCaption(pAlliance.m_iMemberCount + "/" + pAlliance.m_iMaxMemberCount);
            m_LblLeader.SetCaption(pAlliance.m_szLeader);

            //更新公告
            m_LayoutMsg.ClearAll();
            string parseMsg = pAlliance.m_szBoard;
            string badKey = null;
            //敏感字過濾
            for (int i = 0; i < main.g_MsgFilter.Count; i++)
            {
                // Each filter entry becomes "***" whatever its length, in list order and
                // case-sensitively, so a later key can also match text left by an earlier
                // replacement.
                badKey = (string)main.g_MsgFilter[i];
                parseMsg = parseMsg.Replace(badKey, "***");
            }

            m_LayoutMsg.ParseMsg(parseMsg);


            m_Flag.SetAlliance(pAlliance);

            //更新事件
            m_LayoutLand.ClearAll();
            string parseMsg2 = string.Empty;
            for (int i = 0; i < pAlliance.m_pLandList.Count; i++)
            {
                int iWarID = (int)pAlliance.m_pLandList[i];
                string szLandName = main.g_StringTable.GetString(iWarID.ToString(), "war_name");
                // Entries whose looked-up name is the literal "Null" are skipped; every kept name
                // ends with "\n", so the text always ends in a newline.
                if (szLandName != "Null")
                    parseMsg2 += szLandName + "\n";
            }
            m_LayoutLand.ParseMsg(parseMsg2);


            //如果開著編輯對話框，把原始的字串帶過去。

            cGUIForm pForm = (cGUIForm)main.g_DesktopGame.GetForm(typeof(cFormAlliancePost));
            // Only an already open post form is updated, and it gets the raw board text.
            if (pForm != null)
                (pForm as cFormAlliancePost).SetText(pAlliance.m_szBoard);
        }
    }
    public virtual void ServerUpdateInfo(cAlliance pAlliance)
    {
        UpdateAlliance(pAlliance);
    }
    public virtual void ClientUpdateInfo()
    {
        cAlliance pAlliance = main.g_PlayerProp.m_AllianceSystem.GetBelongAlliance();
        UpdateAlliance(pAlliance);
    }

    public override void OnShow(cFormCommon pFormCommon)
    {
        ClientUpdateInfo();

        // Tabs are rebuilt from empty on each show; they appear in AddTab order, and the current
        // tab can only be set after it has been added.
        pFormCommon.ResetTab();
        pFormCommon.AddTab(eFormCommonTab.eTabAllianceAll);
        pFormCommon.AddTab(eFormCommonTab.eTabAllianceInfo);
        pFormCommon.AddTab(eFormCommonTab.eTabAllianceMember);
        pFormCommon.AddTab(eFormCommonTab.eTabAllianceTech);
        pFormCommon.AddTab(eFormCommonTab.eTabAllianceJoin);
        pFormCommon.SetCurrentTab(eFormCommonTab.eTabAllianceInfo);

        // Re-checked on every show so that a change of rank shows or hides the edit button.
        CheckPlayerClass();
    }

    public virtual void CheckPlayerClass()
    {
        int ClassID = main.g_PlayerProp.m_iAlliacneClass;
        if (ClassID < cAllianceSystem.s_iRankDupety)
            m_BtnEdit.SetVisible(false);
        else
            m_BtnEdit.SetVisible(true);
    }
}
