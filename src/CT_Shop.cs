/*
 * Handles item mall packets on cFormCommon's item mall tab. Type 1 is ignored, type 2 passes the
 * array to ServerUpDateNumber and then calls updataNum, and other types do nothing.
 */
using UnityEngine;

[System.Serializable]
public class CT_Shop : NetPacketClient {

	public DATA_BYTE		    bServerData;
	public DATA_MIXED_ARRAY	    bServerData1;
	
	public CT_Shop( int id ) : base( id ) {
		
		bServerData = new DATA_BYTE( args );
		bServerData1 = new DATA_MIXED_ARRAY( args );
	}
	
	
	public override void MsgUpdate() {
		
		int Type=(int)(bServerData.Value);		
		MudDataMixedArray data=bServerData1.Value;		
		
		cFormItemMall form;
		
		cFormCommon formMain=(cFormCommon)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormCommon));
		// The tab is fetched before the switch, so cFormCommon must exist even for type 1.
		form=(cFormItemMall)formMain.GetTab(eFormCommonTab.eTabItemMall);
			
		switch(Type)
		{
			case 1:
			return;
			
			case 2:
			form.ServerUpDateNumber(data);
			form.updataNum();
			break;
		}
}
	
}
