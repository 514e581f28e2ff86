/*
 * Same resource-name key scheme as the 2D map background table, but with only a count slot at 0
 * followed by eight name slots.
 */
using System;
using UnityEngine;

[Serializable]
public class cMapKOGDKey_2DMapIconUnityRes : cMapKOGDKeyBase
{
	private string m_FailedResIndexKey = "FailedResIndexKey";
	
	public enum e
	{
		NUM = 0,
		NAME1 = 1,
		NAME2 = 2,
		NAME3 = 3,
		NAME4 = 4,
		NAME5 = 5,
		NAME6 = 6,
		NAME7 = 7,
		NAME8 = 8,
		
		KEY_COUNT,
		
		/// <summary>
		/// Here NAMEKEY_BASE is 1 and NAMEKEY_COUNT is 9 - 1 = 8.
		/// </summary>
		NAMEKEY_BASE = NAME1,
		NAMEKEY_COUNT = KEY_COUNT - NAMEKEY_BASE
	}
	public cMapKOGDKey_2DMapIconUnityRes() : base((int)e.KEY_COUNT)
	{
		SetKey(0, "res_num");
		SetKey(1, "res_name1");
		SetKey(2, "res_name2");
		SetKey(3, "res_name3");
		SetKey(4, "res_name4");
		SetKey(5, "res_name5");
		SetKey(6, "res_name6");
		SetKey(7, "res_name7");
		SetKey(8, "res_name8");
	}
	
	public virtual bool CheckResIndex( int i )
	{
		return i >= 0 && i < (int)e.NAMEKEY_COUNT;
	}
	public virtual string GetKeyByResIndex( int inIndex )
	{
		if( !CheckResIndex( inIndex ) ) return m_FailedResIndexKey;
		// Resource index 3 lands on slot 4, res_name4.
		int iKeyIndex = inIndex + (int)e.NAMEKEY_BASE;
		return base.GetKey(iKeyIndex);
	}
	public virtual string GetUniqueResKey()
	{
		return base.GetKey( (int)e.NAMEKEY_BASE );
	}
}
