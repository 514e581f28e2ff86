/*
 * Applies a server message that moves one equipment item, found by its GUID, from one site to
 * another. MsgUpdate looks in the source container: the backpack list for sites 0 and 1, the
 * personal array for site 2, or otherwise an eight-slot hero array keyed by the site number in
 * m_HeroEquipList. It detaches the item and passes it to ChangeEquip, which places it at the
 * target site and index. Afterwards the backpack is re-sorted, the bank, hero equip, change-equip
 * and hero weapon views are refreshed, and newbie step 13 is run.
 */
using UnityEngine;
using System.Collections;[System.Serializable]
public class CT_InvChange : NetPacketClient
{
	public enum eSite
	{
		eNormal			= 0,
		eTemp				= 1,
		ePerson			= 2,
	}
	
	public DATA_STRING	bServerData1;
	public DATA_LONG		bServerData2;
	public DATA_LONG		bServerData3;
	public DATA_SHORT		bServerData4;
	
	public CT_InvChange( int id ) : base(id)
	{
		bServerData1 = new DATA_STRING (args);
		bServerData2 = new DATA_LONG ( args );	
		bServerData3 = new DATA_LONG ( args );	
		bServerData4 = new DATA_SHORT ( args );	
	}
	
	/// <summary>
	/// The move is applied only when the item's recorded site differs from the target site. A
	/// message that only changes the index within the same site finds the item but leaves it where
	/// it is.
	/// </summary>
	public override void MsgUpdate()
	{
		string strGUID = bServerData1.Value;
		int iItemFromSite = bServerData2.Value;
		int iItemToSite = bServerData3.Value;
		int iItemToIndex = bServerData4.Value;

		cEquipItem pItem = null;
		switch( iItemFromSite )
		{
		case (int)eSite.eNormal:
		case (int)eSite.eTemp :
			for( int iIndex=0 ; iIndex<main.g_PlayerProp.m_BackEquipList.Count ; ++iIndex )
			{
				pItem = main.g_PlayerProp.m_BackEquipList[iIndex] as cEquipItem;
				if( pItem!=null && pItem.m_strGUID==strGUID )
				{
					// Removal happens before ChangeEquip, so the item is never in both the source
					// and target containers at once.
					if( pItem.m_iItemSite!=iItemToSite )
					{
						main.g_PlayerProp.m_BackEquipList.RemoveAt(iIndex);
						ChangeEquip( pItem, iItemToSite, iItemToIndex );
					}
				
					break;
				}
			}
			break;
		case (int)eSite.ePerson :
			// Only the first three personal slots are searched.
			for( int iIndex=0 ; iIndex<3 ; ++iIndex )
			{
				pItem = main.g_PlayerProp.m_PersonalEquipArray[iIndex] as cEquipItem;
				if( pItem!=null && pItem.m_strGUID==strGUID )
				{
					if( pItem.m_iItemSite!=iItemToSite )
					{
						main.g_PlayerProp.m_PersonalEquipArray[iIndex] = null;
						ChangeEquip( pItem, iItemToSite, iItemToIndex );
					}
						
					break;
				}
			}
			break;
		default :
			cEquipItem[] ary = null;
			// If no array is stored for this site number, nothing is found and nothing moves.
			if (main.g_PlayerProp.m_HeroEquipList.TryGetValue(iItemFromSite, out ary))
			{
				for( int iIndex=0 ; iIndex<8 ; ++iIndex )
				{
					pItem = ary[iIndex];
					if( pItem!=null && pItem.m_strGUID==strGUID )
					{
						if( pItem.m_iItemSite!=iItemToSite )
						{
							ary[iIndex] = null;
							ChangeEquip( pItem, iItemToSite, iItemToIndex );
						}

						break;
					}
				}
			}
			break;
		}
		
		// Re-sorts the backpack after any removal from it or append to it, so the list order does
		// not depend on where the item came from.
		main.g_PlayerProp.m_BackEquipList.Sort ();
		
		cFormBank formBank = null;
		//刷新背包
		cFormCommon formCom = main.g_DesktopGame.GetForm(typeof(cFormCommon)) as cFormCommon;
		formBank = formCom.GetTab( eFormCommonTab.eTabBank ) as cFormBank;
		formBank.ReFresh();
		formBank.SetFormBankEquipItem( );
		
		cFormHeroEquip 		formHeroEquip = null;
		cFormHeroWeapon	formHeroWeapon = null;
		cFormEnhance		formConstel		= null;
		
		cFormCommon CforCom = main.g_DesktopGame.GetForm(typeof(cFormCommon)) as cFormCommon;
		cFormCommonTab CcurTab = null;
		
		//刷新英雄装备页面
		formHeroEquip = CforCom.GetTab(eFormCommonTab.eTabHeroEquip) as cFormHeroEquip;
		// CcurTab stays null while the common form is hidden, so the hero equip tab is redrawn
		// only when it is the current tab of a visible form.
		if(formCom.IsVisible())
			CcurTab = formCom.GetCurrentTab();
		if(formHeroEquip == CcurTab)
			formHeroEquip.ReFrashHeroEquip();
		
		
		
		cFormChangeEquip Cfrom_equip = main.g_DesktopGame.GetForm( typeof(cFormChangeEquip) ) as cFormChangeEquip;
		if( Cfrom_equip.IsVisible() )
			Cfrom_equip.ReFresh();
		// //刷新装备和英雄神器
		formHeroWeapon = CforCom.GetTab(eFormCommonTab.eTabHeroWeapon) as cFormHeroWeapon;
		// The current tab is read again before the hero weapon check.
		if(formCom.IsVisible())
			CcurTab = formCom.GetCurrentTab();
		if(formHeroWeapon == CcurTab)
			formHeroWeapon.ReFresh();		
		
		main.g_PlayerProp.RunNewbieStep( 13 ); // 身上装备物品, 同步于 PlayerProp.AddItemToRoleEquip
	}
	
