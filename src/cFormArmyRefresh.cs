/*
 * Shows a hero's two current armies beside two candidate armies, lets the player pay to roll new
 * candidates, and commits the candidates through a server command. OnNewComponent binds controls
 * by ID and tag, OnReady sets the text and fills ten cRandomSystem pools from the string table,
 * and IniHero or SetHero then draw one hero's slots. Clicking a slot goes through OnArmyClick,
 * which fills six ability labels and a per-slot ability texture. SetHero instead starts a roll
 * animation for each filled candidate slot, and the end callback OnRandomEnd redraws the
 * selection. Refresh and replace pass through confirmation dialogs before sending "hero 10" or
 * "hero 11" with the hero ID, and OnPaint calls SetHero whenever the computed refresh cost differs
 * from the one shown.
 */
using System;
using UnityEngine ;
using Boo.Lang;

[Serializable]
public class cFormArmyRefresh : cGUIForm
{
	/// <summary>
	/// ID of the hero last shown. IniHero and SetHero compare against it so the slot selection is
	/// kept when the same hero is shown again, and the click handlers look the hero up by this ID
	/// rather than using m_pHero.
	/// </summary>
	public int m_iHeroID = 0;
	/// <summary>
	/// Index 0 or 1 of the selected current army. It is also used directly as an index into
	/// m_PanArmy, so it must stay below 2 for a click on it to take the left branch of OnArmyClick.
	/// </summary>
	public int m_iSelArmyLeft = 0;
	/// <summary>
	/// Candidate slot 0 or 1. It is offset by 2 when used as a panel index, so a value of 1 means
	/// m_PanArmy[3].
	/// </summary>
	public int m_iSelArmyRight = 0;
	/// <summary>
	/// True when the last army click that changed the selection was on a current army. OnInfoClick
	/// uses it to choose between m_iArmyType and m_iArmyTypeTemp.
	/// </summary>
	public bool m_bIsSelLeft = false;
	/// <summary>
	/// One ability texture per current army slot, built lazily in OnArmyClick and shown on
	/// m_PanAbility[0]. m_AbilityTex2 does the same for the candidate slots on m_PanAbility[1].
	/// </summary>
	public cAbilityTexture[] m_AbilityTex = new cAbilityTexture[2];
	public cAbilityTexture[] m_AbilityTex2 = new cAbilityTexture[2];
	public cHero m_pHero;
	/// <summary>
	/// Gold cost of one refresh: five per previous refresh, capped at 20.
	/// </summary>
	public int m_iRefreshNeed = 0;
	public cGUIPanel[] m_PanUpTitle = new cGUIPanel[2];
	/// <summary>
	/// Arrays of four are indexed by slot tag: 0 and 1 for the current armies, 2 and 3 for the
	/// candidates.
	/// </summary>
	public cGUIPanel[] m_PanMask = new cGUIPanel[4];
	public cGUIPanel[] m_PanArmy = new cGUIPanel[4];
	public cGUIPanel[] m_PanArmyType = new cGUIPanel[4];
	public cGUILabel[] m_LblArmyTitle = new cGUILabel[4];
	/// <summary>
	/// Six ability rows. OnLanguage and OnArmyClick both rely on the tags following the same row
	/// order.
	/// </summary>
	public cGUILabel[] m_LblAbilityTitle = new cGUILabel[6];
	public cGUILabel[] m_LblAbility = new cGUILabel[6];
	public cGUILabel m_LblUnitTitle;
	public cGUIButton m_BtnRefresh;
	public cGUIButton m_BtnReplace;
	public cGUIButton m_BtnInfo;
	public cGUIButton m_pBtnClose;
	public cGUIPanel[] m_PanAbility = new cGUIPanel[2];
	public cGUILabel m_LblCostTitle;
	public cGUILabel m_LblCost;
	/// <summary>
	/// Ten roll pools, named by candidate slot (first digit, 1 or 2) and army class (second digit,
	/// 1 to 5). SetHero picks one by slot and class, and OnUpdate ticks them all.
	/// </summary>
	public cRandomSystem m_RandomSystem11 = new cRandomSystem();
	public cRandomSystem m_RandomSystem12 = new cRandomSystem();
	public cRandomSystem m_RandomSystem13 = new cRandomSystem();
	public cRandomSystem m_RandomSystem14 = new cRandomSystem();
	public cRandomSystem m_RandomSystem15 = new cRandomSystem();
	public cRandomSystem m_RandomSystem21 = new cRandomSystem();
	public cRandomSystem m_RandomSystem22 = new cRandomSystem();
	public cRandomSystem m_RandomSystem23 = new cRandomSystem();
	public cRandomSystem m_RandomSystem24 = new cRandomSystem();
	public cRandomSystem m_RandomSystem25 = new cRandomSystem();
	/// <summary>
	/// Called once per child control. The m_iTag of an arrayed control is its array index, so tags
	/// must fit the array sizes above, for example 0 to 3 for panarmy and 0 to 5 for ability. Each
	/// m_PanArmy[i] therefore carries tag i, which is why IniHero and OnRandomEnd can pass a panel
	/// straight to OnArmyClick.
	/// </summary>
	public override void OnNewComponent( cGUIBase obj ) 
	{
		switch( obj.m_ID ) {
		// Every sensor routes its clicks to OnArmyClick, which reads the sensor's own tag to pick
		// the slot.
		case "senser":
			obj.m_OnMouseClick = OnArmyClick ;
			break ;
		case "panarmy":
			m_PanArmy[obj.m_iTag] = obj as cGUIPanel ;
			break ;
		case "panarmytype":
			m_PanArmyType[obj.m_iTag] = obj as cGUIPanel ;
			break ;
		case "armytitle":
			m_LblArmyTitle[obj.m_iTag] = obj as cGUILabel ;
			m_LblArmyTitle[obj.m_iTag].m_FontTexWordWrap = true ;
			break ;
		case "mask":
			m_PanMask[obj.m_iTag] = obj as cGUIPanel ;
			break ;
		case "ability":
			m_LblAbility[obj.m_iTag] = obj as cGUILabel ;
			break ;
		case "titleability":
			m_LblAbilityTitle[obj.m_iTag] = obj as cGUILabel ;
			break ;
		case "btnref":
			m_BtnRefresh = obj as cGUIButton ;
			m_BtnRefresh.m_OnMouseClick = OnRefreshClick ;
			break ;
		case "btnrep":
			m_BtnReplace = obj as cGUIButton ;
			m_BtnReplace.m_OnMouseClick = OnReplaceClick ;
			break ;
		case "btninfo":
			m_BtnInfo = obj as cGUIButton ;
			m_BtnInfo.m_OnMouseClick = OnInfoClick ;
			break ;
		case "close":
			m_pBtnClose = obj as cGUIButton ;
			m_pBtnClose.m_OnMouseClick = OnCloseClick ;
			break ;
		case "panability":
			m_PanAbility[obj.m_iTag] = obj as cGUIPanel ;
			break ;
		case "unittitle":
			m_LblUnitTitle = obj as cGUILabel ;
			break ;
		case "uptitle":
			m_PanUpTitle[obj.m_iTag] = obj as cGUIPanel ;
			break ;
		case "costtitle":
			m_LblCostTitle = obj as cGUILabel ;
			break ;
		case "cost":
			m_LblCost = obj as cGUILabel ;
			break ;
		}
	}

