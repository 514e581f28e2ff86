/*
 * Shows a hero list with a detail card, for picking the hero used by a stunt operation in one of
 * two modes, and hands the choice to a tab of the common form. SetOperation fixes the mode and
 * side and sets masking flags on the list, while SelHero or InitSelHero records the other hero
 * already in the operation. Clicking a hero calls OnHeroClick, which fills the card, labels and
 * experience bar and stores the selection; ParseSubmitAndCaption then decides whether submit is
 * allowed. The lock button sends a toggle request to the server, and SetLockFromServer redraws
 * from the stored hero list.
 */
using UnityEngine;
using System;

[System.Serializable]
public class cFormStuntOperation : cGUIForm
{
	public cGUIButton m_BtnSubmit = null ;
	public cGUIButton m_BtnInfo = null ;
	public cGUIButton m_BtnBack = null ;
	public cGUIHeroCard m_PanelHero = null ;
	
	public cGUILabel m_LblHero = null ;
	public cGUILabel m_LblLvTitle = null ;
	public cGUILabel m_LblLv = null ;		
	/// <summary>
	/// Filled by tag in OnNewComponent, so "abtitle" and "lblability" components need tags 0 to 6.
	/// </summary>
	public cGUILabel[] m_LblAbTitle = new cGUILabel[7] ;
	public cGUILabel[] m_LblAbility = new cGUILabel[7] ;
	
	public cGUIHeroList m_PanHeroList = null ;
	public cGUIButton m_LockButton = null;
	public cGUIProgressBar m_bar = null;
	public cGUILabel m_barLabel = null;
	
	/// <summary>
	/// -1 means nothing selected. m_iSelHeroID is the hero shown in the card; m_iSelAnotherHeroID
	/// is the other hero of the operation, for which submit is always disabled.
	/// </summary>
	public int m_iSelHeroID = -1;
	public int m_iSelAnotherHeroID = -1;
	
	public int m_iOperation = 0 ;		//	0: 強化 1: 絕技轉移
	public int m_iSide = 0 ;			//	1: 主動	0: 被動

	public override void OnNewComponent( cGUIBase obj )
	{
		switch( obj.m_ID )
		{
			case "panhero":
				m_PanelHero = obj as cGUIHeroCard ;
				break ;
			
			case "btnback":
				m_BtnBack = obj as cGUIButton ;
				m_BtnBack.m_OnMouseClick = new MouseClickEventHandler( OnBack ) ;
				break ;
			
			case "lblhero":
				m_LblHero = obj as cGUILabel ;
				break ;
				
			case "lvtitle":
				m_LblLvTitle = obj as cGUILabel ;
				break ;
				
			case "lbllv":
				m_LblLv = obj as cGUILabel ;
				break ;
				
			case "abtitle":
				m_LblAbTitle[ obj.m_iTag ] = obj as cGUILabel ;
				break ;
				
			case "lblability":
				m_LblAbility[ obj.m_iTag ] = obj as cGUILabel ;
				break ;
			
			case "btninfo":
				m_BtnInfo = obj as cGUIButton ;
				m_BtnInfo.m_OnMouseClick = new MouseClickEventHandler( OnInfo ) ;
				break ;

			case "btnmain":
				m_BtnSubmit = obj as cGUIButton ;
				m_BtnSubmit.m_OnMouseClick = new MouseClickEventHandler( OnSubmit ) ;
				break ;
			
			case "heropanel":
				m_PanHeroList = obj as cGUIHeroList;
				m_PanHeroList.m_OnHeroClick = new OnHeroClickEventHandler( OnHeroClick );
				break ;
				
			case "bar":
				m_bar = obj as cGUIProgressBar;
				break ;
			
			case "barLabel":
				m_barLabel = obj as cGUILabel;
				break ;
				
			case "LockButton":
				m_LockButton = obj as cGUIButton;
				m_LockButton.m_OnMouseClick = new MouseClickEventHandler( OnHeroLock );
				break ;
		}
	}
	
