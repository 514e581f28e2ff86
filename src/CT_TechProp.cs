/*
 * Updates one technology entry: the first short is the tech id and the second its value, and both
 * go to ServerUpdateTech on cFormCommon's technology tab. cFormCommon and that tab must exist when
 * this packet arrives.
 */
using UnityEngine;

[System.Serializable]
public class CT_TechProp : NetPacketClient {
	
	public DATA_SHORT		ServerData;
	public DATA_SHORT		ServerData1;
	
	public CT_TechProp( int id ) : base( id ) {
		
		ServerData = new DATA_SHORT( args );
		ServerData1 = new DATA_SHORT( args );
	}
	
	
	public override void MsgUpdate() {
		
		short techID=ServerData.Value;
		short techValue=ServerData1.Value;
		
		cFormTechnology form;
		
		cFormCommon formMain=((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormCommon)) as cFormCommon;
		cFormCommonTab tabNow=null;
		if (((cGUIForm)formMain).IsVisible())
			tabNow = formMain.GetCurrentTab ();
		   
		  
			form=(cFormTechnology)formMain.GetTab(eFormCommonTab.eTabFormTech);
				form.ServerUpdateTech(techID,techValue);
			
	}
	
}
