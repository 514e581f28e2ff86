/*
 * Maps 20 indexed slots to column-style key strings: eleven settings from ID through PAGE_H, a
 * count slot, then eight resource-name slots reached through a zero-based resource index.
 */
using System;
using UnityEngine;

[Serializable]
public class cMapKOGDKey_2DMapBGUnityRes : cMapKOGDKeyBase
{
	private string m_FailedResIndexKey = "FailedResIndexKey";
	
	public enum e
	{
		ID = 0,
		START_X,
		START_Y,
		CAN_DRAG,
		ALIGN_CENTER,
		MAP_W,
		MAP_H,
		ICON_W,
		ICON_H,
		PAGE_W,
		PAGE_H,
		NUM,
		NAME1,
		NAME2,
		NAME3,
		NAME4,
		NAME5,
		NAME6,
		NAME7,
		NAME8,
		
		KEY_COUNT,
		
		/// <summary>
		/// NAMEKEY_BASE is 12 and NAMEKEY_COUNT is 20 - 12 = 8, matching res_name1 to res_name8.
		/// </summary>
		NAMEKEY_BASE = NAME1,
		NAMEKEY_COUNT = KEY_COUNT - NAMEKEY_BASE
	}
	/// <summary>
	/// QUERY_COUNT equals NUM, 11, which is also the number of slots before it; the other constants
	/// copy enum positions, e.g. MAP_STARTPOINT_X is 1.
	/// </summary>
	public const int QUERY_COUNT = (int)e.NUM, MAP_STARTPOINT_X = (int)e.START_X, MAP_STARTPOINT_Y = (int)e.START_Y, MAP_DRAG = (int)e.CAN_DRAG, MAP_ALIGN_CENTER = (int)e.ALIGN_CENTER;
	public const int MAP_TEXTURE_W = (int)e.MAP_W, MAP_TEXTURE_H = (int)e.MAP_H, MAP_ICON_W = (int)e.ICON_W, MAP_ICON_H = (int)e.ICON_H, MAP_ICON_PAGE_W = (int)e.PAGE_W, MAP_ICON_PAGE_H = (int)e.PAGE_H;
	public cMapKOGDKey_2DMapBGUnityRes() : base((int)e.KEY_COUNT)
	{
		SetKey(0, "res_id");
		SetKey(1, "start_x");
		SetKey(2, "start_y");
		SetKey(3, "can_drag");
		SetKey(4, "align_center");
		SetKey(5, "map_w");
		SetKey(6, "map_h");
		SetKey(7, "icon_w");
		SetKey(8, "icon_h");
		SetKey(9, "page_w");
		SetKey(10, "page_h");
		SetKey(11, "res_num");
		SetKey(12, "res_name1");
		SetKey(13, "res_name2");
		SetKey(14, "res_name3");
		SetKey(15, "res_name4");
		SetKey(16, "res_name5");
		SetKey(17, "res_name6");
		SetKey(18, "res_name7");
		SetKey(19, "res_name8");
	}
	
	public virtual bool CheckResIndex( int i )
	{
		return i >= 0 && i < (int)e.NAMEKEY_COUNT;
	}
	public virtual string GetKeyByResIndex( int inIndex )
	{
		if( !CheckResIndex( inIndex ) ) return m_FailedResIndexKey;
		// Resource index 0 maps to slot 12 (res_name1) and 7 to slot 19 (res_name8); 8 fails
		// CheckResIndex and yields FailedResIndexKey.
		int iKeyIndex = inIndex + (int)e.NAMEKEY_BASE;
		return base.GetKey(iKeyIndex);
	}
	public virtual string GetUniqueResKey()
	{
		return base.GetKey( (int)e.NAMEKEY_BASE );
	}
}
