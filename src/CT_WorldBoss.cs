/*
 * Drives the world boss form from a byte type. Types 1, 2 and 3 pass phase data to the prepare,
 * ongoing and end handlers, 4 and 5 signal win and loss, 7 sends rewards to cFormBossWarReward and
 * 8 passes cheer data. Each call is skipped when its target form is missing, and other types do
 * nothing.
 */
using UnityEngine;

[System.Serializable]
public class CT_WorldBoss : NetPacketClient {
	
	public DATA_BYTE		bServerData;
	public DATA_MIXED_ARRAY	bServerData1;
	
	public CT_WorldBoss( int id ) : base( id ) {
		
		bServerData = new DATA_BYTE( args );
		bServerData1 = new DATA_MIXED_ARRAY( args );
	}
	
	
	public override void MsgUpdate() {
		
		int Type=(int)(bServerData.Value);		
		MudDataMixedArray data=bServerData1.Value;		
		
		cFormWorldBoss        formWorldBoss;
		formWorldBoss=((cGUIDesktop)main.g_DesktopGame).GetForm( typeof(cFormWorldBoss) ) as cFormWorldBoss;
		cFormCommon        formMainTab;
		formMainTab=((cGUIDesktop)main.g_DesktopGame).GetForm( typeof(cFormCommon) ) as cFormCommon;
		
		switch(Type)
		{
		    case 1://--準備開始
			if(formWorldBoss!=null)
			{
				formWorldBoss.WorldBossPrepare(data);
				// After a phase update the boss form is raised only when cFormCommon exists and is
				// hidden, m_bBossWar is false and the boss form is not already visible. For
				// example, with cFormCommon open the data updates without bringing the form
				// forward.
				if(formMainTab != null && !formMainTab.IsVisible() && !main.g_PlayerProp.m_bBossWar && !formWorldBoss.IsVisible())
					formWorldBoss.ShowToFront();
			}
			break;
			
			case 2://--BOSS出現
			if(formWorldBoss!=null)
			{
				formWorldBoss.WorldBossOnGoing(data);
				if(formMainTab != null && !formMainTab.IsVisible() && !main.g_PlayerProp.m_bBossWar && !formWorldBoss.IsVisible())
					formWorldBoss.ShowToFront();
			}
			break;
			
			case 3://--戰鬥結束
			if(formWorldBoss!=null)
			{
				formWorldBoss.WorldBossEnd(data);
				if(formMainTab != null && !formMainTab.IsVisible() && !main.g_PlayerProp.m_bBossWar && !formWorldBoss.IsVisible())
					formWorldBoss.ShowToFront();
			}
				
			break;
			
			case 4://--獲勝
			if(formWorldBoss!=null)
		       formWorldBoss.WorldBossWin();
			break;
			
			case 5://--失敗
			if(formWorldBoss!=null)
		       formWorldBoss.WorldBossLoss();
			break;
			
			case 7://--獎勵
			cFormBossWarReward  tempFormWorldBossReward;
			// The reward form is looked up only in this case, not with the forms above.
			tempFormWorldBossReward = ((cGUIDesktop)main.g_DesktopGame).GetForm( typeof(cFormBossWarReward) ) as cFormBossWarReward;
			if(tempFormWorldBossReward!=null)
		       tempFormWorldBossReward.WorldBossReward(data);
			break;
			case 8://---喝采
			if (formWorldBoss != null)
				formWorldBoss.WorldBossCheer (data);
			break;
		}
	}		
}
