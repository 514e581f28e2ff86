/*
 * Runs a tab that pairs two heroes: side 1's special ability is spent to raise the ability of the
 * hero on side 0, at a cost ratio the player picks. OnNewComponent binds the widgets. OnReady sets
 * fixed captions, and OnShow resets the tab. Each hero pick goes through SetHeroCard, which
 * refreshes the message, the expected gain and the button. OnBtnClick asks for confirmation, then
 * EnsureIntensify sends the server command and starts a staged animation that OnUpdate drives
 * frame by frame. GetSuccessSP records the server's result in m_iFlagSuccess, which the later
 * stages read. State shared by these methods: m_Hero, m_iMode, the stage number and the timers.
 */
using System;
using UnityEngine;

[System.Serializable]
public class cFormCommonTabIntensify : cFormCommonTab
{
	//cGUILabel
	public cGUILabel[] m_IntensifyTitle = new cGUILabel[2];//TITLE
	public cGUIHeroCard[] m_IntensifyHeroCard = new cGUIHeroCard[2];//HERO_CARD
	public cGUILabel[] m_IntensifySPTitle = new cGUILabel[2];//KNOWS_ABILITY_NAME_LAYOUT
	public cGUILabel[] m_IntensifySPLabel = new cGUILabel[2];//KNOWS_ABILITY_NAME
	public cGUIProgressBar[] m_IntensifyExp = new cGUIProgressBar[2];//EXP
	public cGUILabel[] m_IntensifyExpLabel = new cGUILabel[2];//EXP_LABEL
	public cGUILabel[] m_IntensifyTip = new cGUILabel[2];//TIP
	public cGUIPanel[] m_IntensifyExpBox = new cGUIPanel[2];//EXP_BOX
	public cGUILayout m_Layout;
	public cGUILabel m_Orientation;//ORIENTATION
	public cGUILabel m_CheckBoxLayout;//CHECK_BOX_LAYOUT
	public cGUIPanel m_CrystalPanel;//CRYSTAL_PANEL
	public cGUILabel m_CrystalTitle;//CRYSTAL_TITLE
	public cGUILabel m_CrystalSpend;//CRYSTAL_SPEND
	public cGUIButton m_Btn;//BTN
	public cGUILabel m_OrientationLabel;//ORIENTATION_LABEL
	public cGUIPanel m_CrystalIcon;//CRYSTAL_ICON
	public cGUIPanel m_ChoosePanel;//CHOOSE_PANEL
	public cHero[] m_Hero = new cHero[2];
	/// <summary>
	/// Stage number read by OnUpdate. 0 is idle, EnsureIntensify sets 1, stages 2 to 6 each have a
	/// handler, and 7 has none, so the sequence stops there.
	/// </summary>
	public int m_ShowAnimationStage;
	/// <summary>
	/// Drives the card-flight stage on its own flag and timer, so it can keep running after
	/// m_ShowAnimationStage has moved on to 2 or later.
	/// </summary>
	public bool m_OriginalAnomation;
	public float m_fOriginalTimer;
	public float m_fTOriginalTimeAnimation;
	
	public float m_fTimeAnimation = 1f;
	public float m_ShowAnimationStageOneTime = 0.8f;
	public float m_ShowAnimationStageTwoTime = 0.2f;
	public float m_ShowAnimationStageThreeTime = 0.2f;
	public float m_ShowAnimationStageFourTime = 0.2f;
	public float m_ShowAnimationStageFiveTime = 0.2f;
	public float m_ShowAnimationStageSixTime = 0.8f;
	public float m_fTimer;
	public cGUIHeroCard m_AnimationHeroCard;//ANIMATIONR_HERO_CARD
	/// <summary>
	/// 0 while the reply is pending, 1 on success, 2 for the other result passed to GetSuccessSP.
	/// </summary>
	public int m_iFlagSuccess;
	public cGUIPanel[] m_SuccessPanel = new cGUIPanel[2];//SUCCESS_CIRCLE_PANEL
	public cGUIButton[] m_Direction = new cGUIButton[2];
	/// <summary>
	/// Index into m_sRatio and the suffix of the mode message keys. It is sent to the server
	/// one-based, as m_iMode+1.
	/// </summary>
	public int m_iMode;
	public string[] m_sRatio = new string[]{"1","1.5","3","5"};
	public cGUIPanel[] m_AnimationRange = new cGUIPanel[2];
	
