/// <summary>
/// Runs the city building upgrade dialog: widgets found in OnNewComponent go into a cComp holder,
/// and the chosen slot and event type sit in a cData record. The upgrade button runs
/// OnUpgradeBtnClick, which checks level limits and construction cooldown slots, then sends either
/// a cooldown-clear or a level-up command to the server. The other buttons, plus per-frame and
/// refresh updates, go to an event object picked from cEventMgr by the current event index.
/// CreateEventManager has to run before SetEventObject, since the manager starts null.
/// </summary>
[System.Serializable]
public class cFormCityUpgrade : cGUIForm
{
	/// <summary>
	/// Holds references to the dialog's widgets; the arrays are sized from the counts in enum e and
	/// start empty until OnNewComponent fills them.
	/// </summary>
	[System.Serializable]
	public class cComp
	{
		public cGUIPanel pBasePanel ;
		public cGUILabel pTitle ;
		public cGUIButton pClose ;
		public cGUILayout pInfo ;
		public cGUIButton[] ppBtnList ;
		public cGUILabel[] ppLbList ;
		public cGUIPanel[] ppIconList ;
		
		public cComp( int inBtnCount , int inLbCount , int inIconCount )
		{
			pBasePanel = null ;
			pTitle = null ;
			pClose = null ;
			pInfo = null ;
			// With enum e these sizes are 5 buttons, 6 labels and 3 icons.
			ppBtnList = new cGUIButton[ inBtnCount ] ;
			ppLbList = new cGUILabel[ inLbCount ] ;
			ppIconList = new cGUIPanel[ inIconCount ] ;
			for( int i = 0 ; i < ppBtnList.Length ; ++i )
			{ ppBtnList[ i ] = null ; }
			for( int i = 0 ; i < ppLbList.Length ; ++i )
			{ ppLbList[ i ] = null ; }
			for( int i = 0 ; i < ppIconList.Length ; ++i )
			{ ppIconList[ i ] = null ; }
		}
	} 
	
	[System.Serializable]
	public class cData
	{
		public int iSelIndex ;
		public int iEventIndex ;
	}

	/// <summary>
	/// Fixed-size table of event objects indexed by event type. Every slot starts with a default
	/// cCityUpgradeEventBase, so GetEvent returns null only for an index out of range or for a null
	/// that SetEvent stored.
	/// </summary>
	[System.Serializable]
	public class cEventMgr
	{
		private cCityUpgradeEventBase[] m_ppList = null ;
		private int m_iSize = 0 ;
		public cEventMgr( int inSize )
		{
			// A negative size becomes 1, but 0 stays 0, which gives an empty table that rejects
			// every index.
			m_iSize = ( inSize < 0 )? 1: inSize ;
			m_ppList = new cCityUpgradeEventBase[ m_iSize ] ;
			for( int i = 0 ; i < m_ppList.Length ; ++i )
			{ m_ppList[ i ] = new cCityUpgradeEventBase() ; }
		}

		public virtual bool CheckIndex( int i ) { return ( i >= 0 && i < m_iSize ); }
		public virtual void SetEvent( int i , cCityUpgradeEventBase inEventObj )
		{
			if( !CheckIndex( i ) ) return ;
			m_ppList[ i ] = inEventObj ;
		}
		
		public virtual cCityUpgradeEventBase GetEvent( int i )
		{ return ( CheckIndex( i ) )? m_ppList[ i ]: null ; }
	}
	
