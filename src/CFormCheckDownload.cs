/// <summary>
/// Drives a download-progress dialog with two starting states: ForceDownload either starts at once
/// by unlocking main.g_ResourceDownload, or shows confirm and cancel buttons and keeps the download
/// locked until OnSureClick unlocks it. While unlocked, OnUpdate rotates hint text every seven
/// unscaled seconds, and outside code reports progress through SetPercent and ShowFile. The integer
/// m_iMode, set by ForceDownload, picks the hint tables, the captions, what Close and OnCancelClick
/// do, and which state values are written into a visible cFormRaid01. OnHide locks the download
/// again, as does Close when it keeps the dialog open.
/// </summary>
[System.Serializable]
public class cFormCheckDownload : cGUIForm
{
	public cGUIProgressBar m_bar ;		//download bar
	public cGUILabel m_content ;		//midd tips
	public cGUILayout m_Tip ;			//bottom tips
	public cGUILayout m_Tip2 ;			//bottom tips
	public cGUILabel m_file ;			//download file
	public cGUIPanel m_PnlAni ;			//ani
	public cGUIButton m_BtnSure ;		//confirm button
	public cGUIButton m_BtnGet ;		//get button
	public cGUIButton m_BtnCancel ;		//cancel button
	/// <summary>
	/// Total size in KB that SetPercent divides by; set by ForceDownload.
	/// </summary>
	public int m_iCount ;				//size
	public string m_szDownloading = string.Empty ;
	public int m_iMode ;
	/// <summary>
	/// Upper bounds for the rotating hint indices, read in OnReady; OnUpdate wraps back to 1 once
	/// an index passes its bound.
	/// </summary>
	public int m_i1stTipCount ;			//Tip1 msg count
	public int m_i2ndTipCount ;			//Tip2 msg count
	public int m_i3thTipCount ;			//Tip3 msg count
	/// <summary>
	/// Index of the hint currently shown in m_Tip; ForceDownload resets it and OnUpdate advances
	/// it.
	/// </summary>
	public int m_iTipIndex ;
	/// <summary>
	/// Unscaled seconds since the last hint change, compared against 7 in OnUpdate.
	/// </summary>
	public float m_fTime ;

	/// <summary>
	/// Binds each child widget by its ID; display-only widgets ignore the mouse, and the three
	/// buttons get their click handlers here.
	/// </summary>
	public override void OnNewComponent( cGUIBase obj )
	{
		string szId = obj.m_ID ;
		if( szId == "bar" )
		{
			m_bar = obj as cGUIProgressBar ;
			m_bar.SetIgnoreMouse( true ) ;
			m_bar.SetPercent( 0.1f ) ;
		}
		else if( szId == "content" )
		{
			m_content = obj as cGUILabel ;
			m_content.SetIgnoreMouse( true ) ;
		}
		else if( szId == "Tip" )
		{
			m_Tip = obj as cGUILayout ;
			m_Tip.SetIgnoreMouse( true ) ;
		}
		else if( szId == "Tip2" )
		{
			m_Tip2 = obj as cGUILayout ;
			m_Tip2.SetIgnoreMouse( true ) ;
		}
		else if( szId == "file" )
		{
			m_file = obj as cGUILabel ;
			m_file.SetIgnoreMouse( true ) ;
		}
		else if( szId == "ani" )
		{
			m_PnlAni = obj as cGUIPanel ;
			m_PnlAni.SetIgnoreMouse( true ) ;
		}
		else if( szId == "sure" )
		{
			m_BtnSure = obj as cGUIButton ;
			m_BtnSure.m_OnMouseClick = OnSureClick ;
		}
		else if( szId == "get" )
		{
			m_BtnGet = obj as cGUIButton ;
			m_BtnGet.m_OnMouseClick = OnGetClick ;					
		}
		else if( szId == "cancel" )
		{
			m_BtnCancel = obj as cGUIButton ;
			m_BtnCancel.m_OnMouseClick = OnCancelClick ;
		}
	}

