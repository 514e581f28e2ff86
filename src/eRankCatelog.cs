/// <summary>
/// Ranking categories of cFormCommonTabNewRank, in the order of its catalog panels (tags 0..6).
/// </summary>
public enum eRankCatelog
{
	eAggression,
	eStrength,
	eLevel,
	eArena,
	eWorldBoss,
	eOrdeal,
	eArenaRank,
}
