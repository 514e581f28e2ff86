/*
 * Applies a quest packet in which a type byte selects the layout of the mixed array. Types 1 and
 * 11 merge [id, type] nodes into the player's aMainQuest list, re-sort it when entries were added
 * or removed, and retitle the main-quest tab with a completed count. Types 2 and 12 copy five
 * integers into QuestDaily, and type 3 turns one or two result nodes into system messages. A
 * second block then runs for types 1 and 2 only and posts a quest-name notice, so 11 and 12 update
 * state without any message.
 */
using UnityEngine;
using System;

[System.Serializable]
public class CT_QuestShow : NetPacketClient
{
    /// <summary>
    /// Selects the branch in MsgUpdate. 11 and 12 share the data handling of 1 and 2 but skip the
    /// trailing notice block.
    /// </summary>
    public DATA_BYTE bType;
    /// <summary>
    /// Its layout depends on bType: a list of [quest id, quest type] nodes, five plain integers for
    /// the daily quest, or one or two result nodes.
    /// </summary>
    public DATA_MIXED_ARRAY quest_log;

    public CT_QuestShow(int id)
        : base(id)
    {
        bType = new DATA_BYTE(args);
        quest_log = new DATA_MIXED_ARRAY(args);
    }

    /// <summary>
    /// Names the reward codes 1 to 5; the result branch in MsgUpdate switches on the same codes as
    /// raw integers.
    /// </summary>
    [System.Serializable]
    public enum eRwType : int
    {
        CRYSTAL = 1,
        MANA = 2,
        SOUL = 3,
        FAME = 4,
        TOKEN = 5
    }

    //刪除主線任務
    public virtual void  delQuest(int id)
    {
        // Removes only the first entry whose m_iQuestID equals id and then stops. An id that is
        // not in the list leaves it unchanged.
        UnityScript.Lang.Array questList = main.g_PlayerProp.aMainQuest;
        stQuestMain p = null;
        for (int i = 0; i < questList.Count; i++)
        {
            p = questList[i] as stQuestMain;
            if (p.m_iQuestID == id)
            {
                questList.RemoveAt(i);
                break;
            }
        }
    }