	public override void OnNewComponent(cGUIBase obj)
	{
		// m_iTag selects slot 0 or 1 in the paired arrays, so a tagged widget must carry a tag
		// below 2. Click handlers are attached here as each widget is created.
		string strID = obj.m_ID;
		
		if ( strID == "IntensifyTitle")
			m_IntensifyTitle[obj.m_iTag] = obj as cGUILabel;
		else if( strID == "IntensifyHeroCard" )
		{
			m_IntensifyHeroCard[obj.m_iTag] = obj as cGUIHeroCard;
			m_IntensifyHeroCard[obj.m_iTag].m_OnMouseClick = OnHeroCardClick;
		}
		else if ( strID == "IntensifySPTitle")
			m_IntensifySPTitle[obj.m_iTag] = obj as cGUILabel;	
		else if ( strID == "IntensifySPLabel")
			m_IntensifySPLabel[obj.m_iTag] = obj as cGUILabel;
		else if ( strID == "IntensifyExp")
			m_IntensifyExp[obj.m_iTag] = obj as cGUIProgressBar;
		else if ( strID == "IntensifyExpLabel")
			m_IntensifyExpLabel[obj.m_iTag] = obj as cGUILabel;			
		else if( strID == "Layout" )
			m_Layout = obj as cGUILayout;
		else if ( strID == "Orientation")
			m_Orientation = obj as cGUILabel;
		else if ( strID == "OrientationLabel")
			m_OrientationLabel = obj as cGUILabel;
		else if ( strID == "CheckBoxLayout")
			m_CheckBoxLayout = obj as cGUILabel;
		else if ( strID == "CrystalPanel")
			m_CrystalPanel = obj as cGUIPanel;
		else if ( strID == "CrystalTitle")
			m_CrystalTitle = obj as cGUILabel;
		else if ( strID == "CrystalSpend")
			m_CrystalSpend = obj as cGUILabel;
		else if ( strID == "Btn")
		{
			m_Btn = obj as cGUIButton;
			m_Btn.m_OnMouseClick = OnBtnClick;
		}
		else if ( strID == "CrystalIcon")
			m_CrystalIcon = obj as cGUIPanel;
		else if ( strID == "IntensifyTip" )
		{
			m_IntensifyTip[obj.m_iTag] = obj as cGUILabel;
			m_IntensifyTip[obj.m_iTag].SetIgnoreMouse(true);
		}
		else if ( strID == "IntensifyExpBox")
			m_IntensifyExpBox[obj.m_iTag] = obj as cGUIPanel;
		else if ( strID == "AnimationHeroCard")
			m_AnimationHeroCard = obj as cGUIHeroCard;
		else if( strID == "SuccessPanel" )
		{
			m_SuccessPanel[obj.m_iTag] = obj as cGUIPanel;
			m_SuccessPanel[obj.m_iTag].SetIgnoreMouse(true);
		}
		else if (strID == "Direction")
		{
			m_Direction[obj.m_iTag] = obj as cGUIButton;
			m_Direction[obj.m_iTag].m_OnMouseClick = OnDirectionClick;
		}
		else if (strID == "AnimateRange")
			m_AnimationRange[obj.m_iTag] = obj as cGUIPanel;
		else if (strID == "ChoosePanel")
			m_ChoosePanel = obj as cGUIPanel;

	}

