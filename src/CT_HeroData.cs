/*
 * Applies a server update of one owned hero's properties to the local player's hero list, then
 * refreshes whichever hero screens are open. MsgUpdate first scans the key/value mapping into one
 * local per property, each starting at a marker that means "not sent". It then finds the hero in
 * main.g_PlayerProp.m_Hero by ID or appends a new one, and copies over only the properties that
 * were sent. Next it recomputes abilities and re-sorts both hero lists. Change flags gathered
 * during the copy decide which tabs and forms redraw, and nothing at all is applied when
 * main.g_PlayerProp is null.
 */
using UnityEngine;
using System.Collections.Generic;

//更新英雄的屬性
[System.Serializable]
public class CT_HeroData : NetPacketClient
{
    /// <summary>
    /// Property keys used in aData; values count up from 101 in declaration order, so
    /// eHERO_PROP_SP_LOCK is 116, matching the numbers noted beside the locals in MsgUpdate.
    /// </summary>
    [System.Serializable]
    public enum EnumAbility
    {
        eHERO_PROP_LEVEL = 101,              //屬性：  等級
        eHERO_PROP_REBIRTH,                  //屬性：  轉生次數，限定等級的存在
        eHERO_PROP_EXP,                      //屬性：  附著英雄經驗，類似化靈
        eHERO_PROP_HP,                       //兵力
        eHERO_PROP_ARMY,                     //兵種
        eHERO_PROP_DEF_ARMY,                 //預設兵種
        eHERO_PROP_TMP_ARMY,                 //暫時加成兵種
        eHERO_PROP_TRAIN_TIME,               //訓練時間
        eHERO_PROP_TRAIN_TYPE,               //訓練型態
        eHERO_PROP_TRAIN_EXPIRE,             //訓練時間
        eHERO_PROP_SP_SKILL,                 //(特技)
        eHERO_PROP_SP_EXP,                   //(特技經驗)
        eHERO_PROP_SP_LEVEL,                 //(特技等級)
        eHERO_PROP_SP_TYPE,                  //(特技技別)
        eHERO_PROP_SP_EXPIRE,                //(特技消失時間)
        eHERO_PROP_SP_LOCK                   //特技鎖
    }
    public DATA_LONG	iHeroID;			//返回的英雄index
    /// <summary>
    /// Each entry maps a key from EnumAbility to a single int or, for the army and temporary army
    /// keys, to a two-element array.
    /// </summary>
    public DATA_MIXED_MAPPING aData;   //武將更新 , 102：等級(Byte)

    public CT_HeroData(int id) : base(id)
    {
        iHeroID = new DATA_LONG(args);
        aData = new DATA_MIXED_MAPPING(args);
    }

