/*
 * Sends one server name string, stored in server_ename before SendToServer.
 */
using System;

[Serializable]
public class MT_LTicket : NetPacketServer
{
	public DATA_STRING server_ename;
	
	public MT_LTicket( int id, object send_func ) : base(id, send_func )
	{
		server_ename	= new DATA_STRING(args);
	}
	
	public virtual void SendData(string ServerEName)
	{	
		server_ename.Value	= ServerEName;
		
		SendToServer();
	}
}