	/// <summary>
	/// Refreshes the layout text, the gain and the cost widgets for the current mode. Mode 0 builds
	/// the same key the else branch would ("..._00"+0 gives "..._000"), so the branches differ only
	/// in the icon path.
	/// </summary>
	public virtual void ShowMode()
	{
		string sIcon =null;
		ShowLayout();
		ShowOrientationLabel();
		if(m_iMode == 0)
		{
			sIcon = "Assets/Resources/Interface/Texture/In_icon002";
			m_CrystalIcon.SetIcon(sIcon);
			m_CrystalSpend.SetCaption(main.g_StringTable.GetMessage("UIIntensifyModeSpend_000"));
			m_CheckBoxLayout.SetCaption(main.g_StringTable.GetMessage("UIIntensifyMode_000"));
		}
		else 
		{
			sIcon = "Assets/Resources/Interface/Texture/In_icon001";
			m_CrystalIcon.SetIcon(sIcon);
			m_CrystalSpend.SetCaption(main.g_StringTable.GetMessage("UIIntensifyModeSpend_00"+m_iMode));
			m_CheckBoxLayout.SetCaption(main.g_StringTable.GetMessage("UIIntensifyMode_00"+m_iMode));
		}
	}
	public virtual void ShowLayout()
	{
		// The pairing message only appears when both sides hold different heroes. Otherwise the
		// layout shows a prompt.
		if( m_Hero[0] != null && m_Hero[1] != null && m_Hero[0].m_iID != m_Hero[1].m_iID)
		{
			string sMsg = main.g_StringTable.GetMessage("UIIntensifyInfo_00"+m_iMode);
			sMsg = sMsg.Replace("<HERO_0>", main.g_StringTable.GetString(m_Hero[0].m_iID.ToString(),"hero_name"));
			sMsg = sMsg.Replace("<HERO_1>", main.g_StringTable.GetString(m_Hero[1].m_iID.ToString(),"hero_name"));
			// The <SP> placeholder gets side 0's ability name and level, for example "name Lv. 4".
			sMsg = sMsg.Replace("<SP>", main.g_StringTable.GetString(m_Hero[0].m_iStunt.ToString(),"hero_sp_name") + " Lv. "+ m_Hero[0].m_iStuntLevel);
			sMsg = sMsg.Replace("<RATIO>", m_sRatio[m_iMode]);
			m_Layout.ClearAll();
			m_Layout.ParseMsg(sMsg);
		}
		else
		{
			m_Layout.ClearAll();
			m_Layout.ParseMsg(main.g_StringTable.GetMessage("UIIntensify_003"));
		}
	}
	
