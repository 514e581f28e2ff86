/*
 * Client packet sending a server name, an ID and a character password.
 */
using System;

[Serializable]
public class MT_LCharPass : NetPacketServer
{
	public DATA_STRING	server_name;
	public DATA_STRING	id;
	public DATA_STRING	char_passwd;
	
	public MT_LCharPass( int id, object send_func ) : base(id, send_func )
	{
		server_name		= new DATA_STRING(args);
		this.id		= new DATA_STRING(args);
		char_passwd		= new DATA_STRING(args);
	}
	
	/// <summary>
	/// Sets all three fields before SendToServer so the packet goes out with these values.
	/// </summary>
	public virtual void SendData(string ServerName, string ID, string CharPasswd)
	{
		server_name.Value	= ServerName;
		this.id.Value		= ID;
		char_passwd.Value		= CharPasswd;
		
		SendToServer();
	}
}
