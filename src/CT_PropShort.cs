/*
 * Applies one player property update per packet from a short type code and a short value. It works
 * much like the long-valued property packet and shares many of its codes, such as 5 to 11 for
 * tokens and 13, 14 and 20 to 23 for resources. A few codes also act on the UI or tutorial:
 * kingdom runs a newbie step, and bag size and expedition slots refresh their tabs in the common
 * form. Packets arriving before player properties exist are dropped.
 */
using UnityEngine;

[System.Serializable]
public class CT_PropShort : NetPacketClient
{
    public DATA_SHORT Type;

    public DATA_SHORT Data;

    public CT_PropShort(int id) : base(id)
    {
        Type = new DATA_SHORT(args);
        Data = new DATA_SHORT(args);
    }

    public override void MsgUpdate()
    {
        if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(null, main.g_PlayerProp))
        {
            return;
        }

        int type = Type.Value;
        switch (type)
        {
            case (int) e.IDX_KINGDOM:

                // The kingdom is stored first, then newbie step 4 runs with the kingdom and 0 as
                // its arguments.
                main.g_PlayerProp.SetPlayerKD(Data.Value);
                main.g_PlayerProp.SetNewbieArg(Data.Value, 0);
                main.g_PlayerProp.RunNewbieStep(4);
                break;

            case (int) e.IDX_FTOKEN1:

                // Free-token codes 5 to 10 fill iFreeToken00 to iFreeToken05 in order, and code 11
                // goes to SetToken.
                main.g_PlayerProp.iFreeToken00 = Data.Value;
                break;

            case (int) e.IDX_FTOKEN2:

                main.g_PlayerProp.iFreeToken01 = Data.Value;
                break;

            case (int) e.IDX_FTOKEN3:

                main.g_PlayerProp.iFreeToken02 = Data.Value;
                break;

            case (int) e.IDX_FTOKEN4:

                main.g_PlayerProp.iFreeToken03 = Data.Value;
                break;

            case (int) e.IDX_FTOKEN5:

                main.g_PlayerProp.iFreeToken04 = Data.Value;
                break;

            case (int) e.IDX_FTOKEN6:

                main.g_PlayerProp.iFreeToken05 = Data.Value;
                break;

            case (int) e.IDX_TOKEN:

                main.g_PlayerProp.SetToken(Data.Value);
                break;

            case (int) e.IDX_RES_GOLD:

                // The gold and crystal setters take true as a second argument; the other resource
                // setters take only the value.
                main.g_PlayerProp.Set_iResGold(Data.Value, true);
                break;

            case (int) e.IDX_RES_CRYSTAL:

                main.g_PlayerProp.Set_iResCrystal(Data.Value, true);
                break;

            case (int) e.IDX_RES_MAGIC:

                main.g_PlayerProp.Set_iResMagic(Data.Value);
                break;

            case (int) e.IDX_RES_TROOP:

                main.g_PlayerProp.Set_iResTroop(Data.Value);
                break;

            case (int) e.IDX_RES_SOUL:

                main.g_PlayerProp.Set_iResSoul(Data.Value);
                break;

            case (int) e.IDX_RES_REP:

                main.g_PlayerProp.Set_iResRep(Data.Value);
                break;

            // Gift codes 24 to 28 are accepted and ignored.
            case (int) e.IDX_GIFT1:
                break;

            case (int) e.IDX_GIFT2:
                break;

            case (int) e.IDX_GIFT3:
                break;

            case (int) e.IDX_GIFT4:
                break;

            case (int) e.IDX_GIFT5:
                break;

            case (int) e.IDX_MAX_BAG_SIZE:

                // The size is stored before the bank tab of the common form is refreshed.
                main.g_PlayerProp.iMaxBagSize = Data.Value;
                cFormBank formBank = null;
                var CommForm =
                    (cFormCommon) main.g_DesktopGame.GetForm(typeof(cFormCommon));
                formBank = CommForm.GetTab(
                eFormCommonTab.eTabBank) as cFormBank;
                formBank.UpdateFormBank();
                break;

            case (int) e.IDX_HERO_TRAIN_SLOT:

                main.g_PlayerProp.iHeroTrainSlot = Data.Value;
                break;

            case (int) e.IDX_MAX_HERO_SLOT:

                main.g_PlayerProp.iHeroSlot = Data.Value;
                break;

            case (int) e.IDX_ALE_RANK:

                main.g_PlayerProp.SetAlliacneClass(Data.Value);
                break;
            // Myth count uses the same setter as the long packet's code 41.
            case (int) e.IDX_myth_count:
                main.g_PlayerProp.SetMythTimes(Data.Value);
                break;

            case (int) e.IDX_banquet_count:
                // Banquet count (42) is stored directly.
                main.g_PlayerProp.ibanquetTimes = Data.Value;
                break;

            case (int) e.IDX_HERO_SP_SLOT:

                // The slot count is stored first, then the expedition tab of the common form
                // redraws.
                main.g_PlayerProp.m_HeroExpeditionSlot = Data.Value;

                cFormCommonTabExpedition formExpedition = null;
                var ExpeditionCommForm =
                    (cFormCommon) main.g_DesktopGame.GetForm(typeof(cFormCommon));
                formExpedition =
                    ExpeditionCommForm.GetTab(eFormCommonTab.eTabExpedition) as
                        cFormCommonTabExpedition;
                formExpedition.updateUI0();
                break;
        }
    }

    /// <summary>
    /// Most codes are explicit; IDX_banquet_count and IDX_hunt_count follow IDX_myth_count as 42
    /// and 43. IDX_ALLAINCE (15) and IDX_hunt_count have no case in MsgUpdate, so those types are
    /// ignored here.
    /// </summary>
    [System.Serializable]
    public enum e
    {
        IDX_KINGDOM = 2,

        IDX_FTOKEN1 = 5,

        IDX_FTOKEN2 = 6,

        IDX_FTOKEN3 = 7,

        IDX_FTOKEN4 = 8,

        IDX_FTOKEN5 = 9,

        IDX_FTOKEN6 = 10,

        IDX_TOKEN = 11,

        IDX_RES_GOLD = 13,

        IDX_RES_CRYSTAL = 14,

        IDX_RES_MAGIC = 20,

        IDX_RES_TROOP = 21,

        IDX_RES_SOUL = 22,

        IDX_RES_REP = 23,

        IDX_GIFT1 = 24,

        IDX_GIFT2 = 25,

        IDX_GIFT3 = 26,

        IDX_GIFT4 = 27,

        IDX_GIFT5 = 28,

        IDX_MAX_BAG_SIZE = 30,

        IDX_HERO_TRAIN_SLOT = 31,

        IDX_MAX_HERO_SLOT = 32,

        IDX_ALLAINCE = 15,

        IDX_ALE_RANK = 16,

        IDX_myth_count = 41,

        IDX_banquet_count,

        IDX_hunt_count,

        IDX_HERO_SP_SLOT = 48,
    }
}
