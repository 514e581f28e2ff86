using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Starts the game's `main` through the frame loop, as the host does, and checks the login form.
public class StartTests
{
	[Fact]
	public void MainBringsUpTheLoginForm()
	{
		FrameLoop.Reset();
		FrameLoop.DataPath = Path.Combine(Path.GetTempPath(), "start-" + Guid.NewGuid().ToString("N"));
		// No server here: downloads and the socket point at a closed loopback port.
		File.WriteAllText(Path.Combine(FrameLoop.DataPath, "config.txt"), "127.0.0.1\n1\n");
		File.WriteAllText(Path.Combine(FrameLoop.DataPath, "LoadPath.txt"), "http://127.0.0.1:1/\n");

		new GameObject("main").AddComponent<main>();
		for (int i = 0; i < 5; i++) FrameLoop.Step();

		cFormLogin login = main.g_DesktopGame.GetForm(typeof(cFormLogin)) as cFormLogin;
		Assert.True(login.IsVisible());
		Assert.Equal(main.g_StringTable.GetMessage("login", 1), login.label[0].GetCaption());
		Assert.Equal(main.g_StringTable.GetMessage("login", 3), login.button[0].GetCaption());
		Assert.True(login.edit[0].IsVisible() && login.edit[1].IsVisible());
		Assert.Equal(cGUIEdit.EEDIT_TYPE.ePasswd, login.edit[1].m_EditType);

		string[] drawn = FrameLoop.LastFrame.Select(d => d.Text).ToArray();
		foreach (string caption in new[] { "帳號", "密碼", "登入", "註冊帳號", "語言" })
			Assert.Contains(caption, drawn);
		Assert.False(main.g_DesktopGame.GetForm(typeof(cFormLanguage)).IsVisible());
	}
}
