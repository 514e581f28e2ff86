/*
 * Applies one medal change chosen by a byte type, using an id and a value, some of which are
 * shifted from one-based positions. Types 1, 2, 4, 5, 6 and 7 act on the common form's medal tab.
 * Types 3, 8 and 9 involve the medal obtain form, and type 8 also updates experience on the tab.
 * Wearing a medal also records newbie arguments and runs newbie step 8.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class CT_CMedalChange : NetPacketClient
{
	public DATA_BYTE bServerData_Type;

	public DATA_LONG bServerData_ID;

	public DATA_LONG bServerData_Value;

	public CT_CMedalChange(int id)
		: base(id)
	{
		bServerData_Type = new DATA_BYTE(args);
		bServerData_ID = new DATA_LONG(args);
		bServerData_Value = new DATA_LONG(args);
	}

	public override void MsgUpdate()
	{
		int value = bServerData_Type.Value;
		int value2 = bServerData_ID.Value;
		int value3 = bServerData_Value.Value;
		cFormCommonTabMedal cFormCommonTabMedal2 = null;
		cFormCommon cFormCommon2 = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormCommon)) as cFormCommon;
		cFormCommonTabMedal2 = cFormCommon2.GetTab(eFormCommonTab.eTabMedal) as cFormCommonTabMedal;
		cFormMedalObtain cFormMedalObtain2 = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMedalObtain)) as cFormMedalObtain;
		if (value == 1)
		{
			Debug.Log("wear a medal");
			// value3 is made zero-based for the tab; e.g. value3 2 targets slot 1, while
			// SetNewbieArg below gets the raw 2.
			cFormCommonTabMedal2.f_WearMedal(value2, value3 - 1);
			main.g_PlayerProp.SetNewbieArg(value3, value2);
			main.g_PlayerProp.RunNewbieStep(8);
		}
		else if (value == 2)
		{
			Debug.Log("remove a medal");
			cFormCommonTabMedal2.f_RemoveMedal(value2, value3 - 1);
		}
		else if (value == 3)
		{
			Debug.Log("get a medal");
			if (cFormMedalObtain2 != null)
			{
				// C_GetMedal is sampled before f_ObtainMedal runs, and newbie step 5 follows only
				// when that earlier count was 0.
				int cNumGetMedal = main.g_PlayerProp.C_GetMedal;
				cFormMedalObtain2.f_ObtainMedal(value2);
				((cGUIForm)cFormMedalObtain2).ShowToFront();
				if (cNumGetMedal == 0)
				{
					main.g_PlayerProp.RunNewbieStep(5);
				}
			}
		}
		else if (value == 4)
		{
			Debug.Log("update a medal");
			cFormCommonTabMedal2.f_UpdateMedal(value2, value3);
		}
		else if (value == 5)
		{
			Debug.Log("Swap tow medal");
			// Both positions are shifted to zero-based before the swap; e.g. 1 and 3 become 0 and
			// 2.
			cFormCommonTabMedal2.f_SwapMedal(value2 - 1, value3 - 1);
		}
		else if (value == 7)
		{
			Debug.Log("delete a medal");
			cFormCommonTabMedal2.f_DeleteMedal(value2);
		}
		else if (value == 6)
		{
			Debug.Log("update medal exp");
			cFormCommonTabMedal2.f_ExpUpdateMedal(value2, value3);
		}
		else if (value == 8)
		{
			Debug.Log("obtain medal and exp");
			if (cFormMedalObtain2 != null)
			{
				cFormMedalObtain2.f_ObtainMedal(value2);
			}
			cFormCommonTabMedal2.f_ExpUpdateMedal(value2, value3);
		}
		else if (value == 9 && cFormMedalObtain2 != null)
		{
			cFormMedalObtain2.ShowMedal(value2);
			((cGUIForm)cFormMedalObtain2).ShowToFront();
		}
	}
}
