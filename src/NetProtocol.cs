using System;

namespace bpackage
{
	// One received packet waiting in MudClient's command list.
	[Serializable]
	public class NetProtocol
	{
		public short ProtocolType;
		public short fid;
		public int Index;
		public int Length;
		public byte[] Buffer;
	}
}
