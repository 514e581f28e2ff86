/*
 * Drives an alliance battle made of several areas fought side by side. Init data creates the flow
 * parser, and round data is forwarded to it. Update waits until the parser reports ready, then
 * fetches the areas, hides the loading form, sets up the battle scene form and restarts the
 * background music if it has stopped. After that, each frame ticks every area; once all areas have
 * ended and the damage boards are done, ShowEnd stops the sound and shows the reward form. Repeat
 * clears the flags so the parsed fight replays from the ready step.
 */
using UnityEngine;
using System;
using Boo.Lang.Runtime;

[Serializable]
public class cAllianceBattleFlow : cBattleFlowBase
{
	cAllianceBattleArea[]		m_Battle;

	bool			m_bReady;	 
	bool			m_bEnd;
	/// <summary>
	/// Once Destroy sets this, Update does nothing, since the parser has been released.
	/// </summary>
	bool			m_bDestroing;
	/// <summary>
	/// True only when all areas ended before ShowEnd. Otherwise ShowEnd brings the reward form to
	/// the front instead of showing the winner.
	/// </summary>
	bool			m_bEndNormal;
	
	cAllianceBattleFlowParser		m_Parser;
	
	public cAllianceBattleFlow()
	{
		
	}
	
	/// <summary>
	/// Raises the get server ale init data event.
	/// </summary>
	/// <param name='pData'>
	/// P data.
	/// </param>
	public	virtual	void	OnGetServerAleInitData(cAllianceBattleFlowInitInfo pData)
	{		
		m_Parser = new cAllianceBattleFlowParser(pData);
		
		// Casting to UnityEngine.Object uses Unity's null check, which treats a destroyed desktop
		// as absent.
		if((UnityEngine.Object)main.g_DesktopGame)
		{
			var pReward = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormAleBattleReward) );
			if(pReward != null)
				(pReward as cFormAleBattleReward).OnServerAleData(pData);
		}
	}
	
	public override void OnGetServerRoundData(cCombatRoundData pData)
	{
		m_Parser.OnGetServerRoundData(pData );
	}

	public override void Destroy()
	{
		m_bDestroing = true;
		m_Parser.Destroy();
		m_Parser = null;
	}

	public override void Repeat()
	{	
		if((UnityEngine.Object)main.g_DesktopGame)
		{
			var pForm = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormAleBattleScene) );
			
			if(pForm != null)
				(pForm as cFormAleBattleScene).Repeat();
		}
		main.g_BattleSceneManager.GetAleDamageBoardMgr().Clear();
		m_Parser.Repeat();
		// Clearing m_bReady makes the next Update fetch the areas again and re-show the scene
		// form.
		m_bReady = false;
		m_bEnd = false;
		m_bEndNormal	 = false;
	}

	public override void Update(float fdeltaTime)
	{ 
		if(m_bDestroing) return;
		
		if(!m_bReady)
		{
			m_bReady = m_Parser.GetReady();
			if(!m_bReady) return;
			
			cVIMControl.ConfirmServerMsg();
			
			m_Battle = m_Parser.GetBattleArea();
			
			if((UnityEngine.Object)main.g_DesktopGame)
			{
				var pLoading = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormLoading));
				
				if(pLoading != null)
					pLoading.Hide();
					
				var pForm = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormAleBattleScene) );
				
				if(pForm != null)
				{
					pForm.Show();
					(pForm as cFormAleBattleScene).SetTeamCount(m_Parser.m_iAtkerNum , m_Parser.m_iDeferNum);
					(pForm as cFormAleBattleScene).SetAleName(m_Parser.m_szAleAtker , m_Parser.m_szAleDefer);
				}
			}
			if(!main.g_BattleSceneManager.GetSoundMgr().IsBGMPlaying())
				main.g_BattleSceneManager.GetSoundMgr().RePlayBGM();
		}
		
		// Every area is ticked each frame, even after some of them have ended.
		var bAllEnd = true;
		var iLen = m_Battle.Length;
		for(int i=0; i<iLen; i++)
		{
			m_Battle[i].Update(fdeltaTime);
			if(!m_Battle[i].IsEnd()) bAllEnd = false;
		}
		
		if(bAllEnd)
		{
			m_bEndNormal = true;
			// ShowEnd waits for the damage boards to finish, so the end screen can trail the last
			// area by some frames.
			if(main.g_BattleSceneManager.GetAleDamageBoardMgr().IsEnd())
				ShowEnd();
		}
	}

	public override void ShowEnd()
	{
		// The guard makes the clean-up and the reward form run only once until Repeat clears
		// m_bEnd.
		if(m_bEnd) return;
		m_bEnd = true;
		
		main.g_BattleSceneManager.GetAleDamageBoardMgr().Clear();
		main.g_BattleSceneManager.GetSoundMgr().ClearSound();
		main.g_BattleSceneManager.GetSoundMgr().StopBGM();
		
		cGUIForm pForm = null;
		if((UnityEngine.Object)main.g_DesktopGame)
		{
			pForm = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormAleBattleReward) );
			if(pForm != null)
			{
				if(m_bEndNormal)
					(pForm as cFormAleBattleReward).ShowWiner();
				else
					(pForm as cFormAleBattleReward).ShowToFront();
			}
		}
	}

	public override void OnGUI()
	{
		if(!m_bReady) return;
		
		if(m_Battle != null)
		{
			for(int i=0; i<m_Battle.Length; i++)
				m_Battle[i].OnGUI();
		}
		
		var bToRight = false;
		
		// A touch while no GUI element has focus shows the scene form's control bar.
		if(Input.touchCount > 0 && (UnityEngine.Object)main.g_DesktopGame != null && RuntimeServices.EqualityOperator(cGUIDesktop.g_Focus , null))
		{
			bToRight = true;
		}
		
		if(bToRight)
		{
			if(((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormAleBattleScene)) != null)
				(((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormAleBattleScene)) as cFormAleBattleScene).ShowControlBar();
		}
	}
}
