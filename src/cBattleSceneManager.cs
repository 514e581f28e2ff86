using System;
using UnityEngine;

/// <summary>
/// The battle camera: it moves to a camera preset, blending from where it is over a given time,
/// and shakes briefly on CameraShock.
/// </summary>
[Serializable]
public class cBattleCamera
{
	private GameObject m_pCamObject;
	private Camera m_pCamComp;
	private Vector3 m_v3FromPos;
	private Vector3 m_v3FromRot;
	private float m_fFromFOV;
	private cCameraConfig m_pTarget;
	private float m_fBlendTime;
	private float m_fTimePass;
	private float m_fShockTime;

	[NonSerialized]
	private static float s_fShockTime = 0.3f;
	[NonSerialized]
	private static float s_fShockRange = 0.2f;

	public cBattleCamera()
	{
		m_pCamObject = new GameObject("BattleCameraObj");
		m_pCamComp = (Camera)m_pCamObject.AddComponent(typeof(Camera));
		m_pCamComp.clearFlags = CameraClearFlags.SolidColor;
		m_pCamComp.backgroundColor = new Color(0f, 0f, 0f, 1f);
		Toggle(false);
	}

	public virtual void Toggle(bool inEnabled)
	{
		m_pCamObject.SetActive(inEnabled);
	}

	/// <summary>
	/// A blend time of 0 or less places the camera at once. Clip planes are set only when given.
	/// </summary>
	public virtual void SetConfig(cCameraConfig pConfig, float fBlendTime)
	{
		if (pConfig == null)
			return;
		m_v3FromPos = m_pCamObject.transform.position;
		m_v3FromRot = m_pCamObject.transform.rotation.eulerAngles;
		m_fFromFOV = m_pCamComp.fieldOfView;
		m_pTarget = pConfig;
		m_fBlendTime = fBlendTime;
		m_fTimePass = 0;
		if (pConfig.fNearClipPlane > 0)
			m_pCamComp.nearClipPlane = pConfig.fNearClipPlane;
		if (pConfig.fFarClipPlane > 0)
			m_pCamComp.farClipPlane = pConfig.fFarClipPlane;
		Update(0);
	}

	public virtual void CameraShock()
	{
		m_fShockTime = s_fShockTime;
	}

	public virtual void Update(float fDeltaTime)
	{
		if (m_pTarget == null)
			return;
		m_fTimePass += fDeltaTime;
		float t = (m_fBlendTime > 0) ? Mathf.Clamp01(m_fTimePass / m_fBlendTime) : 1f;
		Vector3 v3Pos = Vector3.Lerp(m_v3FromPos, m_pTarget.v3Position, t);
		if (m_fShockTime > 0)
		{
			m_fShockTime -= fDeltaTime;
			v3Pos.y += (m_fShockTime > 0) ? UnityEngine.Random.Range(-s_fShockRange, s_fShockRange) : 0f;
		}
		m_pCamObject.transform.position = v3Pos;
		m_pCamObject.transform.rotation = Quaternion.Slerp(Quaternion.Euler(m_v3FromRot), Quaternion.Euler(m_pTarget.v3Rotate), t);
		if (m_pTarget.fFOV > 0)
			m_pCamComp.fieldOfView = Mathf.Lerp(m_fFromFOV, m_pTarget.fFOV, t);
	}
}

/// <summary>
/// Owns the battle that is playing. The server's init data creates the flow (normal, hero duel or
/// alliance battle), round data goes to it, and Update/OnGUI, which main calls every frame, drive
/// it until the player leaves (UnloadScene / UnloadSceneTo2DMap). It also owns the battle camera
/// (presets of cBattleSceneDefine) and the damage boards.
/// </summary>
[Serializable]
public class cBattleSceneManager
{
	private cBattleFlowBase m_pFlow;
	private cBattleCamera m_pCamera;
	private cBattleDamageBoardManager m_DamageBoardMgr;
	private cAllianceBattleDamageBoardManager m_AleDamageBoardMgr;
	private int m_iCameraIndex;
	private string m_szScene;
	private bool m_bInScene;
	private System.Collections.Generic.List<cGUIForm> m_MapForms = new System.Collections.Generic.List<cGUIForm>();
	public System.Collections.Generic.List<cGUIForm> m_KeptForms = new System.Collections.Generic.List<cGUIForm>();

	/// <summary>
	/// False skips loading the battle map scene (test form toggle).
	/// </summary>
	public bool m_bLoadScene = true;
	/// <summary>
	/// Set by a skill camera, so the auto camera does not switch during the shot.
	/// </summary>
	public bool m_bLockChangeCamera;
	public int m_iRank;
	public bool m_bShowError;

