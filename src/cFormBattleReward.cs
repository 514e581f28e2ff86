/*
 * Shows the end-of-battle screen with the rank, both sides' losses, the rewards and the buttons
 * for what the player does next. The data comes in through one of two entry points. OnServerData
 * handles an ordinary battle and SetFastBattle handles the repeat-attack variant. Both call
 * SetRank, which sets m_iRusult and the rank and title icons, and SetAwardInfo, which fills the
 * reward widgets and queues quest notices that OnShow later prints. OnShow records the rest layout
 * of the rank and title panels and starts a three-phase animation that OnUpdate advances each
 * frame; OnHide puts the layout back. The button handlers send text commands to the server or hand
 * off to other forms.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class cFormBattleReward : cGUIForm
{
    /// <summary>
    /// Animation phases in order: OnShow enters eRankAni, OnUpdate moves on to eTitleAni, then
    /// eTitleEnd, then back to eNone. OnHide also forces eNone.
    /// </summary>
    [System.Serializable]
    public enum eAnimationState
    {
        eNone,
        eRankAni,
        eTitleAni,
        eTitleEnd
    }

    public int m_iRank;

    public int m_iAtkerLost;

    public int m_iDeferLost;

    public string m_szWiner;

    /// <summary>
    /// Outcome code set only by SetRank: 0 when the rank is 3 or more, 1 when the rank is exactly
    /// 1, and 2 otherwise. OnServerData, OnShow and LoadEnd branch on it.
    /// </summary>
    public int m_iRusult;

    /// <summary>
    /// Looping effect sound started in OnShow. OnHide destroys it and clears this reference.
    /// </summary>
    public c3DSound m_sound;

    /// <summary>
    /// Each animation phase ends when m_fRankAnimationTimePass reaches this value. Each phase
    /// starts the timer at 1, so a phase lasts 0.25 seconds of unscaled time.
    /// </summary>
    [System.NonSerialized]
    public static float m_fRankAnimationNeedTime = 1.25f;

    [System.NonSerialized]
    public static float m_fRankScaleSize = 3f;

    /// <summary>
    /// Animation clock, in seconds, for the current phase. It is reset to 1 at every phase start
    /// and clamped to m_fRankAnimationNeedTime.
    /// </summary>
    public float m_fRankAnimationTimePass;

    /// <summary>
    /// Rest centre and size of m_pRank, recorded in OnShow before any animation changes the rect.
    /// The scaling centres on it and OnHide rebuilds the rect from it.
    /// </summary>
    public Vector2 m_fRankCenter;

    public Vector2 m_fRankSize;

    /// <summary>
    /// Same rest centre and size as the rank fields above, but for the title panel.
    /// </summary>
    public Vector2 m_fRankTitleCenter;

    public Vector2 m_fRankTitleSize;

    /// <summary>
    /// One-shot server command sent by OnShow and then set to null. It is sent only when the
    /// cFormSysVIM form exists.
    /// </summary>
    public string m_szOnShowString;

    /// <summary>
    /// One-shot server command sent by OnHide and then set to null.
    /// </summary>
    public string m_szOnHideString;

    public eAnimationState m_AnimationState;

    public cGUILayout m_pLayoutItem;

    public cGUILabel m_pLblAtkerLost;

    public cGUILabel m_pLblDeferLost;

    public cGUILabel m_pLblReward;

    public cGUILayout m_pInfoReward;

    public cGUIPanel m_pPanalTitle;

    public cGUIPanel m_pPanalItem;

    public cGUIPanel m_pPanalItemBig;

    public cGUIPanel m_pRank;

    public cGUIButton m_pBtnExit;

    public cGUIButton m_pBtnRepeat;

    public cGUILabel m_pLblAtkerLostTitle;

    public cGUILabel m_pLblDeferLostTitle;

    public bool m_bArena;

    public int m_iQuest1;

    public int m_iQuest2;

    /// <summary>
    /// Holds cShowQuest entries queued by SetAwardInfo for reward pairs whose value is -1 or -2.
    /// OnShow turns them into text for cFormSysVIM.
    /// </summary>
    public Array m_QueueList;

    public cGUILayout m_pRankInfo;

    public cGUIButton m_repeatATK;

    public cGUIButton m_exitBTN;

    public cGUIButton m_Info;

    public cGUILabel m_Token;

    public cGUILabel m_Limit;

    /// <summary>
    /// Value from SetFastBattle that OnTroopClick checks: -2 or 0 takes the paid path, any other
    /// value sends the plain repeat command. OnServerData sets it to 1.
    /// </summary>
    public int m_iLessTime;

    /// <summary>
    /// The queue must exist before SetAwardInfo or OnShow touch it.
    /// </summary>
    public cFormBattleReward()
    {
        m_AnimationState = eAnimationState.eNone;
        m_QueueList = new Array();
    }

    /// <summary>
    /// Binds each child widget to its field by exact, case-sensitive ID, so "Rank"/"rank" and
    /// "info"/"Info" go to different fields. The `as` casts leave a field null when the widget's
    /// type does not match. The click handlers on the five buttons are wired here.
    /// </summary>
    public override void OnNewComponent(cGUIBase obj)
    {
        string text = obj.m_ID;
        if (text == "exit")
        {
            m_pBtnExit = (obj as cGUIButton);
            m_pBtnExit.m_OnMouseClick = OnBtnExit;
        }
        else if (text == "repeat")
        {
            m_pBtnRepeat = (obj as cGUIButton);
            m_pBtnRepeat.m_OnMouseClick = OnBtnRepeat;
        }
        else if (text == "item")
        {
            m_pLayoutItem = (obj as cGUILayout);
        }
        else if (text == "atkerlost0")
        {
            m_pLblAtkerLostTitle = (obj as cGUILabel);
        }
        else if (text == "atkerlost1")
        {
            m_pLblAtkerLost = (obj as cGUILabel);
        }
        else if (text == "deferlost0")
        {
            m_pLblDeferLostTitle = (obj as cGUILabel);
        }
        else if (text == "deferlost1")
        {
            m_pLblDeferLost = (obj as cGUILabel);
        }
        else if (text == "rewardtitle")
        {
            m_pLblReward = (obj as cGUILabel);
        }
        else if (text == "info")
        {
            m_pInfoReward = (obj as cGUILayout);
        }
        else if (text == "Rank")
        {
            m_pRankInfo = (obj as cGUILayout);
        }
        else if (text == "icon")
        {
            m_pPanalItem = (obj as cGUIPanel);
        }
        else if (text == "title")
        {
            m_pPanalTitle = (obj as cGUIPanel);
        }
        else if (text == "rank")
        {
            m_pRank = (obj as cGUIPanel);
        }
        else if (text == "itembig")
        {
            m_pPanalItemBig = (obj as cGUIPanel);
        }
        else if (text == "repeatATK")
        {
            m_repeatATK = (obj as cGUIButton);
            m_repeatATK.m_OnMouseClick = OnRepeatATK;
        }
        else if (text == "exitBTN")
        {
            m_exitBTN = (obj as cGUIButton);
            m_exitBTN.m_OnMouseClick = OnBtnIconExit;
        }
        else if (text == "Info")
        {
            m_Info = (obj as cGUIButton);
            m_Info.m_OnMouseClick = OnInfoClick;
        }
        else if (text == "Token")
        {
            m_Token = (obj as cGUILabel);
        }
        else if (text == "Limit")
        {
            m_Limit = (obj as cGUILabel);
        }
    }

    /// <summary>
    /// Runs after the children are bound, so every field used here and in OnLanguage must have been
    /// found by OnNewComponent.
    /// </summary>
    public override void OnReady()
    {
        m_pLayoutItem.m_bAlignToCenter = false;
        // The repeat-attack and Info buttons take the exact rects of the exit and repeat buttons.
        // The normal and fast-battle button sets then share the same spots, and SetFastBattle and
        // OnServerData swap them by showing one pair and hiding the other.
        m_repeatATK.m_Rect = m_pBtnExit.m_Rect;
        m_Info.m_Rect = m_pBtnRepeat.m_Rect;
        OnLanguage();
    }

    /// <summary>
    /// Sets captions and text colours from the string table and the colour table. Captions on
    /// m_Token and m_Limit are set elsewhere.
    /// </summary>
    public override void OnLanguage()
    {
        m_pBtnExit.SetCaption(main.g_StringTable.GetMessage("battlereward_0001"));
        m_pBtnExit.SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
        m_pBtnRepeat.SetCaption(main.g_StringTable.GetMessage("battlereward_0002"));
        m_pBtnRepeat.SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
        m_pLblAtkerLostTitle.SetCaption(main.g_StringTable.GetMessage("battlereward_0003"));
        m_pLblAtkerLostTitle.SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
        m_pLblDeferLostTitle.SetCaption(main.g_StringTable.GetMessage("battlereward_0004"));
        m_pLblDeferLostTitle.SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
        m_pLblReward.SetCaption(main.g_StringTable.GetMessage("battlereward_0009"));
        m_pLblReward.SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
        m_repeatATK.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
        m_Info.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
        m_repeatATK.SetCaption(main.g_StringTable.GetMessage("battlereward_0021"));
        m_Info.SetCaption(main.g_StringTable.GetMessage("battlereward_0020"));
    }

    /// <summary>
    /// Fills the screen after a normal battle. SetRank runs first because it sets m_iRusult, which
    /// picks the winner ID below.
    /// </summary>
    public virtual void OnServerData(cBattleFlowInitInfo Info)
    {
        SetRank((int)Info.iRank);
        m_iAtkerLost = (int)Info.iAtkerLost;
        m_iDeferLost = (int)Info.iDeferLost;
        m_pLblAtkerLost.SetCaption(m_iAtkerLost.ToString());
        m_pLblDeferLost.SetCaption(m_iDeferLost.ToString());
        // Outcome 2 matches neither branch, so m_szWiner keeps whatever value it held before.
        if (m_iRusult == 0)
        {
            m_szWiner = Info.szAtkerID;
        }
        else if (m_iRusult == 1)
        {
            m_szWiner = Info.szDeferID;
        }
        // Clears the previous rewards and hides the item panels. SetAwardInfo shows them again
        // only for the entries it displays.
        m_pInfoReward.ClearAll();
        m_pLayoutItem.ClearAll();
        m_pLayoutItem.SetVisible(false);
        m_pPanalItem.SetVisible(false);
        m_pPanalItemBig.SetVisible(false);
        // Shows the normal exit and repeat buttons and hides the fast-battle set that shares their
        // rects.
        m_pBtnRepeat.Show();
        m_pBtnExit.Show();
        m_exitBTN.Hide();
        m_repeatATK.Hide();
        m_Info.Hide();
        // Sets m_iLessTime to 1, so OnTroopClick would take the plain repeat path.
        m_iLessTime = 1;
        m_Token.SetCaption(string.Empty);
        m_Limit.SetCaption(string.Empty);
        // The double negative is an equality test: rewards are listed only when the local player
        // is the attacker.
        if (!(Info.szAtkerID != main.g_PlayerProp.PlayerName))
        {
            int[] aRewardInfo = Info.RewardInfo.aRewardInfo;
            SetAwardInfo(aRewardInfo);
        }
    }

    /// <summary>
    /// Fills the screen for the repeat-attack flow. It uses the same rank and reward steps as
    /// OnServerData but shows the fast-battle buttons, and it stores the counter that decides how
    /// OnTroopClick proceeds.
    /// </summary>
    public virtual void SetFastBattle(int[] RewardInfo, int atk, int defer, int iRank, int lesstime)
    {
        SetRank(iRank);
        m_pLblAtkerLost.SetCaption(atk.ToString());
        m_pLblDeferLost.SetCaption(defer.ToString());
        m_pInfoReward.ClearAll();
        m_pLayoutItem.ClearAll();
        m_pLayoutItem.SetVisible(false);
        m_pPanalItem.SetVisible(false);
        m_pPanalItemBig.SetVisible(false);
        SetAwardInfo(RewardInfo);
        m_Info.Show();
        m_pBtnRepeat.Hide();
        m_pBtnExit.Hide();
        m_exitBTN.Show();
        m_repeatATK.Show();
        m_Token.SetCaption(string.Empty);
        m_iLessTime = lesstime;
        // The default caption is used for every counter except -2, which gets its own caption. The
        // `>= 0` branch sets the same caption as the default.
        m_repeatATK.SetCaption(main.g_StringTable.GetMessage("battlereward_0021"));
        if (lesstime == -2)
        {
            m_repeatATK.SetCaption(main.g_StringTable.GetMessage("battlereward_0026"));
        }
        else if (lesstime >= 0)
        {
            m_repeatATK.SetCaption(main.g_StringTable.GetMessage("battlereward_0021"));
        }
        m_Limit.SetCaption(string.Empty);
    }

    /// <summary>
    /// Rank to outcome examples: rank 5 gives result 0 and icon In_icon025, rank 1 gives result 1,
    /// and rank 2 or any value of 0 or below gives result 2.
    /// </summary>
    public virtual void SetRank(int iRank)
    {
        SetRankInfo(iRank);
        m_iRank = iRank;
        if (m_iRank >= 3)
        {
            m_iRusult = 0;
            m_pPanalTitle.SetIcon("Assets/Resources/Interface/Texture/In_icon025");
        }
        else if (m_iRank == 1)
        {
            m_iRusult = 1;
            m_pPanalTitle.SetIcon("Assets/Resources/Interface/Texture/In_icon026");
        }
        else
        {
            m_iRusult = 2;
            m_pPanalTitle.SetIcon("Assets/Resources/Interface/Texture/In_icon027");
        }
        // Keeps the title panel's aspect ratio: a width of 200 gives a height of 86.
        m_pPanalTitle.m_Rect.height = m_pPanalTitle.m_Rect.width * 0.43f;
        string text = "Assets/Resources/Interface/Texture/In_Icon{0:000}.tga";
        // The rank icon number counts down from 37. For rank 3 the argument is 34, so the path
        // ends in "In_Icon034.tga" with three-digit zero padding.
        int arg = 37 - m_iRank;
        string texturePath = string.Format(text, arg);
        m_pRank.SetIcon(texturePath);
    }

    /// <summary>
    /// Rebuilds the rank description. Ranks 1 to 9 map in reverse order onto message keys 0018 down
    /// to 0010.
    /// </summary>
    public virtual void SetRankInfo(int iRank)
    {
        m_pRankInfo.ClearAll();
        // Any rank outside 1 to 9 keeps this empty string, so the layout is cleared and then
        // parsed with no text.
        string text = string.Empty;
        switch (iRank)
        {
            case 1:
                text = main.g_StringTable.GetMessage("battlereward_0018");
                break;
            case 2:
                text = main.g_StringTable.GetMessage("battlereward_0017");
                break;
            case 3:
                text = main.g_StringTable.GetMessage("battlereward_0016");
                break;
            case 4:
                text = main.g_StringTable.GetMessage("battlereward_0015");
                break;
            case 5:
                text = main.g_StringTable.GetMessage("battlereward_0014");
                break;
            case 6:
                text = main.g_StringTable.GetMessage("battlereward_0013");
                break;
            case 7:
                text = main.g_StringTable.GetMessage("battlereward_0012");
                break;
            case 8:
                text = main.g_StringTable.GetMessage("battlereward_0011");
                break;
            case 9:
                text = main.g_StringTable.GetMessage("battlereward_0010");
                break;
        }
        m_pRankInfo.ParseMsg(text);
    }

    /// <summary>
    /// Reads the array as (id, value) pairs. A value of -1 or -2 queues a quest notice. Otherwise
    /// the id decides the display: a named currency shows its amount, and an item ID shows its name
    /// and count, an equipment icon and tooltip, or a hero name.
    /// </summary>
    public virtual void SetAwardInfo(int[] aRewardInfo)
    {
        // With the guide flag set, nothing is shown and the previous quest queue is left intact.
        if (main.g_PlayerProp.m_bGuide)
        {
            return;
        }
        m_QueueList.Clear();
        if (aRewardInfo != null)
        {
            // Example: {ITEM_GOLD, 500, 4021, -1} gives a gold line showing 500, then a queued
            // quest with ID 4021 and type -1.
            for (int i = 0; i < aRewardInfo.Length; i += 2)
            {
                // A pair is skipped when the id is zero or negative, when the value is 0, or when
                // an odd-length array leaves the last id with no value.
                if (aRewardInfo[i] != 0 && aRewardInfo[i] > 0 && i + 1 < aRewardInfo.Length && aRewardInfo[i + 1] != 0)
                {
                    if (aRewardInfo[i + 1] == -1 || aRewardInfo[i + 1] == -2)
                    {
                        cShowQuest cShowQuest = new cShowQuest();
                        cShowQuest.m_iID = aRewardInfo[i];
                        cShowQuest.m_iType = aRewardInfo[i + 1];
                        cShowQuest.m_iShow = 0;
                        m_QueueList.Add(cShowQuest);
                        continue;
                    }
                    // flag stays true only for the currency IDs below, whose display name comes
                    // from a playerprop message key. Any other ID uses its own text as a row key
                    // into the string table.
                    bool flag = true;
                    string text = null;
                    int itemID = aRewardInfo[i];
                    if (itemID == ItemCommon.ITEM_TOKEN)
                    {
                        text = "playerprop0009";
                    }
                    else if (itemID == ItemCommon.ITEM_GOLD)
                    {
                        text = "playerprop0003";
                    }
                    else if (itemID == ItemCommon.ITEM_CRYSTAL)
                    {
                        text = "playerprop0004";
                    }
                    else if (itemID == ItemCommon.ITEM_MANA)
                    {
                        text = "playerprop0005";
                    }
                    else if (itemID == ItemCommon.ITEM_FORCE)
                    {
                        text = "playerprop0008";
                    }
                    else if (itemID == ItemCommon.ITEM_SOUL)
                    {
                        text = "playerprop0007";
                    }
                    else if (itemID == ItemCommon.ITEM_FAME)
                    {
                        text = "playerprop0006";
                    }
                    else if (itemID == ItemCommon.ITEM_SPIRIT)
                    {
                        text = "playerprop0010";
                    }
                    else if (itemID == ItemCommon.ITEM_ORDEALTOKEN)
                    {
                        text = "playerprop0011";
                    }
                    else
                    {
                        text = aRewardInfo[i].ToString();
                        flag = false;
                    }
                    // In every branch that displays something, the large item panel is turned
                    // visible.
                    string text2;
                    if (flag)
                    {
                        text2 = main.g_StringTable.GetMessage("battlereward_0008");
                        text2 = text2.Replace("<ITEM>", main.g_StringTable.GetMessage(text));
                        // The amount is appended after four spaces to the message in which the
                        // name replaced the <ITEM> placeholder.
                        text2 += "    " + aRewardInfo[i + 1];
                        m_pInfoReward.ParseMsg(text2);
                        m_pPanalItemBig.SetVisible(true);
                    }
                    else
                    {
                        // The string table returns the text "Null" when no item name exists. The
                        // code then tries the icon column and finally falls back to treating the
                        // ID as a hero.
                        string text3 = main.g_StringTable.GetString(text, "v_item_name");
                        if (text3 != "Null")
                        {
                            text2 = main.g_StringTable.GetMessage("battlereward_0008");
                            text2 = text2.Replace("<ITEM>", text3);
                            text2 += "    " + aRewardInfo[i + 1];
                            m_pInfoReward.ParseMsg(text2);
                            m_pPanalItemBig.SetVisible(true);
                        }
                        else
                        {
                            string text4 = main.g_StringTable.GetString(text, "icon_num");
                            if (text4 != "Null")
                            {
                                m_pLayoutItem.SetVisible(true);
                                // The layout is cleared for each equipment pair, so only the last
                                // equipment reward in the array remains in m_pLayoutItem and
                                // m_pPanalItem.
                                m_pLayoutItem.ClearAll();
                                m_pLayoutItem.m_bAlignToCenter = true;
                                cEquipItem cEquipItem = new cEquipItem(int.Parse(text));
                                m_pLayoutItem.ParseMsg(cEquipItem.GetNameToolTip());
                                string texturePath = "Assets/Resources/Interface/Texture/" + text4;
                                m_pPanalItem.SetIcon(texturePath);
                                m_pPanalItem.SetVisible(true);
                                m_pPanalItemBig.SetVisible(true);
                            }
                            else
                            {
                                // In the hero case, the line shows a common label and the hero's
                                // name in place of a count.
                                text2 = main.g_StringTable.GetMessage("battlereward_0008");
                                text2 = text2.Replace("<ITEM>", main.g_StringTable.GetMessage("commontab_0011"));
                                text2 += "    " + main.g_StringTable.GetString(text, "hero_name");
                                m_pInfoReward.ParseMsg(text2);
                                m_pPanalItemBig.SetVisible(true);
                                // A level-1 hero with that ID is built and passed to the hero-card
                                // form. OnUpdate brings that form to the front once the title
                                // animation ends, if it holds a hero.
                                cGUIForm form = main.g_DesktopGame.GetForm(typeof(cFormHeroCardGet));
                                if (form != null)
                                {
                                    cHero cHero = new cHero();
                                    cHero.m_iID = int.Parse(text);
                                    cHero.m_iLevel = 1;
                                    cHero.UpdateAbility();
                                    (form as cFormHeroCardGet).GetHero(cHero, false);
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Starts the result sound and the rank animation, then prints queued quest notices and sends
    /// the one-shot show command. The rects are recorded here, so the rank and title panels must
    /// not be animated or moved before OnShow runs.
    /// </summary>
    public override void OnShow()
    {
        // Only result 0 gets the first sound; results 1 and 2 share the other.
        if (m_iRusult == 0)
        {
            m_sound = main.g_BattleSceneManager.GetSoundMgr().Play2DEffectSound("90999006", true);
        }
        else
        {
            m_sound = main.g_BattleSceneManager.GetSoundMgr().Play2DEffectSound("90999007", true);
        }
        // These rest values feed OnUpdate's scaling and OnHide's restore. OnHide puts the rects
        // back, so each showing records the unanimated layout.
        m_fRankSize = new Vector2(m_pRank.m_Rect.width, m_pRank.m_Rect.height);
        m_fRankCenter = new Vector2(m_pRank.m_Rect.x + m_pRank.m_Rect.width * 0.5f, m_pRank.m_Rect.y + m_pRank.m_Rect.height * 0.5f);
        m_fRankTitleCenter = new Vector2(m_pPanalTitle.m_Rect.x + m_pPanalTitle.m_Rect.width * 0.5f, m_pPanalTitle.m_Rect.y + m_pPanalTitle.m_Rect.height * 0.5f);
        m_fRankTitleSize = new Vector2(m_pPanalTitle.m_Rect.width, m_pPanalTitle.m_Rect.height);
        m_AnimationState = eAnimationState.eRankAni;
        // The clock starts at 1 rather than 0, so with a phase end of 1.25 the rank phase runs for
        // a quarter of a second.
        m_fRankAnimationTimePass = 1f;
        cGUIForm form = main.g_DesktopGame.GetForm(typeof(cFormBattleScene));
        if (form != null)
        {
            cFormBattleScene cFormBattleScene = form as cFormBattleScene;
            cFormBattleScene.m_bChangeCamera = false;
        }
        // Quest notices and the on-show command are processed only while the cFormSysVIM form
        // exists. Otherwise the queue and m_szOnShowString stay as they are.
        cGUIForm form2 = main.g_DesktopGame.GetForm(typeof(cFormSysVIM));
        if (form2 != null)
        {
            string text = null;
            string text2 = null;
            int num3 = m_QueueList.Count;
            int num4 = 0;
            while (num4 < num3)
            {
                cShowQuest cShowQuest = m_QueueList[num4] is cShowQuest ? (cShowQuest)m_QueueList[num4] : (cShowQuest)null;
                if (cShowQuest != null)
                {
                    text2 = main.g_StringTable.GetString(cShowQuest.m_iID.ToString(), "quest_name");
                    if (cShowQuest.m_iType == -1)
                    {
                        // A type -1 entry is marked shown after its first message text is fetched,
                        // so later calls to OnShow do not fetch that text for it again.
                        if (cShowQuest.m_iShow == 0)
                        {
                            text = main.g_StringTable.GetMessage("questinfo_0001");
                            (m_QueueList[num4] as cShowQuest).m_iShow = 1;
                        }
                    }
                    else if (cShowQuest.m_iType == -2)
                    {
                        text = main.g_StringTable.GetMessage("questinfo_0002");
                    }
                    // The message is formatted with the quest name in slot {0} and parsed into
                    // cFormSysVIM. The text variable is not reset between iterations.
                    if (!string.IsNullOrEmpty(text))
                    {
                        text = string.Format(text, text2);
                        (form2 as cFormSysVIM).Parse(text);
                    }
                }
                num4++;
            }
            if (!string.IsNullOrEmpty(m_szOnShowString))
            {
                TcpSocket.MudServerMgr.SInput.SendData(m_szOnShowString);
                m_szOnShowString = null;
            }
        }
    }

    /// <summary>
    /// Stops the sound, puts both panels back to the rest rects recorded by OnShow, stops the
    /// animation, hides the hero-card form, and sends the one-shot hide command.
    /// </summary>
    public override void OnHide()
    {
        if (m_sound != null)
        {
            main.g_BattleSceneManager.GetSoundMgr().DestroySound(m_sound);
        }
        m_sound = null;
        // A centre x of 0 means OnShow has not recorded a layout, so the rect is left alone.
        if (m_fRankCenter.x != 0f)
        {
            m_pRank.m_Rect = new Rect(m_fRankCenter.x - m_fRankSize.x * 0.5f, m_fRankCenter.y - m_fRankSize.y * 0.5f, m_fRankSize.x, m_fRankSize.y);
        }
        if (m_fRankTitleCenter.x != 0f)
        {
            m_pPanalTitle.m_Rect = new Rect(m_fRankTitleCenter.x - m_fRankTitleSize.x * 0.5f, m_fRankTitleCenter.y - m_fRankTitleSize.y * 0.5f, m_fRankTitleSize.x, m_fRankTitleSize.y);
        }
        m_AnimationState = eAnimationState.eNone;
        cGUIForm form = main.g_DesktopGame.GetForm(typeof(cFormHeroCardGet));
        if (form != null)
        {
            cFormHeroCardGet cFormHeroCardGet = form as cFormHeroCardGet;
            cFormHeroCardGet.Hide();
        }
        if (!string.IsNullOrEmpty(m_szOnHideString))
        {
            TcpSocket.MudServerMgr.SInput.SendData(m_szOnHideString);
            m_szOnHideString = null;
        }
    }

    /// <summary>
    /// Advances the rank/title animation using unscaled time. The same eased scale curve drives the
    /// rank phase and the title phase, and each phase hands over to the next by resetting the clock
    /// to 1.
    /// </summary>
    public override void OnUpdate()
    {
        base.OnUpdate();
        // While the form is hidden, the clock and state stay frozen.
        if (!IsVisible())
        {
            return;
        }
        if (m_AnimationState != eAnimationState.eNone)
        {
            // Dividing by timeScale undoes Unity's scaling of deltaTime, so the animation runs at
            // real speed even when battle time is slowed or sped up.
            float num = Time.deltaTime / Time.timeScale;
            // Once the clock reaches the phase end it is held there, so the completion checks
            // below fire on this frame.
            if (!(m_fRankAnimationTimePass >= m_fRankAnimationNeedTime))
            {
                m_fRankAnimationTimePass += num;
                if (!(m_fRankAnimationTimePass <= m_fRankAnimationNeedTime))
                {
                    m_fRankAnimationTimePass = m_fRankAnimationNeedTime;
                }
            }
            // Quadratic ease: starting from a scale of 20 with a velocity of -12.5 per second,
            // num3 is the acceleration that brings the scale to exactly 1 at the phase end. The
            // update sets the start scale to 20 every frame.
            float num2 = -12.5f;
            m_fRankScaleSize = 20f;
            // With a start scale of 20, a velocity of -12.5 and a phase end of 1.25: num3 = 2 × (1
            // − 20 + 15.625) / 1.5625 = −4.32.
            float num3 = 2f * (1f - m_fRankScaleSize - num2 * m_fRankAnimationNeedTime) / (m_fRankAnimationNeedTime * m_fRankAnimationNeedTime);
            float num4 = num2 * m_fRankAnimationTimePass + 0.5f * num3 * m_fRankAnimationTimePass * m_fRankAnimationTimePass;
            // At t = 1, num4 = −12.5 − 2.16 = −14.66, giving a scale of 5.34. At t = 1.25, num4 =
            // −15.625 − 3.375 = −19, giving a scale of 1, the panel's rest size.
            float num5 = m_fRankScaleSize + num4;
            switch (m_AnimationState)
            {
                // The rank icon shrinks from about 5.3 times its size to 1 about its recorded
                // centre while fading in from alpha 0.8 to 1. The title stays hidden until the
                // phase ends.
                case eAnimationState.eRankAni:
                    {
                        m_pPanalTitle.SetVisible(false);
                        m_pRank.m_Rect = new Rect(m_fRankCenter.x - m_fRankSize.x * num5 * 0.5f, m_fRankCenter.y - m_fRankSize.y * num5 * 0.5f, m_fRankSize.x * num5, m_fRankSize.y * num5);
                        m_pRank.m_fAlpha = m_fRankAnimationTimePass / m_fRankAnimationNeedTime;
                        if (!(m_fRankAnimationTimePass < m_fRankAnimationNeedTime))
                        {
                            m_AnimationState = eAnimationState.eTitleAni;
                            m_fRankAnimationTimePass = 1f;
                            m_pPanalTitle.SetVisible(true);
                        }
                        break;
                    }
                case eAnimationState.eTitleAni:
                    {
                        m_pPanalTitle.m_Rect = new Rect(m_fRankTitleCenter.x - m_fRankTitleSize.x * num5 * 0.5f, m_fRankTitleCenter.y - m_fRankTitleSize.y * num5 * 0.5f, m_fRankTitleSize.x * num5, m_fRankTitleSize.y * num5);
                        m_pPanalTitle.m_fAlpha = m_fRankAnimationTimePass / m_fRankAnimationNeedTime;
                        // During the title phase the rank icon shakes sideways. Its offset is the
                        // sine of 90 × t radians times 8% of its width.
                        m_pRank.m_Rect.x = m_fRankCenter.x - m_fRankSize.x * 0.5f + Mathf.Sin(m_fRankAnimationTimePass * 90f) * m_pRank.m_Rect.width * 0.08f;
                        if (!(m_fRankAnimationTimePass < m_fRankAnimationNeedTime))
                        {
                            m_pRank.m_Rect.x = m_fRankCenter.x - m_fRankSize.x * 0.5f;
                            m_pRank.m_Rect.y = m_fRankCenter.y - m_fRankSize.y * 0.5f;
                            m_AnimationState = eAnimationState.eTitleEnd;
                            m_fRankAnimationTimePass = 1f;
                        }
                        break;
                    }
                case eAnimationState.eTitleEnd:
                    {
                        // The final phase only jiggles the title horizontally by 2% of its width.
                        // After 0.25 seconds the title snaps back to its rest position and the
                        // animation stops.
                        m_pPanalTitle.m_Rect.x = m_fRankTitleCenter.x - m_fRankTitleSize.x * 0.5f + Mathf.Cos(m_fRankAnimationTimePass * 80f) * m_pPanalTitle.m_Rect.width * 0.02f;
                        if (!(m_fRankAnimationTimePass < m_fRankAnimationNeedTime))
                        {
                            m_pPanalTitle.m_Rect.x = m_fRankTitleCenter.x - m_fRankTitleSize.x * 0.5f;
                            m_pPanalTitle.m_Rect.y = m_fRankTitleCenter.y - m_fRankTitleSize.y * 0.5f;
                            m_AnimationState = eAnimationState.eNone;
                            m_fRankAnimationTimePass = 0f;
                            // The hero-card form comes to the front only after the animation
                            // finishes and only if SetAwardInfo gave it a hero.
                            cGUIForm form = main.g_DesktopGame.GetForm(typeof(cFormHeroCardGet));
                            if (form != null && (form as cFormHeroCardGet).HasHero())
                            {
                                form.ShowToFront();
                            }
                        }
                        break;
                    }
            }
        }
    }

    /// <summary>
    /// Runs as the completion callback of the asset unload started in OnBtnExit. It returns to the
    /// 2D map, closes this form, clears the hero-card ID and applies post-battle guidance.
    /// </summary>
    public virtual void LoadEnd()
    {
        main.g_BattleSceneManager.UnloadSceneTo2DMap();
        Hide();
        cGUIForm form = main.g_DesktopGame.GetForm(typeof(cFormHeroCardGet));
        if (form != null)
        {
            cFormHeroCardGet cFormHeroCardGet = form as cFormHeroCardGet;
            cFormHeroCardGet.m_iHeroID = 0;
        }
        // The newbie step runs only when the stored winner ID equals the local player's name.
        if (m_szWiner == main.g_PlayerProp.PlayerName)
        {
            main.g_PlayerProp.RunNewbieStep(3);
        }
        // Outside the arena, at level 40 or below and with outcome 1, the raid form gets a flag to
        // show its loss guide. In every other case the arena flag is cleared.
        if (!m_bArena && main.g_PlayerProp.iLevel <= 40 && m_iRusult == 1)
        {
            cFormRaid02 cFormRaid = main.g_DesktopGame.GetForm(typeof(cFormRaid02)) as cFormRaid02;
            if (cFormRaid != null)
            {
                cFormRaid.m_bShowLoseGuide = true;
            }
        }
        else
        {
            m_bArena = false;
        }
    }

    /// <summary>
    /// Dialog callback that ignores which button was chosen and calls the player's cash-flow
    /// routine.
    /// </summary>
    public virtual void StoreCallBack(int btn)
    {
        main.g_PlayerProp.CashFlowControl();
    }

    /// <summary>
    /// On choice 0, reads cooldown 9. If it is active, the gold cost is computed and either the
    /// store prompt opens or the clean request is sent.
    /// </summary>
    public virtual void OnCleanCD(int iSel)
    {
        if (iSel == 0)
        {
            cPlayerProp.cCDown cCDown = new cPlayerProp.cCDown();
            if (main.g_PlayerProp.GetCD(9, cCDown))
            {
                float num = cCDown.iTime;
                // The cost is one gold per started 600 seconds: 1300 seconds gives ceil(2.17) = 3
                // gold, and 600 gives exactly 1.
                int num2 = Mathf.CeilToInt(num / 600f);
                if (main.g_PlayerProp.iResGold < num2)
                {
                    cGUIForm form = main.g_DesktopGame.GetForm(typeof(cFormMultiUse));
                    if (form != null)
                    {
                        (form as cFormMultiUse).m_OnSelected = StoreCallBack;
                        (form as cFormMultiUse).SetContent(string.Empty, main.g_StringTable.GetMessage("multiuse", 3));
                        (form as cFormMultiUse).Popup();
                    }
                }
                else
                {
                    // The combat cooldown type is sent as its integer value after "clean_cd ".
                    int num3 = (int)CT_CoolDown.e.CD_COMBAT_CD_TYPE;
                    string text = "clean_cd " + num3;
                    TcpSocket.MudServerMgr.SInput.SendData(text);
                }
            }
        }
    }

    /// <summary>
    /// Repeat-attack button handler: it needs at least one token, counting free tokens, and from
    /// level 16 it checks troops before calling OnTroopClick.
    /// </summary>
    public virtual void OnRepeatATK(cGUIBase obj)
    {
        // With no token at all, the handler asks the server to buy one and stops; the attack is
        // not sent.
        if (main.g_PlayerProp.iToken + main.g_PlayerProp.iFreeToken00 < 1)
        {
            TcpSocket.MudServerMgr.SInput.SendData("buy_token 1");
            return;
        }
        cFormAskSpend cFormAskSpend = main.g_DesktopGame.GetForm(typeof(cFormAskSpend)) as cFormAskSpend;
        cFormMultiUse cFormMultiUse = main.g_DesktopGame.GetForm(typeof(cFormMultiUse)) as cFormMultiUse;
        // Below level 16 the troop check is skipped. At or above it, a troop shortfall larger than
        // the reserve opens a dialog whose choice comes back to OnTroopClick.
        if (main.g_PlayerProp.iLevel >= 16)
        {
            int nowTotalHeroTroop = main.g_PlayerProp.GetNowTotalHeroTroop();
            int totalHeroTroop = main.g_PlayerProp.GetTotalHeroTroop();
            if (totalHeroTroop - nowTotalHeroTroop > main.g_PlayerProp.iResTroop)
            {
                cFormMultiUse.SetContent(main.g_StringTable.GetMessage("formmultiuse", 0), main.g_StringTable.GetMessage("raid03_0004"), main.g_StringTable.GetMessage("raid03_0005"));
                cFormMultiUse.m_OnSelected = OnTroopClick;
                cFormMultiUse.Popup();
                return;
            }
        }
        // With enough troops, the handler continues as if choice 0 were made.
        OnTroopClick(0);
    }

    /// <summary>
    /// Choice 0 repeats the attack on the mob ID stored in cFormRaid03 and choice 1 opens the
    /// enlist tab. Any other value does nothing.
    /// </summary>
    public virtual void OnTroopClick(int iSel)
    {
        bool bHolidayRaid = true;
        if (iSel == 0)
        {
            string text = string.Empty;
            cFormRaid03 cFormRaid = (cFormRaid03)main.g_DesktopGame.GetForm(typeof(cFormRaid03));
            if (cFormRaid != null)
            {
                text = cFormRaid.m_szMobID;
            }
            string text2 = null;
            // The command starts with "holiday " when the player's holiday-raid flag is true and
            // with "raid " otherwise.
            text2 = ((main.g_PlayerProp.m_bHolidayRaid != bHolidayRaid) ? "raid " : "holiday ");
            // Any counter other than -2 or 0 sends sub-command 9 with the mob ID, plays the click
            // sound, waits for the server reply and closes the form.
            if (m_iLessTime != -2 && m_iLessTime != 0)
            {
                text2 += "9 " + text;
                TcpSocket.MudServerMgr.SInput.SendData(text2);
                main.g_SoundManger.Play3DEffectSound("90905014", null, true);
                cLoadingControl.WaitServerMsg();
                Hide();
            }
            else if (main.g_PlayerProp.m_bSpendFlag[10] == bHolidayRaid)
            {
                OnFastForceAttack(0);
            }
            else
            {
                // Without the stored spend flag 10, a spend dialog asks first and its answer comes
                // back to OnFastForceAttack.
                cFormAskSpend cFormAskSpend = main.g_DesktopGame.GetForm(typeof(cFormAskSpend)) as cFormAskSpend;
                if (cFormAskSpend != null)
                {
                    cFormAskSpend.SetSpendCheck(10);
                    // The displayed cost is twice the forced-attack count plus 6: two previous
                    // forced attacks give 10.
                    string text3 = string.Format(main.g_StringTable.GetMessage("raid03_0006"), cFormRaid.m_iForceAtkTimes * 2 + 6);
                    cFormAskSpend.SetContent(text3);
                    cFormAskSpend.m_OnSelected = OnFastForceAttack;
                    cFormAskSpend.Popup();
                }
            }
        }
        else if (iSel == 1)
        {
            // The form hides before switching to the enlist tab of the common form.
            Hide();
            cGUIForm form = main.g_DesktopGame.GetForm(typeof(cFormCommon));
            (form as cFormCommon).ShowTab(eFormCommonTab.eTabEnlist);
        }
    }

    /// <summary>
    /// Choice 0 sends sub-command 10 with the mob ID, using the same holiday/raid prefix rule as
    /// OnTroopClick. Any other choice does nothing.
    /// </summary>
    public virtual void OnFastForceAttack(int index)
    {
        bool bHolidayRaid = true;
        if (index == 0)
        {
            string text = string.Empty;
            cFormRaid03 cFormRaid = (cFormRaid03)main.g_DesktopGame.GetForm(typeof(cFormRaid03));
            if (cFormRaid != null)
            {
                text = cFormRaid.m_szMobID;
            }
            string text2 = null;
            text2 = ((main.g_PlayerProp.m_bHolidayRaid != bHolidayRaid) ? "raid " : "holiday ");
            text2 += "10 " + text;
            TcpSocket.MudServerMgr.SInput.SendData(text2);
            main.g_SoundManger.Play3DEffectSound("90905014", null, true);
            cLoadingControl.WaitServerMsg();
            Hide();
        }
    }

    /// <summary>
    /// Sends sub-command 11 under the holiday or raid prefix, then closes the form.
    /// </summary>
    public virtual void OnInfoClick(cGUIBase obj)
    {
        bool bHolidayRaid = true;
        if (main.g_PlayerProp.m_bHolidayRaid == bHolidayRaid)
        {
            TcpSocket.MudServerMgr.SInput.SendData("holiday 11");
        }
        else
        {
            TcpSocket.MudServerMgr.SInput.SendData("raid 11");
        }
        Hide();
    }

    /// <summary>
    /// Exit button handler: the form closes later in LoadEnd, which runs when the asset unload
    /// finishes. The selection is cleared immediately.
    /// </summary>
    public virtual void OnBtnExit(cGUIBase obj)
    {
        main.g_ResourcesMgr.YieldUnloadUnusedAssets(LoadEnd);
        main.g_PlayerProp.iChapter_Select = 0;
        main.g_PlayerProp.iSection_Select = 0;
        main.g_PlayerProp.iMob_Select = 0;
        cFormResource cFormResource = main.g_DesktopGame.GetForm(typeof(cFormResource)) as cFormResource;
        // A resource-upgrade tip appears only when area type is 3, the castle's level limit is at
        // least 80, the rank is 3 or more, and the resource form allows the tip.
        if (cFormResource != null && main.g_PlayerProp.iAreaType == 3 && main.g_StringTable.GetInt(main.g_PlayerProp.iMyCastleID.ToString(), "level_limit") >= 80 && m_iRank >= 3 && cFormResource.m_ShowResourcesUpdateTip)
        {
            cFormResource.ResourcesUpdateTip();
        }
    }

    /// <summary>
    /// Exit path for the fast-battle button set. It clears the selection and applies the same tip
    /// rule as OnBtnExit, then hides the form right away, without the asset unload or LoadEnd.
    /// </summary>
    public virtual void OnBtnIconExit(cGUIBase obj)
    {
        main.g_PlayerProp.iChapter_Select = 0;
        main.g_PlayerProp.iSection_Select = 0;
        main.g_PlayerProp.iMob_Select = 0;
        cFormResource cFormResource = main.g_DesktopGame.GetForm(typeof(cFormResource)) as cFormResource;
        if (cFormResource != null && main.g_PlayerProp.iAreaType == 3 && main.g_StringTable.GetInt(main.g_PlayerProp.iMyCastleID.ToString(), "level_limit") >= 80 && m_iRank >= 3 && cFormResource.m_ShowResourcesUpdateTip)
        {
            cFormResource.ResourcesUpdateTip();
        }
        Hide();
    }

    /// <summary>
    /// Repeat button handler: clears the queued quest notices, resets the selection, closes the
    /// form and asks the battle manager to run the battle again.
    /// </summary>
    public virtual void OnBtnRepeat(cGUIBase obj)
    {
        m_QueueList.Clear();
        main.g_PlayerProp.iChapter_Select = 0;
        main.g_PlayerProp.iSection_Select = 0;
        main.g_PlayerProp.iMob_Select = 0;
        // The wait message appears only when the game desktop object exists, using Unity's
        // implicit bool check on the object.
        if ((bool)main.g_DesktopGame)
        {
            cVIMControl.WaitServerMsg(main.g_StringTable.GetMessage("battlereward_0005"));
        }
        // The form hides before the battle repeats, so OnHide stops the sound and restores the
        // panel layout first.
        Hide();
        main.g_BattleSceneManager.Repeat();
    }
}
