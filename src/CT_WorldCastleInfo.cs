/*
 * Holds a castle's position, state, development, manager and attack bytes and five long values.
 * MsgUpdate passes the packet to cFormWorldInfo and raises that form; without it nothing happens.
 */
using UnityEngine;

[System.Serializable]
public class CT_WorldCastleInfo : NetPacketClient {
public DATA_BYTE		iPos;
	public DATA_BYTE		iState;
	public DATA_BYTE		iDevelope;
	public DATA_BYTE		iManager;
	public DATA_BYTE		iAttack;
	public DATA_LONG		iBusiness;
	public DATA_LONG		iTrading;
	public DATA_LONG		iMine;
	public DATA_LONG		iMana;
	public DATA_LONG		iMilitary;
	
	public CT_WorldCastleInfo( int id ) : base( id )
	{
		iPos = new DATA_BYTE( args );
		iState = new DATA_BYTE( args );
		iDevelope = new DATA_BYTE( args );
		iManager = new DATA_BYTE( args );
		iAttack = new DATA_BYTE( args );
		iBusiness = new DATA_LONG( args );
		iTrading = new DATA_LONG( args );
		iMine = new DATA_LONG( args );
		iMana = new DATA_LONG( args );
		iMilitary = new DATA_LONG( args );
	}
	
	
	
	public override void MsgUpdate()
	{
		cFormWorldInfo form;
		
		form=((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormWorldInfo)) as cFormWorldInfo;
		if(form!=null)
		{
			// The form receives the whole packet rather than copied values, so it can read these
			// public fields directly.
			form.ServerUpdate(this);
			form.ShowToFront();
		}
	}
}
