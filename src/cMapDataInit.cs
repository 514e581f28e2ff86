/*
 * Static setup routines that configure the global managers held on main. They set resource paths,
 * the painter and click handlers for the city and 2D map managers, one upgrade handler per
 * building type on the city upgrade form, and the animation sets of the map animation manager.
 * Each routine returns at once when its global object is null, so a call made too early does
 * nothing and can be repeated later. DefaultMapAnimSetting reads animation entries from c2DMapKOGD
 * in index order and gives each one a consecutive frame range.
 */
using System;

using UnityEngine;

[Serializable]
public class cMapDataInit
{
    #region Static Functions
    public static void DefaultCityManagerSetting()
    {
        if ( null == main.g_CityManager )
            return;

        main.g_CityManager.SetCameraOrbitScript(typeof(Script_CameraOrbit));
        main.g_CityManager.SetShaderPath("3DMap/Shader/");
        main.g_CityManager.SetTexturePath("3DMap/Texture/");
        main.g_CityManager.SetPrefebPath("3DMap/Prefeb/");
        main.g_CityManager.SetPrefebSubPath((int)cCityManagerBase.e.PREFEB_TERRAIN, "Terrain/");
        main.g_CityManager.SetPrefebSubPath((int)cCityManagerBase.e.PREFEB_DYNAMIC, "Dynamic/");
        main.g_CityManager.SetPrefebSubPath((int)cCityManagerBase.e.PREFEB_FX, "Effect/");
        main.g_CityManager.SetEventDObjHit(new cCityBuildingEventClick(main.g_CityManager));
        // cCityServerUpdate gets the same main.g_CityManager object that was just configured.
        cCityServerUpdate.SetGlobalManager( main.g_CityManager );

        main.g_CityManager.LoadFX((int)cCityManagerBase.e.FX_TYPE_GRASSFIRE, "90505001", 3.0f);

        main.g_CityManager.LoadFX((int)cCityManagerBase.e.FX_TYPE_UPGRADE_COMPLETE, "90505002", 3.0f);
    }

    public static void Default2DMapManagerSetting()
    {
        if ( null == main.g_2DMapManager )
            return;
        // The painter is set on the c2DMapManager class, not on the instance.
        c2DMapManager.SetGUIPainter(typeof(Script_2DMapPaint));
        main.g_2DMapManager.SetBackgroundResPath("2DMap/Background/");
        main.g_2DMapManager.SetWaypointResPath("2DMap/Icon/");
        main.g_2DMapManager.SetAnimClipResPath("2DMap/AnimClip/");
        main.g_2DMapManager.SetSystemResPath("2DMap/System/");

        // Region and world drawers each load a symbol and a hover image for all four kingdom
        // types. The hover resources are the same for both drawers, while the symbols come from
        // different folders.
        c2DMapDrawRegion.LoadKingdomSymbol( (int)cMapConstant.eKingdomType.TYPE_00, "2DMap/System/", "Map_Kingdom00");
        c2DMapDrawRegion.LoadKingdomSymbol( (int)cMapConstant.eKingdomType.TYPE_01, "2DMap/System/", "Map_Kingdom01");
        c2DMapDrawRegion.LoadKingdomSymbol( (int)cMapConstant.eKingdomType.TYPE_02, "2DMap/System/", "Map_Kingdom02");
        c2DMapDrawRegion.LoadKingdomSymbol( (int)cMapConstant.eKingdomType.TYPE_03, "2DMap/System/", "Map_Kingdom03");

        c2DMapDrawRegion.LoadKingdomHover( (int)cMapConstant.eKingdomType.TYPE_00, "2DMap/Icon/", "90406201");
        c2DMapDrawRegion.LoadKingdomHover( (int)cMapConstant.eKingdomType.TYPE_01, "2DMap/Icon/", "90406203");
        c2DMapDrawRegion.LoadKingdomHover( (int)cMapConstant.eKingdomType.TYPE_02, "2DMap/Icon/", "90406204");
        c2DMapDrawRegion.LoadKingdomHover( (int)cMapConstant.eKingdomType.TYPE_03, "2DMap/Icon/", "90406205");

        c2DMapDrawWorld.LoadKingdomSymbol( (int)cMapConstant.eKingdomType.TYPE_00, "2DMap/Icon/", "90406001");
        c2DMapDrawWorld.LoadKingdomSymbol( (int)cMapConstant.eKingdomType.TYPE_01, "2DMap/Icon/", "90406003");
        c2DMapDrawWorld.LoadKingdomSymbol( (int)cMapConstant.eKingdomType.TYPE_02, "2DMap/Icon/", "90406004");
        c2DMapDrawWorld.LoadKingdomSymbol( (int)cMapConstant.eKingdomType.TYPE_03, "2DMap/Icon/", "90406005");

        c2DMapDrawWorld.LoadKingdomHover( (int)cMapConstant.eKingdomType.TYPE_00, "2DMap/Icon/", "90406201");
        c2DMapDrawWorld.LoadKingdomHover( (int)cMapConstant.eKingdomType.TYPE_01, "2DMap/Icon/", "90406203");
        c2DMapDrawWorld.LoadKingdomHover( (int)cMapConstant.eKingdomType.TYPE_02, "2DMap/Icon/", "90406204");
        c2DMapDrawWorld.LoadKingdomHover( (int)cMapConstant.eKingdomType.TYPE_03, "2DMap/Icon/", "90406205");

        main.g_2DMapManager.SetEventIconClick(new c2DMapIconClick(main.g_2DMapManager));
        c2DMapServerUpdate.SetGlobalManager( main.g_2DMapManager );

    }

