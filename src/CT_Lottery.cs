/*
 * Routes a lottery message to the lottery form by its byte code. Code 1 initialises it, 2 sets the
 * reward, 3 refreshes the lottery, 4 refreshes the lottery times and 5 refreshes the gem times,
 * each with the same array. Unknown codes, or a missing form, do nothing.
 */
using UnityEngine;

[System.Serializable]
public class CT_Lottery : NetPacketClient
{
	public DATA_BYTE bServerData;
	public DATA_MIXED_ARRAY bServerData1;
	
	public CT_Lottery( int id ) : base(id)
	{	
		bServerData = new DATA_BYTE(args);
		bServerData1 = new DATA_MIXED_ARRAY(args);
	}
	
	public override void MsgUpdate()
	{
		int iTimes = bServerData.Value;
		MudDataMixedArray aData = bServerData1.Value;
		
		cFormLottery pLottery = main.g_DesktopGame.GetForm(typeof(cFormLottery)) as cFormLottery;
		
		int state = iTimes;
		
		switch(state)
		{
		case 1:
			if(pLottery != null)
			{
				if(pLottery != null)
				{
					pLottery.InitLottery(aData);
				}
			}
			break;
		case 2:
			if(pLottery != null)
				pLottery.SetLotteryReward(aData);
			break;
		case 3:
			if(pLottery != null)
				pLottery.RefleshLottery(aData);
			break;
		case 4:
			if(pLottery != null)
				pLottery.RefleshLotteryTimes(aData);
			break;
		case 5:
			if(pLottery != null)
				pLottery.RefleshGemTimes(aData);
			break;
		default:
			break;
		}
	}
}