	/// <summary>
	/// Shows both arrows, then hides the left one at mode 0 and the right one at the highest mode.
	/// The highest mode is one less than the "sp_train_gold" value stored under the key 13301000
	/// plus the VIP level (VIP 3 reads key 13301003; a value of 3 caps m_iMode at 2).
	/// </summary>
	public virtual void ShowDirection()
	{
		m_Direction[1].Show();
		m_Direction[0].Show();
		if(m_iMode <=0)
			m_Direction[0].Hide();
		if (m_iMode >=  main.g_StringTable.GetInt((main.g_PlayerProp.iVIPLevel + 13301000).ToString(),"sp_train_gold")-1 )
            m_Direction[1].Hide();
	}
	public virtual void OnDirectionClick(cGUIBase obj)
	{
		int iID = obj.m_iTag;
		
		// Each arrow steps the mode by one and clamps it to the range used by ShowDirection, then
		// redraws the arrows and the mode widgets.
		if (iID == 0)//left
		{
			if(m_iMode <=0)
				m_iMode = 0;
			else
				m_iMode--;
			
            ShowDirection();
			ShowMode();
		}			
		else if (iID == 1)//right
		{
			if (m_iMode >=  main.g_StringTable.GetInt((main.g_PlayerProp.iVIPLevel + 13301000).ToString(),"sp_train_gold")-1 )
				m_iMode = main.g_StringTable.GetInt((main.g_PlayerProp.iVIPLevel + 13301000).ToString(),"sp_train_gold")-1;
			else
				m_iMode++;
			
            ShowDirection();
			ShowMode();
		}
			
	}
	public override void OnReady()
	{
		m_IntensifyTitle[0].SetCaption(main.g_StringTable.GetMessage("UIIntensify_000"));
		m_IntensifyTitle[1].SetCaption(main.g_StringTable.GetMessage("UIIntensify_001"));
		m_IntensifySPTitle[0].SetCaption(main.g_StringTable.GetMessage("UIIntensify_002"));
		m_IntensifySPTitle[1].SetCaption(main.g_StringTable.GetMessage("UIIntensify_002"));
		// Both ability title labels stay hidden. The spend caption "10000" is only a default until
		// ShowMode replaces it.
		m_IntensifySPTitle[0].Hide();
		m_IntensifySPTitle[1].Hide();
		m_IntensifyTip[0].SetCaption(main.g_StringTable.GetMessage("UIIntensify_008"));
		m_IntensifyTip[1].SetCaption(main.g_StringTable.GetMessage("UIIntensify_008"));
		m_Orientation.SetCaption(main.g_StringTable.GetMessage("UIIntensify_004"));
		m_CrystalTitle.SetCaption(main.g_StringTable.GetMessage("UIIntensify_006"));
		m_Btn.SetCaption(main.g_StringTable.GetMessage("UIIntensify_007"));
		string sIcon = "Assets/Resources/Interface/Texture/In_icon002"; 
		m_CrystalIcon.SetIcon(sIcon);
		m_CrystalSpend.SetCaption("10000");
		m_CrystalPanel.Hide();
		m_ChoosePanel.Hide();
		sIcon = "Assets/Resources/Interface/Texture/Base_ small002";
		m_SuccessPanel[0].SetIcon(sIcon);
		m_AnimationHeroCard.Hide();
	}
	/// <summary>
	/// Clears any animation left from an earlier visit before the UI is rebuilt, so stale stage or
	/// timer values cannot resume.
	/// </summary>
	public override void OnShow( cFormCommon pFormCommon )
	{
		//Animation
		m_AnimationHeroCard.Hide();
		m_OriginalAnomation = false;
		m_ShowAnimationStage = 0;
		//Animation	
		
		Debug.Log("On Intensify Show!");
        
		InitialUI();
		
		ShowMode();

		ShowDirection();
			
		cFormStuntOperation pFormStuntOperation = main.g_DesktopGame.GetForm(typeof(cFormStuntOperation)) as cFormStuntOperation;
		// Puts the hero selection form into operation 0 so it starts from a known state when this
		// tab opens.
		pFormStuntOperation.SetOperation(0);
			
		m_fTimer = 0;
		m_fOriginalTimer = 0;
		m_iFlagSuccess = 0;
		m_fTOriginalTimeAnimation = m_ShowAnimationStageOneTime;
		// Registers the three sibling tabs on the hosting form and marks this one as current.
		pFormCommon.AddTab( eFormCommonTab.eTabExpedition );
		pFormCommon.AddTab( eFormCommonTab.eTabIntensify );
		pFormCommon.AddTab( eFormCommonTab.eTabImpart );
		pFormCommon.SetCurrentTab( eFormCommonTab.eTabIntensify );
	}
	/// <summary>
	/// Resets both sides by passing hero id 0. When GetHero finds no hero for it, the null branch
	/// blanks that side. The button stays disabled until SetHeroCard sees a valid pair.
	/// </summary>
	public virtual void InitialUI()
	{
		m_OrientationLabel.SetCaption("0");
		m_Btn.m_bEnabled = false;
		m_CrystalPanel.Hide();
		m_ChoosePanel.Hide();
		m_SuccessPanel[0].Hide();
		m_SuccessPanel[1].Hide();
		ShowHeroCard(0, 0);
		ShowHeroCard(0, 1);		
	}
	/// <summary>
	/// Fills one side from the player's hero, or blanks it when the lookup returns null.
	/// m_Hero[side] is updated here, and the other methods test it when they check for a pair.
	/// </summary>
	public virtual void ShowHeroCard( int hero_ID, int side )
	{
		cHero hero = main.g_PlayerProp.GetHero(hero_ID);
		if( hero != null )
		{
			m_Hero[side] = hero;
			m_IntensifyHeroCard[side].SetHero( hero );
			if(hero.m_iStunt == 0)
			{
				m_IntensifySPLabel[side].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
				m_IntensifySPLabel[side].SetCaption(main.g_StringTable.GetMessage("UIIntensify_009"));
			}
			// The ability rank (1 to 3) picks the label colour. Other ranks leave whatever colour
			// was set before.
			int iSkillRank = main.g_StringTable.GetInt(hero.m_iStunt.ToString(),"sp_skill_rank");
			switch(iSkillRank)
			{
			case 1:
					m_IntensifySPLabel[side].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
					break;
			case 2:
					m_IntensifySPLabel[side].SetTextColor(cGUIDesktop.g_GUIColor["90701011"]);
					break;
			case 3:
					m_IntensifySPLabel[side].SetTextColor(cGUIDesktop.g_GUIColor["90701012"]);
					break;
			}
			m_IntensifySPLabel[side].SetCaption( main.g_StringTable.GetString(hero.m_iStunt.ToString(),"hero_sp_name") );
			m_IntensifySPLabel[side].Show();
			
			float fCurExp = hero.m_iStuntExp;
			string sLevel = hero.m_iStuntLevel <10? "0" : string.Empty;
			// Builds the key for the experience needed at the current level. It is "1590", then
			// the rank, then "0", then the level padded to two digits. Rank 2 at level 7 gives
			// "15902007", and at level 12 it gives "15902012".
			float fDivisor = main.g_StringTable.GetInt(("1590"+iSkillRank+"0"+sLevel+hero.m_iStuntLevel), "herp_sp_exp");
			Debug.Log("divisor is "+fDivisor);
			// Divides as floats and caps the result at 1. Experience 150 with a divisor of 200
			// gives 0.75, shown as 75 %. A zero divisor yields infinity or NaN, neither of which
			// is below 1, so the bar shows full.
			float fPercent = (fCurExp/fDivisor <1) ? fCurExp/fDivisor : 1;
			int xiPercent =(int)(fPercent * 100);
			m_IntensifyExp[side].SetPercent( fPercent );
			m_IntensifyExp[side].Show();
			m_IntensifyExpLabel[side].SetCaption( "Lv." + hero.m_iStuntLevel + "  "+xiPercent.ToString()+" %");
			m_IntensifyExpLabel[side].Show();
						
			m_IntensifyTip[side].Hide();
			m_IntensifyExpBox[side].Show();
		}
		else if( hero == null )
		{
			m_Hero[side] = null;
			m_IntensifyHeroCard[side].SetHero(null);
			m_IntensifySPLabel[side].Hide();
			m_IntensifyExp[side].Hide();
			m_IntensifyExpLabel[side].Hide();
			m_IntensifyTip[side].Show();
			m_IntensifyExpBox[side].Hide();
		}
	}
	/// <summary>
	/// Shows the experience side 1 would contribute. It reads the experience table one level below
	/// side 1's current level, then multiplies by 0.2, by (1 + rank) and by the mode ratio.
	/// </summary>
	public virtual void ShowOrientationLabel()
	{
		if(m_Hero[0] != null && m_Hero[1] != null && m_Hero[0].m_iID != m_Hero[1].m_iID )
		{
			string sLevel = (m_Hero[1].m_iStuntLevel -1 )<10 ?"0":string.Empty;
			int iSkillRank = main.g_StringTable.GetInt(m_Hero[1].m_iStunt.ToString(),"sp_skill_rank");
			// Example: rank 2 at level 5 reads key "15902004". A stored value of 100 at ratio
			// "1.5" gives 100*0.2*3*1.5 = 90. The ratio is parsed with the invariant culture so
			// the "." is read the same in every locale.
			float fExp = main.g_StringTable.GetInt(("1590"+iSkillRank+"0"+sLevel+(m_Hero[1].m_iStuntLevel -1).ToString()), "herp_sp_exp")
										* 0.2f * (1+iSkillRank) * float.Parse(m_sRatio[m_iMode], System.Globalization.CultureInfo.InvariantCulture);
			int iExp = (int)fExp;
			m_OrientationLabel.SetCaption(iExp.ToString());
		}
		else
			m_OrientationLabel.SetCaption("0");
	}
	/// <summary>
	/// Entry point for a hero pick. Both branches refresh the text and the gain. Only a pair of
	/// different heroes shows the cost and choice panels and enables the button.
	/// </summary>
	public virtual void SetHeroCard( int hero_ID, int side )
	{
		ShowHeroCard(hero_ID, side);
		if(m_Hero[0] != null && m_Hero[1] != null && m_Hero[0].m_iID != m_Hero[1].m_iID)
		{
			ShowLayout();
			ShowOrientationLabel();
			m_CrystalPanel.Show();
			m_ChoosePanel.Show();
			m_Btn.m_bEnabled = true;
		}
		else
		{
			ShowLayout();
			ShowOrientationLabel();
			m_CrystalPanel.Hide();
			m_ChoosePanel.Hide();
			m_Btn.m_bEnabled = false;
		}
	}

	
	/// <summary>
	/// Opens the selection form for the clicked side. (tag+1)%2 is the opposite side. Existing hero
	/// ids are passed along, with -1 for an empty side.
	/// </summary>
	public virtual void OnHeroCardClick( cGUIBase obj )
	{
		cFormStuntOperation pFormStunttOperation = main.g_DesktopGame.GetForm(typeof(cFormStuntOperation)) as cFormStuntOperation;
		pFormStunttOperation.SetOperation(0, obj.m_iTag, 0);
		if(m_Hero[obj.m_iTag] != null)
			if(m_Hero[(obj.m_iTag+1)%2] != null)
				pFormStunttOperation.SelHero(m_Hero[obj.m_iTag].m_iID,m_Hero[(obj.m_iTag+1)%2].m_iID);
			else
				pFormStunttOperation.SelHero(m_Hero[obj.m_iTag].m_iID,-1);
		else
			if(m_Hero[(obj.m_iTag+1)%2] != null)
				pFormStunttOperation.InitSelHero(m_Hero[(obj.m_iTag+1)%2].m_iID);
			else
				pFormStunttOperation.InitSelHero(-1);
		pFormStunttOperation.ShowToFront();		
	}
	
