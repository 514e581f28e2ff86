/*
 * Drives the in-game APK update screen. The form offers two choices, quit or download. It works
 * out a local file path for the requested version, then either opens a file already on disk or
 * starts a download coroutine on main.g_ResourcesMgr. The coroutine reports through three
 * callbacks: OnLoadProgress stores a value that OnUpdate turns into the percent label and bar,
 * OnFail restores the choice buttons, and OnLoadEnd writes the bytes to localpath. DetermineLoad
 * must run before OnLoadEnd or loadAPK, because it is what sets localpath. Opening the APK ends
 * with the app sending "quit" to the server and exiting.
 */
using System;
using Boo.Lang.Runtime;
using Boo.Lang;
using UnityEngine;
using System.IO;
using System.Runtime.CompilerServices;

[Serializable]
public class cFormLoadAPK : cGUIForm
{
	public cGUILabel m_WaitLabel;

	public cGUILabel m_ProgressLabel;

	public cGUIProgressBar m_ProgressBar;

	/// <summary>
	/// Indexed by each component's m_iTag. Tag 0 is the quit button and tag 1 the download button,
	/// as handled in OnUpdateBtnClick.
	/// </summary>
	public cGUIButton[] m_UpdateBtn = new cGUIButton[2];

	public cGUILayout m_UpdateLayout;

	public WWW ww;

	/// <summary>
	/// Download progress as reported by the coroutine. OnUpdate multiplies it by 100, so it is
	/// treated as a fraction, and OnShow resets it to 0.
	/// </summary>
	public float m_Percent;

	/// <summary>
	/// Download URL. OnReady replaces it according to the build flags, and SetIOSPath can also
	/// replace it. OnUpdateBtnClick passes it through main.OnHttpHost before use.
	/// </summary>
	public string sz_path = "http://192.168.1.232/builds/AndroidTest/bass_test.apk";

	/// <summary>
	/// Full target path of the APK. DetermineLoad sets it, and OnLoadEnd and loadAPK read it.
	/// </summary>
	public string localpath;

	public string szFilename = "BassUpdate.apk";

	/// <summary>
	/// Version embedded in the file name. It keeps this default unless SetNewVersion receives a
	/// version different from main.g_szAndroidVersion.
	/// </summary>
	public string szVersion = "5000";

	/// <summary>
	/// Subfolder under Application.persistentDataPath. DetermineLoad resets it from the build flags
	/// on every call.
	/// </summary>
	public string szCatelog = "brirovoQA";

	public cFormLoadAPK()
	{
	}

	public override void OnNewComponent(cGUIBase obj)
	{
		string a = obj.m_ID;
		if (a == "WaitLabel")
		{
			this.m_WaitLabel = obj as cGUILabel;
		}
		else if (a == "ProgressLabel")
		{
			this.m_ProgressLabel = obj as cGUILabel;
		}
		else if (a == "ProgressBar")
		{
			this.m_ProgressBar = obj as cGUIProgressBar;
		}
		else if (a == "UpdateLayout")
		{
			this.m_UpdateLayout = obj as cGUILayout;
		}
		else if (a == "UpdateBtn")
		{
			// m_iTag must be 0 or 1 because the array has two slots. Both buttons share
			// OnUpdateBtnClick, which tells them apart by the same tag.
			this.m_UpdateBtn[obj.m_iTag] = obj as cGUIButton;
			this.m_UpdateBtn[obj.m_iTag].m_OnMouseClick = this.OnUpdateBtnClick;
		}
	}

