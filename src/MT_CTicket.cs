/*
 * Hands the received ticket string and target IP to g_NetSlave.ConnectToSLogin unchanged.
 */
using System;

[Serializable]
public class MT_CTicket : NetPacketClient
{
	public DATA_STRING	ticket;
	public DATA_STRING	targetIp;
	
	public MT_CTicket( int id) : base(id)
	{
		ticket = new DATA_STRING( args );
		targetIp = new DATA_STRING( args );
	}
	
	public override void MsgUpdate()
	{
		main.g_NetSlave.ConnectToSLogin(ticket.Value, targetIp.Value);
	}
}
