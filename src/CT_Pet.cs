/*
 * Forwards war-spirit packets to the war-spirit tab of the common form. The subtype byte picks
 * init, update, change, add or remove for values 1 to 5, and the mixed array is passed on
 * unchanged.
 */
using Boo.Lang;

[System.Serializable]
public class CT_Pet : NetPacketClient
{
    public DATA_BYTE bServerData;

    public DATA_MIXED_ARRAY bServerData1;

    public CT_Pet(int id) : base(id)
    {
        bServerData = new DATA_BYTE(args);
        bServerData1 = new DATA_MIXED_ARRAY(args);
    }

    public override void MsgUpdate()
    {
        int itype = bServerData.Value;
        MudDataMixedArray data = bServerData1.Value;
        var formcommon =
            (cFormCommon) main.g_DesktopGame.GetForm(typeof(cFormCommon));
        // Nothing happens when the common form or its war-spirit tab is missing, or when the
        // subtype is outside 1 to 5.
        if (formcommon != null)
        {
            var petTab =
                (cFormCommonTabWarSpirit) formcommon.GetTab(eFormCommonTab.eTabWarSpirit);
            if (petTab != null)
            {
                int ctype = itype;
                switch (ctype)
                {
                    case 1:
                        petTab.SpiritInit(data);
                        break;

                    case 2:
                        petTab.SpiritUpdate(data);
                        break;

                    case 3:
                        petTab.SpiritChange(data);
                        break;

                    case 4:
                        petTab.SpiritAdd(data);
                        break;

                    case 5:
                        petTab.SpiritRemove(data);
                        break;
                }
            }
        }
    }
}