	public override void OnReady()
	{
		// Eight frames looped at 0.12 s each give a cycle of about 0.96 s; ShowBar later moves
		// this panel along the bar.
		m_PnlAni.AddImage( "Fx_a0901" ) ;
		m_PnlAni.AddImage( "Fx_a0902" ) ;
		m_PnlAni.AddImage( "Fx_a0903" ) ;
		m_PnlAni.AddImage( "Fx_a0904" ) ;
		m_PnlAni.AddImage( "Fx_a0905" ) ;
		m_PnlAni.AddImage( "Fx_a0906" ) ;
		m_PnlAni.AddImage( "Fx_a0907" ) ;
		m_PnlAni.AddImage( "Fx_a0908" ) ;
		m_PnlAni.m_eAnimeMode = cGUIPanel.eAnimMode.loop ;
		m_PnlAni.m_fDeltaTime = 0.12f ;
		m_PnlAni.SetAnimate( true ) ;

		m_BtnSure.SetCaption( main.g_StringTable.GetMessage( "LoadingPackage" ,4 ) ) ;
		m_BtnCancel.SetCaption( main.g_StringTable.GetMessage( "LoadingPackage" , 3 ) ) ;
		m_BtnGet.SetCaption( main.g_StringTable.GetMessage( "LoadingPackage" , 8 ) ) ;
		// Starts the bar at its floor value, since ShowBar raises 0 to 0.001.
		ShowBar( 0.0f ) ;

		m_szDownloading = main.g_StringTable.GetMessage( "UIDownLoad_0001" ) ;

		m_i1stTipCount = main.g_StringTable.GetInt( "LoadPackCom1Num" , "value" ) ;
		m_i2ndTipCount = main.g_StringTable.GetInt( "LoadPackCom2Num" , "value" ) ;
		m_i3thTipCount = main.g_StringTable.GetInt( "LoadPackCom3Num" , "value" ) ;
	}

	public override void OnShow()
	{
		cVIMControl.ConfirmServerMsg();
	}

	public override void OnHide()
	{
		m_Tip.ClearAll() ;
		m_Tip2.ClearAll() ;
		main.g_ResourceDownload.SetLock( true ) ;
		if( m_iMode == 2 )
			main.g_ShowFormControlA.ShowForm[ 0 ] = false ;
		if( m_iMode == 5 && main.g_ShowFormControlA.ShowForm[ 0 ] )
			main.g_ShowFormControlA.ShowForm[ 0 ] = false ;
		UnityEngine.PlayerPrefs.Save();
	}

	public virtual void Close()
	{
		cFormRaid01 raid01 = main.g_DesktopGame.GetForm( typeof( cFormRaid01 ) ) as cFormRaid01 ;
		if( m_iMode == 21 )
		{
			if( raid01 != null && raid01.IsVisible() )
			{
				raid01.m_iNowC = 5 ;
				raid01.RebuildInterface();
			}
		}

		if( m_iMode == 51 )
		{
			if( raid01 != null && raid01.IsVisible() )
			{
				raid01.m_iNowC = 14 ;
				raid01.RebuildInterface() ;
			}
		}

		// These modes keep the dialog open in a finished state with the get button and a closing
		// message; every other mode hides it.
		if( m_iMode == 2 || m_iMode == 5 || m_iMode == 51 )
		{
			m_BtnGet.Show() ;
			m_Tip.ClearAll() ;
			m_Tip.ParseMsg( main.g_StringTable.GetMessage( "LoadingPackage_0007" ) ) ;
			main.g_ResourceDownload.SetLock( true ) ;
			m_bar.Hide() ;
			m_content.Hide() ;
			m_file.Hide() ;
			m_PnlAni.Hide() ;
		}
		else
			Hide() ;		
	}

