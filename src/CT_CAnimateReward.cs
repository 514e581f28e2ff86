/*
 * Dispatches reward, rank and activity updates by a byte type code. The common form's
 * animate-reward, new-rank and activity tabs and the main bubble form are looked up first. Each
 * code then calls one method: rank codes pass item 0 or the whole array with a fixed rank index,
 * and bubble codes pass item 0 as an int. Code 31 and unknown codes do nothing.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class CT_CAnimateReward : NetPacketClient
{
	public DATA_BYTE bServerData_Type;

	public DATA_MIXED_ARRAY bServerData_Array;

	public CT_CAnimateReward(int id)
		: base(id)
	{
		bServerData_Type = new DATA_BYTE(args);
		bServerData_Array = new DATA_MIXED_ARRAY(args);
	}

	public override void MsgUpdate()
	{
		int value = bServerData_Type.Value;
		MudDataMixedArray value2 = bServerData_Array.Value;
		// cFormCommon is used for three GetTab calls before any code is checked, so the common
		// form must exist for every packet, even code 31.
		cFormCommon cFormCommon2 = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormCommon)) as cFormCommon;
		cFormCommonTabAnimateReward cFormCommonTabAnimateReward2 = null;
		cFormCommonTabAnimateReward2 = cFormCommon2.GetTab(eFormCommonTab.eTabAnimateReward) as cFormCommonTabAnimateReward;
		cFormCommonTabNewRank cFormCommonTabNewRank2 = null;
		cFormCommonTabNewRank2 = cFormCommon2.GetTab(eFormCommonTab.eTabNewRank) as cFormCommonTabNewRank;
		cFormCommonTabActivity cFormCommonTabActivity2 = null;
		cFormCommonTabActivity2 = cFormCommon2.GetTab(eFormCommonTab.eTabActivity) as cFormCommonTabActivity;
		cFormMainBubble cFormMainBubble2 = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMainBubble)) as cFormMainBubble;
		MudDataMixedArray item_MIXEDARRAY = null;
		Debug.Log(RuntimeServices.op_Addition("iType= ", value));
		if (value == 31)
		{
			return;
		}
		if (value == 32)
		{
			item_MIXEDARRAY = value2.GetItem_MIXEDARRAY(0);
			// Codes 32, 33 and 34 map to rank indices 0, 1 and 2, each using the inner array at
			// slot 0.
			cFormCommonTabNewRank2.SetRankType(0, item_MIXEDARRAY);
			return;
		}
		if (value == 33)
		{
			item_MIXEDARRAY = value2.GetItem_MIXEDARRAY(0);
			cFormCommonTabNewRank2.SetRankType(1, item_MIXEDARRAY);
			return;
		}
		if (value == 34)
		{
			item_MIXEDARRAY = value2.GetItem_MIXEDARRAY(0);
			cFormCommonTabNewRank2.SetRankType(2, item_MIXEDARRAY);
			return;
		}
		if (value == 1)
		{
			Debug.Log(RuntimeServices.op_Addition("iType= ", value));
			cFormCommonTabAnimateReward2.Log(value2);
			return;
		}
		if (value == 3)
		{
			int item_INT = value2.GetItem_INT(0);
			// Item 0 becomes a zero-based index: a value of 1 records entry 0. Code 14 does the
			// same for sign-up.
			cFormCommonTabAnimateReward2.RecordIsAnimate(item_INT - 1);
			return;
		}
		if (value == 14)
		{
			int item_INT2 = value2.GetItem_INT(0);
			cFormCommonTabAnimateReward2.RecordIsSignUp(item_INT2 - 1);
			return;
		}
		if (value == 16)
		{
			int item_INT3 = value2.GetItem_INT(0);
			// Bubble codes 16, 25 and 6 only update when the bubble form exists.
			if (cFormMainBubble2 != null)
			{
				cFormMainBubble2.UpdateSignUpArray(item_INT3);
			}
			return;
		}
		if (value == 21)
		{
			cFormCommonTabActivity2.ReceiveActivity(value2);
			return;
		}
		if (value == 22)
		{
			cFormCommonTabActivity2.GetReward();
			return;
		}
		if (value == 25)
		{
			int item_INT4 = value2.GetItem_INT(0);
			if (cFormMainBubble2 != null)
			{
				cFormMainBubble2.UpdateActivityArray(item_INT4);
			}
			return;
		}
		if (value == 41)
		{
			item_MIXEDARRAY = value2.GetItem_MIXEDARRAY(0);
			// Code 41 unwraps slot 0 like codes 32 to 34 but uses rank index 6. Codes 45, 46 and
			// 47 pass the whole array with indices 3, 5 and 4.
			cFormCommonTabNewRank2.SetRankType(6, item_MIXEDARRAY);
			return;
		}
		if (value == 45)
		{
			cFormCommonTabNewRank2.SetRankType(3, value2);
			return;
		}
		if (value == 46)
		{
			cFormCommonTabNewRank2.SetRankType(5, value2);
			return;
		}
		if (value == 6)
		{
			int item_INT5 = value2.GetItem_INT(0);
			if (cFormMainBubble2 != null)
			{
				cFormMainBubble2.UpdateAnimateArray(item_INT5);
			}
		}
		else if (value == 47)
		{
			cFormCommonTabNewRank2.SetRankType(4, value2);
		}
	}
}
