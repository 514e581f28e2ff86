/*
 * Acts on a short signal flag. 4 confirms to the loading control, 5 hides the hero selection form,
 * and 1 runs newbie step 6 and adds one to MainShow. 502 and 503 set the two download reward
 * flags, and any other value clears the net slave's ticket event.
 */
using UnityEngine;

[System.Serializable]
public class CT_Signal : NetPacketClient {
	
	public DATA_SHORT		flag;
	
	public CT_Signal( int id ) : base( id ) {	
		
		flag = new DATA_SHORT( args );
	}
	
	public override void MsgUpdate() {
		
		Debug.Log("CT_Signal\n" + "flag =" + flag.Value + "\n" + "\n");
		
		if ( flag.Value == 4) {	
	
			cLoadingControl.ConfirmServerMsg();	
			
		} else if( flag.Value == 5) {
					
			cFormSelectHero form=((cGUIDesktop)main.g_DesktopLogin).GetForm( typeof(cFormSelectHero) ) as cFormSelectHero;
			if(form!=null)
				if (((cGUIForm)form).IsVisible()) ((cGUIForm)form).Hide();
			
		} else if( flag.Value == 1) {
		    
			main.g_PlayerProp.RunNewbieStep(6);
			main.g_ShowFormControlA.MainShow = main.g_ShowFormControlA.MainShow+1;
			
		} else if(flag.Value == 502) {
			
			main.g_PlayerProp.m_bDownloadReward= true;	
			
		} else if(flag.Value == 503) {
			
	      	main.g_PlayerProp.m_bDownloadReward2= true;					
        
		}else {

			main.g_NetSlave.ClearTicketEvent();
		
		}
		
	}
	
}
