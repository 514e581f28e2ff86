using System;
using UnityEngine;

[Serializable]
public class cMapKOGDKey_GlobalAnimTrunk : cMapKOGDKeyBase
{
	/// <summary>
	/// Six animation columns, filled at the indexes matching their enum members.
	/// </summary>
	public enum e
	{
		SIZE_W = 0,
		SIZE_H,
		FRAME,
		FPS,
		MODE,
		PREFIX,
		
		KEY_COUNT
	}
	
	public cMapKOGDKey_GlobalAnimTrunk() : base((int)e.KEY_COUNT)
	{
		SetKey(0, "size_w");
		SetKey(1, "size_h");
		SetKey(2, "frame");
		SetKey(3, "fps");
		SetKey(4, "play_mode");
		SetKey(5, "file_prefix");
	}
}
