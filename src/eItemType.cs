/// <summary>
/// Item types: an item's ID / 1000 (cGameProperty.GetItemType). The values are the codes the
/// forms compare with: 10201-10207 gear, 10208 hero weapons, 10211/10212/10215 and 10214 gems.
/// </summary>
public enum eItemType
{
	Weapon = 10201,
	Headgear = 10202,
	Capriple = 10203,
	Armour = 10204,
	Shoes = 10205,
	Necklace = 10206,
	Associated = 10207,
	Hero = 10208,
	GEM = 10211,
	GodGem = 10212,
	GemGEM = 10214,
	Ciphet = 10215,
}
