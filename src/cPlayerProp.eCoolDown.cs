public partial class cPlayerProp
{
	/// <summary>
	/// The player's cooldown slots (m_CDList indexes) that CT_CoolDown turns the server's codes
	/// into: the CD_* values of e.
	/// </summary>
	public enum eCoolDown
	{
		BUILD_CAMP1 = e.CD_BUILDING_00,
		BUILD_CAMP2 = e.CD_BUILDING_01,
		BUILD_CAMP3 = e.CD_BUILDING_02,
		BUILD_CAMP4 = e.CD_BUILDING_03,
		BUILD_CAMP5 = e.CD_BUILDING_04,
		BUILD_CAMP6 = e.CD_BUILDING_05,
		BUILD_CAMP7 = e.CD_BUILDING_06,
		BUILD_CAMP8 = e.CD_BUILDING_07,
		BUILD_CAMP9 = e.CD_BUILDING_08,
		COMBAT_CD_TYPE = e.CD_BATTLE,
		RESOURCE_LEVY = e.CD_MINE,
		// Slot 13 is where the fountain (cCityUpgradeEventFountain) and cFormDoList read the mana levy.
		MANAFLOW_LEVY = e.CD_GATHER,
		EXP_FLY = e.CD_TRAIN,
		MOVE_CD_TYPE = e.CD_MOVE,
		RAVEN_CD_TYPE = e.CD_ROB,
		ARMY_LEVY = e.CD_ENLIST,
		DEVELOP = e.CD_DEVELOP,
		EQ_LVUP_CD_TYPE = e.CD_EQ_LEVELUP,
		EXPLORE_CD_TYPE = e.CD_EXPLOER,
		LEAVE_ALLIANCE = e.CD_LEAVE_ALLIANCE,
		ALCHEMY = e.CD_ALCHEMY,
		WORLD_BOSS_CD_TYPE = e.CD_WORLD_BOSS,
	}

	/// <summary>
	/// Cooldown slot of cFormDevelop (cFormDoList opens it for slot 20).
	/// </summary>
	public enum eCDType
	{
		WarCmd = e.CD_DEVELOP,
	}
}