	public cBattleSceneManager()
	{
		m_DamageBoardMgr = new cBattleDamageBoardManager();
		m_AleDamageBoardMgr = new cAllianceBattleDamageBoardManager();
	}

	public virtual void OnGetServerInitData(cBattleFlowInitInfo pData)
	{
		cBattleSceneDefine.SetHeroPK(false);
		cBattleFlow pFlow = new cBattleFlow();
		SetFlow(pFlow);
		pFlow.OnGetServerInitData(pData);
	}

	public virtual void OnGetServerAleInitData(cAllianceBattleFlowInitInfo pData)
	{
		cBattleSceneDefine.SetHeroPK(false);
		cAllianceBattleFlow pFlow = new cAllianceBattleFlow();
		SetFlow(pFlow);
		pFlow.OnGetServerAleInitData(pData);
	}

	public virtual void OnGetServerHeroInitData(cPKFlowInfo pData)
	{
		cBattleSceneDefine.SetHeroPK(true);
		cHeroBattleFlow pFlow = new cHeroBattleFlow();
		SetFlow(pFlow);
		pFlow.OnGetServerHeroInitData(pData);
	}

	public virtual void OnGetServerRoundData(cCombatRoundData pData)
	{
		if (m_pFlow != null)
			m_pFlow.OnGetServerRoundData(pData);
	}

	private void SetFlow(cBattleFlowBase pFlow)
	{
		if (m_pFlow != null)
			m_pFlow.Destroy();
		m_DamageBoardMgr.Clear();
		m_AleDamageBoardMgr.Clear();
		m_pFlow = pFlow;
	}

	public virtual cBattleFlowBase GetFlow() { return m_pFlow; }

