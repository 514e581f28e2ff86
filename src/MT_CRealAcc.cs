/*
 * Copies the received account string into g_NetSlave.m_RealAccount, replacing any earlier value.
 */
using System;

[Serializable]
public class MT_CRealAcc : NetPacketClient
{
	public DATA_STRING realAccount;
	
	public MT_CRealAcc( int id) : base(id)
	{
		realAccount = new DATA_STRING( args );
	}
	
	public override void MsgUpdate()
	{
		main.g_NetSlave.m_RealAccount = realAccount.Value;
	}
}
