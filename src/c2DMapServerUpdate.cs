/*
 * Static bridge that applies server map messages to one shared c2DMapManager. SetGlobalManager
 * must run first: until a manager is registered, every other entry point returns without doing
 * anything. CNewMap switches the current map and refreshes the map label form. CCastleShow and
 * CRaidShow each register a waypoint's base data on the current map, build an extra-property
 * object for it and store that object at the same position. For castles, visibility, label text,
 * label color and waypoint animations are decided by comparing message fields against
 * main.g_PlayerProp and string-table columns.
 */
using UnityEngine;

[System.Serializable]
public class c2DMapServerUpdate {
	[System.NonSerialized]
	static c2DMapManager	ms_pManager;

	public c2DMapServerUpdate() {
	}
	//===============================================
	//
	//===============================================
	public static void  SetGlobalManager( c2DMapManager inMgr ){
		// Only the first non-null manager is kept, and later calls are ignored, so a new manager
		// cannot replace it through this method. Passing null leaves the slot open for a later
		// call.
		if( null == ms_pManager )
			ms_pManager = inMgr;
	}
	//-----------------------------------------------
	//
	//-----------------------------------------------
	public static void  EnableCurrentMap(){
		if( null == ms_pManager ) return ;
		ms_pManager.SwitchMapDisplay( true );
	}
	//-----------------------------------------------
	//
	//-----------------------------------------------
	public static void  DisableMap(){
		if( null == ms_pManager ) return ;
		ms_pManager.DisableMapDisplay();
	}
	//-----------------------------------------------
	//
	//-----------------------------------------------
	public static void  CNewMap( int inAreaID, int inBaseArea  ){
		if( null == ms_pManager ) return ;
		// The area ID is translated twice: once to the slot index within a map, and once to the
		// map type that drives the label switch below.
		int		uiPos  = cMapHelper.CVT_2DMapIndexByAreaID( inAreaID );
		int		uiType = (int)cMapHelper.CVT_2DMapTypeByAreaID( inAreaID );
		// The current map is switched before UpdateAnyMap runs, so it changes even when the update
		// reports failure and the label is then left alone.
		ms_pManager.SetCurrentMap( uiType, uiPos );
		if( false == ms_pManager.UpdateAnyMap( uiType, uiPos, inAreaID, inBaseArea ) ) return ;
		cFormMapLabel	pMapLabel = main.g_DesktopGame.GetForm( typeof(cFormMapLabel) ) as cFormMapLabel;
		if( null != pMapLabel ) {
			string	stMessage = null;
			// Only types 2 and 4 rewrite the label, and they differ only in which maplabel
			// template is formatted with the player's current castle name and iAreaCurPage. Types
			// 1 and 0, and any other value, keep the existing label.
			switch( uiType ) {
				case 1	: {  // main.g_eMAP_CITY 
					// !NOTE : 通常 會由 city level 回來 不需要更新 label => = =
					break; }				
				case 2	: {  // main.g_eMAP_NORMAL 
					stMessage = string.Format( 
						 main.g_StringTable.GetMessage( "maplabel", 1 )
						,main.g_StringTable.GetString( main.g_PlayerProp.iCurCastleID.ToString(),"castle_name" )
						,main.g_PlayerProp.iAreaCurPage 
					);
					pMapLabel.SetLabel( stMessage );
					pMapLabel.ShowToFront();
					break; }
				case 4	: {  // main.g_eMAP_6_X_8 
					stMessage = string.Format( 
						 main.g_StringTable.GetMessage( "maplabel", 2 ) 
						,main.g_StringTable.GetString( main.g_PlayerProp.iCurCastleID.ToString(),"castle_name" )
						,main.g_PlayerProp.iAreaCurPage
					);
					pMapLabel.SetLabel( stMessage );
					pMapLabel.ShowToFront();
					break; }
				case 0	: 
				default	:{
					break;}
			}
		}
	}
	//-----------------------------------------------
	//
	//-----------------------------------------------
	public static void  CCastleShow( CT_CastleShow inData ){
		if( null == ms_pManager ) return; 
		// The server position is converted with CVT_ZeroBase, and the same converted index is used
		// for every waypoint query and for the final store.
		int iBornPos = cMapHelper.CVT_ZeroBase( inData.Pos.Value );
		// The base data must be accepted first; on failure no extra-property object is built or
		// stored.
		if( false == ms_pManager.UpdateWaypointBaseDataToCurrentMap( iBornPos, inData.GUID.Value, inData.ObjID.Value ) ) return ;

		c2DMapWaypointExPropCastle		pWEPLandCastle = new c2DMapWaypointExPropCastle(); 
		// Int slots 0 to 7 and string slot 0 carry the raw message fields. The Type checks below
		// then adjust visibility, caption, color and animations on top of them.
		pWEPLandCastle.SetInt( 0, inData.Type.Value );
		pWEPLandCastle.SetInt( 1, inData.Kingdom.Value );
		pWEPLandCastle.SetInt( 2, inData.State.Value );
		pWEPLandCastle.SetInt( 3, inData.Protect.Value );
		pWEPLandCastle.SetInt( 4, inData.Ani0.Value );
		pWEPLandCastle.SetInt( 5, inData.Ani1.Value );
		pWEPLandCastle.SetInt( 6, inData.Ani2.Value );
		pWEPLandCastle.SetString( 0, inData.UserID.Value );
		pWEPLandCastle.CreateLabel( inData.UserID.Value, inData.State.Value );
		pWEPLandCastle.SetBouns( inData.Ani1.Value );
		pWEPLandCastle.SetInt( 7, inData.Flag.Value );
		pWEPLandCastle.CreatePanelFlag( inData.Flag.Value );
		
		// Type 1 castles are looked up in the string table by ObjID and start visible unless a
		// rule below hides them.
		if( 1 == inData.Type.Value ) {
			pWEPLandCastle.m_bShowCastle = true;
			// 要用 Object ID 來做判斷 否則玩家有陪都會有誤判
			int iCastleID = inData.ObjID.Value;
			string stType = main.g_StringTable.GetString( iCastleID.ToString(),"castle_name" );
			// Above position 25, the castle is hidden when the player lacks the boss status named
			// by its move_in column, and the user ID is also copied into string slot 1.
			if( iBornPos > 25 ) {
				stType = main.g_StringTable.GetString( iCastleID.ToString(),"castle_name" );
				int	iMoveIn = main.g_StringTable.GetInt( iCastleID.ToString(),"move_in" );
				if( false == main.g_PlayerProp.HaveBossStatus( iMoveIn ) ) {
					pWEPLandCastle.m_bShowCastle = false;
				}
				pWEPLandCastle.SetString( 1, inData.UserID.Value );
			}
			int iCastleReq = main.g_StringTable.GetInt( iCastleID.ToString(),"level_limit" );
			string stOwner = inData.UserID.Value;
			if( stOwner.Length > 0 )
				pWEPLandCastle.SetString( 0, stOwner );
			else
				pWEPLandCastle.SetString( 0, string.Empty );

			pWEPLandCastle.SetLabelCaption( stType );
			// The player's own castle, matched by ID against iMyCastleID, aligns the current map
			// to this waypoint and starts the USER_CASTLE animation on its GUI.
			if( iCastleID == main.g_PlayerProp.iMyCastleID ) {
				Vector2 pos = ms_pManager.AlignCurrentMapToWayPoint( iBornPos );
				c2DMapWaypointGUI	wp = ms_pManager.QueryCurrentMapWaypointData( iBornPos ).GetGUI();
				wp.StartAnim( cMapConstant.eAnimType.USER_CASTLE );
			}
			// 玩家可以看到的城堡最高等級為 +20 級 若大於會強制不顯示之
			if( iCastleReq > ( main.g_PlayerProp.iCastleLevel + 20 )  )
				pWEPLandCastle.m_bShowCastle = false;
			// Exactly at the +20 limit, the castle is hidden only for another kingdom. Example: at
			// player castle level 10, requirement 31 is hidden, requirement 30 is hidden unless
			// the kingdom matches, and requirement 29 is left to the other rules.
			if( iCastleReq == ( main.g_PlayerProp.iCastleLevel + 20 ) && inData.Kingdom.Value != main.g_PlayerProp.PlayerKD )
				pWEPLandCastle.m_bShowCastle = false;

			// 地圖文字顏色
			if( iBornPos > 25 ) {
				pWEPLandCastle.SetLabelColor( cGUIDesktop.g_GUIColor["90701001"] );
			}
			else {
				// The checks run in order. A lower requirement wins over a foreign kingdom, and
				// kingdom 0 never counts as foreign. With neither, a higher requirement picks its
				// own color, and an equal one falls back to the key used above position 25.
				if( iCastleReq < main.g_PlayerProp.iCastleLevel ) {
					pWEPLandCastle.SetLabelColor( cGUIDesktop.g_GUIColor["90701003"] );
				}
				else if( inData.Kingdom.Value != 0 && inData.Kingdom.Value != main.g_PlayerProp.PlayerKD ) {
					pWEPLandCastle.SetLabelColor( cGUIDesktop.g_GUIColor["90701005"] );
				}
				else {
					if( iCastleReq > main.g_PlayerProp.iCastleLevel ) {				
						pWEPLandCastle.SetLabelColor( cGUIDesktop.g_GUIColor["90701014"] );
					}
					else {
						pWEPLandCastle.SetLabelColor( cGUIDesktop.g_GUIColor["90701001"] );
					}
				}
			}
		}
		// Types 2 and 3 only add animations on the existing GUI. The checks are independent, so
		// one waypoint can start several animations in turn.
		if( 2 == inData.Type.Value ) {
			if( inData.UserID.Value == main.g_PlayerProp.PlayerName ) {
				c2DMapWaypointGUI pWP_GUI = ms_pManager.QueryCurrentMapWaypointData( iBornPos ).GetGUI();
				pWP_GUI.StartAnim( cMapConstant.eAnimType.USER_CASTLE );
			}
			if( inData.Protect.Value != 0 ) {			
				c2DMapWaypointGUI pWP_GUI = ms_pManager.QueryCurrentMapWaypointData( iBornPos ).GetGUI();
				pWP_GUI.StartAnim( cMapConstant.eAnimType.REGION_PROTECT );
			}
		}
		if( 3 == inData.Type.Value ) {
			if( inData.Ani0.Value != 0 ) {			
				c2DMapWaypointGUI pWP_GUI = ms_pManager.QueryCurrentMapWaypointData( iBornPos ).GetGUI();
				pWP_GUI.StartAnim( cMapConstant.eAnimType.DOUBLE_WORK );
			}
			if( inData.UserID.Value == main.g_PlayerProp.PlayerName ) {
				c2DMapWaypointGUI pWP_GUI = ms_pManager.QueryCurrentMapWaypointData( iBornPos ).GetGUI();
				pWP_GUI.StartAnim( cMapConstant.eAnimType.USER_CASTLE );
			}
			if( inData.Protect.Value != 0 ) {			
				c2DMapWaypointGUI pWP_GUI = ms_pManager.QueryCurrentMapWaypointData( iBornPos ).GetGUI();
				pWP_GUI.StartAnim( cMapConstant.eAnimType.PROTECT );
			}
			// Type 3 labels are set to white whatever the other fields hold.
			pWEPLandCastle.SetLabelColor( Color.white );
		}
		// The object is stored last, so every Type, including values other than 1 to 3, ends with
		// the filled object on the waypoint.
		ms_pManager.UpdateWaypointExDataToCurrentMap( iBornPos, pWEPLandCastle );
	}
	//-----------------------------------------------
	//
	//-----------------------------------------------
	public static void  CRaidShow( CT_RaidShow inData ){
		if( null == ms_pManager ) return;
		int iBornPos = cMapHelper.CVT_ZeroBase( inData.Pos.Value );		
		// Raid waypoints use MobID as their object ID and receive a new arena object that has no
		// fields set.
		if( false == ms_pManager.UpdateWaypointBaseDataToCurrentMap( iBornPos, inData.GUID.Value, inData.MobID.Value ) ) return ;
		
		c2DMapWaypointExPropArena		pWEPArena = new c2DMapWaypointExPropArena();
		ms_pManager.UpdateWaypointExDataToCurrentMap( iBornPos, pWEPArena );
	}
}
