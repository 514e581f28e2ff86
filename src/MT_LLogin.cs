/*
 * Sends an account, a password and a short login type in that order; SendData writes all three
 * fields before SendToServer, so they hold the last values sent.
 */
using System;

[Serializable]
public class MT_LLogin : NetPacketServer
{
	public DATA_STRING	account;
	public DATA_STRING	passwd;
	public DATA_SHORT	type;
	
	public MT_LLogin( int id, object send_func ) : base(id, send_func )
	{
		account	= new DATA_STRING(args);
		passwd	= new DATA_STRING(args);
		type = new DATA_SHORT(args);
	}
	
	public virtual void SendData(string Account, string Passwd, short Type)
	{
		account.Value	= Account;
		passwd.Value	= Passwd;
		type.Value = Type;
		
		SendToServer();
	}
}
