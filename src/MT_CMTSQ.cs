/*
 * Reads one question string; the handler is empty, so nothing acts on it.
 */
using System;

[Serializable]
public class MT_CMTSQ : NetPacketClient
{
	public DATA_STRING	Question;
	
	public MT_CMTSQ( int id) : base(id)
	{
		Question = new DATA_STRING( args );
	}
	
	public override void MsgUpdate()
	{		
	}
}
