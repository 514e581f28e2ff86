/*
 * Plays a scripted two-hero duel as a frame-driven state machine. OnGetServerHeroInitData turns
 * each server round into a one-event cCombatRoundData, sums damage per team into m_iTeamAttak and
 * feeds every round to cHeroBattleFlowParser. Update then walks m_eState from 0 to 10: it shows
 * the teams, walks them in, runs the talk and VS banners on cFormHeroBattleScene, charges them
 * together, plays the parser's animation queue through AniamtionStep, poses the winner and opens
 * cFormHeroBattleWin. ShowEnd drains the queue and jumps ahead to the win screen. Repeat and
 * Destroy tear down the current animation.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class cHeroBattleFlow : cBattleFlowBase
{
	/// <summary>
	/// Queue of cBattleAnimation taken from the parser in PrepareAnimation and drained by
	/// AniamtionStep; it stays null until then.
	/// </summary>
	private Queue m_aBattleFlow;

	private cBattleAnimation m_pNowAnimation;

	private cBattleTeam[] m_pBattleTeam;

	private cBattleCharacter[] m_pBattleChar;

	private cBattleAnimation m_pEff1Anim;

	private int m_iEff1SkillID;

	private bool m_bPrepared;

	private bool m_bEnd;

	private bool m_bIsDestroing;

	/// <summary>
	/// Current step of Update's switch, 0 to 10; state 10 does nothing.
	/// </summary>
	private int m_eState;

	private cHeroBattleFlowParser m_Parser;

	private int m_iNowRoundIndex;

	public cBattlePrefab m_EffChargeSmoke;

	public GameObject m_EffEmitter;

	private Vector3 m_vLeftTargetPos;

	private Vector3 m_vRightTargetPos;

	private float fWalkSpeed;

	private float fRunSpeed;

	/// <summary>
	/// Seconds left to wait; while positive, Update only ticks the teams and does not advance
	/// m_eState.
	/// </summary>
	private float m_fDelaySec;

	/// <summary>
	/// Total damage dealt by each team, indexed by the attacking team (round parity).
	/// </summary>
	public int[] m_iTeamAttak;

	public bool m_bStartEffect;

	public cPKFlowInfo m_PKFlowInfo;

	public c3DSound m_runSound;

	public c3DSound m_standSound;

	public cHeroBattleFlow()
	{
		// Index 0 is moved to the left hero positions and index 1 to the right; the array is
		// handed to the parser, and its entries are read afterwards.
		this.m_pBattleTeam = new cBattleTeam[2];
		this.m_pBattleChar = new cBattleCharacter[2];
		this.m_iEff1SkillID = 10902310;
		this.m_eState = 0;
		this.fWalkSpeed = 5.5f;
		this.fRunSpeed = 8f;
		this.m_iTeamAttak = new int[2];
		// Starts the smoke prefab load at construction, so it can be ready before state 5
		// activates it.
		this.LoadHBEffect();
	}

	public virtual void LoadHBEffect()
	{
		// Loads only when no prefab is held, so repeated calls do not create a second instance.
		if (RuntimeServices.EqualityOperator(this.m_EffChargeSmoke, null))
		{
			this.m_EffChargeSmoke = new cBattlePrefab("BattleScene/Effect/90505014", this.OnHBEffectLoaded);
		}
	}

	public virtual void OnHBEffectLoaded(cBattlePrefab obj)
	{
		// The smoke starts hidden; Update shows it only when m_bStartEffect is set.
		obj.GetObject().SetActive(false);
	}

	public override void Destroy()
	{
		// Skipped before preparation because m_aBattleFlow is still null until PrepareAnimation
		// assigns it.
		if (this.m_bPrepared)
		{
			// Makes AniamtionStep return false from now on, so no further animation is dequeued
			// during teardown.
			this.m_bIsDestroing = true;
			if (this.m_pNowAnimation != null)
			{
				this.m_pNowAnimation.Destroy();
				this.m_pNowAnimation = null;
			}
			// Count is read once because each Dequeue shrinks the queue.
			int count = this.m_aBattleFlow.Count;
			for (int i = 0; i < count; i++)
			{
				(this.m_aBattleFlow.Dequeue() as cBattleAnimation).Destroy();
			}
			this.m_aBattleFlow.Clear();
			count = this.m_pBattleTeam.Length;
			for (int j = 0; j < count; j++)
			{
				this.m_pBattleTeam[j].Destroy();
				this.m_pBattleChar[j] = null;
			}
			if (this.m_EffChargeSmoke != null)
			{
				this.m_EffEmitter = null;
				this.m_EffChargeSmoke.Destroy();
				this.m_EffChargeSmoke = null;
			}
			this.m_eState = 0;
		}
	}

	public virtual void OnGetServerHeroInitData(cPKFlowInfo pData)
	{
		if (RuntimeServices.EqualityOperator(pData, null))
		{
			return;
		}
		this.m_PKFlowInfo = pData;
		if (main.g_DesktopGame)
		{
			// Resets the totals so a second init message does not add to the previous sums.
			this.m_iTeamAttak[0] = (this.m_iTeamAttak[1] = 0);
			this.m_Parser = new cHeroBattleFlowParser(this.m_pBattleTeam, pData);
			this.m_pBattleChar[0] = this.m_pBattleTeam[0].GetCharacter(1);
			this.m_pBattleChar[1] = this.m_pBattleTeam[1].GetCharacter(1);
			// The loaded buff animation is kept and only attached in state 5 when the charge
			// effect is on.
			this.m_pEff1Anim = this.m_pBattleChar[0].LoadBuffState(this.m_iEff1SkillID);
			cCombatRoundData roundData = null;
			cCombatRoundInfo roundInfo = null;
			cBattleRoundEvent roundEvent = null;
			int team = 0;
			// Only the first round's skill decides whether the charge effect plays.
			if (pData.allRound[0].iSkill == 5)
			{
				this.m_bStartEffect = true;
			}
			for (int i = 0; i < pData.iRoundCount; i++)
			{
				// Even rounds attack from team 0 and odd rounds from team 1; three rounds give
				// teams 0, 1, 0.
				team = (i & 1);
				roundData = new cCombatRoundData("0001", (byte)(i + 1));
				roundInfo = new cCombatRoundInfo();
				roundInfo.iAtker = 1;
				// The server skill number is offset into a skill ID; iSkill 5 gives "10902309".
				roundInfo.szSkillID = (pData.allRound[i].iSkill + 10902304).ToString();
				roundInfo.bCritial = false;
				roundInfo.iRound = i + 1;
				roundInfo.iAtkerTeam = team;
				roundEvent = new cBattleRoundEvent();
				roundEvent.iEventID = eBattleRoundEventType.eDamage;
				roundEvent.iPosition = 1;
				roundEvent.iValue = pData.allRound[i].iDmg;
				this.m_iTeamAttak[team] += roundEvent.iValue;
				// The damage is placed on the side opposite the attacker.
				if (team == 0)
				{
					roundEvent.iTeam = eTeamPosition.eRightTeam;
				}
				else
				{
					roundEvent.iTeam = eTeamPosition.eLeftTeam;
				}
				roundInfo.aEvent.Add(roundEvent);
				roundData.aRoundInfo.Add(roundInfo);
				// On the last round the totals pick the loser's death animation. With iResult 0,
				// damageA is team 0's total and damageB team 1's; otherwise they swap. For
				// example, iResult 0 with totals 300 and 200 gives "die02", and 200 and 300 gives
				// "die01".
				if (i == pData.iRoundCount - 1)
				{
					int damageA = this.m_iTeamAttak[0];
					int damageB = this.m_iTeamAttak[0];
					if (pData.iResult == 0)
					{
						damageB = this.m_iTeamAttak[1];
					}
					else
					{
						damageA = this.m_iTeamAttak[1];
					}
					if (damageA >= damageB)
					{
						this.m_Parser.m_szLostAnimation = "die02";
					}
					else
					{
						this.m_Parser.m_szLostAnimation = "die01";
					}
					this.m_Parser.m_bChangeLastHurt = true;
				}
				this.m_Parser.Parse(roundData);
				// m_bChangeLastHurt is on only for the final Parse call.
				this.m_Parser.m_bChangeLastHurt = false;
			}
			cGUIForm form = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormHeroBattleScene));
			if (form != null)
			{
				(form as cFormHeroBattleScene).OnServerData(pData);
				(form as cFormHeroBattleScene).m_iTeamAttak[0] = this.m_iTeamAttak[0];
				(form as cFormHeroBattleScene).m_iTeamAttak[1] = this.m_iTeamAttak[1];
			}
		}
	}

	public override void OnGetServerRoundData(cCombatRoundData pData)
	{
		// m_Parser must already exist, created by OnGetServerHeroInitData or Test.
		this.m_Parser.Parse(pData);
	}

	public override void Repeat()
	{
		if (this.m_pNowAnimation != null)
		{
			this.m_pNowAnimation.Destroy();
			this.m_pNowAnimation = null;
		}
		// Clearing m_bPrepared lets PrepareAnimation rebuild the queue. If it fails, state 0
		// retries it every frame.
		this.m_Parser.Repeat();
		this.m_bPrepared = false;
		this.PrepareAnimation();
		this.m_eState = 0;
	}

	public virtual void Test()
	{
		this.m_Parser = new cHeroBattleFlowParser(this.m_pBattleTeam, null);
		cHeroBattleFlowParser.LoadTest();
	}

	private bool MoveBattleTeam(cBattleTeam posSor, Vector3 posDest, float fSpeed, float fdeltaTime)
	{
		// Distance is measured from the team's character at position 1.
		Vector3 direction = posDest - posSor.GetPosition(1);
		float distance = direction.magnitude;
		// Within 0.1 units counts as arrived, and nothing moves.
		if (distance >= 0.1f)
		{
			direction.Normalize();
			Vector3 step = direction * fdeltaTime * fSpeed;
			float stepLength = step.magnitude;
			// A step that would overshoot is clamped to the remaining distance. For example,
			// distance 0.3, speed 8 and dt 0.05 give a 0.4 step, so the team moves 0.3 and returns
			// true.
			if (distance < stepLength)
			{
				step.Normalize();
				step *= distance;
				posSor.Move(step);
				return true;
			}
			posSor.Move(step);
			return false;
		}
		return true;
	}

	public override void Update(float fdeltaTime)
	{
		int teamCount = this.m_pBattleTeam.Length;
		// Teams are ticked every frame, even during m_fDelaySec, so their animations keep playing.
		for (int i = 0; i < teamCount; i++)
		{
			if (this.m_pBattleTeam[i] != null)
			{
				this.m_pBattleTeam[i].Update(fdeltaTime);
			}
		}
		if (this.m_fDelaySec > 0f)
		{
			this.m_fDelaySec -= fdeltaTime;
			return;
		}
		cFormHeroBattleScene sceneForm;
		bool leftArrived;
		bool rightArrived;
		Component[] emitters;
		switch (this.m_eState)
		{
		case 0:
			// Waits here until the parser is ready.
			if (!this.m_bPrepared && !this.PrepareAnimation())
			{
				return;
			}
			main.g_BattleSceneManager.Set2Camera(3);
			this.m_pBattleTeam[0].Show();
			this.m_pBattleTeam[1].Show();
			this.m_eState++;
			break;
		case 1:
			this.m_pBattleChar[0].PlayAnimation("walk", 2f);
			this.m_pBattleChar[1].PlayAnimation("walk", 2f);
			this.m_eState++;
			break;
		case 2:
			leftArrived = this.MoveBattleTeam(this.m_pBattleTeam[0], cBattleSceneDefine.GetLeftHeroPosition(1), this.fWalkSpeed, fdeltaTime);
			rightArrived = this.MoveBattleTeam(this.m_pBattleTeam[1], cBattleSceneDefine.GetRightHeroPosition(1), this.fWalkSpeed, fdeltaTime);
			// Advances only when both teams have reached their positions. Until then, each frame
			// moves them another step.
			if (!leftArrived || !rightArrived)
			{
				return;
			}
			this.m_pBattleChar[0].PlayAnimation("idle", 1f);
			this.m_pBattleChar[1].PlayAnimation("idle", 1f);
			this.m_fDelaySec = 1f;
			this.m_eState++;
			break;
		case 3:
			sceneForm = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormHeroBattleScene)) as cFormHeroBattleScene;
			sceneForm.StartShowTalking();
			this.m_eState++;
			break;
		case 4:
			sceneForm = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormHeroBattleScene)) as cFormHeroBattleScene;
			// Waits until the talk timer on the scene form has run out.
			if (sceneForm.m_fShowTalking > 0f)
			{
				return;
			}
			sceneForm.StartVS();
			this.m_eState++;
			break;
		case 5:
			sceneForm = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormHeroBattleScene)) as cFormHeroBattleScene;
			// Waits until the VS banner has returned to None.
			if (sceneForm.m_eVSstate != cFormHeroBattleScene.VSState.None)
			{
				return;
			}
			this.m_pBattleChar[0].PlayAnimation("run", 2f);
			this.m_pBattleChar[1].PlayAnimation("run", 2f);
			// The looping run sound handle is kept so state 6 can destroy it on arrival.
			this.m_runSound = main.g_BattleSceneManager.GetSoundMgr().Play2DEffectSound("90906001", true);
			if (this.m_bStartEffect)
			{
				this.m_pBattleChar[0].AddBuffState(this.m_iEff1SkillID, this.m_pEff1Anim);
				this.m_EffChargeSmoke.GetObject().SetActive(true);
			}
			main.g_BattleSceneManager.Change2Camera(0);
			this.m_eState++;
			break;
		case 6:
			leftArrived = this.MoveBattleTeam(this.m_pBattleTeam[0], cBattleSceneDefine.GetLeftHeroPosition(2), this.fRunSpeed, fdeltaTime);
			rightArrived = this.MoveBattleTeam(this.m_pBattleTeam[1], cBattleSceneDefine.GetRightHeroPosition(2), this.fRunSpeed, fdeltaTime);
			if (this.m_bStartEffect)
			{
				// The smoke is moved onto the left hero every frame so it trails the charge.
				Vector3 position = this.m_pBattleChar[0].GetObject().transform.position;
				this.m_EffChargeSmoke.GetObject().transform.position = position;
			}
			if (!leftArrived || !rightArrived)
			{
				return;
			}
			main.g_BattleSceneManager.GetSoundMgr().DestroySound(this.m_runSound);
			main.g_BattleSceneManager.GetSoundMgr().Play2DEffectSound("90906002", true);
			if (this.m_bStartEffect)
			{
				this.m_pBattleChar[0].DelBuffState(this.m_iEff1SkillID);
				// Turning off emit stops new particles; the object stays active until state 8.
				emitters = this.m_EffChargeSmoke.GetObject().GetComponentsInChildren(typeof(ParticleEmitter));
				for (int j = 0; j < emitters.Length; j++)
				{
					ParticleEmitter emitter = emitters[j] as ParticleEmitter;
					if (emitter.particleEmitter)
					{
						emitter.particleEmitter.emit = false;
					}
				}
			}
			this.m_pBattleChar[0].PlayAnimation("idle04", 1f);
			this.m_pBattleChar[1].PlayAnimation("idle04", 1f);
			this.m_eState++;
			break;
		case 7:
			// Waits until the left character's animation component reports "idle" playing.
			if (!this.m_pBattleChar[0].GetObject().animation.IsPlaying("idle"))
			{
				return;
			}
			this.AniamtionStep(fdeltaTime);
			this.m_eState++;
			break;
		case 8:
		{
			// AniamtionStep returns true only once the queue is empty and the last animation has
			// ended.
			if (!this.AniamtionStep(fdeltaTime))
			{
				return;
			}
			this.m_eState++;
			if (this.m_bStartEffect)
			{
				// Emitting is turned back on and the smoke hidden, so a replay starts from the
				// initial setup.
				emitters = this.m_EffChargeSmoke.GetObject().GetComponentsInChildren(typeof(ParticleEmitter));
				for (int k = 0; k < emitters.Length; k++)
				{
					ParticleEmitter emitter = emitters[k] as ParticleEmitter;
					if (emitter.particleEmitter)
					{
						emitter.particleEmitter.emit = true;
					}
				}
				this.m_EffChargeSmoke.GetObject().SetActive(false);
			}
			// iResult 0 selects character 1 as the winner, and any other value 1 selects character
			// 0.
			int winnerIndex = 1 - this.m_PKFlowInfo.iResult;
			float hpRatio = (float)this.m_pBattleChar[winnerIndex].m_iHP / (float)this.m_pBattleChar[winnerIndex].m_iMaxHP;
			// The winner's pose follows its remaining HP ratio: 150/1000 gives idle02, 500/1000
			// gives idle03 and 800/1000 gives idle04.
			if (hpRatio <= 0.2f)
			{
				this.m_pBattleChar[winnerIndex].PlayAnimation("idle02", 1f);
			}
			else if (hpRatio <= 0.7f)
			{
				this.m_pBattleChar[winnerIndex].PlayAnimation("idle03", 1f);
			}
			else
			{
				this.m_pBattleChar[winnerIndex].PlayAnimation("idle04", 1f);
			}
			// Holds the pose for 2.2 seconds before state 9 opens the win form.
			this.m_fDelaySec = 2.2f;
			main.g_BattleSceneManager.GetSoundMgr().ClearSound();
			main.g_BattleSceneManager.GetSoundMgr().StopBGM();
			break;
		}
		case 9:
		{
			cFormHeroBattleWin winForm = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormHeroBattleWin)) as cFormHeroBattleWin;
			string winnerName = null;
			// iResult 0 names the defender as winner, and any other value names the attacker.
			if (this.m_PKFlowInfo.iResult == 0)
			{
				winnerName = this.m_PKFlowInfo.defInfo.Name;
			}
			else
			{
				winnerName = this.m_PKFlowInfo.atkInfo.Name;
			}
			winForm.SetWinnerName(winnerName);
			int result;
			// The form receives the inverse flag: 1 when iResult is 0, otherwise 0.
			if (this.m_PKFlowInfo.iResult != 0)
			{
				result = 0;
			}
			else
			{
				result = 1;
			}
			winForm.m_iRusult = result;
			winForm.ShowToFront();
			winForm.ShowWiner();
			this.m_eState++;
			break;
		}
		case 10:
			break;
		}
	}

	private bool AniamtionStep(float fdeltaTime)
	{
		if (this.m_bIsDestroing)
		{
			return false;
		}
		if (!this.m_bPrepared && !this.PrepareAnimation())
		{
			return false;
		}
		// A new animation is taken only when none is running or the current one has ended.
		if (this.m_pNowAnimation == null || this.m_pNowAnimation.GetIsEnd())
		{
			if (this.m_pNowAnimation != null)
			{
				this.m_pNowAnimation.Destroy();
				this.m_pNowAnimation = null;
			}
			if (this.m_aBattleFlow.Count == 0)
			{
				// An empty queue with nothing running is the only case that reports completion.
				return true;
			}
			if (!this.m_bEnd)
			{
				this.m_pNowAnimation = (this.m_aBattleFlow.Dequeue() as cBattleAnimation);
				// The scene form's round counter changes only when the round index differs.
				// PrepareAnimation sets it to -1, so normally the first animation triggers it.
				if (this.m_iNowRoundIndex != this.m_pNowAnimation.GetRoundIndex())
				{
					this.m_iNowRoundIndex = this.m_pNowAnimation.GetRoundIndex();
					if (main.g_DesktopGame)
					{
						cGUIForm form = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormHeroBattleScene));
						if (form != null)
						{
							((cFormHeroBattleScene)form).SetRound(this.m_iNowRoundIndex);
						}
					}
				}
			}
		}
		if (this.m_pNowAnimation != null)
		{
			this.m_pNowAnimation.Update(fdeltaTime);
		}
		// Returns false every frame an animation is still being played.
		return false;
	}

	public override void ShowEnd()
	{
		if (this.m_bEnd)
		{
			return;
		}
		if (this.m_pNowAnimation != null)
		{
			this.m_pNowAnimation.Destroy();
			this.m_pNowAnimation = null;
		}
		int count = this.m_aBattleFlow.Count;
		for (int i = 0; i < count; i++)
		{
			(this.m_aBattleFlow.Dequeue() as cBattleAnimation).Destroy();
		}
		this.m_aBattleFlow.Clear();
		main.g_BattleSceneManager.GetDamageBoardMgr().Clear();
		main.g_BattleSceneManager.GetSoundMgr().ClearSound();
		main.g_BattleSceneManager.GetSoundMgr().StopBGM();
		// States before 8 skip straight to the win form. State 8 finishes on its next step,
		// because the queue is now empty.
		if (this.m_eState < 8)
		{
			this.m_eState = 9;
		}
		// Blocks further dequeues and makes a second ShowEnd call do nothing.
		this.m_bEnd = true;
	}

	public virtual bool PrepareAnimation()
	{
		// Clears the teardown flag so AniamtionStep can run again after Destroy.
		this.m_bIsDestroing = false;
		if (!this.m_Parser.CheckReady())
		{
			return false;
		}
		if (main.g_DesktopGame)
		{
			cGUIForm form = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormLoading));
			if (form != null)
			{
				form.Hide();
			}
			form = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormHeroBattleScene));
			if (form != null)
			{
				form.Show();
			}
		}
		cVIMControl.ConfirmServerMsg();
		// Forces the next dequeued animation to push its round to the scene form.
		this.m_iNowRoundIndex = -1;
		if (!main.g_BattleSceneManager.GetSoundMgr().IsBGMPlaying())
		{
			main.g_BattleSceneManager.GetSoundMgr().RePlayBGM();
		}
		this.m_aBattleFlow = this.m_Parser.GetFlow();
		// m_bEnd is cleared only when there is something to play; both paths still mark the flow
		// prepared.
		if (this.m_aBattleFlow.Count > 0)
		{
			this.m_bPrepared = true;
			this.m_bEnd = false;
			return true;
		}
		this.m_bPrepared = true;
		return true;
	}

	public override void OnGUI()
	{
		bool flag = false;
		// Only counts a touch when no GUI element on the desktop holds focus.
		if (Input.touchCount > 0 && main.g_DesktopGame != null && RuntimeServices.EqualityOperator(cGUIDesktop.g_Focus, null))
		{
			flag = true;
		}
		if (flag && ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormHeroBattleScene)) != null)
		{
			((cFormHeroBattleScene)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormHeroBattleScene))).ShowControlBar();
		}
	}
}
