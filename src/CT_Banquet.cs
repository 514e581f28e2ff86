/*
 * Dispatches banquet messages by a byte type. Type 1 loads the banquet tab's data and shows that
 * tab; types 2, 3 and 4 call the tab's ReFresh, Reset and ForceReset with the same mixed data.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class CT_Banquet : NetPacketClient
{
	[Serializable]
	public enum eBType
	{
		OPEN = 1,
		REFRESH,
		RESET,
		FORCE
	}

	public DATA_BYTE byType;

	public DATA_MIXED_ARRAY mData;

	public CT_Banquet(int id)
		: base(id)
	{
		byType = new DATA_BYTE(args);
		mData = new DATA_MIXED_ARRAY(args);
	}

	public override void MsgUpdate()
	{
		Debug.Log(RuntimeServices.op_Addition("(CF066)CT_Banquet Type:", byType.Value.ToString()));
		cFormCommon cFormCommon2 = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormCommon)) as cFormCommon;
		// The tab is fetched before the type is checked, so the common form must exist for every
		// packet, even one whose type matches nothing.
		cFormCommonTabBanquet cFormCommonTabBanquet2 = cFormCommon2.GetTab(eFormCommonTab.eTabBanquet) as cFormCommonTabBanquet;
		// The raw numbers 1 to 4 equal OPEN, REFRESH, RESET and FORCE in eBType. Any other value
		// is only logged.
		if (byType.Value == 1)
		{
			cFormCommonTabBanquet2.SetData(mData.Value);
			cFormCommon2.ShowTab(eFormCommonTab.eTabBanquet);
		}
		else if (byType.Value == 2)
		{
			cFormCommonTabBanquet2.ReFresh(mData.Value);
		}
		else if (byType.Value == 3)
		{
			cFormCommonTabBanquet2.Reset(mData.Value);
		}
		else if (byType.Value == 4)
		{
			cFormCommonTabBanquet2.ForceReset(mData.Value);
		}
	}
}