	public override void OnUpdate()
	{
		base.OnUpdate() ;
		if( main.g_ResourceDownload.IsLock() ) return ;
		// Dividing by timeScale undoes time scaling, so hints change on real time even when the
		// game is slowed.
		m_fTime += UnityEngine.Time.deltaTime / UnityEngine.Time.timeScale ;
		if( !( m_fTime < 7.0f ) )
		{
			++m_iTipIndex ;
			string szMsg = string.Empty ;
			// Mode 1 starts at index 1, so its first change shows hint 2; modes that start at 0
			// show hint 1 first. Modes without a case here leave szMsg empty, so the tip text
			// stays and only the timer resets.
			if( m_iMode == 1 || m_iMode == 3 )
			{
				if( m_iTipIndex > m_i1stTipCount )
					m_iTipIndex = 1 ;
				szMsg = main.g_StringTable.GetMessage( "LoadingPackCom1" , m_iTipIndex ) ;
			}
			else if( m_iMode == 2 || m_iMode ==21 )
			{
				if( m_iTipIndex > m_i2ndTipCount )
					m_iTipIndex = 1 ;
				szMsg = main.g_StringTable.GetMessage( "LoadingPackCom2" , m_iTipIndex ) ;
			}
			else if( m_iMode == 5 || m_iMode ==51 )
			{
				if( m_iTipIndex > m_i3thTipCount )
					m_iTipIndex = 1 ;
				szMsg = main.g_StringTable.GetMessage( "LoadingPackCom3" , m_iTipIndex ) ;
			}
			
			if( !string.IsNullOrEmpty( szMsg ) )
			{
				m_Tip.ClearAll() ;
				m_Tip.ParseMsg( szMsg ) ;
			}
			m_fTime = 0 ;
		}
	}

	/// <summary>
	/// With bForce true the download is unlocked at once; otherwise the confirm and cancel buttons
	/// appear and the download stays locked until OnSureClick.
	/// </summary>
	public virtual void ForceDownload( bool bForce , int iCount , int iMode )
	{
		m_iCount = iCount ;
		m_iMode = iMode ;
		m_fTime = 0 ;
		m_bar.SetPercent( 0.1f ) ;
		m_content.SetCaption( string.Empty ) ;
		m_file.SetCaption( string.Empty ) ;
		
		if( bForce )
		{
			m_BtnSure.Hide() ;
			m_BtnCancel.Hide() ;
			m_bar.Show() ;
			m_content.Show() ;
			m_file.Show() ;
			m_PnlAni.Show() ;
			main.g_ResourceDownload.SetLock( false ) ;			
		}
		else
		{
			m_BtnSure.Show() ;
			m_BtnCancel.Show() ;
			m_bar.Hide() ;
			m_content.Hide() ;
			m_file.Hide() ;
			m_PnlAni.Hide() ;
			main.g_ResourceDownload.SetLock( true ) ;			
		}

		string szMsg = string.Empty ;
		string szMsg2 = string.Empty ;
		if( m_iMode == 1 ) //偵察	
		{
			m_iTipIndex = 1 ;
			szMsg2 = main.g_StringTable.GetMessage( "LoadingPackage" , 5 ) ;
			szMsg = main.g_StringTable.GetMessage( "LoadingPackCom1" , m_iTipIndex ) ;
		}
		else if( m_iMode == 2 || m_iMode ==21 ) //攻城
		{
			m_iTipIndex = 0 ;
			szMsg2 = main.g_StringTable.GetMessage( "LoadingPackage" , 2 ) ;
			szMsg = main.g_StringTable.GetMessage( "LoadingPackage" , 1  ) ;
		}
		else if( m_iMode == 3 ) //強制偵察
		{
			m_iTipIndex = 0 ;
			szMsg2 = main.g_StringTable.GetMessage( "LoadingPackage" , 5 ) ;
			szMsg = main.g_StringTable.GetMessage( "LoadingPackage" , 6 ) ;
		}
		else if( m_iMode == 4 ) //強制下載資源
		{
			m_iTipIndex = 0 ;
			szMsg2 = main.g_StringTable.GetMessage( "LoadingPackage" , 5 ) ;
			szMsg = main.g_StringTable.GetMessage( "LoadingPackage" , 10 ) ;
			m_BtnCancel.SetCaption( main.g_StringTable.GetMessage( "LoadingPackage" , 9 ) ) ;
			// Mode 4 leaves only the cancel button, which quits the application in OnCancelClick.
			m_BtnSure.Hide() ;
		}		
		else if( m_iMode == 5 || m_iMode ==51 ) //獲取情報
		{
			m_iTipIndex = 0 ;
			szMsg2 = main.g_StringTable.GetMessage( "LoadingPackage" , 12 ) ;
			szMsg = main.g_StringTable.GetMessage( "LoadingPackage" , 11  ) ;
		}
		m_Tip.ClearAll() ;
		m_Tip.ParseMsg( szMsg ) ;
		m_Tip2.ClearAll() ;
		m_Tip2.ParseMsg( szMsg2 ) ;
		// The get button stays hidden until Close switches modes 2, 5 and 51 into their finished
		// state.
		m_BtnGet.Hide() ;

		// Mode 2 is the only mode that is not brought to the front.
		if( iMode != 2 ) ShowToFront() ;
	}