	/// <summary>
	/// Needs every control bound by OnNewComponent first, because OnLanguage dereferences them
	/// without checks.
	/// </summary>
	public override void OnReady() 
	{
		OnLanguage() ;
		// Creates the four ability textures with their colour texture. m_AbilityTex gets Add015
		// and m_AbilityTex2 gets Add016.
		for( int ii=0;ii<2;ii++ ) {
			m_AbilityTex[ii] = new cAbilityTexture() ;
			m_AbilityTex[ii].texColor = (UnityEngine.Texture2D)Resources.Load( "Interface/Texture/Add015", typeof(UnityEngine.Texture2D) );
			m_AbilityTex2[ii] = new cAbilityTexture() ;
			m_AbilityTex2[ii].texColor = (UnityEngine.Texture2D)Resources.Load( "Interface/Texture/Add016", typeof(UnityEngine.Texture2D) );
		}
		int _iArmyType = 0 ;
		string _filePath = string.Empty ;
		// Builds each pool from up to fifteen string-table IDs. The class digit sits in the
		// thousands, ii in the hundreds and jj in the units, so pool 13 with ii 2 and jj 4 uses
		// 10303000+200+4 = 10303204. Pools 1N and 2N use the same IDs and so get the same lists.
		for( int ii=1;ii<=3;ii++ ) {
			for( int jj=1;jj<6;jj++ ) {
				if( m_RandomSystem11 != null ) {
					_iArmyType = 10301000+ii*100+jj ;
					_filePath = main.g_StringTable.GetString(_iArmyType.ToString(),"army_icon") ;
					// An icon lookup that returns "Null" marks an ID with no entry. Such an ID is
					// skipped for both icon and name, so each pool receives icons and names in
					// pairs.
					if( _filePath != "Null" ) {
						m_RandomSystem11.AddIcon( _filePath ) ;
						m_RandomSystem11.AddString( main.g_StringTable.GetString(_iArmyType.ToString(),"army_name") ) ;
					}
				}
				if( m_RandomSystem12 != null ) {
					_iArmyType = 10302000+ii*100+jj ;
					_filePath = main.g_StringTable.GetString(_iArmyType.ToString(),"army_icon") ;
					if( _filePath != "Null" ) {
						m_RandomSystem12.AddIcon( _filePath ) ;
						m_RandomSystem12.AddString( main.g_StringTable.GetString(_iArmyType.ToString(),"army_name") ) ;
					}
				}
				if( m_RandomSystem13 != null ) {
					_iArmyType = 10303000+ii*100+jj ;
					_filePath = main.g_StringTable.GetString(_iArmyType.ToString(),"army_icon") ;
					if( _filePath != "Null" ) {
						m_RandomSystem13.AddIcon( _filePath ) ;
						m_RandomSystem13.AddString( main.g_StringTable.GetString(_iArmyType.ToString(),"army_name") ) ;
					}
				}
				if( m_RandomSystem14 != null ) {
					_iArmyType = 10304000+ii*100+jj ;
					_filePath = main.g_StringTable.GetString(_iArmyType.ToString(),"army_icon") ;
					if( _filePath != "Null" ) {
						m_RandomSystem14.AddIcon( _filePath ) ;
						m_RandomSystem14.AddString( main.g_StringTable.GetString(_iArmyType.ToString(),"army_name") ) ;
					}
				}
				if( m_RandomSystem15 != null ) {
					_iArmyType = 10305000+ii*100+jj ;
					_filePath = main.g_StringTable.GetString(_iArmyType.ToString(),"army_icon") ;
					if( _filePath != "Null" ) {
						m_RandomSystem15.AddIcon( _filePath ) ;
						m_RandomSystem15.AddString( main.g_StringTable.GetString(_iArmyType.ToString(),"army_name") ) ;
					}
				}
				if( m_RandomSystem21 != null ) {
					_iArmyType = 10301000+ii*100+jj ;
					_filePath = main.g_StringTable.GetString(_iArmyType.ToString(),"army_icon") ;
					if( _filePath != "Null" ) {
						m_RandomSystem21.AddIcon( _filePath ) ;
						m_RandomSystem21.AddString( main.g_StringTable.GetString(_iArmyType.ToString(),"army_name") ) ;
					}
				}
				if( m_RandomSystem22 != null ) {
					_iArmyType = 10302000+ii*100+jj ;
					_filePath = main.g_StringTable.GetString(_iArmyType.ToString(),"army_icon") ;
					if( _filePath != "Null" ) {
						m_RandomSystem22.AddIcon( _filePath ) ;
						m_RandomSystem22.AddString( main.g_StringTable.GetString(_iArmyType.ToString(),"army_name") ) ;
					}
				}
				if( m_RandomSystem23 != null ) {
					_iArmyType = 10303000+ii*100+jj ;
					_filePath = main.g_StringTable.GetString(_iArmyType.ToString(),"army_icon") ;
					if( _filePath != "Null" ) {
						m_RandomSystem23.AddIcon( _filePath ) ;
						m_RandomSystem23.AddString( main.g_StringTable.GetString(_iArmyType.ToString(),"army_name") ) ;
					}
				}
				if( m_RandomSystem24 != null ) {
					_iArmyType = 10304000+ii*100+jj ;
					_filePath = main.g_StringTable.GetString(_iArmyType.ToString(),"army_icon") ;
					if( _filePath != "Null" ) {
						m_RandomSystem24.AddIcon( _filePath ) ;
						m_RandomSystem24.AddString( main.g_StringTable.GetString(_iArmyType.ToString(),"army_name") ) ;
					}
				}
				if( m_RandomSystem25 != null ) {
					_iArmyType = 10305000+ii*100+jj ;
					_filePath = main.g_StringTable.GetString(_iArmyType.ToString(),"army_icon") ;
					if( _filePath != "Null" ) {
						m_RandomSystem25.AddIcon( _filePath ) ;
						m_RandomSystem25.AddString( main.g_StringTable.GetString(_iArmyType.ToString(),"army_name") ) ;
					}
				}
			}
		}
	}