	public virtual void OnBtnClick(cGUIBase obj)
	{
		// Only mode 0 compares crystals here, using the number parsed from its spend message. When
		// the player has too few, AskLevy is called and nothing else happens.
		if(m_iMode ==0)
		{
			string sCrystal = main.g_StringTable.GetMessage("UIIntensifyModeSpend_000");
			int iNeedCrystal = UnityScript.Lang.UnityBuiltins.parseInt(sCrystal);
			int iCurCrystal = main.g_PlayerProp.iResCrystal;
			if(iCurCrystal < iNeedCrystal)
			{
				main.g_PlayerProp.AskLevy();
				return;
			}
		}
		if( m_Hero[0] != null && m_Hero[1] != null )
		{	
			//popup cFormMultiuse
			cGUIForm form = main.g_DesktopGame.GetForm(typeof(cFormMultiUse));
			if( form != null )
			{
				string sMsg = main.g_StringTable.GetMessage("UIIntensify_014");
				sMsg = sMsg.Replace("<HERO_0>", main.g_StringTable.GetString(m_Hero[0].m_iID.ToString(),"hero_name"));
				sMsg = sMsg.Replace("<HERO_1>", main.g_StringTable.GetString(m_Hero[1].m_iID.ToString(),"hero_name"));
				//color
				int iQuality = main.g_StringTable.GetInt(m_Hero[1].m_iStunt.ToString(),"sp_skill_rank");
                // The rank selects a colour tag in front of the ability name. A rank outside 1 to
                // 3 leaves "<SP>" unreplaced in the message.
                if (iQuality == 1)
					sMsg = sMsg.Replace("<SP>", "<color:90701001>" + main.g_StringTable.GetString(m_Hero[1].m_iStunt.ToString(),"hero_sp_name"));
                else if ( iQuality ==2)
					sMsg = sMsg.Replace("<SP>", "<color:90701011>" + main.g_StringTable.GetString(m_Hero[1].m_iStunt.ToString(),"hero_sp_name"));
				else if (iQuality ==3)
					sMsg = sMsg.Replace("<SP>", "<color:90701012>" + main.g_StringTable.GetString(m_Hero[1].m_iStunt.ToString(),"hero_sp_name"));
					
				(form as cFormMultiUse).m_OnSelected = EnsureIntensify;
				(form as cFormMultiUse).SetContent(main.g_StringTable.GetMessage("UIIntensify_015"), sMsg);
				(form as cFormMultiUse).Popup();
			}			
		}	
	}
	
