/*
 * Sends a short event ID and a message string; SendData stores both and sends at once, so the
 * fields keep the last values sent.
 */
using System;

[Serializable]
public class MT_LDebug : NetPacketServer
{
	public DATA_SHORT	event_id;
	public DATA_STRING	msg;
	
	public MT_LDebug( int id, object send_func ) : base(id, send_func )
	{
		event_id = new DATA_SHORT(args);
		msg = new DATA_STRING( args );
	}
	

	
	public virtual void SendData(short EventID, string Msg)
	{
		event_id.Value	= EventID;
		msg.Value		= Msg;
		
		SendToServer();	
	}
}
