/*
 * Passes a hunt reward array to the hunt reward form. Type 1 loads it with GetDataFromServer, type
 * 2 updates it with UpdateFormServer, and other types only log.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class CT_CHuntReward : NetPacketClient
{
	public DATA_BYTE bServerData_Type;

	public DATA_MIXED_ARRAY bServerData_Array;

	public CT_CHuntReward(int id)
		: base(id)
	{
		bServerData_Type = new DATA_BYTE(args);
		bServerData_Array = new DATA_MIXED_ARRAY(args);
	}

	public override void MsgUpdate()
	{
		int value = bServerData_Type.Value;
		MudDataMixedArray value2 = bServerData_Array.Value;
		// The form is used without a null check, so it must exist for types 1 and 2.
		cFormHuntReward cFormHuntReward2 = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormHuntReward)) as cFormHuntReward;
		Debug.Log(RuntimeServices.op_Addition("iType= ", value));
		if (value == 1)
		{
			cFormHuntReward2.GetDataFromServer(value2);
		}
		else if (value == 2)
		{
			cFormHuntReward2.UpdateFormServer(value2);
		}
	}
}
