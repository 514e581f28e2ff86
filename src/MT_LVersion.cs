/*
 * Sends the client version as four shorts, then four version strings, a machine ID and a server
 * name.
 */
using System;

[Serializable]
public class MT_LVersion : NetPacketServer
{
	public DATA_SHORT v1;
	public DATA_SHORT v2;
	public DATA_SHORT v3;
	public DATA_SHORT v4;
	public DATA_STRING sv1;
	public DATA_STRING sv2;
	public DATA_STRING sv3;
	public DATA_STRING sv4;
	public DATA_STRING machineId;
	public DATA_STRING server_ename;
	
	
	public MT_LVersion( int id, object send_func ) : base(id, send_func )
	{
		v1		= new DATA_SHORT(args);
		v2		= new DATA_SHORT(args);
		v3		= new DATA_SHORT(args);
		v4		= new DATA_SHORT(args);
		
		sv1		= new DATA_STRING(args);
		sv2		= new DATA_STRING(args);
		sv3		= new DATA_STRING(args);
		sv4		= new DATA_STRING(args);
		
		machineId = new DATA_STRING(args);
		server_ename = new DATA_STRING(args);
	}
	
	/// <summary>
	/// Every field is assigned before SendToServer; MT_CVersion calls MLVersion.SendData with this
	/// parameter list, passing its four digits, "0" for each string version and empty strings for
	/// machine ID and server name.
	/// </summary>
	public virtual void SendData(short V1, short V2, short V3, short V4, string SV1, string SV2, string SV3, string SV4, string MachineID, string ServerEName)
	{
		v1.Value		= V1;
		v2.Value		= V2;
		v3.Value		= V3;
		v4.Value		= V4;
		sv1.Value		= SV1;
		sv2.Value		= SV2;
		sv3.Value		= SV3;
		sv4.Value		= SV4;
		
		machineId.Value	= MachineID;
		server_ename.Value = ServerEName;
		
		SendToServer();
	}
}
