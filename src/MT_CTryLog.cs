/*
 * Reads one message string; the handler is empty, so nothing acts on it.
 */
using System;

[Serializable]
public class MT_CTryLog : NetPacketClient
{
	public DATA_STRING msg;
	
	public MT_CTryLog( int id) : base(id)
	{
		msg = new DATA_STRING(args);
	}
	
	public override void MsgUpdate()
	{
	}
}
