/*
 * Routes collection data to the collect tab of the common form: the byte picks whether the array
 * sets the material list, a single material or a result.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;


[Serializable]
public class CT_Collect : NetPacketClient
{
    public DATA_BYTE bServerData;
    public DATA_MIXED_ARRAY bServerData1;

    public CT_Collect( int id ) : base(id)
	{
        bServerData = new DATA_BYTE(args);
        bServerData1 = new DATA_MIXED_ARRAY(args);


    }
    public override void MsgUpdate()
	{
		int iFormTab = bServerData.Value;
		MudDataMixedArray an_array = bServerData1.Value;
		cFormCommonTabCollect dForm = null;
		dForm = (((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormCommon)) as cFormCommon).GetTab(eFormCommonTab.eTabCollect) as cFormCommonTabCollect;
		// If the tab is missing, or the byte is not 1 to 3, the array is dropped.
		if (dForm != null) {
			switch(iFormTab)
			{
				case 1:
					dForm.SetMateril(an_array);
				break;
				case 2:
					dForm.SetMaterilOne(an_array);
				break;
				case 3:
					dForm.SetResult(an_array);
				break;
			}
		}
    }
}