	/// <summary>
	/// Sets every caption and text colour from the string and colour tables. It touches no slot
	/// data, so it can run again at any time.
	/// </summary>
	public override void OnLanguage()
	{
		m_pBtnClose.SetCaption( main.g_StringTable.GetMessage("armyprop0012") ) ;
		m_BtnInfo.SetCaption( main.g_StringTable.GetMessage("UIAllinfo_000") ) ;
		m_LblAbilityTitle[0].SetCaption( main.g_StringTable.GetMessage("armyprop0000") ) ;
		m_LblAbilityTitle[1].SetCaption( main.g_StringTable.GetMessage("armyprop0005") ) ;
		m_LblAbilityTitle[2].SetCaption( main.g_StringTable.GetMessage("armyprop0004") ) ;
		m_LblAbilityTitle[3].SetCaption( main.g_StringTable.GetMessage("armyprop0003") ) ;
		m_LblAbilityTitle[4].SetCaption( main.g_StringTable.GetMessage("armyprop0002") ) ;
		m_LblAbilityTitle[5].SetCaption( main.g_StringTable.GetMessage("armyprop0001") ) ;
		for( int ii=0;ii<6;ii++ ) 
			m_LblAbilityTitle[ii].SetTextColor( cGUIDesktop.g_GUIColor["90701001"] ) ;
		m_BtnRefresh.SetTextColor( cGUIDesktop.g_GUIColor["90701001"] ) ;
		m_BtnRefresh.SetCaption( main.g_StringTable.GetMessage("armyinfo_0000") ) ;
		m_BtnReplace.SetTextColor( cGUIDesktop.g_GUIColor["90701001"] ) ;
		m_BtnReplace.SetCaption( main.g_StringTable.GetMessage("armyinfo_0001") ) ;
		m_LblUnitTitle.SetTextColor( cGUIDesktop.g_GUIColor["90701012"] ) ;
		m_LblUnitTitle.SetCaption( main.g_StringTable.GetMessage("commontab_heroarmy_0003") ) ;
		m_PanUpTitle[0].SetTextColor( cGUIDesktop.g_GUIColor["90701001"] ) ;
		m_PanUpTitle[0].SetCaption( main.g_StringTable.GetMessage("armyinfo_0002") ) ;
		m_PanUpTitle[1].SetTextColor( cGUIDesktop.g_GUIColor["90701001"] ) ;
		m_PanUpTitle[1].SetCaption( main.g_StringTable.GetMessage("armyinfo_0003") ) ;
		m_LblCostTitle.SetCaption( main.g_StringTable.GetMessage("armyinfo_0004") ) ;
		m_LblCostTitle.SetTextColor( cGUIDesktop.g_GUIColor["90701001"] ) ;
		m_LblCost.SetTextColor( cGUIDesktop.g_GUIColor["90701001"] ) ;
	}

