/*
 * Holds one castle's display record for the 2D map, covering owner, position, kingdom, state,
 * protection, three animation values and an object id. MsgUpdate hands the whole packet object to
 * the static c2DMapServerUpdate.CCastleShow, and this class does no processing of its own.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;


[Serializable]
public class CT_CastleShow : NetPacketClient
{
    public DATA_STRING	GUID;
    public DATA_BYTE	Type;
    public DATA_SHORT	Pos;
    public DATA_STRING	UserID;
    public DATA_LONG	Flag;
    public DATA_SHORT	Kingdom;
    public DATA_SHORT	State;
    public DATA_LONG	Protect;
    public DATA_LONG	Ani0;
    public DATA_LONG	Ani1;
    public DATA_LONG	Ani2;
    public DATA_LONG	ObjID;

    public CT_CastleShow( int id ) : base(id)
	{
        GUID = new DATA_STRING(args);
        Type = new DATA_BYTE(args);
        Pos = new DATA_SHORT(args);
        UserID = new DATA_STRING(args);
        Flag = new DATA_LONG(args);
        Kingdom = new DATA_SHORT(args);
        State = new DATA_SHORT(args);
        Protect = new DATA_LONG(args);
        Ani0 = new DATA_LONG(args);
        Ani1 = new DATA_LONG(args);
        Ani2 = new DATA_LONG(args);
        ObjID = new DATA_LONG(args);


    }
    public override void MsgUpdate()
	{
		 // The packet itself is passed rather than its values, so the public fields above are what
		 // the receiver works with.
		 c2DMapServerUpdate.CCastleShow(this);
    }
}