	/// <summary>
	/// Confirmation callback from the popup. Only choice 0 with both sides filled proceeds.
	/// </summary>
	public virtual void EnsureIntensify(int index)
	{		
		if(index == 0 && m_Hero[0] != null && m_Hero[1] != null)
		{
			// Server command argument order: side 1's hero id, then side 0's hero id, then the
			// one-based mode.
			TcpSocket.MudServerMgr.SInput.SendData("hero 22 " + m_Hero[1].m_iID +" "+ m_Hero[0].m_iID +" " + (m_iMode+1));
			// Clones side 1's card into the animation card. The animation card is then shifted by
			// the AnimationRange[1] offset, the same origin AnimationStageOne uses when it
			// positions it.
			m_IntensifyHeroCard[1].CopyTo(m_AnimationHeroCard);
			m_AnimationHeroCard.m_Rect.x = m_AnimationHeroCard.m_Rect.x + m_AnimationRange[1].m_Rect.x;
			m_AnimationHeroCard.m_Rect.y = m_AnimationHeroCard.m_Rect.y + m_AnimationRange[1].m_Rect.y;
			m_AnimationHeroCard.Show();
			m_OriginalAnomation = true;
			// Starts the sequence. The flag runs stage one, and stage value 1 lets stage one hand
			// over to stage 2. m_iFlagSuccess is cleared so stages 4 to 6 wait for the new reply.
			m_ShowAnimationStage = 1;
			m_iFlagSuccess = 0;
		}
	}
	
