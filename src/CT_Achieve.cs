/*
 * Takes a server packet holding a type byte and a mixed mapping, and passes the mapping to the
 * achievement tab of the common form.
 */
using System;
using Boo.Lang.Runtime;

[Serializable]
public class CT_Achieve : NetPacketClient
{
    public DATA_BYTE bServerData;
    public DATA_MIXED_MAPPING bServerData1;

    public CT_Achieve(int id) : base(id)
    {
        // Each field takes its value from args in the order it is built, so this order must match
        // the packet layout.
        this.bServerData = new DATA_BYTE(args);
        this.bServerData1 = new DATA_MIXED_MAPPING(args);
    }

    public override void MsgUpdate()
    {
        int iType = bServerData.Value;
        MudDataMixedMapping islandC_java_util_Map = bServerData1.Value;
        cFormAchievement tab = null;
        cFormCommon form_c_common = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormCommon)) as cFormCommon;
        tab = form_c_common.GetTab(eFormCommonTab.eTabAchievement) as cFormAchievement;

        // Type 1 sets the whole achievement state and type 2 applies an update; any other value is
        // ignored.
        switch (iType)
        {
            case 1:
                tab.ServerSetAchievement(islandC_java_util_Map);
                break;
            case 2:
                tab.ServerUpdateAchievement(islandC_java_util_Map);
                break;
        }
    }
}
