/*
 * Delivers a byte result to one of two common-form tabs by a byte type. Type 1 goes to the
 * intensify tab and type 2 to the impart tab, each through GetSuccessSP; other types are ignored.
 */
using System;
using Boo.Lang.Runtime;

[Serializable]
public class CT_CHeroSP : NetPacketClient
{
	public DATA_BYTE bServerData_Type;

	public DATA_BYTE bServerData_Result;

	public CT_CHeroSP(int id)
		: base(id)
	{
		bServerData_Type = new DATA_BYTE(args);
		bServerData_Result = new DATA_BYTE(args);
	}

	public override void MsgUpdate()
	{
		int value = bServerData_Type.Value;
		int value2 = bServerData_Result.Value;
		// The common form is fetched for every type and must exist whenever type 1 or 2 arrives.
		cFormCommon cFormCommon2 = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormCommon)) as cFormCommon;
		if (value == 1)
		{
			cFormCommonTabIntensify cFormCommonTabIntensify2 = null;
			cFormCommonTabIntensify2 = cFormCommon2.GetTab(eFormCommonTab.eTabIntensify) as cFormCommonTabIntensify;
			cFormCommonTabIntensify2.GetSuccessSP(value2);
		}
		else if (value == 2)
		{
			cFormCommonTabImpart cFormCommonTabImpart2 = null;
			cFormCommonTabImpart2 = cFormCommon2.GetTab(eFormCommonTab.eTabImpart) as cFormCommonTabImpart;
			cFormCommonTabImpart2.GetSuccessSP(value2);
		}
	}
}