    public override void MsgUpdate()
    {
        // This local shadows the field; from here on iHeroID is the received int ID.
        int iHeroID = this.iHeroID.Value; 

        int iDataCount = aData.Value.GetCount();
        // Most locals start at -1, and their fields are copied only when the value is above -1, so
        // an absent key, or a received value of -1 or lower, leaves the hero's field untouched.
        int iIndex_Lv = -1;//101
        int iIndex_ReBirth = -1;//102
        int iIndex_Exp = -1;//103
        int iIndex_HP = -1;//104
        // Both army arrays hold two slots that are checked against -1 separately, so one slot can
        // change without the other.
        int[] iIndex_Army = new int[2] { -1,-1};//105
        int iIndex_DefArmy = -1;//106
        int[] iIndex_TempArmy = new int[2] { -1, -1 };//107
        int iIndex_TrainTime = -1;//108
        int iIndex_TrainType = -1;//109
        int iIndex_TrainExpire = -1;//110
        int iIndex_SPSkill = -1;//111
        int iIndex_SPExp = -1;//112
        int iIndex_SPLevel = -1;//113
        // This field uses -10 as its "not sent" marker, so received values from -9 upward,
        // including 0 and -1, are applied.
        int iIndex_SPType = -10;//114
        int iIndex_SPExpirt = -1;//115
        int iIndex_SPLock = -1;//116(SP技鎖)
        // Keys not in the switch are skipped; if a key appears twice, the later entry wins.
        for (int i = 0; i < iDataCount; i++)
        {
            int iKey = aData.Value.GetKey_INT(i);

            switch (iKey)
            {
                case (int)CT_HeroData.EnumAbility.eHERO_PROP_LEVEL: 
                    iIndex_Lv = aData.Value.GetItem_INT(i); 
                    break;
                case (int)CT_HeroData.EnumAbility.eHERO_PROP_REBIRTH: 
                    iIndex_ReBirth = aData.Value.GetItem_INT(i); 
                    break;
                case (int)CT_HeroData.EnumAbility.eHERO_PROP_EXP: 
                    iIndex_Exp = aData.Value.GetItem_INT(i); 
                    break;
                case (int)CT_HeroData.EnumAbility.eHERO_PROP_HP: 
                    iIndex_HP = aData.Value.GetItem_INT(i); 
                    break;
                case (int)CT_HeroData.EnumAbility.eHERO_PROP_ARMY:
                    // Elements 0 and 1 of the nested array fill the two slots; for example, [3, 7]
                    // sets slot 0 to 3 and slot 1 to 7.
                    iIndex_Army[0] = aData.Value.GetItem_MIXEDARRAY(i).GetItem_INT(0);
                    iIndex_Army[1] = aData.Value.GetItem_MIXEDARRAY(i).GetItem_INT(1);
                    break;
                case (int)CT_HeroData.EnumAbility.eHERO_PROP_DEF_ARMY: 
                    iIndex_DefArmy = aData.Value.GetItem_INT(i); 
                    break;
                case (int)CT_HeroData.EnumAbility.eHERO_PROP_TMP_ARMY:
                    iIndex_TempArmy[0] = aData.Value.GetItem_MIXEDARRAY(i).GetItem_INT(0);
                    iIndex_TempArmy[1] = aData.Value.GetItem_MIXEDARRAY(i).GetItem_INT(1);
                    break;
                case (int)CT_HeroData.EnumAbility.eHERO_PROP_TRAIN_TIME: 
                    iIndex_TrainTime = aData.Value.GetItem_INT(i); 
                    break;
                case (int)CT_HeroData.EnumAbility.eHERO_PROP_TRAIN_TYPE: 
                    iIndex_TrainType = aData.Value.GetItem_INT(i); 
                    break;
                case (int)CT_HeroData.EnumAbility.eHERO_PROP_TRAIN_EXPIRE: 
                    iIndex_TrainExpire = aData.Value.GetItem_INT(i);
                    break;
                case (int)CT_HeroData.EnumAbility.eHERO_PROP_SP_SKILL: 
                    iIndex_SPSkill = aData.Value.GetItem_INT(i); 
                    break;
                case (int)CT_HeroData.EnumAbility.eHERO_PROP_SP_EXP: 
                    iIndex_SPExp = aData.Value.GetItem_INT(i); 
                    break;
                case (int)CT_HeroData.EnumAbility.eHERO_PROP_SP_LEVEL: 
                    iIndex_SPLevel = aData.Value.GetItem_INT(i); 
                    break;
                case (int)CT_HeroData.EnumAbility.eHERO_PROP_SP_TYPE:
                    iIndex_SPType = aData.Value.GetItem_INT(i);
                    break;
                case (int)CT_HeroData.EnumAbility.eHERO_PROP_SP_EXPIRE:
                    iIndex_SPExpirt = aData.Value.GetItem_INT(i);
                    break;
                case (int)CT_HeroData.EnumAbility.eHERO_PROP_SP_LOCK:
                    iIndex_SPLock = aData.Value.GetItem_INT(i);
                    break;
            }
        }
        bool bArmyChange = false;

        bool bTrainChange = false;

        bool bTempArmyChange = false;

        // When the player data is not loaded, the whole update, UI refresh included, is dropped.
        if (main.g_PlayerProp != null)
        {
            if (main.g_PlayerProp.m_Hero == null)
                main.g_PlayerProp.m_Hero = new List<cHero>();

            int iHeroCount = main.g_PlayerProp.m_Hero.Count;
            bool isGet = false;
            int i = 0;
            // Linear search by m_iID; when isGet is true, i is left at the match's index.
            for (; i < iHeroCount; ++i)
            {
                if (main.g_PlayerProp.m_Hero[i].m_iID == iHeroID)
                {
                    isGet = true;
                    break;
                }
            }

            cHero pHero = null;
            if (isGet)
                pHero = main.g_PlayerProp.m_Hero[i];
            else
            {
                // An update for an unknown ID creates the hero and appends it, so this packet can
                // also add owned heroes.
                pHero = new cHero();
                main.g_PlayerProp.m_Hero.Add(pHero);
            }

            pHero.m_iID = iHeroID;

            if (iIndex_Lv > -1)
                pHero.m_iLevel = iIndex_Lv;

            if (iIndex_ReBirth > -1)
                pHero.m_iReBirth = iIndex_ReBirth;

            if (iIndex_Exp > -1)
                pHero.m_iExp = iIndex_Exp;

            // The hit-point value (key 104) is stored in m_iArmy.
            if (iIndex_HP > -1)
                pHero.m_iArmy = iIndex_HP;

            if (iIndex_Army[0] > -1)
                pHero.m_iArmyType[0] = iIndex_Army[0];

            if (iIndex_Army[1] > -1)
                pHero.m_iArmyType[1] = iIndex_Army[1];

            if (iIndex_DefArmy > -1)
                pHero.iDefaultArmy = iIndex_DefArmy;

            // A change to either army slot or to the default army marks the army tab for redraw.
            bArmyChange = iIndex_Army[0] > -1 || iIndex_Army[1] > -1 || iIndex_DefArmy > -1;

            if (iIndex_TempArmy[0] > -1)
                pHero.m_iArmyTypeTemp[0] = iIndex_TempArmy[0];

            if (iIndex_TempArmy[1] > -1)
                pHero.m_iArmyTypeTemp[1] = iIndex_TempArmy[1];

            bTempArmyChange = iIndex_TempArmy[0] > -1 || iIndex_TempArmy[1] > -1;

            if (iIndex_SPSkill > -1)
                pHero.m_iStunt = iIndex_SPSkill;

            if (iIndex_SPExp > -1)
                pHero.m_iStuntExp = iIndex_SPExp;

            if (iIndex_SPLevel > -1)
                pHero.m_iStuntLevel = iIndex_SPLevel;

            // The stored expedition type is one less than received: 3 becomes 2, and a received 0
            // becomes -1.
            if (iIndex_SPType > -10)
                pHero.m_iExpeditionType = iIndex_SPType - 1;

            // The server sends remaining seconds; adding Time.realtimeSinceStartup turns that into
            // an end time on Unity's local clock. For example, 600 received at 120.5 s gives
            // 720.5.
            if (iIndex_SPExpirt > -1)
                pHero.m_iExpeditionEndTime = iIndex_SPExpirt + Time.realtimeSinceStartup;

            if (iIndex_TrainTime > -1)
                pHero.m_iTrainTimeType = (eHeroTrainTime)iIndex_TrainTime;

            if (iIndex_TrainType > -1)
                pHero.m_iTrainModeType = (eHeroTrainType)iIndex_TrainType;

            if (iIndex_TrainExpire > -1)
                pHero.m_fTrainEndTime = iIndex_TrainExpire + Time.realtimeSinceStartup;

            // An experience change also counts as a training change, so the training tab redraws
            // even when only experience moved.
            bTrainChange = iIndex_TrainTime > -1 || iIndex_TrainType > -1 || iIndex_TrainExpire > -1 || iIndex_Exp > -1;

            // Any value other than -1 is applied here; 1 locks, and every other value unlocks.
            if (iIndex_SPLock != -1)
                pHero.m_iStuntLock = iIndex_SPLock == 1 ? true : false;

            // UpdateAbility runs only after every raw field is written, so it sees the complete
            // new state; the two sorts then run on the updated data.
            pHero.UpdateAbility();
            main.g_PlayerProp.SortHero();
            main.g_PlayerProp.SortIdleHero();

            cFormCommon pCommon = ((cGUIDesktop)(main.g_DesktopGame)).GetForm(typeof(cFormCommon)) as cFormCommon;
            if (null != pCommon)
            {
                if (pCommon.IsVisible())
                {
                    // The army and training tabs redraw only when they are current and their flag
                    // is set; the hero tab redraws whenever it is current, whatever changed.
                    if (bArmyChange && pCommon.GetCurrentTab() == pCommon.GetTab(eFormCommonTab.eTabHeroArmy))
                    {
                        cFormCommonTabHeroArmy pTab = pCommon.GetTab(eFormCommonTab.eTabHeroArmy) as cFormCommonTabHeroArmy;
                        pTab.UpdateUI();
                    }

                    if (bTrainChange && pCommon.GetCurrentTab() == pCommon.GetTab(eFormCommonTab.eTabHeroTrain))
                    {
                        cFormCommonTabHeroTrainNew pTab = pCommon.GetTab(eFormCommonTab.eTabHeroTrain) as cFormCommonTabHeroTrainNew;
                        pTab.UpdateUI();
                    }

                    if (pCommon.GetCurrentTab() == pCommon.GetTab(eFormCommonTab.eTabHero))
                    {
                        cFormCommonTabHero pTab = pCommon.GetTab(eFormCommonTab.eTabHero) as cFormCommonTabHero;
                        pTab.UpdateUI();
                    }
                }
            }

            if (bTempArmyChange)
            {
                cFormArmyRefresh pForm = ((cGUIDesktop)(main.g_DesktopGame)).GetForm(typeof(cFormArmyRefresh)) as cFormArmyRefresh;
                if (null != pForm && pForm.IsVisible())
                {
                    // The army-refresh form is re-set to the hero it already holds
                    // (pForm.m_pHero), not to pHero.
                    pForm.SetHero(pForm.m_pHero);
                }
            }

            cFormHeroInfo pInfo = ((cGUIDesktop)(main.g_DesktopGame)).GetForm(typeof(cFormHeroInfo)) as cFormHeroInfo;
            if (null != pInfo)
            {
                if (pInfo.IsVisible())
                {
                    // The hero-info form is likewise re-set to its own held hero.
                    pInfo.SetHero(pInfo.m_pHero);
                }
            }

            var pStuntOper = ((cGUIDesktop)(main.g_DesktopGame)).GetForm(typeof(cFormStuntOperation)) as cFormStuntOperation;
            if (pStuntOper != null && pStuntOper.IsVisible())
            {
                // Unlike the forms above, the stunt-operation form and the expedition tab are
                // handed pHero itself.
                pStuntOper.SetLockFromServer(pHero);
            }
            //更新特技鎖
            if (null != pCommon)
            {
                if (pCommon.IsVisible())
                {
                    if (pCommon.GetCurrentTab() == pCommon.GetTab(eFormCommonTab.eTabExpedition))
                    {
                        //更新鎖數
                        ((cFormCommonTabExpedition)pCommon.GetTab(eFormCommonTab.eTabExpedition)).SetLockFromServer(pHero);
                    }
                }
            }
        }
    }
}
