/*
 * Turns one server battle report into a queue of cBattleAnimation objects for playback, and drives
 * the battle loading screen while that happens. Initial info builds both teams and queues the
 * opening animations. Round packets arrive through Parse and are stored by index. CheckReady,
 * called repeatedly, advances the loading state and converts the stored packets once characters
 * are loaded. When every packet is converted, the flow is flattened in packet order and a closing
 * animation chosen by rank may be appended. A watchdog timer reset on each state change calls Quit
 * if a state does not finish in time, and Repeat rebuilds everything from the stored packets for a
 * replay.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class cBattleFlowParser
{
	/// <summary>
	/// Loading stages, in order. ProcRoundData compares these values numerically, so new stages
	/// must keep that order.
	/// </summary>
	[System.Serializable]
	public enum CurrentState
	{
		eNone = 0,
		eLoadChar,
		eLoadCharEnd,
		eLoadAnimation,
		eLoadEnd,
	}

	/// <summary>
	/// Report ID from the initial info; Parse rejects any packet whose ID differs from it.
	/// </summary>
	private string				m_szCombatID;

	/// <summary>
	/// Caller-owned array of two teams, left at index 0 and right at index 1. ReSetChar stores new
	/// teams into its elements, so the caller's array sees them.
	/// </summary>
	private cBattleTeam[]		m_pBattleTeam;

	/// <summary>
	/// Becomes true once ProcRoundData has converted as many packets as the report declares.
	/// </summary>
	private bool				m_bGetAllData;
	/// <summary>
	/// Declared, received and converted packet counts, kept as bytes, so a report can count at most
	/// 255 packets.
	/// </summary>
	private byte				m_iTotalDataCount;
	private byte				m_iGetDataCount;
	private byte				m_iProcDataCount;
	/// <summary>
	/// One list of animations per packet, indexed by iCombatDataID, so packets converted out of
	/// order are still queued in index order.
	/// </summary>
	private ArrayList[]			m_aBattleFlowTemp;
	/// <summary>
	/// The playback queue: opening fade-in, then "VS", then every hit, then an optional closing
	/// animation.
	/// </summary>
	private Queue				m_aBattleFlow;

	private cCombatInitInfo		m_CombatTeamInfo;
	private cCombatPetInfo		m_CombatPetInfo;
	/// <summary>
	/// Raw packets kept by index, so CheckReady can convert them late and Repeat can replay them.
	/// </summary>
	private cCombatRoundData[]	m_RoundData;
	/// <summary>
	/// Highest iRound seen among converted hits.
	/// </summary>
	private int					m_iRoundCount;

	private CurrentState		m_CurrentState;

	/// <summary>
	/// Result rank from the initial info; it chooses the closing animation and is handed to the
	/// scene manager on Quit.
	/// </summary>
	private int					m_iRank;

	/// <summary>
	/// Watchdog seconds left before OnUpdate calls Quit; zero means disarmed.
	/// </summary>
	public float				m_fUpdateTime;


	/// <summary>
	/// The map scene starts loading before the report is parsed. With a null Info nothing is
	/// parsed, and ParseInitInfo must be called before Parse, because the packet arrays are created
	/// there.
	/// </summary>
	public cBattleFlowParser( cBattleTeam[] pBattleTeam , cBattleFlowInitInfo Info )
	{
		m_aBattleFlow				= new Queue();

		m_CurrentState				= CurrentState.eNone;

		m_pBattleTeam				= pBattleTeam;

		if( Info != null )
		{
			main.g_BattleSceneManager.LoadScene( Info.szMapID );
			ParseInitInfo( Info );
		}
	}

	/// <summary>
	/// Takes an int so it can be overridden or called with raw values. Entering eLoadEnd disarms
	/// the watchdog; entering any other state re-arms it at 20 seconds, so each stage gets its own
	/// time limit.
	/// </summary>
	public virtual	void	SetCurrentState( int iVal )
	{
		m_CurrentState				= (CurrentState)iVal;

		if( m_CurrentState == CurrentState.eLoadEnd )
			m_fUpdateTime			= 0;
		else
			m_fUpdateTime			= 20f;
	}

	/// <summary>
	/// Copies team, pet and rank data, resolves bracketed side IDs, rebuilds the characters and
	/// queues the opening animations, then sizes the packet arrays from the declared count.
	/// </summary>
	public virtual	void	ParseInitInfo( cBattleFlowInitInfo Info )
	{
		m_CombatTeamInfo			= Info.TeamInfo;
		m_CombatPetInfo				= Info.PetInfo;

		m_iRank						= Info.iRank;

		// 如果是<>裡的武將名稱則轉為語言檔中名稱
		if( Info.szAtkerID.Length > 0 && Info.szAtkerID[0] == '<' && Info.szAtkerID[Info.szAtkerID.Length - 1] == '>')
		{
			// Replace removes every '<' and '>', not only the outer pair, before the bare key is
			// looked up under "name".
			Info.szAtkerID			= Info.szAtkerID.Replace( "<" , string.Empty );
			Info.szAtkerID			= Info.szAtkerID.Replace( ">" , string.Empty );
			Info.szAtkerID			= main.g_StringTable.GetString( Info.szAtkerID , "name" );
		}
		if( Info.szDeferID.Length > 0 && Info.szDeferID[0] == '<' && Info.szDeferID[Info.szDeferID.Length - 1] == '>')
		{
			Info.szDeferID			= Info.szDeferID.Replace( "<" , string.Empty );
			Info.szDeferID			= Info.szDeferID.Replace( ">" , string.Empty );
			Info.szDeferID			= main.g_StringTable.GetString( Info.szDeferID , "name" );
		}

		// The state is set before ReSetChar so the watchdog and the character-loading progress
		// start together. The fade-in is queued before "VS" so it plays first.
		SetCurrentState( (int)CurrentState.eLoadChar );
		ReSetChar();
		ShowTeleport();
		m_aBattleFlow.Enqueue( ShowRound() );

		m_iTotalDataCount			= Info.iCombatDataCount;
		m_szCombatID				= Info.szCombatID;

		// Both arrays get one slot per declared packet; a packet's iCombatDataID must fall in
		// 0..count-1 to be stored.
		m_aBattleFlowTemp			= new ArrayList[m_iTotalDataCount];

		m_RoundData					= new cCombatRoundData[m_iTotalDataCount];
	}

	/// <summary>
	/// Clears the battle form's characters, replaces both teams with new ones at the scene-defined
	/// positions and rotations, and fills them from the 18 name slots: 0–8 are the left team and
	/// 9–17 the right. Pets go into slot 9 of each team.
	/// </summary>
	public virtual	void	ReSetChar()
	{
		cFormBattleScene			BattleScene	= null;
		if( main.g_DesktopGame )
		{
			BattleScene				= ((cGUIDesktop)main.g_DesktopGame).GetForm( typeof( cFormBattleScene ) ) as cFormBattleScene;
			if( BattleScene != null )
				BattleScene.ClearCharacter();
		}

		// 刷新兩邊隊伍內所有武將
		m_pBattleTeam[0]			= new cBattleTeam( 0 , cBattleSceneDefine.GetLeftTeamPosition() , cBattleSceneDefine.GetLeftTeamRotate() , cBattleSceneDefine.GetLeftPetRotate() );
		m_pBattleTeam[1]			= new cBattleTeam( 1 , cBattleSceneDefine.GetRightTeamPosition() , cBattleSceneDefine.GetRightTeamRotate() , cBattleSceneDefine.GetRightPetRotate() );

		// The total counts named slots on both sides and becomes the denominator of the loading
		// progress that CheckReady shows.
		int iTotalChar				= 0;
		for( int i = 0 ; i < 18 ; i++ )
			if( !string.IsNullOrEmpty( m_CombatTeamInfo.szName[i] ) )
				iTotalChar++;

		// Static counters shared with cBattleCharacter. The loaded count restarts at zero for each
		// rebuild.
		cBattleCharacter.m_iTotalChar	= iTotalChar;
		cBattleCharacter.m_iCountChar	= 0;

		// Form index counts only filled slots. For example, names in slots 0, 2 and 4 land at form
		// rows 0, 1 and 2, while the team keeps slots 0, 2 and 4.
		int	iCountChar				= 0;
		for( int i = 0 ; i < 9 ; i++ )
			if( !string.IsNullOrEmpty( m_CombatTeamInfo.szName[i] ) )
			{
				// 武將部隊
				string	szType		= m_CombatTeamInfo.iArmy[i].ToString();

				// 武將3D模型
				string	szD3Key		= main.g_StringTable.GetString( szType , "army_model" );
				// When the army has no model entry, the lookup returns the text "Null" and a fixed
				// model key is used instead.
				if( szD3Key == "Null" )
					szD3Key			= "90601101";
				m_pBattleTeam[0].SetCharacter( szD3Key , i );

				// 取得該武將資訊
				cBattleCharacter A	= m_pBattleTeam[0].GetCharacter( i );
				A.m_iHP				= m_CombatTeamInfo.iHP[i];
				A.m_iMaxHP			= m_CombatTeamInfo.iMaxHP[i];
				A.m_iSP				= 0;	// 怒氣一律由0開始
				A.m_iMaxSP			= 100;	// 總怒氣為100

				A.m_iLV				= m_CombatTeamInfo.iLV[i];

				// 武將key值必須去除<>
				string	szName		= m_CombatTeamInfo.szName[i];
				szName				= szName.Replace( "<" , string.Empty );
				szName				= szName.Replace( ">" , string.Empty );
				A.m_szHero			= szName;
				A.m_szName			= main.g_StringTable.GetString( szName , "hero_name" );
				A.m_iType			= main.g_StringTable.GetInt( szName , "hero_type" );

				A.m_iArmy			= m_CombatTeamInfo.iArmy[i];
				A.m_iArmyClass		= main.g_StringTable.GetInt( szType , "army_class" );

				if( main.g_DesktopGame )
				{
					BattleScene		= ((cGUIDesktop)main.g_DesktopGame).GetForm( typeof( cFormBattleScene ) ) as cFormBattleScene;
					if( BattleScene != null )
						BattleScene.SetCharacter( true , iCountChar , A );
				}

				iCountChar++;
			}

		iCountChar					= 0;
		for( int i = 9 ; i < 18 ; i++ )
			if( !string.IsNullOrEmpty( m_CombatTeamInfo.szName[i] ) )
			{
				// Right-side slots 9–17 map to team positions 0–8, so slot 13 becomes position 4.
				int	iPos			= i - 9;

				// 武將部隊
				string	szType		= m_CombatTeamInfo.iArmy[i].ToString();

				// 武將3D模型
				string	szD3Key		= main.g_StringTable.GetString( szType , "army_model" );
				if( szD3Key == "Null" )
					szD3Key			= "90601101";
				m_pBattleTeam[1].SetCharacter( szD3Key , iPos );

				// 取得該武將資訊
				cBattleCharacter A	= m_pBattleTeam[1].GetCharacter( iPos );
				A.m_iHP				= m_CombatTeamInfo.iHP[i];
				A.m_iMaxHP			= m_CombatTeamInfo.iMaxHP[i];
				A.m_iSP				= 0;	// 怒氣一律由0開始
				A.m_iMaxSP			= 100;	// 總怒氣為100

				A.m_iLV				= m_CombatTeamInfo.iLV[i];

				// 武將key值必須去除<>
				string	szName		= m_CombatTeamInfo.szName[i];
				szName				= szName.Replace( "<" , string.Empty );
				szName				= szName.Replace( ">" , string.Empty );
				A.m_szHero			= szName;
				A.m_szName			= main.g_StringTable.GetString( szName , "hero_name" );

				A.m_iArmy			= m_CombatTeamInfo.iArmy[i];
				A.m_iArmyClass		= main.g_StringTable.GetInt( szType , "army_class" );

				if( main.g_DesktopGame )
				{
					BattleScene		= ((cGUIDesktop)main.g_DesktopGame).GetForm( typeof( cFormBattleScene ) ) as cFormBattleScene;
					if( BattleScene != null )
						BattleScene.SetCharacter( false , iCountChar , A );
				}

				iCountChar++;
			}

		// Pets are optional. An ID of zero or less means that side has no pet, and its slot 9
		// stays empty.
		if( m_CombatPetInfo != null )
		{
			if( m_CombatPetInfo.m_iAtkID > 0 )
			{
				string	szD3Key		= main.g_StringTable.GetString( m_CombatPetInfo.m_iAtkID.ToString() , "pet_model" );
				if( szD3Key == "Null" )
					szD3Key			= "90601101";
				m_pBattleTeam[0].SetCharacter( szD3Key , 9 );

				cBattleCharacter A	= m_pBattleTeam[0].GetCharacter( 9 );
				A.m_iLV				= m_CombatPetInfo.m_iAtkLV;
				A.m_szName			= main.g_StringTable.GetString( m_CombatPetInfo.m_iAtkID.ToString() , "pet_name" );
			}

			if( m_CombatPetInfo.m_iDefID > 0 )
			{
				string	szD3Key		= main.g_StringTable.GetString( m_CombatPetInfo.m_iDefID.ToString() , "pet_model" );
				if( szD3Key == "Null" )
					szD3Key			= "90601101";
				m_pBattleTeam[1].SetCharacter( szD3Key , 9 );

				cBattleCharacter A	= m_pBattleTeam[1].GetCharacter( 9 );
				A.m_iLV				= m_CombatPetInfo.m_iDefLV;
				A.m_szName			= main.g_StringTable.GetString( m_CombatPetInfo.m_iDefID.ToString() , "pet_name" );
			}
		}
	}

	/// <summary>
	/// Accepts one round packet. A packet for another report is logged and reported in the chat
	/// form but not stored.
	/// </summary>
	public virtual	void	Parse( cCombatRoundData pData )
	{
		if( pData.szCombatID != m_szCombatID )
		{
			Debug.LogError( "新接收戰報編號與起始戰報編號不符!" );

			cGUIForm	kForm = ((cGUIDesktop)main.g_DesktopGame).GetForm( typeof( cFormChat ) );
			if( kForm != null )
			{
				kForm.Show();
				(kForm as cFormChat).AddTextToInfo( "新接收戰報編號與起始戰報編號不符!" );
			}
		}
		else
		{
			// The packet is stored before processing, so if ProcRoundData returns early because
			// characters are still loading, CheckReady can convert it later from m_RoundData.
			m_RoundData[pData.iCombatDataID] = pData;
			m_iGetDataCount++;

			ProcRoundData( pData );
		}
	}

	/// <summary>
	/// Counts down in unscaled seconds: with timeScale 2 and a real frame of 0.016 s, deltaTime is
	/// 0.032 and 0.016 is subtracted. Quit runs once when the timer first crosses zero, and the
	/// timer is then left at zero.
	/// </summary>
	public virtual	void	OnUpdate()
	{
		if( m_fUpdateTime > 0 )
		{
			m_fUpdateTime			-= Time.deltaTime / Time.timeScale;
			if( m_fUpdateTime <= 0 )
			{
				Quit();
				m_fUpdateTime		= 0;
			}
		}
	}

	/// <summary>
	/// Abandons the battle: hides the loading form, passes rank and an error flag to the scene
	/// manager, and returns to the 2D map.
	/// </summary>
	public virtual	void	Quit()
	{
		if( main.g_DesktopGame )
		{
			cGUIForm	Loading			= ((cGUIDesktop)main.g_DesktopGame).GetForm( typeof( cFormLoading ) );
			if( Loading != null )
				((cFormLoading)Loading).Hide();
		}

		main.g_BattleSceneManager.m_iRank	= m_iRank;
		main.g_BattleSceneManager.m_bShowError	= true;
		main.g_BattleSceneManager.UnloadSceneTo2DMap();
	}

	/// <summary>
	/// Converts each hit of one packet into a cBattleAnimation, and when the last declared packet
	/// is converted, builds the playback queue.
	/// </summary>
	public virtual	void	ProcRoundData( cCombatRoundData pData )
	{
		// Before eLoadAnimation the teams may not have finished loading, so conversion waits. The
		// packet stays in m_RoundData and is not counted.
		if( (int)m_CurrentState < (int)CurrentState.eLoadAnimation )
			return;

		// 處理戰鬥描述
		m_aBattleFlowTemp[pData.iCombatDataID]	= new ArrayList();

		int	iCount						= pData.aRoundInfo.Count;
		for( int i = 0 ; i < iCount ; i++ )
		{
			cCombatRoundInfo	aHit	= pData.aRoundInfo[i] as cCombatRoundInfo;

			cBattleAnimationInfo	aBattleInfo		= new cBattleAnimationInfo();

			aBattleInfo.pMyTeam		= m_pBattleTeam[aHit.iAtkerTeam];
			// The enemy is whichever team is not the attacker's: team 1 maps to 0, and any other
			// value maps to 1.
			aBattleInfo.pEnemyTeam	= m_pBattleTeam[aHit.iAtkerTeam == 1 ? 0 : 1];

			aBattleInfo.szSkillID	= aHit.szSkillID;

			aBattleInfo.pAtker		= m_pBattleTeam[aHit.iAtkerTeam].GetCharacter( aHit.iAtker );

			// Keeps the maximum: hits with rounds 1, 3, 2 leave m_iRoundCount at 3.
			aBattleInfo.m_iRoundIndex	= aHit.iRound;
			if( m_iRoundCount < aBattleInfo.m_iRoundIndex )
				m_iRoundCount = aBattleInfo.m_iRoundIndex;
			
			aBattleInfo.bCrit		= aHit.bCritial;
			aBattleInfo.iAddSP		= aHit.iAddSP;

			// ArrayList.Clone is shallow, so the list is new but the event objects are shared with
			// the packet.
			aBattleInfo.aBattleEvent= aHit.aEvent.Clone() as ArrayList;

			// Static field, overwritten for every hit; after this loop it holds the attacker of
			// the last hit processed.
			cBattleAnimationParser.m_pSourceAtker	= aBattleInfo.pAtker;

			m_aBattleFlowTemp[pData.iCombatDataID].Add( new cBattleAnimation( aBattleInfo ) );
		}

		m_iProcDataCount++;

		// Completion is detected by count only. With 7 declared packets, the seventh conversion
		// triggers the flatten, and every slot of m_aBattleFlowTemp must be filled by then.
		if( m_iProcDataCount == m_iTotalDataCount )
		{
			m_bGetAllData	= true;
			// Animations are appended in packet index order, then hit order, after the opening
			// entries already in the queue.
			for( int i = 0 ; i < m_aBattleFlowTemp.Length ; i++ )
				for( int j = 0 ; j < m_aBattleFlowTemp[i].Count ; j++ )
				{
					cBattleAnimation aAnimation	= m_aBattleFlowTemp[i][j] as cBattleAnimation;
					m_aBattleFlow.Enqueue( aAnimation );
				}

				// Rank above 2 appends "Pet_Dead_E" and rank 1 appends "Pet_Dead_A", both with the
				// left team as own team; rank 2 or below 1 appends nothing.
				cBattleAnimationInfo aDeadAnimationInfo	= null;
				// 如果有神兵陣亡, 在戰報最後播放
				if( m_iRank > 2 )
				{
					aDeadAnimationInfo	= new cBattleAnimationInfo();
					aDeadAnimationInfo.pMyTeam		= m_pBattleTeam[0];
					aDeadAnimationInfo.pEnemyTeam	= m_pBattleTeam[1];
					aDeadAnimationInfo.szSkillID	= "Pet_Dead_E";
					m_aBattleFlow.Enqueue( new cBattleAnimation( aDeadAnimationInfo ) );
				}
				else	if( m_iRank == 1 )
				{
					aDeadAnimationInfo	= new cBattleAnimationInfo();
					aDeadAnimationInfo.pMyTeam		= m_pBattleTeam[0];
					aDeadAnimationInfo.pEnemyTeam	= m_pBattleTeam[1];
					aDeadAnimationInfo.szSkillID	= "Pet_Dead_A";
					m_aBattleFlow.Enqueue( new cBattleAnimation( aDeadAnimationInfo ) );
				}
		}
	}

	/// <summary>
	/// Replays the battle. It replaces the queue, destroys both teams, rebuilds characters and the
	/// opening animations, then feeds every stored packet back through Parse.
	/// </summary>
	public virtual	void	Repeat()
	{
		m_aBattleFlow				= new Queue();

		for( int i = 0 ; i < m_pBattleTeam.Length ; i++ )
			m_pBattleTeam[i].Destroy();

		SetCurrentState( (int)CurrentState.eLoadChar );

		ReSetChar();
		ShowTeleport();
		m_aBattleFlow.Enqueue( ShowRound() );

		// The counters are reset so the completion check in ProcRoundData fires again. Because the
		// state is eLoadChar, each Parse only re-stores its packet, and conversion happens when
		// CheckReady reaches eLoadCharEnd.
		m_iGetDataCount				= 0;
		m_iProcDataCount			= 0;

		for( int i = 0 ; i < m_iTotalDataCount ; i++ )
			Parse( m_RoundData[i] );
	}

	/// <summary>
	/// Called repeatedly during loading. Each call updates the loading form for the current state
	/// and may advance one step. It returns true only once eLoadEnd is reached.
	/// </summary>
	public virtual	bool	CheckReady()
	{
		cGUIForm	Loading			= null;
		if( main.g_DesktopGame )
			Loading					= ((cGUIDesktop)main.g_DesktopGame).GetForm( typeof( cFormLoading ) );

		switch( m_CurrentState )
		{
		// eNone only shows a message; leaving it requires ParseInitInfo or Repeat.
		case CurrentState.eNone:
			{
				if( Loading != null )
				{
					((cFormLoading)Loading).ShowContent( main.g_StringTable.GetMessage( "battlescene_0002" ) );
					((cFormLoading)Loading).ShowFile( string.Empty );
				}
			}
			break;
		case CurrentState.eLoadChar:
			{
				// Maps character loading to 35%–65% of the bar: 3 of 10 loaded gives 0.35 + 0.3 ×
				// 0.3 = 0.44.
				float	part		= (float)cBattleCharacter.m_iCountChar;
				float	all			= (float)cBattleCharacter.m_iTotalChar;
				OnProgress( 0.35f + ( 0.3f * ( part / all ) ) );
				
				string	szTemp		= main.g_StringTable.GetMessage( "battlescene_0003" ) + "({0}/{1})";
				// The displayed count is clamped so the text never shows more than the total, e.g.
				// "(10/10)" rather than "(11/10)".
				if( cBattleCharacter.m_iCountChar > cBattleCharacter.m_iTotalChar )
					cBattleCharacter.m_iCountChar	= cBattleCharacter.m_iTotalChar;
				szTemp					= string.Format( szTemp , cBattleCharacter.m_iCountChar , cBattleCharacter.m_iTotalChar );
				// Character loading is considered done when the resource manager reports no
				// pending loads.
				if( ! main.g_ResourcesMgr.IsLoading() )
					SetCurrentState( (int)CurrentState.eLoadCharEnd );
				else
					((cFormLoading)Loading).ShowFile( cBattleCharacter.m_szLoadingName );
				((cFormLoading)Loading).ShowContent( szTemp );
			}
			break;
		case CurrentState.eLoadCharEnd:
			{
				if( Loading != null )
					((cFormLoading)Loading).ShowContent( main.g_StringTable.GetMessage( "battlescene_0004" ) );

				OnProgress( 0.65f );

				// The state must move to eLoadAnimation before the replay below, or ProcRoundData
				// would return early for every stored packet.
				SetCurrentState( (int)CurrentState.eLoadAnimation );
				((cFormLoading)Loading).ShowFile( string.Empty );

				for( int i = 0 ; i < m_iTotalDataCount ; i++ )
				{
					// Packets not yet received are skipped here; they are converted on arrival
					// through Parse, since the state now allows it.
					if( m_RoundData[i] == null )
						continue;
					ProcRoundData( m_RoundData[i] );
					if( Loading != null )
						((cFormLoading)Loading).ShowContent( main.g_StringTable.GetMessage( "battlescene_0004" ) + "  " + i + "/" + m_iGetDataCount );
				}
			}
			break;
		case CurrentState.eLoadAnimation:
			{
				if( Loading != null )
					if( ! m_bGetAllData )
					{
						((cFormLoading)Loading).ShowContent( main.g_StringTable.GetMessage( "battlescene_0005" ) + "  " + m_iProcDataCount + "/" + m_iTotalDataCount );
						((cFormLoading)Loading).ShowFile( string.Empty );
						// Maps conversion to 75%–100%: 3 of 7 converted gives 0.75 + 0.25 × 3/7 ≈
						// 0.857.
						OnProgress( 0.75f + ( 0.25f * ( m_iProcDataCount / (float)m_iTotalDataCount ) ) );
					}
					else
						if( main.g_ResourcesMgr.IsLoading() )
					{
						((cFormLoading)Loading).ShowContent( main.g_StringTable.GetMessage( "battlescene_0006" ) );
						if( ! string.IsNullOrEmpty( main.g_ResourcesMgr.GetFileDownloading() ) && main.g_ResourcesMgr.GetFileDownloading().Length > 0 )
							((cFormLoading)Loading).ShowFile( main.g_ResourcesMgr.GetFileDownloading() );
						else
							((cFormLoading)Loading).ShowFile( string.Empty );
						OnProgress( 0.9f );
					}

					// This check is not governed by the Loading null test above, so the state can
					// reach eLoadEnd without a loading form.
					if( m_bGetAllData && ! main.g_ResourcesMgr.IsLoading() )
						SetCurrentState( (int)CurrentState.eLoadEnd );
			}
			break;
		// Final state: clears the file label and fills the bar. The watchdog is already disarmed
		// by SetCurrentState.
		case CurrentState.eLoadEnd:
			{
				((cFormLoading)Loading).ShowFile( string.Empty );
				OnProgress( 1f );
			}
			break;
		}

		return m_CurrentState == CurrentState.eLoadEnd;
	}

	/// <summary>
	/// Does nothing when there is no desktop or no loading form.
	/// </summary>
	public virtual	void	OnProgress( float fProgess )
	{
		if( main.g_DesktopGame )
		{
			cGUIForm	kForm	= ((cGUIDesktop)main.g_DesktopGame).GetForm( typeof( cFormLoading ) );
			if( kForm != null )
				((cFormLoading)kForm).ShowBar( fProgess );
		}
	}

	/// <summary>
	/// Returns the live queue. Repeat replaces it with a new object, so fetch it again after a
	/// replay.
	/// </summary>
	public virtual	Queue	GetFlow()
	{
		return m_aBattleFlow;
	}

	// 表演開始回合動畫
	void ShowTeleport()
	{
		// Queues the opening animation or animations, listing each present character as an
		// eNothing event so it takes part in the entrance.
		if( m_aBattleFlow == null )
			return;

		int	i						= 0;
		int	j						= 0;
		// No pets on either side gives one "FADEIN" that alternates left and right characters.
		// Left slots 0 and 2 with right slot 1 give events L0, R1, L2.
		if( m_CombatPetInfo == null || ( m_CombatPetInfo.m_iAtkID == 0 && m_CombatPetInfo.m_iDefID == 0 ) )
		{
			i						= 0;
			j						= 0;

			cBattleAnimationInfo	aInfo	= new cBattleAnimationInfo();
			aInfo.pMyTeam			= m_pBattleTeam[0];
			aInfo.pEnemyTeam		= m_pBattleTeam[1];
			aInfo.szSkillID			= "FADEIN";
			while( true )
			{
				cBattleCharacter	A = null;
				while( A == null )
				{
					// Skips empty slots up to s_iMaxCreatureCount; at the limit the search stops
					// with null.
					if( i >= cBattleSceneDefine.s_iMaxCreatureCount )
						break;
					A				= m_pBattleTeam[0].GetCharacter( i );
					i++;
				}

				cBattleCharacter	B = null;
				while( B == null )
				{
					if( j >= cBattleSceneDefine.s_iMaxCreatureCount )
						break;
					B				= m_pBattleTeam[1].GetCharacter( j );
					j++;
				}

				// The loop ends only when both sides have run out of characters, so uneven teams
				// still list every character.
				if( A == null && B == null )
				{
					break;
				}

				if( A != null )
				{
					cBattleRoundEvent	aEvent	= new cBattleRoundEvent();
					aEvent.iEventID		= eBattleRoundEventType.eNothing;
					aEvent.iTeam		= (eTeamPosition)m_pBattleTeam[0].GetIndex();
					aEvent.iPosition	= A.GetPositionIndex();
					aInfo.aBattleEvent.Add( aEvent );
				}
				if( B != null )
				{
					cBattleRoundEvent	aEvent	= new cBattleRoundEvent();
					aEvent.iEventID		= eBattleRoundEventType.eNothing;
					aEvent.iTeam		= (eTeamPosition)m_pBattleTeam[1].GetIndex();
					aEvent.iPosition	= B.GetPositionIndex();
					aInfo.aBattleEvent.Add( aEvent );
				}
			}

			m_aBattleFlow.Enqueue( new cBattleAnimation( aInfo ) );
		}
		else
		{
			// 左神兵表演開始
			cBattleAnimationInfo	aInfo	= new cBattleAnimationInfo();
			aInfo.pMyTeam			= m_pBattleTeam[0];
			aInfo.pEnemyTeam		= m_pBattleTeam[1];
			// With any pet present, each side gets its own entrance: the skill ID is that side's
			// pet ID as text, or "NO_SPIRIT_FADEIN" for a side without a pet. The left one is
			// queued first.
			if( m_CombatPetInfo.m_iAtkID > 0 )
				aInfo.szSkillID		= m_CombatPetInfo.m_iAtkID.ToString();
			else
				aInfo.szSkillID		= "NO_SPIRIT_FADEIN";
			
			while( true )
			{
				cBattleCharacter	A = null;
				while( A == null )
				{
					if( i >= cBattleSceneDefine.s_iMaxCreatureCount )
						break;
					A			= m_pBattleTeam[0].GetCharacter( i );
					i++;
				}

				if( A == null)
				{
					break;
				}

				if( A != null )
				{
					cBattleRoundEvent	aEvent	= new cBattleRoundEvent();
					aEvent.iEventID		= eBattleRoundEventType.eNothing;
					aEvent.iTeam		= (eTeamPosition)m_pBattleTeam[0].GetIndex();
					aEvent.iPosition	= A.GetPositionIndex();
					aInfo.aBattleEvent.Add( aEvent );
				}
			}

			m_aBattleFlow.Enqueue( new cBattleAnimation( aInfo ) );

			// 右神兵表演開始
			aInfo					= new cBattleAnimationInfo();
			aInfo.pMyTeam			= m_pBattleTeam[1];
			aInfo.pEnemyTeam		= m_pBattleTeam[0];
			if( m_CombatPetInfo.m_iDefID > 0 )
				aInfo.szSkillID		= m_CombatPetInfo.m_iDefID.ToString();
			else
				aInfo.szSkillID		= "NO_SPIRIT_FADEIN";

			// Same scan for the right team, with the right team as its own team, so the right pet
			// entrance plays after the left.
			while( true )
			{
				{
					cBattleCharacter	B = null;
					while( B == null )
					{
						if( j >= cBattleSceneDefine.s_iMaxCreatureCount )
							break;
						B			= m_pBattleTeam[1].GetCharacter( j );
						j++;
					}

					if( B == null)
					{
						break;
					}

					if( B != null )
					{
						cBattleRoundEvent	aEvent	= new cBattleRoundEvent();
						aEvent.iEventID		= eBattleRoundEventType.eNothing;
						aEvent.iTeam		= (eTeamPosition)m_pBattleTeam[1].GetIndex();
						aEvent.iPosition	= B.GetPositionIndex();
						aInfo.aBattleEvent.Add( aEvent );
					}
				}
			}

			m_aBattleFlow.Enqueue( new cBattleAnimation( aInfo ) );
		}
	}

	// 表演開始第幾回合動畫
	cBattleAnimation ShowRound()
	{
		// The "VS" animation carries no teams or events; ParseInitInfo and Repeat queue it right
		// after the entrance.
		cBattleAnimationInfo	aInfo	= new cBattleAnimationInfo();
		aInfo.szSkillID		= "VS";
		return	( new cBattleAnimation( aInfo ) );
	}

	// 測試資訊
	public static void LoadTest()
	{
		// 戰報初始資訊
		cBattleFlowInitInfo	aInitInfo	= new cBattleFlowInitInfo();
		// Builds a sample report and feeds it through the scene manager's server callbacks, as if
		// the data had arrived from the server.
		aInitInfo.szCombatID			= "000001";
		aInitInfo.szAtkerID				= "攻方";
		aInitInfo.iAtkerLevel			= 50;
		aInitInfo.szDeferID				= "守方";
		aInitInfo.iDeferLevel			= 40;
		aInitInfo.szMapID				= "10706004";
		aInitInfo.TeamInfo				= new cCombatInitInfo();
		// Left team uses slots 0, 2, 4, 6, 8; right team uses slots 10, 12, 13, 14, 16, which
		// become right positions 1, 3, 4, 5, 7.
		aInitInfo.TeamInfo.szName[0]	= "10101004";
		aInitInfo.TeamInfo.szName[2]	= "10101004";
		aInitInfo.TeamInfo.szName[4]	= "10101004";
		aInitInfo.TeamInfo.szName[6]	= "10101004";
		aInitInfo.TeamInfo.szName[8]	= "10101004";
		aInitInfo.TeamInfo.szName[10]	= "10101004";
		aInitInfo.TeamInfo.szName[12]	= "10101004";
		aInitInfo.TeamInfo.szName[13]	= "10101004";
		aInitInfo.TeamInfo.szName[14]	= "10101004";
		aInitInfo.TeamInfo.szName[16]	= "10101004";
		aInitInfo.TeamInfo.iLV[0]		= 1;
		aInitInfo.TeamInfo.iLV[2]		= 1;
		aInitInfo.TeamInfo.iLV[4]		= 1;
		aInitInfo.TeamInfo.iLV[6]		= 1;
		aInitInfo.TeamInfo.iLV[8]		= 1;
		aInitInfo.TeamInfo.iLV[10]		= 1;
		aInitInfo.TeamInfo.iLV[12]		= 1;
		aInitInfo.TeamInfo.iLV[13]		= 1;
		aInitInfo.TeamInfo.iLV[14]		= 1;
		aInitInfo.TeamInfo.iLV[16]		= 1;
		aInitInfo.TeamInfo.iArmy[0]		= 10301101;
		aInitInfo.TeamInfo.iArmy[2]		= 10301201;
		aInitInfo.TeamInfo.iArmy[4]		= 10305301;
		aInitInfo.TeamInfo.iArmy[6]		= 10302101;
		aInitInfo.TeamInfo.iArmy[8]		= 10302202;
		aInitInfo.TeamInfo.iArmy[10]	= 10304301;
		aInitInfo.TeamInfo.iArmy[12]	= 10302201;
		aInitInfo.TeamInfo.iArmy[13]	= 10305304;
		aInitInfo.TeamInfo.iArmy[14]	= 10305101;
		aInitInfo.TeamInfo.iArmy[16]	= 10305202;
		aInitInfo.TeamInfo.iHP[0]		= 10000;
		aInitInfo.TeamInfo.iHP[2]		= 10000;
		aInitInfo.TeamInfo.iHP[4]		= 10000;
		aInitInfo.TeamInfo.iHP[6]		= 10000;
		aInitInfo.TeamInfo.iHP[8]		= 10000;
		aInitInfo.TeamInfo.iHP[10]		= 10000;
		aInitInfo.TeamInfo.iHP[12]		= 10000;
		aInitInfo.TeamInfo.iHP[13]		= 10000;
		aInitInfo.TeamInfo.iHP[14]		= 10000;
		aInitInfo.TeamInfo.iHP[16]		= 10000;
		aInitInfo.TeamInfo.iMaxHP[0]	= 10000;
		aInitInfo.TeamInfo.iMaxHP[2]	= 10000;
		aInitInfo.TeamInfo.iMaxHP[4]	= 10000;
		aInitInfo.TeamInfo.iMaxHP[6]	= 10000;
		aInitInfo.TeamInfo.iMaxHP[8]	= 10000;
		aInitInfo.TeamInfo.iMaxHP[10]	= 10000;
		aInitInfo.TeamInfo.iMaxHP[12]	= 10000;
		aInitInfo.TeamInfo.iMaxHP[13]	= 10000;
		aInitInfo.TeamInfo.iMaxHP[14]	= 10000;
		aInitInfo.TeamInfo.iMaxHP[16]	= 10000;
		aInitInfo.iAtkerLost			= 300; //攻方損失
		aInitInfo.iDeferLost			= 400; //防守方損失
		// Rank 8 is above 2, so the completed flow ends with "Pet_Dead_E".
		aInitInfo.iRank					= 8;
		aInitInfo.RewardInfo			= new cCombatRewardInfo();
		aInitInfo.RewardInfo.aRewardInfo	= new int[10];
		aInitInfo.RewardInfo.aRewardInfo[0]	= 89901011;
		aInitInfo.RewardInfo.aRewardInfo[1]	= 200;
		aInitInfo.RewardInfo.aRewardInfo[2]	= 89901013;
		aInitInfo.RewardInfo.aRewardInfo[3]	= 2444;
		aInitInfo.RewardInfo.aRewardInfo[4]	= 89901014;
		aInitInfo.RewardInfo.aRewardInfo[5]	= 879;
		aInitInfo.RewardInfo.aRewardInfo[6]	= 10101003;
		aInitInfo.RewardInfo.aRewardInfo[7]	= 1;
		aInitInfo.RewardInfo.aRewardInfo[8]	= 10201041;
		aInitInfo.RewardInfo.aRewardInfo[9]	= 88789;
		// Seven packets are declared, so the flow is built only after seven packets are converted.
		aInitInfo.iCombatDataCount		= 7;

		// 取得戰報初始資訊
		main.g_BattleSceneManager.OnGetServerInitData( aInitInfo );

		// 取得戰報第一段
		cCombatRoundData	aRoundData	= new cCombatRoundData( aInitInfo.szCombatID , 1 );
		// First packet: left attacker 0 with a critical hit damaging right positions 1, 4 and 7,
		// all of which are filled.
		cCombatRoundInfo	aRoundInfo0	= new cCombatRoundInfo();
		aRoundInfo0.iAtker				= 0;
		aRoundInfo0.szSkillID			= "10902203";
		aRoundInfo0.bCritial			= true;
		aRoundInfo0.iRound				= 1;
		aRoundInfo0.iAtkerTeam			= 0;
		aRoundInfo0.iAddSP				= 100;
		cBattleRoundEvent	aEvent0		= new cBattleRoundEvent();
		aEvent0.iEventID				= eBattleRoundEventType.eDamage;
		aEvent0.iTeam					= eTeamPosition.eRightTeam;
		aEvent0.iPosition				= 1;
		aEvent0.iValue					= 1234;
		aRoundInfo0.aEvent.Add( aEvent0 );
		aEvent0							= new cBattleRoundEvent();
		aEvent0.iEventID				= eBattleRoundEventType.eDamage;
		aEvent0.iTeam					= eTeamPosition.eRightTeam;
		aEvent0.iPosition				= 4;
		aEvent0.iValue					= 1234;
		aRoundInfo0.aEvent.Add( aEvent0 );
		aEvent0							= new cBattleRoundEvent();
		aEvent0.iEventID				= eBattleRoundEventType.eDamage;
		aEvent0.iTeam					= eTeamPosition.eRightTeam;
		aEvent0.iPosition				= 7;
		aEvent0.iValue					= 1234;
		aRoundInfo0.aEvent.Add( aEvent0 );
		aRoundData.aRoundInfo.Add( aRoundInfo0 );
		main.g_BattleSceneManager.OnGetServerRoundData( aRoundData );

		// Packets alternate attacking teams, and each packet carries one hit whose round equals
		// its packet number.
		aRoundData						= new cCombatRoundData( aInitInfo.szCombatID , 2 );
		aRoundInfo0						= new cCombatRoundInfo();
		aRoundInfo0.iAtker				= 1;
		aRoundInfo0.szSkillID			= "10902202";
		aRoundInfo0.bCritial			= false;
		aRoundInfo0.iRound				= 2;
		aRoundInfo0.iAtkerTeam			= 1;
		aEvent0							= new cBattleRoundEvent();
		aEvent0.iEventID				= eBattleRoundEventType.eDamage;
		aEvent0.iTeam					= eTeamPosition.eLeftTeam;
		aEvent0.iPosition				= 8;
		aEvent0.iValue					= 44460;
		aRoundInfo0.aEvent.Add( aEvent0 );
		aRoundData.aRoundInfo.Add( aRoundInfo0 );
		main.g_BattleSceneManager.OnGetServerRoundData( aRoundData );

		aRoundData						= new cCombatRoundData( aInitInfo.szCombatID , 3 );
		aRoundInfo0						= new cCombatRoundInfo();
		aRoundInfo0.iAtker				= 2;
		aRoundInfo0.szSkillID			= "10902201";
		aRoundInfo0.bCritial			= true;
		aRoundInfo0.iRound				= 3;
		aRoundInfo0.iAddSP				= 100;
		aRoundInfo0.iAtkerTeam			= 0;
		aEvent0							= new cBattleRoundEvent();
		aEvent0.iEventID				= eBattleRoundEventType.eGetState;
		aEvent0.iTeam					= eTeamPosition.eLeftTeam;
		aEvent0.iPosition				= 2;
		aEvent0.iValue					= 11701001;
		aRoundInfo0.aEvent.Add( aEvent0 );
		aRoundData.aRoundInfo.Add( aRoundInfo0 );
		main.g_BattleSceneManager.OnGetServerRoundData( aRoundData );

		aRoundData						= new cCombatRoundData( aInitInfo.szCombatID , 4 );
		aRoundInfo0						= new cCombatRoundInfo();
		aRoundInfo0.iAtker				= 3;
		aRoundInfo0.szSkillID			= "10902104";
		aRoundInfo0.bCritial			= true;
		aRoundInfo0.iRound				= 4;
		aRoundInfo0.iAtkerTeam			= 1;
		aEvent0							= new cBattleRoundEvent();
		aEvent0.iEventID				= eBattleRoundEventType.eDamage;
		aEvent0.iTeam					= eTeamPosition.eLeftTeam;
		aEvent0.iPosition				= 0;
		aEvent0.iValue					= 7890;
		aRoundInfo0.aEvent.Add( aEvent0 );
		aEvent0							= new cBattleRoundEvent();
		aEvent0.iEventID				= eBattleRoundEventType.eDamage;
		aEvent0.iTeam					= eTeamPosition.eLeftTeam;
		aEvent0.iPosition				= 2;
		aEvent0.iValue					= 3445;
		aRoundInfo0.aEvent.Add( aEvent0 );
		aRoundData.aRoundInfo.Add( aRoundInfo0 );
		main.g_BattleSceneManager.OnGetServerRoundData( aRoundData );

		// Heal events here target left positions 0, 2, 4 and 6, all filled.
		aRoundData						= new cCombatRoundData( aInitInfo.szCombatID , 5 );
		aRoundInfo0						= new cCombatRoundInfo();
		aRoundInfo0.iAtker				= 4;
		aRoundInfo0.szSkillID			= "10902103";
		aRoundInfo0.bCritial			= false;
		aRoundInfo0.iRound				= 5;
		aRoundInfo0.iAtkerTeam			= 0;
		aEvent0							= new cBattleRoundEvent();
		aEvent0.iEventID				= eBattleRoundEventType.eHeal;
		aEvent0.iTeam					= eTeamPosition.eLeftTeam;
		aEvent0.iPosition				= 0;
		aEvent0.iValue					= 10;
		aRoundInfo0.aEvent.Add( aEvent0 );
		aEvent0							= new cBattleRoundEvent();
		aEvent0.iEventID				= eBattleRoundEventType.eHeal;
		aEvent0.iTeam					= eTeamPosition.eLeftTeam;
		aEvent0.iPosition				= 2;
		aEvent0.iValue					= 10;
		aRoundInfo0.aEvent.Add( aEvent0 );
		aEvent0							= new cBattleRoundEvent();
		aEvent0.iEventID				= eBattleRoundEventType.eHeal;
		aEvent0.iTeam					= eTeamPosition.eLeftTeam;
		aEvent0.iPosition				= 4;
		aEvent0.iValue					= 10;
		aRoundInfo0.aEvent.Add( aEvent0 );
		aEvent0							= new cBattleRoundEvent();
		aEvent0.iEventID				= eBattleRoundEventType.eHeal;
		aEvent0.iTeam					= eTeamPosition.eLeftTeam;
		aEvent0.iPosition				= 6;
		aEvent0.iValue					= 10;
		aRoundInfo0.aEvent.Add( aEvent0 );

		aRoundData.aRoundInfo.Add( aRoundInfo0 );
		main.g_BattleSceneManager.OnGetServerRoundData( aRoundData );

		aRoundData						= new cCombatRoundData( aInitInfo.szCombatID , 6 );
		aRoundInfo0						= new cCombatRoundInfo();
		aRoundInfo0.iAtker				= 4;
		aRoundInfo0.szSkillID			= "10902102";
		aRoundInfo0.bCritial			= true;
		aRoundInfo0.iRound				= 6;
		aRoundInfo0.iAtkerTeam			= 1;
		aEvent0							= new cBattleRoundEvent();
		aEvent0.iEventID				= eBattleRoundEventType.eDamage;
		aEvent0.iTeam					= eTeamPosition.eLeftTeam;
		aEvent0.iPosition				= 4;
		aEvent0.iValue					= 10000;
		aRoundInfo0.aEvent.Add( aEvent0 );		
		aRoundData.aRoundInfo.Add( aRoundInfo0 );
		main.g_BattleSceneManager.OnGetServerRoundData( aRoundData );

		// The last packet hits right positions 3, 4, 5 and 7, matching the filled right slots.
		aRoundData						= new cCombatRoundData( aInitInfo.szCombatID , 7 );
		aRoundInfo0						= new cCombatRoundInfo();
		aRoundInfo0.iAtker				= 6;
		aRoundInfo0.szSkillID			= "10902101";
		aRoundInfo0.bCritial			= false;
		aRoundInfo0.iRound				= 7;
		aRoundInfo0.iAtkerTeam			= 0;
		aEvent0							= new cBattleRoundEvent();
		aEvent0.iEventID				= eBattleRoundEventType.eDamage;
		aEvent0.iTeam					= eTeamPosition.eRightTeam;
		aEvent0.iPosition				= 3;
		aEvent0.iValue					= 12345;
		aRoundInfo0.aEvent.Add( aEvent0 );
		aEvent0							= new cBattleRoundEvent();
		aEvent0.iEventID				= eBattleRoundEventType.eDamage;
		aEvent0.iTeam					= eTeamPosition.eRightTeam;
		aEvent0.iPosition				= 4;
		aEvent0.iValue					= 23456;
		aRoundInfo0.aEvent.Add( aEvent0 );
		aEvent0							= new cBattleRoundEvent();
		aEvent0.iEventID				= eBattleRoundEventType.eDamage;
		aEvent0.iTeam					= eTeamPosition.eRightTeam;
		aEvent0.iPosition				= 5;
		aEvent0.iValue					= 34567;
		aRoundInfo0.aEvent.Add( aEvent0 );
		aEvent0							= new cBattleRoundEvent();
		aEvent0.iEventID				= eBattleRoundEventType.eDamage;
		aEvent0.iTeam					= eTeamPosition.eRightTeam;
		aEvent0.iPosition				= 7;
		aEvent0.iValue					= 45678;
		aRoundInfo0.aEvent.Add( aEvent0 );
		
		aRoundData.aRoundInfo.Add( aRoundInfo0 );
		main.g_BattleSceneManager.OnGetServerRoundData( aRoundData );
	}
}
