/*
 * Holds a raid slot update of GUID, position, mob id and state, and hands the whole packet to
 * c2DMapServerUpdate.CRaidShow.
 */
using UnityEngine;

[System.Serializable]
public class CT_RaidShow : NetPacketClient
{
	public DATA_STRING		GUID;
	public DATA_SHORT       Pos;
    public DATA_LONG        MobID;
    public DATA_SHORT       State;
	
	public CT_RaidShow( int id ) : base( id )
	{
        GUID = new DATA_STRING(args);
        Pos = new DATA_SHORT(args);
        MobID = new DATA_LONG(args);
        State = new DATA_SHORT(args);
	}
	
	
	public override void MsgUpdate()
	{
		c2DMapServerUpdate.CRaidShow(this);
	}
	
}
