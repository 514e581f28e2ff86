/*
 * Typed packet fields: each class holds one Value and, when built, records its DefineType kind
 * code and appends itself to the args array it is given. A packet class builds its fields into its
 * own args list, as MT_LMud does with two DATA_STRINGs. The byte, short and int kinds hold
 * scalars; the array, binary and buffer kinds hold arrays; the mixed kinds hold a parsed
 * MudDataMixedArray or MudDataMixedMapping.
 */
using System;

// Packet fields: each one adds itself to the packet's args, so construction order is wire order.
[Serializable]
public class DATA_BASE
{
	/// <summary>
	/// One of the DefineType.TYPE_* codes, e.g. TYPE_STRING (4) for DATA_STRING.
	/// </summary>
	public int _type;

	public DATA_BASE(UnityScript.Lang.Array args, int type) {
		_type = type;
		// The field is appended before its Value is set, so args holds the object itself, and
		// later writes to Value are seen through it.
		args.Add(this);
	}
}

[Serializable]
public class DATA_BYTE : DATA_BASE
{
	public byte Value;
	public DATA_BYTE(UnityScript.Lang.Array args) : base(args, DefineType.TYPE_BYTE) {}
}

[Serializable]
public class DATA_SHORT : DATA_BASE
{
	public short Value;
	public DATA_SHORT(UnityScript.Lang.Array args) : base(args, DefineType.TYPE_SHORT) {}
}

[Serializable]
public class DATA_LONG : DATA_BASE
{
	/// <summary>
	/// A C# int, which is 32 bits, for the LONG kind.
	/// </summary>
	public int Value;
	public DATA_LONG(UnityScript.Lang.Array args) : base(args, DefineType.TYPE_LONG) {}
}

[Serializable]
public class DATA_STRING : DATA_BASE
{
	/// <summary>
	/// Starts empty rather than null, so an unset string field still has a value.
	/// </summary>
	public string Value = string.Empty;
	public DATA_STRING(UnityScript.Lang.Array args) : base(args, DefineType.TYPE_STRING) {}
}

[Serializable]
public class DATA_LONG_ARRAY : DATA_BASE
{
	public int[] Value;
	public DATA_LONG_ARRAY(UnityScript.Lang.Array args) : base(args, DefineType.TYPE_LONG_ARRAY) {}
}

[Serializable]
public class DATA_SHORT_ARRAY : DATA_BASE
{
	public short[] Value;
	public DATA_SHORT_ARRAY(UnityScript.Lang.Array args) : base(args, DefineType.TYPE_SHORT_ARRAY) {}
}

[Serializable]
public class DATA_BYTE_ARRAY : DATA_BASE
{
	public byte[] Value;
	public DATA_BYTE_ARRAY(UnityScript.Lang.Array args) : base(args, DefineType.TYPE_BYTE_ARRAY) {}
}

[Serializable]
public class DATA_BINARY : DATA_BASE
{
	public byte[] Value;
	public DATA_BINARY(UnityScript.Lang.Array args) : base(args, DefineType.TYPE_BINARY) {}
}

[Serializable]
public class DATA_BUFFER : DATA_BASE
{
	public byte[] Value;
	public DATA_BUFFER(UnityScript.Lang.Array args) : base(args, DefineType.TYPE_BUFFER) {}
}

[Serializable]
public class DATA_MIXED_ARRAY : DATA_BASE
{
	public MudDataMixedArray Value;
	public DATA_MIXED_ARRAY(UnityScript.Lang.Array args) : base(args, DefineType.TYPE_MIXED_ARRAY) {}
}

[Serializable]
public class DATA_MIXED_MAPPING : DATA_BASE
{
	public MudDataMixedMapping Value;
	public DATA_MIXED_MAPPING(UnityScript.Lang.Array args) : base(args, DefineType.TYPE_MIXED_MAPPING) {}
}
