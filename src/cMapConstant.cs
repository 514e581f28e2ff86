/*
 * Holds the numeric codes shared by the map code. eMapType values are what cMapHelper gets by
 * dividing a server area id by 1000. eCityBuildingType codes 1 to 16 are mapped to upgrade types
 * by cMapHelper.CVT_CityBuildingType. eKingdomType values select the kingdom symbols and hover
 * images loaded in cMapDataInit. Both members of e have the value 0.
 */
using System;

[Serializable]
public class cMapConstant
{
    #region Constants
    [Serializable]
    public enum e
    {
        SERVER_FAILED_AREAID = 0,
        SERVER_FAILED_BASEAREA = 0,
    }

    [Serializable]
    public enum eCityBuildingType
    {
        CITYHALL = 1,
        HOUSE = 2,
        HERO = 3,
        ALTAR = 4,
        BOOK = 5,
        FORGE = 6,
        FOUNTAIN = 7,
        MARKET = 8,
        VAULT = 9,
        MINE = 10,
        FACTORY = 11,
        BLACKSMITH = 12,
        ALCHEMY = 13,
        MERCHANT = 14,
        CIRCLE = 15,
        TOWER = 16,
    }
    [Serializable]
    public enum eAnimType
    {
        USER_CASTLE = 0,    
        DOUBLE_WORK = 1,
        PROTECT = 2,
        CASTLE_LEVEL = 3,

        REGION_PROTECT = 4,

        COUNT
    }
    [Serializable]
    public enum eKingdomType
    {
        TYPE_00 = 0,
        TYPE_01 = 1,
        TYPE_02 = 2,
        TYPE_03 = 3,
    }
    [Serializable]
    public enum eWPType
    {
        CITY = 10601,
        REGION = 10602,
        RESPOINT = 10603,
        WCASTLE = 10604,
        WRES = 10605,
        MOB1 = 11901,
        MOB2 = 11902,
    }
    [Serializable]
    public enum eMapType
    {
        UNKNOWN = 0,
        WORLD = 11801,
        REGION = 11802,
        RESAREA = 11803,
        RAID = 11804,
        CITY = 11805,
    }
    [Serializable]
    public enum eCastleType
    {
        WORLD = 1,
        REGION = 2,
        RESOURCE = 3,
    }
    #endregion



}
