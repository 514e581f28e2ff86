using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// The program's start script: holds the globals the rest of the code reads, creates the managers,
/// the sockets and the desktop in the order they need one another, and pumps the Update of the
/// plain classes each frame.
/// </summary>
[System.Serializable]
public class main : MonoBehaviour
{
	// Build flags. Every platform branch of Brirovo.SetAndroidEnviroment clears qa, so a build
	// that sets none of them is the QA build.
	[System.NonSerialized] public static bool __define_qa__ = true;
	[System.NonSerialized] public static bool __define_gb__;
	[System.NonSerialized] public static bool __define_gbcb__;
	[System.NonSerialized] public static bool __define_eng__;
	[System.NonSerialized] public static bool __define_Brirovo__;
	[System.NonSerialized] public static bool __define_BrirovoTest__;
	[System.NonSerialized] public static bool __define_ralvilor__;
	[System.NonSerialized] public static bool __define_ralvilor_cb__;
	[System.NonSerialized] public static bool __define_91__;
	[System.NonSerialized] public static bool __define_uc__;
	[System.NonSerialized] public static bool __define_wan__;
	[System.NonSerialized] public static bool __define_360__;
	[System.NonSerialized] public static bool __define_yyh__;
	[System.NonSerialized] public static bool __define_lenovo__;
	[System.NonSerialized] public static bool __define_xia__;
	[System.NonSerialized] public static bool __define_lt__;
	[System.NonSerialized] public static bool __define_oppo__;
	[System.NonSerialized] public static bool __define_duoku__;
	[System.NonSerialized] public static bool __define_huawei__;
	[System.NonSerialized] public static bool __define_wanpu__;
	[System.NonSerialized] public static bool __define_pp__;
	[System.NonSerialized] public static bool __define_ky__;
	[System.NonSerialized] public static bool __define_apple__;
	[System.NonSerialized] public static bool __define_IAP__;
	[System.NonSerialized] public static bool __define_selecthero__;
	[System.NonSerialized] public static bool __define_master_login__;
	[System.NonSerialized] public static bool __version_check__;
	[System.NonSerialized] public static bool is_master_debug;
	[System.NonSerialized] public static bool m_ShowLogin;

	// Versions: the label on the login form, the bundle number the server may check (config.txt
	// can replace it) and the APK number UpdateVersion compares.
	[System.NonSerialized] public static string g_szVersion = "1";
	[System.NonSerialized] public static string g_szBundle = "1.0.0";
	[System.NonSerialized] public static float g_iBundle = 1.0f;
	[System.NonSerialized] public static string g_szAndroidVersion = "1";
	[System.NonSerialized] public static string g_BuyListFileName = "BuyList.txt";
	[System.NonSerialized] public static string g_BuyAndroidFileName = "BuyAndroid.txt";

	[System.NonSerialized] public static cStringTable g_StringTable;
	[System.NonSerialized] public static cPlayerProp g_PlayerProp;
	[System.NonSerialized] public static DesktopGame g_DesktopGame;
	[System.NonSerialized] public static cGUIDesktop g_DesktopLogin;
	[System.NonSerialized] public static ResourcesManager g_ResourcesMgr;
	[System.NonSerialized] public static ResourceDownload g_ResourceDownload;
	[System.NonSerialized] public static AssetBundle kogdasset;
	[System.NonSerialized] public static TcpSocket g_NetMgr;
	[System.NonSerialized] public static TcpSocket g_NetSlave;
	[System.NonSerialized] public static cSoundManager g_SoundManger;
	[System.NonSerialized] public static cCityManager g_CityManager;
	[System.NonSerialized] public static c2DMapManager g_2DMapManager;
	[System.NonSerialized] public static cMapAnimManager g_MapAnimManager;
	[System.NonSerialized] public static cBattleSceneManager g_BattleSceneManager;
	[System.NonSerialized] public static cBattleCharacterPool g_BattleCharacterPool;
	[System.NonSerialized] public static cPetCamera g_PetCamera;
	[System.NonSerialized] public static cShowFormControlA g_ShowFormControlA;
	[System.NonSerialized] public static ArrayList g_MsgFilter = new ArrayList();
	[System.NonSerialized] public static Brirovo g_Brirovo;
	[System.NonSerialized] public static ralvilorPlatform g_ralvilorPlatform;
	[System.NonSerialized] public static AndroidIAB g_AndroidIAB;
	[System.NonSerialized] public static LoadAPKManager g_LoadAPKManager;