    public override void  MsgUpdate()
    {
        cFormCommonTab tabNow = null;
        MudDataMixedArray questInfo = null;
        questInfo = (MudDataMixedArray)quest_log.Value;

        // Looked up once here because both the main and the daily branch push their outcome to
        // this form when it exists.
        cFormQuestList formQuestList = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormQuestList)) as cFormQuestList;
        if (bType.Value == 1 || bType.Value == 11)
        {
            if (main.g_PlayerProp != null)
            {
                UnityScript.Lang.Array questList = main.g_PlayerProp.aMainQuest;
                stQuestMain questMain = null, existing = null;
                int infoCount = questInfo.GetCount();
                int questCount = questList.Count;
                tabNow = null;
                // The on-screen tab is read only while cFormCommon is visible. Otherwise
                // currentTab stays null and the main-quest tab is not rebuilt at the end.
                bool isMainVisible = ((cGUIForm)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormCommon))).IsVisible();
                cFormCommon formMainTab = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormCommon)) as cFormCommon;
                cFormCommonTab currentTab = null;
                // Bounds each search to the entries present before this packet, so quests appended
                // during the loop are not searched by later nodes.
                int templen = questCount;
                bool isTabToRefresh = false;
                bool isQuestChanged = false;
                if (isMainVisible) currentTab = formMainTab.GetCurrentTab();
                tabNow = formMainTab.GetTab(eFormCommonTab.eTabQuestMain);
                // True only when the main-quest tab is the one currently shown.
                if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(tabNow, currentTab)) isTabToRefresh = true;

                int completeCount = 0;
                for (int i = 0; i < infoCount; i++)
                {
                    MudDataMixedArray questNode = questInfo.GetItem_MIXEDARRAY(i);
                    int qid = questNode.GetItem_INT(0);
                    int qType = questNode.GetItem_INT(1);
                    int j = 0;

                    // Types 0, 1 and 2 upsert: a matching entry takes the new type, or else a new
                    // stQuestMain is appended. Type 3 deletes, and any other type is ignored.
                    switch (qType)
                    {
                        case 1:
                        case 0:
                        case 2:
                            j = 0;
                            while (j < templen)
                            {
                                existing = questList[j] as stQuestMain;
                                if (existing != null && existing.m_iQuestID == qid) break;
                                j++;
                            }
                            // j reaches templen only when no existing entry matched qid.
                            if (j == templen)
                            {
                                questMain = new stQuestMain(qid, qType);
                                questList.Add(questMain);
                                isQuestChanged = true;
                            }
                            else
                            {
                                // A type change in place does not set isQuestChanged, so
                                // SortQuestWithID runs only when entries were added or removed.
                                existing.m_iQuestType = qType;
                            }
                            break;
                        case 3:                        
                            // delQuest can shorten questList, so templen is kept within the new
                            // count for later searches in this packet.
                            delQuest(qid);
                            templen = Math.Min(templen, questList.Count);
                            isQuestChanged = true;
                            break;
                    }
                }

                if (isQuestChanged)
                    main.g_PlayerProp.SortQuestWithID();

                // Counts type 1 entries over the whole merged list. For example, types [1, 0, 1]
                // give 2, so the caption gains the suffix "(2)".
                for (int i = 0; i < questList.Count; i++)
                {
                    stQuestMain quest = questList[i] as stQuestMain;
                    if (quest != null && quest.m_iQuestType == 1) completeCount++;
                }

                string caption = string.Empty;
                // A count of zero leaves the plain caption with no "(0)" suffix.
                if (completeCount == 0)
                    caption = main.g_StringTable.GetMessage("commontab_0007");
                else
                    caption = main.g_StringTable.GetMessage("commontab_0007") + "(" + completeCount.ToString() + ")";

                formMainTab.ChangeTabCaption(eFormCommonTab.eTabQuestMain, caption);

                // Only the visible tab is rebuilt; when hidden it keeps its old contents until it
                // is rebuilt elsewhere.
                if (isTabToRefresh)
                    ((cFormQuestCommMain)tabNow).RebuildInterface();

                if (formQuestList != null)
                    formQuestList.SetMain();
            }
        }
        else if (bType.Value == 2 || bType.Value == 12)
        {
            // In this branch the tab is rebuilt whenever cFormCommon exists, whether or not it is
            // visible, unlike the main-quest branch.
            cFormCommon formMainTab = (cFormCommon)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormCommon));
            if (formMainTab != null)
                tabNow = ((cFormCommon)formMainTab).GetTab(eFormCommonTab.eTabQuestDaily);

            questInfo = (MudDataMixedArray)quest_log.Value;

            cPlayerProp.stQuestDaily prop = main.g_PlayerProp.QuestDaily;
            // Items 0 to 4 of quest_log map one to one onto these QuestDaily fields.
            prop.m_iCompleteTime = questInfo.GetItem_INT(0);
            prop.m_iFreeReflash = questInfo.GetItem_INT(1);
            prop.m_iPrevStarNum = questInfo.GetItem_INT(2);
            prop.m_iQuestID = questInfo.GetItem_INT(3);
            prop.m_iQuestSchedule = questInfo.GetItem_INT(4);

            if (tabNow != null)
                ((cFormQuestCommDaily)tabNow).RebuildInterface();

            if (formQuestList != null)
                formQuestList.SetDaily(prop.m_iCompleteTime, prop.m_iQuestID, prop.m_iQuestSchedule);
        }
        else if (bType.Value == 3)
        {
            // A result count of 2 means [equipment GUID node, reward node] and a count of 1 means
            // a reward node only. Other counts show nothing.
            MudDataMixedArray getInfo = null;
            int rewardType = 0, rewardValue = 0;
            string content = null;
            string rewardInfo = null;
            cFormSysVIM vim = null;

            int resultCount = questInfo.GetCount();
            if (resultCount == 2)
            {
                getInfo = questInfo.GetItem_MIXEDARRAY(0);
                string guid = getInfo.GetItem_STRING(0);

                if (main.g_PlayerProp != null)
                {
                    cEquipItem equip = null;
                    int equipCount = main.g_PlayerProp.m_BackEquipList.Count;
                    // Linear search of the backpack list by GUID. The first match is shown in
                    // cFormEquipInfo, and no match shows nothing.
                    for (int i = 0; i < equipCount; i++)
                    {
                        equip = main.g_PlayerProp.m_BackEquipList[i] as cEquipItem;
                        if (equip != null && equip.m_strGUID == guid)
                        {
                            cFormEquipInfo equipInfo = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormEquipInfo)) as cFormEquipInfo;
                            equipInfo.ShowInfo(equip, 0);
                            break;
                        }
                    }
                }

                getInfo = questInfo.GetItem_MIXEDARRAY(1);
                rewardType = getInfo.GetItem_INT(0);
                rewardValue = getInfo.GetItem_INT(1);
                // Codes 1 to 5 pick a label. Any other code leaves rewardInfo null, and the
                // concatenation treats null as empty, so content is just the number. For example,
                // code 2 with value 500 gives the "13201003" label followed by "500".
                switch (rewardType)
                {
                    case 1:
                        rewardInfo = main.g_StringTable.GetString("13201002");
                        break;
                    case 2:
                        rewardInfo = main.g_StringTable.GetString("13201003");
                        break;
                    case 3:

                        rewardInfo = main.g_StringTable.GetString("13201005");
                        break;
                    case 4:
                        rewardInfo = main.g_StringTable.GetString("13201004");
                        break;
                    case 5:
                        rewardInfo = main.g_StringTable.GetString("13201007");
                        break;
                }

                content = rewardInfo + rewardValue;

                vim = (cFormSysVIM)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormSysVIM));

                // Returning here skips nothing else, because the notice block below runs only for
                // types 1 and 2.
                if (vim == null) return;

                vim.Parse(content);
            }
            else if (resultCount == 1)
            {
                getInfo = questInfo.GetItem_MIXEDARRAY(0);
                rewardType = getInfo.GetItem_INT(0);
                rewardValue = getInfo.GetItem_INT(1);
                switch (rewardType)
                {
                    case 1:
                        rewardInfo = main.g_StringTable.GetString("13201002");
                        break;
                    case 2:
                        rewardInfo = main.g_StringTable.GetString("13201003");
                        break;
                    case 3:

                        rewardInfo = main.g_StringTable.GetString("13201005");
                        break;
                    case 4:
                        rewardInfo = main.g_StringTable.GetString("13201004");
                        break;
                    case 5:
                        rewardInfo = main.g_StringTable.GetString("13201007");
                        break;
                }

                content = rewardInfo + rewardValue;
                vim = (cFormSysVIM)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormSysVIM));
                if (vim == null) return;
                vim.Parse(content);
            }

        }
        //VIM 訊息
        if (bType.Value == 1 || bType.Value == 2)
        {
            // Runs after the branches above, only for types 1 and 2. It stops when no system
            // message form exists.
            cGUIForm vim = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormSysVIM));
            if (vim == null) return;
            int questID;
            string s = null;
            int m = 0;
            string questName = null;
            if (bType.Value == 1)
            {
                // For type 1 a notice appears only when the packet held exactly one node whose
                // type is 1. Both the message template and the localized quest name must be
                // non-empty, and the name fills the first format placeholder.
                if (questInfo.GetCount() == 1)
                {
                    MudDataMixedArray getInfo = questInfo.GetItem_MIXEDARRAY(0);
                    questID = getInfo.GetItem_INT(0);
                    m = getInfo.GetItem_INT(1);
                    if (m == 1)
                    {
                        s = main.g_StringTable.GetMessage("questinfo_0001");
                        questName = main.g_StringTable.GetString(questID.ToString(), "quest_name");
                        if (!String.IsNullOrEmpty(questName) && !String.IsNullOrEmpty(s))
                        {
                            s = String.Format(s, questName);
                            ((cFormSysVIM)vim).Parse(s);
                        }
                    }
                }
            }
            else
            {
                // Reads the quest id and schedule from items 3 and 4 of the daily layout. The
                // notice appears only when the schedule is 0.
                questID = questInfo.GetItem_INT(3);
                s = main.g_StringTable.GetMessage("questinfo_0002");
                m = questInfo.GetItem_INT(4);
                if (m == 0)
                {
                    questName = main.g_StringTable.GetString(questID.ToString(), "quest_name");
                    if (!String.IsNullOrEmpty(questName) && !String.IsNullOrEmpty(s))
                    {
                        s = String.Format(s, questName);
                        ((cFormSysVIM)vim).Parse(s);
                    }
                }
            }
        }
    }
}
