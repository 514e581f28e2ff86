using System;

[Serializable]
public class MT_LDelChar : NetPacketServer
{
	public DATA_STRING server_name;
	public DATA_STRING id;

	/// <summary>
	/// Outgoing request to delete a character on a server. The reply comes back as MT_CRoleRet
	/// action 2.
	/// </summary>
	public MT_LDelChar( int id, object send_func ) : base(id, send_func )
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
