/*
 * Drives the alliance-battle overlay: a tug-of-war HP bar, per-area team HP panels, surviving-team
 * counters and a bottom speed/end/repeat bar that slides away after idle time. Slots 0-2 of the
 * team arrays are attackers and slots 3-5 their defenders in the same area, so slot a always faces
 * slot a+3. SetTeamCount and SetBattle must run before OnUpdate reads HP, while OnUpdate folds
 * live HP ratios into the bar each frame and counts losses. OnPaint advances the control-bar slide
 * state, and ShowControlBar, called after every button press, restarts it.
 */
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class cFormAleBattleScene: cGUIForm
{
	// 基本数据 -- 组件
	public cGUIPanel							m_PaneHPBar;									// 血条节点 -- 合战
	public cGUIPanel							m_PaneHPBarPos;									// 血条节点pos -- 合战
	public cGUIPanel							m_PanAtker;										// 攻击方名称
	public cGUIPanel							m_PanDefer;										// 防守方名称
	public cGUIPanel							m_PaneHPTop;									// 合战用上面的血条
	public cGUIButton							m_pBtnSpeedUp;
	public cGUIButton							m_pBtnSpeedDown;
	public cGUIButton							m_pBtnSpeedEnd;
	public cGUIPanel							m_pBottomPanel;
	public cGUIPanel							m_pLeftPanel;
	public cGUIPanel							m_pRightPanel;
	public cGUILabel							m_LblCountL;
	public cGUILabel							m_LblCountR;
	public cGUIPanel[]							m_LblAtkPlayer = new cGUIPanel[3];				// 攻击方玩家
	public cGUIPanel[]							m_LblDefPlayer = new cGUIPanel[3];				// 防守方玩家
	/// <summary>
	/// Index a (0-2) is an attacker area and a+3 its opponent; OnDamage, OnHeal and SetBattle all
	/// rely on this offset.
	/// </summary>
	public cPanelAleTeamInfo[]					m_PanInfo = new cPanelAleTeamInfo[6];			// 队伍信息0-2攻击方头顶血条，3-5防守方头顶血条

	// 临时数据
	public float								m_fTimePass;									// 用于按钮隐藏显示
	/// <summary>
	/// Values match ShowType: 0 shown, 1 sliding out, 2 sliding in, 3 hidden.
	/// </summary>
	public int									m_iNowShowType;									// 按钮显示状态，0显示，1隐藏，2显示，3隐藏
	public float								m_fTimeScale = 1.0f;							// 游戏速度
	public int									m_iAtkerNum;									// 攻方个数
	public int									m_iDeferNum;									// 守方个数
	public int									m_iCurAtkerNum;									// 攻方存活个数
	public int									m_iCurDeferNum;									// 守方存活个数
	/// <summary>
	/// Set by OnAtkerLost/OnDeferLost and cleared by SetBattle; a dead slot stops adding its HP
	/// ratio in OnUpdate.
	/// </summary>
	public bool[]								m_bTeamDead = new bool[6];						// 队伍是否死亡

	[System.NonSerialized]
	public static float							m_fAutoHideTime = 5.0f;
	[System.NonSerialized]
	public static float							m_fHideTime = 0.5f;

	/// <summary>
	/// The six panel infos must exist before OnNewComponent, because the "hp" case writes into
	/// m_PanInfo[tag].m_PanHP.
	/// </summary>
	public cFormAleBattleScene()
	{
		for(int a = 0; a < 6; a ++)
			m_PanInfo[a] = new cPanelAleTeamInfo();
	}

	[System.Serializable]
	public enum ShowType : int
	{
		Normal,
		Hiding,
		Showing,
		Hide,
	}
	public cGUILabel[] m_BtnTitle = new cGUILabel[3];

	/// <summary>
	/// Binds child widgets by ID; for the tagged IDs, m_iTag is used straight as the array index,
	/// so it must be 0-2 for player names and titles and 0-5 for "hp".
	/// </summary>
	public override void OnNewComponent(cGUIBase obj)
	{
		switch(obj.m_ID)
		{
		case "hpbar":
			m_PaneHPBar		= obj as cGUIPanel;
			break;
		case "hppos":
			m_PaneHPBarPos	= obj as cGUIPanel;
			break;
		case "hptop":
			m_PaneHPTop		= obj as cGUIPanel;
			break;
		case "atker":
			m_PanAtker 		= obj as cGUIPanel;
			break;
		case "defer":
			m_PanDefer 		= obj as cGUIPanel;
			break;
		case "atkplayer":
			m_LblAtkPlayer[obj.m_iTag] = obj as cGUIPanel;
			break;
		case "defplayer":
			m_LblDefPlayer[obj.m_iTag] = obj as cGUIPanel;
			break;
		case "countl":
			m_LblCountL		= obj as cGUILabel;
			break;
		case "countr":
			m_LblCountR		= obj as cGUILabel;
			break;
		case "end":
			m_pBtnSpeedEnd	= obj as cGUIButton;
			m_pBtnSpeedEnd.m_OnMouseClick = OnBtnEnd;
			break;
		case "normal":
			m_pBtnSpeedDown	= obj as cGUIButton;
			m_pBtnSpeedDown.m_OnMouseClick = OnBtnNormal;
			break;
		case "speed":
			m_pBtnSpeedUp	= obj as cGUIButton;
			m_pBtnSpeedUp.m_OnMouseClick = OnBtnSpeed;
			break;
		case "repeat":
			(obj as cGUIButton).m_OnMouseClick = OnBtnRepeat;
			break;
		case "bottomp":
			m_pBottomPanel	= obj as cGUIPanel;
			break;
		case "panl":
			m_pLeftPanel	= obj as cGUIPanel;
			break;
		case "panr":
			m_pRightPanel	= obj as cGUIPanel;
			break;
		case "hp":
			m_PanInfo[obj.m_iTag].m_PanHP = obj as cGUIPanel;
			break;
		case "BtnTitle":
			m_BtnTitle[obj.m_iTag] = obj as cGUILabel;
			break;
		}
	}

	public override void OnReady()
	{
		SetIgnoreMouse(true);
		// Both side panels get mode 2 here, which differs from the form's own bool setting.
		m_pRightPanel.SetIgnoreMouse(2);
		m_pLeftPanel.SetIgnoreMouse(2);

		m_iNowShowType = 0;

		for(int a = 0; a < 6; a ++)
			m_PanInfo[a].OnReady();					// 血条初始化

		// Mirrors the defender HP panels horizontally so they read from the right.
		for(int a = 3; a < 6; a ++)
			m_PanInfo[a].m_PanHP.m_v2Scale.x = -1;	// 右手边图片翻转

		for(int a = 0; a < 3; a ++)
		{
			m_BtnTitle[a].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
			// The message keys are built as "BattleSceneInfo_00" plus 0, 1 or 2.
			m_BtnTitle[a].SetCaption(main.g_StringTable.GetMessage("BattleSceneInfo_00" + a.ToString()));
		}

		OnLanguage();
		// Starts with every area's names and HP panels hidden until SetBattle turns one on.
		OnHide();
	}

	public override void OnLanguage()
	{
		m_LblCountL.SetTextColor(cGUIDesktop.g_GUIColor["90701011"]);
		m_LblCountR.SetTextColor(cGUIDesktop.g_GUIColor["90701005"]);
		m_PanAtker.SetTextColor(cGUIDesktop.g_GUIColor["90701004"]);
		m_PanDefer.SetTextColor(cGUIDesktop.g_GUIColor["90701004"]);

		for(int a = 0; a < 3; a ++)
		{
			m_LblAtkPlayer[a].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
			m_LblDefPlayer[a].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		}
	}

	// 玩家
	public virtual void OnDamage(int iArea, int iTeam, int iDamage)
	{
		// Example: area 2, team 1 (right side) gives slot 5; any other team value stays on the
		// attacker slot 2.
		int iNumber = iArea;
		if(iTeam == 1)				// 右边
			iNumber += 3;
		m_PanInfo[iNumber].OnDamaged(iDamage);
	}

	public virtual void OnHeal(int iArea, int iTeam, int iHeal)
	{
		int iNumber = iArea;
		if(iTeam == 1)				// 右边
			iNumber += 3;
		m_PanInfo[iNumber].OnHeal(iHeal);
	}

	// 再来一次
	public virtual void Repeat()
	{
		for(int a = 0; a < 3; a ++)
		{
			m_LblAtkPlayer[a].SetVisible(false);
			m_LblDefPlayer[a].SetVisible(false);
			m_PanInfo[a].m_PanHP.SetVisible(false);
			m_PanInfo[a + 3].m_PanHP.SetVisible(false);
			m_PanInfo[a].m_bShow = false;
			m_PanInfo[a + 3].m_bShow = false;
		}

		for(int a = 0; a < 6; a ++)
			m_PanInfo[a].Repeat();
	}

	// 开始战斗
	public virtual void SetBattle(int m_iAreaIndex, cAllianceBattleAreaUnit pNowBattle)
	{
		m_LblAtkPlayer[m_iAreaIndex].SetVisible(true);
		m_LblDefPlayer[m_iAreaIndex].SetVisible(true);
		m_PanInfo[m_iAreaIndex].m_PanHP.SetVisible(true);
		m_PanInfo[m_iAreaIndex+3].m_PanHP.SetVisible(true);

		m_PanInfo[m_iAreaIndex].m_bShow = true;
		m_PanInfo[m_iAreaIndex+3].m_bShow = true;

		m_LblAtkPlayer[m_iAreaIndex].SetCaption( pNowBattle.m_Parser.m_szAtkerName );
		m_LblDefPlayer[m_iAreaIndex].SetCaption( pNowBattle.m_Parser.m_szDeferName );
		m_PanInfo[m_iAreaIndex].SetTeam(pNowBattle.m_Parser.m_TeamAtk);
		m_PanInfo[m_iAreaIndex+3].SetTeam(pNowBattle.m_Parser.m_TeamDef);
		m_bTeamDead[m_iAreaIndex] = false;
		m_bTeamDead[m_iAreaIndex+3] = false;
	}

	/// <summary>
	/// Resets living counts to the totals, so the labels start as e.g. "3/3".
	/// </summary>
	public virtual void SetTeamCount(int iAtkerNum, int iDeferNum)
	{
		m_iAtkerNum = iAtkerNum;
		m_iDeferNum = iDeferNum;
		m_iCurAtkerNum = m_iAtkerNum;
		m_iCurDeferNum = m_iDeferNum;
		m_LblCountL.SetCaption( m_iCurAtkerNum.ToString() + "/" + m_iAtkerNum.ToString() );
		m_LblCountR.SetCaption( m_iCurDeferNum.ToString() + "/" + m_iDeferNum.ToString() );
	}

	public virtual void SetAleName(string szAtker, string szDefer)
	{
		m_PanAtker.SetCaption( main.g_StringTable.Translate(szAtker) );
		m_PanDefer.SetCaption( main.g_StringTable.Translate(szDefer) );
	}

	// 左边的队伍战败了
	public virtual void OnAtkerLost(int iArea)
	{
		m_bTeamDead[iArea] = true;
	}

	public virtual void OnDeferLost(int iArea)
	{
		m_bTeamDead[iArea+3] = true;
	}

	public virtual void OnBtnEnd(cGUIBase obj)
	{
		main.g_BattleSceneManager.ShowEnd();
		// Every button also brings back the hidden control bar and restarts its idle timer.
		ShowControlBar();
	}

	public virtual void OnBtnNormal(cGUIBase obj)
	{
		m_fTimeScale = 1.0f;
		main.g_BattleSceneManager.TimeScale(m_fTimeScale);
		m_pBtnSpeedUp.SetIcon("Assets/Resources/Interface/Texture/Btn077");
		m_pBtnSpeedDown.SetIcon("Assets/Resources/Interface/Texture/Btn076");
		ShowControlBar();
	}

	public virtual void OnBtnSpeed(cGUIBase obj)
	{
		m_fTimeScale = 2.0f;
		main.g_BattleSceneManager.TimeScale(m_fTimeScale);
		m_pBtnSpeedUp.SetIcon("Assets/Resources/Interface/Texture/Btn078");
		m_pBtnSpeedDown.SetIcon("Assets/Resources/Interface/Texture/Btn075");
		ShowControlBar();
	}

	public virtual void OnBtnRepeat(cGUIBase obj)
	{
		main.g_BattleSceneManager.Repeat();
		ShowControlBar();
	}

	/// <summary>
	/// Runs only while visible; it updates shown panels, counts newly lost teams and eases the
	/// tug-of-war bar toward its new split.
	/// </summary>
	public override void OnUpdate()
	{
		base.OnUpdate();

		if(!IsVisible())
			return ;

		// 1.计算合战的HP值，并且发送战败信息
		// 本方 = (队伍1.当前HP / 队伍1.总HP) + (队伍2.当前HP / 队伍2.总HP) + (队伍3.当前HP / 队伍3.总HP)
		// 敌方 = (队伍4.当前HP / 队伍4.总HP) + (队伍5.当前HP / 队伍5.总HP) + (队伍6.当前HP / 队伍6.总HP)
		float fAtker = m_iCurAtkerNum;
		float fDefer = m_iCurDeferNum;

		for(int a = 0; a < 3; a ++)
		{
			if(m_PanInfo[a] == null)
				continue;

			if(!m_PanInfo[a].m_bShow)
				continue;

			m_PanInfo[a].OnUpdate();

			// 表示这个队伍还没有挂
			if(!m_bTeamDead[a] && m_PanInfo[a].m_fTotalHP > 0 && m_PanInfo[a].m_fCurHP >= 0)
				fAtker += m_PanInfo[a].m_fCurHP / m_PanInfo[a].m_fTotalHP;

			// 另一方的队伍输掉了
			if(m_PanInfo[a].IsLost() && !m_PanInfo[a + 3].IsWin())
			{
				m_iCurAtkerNum --;
				m_LblCountL.SetCaption( m_iCurAtkerNum.ToString() + "/" + m_iAtkerNum.ToString() );
				m_PanInfo[a + 3].OnWin();
			}
		}

		for(int a = 3; a < 6; a ++)
		{
			if(m_PanInfo[a] == null)
				continue;

			if(!m_PanInfo[a].m_bShow)
				continue;

			m_PanInfo[a].OnUpdate();

			if(!m_bTeamDead[a] && m_PanInfo[a].m_fTotalHP > 0 && m_PanInfo[a].m_fCurHP >= 0)
				fDefer += m_PanInfo[a].m_fCurHP / m_PanInfo[a].m_fTotalHP;

			if(m_PanInfo[a].IsLost() && !m_PanInfo[a - 3].IsWin())
			{
				m_PanInfo[a - 3].OnWin();
				m_iCurDeferNum --;
				m_LblCountR.SetCaption( m_iCurDeferNum.ToString() + "/" + m_iDeferNum.ToString() );
			}
		}

		// 2.计算进度条的大小和位置(下面的血条为长的，上面的血条为框框)
		float fWidth = m_PaneHPBar.m_Rect.width - m_PaneHPTop.m_Rect.width;
		// With the sums above (3 and 2) and fWidth 300, the target x is -300*2/5 = -120; the
		// stronger defender side pushes the bar further left.
		float fNewPosX = (-fWidth) * fDefer / (fAtker + fDefer);
		float fDis = fNewPosX - m_PaneHPBar.m_Rect.x;
		// Moves a fifth of the remaining gap per 0.04 s of game time, giving an eased approach.
		float fStep = fDis * Time.deltaTime * 5;

		// Clamps the step so a long frame (deltaTime above 0.2) lands on the target instead of
		// overshooting.
		if(Mathf.Abs(fStep) > Mathf.Abs(fDis))
			fStep = fDis;

		m_PaneHPBar.m_Rect.x = m_PaneHPBar.m_Rect.x + fStep;
		// Keeps the position marker centred on the moving bar.
		m_PaneHPBarPos.m_Rect.x = m_PaneHPBar.m_Rect.x + m_PaneHPBar.m_Rect.width * 0.5f - m_PaneHPBarPos.m_Rect.width * 0.5f;
	}

	public override void OnHide()
	{
		for(int a = 0; a < 3; a ++)
		{
			m_LblAtkPlayer[a].SetVisible(false);
			m_LblDefPlayer[a].SetVisible(false);
			m_PanInfo[a].m_PanHP.SetVisible(false);
			m_PanInfo[a+3].m_PanHP.SetVisible(false);
			m_PanInfo[a].m_bShow = false;
			m_PanInfo[a+3].m_bShow = false;
		}
	}

	public override void OnShow()
	{
		// Right-aligns the defender name and reapplies the chosen speed, since the time scale is
		// set through the battle manager.
		m_PanDefer.m_Rect.x = m_Rect.width - m_PanDefer.m_Rect.width;
		ShowControlBar();
		main.g_BattleSceneManager.TimeScale(m_fTimeScale);
	}

	public virtual void ShowControlBar()
	{
		// A hidden bar starts sliding back in; a fully shown bar only has its idle timer reset; a
		// bar already sliding is left to finish.
		if(m_iNowShowType == 3){
			m_iNowShowType = 2;
			m_fTimePass = 0;
		}

		if(m_iNowShowType == 0)
			m_fTimePass = 0;

		m_pBottomPanel.m_Rect.width = m_Rect.width;
	}

	public virtual void UpdateConctolBar()
	{
		// Dividing by the time scale makes the timer follow real time, so at speed 2 the bar still
		// hides after 5 real seconds.
		m_fTimePass += Time.deltaTime / Time.timeScale;

		switch(m_iNowShowType)
		{
			case 0:
				if(m_fTimePass > m_fAutoHideTime)
				{
					m_fTimePass = 0;
					m_iNowShowType = 1;
				}
				break;

			case 1:
				// Y goes from height minus bar height to full height; at 0.25 s of the 0.5 s slide
				// the bar is half off-screen.
				m_pBottomPanel.m_Rect.y = m_Rect.height - (m_fHideTime - m_fTimePass) / m_fHideTime * m_pBottomPanel.m_Rect.height;
				if(m_fTimePass >= m_fHideTime)
				{
					m_fTimePass = 0;
					m_iNowShowType = 3;
					// Snaps to the exact end position, since the last frame may overshoot the
					// slide time.
					m_pBottomPanel.m_Rect.y = m_Rect.height;
				}
				break;

			case 2:
				m_pBottomPanel.m_Rect.y = m_Rect.height - m_fTimePass / m_fHideTime * m_pBottomPanel.m_Rect.height;
				if(m_fTimePass >= m_fHideTime)
				{
					m_fTimePass = 0;
					m_iNowShowType = 0;
					m_pBottomPanel.m_Rect.y = m_Rect.height - m_pBottomPanel.m_Rect.height;
				}
				break;

			case 3:
				// 不处理
				break;
		}
	}

	public override void OnPaint()
	{
		base.OnPaint();

		// The slide runs from the paint pass, not from OnUpdate.
		if(IsVisible())
			UpdateConctolBar();
	}
}
