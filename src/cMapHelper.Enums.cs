using System;

public partial class cMapHelper
{
    /// <summary>
    /// 2D map group types, the same values as c2DMapGroup.e.
    /// </summary>
    public enum eMapID
    {
        ID_WORLD = (int)c2DMapGroup.e.TYPE_WORLD,
        ID_REGION = (int)c2DMapGroup.e.TYPE_REGION,
        ID_RESAREA = (int)c2DMapGroup.e.TYPE_RESAREA,
        ID_ARENA = (int)c2DMapGroup.e.TYPE_ARENA,
    }

    /// <summary>
    /// UI groups of the 2D map, one per map type; DisableMapDisplay walks GROUP_START..GROUP_COUNT-1.
    /// </summary>
    public enum eMapNum
    {
        GROUP_START = (int)c2DMapGroup.e.TYPE_WORLD,
        GROUP_WORLD = (int)c2DMapGroup.e.TYPE_WORLD,
        GROUP_REGION = (int)c2DMapGroup.e.TYPE_REGION,
        GROUP_RESAREA = (int)c2DMapGroup.e.TYPE_RESAREA,
        GROUP_ARENA = (int)c2DMapGroup.e.TYPE_ARENA,
        GROUP_COUNT = (int)c2DMapGroup.e.TYPE_COUNT,
    }

    /// <summary>
    /// Waypoint types (ID/1000, see CVT_MapWaypointType), named after the table each one reads.
    /// </summary>
    public enum eMapIconType
    {
        MAP_RESOURCE_EVENT = (int)cMapConstant.eWPType.RESPOINT,
        MAP_WORLD_CASTLE = (int)cMapConstant.eWPType.WCASTLE,
        MAP_WORLD_RESOURCE = (int)cMapConstant.eWPType.WRES,
        SUBID_KXARENA_LEVEL_ALL = (int)cMapConstant.eWPType.MOB1,
        SUBID_KXARENA_LEVEL_ONLY = (int)cMapConstant.eWPType.MOB2,
        MAP_RESOURCE_MONSTER = 11903,
    }
}
