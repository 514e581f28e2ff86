/*
 * Key table with an ID slot, a count slot and eight resource-name slots reached by zero-based
 * resource index.
 */
using System;
using UnityEngine;

[Serializable]
public class cMapKOGDKey_CityUnityRes : cMapKOGDKeyBase
{
	private string m_FailedResIndexKey = "FailedResIndexKey";
	
	public enum e
	{
		ID = 0,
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
		/// NAMEKEY_BASE is 2 and NAMEKEY_COUNT is 10 - 2 = 8.
		/// </summary>
		NAMEKEY_BASE = NAME1,
		NAMEKEY_COUNT = KEY_COUNT - NAMEKEY_BASE
	}
	
	public cMapKOGDKey_CityUnityRes() : base((int)e.KEY_COUNT)
	{
		SetKey(0, "res_id");
		SetKey(1, "res_num");
		SetKey(2, "res_name1");
		SetKey(3, "res_name2");
		SetKey(4, "res_name3");
		SetKey(5, "res_name4");
		SetKey(6, "res_name5");
		SetKey(7, "res_name6");
		SetKey(8, "res_name7");
		SetKey(9, "res_name8");
	}
	
	public virtual bool CheckResIndex( int i )
	{
		return i >= 0 && i < (int)e.NAMEKEY_COUNT;
	}
	public virtual string GetKeyByResIndex( int inIndex )
	{
		if( !CheckResIndex( inIndex ) ) return m_FailedResIndexKey;
		// Resource index 0 becomes slot 2 (res_name1); GetUniqueResKey returns that same key.
		int iKeyIndex = inIndex + (int)e.NAMEKEY_BASE;
		return base.GetKey(iKeyIndex);
	}
	public virtual string GetUniqueResKey()
	{
		return base.GetKey( (int)e.NAMEKEY_BASE );
	}
}
