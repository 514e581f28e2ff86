/*
 * Adds one newly obtained item to the player's stores. MsgUpdate builds a cEquipItem from the
 * GUID, item ID, site and index, then fills its stats from the property mapping. It files the item
 * by site: backpack list, personal array, gem list, or, for any other site, a per-site array in
 * m_HeroEquipList. The bank, weapon and gem tabs are refreshed for the sites that use them, and
 * nothing is added when main.g_PlayerProp is null.
 */
using UnityEngine;

//Client-背包開啟資料(包含安藏,身上的武將裝備,倉庫,倉庫寶物) 
[System.Serializable]
public class CT_InvAdd : NetPacketClient
{
    //CT_InvAdd	獲得道具(新增道具) 
    [System.Serializable]
    public enum eSite
    {
        /// <summary>
        /// These are the site values handled by name; any other bServerData3 value goes to the
        /// default branch.
        /// </summary>
        eNormal = 0,//正常裝備
        eTemp = 1,//臨時安藏查詢用
        ePerson = 2,//身上裝備
        eGem = 3//寶物
    }

    /// <summary>
    /// Keys in the property mapping; 401 to 403 each carry a three-element array for one hole.
    /// </summary>
    [System.Serializable]
    public enum eEquipTag
    {
        eITEM_PROP_LEVEL = 101,
        eITEM_PROP_CRI = 102,
        eITEM_PROP_REV = 103,
        eITEM_PROP_RED = 104,
        eITEM_PROP_EXPIRE = 105,
        eITEM_PROP_HoleNum = 400,
        eITEM_PROP_Hole1 = 401,
        eITEM_PROP_Hole2 = 402,
        eITEM_PROP_Hole3 = 403,
    }
    //新增道具進入背包及倉庫(物品一定是沒重複id) 
    public DATA_STRING bServerData1;					//GUID
    public DATA_LONG bServerData2;					//道具ID
    public DATA_LONG bServerData3;					//道具位置(index) 0:倉庫 101:頭盔 102:鎧甲 103:下身... 110:武將 1001:姓名登入敵軍的裝備 1002:姓名登入敵軍的安藏
    /// <summary>
    /// Used as an array index only by the personal-equipment and per-site branches.
    /// </summary>
    public DATA_SHORT bServerData4;					//存放位置(index)
    public DATA_MIXED_MAPPING bServerData5;   //道具屬性

    public CT_InvAdd(int id) : base(id)
    {
        bServerData1 = new DATA_STRING(args);
        bServerData2 = new DATA_LONG(args);
        bServerData3 = new DATA_LONG(args);
        bServerData4 = new DATA_SHORT(args);
        bServerData5 = new DATA_MIXED_MAPPING(args);
    }