	/// <summary>
	/// Message IDs passed with the "cityupd_" prefix to cMapLangMsg.GetString; each building type
	/// has its own block of 100.
	/// </summary>
	[System.Serializable]
	public enum eMsgID
	{
		LB_LEVEL = 1 ,
		LB_COST_CRYS = 7 ,
		LB_COST_TIME = 8 ,
		LB_UPGRADE_TIMES = 9 ,
		BTN_UPGRADE = 2 ,
		/****** 防止誤用ID ********************/
		CAP_UNKNOWN = 1000 ,
		/****** Type 1 Building ***************/
		CAP_TYPE01_BTN0 = 1100 , CAP_TYPE01_BTN1 ,
		CAP_TYPE01_BTN2 , CAP_TYPE01_BTN3 ,
		/****** Type 2 Building ***************/
		CAP_TYPE02_BTN0 = 1200 , CAP_TYPE02_BTN1 ,
		CAP_TYPE02_BTN2 , CAP_TYPE02_BTN3 ,
		/****** Type 3 Building ***************/
		CAP_TYPE03_BTN0 = 1300 , CAP_TYPE03_BTN1 ,
		CAP_TYPE03_BTN2 , CAP_TYPE03_BTN3 ,
		/****** Type 4 Building ***************/
		CAP_TYPE04_BTN0 = 1400 , CAP_TYPE04_BTN1 ,
		CAP_TYPE04_BTN2 , CAP_TYPE04_BTN3 ,
		/****** Type 5 Building ***************/
		CAP_TYPE05_BTN0 = 1500 , CAP_TYPE05_BTN1 ,
		CAP_TYPE05_BTN2 , CAP_TYPE05_BTN3 ,
		/****** Type 6 Building ***************/
		CAP_TYPE06_BTN0 = 1600 , CAP_TYPE06_BTN1 ,
		CAP_TYPE06_BTN2 , CAP_TYPE06_BTN3 ,
		/****** Type 7 Building ***************/
		CAP_TYPE07_BTN0 = 1700 , CAP_TYPE07_BTN0_1 = 1710, CAP_TYPE07_BTN1 = 1701 ,
		CAP_TYPE07_BTN2 , CAP_TYPE07_BTN3 ,
		/****** Type 8 Building ***************/
		CAP_TYPE08_BTN0 = 1800 , CAP_TYPE08_BTN1 ,
		CAP_TYPE08_BTN2 , CAP_TYPE08_BTN3 ,
		/****** Type 9 Building ***************/
		CAP_TYPE09_BTN0 = 1900 , CAP_TYPE09_BTN1 ,
		CAP_TYPE09_BTN2 , CAP_TYPE09_BTN3 ,
		/****** Type 10 Building **************/
		CAP_TYPE00_BTN0 = 2000 , CAP_TYPE10_BTN1 ,
		CAP_TYPE10_BTN2 , CAP_TYPE10_BTN3 ,
		/****** Type 11 Building **************/
		CAP_TYPE11_BTN0 = 2100 , CAP_TYPE11_BTN1 ,
		CAP_TYPE11_BTN2 , CAP_TYPE11_BTN3 ,
		/****** Type 12 Building **************/
		CAP_TYPE12_BTN0 = 2200 , CAP_TYPE12_BTN1 ,
		CAP_TYPE12_BTN2 , CAP_TYPE12_BTN3 ,
		/****** Type 13 Building **************/
		CAP_TYPE13_BTN0 = 2300 , CAP_TYPE13_BTN1 ,
		CAP_TYPE13_BTN2 , CAP_TYPE13_BTN3 ,
		/****** Type 14 Building **************/
		CAP_TYPE14_BTN0 = 2400 , CAP_TYPE14_BTN1 ,
		CAP_TYPE14_BTN2 , CAP_TYPE14_BTN3 ,
		/****** Type 15 Building **************/
		CAP_TYPE15_BTN0 = 2500 , CAP_TYPE15_BTN1 ,
		CAP_TYPE15_BTN2 , CAP_TYPE15_BTN3 ,
		/****** Type 16 Building **************/
		CAP_TYPE16_BTN0 = 2600 , CAP_TYPE16_BTN1 ,
		CAP_TYPE16_BTN2 , CAP_TYPE16_BTN3 ,
	}

	/// <summary>
	/// Several counters share one enum: each group restarts at 0, and its trailing *_COUNT member
	/// gives the array size used by cComp and the index checks.
	/// </summary>
	[System.Serializable]
	public enum e
	{
		EVENT_TYPE_COUNT = 20 ,
		BTN_UPGRADE = 0 ,
		BTN_1 ,
		BTN_2 ,
		BTN_3 ,
		BTN_4 ,
		BTN_COUNT ,
		LB_LEVEL = 0 ,
		LB_COST_CRYS_VL ,
		LB_COST_TIME_VL ,
		LB_UPGRADE_TIMES_TX ,
		LB_UPGRADE_TIMES_VL ,
		LB_CD_TIME_VL ,
		LB_COUNT ,
		ICON_COST_CRYS = 0 ,
		ICON_COST_TIME ,
		ICON_CD_TIME ,
		ICON_COUNT ,
	}

	/// <summary>
	/// Marks "no slot" and "no event"; with an index of -1, GetEvent returns null, so no event
	/// object runs until the setters are called.
	/// </summary>
	const int FAILED_SELECT = -1 ;
	private cFormCityUpgrade.cComp m_pComp = new cFormCityUpgrade.cComp( (int)e.BTN_COUNT , (int)e.LB_COUNT , (int)e.ICON_COUNT ) ;
	private cFormCityUpgrade.cData m_pData = new cFormCityUpgrade.cData() ;
	private cFormCityUpgrade.cEventMgr m_pEventMgr = null ;
	