	public virtual void SetOperation( int index , int side , int AnotherClass)
	{
		// Any value other than 0 or 1 becomes 0, for both the operation and the side.
		m_iOperation = ( index == 1 || index == 0 ) ? index : 0 ;
		m_iSide = ( side == 1 || side == 0 ) ? side : 0 ;
		
		// The intensity mask is set only for operation 0 on side 0.
		if( m_iOperation == 0 && m_iSide == 0 )
			m_PanHeroList.m_bMarkHeroMaskForIntensity = true ;
		else
			m_PanHeroList.m_bMarkHeroMaskForIntensity = false ;

				
		// The operation 1 branches test the raw side argument. A side outside 0 and 1 stores 0 in
		// m_iSide but leaves the list's stunt mask flag and class unchanged.
		if( m_iOperation == 0 )
		{
			m_PanHeroList.m_bMarkHeroMaskForStunt = true;
			m_PanHeroList.m_iAnotherHeroClass = 0 ;
		}
		else if( m_iOperation == 1 && side == 0  )
		{
			m_PanHeroList.m_bMarkHeroMaskForStunt = false ;	
			m_PanHeroList.m_iAnotherHeroClass = AnotherClass ;
		}
		else if( m_iOperation == 1 && side == 1 )
		{
			m_PanHeroList.m_bMarkHeroMaskForStunt = true ;	
			m_PanHeroList.m_iAnotherHeroClass = AnotherClass ;
		}
		
		
		
	}
	
	/// <summary>
	/// Changes only the mode; the side and the list's mask flags keep their earlier values.
	/// </summary>
	public virtual void SetOperation( int index )
	{
		m_iOperation = ( index == 1 || index == 0 ) ? index : 0 ;
	}
	
	public override void 	OnReady()
	{
		OnLanguage() ;
		
		m_PanHeroList.m_bMarkHeroMaskForExpedition = true ;	
	}
	
	public override void 	OnLanguage()
	{
		///設置標題
		m_LblLvTitle.SetCaption( main.g_StringTable.GetMessage( "formationhero_0000" ) ) ;
		
		m_LblAbTitle[0].SetCaption( main.g_StringTable.GetMessage( "UIStuntOperation_000" ) ) ;
		m_LblAbTitle[0].SetTextColor( cGUIDesktop.g_GUIColor[ "90701006" ] ) ;
		
		m_LblAbTitle[1].SetCaption( main.g_StringTable.GetMessage( "UIStuntOperation_001" ) ) ;
		m_LblAbTitle[1].SetTextColor( cGUIDesktop.g_GUIColor[ "90701006" ] ) ;
		
		m_LblAbTitle[2].SetCaption( main.g_StringTable.GetMessage( "UIStuntOperation_002" ) ) ;
		m_LblAbTitle[2].SetTextColor( cGUIDesktop.g_GUIColor[ "90701006" ] ) ;
		
		m_LblAbTitle[3].SetCaption( main.g_StringTable.GetMessage( "UIStuntOperation_003" ) ) ;
		m_LblAbTitle[3].SetTextColor( cGUIDesktop.g_GUIColor[ "90701006" ] ) ;
		
		m_LblAbTitle[4].SetCaption( main.g_StringTable.GetMessage( "UIStuntOperation_004" ) ) ;
		m_LblAbTitle[4].SetTextColor( cGUIDesktop.g_GUIColor[ "90701006" ] ) ;
				
		m_LblAbTitle[5].SetCaption( main.g_StringTable.GetMessage( "heroprop0005" ) ) ;
        m_LblAbTitle[5].SetTextColor ( cGUIDesktop.g_GUIColor[ "90701006" ] );
		
		m_LblAbTitle[6].SetCaption( main.g_StringTable.GetMessage( "UIStuntOperation_010" ) ) ;
		m_LblAbTitle[6].SetTextColor( cGUIDesktop.g_GUIColor[ "90701006" ] ) ;
		
		
		
		///人物名字 屬性顏色 為黑色
		m_LblAbility[0].SetTextColor( cGUIDesktop.g_GUIColor[ "90701001" ] ) ;
		m_LblAbility[1].SetTextColor( cGUIDesktop.g_GUIColor[ "90701001" ] ) ;
		m_LblAbility[2].SetTextColor( cGUIDesktop.g_GUIColor[ "90701001" ] ) ;
		m_LblAbility[3].SetTextColor( cGUIDesktop.g_GUIColor[ "90701001" ] ) ;
		m_LblAbility[4].SetTextColor( cGUIDesktop.g_GUIColor[ "90701001" ] ) ;
		m_LblAbility[5].SetTextColor( cGUIDesktop.g_GUIColor[ "90701001" ] ) ;
		m_LblAbility[6].SetTextColor( cGUIDesktop.g_GUIColor[ "90701001" ] ) ;
		
		m_LblHero.SetTextColor( cGUIDesktop.g_GUIColor[ "90701010" ] ) ;
		m_LblLvTitle.SetTextColor( cGUIDesktop.g_GUIColor[ "90701001" ] ) ;
		m_LblLv.SetTextColor( cGUIDesktop.g_GUIColor[ "90701009" ] ) ;
		m_BtnSubmit.SetTextColor( cGUIDesktop.g_GUIColor[ "90701001" ] ) ;
		m_BtnSubmit.SetCaption( main.g_StringTable.GetMessage( "UIStuntOperation_005" ) ) ;
		
		m_BtnInfo.SetCaption( main.g_StringTable.GetMessage( "UIAllinfo_000" ) ) ;//按鈕情報
		
		// Submit starts disabled; only ParseSubmitAndCaption, run after a hero is picked, can
		// enable it.
		m_BtnSubmit.m_bEnabled = false ;
	}
	
