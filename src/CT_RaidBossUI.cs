/*
 * Forwards a raid boss state: the long mob id, narrowed to int, and the byte status go to both
 * cFormRaidBoss and cFormRaidPartyList, and only cFormRaidBoss also receives the mixed array. Each
 * form is looked up separately, so a missing one skips only its own update.
 */
using UnityEngine;

[System.Serializable]
public class CT_RaidBossUI : NetPacketClient {
	
	public DATA_LONG		    bServerData;
	public DATA_BYTE		    bServerData1;
	public DATA_MIXED_ARRAY     f_data;
	
	public CT_RaidBossUI( int id ) : base( id ) {
		bServerData = new DATA_LONG( args );
		bServerData1 = new DATA_BYTE( args );
		f_data = new DATA_MIXED_ARRAY( args );
	}
	
	
	public override void MsgUpdate() {
		
		int MobID=(int)(bServerData.Value);
		int Status=(int)(bServerData1.Value);		
		MudDataMixedArray status1=f_data.Value;		
		
		cGUIForm form;
	
		form=((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormRaidBoss));
		if(form!=null)
		{
			((cFormRaidBoss)form).SetFormRaidBoss(MobID,Status);
			((cFormRaidBoss)form).ServerSetFirst(status1);
		}
		form=((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormRaidPartyList));
		if(form!=null)
		((cFormRaidPartyList)form).SetFormPartyBoss(MobID,Status);
	}
		
}
