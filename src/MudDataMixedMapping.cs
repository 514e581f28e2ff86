using System;
using System.Collections.Generic;

// A mixed mapping: the items of a mixed array, each with a key (layout in MudDataMixedArray.cs).
[Serializable]
public class MudDataMixedMapping : MudDataMixedArray
{
	protected List<object> m_Keys = new List<object>();

	public MudDataMixedMapping() {
	}

	protected override bool ReadEntry(byte[] buf, int[] pos) {
		byte type = 0;
		object key = null;
		if (!ReadItem(buf, pos, ref type, ref key) || (type != DefineType.MIXED_TYPE_INT && type != DefineType.MIXED_TYPE_STRING))
			return false;
		m_Keys.Add(key);
		return base.ReadEntry(buf, pos);
	}

	public virtual int GetKey_INT(int i) {
		return i >= 0 && i < m_Keys.Count && m_Keys[i] is int ? (int)m_Keys[i] : 0;
	}

	public virtual string GetKey_STRING(int i) {
		return i >= 0 && i < m_Keys.Count && m_Keys[i] is string ? (string)m_Keys[i] : string.Empty;
	}
}
