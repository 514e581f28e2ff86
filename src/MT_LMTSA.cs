/*
 * Sends one answer string, stored in its field before SendToServer.
 */
using System;

[Serializable]
public class MT_LMTSA : NetPacketServer
{	
	public DATA_STRING	answer;
	
	public MT_LMTSA( int id, object send_func ) : base(id, send_func )
	{
		answer	= new DATA_STRING(args);
	}
	
	public virtual void SendData(string Answer)
	{	
		answer.Value	= Answer;
		
		SendToServer();
	}
}
