/*
 * Applies one change to the idle hero list, chosen by bCMD: add, delete, or build a hero only to
 * show the card animation. Add ignores an ID already in the list; otherwise it creates the hero
 * from the ID and sHeroLv, appends it and re-sorts. Delete removes the first entry with the ID and
 * updates the recruit tab. For add and show, bShowType then picks which card screen, if any,
 * presents the hero.
 */
using UnityEngine;
using System.Collections.Generic;

//待機英雄變動
[System.Serializable]
public class CT_HeroListChange : NetPacketClient
{
    /// <summary>
    /// Values start at 1 and are compared with the byte in bCMD; a byte outside 1 to 3 matches no
    /// branch and does nothing.
    /// </summary>
    public enum EnumCMD
    {
        HERO_CMD_ADD = 1,						//新增
        HERO_CMD_DEL,							//刪除
        HERO_CMD_ADDSHOW,                       //ADD 結算用
    }

    public DATA_BYTE bCMD;								//type 1:add, 2:del 
    public DATA_LONG iHeroID;							//heroid

    public DATA_SHORT sHeroLv;							//ADD 特別用 heroLv

    /// <summary>
    /// Read only by the add and show branches: 0 skips the animation, 1 uses the card-get form, 2
    /// the card-draw form.
    /// </summary>
    public DATA_BYTE bShowType;							//ADD 特別用 是否要跳出圓盤取得畫面要求 (0 不要跳圓盤, 1抽中, 2自選或抽卡)

    public CT_HeroListChange(int id) : base(id)
    {
        bCMD = new DATA_BYTE(args);
        iHeroID = new DATA_LONG(args);
        sHeroLv = new DATA_SHORT(args);
        bShowType = new DATA_BYTE(args);
    }

    public override void MsgUpdate()
    {
        Debug.Log("(CF036)CHeroListChange ");
        byte iCMD = this.bCMD.Value;
        int iHeroID = this.iHeroID.Value;

        if (null == main.g_PlayerProp.m_IdleHero)
            main.g_PlayerProp.m_IdleHero = new List<cHero>();

        int i;
        cHero pHero;
        if (iCMD == (byte)CT_HeroListChange.EnumCMD.HERO_CMD_ADD)
        {
            // A duplicate add returns here, before sorting or any animation, so nothing changes.
            for (i = 0; i < main.g_PlayerProp.m_IdleHero.Count; i++)
            {
                if (main.g_PlayerProp.m_IdleHero[i].m_iID == iHeroID)
                    return;
            }

            pHero = new cHero();
            pHero.m_iID = iHeroID;
            pHero.m_iLevel = this.sHeroLv.Value;
            pHero.UpdateAbility();
            main.g_PlayerProp.m_IdleHero.Add(pHero);
            main.g_PlayerProp.SortIdleHero();

            //增加或刪除時需 跳出武將轉動畫 
            cGUIForm pForm = ((cGUIDesktop)(main.g_DesktopGame)).GetForm(typeof(cFormHeroCardGet));
            cGUIForm pFormDraw = ((cGUIDesktop)(main.g_DesktopGame)).GetForm(typeof(cFormHeroCardDraw));

            // Both show types depend on the card-get form being found, even type 2, which then
            // calls the draw form; show types other than 0, 1 and 2 do nothing.
            if (null != pForm)
            {
                var nType = this.bShowType.Value;
                if (nType == 0)
                {
                    return;
                }
                else if (nType == 1)
                {
                    (pForm as cFormHeroCardGet).GetHero(pHero, true);
                }
                else if (nType == 2)
                {
                    (pFormDraw as cFormHeroCardDraw).DrawCardGetHero(pHero, true);
                }
            }
        }
        else if (iCMD == (byte)CT_HeroListChange.EnumCMD.HERO_CMD_DEL)
        {
            for (i = 0; i < main.g_PlayerProp.m_IdleHero.Count; i++)
            {
                // Only the first match is removed before the loop stops; an ID not in the list is
                // ignored with no UI change.
                if (main.g_PlayerProp.m_IdleHero[i].m_iID == iHeroID)
                {
                    main.g_PlayerProp.m_IdleHero.RemoveAt(i);
                    cFormCommon pCommon = ((cGUIDesktop)(main.g_DesktopGame)).GetForm(typeof(cFormCommon)) as cFormCommon;
                    if (null != pCommon)
                    {
                        if (pCommon.IsVisible())
                        {
                            if (pCommon.GetCurrentTab() == pCommon.GetTab(eFormCommonTab.eTabHeroRecruit))
                            {
                                cFormCommonTabHeroRecruit pTab = pCommon.GetTab(eFormCommonTab.eTabHeroRecruit) as cFormCommonTabHeroRecruit;
                                pTab.OnDelHero(iHeroID);
                            }
                        }
                    }
                    break;
                }
            }
        }
        else if (iCMD == (byte)CT_HeroListChange.EnumCMD.HERO_CMD_ADDSHOW)
        {
            // This hero is never added to m_IdleHero; it exists only to be shown by the card
            // screens.
            pHero = new cHero();
            pHero.m_iID = iHeroID;
            pHero.m_iLevel = this.sHeroLv.Value;
            pHero.UpdateAbility();

            //增加或刪除時需 跳出武將轉動畫 
            cGUIForm pForm = ((cGUIDesktop)(main.g_DesktopGame)).GetForm(typeof(cFormHeroCardGet));
            cGUIForm pFormDraw = ((cGUIDesktop)(main.g_DesktopGame)).GetForm(typeof(cFormHeroCardDraw));

            if (null != pForm)
            {
                var nType = this.bShowType.Value;
                if (nType == 0)
                {
                    return;
                }
                else if (nType == 1)
                {
                    (pForm as cFormHeroCardGet).GetHero(pHero, true);
                }
                else if (nType == 2)
                {
                    (pFormDraw as cFormHeroCardDraw).DrawCardGetHero(pHero, true);
                }
            }
       }
    }
}