	/// <summary>
	/// The login socket, which g_NetMgr returns to after a reset.
	/// </summary>
	[System.NonSerialized] private static TcpSocket g_NetMaster;

	public virtual void Awake()
	{
#if UNITY_ANDROID
		Brirovo.SetAndroidEnviroment();
#endif
		if (__define_Brirovo__) g_Brirovo = gameObject.AddComponent<Brirovo>();
		if (__define_ralvilor__) g_ralvilorPlatform = gameObject.AddComponent<ralvilorPlatform>();
		g_AndroidIAB = GetComponent<AndroidIAB>();
		g_LoadAPKManager = GetComponent<LoadAPKManager>();

		// Every texture a layout names is loaded through the resources manager, so it comes before
		// any form. persistentDataPath/LoadPath.txt, like config.txt for the socket, can point its
		// downloads at another server.
		g_ResourcesMgr = gameObject.AddComponent<ResourcesManager>();
		string loadPath = cStringTable.IsFileExists("LoadPath.txt");
		if (loadPath != null) g_ResourcesMgr.m_LoadPath = File.ReadAllText(loadPath).Trim();
		g_ResourceDownload = gameObject.AddComponent<ResourceDownload>();
		g_ResourceDownload.InitDownload();

		// The language chosen on cFormLanguage takes effect here, on the next start.
		g_StringTable = new cStringTable();
		string language = cStringTable.IsFileExists(g_StringTable.FILE_NAME);
		if (language != null)
		{
			eLanguage lang = (eLanguage)int.Parse(File.ReadAllText(language).Trim());
			if (lang != g_StringTable.m_iLanguage)
			{
				g_StringTable.m_iLanguage = lang;
				g_StringTable.LoadSetting(1);
			}
		}
		g_PlayerProp = new cPlayerProp();

		g_SoundManger = new cSoundManager();
		g_CityManager = new cCityManager((int)cCityManager.e.TERSET_COUNT, (int)cCityManager.e.LANDOBJ_COUNT, (int)cCityManager.e.DYOBJ_COUNT);
		cMapDataInit.DefaultCityManagerSetting();
		g_2DMapManager = new c2DMapManager();
		// Up to five animations for each waypoint of the largest map page.
		g_MapAnimManager = new cMapAnimManager((int)c2DMapManager.e.MAP_WORLD_WPCOUNT * 5);
		cMapDataInit.Default2DMapManagerSetting();
		cMapDataInit.DefaultMapAnimSetting();
		g_BattleSceneManager = new cBattleSceneManager();
		g_BattleCharacterPool = new cBattleCharacterPool();
		g_PetCamera = new cPetCamera();
		g_ShowFormControlA = new cShowFormControlA();

		// Packets capture MudServer.SEND_FUNC when they are built, so Init runs once, on the login
		// socket; the game socket only connects with the ticket.
		g_NetMaster = gameObject.AddComponent<TcpSocket>();
		g_NetMaster.Init();
		g_NetSlave = gameObject.AddComponent<TcpSocket>();
		g_NetMgr = g_NetMaster;
		TcpSocket.SetNetCallback(OnNetEvent);

		// The forms load their layouts in the desktop's Awake; the login form is the one shown.
		g_DesktopGame = gameObject.AddComponent<DesktopGame>();
		g_DesktopLogin = g_DesktopGame;
		cMapUIInit.DefaultCityUI();
		cMapUIInit.Default2DMapUI();
		cMapDataInit.DefaultCityUpgradeCompEvent();
	}

	public virtual void Start()
	{
		g_ResourcesMgr.StartCoroutine(g_ResourcesMgr.ResourcesCheck(OnResourcesChecked));
	}

	public virtual void OnResourcesChecked()
	{
		g_ResourcesMgr.StartCoroutine(g_ResourcesMgr.UpdateList(OnUpdateListEnd));
	}

	public virtual void OnUpdateListEnd()
	{
		// The list's plain files (not bundles) are kept under persistentDataPath at their path.
		foreach (string szPath in g_ResourcesMgr.m_mVersion.Keys)
			if (!szPath.EndsWith(".unity3d"))
				g_ResourcesMgr.StartCoroutine(KeepListedFile(szPath));
		// The tables were read from Resources at start; tables loaded later come from this bundle.
		g_ResourcesMgr.StartCoroutine(g_ResourcesMgr.UpdateKOGD(null));
	}

