/*
 * Copies the building numbering of cCityManager.e into int constants and a count, so tables sized
 * or indexed per building line up with the city manager's. Every value is a cast of a
 * cCityManager.e member, so renumbering that enum carries over here on rebuild with no second list
 * to keep in step.
 */
using System;

/// <summary>
/// City upgrade event slots, one per building type; cMapHelper.CVT_CityBuildingType maps server
/// building types to these, and cCityObjData.iType indexes the upgrade form's event table with them.
/// </summary>
[System.Serializable]
public class cCityUpgrade
{
    [System.Serializable] public enum e : int
    {
        /// <summary>
        /// The enum's one member is the count, usable as the length of a per-building table.
        /// </summary>
        CITYTYPE_COUNT = (int)cCityManager.e.BUILDING_TYPECOUNT,
    }

    /// <summary>
    /// Plain const ints, so they index arrays with no cast.
    /// </summary>
    public const int TYPE_CITYHALL = (int)cCityManager.e.BUILDING_CITYHALL;
    public const int TYPE_HOUSE = (int)cCityManager.e.BUILDING_HOUSE;
    public const int TYPE_HERO = (int)cCityManager.e.BUILDING_HERO;
    public const int TYPE_ALTAR = (int)cCityManager.e.BUILDING_ALTAR;
    public const int TYPE_BOOK = (int)cCityManager.e.BUILDING_BOOK;
    public const int TYPE_FORGE = (int)cCityManager.e.BUILDING_FORGE;
    public const int TYPE_FOUNTAIN = (int)cCityManager.e.BUILDING_FOUNTAIN;
    public const int TYPE_MARKET = (int)cCityManager.e.BUILDING_MARKET;
    public const int TYPE_VAULT = (int)cCityManager.e.BUILDING_VAULT;
    public const int TYPE_MINE = (int)cCityManager.e.BUILDING_MINE;
    public const int TYPE_FACTORY = (int)cCityManager.e.BUILDING_FACTORY;
    public const int TYPE_BLACKSMITH = (int)cCityManager.e.BUILDING_BLACKSMITH;
    public const int TYPE_ALCHEMY = (int)cCityManager.e.BUILDING_ALCHEMY;
    public const int TYPE_MERCHANT = (int)cCityManager.e.BUILDING_MERCHANT;
    public const int TYPE_CIRCLE = (int)cCityManager.e.BUILDING_CIRCLE;
    public const int TYPE_TOWER = (int)cCityManager.e.BUILDING_TOWER;
}
