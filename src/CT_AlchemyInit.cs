/*
 * Takes the full alchemy state from the server: a short count, a long value and four mixed arrays,
 * one for each alchemy item slot. MsgUpdate copies these into the player's alchemy fields. It then
 * rebuilds the alchemy tab, but only when that tab is the visible current one.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class CT_AlchemyInit : NetPacketClient
{
    public DATA_SHORT times;
    public DATA_LONG prize;
    public DATA_MIXED_ARRAY item1;
    public DATA_MIXED_ARRAY item2;
    public DATA_MIXED_ARRAY item3;
    public DATA_MIXED_ARRAY item4;

    public CT_AlchemyInit(int id) : base(id)
    {
        // Construction order follows the wire order of the packet fields, so reordering these
        // lines breaks decoding.
        this.times = new DATA_SHORT(args);
        this.prize = new DATA_LONG(args);
        this.item1 = new DATA_MIXED_ARRAY(args);
        this.item2 = new DATA_MIXED_ARRAY(args);
        this.item3 = new DATA_MIXED_ARRAY(args);
        this.item4 = new DATA_MIXED_ARRAY(args);
    }

    public override void MsgUpdate()
    {
        Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("CT_AlchemyInit", "times = "), (object)times.Value), " , "), "prize = "), (object)prize.Value));
        // If there are no player properties, the whole packet is dropped, including the interface
        // refresh.
        if (main.g_PlayerProp != null)
        {
            main.g_PlayerProp.iAlcTimes = times.Value;
            main.g_PlayerProp.iAlcForcePrize = prize.Value;
            // Each array is read as level at index 0, progress at 1, m_Num at 2 and m_Cry at 3.
            // Slots 0 to 3 of cAlcItem take item1 to item4.
            AlchemyItem ai = main.g_PlayerProp.cAlcItem[0];
            ai.m_Level = item1.Value.GetItem_INT(0);
            ai.m_Prog = item1.Value.GetItem_INT(1);
            ai.m_Num = item1.Value.GetItem_INT(2);
            ai.m_Cry = item1.Value.GetItem_INT(3);
            ai = main.g_PlayerProp.cAlcItem[1];
            ai.m_Level = item2.Value.GetItem_INT(0);
            ai.m_Prog = item2.Value.GetItem_INT(1);
            ai.m_Cry = item2.Value.GetItem_INT(3);
            ai.m_Num = item2.Value.GetItem_INT(2);
            ai = main.g_PlayerProp.cAlcItem[2];
            ai.m_Level = item3.Value.GetItem_INT(0);
            ai.m_Prog = item3.Value.GetItem_INT(1);
            ai.m_Cry = item3.Value.GetItem_INT(3);
            ai.m_Num = item3.Value.GetItem_INT(2);
            ai = main.g_PlayerProp.cAlcItem[3];
            ai.m_Level = item4.Value.GetItem_INT(0);
            ai.m_Prog = item4.Value.GetItem_INT(1);
            ai.m_Cry = item4.Value.GetItem_INT(3);
            ai.m_Num = item4.Value.GetItem_INT(2);
            cFormCommonTab tab = null;
            cFormCommon form_c_common = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormCommon)) as cFormCommon;
            cFormCommonTab currenttab = null;
            // The interface is rebuilt only when the common form is visible and the alchemy tab is
            // the one shown; otherwise only the data changes.
            if (((cGUIForm)form_c_common).IsVisible())
            {
                currenttab = form_c_common.GetCurrentTab();
                tab = form_c_common.GetTab(eFormCommonTab.eTabAlchemy);
                if (object.ReferenceEquals(tab, currenttab))
                    (tab as cFormCommonTabAlchemy).RebuildInterface();
            }
        }
    }
}
