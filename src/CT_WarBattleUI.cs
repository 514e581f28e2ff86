/*
 * Dispatches resource war packets by a short type code to three forms looked up once.
 * cFormResourceWar handles init, update, start and end, cFormResourceWarMember handles list
 * changes, and cFormAleBattleReward handles results. Each call is skipped when its form is
 * missing, and unknown codes do nothing.
 */
using UnityEngine;

[System.Serializable]
public class CT_WarBattleUI : NetPacketClient {
	
	public DATA_SHORT		bServerData;
	public DATA_MIXED_ARRAY	    bServerData1;
	
	public CT_WarBattleUI( int id ) : base( id ) {
		
		bServerData = new DATA_SHORT( args );
		bServerData1 = new DATA_MIXED_ARRAY( args );
	}
	
	
	public override void MsgUpdate() {
		
		int Type=(int)(bServerData.Value);		
		MudDataMixedArray data=bServerData1.Value;		
		
		cFormResourceWar        form;
		cFormResourceWarMember  form1;
		cFormAleBattleReward    form2;
		
		form=((cGUIDesktop)main.g_DesktopGame).GetForm( typeof(cFormResourceWar) ) as cFormResourceWar;		
		form1=((cGUIDesktop)main.g_DesktopGame).GetForm( typeof(cFormResourceWarMember) ) as cFormResourceWarMember;	
		form2=((cGUIDesktop)main.g_DesktopGame).GetForm( typeof(cFormAleBattleReward) ) as cFormAleBattleReward;
		
		switch(Type)
		{
		    case 1://--init
			if(form!=null)
			    form.Init(data);
			break;
			
			case 2://--update
			if(form!=null)
			    form.SetValue(data);
			break;
			
			// Closes both the war form and the member list form.
			case 3://--战斗结束
			if(form!=null)
			    form.CloseUI();
			if(form1!=null)
			    form1.CloseUI();
			break;
			
			case 4://--战斗开始
			if(form!=null)
			    form.OpenUI();
			break;
			
			// The victory and defeat cases share ShowNobody and differ only in its first argument:
			// 3 for victory and 1 for defeat.
			case 6://--战场胜利奖励
			if(form2!=null)
		        form2.ShowNobody(3,data);
			break;
			
			case 7://--战场失败奖励
			if(form2!=null)
		        form2.ShowNobody(1,data);
			break;			
			
			// Codes 11 to 15 act on the player's alliance and 21 to 25 on the enemy. Only OpenList
			// tells the two sides apart, with 1 or 2; modify, delete, exchange and add receive the
			// data alone.
			case 11://--我的联盟开启列表
			if(form1!=null)
		        form1.OpenList(1,data);
			break;
			
			case 12://--我的联盟修改列表
			if(form1!=null)
		        form1.ModifyList(data);
			break;
			
			case 13://--我的联盟删除列表
			if(form1!=null)
		        form1.DeleteList(data);
			break;
			case 14:
			//--我的联盟交换列表
			if(form1!=null)
		        form1.ExchangeList(data);
			break;
			
			case 15://--我的联盟添加列表
			if(form1!=null)
		        form1.AddList(data);
			break;
			
			
			case 21://--敌人联盟开启列表
			if(form1!=null)
		        form1.OpenList(2,data);
			break;
			
			case 22://--敌人联盟修改列表
			if(form1!=null)
		        form1.ModifyList(data);
			break;
			
			case 23://--敌人联盟删除列表
			if(form1!=null)
		        form1.DeleteList(data);
			break;
			
			case 24:
			//--敌人联盟交换列表
			if(form1!=null)
		        form1.ExchangeList(data);
			break;
			
			case 25://--敌人联盟添加列表
			if(form1!=null)
		        form1.AddList(data);
			break;
			
		}		
		
	}		
}
