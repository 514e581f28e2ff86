/*
 * Hands the server's player status array unchanged to cFormPlayerInfo.SetPlayerInfo. When that
 * form is absent the packet has no effect.
 */
using UnityEngine;

[System.Serializable]
public class CT_UserStatus : NetPacketClient {

	public DATA_MIXED_ARRAY bServerData;
	
	public CT_UserStatus( int id ) : base( id ) {
		bServerData = new DATA_MIXED_ARRAY( args );
	}
	
	
	public override void MsgUpdate() {
		
		//--玩家狀態
		MudDataMixedArray all=bServerData.Value;	
		
		cFormPlayerInfo form=((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormPlayerInfo)) as cFormPlayerInfo;
		if(form!=null)
			form.SetPlayerInfo(all);
		
	}
	
}
