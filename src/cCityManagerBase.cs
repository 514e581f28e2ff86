using System;

/// <summary>
/// Setting slots that cMapDataInit hands to the city manager; the values are those of cCityManager.e
/// (prefab sub-path slots RES_*) and the slots of the city effect pool (below FX_COUNT).
/// </summary>
[System.Serializable]
public class cCityManagerBase
{
    [System.Serializable] public enum e : int
    {
        PREFEB_TERRAIN = (int)cCityManager.e.RES_LAND,
        PREFEB_DYNAMIC = (int)cCityManager.e.RES_DOBJ,
        PREFEB_FX = (int)cCityManager.e.RES_FX,

        /// <summary>
        /// cCityServerUpdate.CBuildingShow plays effect 0 for slot 0 and effect 1 for the others.
        /// </summary>
        FX_TYPE_GRASSFIRE = 0,
        FX_TYPE_UPGRADE_COMPLETE = 1,
    }
}
