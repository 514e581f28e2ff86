/*
 * Routes retainer data to tabs of cFormCommon. Type 1 updates whichever of the official-rank and
 * retainer tabs is on screen; when cFormCommon is hidden, it loads the retainer tab and switches
 * to it. Type 2 sends player data to the retainer tab, and other types are ignored.
 */
using UnityEngine;

[System.Serializable]
public class CT_RetainerUI : NetPacketClient {
	
	public DATA_BYTE		    bServerData;
	public DATA_MIXED_ARRAY	    bServerData1;
	
	public CT_RetainerUI( int id ) : base( id ) {
		
		bServerData = new DATA_BYTE( args );
		bServerData1 = new DATA_MIXED_ARRAY( args );
	}
	
	
	public override void MsgUpdate() {
		
		int Type=(int)(bServerData.Value);		
		MudDataMixedArray data=bServerData1.Value;		
		
		cFormRetainer form;
		cFormCommonTab tabNow=null;
		
		cFormOfficialRank form2;
		
		cFormCommon formMain=(cFormCommon)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormCommon));
		form=(cFormRetainer)formMain.GetTab(eFormCommonTab.eTabRetainer);
		form2=(cFormOfficialRank)formMain.GetTab(eFormCommonTab.eTabOfficialRank);
		
		// tabNow stays null while cFormCommon is hidden, so neither on-screen comparison in case 1
		// can match a non-null tab.
		if (((cGUIForm)formMain).IsVisible())
			tabNow = formMain.GetCurrentTab ();		
		
		switch(Type)
		{
			case 1:
			
			if(Boo.Lang.Runtime.RuntimeServices.EqualityOperator(form2,tabNow))
			{
				form2.SetRetainerOfficialRank(data);
			}
			else if(Boo.Lang.Runtime.RuntimeServices.EqualityOperator(form,tabNow))
			{
				form.ServerSetRetainer(data);
				if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(form,tabNow))
					formMain.ShowTab(eFormCommonTab.eTabRetainer);
			}
				
			// On this hidden path tabNow is null, so the comparison fails for a non-null tab and
			// ShowTab runs.
			if(!((cGUIForm)formMain).IsVisible())
			{
				form.ServerSetRetainer(data);
				if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(form,tabNow))
					formMain.ShowTab (eFormCommonTab.eTabRetainer);
			}
			break;
			
			case 2:
			
			form.ServerSetRetainerPlayer(data);
			break;			
			
		}
		
}
	
}
