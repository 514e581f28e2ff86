/*
 * Reads a session ID and, when the login form is open, calls its DoLogin; with no login form open
 * nothing happens.
 */
using System;

[Serializable]
public class MT_CLogin : NetPacketClient
{
	public DATA_LONG	sessionID;
	
	public MT_CLogin( int id) : base(id)
	{
		sessionID = new DATA_LONG( args );
	}
	
	public override void MsgUpdate()
	{
		cFormLogin f = ((cGUIDesktop)main.g_DesktopLogin).GetForm(typeof(cFormLogin))as cFormLogin;
		if(f != null){
			((cFormLogin)f).DoLogin();
		}
	}
}
