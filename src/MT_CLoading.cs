/*
 * Ignores its one short field; on receipt it logs a warning and clears g_NetSlave's ticket event.
 */
using System;

[Serializable]
public class MT_CLoading : NetPacketClient
{
	public DATA_SHORT unused;
	
	public MT_CLoading( int id ) : base(id )
	{
		unused = new DATA_SHORT(args);
	}
	
	public override void MsgUpdate()
	{
		UnityEngine.Debug.LogWarning("MT_CLoading");
		main.g_NetSlave.ClearTicketEvent();
	}
}
