/*
 * Shows the details of one achievement: its conditions on the left, win-count targets at the top
 * right, and a scrolling list of score rewards. OpenFormAchInfo must run before the form is shown,
 * because it stores the record and ID that SetAchInfo uses. OnShow first blanks the fixed slots,
 * then reads the achievement's keys from main.g_StringTable into three lists and paints captions,
 * colours and icons from them. OnNewComponent receives named components and places them into slot
 * arrays or template fields; the t_Base template row is cloned once per reward into the scroll
 * panel. Progress bitfields on the record decide completed, claimable and claimed states, and
 * clicking a reward row sends a text command to the server.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable()]
public class cFormAchievementInfo : cGUIForm
{
    
	//-----------------------------------------------------------------------------
	[Serializable()]
	public enum eConst
	{
		/// <summary>
		/// Caps how many condition keys are read; the left-side arrays have this length and are
		/// indexed by list position, so the condition list can never exceed it.
		/// </summary>
		emMaxInfo			= 10, // UI上最大表示多少列成就的内部条件值.
		/// <summary>
		/// Caps the win-count keys read and sizes the hero arrays; InitAchInfo clears these slots
		/// with a literal 4, which must stay equal to this value.
		/// </summary>
		emMaxWinTimesInfo	= 4,  // UI上本次最大表示多少列成就的内部条件值.
		/// <summary>
		/// Only limits how many reward keys are read; reward rows are built on demand, so no fixed
		/// array depends on this value.
		/// </summary>
		emMaxReward			= 10, // UI上最大表示多少个奖励.
	};
	//-----------------------------------------------------------------------------
	public int m_AchID; // 成就ID.

	// Left 成就处理.
	public cGUIPanel[] m_panelAchScore 		= new cGUIPanel[(int)eConst.emMaxInfo]; // 奖励的积分数值panel
	public cGUILabel[] m_labelAchRecord		= new cGUILabel[(int)eConst.emMaxInfo];    // 成就条件描述
	public cGUILabel[] m_labelAchInfo		= new cGUILabel[(int)eConst.emMaxInfo];    // 成就内容名字

	// 本次战胜几次的成就处理.
	public cGUIPanel[] m_heroIconBase		= new cGUIPanel[(int)eConst.emMaxWinTimesInfo]; // HeroBase的背景.
	public cGUIPanel[] m_HeroIcon			= new cGUIPanel[(int)eConst.emMaxWinTimesInfo];     // HeroIcon;
	public cGUIPanel[] m_heroScoreIcon		= new cGUIPanel[(int)eConst.emMaxWinTimesInfo];     // 奖励积分数值 背景.
	public cGUILabel[] m_labelheroATKTimes	= new cGUILabel[(int)eConst.emMaxWinTimesInfo];    // 已经战胜的次数.
	public cGUILabel[] m_labelHeroIconName	= new cGUILabel[(int)eConst.emMaxWinTimesInfo];    // HeroIcon名字;

	// 成就可以得到的积分奖励.
	public ArrayList   m_AchievementWinTimesList= new ArrayList(); // 本次最大战胜的次数是多少.
	public ArrayList   m_AchievementList		= new ArrayList(); // 左侧成就内容, 最大10条.
	public ArrayList   m_RewardList				= new ArrayList(); // 右侧成就得到的奖励, 最大10条.
	public cGUIScrollPanel m_SP					= null;     // ScrollPanel.

	// 成就达成情况 (Out Form).
	public cAchievenment m_AchieveData;		 // 成就内容.
	public cGUILabel m_labelProess;			 // 成就process内容.
	public cGUIPanel m_panelProessIcon;		 // 成就process内容 奖励牌子背景.
	public cGUIPanel m_panelTotalPointIcon;	 // 成就得到的奖励总分.
	/// <summary>
	/// Five heading labels, filled in OnReady from UIAchievement_0004 to UIAchievement_0008; their
	/// tags must be 0 to 4.
	/// </summary>
	public cGUILabel[] m_labelTitle	 		= new cGUILabel[5]; // 文字背景.

	// ScrollPanel (Base 1/左侧内容, 2/右侧内容, 3/文字内容, 4/右侧内容领取奖励).
	public cGUIPanel t_Base;				 // MouseClick接收处.
	public cGUIPanel t_PanelReward;			 // 每条记录 奖励点数记录.
	public cGUILabel t_LabelInfo;			 // 每条记录 记录内容.
	public cGUIPanel t_PanelMoneyIcon;		 // 每条记录 奖励物品ICON.
	public cGUIPanel t_PanelCheckIcon;		 // 每条记录 是否被领取.

	// 收集ScrollPanel的Donamic的Base.
	public UnityScript.Lang.Array m_Base			= new UnityScript.Lang.Array();			 // Base Panel.
	public UnityScript.Lang.Array m_PanelReward		= new UnityScript.Lang.Array();			 // panel_Reward.
	public UnityScript.Lang.Array m_LabelInfo		= new UnityScript.Lang.Array();			 // Label_Info.
	public UnityScript.Lang.Array m_PanelMoneyIcon	= new UnityScript.Lang.Array();			 // Money or Item Icon.
	public UnityScript.Lang.Array m_PanelCheckIcon	= new UnityScript.Lang.Array();			 // Check Icon.

	//-----------------------------------------------------------------------------
	public cFormAchievementInfo()
	{
		
	}	
	//-----------------------------------------------------------------------------
	public override void OnNewComponent(cGUIBase obj)
	{
		// Components are routed by m_ID; for arrayed IDs m_iTag is the slot index and must lie
		// inside that array (0-9 left side, 0-3 hero slots, 0-4 titles). Unknown IDs are ignored.
		switch( obj.m_ID )
		{
		case "BtnExit":
			cGUIButton btn = obj as cGUIButton;
			// The exit button returns to the common form through OnExitClick.
			btn.m_OnMouseClick = this.OnExitClick;
			break;
		case "labelTitle":
			m_labelTitle[obj.m_iTag]			= obj as cGUILabel;
			break;
		case "ProessLabel":
			m_labelProess						= obj as cGUILabel;
			break;
		case "proessIcon":
			m_panelProessIcon					= obj as cGUIPanel;
			break;
		case "TotalPointIcon":
			m_panelTotalPointIcon				= obj as cGUIPanel;
			break;
		case "panelScore":
			m_panelAchScore[obj.m_iTag]			= obj as cGUIPanel;
			break;
		case "labInfo":
			m_labelAchInfo[obj.m_iTag]			= obj as cGUILabel;
			break;
		case "labRecord":
			m_labelAchRecord[obj.m_iTag]		= obj as cGUILabel;
			break;
		case "heroIconBase":
			m_heroIconBase[obj.m_iTag]			= obj as cGUIPanel;
			break;
		case "HeroIcon":
			m_HeroIcon[obj.m_iTag]				= obj as cGUIPanel;
			break;
		case "heroScoreIcon":
			m_heroScoreIcon[obj.m_iTag]			= obj as cGUIPanel;
			break;
		case "heroATKTimes":
			m_labelheroATKTimes[obj.m_iTag]		= obj as cGUILabel;
			break;
		case "HeroIconName":
			m_labelHeroIconName[obj.m_iTag]		= obj as cGUILabel;
			break;
		case "scrollpanel":
			m_SP								= obj as cGUIScrollPanel;
			break;
		case "t_Base":
			t_Base								= obj as cGUIPanel;
			break;
		case "t_PanelReward":
			t_PanelReward						= obj as cGUIPanel;
			break;
		case "t_LabelInfo":
			t_LabelInfo							= obj as cGUILabel;
			break;
		case "t_PanelMoneyIcon":
			t_PanelMoneyIcon					= obj as cGUIPanel;
			break;
		case "t_PanelCheckIcon":
			t_PanelCheckIcon					= obj as cGUIPanel;
			break;
		}
	}
	//-----------------------------------------------------------------------------
	public override void OnLanguage()
	{

	}
	//-----------------------------------------------------------------------------
	public override void OnReady()
	{
		// OnLanguage is empty, so the heading captions are all set here.
		OnLanguage();
		m_labelTitle[0].SetCaption( main.g_StringTable.GetMessage( "UIAchievement_0004" ) );
		m_labelTitle[1].SetCaption( main.g_StringTable.GetMessage( "UIAchievement_0005" ) );
		m_labelTitle[2].SetCaption( main.g_StringTable.GetMessage( "UIAchievement_0006" ) );
		m_labelTitle[3].SetCaption( main.g_StringTable.GetMessage( "UIAchievement_0007" ) );
		m_labelTitle[4].SetCaption( main.g_StringTable.GetMessage( "UIAchievement_0008" ) );
	}
	//-----------------------------------------------------------------------------
	public override void OnShow()
	{
		// Order matters: InitAchInfo blanks every fixed slot first, so slots left unused by a
		// shorter achievement do not keep text from the achievement shown before.
		InitAchInfo();
		SetAchInfo();
	}
	//-----------------------------------------------------------------------------
	//-----------------------------------------------------------------------------
	public virtual void OnExitClick(cGUIBase obj)
	{
		// Switches the common form to its achievement tab before this form hides; the cast assumes
		// the desktop holds a cFormCommon.
		cFormCommon form = ((cGUIDesktop)main.g_DesktopGame).GetForm( (typeof(cFormCommon)) ) as cFormCommon;
		form.ShowTab( eFormCommonTab.eTabAchievement );
		base.Hide();
		return;
	}
	//-----------------------------------------------------------------------------
	public virtual void InitAchInfo()
	{
		int i;
		for( i=0; i<(int)eConst.emMaxInfo; ++i )
		{
			m_panelAchScore[i].SetCaption( string.Empty );
			m_panelAchScore[i].m_GUIStyle.normal.background = null;
			m_labelAchInfo[i].SetCaption( string.Empty );
			m_labelAchRecord[i].SetCaption( string.Empty );
		}

		m_labelProess.SetCaption( string.Empty );
		m_panelProessIcon.SetCaption( string.Empty );
		m_panelProessIcon.m_GUIStyle.normal.background = null;

		// Clears the name, icons, score and count on each hero slot; m_heroIconBase is not
		// touched.
		for( i=0; i<4; ++i )
		{
			m_labelHeroIconName[i].SetCaption(string.Empty);
			m_HeroIcon[i].m_GUIStyle.normal.background = null;
			m_heroScoreIcon[i].m_GUIStyle.normal.background = null;
			m_heroScoreIcon[i].SetCaption(string.Empty);
			m_labelheroATKTimes[i].SetCaption(string.Empty);
		}
	}
	//-----------------------------------------------------------------------------
	public virtual void OpenFormAchInfo(cAchievenment iAchieve)
	{
		// Must be called before the form is shown: SetAchInfo reads the record's bitfields and
		// uses the ID as the string-table section.
		m_AchieveData	= iAchieve;
		m_AchID			= iAchieve.m_iAchievementID;
		return;
	}
	//-----------------------------------------------------------------------------
	public virtual void SetAchInfo()
	{
		// SetUp lang.
		string strLang;
		string strFilename;
		int i;

		// New lists on every call, so showing the form again does not add entries on top of the
		// old ones.
		m_AchievementList		= new ArrayList();
		m_AchievementWinTimesList = new ArrayList();
		m_RewardList			= new ArrayList();

		/////////////////////////////////////////////////////////////////////////////////////////
		// 首先读取文件信息. 成就内容.
		/////////////////////////////////////////////////////////////////////////////////////////
		for( i=0; i<(int)eConst.emMaxInfo; ++i )
		{
			cAchievenmentInfo info	= new cAchievenmentInfo();
			// Keys are "mob{i}_rank_*" inside the section named by the achievement ID; for
			// example, ID 1200 with i=0 reads mob0_rank_id from section "1200".
			strLang	= "mob" + i + "_rank_id";
			info.m_iATKResID		= main.g_StringTable.GetInt( m_AchID.ToString(), strLang );

			strLang	= "mob" + i + "_rank_score";
			info.m_iCompleteScore	= main.g_StringTable.GetInt( m_AchID.ToString(), strLang );

			strLang	= "mob" + i + "_rank_res";
			info.m_iCompleteres		= main.g_StringTable.GetInt( m_AchID.ToString(), strLang );

			// Rows with an ID of 0 or less are skipped, so a row's list position can differ from
			// i; GetIsComplete is later called with the list position, not with i.
			if( info.m_iATKResID > 0 )
			{
				m_AchievementList.Add( info );
			}
		}

		/////////////////////////////////////////////////////////////////////////////////////////
		// 本次战胜几次的成就处理.
		/////////////////////////////////////////////////////////////////////////////////////////
		// mob0_win_id = "1",
		// mob0_win_time = "2",
		// mob0_win_score = "20",
		for( i=0; i<(int)eConst.emMaxWinTimesInfo; ++i )
		{
			cAchievenmentWinTimeInfo info = new cAchievenmentWinTimeInfo();
			strLang	= "mob" + i + "_win_id";
			info.m_iWinTimesID = main.g_StringTable.GetInt( m_AchID.ToString(), strLang );

			strLang	= "mob" + i + "_win_time";
			info.m_iWinMaxTimes= main.g_StringTable.GetInt( m_AchID.ToString(), strLang );

			strLang	= "mob" + i + "_win_score";
			info.m_iWinTimesScore= main.g_StringTable.GetInt( m_AchID.ToString(), strLang );

			// Same filtering as the condition rows: with gaps, a kept entry's list position
			// selects which 5-bit win counter it reads.
			if( info.m_iWinTimesID > 0 )
			{
				m_AchievementWinTimesList.Add( info );
			}
		}

		/////////////////////////////////////////////////////////////////////////////////////////
		// 回收条件.
		/////////////////////////////////////////////////////////////////////////////////////////
		for( i = 0; i < (int)eConst.emMaxReward; ++i )
		{
			cRewardInfo info	= new cRewardInfo();
			strFilename = "reward" + i + "_param";
			info.m_iRewardParam = main.g_StringTable.GetInt( m_AchID.ToString(), strFilename );

			strFilename = "reward" + i + "_score";
			info.m_iRewardScore = main.g_StringTable.GetInt( m_AchID.ToString(), strFilename );

			strFilename = "reward" + i + "_type";
			info.m_iRewardType	= main.g_StringTable.GetInt( m_AchID.ToString(), strFilename );
			// A reward is kept only when its score is positive; row order then follows list order,
			// and that index is what the server receives on click.
			if( info.m_iRewardScore > 0 )
			{
				m_RewardList.Add( info );
			}
		}

		/////////////////////////////////////////////////////////////////////////////////////////
		// 根据解析的成就内容更新UI.
		/////////////////////////////////////////////////////////////////////////////////////////
		// 成就获得的总积分.
		m_panelTotalPointIcon.SetCaption( m_AchieveData.m_iScore.ToString() );
		// The progress row is filled only when raid_score is positive; otherwise it stays blank
		// from InitAchInfo.
		int ProessScore = main.g_StringTable.GetInt( m_AchID.ToString(), "raid_score" );
		if ( ProessScore > 0 )
		{
			string strProess = null;
			strFilename	= null;
			// 成就process进度
			strProess = main.g_StringTable.GetMessage("UIAchievement_0003");
			// Only a progress rate of exactly 1 gets the completed colour and Icon015; any other
			// value gets Icon017 and the other colour.
			if( m_AchieveData.m_iProgressRate == 1 )
			{
				strFilename = "Assets/Resources/Interface/Texture/Icon015.tag";
				strProess = strProess + main.g_StringTable.GetMessage("UIAchProess_0001");
				m_labelProess.SetTextColor( cGUIDesktop.g_GUIColor["90701008"] );
				m_panelProessIcon.SetTextColor( cGUIDesktop.g_GUIColor["90701008"] );
			}
			else
			{
				strFilename = "Assets/Resources/Interface/Texture/Icon017.tag";
				strProess = strProess + main.g_StringTable.GetMessage("UIAchProess_0000");
				m_labelProess.SetTextColor( cGUIDesktop.g_GUIColor["90701003"] );
				m_panelProessIcon.SetTextColor( cGUIDesktop.g_GUIColor["90701003"] );
			}
			m_panelProessIcon.SetIcon( strFilename );
			m_panelProessIcon.SetCaption( ProessScore.ToString() );
			m_labelProess.SetCaption( strProess );
		}
		/////////////////////////////////////////////////////////////////////////////////////
		// (左侧参数) 获得积分记录.
		/////////////////////////////////////////////////////////////////////////////////////
		// mob0_rank_id = "22",
		// mob0_rank_score = "20",
		// mob0_rank_res = "1",
		for( i=0; i<m_AchievementList.Count; ++i )
		{
			cAchievenmentInfo iInfo;
			iInfo	= (cAchievenmentInfo)m_AchievementList[i];
			// The display name is looked up in the condition's own ID section under raid_mob_name.
			strLang	= main.g_StringTable.GetString(iInfo.m_iATKResID.ToString(), "raid_mob_name");

			int iIsComplete = GetIsComplete(i);
			if( iIsComplete == 1 )
			{
				m_labelAchInfo[i].SetTextColor( cGUIDesktop.g_GUIColor["90701008"] );
				m_panelAchScore[i].SetTextColor( cGUIDesktop.g_GUIColor["90701008"] );
				m_labelAchRecord[i].SetTextColor( cGUIDesktop.g_GUIColor["90701008"] );
				strFilename = "Assets/Resources/Interface/Texture/Icon015.tag";
				m_panelAchScore[i].SetIcon( strFilename );
			}
			else
			{
				m_labelAchInfo[i].SetTextColor( cGUIDesktop.g_GUIColor["90701003"] );
				m_panelAchScore[i].SetTextColor( cGUIDesktop.g_GUIColor["90701003"] );
				m_labelAchRecord[i].SetTextColor( cGUIDesktop.g_GUIColor["90701003"] );
				strFilename = "Assets/Resources/Interface/Texture/Icon017.tag";
				m_panelAchScore[i].SetIcon( strFilename );
			}

			m_labelAchInfo[i].SetCaption( strLang );
			m_panelAchScore[i].SetCaption( iInfo.m_iCompleteScore.ToString() );
			// The condition key is built by appending the number to "UIAchCond_000", so 1 becomes
			// UIAchCond_0001, while 10 would become UIAchCond_00010.
			strLang = "UIAchCond_000" + iInfo.m_iCompleteres;
			strLang = main.g_StringTable.GetMessage( strLang );
			m_labelAchRecord[i].SetCaption( strLang );
		}
		
		/////////////////////////////////////////////////////////////////////////////////////////
		// 右侧参数 设置.
		/////////////////////////////////////////////////////////////////////////////////////////
		// (右侧上部分 战胜几次获得积分显示) Setup achievement.
		for( i=0; i<m_AchievementWinTimesList.Count; ++i )
		{
			cAchievenmentWinTimeInfo iInfo;
			iInfo	= (cAchievenmentWinTimeInfo)m_AchievementWinTimesList[i];
			// The name and icon file come from the win ID's section; the icon name is appended to
			// the texture folder path.
			strLang	= main.g_StringTable.GetString(iInfo.m_iWinTimesID.ToString(), "raid_mob_name");
			m_labelHeroIconName[i].SetCaption( strLang );
			strLang	= main.g_StringTable.GetString(iInfo.m_iWinTimesID.ToString(), "ui_icon");
			strFilename = "Assets/Resources/Interface/Texture/" + strLang;
			m_HeroIcon[i].SetIcon( strFilename );

			int WinTimes = GetWinTimes(i);
			// Reaching or passing the target counts as done, e.g. 2 wins against a target of 2
			// gives Icon015; 1 against 2 gives Icon017.
			if( WinTimes >= iInfo.m_iWinMaxTimes )
			{
				strFilename = "Assets/Resources/Interface/Texture/Icon015.tag";
				m_heroScoreIcon[i].SetTextColor( cGUIDesktop.g_GUIColor["90701008"] );
			}
			else
			{
				strFilename = "Assets/Resources/Interface/Texture/Icon017.tag";
				m_heroScoreIcon[i].SetTextColor( cGUIDesktop.g_GUIColor["90701003"] );
			}
			m_heroScoreIcon[i].SetIcon( strFilename );
			m_heroScoreIcon[i].SetCaption( iInfo.m_iWinTimesScore.ToString() );

			// Shown as "wins/target", e.g. "1/2".
			strLang	= WinTimes + "/" + iInfo.m_iWinMaxTimes;
			m_labelheroATKTimes[i].SetCaption( strLang );
		}

		// 收集的Base删除.
		m_SP.m_ChildList.Clear();
		m_Base.Clear();
		m_PanelReward.Clear();
		m_LabelInfo.Clear();
		m_PanelMoneyIcon.Clear();
		m_PanelCheckIcon.Clear();
        // 新建右侧数据.
        for( i = 0; i < m_RewardList.Count; ++i )
		{
			cGUIPanel Cell;
			Cell = new cGUIPanel();
			Cell.m_GUIStyle	= new GUIStyle();

			// The copy takes the template's layout; rows then stack with a 3-pixel gap: with a
			// height of 40, row i sits at y = 3 + i*43, giving 3, 46, 89.
			t_Base.CopyTo(Cell);
			Cell.SetVisible(true);
            int x = 3;
            int y = (int)(3 + i * (Cell.m_Rect.height + 3));
            Cell.m_Rect.x = x;
            Cell.m_Rect.y = y;
			m_SP.m_ChildList.Add(Cell);
			m_Base.Add(Cell);

			// The row's tag is its reward index, which MouseRewardClick sends to the server.
			int iBaseChildCount = Cell.m_ChildList.Count;
			(m_Base[i] as cGUIPanel).m_iTag = i;
			(m_Base[i] as cGUIPanel).m_OnMouseClick = this.MouseRewardClick;
			// Children of the copy are found by ID and appended to the parallel arrays, then set
			// to ignore the mouse so that clicks reach the base row.
			for(int j = 0; j < iBaseChildCount; ++j)
			{
				string m_Id = (Cell.m_ChildList[j] as cGUIBase).m_ID;
				switch( m_Id )
				{
				case "t_PanelReward":
					m_PanelReward.Add(Cell.m_ChildList[j] as cGUIPanel);
					(m_PanelReward [i] as cGUIPanel).SetIgnoreMouse( true );
					break;
				case "t_LabelInfo":
					m_LabelInfo.Add(Cell.m_ChildList[j] as cGUILabel);
					(m_LabelInfo[i] as cGUILabel).SetIgnoreMouse( true );
					break;
				case "t_PanelMoneyIcon":
					m_PanelMoneyIcon.Add(Cell.m_ChildList[j] as cGUIPanel);
					(m_PanelMoneyIcon [i] as cGUIPanel).SetIgnoreMouse( true );
					break;
				case "t_PanelCheckIcon":
					m_PanelCheckIcon.Add(Cell.m_ChildList[j] as cGUIPanel);
					(m_PanelCheckIcon [i] as cGUIPanel).SetIgnoreMouse( true );
					break;
				}
			}
			// Called once after each row is added, inside the loop.
			m_SP.OnReady();
		}

		// 埋设值.
		for(i = 0; i < m_RewardList.Count; ++i)
		{
			// A reward unlocks when score/10 (integer division) reaches i+1: score 25 gives 2, so
			// rows 0 and 1 are unlocked and row 2 is locked. An unlocked row whose bit i in
			// m_iReceiveData is set counts as claimed (Btn099, Icon016); otherwise it is claimable
			// (Btn098, Icon015). The same test later sets the check mark only on claimed rows.
			cRewardInfo iInfo = (cRewardInfo)m_RewardList[i];
			strFilename = null;
			// 背景显示颜色.
			if( i + 1 > m_AchieveData.m_iScore / 10 )
			{
				strLang	= "Assets/Resources/Interface/Texture/Btn084.tag";
				strFilename = "Assets/Resources/Interface/Texture/Icon017.tag";
			}
			else if( ( m_AchieveData.m_iReceiveData >> (i & 31) & 1 ) != 0 )
			{
				strLang	= "Assets/Resources/Interface/Texture/Btn099.tag";
				strFilename = "Assets/Resources/Interface/Texture/Icon016.tag";
			}
			else
			{
				strLang	= "Assets/Resources/Interface/Texture/Btn098.tag";
				strFilename = "Assets/Resources/Interface/Texture/Icon015.tag";
			}

			(m_Base[i] as cGUIPanel).SetIcon( strLang );
			(m_PanelReward[i] as cGUIPanel).SetIcon( strFilename );
			// 积分显示.
			(m_PanelReward[i] as cGUIPanel).SetCaption( iInfo.m_iRewardScore.ToString() );

			// Reward条件.
			if( iInfo.m_iRewardType == (int)eItemSort.emTypeEquip  )
			{
				// For equipment, the parameter is an equipment ID: the caption comes from
				// equip_name and the colour from that item's quality. Any other type shows the raw
				// parameter number.
				strLang = main.g_StringTable.GetString(iInfo.m_iRewardParam.ToString(), "equip_name");
				cEquipItem Equip = new cEquipItem( iInfo.m_iRewardParam );
				(m_LabelInfo[i] as cGUILabel).SetTextColor( (cGUIDesktop.g_GUIColor)[(Equip.GetQualityColor())] );
			}
			else
			{
				(m_LabelInfo[i] as cGUILabel).SetTextColor( cGUIDesktop.g_GUIColor["90701008"] );
				strLang = iInfo.m_iRewardParam.ToString();
			}
			(m_LabelInfo[i] as cGUILabel).SetCaption( strLang );
			
			// Only money and diamond rewards get a currency icon; other types clear it.
			if( iInfo.m_iRewardType == (int)eItemSort.emTypeMoney )
			{
				strFilename = "Assets/Resources/Interface/Texture/In_icon002.tag";
				(m_PanelMoneyIcon[i] as cGUIPanel).SetIcon( strFilename );
			}
			else if( iInfo.m_iRewardType == (int)eItemSort.emTypeDiamond )
			{
				strFilename = "Assets/Resources/Interface/Texture/In_icon001.tag";
				(m_PanelMoneyIcon[i] as cGUIPanel).SetIcon( strFilename );
			}
			else
			{
				(m_PanelMoneyIcon[i] as cGUIPanel).SetIcon( null );
			}
			// Reward对钩.
			strFilename = "Assets/Resources/Interface/Texture/Add044.tag";
            // 1是否达成
            if ( i + 1 > m_AchieveData.m_iScore / 10 )
                (m_PanelCheckIcon[i] as cGUIPanel).SetIcon(null);
            // 2是否领取
            else if ( ( m_AchieveData.m_iReceiveData >> (i & 31) & 1 ) != 0 )
                (m_PanelCheckIcon[i] as cGUIPanel).SetIcon(strFilename);
            else
                (m_PanelCheckIcon[i] as cGUIPanel).SetIcon(null);
		}
	}

	//-----------------------------------------------------------------------------
	public virtual int GetWinTimes(int iIndex)
	{
		// m_iVictoryTimes packs 5 bits per slot, giving counts 0-31; slot i is at bits 5i to 5i+4.
		// For example, 67 (binary 10 00011) gives 3 for slot 0 and 2 for slot 1.
		int iData = m_AchieveData.m_iVictoryTimes;
		return ( ( iData >> ((iIndex) * 5))  & 31); // 5bit.
	}
	//-----------------------------------------------------------------------------
	public virtual  int GetIsComplete(int iIndex)
	{
		// Bit i of m_iRecord marks condition i as complete; the result is always 0 or 1.
		int iData = m_AchieveData.m_iRecord;
		return ( ( iData >> ((iIndex)))  & 1); // 1bit.
	}
	//-----------------------------------------------------------------------------
	public virtual void MouseRewardClick( cGUIBase obj )
	{
		string strLang = null;
		// Sends "achieve 2 {ID} {row}", e.g. "achieve 2 1200 3" for row 3. It is sent for any row
		// clicked, whatever its state, and this form does not refresh itself afterwards.
		strLang			= "achieve 2 " + m_AchID + " " + obj.m_iTag;
		TcpSocket.MudServerMgr.SInput.SendData(strLang);
	}
	//-----------------------------------------------------------------------------
}