	public override void OnReady()
	{
		// Each nested flag overrides the URL chosen by the enclosing one, so the most specific
		// flag that is set wins. An __define_eng__ build outside the __define_Brirovo__ branch
		// keeps the field's initial value.
		if (main.__define_Brirovo__)
		{
			sz_path = "http://203.0.113.4/qa/Android/PATCH/bass_update.apk";
			if (main.__define_gbcb__)
			{
				sz_path = "http://update.example/Android/yun/PATCH/bass_update.apk";
				if (main.__define_360__)
				{
					sz_path = "http://update.example/Android/360/PATCH/bass_update.apk";
					if (main.__define_BrirovoTest__)
						sz_path = "http://203.0.113.4/qa/Android/SDK/PATCH/bass_update.apk";
				}
				else if (main.__define_uc__)
					sz_path = "http://update.example/Android/uc/PATCH/bass_update.apk";
				else if (main.__define_wan__)
					sz_path = "http://update.example/Android/wan/PATCH/bass_update.apk";
				else if (main.__define_yyh__)
					sz_path = "http://update.example/Android/yyh/PATCH/bass_update.apk";
				else if (main.__define_xia__)
					sz_path = "http://update.example/Android/xia/PATCH/bass_update.apk";
				else if (main.__define_duoku__)
					sz_path = "http://update.example/Android/duoku/PATCH/bass_update.apk";
				else if (main.__define_wanpu__)
					sz_path = "http://update.example/Android/wanpu/PATCH/bass_update.apk";
				else if (main.__define_huawei__)
					sz_path = "http://update.example/Android/huawei/PATCH/bass_update.apk";
			}
			else if (main.__define_BrirovoTest__)
				sz_path = "http://203.0.113.4/qa/Android/PATCHTest/bass_update.apk";
		}
		else if (!main.__define_eng__)
		{
			if (main.__define_gb__)
				sz_path = "http://203.0.113.206/builds/Android/GB/bass_test.apk";
			else
				sz_path = "http://203.0.113.206/builds/Android/TWN/bass_test.apk";
		}
		// The wait and progress labels start hidden and are shown only once the download button is
		// pressed.
		this.m_WaitLabel.SetCaption(main.g_StringTable.GetMessage("UIDownLoad_0001"));
		this.m_WaitLabel.Hide();
		this.m_UpdateLayout.ParseMsg(main.g_StringTable.GetMessage("UIDownLoad_0000"));
		this.m_ProgressLabel.Hide();
		this.m_UpdateBtn[0].SetCaption(main.g_StringTable.GetMessage("UIDownLoad_0002"));
		this.m_UpdateBtn[1].SetCaption(main.g_StringTable.GetMessage("UIDownLoad_0003"));
	}

	public override void OnShow()
	{
		this.m_Percent = 0f;
	}

	public override void OnUpdate()
	{
		base.OnUpdate();
		// Truncates to a whole percent: 0.456 gives 45 and the caption "45%". Anything under 0.01
		// gives 0, which blanks the caption and leaves the bar where it was.
		float p = this.m_Percent * 100f;
		int i = (int)p;
		if (i > 0)
		{
			this.m_ProgressLabel.SetCaption(i.ToString() + "%");
			this.m_ProgressBar.SetPercent(this.m_Percent);
		}
		else
		{
			this.m_ProgressLabel.SetCaption(string.Empty);
		}
	}

	public virtual void SetNewVersion(string newVersion)
	{
		// A version equal to the running one leaves szVersion unchanged, so the file name keeps
		// whichever version was stored before.
		if (((newVersion != main.g_szAndroidVersion)))
		{
			this.szVersion = newVersion;
		}
	}

	public virtual void OnLoadProgress(float progress)
	{
		this.m_Percent = progress;
	}

	/// <summary>
	/// Returns true when a download is still needed. Example: with __define_Brirovo__ and
	/// __define_gbcb__ set and szVersion "5000", localpath becomes
	/// persistentDataPath/brirovoBASS/BassUpdate5000.apk. If that file exists, loadAPK runs at
	/// once, which quits the application, and false is returned.
	/// </summary>
	public virtual bool DetermineLoad()
	{
		if (main.__define_Brirovo__)
		{
			this.szCatelog = "brirovoQA";
			if (main.__define_gbcb__)
			{
				this.szCatelog = "brirovoBASS";
			}
		}
		else
		{
			this.szCatelog = "TWNBassUpdate";
		}
		this.szFilename = "BassUpdate" + this.szVersion + ".apk";
		this.localpath = string.Format("{0}/{1}/{2}", Application.persistentDataPath, this.szCatelog, this.szFilename);
		if (File.Exists(this.localpath))
		{
			Debug.Log("file already exist");
			this.loadAPK();
			return false;
		}
		else
		{
			return true;
		}
	}

