/*
 * Keeps a client-side cache of guild data and sends the requests that refresh it. Handlers named
 * OnServer..., ServerUpdate... and ServerChange... copy incoming protocol fields into the shared
 * dictionaries and lists. They then push the result to the matching tab of the cFormCommon form,
 * but only when main.g_DesktopGame is set and that form exists. Getter methods send an "alliance N
 * ..." command through TcpSocket.MudServerMgr.SInput and return what is cached at that moment, so
 * fresher data only arrives later through a handler. The version numbers kept here go out with
 * each request and are overwritten from replies.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class cAllianceSystem //要給Serialize..不然按CRTL+S無法存
{
    [System.NonSerialized]
    public static int s_iRankNone;                //None
    [System.NonSerialized]
    public static int s_iRankLeader = 8;         //軍團團長
    [System.NonSerialized]
    public static int s_iRankDupety = 7;         //副團長
    [System.NonSerialized]
    public static int s_iRankKnight = 6;        //騎士長
    [System.NonSerialized]
    public static int s_iRankGuard = 5;        //衛兵長
    [System.NonSerialized]
    public static int s_iRankCorps = 4;        //軍團士兵
    [System.NonSerialized]
    public static int s_iRankForce = 3;        //遠征軍
    [System.NonSerialized]
    public static int s_iRankSupport = 2;       //支援軍
    [System.NonSerialized]
    public static int s_iRankMember = 1;       //成員
    [System.NonSerialized]
    public static int s_iRankJoin = -1;         //申請
    [System.NonSerialized]
    public static int s_iRankLeave = -2;        //開除/離開/不在/拒絕

    [System.NonSerialized]
    public static int iBaseTechID = 10803001;   //一開始的科技TechID

    /// <summary>
    /// Overwritten on every page reply from OnServerAlliancePage.
    /// </summary>
    public int m_iMaxPage;                      //最大頁次(一開始會給一次Server端頁次上限的值)
    public int m_iDefaultTech;                  //預設科技
    public int m_iResearch;                     //當前研究的科技
    /// <summary>
    /// Sent back with the "alliance 7" request and replaced from each technology reply;
    /// ClearAlliance resets it to 0.
    /// </summary>
    public int m_iAllianceTechSN;               //軍團科技SN
    /// <summary>
    /// Sent with the "alliance 5" request, replaced on every member list reply, reset to 0 by
    /// ClearAlliance.
    /// </summary>
    public int m_iMemberSN;                     //成員名單更新版號
    public int m_iJoinListSN;                   //申請名單更新版號

    /// <summary>
    /// Keyed by the 1-based page number; each page's list holds the same cAlliance instances stored
    /// in m_AllAlliance, so updating an alliance is visible through every page that lists it.
    /// </summary>
    public Dictionary<int, cAlliancePageData> m_AllPage;       //某頁面所有軍團清單
    /// <summary>
    /// Keyed by the alliance ID string; entries are created the first time an ID is seen and
    /// nothing in this class removes them, not even ClearAlliance.
    /// </summary>
    public Dictionary<string, cAlliance> m_AllAlliance;        //所有軍團清單(軍團:軍團ID,軍團資料)
    /// <summary>
    /// After OnServerMemberList the local player sits at index 0 and the others follow in server
    /// order, while m_iRanking keeps each member's server position.
    /// </summary>
    public List<cAllianceMember> m_AllMember;                //軍團成員名單
    public List<cAllianceMember> m_AllJoin;                  //軍團申請人名單
    public List<cAllianceTech> m_AllTech;                    //軍團科技
    /// <summary>
    /// Once true, GetJoinList stops sending the list request and relies on OnServerJoinChange for
    /// updates; ClearAlliance sets it back to false.
    /// </summary>
    public bool m_bFirstGetJoin = false;                       //是否第一次取得申請人名單

	[System.NonSerialized]
	public static int m_iPageAllCount = 12;					//軍團名單一頁最大數
	
    /// <summary>
    /// Creates the collections up front so every handler can call Clear or Add without null checks;
    /// scalar fields start at 0.
    /// </summary>
    public cAllianceSystem()
    {
        m_AllAlliance = new Dictionary<string, cAlliance>();
        m_AllPage = new Dictionary<int, cAlliancePageData>();
        m_AllJoin = new List<cAllianceMember>();
        m_AllMember = new List<cAllianceMember>();
        m_AllTech = new List<cAllianceTech>();
    }

    /// <summary>
    /// Server回覆軍團頁次內容
    /// </summary>
    /// <param name="iMaxPage">頁次上限</param>
    /// <param name="iCurrPage">當前頁次</param>
    /// <param name="AllianceID">軍團ID</param>
    /// <param name="AllianceFlag">軍團旗幟</param>
    /// <param name="iSN">軍團頁次名單版號</param>
    /// <returns></returns>
    public virtual void OnServerAlliancePage(int iMaxPage,int iCurrPage, List<string> AllianceID, List<int> AllianceFlag,int iSN)
    {
        // AllianceID and AllianceFlag are paired by index, so AllianceFlag must hold at least as
        // many items as AllianceID.
        int iListLength = AllianceID.Count;
		
		for(int i = 0;i < iListLength;i++)
		{
			cAlliance pNowAlliance = null;
			//如果有此軍團的話
			if(m_AllAlliance.TryGetValue(AllianceID[i],out pNowAlliance))
			{
				pNowAlliance.m_iFlag = AllianceFlag[i];
				// Overall ranking is the count of alliances on earlier pages plus the 1-based
				// position here: page 3, index 4 gives (3-1)*12 + 5 = 29.
				pNowAlliance.m_iRanking = ((iCurrPage-1)*m_iPageAllCount)+(i+1);
				pNowAlliance.m_iPage = iCurrPage;
			}
			//找不到軍團的話
			else
			{
				cAlliance pAddAlliance = new cAlliance();
				pAddAlliance.m_szID = AllianceID[i];
				pAddAlliance.m_iFlag = AllianceFlag[i];
				pAddAlliance.m_iRanking = ((iCurrPage-1)*m_iPageAllCount)+(i+1);
				pAddAlliance.m_iPage = iCurrPage;
				// Added only after TryGetValue failed, so the key is new; if the same ID appears
				// twice in one reply, the second pass updates the first entry and its ranking ends
				// at the later position.
				m_AllAlliance.Add(AllianceID[i],pAddAlliance);
			}
		}
        //存下頁次最大值
        m_iMaxPage = iMaxPage;
        //存下此頁次所有軍團ID/版號
        cAlliancePageData pNowPageData = null;
        // An existing page entry is reused and its list is cleared and refilled, so it holds only
        // this reply's alliances, in reply order.
        if (m_AllPage.TryGetValue(iCurrPage, out pNowPageData))
        {
            pNowPageData.m_AllAlliance.Clear();
            for (int i = 0; i < iListLength; ++i)
                pNowPageData.m_AllAlliance.Add(m_AllAlliance[AllianceID[i]]);
            pNowPageData.m_iAlliancePageSN = iSN;
        }
        else
        {
            //新增
            cAlliancePageData pAddAlliance = new cAlliancePageData();
            pAddAlliance.m_iAlliancePage = iCurrPage;
            pAddAlliance.m_iAlliancePageSN = iSN;
            pAddAlliance.m_AllAlliance = new List<cAlliance>();
            for (int i = 0; i < iListLength; ++i)
                pAddAlliance.m_AllAlliance.Add(m_AllAlliance[AllianceID[i]]);
            m_AllPage.Add(iCurrPage, pAddAlliance);
            pNowPageData = pAddAlliance;
        }

        //看看軍團表有開打開嗎
        if (main.g_DesktopGame)
        {
            // The UI refresh only happens when the cFormCommon form is open; the cast yields null
            // otherwise.
            cFormCommon pForm = main.g_DesktopGame.GetForm(typeof(cFormCommon)) as cFormCommon;
            if (pForm != null)
            {
                cFormCommonTabAllianceAll pTab = pForm.GetTab(eFormCommonTab.eTabAllianceAll) as cFormCommonTabAllianceAll;
                // Passes the page's cached list, the same instance GetAllianceList later returns
                // for this page.
                pTab.ServerUpdatePage(iCurrPage, m_iMaxPage, pNowPageData.m_AllAlliance);
            }
        }
    }

    /// <summary>
    /// Server通知軍團有所更動
    /// </summary>
    /// <param name="pProcotol"></param>
    public virtual void OnServerChangeAlliance(CT_AleAppointInfo pProcotol)
    {
        // The protocol's szName is used as the alliance ID and dictionary key.
        string szID = pProcotol.szName.Value;
        cAlliance pAlliance = null;

        if (!m_AllAlliance.TryGetValue(szID, out pAlliance))
        {
            pAlliance = new cAlliance();
            m_AllAlliance.Add(szID, pAlliance);
        }

        pAlliance.m_szID = szID;
        pAlliance.m_iFlag = pProcotol.iFlag.Value;
        pAlliance.m_szLeader = pProcotol.szLeader.Value;
        pAlliance.m_iLV = pProcotol.iLevel.Value;
        pAlliance.m_iKingdom = pProcotol.iKindom.Value;
        pAlliance.m_iMemberCount = pProcotol.iMemSize.Value;
        // Capacity is derived from level as 38 + 2 * level, for example level 5 gives 48;
        // ServerUpdateBelongAlliance and ServerChangeBelongProp use the same formula and must stay
        // in step.
        pAlliance.m_iMaxMemberCount = 38 + pAlliance.m_iLV * 2;
        pAlliance.m_szDeclare = pProcotol.szDeclare.Value;
        pAlliance.m_szBoard = pProcotol.szBoard.Value;
        pAlliance.m_iSeriesNumber = pProcotol.iSNO.Value;
        // The land list is replaced rather than merged, with each item of pLand read as an int.
        pAlliance.m_pLandList.Clear();

        MudDataMixedArray pData = (MudDataMixedArray)pProcotol.pLand.Value;
        int iGetCount = pData.GetCount();
        for (int i = 0; i < iGetCount; ++i)
            pAlliance.m_pLandList.Add(pData.GetItem_INT(i));

        //看看有打開軍團表嗎
        if (main.g_DesktopGame)
        {
            cFormCommon pForm = main.g_DesktopGame.GetForm(typeof(cFormCommon)) as cFormCommon;
            if (pForm != null)
            {
                cFormCommonTabAllianceAll pTab = pForm.GetTab(eFormCommonTab.eTabAllianceAll) as cFormCommonTabAllianceAll;
                // Only this one alliance is refreshed in the list tab, not the whole page.
                pTab.ServerUpdateAlliance(pAlliance);
            }
        }
    }

    /// <summary>
    /// 更新玩家自己軍團的資訊(自己軍團)
    /// </summary>
    /// <param name="pProcotol"></param>
    public virtual void ServerUpdateBelongAlliance(CT_AleBelongInfo pProcotol)
    {
        // Unlike OnServerChangeAlliance, this takes the ranking from iSort and the member count
        // from iMemCount, leaves m_szDeclare untouched, and refreshes both the info tab and the
        // list tab.
        string szID = pProcotol.szName.Value;
        cAlliance pAlliance = null;

        if (!m_AllAlliance.TryGetValue(szID, out pAlliance))
        {
            pAlliance = new cAlliance();
            m_AllAlliance.Add(szID, pAlliance);
        }
        pAlliance.m_szID = szID;
        pAlliance.m_iFlag = pProcotol.iFlag.Value;
        pAlliance.m_szLeader = pProcotol.szLeader.Value;
        pAlliance.m_iLV = pProcotol.iLevel.Value;
        pAlliance.m_iMaxMemberCount = 38 + pAlliance.m_iLV * 2;
        pAlliance.m_szBoard = pProcotol.szBoard.Value;
        pAlliance.m_iSeriesNumber = pProcotol.iSNO.Value;
        pAlliance.m_iKingdom = pProcotol.iKindom.Value;
        pAlliance.m_iMemberCount = pProcotol.iMemCount.Value;
        // The server's sort value overwrites any ranking computed from page position in
        // OnServerAlliancePage.
        pAlliance.m_iRanking = pProcotol.iSort.Value;
        pAlliance.m_pLandList.Clear();
        MudDataMixedArray pData = (MudDataMixedArray)pProcotol.pLand.Value;
        int iGetCount = pData.GetCount();
        for (int i = 0; i < iGetCount; ++i)
            pAlliance.m_pLandList.Add(pData.GetItem_INT(i));

        //刷一下軍團資訊欄
        if (main.g_DesktopGame)
        {
            cFormCommon pAllianceForm = main.g_DesktopGame.GetForm(typeof(cFormCommon)) as cFormCommon;
            if (pAllianceForm != null)
            {
                cFormCommonTabAllianceInfo pTabInfo = pAllianceForm.GetTab(eFormCommonTab.eTabAllianceInfo) as cFormCommonTabAllianceInfo;
                // The same alliance object is pushed to both tabs, so both show the same data.
                pTabInfo.ServerUpdateInfo(pAlliance);
                cFormCommonTabAllianceAll pTabAll = pAllianceForm.GetTab(eFormCommonTab.eTabAllianceAll) as cFormCommonTabAllianceAll;
                pTabAll.ServerUpdateAlliance(pAlliance);
            }
        }
    }

    /// <summary>
    /// Server回覆軍團發生改變
    /// </summary>
    /// <param name="pProcotol"></param>
    public virtual void ServerChangeBelongProp(CT_AleBelongProp pProcotol)
    {
        cAlliance pAlliance = null;

        // The key comes from the player's own m_szAlliacneID, not from the protocol; if nothing is
        // cached, a blank cAlliance is stored under that key and only the changed field gets
        // filled.
        if (!m_AllAlliance.TryGetValue(main.g_PlayerProp.m_szAlliacneID, out pAlliance))
        {
            pAlliance = new cAlliance();
            m_AllAlliance.Add(main.g_PlayerProp.m_szAlliacneID, pAlliance);
        }

        int iType = pProcotol.iType.Value;
        // Types 1 to 5 each replace one field from item 0 of aData, read as a string or an int;
        // any other type changes nothing, but the tabs are still refreshed.
        switch (iType)
        {
            case 1: //團長
                pAlliance.m_szLeader = pProcotol.aData.Value.GetItem_STRING(0);
                break;
            case 2: //團等級
                pAlliance.m_iLV = pProcotol.aData.Value.GetItem_INT(0);
                // Capacity depends on level, so it is recomputed whenever the level changes.
                pAlliance.m_iMaxMemberCount = 38 + pAlliance.m_iLV * 2;
                break;
            case 3: //團人數
                pAlliance.m_iMemberCount = pProcotol.aData.Value.GetItem_INT(0);
                break;
            case 4: //宣言
                pAlliance.m_szDeclare = pProcotol.aData.Value.GetItem_STRING(0);
                break;
            case 5: //公告
                pAlliance.m_szBoard = pProcotol.aData.Value.GetItem_STRING(0);
                break;

            default:
                break;
        }

        //刷一下軍團資訊欄
        if (main.g_DesktopGame)
        {
            cFormCommon pAllianceForm = main.g_DesktopGame.GetForm(typeof(cFormCommon)) as cFormCommon;
            if (pAllianceForm != null)
            {
                cFormCommonTabAllianceInfo pTabInfo = pAllianceForm.GetTab(eFormCommonTab.eTabAllianceInfo) as cFormCommonTabAllianceInfo;
                pTabInfo.ServerUpdateInfo(pAlliance);
                cFormCommonTabAllianceAll pTabAll = pAllianceForm.GetTab(eFormCommonTab.eTabAllianceAll) as cFormCommonTabAllianceAll;
                pTabAll.ServerUpdateAlliance(pAlliance);
            }
        }
    }

    /// <summary>
    /// 成員名單
    /// </summary>
    /// <param name="MemID"></param>
    /// <param name="MemClass"></param>
    /// <param name="iSN"></param>
    public virtual void OnServerMemberList(List<string> MemID, List<int> MemClass, int iSN)
    {
        //清掉所有成員
        m_AllMember.Clear();
        //存下版號
        m_iMemberSN = iSN;

        // MemID and MemClass are paired by index; the whole list is rebuilt from this reply.
        for (int i = 0; i < MemID.Count; ++i)
        {
            cAllianceMember pMember = new cAllianceMember();
            // Ranking stores the 1-based server position before any reordering, so a local player
            // sent third moves to index 0 but keeps m_iRanking 3, which CheckUpdrade relies on.
            pMember.m_iRanking = i + 1;
            pMember.m_iClass = MemClass[i];
            pMember.m_szName = MemID[i];

            // The local player is found by comparing with PlayerName and moved to the front; any
            // other name is appended.
            if (pMember.m_szName != main.g_PlayerProp.PlayerName)
                m_AllMember.Add(pMember);
            else
                m_AllMember.Insert(0, pMember);
        }
        //看看軍團表有開打開嗎
        if (main.g_DesktopGame)
        {
            cFormCommon pForm = main.g_DesktopGame.GetForm(typeof(cFormCommon)) as cFormCommon;
            if (pForm != null)
            {
                cFormCommonTabAllianceMember pTab = pForm.GetTab(eFormCommonTab.eTabAllianceMember) as cFormCommonTabAllianceMember;
                pTab.ServerUpdateList(m_AllMember);
            }
        }
    }

    /// <summary>
    /// 取得成員訊息
    /// </summary>
    /// <param name="pProtocol"></param>
    public virtual void OnServerMemberInfo(CT_AleMemInfo pProtocol)
    {
        //找出該成員資訊，有的話刷新，無的話不予理會
        int iListLength = m_AllMember.Count;
        // Linear search by name; ending with i equal to the count means the name is not in the
        // list and the reply is ignored.
        int i = 0;
        for (; i < iListLength; ++i)
            if (pProtocol.szName.Value == m_AllMember[i].m_szName)
                break;

        if (i < iListLength)
        {
            m_AllMember[i].m_szName = pProtocol.szName.Value;
            m_AllMember[i].m_iLV = pProtocol.iLevel.Value;
            m_AllMember[i].m_iContribute = pProtocol.iCB.Value;
            m_AllMember[i].m_iRegion = pProtocol.iRegion.Value;
            m_AllMember[i].m_iPage = pProtocol.iPage.Value;
            // The rank from this reply overwrites the class set by OnServerMemberList.
            m_AllMember[i].m_iClass = pProtocol.iRank.Value;
            m_AllMember[i].m_iLastLoginTime = pProtocol.iTime.Value;
            m_AllMember[i].m_iArena = pProtocol.iArena.Value;
            //看看軍團表有開打開嗎
            if (main.g_DesktopGame)
            {
                cFormCommon pForm = main.g_DesktopGame.GetForm(typeof(cFormCommon)) as cFormCommon;
                if (pForm != null)
                {
                    cFormCommonTabAllianceMember pTab = pForm.GetTab(eFormCommonTab.eTabAllianceMember) as cFormCommonTabAllianceMember;
                    pTab.ServerUpdateMemberInfo(m_AllMember[i]);
                }
            }
        }
    }

    /// <summary>
    /// Applicant entries are created with only a name; level, contribution and the other fields are
    /// filled later by OnServerJoinInfo.
    /// </summary>
    public virtual void OnServerJoinList(List<string> JoinList, int iSN)
    {
        // Set on any reply, so after this GetJoinList no longer asks for the list.
        m_bFirstGetJoin = true; //收到了就代表是第一次了
        //清掉所有申請人
        m_AllJoin.Clear();
        //存下版號
        m_iJoinListSN = iSN;

        for (int i = 0; i < JoinList.Count; ++i)
        {
            cAllianceMember pMember = new cAllianceMember();
            pMember.m_szName = JoinList[i];
            m_AllJoin.Add(pMember);
        }
        //此動作會顯示申請人名單
        //看看軍團表有開打開嗎
        if (main.g_DesktopGame != null)
        {
            cFormCommon pForm = main.g_DesktopGame.GetForm(typeof(cFormCommon)) as cFormCommon;
            if (pForm != null)
            {
                cFormCommonTabAllianceJoin pTab = pForm.GetTab(eFormCommonTab.eTabAllianceJoin) as cFormCommonTabAllianceJoin;
                pTab.ServerUpdateList(m_AllJoin);
            }
        }
    }

    public virtual void OnServerJoinInfo(CT_AleJoinInfo pProtocol)
    {
        //找出該申請人資訊，有的話刷新，無的話不予理會
        int iListLength = m_AllJoin.Count;
        // Same name search as OnServerMemberInfo; replies for names not in m_AllJoin are dropped.
        int i = 0;
        for (; i < iListLength; ++i)
            if (pProtocol.szName.Value == m_AllJoin[i].m_szName)
                break;

        if (i < iListLength)
        {
            m_AllJoin[i].m_szName = pProtocol.szName.Value;
            m_AllJoin[i].m_iLV = pProtocol.iLevel.Value;
            m_AllJoin[i].m_iContribute = pProtocol.iCB.Value;
            m_AllJoin[i].m_iRegion = pProtocol.iRegion.Value;
            m_AllJoin[i].m_iPage = pProtocol.iPage.Value;
            // The officer value is stored in m_iClass, the same field that holds member ranks.
            m_AllJoin[i].m_iClass = pProtocol.iOfficer.Value;
            //看看軍團表有開打開嗎
            if (main.g_DesktopGame)
            {
                cFormCommon pForm = main.g_DesktopGame.GetForm(typeof(cFormCommon)) as cFormCommon;
                if (pForm != null)
                {
                    cFormCommonTabAllianceJoin pTab = pForm.GetTab(eFormCommonTab.eTabAllianceJoin) as cFormCommonTabAllianceJoin;
                    pTab.ServerUpdateMemberInfo(m_AllJoin[i]);
                }
            }
        }
    }

    /// <summary>
    /// 玩家申請有增減時
    /// </summary>
    /// <param name="pProtocol"></param>
    public virtual void OnServerJoinChange(CT_AleJoinProp pProtocol)
    {
        // Type 2 removes an applicant; every other type value adds one.
        int iType = pProtocol.iType.Value;
        // The name is read from item 0 of aData before branching, because both branches need it.
        string szName = pProtocol.aData.Value.GetItem_STRING(0);
        if (iType == 2) //刪除
        {
            int iListLength = m_AllJoin.Count;
            for (int i = 0; i < iListLength; ++i)
                if (szName == m_AllJoin[i].m_szName)
                {
                    // Only the first matching entry is removed, and the break stops the loop
                    // before the shortened list is indexed again.
                    m_AllJoin.RemoveAt(i);
                    break;
                }
        }
        else //新增
        {
            // Adding does not check for an existing entry, so a name already present ends up
            // listed twice.
            cAllianceMember pMember = new cAllianceMember();
            pMember.m_szName = szName;
            m_AllJoin.Add(pMember);
        }
        //刷新申請人清單
        //看看軍團表有開打開嗎
        if (main.g_DesktopGame)
        {
            cFormCommon pForm = main.g_DesktopGame.GetForm(typeof(cFormCommon)) as cFormCommon;
            if (pForm != null)
            {
                cFormCommonTabAllianceJoin pTab = pForm.GetTab(eFormCommonTab.eTabAllianceJoin) as cFormCommonTabAllianceJoin;
                pTab.ServerUpdateList(m_AllJoin);
            }
        }
    }

    /// <summary>
    /// 取得軍團科技訊息
    /// </summary>
    /// <param name="pProtocol"></param>
    public virtual void OnServerTechInfo(CT_AleTechInfo pProtocol)
    {
        m_iDefaultTech = pProtocol.iDefTech.Value;
        m_iResearch = pProtocol.iCBNow.Value;
        m_iAllianceTechSN = pProtocol.iSN.Value;
        MudDataMixedArray pData = (MudDataMixedArray)pProtocol.aTechList.Value;
        m_AllTech.Clear();
        // Item 0 of the technology array is skipped, so item i becomes list index i-1 with ID
        // iBaseTechID + (i-1).
        int iGetCount = pData.GetCount();
        //1開始才是科技資料
        for (int i = 1; i < iGetCount; ++i)
        {
            // Each technology item is itself an array, read as level at index 0 and progress at
            // index 1.
            MudDataMixedArray pDataInfo = pData.GetItem_MIXEDARRAY(i);
            cAllianceTech pTech = new cAllianceTech();
            pTech.m_iID = iBaseTechID + (i-1); //TechID
            pTech.m_iLV = pDataInfo.GetItem_INT(0);
            pTech.m_iProgress = pDataInfo.GetItem_INT(1);
            // Required level is one above the current level, except for the first technology,
            // which requires only its own level. With the first technology at level 3 it passes
            // CheckTechResearch, and another technology at level 2 (required 3) also passes.
            pTech.m_iRequireLevel = pTech.m_iLV+1; //要多一等，研究下一等才要花錢
            if(i == 1)
                pTech.m_iRequireLevel = pTech.m_iLV;
            // Progress needed grows linearly, for example level 3 needs 60000; level 0 needs 0.
            pTech.m_iProgressNeed = pTech.m_iLV*20000;
            m_AllTech.Add(pTech);
        }
        //這是給管理者(有權限研究者)
        if (main.g_DesktopGame)
        {
            cFormCommon pForm = main.g_DesktopGame.GetForm(typeof(cFormCommon)) as cFormCommon;
            if (pForm != null)
            {
                cFormCommonTabAllianceTech pTab = pForm.GetTab(eFormCommonTab.eTabAllianceTech) as cFormCommonTabAllianceTech;
                pTab.ServerUpdateTech(m_AllTech);
            }
        }
    }

    /// <summary>
    /// 收到某科技屬性異動
    /// </summary>
    /// <param name="pProtocol"></param>
    public virtual void OnServerTechProp(CT_AleTechProp pProtocol)
    {
        // Types 1 to 6 address technologies at list index 0 to 5, 98 sets the technology in
        // research, and 99 sets the default technology.
        int iType = pProtocol.iTYPE.Value;

        if (iType <= 6)
        {
            iType--;
            // The update is skipped when the technology list has not been loaded that far.
            if (m_AllTech.Count > iType)
            {
                m_AllTech[iType].m_iLV = pProtocol.aData.Value.GetItem_INT(0);
                m_AllTech[iType].m_iRequireLevel = m_AllTech[iType].m_iLV + 1;
                m_AllTech[iType].m_iProgress = pProtocol.aData.Value.GetItem_INT(1);
                // Applies the same first-technology rule as OnServerTechInfo so both paths give
                // the same required level.
                if (iType == 0) //第1個科技需要特殊處理
                    m_AllTech[iType].m_iRequireLevel = m_AllTech[iType].m_iLV;
            }
        }
        else if (iType == 98) //正在研發的科技改變
            m_iResearch = pProtocol.aData.Value.GetItem_INT(0);
        else if (iType == 99)//預設科技改變
            m_iDefaultTech = pProtocol.aData.Value.GetItem_INT(0);

        //這是給管理者(有權限研究者)
        if (main.g_DesktopGame)
        {
            cFormCommon pForm = main.g_DesktopGame.GetForm(typeof(cFormCommon)) as cFormCommon;
            if (pForm != null)
            {
                cFormCommonTabAllianceTech pTab = pForm.GetTab(eFormCommonTab.eTabAllianceTech) as cFormCommonTabAllianceTech;
                pTab.ServerUpdateTech(m_AllTech);
            }
        }
    }

    /// <summary>
    /// 取得軍團科技
    /// </summary>
    /// <returns></returns>
    public virtual List<cAllianceTech> GetTech()
    {
        //檢查本地端有無軍團資料(有軍團資料才Send Protocol)
        if (main.g_PlayerProp.m_szAlliacneID == null || main.g_PlayerProp.m_szAlliacneID.Length == 0)
            return null;

        //request科技列表
        TcpSocket.MudServerMgr.SInput.SendData("alliance 7 " + m_iAllianceTechSN);

        // Returns the cached list before the reply arrives; OnServerTechInfo later clears and
        // refills this same instance.
        return m_AllTech;
    }

    /// <summary>
    /// 取得申請人資訊
    /// </summary>
    /// <param name="szName"></param>
    /// <returns></returns>
    public virtual cAllianceMember GetJoinInfo(string szName)
    {
        //檢查名稱(有名稱才Send Protocol)
        if (szName == null || szName.Length == 0)
            return null;

        //request申請人列表
        TcpSocket.MudServerMgr.SInput.SendData("alliance 9 " + szName);

        // Returns the cached applicant entry, or null when the name is not in m_AllJoin yet.
        int iListLength = m_AllJoin.Count;
        for (int i = 0; i < iListLength; ++i)
            if (szName == m_AllJoin[i].m_szName)
                return m_AllJoin[i];

        return null;
    }
    /// <summary>
    /// 取得軍團的申請名單
    /// </summary>
    /// <returns></returns>
    public virtual List<cAllianceMember> GetJoinList()
    {
        //檢查本地端有無軍團資料(有軍團資料才Send Protocol)
        if (main.g_PlayerProp.m_szAlliacneID == null || main.g_PlayerProp.m_szAlliacneID.Length == 0)
            return null;

        //request申請人列表
        if (!m_bFirstGetJoin)
            TcpSocket.MudServerMgr.SInput.SendData("alliance 8 " + m_iJoinListSN);

        // Returns the same instance that OnServerJoinList and OnServerJoinChange modify, so a
        // caller holding it sees later changes.
        return m_AllJoin;
    }
    
    /// <summary>
    /// 取得成員訊息
    /// </summary>
    /// <param name="szName"></param>
    /// <returns></returns>
    public virtual cAllianceMember GetMemberInfo(string szName)
    {
        //檢查名稱(有名稱才Send Protocol)
        if (szName == null || szName.Length == 0)
            return null;

        //request成員列表
        TcpSocket.MudServerMgr.SInput.SendData("alliance 6 " + szName);

        // Returns the cached member entry, whose details are refreshed later by
        // OnServerMemberInfo.
        int iListLength = m_AllMember.Count;
        for (int i = 0; i < iListLength; ++i)
            if (szName == m_AllMember[i].m_szName)
                return m_AllMember[i];

        return null;
    }
    /// <summary>
    /// 取得軍團的成員名單
    /// </summary>
    /// <returns></returns>
    public virtual List<cAllianceMember> GetMemberList()
    {
        //檢查本地端有無軍團資料(有軍團資料才Send Protocol)
        if (main.g_PlayerProp.m_szAlliacneID == null || main.g_PlayerProp.m_szAlliacneID.Length == 0)
            return null;

        //request成員列表
        TcpSocket.MudServerMgr.SInput.SendData("alliance 5 " + m_iMemberSN);

        return m_AllMember;
    }

    /// <summary>
    /// 取得自己軍團的軍團資訊
    /// </summary>
    /// <returns></returns>
    public virtual cAlliance GetBelongAlliance()
    {
        //檢查本地端有無軍團資料(有軍團資料才Send Protocol)
        if (main.g_PlayerProp.m_szAlliacneID == null || main.g_PlayerProp.m_szAlliacneID.Length == 0)
            return null;

        cAlliance pAlliance = null;
        m_AllAlliance.TryGetValue(main.g_PlayerProp.m_szAlliacneID, out pAlliance);

        // The version sent is "0" when the player's own alliance is not cached yet.
        string szNowSerial = "0";
        if (pAlliance != null)
            szNowSerial = pAlliance.m_iSeriesNumber.ToString();

        TcpSocket.MudServerMgr.SInput.SendData("alliance 4 " + szNowSerial.ToString());

        return pAlliance;
    }    

    /// <summary>
    /// 取得某頁次的軍團內容
    /// </summary>
    /// <param name="iCurrentPage"></param>
    /// <returns></returns>
    public virtual List<cAlliance> GetAllianceList(int iCurrentPage)
    {
        //頁次是從1開始算起
        if (iCurrentPage <= 0)
            return null;

        List<cAlliance> pAllianceList = null;
        // The request carries the page number and that page's cached version, or 0 when the page
        // has never been received.
        int iNowPageSN = iCurrentPage;
        int iNowSerial = 0;
#region 取得頁次資訊
        //查看本地端有無資料，再決定iNowSerial需不需更新
        cAlliancePageData pPageData = null;
        if (m_AllPage.TryGetValue(iCurrentPage, out pPageData))
        {
            pAllianceList = pPageData.m_AllAlliance;
            iNowSerial = pPageData.m_iAlliancePageSN;
        }
#endregion

        TcpSocket.MudServerMgr.SInput.SendData("alliance 2 "+iNowPageSN+" "+iNowSerial);

        // Null on the first request for a page, and the cached list otherwise.
        return pAllianceList;
    }

    /// <summary>
    /// 提案：判斷玩家是否有軍團升等的權限
    /// </summary>
    /// <returns></returns>
    public virtual bool CheckUpdrade()
    {
        // Finds the local player in m_AllMember and returns false when the player is absent, which
        // includes the case where the member list has not been loaded.
        cAllianceMember pMember = null;
        int iListLength = m_AllMember.Count;
        int i = 0;
        for (; i < iListLength; ++i)
            if (m_AllMember[i].m_szName == main.g_PlayerProp.PlayerName)
            {
                pMember = m_AllMember[i];
                break;
            }

        if (i >= iListLength)
        {
            Debug.Log("軍團成員名單中找不到玩家!");
            return false;
        }

        int iClass = m_AllMember[i].m_iClass;
        // The leader always gets false and the deputy always gets true. Other ranks get true only
        // within their ranking limit, for example a guard ranked 5 passes but one ranked 7 does
        // not.
        if (iClass == cAllianceSystem.s_iRankLeader) return false;
        if (iClass == cAllianceSystem.s_iRankDupety) return true;
        if (iClass == cAllianceSystem.s_iRankKnight && pMember.m_iRanking <= 2) return true;
        if (iClass == cAllianceSystem.s_iRankGuard && pMember.m_iRanking <= 6) return true;
        if (iClass == cAllianceSystem.s_iRankCorps && pMember.m_iRanking <= 14) return true;
        if (iClass == cAllianceSystem.s_iRankForce && pMember.m_iRanking <= 30) return true;
        if (iClass == cAllianceSystem.s_iRankSupport && pMember.m_iRanking <= 62) return true;
        if (iClass == cAllianceSystem.s_iRankMember && pMember.m_iRanking <= 100) return true;

        // Any class not listed, such as 0, -1 or -2, gets false.
        return false;
    }

    /// <summary>
    /// 升等到下等所需的階級
    /// </summary>
    /// <returns></returns>
    public virtual int GetUpdradeNeed()
    {
        cAllianceMember pMember = null;
        int iListLength = m_AllMember.Count;
        int i = 0;
        for (; i < iListLength; ++i)
            if (m_AllMember[i].m_szName == main.g_PlayerProp.PlayerName)
            {
                pMember = m_AllMember[i];
                break;
            }

        if (i >= iListLength)
        {
            Debug.Log("軍團成員名單中找不到玩家!");
            return 0;
        }

        // Returns the same ranking limit per rank that CheckUpdrade uses, and 1 for the deputy;
        // the leader and unlisted classes get 0, as does a player missing from the list.
        int iClass = m_AllMember[i].m_iClass;
        if (iClass == cAllianceSystem.s_iRankDupety) return 1;
        if (iClass == cAllianceSystem.s_iRankKnight) return 2;
        if (iClass == cAllianceSystem.s_iRankGuard) return 6;
        if (iClass == cAllianceSystem.s_iRankCorps) return 14;
        if (iClass == cAllianceSystem.s_iRankForce) return 30;
        if (iClass == cAllianceSystem.s_iRankSupport) return 62;
        if (iClass == cAllianceSystem.s_iRankMember) return 100;
        return 0;
    }

    /// <summary>
    /// 檢察某科技是否可以Lv升
    /// 回傳 true:可以研發 false:不要研發喇!
    /// </summary>
    /// <returns></returns>
    public virtual bool CheckTechResearch(cAllianceTech pTech)
    {
        // Takes the level of the technology with ID iBaseTechID as the gate, or 0 when the
        // technology list is empty, so every requirement above 0 then fails.
        int iCurrTechLevel = 0;
        int iListLength = m_AllTech.Count;
        for (int i = 0; i < iListLength; ++i)
            if (m_AllTech[i].m_iID == iBaseTechID)
            {
                iCurrTechLevel = m_AllTech[i].m_iLV;
                break;
            }

        if (iCurrTechLevel >= pTech.m_iRequireLevel)
            return true;
        return false;
    }
	
	/// <summary>
	/// 自己軍團成員人數，無軍團傳0
	/// </summary>
	/// <returns></returns>
	public virtual int GetMyAlliacneMemberCount()
	{
        cAlliance pAlliance = null;
        // Returns 0 when the player's alliance is not cached.
        if (m_AllAlliance.TryGetValue(main.g_PlayerProp.m_szAlliacneID, out pAlliance))
            return pAlliance.m_iMemberCount;
        return 0;
	}
	
	/// <summary>
	/// 自己擁有軍團最大可容納人數
	/// </summary>
	/// <returns></returns>
	public virtual int GetMyAllianceMaxMember()
	{
        cAlliance pAlliance = null;
        // Returns the capacity computed as 38 + 2 * level by the update handlers, or 0 when not
        // cached.
        if (m_AllAlliance.TryGetValue(main.g_PlayerProp.m_szAlliacneID, out pAlliance))
            return pAlliance.m_iMaxMemberCount;
        return 0;
	}
	
	/// <summary>
	/// 登出/切換帳號清講軍團資訊
	/// </summary>
	/// <returns></returns>
	public virtual void ClearAlliance()
	{
	     // -1 marks "no technology". Version numbers go back to 0 so the next requests ask for
	     // full lists. The page cache and the guild table are not touched here.
	     m_iDefaultTech = -1;
	     m_iResearch = -1;
	     m_iAllianceTechSN = 0;
	     m_iMemberSN = 0;
	     m_iJoinListSN = 0;
	     // Cleared so the next GetJoinList call requests the applicant list again.
	     m_bFirstGetJoin = false;
	     m_AllMember.Clear();
	     m_AllJoin.Clear();
	     m_AllTech.Clear();		
	}
}
