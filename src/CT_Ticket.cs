/*
 * Stores or clears the ticket held by main.g_NetSlave. Type 1 saves the received string and type 2
 * resets it to empty; other types, or a missing net slave, change nothing.
 */
using UnityEngine;


[System.Serializable]
public class CT_Ticket : NetPacketClient {
	
	public DATA_BYTE 	type;
	public DATA_STRING 	ticket;
	
	public CT_Ticket( int id ) : base( id ) {	
		
		type = new DATA_BYTE( args );
		ticket = new DATA_STRING( args );
	}
	public override void MsgUpdate() {		
		
		Debug.Log("CT_Ticket\n" + "type =" + type.Value + "\n" );	
		
		//--GUI斷線重連控制
		if(main.g_NetSlave) {
					
			byte value = type.Value;
			switch (value) {
			
			case 1:
				main.g_NetSlave.m_Ticket=ticket.Value;
				break;
			case 2:
				main.g_NetSlave.m_Ticket=string.Empty;
		        break;
			}
		}		
	}
}
