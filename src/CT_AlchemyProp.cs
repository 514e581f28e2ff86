/*
 * Applies incremental alchemy changes that arrive as a mapping with integer keys. Keys 1 and 2 set
 * the player's forced-prize and total-times values. Any other key names an item slot by its tens
 * digit and a field by its units digit. A small rise in an item's amount also starts an add effect
 * on the alchemy tab, and the tab is rebuilt afterwards if it is the visible current one.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class CT_AlchemyProp : NetPacketClient
{
    /// <summary>
    /// Keys 3 to 5 have no case of their own in MsgUpdate, so they decode to group -1 and are
    /// skipped.
    /// </summary>
    [Serializable]
    public enum e
    {
        PROP_FORCE_PRIZE = 1,
        PROP_TOTAL_TIMES = 2,
        PROP_P_LEVEL = 3,
        PROP_P_EXP = 4,
        PROP_P_AMOUNT = 5
    }

    public DATA_MIXED_MAPPING Data;

    public CT_AlchemyProp(int id) : base(id)
    {
        this.Data = new DATA_MIXED_MAPPING(args);
    }

    public override void MsgUpdate()
    {
        MudDataMixedMapping mixed_Mapping = Data.Value;
        int mapping_cnt = mixed_Mapping.GetCount();
        cFormCommonTab tab = null;
        cFormCommon form_c_common = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormCommon)) as cFormCommon;
        cFormCommonTab currenttab = null;
        tab = form_c_common.GetTab(eFormCommonTab.eTabAlchemy);
        Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition("CT_AlchemyProp mappingCnt:", mapping_cnt.ToString()), "\n"));
        int key = 0;
        int group = 0;
        int subgroup = 0;
        int value = 0;
        int alchemy_add_amount = 0;
        for (int i = 0; i < mapping_cnt; i++)
        {
            key = mixed_Mapping.GetKey_INT(i);
            // The value at the same index i is read by treating the mapping as a mixed array.
            value = ((MudDataMixedArray)mixed_Mapping).GetItem_INT(i);
            switch (key)
            {
                case (int)e.PROP_TOTAL_TIMES:
                    main.g_PlayerProp.iAlcTimes = value;
                    break;
                case (int)e.PROP_FORCE_PRIZE:
                    main.g_PlayerProp.iAlcForcePrize = value;
                    break;
                default:
                    // For example, key 23 gives group 1 and subgroup 2, which is the amount of
                    // cAlcItem[1]. Keys below 10 give a negative group and are skipped, and so are
                    // groups past the end of the item list.
                    group = key / 10 - 1;
                    subgroup = key % 10 - 1;
                    if (group < 0 || group >= ((System.Collections.ICollection)main.g_PlayerProp.cAlcItem).Count)
                        break;
                    AlchemyItem alItem = main.g_PlayerProp.cAlcItem[group];
                    switch (subgroup)
                    {
                        case 0:
                            alItem.m_Level = value;
                            break;
                        case 1:
                            alItem.m_Prog = value;
                            break;
                        case 2:
                            // The change in amount drives the add effect. Only gains of 1 to 3
                            // animate; a loss, no change or a larger jump is stored without an
                            // effect.
                            alchemy_add_amount = value - alItem.m_Num;
                            alItem.m_Num = value;
                            if (alchemy_add_amount > 0 && alchemy_add_amount <= 3)
                                (tab as cFormCommonTabAlchemy).SetAddEfx(group, alchemy_add_amount);
                            break;
                        case 3:
                            alItem.m_Cry = value;
                            break;
                    }
                    break;
            }
        }
        if (((cGUIForm)form_c_common).IsVisible())
        {
            currenttab = form_c_common.GetCurrentTab();
            if (object.ReferenceEquals(tab, currenttab))
                (tab as cFormCommonTabAlchemy).RebuildInterface();
        }
    }

}
