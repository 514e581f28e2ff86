/*
 * Sends a uid, a sign string, a short type and a timestamp; the timestamp travels as text, not as
 * a number.
 */
using System;

[Serializable]
public class MT_LLogin2 : NetPacketServer
{
	public DATA_STRING uid;
	public DATA_STRING sign;
	public DATA_SHORT type;
	public DATA_STRING timestamp;
	
	public MT_LLogin2( int id, object send_func ) : base(id, send_func )
	{
		this.uid	= new DATA_STRING(args);
		this.sign	= new DATA_STRING(args);
		this.type = new DATA_SHORT(args);
		this.timestamp = new DATA_STRING(args);
	}
	
	/// <summary>
	/// Fields are written before SendToServer and keep these values until the next call.
	/// </summary>
	public virtual void SendData(string Uid, string Sign, short Type, string Timestamp)
	{
		this.uid.Value	= Uid;
		this.sign.Value	= Sign;
		this.type.Value = Type;
		this.timestamp.Value = Timestamp;
		
		SendToServer();
	}
}
