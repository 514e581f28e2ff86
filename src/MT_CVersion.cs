/*
 * Answers the version packet: it encodes the bundle value as four digits, sends them back, and
 * sets master debug from env_setting bit 1.
 */
using System;
using UnityEngine;

[Serializable]
public class MT_CVersion : NetPacketClient
{
	public DATA_SHORT  env_setting;
	
	public MT_CVersion(int id) : base(id)
	{
		env_setting = new DATA_SHORT(args);
	}
	
	public override void MsgUpdate()
	{
		TcpSocket.MudServerMgr.MLVersion.SetFirstSend(false);
		int real_version = 0;
		if(main.__version_check__ || (main.__define_gbcb__ && !main.__define_apple__) || main.__define_ralvilor_cb__)
			real_version = (int)(main.g_iBundle * 1000);
		
		int v1, v2, v3, v4;
		v1 = real_version / 1000;
		v2 = real_version % 1000 / 100;
		v3 = real_version % 100 / 10;
		v4 = real_version % 10;
		
		TcpSocket.MudServerMgr.MLVersion.SendData((short)v1, (short)v2, (short)v3, (short)v4, "0", "0", "0", "0", string.Empty, string.Empty);
		
		Debug.Log(v1+":"+v2+":"+v3+":"+v4);
		if((env_setting.Value & 0x01) > 0)
		{
		}
		if((env_setting.Value & 0x02) > 0)
		{
			main.is_master_debug = true;
		}else{
			main.is_master_debug = false;			
		}
	}
}