    public override void MsgUpdate()
    {
        string bServerData1 = this.bServerData1.Value;
        int bServerData2 = this.bServerData2.Value;
        int bServerData3 = this.bServerData3.Value;
        int bServerData4 = this.bServerData4.Value;
        MudDataMixedMapping bServerData5 = this.bServerData5.Value;
		if(null != main.g_PlayerProp)
		{
            cEquipItem pEquip = new cEquipItem();
            pEquip.m_strGUID = bServerData1;
            pEquip.m_iItemID = bServerData2;
            pEquip.m_iItemSite = bServerData3;
            pEquip.m_iIndex = bServerData4;
            // Keys not listed are ignored; a later duplicate key overwrites an earlier one.
            int iMax = bServerData5.GetCount();
            for (int i = 0; i < iMax; i++)
            {
                int iKey = bServerData5.GetKey_INT(i);

                switch (iKey)
                {
                    case (int)eEquipTag.eITEM_PROP_LEVEL: pEquip.m_iLevel = bServerData5.GetItem_INT(i); break;	//屬性：  裝備等級
                    case (int)eEquipTag.eITEM_PROP_CRI: pEquip.m_iCrit = bServerData5.GetItem_INT(i); break;	//屬性：  必殺率
                    case (int)eEquipTag.eITEM_PROP_REV: pEquip.m_iReboundHurt = bServerData5.GetItem_INT(i); break;//屬性：  反傷率
                    case (int)eEquipTag.eITEM_PROP_RED: pEquip.m_iAntiHurt = bServerData5.GetItem_INT(i); break;//屬性：  傷害減免
                    case (int)eEquipTag.eITEM_PROP_EXPIRE:
                        {
                            // Remaining seconds become an absolute time on Unity's local clock,
                            // truncated to int: 3600 received at 12.7 s gives 3612. Zero or less
                            // stores 0.
                            int iLeftTime = bServerData5.GetItem_INT(i);
                            if (iLeftTime > 0)
                                pEquip.m_iTimeLeft = (int)(bServerData5.GetItem_INT(i) + Time.realtimeSinceStartup);
                            else
                                pEquip.m_iTimeLeft = 0;
                            break;
                        }
                    
                    case (int)eEquipTag.eITEM_PROP_HoleNum: pEquip.m_iHaveHoleNum = bServerData5.GetItem_INT(i); break;
                    case (int)eEquipTag.eITEM_PROP_Hole1:
                        {
                            // Elements 0, 1 and 2 go to m_iHoletype, m_iHolevalue and m_iHoleGem;
                            // Hole1 to Hole3 fill slots 0 to 2 of those three arrays.
                            var array = bServerData5.GetItem_MIXEDARRAY(i);
                            pEquip.m_iHoletype[0] = array.GetItem_INT(0);
                            pEquip.m_iHolevalue[0] = array.GetItem_INT(1);
                            pEquip.m_iHoleGem[0] = array.GetItem_INT(2);
                        }
                        break;
                    case (int)eEquipTag.eITEM_PROP_Hole2:
                        {
                            var array = bServerData5.GetItem_MIXEDARRAY(i);
                            pEquip.m_iHoletype[1] = array.GetItem_INT(0);
                            pEquip.m_iHolevalue[1] = array.GetItem_INT(1);
                            pEquip.m_iHoleGem[1] = array.GetItem_INT(2);
                        }
                        break;
                    case (int)eEquipTag.eITEM_PROP_Hole3:
                        {
                            var array = bServerData5.GetItem_MIXEDARRAY(i);
                            pEquip.m_iHoletype[2] = array.GetItem_INT(0);
                            pEquip.m_iHolevalue[2] = array.GetItem_INT(1);
                            pEquip.m_iHoleGem[2] = array.GetItem_INT(2);
                        }
                        break;
                }
            }

            // This runs after the mapping loop, so for mining items the string-table "lv" value
            // overrides any level sent under key 101.
            if (pEquip.GetItemType() == (int)cXmlItem.eType.eItem_Mining)
            {
                pEquip.m_iLevel = main.g_StringTable.GetInt(pEquip.m_iItemID.ToString(), "lv");
            }
			switch (bServerData3)
			{
			// Sites 0 and 1 do the same work: add to the backpack list, re-sort it with
			// cEquipItem's default comparison, and refresh the bank and hero weapon tabs.
			case (int)eSite.eNormal:		//正常裝備
	                main.g_PlayerProp.m_BackEquipList.Add(pEquip);
	                main.g_PlayerProp.m_BackEquipList.Sort();

                    //銀行中有光源類裝備時武將身上武器不會亮起來
                    cFormBank pFormBank = null;
                    cFormCommon pCommon = ((cGUIDesktop)(main.g_DesktopGame)).GetForm(typeof(cFormCommon)) as cFormCommon;

                    pFormBank = pCommon.GetTab(eFormCommonTab.eTabBank) as cFormBank;
                    pFormBank.ReFresh();
                    pFormBank.SetFormBankEquipItem();

                    cFormHeroWeapon pFormHeroWeapon = null;
                    pFormHeroWeapon = pCommon.GetTab(eFormCommonTab.eTabHeroWeapon) as cFormHeroWeapon;
                    pFormHeroWeapon.ReFresh();
                    break;
			case (int)eSite.eTemp:			//暫存
	                main.g_PlayerProp.m_BackEquipList.Add(pEquip);
	                main.g_PlayerProp.m_BackEquipList.Sort();

                    //銀行中有光源類裝備時武將身上武器不會亮起來
                    cFormBank pFormBank1 = null;
                    cFormCommon pCommon1 = ((cGUIDesktop)(main.g_DesktopGame)).GetForm(typeof(cFormCommon)) as cFormCommon;

                    pFormBank1 = pCommon1.GetTab(eFormCommonTab.eTabBank) as cFormBank;
                    pFormBank1.ReFresh();
                    pFormBank1.SetFormBankEquipItem();

                    cFormHeroWeapon pFormHeroWeapon1 = null;
                    pFormHeroWeapon1 = pCommon1.GetTab(eFormCommonTab.eTabHeroWeapon) as cFormHeroWeapon;
                    pFormHeroWeapon1.ReFresh();
                    break;
			case (int)eSite.ePerson:		//身上裝備
	                // The item replaces whatever was at its index in the personal array.
	                main.g_PlayerProp.m_PersonalEquipArray[pEquip.m_iIndex] = pEquip;
				break;
			case (int)eSite.eGem:				//寶物
	                // Gems go to their own list and then refresh the gem bank and gem tabs.
	                main.g_PlayerProp.m_GemList.Add(pEquip);
	                main.g_PlayerProp.m_GemList.Sort();

                    cFormGemBank pFormGemBank = null;
                    cFormCommon pCommon2 = ((cGUIDesktop)(main.g_DesktopGame)).GetForm(typeof(cFormCommon)) as cFormCommon;

                    pFormGemBank = pCommon2.GetTab(eFormCommonTab.eTabGemBank) as cFormGemBank;
                    pFormGemBank.ReFresh();
                    pFormGemBank.SetFormBankEquipItem();

                    cFormGem pFormGem = null;
                    pFormGem = pCommon2.GetTab(eFormCommonTab.eTabGem) as cFormGem;
                    pFormGem.SetFormGemItem();
                    break;
				default:		//其他武將身上裝備
					{
						cEquipItem[] arrayEquip = null;
	                    // m_HeroEquipList is keyed by the site value. The first item for a site
	                    // creates its array of HERO_PROP_MAX_COUNT entries, and later items
	                    // replace the entry at their index.
	                    if (main.g_PlayerProp.m_HeroEquipList.TryGetValue(pEquip.m_iItemSite, out arrayEquip))
	                    {
	                        arrayEquip[pEquip.m_iIndex] = pEquip;
	                    }
	                    else
	                    {
	                        arrayEquip = new cEquipItem[(int)cXmlPropCfg.HERO_PROP_MAX_COUNT];
	                        arrayEquip[pEquip.m_iIndex] = pEquip;
	                        main.g_PlayerProp.m_HeroEquipList.Add(pEquip.m_iItemSite, arrayEquip);
	                    }
					}
					break;
			}
        }
    }
}
