/*
 * Forwards the permanent reward reply to its form. Types 0 and 1 pass the VIP level and type, 2
 * reports success with the level, and 3 reports failure. Other types, or a missing form, are
 * ignored.
 */
using UnityEngine;

[System.Serializable]
public class CT_LoginReward : NetPacketClient
{
	public DATA_SHORT bServerData0;
	public DATA_BYTE bServerData1;
	
	public CT_LoginReward( int id ) : base(id)
	{	
		bServerData0 = new DATA_SHORT(args);
		bServerData1 = new DATA_BYTE(args);
	}
	
	public override void MsgUpdate()
	{
		int iVipLv = bServerData0.Value;
		int iType = bServerData1.Value;
		
		cFormPermanentReward RewardForm = main.g_DesktopGame.GetForm(typeof(cFormPermanentReward)) as cFormPermanentReward;
		if(RewardForm != null)
		{
			if(iType == 0 || iType == 1)
				RewardForm.GetDataFromServer(iVipLv, iType);
			else if(iType == 2)
				RewardForm.GetSuccessFromServer(iVipLv);
			else if(iType == 3)
				RewardForm.GetFailFromServer();
		}
	}
}
