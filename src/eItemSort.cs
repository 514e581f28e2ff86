/// <summary>
/// Reward kinds of an achievement (m_iRewardType).
/// </summary>
public enum eItemSort
{
	emTypeEquip,
	emTypeMoney,
	emTypeDiamond,
}
