/*
 * Replaces the client's idle hero list with the full list from the server, re-sorts it, and
 * reinitialises the recruit tab if it is current and visible. A null array returns early and
 * leaves the old list as it was.
 */
using UnityEngine;
using System.Collections.Generic;

//英雄清單
[System.Serializable]
public class CT_HeroList : NetPacketClient
{
    public DATA_LONG_ARRAY aArray;			//一級數值陣列

    public CT_HeroList(int id) : base(id)
    {
        aArray = new DATA_LONG_ARRAY(args);
    }

    public override void MsgUpdate()
    {
        Debug.Log("(CF035)CHeroList ");
        int[] aArray = this.aArray.Value;
        if (aArray == null)
            return;

        if (main.g_PlayerProp.m_IdleHero == null)
            main.g_PlayerProp.m_IdleHero = new List<cHero>();
        else
            main.g_PlayerProp.m_IdleHero.Clear();

        // The array is flat ID/level pairs, and i advances twice per pass: [1001, 5, 1002, 9]
        // yields hero 1001 at level 5 and hero 1002 at level 9.
        for (int i = 0; i < aArray.Length; i++)
        {
            cHero pHero = new cHero();
            pHero.m_iID = aArray[i];
            pHero.m_iLevel = aArray[++i];
            pHero.UpdateAbility();
            main.g_PlayerProp.m_IdleHero.Add(pHero);
        }
        main.g_PlayerProp.SortIdleHero();

        cFormCommon pCommon = ((cGUIDesktop)(main.g_DesktopGame)).GetForm(typeof(cFormCommon)) as cFormCommon;
        if (null != pCommon)
        {
            if (pCommon.IsVisible())
            {
                if (pCommon.GetCurrentTab() == pCommon.GetTab(eFormCommonTab.eTabHeroRecruit))
                {
                    cFormCommonTabHeroRecruit pTab = pCommon.GetTab(eFormCommonTab.eTabHeroRecruit) as cFormCommonTabHeroRecruit;
                    pTab.OnHeroListInit();
                }
            }
        }
    }
}
