/*
 * Removes one hero from the player's owned list on server request and, if the hero tab is current
 * and visible, tells it which hero was removed. When DelHero reports that the hero was not found,
 * an error is logged and no UI is touched.
 */
using UnityEngine;

//刪除英雄
[System.Serializable]
public class CT_HeroDel : NetPacketClient
{
    public DATA_LONG iHeroID;			//刪除的英雄index

    public CT_HeroDel(int id) : base(id)
    {
        iHeroID = new DATA_LONG(args);
    }

    public override void MsgUpdate()
    {
        Debug.Log("(CF034)CT_HeroDel ");
        int iHeroID = this.iHeroID.Value;
        //刪除英雄列表
        if (null != main.g_PlayerProp)
        {
            // DelHero's boolean result picks the path: false means no hero with this ID was held.
            if(!main.g_PlayerProp.DelHero(this.iHeroID.Value))
                Debug.LogError("(CF034)CT_HeroDel要求刪除不存在英雄:" + iHeroID);
            else
            {
                cFormCommon pCommon = ((cGUIDesktop)(main.g_DesktopGame)).GetForm(typeof(cFormCommon)) as cFormCommon;
                if (null != pCommon)
                {
                    if (pCommon.IsVisible())
                    {
                        if (pCommon.GetCurrentTab() == pCommon.GetTab(eFormCommonTab.eTabHero))
                        {
                            cFormCommonTabHero pTab = pCommon.GetTab(eFormCommonTab.eTabHero) as cFormCommonTabHero;
                            pTab.OnDelHero(this.iHeroID.Value);
                        }
                    }
                }
            }
        }
    }
}