	public virtual void SelHero( int iHeroID , int iAnotherHeroID)
	{
		// Stored before the list selection, so any OnHeroClick raised by that selection compares
		// against the new other hero.
		m_iSelAnotherHeroID = iAnotherHeroID ;
		m_PanHeroList.SelHero( iHeroID , true )  ;
	}
	
	public virtual void InitSelHero( int iAnotherHeroID)
	{
		m_iSelAnotherHeroID = iAnotherHeroID ;
		// Clears the list's shared static selection so no hero starts selected.
		cGUIHeroList.g_SelHeroID = -1 ;
	}
	
	public virtual void OnHeroClick( cHero pHero )
	{
		m_PanelHero.SetHero( pHero );
		m_LblHero.SetCaption( pHero.m_szName );
		// The name color follows hero type 0 to 3; any other type keeps the previous color.
		switch( pHero.m_iType )
		{
		case 3:
			m_LblHero.SetTextColor( cGUIDesktop.g_GUIColor[ "90701007" ] );
			break;
		case 2:
			m_LblHero.SetTextColor( cGUIDesktop.g_GUIColor[ "90701012" ] );
			break;
		case 1:
			m_LblHero.SetTextColor( cGUIDesktop.g_GUIColor[ "90701011" ] );
			break;
		case 0:
			m_LblHero.SetTextColor( cGUIDesktop.g_GUIColor[ "90701001" ] );
			break;
		}

        m_LblLv.SetCaption( pHero.m_iLevel.ToString() );
		// Leadership, tactics and magic are stored scaled by 100 and shown with integer division,
		// so 8550 shows as "85".
		m_LblAbility[0].SetCaption( (pHero.m_iLeaderShip/100).ToString(  ) );
		m_LblAbility[1].SetCaption( ( pHero.m_iTactics/100 ).ToString(  ) );
		m_LblAbility[2].SetCaption( ( pHero.m_iMagic/100 ).ToString(  ) );
		m_LblAbility[3].SetCaption( pHero.m_iArmy.ToString()  ); 
		
		m_LblAbility[4].SetCaption( main.g_StringTable.GetString( pHero.m_iClass.ToString(), "class_name" ) );
		string ttt =  main.g_StringTable.GetString( pHero.m_iSkill.ToString(), "skill_name" );
		m_LblAbility[5].SetCaption( ttt );
		
		// Btn202 marks a locked stunt and Btn203 an unlocked one; SetLockFromServer uses the same
		// pair.
		if( pHero.m_iStuntLock )
			m_LockButton.SetIcon( "Assets/Resources/Interface/Texture/Btn202.tga" ) ;
		else
			m_LockButton.SetIcon( "Assets/Resources/Interface/Texture/Btn203.tga" ) ;
		
		if( pHero.m_iStuntLevel != 0 )
		{//如果等級不是0以上
			string strStuntName = main.g_StringTable.GetString( pHero.m_iStunt.ToString(), "hero_sp_name" );
			int iStuntRank = main.g_StringTable.GetInt( pHero.m_iStunt.ToString() ,"sp_skill_rank" ) ;
			int iRank = iStuntRank;
			// Ranks 1 to 3 pick a color; any other rank keeps the label's previous color.
			switch( iRank)
			{
			case 1:
				m_LblAbility[6].SetTextColor( cGUIDesktop.g_GUIColor[ "90701001" ] );
				break;
			case 2:
				m_LblAbility[6].SetTextColor( cGUIDesktop.g_GUIColor[ "90701011" ] );
				break;
			case 3:
				m_LblAbility[6].SetTextColor( cGUIDesktop.g_GUIColor[ "90701012" ] );
				break;
			}
			m_LblAbility[6].SetCaption( strStuntName + " Lv." +  pHero.m_iStuntLevel.ToString()   );

			float dClassNum = pHero.m_iStuntExp; //絕技的經驗
			string strZero = pHero.m_iStuntLevel < 10 ? "0" : string.Empty;
			// The experience table key joins "1590", the rank, "0", a zero pad for levels below
			// 10, and the level. Rank 2 at level 5 gives "15902005", and rank 2 at level 12 gives
			// "15902012".
			string strStuntKey = "1590" +iStuntRank  + "0"+ strZero + pHero.m_iStuntLevel;
			float dDivisor = main.g_StringTable.GetInt(strStuntKey, "herp_sp_exp");//取得絕技等級經驗
			Debug.Log( "divisor is " +dDivisor);
			// The bar fraction is capped at 1: 300 experience against a divisor of 1200 gives 0.25
			// and "25%". A divisor of 0 makes the quotient infinity or NaN, and neither is less
			// than 1, so the bar shows full.
			float dCurrent = ( ( dClassNum / dDivisor ) < 1 ) ? ( dClassNum / dDivisor ) : 1;
			
			m_bar.SetPercent( dCurrent );
			// At or above the table's maximum level the label shows a message instead of a
			// percentage. The int cast truncates, so 0.999 shows "99%".
			if( pHero.m_iStuntLevel >=  main.g_StringTable.GetInt( "StuntMaxLevel", "value" ) )
				m_barLabel.SetCaption( main.g_StringTable.GetMessage( "UIStuntOperation_018" ) );
			else
				m_barLabel.SetCaption(  (int)( dCurrent * 100.0f  ) + "%" );
		}
		else
		{
			m_LblAbility[6].SetTextColor( cGUIDesktop.g_GUIColor[ "90701001" ] );
			m_LblAbility[6].SetCaption( main.g_StringTable.GetMessage( "UIStuntOperation_011" ) ); //無
			m_bar.SetPercent(0) ;
			m_barLabel.SetCaption( "0.0%" );
		}
		
		// Stored after the labels are filled; OnSubmit, OnInfo and OnHeroLock all act on this ID.
		m_iSelHeroID = pHero.m_iID ;
		
		ParseSubmitAndCaption( pHero ) ;
		
	}
	
