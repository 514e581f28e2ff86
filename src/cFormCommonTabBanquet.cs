/*
 * Runs a banquet tab that shows three randomly chosen option slots and a reward, and talks to the
 * server with text commands of the form "banquet N ...". OnNewComponent binds the GUI parts by ID
 * and tag, OnReady fills each of the three cRandomSystem spinners with ten candidate icons and
 * names, and OnUpdate advances them while the tab is visible. Server replies come back through
 * SetData, ReFresh, Reset and ForceReset. Those update the remaining and forced counts, the slot
 * options and the stored reward. m_bFirst decides whether SetData paints results at once or
 * animates them, in which case the reward appears only when slot three's spin ends in OnRandonEnd.
 */
using System;
using System.Runtime.CompilerServices;
using Boo.Lang.Runtime;
using static TcpSocket;
using UnityEngine;
[Serializable]
public class cFormCommonTabBanquet : cFormCommonTab
{
    public cGUIPanel m_PanelTitle;

    public cGUIPanel m_PanelCaption;

    /// <summary>
    /// Slot widgets in m_LblTitle, m_PanelIcon, m_LblName and m_Btn are indexed by component tag
    /// 0–2, one entry per option slot.
    /// </summary>
    public cGUILabel[] m_LblTitle;

    public cGUIPanel[] m_PanelIcon;

    public cGUILabel[] m_LblName;

    public cGUIButton[] m_Btn;

    /// <summary>
    /// Entries 0 and 1 hold static captions, entry 2 shows the remaining count as "n/4" and entry 3
    /// shows the reward text.
    /// </summary>
    public cGUILabel[] m_LblInfo;

    public cGUIButton m_BtnStart;

    public cGUILayout m_Layour;

    public cRandomSystem m_RandomSystem1;

    public cRandomSystem m_RandomSystem2;

    public cRandomSystem m_RandomSystem3;

    /// <summary>
    /// When true, the next SetData paints results directly without spinning; OnShow sets it and
    /// SetData and OnStartBtn clear it.
    /// </summary>
    public bool m_bFirst;

    /// <summary>
    /// Ensures the opening "banquet 1 0" request is sent only on the first OnShow of this instance.
    /// </summary>
    public bool m_bBanquetOpened;

    /// <summary>
    /// Number of forced starts already used; the next forced start costs 10 * (m_iForceTimes + 1)
    /// gold.
    /// </summary>
    public int m_iForceTimes;

    public int m_ilastTimes;

    /// <summary>
    /// Reward id: 0 means none, above 89,900,000 it is a glossary entry, otherwise an equipment id.
    /// </summary>
    public int m_iReward;

    public int m_iRewardAmount;

    /// <summary>
    /// Slot number 1–3 that is waiting to be refreshed, or -1 while no refresh button has been
    /// pressed yet.
    /// </summary>
    public int whichBtn;

    /// <summary>
    /// Array sizes fix the valid tags: 0–2 for slot widgets and 0–3 for info labels, so a larger
    /// m_iTag would throw in OnNewComponent.
    /// </summary>
    public cFormCommonTabBanquet()
    {
        m_LblTitle = new cGUILabel[3];
        m_PanelIcon = new cGUIPanel[3];
        m_LblName = new cGUILabel[3];
        m_Btn = new cGUIButton[3];
        m_LblInfo = new cGUILabel[4];
        m_RandomSystem1 = new cRandomSystem();
        m_RandomSystem2 = new cRandomSystem();
        m_RandomSystem3 = new cRandomSystem();
        m_bFirst = true;
        whichBtn = -1;
    }

    /// <summary>
    /// Called once per created GUI component; tagged IDs store the component at its m_iTag, and the
    /// buttons get their click handlers here.
    /// </summary>
    public override void OnNewComponent(cGUIBase obj)
    {
        switch (obj.m_ID)
        {
            case "lbTitle":
                m_PanelTitle = obj as cGUIPanel;
                break;
            case "lbCaption":
                m_PanelCaption = obj as cGUIPanel;
                break;
            case "TitleLbl":
                m_LblTitle[obj.m_iTag] = obj as cGUILabel;
                break;
            case "Icon":
                m_PanelIcon[obj.m_iTag] = obj as cGUIPanel;
                break;
            case "NameLbl":
                m_LblName[obj.m_iTag] = obj as cGUILabel;
                break;
            case "Btn":
                m_Btn[obj.m_iTag] = obj as cGUIButton;
                m_Btn[obj.m_iTag].m_OnMouseClick = OnFreshBtn;
                break;
            case "InfoLbl":
                m_LblInfo[obj.m_iTag] = obj as cGUILabel;
                break;
            case "StartBtn":
                m_BtnStart = obj as cGUIButton;
                m_BtnStart.m_OnMouseClick = OnStartBtn;
                break;
            case "layoutInfo":
                m_Layour = obj as cGUILayout;
                break;
        }
    }

