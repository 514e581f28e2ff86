/*
 * Handles a server map-change packet. It first tears down the current battle scene, the
 * string-table asset and both map views, then picks background music and records the new area in
 * the player properties. It then builds and enables either a city map or a paged 2D map, and
 * finally confirms the server message.
 */
using Boo.Lang.Runtime;
using UnityEngine;

[System.Serializable]
public class CT_NewMap : NetPacketClient
{
    public DATA_LONG AreaID;

    public DATA_LONG BaseArea;

    public DATA_SHORT PageNow;

    public DATA_SHORT PageMax;

    public CT_NewMap(int id) : base(id)
    {
        AreaID = new DATA_LONG(args);
        BaseArea = new DATA_LONG(args);
        PageNow = new DATA_SHORT(args);
        PageMax = new DATA_SHORT(args);
    }

    public override void MsgUpdate()
    {
        main.g_StringTable.Unloadkogdasset();
        main.g_BattleSceneManager.UnloadScene();


        cCityServerUpdate.DisableMap();
        c2DMapServerUpdate.DisableMap();

        main.g_2DMapManager.Cleanup();
        main.g_SoundManger.PlayBGM(main.g_StringTable
            .GetString(BaseArea.Value.ToString(), "area_bgm"));
        // When the arena form is visible, this second PlayBGM call replaces the area track that
        // was just started above.
        var inTroop =
            ((cGUIDesktop) main.g_DesktopGame).GetForm(typeof(cFormArena)) as cFormArena;
        if (inTroop != null && inTroop.IsVisible())
            main.g_SoundManger.PlayBGM("90999004");

        var isCity = cMapHelper.CHECK_IsCityMap(AreaID.Value);
        main.g_PlayerProp.iAreaType = (int) cMapHelper.CVT_PlayerPropMapTypeByAreaID(AreaID.Value);
        main.g_PlayerProp.iAreaID = AreaID.Value;
        main.g_PlayerProp.iBaseArea = BaseArea.Value;
        // Only the city branch unloads unused assets and sets m_bInCityMap; the 2D branch stores
        // the page counts instead.
        if (isCity)
        {
            Resources.UnloadUnusedAssets();
            cCityServerUpdate.CNewMap(AreaID.Value, BaseArea.Value);
            cCityServerUpdate.EnableCurrentMap();
            main.g_PlayerProp.m_bInCityMap = true;
        }
        else
        {
            main.g_PlayerProp.iAreaCurPage = PageNow.Value;
            main.g_PlayerProp.iAreaMaxPage = PageMax.Value;
            c2DMapServerUpdate.CNewMap(AreaID.Value, BaseArea.Value);
            c2DMapServerUpdate.EnableCurrentMap();
        }

        cVIMControl.ConfirmServerMsg();
    }
}