	/// <summary>
	/// Draws a hero's slots without animation: current armies come from m_iArmyType and candidates
	/// from m_iArmyTypeTemp. An empty candidate (ID 0 or below) shows Icon005 with no type icon and
	/// no name. The method then resets the four ability textures and clicks the candidate slot
	/// before the current one, which leaves m_bIsSelLeft true.
	/// </summary>
	public virtual void IniHero(  cHero pHero  )
	{
		m_pHero = pHero ;
		// A null hero is still stored in m_pHero, but nothing else changes, including m_iHeroID
		// and the cost label.
		if( pHero == null )
			return ;
		// A different hero resets the candidate selection to slot 0 and the current selection to
		// the hero's default army. The same hero keeps the previous selection.
		if( m_iHeroID != pHero.m_iID ) {
			m_iSelArmyRight = 0 ;
			m_iSelArmyLeft = pHero.iDefaultArmy ;
		}
		m_iHeroID = pHero.m_iID ;
		string _path ;
		string _fullpath ;
		for( int ii=0;ii<2;ii++ ) {
			// String-table paths are relative, and the prefix turns them into full asset paths for
			// SetIcon.
			_path = main.g_StringTable.GetString(pHero.m_iArmyType[ii].ToString(),"army_icon") ;
			_fullpath = "Assets/Resources/Interface/Texture/" + _path ;
			m_PanArmy[ii].SetIcon( _fullpath ) ;
			_path = main.g_StringTable.GetString(pHero.m_iArmyType[ii].ToString(),"army_type") ;
			_fullpath = "Assets/Resources/Interface/Texture/" + _path ;
			m_PanArmyType[ii].SetIcon( _fullpath ) ;
			m_LblArmyTitle[ii].SetCaption( main.g_StringTable.GetString(pHero.m_iArmyType[ii].ToString(),"army_name") ) ;
		}
		for( int ii=0;ii<2;ii++ ) {
			if( pHero.m_iArmyTypeTemp[ii] > 0 ) {
				_path = main.g_StringTable.GetString(pHero.m_iArmyTypeTemp[ii].ToString(),"army_icon") ;
				_fullpath = "Assets/Resources/Interface/Texture/" + _path ;
				m_PanArmy[2+ii].SetIcon( _fullpath ) ;
				_path = main.g_StringTable.GetString(pHero.m_iArmyTypeTemp[ii].ToString(),"army_type") ;
				_fullpath = "Assets/Resources/Interface/Texture/" + _path ;
				m_PanArmyType[2+ii].SetIcon( _fullpath ) ;
				m_LblArmyTitle[2+ii].SetCaption( main.g_StringTable.GetString(pHero.m_iArmyTypeTemp[ii].ToString(),"army_name") ) ;
			}
			else {
				m_PanArmy[2+ii].SetIcon( "Assets/Resources/Interface/Texture/Icon005.tga" ) ;
				m_PanArmyType[2+ii].SetIcon( null ) ;
				m_LblArmyTitle[2+ii].SetCaption( string.Empty ) ;
			}
		}
		// The cost is five per previous refresh, capped. For example, 0 refreshes give 0 (free), 3
		// give 15, and 5 would give 25, which becomes 20. OnPaint computes the same value and
		// compares it with this field.
		m_iRefreshNeed = main.g_PlayerProp.iRefreshArmyTimes*5 ;
		if( m_iRefreshNeed > 20 )
			m_iRefreshNeed = 20 ;
		m_LblCost.SetCaption( m_iRefreshNeed.ToString() ) ;
		for( int ii=0;ii<2;ii++ ) {
			m_AbilityTex[ii].Reset() ;
			m_AbilityTex2[ii].Reset() ;
		}
		// The click order matters. The left click runs last, so the selection flag and
		// m_PanAbility[0] reflect the current army.
		OnArmyClick( m_PanArmy[m_iSelArmyRight+2] ) ;
		OnArmyClick( m_PanArmy[m_iSelArmyLeft] ) ;
	}

	/// <summary>
	/// Draws the current armies and the cost the same way IniHero does. Each filled candidate slot
	/// is instead animated by a cRandomSystem chosen from its slot and its army_class, which is
	/// given the panel, the label, the final icon path, the final name and OnRandomEnd. This method
	/// does not reset textures or click slots; OnRandomEnd does that once a roll ends.
	/// </summary>
	public virtual void SetHero(  cHero pHero  )
	{
		m_pHero = pHero ;
		if( pHero == null )
			return ;
		if( m_iHeroID != pHero.m_iID ) {
			m_iSelArmyRight = 0 ;
			m_iSelArmyLeft = pHero.iDefaultArmy ;
		}
		m_iHeroID = pHero.m_iID ;
		string _path ;
		string _fullpath ;
		for( int ii=0;ii<2;ii++ ) {
			_path = main.g_StringTable.GetString(pHero.m_iArmyType[ii].ToString(),"army_icon") ;
			_fullpath = "Assets/Resources/Interface/Texture/" + _path ;
			m_PanArmy[ii].SetIcon( _fullpath ) ;
			_path = main.g_StringTable.GetString(pHero.m_iArmyType[ii].ToString(),"army_type") ;
			_fullpath = "Assets/Resources/Interface/Texture/" + _path ;
			m_PanArmyType[ii].SetIcon( _fullpath ) ;
			m_LblArmyTitle[ii].SetCaption( main.g_StringTable.GetString(pHero.m_iArmyType[ii].ToString(),"army_name") ) ;
		}
		cRandomSystem _randomSystem = null ;
		int _class = 0 ;
		// Slot 0 draws from the 1N pools and slot 1 from the 2N pools, so a class of 3 in slot 1
		// picks m_RandomSystem23.
		for( int ii=0;ii<2;ii++ ) {
			if( pHero.m_iArmyTypeTemp[ii] > 0 ) {
				_path = main.g_StringTable.GetString(pHero.m_iArmyTypeTemp[ii].ToString(),"army_icon") ;
				string _armyName = main.g_StringTable.GetString(pHero.m_iArmyTypeTemp[ii].ToString(),"army_name") ;
				_class = main.g_StringTable.GetInt(pHero.m_iArmyTypeTemp[ii].ToString(),"army_class") ;
				if( ii == 0 ) {
					switch( _class ) {
					case 1:
						_randomSystem = m_RandomSystem11 ;
						break ;
					case 2 :
						_randomSystem = m_RandomSystem12 ;
						break ;
					case 3 :
						_randomSystem = m_RandomSystem13 ;
						break ;
					case 4 :
						_randomSystem = m_RandomSystem14 ;
						break ;
					case 5 :
						_randomSystem = m_RandomSystem15 ;
						break ;
					}
				}
				else if ( ii == 1 ) {
					switch( _class ) {
					case 1:
						_randomSystem = m_RandomSystem21 ;
						break ;
					case 2 :
						_randomSystem = m_RandomSystem22 ;
						break ;
					case 3 :
						_randomSystem = m_RandomSystem23 ;
						break ;
					case 4 :
						_randomSystem = m_RandomSystem24 ;
						break ;
					case 5 :
						_randomSystem = m_RandomSystem25 ;
						break ;
					}
				}
				// If _randomSystem is null here, StartRandom is not called, so this call sets
				// neither the candidate's icon nor its name and only the type icon below is
				// updated.
				if( _randomSystem != null )
					_randomSystem.StartRandom( m_PanArmy[2+ii], m_LblArmyTitle[2+ii], _path, _armyName, OnRandomEnd ) ;
				_path = main.g_StringTable.GetString(pHero.m_iArmyTypeTemp[ii].ToString(),"army_type") ;
				_fullpath = "Assets/Resources/Interface/Texture/" + _path ;
				m_PanArmyType[2+ii].SetIcon( _fullpath ) ;
			}
			else {
				m_PanArmy[2+ii].SetIcon( "Assets/Resources/Interface/Texture/Icon005.tga" ) ;
				m_PanArmyType[2+ii].SetIcon( null ) ;
				m_LblArmyTitle[2+ii].SetCaption( string.Empty ) ;
			}
		}
		// Storing the recomputed cost here is what keeps OnPaint from calling SetHero again on the
		// next frame.
		m_iRefreshNeed = main.g_PlayerProp.iRefreshArmyTimes*5 ;
		if( m_iRefreshNeed > 20 )
			m_iRefreshNeed = 20 ;
		m_LblCost.SetCaption( m_iRefreshNeed.ToString() ) ;
	}

