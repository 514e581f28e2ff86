/*
 * Key table of six animation settings, with public int constants that alias the enum positions.
 */
using System;
using UnityEngine;

[Serializable]
public class cMapKOGDKey_GlobalAnimTrunk : cMapKOGDKeyBase
{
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
	/// <summary>
	/// E.g. FPS is 3, so GetKey(FPS) gives "fps".
	/// </summary>
	public const int WIDTH = (int)e.SIZE_W, HEIGHT = (int)e.SIZE_H, FRAME_COUNT = (int)e.FRAME, FPS = (int)e.FPS, PLAY_MODE = (int)e.MODE, RES_PREFIX = (int)e.PREFIX;
	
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
