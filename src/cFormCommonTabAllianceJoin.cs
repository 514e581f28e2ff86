using System;
using System.Collections.Generic;

[Serializable]
public class cFormCommonTabAllianceJoin : cFormCommonTab
{
    public cGUIScrollPanel m_SPanList; //成員清單
    public cGUIButton m_BtnBase; //成員按鈕
    public cGUILabel m_LblName; //玩家姓名
    public cGUILabel m_LblLv; //玩家等級
    public cGUILabel m_LblLocation; //玩家位置
    public cGUILabel m_LblContribute; //貢獻值值
    public cGUILabel m_LblTitleContribute; //貢獻值
    public cGUILabel m_LblClass; //職位值
    public cGUILabel m_LblTitleClass; //職位
    public cGUIButton m_BtnMail; //寄信
    public cGUILabel m_LblTitleMem; //成員數
    public cGUILabel m_LblMem; //成員數值
    public cGUIButton m_BtnAgree; //同意加入
    public cGUIButton m_BtnRefuse; //拒絕加入

    public string m_SelMemID;//選擇的ID
    public cGUIButton m_SelButton;//選擇的按鈕
    public List<cAllianceMember> m_AllMem; //所有成員
    public int s_AllMemColumnCount;

    public cFormCommonTabAllianceJoin()
    {
        m_AllMem = new List<cAllianceMember>();
        // Number of member buttons per row in the list grid.
        s_AllMemColumnCount = 2;
    }

    public override void OnNewComponent(cGUIBase obj)
    {
        switch (obj.m_ID)
        {
            case "panlist":
                m_SPanList = obj as cGUIScrollPanel;
                break;
            case "btnbase":
                m_BtnBase = obj as cGUIButton;
                // The template button is never shown itself; UpdateList copies it once per member.
                m_BtnBase.SetVisible(false);
                break;
            case "name":
                m_LblName = obj as cGUILabel;
                break;
            case "lv":
                m_LblLv = obj as cGUILabel;
                break;
            case "location":
                m_LblLocation = obj as cGUILabel;
                break;
            case "ct":
                m_LblContribute = obj as cGUILabel;
                break;
            case "titlect":
                m_LblTitleContribute = obj as cGUILabel;
                break;
            case "class":
                m_LblClass = obj as cGUILabel;
                break;
            case "titleclass":
                m_LblTitleClass = obj as cGUILabel;
                break;
            case "btnmail":
                m_BtnMail = obj as cGUIButton;
                m_BtnMail.m_OnMouseClick = OnMail;
                break;
            case "titlemem":
                m_LblTitleMem = obj as cGUILabel;
                break;
            case "mem":
                m_LblMem = obj as cGUILabel;
                break;
            case "btnagr":
                m_BtnAgree = obj as cGUIButton;
                m_BtnAgree.m_OnMouseClick = OnAgree;
                break;
            case "btnref":
                m_BtnRefuse = obj as cGUIButton;
                m_BtnRefuse.m_OnMouseClick = OnRefuse;
                break;
        }
    }
    public override void OnReady()
    {
        OnLanguage();
    }

    public override void OnLanguage()
    {
        m_BtnBase.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
        m_LblName.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
        m_LblLv.SetTextColor(cGUIDesktop.g_GUIColor["90701007"]);
        m_LblLocation.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
        m_LblContribute.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
        m_LblTitleContribute.SetCaption(main.g_StringTable.GetMessage("commontab_alliance_member_0000"));
        m_LblTitleContribute.SetTextColor(cGUIDesktop.g_GUIColor["90701004"]);
        m_LblClass.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
        m_LblTitleClass.SetCaption(main.g_StringTable.GetMessage("commontab_alliance_join_0000"));
        m_LblTitleClass.SetTextColor(cGUIDesktop.g_GUIColor["90701004"]);
        m_BtnMail.SetCaption(main.g_StringTable.GetMessage("commontab_alliance_join_0003"));
        m_BtnMail.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
        m_LblTitleMem.SetCaption(main.g_StringTable.GetMessage("commontab_alliance_member_0001"));
        m_LblTitleMem.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
        m_LblMem.SetTextColor(cGUIDesktop.g_GUIColor["90701007"]);
        m_BtnAgree.SetCaption(main.g_StringTable.GetMessage("commontab_alliance_join_0001"));
        m_BtnAgree.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
        m_BtnRefuse.SetCaption(main.g_StringTable.GetMessage("commontab_alliance_join_0002"));
        m_BtnRefuse.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
    }