	/// <summary>
	/// Only replaces sz_path. The next download started by OnUpdateBtnClick uses the new value.
	/// </summary>
	public virtual void SetIOSPath(string szPath)
	{
		this.sz_path = szPath;
	}

	public virtual void OnUpdateBtnClick(cGUIBase obj)
	{
		int i = obj.m_iTag;
		if (((i == 0)))
		{
			// Tag 0 leaves the game: the form is hidden, the server is sent "quit", and then the
			// application exits.
			this.Hide();
			TcpSocket.MudServerMgr.SInput.SendData("quit");
			Application.Quit();
		}
		else
		{
			if (((i == 1)))
			{
				if ((bool)main.g_ResourcesMgr)
				{
					// The UI switches to progress mode before DetermineLoad runs. DetermineLoad
					// also refreshes localpath for OnLoadEnd. When it returns false, the APK was
					// already on disk and loadAPK has already run.
					this.m_WaitLabel.Show();
					this.m_ProgressLabel.Show();
					this.m_ProgressBar.Show();
					this.m_UpdateBtn[0].Hide();
					this.m_UpdateBtn[1].Hide();
					if (!this.DetermineLoad())
						return;
					// The catalog folder is created first because File.WriteAllBytes in OnLoadEnd
					// does not create missing directories.
					DirectoryInfo dir = new DirectoryInfo(string.Format("{0}/{1}", Application.persistentDataPath, this.szCatelog));
					if (!dir.Exists)
					{
						Debug.Log("Creating subdirectory");
						dir.Create();
					}
					string szURL = this.sz_path;
					szURL = main.OnHttpHost(szURL);
					// The coroutine runs on the resources manager, and its three callbacks are
					// methods of this form.
					main.g_ResourcesMgr.StartCoroutine_Auto(main.g_ResourcesMgr.LoadAndroidUpdateAPK(szURL, this.OnFail, this.OnLoadProgress, this.OnLoadEnd));
				}
			}
		}
	}

	public virtual void OnFail(bool @bool)
	{
		// Only a true argument is handled. The UI returns to the quit/download choice and, when a
		// cFormSysVIM form exists, an error message is shown.
		if (@bool)
		{
			this.m_WaitLabel.Hide();
			this.m_ProgressLabel.Hide();
			this.m_ProgressBar.Hide();
			this.m_UpdateBtn[0].Show();
			this.m_UpdateBtn[1].Show();
			cFormSysVIM FormSystem = (cFormSysVIM)(cGUIForm)main.g_DesktopGame.GetForm(typeof(cFormSysVIM));
			if (FormSystem == null)
			{
				return;
			}
			FormSystem.Parse("can't not download update file!");
		}
	}

	public virtual void OnLoadEnd(WWW wwwTemp)
	{
		// A result that is not yet done is ignored. An error hides the form without restoring the
		// buttons. A successful result with no bytes writes nothing, but loadAPK still runs and
		// tries to open whatever is at localpath.
		if (wwwTemp.isDone)
		{
			if (((wwwTemp.error != null)))
			{
				Debug.Log("error is :" + wwwTemp.error);
				Debug.Log("there is no file in this catelog or download fail");
				this.Hide();
				return;
			}
			else
			{
				Debug.Log("localpath is " + this.localpath);
				if (((wwwTemp.bytes).Length > 0))
				{
					Debug.Log("write file");
					File.WriteAllBytes(this.localpath, wwwTemp.bytes);
				}
				else
				{
					Debug.Log("file length is zero!");
				}
				this.loadAPK();
				return;
			}
		}
	}

	public virtual void loadAPK()
	{
		// m_NeedPause is cleared around the open call and set again afterwards. The app then sends
		// "quit" and exits whether or not g_LoadAPKManager existed.
		Brirovo.m_NeedPause = false;
		if (((main.g_LoadAPKManager == null)))
		{
			Debug.Log("get component fail");
		}
		else
		{
			main.g_LoadAPKManager.init();
			main.g_LoadAPKManager.OpenAPK(localpath);
		}
		Brirovo.m_NeedPause = true;
		TcpSocket.MudServerMgr.SInput.SendData("quit");
		Application.Quit();
	}
}
