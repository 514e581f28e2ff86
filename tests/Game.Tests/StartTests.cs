using System.Linq;
using Xunit;

// `main` started through the frame loop (the shared session waits for the login form to show):
// the login form's controls are up with their captions from the message table.
public class StartTests
{
	[Fact]
	public void MainBringsUpTheLoginForm()
	{
		GameSession s = GameSession.Started();
		cFormLogin login = s.Form<cFormLogin>();
		Assert.Equal("帳號", login.label[0].GetCaption());
		Assert.Equal("密碼", login.label[1].GetCaption());
		Assert.Equal("登入", login.button[0].GetCaption());
		Assert.Equal("註冊帳號", login.button[1].GetCaption());
		Assert.Equal("語言", login.button[2].GetCaption());
		Assert.True(login.edit[0].IsVisible() && login.edit[1].IsVisible());
		Assert.Equal(cGUIEdit.EEDIT_TYPE.ePasswd, login.edit[1].m_EditType);
		// Before another test has logged in, the screen shows it.
		if (login.IsVisible())
		{
			string[] drawn = UnityEngine.FrameLoop.LastFrame.Select(d => d.Text).ToArray();
			foreach (string caption in new[] { "帳號", "密碼", "登入", "註冊帳號", "語言" })
				Assert.Contains(caption, drawn);
		}
	}
}