	/// <summary>
	/// Result handler. On 1 it reloads side 0's hero so the new experience shows, empties side 1
	/// and disables the button. On 2 it only records the flag.
	/// </summary>
	public virtual void GetSuccessSP(int success)
	{
		if(success == 1)
		{
			m_iFlagSuccess = success;
			ShowHeroCard(m_Hero[0].m_iID,0);
			ShowHeroCard(0, 1);	
			m_Layout.ClearAll();
			m_CrystalPanel.Hide();
			m_ChoosePanel.Hide();
			m_Btn.m_bEnabled = false;
			m_OrientationLabel.SetCaption("0");
		}
		else if( success == 2)
		{
			m_iFlagSuccess = success;
			Debug.Log("dont ask me,  ask edit");
		}
	}
	public virtual void OnMultiUseEnsure( int index)
	{}

	/// <summary>
	/// Card flight. fstart runs from 0 to 1 over m_fTOriginalTimeAnimation. The card turns from
	/// 1080 degrees (three turns) to 0, shrinks from 1.01 toward 0.01, and slides left by the gap
	/// between the two range panels.
	/// </summary>
	public virtual void AnimationStageOne()
	{
		// At the end the card's rotation, scale and alpha are restored and it is hidden, so a
		// later CopyTo starts from a neutral card.
		if(m_fOriginalTimer >= m_fTOriginalTimeAnimation)
		{
			m_AnimationHeroCard.m_fRotate = 0;
			m_AnimationHeroCard.m_v2Scale = Vector2.one;
			m_AnimationHeroCard.m_fAlpha = 1;
			m_AnimationHeroCard.Hide();
			m_fOriginalTimer = 0;
			m_fTOriginalTimeAnimation = m_ShowAnimationStageOneTime;
			m_OriginalAnomation = false;
			return;
		}
		else
		{
			// fstart is taken before the timer advances, so the first frame draws the start pose.
			// Dividing deltaTime by timeScale keeps the timing in real seconds whatever the time
			// scale.
			float fstart = m_fOriginalTimer/m_fTOriginalTimeAnimation;
			m_fOriginalTimer += Time.deltaTime / Time.timeScale;
			
			int iDistance = (int)(m_AnimationRange[1].m_Rect.x - m_AnimationRange[0].m_Rect.x);
			float s = 0.01f+(1-fstart);
			float rotate = 1080-fstart*1080;
			
			m_AnimationHeroCard.m_fRotate = rotate;
			m_AnimationHeroCard.m_Rect.x = m_AnimationRange[1].m_Rect.x + m_IntensifyHeroCard[1].m_Rect.x - (int)iDistance * fstart;	
			m_AnimationHeroCard.m_v2Scale = new Vector2(s,s);			
			m_AnimationHeroCard.Show();
			// Stage 2 starts as soon as the card's left edge passes the right edge of side 0's
			// card. The flight keeps running until its own timer ends.
			if( m_AnimationHeroCard.m_Rect.x < m_AnimationRange[0].m_Rect.x + m_IntensifyHeroCard[0].m_Rect.width + m_IntensifyHeroCard[0].m_Rect.x ) 
			{
				if( m_ShowAnimationStage == 1 )
				{
					m_ShowAnimationStage = 2;	
					m_fTimeAnimation = m_ShowAnimationStageTwoTime;
					m_fTimer = 0;
				}
			}
		}	
	}
	/// <summary>
	/// Grows side 0's card from scale 1 to 1.1 over m_fTimeAnimation, then loads stage 3's
	/// duration.
	/// </summary>
	public virtual void AnimationStageTwo()
	{
		if(m_fTimer >= m_fTimeAnimation)
		{
			m_fTimeAnimation = m_ShowAnimationStageThreeTime;
			m_fTimer = 0;
			m_ShowAnimationStage = 3;
		}
		else
		{
			float fstart = m_fTimer/m_fTimeAnimation;
			m_fTimer += Time.deltaTime / Time.timeScale;
			float size = 1+0.1f*fstart;
			m_IntensifyHeroCard[0].m_v2Scale = new Vector2(size,size);
		}		
	}
	/// <summary>
	/// Shrinks side 0's card from 1.1 back to 1, then sets the scale to exactly one, because the
	/// last frame stops short of 1.
	/// </summary>
	public virtual void AnimationStageThree()
	{
		if(m_fTimer >= m_fTimeAnimation)
		{
			m_fTimer = 0;
			m_IntensifyHeroCard[0].m_v2Scale = Vector2.one;
			m_ShowAnimationStage = 4;
			m_fTimeAnimation = m_ShowAnimationStageFourTime;
		}
		else
		{
			float fstart = m_fTimer/m_fTimeAnimation;
			m_fTimer += Time.deltaTime / Time.timeScale;
			float size = 1.1f-0.1f*fstart;
			m_IntensifyHeroCard[0].m_v2Scale =  new Vector2(size,size);
		}
	}
	/// <summary>
	/// Shows both success panels on entry, then grows them from scale 1 to 2. When m_iFlagSuccess
	/// is not 1, this stage and the next two end on their first frame.
	/// </summary>
	public virtual void AnimationStageFour()
	{
		if(!m_SuccessPanel[1].IsVisible())
		{
			string sIcon = "Assets/Resources/Interface/Texture/Fx_a0301.tga";
			m_SuccessPanel[1].SetIcon(sIcon);
			m_SuccessPanel[0].Show();
			m_SuccessPanel[1].Show();
		}
		if(m_fTimer >= m_fTimeAnimation || m_iFlagSuccess !=1 )
		{
			m_fTimer = 0;
			m_ShowAnimationStage = 5;
			m_fTimeAnimation = m_ShowAnimationStageFiveTime;
		}
		else
		{
			float fstart = m_fTimer/m_fTimeAnimation;
			m_fTimer += Time.deltaTime / Time.timeScale;
			float size = 1 + 1 *fstart;
			m_SuccessPanel[0].m_v2Scale = new Vector2(size, size);
			m_SuccessPanel[1].m_v2Scale = new Vector2(size, size);
		}
	}
	/// <summary>
	/// Shrinks the success panels from scale 2 back to 1.
	/// </summary>
	public virtual void AnimationStageFive()
	{
		if(m_fTimer >= m_fTimeAnimation || m_iFlagSuccess != 1)
		{
			m_fTimer = 0;
			m_ShowAnimationStage = 6;
			m_fTimeAnimation = m_ShowAnimationStageSixTime;
		}
		else
		{
			float fstart = m_fTimer/m_fTimeAnimation;
			m_fTimer += Time.deltaTime / Time.timeScale;
			float size = 2 - 1*fstart;
			m_SuccessPanel[0].m_v2Scale = new Vector2(size,size);
			m_SuccessPanel[1].m_v2Scale = new Vector2(size,size);
		}
	}
	/// <summary>
	/// Holds for the stage-six duration, hides the panels, then shows a message on the VIP form
	/// whose key ends in m_iFlagSuccess. The flag is cleared afterwards, unless the form lookup
	/// returned null, in which case the method returns first.
	/// </summary>
	public virtual void AnimationStageSix()
	{
		if(m_fTimer >= m_fTimeAnimation || m_iFlagSuccess != 1)
		{
			m_fTimer = 0;
			m_ShowAnimationStage = 7;
			m_SuccessPanel[0].Hide();
			m_SuccessPanel[1].Hide();
			//prompt vip informance
			cGUIForm pVIMForm = main.g_DesktopGame.GetForm(typeof(cFormSysVIM));
			if(pVIMForm == null )
				return;
			if( m_Hero[0] != null )
			{
				string sMsg = main.g_StringTable.GetMessage("UIInetnsifyVIM_000"+m_iFlagSuccess);
				sMsg = sMsg.Replace("<HERO_0>", main.g_StringTable.GetString(m_Hero[0].m_iID.ToString(),"hero_name"));
				(pVIMForm  as cFormSysVIM).Parse(sMsg);
			}
			m_iFlagSuccess = 0;
		}
		else
		{
			m_fTimer += Time.deltaTime / Time.timeScale;
		} 
	}
	/// <summary>
	/// Runs nothing while the tab is hidden. The flight runs on its own flag and can run alongside
	/// the numbered stages on the same frame. Stage values 0, 1 and 7 select no stage handler.
	/// </summary>
	public override void OnUpdate( bool bVisible)
	{
		if(!bVisible)
			return;
		if(m_OriginalAnomation )
			AnimationStageOne();
		if (m_ShowAnimationStage == 2)
			AnimationStageTwo();
		else if(m_ShowAnimationStage == 3)
			AnimationStageThree();
		else if(m_ShowAnimationStage == 4)
			AnimationStageFour();
		else if(m_ShowAnimationStage ==5)
			AnimationStageFive();
		else if(m_ShowAnimationStage ==6)
			AnimationStageSix();
	}
}
