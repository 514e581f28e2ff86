/*
 * Updates the personal shop tab of the common form from a shop packet. ShopIndex serves as the
 * subtype, and only value 3 acts: it stores item counts from the mapping and then refreshes the
 * shown numbers.
 */
using UnityEngine;

[System.Serializable]
public class CT_PersonShop : NetPacketClient
{
    public DATA_SHORT ShopIndex;

    public DATA_BYTE MoneyType;
    public DATA_MIXED_MAPPING ItemData;

    public CT_PersonShop(int id) : base(id)
    {
        ShopIndex = new DATA_SHORT(args);
        MoneyType = new DATA_BYTE(args);
        ItemData = new DATA_MIXED_MAPPING(args);
    }

    public override void MsgUpdate()
    {
        var CommForm =
            (cFormCommon) main.g_DesktopGame.GetForm(typeof(cFormCommon));
        var PersonShopForm =
            CommForm.GetTab(eFormCommonTab.eTabPersonShop) as
                cFormPersonShop;
        int ctype = ShopIndex.Value;
        switch (ctype)
        {
            // Values 1 and 2 are accepted but change nothing.
            case 1:
                break;

            case 2:
                break;

            case 3:
                PersonShopForm.ServerUpDateNumber(ItemData.Value);
                PersonShopForm.updataNum();
                break;
        }
    }
}