	/// <summary>
	/// Clamps the value to 0..m_iCount only for the bar and percent; the text shows the raw value.
	/// Example: m_iCount 2000 and iVal 500 give 0.25, a quarter-filled bar and "... 500KB/2000KB
	/// (25%)".
	/// </summary>
	public virtual void SetPercent( int iVal )
	{
		float fMax = m_iCount ;
		float fVal = iVal ;
		if( fVal < 0 ) fVal = 0 ;
		if( fVal > fMax ) fVal = fMax ;

		float fRet = fVal / fMax ;
		ShowBar( fRet ) ;

		int iRet = ( int )( fRet * 100 ) ;
		ShowContent( m_szDownloading + "... " + iVal + "KB/" +  m_iCount + "KB (" + iRet + "%)" ) ;
		
	}

	/// <summary>
	/// The !(&gt;=) test also catches NaN and raises it to 0.001. The animation panel is placed 32
	/// px left of the fill edge: a bar at x 100, width 400 and fPret 0.25 puts it at 100 + 100 - 32
	/// = 168.
	/// </summary>
	public virtual void ShowBar( float fPret )
	{
		if( !( fPret >= 0.001f ) )
			fPret = 0.001f ;
		m_bar.SetPercent( fPret ) ;
		m_PnlAni.m_Rect.x = m_bar.m_Rect.x + ( m_bar.m_Rect.width * fPret ) - 32 ;
	}

	public virtual void ShowContent( string szStr )
	{
		m_content.SetCaption( szStr ) ;
	}

	public virtual void ShowFile( string szStr )
	{
		m_file.SetCaption( szStr ) ;
	}

	public virtual void OnSureClick( cGUIBase obj )
	{
		m_BtnSure.Hide() ;
		m_BtnCancel.Hide() ;
		m_bar.Show() ;
		m_content.Show() ;
		m_file.Show() ;
		m_PnlAni.Show() ;
		main.g_ResourceDownload.SetLock( false ) ;
	}
	
	public virtual void OnCancelClick( cGUIBase obj )
	{
		// Modes 3 and 4 quit the application; every other mode pushes a state into a visible
		// cFormRaid01 for modes 21 and 51, hides the dialog and empties m_DownloadTemp.
		if( m_iMode == 3 || m_iMode == 4 )
			UnityEngine.Application.Quit() ;
		else
		{
			cFormRaid01 raid01 = main.g_DesktopGame.GetForm( typeof( cFormRaid01 ) ) as cFormRaid01 ;
			if( m_iMode == 21 )
			{
				if( raid01 != null && raid01.IsVisible() )
				{
					raid01.m_iNowC = 4 ;
					raid01.RebuildInterface();
				}
			}
			
			if( m_iMode == 51 )
			{
				if( raid01 != null && raid01.IsVisible() )
				{
					raid01.m_iNowC = 12 ;
					raid01.RebuildInterface() ;
				}
			}
			Hide() ;

			main.g_ResourceDownload.m_DownloadTemp.Clear() ;
		}
	}
	
	public virtual void OnGetClick( cGUIBase obj )
	{
		// Each reward command is sent only while its matching player flag is still false; the
		// dialog hides in every case.
		if( ( m_iMode == 2 || m_iMode == 21 ) && !main.g_PlayerProp.m_bDownloadReward )
			TcpSocket.MudServerMgr.SInput.SendData( "dl_split 502" ) ;
		if( ( m_iMode == 51 || m_iMode == 5 ) && !main.g_PlayerProp.m_bDownloadReward2 )
			TcpSocket.MudServerMgr.SInput.SendData( "dl_split 503" ) ;
		Hide() ;
	}
}
