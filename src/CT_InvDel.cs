/*
 * Removes one item, found by GUID, from the container for the given site. Sites 0 and 1 use the
 * backpack list, then refresh the bank and, if it is showing, the enhance tab. Site 3 uses the gem
 * list, then refreshes the gem bank and gem tabs. Site 2 clears personal slots. Any other site is
 * looked up as a hero array. Only the backpack and gem cases refresh any view.
 */
using UnityEngine;

[System.Serializable]
public class CT_InvDel : NetPacketClient {
	public DATA_STRING	bServerData1;
	public DATA_LONG		bServerData2;
	
	/// <summary>
	/// After MsgUpdate this field holds the last item the search examined, whether or not it
	/// matched.
	/// </summary>
	public cEquipItem	pEI;
	public CT_InvDel( int id ) : base(id)
	{
		bServerData1 = new DATA_STRING (args);
		bServerData2 = new DATA_LONG ( args );	
	}
	
	public override void MsgUpdate()
	{
		string strGUID = bServerData1.Value;
		int iItemSite = bServerData2.Value;
		
		switch( iItemSite )
		{
		case (int)CT_InvChange.eSite.eNormal:
		case (int)CT_InvChange.eSite.eTemp :
			for( int iIndex=0 ; iIndex<main.g_PlayerProp.m_BackEquipList.Count ; ++iIndex )
			{
				pEI = main.g_PlayerProp.m_BackEquipList[iIndex] as cEquipItem;
				if( pEI!=null  && pEI.m_strGUID == strGUID)
				{
					// Only the first match is removed, and the break stops the loop before the
					// shifted indices are read.
					main.g_PlayerProp.m_BackEquipList.RemoveAt(iIndex);
					break;
				}
			}
			cFormBank formBank = null;
			//刷新背包
			cFormCommon formCom = main.g_DesktopGame.GetForm(typeof(cFormCommon)) as cFormCommon;
			formBank = formCom.GetTab( eFormCommonTab.eTabBank ) as cFormBank;
			formBank.ReFresh();
			
			formBank.SetFormBankEquipItem( );
			cFormEnhance formHeroEquip = null;
		
			cFormCommon CforCom = main.g_DesktopGame.GetForm(typeof(cFormCommon)) as cFormCommon;
			cFormCommonTab CcurTab = null;
		
			//刷新强化页面
			formHeroEquip = CforCom.GetTab(eFormCommonTab.eTabEnhance ) as cFormEnhance;
			// The enhance list redraws only when the common form is visible and the enhance tab is
			// its current tab.
			if(CforCom.IsVisible())
				CcurTab = CforCom.GetCurrentTab();
			if(formHeroEquip == CcurTab)
				formHeroEquip.ReflashEnchanceList();
			break;
		// Site 3 is handled against the gem list rather than an equipment container.
		case 3 :
			for (int i = 0; i < main.g_PlayerProp.m_GemList.Count; i++)
			{
				pEI = main.g_PlayerProp.m_GemList[i] as cEquipItem;
				if (pEI != null && pEI.m_strGUID == strGUID)
				{
					main.g_PlayerProp.m_GemList.RemoveAt(i);
					break;
				}
			}
			
			cFormGemBank GemBankForm = null;
			
			cFormCommon Com = main.g_DesktopGame.GetForm(typeof(cFormCommon)) as cFormCommon;
			GemBankForm = Com.GetTab( eFormCommonTab.eTabGemBank ) as cFormGemBank;
			GemBankForm.ReFresh();
			GemBankForm.SetFormBankEquipItem( );
				
			cFormGem GemForm = null;
			
			Com = main.g_DesktopGame.GetForm(typeof(cFormCommon)) as cFormCommon;
			GemForm = Com.GetTab( eFormCommonTab.eTabGem ) as cFormGem;
			GemForm.SetFormGemItem();
			break;
		case (int)CT_InvChange.eSite.ePerson:
			// There is no break here, so every one of the three slots whose GUID matches is
			// cleared.
			for( int iIndex=0 ; iIndex<3 ; ++iIndex )
			{
				pEI = main.g_PlayerProp.m_PersonalEquipArray[iIndex] as cEquipItem;
				if( pEI!=null && pEI.m_strGUID == strGUID )
				{
					main.g_PlayerProp.m_PersonalEquipArray[iIndex] = null;
				}
			}
			break;
		default:
			cEquipItem[] ary = null;
			if (main.g_PlayerProp.m_HeroEquipList.TryGetValue(iItemSite, out ary))
			{
				for( int iIndex=0 ; iIndex<8 ; ++iIndex )
				{
					pEI = ary[iIndex];
					if( pEI!=null  && pEI.m_strGUID == strGUID )
					{
						ary[iIndex] = null;
						break;
					}
				}
			}

			break;
		}
	}
}