	/// <summary>
	/// Fetches a file that UpdateList.txt names to where the code reads it (the chat's word filter,
	/// Resources/KOGD/Message/GB/Filter.txt); the chat form reads a new or changed one again.
	/// </summary>
	public virtual IEnumerator KeepListedFile(string szPath)
	{
		WWW www = new WWW(g_ResourcesMgr.GetLoadPath() + szPath);
		yield return www;
		string szLocal = cStringTable.ParseFilePath(szPath);
		if (www.error != null || (File.Exists(szLocal) && File.ReadAllText(szLocal) == www.text))
			yield break;
		Directory.CreateDirectory(Path.GetDirectoryName(szLocal));
		File.WriteAllBytes(szLocal, www.bytes);
		cFormChannel pChat = g_DesktopGame ? g_DesktopGame.GetForm(typeof(cFormChannel)) as cFormChannel : null;
		if (pChat != null)
			pChat.LoadFile();
	}

	public virtual void Update()
	{
		g_PlayerProp.Update();
		g_SoundManger.Update();
		g_ShowFormControlA.Update();
		g_BattleSceneManager.Update();
	}

	public virtual void OnGUI()
	{
		g_BattleSceneManager.OnGUI();
	}

	/// <summary>
	/// 0 connected, -1 connect failed, 1 disconnected. TcpSocket itself shows the errors.
	/// </summary>
	public static void OnNetEvent(int iEvent)
	{
		Debug.Log("net event " + iEvent);
	}

	/// <summary>
	/// An SDK call clears Brirovo.m_NeedPause first, so the pause it causes does not pause the game.
	/// </summary>
	public virtual void OnApplicationPause(bool pause)
	{
		if (!pause) Brirovo.m_NeedPause = true;
		else if (Brirovo.m_NeedPause && g_Brirovo) g_Brirovo.CallPause();
	}

	/// <summary>
	/// The game socket has connected: it carries everything from now on.
	/// </summary>
	public static void SwitchToNetSlave()
	{
		if (g_NetMgr != g_NetSlave) g_NetMgr.Close();
		g_NetMgr = g_NetSlave;
	}

	/// <summary>
	/// Back to the login form with both sockets closed, a fight ended, the city and the 2D map hidden and
	/// the player data cleared.
	/// </summary>
	public static void ResetToDefault()
	{
		g_NetSlave.Close();
		g_NetMaster.Close();
		g_NetMgr = g_NetMaster;
		g_BattleSceneManager.UnloadScene();
		g_CityManager.SwitchDisplay(false);
		g_2DMapManager.SwitchMapDisplay(false);
		g_PlayerProp.ResetAll();
		g_DesktopGame.SetModal(null);
		g_DesktopGame.HideAllForms();
		((cFormSelectHero)g_DesktopGame.GetForm(typeof(cFormSelectHero))).m_bDontShowMe = false;
		g_DesktopGame.GetForm(typeof(cFormLogin)).ShowToFront();
		g_DesktopGame.StartCoroutine(DropHideCommands());
	}

	/// <summary>
	/// The forms hide on the next frame, and some send a command as they hide (cFormRaidPartyList,
	/// cFormWorldBoss): it is dropped, so the next login's packet is the first on its connection.
	/// </summary>
	private static IEnumerator DropHideCommands()
	{
		yield return null;
		g_NetMgr.Close();
	}

	/// <summary>
	/// The url on the host that persistentDataPath/HttpHost.txt names, like config.txt for the socket; as it is without that file.
	/// </summary>
	public static string OnHttpHost(string url)
	{
		string host = cStringTable.IsFileExists("HttpHost.txt");
		return host == null ? url : File.ReadAllText(host).Trim() + url.Substring(url.IndexOf('/', 7));
	}

	// Analytics events: no service is reached here, they are only logged.
	public static void SendUmengMessage(string szEvent)
	{
		Debug.Log("Umeng " + szEvent);
	}

	public static void SendEcoolMessage(string szEvent)
	{
		Debug.Log("Ecool " + szEvent);
	}

	public static void SendCysanexMessage(string szEvent)
	{
		Debug.Log("Cysanex " + szEvent);
	}
}