	/// <summary>
	/// With a cost above zero, the refresh reaches OnMultiUse in one of two ways. When
	/// m_bSpendFlag[5] is true it is called directly, as though the dialog were confirmed;
	/// otherwise a cFormAskSpend dialog passes its answer to it. A cost of 0 sends the refresh
	/// command at once, with no gold check.
	/// </summary>
	public virtual void OnRefreshClick(  cGUIBase obj  )
	{
		bool _bool = true ;
		if( m_iRefreshNeed > 0 ) {
			if( main.g_PlayerProp.m_bSpendFlag[5] == _bool )
				OnMultiUse( 0 ) ;
			else {
				cFormAskSpend _form = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormAskSpend)) as cFormAskSpend ;
				if( _form != null ) {
					// The dialog gets spend-check index 5, the same index read from m_bSpendFlag
					// above.
					_form.SetSpendCheck(5) ;
					string _str = null ;
					_str = main.g_StringTable.GetMessage("armyinfo",5) ;
					// The message template receives the cost as its {0} argument, for example 15
					// after three refreshes.
					_str = string.Format(_str,m_iRefreshNeed) ;
					_form.SetContent( _str ) ;
					_form.m_OnSelected = OnMultiUse ;
					_form.Popup() ;
				}
			}
		}
		else 
			TcpSocket.MudServerMgr.SInput.SendData( "hero 10 "+m_iHeroID.ToString() ) ;
	}

	/// <summary>
	/// Button 0 is the confirm answer, and any other value does nothing. When the cost exceeds
	/// iResGold, for example 20 against 12 gold, the store dialog appears instead of the command
	/// being sent. Otherwise "hero 10" is sent with the hero ID, including when the cost equals the
	/// gold exactly.
	/// </summary>
	public virtual void OnMultiUse(  int btn  )
	{
		if( btn == 0 ) {
			if( m_iRefreshNeed > main.g_PlayerProp.iResGold ) {
				cGUIForm _form = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMultiUse)) ;
				if( _form != null ) {
					(_form as cFormMultiUse).m_OnSelected = StoreCallBack ;
					(_form as cFormMultiUse).SetContent( main.g_StringTable.GetMessage("UIAccountSettingMsg_003"), main.g_StringTable.GetMessage("multiuse",3) ) ;
					(_form as cFormMultiUse).Popup() ;
				}
			}
			else 
				TcpSocket.MudServerMgr.SInput.SendData( "hero 10 "+m_iHeroID.ToString() ) ;
		}
	}

	/// <summary>
	/// Calls CashFlowControl only when button 0 of the insufficient-gold dialog is picked.
	/// </summary>
	public virtual void StoreCallBack(  int btn  )
	{
		if( btn == 0 )
			main.g_PlayerProp.CashFlowControl() ;
	}

	/// <summary>
	/// Selects a slot by the clicked control's tag and redraws the ability area. Tags 0 and 1 are
	/// current armies read from m_iArmyType, and tags 2 and 3 are candidates read from
	/// m_iArmyTypeTemp. In both branches, labels 0 to 5 show la, ld, td, sd, sa and ta. Attacks are
	/// ranked with GetArmyRankAtk and defences with GetArmyRankDef, and each rank is followed by
	/// the stat times 0.01, so 150 shows as "(1.50)".
	/// </summary>
	public virtual void OnArmyClick(  cGUIBase obj  )
	{
		// Reads the hero the player holds under m_iHeroID, not m_pHero. If there is no such hero,
		// the click is ignored.
		cHero _hero = main.g_PlayerProp.GetHero(m_iHeroID) ;
		if( _hero == null )
			return ;
		int _armyType = obj.m_iTag ;
		float[] _value = new float[6] ;
		string _abilityStr ;
		string _abilityParam ;
		if( _armyType < 2 ) {
			m_bIsSelLeft = true ;
			m_iSelArmyLeft = _armyType ;
			m_LblArmyTitle[_armyType].SetTextColor( cGUIDesktop.g_GUIColor["90701012"] ) ;
			// Highlights the clicked label and mask and clears the other one of the pair (tag 0
			// clears 1, tag 1 clears 0). The candidate masks are left as they were.
			m_LblArmyTitle[_armyType==0?1:0].SetTextColor( cGUIDesktop.g_GUIColor["90701001"] ) ;
			m_PanMask[_armyType].SetVisible( true ) ;
			m_PanMask[_armyType==0?1:0].SetVisible( false ) ;
			m_LblUnitTitle.SetCaption( main.g_StringTable.GetString(_hero.m_iArmyType[_armyType].ToString(),"army_name") ) ;
			_value[0] = (float)main.g_StringTable.GetInt(_hero.m_iArmyType[m_iSelArmyLeft].ToString(),"army_la") ;
			_value[1] = (float)main.g_StringTable.GetInt(_hero.m_iArmyType[m_iSelArmyLeft].ToString(),"army_ld") ;
			_value[2] = (float)main.g_StringTable.GetInt(_hero.m_iArmyType[m_iSelArmyLeft].ToString(),"army_sa") ;
			_value[3] = (float)main.g_StringTable.GetInt(_hero.m_iArmyType[m_iSelArmyLeft].ToString(),"army_sd") ;
			_value[4] = (float)main.g_StringTable.GetInt(_hero.m_iArmyType[m_iSelArmyLeft].ToString(),"army_ta") ;
			_value[5] = (float)main.g_StringTable.GetInt(_hero.m_iArmyType[m_iSelArmyLeft].ToString(),"army_td") ;
			_abilityStr = cFormCommonTabHeroArmy.GetArmyRankAtk((int)_value[0]) ;
			_abilityParam = "("+(_value[0]*0.01f).ToString("0.00")+")" ;
			m_LblAbility[0].SetCaption( _abilityStr+_abilityParam ) ;
			m_LblAbility[0].SetTextColor( cFormCommonTabHeroArmy.GetArmyRankColor(_abilityStr) ) ;
			_abilityStr = cFormCommonTabHeroArmy.GetArmyRankDef((int)_value[1]) ;
			_abilityParam = "("+(_value[1]*0.01f).ToString("0.00")+")" ;
			m_LblAbility[1].SetCaption( _abilityStr+_abilityParam ) ;
			m_LblAbility[1].SetTextColor( cFormCommonTabHeroArmy.GetArmyRankColor(_abilityStr) ) ;
			_abilityStr = cFormCommonTabHeroArmy.GetArmyRankDef((int)_value[5]) ;
			_abilityParam = "("+(_value[5]*0.01f).ToString("0.00")+")" ;
			m_LblAbility[2].SetCaption( _abilityStr+_abilityParam ) ;
			m_LblAbility[2].SetTextColor( cFormCommonTabHeroArmy.GetArmyRankColor(_abilityStr) ) ;
			_abilityStr = cFormCommonTabHeroArmy.GetArmyRankDef((int)_value[3]) ;
			_abilityParam = "("+(_value[3]*0.01f).ToString("0.00")+")" ;
			m_LblAbility[3].SetCaption( _abilityStr+_abilityParam ) ;
			m_LblAbility[3].SetTextColor( cFormCommonTabHeroArmy.GetArmyRankColor(_abilityStr) ) ;
			_abilityStr = cFormCommonTabHeroArmy.GetArmyRankAtk((int)_value[2]) ;
			_abilityParam = "("+(_value[2]*0.01f).ToString("0.00")+")" ;
			m_LblAbility[4].SetCaption( _abilityStr+_abilityParam ) ;
			m_LblAbility[4].SetTextColor( cFormCommonTabHeroArmy.GetArmyRankColor(_abilityStr) ) ;
			_abilityStr = cFormCommonTabHeroArmy.GetArmyRankAtk((int)_value[4]) ;
			_abilityParam = "("+(_value[4]*0.01f).ToString("0.00")+")" ;
			m_LblAbility[5].SetCaption( _abilityStr+_abilityParam ) ;
			m_LblAbility[5].SetTextColor( cFormCommonTabHeroArmy.GetArmyRankColor(_abilityStr) ) ;
			// The texture is built only while tex is null, so a slot's texture is reused on later
			// clicks. Scaling comes after the captions because the captions need the raw values.
			// Attacks divide by 300 and defences by 100, so a defence of 50 gives 0.5. FillTexture
			// takes the values in the order ta, la, sa, td, ld, sd.
			if( m_AbilityTex[m_iSelArmyLeft].tex == null ) {
				_value[0] = _value[0]/300f ;
				_value[1] = _value[1]/100f ;
				_value[2] = _value[2]/300f ;
				_value[3] = _value[3]/100f ;
				_value[4] = _value[4]/300f ;
				_value[5] = _value[5]/100f ;
				m_AbilityTex[m_iSelArmyLeft].FillTexture( _value[4],_value[0],_value[2],_value[5],_value[1],_value[3] ) ;
			}
			m_PanAbility[0].m_GUIStyle.normal.background = m_AbilityTex[m_iSelArmyLeft].tex ;
		}
		else {
			// The candidate index is stored even for an empty slot, so OnInfoClick then finds the
			// empty slot and does nothing.
			m_iSelArmyRight = _armyType-2 ;
			if( _hero.m_iArmyTypeTemp[_armyType-2] > 0 ) {
				// Only a filled candidate moves the selection to the right. Clicking an empty one
				// leaves m_bIsSelLeft as it was.
				m_bIsSelLeft = false ;
				m_PanMask[_armyType].SetVisible( true ) ;
				// Tag 2 clears mask 3, and tag 3 clears mask 2.
				m_PanMask[_armyType==2?3:2].SetVisible( false ) ;
				m_LblArmyTitle[_armyType].SetTextColor( cGUIDesktop.g_GUIColor["90701012"] ) ;
				m_LblArmyTitle[_armyType==2?3:2].SetTextColor( cGUIDesktop.g_GUIColor["90701001"] ) ;
				m_LblUnitTitle.SetCaption( main.g_StringTable.GetString(_hero.m_iArmyTypeTemp[_armyType-2].ToString(),"army_name") ) ;
				_value[0] = (float)main.g_StringTable.GetInt(_hero.m_iArmyTypeTemp[_armyType-2].ToString(),"army_la") ;
				_value[1] = (float)main.g_StringTable.GetInt(_hero.m_iArmyTypeTemp[_armyType-2].ToString(),"army_ld") ;
				_value[2] = (float)main.g_StringTable.GetInt(_hero.m_iArmyTypeTemp[_armyType-2].ToString(),"army_sa") ;
				_value[3] = (float)main.g_StringTable.GetInt(_hero.m_iArmyTypeTemp[_armyType-2].ToString(),"army_sd") ;
				_value[4] = (float)main.g_StringTable.GetInt(_hero.m_iArmyTypeTemp[_armyType-2].ToString(),"army_ta") ;
				_value[5] = (float)main.g_StringTable.GetInt(_hero.m_iArmyTypeTemp[_armyType-2].ToString(),"army_td") ;
				_abilityStr = cFormCommonTabHeroArmy.GetArmyRankAtk((int)_value[0]) ;
				_abilityParam = "("+(_value[0]*0.01f).ToString("0.00")+")" ;
				m_LblAbility[0].SetCaption( _abilityStr+_abilityParam ) ;
				m_LblAbility[0].SetTextColor( cFormCommonTabHeroArmy.GetArmyRankColor(_abilityStr) ) ;
				_abilityStr = cFormCommonTabHeroArmy.GetArmyRankDef((int)_value[1]) ;
				_abilityParam = "("+(_value[1]*0.01f).ToString("0.00")+")" ;
				m_LblAbility[1].SetCaption( _abilityStr+_abilityParam ) ;
				m_LblAbility[1].SetTextColor( cFormCommonTabHeroArmy.GetArmyRankColor(_abilityStr) ) ;
				_abilityStr = cFormCommonTabHeroArmy.GetArmyRankDef((int)_value[5]) ;
				_abilityParam = "("+(_value[5]*0.01f).ToString("0.00")+")" ;
				m_LblAbility[2].SetCaption( _abilityStr+_abilityParam ) ;
				m_LblAbility[2].SetTextColor( cFormCommonTabHeroArmy.GetArmyRankColor(_abilityStr) ) ;
				_abilityStr = cFormCommonTabHeroArmy.GetArmyRankDef((int)_value[3]) ;
				_abilityParam = "("+(_value[3]*0.01f).ToString("0.00")+")" ;
				m_LblAbility[3].SetCaption( _abilityStr+_abilityParam ) ;
				m_LblAbility[3].SetTextColor( cFormCommonTabHeroArmy.GetArmyRankColor(_abilityStr) ) ;
				_abilityStr = cFormCommonTabHeroArmy.GetArmyRankAtk((int)_value[2]) ;
				_abilityParam = "("+(_value[2]*0.01f).ToString("0.00")+")" ;
				m_LblAbility[4].SetCaption( _abilityStr+_abilityParam ) ;
				m_LblAbility[4].SetTextColor( cFormCommonTabHeroArmy.GetArmyRankColor(_abilityStr) ) ;
				_abilityStr = cFormCommonTabHeroArmy.GetArmyRankAtk((int)_value[4]) ;
				_abilityParam = "("+(_value[4]*0.01f).ToString("0.00")+")" ;
				m_LblAbility[5].SetCaption( _abilityStr+_abilityParam ) ;
				m_LblAbility[5].SetTextColor( cFormCommonTabHeroArmy.GetArmyRankColor(_abilityStr) ) ;
				if( m_AbilityTex2[m_iSelArmyRight].tex == null ) {
					// The candidate side scales attack by 300, as the current side does. An
					// attack of 150 here gives 0.5, so the same value is drawn the same size on
					// both sides.
					_value[0] = _value[0]/300f ;
					_value[1] = _value[1]/100f ;
					_value[2] = _value[2]/300f ;
					_value[3] = _value[3]/100f ;
					_value[4] = _value[4]/300f ;
					_value[5] = _value[5]/100f ;
					m_AbilityTex2[m_iSelArmyRight].FillTexture( _value[4],_value[0],_value[2],_value[5],_value[1],_value[3] ) ;
				}
				m_PanAbility[1].m_GUIStyle.normal.background = m_AbilityTex2[m_iSelArmyRight].tex ;
				m_PanAbility[1].SetVisible( true ) ;
			}
			else {
				// An empty candidate hides the candidate texture panel and both candidate masks.
				m_PanAbility[1].SetVisible( false ) ;
				m_PanMask[2].SetVisible( false ) ;
				m_PanMask[3].SetVisible( false ) ;
			}
		}
	}

	/// <summary>
	/// Opens cFormArmyInfo for the selected army. That is the current army when m_bIsSelLeft is
	/// set; otherwise it is the selected candidate, and only if that candidate slot is filled.
	/// </summary>
	public virtual void OnInfoClick(  cGUIBase obj  )
	{
		cHero _hero = main.g_PlayerProp.GetHero(m_iHeroID) ;
		if( _hero == null )
			return ;
		if( m_bIsSelLeft || _hero.m_iArmyTypeTemp[m_iSelArmyRight] > 0 ) {
			if( main.g_DesktopGame ) {
				cGUIForm _form = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormArmyInfo)) ;
				if( _form != null ) {
					if( m_bIsSelLeft )
						(_form as cFormArmyInfo).SetArmy( _hero.m_iArmyType[m_iSelArmyLeft] ) ;
					else
						(_form as cFormArmyInfo).SetArmy( _hero.m_iArmyTypeTemp[m_iSelArmyRight] ) ;
					(_form as cFormArmyInfo).ShowToFront() ;
				}
			}
		}
	}

	/// <summary>
	/// Hides the form without resetting the ability textures.
	/// </summary>
	public virtual void OnCloseClick(  cGUIBase obj  )
	{
		Hide() ;
	}

	/// <summary>
	/// Replacing needs a filled first candidate slot. If m_iArmyTypeTemp[0] is 0 or less, a
	/// string-table message goes to cFormSysVIM instead. Otherwise a confirmation dialog names both
	/// candidates, and on confirm OnMultiUseReplace commits them.
	/// </summary>
	public virtual void OnReplaceClick(  cGUIBase obj  )
	{
		cHero _hero = main.g_PlayerProp.GetHero(m_iHeroID) ;
		if( _hero == null )
			return ;
		if( _hero.m_iArmyTypeTemp[0] <= 0 ) {
			string _arstring = main.g_StringTable.GetString("12723012","string_content") ;
			if( main.g_DesktopGame ) {
				cGUIForm _sysVim = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormSysVIM)) ;
				if( _sysVim != null )
					(_sysVim as cFormSysVIM).Parse( _arstring ) ;
			}
		}
		else {
			cFormMultiUse _form = (cFormMultiUse)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMultiUse)) ;
			if( _form != null ) {
				string _str = null ;
				_str = main.g_StringTable.GetMessage("armyinfo",6) ;
				// The template takes the two candidate names as {0} and {1}.
				_str = string.Format(_str,main.g_StringTable.GetString(_hero.m_iArmyTypeTemp[0].ToString(),"army_name"),main.g_StringTable.GetString(_hero.m_iArmyTypeTemp[1].ToString(),"army_name")) ;
				_form.SetContent( main.g_StringTable.GetMessage("multiuse",2), _str ) ;
				_form.m_OnSelected = OnMultiUseReplace ;
				_form.Popup() ;
			}
		}
	}

	/// <summary>
	/// Roll-end callback passed to StartRandom in SetHero; its argument is unused. It resets the
	/// textures and repeats IniHero's click order, candidate then current, so the final selection
	/// is the current army.
	/// </summary>
	public virtual  void  OnRandomEnd (   bool  @bool   ) {
		for( int ii=0;ii<2;ii++ ) {
			m_AbilityTex[ii].Reset() ;
			m_AbilityTex2[ii].Reset() ;
		}
		OnArmyClick( m_PanArmy[m_iSelArmyRight+2] ) ;
		OnArmyClick( m_PanArmy[m_iSelArmyLeft] ) ;
		UnityEngine.Debug.Log( "random end" ) ;
	}

	/// <summary>
	/// No pool's Update is called while the form is hidden, so rolls advance only while it is
	/// visible.
	/// </summary>
	public override void OnUpdate () 
	{
		base.OnUpdate () ;
		if( !IsVisible() )
			return ;
		if( m_RandomSystem11 != null )
			m_RandomSystem11.Update() ;
		if( m_RandomSystem12 != null )
			m_RandomSystem12.Update() ;
		if( m_RandomSystem13 != null )
			m_RandomSystem13.Update() ;
		if( m_RandomSystem14 != null )
			m_RandomSystem14.Update() ;
		if( m_RandomSystem15 != null )
			m_RandomSystem15.Update() ;
		if( m_RandomSystem21 != null )
			m_RandomSystem21.Update() ;
		if( m_RandomSystem22 != null )
			m_RandomSystem22.Update() ;
		if( m_RandomSystem23 != null )
			m_RandomSystem23.Update() ;
		if( m_RandomSystem24 != null )
			m_RandomSystem24.Update() ;
		if( m_RandomSystem25 != null )
			m_RandomSystem25.Update() ;
	}

	/// <summary>
	/// Button 0 sends "hero 11" with the hero ID and closes the form. Other buttons leave it open.
	/// </summary>
	public virtual void OnMultiUseReplace(  int btn  )
	{
		if( btn == 0 ) {
			TcpSocket.MudServerMgr.SInput.SendData( "hero 11 "+m_iHeroID.ToString() ) ;
			Hide() ;
		}
	}

	/// <summary>
	/// Resets all four ability textures before hiding, unlike OnCloseClick, which only hides.
	/// </summary>
	public virtual void OnClose(  cGUIBase obj  )
	{
		for( int ii=0;ii<2;ii++ ) {
			m_AbilityTex[ii].Reset() ;
			m_AbilityTex2[ii].Reset() ;
		}
		Hide() ;
	}

	/// <summary>
	/// Recomputes the refresh cost on every paint, using the same rule as IniHero and SetHero. When
	/// it differs from m_iRefreshNeed, for example after iRefreshArmyTimes goes from 2 to 3 and the
	/// cost from 10 to 15, SetHero redraws the form, restarts the rolls for filled candidates and
	/// stores the new cost.
	/// </summary>
	public override void OnPaint () 
	{
		base.OnPaint () ;
		if( !IsVisible() )
			return ;
		int _needSpend = main.g_PlayerProp.iRefreshArmyTimes*5 ;
		if( _needSpend > 20 )
			_needSpend = 20 ;
		if( m_iRefreshNeed != _needSpend )
			SetHero( m_pHero ) ;
	}
}
