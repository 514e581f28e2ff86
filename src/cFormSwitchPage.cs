/*
 * Page navigator for a paged area map, with left and right buttons, a page-number button that
 * opens a page input form, and a button that swaps between two area kinds. OnShow loads the
 * current and maximum page from the player's properties and refreshes button visibility and
 * captions. OnBtnClick works out the area and its type, changes the page, sends a recall request
 * to the server and waits for the reply. A horizontal slide on the form acts as the left or right
 * button.
 */
using UnityEngine;
using System;

[System.Serializable]
public class cFormSwitchPage : cGUIForm
{
	[System.Serializable]
	public enum eBTN
	{
		PLEFT ,
		PRIGHT ,
		SWITCH_AREA ,
		INPUT_PAGE ,
		COUNT ,
	}
	
	public cGUIButton[] m_btn = new cGUIButton[ ( int )eBTN.COUNT ] ;
	public int			m_iNowPage ;
	public int			m_iMaxPage = 0 ;
	
	
	public override void	OnNewComponent( cGUIBase obj )
	{
		// Only the last two digits of the tag pick the slot, so a tag of 102 fills slot 2,
		// SWITCH_AREA.
		int iIndex = obj.m_iTag % 100 ;
		switch( obj.m_ID )
		{
		case "btn":
			m_btn[iIndex] = obj as cGUIButton;
			m_btn[iIndex].m_OnMouseClick = new MouseClickEventHandler( OnBtnClick );
			break;
		}
	}
	
	public override void OnReady()
	{
		m_OnMouseSlide = OnFormSlide;
		OnLanguage();
		SetIgnoreMouse( 1 ) ;
	}
	
	public override void OnLanguage()
	{
		RebuildInterface();
	}
	
	public override void OnShow()
	{
		m_iNowPage = main.g_PlayerProp.iAreaCurPage ;
		m_iMaxPage = main.g_PlayerProp.iAreaMaxPage ;
		RebuildInterface();
		
		// The area switch is hidden at player level 10 and below.
		if( main.g_PlayerProp.iLevel <= 10 )
			( m_btn[ ( int )eBTN.SWITCH_AREA ] ).SetVisible( false );
		else
			( m_btn[ ( int )eBTN.SWITCH_AREA ] ).SetVisible( true );
		
		// Runs after the level check, so for this castle ID the button is hidden at any level.
		if( main.g_PlayerProp.iCurCastleID == 10604001 )
			( m_btn[ ( int )eBTN.SWITCH_AREA ] ).SetVisible( false ); // 第一城關閉按鈕	
		
	}
	
	public virtual void RebuildInterface()
	{
		CheckButtonShow();
	}
	
	public virtual void OnBtnClick( cGUIBase obj )
	{
		int iAreaType = 0 ;
		int iArea = 0 ;
		
		iArea = main.g_2DMapManager.GetCurrentMap().GetMapAreaID();
		
		int iType = main.g_PlayerProp.iAreaType ;
		// Types 2 and 3 map to fixed type codes; otherwise the type comes from the area ID, so an
		// area of 123456 gives 123.
		if( iType == 2 )
			iAreaType = 11802 ;
		else if( iType == 3 )
			iAreaType = 11803 ;
		else
			iAreaType = iArea / 1000 ;
		
		
		int iPage = m_iNowPage ;
		switch( obj.m_iTag )
		{
		case ( int )eBTN.PLEFT :
			--m_iNowPage ;
			if( m_iNowPage < 1 ) m_iNowPage = 1 ;
			// Clamped to page 1; when already on page 1 it returns without sending a request.
			if( iPage == m_iNowPage ) return ;
			break ;
		case ( int )eBTN.PRIGHT :
			++m_iNowPage ;
			if(m_iNowPage > m_iMaxPage ) m_iNowPage = m_iMaxPage ;
			if( iPage == m_iNowPage ) return ;
			break ;
		case ( int )eBTN.INPUT_PAGE:
			cFormInputPage Form = ( ( main.g_DesktopGame as cGUIDesktop ).GetForm( typeof( cFormInputPage ) ) ) as cFormInputPage ;
			// With no input form the code falls through and requests the current page.
			if( Form != null )
			{
				Form.SetMapInfo( iAreaType , iArea );
				Form.ShowToFront();
				return ;
			}
			break ;
		case ( int )eBTN.SWITCH_AREA:
			if( iAreaType == 11802 ) //resource
			{
				iArea = main.g_StringTable.GetInt( main.g_PlayerProp.iCurCastleID.ToString(), "resource_area_id" );
				iAreaType = 11803 ;
				// Switching flips between the two type codes, looks up the matching area for the
				// current castle, and restarts at page 1.
				m_iNowPage = 1;
			}
			else if( iAreaType == 11803 ) //region
			{
				iArea = main.g_StringTable.GetInt( main.g_PlayerProp.iCurCastleID.ToString(), "region_area_id" );
				iAreaType = 11802 ;
				m_iNowPage = 1;
			}
			break ;
		}
		
		if( iAreaType == 0 )
			iAreaType = iArea / 1000 ;
		
		// m_iNowPage already holds the new page before the server replies.
		TcpSocket.MudServerMgr.SRecall.SendData( iAreaType , iArea , m_iNowPage );
		cLoadingControl.WaitServerMsg();
	}
	
	public virtual void 	CheckButtonShow()
	{
		// Left shows only above page 1 and right only below the maximum, so with a maximum of 0 or
		// 1 both stay hidden.
		if( m_iNowPage > 1 )
		{
			m_btn[ ( int )eBTN.PLEFT ].SetVisible( true );
		}
		else
		{
			m_btn[ ( int )eBTN.PLEFT ].SetVisible( false );
		}
		
		if( m_iNowPage < m_iMaxPage )
		{
			m_btn[ ( int )eBTN.PRIGHT ].SetVisible( true );
		}
		else
		{
			m_btn[ ( int )eBTN.PRIGHT ].SetVisible( false );
		}
		
		int iType = main.g_PlayerProp.iAreaType ;
		if( iType == 2 )//資源
			m_btn[ ( int )eBTN.SWITCH_AREA ].SetCaption( main.g_StringTable.GetMessage( "switchpage" , 4 ) );
		else if( iType == 3 )//領地
			m_btn[ ( int )eBTN.SWITCH_AREA ].SetCaption( main.g_StringTable.GetMessage( "switchpage" , 5 ) );
		
		
		//設定數字
		string page = "";
		page = string.Format( main.g_StringTable.GetMessage( "switchpage", 0 ), m_iNowPage );
		m_btn[ ( int )eBTN.INPUT_PAGE ].SetCaption( page );
	}
	
	public virtual void OnFormSlide( cGUIBase obj, Vector2 pos )
	{
		int iType = main.g_PlayerProp.iAreaType ;
		if( iType != 2 && iType != 3 ) //非資源或領地跳出
			return ;
		
		// A slide with negative x goes to the next page and positive x to the previous; zero does
		// nothing.
		if( pos.x < 0 )
			OnBtnClick( m_btn[ ( int )eBTN.PRIGHT ] ) ;
		else if( pos.x > 0 )
			OnBtnClick( m_btn[ ( int )eBTN.PLEFT ] ) ;
	}
}