	/// <summary>
	/// Places pItem at the target site and index, then stamps the item with that site and index. If
	/// a hero slot is already occupied, the displaced item is sent back to the incoming item's old
	/// site and index by a recursive call. For example, moving A from backpack (site 0, index 3) to
	/// hero site 5 slot 2, which holds B, puts A in slot 2 and calls ChangeEquip(B, 0, 3), which
	/// appends B to the backpack. A is then set to site 5, index 2.
	/// </summary>
	public virtual void ChangeEquip(cEquipItem pItem,  int iItemToSite,  int iItemToIndex)
	{
		string strGUID = bServerData1.Value;
		int iItemFromSite = bServerData2.Value;
		
		cEquipItem pItemTemp = null;
		switch( iItemToSite )
		{
		case (int)eSite.eNormal:
		case (int)eSite.eTemp :
			{
				main.g_PlayerProp.m_BackEquipList.Add(pItem);
			}
			break;
		case (int)eSite.ePerson:
			{
				// iItemToIndex must be a valid index of the personal array, or the assignment
				// throws.
				main.g_PlayerProp.m_PersonalEquipArray[iItemToIndex] = pItem;
			}
			break;
		default:
			cEquipItem[] ary = null;
			if (main.g_PlayerProp.m_HeroEquipList.TryGetValue(iItemToSite, out ary))
			{
				if (ary[iItemToIndex]!=null)
				{
					cEquipItem pMyItem=null;
					pMyItem = ary[iItemToIndex];
					ary[iItemToIndex]=null;
					ary[iItemToIndex] = pItem;
					// pItem.m_iItemSite and m_iIndex still hold the old position here, because
					// they are only overwritten after the switch. That is what sends the displaced
					// item to the slot the incoming item left.
					ChangeEquip(pMyItem,
					pItem.m_iItemSite, pItem.m_iIndex);
				}
				else
				{
					ary[iItemToIndex] = pItem;
				}
			}
			else
			{
				// The first item placed on a hero site creates that site's eight-slot array.
				// iItemToIndex must be 0 to 7.
				ary = new cEquipItem[8];
				ary[iItemToIndex] = pItem;
				main.g_PlayerProp.m_HeroEquipList.Add(iItemToSite, ary);
			}
			break;
		}

		// Updated only after placement, so that the swap above can still read the item's previous
		// position.
		pItem.m_iItemSite = iItemToSite;
		pItem.m_iIndex = iItemToIndex;
		

		//刷新背包
		cFormBank formBank = null;
		// Each call, including the recursive swap call, redraws these views and runs the newbie
		// step.
		cFormCommon formCom = main.g_DesktopGame.GetForm(typeof(cFormCommon)) as cFormCommon;
		formBank = formCom.GetTab( eFormCommonTab.eTabBank ) as cFormBank;
		formBank.ReFresh();
		formBank.SetFormBankEquipItem( );
		
		//刷新英雄装备页面
		cFormHeroEquip formhero = null;
		cFormCommon formCommon = main.g_DesktopGame.GetForm(typeof(cFormCommon)) as cFormCommon;
		cFormCommonTab CcurTab = null;
		formhero = formCommon.GetTab(eFormCommonTab.eTabHeroEquip) as cFormHeroEquip;
		if(formCom.IsVisible())
			CcurTab = formCom.GetCurrentTab();
		if(formhero == CcurTab)
			formhero.ReFrashHeroEquip();
	
		cFormChangeEquip Cfrom_equip = main.g_DesktopGame.GetForm( typeof(cFormChangeEquip) ) as cFormChangeEquip;
		if( Cfrom_equip.IsVisible() )
			Cfrom_equip.ReFresh();
	
		main.g_PlayerProp.RunNewbieStep( 13 ); // 身上装备物品, 同步于 PlayerProp.AddItemToRoleEquip
	}
}