    public override void OnReady()
    {
        // Slot 1 reads rows 11203001–11203010, slot 2 reads 11202001–11202010 and slot 3 reads
        // 11201001–11201010. With i = 1, slot 1 uses row 11203001.
        for (int i = 1; i <= 10; i= (i + 1))
        {
            int num;
            if (m_RandomSystem1 != null)
            {
                num = (11203000 + i);
                m_RandomSystem1.AddIcon(main.g_StringTable.GetString(num.ToString(), "option_icon"));
                m_RandomSystem1.AddString(main.g_StringTable.GetString(num.ToString(), "option_name"));
            }
            if (m_RandomSystem2 != null)
            {
                num = (11202000 + i);
                m_RandomSystem2.AddIcon(main.g_StringTable.GetString(num.ToString(), "option_icon"));
                m_RandomSystem2.AddString(main.g_StringTable.GetString(num.ToString(), "option_name"));
            }
            if (m_RandomSystem3 != null)
            {
                num = (11201000 + i);
                m_RandomSystem3.AddIcon(main.g_StringTable.GetString(num.ToString(), "option_icon"));
                m_RandomSystem3.AddString(main.g_StringTable.GetString(num.ToString(), "option_name"));
            }
        }
    }

    /// <summary>
    /// Needs every component bound first; info labels 2 and 3 are filled later by SetLastTimes and
    /// SetReward instead.
    /// </summary>
    public override void OnLanguage()
    {
        m_PanelTitle.SetCaption(main.g_StringTable.GetMessage("UIBanquetTitle_0001"));
        m_PanelCaption.SetCaption(main.g_StringTable.GetMessage("UIBanquetTitle_0002"));
        m_LblTitle[0].SetCaption(main.g_StringTable.GetMessage("UIBanquetSubtitle_0001"));
        m_LblTitle[1].SetCaption(main.g_StringTable.GetMessage("UIBanquetSubtitle_0002"));
        m_LblTitle[2].SetCaption(main.g_StringTable.GetMessage("UIBanquetSubtitle_0003"));
        m_Btn[0].SetCaption(main.g_StringTable.GetMessage("UIBanquetBtn_0001"));
        m_Btn[1].SetCaption(main.g_StringTable.GetMessage("UIBanquetBtn_0001"));
        m_Btn[2].SetCaption(main.g_StringTable.GetMessage("UIBanquetBtn_0001"));
        m_BtnStart.SetCaption(main.g_StringTable.GetMessage("UIBanquetBtn_0002"));
        m_LblInfo[0].SetCaption(main.g_StringTable.GetMessage("UIBanquetLabel_0001"));
        m_LblInfo[1].SetCaption(main.g_StringTable.GetMessage("UIBanquetLabel_0002"));
        // Cleared before parsing so repeated language changes replace the text rather than append
        // to it.
        m_Layour.ClearAll();
        m_Layour.ParseMsg(main.g_StringTable.GetMessage("UIBanquetText_0002"));
    }

    /// <summary>
    /// Spinners only advance while the tab is visible, so a hidden tab pauses any running spin and
    /// its end callback.
    /// </summary>
    public override void OnUpdate(bool bVisible)
    {
        if (!bVisible)
        {
            return;
        }
        if (m_RandomSystem1 != null)
        {
            m_RandomSystem1.Update();
        }
        if (m_RandomSystem2 != null)
        {
            m_RandomSystem2.Update();
        }
        if (m_RandomSystem3 != null)
        {
            m_RandomSystem3.Update();
        }
    }