	private string m_MsgPrefix = "cityupd_" ;
	private string m_LvupCmd = "levelup" ;
	
	/// <summary>
	/// -1 lets ShowToFront always go ahead; any other value limits it to that slot.
	/// </summary>
	public int m_iNoobIndex = -1 ;
	public cFormCityUpgrade()
	{
		m_pData.iSelIndex = FAILED_SELECT ;
		m_pData.iEventIndex = FAILED_SELECT ;
	}

	public static bool CheckBtnIndex( int i ) { return ( i >= 0 && i < (int)e.BTN_COUNT ); }
	public static bool CheckLabelIndex( int i ) { return ( i >= 0 && i < (int)e.LB_COUNT ); }
	public static bool CheckIconIndex( int i ) { return ( i >= 0 && i < (int)e.ICON_COUNT ); }
	public static bool CheckEventObjectIndex( int i ) { return ( i >= 0 && i < (int)e.EVENT_TYPE_COUNT ); }
	/// <summary>
	/// Only the first call creates the manager; later calls keep the existing table and size.
	/// </summary>
	public virtual void CreateEventManager( int inSize )
	{
		if( null == m_pEventMgr )
			m_pEventMgr = new cFormCityUpgrade.cEventMgr( inSize ) ;
		
	}
	public virtual string GetMsgPrefix()
	{ return m_MsgPrefix ; }

	/// <summary>
	/// The index has to pass both the fixed limit of 20 and the manager's own size before it is
	/// stored.
	/// </summary>
	public virtual void SetEventObject( int inEventIndex , cCityUpgradeEventBase inObject )
	{
		if( !CheckEventObjectIndex( inEventIndex ) ) return ;
		m_pEventMgr.SetEvent( inEventIndex , inObject ) ;
	}
	
	public override void OnNewComponent( cGUIBase obj )
	{
		string szId = obj.m_ID ;
		if( szId == "base" )
			m_pComp.pBasePanel = ( cGUIPanel )obj ;
		else if( szId == "title" )
			m_pComp.pTitle = ( cGUILabel )obj ;
		else if( szId == "close" )
		{
			m_pComp.pClose = ( cGUIButton )obj ;
			m_pComp.pClose.m_OnMouseClick = OnCloseBtnClick ;
		}
		else if( szId == "binfo" )
			m_pComp.pInfo = ( cGUILayout )obj ;
		else if( szId == "btn" )
		{
			// Buttons and labels use m_iTag as their slot index, and tags out of range are
			// ignored.
			if( !CheckBtnIndex( obj.m_iTag ) ) return ;
			m_pComp.ppBtnList[ obj.m_iTag ] = ( cGUIButton )obj ;
			// Every button goes through OnBtnClickBase, which routes by the same tag.
			m_pComp.ppBtnList[ obj.m_iTag ].m_OnMouseClick = OnBtnClickBase ;
		}
		else if( szId == "lb" )
		{
			if( !CheckLabelIndex( obj.m_iTag ) ) return ;
			m_pComp.ppLbList[ obj.m_iTag ] = ( cGUILabel )obj ;
			m_pComp.ppLbList[ obj.m_iTag ].SetShadowMode( 0 ) ;
		}
		else if( szId == "icon" )
		{
			m_pComp.ppIconList[ obj.m_iTag ] = ( cGUIPanel )obj ;
		}
	}
	
	public override void OnShow()
	{
		m_pComp.ppBtnList[ (int)e.BTN_UPGRADE ].SetCaption( cMapLangMsg.GetString( m_MsgPrefix , (int)eMsgID.BTN_UPGRADE ) ) ;
	}
	
	public override void OnHide()
	{
		m_pComp.pInfo.ClearAll() ;
	}
	
	public override void OnReady()
	{
	}

	public virtual void OnCloseBtnClick( cGUIBase obj )
	{ Hide() ; }
	
	public virtual void OnBtnClickBase( cGUIBase obj )
	{
		int iTag = obj.m_iTag ;
		// Tag 0 starts the upgrade, tags 1 to 4 go to the current event object, and any other tag
		// does nothing.
		switch( iTag )
		{
		case (int)e.BTN_UPGRADE  : OnUpgradeBtnClick() ; break ;
		case (int)e.BTN_1 :
		case (int)e.BTN_2 :
		case (int)e.BTN_3 :
		case (int)e.BTN_4 : OnOtherBtnClick( obj.m_iTag ) ; break ;
		default : return ;
		}
	}
	
