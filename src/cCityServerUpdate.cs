/*
 * Static bridge from server events to a single cCityManager set through SetGlobalManager. Each
 * handler returns quietly until a manager is set.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[System.Serializable]
public class cCityServerUpdate
{
    [NonSerialized]
    private static cCityManager ms_pManager = null;

    static cCityServerUpdate()
    {
    }

    /// <summary>
    /// Only the first non-null manager is kept.
    /// </summary>
    public static void SetGlobalManager(cCityManager inMgr)
    {
        if (null == ms_pManager)
            ms_pManager = inMgr;
    }

    public static void EnableCurrentMap()
    {
        if (null == ms_pManager)
            return;
        ms_pManager.SwitchDisplay(true);
    }

    public static void DisableMap()
    {
        if (null == ms_pManager)
            return;
        ms_pManager.SwitchDisplay(false);
    }

    /// <summary>
    /// Maps the area id to a terrain index and loads land. Only on success are the camera reset and
    /// the land and then lightmap preloads run to completion.
    /// </summary>
    public static void CNewMap(int inServerAreaID, int inServerBaseArea)
    {
        if (null == ms_pManager)
            return;
        ms_pManager.SetFailedCurrentTerrain();
        int iTerSetIndex = cMapHelper.CVT_ServerCityTypeByAreaID(inServerAreaID);
        ms_pManager.SetCurrentTerrain(iTerSetIndex);

        if (!ms_pManager.UpdateLandInCurrentTerrain(inServerAreaID, inServerBaseArea))
            return;

        ms_pManager.ResetCamera();
        ms_pManager.PostLoadLandResource();
        ms_pManager.PostLoadLightmapResource();
    }

    public static void CBuildingShow(CT_BuildingShow inData)
    {
        if (null == ms_pManager)
            return;

        int iSlot = cMapHelper.CVT_ZeroBase(inData.Pos.Value);
        int id = inData.BuildingID.Value;

        cCityObjData pObjData = new cCityObjData();

        if (main.g_CityManager.GetBuildingData(iSlot, pObjData))
        {
            // The upgrade effect (FX 0 for slot 0, else 1), sound and newbie step run only when
            // the stored level is above 0 and below the new level. So 2 to 3 plays them, but a
            // slot stored at level 0 does not. The building is updated either way.
            int iFX = ((iSlot == 0)? 0 : 1);

            if (pObjData.iLevel < inData.Level.Value && pObjData.iLevel > 0)
            {
                ms_pManager.PlayDObjectFX(iSlot, iFX);
                main.g_SoundManger.Play2DEffectSound("90903040", true);
                main.g_PlayerProp.SetNewbieArg(iSlot, (int)inData.Level.Value);
                main.g_PlayerProp.RunNewbieStep(2);
            }
        }
        ms_pManager.UpdateBuildingInCurrentTerrain(iSlot, id, inData.GUID.Value, (int)inData.Level.Value);
    }
    
}