    /// <summary>
    /// A refresh needs at least 5,000 crystals; with less, AskLevy is called instead and nothing is
    /// sent.
    /// </summary>
    public virtual void OnFreshBtn(cGUIBase obj)
    {
        if (main.g_PlayerProp.iResCrystal < 5_000)
        {
            main.g_PlayerProp.AskLevy();
        }
        else
        {
            // If the current reward is equipment of quality 2 or higher, the player confirms
            // through cFormMultiUse before losing it. An id of exactly 89,900,000 skips this
            // check.
            if ((m_iReward < 89_900_000) && (main.g_StringTable.GetInt(m_iReward.ToString(), "quality") >= 2))
            {
                cFormMultiUse cFormMultiUse = main.g_DesktopGame.GetForm(typeof(cFormMultiUse)) as cFormMultiUse;
                if (cFormMultiUse != null)
                {
                    // Button tags 0–2 map to server slot numbers 1–3; a click on tag 1 later sends
                    // "banquet 2 2".
                    whichBtn = (obj.m_iTag + 1);
                    cFormMultiUse.m_OnSelected = OnEnsureFresh;
                    cFormMultiUse.SetContent(string.Empty, main.g_StringTable.GetMessage("UIBanquetText_0006"));
                    cFormMultiUse.Popup();
                }
                return;
            }
            whichBtn = (obj.m_iTag + 1);
            OnEnsureFresh(0);
        }
    }

    /// <summary>
    /// Popup callback and direct call share this path: index 0 sends the refresh and any other
    /// index cancels. whichBtn is kept after sending.
    /// </summary>
    public virtual void OnEnsureFresh(int index)
    {
        if (index != 0)
        {
            return;
        }
        if (whichBtn != -1)
        {
            string dataD = RuntimeServices.op_Addition("banquet 2 ", whichBtn.ToString());
            MudServerMgr.SInput.SendData(dataD);
        }
    }

    /// <summary>
    /// Clearing m_bFirst makes the reply to this start spin the slots instead of painting them.
    /// </summary>
    public virtual void OnStartBtn(cGUIBase obj)
    {
        m_bFirst = false;
        if (m_ilastTimes > 0)
        {
            MudServerMgr.SInput.SendData("banquet 3 0");
        }
        else
        {
            cFormSysVIM cFormSysVIM = main.g_DesktopGame.GetForm(typeof(cFormSysVIM)) as cFormSysVIM;
            // VIP rows are 13301000 plus the VIP level, so level 3 reads row 13301003. A positive
            // "vip_divine" permits paid forced starts.
            int num = (13301000 + main.g_PlayerProp.iVIPLevel);
            int num2 = main.g_StringTable.GetInt(num.ToString(), "vip_divine");
            int num3;
            string str2;
            if (num2 > 0)
            {
                // The cost grows by 10 per forced start already used: with m_iForceTimes = 2 it is
                // 30 gold.
                num3 = (10 * (m_iForceTimes + 1));
                str2 = string.Empty;
                if (main.g_PlayerProp.iResGold < num3)
                {
                    if (cFormSysVIM == null)
                    {
                        return;
                    }
                    // Without enough gold, or in the else branch below without VIP permission, a
                    // fixed string row is handed to cFormSysVIM.Parse and nothing is sent.
                    str2 = main.g_StringTable.GetString("12701003");
                    cFormSysVIM.Parse(str2);
                }
                else
                {
                    str2 = string.Format(main.g_StringTable.GetMessage("UIBanquetText_0005"), num3);
                    cFormMultiUse cFormMultiUse = main.g_DesktopGame.GetForm(typeof(cFormMultiUse)) as cFormMultiUse;
                    cFormMultiUse.m_OnSelected = OnSureForceStart;
                    cFormMultiUse.SetContent(string.Empty, str2);
                    cFormMultiUse.Popup();
                }
            }
            else
            {
                if (cFormSysVIM == null)
                {
                    return;
                }
                str2 = main.g_StringTable.GetString("12701040");
                cFormSysVIM.Parse(str2);
            }
        }
    }

    /// <summary>
    /// Confirmation callback for a paid start; only selection index 0 sends the forced start.
    /// </summary>
    public virtual void OnSureForceStart(int index)
    {
        if (index == 0)
        {
            MudServerMgr.SInput.SendData("banquet 3 1");
        }
    }

