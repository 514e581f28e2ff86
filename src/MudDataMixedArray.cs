using System;
using System.Collections.Generic;

// A mixed array on the wire (the game server stand-in writes the same layout):
//   int16 count, then count items; an item is a type byte (DefineType.MIXED_TYPE_*) and its value:
//   INT int32, STRING big5 bytes and a NUL, ARRAY a nested mixed array, MAPPING a nested mixed mapping.
// A mixed mapping is int16 count, then count pairs of key item (INT or STRING) and value item.
// Integers are big-endian as in Encrypt.
[Serializable]
public class MudDataMixedArray
{
	protected List<byte> m_Types = new List<byte>();
	protected List<object> m_Items = new List<object>();

	public MudDataMixedArray() {
	}

	// Returns the bytes read from buf at absOffset, or -1 when the data is cut short or unknown.
	public virtual int ExtractData(byte[] buf, int absOffset) {
		try {
			int[] pos = new int[] { absOffset };
			int count = Encrypt.getShort(buf, pos);
			for (int i = 0; i < count; i++) {
				if (!ReadEntry(buf, pos))
					return -1;
			}
			return pos[0] - absOffset;
		}
		catch (IndexOutOfRangeException) {
			return -1;
		}
		catch (ArgumentException) {
			return -1;
		}
	}

	protected virtual bool ReadEntry(byte[] buf, int[] pos) {
		byte type = 0;
		object item = null;
		if (!ReadItem(buf, pos, ref type, ref item))
			return false;
		m_Types.Add(type);
		m_Items.Add(item);
		return true;
	}

	protected static bool ReadItem(byte[] buf, int[] pos, ref byte type, ref object item) {
		type = Encrypt.getByte(buf, pos);
		if (type == DefineType.MIXED_TYPE_INT)
			item = Encrypt.getLong(buf, pos);
		else if (type == DefineType.MIXED_TYPE_STRING) {
			int size = Encrypt.getStringLenght(buf, pos) + 1;
			byte[] data = new byte[size];
			Encrypt.getStringData(data, size, buf, pos);
			item = DefineType.ENCODE_TO_STRING(data, "big5");
		}
		else if (type == DefineType.MIXED_TYPE_ARRAY || type == DefineType.MIXED_TYPE_MAPPING) {
			MudDataMixedArray sub = type == DefineType.MIXED_TYPE_ARRAY ? new MudDataMixedArray() : new MudDataMixedMapping();
			int size = sub.ExtractData(buf, pos[0]);
			if (size < 0)
				return false;
			pos[0] += size;
			item = sub;
		}
		else
			return false;
		return true;
	}

	public virtual int GetCount() {
		return m_Items.Count;
	}

	public virtual byte GetItem_Type(int i) {
		return i >= 0 && i < m_Types.Count ? m_Types[i] : (byte)0;
	}

	public virtual int GetItem_INT(int i) {
		return i >= 0 && i < m_Items.Count && m_Items[i] is int ? (int)m_Items[i] : 0;
	}

	public virtual string GetItem_STRING(int i) {
		return i >= 0 && i < m_Items.Count && m_Items[i] is string ? (string)m_Items[i] : string.Empty;
	}

	// null for a missing item or one that is not an array.
	public virtual MudDataMixedArray GetItem_MIXEDARRAY(int i) {
		return i >= 0 && i < m_Items.Count ? m_Items[i] as MudDataMixedArray : null;
	}
}