	public virtual void ParseSubmitAndCaption( cHero pHero ) // 這理會判定你的button 按鈕的 SetCaption and SetEnabled;
	{
		// This check runs before any mode check, so the other hero of the operation can never be
		// chosen here.
		if( m_iSelAnotherHeroID == pHero.m_iID )
		{
			m_BtnSubmit.SetCaption( main.g_StringTable.GetMessage( "UIStuntOperation_016" ) ) ;
			m_BtnSubmit.m_bEnabled = false ;
			return ;
		}
		
		// Checks run in order and the first match wins. A locked stunt blocks only side 1, and
		// level 10 or more blocks only side 0. Next comes any expedition type of 0 or more, then a
		// hero with no stunt; otherwise submit is enabled.
		if( m_iOperation == 0 ) //強化
		{
				if( m_iSide == 1 &&  pHero.m_iStuntLock )
				{
					m_BtnSubmit.SetCaption( main.g_StringTable.GetMessage( "UIStuntOperation_017" ) ) ;
					m_BtnSubmit.m_bEnabled = false ; 
				}				
				else if( pHero.m_iStuntLevel >= 10 && m_iSide == 0 )
				{
					m_BtnSubmit.SetCaption( main.g_StringTable.GetMessage( "UIStuntOperation_013" ) ) ;
					m_BtnSubmit.m_bEnabled = false ; 
				}
				else if( pHero.m_iExpeditionType >= 0 ) ///遠征
				{
					m_BtnSubmit.SetCaption( main.g_StringTable.GetMessage( "UIStuntOperation_012" ) ) ;
					m_BtnSubmit.m_bEnabled = false ; 
				}
				else if( pHero.m_iStunt == 0 )
				{
					m_BtnSubmit.SetCaption( main.g_StringTable.GetMessage( "UIStuntOperation_015" ) ) ;
					m_BtnSubmit.m_bEnabled = false ; 
				}
				else
				{
					m_BtnSubmit.SetCaption( main.g_StringTable.GetMessage( "UIStuntOperation_005" ) ) ;
					m_BtnSubmit.m_bEnabled = true ;
				}
			
		}
		else if( m_iOperation == 1 ) //轉移
		{
			// May be null when no other hero is found; the class check is then skipped.
			cHero MasterHero = main.g_PlayerProp.GetHero( m_iSelAnotherHeroID ) ;
			// A locked stunt blocks either side, then differing classes, then an expedition. After
			// that, side 0 enables submit, while side 1 also needs the hero to have a stunt.
			if( pHero.m_iStuntLock )
			{
				m_BtnSubmit.SetCaption( main.g_StringTable.GetMessage( "UIStuntOperation_017" ) ) ;
				m_BtnSubmit.m_bEnabled = false ;
			}
			else if( MasterHero != null && MasterHero.m_iClass != pHero.m_iClass  )
			{
				m_BtnSubmit.SetCaption( main.g_StringTable.GetMessage( "UIStuntOperation_014" ) ) ;
				m_BtnSubmit.m_bEnabled = false ;
			}
			else if( pHero.m_iExpeditionType >= 0 ) ///遠征
			{
				m_BtnSubmit.SetCaption( main.g_StringTable.GetMessage( "UIStuntOperation_012" ) ) ;
				m_BtnSubmit.m_bEnabled = false ; 
			}
			else
			{
				if ( m_iSide == 0 )
				{
					m_BtnSubmit.SetCaption( main.g_StringTable.GetMessage( "UIStuntOperation_005" ) ) ;
					m_BtnSubmit.m_bEnabled = true ;
				}
				else
				{
					if( m_iSide == 1 && pHero.m_iStunt == 0 ) //沒絕技
					{
						m_BtnSubmit.SetCaption( main.g_StringTable.GetMessage( "UIStuntOperation_005" ) ) ;
						m_BtnSubmit.m_bEnabled = false ;
					}

					else
					{
						m_BtnSubmit.SetCaption( main.g_StringTable.GetMessage( "UIStuntOperation_005" ) ) ;
						m_BtnSubmit.m_bEnabled = true ;
					}
				}
			}
		}
		
		
	}
	
