using System;
using System.Text;

[Serializable]
public class DefineType
{
	// Field kinds of NetPacketClient/NetPacketServer args: local dispatch codes, never on the wire.
	public const int TYPE_LONG = 1;
	public const int TYPE_SHORT = 2;
	public const int TYPE_BYTE = 3;
	public const int TYPE_STRING = 4;
	public const int TYPE_LONG_ARRAY = 5;
	public const int TYPE_SHORT_ARRAY = 6;
	public const int TYPE_BYTE_ARRAY = 7;
	public const int TYPE_BINARY = 8;
	public const int TYPE_BUFFER = 9;
	public const int TYPE_MIXED_ARRAY = 10;
	public const int TYPE_MIXED_MAPPING = 11;

	// Item type bytes of the mixed array/mapping layout (see MudDataMixedArray).
	public const byte MIXED_TYPE_INT = 1;
	public const byte MIXED_TYPE_STRING = 2;
	public const byte MIXED_TYPE_ARRAY = 3;
	public const byte MIXED_TYPE_MAPPING = 4;

	static DefineType() {
		Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
	}

	// The decoder hands over the closing NUL; the text ends at the first NUL.
	public static string ENCODE_TO_STRING(byte[] data, string encoding) {
		if (data == null)
			return string.Empty;
		int len = Array.IndexOf(data, (byte)0);
		if (len < 0)
			len = data.Length;
		return Encoding.GetEncoding(encoding).GetString(data, 0, len);
	}

	// Without the NUL: Encrypt.putStringData writes it.
	public static byte[] STRING_TO_ENCODE(string text, string encoding) {
		return Encoding.GetEncoding(encoding).GetBytes(text ?? string.Empty);
	}
}
