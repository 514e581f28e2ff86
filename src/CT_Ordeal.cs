/*
 * Dispatches ordeal packets by subtype byte to forms looked up up front: the ordeal tab in the
 * common form (1), the ordeal main form (2, 3, 6) and the guide form (7, 8). Subtype 4 rebuilds
 * the player's ordeal hero list from string-table data, and subtype 5 returns without doing
 * anything.
 */
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;

[System.Serializable]
public class CT_Ordeal : NetPacketClient
{
    public DATA_BYTE bServerData;

    public DATA_MIXED_ARRAY bServerData1;

    public CT_Ordeal(int id) : base(id)
    {
        bServerData = new DATA_BYTE(args);
        bServerData1 = new DATA_MIXED_ARRAY(args);
    }

    public override void MsgUpdate()
    {
        var stype = bServerData.Value;
        var data = bServerData1.Value;
        cFormTabOrdeal ordealform = null;
        var CommForm =
            (cFormCommon) main.g_DesktopGame.GetForm(typeof(cFormCommon));
        ordealform = CommForm.GetTab(eFormCommonTab.eTabOrdeal) as cFormTabOrdeal;
        var mainform = (cFormOrdeal) main.g_DesktopGame.GetForm(typeof(cFormOrdeal));
        var mainform_Info =
            (cFormGuideOrdeal) main.g_DesktopGame.GetForm(typeof(cFormGuideOrdeal));
        int ctype = stype;
        switch (ctype)
        {
            case 1:
                ordealform.ServerSetOrdealData(data);
                break;

            case 2:
                mainform.ServerShowData(data);
                break;

            case 3:
                mainform.ServerSendResult(data);
                break;

            case 4:
                MudDataMixedArray temp = null;
                temp = data.GetItem_MIXEDARRAY(0);
                // The list is created once and cleared on later packets, so it holds only the
                // heroes of the latest packet.
                if (RuntimeServices.EqualityOperator(main.g_PlayerProp.m_OrdealHero, null))
                {
                    main.g_PlayerProp.m_OrdealHero = new List<cHero>();
                }
                else
                {
                    main.g_PlayerProp.m_OrdealHero.Clear();
                }

                // temp holds pairs: an offset added to 16200000 and a buy state, so i steps by two
                // over them.
                for (var i = 0; i < temp.GetCount(); i += 2)
                {
                    var obj = new cHero();
                    // Example: an offset of 3 gives key 16200003, whose row yields the hero ID,
                    // the required stage and the spirit price.
                    int idBase = 16200000;
                    int classID = 0;
                    idBase += temp.GetItem_INT(i);
                    obj.m_iID = main.g_StringTable.GetInt(idBase.ToString(),
                        "get_hero");
                    obj.m_iOrdealStage = main.g_StringTable.GetInt(idBase.ToString()
                        , "level_require");
                    obj.m_iOrdealPrice = main.g_StringTable.GetInt(idBase.ToString()
                        , "spirit_require");
                    classID = main.g_StringTable.GetInt(obj.m_iID.ToString(),
                        "hero_class");
                    // Army types are 10300101 plus the class's army value times 1000; a
                    // class_army1 of 2 gives 10302101.
                    idBase = 10300101;
                    obj.m_iArmyType[0] = idBase + (main.g_StringTable
                        .GetInt(classID.ToString(), "class_army1") *
                        1000);
                    obj.m_iArmyType[1] = idBase + (main.g_StringTable
                        .GetInt(classID.ToString(), "class_army2") *
                        1000);
                    obj.m_iOrdealBuyState = temp.GetItem_INT(i + 1);
                    // UpdateAbility runs once every field above is set, before the hero joins the
                    // list.
                    obj.UpdateAbility();
                    main.g_PlayerProp.m_OrdealHero.Add(obj);
                }

                var Comm =
                    (cFormCommon) main.g_DesktopGame.GetForm(typeof(cFormCommon));
                // The hero tab redraws only when it is the common form's current tab.
                if (RuntimeServices.EqualityOperator(Comm.GetCurrentTab(),
                        Comm.GetTab(eFormCommonTab.eTabOrdealHero)))
                    ((cFormTabOrdealHero) Comm.GetTab(eFormCommonTab.eTabOrdealHero))
                        .UpdatOrdealHeroeUI();
                break;

            case 5:
                return;

            case 6:
                mainform.ServerShowFrom(data);
                break;

            case 7:
                // Cases 7 and 8 skip their call when the guide form is missing.
                if (mainform_Info != null)
                    mainform_Info.ServerSetFirst(data);
                break;

            case 8:
                if (mainform_Info != null)
                {
                    // The guide is filled first and then raised to the front.
                    mainform_Info.OpenGuideOrdeal(data);
                    ((cGUIForm) mainform_Info).ShowToFront();
                }

                break;
        }
    }
}
