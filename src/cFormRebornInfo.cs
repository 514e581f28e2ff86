/// <summary>
/// Shows a hero's stats before and after a rebirth and sends the rebirth request on confirm.
/// SetHero fills four rows: three stats stored at 100 times their shown value, and a troop total
/// that goes down. OnEnsureReborn then sends "hero 5 &lt;id&gt;" for the hero last given to
/// SetHero.
/// </summary>
[System.Serializable]
public class cFormRebornInfo : cGUIForm
{
	public cGUIPanel	m_Title;
	public cGUIButton	m_Exit;
	public cGUILabel[]	m_RebornInfoTitle = new cGUILabel[4];
	public cGUILabel[]	m_RebornInfoOrigin = new cGUILabel[4];
	public cGUILabel[]	m_RebornInfoAfter = new cGUILabel[4];
	public cGUILabel[]	m_RebornInfoGrow = new cGUILabel[4];
	public cGUILayout	m_InfoLayout;
	public cGUIButton	m_Btn;

	public int m_iSelHeroID ;
	
	public override void OnNewComponent(cGUIBase obj)
	{
		switch ( obj.m_ID )
		{
		case "Title":
			m_Title = obj as cGUIPanel;
			break;
		case "Exit":	
			m_Exit = obj as cGUIButton;
			m_Exit.m_OnMouseClick = OnExitClick;
			break;
		case "RebornInfoTitle":
			m_RebornInfoTitle[obj.m_iTag] = obj as cGUILabel;
			break;
		case "RebornInfoOrigin":
			m_RebornInfoOrigin[obj.m_iTag] = obj as cGUILabel;
			break;
		case "RebornInfoAfter":
			m_RebornInfoAfter[obj.m_iTag] = obj as cGUILabel;
			break;
		case "RebornInfoGrow":
			m_RebornInfoGrow[obj.m_iTag] = obj as cGUILabel;
			break;
		case "InfoLayout":
			m_InfoLayout = obj as cGUILayout;
			break;
		case "Btn":
			m_Btn = obj as cGUIButton;
			m_Btn.m_OnMouseClick = OnEnsureReborn;
			break;
		}
	}

	public virtual void OnExitClick(cGUIBase obj)
	{
		Hide();
	}
	public virtual void OnEnsureReborn(cGUIBase obj)
	{
		// SetHero ignores IDs of zero or less, so this check fails only while no hero has been
		// selected yet. The form hides either way.
		if(m_iSelHeroID>0)
			TcpSocket.MudServerMgr.SInput.SendData("hero 5 " + m_iSelHeroID);
		
		Hide();
	}
	
	public override void OnReady ()
	{
		OnLanguage();
	}
	public override void OnLanguage ()
	{	
		m_Title.SetCaption(main.g_StringTable.GetMessage("UIRebornInfo_0000") );
		m_InfoLayout.ClearAll();
		m_InfoLayout.ParseMsg( main.g_StringTable.GetMessage("UIRebornInfo_0005") );

		for( int i=0 ; i<4 ; i++ )
		{
			m_RebornInfoOrigin[i].SetTextColor( cGUIDesktop.g_GUIColor["90701004"] );	// 淡黃色
			m_RebornInfoGrow[i].SetTextColor( cGUIDesktop.g_GUIColor["90701001"] );	// 淡黃色
			m_RebornInfoTitle[i].SetTextColor( cGUIDesktop.g_GUIColor["90701001"] );	// 淡黃色

			m_RebornInfoTitle[i].SetCaption(main.g_StringTable.GetMessage("UIRebornInfo_000" + (i+1) ));
		}

		m_RebornInfoAfter[0].SetTextColor( cGUIDesktop.g_GUIColor["90701012"] );	// 亮橙色
		m_RebornInfoAfter[1].SetTextColor( cGUIDesktop.g_GUIColor["90701012"] );	// 亮橙色
		m_RebornInfoAfter[2].SetTextColor( cGUIDesktop.g_GUIColor["90701012"] );	// 亮橙色
		m_RebornInfoAfter[3].SetTextColor( cGUIDesktop.g_GUIColor["90701005"] );	// 亮紅色

		m_Btn.SetCaption ( main.g_StringTable.GetMessage("UIRebornInfo_0006") ) ;
	}

	public override void OnShow ()
	{
	}
	
	public virtual void SetHero(int HeroID)
	{
		// Returns before changing m_iSelHeroID, so an invalid ID keeps the previous hero for the
		// confirm button.
		if( HeroID <= 0)
			return ;

		int iAddValue;
			
		m_iSelHeroID = HeroID;

		cHero pHero = main.g_PlayerProp.GetHero(m_iSelHeroID);

		//統
		{
		m_RebornInfoOrigin[0].SetCaption( (pHero.m_iLeaderShip/100).ToString() );
		// The stat after rebirth is the default plus the growth per rebirth times the next rebirth
		// count. For example, a default of 5000, 1 rebirth and growth 300 give 5000 + 2*300 =
		// 5600, shown as 56.
		iAddValue = pHero.m_iDefaultLeaderShip + (pHero.m_iReBirth + 1) * pHero.m_iGrowUpLeaderShip;
		m_RebornInfoAfter[0].SetCaption( (iAddValue/100).ToString() );

		// The gain is the difference of the two shown values after integer division by 100. A
		// current stat of 5300 shows 53, so the gain is +3.
		iAddValue = (iAddValue/100) - (pHero.m_iLeaderShip/100);
		m_RebornInfoGrow[0].SetCaption("(+" + iAddValue  + ")");
		}

		// 智
		{
		m_RebornInfoOrigin[1].SetCaption( (pHero.m_iTactics/100).ToString() );
		iAddValue = pHero.m_iDefaultTactics + (pHero.m_iReBirth + 1) * pHero.m_iGrowUpTactics;
		m_RebornInfoAfter[1].SetCaption( (iAddValue/100).ToString() );

		iAddValue = (iAddValue/100) - (pHero.m_iTactics/100);
		m_RebornInfoGrow[1].SetCaption("(+" + iAddValue  + ")");
		}

		// 政
		{
		m_RebornInfoOrigin[2].SetCaption( (pHero.m_iMagic/100).ToString() );
		iAddValue = pHero.m_iDefaultMagic + (pHero.m_iReBirth + 1) * pHero.m_iGrowUpMagic;
		m_RebornInfoAfter[2].SetCaption( (iAddValue/100).ToString() );

		iAddValue = (iAddValue/100) - (pHero.m_iMagic/100);
		m_RebornInfoGrow[2].SetCaption("(+" + iAddValue  + ")");
		}
		
		// 兵
		{
		m_RebornInfoOrigin[3].SetCaption(pHero.CalcTotalTroop(false).ToString());

		// The troop loss is growth per level for every level above 1. For example, level 20 with
		// growth 15 loses 19*15 = 285 from the current total.
		iAddValue = (pHero.m_iLevel - 1) * pHero.m_iGrowUpArmy;
		m_RebornInfoGrow[3].SetCaption("(-" + iAddValue  + ")");

		iAddValue = pHero.CalcTotalTroop(false) - iAddValue;
		m_RebornInfoAfter[3].SetCaption(iAddValue.ToString());
		}
	}
}
