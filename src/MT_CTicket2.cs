/*
 * Logs the received ticket and, if the VIM form is open, pops its message; the ticket value itself
 * is only logged.
 */
using System;
using UnityEngine;

[Serializable]
public class MT_CTicket2 : NetPacketClient
{
	public DATA_STRING	ticket;
	
	public MT_CTicket2( int id) : base(id)
	{
		ticket = new DATA_STRING( args );
	}

	public override void MsgUpdate(){
		Debug.Log("MT_CTicket2\n" + "ticket = " + ticket.Value + "\n");
		
		cFormVIM vim_form = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormVIM)) as cFormVIM;
		if(vim_form != null)
			vim_form.PopMessage();
	}
}
