/*
 * Drives playback of a battle replay. Server init data creates a parser that shares the two-slot
 * team array, round data is fed into that parser, and each Update ticks the teams, advances the
 * current animation and polls the parser. Animations are taken from the queue only after
 * PrepareAnimation finds the parser ready. When the queue runs dry, the battle ends at once, or
 * after three unscaled seconds if any character is dead. ShowEnd tears everything down and raises
 * the reward form, and Repeat resets the parser so preparation runs again.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

[Serializable]
public class cBattleFlow : cBattleFlowBase
{
	//战报动作队列
	private Queue m_aBattleFlow;
	//后台数据解析器
	private cBattleFlowParser m_Parser;

	//当前队列动作
	private cBattleAnimation m_pNowAnimation;
	/// <summary>
	/// Reset to -1 on every prepare, so the first dequeued animation with any other round index
	/// pushes its round number to the scene form.
	/// </summary>
	private int m_iNowRoundIndex;

	//每场战斗的队伍
	private cBattleTeam[] m_pBattleTeam = new cBattleTeam[2];

	//服务器数据经过后台处理之后才允许创建队伍以及各个表现元素
	private bool m_bPrepared;
	/// <summary>
	/// Once true, no further animations are dequeued and ShowEnd returns early; only a
	/// PrepareAnimation that finds a non-empty queue clears it.
	/// </summary>
	private bool m_bEnd;
	/// <summary>
	/// Set by Destroy to halt AniamtionStep; cleared again at the start of PrepareAnimation.
	/// </summary>
	private bool m_bIsDestroing;

	//战报快进
	private bool m_bPassCheck;
	/// <summary>
	/// Unscaled seconds counted while m_bPassCheck is set; Update calls ShowEnd once it reaches
	/// 3.0.
	/// </summary>
	private float m_fPassTime;

	//预处理重播或是被强制打断时进行戏份回收的工作
	public override void Destroy()
	{
		if(m_bPrepared == false)
		{
			//若戏份还未做预处理 则不会有表现产生
			return;
		}

		m_bIsDestroing = true;

		if(m_pNowAnimation != null)
		{
			//这里可能是播放到一半就被强制终结的情况
			m_pNowAnimation.Destroy();
			m_pNowAnimation = null;
		}

		//回收戏份队列
		int iFlowCount = m_aBattleFlow.Count;
		for(int i = 0; i < iFlowCount; ++i)
		{
			cBattleAnimation pFlow = m_aBattleFlow.Dequeue() as cBattleAnimation;
			pFlow.Destroy();
		}
		// Both cleanup passes run only once the battle has been prepared, since the queue is
		// assigned in PrepareAnimation.
		m_aBattleFlow.Clear();

		//回收战场队伍
		int iTeamCount = m_pBattleTeam.Length;
		for(int i = 0; i < iTeamCount; ++i)
		{
			m_pBattleTeam[i].Destroy();
		}
	}

	/// <summary>
	/// 当获得服务端的初始化数据时 允许创建战斗场景 以及队伍
	/// 以及对战队角色初始化
	/// </summary>
	public virtual void OnGetServerInitData(cBattleFlowInitInfo pData)
	{
		//创建解析
		if(main.g_DesktopGame)
		{
			// The parser receives this same array, which GetTeam and Update then read.
			m_Parser = new cBattleFlowParser(m_pBattleTeam, pData);

			cGUIForm Talk = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormBattleScene));
			if(Talk!=null)
			{
				(Talk as cFormBattleScene).OnServerData(pData);
			}

			cGUIForm Reward = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormBattleReward));
			if(Reward!=null)
			{
				(Reward as cFormBattleReward).OnServerData(pData);
			}
			
		}

		m_fPassTime = 0.0f;
	}

	/// <summary>
	/// m_Parser exists only after OnGetServerInitData or Test has run.
	/// </summary>
	public override void OnGetServerRoundData(cCombatRoundData pData)
	{
		//将回合数据导入
		m_Parser.Parse(pData);
	}

	//战报重播 清除当前动作 将后台解析重置
	//当所有的数据都经过后台预处理之后即可继续播放
	public override void Repeat()
	{
		if(m_pNowAnimation != null)
		{
			m_pNowAnimation.Destroy();
			m_pNowAnimation = null;
		}

		// Clearing m_bPrepared means that if PrepareAnimation returns false here, AniamtionStep
		// retries it every frame until the parser is ready.
		m_Parser.Repeat();
		m_bPrepared = false;
		m_bPassCheck = false;

		PrepareAnimation();
		m_fPassTime = 0.0f;
	}

	public override cBattleTeam GetTeam(int iIndex)
	{
		return m_pBattleTeam[iIndex];
	}

	public virtual void Test()
	{
		m_Parser = new cBattleFlowParser(m_pBattleTeam, null);
		cBattleFlowParser.LoadTest();
	}

	public override void Update(float fdeltaTime)
	{
		for(int i = 0; i<m_pBattleTeam.Length; ++i)
		{
			if(m_pBattleTeam[i] != null)
				m_pBattleTeam[i].Update(fdeltaTime);
		}
		AniamtionStep(fdeltaTime);

		if(m_Parser != null)
		{
			m_Parser.OnUpdate();
		}

		if(m_bPassCheck)
		{
			// Dividing by timeScale undoes fast-forward, so the wait is in real time: at timeScale
			// 2, a frame reporting 0.04 adds 0.02.
			float fDelta = Time.deltaTime / Time.timeScale;
			if(m_fPassTime < 3.0f)
			{
				m_fPassTime += fDelta;
			}
			else
			{
				ShowEnd();
			}
		}
	}


	private void AniamtionStep(float fdeltaTime)
	{
		if(m_bIsDestroing)
		{
			return;
		}

		//如果没有准备 则先准备
		if(m_bPrepared==false)
		{
			if(!PrepareAnimation())
			{
				return;
			}
		}

		//对当前戏份的进度检查
		if(m_pNowAnimation == null || m_pNowAnimation.GetIsEnd())
		{
			//清除现在正在播放戏份
			if(m_pNowAnimation != null)
			{
				m_pNowAnimation.Destroy();
				m_pNowAnimation = null;
			}

			//下一戏份
			if(m_aBattleFlow.Count == 0)
			{
				//无更多戏份时，检查是否有角色处于死亡状态
				bool bShow = true;
				// Scanning stops at the first dead character found in any team.
				for(int i = 0; i < m_pBattleTeam.Length && bShow != false; ++i)
				{
					for(int j = 0; j < cBattleSceneDefine.s_iMaxCreatureCount; ++j)
					{
						cBattleCharacter pBattleChar = m_pBattleTeam[i].GetCharacter(j);
						if(pBattleChar != null && pBattleChar.IsDead() == true)
						{
							bShow = false;
							break;
						}
					}
				}

				//没有角色死亡则直接结束战斗，否则将开始快进检查
				m_bPassCheck = true;
				// With nobody dead the battle ends now; otherwise Update waits out the
				// three-second pass check before calling ShowEnd.
				if(bShow == true)
				{
					ShowEnd();
				}
				return;
			}
			else
			{
				//如果没有主动要求过了结束战斗 则使用戏份
				if(m_bEnd == false)
				{
					//得到新的动作
					m_pNowAnimation = m_aBattleFlow.Dequeue() as cBattleAnimation;
					int iRoundIndex = m_pNowAnimation.GetRoundIndex();
					// Only a change of round updates the scene form, so consecutive animations
					// from the same round cost nothing.
					if(m_iNowRoundIndex != iRoundIndex)
					{
						m_iNowRoundIndex = iRoundIndex;

						//更换回合数
						if(main.g_DesktopGame)
						{
							cGUIForm Form = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormBattleScene));
							if(Form!=null)
							{
								(Form as cFormBattleScene).SetRound(m_iNowRoundIndex);
							}
						}
					}
				}
			}
		}

		//触发到对话界面
		if(m_pNowAnimation != null)
		{
			// For a "VS" animation, the animation is not updated on any frame where the talk
			// form's Talk returns true.
			if(m_pNowAnimation.m_szSKillID == "VS" && main.g_DesktopGame)
			{
				cFormBattleTalk Talk = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormBattleTalk)) as cFormBattleTalk;
				if(Talk != null)
				{
					if(Talk.Talk(fdeltaTime))
						return;
				}
			}
			m_pNowAnimation.Update(fdeltaTime);
		}
	}

	public override void ShowEnd()
	{
		// Cleared before the early return, so Update stops calling ShowEnd after the first pass.
		m_bPassCheck = false;

		if(m_bEnd)
		{
			return;
		}

		//清除当前戏份
		if(m_pNowAnimation != null)
		{
			m_pNowAnimation.Destroy();
			m_pNowAnimation = null;
		}

		//清除所有未播放戏份
		int iCount = m_aBattleFlow.Count;
        for (int i = 0; i < iCount; ++i)
        {
            cBattleAnimation pFlow = m_aBattleFlow.Dequeue() as cBattleAnimation;
            pFlow.Destroy();
        }
		m_aBattleFlow.Clear();

		//清除所有飘字
		main.g_BattleSceneManager.GetDamageBoardMgr().Clear();
		//清除所有音效
		main.g_BattleSceneManager.GetSoundMgr().ClearSound();
		// The BGM stopped here is restarted by PrepareAnimation on a Repeat.
		main.g_BattleSceneManager.GetSoundMgr().StopBGM();
		//主动戏份结束之后 不再进入戏份播放
		m_bEnd = true;

		//弹出战报奖励框
		if(main.g_DesktopGame)
		{
			if(((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormBattleReward))!=null)
			{
				cGUIForm Form = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormBattleReward));
				(Form as cFormBattleReward).ShowToFront();
			}
		}
	}

	//所有数据经后台预处理 并且呈现表现队列后 返回true
	public virtual bool PrepareAnimation()
	{
		// Cleared first, so a replay after Destroy resumes stepping once the parser is ready.
		m_bIsDestroing = false;

		//后台预处理
		if(m_Parser.CheckReady() == false)
		{
			return false;
		}

		m_Parser.m_fUpdateTime = 0.0f;

		//关闭界面
		if(main.g_DesktopGame)
		{
			cGUIForm Form = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormLoading));
			if(Form != null)
				Form.Hide();

			Form = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormBattleScene));
			if(Form != null)
				Form.Show();
		}

		cVIMControl.ConfirmServerMsg();

		m_iNowRoundIndex = -1;

		if (!main.g_BattleSceneManager.GetSoundMgr().IsBGMPlaying())
            main.g_BattleSceneManager.GetSoundMgr().RePlayBGM();		
		
		//更新队列
		m_aBattleFlow = m_Parser.GetFlow();
		// An empty flow still counts as prepared and goes straight to ShowEnd, and true is
		// returned in both cases.
		if(m_aBattleFlow.Count > 0)
		{
			m_bPrepared = true;
			m_bEnd = false;
			return true;
		}
		else
		{
			//战斗优化预处理之后 表现戏份为空则直接结束
			m_bPrepared = true;
			ShowEnd();
		}

		return true;
	}

	/// <summary>
	/// 检查触屏
	/// </summary>
	public override void OnGUI()
	{
		bool bTouch = false;
		// A touch shows the scene's control bar only while no GUI control holds focus.
		if(Input.touchCount > 0)
		{
			if(cGUIDesktop.g_Focus == null)
			{
				if(main.g_DesktopGame != null)
				{
					bTouch = true;
				}
			}	
		}

		if(bTouch)
		{
			if(((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormBattleScene)) != null)
			{
				(((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormBattleScene)) as cFormBattleScene).ShowControlBar();
			}
		}
	}
}
