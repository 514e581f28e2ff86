/*
 * Holds the setup data for a battle flow. cCombatInitInfo parses up to 18 unit slots from a mixed
 * array, while cCombatRewardInfo and cCombatPetInfo wrap int arrays. cBattleFlowInitInfo groups
 * these with the combat id, both sides' ids and levels, map, losses, rank and chunk count; its
 * default constructor leaves every reference null.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;


[Serializable]
public class cCombatInitInfo{
	public string[] szName;
	public int[] iLV;
	public int[] iArmy;
	public int[] iHP;
	public int[] iMaxHP;
	private bool __XSCachedReadOnlyTypeInitialized;
	
	public cCombatInitInfo()
	{
		// The flag is false in every new instance, so all five 18-slot arrays are always
		// allocated.
		if ( __XSCachedReadOnlyTypeInitialized ) {
			return;
		}
		szName = new string [18];
		iLV = new int [18];
		iArmy = new int [18];
		iHP = new int [18];
		iMaxHP = new int [18];
		__XSCachedReadOnlyTypeInitialized = true;
	}

	public cCombatInitInfo(MudDataMixedArray array)
	{
		if ( __XSCachedReadOnlyTypeInitialized ) {
		}
		else {
			szName = new string [18];
			iLV = new int [18];
			iArmy = new int [18];
			iHP = new int [18];
			iMaxHP = new int [18];
			__XSCachedReadOnlyTypeInitialized = true;
		}
		// Slot i is read from item i+1, so item 0 is skipped; entries that are not arrays, or are
		// empty, keep the default null name and zero values.
		for(int i = 0 ; i < 18 ; i++)
		{
			int type = array.GetItem_Type(i+1);
			if(type == DefineType.MIXED_TYPE_ARRAY)
			{
				MudDataMixedArray d_array = array.GetItem_MIXEDARRAY(i+1);
				if(d_array.GetCount()>0)
				{
					szName[i] = d_array.GetItem_STRING(0);
					iLV[i] = d_array.GetItem_INT(1);
					iArmy[i] = d_array.GetItem_INT(2);
					iHP[i] = d_array.GetItem_INT(3);
					iMaxHP[i] = d_array.GetItem_INT(4);
				}
			}
		}
	}
}

[Serializable]
public class cCombatRewardInfo{
	public int[] aRewardInfo;
	
	public cCombatRewardInfo()
	{
	}

	public cCombatRewardInfo( int[] array )
	{
		// The array reference is kept as is, so later changes to the caller's array show through.
		aRewardInfo = array;
	}
}

[Serializable]
public class cCombatPetInfo{
	public int m_iAtkID;
	public int m_iAtkLV;
	public int m_iDefID;
	public int m_iDefLV;
	public int[] aPetInfo;		 
	
	private bool __XSCachedReadOnlyTypeInitialized;
	
	public cCombatPetInfo()
	{
		if ( __XSCachedReadOnlyTypeInitialized ) {
			return;
		}
		__XSCachedReadOnlyTypeInitialized = true;
	}

	public cCombatPetInfo( int[] array )
	{
		if ( __XSCachedReadOnlyTypeInitialized ) {
		}
		else {
			__XSCachedReadOnlyTypeInitialized = true;
		}
		// Only the first four items are read; an array shorter than four throws
		// IndexOutOfRangeException.
		m_iAtkID = array[0] ;
		m_iAtkLV = array[1] ;
		m_iDefID = array[2] ;
		m_iDefLV = array[3] ;
	}
}

[Serializable]
public class cBattleFlowInitInfo{
	public string	szCombatID;
	public string	szAtkerID;
	public short	iAtkerLevel;
	public string	szDeferID;
	public short	iDeferLevel;
	public string	szMapID;
	public cCombatInitInfo TeamInfo;
	public long	iAtkerLost;
	public long	iDeferLost; 
	public byte	iRank;
	public cCombatRewardInfo RewardInfo;
	public byte iCombatDataCount;
	public cCombatPetInfo PetInfo;
	
	public cBattleFlowInitInfo()
	{
	}
}