    public static void DefaultCityUpgradeCompEvent()
    {
        if ( null == main.g_DesktopGame )
            return;

        // The form is found by type on the desktop GUI. If it is missing or not a
        // cFormCityUpgrade, no handlers are set.
        cFormCityUpgrade pCUForm = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormCityUpgrade)) as cFormCityUpgrade;
        if ( null == pCUForm )
            return;

        string strPrefix = pCUForm.GetMsgPrefix();
    
        pCUForm.SetEventGlobalManager( main.g_CityManager );
        // The event table is created with CITYTYPE_COUNT entries before the sixteen handlers are
        // stored, one per building type, each given the form's message prefix.
        pCUForm.CreateEventManager( (int)cCityUpgrade.e.CITYTYPE_COUNT );
        pCUForm.SetEventObject( cCityUpgrade.TYPE_CITYHALL, new cCityUpgradeEventCityHall(strPrefix) );
        pCUForm.SetEventObject( cCityUpgrade.TYPE_HOUSE, new cCityUpgradeEventHouse(strPrefix) );
        pCUForm.SetEventObject( cCityUpgrade.TYPE_HERO, new cCityUpgradeEventHero(strPrefix) );
        pCUForm.SetEventObject( cCityUpgrade.TYPE_ALTAR, new cCityUpgradeEventAltar(strPrefix) );
        pCUForm.SetEventObject( cCityUpgrade.TYPE_BOOK, new cCityUpgradeEventBook(strPrefix) );
        pCUForm.SetEventObject( cCityUpgrade.TYPE_FORGE, new cCityUpgradeEventForge(strPrefix) );
        pCUForm.SetEventObject( cCityUpgrade.TYPE_FOUNTAIN, new cCityUpgradeEventFountain(strPrefix) );
        pCUForm.SetEventObject( cCityUpgrade.TYPE_MARKET, new cCityUpgradeEventMarket(strPrefix) );
        pCUForm.SetEventObject( cCityUpgrade.TYPE_VAULT, new cCityUpgradeEventVault(strPrefix) );
        pCUForm.SetEventObject( cCityUpgrade.TYPE_MINE, new cCityUpgradeEventMine(strPrefix) );
        pCUForm.SetEventObject( cCityUpgrade.TYPE_FACTORY, new cCityUpgradeEventFac(strPrefix) );
        pCUForm.SetEventObject( cCityUpgrade.TYPE_BLACKSMITH, new cCityUpgradeEventSmith(strPrefix) );
        pCUForm.SetEventObject( cCityUpgrade.TYPE_ALCHEMY, new cCityUpgradeEventAlchemy(strPrefix) );
        pCUForm.SetEventObject( cCityUpgrade.TYPE_MERCHANT, new cCityUpgradeEventMerchant(strPrefix) );
        pCUForm.SetEventObject( cCityUpgrade.TYPE_CIRCLE, new cCityUpgradeEventCircle(strPrefix) );
        pCUForm.SetEventObject( cCityUpgrade.TYPE_TOWER, new cCityUpgradeEventTower(strPrefix) );
    }

    /// <summary>
    /// Loops through indexes 0, 1, 2 and upward until c2DMapKOGD gives a count below 1 for an
    /// index. How many sets get added therefore depends only on that data.
    /// </summary>
    public static void DefaultMapAnimSetting()
    {
        if ( null == main.g_MapAnimManager )
            return;

        main.g_MapAnimManager.SetAnimClipResPath("2DMap/AnimClip/");
        
        int iIndex = 0;
        int iStart = 0;
        int iTexResCount = 0;
        string[] ppTexRes = null; 

    lbl_next_set:

        string strAnimKey = iIndex.ToString(ms_MapAnimFormat);
        // The first call, with a null buffer and size 0, is used only for its count. That sizes
        // the array before the second call fills it.
        iTexResCount = c2DMapKOGD.QueryGlobalAnimResName( strAnimKey, null, 0 );
        if ( iTexResCount < 1 )
            goto lbl_return;

        ppTexRes = new String[iTexResCount];
        c2DMapKOGD.QueryGlobalAnimResName( strAnimKey, ppTexRes, iTexResCount );
        
        int iActor = 0;
        // Texture names are added before the clip is read, so they are added even when the clip
        // turns out to have no frames.
        for ( iActor=0; iActor<iTexResCount; ++iActor )
            main.g_MapAnimManager.AddTrunkTexture( ppTexRes[iActor] );

        cMapAmimSetBase.cSet pNewSet = new cMapAmimSetBase.cSet();
        c2DMapKOGD.QueryGlobalAnimClip( strAnimKey, pNewSet );
    
        // Each set with frames gets the next free range. A first set of 4 frames gets 0 to 3, a
        // next set of 5 frames gets 4 to 8, and iStart becomes 9. Sets without frames are skipped
        // and do not move iStart. The scale read from the data is replaced by 1.0.
        if ( pNewSet.iFrame > 0 )
        {
            pNewSet.iStart = iStart;
            pNewSet.iEnd = iStart + pNewSet.iFrame - 1;
            pNewSet.fScale = 1.0f;
            
            main.g_MapAnimManager.AddAnimSet( pNewSet );
            iStart += pNewSet.iFrame;
        }
        ppTexRes = null;
        iIndex++;
        goto lbl_next_set;


    lbl_return:
        return;
    }
    #endregion


    #region Attributes
    /// <summary>
    /// ToString format for the set index: the letters are copied literally and the digit
    /// placeholders render the index, giving one lookup key per index.
    /// </summary>
    [System.NonSerialized]
    private static string ms_MapAnimFormat = "MAP_GANIM_000#";
    #endregion
}
