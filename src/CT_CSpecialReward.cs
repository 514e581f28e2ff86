/*
 * Receives a special-reward notice from the server as one byte and two longs, converts them to
 * ints in MsgUpdate, and passes type, time and id in that order to the main top form's
 * getGiftServerData.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;


[Serializable]
public class CT_CSpecialReward : NetPacketClient
{
    public DATA_BYTE bServerData_reward_type;
    public DATA_LONG bServerData_reward_time;
    public DATA_LONG bServerData_reward_id;

    public CT_CSpecialReward( int id ) : base(id)
	{
        bServerData_reward_type = new DATA_BYTE(args);
        bServerData_reward_time = new DATA_LONG(args);
        bServerData_reward_id = new DATA_LONG(args);


    }
    public override void MsgUpdate()
	{
		 // All three values are read fresh from the payload fields on every update, and nothing is
		 // kept between packets.
		 int iType = bServerData_reward_type.Value;
		 int iDay = bServerData_reward_time.Value;
		 int iID = bServerData_reward_id.Value;
		 cFormMainTop dForm = (((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMainTop)) as cFormMainTop);
		 dForm.getGiftServerData(iType, iDay, iID);
    }
}