    public virtual void ServerUpdateMemberInfo(cAllianceMember pMember)
    {
        UpdateMemberInfo(pMember);
    }
    public virtual void ClientUpdateMemberInfo()
    {
        cAllianceMember pMember = main.g_PlayerProp.m_AllianceSystem.GetJoinInfo(m_SelMemID);
        UpdateMemberInfo(pMember);
    }
    //更新成員資訊
    private void UpdateMemberInfo(cAllianceMember pMember)
    {
        //先恢復顏色
        if (m_SelButton != null)
            m_SelButton.m_GUIStyle.normal.background = m_BtnBase.m_GUIStyle.normal.background;

        if (pMember == null)
        {
            m_LblName.SetCaption(string.Empty);
            m_LblLv.SetCaption(string.Empty);
            m_LblLocation.SetCaption(string.Empty);
            m_LblContribute.SetCaption(string.Empty);
            m_LblClass.SetCaption(string.Empty);
            // Agree and refuse stay hidden while nobody is selected; otherwise CheckPlayerClass
            // decides their visibility.
            m_BtnAgree.SetVisible(false);
            m_BtnRefuse.SetVisible(false);
            m_BtnMail.SetVisible(false);
        }
        else
        {
            //儲存選擇的按鈕
            int iChildCount = m_AllMem.Count;
            for (int i = 0; i < iChildCount; i++)
            {
                // Relies on UpdateList adding exactly one child per member in list order, so index
                // i in m_AllMem is child i in the scroll panel.
                if (m_AllMem[i].m_szName == pMember.m_szName)
                {
                    (m_SPanList.m_ChildList[i] as cGUIBase).m_GUIStyle.normal.background = m_BtnBase.m_GUIStyle.hover.background;
                    m_SelButton = m_SPanList.m_ChildList[i] as cGUIButton;
                    break;
                }
            }


            m_LblName.SetCaption(pMember.m_szName);
            m_LblLv.SetCaption(main.g_StringTable.GetMessage("heroinfo_0000") + pMember.m_iLV);

            string szAddr = main.g_StringTable.GetMessage("commontab_alliance_member_0009");
            // The message is expected to contain the <REGION> and <PAGE> placeholders; a missing
            // one is simply not replaced.
            szAddr = szAddr.Replace("<REGION>", main.g_StringTable.GetString(pMember.m_iRegion.ToString(), "raid_name"));
            szAddr = szAddr.Replace("<PAGE>", pMember.m_iPage.ToString());
            m_LblLocation.SetCaption(szAddr);

            // The rank name key is 12301000 plus the class, e.g. class 3 gives "12301003".
            m_LblClass.SetCaption(main.g_StringTable.GetString((12301000 + pMember.m_iClass).ToString(), "crank_name"));
            m_LblContribute.SetCaption(pMember.m_iContribute.ToString());

            m_BtnMail.SetVisible(true);

            CheckPlayerClass();
        }
    }
    public virtual void ServerUpdateList(List<cAllianceMember> AllMember)
    {
        UpdateList(AllMember);
    }
    public virtual void ClientUpdateList()
    {
        List<cAllianceMember> AllMember = main.g_PlayerProp.m_AllianceSystem.GetJoinList();
        UpdateList(AllMember);
    }
    private void UpdateList(List<cAllianceMember> AllMember)
    {
        ResetAll();

        bool bFindSame = false;

        if (AllMember != null)
        {
            int iChildCount = 0;
            foreach (cAllianceMember member in AllMember)
            {
                cGUIButton pButton = new cGUIButton();
                m_BtnBase.CopyTo(pButton);
                pButton.SetVisible(true);

                // Buttons fill a grid row by row, and the template's x and y act as both the outer
                // margin and the gap. With 2 columns, x = 10 and width = 100, child 3 lands in row
                // 1, column 1 at x = 1 * (10 + 100) + 10 = 120.
                int iYIndex = iChildCount / s_AllMemColumnCount;
                int iXIndex = iChildCount % s_AllMemColumnCount;
                int iX = (int)(iXIndex * (pButton.m_Rect.x + pButton.m_Rect.width) + pButton.m_Rect.x);
                int iY = (int)(iYIndex * (pButton.m_Rect.y + pButton.m_Rect.height) + pButton.m_Rect.y);

                // The current selection survives a refresh only if the same name is still in the
                // new list.
                if (m_SelMemID == member.m_szName)
                    bFindSame = true;

                pButton.SetCaption(member.m_szName);
                pButton.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
                pButton.m_Rect.x = iX;
                pButton.m_Rect.y = iY;
                // The tag is the member's index in AllMember; OnMemClick uses it to look the
                // member up in m_AllMem.
                pButton.m_iTag = iChildCount;
                pButton.m_OnMouseClick = OnMemClick;
                m_SPanList.m_ChildList.Add(pButton);
                iChildCount++;
            }

            //複製成員列表
            m_AllMem = AllMember;
        }
        // Called only after every child has been added.
        m_SPanList.OnReady();

        //如果不是在選擇的人，公布空資訊
        if (!bFindSame)
        {
            m_SelMemID = string.Empty;
            UpdateMemberInfo(null);
        }
    }
    public virtual void ResetAll()
    {
        m_SelButton = null;
        // Each child releases its font texture before the list is cleared.
        if (m_SPanList.m_ChildList != null)
        {
            int iCount = m_SPanList.m_ChildList.Count;
            for (int i = 0; i < iCount; i++)
            {
                (m_SPanList.m_ChildList[i] as cGUIBase).ReleaseFontTexture();
            }
            m_SPanList.m_ChildList.Clear();
        }
    }

