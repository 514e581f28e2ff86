/// <summary>
/// Hero property table constants.
/// </summary>
public class cXmlPropCfg
{
	// Gear slots of a hero (CT_InvChange and ChangeEquip use arrays of 8).
	public const int HERO_PROP_MAX_COUNT = 8;
}
