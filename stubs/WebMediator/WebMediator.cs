// Stand-in for the WebMediator web-view plug-in: there is no web view, so no page is loaded or shown
// and no page message ever arrives; only the shown/hidden state is kept.
public class WebMediatorMessage
{
	public string path;
}

public static class WebMediator
{
	static bool s_Visible;

	public static void Install()
	{
	}

	public static void LoadUrl(string url)
	{
	}

	public static void SetMargin(int left, int top, int right, int bottom)
	{
	}

	public static void Show()
	{
		s_Visible = true;
	}

	public static void Hide()
	{
		s_Visible = false;
	}

	public static bool IsVisible()
	{
		return s_Visible;
	}

	public static WebMediatorMessage PollMessage()
	{
		return null;
	}
}
