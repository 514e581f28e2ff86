/*
 * Routes gift list packets by a byte type. Type 1 loads the array into the gift list form and type
 * 2 removes entries with it; other types and a missing form are ignored.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class CT_CGiftList : NetPacketClient
{
	public DATA_BYTE bServerData_TYPE;

	public DATA_MIXED_ARRAY bServerData_DATA;

	public CT_CGiftList(int id)
		: base(id)
	{
		bServerData_TYPE = new DATA_BYTE(args);
		bServerData_DATA = new DATA_MIXED_ARRAY(args);
	}

	public override void MsgUpdate()
	{
		int value = bServerData_TYPE.Value;
		MudDataMixedArray value2 = bServerData_DATA.Value;
		cFormGiftList cFormGiftList2 = null;
		switch (value)
		{
		case 1:
			Debug.Log("giftlist type 1");
			// The form is fetched inside each case, so unknown types never look it up.
			cFormGiftList2 = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormGiftList)) as cFormGiftList;
			if (cFormGiftList2 != null)
			{
				cFormGiftList2.GetDataFromServer(value2);
			}
			break;
		case 2:
			Debug.Log("giftlist type 2");
			cFormGiftList2 = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormGiftList)) as cFormGiftList;
			if (cFormGiftList2 != null)
			{
				cFormGiftList2.RemoveDataFromServer(value2);
			}
			break;
		}
	}
}
