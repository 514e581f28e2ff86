/*
 * Reads a levy type and an int key/value mapping. Each known key fills its local value, and keys
 * that never arrive stay at -1. For the crystal levy type, selected values are pushed into the
 * mining tab, which is then shown. The mana type and any other type change nothing.
 */
using UnityEngine;

[System.Serializable]
public class CT_LevyUI : NetPacketClient 
{
	public enum LevyInfoKey
	{
		GET_CRYSTAL			= 1,
		REMAIN_COUNT		= 2,
		MAX_LEVY_COUNT		= 3,
		FORCE_GOLD			= 4,
		REMAIN_ARMY			= 5,
		ARMY_NUMBER			= 6,
		LOYAL				= 7,
		CITY_DEV			= 8,
		CORP_TAX			= 9,
		LEVY_EVENT			= 10,
	}
	public enum eLevyType
	{
		LEVY_CRYSTAL_TYPE	= 1,
		LEVY_MANA_TYPE		= 2,
	}
	
	public DATA_SHORT					iTypeID;
	public DATA_MIXED_MAPPING		aData;
	
	public CT_LevyUI(int id) : base(id)
	{
		iTypeID		= new DATA_SHORT(args);
		aData		= new DATA_MIXED_MAPPING(args);
	}
	
	public override void MsgUpdate()
	
	{
		Debug.Log("(CF021)CT_LevyUI ");
		int iLevyType= iTypeID.Value;
		
		// The mapping is read as ints both for keys and for values.
		int iDataCount = aData.Value.GetCount();
		
		int iGetCrystal		= -1;
		int iRemainCount	= -1;
		int iMaxCount			= -1;
		int iForceGold			= -1;
		int iRemainArmy		= -1;
		int iArmyNumber		= -1;
		int iLoyal				= -1;
		int iCityDev			= -1;
		int iCorpTax			= -1;
		int iEvent =-1;

		for(int i=0;i<iDataCount;++i)
		{
			int iDataKey = aData.Value.GetKey_INT(i);
			int iDataValue = aData.Value.GetItem_INT(i);
			
			switch(iDataKey)
			{
			case (int)LevyInfoKey.GET_CRYSTAL:
				iGetCrystal =iDataValue;
				break;
			case (int)LevyInfoKey.REMAIN_COUNT:
				iRemainCount = iDataValue;
				break;
			case (int)LevyInfoKey.MAX_LEVY_COUNT:
				iMaxCount = iDataValue;
				break;
			case (int)LevyInfoKey.FORCE_GOLD:
				iForceGold = iDataValue;
				break;
			case (int)LevyInfoKey.REMAIN_ARMY:
				iRemainArmy = iDataValue;
				break;
			case (int)LevyInfoKey.ARMY_NUMBER:
				iArmyNumber = iDataValue;
				break;
			case (int)LevyInfoKey.LOYAL:
				iLoyal = iDataValue;
				break;
			case (int)LevyInfoKey.CITY_DEV:
				iCityDev = iDataValue;
				break;
			case (int)LevyInfoKey.CORP_TAX:
				iCorpTax = iDataValue;
				break;
			case (int)LevyInfoKey.LEVY_EVENT:
				iEvent = iDataValue;
				break;
			default:
				break;
			}
		}
		
		// Without the desktop or its common form, the parsed values are dropped.
		if(main.g_DesktopGame)
		{
			cFormCommon formCom = main.g_DesktopGame.GetForm(typeof(cFormCommon)) as cFormCommon;
			if(formCom!=null)
			{
				switch(iLevyType)
				{
				case (int)eLevyType.LEVY_CRYSTAL_TYPE:
					(formCom.GetTab( eFormCommonTab.eTabMining ) as cFormCommonTabMining).SetValue(iGetCrystal, iRemainCount);
					(formCom.GetTab( eFormCommonTab.eTabMining ) as cFormCommonTabMining).SetCityInfo(iCityDev, iLoyal, iForceGold);
					(formCom.GetTab( eFormCommonTab.eTabMining ) as cFormCommonTabMining).SetEvent(iEvent);
					formCom.ShowTab(eFormCommonTab.eTabMining);
					break;
				case (int)eLevyType.LEVY_MANA_TYPE:
					break;
				default:
					break;
				}
			}
		}

		return;
	}
}
