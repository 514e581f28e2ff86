/*
 * Sends a server name and an ID; this.id is used because the constructor's id parameter hides the
 * field.
 */
using System;

[Serializable]
public class MT_LCheckName : NetPacketServer
{
	public DATA_STRING server_name;
	public DATA_STRING id;

	public MT_LCheckName( int id, object send_func ) : base(id, send_func )
	{
		server_name	= new DATA_STRING(args);
		this.id		= new DATA_STRING(args);
	}
	
	public virtual void SendData(string ServerName, string ID)
	{	
		server_name.Value	= ServerName;
		this.id.Value	= ID;
		SendToServer();
	}
}
