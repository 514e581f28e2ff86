// One game for the whole test run (the game's statics allow one): the server stand-in runs as a child
// process on free loopback ports, `main` runs in-process through the engine stand-in's frame loop, and
// the session logs in as a player would and enters the city. Tests share it, one at a time.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

// One collection, its tests in the order of their names, wherever the assembly lies: the game is shared.
[assembly: Xunit.CollectionBehavior(Xunit.CollectionBehavior.CollectionPerAssembly, DisableTestParallelization = true)]
[assembly: Xunit.TestCaseOrderer("ByName", "Game.Tests")]
[assembly: WaitsClosed]

public class ByName : Xunit.Sdk.ITestCaseOrderer
{
	public IEnumerable<T> OrderTestCases<T>(IEnumerable<T> testCases) where T : Xunit.Abstractions.ITestCase
	{
		return testCases.OrderBy(t => t.TestMethod.TestClass.Class.Name, StringComparer.Ordinal)
			.ThenBy(t => t.TestMethod.Method.Name, StringComparer.Ordinal).ThenBy(t => t.DisplayName, StringComparer.Ordinal);
	}
}

/// <summary>A test fails when it leaves the game waiting for the server (the harness never ends a wait itself).</summary>
public sealed class WaitsClosedAttribute : Xunit.Sdk.BeforeAfterTestAttribute
{
	public override void After(System.Reflection.MethodInfo test) { GameSession.AssertNoWait(); }
}

public sealed class GameSession
{
	static GameSession s_Session;
	Process m_Server;
	List<cGUIForm> m_Hud = new List<cGUIForm>();
	DesktopGame m_Desktop;   // the game this session started (other tests may start games of their own)
	public readonly List<string> Sent = new List<string>();
	public int Port;

	public static GameSession Started()
	{
		if (s_Session == null) {
			s_Session = new GameSession();
			s_Session.Start();
		}
		else if (!(bool)main.g_DesktopGame) {
			// Another test ran a game of its own meanwhile: start ours again.
			s_Session.m_Hud.Clear();
			s_Session.StartGame();
		}
		return s_Session;
	}

	public static GameSession InCity()
	{
		GameSession s = Started();
		if (s.m_Hud.Count == 0)
			s.EnterCity();
		s.Home();
		return s;
	}

	void Start()
	{
		Port = FreePorts();
		string dir = Path.Combine(AppContext.BaseDirectory, "data");
		m_Server = Process.Start(new ProcessStartInfo("dotnet", $"\"{Path.Combine(AppContext.BaseDirectory, "GameServer.dll")}\" {Port} \"{dir}\"") {
			RedirectStandardOutput = true, RedirectStandardInput = true, UseShellExecute = false });
		m_Server.OutputDataReceived += (o, e) => {
			if (e.Data != null && e.Data.StartsWith("game: "))
				lock (Sent) Sent.Add(e.Data.Substring(6));
		};
		m_Server.BeginOutputReadLine();
		AppDomain.CurrentDomain.ProcessExit += (o, e) => { try { m_Server.Kill(); } catch { } };
		WaitPort(Port + 1);   // the file server, which the stand-in starts after its login and game ports
		StartGame();
	}

