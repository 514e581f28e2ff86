using System.IO;
using UnityEngine;
using Xunit;

// The login form's side jobs: registration, language, platform sign-in, version check, extra downloads.
public class AccountTests
{
	// The login form on top (over the city too: these jobs need only the desktop and the file server).
	static cFormLogin Login(GameSession s)
	{
		cFormLogin login = s.Form<cFormLogin>();
		login.ShowToFront();
		s.Step(3);
		return login;
	}

	// A new start of the shared game (sockets closed first, so nothing queued carries over).
	static GameSession Restart()
	{
		if ((bool)main.g_DesktopGame) main.ResetToDefault();
		FrameLoop.Reset();
		return GameSession.Started();
	}

	static cFormAccount OpenRegister(GameSession s)
	{
		File.WriteAllText(Path.Combine(FrameLoop.DataPath, "HttpHost.txt"), "http://127.0.0.1:" + (s.Port + 1) + "\n");
		s.Tap(Login(s).button[1]);
		cFormAccount form = s.Form<cFormAccount>();
		Assert.True(form.IsVisible());
		return form;
	}

	static void Fill(GameSession s, cFormAccount form, string name, string pw, string again)
	{
		s.Tap(form.edit[0]); s.Type(name);
		s.Tap(form.edit[1]); s.Type(pw);
		s.Tap(form.edit[2]); s.Type(again);
		s.Tap(form.button);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void LoginAgainAfterTheServerSendsThePlayerBack(bool onWorldMap)
	{
		GameSession s = GameSession.InCity();
		if (onWorldMap) {
			s.ChooseMap(eBtnSet.eBtnWorld);
			Assert.True(s.WaitFor(() => s.ScreenText().Contains("洛陽")));
		}
		// The game server's MT_CConnect: its 確定 returns to the login form (cFormLogin.LoginError).
		s.Reply("MT_CConnect w:2");
		s.Confirm(2);
		cFormLogin login = s.Form<cFormLogin>();
		Assert.True(s.WaitFor(() => login.IsVisible()));
		Assert.DoesNotContain("城堡", s.ScreenText());	// the city's building plates went with the game
		Assert.DoesNotContain("洛陽", s.ScreenText());	// and so did the world map
		s.Tap(login.button[0]);
		cFormSelectHero select = s.Form<cFormSelectHero>();
		Assert.True(s.WaitFor(() => select.IsVisible()), s.ScreenText());
		s.Tap(GameSession.Find(select, "DefaultPlay"));
		Assert.True(s.WaitFor(() => s.Form<cFormMainTop>().IsVisible() && s.ScreenText().Contains("城堡"), 600));
	}

	[Fact]
	public void RegisterAnAccountOnTheFileServer()
	{
		GameSession s = GameSession.Started();
		cFormAccount form = OpenRegister(s);
		Assert.Contains("確認密碼", s.ScreenText());
		string name = "new" + s.Port;
		Fill(s, form, name, "secret123", "secret123");
		cFormMultiUse pop = s.Form<cFormMultiUse>();
		Assert.True(s.WaitFor(() => pop.IsVisible() && s.ScreenText().Contains("註冊成功。")));
		Assert.False(form.IsVisible());
		// The account is kept: registering it again gets the server's "fail:-1", the code's message 26.
		s.Tap(pop.button[2]);
		form = OpenRegister(s);
		Fill(s, form, name, "secret123", "secret123");
		Assert.True(s.WaitFor(() => pop.IsVisible() && s.ScreenText().Contains("此帳號已被註冊。")));
		s.Tap(pop.button[2]);
		form.Hide();
	}

	[Fact]
	public void RegisterChecksThePasswords()
	{
		GameSession s = GameSession.Started();
		cFormAccount form = OpenRegister(s);
		cFormMultiUse pop = s.Form<cFormMultiUse>();
		Fill(s, form, "newuser", "short", "short");
		Assert.True(pop.IsVisible());
		Assert.Contains("密碼需為8到14個英文字母或數字。", s.ScreenText());
		s.Tap(pop.button[2]);
		Fill(s, form, "newuser", "secret123", "secret124");
		Assert.True(pop.IsVisible());
		Assert.Contains("兩次輸入的密碼不一致。", s.ScreenText());
		s.Tap(pop.button[2]);
		form.Hide();
	}

	// Picks a language on the login form's 語言 and confirms; the game reads it at the next start.
	static GameSession ChooseLanguage(GameSession s, int button)
	{
		s.Tap(Login(s).button[2]);
		cFormLanguage form = s.Form<cFormLanguage>();
		Assert.True(form.IsVisible());
		s.Tap(form.button[button]);
		Assert.True(s.Form<cFormMultiUse>().IsVisible());
		s.Tap(s.Form<cFormMultiUse>().button[0]);
		return Restart();
	}

	[Fact]
	public void LanguageIsSavedAndReadAtTheNextStart()
	{
		GameSession s = GameSession.Started();
		string saved = Path.Combine(FrameLoop.DataPath, "language.txt");
		try {
			s = ChooseLanguage(s, 1);
			Assert.Equal("2", File.ReadAllText(saved).Trim());
			Assert.Equal("帐号", s.Form<cFormLogin>().label[0].GetCaption());
			s = ChooseLanguage(s, 2);
			Assert.Equal(eLanguage.English, main.g_StringTable.m_iLanguage);
			Assert.Equal("Account", s.Form<cFormLogin>().label[0].GetCaption());
			Assert.Contains("Log in", s.ScreenText());
			// English has no tables of its own: TWN's are read.
			Assert.Equal("255", main.g_StringTable.GetString("90701001", "R"));
			// An item's level goes into the English message's {0}, with or without the eng flag.
			cEquipItem item = new cEquipItem(10208101);
			item.m_iLevel = 3;
			Assert.EndsWith("神兵碎片 Lv 3", item.GetNameToolTip());
		}
		finally {
			File.Delete(saved);
			Restart();
		}
	}

	[Fact]
	public void PlatformSignInReachesTheLoginServer()
	{
		// The flags Brirovo.SetAndroidEnviroment sets for the "yunQA" channel; main adds Brirovo at start.
		main.__define_gb__ = main.__define_Brirovo__ = true;
		main.__define_qa__ = false;
		try {
			GameSession s = Restart();
			cFormLogin login = s.Form<cFormLogin>();
			Assert.True((bool)main.g_Brirovo);
			Assert.False(login.panel.IsVisible());
			Assert.Contains("平台登录", s.ScreenText());   // a gb build reads the GB messages
			// A sign-in the platform refused (user "null", ticket "0") logs nobody in.
			FrameLoop.UnitySendMessage("main", "OnBrirovoResult", "null\n0\n0");
			s.Step(30);
			Assert.Equal("", login.edit[0].GetText());
			Assert.True(login.IsVisible());
			// The platform's stand-in signs its user in and answers with the user id, ticket and channel.
			s.Tap(login.button[3]);
			cFormSelectHero select = s.Form<cFormSelectHero>();
			Assert.True(s.WaitFor(() => select.IsVisible()));
			Assert.Equal(PlatformActivity.UserId, login.edit[0].GetText());
			Assert.Equal("#0", login.m_szPrompt);
		}
		finally {
			main.__define_gb__ = main.__define_Brirovo__ = false;
			main.__define_qa__ = true;
			File.Delete(Path.Combine(FrameLoop.DataPath, "PromptValue.txt"));
			Restart();
		}
	}

	// The ralvilor build signs in by itself when the login form shows, and logs in with the user id, ticket
	// and timestamp (MT_LLogin2).
	[Fact]
	public void RalvilorSignsInWhenTheLoginFormShows()
	{
		main.__define_eng__ = main.__define_ralvilor__ = true;
		main.__define_qa__ = false;
		try {
			GameSession s = Restart();
			cFormSelectHero select = s.Form<cFormSelectHero>();
			Assert.True(s.WaitFor(() => select.IsVisible()));
			Assert.Equal(PlatformActivity.UserId, s.Form<cFormLogin>().edit[0].GetText());
		}
		finally {
			main.__define_eng__ = main.__define_ralvilor__ = false;
			main.__define_qa__ = true;
			Restart();
		}
	}

	[Fact]
	public void NewerVersionOnTheFileServerDownloadsTheUpdate()
	{
		// Builds other than QA check the version when the login form shows.
		string served = Path.Combine(System.AppContext.BaseDirectory, "data", "files", "TWN", "UpdateVersion.txt");
		main.__define_qa__ = false;
		File.WriteAllText(served, "2");
		try {
			GameSession s = Restart();
			cFormLoadAPK form = s.Form<cFormLoadAPK>();
			Assert.True(s.WaitFor(() => form.IsVisible() && s.ScreenText().Contains("發現新版本，是否下載更新？")));
			s.Step(10); // a control takes no click in its first 0.3 s (cGUIBase.OnMouseClick)
			File.WriteAllText(Path.Combine(FrameLoop.DataPath, "HttpHost.txt"), "http://127.0.0.1:" + (s.Port + 1) + "\n");
			string apk = Path.Combine(FrameLoop.DataPath, "TWNBassUpdate", "BassUpdate2.apk");
			if (File.Exists(apk)) File.Delete(apk);
			s.Tap(form.m_UpdateBtn[1]);
			Assert.True(s.WaitFor(() => File.Exists(apk)));
			Assert.Equal("update package stand-in\n", File.ReadAllText(apk));
		}
		finally {
			File.WriteAllText(served, "1");
			main.__define_qa__ = true;
			// Application.Quit only logs here: the "quit" sent on the way out is dropped with the sockets.
			Restart();
		}
	}

	// The [enter] CharScore of server.txt with the player's castle (item 27).
	static string CharScore(int castle)
	{
		return "CT_CharScore [ \"G-Arthur\" \"Arthur\" \"Arthur\" 1 40 [0 0 0 0 0 0] 5000 3000 1000 200 50 10 0 65793 0 0 0 0 0 60 2 5 \"\" 0 0 [] 0 "
			+ castle + " 99 0 0 0 0 0 0 0 0 0 3 99 0 0 0 0 99 0 ]";
	}

	[Fact]
	public void SecondPackDownloadsOnEntryThenGivesTheReward()
	{
		GameSession s = GameSession.InCity();
		string pack = Path.Combine(FrameLoop.DataPath, "bundles", "Download", "2nd.unity3d");
		if (File.Exists(pack)) File.Delete(pack);
		main.g_PlayerProp.m_bDownloadReward = false;
		try {
			// Entering with a castle of level 60: the character data queues the 2nd pack, and the server's
			// signal 1 starts the start-up pop-up chain (as at a fresh entry).
			main.g_ShowFormControlA.MainShow = -1;
			s.Reply(CharScore(10604004));
			s.Reply("CT_Signal w:1");
			cFormCheckDownload form = s.Form<cFormCheckDownload>();
			Assert.True(s.WaitFor(() => form.m_BtnGet.IsVisible()));
			Assert.True(File.Exists(pack));
			Assert.Equal("下載中…... 1KB/1KB (100%)", form.m_content.GetCaption());
			Assert.Contains("下載完成，請領取獎勵。", s.ScreenText());
			s.Tap(form.m_BtnGet);
			Assert.True(s.WaitSent("dl_split 502"));
			Assert.True(s.WaitFor(() => main.g_PlayerProp.m_bDownloadReward && s.ScreenText().Contains("已領取下載獎勵。")));
			Assert.False(form.IsVisible());
			// Stored packs are not fetched again, and with the reward taken the window stays closed.
			s.Reply(CharScore(10604004));
			Assert.Empty(main.g_ResourceDownload.m_DownloadTemp);
			Assert.False(main.g_ShowFormControlA.ShowForm[0] || form.IsVisible());
		}
		finally {
			s.Reply(CharScore(99));
		}
	}

	[Fact]
	public void ThirdPackDownloadsAtCastleLimit100ThenGivesTheReward()
	{
		GameSession s = GameSession.InCity();
		string pack = Path.Combine(FrameLoop.DataPath, "bundles", "Download", "3th.unity3d");
		if (File.Exists(pack)) File.Delete(pack);
		main.g_PlayerProp.m_bDownloadReward2 = false;
		try {
			// 長安 (10604005) has level_limit 100: the character data queues the 3rd pack.
			s.Reply(CharScore(10604005));
			cFormCheckDownload form = s.Form<cFormCheckDownload>();
			Assert.True(s.WaitFor(() => form.m_BtnGet.IsVisible()));
			Assert.True(File.Exists(pack));
			Assert.Contains("下載完成，請領取獎勵。", s.ScreenText());
			s.Tap(form.m_BtnGet);
			Assert.True(s.WaitSent("dl_split 503"));
			Assert.True(s.WaitFor(() => main.g_PlayerProp.m_bDownloadReward2 && s.ScreenText().Contains("已領取下載獎勵。")));
		}
		finally {
			s.Reply(CharScore(99));
		}
	}
}
