/// <summary>
/// Army classes of the hero class table (class_army1/2): the army type id is
/// 10300101 + class * 1000 (CT_Ordeal, cFormDrawCard), e.g. 1 gives the archers' 10301101.
/// </summary>
public enum eRoleType
{
	eRoleTypeArcher = 1,
	eRoleTypeFootSoldier = 2,
	eRoleTypeGun = 3,
	eRoleTypeHalberdier = 4,
	eRoleTypeKnight = 5,
}