	void StartGame()
	{
		FrameLoop.DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Port);
		Directory.CreateDirectory(FrameLoop.DataPath);
		File.WriteAllText(Path.Combine(FrameLoop.DataPath, "config.txt"), $"127.0.0.1\n{Port}\n");
		File.WriteAllText(Path.Combine(FrameLoop.DataPath, "LoadPath.txt"), $"http://127.0.0.1:{Port + 1}/\n");
		File.WriteAllText(Path.Combine(FrameLoop.DataPath, "HttpHost.txt"), $"http://127.0.0.1:{Port + 1}\n");
		// Other tests may have run a game of their own in this process before.
		if ((bool)main.g_DesktopGame) main.ResetToDefault();
		ClearForNewGame();
		FrameLoop.JavaActivity = PlatformActivity.Call;
		GameObject root = new GameObject("main");
		root.AddComponent<AndroidIAB>();
		root.AddComponent<LoadAPKManager>();
		root.AddComponent<main>();
		Step(5);
		m_Desktop = main.g_DesktopGame;
		if (!WaitFor(() => Desktop.GetForm(typeof(cFormLogin)).IsVisible()))
			throw new Exception("the login form did not show");
		// As a player takes a moment: the notices have come from the file server, and the controls take
		// clicks (none in their first 0.3 s, cGUIBase.OnMouseClick).
		// (A platform build asks for notices that the file server doesn't have.)
		WaitFor(() => main.g_ResourcesMgr.XmlWWW == null && main.g_ResourcesMgr.m_QueueList[(int)DOWNLOADRES_TYPE.Xml].Count == 0, 3000);
		Step(15);
	}

	/// <summary>Clears the engine and the statics the game fills once per process (a real game starts once),
	/// so that another game can start in this test process.</summary>
	public static void ClearForNewGame()
	{
		FrameLoop.Reset();
		// The desktop adds its colours to this table, and these keep the first manager ever set.
		cGUIDesktop.g_GUIColor = null;
		foreach (Type t in new[] { typeof(cCityServerUpdate), typeof(c2DMapServerUpdate), typeof(cCityUpgradeEventBase) })
			t.GetField("ms_pManager", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
	}

	/// <summary>Logs in as demo, plays the first character, and waits for the city's top bar.</summary>
	void EnterCity()
	{
		cFormLogin login = Form<cFormLogin>();
		Step(15);
		Tap(Find(login, "Edit", 0)); Type("demo");
		Tap(Find(login, "Edit", 1)); Type("demo1234");
		Tap(Find(login, "Button", 0));
		cFormSelectHero select = Form<cFormSelectHero>();
		if (!WaitFor(() => select.IsVisible()))
			throw new Exception("no character list; the screen shows: " + ScreenText());
		Tap(Find(select, "DefaultPlay"));
		if (!WaitFor(() => Form<cFormMainTop>().IsVisible() && Form<cFormMainBottom>().IsVisible(), 600))
			throw new Exception("did not enter the city");
		Step(30);
		foreach (Type t in new[] { typeof(cFormMainTop), typeof(cFormMainBottom), typeof(cFormMainBubble), typeof(cFormQuestList) })
			if (Desktop.GetForm(t) is cGUIForm f && f.IsVisible()) m_Hud.Add(f);
	}

	/// <summary>Back to the city with only the HUD up.</summary>
	void Home()
	{
		BackInCity();
		// A message whose handler throws stays at the head of the queue and blocks all later ones (the
		// game's own behaviour): one that a failed test left there must not take the later tests down.
		UnityScript.Lang.Array queue = (UnityScript.Lang.Array)typeof(MudClient).GetField("m_NetCommandList",
			System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(TcpSocket.MudClientMgr);
		object head = queue.length > 0 ? queue[0] : null;
		Step(3);
		if (head != null && queue.length > 0 && queue[0] == head) {
			Console.Error.WriteLine("GameSession: dropping a message whose handler keeps failing");
			TcpSocket.MudClientMgr.Reset();
		}
		Desktop.HideAllForms();
		foreach (cGUIForm f in m_Hud) f.Show();
		Step(5);
		lock (Sent) Sent.Clear();
	}

	/// <summary>Fails when the game still waits: its loading wait, 連線中 or the mask that waits for a form shows, or
	/// its buttons are locked (a reply in flight gets a moment to come).</summary>
	public static void AssertNoWait()
	{
		if (s_Session == null || main.g_DesktopGame != s_Session.m_Desktop) return;
		Func<string> wait = () => cLoadingControl.Get()?.IsVisible() == true ? "the loading wait (cFormLoadAni)"
			: cVIMControl.IsVisible() ? "the wait message (cFormVIM)" : s_Session.Form<cFormMask>().IsVisible() ? "the mask (cFormMask)"
			: Desktop.IsLockButton() ? "the buttons locked" : null;
		if (!s_Session.WaitFor(() => wait() == null, 200))
			throw new Exception("the game is left waiting: " + wait() + "; the screen shows: " + s_Session.ScreenText());
	}

	/// <summary>Back to the city as the player entered it: no battle, the buildings (and so the lord's
	/// level) and the formation of server.txt's [enter], the map too when a test left the city (its area
	/// too, as in the campaign) or a hero duel cleared it, and the camera where it starts.</summary>
	public void BackInCity()
	{
		if (main.g_PlayerProp.m_bBattling || main.g_BattleSceneManager.GetFlow() != null)
			main.g_BattleSceneManager.UnloadScene();
		Time.timeScale = 1f;
		List<string> lines = EnterLines("CT_BuildingShow ").Concat(EnterLines("CT_FormInit ")).ToList();
		cCityTerrainSet city = main.g_CityManager.GetCurrectTerrain();
		if (!main.g_PlayerProp.m_bInCityMap || main.g_PlayerProp.iAreaType != (int)cPlayerProp.e.eAreaTypeCity || city == null || city.GetDynamicObjectGeoBase(0) == null)
			lines.InsertRange(0, EnterLines("CT_NewMap "));
		Reply(lines.ToArray());
		main.g_CityManager.GetCamOrbit().GetComponent<Script_CameraOrbit>().ResetCamera();
	}

	/// <summary>Lines of one message in server.txt's [enter] sections.</summary>
	static IEnumerable<string> EnterLines(string message)
	{
		bool enter = false;
		foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "data", "server.txt"))) {
			if (line.StartsWith("[")) enter = line.Trim() == "[enter]";
			else if (line.Contains("$")) continue;   // the server fills these in for the player only
			else if (enter && line.StartsWith(message)) yield return line;
		}
	}

	public static DesktopGame Desktop { get { return main.g_DesktopGame; } }

	public T Form<T>() where T : cGUIForm { return (T)Desktop.GetForm(typeof(T)); }

	/// <summary>A row of the message table.</summary>
	public static string Msg(string key) { return main.g_StringTable.GetMessage(key); }

	/// <summary>The tab window.</summary>
	public cFormCommon Common() { return Form<cFormCommon>(); }

	/// <summary>Waits for the question form (cFormMultiUse) and taps its button.</summary>
	public void Confirm(int button)
	{
		cFormMultiUse m = Form<cFormMultiUse>();
		if (!WaitFor(() => m.IsVisible())) throw new Exception("no question");
		Tap(m.button[button]);
	}

	/// <summary>The castle (slot 1, CB01) at this level, which is also the player's level; 30 at login (server.txt [enter]).</summary>
	public void CastleLevel(int level) { Reply("CT_BuildingShow \"CB01\" w:1 l:10601001 w:" + level); }

	/// <summary>Taps the screen where the building in this city slot (position - 1) stands.</summary>
	public void TapBuilding(int slot)
	{
		GameObject b = main.g_CityManager.GetCurrectTerrain().GetDynamicObjectGeoBase(slot);
		Vector3 p = main.g_CityManager.GetCamera().WorldToScreenPoint(b.transform.position);
		Tap(p.x, Screen.height - p.y);
	}

	/// <summary>Taps the building in this city slot, then its menu's button.</summary>
	public void BuildingButton(int slot, int button)
	{
		TapBuilding(slot);
		cFormCityUpgrade upg = Form<cFormCityUpgrade>();
		if (!WaitFor(() => upg.IsVisible())) throw new Exception("no menu for the building in slot " + slot);
		Tap(Find(upg, "btn", button));
	}

	/// <summary>A button of the bottom bar by its tag (0 map, 1 heroes, 2 equipment, 3 campaign, ...).</summary>
	public cGUIPanel BottomButton(int tag) { return Form<cFormMainBottom>().m_BaseBtnArray.First(b => b.m_iTag == tag); }

	/// <summary>Taps the tab window's strip where it shows this slot's tab.</summary>
	public void TapTab(eFormCommonTab slot)
	{
		cFormCommon c = Form<cFormCommon>();
		int i = c.m_Tab.m_TabIndexList.Cast<eFormCommonTab>().ToList().IndexOf(slot);
		if (i < 0) throw new Exception(slot + " is not in the tab strip");
		cGUITabControl t = c.m_Tab;
		Tap(c.m_Rect.x + t.m_Rect.x + t.m_TabRect.x + t.m_TabRect.width * (i + 0.5f), c.m_Rect.y + t.m_Rect.y + t.m_TabRect.y + t.m_TabRect.height / 2);
	}

	public void Step(int frames = 5)
	{
		for (int i = 0; i < frames; i++) {
			FrameLoop.Step();
			Thread.Sleep(2);
		}
	}

	public bool WaitFor(Func<bool> cond, int maxFrames = 300)
	{
		for (int i = 0; i < maxFrames; i++) {
			if (cond()) return true;
			Step(1);
			Thread.Sleep(5);
		}
		return cond();
	}

	/// <summary>The first control under root with this ID (and tag, unless -1).</summary>
	public static cGUIBase Find(cGUIBase root, string id, int tag = -1)
	{
		if (root.m_ID == id && (tag < 0 || root.m_iTag == tag)) return root;
		if (root.m_ChildList != null)
			for (int i = 0; i < root.m_ChildList.length; i++)
				if (root.m_ChildList[i] is cGUIBase c && Find(c, id, tag) is cGUIBase hit) return hit;
		if (root is cGUITabControl tab)
			for (int p = 0; p < tab.m_TabChildList.length; p++)
				if (tab.m_TabChildList[p] is UnityScript.Lang.Array page)
					for (int i = 0; i < page.length; i++)
						if (page[i] is cGUIBase c && Find(c, id, tag) is cGUIBase hit) return hit;
		return null;
	}

	/// <summary>Taps the centre of a control where the screen shows it.</summary>
	public void Tap(cGUIBase control)
	{
		if (control == null) throw new ArgumentNullException(nameof(control));
		Vector2 p = OnScreen(control);
		Tap(p.x, p.y);
	}

	/// <summary>The screen point of a control's centre.</summary>
	public static Vector2 OnScreen(cGUIBase control)
	{
		Vector2 p = new Vector2(control.m_Rect.width / 2, control.m_Rect.height / 2);
		for (cGUIBase c = control; c != null; c = c.m_Parent) { p.x += c.m_Rect.x; p.y += c.m_Rect.y; }
		Rect r = Desktop.GetScaleRect(new Rect(p.x, p.y, 0, 0));
		return new Vector2(r.x, r.y);
	}

	/// <summary>Taps a control that a list panel draws but isn't its parent (rows copied from a template keep the
	/// template's parent): the rects of the path, outermost first, are relative to the list.</summary>
	public void TapIn(cGUIBase list, params cGUIBase[] path)
	{
		Vector2 p = Vector2.zero;
		for (cGUIBase c = list; c != null; c = c.m_Parent) { p.x += c.m_Rect.x; p.y += c.m_Rect.y; }
		foreach (cGUIBase c in path) { p.x += c.m_Rect.x; p.y += c.m_Rect.y; }
		cGUIBase last = path[path.Length - 1];
		Rect r = Desktop.GetScaleRect(new Rect(p.x + last.m_Rect.width / 2, p.y + last.m_Rect.height / 2, 0, 0));
		Tap(r.x, r.y);
	}

	/// <summary>Opens the bottom bar's map chooser and taps one of its maps.</summary>
	public void ChooseMap(eBtnSet map)
	{
		Tap(Form<cFormMainBottom>().m_BaseBtnArray[0]);
		Tap(Form<cFormBtnSet>().m_BtnIcon[(int)map]);
	}

	/// <summary>Opens the top bar's shop menu and taps one of its entries.</summary>
	public void ShopMenu(eBtnSet entry)
	{
		Tap(Form<cFormMainTop>().m_BtnShop);
		cFormBtnSet menu = Form<cFormBtnSet>();
		if (!WaitFor(() => menu.IsVisible())) throw new Exception("the shop menu did not show");
		Tap(menu.m_BtnIcon[(int)entry]);
	}

	public void Tap(float x, float y)
	{
		FrameLoop.Tap(x, y);
		Step(12);
	}

	public void Type(string text) { FrameLoop.Type(text); Step(3); }

	public void Key(KeyCode key) { FrameLoop.Key(key); Step(3); }

	public string ScreenText() { return string.Join("\n", FrameLoop.LastFrame.Select(d => d.Text).Where(t => !string.IsNullOrEmpty(t))); }

	/// <summary>Waits until the server stand-in has received a command starting with prefix.</summary>
	public bool WaitSent(string prefix, int maxFrames = 300)
	{
		return WaitFor(() => { lock (Sent) return Sent.Any(c => c.StartsWith(prefix)); }, maxFrames);
	}

	/// <summary>The server stand-in sends these message lines (server.txt syntax) to the game client now.</summary>
	public void Reply(params string[] lines)
	{
		foreach (string line in lines)
			m_Server.StandardInput.WriteLine(line);
		m_Server.StandardInput.Flush();
		Step(10 + lines.Length);
	}

	// Below the system's ephemeral range (32768 up), where outgoing connections could take a port meanwhile.
	static int FreePorts()
	{
		for (int p = 10000 + Environment.ProcessId % 20000; ; p += 3) {
			try {
				foreach (int q in new[] { p, p + 1, p + 2 }) { TcpListener l = new TcpListener(IPAddress.Loopback, q); l.Start(); l.Stop(); }
				return p;
			} catch (SocketException) { }
		}
	}

	static void WaitPort(int port)
	{
		for (int i = 0; i < 200; i++) {
			try { using (new TcpClient("127.0.0.1", port)) return; } catch (SocketException) { Thread.Sleep(50); }
		}
		throw new Exception("the server stand-in did not start");
	}
}