	/// <summary>
	/// Selection callback for the cooldown prompt in OnUpgradeBtnClick: choice 0 opens the do-list
	/// form, and the dialog hides for any choice.
	/// </summary>
	public virtual void EliminateBulidCD( int index )
	{
		if( index == 0 )
		{
			cFormDoList dolist = main.g_DesktopGame.GetForm( typeof( cFormDoList ) ) as cFormDoList ;
			if( null != dolist )
				dolist.ShowDoList() ;
		}
		Hide() ;
	}

	/// <summary>
	/// Looks up the selected slot and stops quietly if the city manager or slot data is missing.
	/// Level limits for building 10601001 and for other buildings may show a message and close the
	/// dialog. The rest checks construction cooldown slots and crystals before sending "levelup
	/// &lt;GUID&gt;".
	/// </summary>
	public virtual void OnUpgradeBtnClick()
	{
		if( null == main.g_CityManager ) return ;
		cCityObjData pData = new cCityObjData() ;
		if( !( main.g_CityManager.GetDObjectData( m_pData.iSelIndex , pData ) ) ) return ;
		cFormSysVIM vim02 = ( cFormSysVIM )main.g_DesktopGame.GetForm( typeof( cFormSysVIM ) ) ;
		if( 10601001 == pData.iBuildingID )
		{//castle upgrade , and level limit check 
			cFormMultiUse vim03 = ( cFormMultiUse )main.g_DesktopGame.GetForm( typeof( cFormMultiUse )) ;
			int iCastleLevel = main.g_PlayerProp.iCastleLevel ;
			int iLimit = main.g_PlayerProp.iLvLimit ;
			int iMyLevel = main.g_PlayerProp.iLevel ;
			if( pData.iLevel >= main.g_PlayerProp.iLvLimit && null != vim03 )
			{
				( vim03 as cFormMultiUse ).SetContent( main.g_StringTable.GetMessage( "multiuse_0002" ) , main.g_StringTable.GetMessage( "cityupd_3000" ) , 0 ) ;
				( vim03 as cFormMultiUse ).Popup();
				Hide() ;
				return ;
			}
			else if( main.g_PlayerProp.iLevel < 100 && main.g_PlayerProp.iLevel >= main.g_PlayerProp.iCastleLevel && null != vim03 )
			{
				( vim03 as cFormMultiUse ).SetContent( main.g_StringTable.GetMessage( "multiuse_0002" ) , main.g_StringTable.GetString(main.g_PlayerProp.iMyCastleID.ToString() , "next_castle_msg") , 0) ;
				( vim03 as cFormMultiUse ).Popup();
				Hide() ;
				return ;
			}
			
		}
		else if( pData.iLevel >= main.g_PlayerProp.iLevel )
		{
			string szMessage = main.g_StringTable.GetString( "12720002" , "string_content" ) ;
			if( null != vim02 )
			{
				vim02.Parse( szMessage ) ;
				Hide() ;
				return ; 
			}
		}
		int i ;
		int num = 0 ;
		// Only cooldown slots 0 to 8 are counted, and num is how many of them are FLAG_OK.
		for(i = 0; i < 15; ++ i)
		{
			if( i >= 0 && i <= 8 )
			{
				int iFlag = main.g_PlayerProp.GetCD(i).iFlag ;
				if( iFlag == (int)cPlayerProp.cCDown.FLAG_OK ) {num++;}
			}
		}
		// With no ready slot and the first spend flag unset, the player gets a prompt instead of
		// an automatic clear.
		if( 0 == num && ! main.g_PlayerProp.m_bSpendFlag[0] )
		{
			cGUIForm vim03 = main.g_DesktopGame.GetForm(typeof(cFormMultiUse)) as cFormMultiUse;
			string szMessage = main.g_StringTable.GetMessage("dolist_0600");
			( vim03 as cFormMultiUse ).m_OnSelected = EliminateBulidCD ;
			( vim03 as cFormMultiUse ).SetContent( string.Empty , szMessage );
			( vim03 as cFormMultiUse ).Popup();
		}
		else
		{
			if( 0 == num )
			{
				int iLatestCDIndex = int.MaxValue ;
				int iFlagNum = 0 ;
				int OId ;			
				// Picks the expired slot with the smallest iTime; for example, slots 2 and 5
				// expired with times 300 and 120 pick slot 5. If no slot is expired, iFlagNum
				// stays 0.
				for(i = 0; i < 15; ++ i)
				{
					if( i >= 0 && i <= 8 )
					{
						if( iLatestCDIndex > main.g_PlayerProp.GetCD(i).iTime && main.g_PlayerProp.GetCD(i).iFlag == (int)cPlayerProp.cCDown.FLAG_EXPIRED )
						{
							iFlagNum = i ;
							iLatestCDIndex = main.g_PlayerProp.GetCD(i).iTime ;
						}
					}
				}
				// The server command uses 1-based slot numbers, so slot 5 is sent as "clean_cd 6".
				OId = iFlagNum + 1 ;
				string szCmd;
				szCmd = "clean_cd " +  OId;
				TcpSocket.MudServerMgr.SInput.SendData(szCmd);
			}
			if( null == main.g_PlayerProp.CheckBuildingCDFlagOK() )
			{
				if( null != vim02 ) vim02.Parse( main.g_StringTable.GetString( "12720003" , "string_content" ) ) ;
			}
			else
			{	
				int iCostCrystal = cCityKOGD.QueryUpgradeCostCrystal( pData.iBuildingID , pData.iLevel ) ;
				cFormSysVIM vim = null ;
				vim = ( cFormSysVIM )main.g_DesktopGame.GetForm( typeof( cFormSysVIM ) ) ;
				
				// Too few crystals leads to AskLevy and closes the dialog without sending
				// anything.
				if( main.g_PlayerProp.iResCrystal < iCostCrystal )
				{
					main.g_PlayerProp.AskLevy() ;
					Hide() ;
					return ;
				}
				if( cCityObjData.FAILED_TYPE == pData.iServerType )
				{ return ; }
				
				// Waits for the server before the level-up command goes out, keyed by the slot's
				// GUID.
				cLoadingControl.WaitServerMsg();
				
				string szData = m_LvupCmd + " " + pData.GUID ;
				TcpSocket.MudServerMgr.SInput.SendData( szData ) ;
				
				cMapDebugMsg.Log( "upgrade guid: " + pData.GUID );
			}
		}
	}
	
