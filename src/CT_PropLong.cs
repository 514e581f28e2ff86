/*
 * Applies one player property update per packet: a short type code picks which player-property
 * field receives the long value, mostly as a direct store or setter call. A few codes do more.
 * Raid progress unpacks three bytes, fortress and day-time derive extra values, and gold-fly and
 * hunt-count refresh forms. Spend-token may show a message or a purchase prompt whose confirmation
 * calls EnsureBuySpendToken. Packets arriving before player properties exist are dropped.
 */
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;

[System.Serializable]
public class CT_PropLong : NetPacketClient
{
    public DATA_SHORT Type;

    public DATA_LONG Data;

    public CT_PropLong(int id) : base(id)
    {
        Type = new DATA_SHORT(args);
        Data = new DATA_LONG(args);
    }

    public override void MsgUpdate()
    {
        // bAfterLogin is always true, so the spend-token branch below tests whether
        // m_bSpendFlag[4] is set.
        bool bAfterLogin = true;
        if (RuntimeServices.EqualityOperator(null, main.g_PlayerProp))
        {
            return;
        }

        int type = Type.Value;
        switch (type)
        {
            case (int) e.PROP_FREE_TOKEN1:

                // The six free-token codes map in order to iFreeToken00 through iFreeToken05.
                main.g_PlayerProp.iFreeToken00 = Data.Value;
                break;

            case (int) e.PROP_FREE_TOKEN2:

                main.g_PlayerProp.iFreeToken01 = Data.Value;
                break;

            case (int) e.PROP_FREE_TOKEN3:

                main.g_PlayerProp.iFreeToken02 = Data.Value;
                break;

            case (int) e.PROP_FREE_TOKEN4:

                main.g_PlayerProp.iFreeToken03 = Data.Value;
                break;

            case (int) e.PROP_FREE_TOKEN5:

                main.g_PlayerProp.iFreeToken04 = Data.Value;
                break;

            case (int) e.PROP_FREE_TOKEN6:

                main.g_PlayerProp.iFreeToken05 = Data.Value;
                break;

            case (int) e.PROP_TOKEN:

                main.g_PlayerProp.SetToken(Data.Value);
                break;

            case (int) e.PROP_GOLD:

                // The gold and crystal setters get a second argument of true; the other resource
                // setters get only the value.
                main.g_PlayerProp.Set_iResGold(Data.Value, true);
                break;

            case (int) e.PROP_CRYSTAL:

                main.g_PlayerProp.Set_iResCrystal(Data.Value, true);
                break;

            case (int) e.PROP_MANA:

                main.g_PlayerProp.Set_iResMagic(Data.Value);
                break;

            case (int) e.PROP_FORCE:

                main.g_PlayerProp.Set_iResTroop(Data.Value);
                break;

            case (int) e.PROP_SOUL:

                main.g_PlayerProp.Set_iResSoul(Data.Value);
                break;

            case (int) e.PROP_FAME:

                main.g_PlayerProp.Set_iResRep(Data.Value);
                break;

            case (int) e.PROP_RAID_PROGRESS:
                int index = 0;
                cGUIForm herotap =
                    ((cGUIDesktop) main.g_DesktopGame)
                    .GetForm(typeof(cFormRaid01));
                // The value packs three bytes: the low byte is the max mob, the next is the max
                // section and the third is the max chapter. For example, 0x030205 gives mob 5,
                // section 2 and chapter 3.
                index = Data.Value & 0x00ff;
                main.g_PlayerProp.iMob_Max = index;
                index = (Data.Value & 0xff00) >> 8;
                main.g_PlayerProp.iSection_Max = index;
                index = (Data.Value & 0xff0000) >> 16;
                main.g_PlayerProp.SetMaxChapter(index);
                break;

            case (int) e.PROP_BOSS_STATUS:

                // Boss statuses are appended on each packet, not replaced.
                main.g_PlayerProp.aBossStatusList.Add(Data.Value);
                break;

            case (int) e.PROP_USER_FORTRESS_ID:
                int oldMyCastleID = main.g_PlayerProp.iMyCastleID;
                main.g_PlayerProp.iMyCastleID = Data.Value;
                // The castle level is looked up in the fortress ID's level_limit column.
                main.g_PlayerProp.iCastleLevel = main
                    .g_StringTable.GetInt(Data.Value.ToString(), "level_limit");
                // Newbie step 10 runs only when the fortress ID actually changes, with the old and
                // new IDs as its arguments.
                if (oldMyCastleID != main.g_PlayerProp.iMyCastleID)
                {
                    main.g_PlayerProp.SetNewbieArg(oldMyCastleID,
                        main.g_PlayerProp.iMyCastleID);
                    main.g_PlayerProp.RunNewbieStep(10);
                }

                break;

            // Gift codes are accepted and ignored.
            case (int) e.PROP_GIFT1:
            case (int) e.PROP_GIFT2:
            case (int) e.PROP_GIFT3:
            case (int) e.PROP_GIFT4:
            case (int) e.PROP_GIFT5:
                break;

            case (int) e.PROP_REFRESH_ARMY_TIMES:

                main.g_PlayerProp.iRefreshArmyTimes = Data.Value;
                break;

            case (int) e.PROP_NEWBIE_STEP:

                main.g_PlayerProp.m_iNewbieStep = Data.Value;
                break;
            case (int) e.PROP_NEWBIE_STEP2:

                main.g_PlayerProp.m_iNewbieStep2 = Data.Value;
                break;
            case (int) e.PROP_NEWBIE_STEP3:

                main.g_PlayerProp.m_iNewbieStep3 = Data.Value;
                break;

            case (int) e.PROP_DAY_TIME:

                main.g_PlayerProp.SetServerTime(Data.Value);
                // The offset is server time minus seconds since startup, cut to an int. For
                // example, 1000000 with 120.5 seconds elapsed gives 999879.
                main.g_PlayerProp.iServerRealTime = (int) (Data.Value -
                    Time.realtimeSinceStartup);
                break;

            case (int) e.PROP_SPIRIT:

                main.g_PlayerProp.m_iSpirit = Data.Value;
                break;

            case (int) e.PROP_GOLD_FLY:

                main.g_PlayerProp.m_GoldFly_Time = Data.Value;
                cFormCommon tempCommon =
                    (cFormCommon) main.g_DesktopGame.GetForm(typeof(cFormCommon));
                // The hero-train tab refreshes only when the common form exists, is visible and is
                // showing that tab.
                if (!RuntimeServices.EqualityOperator(null, tempCommon) &&
                    tempCommon.IsVisible() &&
                    RuntimeServices.EqualityOperator(tempCommon.GetCurrentTab(),
                        tempCommon.GetTab(eFormCommonTab.eTabHeroTrain)))
                    (tempCommon.GetTab(eFormCommonTab.eTabHeroTrain) as
                            cFormCommonTabHeroTrainNew)
                        .UpdateUI();

                break;

            case (int) e.PROP_ORDEAL_TOKEN:

                main.g_PlayerProp.m_OrdealToken = Data.Value;
                break;

            case (int) e.PROP_VIP_RANK:

                main.g_PlayerProp.iVIPLevel = Data.Value;
                break;

            case (int) e.PROP_VIP_EXP:

                main.g_PlayerProp.iVIPExp = Data.Value;
                break;

            case (int) e.PROP_PET_MAGIC:
                main.g_PlayerProp.SetPetMagic(Data.Value);
                break;

            case (int) e.PROP_SPEND_TOKEN:
                cFormRaid03 tempFormRaid03 =
                    (cFormRaid03) main.g_DesktopGame.GetForm(typeof(cFormRaid03));
                // The raid form's attack button is re-enabled before the amount is checked.
                if (tempFormRaid03.IsVisible())
                    tempFormRaid03.SetAttackBtn(true);

                int tempNumber = Data.Value;
                // -1 shows the maintop_0008 message in the multi-use form and asks nothing
                // further.
                if (tempNumber == -1)
                {
                    cGUIForm form =
                        ((cGUIDesktop) main.g_DesktopGame).GetForm(typeof(cFormMultiUse));
                    if (form != null)
                    {
                        ((cFormMultiUse) form)
                            .SetContent("", main.g_StringTable.GetMessage("maintop_0008"),
                                0);
                        ((cFormMultiUse) form).Popup();
                    }
                }
                else if ((main.g_PlayerProp.iVIPLevel + 1) * 10 > tempNumber)
                {
                    // A purchase is offered only while the amount is below (VIP level + 1) × 10,
                    // for example under 30 at VIP 2; otherwise nothing happens. With flag 4 set
                    // the purchase is sent at once; otherwise a prompt asks first.
                    if (main.g_PlayerProp.m_bSpendFlag[4] == bAfterLogin)
                        EnsureBuySpendToken(0);
                    else
                    {
                        cFormAskSpend checkform =
                            (cFormAskSpend) main.g_DesktopGame.GetForm(typeof(cFormAskSpend))
                            ;
                        if (checkform != null)
                        {
                            checkform.SetSpendCheck(4);
                            System.String message =
                                main.g_StringTable.GetMessage("maintop_0007");
                            // The prompt's cost is (amount / 10, truncated) × 5 + 5, so an amount
                            // of 14 gives 1 × 5 + 5 = 10.
                            message = message.Replace("<TOKEN>",
                                (((int) (tempNumber / 10)) * 5 + 5).ToString());
                            checkform.SetContent(message);
                            // The prompt calls back EnsureBuySpendToken with the chosen index, and
                            // only index 0 buys.
                            checkform.m_OnSelected = EnsureBuySpendToken;
                            checkform.Popup();
                        }
                    }
                }

                break;

            case (int) e.PROP_VIRTUAL_TRAIN:

                main.g_PlayerProp.m_VirtualSpecialTrain = Data.Value;
                break;

            case (int) e.PROP_VIRTUAL_EXPEDITION:

                main.g_PlayerProp.m_VirtualExpedition = Data.Value;
                break;
            case (int) e.PROP_MYTH_COUNT:
                main.g_PlayerProp.SetMythTimes(Data.Value);
                break;
            case (int) e.PROP_LOTTERY_FREE:
                main.g_PlayerProp.SetLotteTimes(Data.Value);
                break;
            case (int) e.PROP_hunt_count:
                main.g_PlayerProp.iHuntTimes = Data.Value;

                cFormMainBubble Mainbubble =
                    (cFormMainBubble) main.g_DesktopGame
                        .GetForm(typeof(cFormMainBubble));
                // The bubble form's hunt display is refreshed with the stored count only when that
                // form exists.
                if (Mainbubble != null)
                    ((cFormMainBubble) Mainbubble).UpdateHuntTimeArray(
                        main.g_PlayerProp.iHuntTimes);

                break;
        }
    }