	public virtual void OnSubmit( cGUIBase obj )
	{
		// Either mode passes the selected hero and side to the matching tab of the common form and
		// then hides this form.
		cFormCommon Form = ( main.g_DesktopGame as cGUIDesktop ).GetForm( typeof( cFormCommon ) ) as cFormCommon ;
			cFormCommonTabIntensify Tab = null;
			cFormCommonTabImpart Tab1 = null;
		switch( m_iOperation )
		{
			case 0 : //強化
			{
				Tab = ( Form.GetTab( eFormCommonTab.eTabIntensify ) ) as cFormCommonTabIntensify;
				Tab.SetHeroCard( m_iSelHeroID , m_iSide );
				
				Hide() ;
				break;
			}
			
			case 1 : //轉讓
			{
				Tab1 = ( Form.GetTab( eFormCommonTab.eTabImpart ) ) as cFormCommonTabImpart;
				Tab1.SetHeroCard( m_iSelHeroID , m_iSide );
				Hide() ;
				break;
			}
		}
		
	}

	public virtual void OnInfo( cGUIBase obj )
	{
		// Does nothing when there is no game desktop or no hero info form.
		if( main.g_DesktopGame )
		{
			cGUIForm form = ( main.g_DesktopGame as cGUIDesktop).GetForm( typeof( cFormHeroInfo ) ) ;
			if( form != null )
			{
				( form as cFormHeroInfo ).SetHero( m_iSelHeroID ) ;
				form.ShowToFront() ;
			}
		}
	}
	

