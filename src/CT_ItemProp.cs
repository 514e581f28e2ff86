/*
 * Updates the properties of one item, found by GUID in the backpack, the personal slots or a hero
 * array, as the other inventory messages do. The matching item goes to UpdateEquip. If no item
 * matches, nothing changes and no view refreshes.
 */
using UnityEngine;

[System.Serializable]
public class CT_ItemProp : NetPacketClient {
	public DATA_STRING				bServerData1;
	public DATA_LONG				bServerData2;
	public DATA_MIXED_MAPPING		bServerData3;
	
	public CT_ItemProp( int id ):base(id)
	{
		bServerData1 = new DATA_STRING(args);
		bServerData2 = new DATA_LONG(args);
		bServerData3 = new DATA_MIXED_MAPPING(args);
	}
	
	public override void MsgUpdate()
	{
		string strGUID = bServerData1.Value;
		int iItemSite = bServerData2.Value;
		MudDataMixedMapping	aData		= bServerData3.Value;
		
		cEquipItem pItem = null;
		switch( iItemSite )
		{
		case (int)CT_InvChange.eSite.eNormal:
		case (int)CT_InvChange.eSite.eTemp :
			for( int iIndex=0 ; iIndex<main.g_PlayerProp.m_BackEquipList.Count ; ++iIndex )
			{
				pItem = main.g_PlayerProp.m_BackEquipList[iIndex] as cEquipItem;
				if( pItem!=null && pItem.m_strGUID==strGUID )
				{
					UpdateEquip( pItem );
					break;
				}
			}
			break;
		case (int)CT_InvChange.eSite.ePerson :
			for( int iIndex=0 ; iIndex<3 ; ++iIndex )
			{
				pItem = main.g_PlayerProp.m_PersonalEquipList[iIndex] as cEquipItem;
				if( pItem!=null && pItem.m_strGUID==strGUID )
				{	
					UpdateEquip( pItem );
					break;
				}
			}
			break;
		default :
			cEquipItem[] ary = null;
			if (main.g_PlayerProp.m_HeroEquipList.TryGetValue(iItemSite, out ary))
			{
				for( int iIndex=0 ; iIndex<8 ; ++iIndex )
				{
					pItem = ary[iIndex];
					if( pItem!=null && pItem.m_strGUID==strGUID )
					{
						UpdateEquip( pItem );
						break;
					}
				}
			}

			break;
		}
	}
	
	/// <summary>
	/// Walks the key/value mapping and writes each recognised key into the item. Unknown keys are
	/// skipped. After every key has been applied, the bank is refreshed and the gem tab is
	/// re-clicked.
	/// </summary>
	public virtual void UpdateEquip( cEquipItem pItem )
	{
		MudDataMixedMapping	aData		= bServerData3.Value;
		
		int iCount = aData.GetCount();
		for( int iIndex=0 ; iIndex<iCount ; ++iIndex )
		{
			int iKey = aData.GetKey_INT( iIndex );
			switch( iKey )
			{
			case 101:
				{
					// 第一次获得的时候不进行升级
					if( pItem.m_iLevel!=0 )
					{
						if( pItem.m_iLevel <aData.GetItem_INT(iIndex) )
							main.g_SoundManger.Play3DEffectSound("90905008", null, true);
						else if( pItem.m_iLevel ==aData.GetItem_INT(iIndex) )
							main.g_SoundManger.Play3DEffectSound("90905009", null, true);
					}
					
					pItem.m_iLevel= aData.GetItem_INT(iIndex);
						
					cFormEnhance formEnhance = null;
					cFormCommon formCom = main.g_DesktopGame.GetForm( typeof(cFormCommon) ) as cFormCommon;
					formEnhance = formCom.GetTab( eFormCommonTab.eTabEnhance ) as cFormEnhance;
					// The enhance tab's item info is refreshed on every level update, even if the
					// tab is not showing.
					formEnhance.SetItemInfo();
				}
				break;
			case 102:
				pItem.m_iCrit= aData.GetItem_INT(iIndex);
				break;
			case 103:
				pItem.m_iReboundHurt = aData.GetItem_INT(iIndex);
				break;
			case 104:
				pItem.m_iAntiHurt = aData.GetItem_INT(iIndex);
				break;
			case 105:
				{
					int iLeft = aData.GetItem_INT(iIndex);
					// A positive remaining time is turned into a deadline on the realtime clock.
					// For example, 60 left at 100.4 seconds since startup gives (int)160.4, which
					// is 160. Zero or a negative value clears the timer.
					if( iLeft > 0 )
						pItem.m_iTimeLeft = (int)(aData.GetItem_INT(iIndex)+Time.realtimeSinceStartup);
					else
						pItem.m_iTimeLeft = 0;
				}
				break;
			case 400:
				pItem.m_iHaveHoleNum = aData.GetItem_INT(iIndex);
				break;
			case 401:
				{
					// Keys 401, 402 and 403 each fill hole 0, 1 or 2 from a triple of type, value
					// and gem.
					MudDataMixedArray tmp = aData.GetItem_MIXEDARRAY(iIndex);
					pItem.m_iHoletype[0] = tmp.GetItem_INT(0);
					pItem.m_iHolevalue[0] = tmp.GetItem_INT(1);
					pItem.m_iHoleGem[0] = tmp.GetItem_INT(2);
				}
				break;
			case 402:
				{
					MudDataMixedArray tmp = aData.GetItem_MIXEDARRAY(iIndex);
					pItem.m_iHoletype[1] = tmp.GetItem_INT(0);
					pItem.m_iHolevalue[1] = tmp.GetItem_INT(1);
					pItem.m_iHoleGem[1] = tmp.GetItem_INT(2);
				}
				break;
			case 403:
				{
					MudDataMixedArray tmp = aData.GetItem_MIXEDARRAY(iIndex);
					pItem.m_iHoletype[2] = tmp.GetItem_INT(0);
					pItem.m_iHolevalue[2] = tmp.GetItem_INT(1);
					pItem.m_iHoleGem[2] = tmp.GetItem_INT(2);
				}
				break;
			}
		}
		
		//刷新背包
		cFormBank formBank = null;
		cFormCommon formBankCom = main.g_DesktopGame.GetForm(typeof(cFormCommon)) as cFormCommon;
		formBank = formBankCom.GetTab( eFormCommonTab.eTabBank ) as cFormBank;
		formBank.ReFresh();
		formBank.SetFormBankEquipItem();
		
		cFormGem formGem = null;
		cFormCommon formGemCom = main.g_DesktopGame.GetForm(typeof(cFormCommon)) as cFormCommon;
		formGem = formGemCom.GetTab(eFormCommonTab.eTabGem) as cFormGem;
		formGem.ReClick();
	}
}
