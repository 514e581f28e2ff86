/// <summary>
/// Reward kinds of the hero illustration table (reward_type column).
/// </summary>
public enum em_GoodsType
{
	eEquip,
	eCard_General,
}
