/*
 * Applies a server update of one idle hero's properties, following the same steps as the
 * owned-hero update but against main.g_PlayerProp.m_IdleHero and with a smaller key set. Each
 * handled key is parsed into a local, the hero is found by ID or appended, and only the sent
 * fields are copied. Abilities are then recomputed and the idle list re-sorted. If the recruit tab
 * is current and visible, it is given the updated hero.
 */
using UnityEngine;
using System.Collections.Generic;

//更新待機英雄數值
[System.Serializable]
public class CT_HeroListData : NetPacketClient
{
	public DATA_LONG iHeroID;			//返回的英雄index
	/// <summary>
	/// Maps numeric property keys to an int or, for 105 and 107, to a two-element array.
	/// </summary>
	public DATA_MIXED_MAPPING aData;   //武將更新

    public CT_HeroListData(int id) : base(id)
    {
        iHeroID = new DATA_LONG(args);
        aData = new DATA_MIXED_MAPPING(args);
    }

    public override void MsgUpdate()
    {
        Debug.Log("(CF037)CHeroListData ");
        int iHeroID = this.iHeroID.Value;

        int iDataCount = aData.Value.GetCount();
        int iIndex_Lv = -1;//101
        int iIndex_ReBirth = -1;//102
        int iIndex_Exp = -1;//103
        int iIndex_HP = -1;//104
        int[] iIndex_Army = new int[2] { -1, -1 };//105
        int iIndex_DefArmy = -1;//106
        int[] iIndex_TempArmy = new int[2] { -1, -1 };
        // Stunt fields default to -1, like the others, and are written only when present.
        int iIndex_SPSkill = -1;//111
        int iIndex_SPExp = -1;//112
        int iIndex_SPLevel = -1;//113
        // Only keys 101 to 107 and 111 to 113 are handled; others, such as 108 to 110 and 114 to
        // 116, are skipped. A repeated key keeps its last value.
        for (int i = 0; i < iDataCount; i++)
        {
            int iKey = aData.Value.GetKey_INT(i);

            switch (iKey)
            {
                //CT_HeroData.EnumAbility.eHERO_PROP_LEVEL
                case 101: iIndex_Lv = aData.Value.GetItem_INT(i); break;
                case 102: iIndex_ReBirth = aData.Value.GetItem_INT(i); break;
                case 103: iIndex_Exp = aData.Value.GetItem_INT(i); break;
                case 104: iIndex_HP = aData.Value.GetItem_INT(i); break;
                // Key 105 holds two army slots; for example, [4, 0] sets slot 0 to 4 and slot 1 to
                // 0, while a slot of -1 leaves that slot as it was.
                case 105:
                    iIndex_Army[0] = aData.Value.GetItem_MIXEDARRAY(i).GetItem_INT(0);
                    iIndex_Army[1] = aData.Value.GetItem_MIXEDARRAY(i).GetItem_INT(1);
                    break;
                case 106: iIndex_DefArmy = aData.Value.GetItem_INT(i); break;
                case 107:
                    iIndex_TempArmy[0] = aData.Value.GetItem_MIXEDARRAY(i).GetItem_INT(0);
                    iIndex_TempArmy[1] = aData.Value.GetItem_MIXEDARRAY(i).GetItem_INT(1);
                    break;
                case 111: iIndex_SPSkill = aData.Value.GetItem_INT(i); break;
                case 112: iIndex_SPExp = aData.Value.GetItem_INT(i); break;
                case 113: iIndex_SPLevel = aData.Value.GetItem_INT(i); break;
            }
        }

        // With no player data, the parsed values are discarded.
        if (null != main.g_PlayerProp)
        {
            if (null == main.g_PlayerProp.m_IdleHero)
                main.g_PlayerProp.m_IdleHero = new List<cHero>();

            int iHeroCount = main.g_PlayerProp.m_IdleHero.Count;
            bool isGet = false;
            int i = 0;
            // Linear search by m_iID; an unknown ID creates and appends a new idle hero, so this
            // update can also add one.
            for (; i < iHeroCount; ++i)
            {
                if (main.g_PlayerProp.m_IdleHero[i].m_iID == iHeroID)
                {
                    isGet = true;
                    break;
                }
            }

            cHero pHero = null;
            if (isGet)
                pHero = main.g_PlayerProp.m_IdleHero[i];
            else
            {
                pHero = new cHero();
                main.g_PlayerProp.m_IdleHero.Add(pHero);
            }

            pHero.m_iID = iHeroID;

            if (iIndex_Lv > -1)
                pHero.m_iLevel = iIndex_Lv;

            if (iIndex_ReBirth > -1)
                pHero.m_iReBirth = iIndex_ReBirth;

            if (iIndex_Exp > -1)
                pHero.m_iExp = iIndex_Exp;

            // As in the owned-hero update, key 104 is stored in m_iArmy.
            if (iIndex_HP > -1)
                pHero.m_iArmy = iIndex_HP;

            if (iIndex_Army[0] > -1)
                pHero.m_iArmyType[0] = iIndex_Army[0];

            if (iIndex_Army[1] > -1)
                pHero.m_iArmyType[1] = iIndex_Army[1];

            if (iIndex_DefArmy > -1)
                pHero.iDefaultArmy = iIndex_DefArmy;

            if (iIndex_TempArmy[0] > -1)
                pHero.m_iArmyTypeTemp[0] = iIndex_TempArmy[0];

            if (iIndex_TempArmy[1] > -1)
                pHero.m_iArmyTypeTemp[1] = iIndex_TempArmy[1];

            if (iIndex_SPSkill > -1)
                pHero.m_iStunt = iIndex_SPSkill;
            if (iIndex_SPExp > -1)
                pHero.m_iStuntExp = iIndex_SPExp;
            if (iIndex_SPLevel > -1)
                pHero.m_iStuntLevel = iIndex_SPLevel;

            // Abilities are recomputed only after every field is written; only the idle list is
            // re-sorted, and the owned list is left alone.
            pHero.UpdateAbility();
            main.g_PlayerProp.SortIdleHero();

            cFormCommon pCommon = ((cGUIDesktop)(main.g_DesktopGame)).GetForm(typeof(cFormCommon)) as cFormCommon;
            if (null != pCommon)
            {
                if (pCommon.IsVisible())
                {
                    // The recruit tab is updated only when the form is visible and that tab is
                    // current.
                    if (pCommon.GetCurrentTab() == pCommon.GetTab(eFormCommonTab.eTabHeroRecruit))
                    {
                        cFormCommonTabHeroRecruit pTab = pCommon.GetTab(eFormCommonTab.eTabHeroRecruit) as cFormCommonTabHeroRecruit;
                        pTab.SetHero(pHero);
                    }
                }
            }
        }
    }
}