	/// <summary>
	/// Enters the battle: hides the map's forms, shows the loading form, turns on the battle camera at
	/// the saved preset and loads the map scene, which the flow parsers wait for through
	/// g_ResourcesMgr.IsLoading.
	/// </summary>
	public virtual void LoadScene(string szMapID)
	{
		if (!m_bInScene)
			HideMapForms();
		m_szScene = szMapID;
		m_bInScene = true;
		m_bShowError = false;
		if (main.g_PlayerProp != null)
			main.g_PlayerProp.m_bBattling = true;
		if (main.g_DesktopGame)
		{
			cGUIForm pLoading = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormLoading));
			if (pLoading != null)
				pLoading.ShowToFront();
		}
		if (m_pCamera == null)
			m_pCamera = new cBattleCamera();
		m_pCamera.Toggle(true);
		m_iCameraIndex = PlayerPrefs.HasKey("CameraIndex") ? PlayerPrefs.GetInt("CameraIndex") : 0;
		if (cBattleSceneDefine.GetCameraConfig(m_iCameraIndex) == null)
			m_iCameraIndex = 0;
		m_pCamera.SetConfig(cBattleSceneDefine.GetCameraConfig(m_iCameraIndex), 0);
		if (m_bLoadScene)
			main.g_ResourcesMgr.LoadScene(szMapID, OnSceneLoaded, null);
	}

	/// <summary>
	/// The forms shown over the map (a stage, the arena, a party...) go while the fight plays, all but
	/// the waits for the server (cFormLoadAni, cFormVIM, and cFormMask, which the form that showed it
	/// hides) and a form whose hide is pending, but for the top and bottom bars, which CT_CombatInit hides
	/// with the 2D map just before; UnloadSceneTo2DMap shows them again. The stage fought (cFormRaid03
	/// clears its mob on hiding) and the party (cFormRaidParty leaves or disbands it on hiding) are only
	/// taken off the screen, with no hide, and UnloadScene puts them back.
	/// </summary>
	private void HideMapForms()
	{
		m_MapForms.Clear();
		if (!main.g_DesktopGame)
			return;
		foreach (cGUIForm pForm in ((cGUIDesktop)main.g_DesktopGame).GetVisibleForms())
		{
			if ((pForm.m_bHideNextFrame && !(pForm is cFormMainTop || pForm is cFormMainBottom)) || pForm is cFormLoadAni || pForm is cFormVIM || pForm is cFormMask)
				continue;
			if (pForm is cFormRaid03 || pForm is cFormRaidParty)
			{
				pForm.m_bVisible = pForm.m_bShowNextFrame = pForm.m_bShowToFrontNextFrame = false;
				m_KeptForms.Add(pForm);
				continue;
			}
			m_MapForms.Add(pForm);
			pForm.Hide();
		}
		// A guide picked in the ordeal's 帶隊 list (cFormGuideOrdeal) hid the ordeal's tab and the top bar
		// before its fight: they come back after it, as they do after the ordeal's own fight.
		if (main.g_PlayerProp != null && main.g_PlayerProp.m_bOrdealGuide)
		{
			main.g_PlayerProp.m_bOrdealGuide = false;
			m_MapForms.Add(((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMainTop)));
			m_MapForms.Add(((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormCommon)));
		}
	}

	public virtual void OnSceneLoaded()
	{
		Debug.Log("Battle scene loaded: " + m_szScene);
	}

	/// <summary>
	/// Leaves the battle: the flow, boards, sounds, camera and battle forms go away, the stage fought
	/// and the party are back on screen and time runs at normal speed again.
	/// </summary>
	public virtual void UnloadScene()
	{
		if (m_pFlow != null)
		{
			m_pFlow.Destroy();
			m_pFlow = null;
		}
		m_DamageBoardMgr.Clear();
		m_AleDamageBoardMgr.Clear();
		m_MapForms.Clear();
		foreach (cGUIForm pForm in m_KeptForms)
			pForm.m_bVisible = true;
		m_KeptForms.Clear();
		if (!m_bInScene)
			return;
		m_bInScene = false;
		m_bLockChangeCamera = false;
		Time.timeScale = 1f;
		GetSoundMgr().ClearSound();
		if (m_pCamera != null)
			m_pCamera.Toggle(false);
		cBattleSceneDefine.SetHeroPK(false);
		if (main.g_PlayerProp != null)
			main.g_PlayerProp.m_bBattling = false;
		if (main.g_DesktopGame)
		{
			Type[] aForm = { typeof(cFormLoading), typeof(cFormBattleScene), typeof(cFormHeroBattleScene), typeof(cFormAleBattleScene), typeof(cFormBattleTalk) };
			for (int i = 0; i < aForm.Length; i++)
			{
				cGUIForm pForm = ((cGUIDesktop)main.g_DesktopGame).GetForm(aForm[i].ToString());
				if (pForm != null)
					pForm.Hide();
			}
		}
	}

	/// <summary>
	/// Leaves the battle back to the map the player came from (the 2D map if one is current and the
	/// area is a 2D map's, not a raid's over it; otherwise the city when the area is the city's, as
	/// cFormCommon and cFormArena restore it) and the forms that were shown over it.
	/// </summary>
	public virtual void UnloadSceneTo2DMap()
	{
		System.Collections.Generic.List<cGUIForm> aMapForms = m_MapForms;
		m_MapForms = new System.Collections.Generic.List<cGUIForm>();
		System.Collections.Generic.List<cGUIForm> aKeptForms = new System.Collections.Generic.List<cGUIForm>(m_KeptForms);
		UnloadScene();
		if (m_bShowError)
			Debug.LogError("戰報載入逾時 Rank = " + m_iRank);
		m_bShowError = false;
		// The 2D map manager keeps its last map after the player goes back to the city.
		if (main.g_2DMapManager != null && main.g_2DMapManager.GetCurrentMap() != null && !cMapHelper.CHECK_IsCityMap(main.g_PlayerProp.iAreaID) && main.g_PlayerProp.iAreaType <= (int)eAreaType.eAreaTypeField)
			main.g_2DMapManager.SwitchMapDisplay(true);
		else if (main.g_CityManager != null && main.g_PlayerProp.iAreaType == (int)eAreaType.eAreaTypeCity)
			main.g_CityManager.SwitchDisplay(true);
		// Shown on the next frame, after the leaving form has set what they show (cFormRaid02's lose guide), and
		// to the front in the order they were drawn (a form's OnShow may bring another to the front).
		foreach (cGUIForm pForm in aMapForms)
			pForm.ShowToFront();
		// The stage fought and the party, kept through the fight, stay over them as they were.
		foreach (cGUIForm pForm in aKeptForms)
			pForm.ShowToFront();
	}

	public virtual void Repeat()
	{
		m_DamageBoardMgr.Clear();
		if (m_pFlow != null)
			m_pFlow.Repeat();
	}

	public virtual void ShowEnd()
	{
		if (m_pFlow != null)
			m_pFlow.ShowEnd();
	}

	/// <summary>
	/// Battle speed: 1 is normal; the battle forms use 1.5 and 3.
	/// </summary>
	public virtual void TimeScale(float fScale)
	{
		Time.timeScale = fScale;
	}

	public virtual cBattleCharacter GetBattleCharacter(int iTeam, int iPosition)
	{
		if (m_pFlow == null)
			return null;
		cBattleTeam pTeam = m_pFlow.GetTeam(iTeam);
		return (pTeam != null) ? pTeam.GetCharacter(iPosition) : null;
	}

	public virtual cBattleDamageBoardManager GetDamageBoardMgr() { return m_DamageBoardMgr; }
	public virtual cAllianceBattleDamageBoardManager GetAleDamageBoardMgr() { return m_AleDamageBoardMgr; }
	public virtual cSoundManager GetSoundMgr() { return main.g_SoundManger; }

	public virtual cBattleCamera GetCamera()
	{
		if (m_pCamera == null)
			m_pCamera = new cBattleCamera();
		return m_pCamera;
	}

	public virtual int GetCameraIndex() { return m_iCameraIndex; }

	/// <summary>
	/// The camera button: the next of the presets (3 in a normal battle, 6 in a hero duel).
	/// </summary>
	public virtual void PutCamera()
	{
		m_iCameraIndex++;
		if (cBattleSceneDefine.GetCameraConfig(m_iCameraIndex) == null || m_iCameraIndex >= (cBattleSceneDefine.GetHeroPK() ? 6 : 3))
			m_iCameraIndex = 0;
		GetCamera().SetConfig(cBattleSceneDefine.GetCameraConfig(m_iCameraIndex), 0.5f);
	}

	/// <summary>
	/// The auto camera: a random preset other than the current one.
	/// </summary>
	public virtual void RandomCamera()
	{
		if (m_bLockChangeCamera)
			return;
		int iCount = cBattleSceneDefine.GetHeroPK() ? 6 : 3;
		m_iCameraIndex = (m_iCameraIndex + UnityEngine.Random.Range(1, iCount)) % iCount;
		GetCamera().SetConfig(cBattleSceneDefine.GetCameraConfig(m_iCameraIndex), 0.5f);
	}

	/// <summary>
	/// Back from a skill shot to the current preset.
	/// </summary>
	public virtual void ResetCamera(cBattleCharacter pTarget)
	{
		GetCamera().SetConfig(cBattleSceneDefine.GetCameraConfig(m_iCameraIndex), 0.5f);
	}

	public virtual void SetCameraBySkill(cBattleCharacter pTarget, cCameraConfig pConfig, float fTime)
	{
		GetCamera().SetConfig(pConfig, fTime);
	}

	public virtual void SetCameraBySkill2(cCameraConfig pConfig, float fTime)
	{
		GetCamera().SetConfig(pConfig, fTime);
	}

	/// <summary>
	/// Hero duel: place the camera at hero preset iIndex at once.
	/// </summary>
	public virtual void Set2Camera(int iIndex)
	{
		m_iCameraIndex = iIndex;
		GetCamera().SetConfig(cBattleSceneDefine.GetHCameraConfig(iIndex), 0);
	}

	/// <summary>
	/// Hero duel: move the camera to hero preset iIndex.
	/// </summary>
	public virtual void Change2Camera(int iIndex)
	{
		m_iCameraIndex = iIndex;
		GetCamera().SetConfig(cBattleSceneDefine.GetHCameraConfig(iIndex), 1f);
	}

	/// <summary>
	/// Called by main every frame: the flow, the boards and the camera advance by the scaled frame
	/// time.
	/// </summary>
	public virtual void Update()
	{
		float fDeltaTime = Time.deltaTime;
		if (m_pFlow != null)
			m_pFlow.Update(fDeltaTime);
		m_DamageBoardMgr.Update(fDeltaTime);
		m_AleDamageBoardMgr.Update(fDeltaTime);
		if (m_pCamera != null)
			m_pCamera.Update(fDeltaTime);
	}

	/// <summary>
	/// Called by main from OnGUI: touches bring up the battle control bar. The stage fought and the party stay
	/// off the screen while the fight plays, even when a message brings them to the front (CT_PartyUI 3's
	/// SetFormRaidParty): main draws before the desktop does.
	/// </summary>
	public virtual void OnGUI()
	{
		foreach (cGUIForm pForm in m_KeptForms)
			pForm.m_bVisible = pForm.m_bShowNextFrame = pForm.m_bShowToFrontNextFrame = false;
		if (m_pFlow != null)
			m_pFlow.OnGUI();
	}
}