	/// <summary>
	/// The event object handles the button with the selected slot and widgets, and the dialog then
	/// hides even if no event object exists.
	/// </summary>
	public virtual void OnOtherBtnClick( int inBtnIndex )
	{
		if( null == m_pEventMgr ) return ;
		cCityUpgradeEventBase pEvent = m_pEventMgr.GetEvent( m_pData.iEventIndex ) ;
		if( null != pEvent )
			pEvent.OnBtnClick( inBtnIndex , m_pData.iSelIndex , m_pComp ) ;
		Hide() ;
	}
	
	public override void OnUpdate()
	{
		// The current event object updates the widgets each frame before the base form update.
		if( null != m_pEventMgr )
		{
			cCityUpgradeEventBase pEvent = m_pEventMgr.GetEvent( m_pData.iEventIndex ) ;
			if( null != pEvent )
				pEvent.OnUpdate( m_pData.iSelIndex , m_pComp ) ;
		}
		base.OnUpdate() ;
	}

	public virtual void UpdateComponent()
	{
		if( null == m_pEventMgr ) return ;
		cCityUpgradeEventBase pEvent = m_pEventMgr.GetEvent( m_pData.iEventIndex ) ;
		if( null != pEvent )
			pEvent.OnUpdateComp( m_pData.iSelIndex , m_pComp ) ;
	}

	public virtual void SetSelectedSlotIndex( int inSlotIndex ) { m_pData.iSelIndex = inSlotIndex ; }
	public virtual void SetEventIndex( int inEventIndex ) { m_pData.iEventIndex = inEventIndex ; }
	public virtual void SetEventGlobalManager( cCityManager inMgr )
	{ cCityUpgradeEventBase.SetGlobalManager( inMgr ) ; }
	public virtual int GetSelectedSlotIndex() { return m_pData.iSelIndex ; }
	public virtual void SetNoobIndex( int index ){ m_iNoobIndex = index; }
	/// <summary>
	/// Bringing the dialog forward is blocked while a restricting index is set and does not match
	/// the selected slot.
	/// </summary>
	public override void ShowToFront()
	{
		if( m_iNoobIndex == -1 || m_iNoobIndex == m_pData.iSelIndex )
			base.ShowToFront() ;
	}
}
