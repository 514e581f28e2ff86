/*
 * Sends a hardware string then an OS version string, assigning both fields before SendToServer.
 */
using System;

[Serializable]
public class MT_LDevInfo : NetPacketServer
{
	public DATA_STRING hardware;
	public DATA_STRING	os_ver;
	
	public MT_LDevInfo( int id, object send_func ) : base(id, send_func )
	{
		hardware		= new DATA_STRING(args);
		os_ver			= new DATA_STRING(args);
	}
	
	public virtual void SendData(string HardWare, string OS_Ver)
	{
		hardware.Value		= HardWare;
		os_ver.Value		= OS_Ver;
		
		SendToServer();
	}
}