    //點選成員
    public virtual void OnMemClick(cGUIBase obj)
    {
        //記錄選擇哪個成員
        m_SelMemID = m_AllMem[obj.m_iTag].m_szName;
        ClientUpdateMemberInfo();
    }
    //拒絕加入
    public virtual void OnRefuse(cGUIBase obj)
    {
        int ClassID = main.g_PlayerProp.m_iAlliacneClass;
        if (ClassID >= cAllianceSystem.s_iRankDupety)
        {
            // Nothing is sent without a selected member; the member name follows the command after
            // a space.
            if (m_SelMemID != null && m_SelMemID.Length > 0)
                TcpSocket.MudServerMgr.SInput.SendData("alliance 22 " + m_SelMemID);
        }
    }
    //同意加入
    public virtual void OnAgree(cGUIBase obj)
    {
        int ClassID = main.g_PlayerProp.m_iAlliacneClass;
        if (ClassID >= cAllianceSystem.s_iRankDupety)
        {
            if (m_SelMemID != null && m_SelMemID.Length > 0)
                TcpSocket.MudServerMgr.SInput.SendData("alliance 21 " + m_SelMemID);
        }
    }
    //寄信
    public virtual void OnMail(cGUIBase obj)
    {
        // Only acts when a member is selected; the mail button is hidden while nothing is
        // selected.
        if (m_SelMemID.Length > 0)
        {
            cFormCommon pForm = main.g_DesktopGame.GetForm(typeof(cFormCommon)) as cFormCommon;
            pForm.ShowTab(eFormCommonTab.eTabUserMail);
            cFormCommonTabMailBox pTabMail = pForm.GetTab(eFormCommonTab.eTabUserMail) as cFormCommonTabMailBox;
            pTabMail.SendMail(m_SelMemID);
        }
    }

    public virtual void CheckPlayerClass()
    {
        int ClassID = main.g_PlayerProp.m_iAlliacneClass;
        if (ClassID < cAllianceSystem.s_iRankDupety)
        {
            m_BtnAgree.SetVisible(false);
            m_BtnRefuse.SetVisible(false);
        }
        else
        {
            m_BtnAgree.SetVisible(true);
            m_BtnRefuse.SetVisible(true);
        }
    }

    public override void OnShow(cFormCommon pFormCommon)
    {
        //更新列表
        ClientUpdateList();
        //更新玩家資訊
        ClientUpdateMemberInfo();
        // Shown as the alliance's member count over its maximum, e.g. "12/30".
        m_LblMem.SetCaption(main.g_PlayerProp.m_AllianceSystem.GetMyAlliacneMemberCount() + "/" + main.g_PlayerProp.m_AllianceSystem.GetMyAllianceMaxMember());

        pFormCommon.AddTab(eFormCommonTab.eTabAllianceAll);
        pFormCommon.AddTab(eFormCommonTab.eTabAllianceInfo);
        pFormCommon.AddTab(eFormCommonTab.eTabAllianceMember);
        pFormCommon.AddTab(eFormCommonTab.eTabAllianceTech);
        pFormCommon.AddTab(eFormCommonTab.eTabAllianceJoin);
        pFormCommon.SetCurrentTab(eFormCommonTab.eTabAllianceJoin);

    }
}