    /// <summary>
    /// Sends the buy_token 2 command only for index 0, after putting the loading control into its
    /// wait-for-server state; any other index does nothing.
    /// </summary>
    public virtual void EnsureBuySpendToken(int index)
    {
        if (index == 0)
        {
            cLoadingControl.WaitServerMsg();
            TcpSocket.MudServerMgr.SInput.SendData("buy_token 2");
        }
    }

    /// <summary>
    /// Implicit codes count up from each explicit value. FREE_TOKEN1 to TOKEN are 5 to 11, MANA to
    /// FAME are 20 to 23, RAID_PROGRESS is 24, GIFT1 to GIFT5 are 25 to 29, MAX_BAG_SIZE to
    /// MYTH_COUNT are 30 to 41, and SPEND_TOKEN to LOTTERY_FREE are 50 to 55. Inserting a member
    /// shifts every implicit value after it.
    /// </summary>
    [System.Serializable]
    public enum e
    {
        PROP_FREE_TOKEN1 = 5,
        PROP_FREE_TOKEN2,
        PROP_FREE_TOKEN3,
        PROP_FREE_TOKEN4,
        PROP_FREE_TOKEN5,
        PROP_FREE_TOKEN6,
        PROP_TOKEN,
        PROP_GOLD = 13,
        PROP_CRYSTAL,
        /// <summary>
        /// KINGDOM, ALLIANCE, ALE_RANK and the bag and hero slot codes have no case in MsgUpdate,
        /// so packets with them are ignored.
        /// </summary>
        PROP_KINGDOM = 2,
        PROP_ALLIANCE = 15,
        PROP_ALE_RANK,
        PROP_MANA = 20,
        PROP_FORCE,
        PROP_SOUL,
        PROP_FAME,
        PROP_RAID_PROGRESS,
        PROP_GIFT1,
        PROP_GIFT2,
        PROP_GIFT3,
        PROP_GIFT4,
        PROP_GIFT5,
        PROP_MAX_BAG_SIZE,
        PROP_HERO_TRAIN_SLOT,
        PROP_HERO_SLOT,
        PROP_VIP_RANK,
        PROP_BOSS_STATUS,
        PROP_REFRESH_ARMY_TIMES,
        PROP_USER_FORTRESS_ID,
        PROP_VIP_EXP,
        PROP_NEWBIE_STEP,
        PROP_SPIRIT,
        PROP_ORDEAL_TOKEN,
        PROP_MYTH_COUNT,
        PROP_hunt_count = 43,
        PROP_DAY_TIME = 44,
        PROP_GOLD_FLY = 47,
        PROP_NEWBIE_STEP2 = 49,
        PROP_SPEND_TOKEN,
        PROP_PET_MAGIC,
        PROP_VIRTUAL_EXPEDITION,
        PROP_VIRTUAL_TRAIN,
        PROP_NEWBIE_STEP3,
        PROP_LOTTERY_FREE,
    }
}
