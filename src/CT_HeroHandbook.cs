/*
 * Routes a hero-illustration update to the illustration tab of the common form. The byte code
 * picks the handler: 1 ServerData, 2 AddSymbol, 3 GetReward, 4 SetMax. Each handler gets the same
 * mixed array, and any other code is ignored.
 */
using UnityEngine;

//更新武將圖鑑
[System.Serializable]
public class CT_HeroHandbook : NetPacketClient
{
    public DATA_BYTE bServerData;					//武將圖鑑
    public DATA_MIXED_ARRAY bServerData1;

    public CT_HeroHandbook(int id) : base(id)
    {
        bServerData = new DATA_BYTE(args);
        bServerData1 = new DATA_MIXED_ARRAY(args);
    }

    public override void MsgUpdate()
    {
        int bServerData = this.bServerData.Value;
        MudDataMixedArray aServerData = bServerData1.Value;

        cFormCommonTabHeroIllustration pTab = null;
        cFormCommon pCommon = ((cGUIDesktop)(main.g_DesktopGame)).GetForm(typeof(cFormCommon)) as cFormCommon;
        // The tab is fetched and called whether or not the form is visible.
        pTab = pCommon.GetTab(eFormCommonTab.eTabHeroIllustration) as cFormCommonTabHeroIllustration;

        if (bServerData == 1)
            pTab.ServerData(aServerData);
        else if (bServerData == 2)
            pTab.AddSymbol(aServerData);
        else if (bServerData == 3)
            pTab.GetReward(aServerData);
        else if (bServerData == 4)
            pTab.SetMax(aServerData);
    }
}
