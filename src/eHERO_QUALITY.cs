/// <summary>
/// Hero quality (hero_type column); the colours the illustration tab gives them are the item
/// quality colours 0..3 of cGameProperty.GetQualityColor.
/// </summary>
public enum eHERO_QUALITY
{
	eHeroQuality_General,
	eHeroQuality_Excellent,
	eHeroQuality_VeryFine,
	eHeroQuality_Orange,
}