    public override void OnShow(cFormCommon pFormCommon)
    {
        if (!m_bBanquetOpened)
        {
            MudServerMgr.SInput.SendData("banquet 1 0");
            m_bBanquetOpened = true;
        }
        // Forces the next SetData reply to paint results without spinning.
        m_bFirst = true;
        // Both tabs are added only at player level 60 or above, and then the banquet tab is made
        // current.
        if (main.g_PlayerProp.iLevel >= 60)
        {
            pFormCommon.AddTab(eFormCommonTab.eTabBanquet);
        }
        if (main.g_PlayerProp.iLevel >= 60)
        {
            pFormCommon.AddTab(eFormCommonTab.eTabHeroWeapon);
        }
        pFormCommon.SetCurrentTab(eFormCommonTab.eTabBanquet);
    }

    /// <summary>
    /// The caption is built from m_ilastTimes, while iTimes picks the colour and start button text.
    /// Callers pass m_ilastTimes, so both agree; 3 remaining shows "3/4".
    /// </summary>
    public virtual void SetLastTimes(int iTimes)
    {
        string iCaption = RuntimeServices.op_Addition(m_ilastTimes.ToString(), "/4");
        m_LblInfo[2].SetCaption(iCaption);
        if (iTimes > 0)
        {
            m_LblInfo[2].SetTextColor(cGUIDesktop.g_GUIColor["90701009"]);
            m_BtnStart.SetCaption(main.g_StringTable.GetMessage("UIBanquetBtn_0002"));
        }
        else
        {
            m_LblInfo[2].SetTextColor(cGUIDesktop.g_GUIColor["90701005"]);
            m_BtnStart.SetCaption(main.g_StringTable.GetMessage("UIBanquetBtn_0003"));
        }
    }

    /// <summary>
    /// Reads item 0 as remaining times, item 1 as forced count, item 2 as a nested array whose
    /// entries 1–3 are the slot options, item 3 as reward id and item 4 as amount.
    /// </summary>
    public virtual void SetData(MudDataMixedArray mixArray)
    {
        int value = mixArray.GetItem_INT(0);
        m_ilastTimes = value;
        SetLastTimes(m_ilastTimes);
        value = mixArray.GetItem_INT(1);
        m_iForceTimes = value;
        MudDataMixedArray options = mixArray.GetItem_MIXEDARRAY(2);
        int firstOption = options.GetItem_INT(1);
        string iDesc;
        if (m_bFirst)
        {
            iDesc = main.g_StringTable.GetString(firstOption.ToString(), "option_icon");
            // Direct painting prefixes the texture folder path, but StartRandom receives the bare
            // icon name, as OnReady does.
            iDesc = RuntimeServices.op_Addition("Assets/Resources/Interface/Texture/", iDesc);
            m_PanelIcon[0].SetIcon(iDesc);
            iDesc = main.g_StringTable.GetString(firstOption.ToString(), "option_name");
            m_LblName[0].SetCaption(iDesc);
        }
        else if (m_RandomSystem1 != null)
        {
            string icon = main.g_StringTable.GetString(firstOption.ToString(), "option_icon");
            string name = main.g_StringTable.GetString(firstOption.ToString(), "option_name");
            m_RandomSystem1.StartRandom(m_PanelIcon[0], m_LblName[0], icon, name);
        }
        value = options.GetItem_INT(2);
        if (m_bFirst)
        {
            iDesc = main.g_StringTable.GetString(value.ToString(), "option_icon");
            iDesc = RuntimeServices.op_Addition("Assets/Resources/Interface/Texture/", iDesc);
            m_PanelIcon[1].SetIcon(iDesc);
            iDesc = main.g_StringTable.GetString(value.ToString(), "option_name");
            m_LblName[1].SetCaption(iDesc);
        }
        else if (m_RandomSystem2 != null)
        {
            string icon = main.g_StringTable.GetString(value.ToString(), "option_icon");
            string name = main.g_StringTable.GetString(value.ToString(), "option_name");
            m_RandomSystem2.StartRandom(m_PanelIcon[1], m_LblName[1], icon, name);
        }
        int thirdOption = options.GetItem_INT(3);
        int reward = mixArray.GetItem_INT(3);
        int amount = mixArray.GetItem_INT(4);
        // When animating, only slot 3 passes OnRandonEnd, so the reward is stored, the label is
        // blanked, and SetReward waits for that spin to finish.
        if (!m_bFirst)
        {
            if (m_RandomSystem3 != null)
            {
                string icon = main.g_StringTable.GetString(thirdOption.ToString(), "option_icon");
                string name = main.g_StringTable.GetString(thirdOption.ToString(), "option_name");
                m_RandomSystem3.StartRandom(m_PanelIcon[2], m_LblName[2], icon, name, OnRandonEnd);
            }
            m_iReward = reward;
            m_iRewardAmount = amount;
            m_LblInfo[3].SetCaption(string.Empty);
            return;
        }
        iDesc = main.g_StringTable.GetString(thirdOption.ToString(), "option_icon");
        iDesc = RuntimeServices.op_Addition("Assets/Resources/Interface/Texture/", iDesc);
        m_PanelIcon[2].SetIcon(iDesc);
        iDesc = main.g_StringTable.GetString(thirdOption.ToString(), "option_name");
        m_LblName[2].SetCaption(iDesc);
        // First-display path: the reward is shown at once and m_bFirst is cleared so later replies
        // animate.
        SetReward(reward, amount);
        m_bFirst = false;
    }

