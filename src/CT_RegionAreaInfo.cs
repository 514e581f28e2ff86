/*
 * Holds a region area's details: position, level, owner name, sub-name array, evil type, defend
 * time, user message, the manager and kingdom bytes, and an arena value. MsgUpdate passes the
 * packet to cFormRegionAreaInfo and raises that form; nothing happens without it.
 */
using UnityEngine;

[System.Serializable]
public class CT_RegionAreaInfo : NetPacketClient
{
	public DATA_BYTE		iPos;
	public DATA_SHORT		iLevel;
	public DATA_STRING		sOwnerName;
	public DATA_MIXED_ARRAY		aSubName;
	public DATA_SHORT		iEvilType;
	public DATA_LONG		iDefendTime;
	public DATA_STRING		sUserMsg;
	public DATA_BYTE		iManager;
	public DATA_BYTE		iMyKingdom;
	public DATA_LONG		iArena;
	
	public CT_RegionAreaInfo( int id ) : base( id )
	{
		iPos = new DATA_BYTE( args );
		iLevel = new DATA_SHORT( args );
		sOwnerName = new DATA_STRING( args );
		aSubName = new DATA_MIXED_ARRAY( args );
		iEvilType = new DATA_SHORT( args );
		iDefendTime = new DATA_LONG( args );
		sUserMsg = new DATA_STRING( args );
		iManager = new DATA_BYTE( args );
		iMyKingdom = new DATA_BYTE( args );
		iArena = new DATA_LONG( args );
	}
	
	
	public override void MsgUpdate()
	{
		cFormRegionAreaInfo form;
		
		form=((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormRegionAreaInfo)) as cFormRegionAreaInfo;
		if(form!=null)
		{
			// The form receives the packet itself rather than copied values, so it can read these
			// public fields directly.
			form.ServerUpdate(this);
			form.ShowToFront();
		}
	}
	
}
