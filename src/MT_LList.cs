/*
 * Sends one short supplied by the caller, stored in the unused field before SendToServer.
 */
using System;

[Serializable]
public class MT_LList : NetPacketServer
{	
	public DATA_SHORT	unused;
	
	public MT_LList( int id, object send_func ) : base(id, send_func )
	{
		unused	= new DATA_SHORT(args);
	}
	
	public virtual void SendData(short Unused)
	{	
		unused.Value	= Unused;
		
		SendToServer();
	}
}
