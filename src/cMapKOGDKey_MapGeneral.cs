/*
 * Key table of eight map settings, including previous and next map ID keys and a page count key,
 * each set at its enum position.
 */
using System;
using UnityEngine;

[Serializable]
public class cMapKOGDKey_MapGeneral : cMapKOGDKeyBase
{
	public enum e
	{
		NAME = 0,
		TYPE,
		AREA_MODEL,
		MUSIC,
		ORDER,
		MAP_PREV,
		MAP_NEXT,
		PAGE,
		
		KEY_COUNT
	}
	
	public cMapKOGDKey_MapGeneral() : base((int)e.KEY_COUNT)
	{
		SetKey(0, "raid_name");
		SetKey(1, "map_type");
		SetKey(2, "base_area");
		SetKey(3, "map_music");
		SetKey(4, "raid_order");
		SetKey(5, "before_map_id");
		SetKey(6, "after_map_id");
		SetKey(7, "max_page");
	}
}
