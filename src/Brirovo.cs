/*
 * Bridges the game to the Android activity through Unity's JNI wrappers: each outgoing call
 * fetches UnityPlayer.currentActivity and invokes a Java method named with the Brirovo_ prefix,
 * usually passing the cached prompt value. Awake runs Init, which resolves that value from a
 * cached text file or from the activity, sets rotation rules and then calls Brirovo_Init, so later
 * calls rely on it having run. The static SetAndroidEnviroment turns the activity's platform
 * string into main.__define_* flags, which several handlers read to decide whether to forward a
 * call. String callbacks bring back login results, exit requests and a delayed quit that Update
 * carries out.
 */
using System;
using UnityEngine;

[Serializable]
public class Brirovo : MonoBehaviour
{
	 /// <summary>
	 /// Filled in Init and passed along with most Java calls, as the only argument for the button
	 /// handlers and as the second argument for the pay calls.
	 /// </summary>
	 public string m_PromptValue;
	 /// <summary>
	 /// Game-clock deadline for Application.Quit; zero or below means no quit is pending.
	 /// </summary>
	 public float fQuitTime;
	 public bool m_CanOnResume;
	 /// <summary>
	 /// Starts true and is cleared by Init, SetAndroidEnviroment and most outgoing calls; closeBtn
	 /// and CallPause do not touch it.
	 /// </summary>
	 [NonSerialized]
	 public static bool m_NeedPause = true;
	 public bool m_ControlOrientation;
	 public virtual void Awake()
	 {
	 	// Running Init from Awake means the Java side is initialised as soon as the component
	 	// wakes, before Start or any button call.
	 	Init();
	 }
	 public virtual void LoadPromptValue(string path)
	 {
	 
	 }
	 /// <summary>
	 /// The string argument is ignored; the reset happens only when one channel flag is set.
	 /// </summary>
	 public virtual void OnBrirovoResetLogin(string ss)
	 {
	 if(main.__define_wanpu__)
	    main.ResetToDefault();
	 }
	 public virtual void Init()
	 {
	 	m_NeedPause = false;
	 	AndroidJavaClass jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
	 	AndroidJavaObject currentActivity = jo.GetStatic<AndroidJavaObject>("currentActivity");
	 	// The file caches the prompt value, so the activity is asked only when the file is absent;
	 	// a present file always wins over the activity's current answer.
	 	string filePath = cStringTable.ParseFilePath("PromptValue.txt");
	 	if(System.IO.File.Exists(filePath))
	 	{
	 		Debug.Log("promptvalue file exist ");
			// Only the first line is read; an empty file gives a null prompt value, which is then
			// passed on to Brirovo_Init.
			System.IO.StreamReader sr = System.IO.File.OpenText(filePath);
			if(sr != null)
				m_PromptValue = sr.ReadLine();
			sr.Close();
	 	}
	 	else
	 	{
	 		Debug.Log("no file create file and load promptvalue");
	 		m_PromptValue = currentActivity.Call<string>("GetPromptChannel");
	 		Debug.Log("promptvalue:" + m_PromptValue);
	 		// Writing the fetched value here makes the next launch take the file branch instead of
	 		// asking the activity again.
	 		System.IO.StreamWriter sw = System.IO.File.CreateText(filePath);
	 		if(sw != null)
	 		{
		 	sw.WriteLine(m_PromptValue);
		 	sw.Close();
		 	}
	 	}
	 	// Rotation is enabled first and then narrowed by the activity's answer: "0" turns off
	 	// every autorotate direction, "1" allows only the two landscape directions, and any other
	 	// answer keeps the autorotate settings already in force.
	 	Screen.orientation = ScreenOrientation.AutoRotation;
		string autoOrientation = currentActivity.Call<string>("GetOrientation");
	 	if(autoOrientation == "0")
	 	{
	 		Screen.autorotateToLandscapeLeft = false;
			Screen.autorotateToLandscapeRight = false;
			Screen.autorotateToPortrait = false;
			Screen.autorotateToPortraitUpsideDown = false;
	 	}
	 	else if(autoOrientation == "1")
	 	{
			Screen.autorotateToLandscapeLeft = true;
			Screen.autorotateToLandscapeRight = true;
			Screen.autorotateToPortrait = false;
			Screen.autorotateToPortraitUpsideDown = false;
	 	}
		Debug.Log("the final promptvalue is :" + m_PromptValue);
	 	// Brirovo_Init is sent last so the Java side receives the already resolved prompt value.
	 	currentActivity.Call("Brirovo_Init",m_PromptValue);
	 }
	 /// <summary>
	 /// Reads the activity's platform string and raises matching main flags; apart from clearing
	 /// __define_qa__ it only sets flags to true, so flags raised earlier are never lowered here.
	 /// </summary>
	 public static void SetAndroidEnviroment()
	 {
	 	m_NeedPause = false;
	 	AndroidJavaClass jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
	 	AndroidJavaObject currentActivity = jo.GetStatic<AndroidJavaObject>("currentActivity");
	 	string platform =  currentActivity.Call<string>("GetPlatform"); 
	 	Debug.Log("platform is  : "+platform);
		 // Most cases set a channel flag plus __define_gb__, __define_gbcb__ and
		 // __define_Brirovo__ and clear __define_qa__; "yun" sets no channel flag, "yunQA" also
		 // skips __define_gbcb__, and an unknown platform changes nothing, leaving __define_qa__
		 // at its prior value.
		 switch (platform)
		 {
		 case "91":
		 	main.__define_91__ = true;
		 	main.__define_gb__ = true;
			main.__define_gbcb__ = true;
			main.__define_Brirovo__ = true;
			main.__define_qa__ = false;
		 	break;
		 case "uc":
		 	main.__define_uc__ = true;
		 	main.__define_gb__ = true;
			main.__define_gbcb__ = true;
			main.__define_Brirovo__ = true;
			main.__define_qa__ = false;
		 	break;
		 case "yun":
		 	main.__define_gb__ = true;
			main.__define_gbcb__ = true;
			main.__define_Brirovo__ = true;
			main.__define_qa__ = false;
		 	break;
		 case "wan":
		 	main.__define_wan__ = true;
		 	main.__define_gb__ = true;
			main.__define_gbcb__ = true;
			main.__define_Brirovo__ = true;
			main.__define_qa__ = false;
		 	break;
		 case "360":
		 	main.__define_360__ = true;
		 	main.__define_gb__ = true;
			main.__define_gbcb__ = true;
			main.__define_Brirovo__ = true;
			main.__define_qa__ = false;
		 	break;
		 case "yyh":
		 	main.__define_yyh__ = true;
		 	main.__define_gb__ = true;
			main.__define_gbcb__ = true;
			main.__define_Brirovo__ = true;
			main.__define_qa__ = false;
		 	break;
		 case "lenovo":
		 	main.__define_lenovo__ = true;
		 	main.__define_gb__ = true;
			main.__define_gbcb__ = true;
			main.__define_Brirovo__ = true;
			main.__define_qa__ = false;
		 	break;
		 case "xia":
		 	main.__define_xia__ = true;
		 	main.__define_gb__ = true;
			main.__define_gbcb__ = true;
			main.__define_Brirovo__ = true;
			main.__define_qa__ = false;
		 	break;
		 case "lt":
		 	main.__define_lt__ = true;
		 	main.__define_gb__ = true;
			main.__define_gbcb__ = true;
			main.__define_Brirovo__ = true;
			main.__define_qa__ = false;
		 	break;
		 case "oppo":
		 	main.__define_oppo__ = true;
		 	main.__define_gb__ = true;
			main.__define_gbcb__ = true;
			main.__define_Brirovo__ = true;
			main.__define_qa__ = false;
		 	break;
		 case "duoku":
		 	main.__define_duoku__ = true;
		 	main.__define_gb__ = true;
			main.__define_gbcb__ = true;
			main.__define_Brirovo__ = true;
			main.__define_qa__ = false;
		 	break;
		 case "huawei":
		 	main.__define_huawei__ = true;
		 	main.__define_gb__ = true;
			main.__define_gbcb__ = true;
			main.__define_Brirovo__ = true;
			main.__define_qa__ = false;
		 	break;
		 case "wanpu":
		 	main.__define_wanpu__ = true;
		 	main.__define_gb__ = true;
			main.__define_gbcb__ = true;
			main.__define_Brirovo__ = true;
			main.__define_qa__ = false;
		 	break;
  			// Test builds set the same channel flag as their base channel and also set
  			// __define_BrirovoTest__.
  			case "lenovoTD":
			main.__define_lenovo__ = true;
			main.__define_BrirovoTest__ =  true;
		 	main.__define_gb__ = true;
			main.__define_gbcb__ = true;
			main.__define_Brirovo__ = true;
			main.__define_qa__ = false;
			break;
			case "360TD":
			main.__define_360__ = true;
			main.__define_BrirovoTest__ =  true;
		 	main.__define_gb__ = true;
			main.__define_gbcb__ = true;
			main.__define_Brirovo__ = true;
			main.__define_qa__ = false;
			break;
			 case "yunQA":
		 	main.__define_gb__ = true;
			main.__define_Brirovo__ = true;
			main.__define_qa__ = false;
		 	break;
		 	
		 	// The ralvilor builds set neither __define_gb__ nor __define_Brirovo__. Only "ralvilor" sets
		 	// __define_ralvilor_cb__.
		 	case "ralvilorQA":
		 	main.__define_eng__ = true;
			main.__define_ralvilor__ = true;
			main.__define_qa__ = false;
		 	break;
		 case "ralvilor":
		 	main.__define_eng__ = true;
			main.__define_ralvilor__ = true;
			main.__define_ralvilor_cb__ = true;
		 	main.__define_qa__ = false;
		 	break;
		 default:
		 	break;
		}
	 }
	 /// <summary>
	 /// Login is forwarded on every channel, with no flag check.
	 /// </summary>
	 public virtual void Login()
	 {
	 	
	 	m_NeedPause = false;
	 	AndroidJavaClass jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
	 	AndroidJavaObject currentActivity = jo.GetStatic<AndroidJavaObject>("currentActivity");
	 	currentActivity.Call("Brirovo_Login",m_PromptValue);
	 }
	 /// <summary>
	 /// Forwarded only when one channel flag is set; otherwise the call only clears m_NeedPause, as
	 /// BBS and FeedBack do.
	 /// </summary>
	 public virtual void Community()
	 {
	 	m_NeedPause = false;
	 	if(main.__define_91__)
	 	{
		 	AndroidJavaClass jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		 	AndroidJavaObject currentActivity = jo.GetStatic<AndroidJavaObject>("currentActivity");
		 	currentActivity.Call("Brirovo_Community",m_PromptValue);
		 }
	 }
	 public virtual void BtnClick()
	 {
	 	m_NeedPause = false;
	 	// Seven channel flags enable the Java call; any other channel gets none. JavaDoResume
	 	// reuses this method.
	 	if(main.__define_91__|| main.__define_uc__||main.__define_360__|| main.__define_yyh__|| main.__define_lenovo__|| main.__define_duoku__|| main.__define_wanpu__)
	 	{
		 	AndroidJavaClass jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		 	AndroidJavaObject currentActivity = jo.GetStatic<AndroidJavaObject>("currentActivity");
		 	currentActivity.Call("Brirovo_BtnClick",m_PromptValue);
		 }
	 }
	 /// <summary>
	 /// Unlike its neighbours this handler leaves m_NeedPause alone and forwards under a single
	 /// channel flag.
	 /// </summary>
	 public virtual void closeBtn()
	 {
	 	if(main.__define_wanpu__)
	 	{
		 	AndroidJavaClass jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		 	AndroidJavaObject currentActivity = jo.GetStatic<AndroidJavaObject>("currentActivity");
		 	currentActivity.Call("Brirovo_CloseBtnClick",m_PromptValue);
		 }
	 }
	 public virtual void BBS()
	 {
	 	m_NeedPause = false;
	 	if(main.__define_91__)
	 	{
		 	AndroidJavaClass jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		 	AndroidJavaObject currentActivity = jo.GetStatic<AndroidJavaObject>("currentActivity");
		 	currentActivity.Call("Brirovo_BBS",m_PromptValue);
		 }
	 }
	 public virtual void FeedBack()
	 {
	 	m_NeedPause = false;
	 	if(main.__define_91__)
	 	{
		 	AndroidJavaClass jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		 	AndroidJavaObject currentActivity = jo.GetStatic<AndroidJavaObject>("currentActivity");
		 	currentActivity.Call("Brirovo_FeedBack",m_PromptValue);
		 }
	 }
	 public virtual void LoginOtherBtn()
	 {
	 	m_NeedPause = false;
	 	if(main.__define_oppo__)
	 	{
		 	AndroidJavaClass jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		 	AndroidJavaObject currentActivity = jo.GetStatic<AndroidJavaObject>("currentActivity");
		 	currentActivity.Call("Brirovo_LoginOtherBtn",m_PromptValue);
		 }
	 }
	 public virtual void CallPause()
	 {
	 	// Sends no prompt value and leaves m_NeedPause unchanged.
	 	if(main.__define_91__)
	 	{
		 	AndroidJavaClass jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		 	AndroidJavaObject currentActivity = jo.GetStatic<AndroidJavaObject>("currentActivity");
		 	currentActivity.Call("Brirovo_CallPause");
		 }
	 }
	 public virtual void Pay(string extinfo)
	 {
	 	m_NeedPause = false;
	 	AndroidJavaClass jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
	 	AndroidJavaObject currentActivity = jo.GetStatic<AndroidJavaObject>("currentActivity");
	 	Debug.Log("extinfo is :"+extinfo);
	 	// The Java method receives extinfo first and the prompt value second; SpecificPay keeps
	 	// that order and appends num as a third argument.
	 	currentActivity.Call("Brirovo_Pay",extinfo,m_PromptValue);
	 }
	 public virtual void SpecificPay(string extinfo,string num)
	 {
	 	m_NeedPause = false;
	 	AndroidJavaClass jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
	 	AndroidJavaObject currentActivity = jo.GetStatic<AndroidJavaObject>("currentActivity");
	 	Debug.Log("extinfo is :"+extinfo);
	 	currentActivity.Call("Brirovo_SpecificPay",extinfo,m_PromptValue,num);
	 }
	 public virtual void CallServer(int server_no)
	 {
        m_NeedPause = false;
	 	AndroidJavaClass jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
	 	AndroidJavaObject currentActivity = jo.GetStatic<AndroidJavaObject>("currentActivity");
	 	// Only the server number is sent, with no prompt value.
	 	currentActivity.Call("Brirovo_CallServer",server_no);
	 }
	 public virtual void CallQuit()
	 {
	 	m_NeedPause = false;
	 	// The mask form is cleared before the Java quit call, and only when a desktop exists.
	 	if(main.g_DesktopGame)
	 	((main.g_DesktopGame as cGUIDesktop).GetForm(typeof(cFormMask)) as cFormMask).SetMask(null);
	 	AndroidJavaClass jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
	 	AndroidJavaObject currentActivity = jo.GetStatic<AndroidJavaObject>("currentActivity");
	 	currentActivity.Call("Brirovo_CallQuit");
	 }
	 public virtual void OnBrirovoEvent(string str)
	 {
	 }
	 public virtual void OnBrirovoResult(string str)
	 {
		// A result containing "phchase" anywhere is handled as a server-message confirmation and
		// never reaches the login parsing below.
		int phresult = str.IndexOf("phchase");
		if(phresult != -1)
		{
			cVIMControl.ConfirmServerMsg();
			return;
		}
		
		// Expects at least three newline-separated fields: "42\nabc\nxyz" gives userid "42",
		// ticket "abc" and third field "xyz". Fields after the third are ignored, and fewer than
		// three make the indexing throw.
		string[] LoginResults = str.Split("\n"[0]);
		string userid = LoginResults[0];
		string ticket = LoginResults[1];
		string prompt = LoginResults[2];
		string strDebug = "";
		// On ralvilor the third field is logged as a timestamp. The ticket is masked in the log in
		// both branches.
		if(main.__define_ralvilor__)
			strDebug =String.Format("userid:{0}\nticket:{1}\ntimestamp:{2}\n",userid,"***",prompt);
		else
			strDebug =String.Format("userid:{0}\nticket:{1}\nprompt:{2}\n",userid,"***",prompt);
		Debug.Log(strDebug);
		// Without a login form the result is dropped after logging.
		cFormLogin frm =  ((main.g_DesktopGame as cGUIDesktop).GetForm(typeof(cFormLogin)) as cFormLogin);
		if(frm == null)
			return;
		// A literal "null" userid or a "0" ticket counts as a failed login, and DoLogin receives
		// three empty strings instead.
		if(userid == "null" || ticket == "0")
		{
			frm.DoLogin("","","");
		}
		else
			frm.DoLogin(userid,ticket,prompt);
	 }
	 public virtual void OnBrirovoCallExit(string str)
	 {
	 	// The server is told to quit before the Java quit request, which goes through
	 	// main.g_Brirovo rather than this instance and is skipped when that is missing.
	 	TcpSocket.MudServerMgr.SInput.SendData("quit");
	 	if(main.g_Brirovo)
	 	main.g_Brirovo.CallQuit();
	 }
	 public virtual void OnQuitTimeStart(string str)
	 {
	 	Debug.Log(" quit timer start");
	 	// Example: at Time.time 10.0 the deadline becomes 11.5, and the first Update at or after
	 	// 11.5 quits; calling again before then pushes the deadline back.
	 	fQuitTime = Time.time+1.5f;
	 }
	 public virtual void Update()
	 {
	 	// Returning early while no quit is pending keeps Update cheap on every frame.
	 	if(fQuitTime <= 0)
	 		return;
	 	if(Time.time >= fQuitTime)
	 	{
	 		// Resetting to 0 before quitting stops a later Update from quitting a second time.
	 		fQuitTime = 0;
	 		Application.Quit();
	 	}
	 }
	 public virtual void CallJavaUIQuit() 
	 {
	 	m_NeedPause = false;
	 	AndroidJavaClass jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
	 	AndroidJavaObject currentActivity = jo.GetStatic<AndroidJavaObject>("currentActivity");
	 	currentActivity.Call("Brirovo_CallJavaUIQuit");
	 }
	 public virtual void JavaDoResume(string str) 
	 {
	 	Debug.Log("unity receive JavaDoResume");
	 	// Resume re-sends BtnClick only with a desktop present, m_CanOnResume set and one channel
	 	// flag raised, and it goes through main.g_Brirovo rather than this instance.
	 	if(main.g_DesktopGame && m_CanOnResume&&main.__define_360__)
	    main.g_Brirovo.BtnClick();
	 }
	 //for ralvilor
	 public virtual string RalvilorProductsInfo(){return null;}
	 /// <summary>
	 /// Both ralvilor hooks return null in this class, whatever the input.
	 /// </summary>
	 public virtual string RalvilorPay(int index){return null;}
}
