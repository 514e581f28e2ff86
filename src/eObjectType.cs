using System;

/// <summary>
/// Server building types (cMapConstant.eCityBuildingType) under the names cFormDoList uses, as ints
/// for cCityManager.GetDObjectDataByServerType: the city hall is levied ("levy"), the fountain gives
/// mana ("levy_mana"), as in cCityUpgradeEventCityHall and cCityUpgradeEventFountain.
/// </summary>
[Serializable]
public class eObjectType
{
	public const int ObjectType_YAMEN = (int)cMapConstant.eCityBuildingType.CITYHALL;
	public const int ObjectType_BLACKBEAR = (int)cMapConstant.eCityBuildingType.FOUNTAIN;
}
