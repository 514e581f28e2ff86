/*
 * Reads a byte and four long values. MsgUpdate has an empty body, so this message changes no
 * client state.
 */
using UnityEngine;

[System.Serializable]
public class CT_Myth : NetPacketClient
{
	public DATA_BYTE				bServerData;
	public DATA_LONG				bServerData1;
	public DATA_LONG				bServerData2;
	public DATA_LONG				bServerData3;
	public DATA_LONG				bServerData4;
	
	public CT_Myth(int id) : base(id)
	{
		bServerData		= new DATA_BYTE(args);
		bServerData1	= new DATA_LONG(args);
		bServerData2	= new DATA_LONG(args);
		bServerData3	= new DATA_LONG(args);
		bServerData4	= new DATA_LONG(args);
	}
	
	public override void MsgUpdate()
	{
	}
}
