/*
 * Reads a player's level, officer byte, alliance, region, page, name and arena value, logs the
 * first five, and passes all seven to the rank tab's setPlayerInfoData.
 */
using System;
using Boo.Lang.Runtime;

[Serializable]
public class CT_CPlayerInfo : NetPacketClient
{
	public DATA_SHORT bServerData_level;

	public DATA_BYTE bServerData_officer;

	public DATA_STRING bServerData_alliance;

	public DATA_LONG bServerData_region;

	public DATA_SHORT bServerData_page;

	public DATA_STRING bServerData_Name;

	public DATA_LONG bServerData_Arena;

	public CT_CPlayerInfo(int id)
		: base(id)
	{
		bServerData_level = new DATA_SHORT(args);
		bServerData_officer = new DATA_BYTE(args);
		bServerData_alliance = new DATA_STRING(args);
		bServerData_region = new DATA_LONG(args);
		bServerData_page = new DATA_SHORT(args);
		bServerData_Name = new DATA_STRING(args);
		bServerData_Arena = new DATA_LONG(args);
	}

	public override void MsgUpdate()
	{
		int value = bServerData_level.Value;
		int value2 = bServerData_officer.Value;
		string alliance = bServerData_alliance.Value;
		int value3 = bServerData_region.Value;
		int value4 = bServerData_page.Value;
		string szName = bServerData_Name.Value;
		int value5 = bServerData_Arena.Value;
		// The log leaves out the name and the arena value.
		UnityEngine.Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("level= ", value), " officer= "), value2), " alliance= "), alliance), " region= "), value3), " page= "), value4));
		cFormCommonTabRank cFormCommonTabRank2 = null;
		// The common form must exist, and its rank tab is looked up on every packet.
		cFormCommon cFormCommon2 = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormCommon)) as cFormCommon;
		cFormCommonTabRank2 = cFormCommon2.GetTab(eFormCommonTab.eTabRanking) as cFormCommonTabRank;
		// Arguments follow setPlayerInfoData's order: the name, then level, officer, alliance,
		// region and page as strings, then the arena value as an int.
		cFormCommonTabRank2.setPlayerInfoData(szName, value.ToString(), value2.ToString(), alliance.ToString(), value3.ToString(), value4.ToString(), value5);
	}
}
