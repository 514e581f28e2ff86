/*
 * Passes merge results to the enhance tab. Flag 1 supplies the GUID, the data array and the jade
 * cost, and flag 2 finishes the merge. The tab is looked up before the switch, so the lookup runs
 * even for flags that are ignored.
 */
using UnityEngine;

[System.Serializable]
public class CT_Mold : NetPacketClient
{
	public DATA_BYTE			bServerData;
	public DATA_STRING			bServerData1;
	public DATA_MIXED_ARRAY		bServerData2;
	public DATA_LONG			bServerData3;
	
	public CT_Mold( int id ) : base(id)
	{	
		bServerData = new DATA_BYTE( args );
		bServerData1 = new DATA_STRING( args );
		bServerData2 = new DATA_MIXED_ARRAY( args );
		bServerData3 = new DATA_LONG( args );
	}
	
	public override void MsgUpdate()
	{
		int iSubFlag = bServerData.Value;
		string strGUIDMarge = bServerData1.Value;
		MudDataMixedArray aData = bServerData2.Value;
		int costjade = bServerData3.Value;
		
		cFormEnhance formEnhance = null;
		cFormCommon formCom = main.g_DesktopGame.GetForm(typeof(cFormCommon)) as cFormCommon;
		formEnhance = formCom.GetTab(eFormCommonTab.eTabEnhance) as cFormEnhance;
				
		switch(iSubFlag)
		{
		case 1:
			formEnhance.ServerSetMargeData( strGUIDMarge, aData, costjade );
			break;
		case 2:
			formEnhance.ServerFinishMargeData();
			break;
		default:
			break;
		}
	}
}