	public virtual void OnHeroLock( cGUIBase obj )
    {
		//送交server
        int iIndex = 0;
        // If no hero matches, iIndex ends at Count and nothing is sent.
        for (iIndex = 0; iIndex < main.g_PlayerProp.m_Hero.Count; ++iIndex)
        {
            if (main.g_PlayerProp.m_Hero[iIndex].m_iID == m_iSelHeroID)
            {
                break;
            }
        }


	    if( iIndex >= main.g_PlayerProp.m_Hero.Count )
	        return;
	    // The request asks for the opposite of the current flag: 2 when the stunt is locked, 1
	    // when it is not. The local flag is not changed here; SetLockFromServer reads it back from
	    // the hero list and redraws.
	    int iInfo = 0;
		if( main.g_PlayerProp.m_Hero[ iIndex ].m_iStuntLock ) 
        {
	        iInfo = 2;
        }
	    else
        {
	        iInfo = 1;
        }
		TcpSocket.MudServerMgr.SInput.SendData( "hero 26 " + main.g_PlayerProp.m_Hero[ iIndex ].m_iID + " " + iInfo );
	}
	
	
	
	public virtual void SetLockFromServer( cHero pHero )
	{
		//尋找server同步的資訊
        int iIndex = 0;
        // Looks the hero up by ID in the player's list and reads the lock flag from that entry,
        // not from pHero. Both branches rerun ParseSubmitAndCaption, so only the lock icon
        // differs.
        for (iIndex = 0; iIndex < main.g_PlayerProp.m_Hero.Count; ++iIndex)
        {
            if (main.g_PlayerProp.m_Hero[iIndex].m_iID == pHero.m_iID)
            {
                break;
            }
        }


	    //判斷鎖的狀態
		if( main.g_PlayerProp.m_Hero[ iIndex ].m_iStuntLock ) 
        {
			m_LockButton.SetIcon( "Assets/Resources/Interface/Texture/Btn202.tga" );
			ParseSubmitAndCaption( main.g_PlayerProp.m_Hero[ iIndex ] );
        }
	    else
        {
            //設置鎖的圖片於判斷
			m_LockButton.SetIcon( "Assets/Resources/Interface/Texture/Btn203.tga" );
			ParseSubmitAndCaption( main.g_PlayerProp.m_Hero[ iIndex ] );
        }
	    
	}
	
	public virtual void OnBack( cGUIBase obj )
	{
		Hide() ;	
	}
	
	
	public virtual void UpdateUI()
	{
		
		m_PanHeroList.UpdateUI() ;
		// Reselects the list's own current hero after the refresh, so the card and submit state
		// reflect the updated data.
		m_PanHeroList.SelHero( m_PanHeroList.m_iSelHeroID , true )  ;
	}
	
	
	public override void OnShow()
	{
		// Every show refreshes the list and reselects the current hero.
		UpdateUI() ;	
	}
	
	public override void OnPaint()
	{
		base.OnPaint();
	}
}
