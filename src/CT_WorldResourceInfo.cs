/*
 * Reads five byte values from a world-resource packet and, if the world-info form is open, hands
 * the whole packet to it and brings it to the front; otherwise the data is dropped.
 */
using System;

[Serializable]
public class CT_WorldResourceInfo : NetPacketClient
{
	public DATA_BYTE	iPos;
	public DATA_BYTE	iManager;
	public DATA_BYTE	iAttack;
	public DATA_BYTE	iNowTimes;
	public DATA_BYTE	iMaxTimes;

	public CT_WorldResourceInfo( int id ) : base(id )
	{
		iPos		= new DATA_BYTE(args);
		iManager	= new DATA_BYTE(args);
		iAttack		= new DATA_BYTE(args);
		iNowTimes	= new DATA_BYTE(args);
		iMaxTimes	= new DATA_BYTE(args);
	}
	
	public override void MsgUpdate()
	{
		cFormWorldInfo f = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormWorldInfo)) as cFormWorldInfo;
		if( f != null ){
			f.ServerUpdate(this);
			f.ShowToFront();
		}
	}
}
