/*
 * Applies a building update. The city code records it, and position 1 also sets the player's level
 * and rechecks the top bar. Max resources are then recalculated, a visible city-upgrade form is
 * refreshed and building names are rebuilt.
 */
using System;

[Serializable]
public class CT_BuildingShow : NetPacketClient
{
	public DATA_STRING GUID;

	public DATA_SHORT Pos;

	public DATA_LONG BuildingID;

	public DATA_SHORT Level;

	public CT_BuildingShow(int id)
		: base(id)
	{
		GUID = new DATA_STRING(args);
		Pos = new DATA_SHORT(args);
		BuildingID = new DATA_LONG(args);
		Level = new DATA_SHORT(args);
	}

	public override void MsgUpdate()
	{
		cCityServerUpdate.CBuildingShow(this);
		// Only position 1 drives the player level; e.g. Pos 1 with Level 7 sets iLevel to 7 before
		// CheckLv runs.
		if (Pos.Value == 1)
		{
			main.g_PlayerProp.iLevel = Level.Value;
			cFormMainTop cFormMainTop2 = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMainTop)) as cFormMainTop;
			if (cFormMainTop2 != null)
			{
				cFormMainTop2.CheckLv(main.g_PlayerProp.iLevel);
			}
		}
		// Runs for every position, after any level change above.
		main.g_PlayerProp.CalcMaxResourcesCount();
		cFormCityUpgrade cFormCityUpgrade2 = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormCityUpgrade)) as cFormCityUpgrade;
		if (cFormCityUpgrade2 != null && ((cGUIForm)cFormCityUpgrade2).IsVisible())
		{
			cFormCityUpgrade2.UpdateComponent();
		}
		main.g_PlayerProp.ReBuildingName();
	}
}
