/// <summary>
/// Item table constants.
/// </summary>
public class cXmlItem
{
	public enum eType
	{
		// Hero weapons: their level is the table's "lv" column (see GetHeroEquipTooltip).
		eItem_Mining = eItemType.Hero,
	}
}
