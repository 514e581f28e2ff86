/*
 * Sends a server name, a name, a short position and a hero string.
 */
using System;

[Serializable]
public class MT_LNewChar : NetPacketServer
{
	public DATA_STRING	server_name;
	public DATA_STRING	id;
	public DATA_SHORT pos;
	public DATA_STRING	hero;
	
	public MT_LNewChar( int id, object send_func ) : base(id, send_func )
	{
		server_name	= new DATA_STRING(args);
		this.id	= new DATA_STRING(args);
		pos	= new DATA_SHORT(args);
		hero = new DATA_STRING(args);
	}
	
	public virtual void SendData(string ServerName, string Name,int iPos, string Hero)
	{
		server_name.Value	= ServerName;
		this.id.Value	= Name;
		// iPos is narrowed to short; outside -32768..32767 it wraps unless checked arithmetic is
		// on, so 40000 becomes -25536.
		pos.Value = (short)iPos;
		hero.Value = Hero;
		
		SendToServer();
	}
}
