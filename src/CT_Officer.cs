/*
 * Routes an officer packet by its subtype byte. Subtype 1 loads rank data into the official-rank
 * tab of the common form and brings that tab forward; subtype 2 passes the first integer of the
 * payload to the main bubble form; other subtypes are ignored.
 */
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;

[System.Serializable]
public class CT_Officer : NetPacketClient
{
    public DATA_BYTE bServerData;

    public DATA_MIXED_ARRAY bServerData1;

    public CT_Officer(int id) : base(id)
    {
        bServerData = new DATA_BYTE(args);
        bServerData1 = new DATA_MIXED_ARRAY(args);
    }

    public override void MsgUpdate()
    {
        var stype = bServerData.Value;
        var data = bServerData1.Value;
        cFormOfficialRank OfficialRankForm = null;
        var CommForm =
            (cFormCommon) main.g_DesktopGame.GetForm(typeof(cFormCommon));
        OfficialRankForm = CommForm.GetTab(eFormCommonTab.eTabOfficialRank) as cFormOfficialRank;
        // CommTab stays null while the common form is hidden, so case 1 then switches to the rank
        // tab unless that tab is itself null.
        cFormCommonTab CommTab = null;
        if (CommForm.IsVisible())
            CommTab = CommForm.GetCurrentTab();
        int ctype = stype;
        switch (ctype)
        {
            case 1:
                OfficialRankForm.ServerSetOfficialRank(data);
                if (!RuntimeServices.EqualityOperator(OfficialRankForm, CommTab))
                    CommForm.ShowTab(eFormCommonTab.eTabOfficialRank);
                break;

            case 2:
                var officestringID = data.GetItem_INT(0);

                var bubble =
                    (cFormMainBubble) main.g_DesktopGame.GetForm(typeof(cFormMainBubble));
                if (bubble != null)
                    ((cFormMainBubble) bubble).UpdateOfficerArray(officestringID);
                break;
        }
    }
}
