using System;

/// <summary>
/// Kind of one server round event (CT_CombatData sends it as a plain number). eNothing is only made
/// by the client, to name the characters an opening animation shows.
/// </summary>
[Serializable]
public enum eBattleRoundEventType
{
	eNothing = 0,
	eDamage = 1,
	eNormalDamage = 2,
	eHeal = 3,
	eGetState = 4,
}

/// <summary>
/// Side of a battle event; the value is the cBattleTeam index (server slots 1-9 left, 10-18 right).
/// </summary>
[Serializable]
public enum eTeamPosition
{
	eLeftTeam = 0,
	eRightTeam = 1,
}
