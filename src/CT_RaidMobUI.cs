/*
 * Acknowledges a raid mob packet to cVIMControl. When the game desktop exists, it then updates
 * cFormRaid03 with the mob id and flag, stores the forced attack count on that form and raises it,
 * and points cFormBattleTalk at the same mob.
 */
using UnityEngine;

[System.Serializable]
public class CT_RaidMobUI : NetPacketClient {
	
	public DATA_LONG			 iMobID;
	public DATA_SHORT			 iFlag;  
	public DATA_SHORT			 iFAtkTimes;
		
	public CT_RaidMobUI( int id ) : base( id ) {
		
		iMobID = new DATA_LONG( args );
		 iFlag = new DATA_SHORT( args );
		iFAtkTimes = new DATA_SHORT( args );
	}
	
	
	public override void MsgUpdate() {
		
		int mobID=(int)(iMobID.Value);
		int flag=(int)(iFlag.Value);
		
		Debug.Log("(CF013)CT_RaidMobUI ");
		
		// The confirmation is sent before the desktop check, so it happens even when no game
		// desktop exists.
		cVIMControl.ConfirmServerMsg();	//--VIM 訊息收到確認
		
		
		//--怪物狀態
		cFormRaid03 form=null;
			
		if(main.g_DesktopGame){
			form=(cFormRaid03)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormRaid03));
				
			if(form!=null)
			{
				((cFormRaid03)form).UpdateLayout(mobID,flag);
				((cFormRaid03)form).m_iForceAtkTimes = iFAtkTimes.Value;
				
				((cGUIForm)form).ShowToFront();
			}
			
			//--對話框
			cFormBattleTalk talkForm=((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormBattleTalk)) as cFormBattleTalk;	
			if(talkForm!=null)				
				talkForm.SetMobID(mobID);
		}
		
	}

}
