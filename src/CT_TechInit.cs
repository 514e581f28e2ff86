/*
 * Passes the server's short array to ServerInitTech on cFormCommon's technology tab. It returns
 * early when cFormCommon is missing and skips the call when that tab is not a cFormTechnology.
 */
using UnityEngine;

[System.Serializable]
public class CT_TechInit : NetPacketClient {
	
	public DATA_SHORT_ARRAY bServerData;
	
	public CT_TechInit( int id ) : base( id ) {
		bServerData = new DATA_SHORT_ARRAY( args );
	}
	
	
	public override void MsgUpdate() {
		
		short[] info=bServerData.Value;
		
		cFormTechnology form;
		
		cFormCommon formMain=((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormCommon)) as cFormCommon;
		
		if (formMain==null) 
				return;
		
		cFormCommonTab tabNow=null;
		
		if (((cGUIForm)formMain).IsVisible())
			tabNow = formMain.GetCurrentTab ();
		
			form=formMain.GetTab(eFormCommonTab.eTabFormTech) as cFormTechnology;
			
			if(form!=null)
				form.ServerInitTech(info);
	}
	
}
