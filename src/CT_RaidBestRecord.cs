/*
 * Passes the server's raid record mapping unchanged to cFormRaid02.ServerUpdateRecord when that
 * form exists; otherwise the packet has no effect.
 */
using UnityEngine;

[System.Serializable]
public class CT_RaidBestRecord : NetPacketClient {
	
	public DATA_MIXED_MAPPING   rank_data;
	
	public CT_RaidBestRecord( int id ) : base( id ) {
		rank_data = new DATA_MIXED_MAPPING( args );
	}
	
	public override void MsgUpdate() {
		
		MudDataMixedMapping msg=rank_data.Value;
		
		cFormRaid02 form;
		
		form=((cGUIDesktop)main.g_DesktopGame).GetForm( typeof(cFormRaid02) ) as cFormRaid02;
		if(form!=null)
			form.ServerUpdateRecord(msg);
	}
}