    /// <summary>
    /// Single-slot refresh reply: item 0 is the slot number 1–3, item 1 the new option, items 2 and
    /// 3 the reward and amount. Any other slot number starts no spin, but the reward is still
    /// stored and the label blanked.
    /// </summary>
    public virtual void ReFresh(MudDataMixedArray mixArray)
    {
        int slot = mixArray.GetItem_INT(0);
        int option = mixArray.GetItem_INT(1);
        cRandomSystem randomSystem = null;
        int num = slot - 1;
        if (num == 0)
        {
            randomSystem = m_RandomSystem1;
        }
        else if (num == 1)
        {
            randomSystem = m_RandomSystem2;
        }
        else if (num == 2)
        {
            randomSystem = m_RandomSystem3;
        }
        if (randomSystem != null)
        {
            string icon = main.g_StringTable.GetString(option.ToString(), "option_icon");
            string name = main.g_StringTable.GetString(option.ToString(), "option_name");
            int index = slot - 1;
            randomSystem.StartRandom(m_PanelIcon[index], m_LblName[index], icon, name, OnRandonEnd);
        }
        int reward = mixArray.GetItem_INT(2);
        int amount = mixArray.GetItem_INT(3);
        m_iReward = reward;
        m_iRewardAmount = amount;
        m_LblInfo[3].SetCaption(string.Empty);
    }

    /// <summary>
    /// End-of-spin callback; on completion it enables the start button and shows the reward stored
    /// by SetData or ReFresh.
    /// </summary>
    public virtual void OnRandonEnd(bool bEnd)
    {
        if (bEnd)
        {
            m_BtnStart.SetEnabled(true);
            SetReward(m_iReward, m_iRewardAmount);
        }
    }

    /// <summary>
    /// The amount is appended after a space only when positive, e.g. " 5". Equipment rewards are
    /// coloured by the quality colour of a new cEquipItem built from the id.
    /// </summary>
    public virtual void SetReward(int iReward, int iAmount)
    {
        if (iReward == 0)
        {
            m_LblInfo[3].SetCaption(main.g_StringTable.GetMessage("UIBanquetText_0001"));
            m_LblInfo[3].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
        }
        else
        {
            string text = string.Empty;
            if (iReward > 89_900_000)
            {
                text = main.g_StringTable.GetString(iReward.ToString(), "glossary_name");
                if (iAmount > 0)
                {
                    text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(text, " "), iAmount.ToString());
                }
                m_LblInfo[3].SetCaption(text);
                m_LblInfo[3].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
            }
            else
            {
                text = main.g_StringTable.GetString(iReward.ToString(), "equip_name");
                if (iAmount > 0)
                {
                    text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(text, " "), iAmount.ToString());
                }
                m_LblInfo[3].SetCaption(text);
                cEquipItem cEquipItem = new cEquipItem(iReward);
                m_LblInfo[3].SetTextColor(cGUIDesktop.g_GUIColor[cEquipItem.GetQualityColor()]);
            }
        }
    }

    /// <summary>
    /// Server update of remaining free starts; it refreshes the "n/4" label and the start button
    /// text.
    /// </summary>
    public virtual void Reset(MudDataMixedArray mixArray)
    {
        int times = mixArray.GetItem_INT(0);
        m_ilastTimes = times;
        SetLastTimes(m_ilastTimes);
    }

    /// <summary>
    /// Stores the new forced count, which sets the price of the next forced start in OnStartBtn.
    /// </summary>
    public virtual void ForceReset(MudDataMixedArray mixArray)
    {
        int times = mixArray.GetItem_INT(0);
        m_iForceTimes = times;
    }
}
