/*
 * Reads a last-login long and an IP string; the empty handler leaves them only on this instance.
 */
using System;

[Serializable]
public class MT_CLastLogin : NetPacketClient
{
	public DATA_LONG   lastLogin;
	public DATA_STRING lastIp;
	
	public MT_CLastLogin( int id) : base(id)
	{
		lastLogin = new DATA_LONG( args );
		lastIp = new DATA_STRING( args );
	}
	
	public override void MsgUpdate()
	{
	}
}
