/*
 * Loads game assets through one queue per resource category: a request is first tried as a
 * built-in resource, then as an already downloaded bundle, and otherwise queued for a remote
 * bundle download. Update advances every category queue once per frame, so each category has at
 * most one download in flight, tracked in DownloadHandle and curElement at the same index. When a
 * download finishes, the bundle is cached under its request path and the request's callbacks get
 * its main asset. Coroutines fetch the remote bundle version list, resource and app version files
 * and a few special bundles, choosing base URLs from the main build flags. Awake must run before
 * any Load call, because it creates the queue lists.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Collections;
using System.IO;

[System.Serializable]
public class ResourcesManager : MonoBehaviour
{
 /// @cond
	public string m_LoadPath = "http://203.0.113.10/dev/PC/";
	/// <summary>
	/// Fallback bundle version, used when m_mVersion has no entry for a bundle.
	/// </summary>
	public int  m_iVerson = 0;
	public bool   m_bLoadFormBundle = true;
	public bool m_bNetWorkFail = false;
	
	/// <summary>
	/// Per-bundle versions filled by UpdateList and keyed by relative path plus ".unity3d", for
	/// example "Sound/hit.unity3d".
	/// </summary>
	public Dictionary< string, int > m_mVersion = new Dictionary<string, int>();

	//for download
	public String m_szFileDownloading = string.Empty;
	/// <summary>
	/// Shared by every category: while downloads run in several slots, the slot updated last in a
	/// frame sets the value.
	/// </summary>
	public float m_fLoadingProgress = 0;
	
	/// <summary>
	/// One pending-request list per DOWNLOADRES_TYPE value, 0 to 6; the lists are created in Awake.
	/// </summary>
	public ArrayList[] m_QueueList = new ArrayList[7];
	/// <summary>
	/// Set around each insert, and UpdateQueue skips dequeuing while it is true.
	/// </summary>
	public bool  m_QueueLock = false;
	/// <summary>
	/// Finished bundles for every category except Scene and Model, keyed by the request path
	/// without extension.
	/// </summary>
	public Dictionary< string, AssetBundle> m_mResorece = new Dictionary<string, AssetBundle>();	//for Icon, Sound and Building
	public Dictionary< string, AssetBundle > m_mSenceModel = new Dictionary<string, AssetBundle>();										//for Scenes and Models
	/// <summary>
	/// Holds the single in-flight Xml request; a new Xml request starts only once this is back to
	/// null.
	/// </summary>
	public WWW XmlWWW = null; 
	/// <summary>
	/// Indexed like m_QueueList; a non-null entry marks that category's download as in flight.
	/// </summary>
	public BundleDownloadHandle[] DownloadHandle = new BundleDownloadHandle[7];
	/// <summary>
	/// The request that the matching DownloadHandle or XmlWWW slot serves, so its callbacks can run
	/// on completion.
	/// </summary>
	public cResElement[] curElement =new cResElement[7];

	/// <summary>
	/// Remote bundle version read by ResourcesCheck and compared later by UpdateVersion.
	/// </summary>
	public float netver;//for Android version

	public virtual void PushQueue( string szPath, Type type , OnLoadResEnd_ OnLoadEnd, OnLoadProgress_ OnLoadProgress, int iType)
	{
		// For non-Xml requests the text from the first dot on is dropped, so "Sound/hit.ogg"
		// becomes "Sound/hit"; Xml paths are kept whole because they are full URLs.
		if( iType!= (int)DOWNLOADRES_TYPE.Xml)
		{
			int iIndex=szPath.IndexOf(".");
			if(iIndex>=0)
				szPath = szPath.Remove(iIndex);
		}

		UnityEngine.Object go = null;
		AssetBundle sp=null;
		if (iType == (int)DOWNLOADRES_TYPE.Icon)
		{
			if (szPath.Length > 0)
			{
				string filename = szPath;
				
				string szResdir = "Assets/Resources/";
				
				// Only the prefix's length is cut from the start, so "Assets/Resources/Icon/a"
				// becomes "Icon/a"; this assumes the prefix begins the string.
				int iIndex = filename.IndexOf(szResdir);
				if (iIndex >= 0)
					filename = filename.Remove(0, szResdir.Length);

				if(main.g_StringTable!=null)
				if (main.g_StringTable.GetLanguage() != (int)LANGUAGE_TYPE.CHINESE)
				{
					//改成语言分开
					//"Icon/xxx/icon"    ---" Icon/xxx/eng/icon"
					//"Icon/icon"		 ---" Icon/eng/icon"
					int iIndex2 = filename.LastIndexOf("/");
					if (iIndex2 >= 0)
					{
						// The localized variant is tried first; if it is missing, the code falls
						// through to the unlocalized texture below.
						string newfilename = filename.Insert(iIndex2 + 1, main.g_StringTable.GetLanguageStr());
						
						go = Resources.Load(newfilename, type);
						if (go)
						{
							if (OnLoadEnd != null)
								OnLoadEnd(go);
							return;
						}
					}
				}
				go = (Texture2D)Resources.Load(filename, typeof(Texture2D));
				if (go)
				{
					if (OnLoadEnd != null)
						OnLoadEnd(go);
					return;
				}
			}
			else
			{
				if (OnLoadEnd != null)
					OnLoadEnd(null);
				return;
			}
		}
		else if (iType != (int)DOWNLOADRES_TYPE.Scene && type != null&& iType !=(int)DOWNLOADRES_TYPE.Xml)
		{
			go=Resources.Load(szPath, type);
			if (go)
			{
				if (OnLoadEnd != null)
					OnLoadEnd(go);
				return;
			}
		}
	
		// Scene and Model bundles live in a separate cache so ClearLoadingResource can drop them
		// without touching the other categories.
		if (iType == (int)DOWNLOADRES_TYPE.Scene || iType == (int)DOWNLOADRES_TYPE.Model)
		{
			if (m_mSenceModel.TryGetValue(szPath, out sp))
			{
				if (OnLoadEnd != null)
					OnLoadEnd(sp.mainAsset); 
				return;
			}
				
		}
		else if(iType !=(int)DOWNLOADRES_TYPE.Xml)
		{
			if (m_mResorece.TryGetValue(szPath, out sp))
			{
				if (OnLoadEnd != null)
					OnLoadEnd(sp.mainAsset);
				return;
			}
		
			
		}

		if(iType ==(int)DOWNLOADRES_TYPE.Icon)
		{
			// Icons whose bundle BundleLoader reports through IsInHD go to the OtherIcon queue;
			// any other icon gets the placeholder loading texture now and its real texture later,
			// so that callback may fire twice.
			if (BundleLoader.Instance.IsInHD(this.GetLoadPath() + szPath + ".unity3d"))
			{
				iType = (int)DOWNLOADRES_TYPE.OtherIcon;
			}
			else
			{
				if ( OnLoadEnd != null)
					OnLoadEnd((Texture2D)Resources.Load("Interface/Texture/loading", typeof(Texture2D)));
			}
		}
		
	

		cResElement Element = new cResElement();
		Element.szPath = szPath;
		Element.type = type;
		Element.OnLoadEnd = OnLoadEnd;
		Element.OnLoadEnd2 = null;
		Element.OnLoadProgress = OnLoadProgress;
		Element.iType = iType;
		Element.Arg = null;
		m_QueueLock = true;
		// Inserting at the head makes this queue last-in first-out, so the newest request is
		// downloaded first.
		m_QueueList[iType].Insert(0,Element);
		m_QueueLock = false;
	}

	/// <summary>
	/// Used for requests that carry a caller argument; only the m_mResorece cache is checked, and
	/// built-in resources are not tried.
	/// </summary>
	public virtual void PushQueueArg( string szPath,  OnLoadResEnd_Arg OnLoadEnd2, System.Object arg, int iType)
	{
		 object go = null;
		AssetBundle sp=null;

		if (m_mResorece.TryGetValue(szPath, out sp))
		{
			if (OnLoadEnd2 != null)
				OnLoadEnd2(sp.mainAsset,arg);
			return;
		}
	

		cResElement Element = new cResElement();
		Element.szPath = szPath;
		Element.type = typeof(System.Object);
		Element.OnLoadEnd = null;
		Element.OnLoadEnd2 = OnLoadEnd2;
		Element.OnLoadProgress = null;
		Element.iType = iType;
		Element.Arg = arg;
		m_QueueLock = true;
		// Appending makes these requests first-in first-out, unlike PushQueue.
		m_QueueList[iType].Add(Element);
		m_QueueLock = false;
	}

	/// <summary>
	/// Advances one category slot: it delivers a finished Xml or bundle download, reports progress
	/// while loading, or, when idle, dequeues the next request and starts it.
	/// </summary>
	public virtual void UpdateQueue(DOWNLOADRES_TYPE which)
	{
		
		
		object goAsset;
		AssetBundle asset;


		if (which == DOWNLOADRES_TYPE.Xml)
		{
			//xml announce
			if (XmlWWW != null)
			{
				
				if (XmlWWW.isDone)
				{
					if (XmlWWW.error != null)
					{
						Debug.LogWarning("asset error:" + curElement[(int)which].szPath);
					}
					else
					{
						
						goAsset = XmlWWW.data;
						Debug.LogWarning(XmlWWW.data);
						if (curElement[(int)which].OnLoadEnd != null)
							curElement[(int)which].OnLoadEnd(goAsset);
					}
					// Clearing XmlWWW lets the next Xml request start on a later call.
					XmlWWW = null;
				}
			}
		}
			
		if (DownloadHandle[(int)which] != null)
		{
			if (DownloadHandle[(int)which].state != BundleDownloadState.Loading)
			{
				if (DownloadHandle[(int)which].error != null)
				{
					Debug.LogWarning("asset error:" + curElement[(int)which].szPath + ':' + DownloadHandle[(int)which].error);
					if (curElement[(int)which].OnLoadEnd != null)
						curElement[(int)which].OnLoadEnd(null);
					if (curElement[(int)which].OnLoadEnd2 != null)
						curElement[(int)which].OnLoadEnd2(null, curElement[(int)which].Arg);
				}
				else
				{
					asset = DownloadHandle[(int)which].asset;
					// The cache key is the request path, so later PushQueue calls for the same
					// path are served from memory.
					if (which == DOWNLOADRES_TYPE.Scene || which == DOWNLOADRES_TYPE.Model)
						m_mSenceModel.Add(curElement[(int)which].szPath, asset);
					else
						m_mResorece.Add(curElement[(int)which].szPath, asset);

					if (curElement[(int)which].OnLoadEnd != null)
						curElement[(int)which].OnLoadEnd(asset.mainAsset);
					if (curElement[(int)which].OnLoadEnd2 != null)
						curElement[(int)which].OnLoadEnd2(asset.mainAsset, curElement[(int)which].Arg);
				}

				// Clearing both entries puts the slot back in the idle state for the next frame.
				curElement[(int)which] = null;
				DownloadHandle[(int)which] = null;
			
			}
			else
			{
				if (curElement[(int)which].OnLoadProgress != null)
					curElement[(int)which].OnLoadProgress(DownloadHandle[(int)which].progress);

				m_fLoadingProgress = DownloadHandle[(int)which].progress;
			}
		}
		else
		{
			// The Xml slot keeps curElement here, because XmlWWW still needs it for its callback
			// once that request completes.
			if( which != DOWNLOADRES_TYPE.Xml)
				curElement[(int)which] = null;
			if (m_QueueList[(int)which] == null)
				return;
			if (m_QueueList[(int)which].Count == 0)
				return;
			if (m_QueueLock)
				return;

			// The head is read before the Xml check so an Xml request can stay queued while
			// another is still running.
			cResElement Element = m_QueueList[(int)which][0] as cResElement;
			if (Element.iType == (int)DOWNLOADRES_TYPE.Xml)
			{
				if (XmlWWW != null)
					return;
				curElement[(int)which] = Element;
				XmlWWW = new WWW(Element.szPath);
				m_QueueList[(int)which].RemoveAt(0);
			}
			else
			{	
				// The cache is checked again after dequeuing, because an earlier download of the
				// same path may have finished since this request was queued.
				m_QueueList[(int)which].RemoveAt(0);
				if (which == DOWNLOADRES_TYPE.Scene || which == DOWNLOADRES_TYPE.Model)
				{
					if (m_mSenceModel.TryGetValue(Element.szPath, out asset))
					{
						if (Element.OnLoadEnd != null)
							Element.OnLoadEnd(asset.mainAsset);
						if (Element.OnLoadEnd2 != null)
							Element.OnLoadEnd2(asset.mainAsset,Element.Arg);
						return;
					}
				}
				else if (m_mResorece.TryGetValue(Element.szPath, out asset))
				{
					if (Element.OnLoadEnd != null)
						Element.OnLoadEnd(asset.mainAsset);
					if (Element.OnLoadEnd2 != null)
						Element.OnLoadEnd2(asset.mainAsset,Element.Arg);
					return;
				}
				// With m_LoadPath ".../Android/" and path "Sound/hit", the URL is
				// ".../Android/Sound/hit.unity3d" and the version key is "Sound/hit.unity3d".
				string loadPath = m_LoadPath + Element.szPath;
				loadPath = (loadPath + ".unity3d");//把星殿unity3d补到下载路径中
				string pathver = Element.szPath + ".unity3d";
				int iVer = 0;
				if (m_mVersion.ContainsKey(pathver) == true)
					m_mVersion.TryGetValue(pathver, out iVer);
				else
					iVer = m_iVerson;
				DownloadHandle[(int)which] = BundleLoader.Instance.Download(loadPath, iVer);
				// If Download returns null, the dequeued request is dropped without any callback.
				if (DownloadHandle[(int)which] != null)
					curElement[(int)which] = Element;
			}
		}
	}   

	public virtual void Update()
	{
		
			// Each category gets one step per frame, and its index is cast to the enum UpdateQueue
			// expects.
			for (int i = 0; i < 7; i++)
			{
				UpdateQueue((DOWNLOADRES_TYPE)i);
			}

    	}


	public virtual void Awake()
	{
		int i=0;
		// Picks the base bundle URL from build flags; when only the ralvilor flag is set without
		// eng, the inspector or default value stays.
		if(main.__define_gbcb__)
			m_LoadPath="http://patch.channel-one.example/Android/";
		else if(main.__define_Brirovo__)
			m_LoadPath="http://203.0.113.20/qa/Android/";
		else if(main.__define_ralvilor_cb__)
			m_LoadPath="http://cdn.publisher-two.example/game/Android/";
		else if(main.__define_ralvilor__)
		{
				if(main.__define_eng__)
					m_LoadPath="http://203.0.113.30/qa/Android/";
		}
		else
			if(main.__define_qa__)
				m_LoadPath="http://203.0.113.10/dev/Android/";
			else
				m_LoadPath="http://203.0.113.10/dev/TWN_Android/";

		Debug.Log("LoadPath="+m_LoadPath);

		// The lists must exist before the LoadIcon calls below, since PushQueue indexes
		// m_QueueList directly.
		for ( i = 0; i < 7; i++ )
			m_QueueList[i] = new ArrayList();
		// Queues background textures at startup; with a null callback each one is only loaded or
		// cached.
		LoadIcon("Assets/Resources/2DMap/Background/90407001",null);
		LoadIcon("Assets/Resources/2DMap/Background/9040100501",null);
		LoadIcon("Assets/Resources/2DMap/Background/9040100502",null);
		LoadIcon("Assets/Resources/2DMap/Background/9040100503",null);
		LoadIcon("Assets/Resources/2DMap/Background/9040100504",null);
		LoadIcon("Assets/Resources/2DMap/Background/9040800101",null);
		LoadIcon("Assets/Resources/2DMap/Background/9040800102",null);
		LoadIcon("Assets/Resources/2DMap/Background/9040900101",null);
		LoadIcon("Assets/Resources/2DMap/Background/9040900102",null);
	}

	public virtual string GetFileDownloading()
	{
		return m_szFileDownloading;
	}
	public virtual float GetLoadingProgress()
	{
		return m_fLoadingProgress;
	}


	/// <summary>
	/// Counts a request as loading whether it is still queued, assigned to the slot, or
	/// downloading.
	/// </summary>
	public virtual bool IsModelLoading()
	{
		if (m_QueueList[(int)DOWNLOADRES_TYPE.Model].Count > 0)
			return true;
		if ( curElement[(int)DOWNLOADRES_TYPE.Model] != null)
			return true;
		if ( DownloadHandle[(int)DOWNLOADRES_TYPE.Model] != null)
			return true;
		return false;
	}
	public virtual bool IsScenceLoading()
	{
		if (m_QueueList[(int)DOWNLOADRES_TYPE.Scene].Count > 0)
			return true;
		if (curElement[(int)DOWNLOADRES_TYPE.Scene] != null)
			return true;
		if (DownloadHandle[(int)DOWNLOADRES_TYPE.Scene] != null)
			return true;
		return false;
	}


	/// <summary>
	/// Reads the remote bundle version into netver; a higher local main.g_iBundle switches
	/// m_LoadPath to the test path variant. OnLoadEnd is called on both error and success.
	/// </summary>
	public virtual IEnumerator ResourcesCheck(action OnLoadEnd)
	{
		string szPath = m_LoadPath + "ResourcesCheckVerson.txt"; //路径
		object returnObj=null;	//下载得到的文件内容
		WWW www = new WWW(szPath);						//下载字符串到WWW中
		yield return www;
		if ( www.error != null )
		{
			Debug.LogWarning("asset error:" + www.error + " " + szPath);
			if(OnLoadEnd != null) OnLoadEnd( );
			yield break;
		}
		while ( !www.isDone )
		{
			if ( www.error != null )
			{
				Debug.LogWarning("WaitForFixedUpdate asset error:" + www.error + " " + szPath);
				if(OnLoadEnd != null) OnLoadEnd( );
				yield break;
			}
			yield return new WaitForFixedUpdate();
		}

		Debug.Log("www.text :"+ www.text );
		Debug.Log("SettingVersion:"+ main.g_iBundle );
		if(!string.IsNullOrEmpty(www.text))
		{
			// Invariant culture makes "1.5" parse the same on every device locale.
			netver=float.Parse(www.text, System.Globalization.CultureInfo.InvariantCulture);
			if( main.g_iBundle > netver )
			{
				if(main.__define_gbcb__)
					m_LoadPath="http://patch.channel-one.example/AndroidTest/";
				else if(main.__define_Brirovo__)
					m_LoadPath="http://203.0.113.20/qa/AndroidTest/";
				else if(main.__define_ralvilor_cb__)
					m_LoadPath="http://cdn.publisher-two.example/game/AndroidTest/";
				else if(main.__define_ralvilor__)
				{
					if(main.__define_eng__)
					m_LoadPath="http://203.0.113.30/qa/AndroidTest/";
				}
				else
					if(main.__define_qa__)
						m_LoadPath="http://203.0.113.10/dev/Android/";
					else
						m_LoadPath="http://203.0.113.10/dev/TWN_Android/";
			}
		}
		

		Debug.Log("LoadPath="+m_LoadPath);
		if (OnLoadEnd != null)
			OnLoadEnd();
	}

	/// <summary>
	/// Downloads the bundle version list, saves it locally and fills m_mVersion from it; OnLoadEnd
	/// runs only when text arrived.
	/// </summary>
	public virtual IEnumerator UpdateList(action OnLoadEnd)
	{
		string szPath = m_LoadPath + "UpdateList.txt"; //路径
		object returnObj = null;	//下载得到的文件内容

		Debug.Log("WWW Load Request : " + szPath);
		WWW www = new WWW(szPath);						//下载字符串到WWW中
		yield return www;
		if (www.error != null)
		{
			Debug.LogWarning("asset error:" + www.error + " " + szPath);
			// The failure is only recorded, and the code goes on to handle whatever text is
			// present.
			m_bNetWorkFail = true;
		}
		while (!www.isDone)
		{
			if (www.error != null)
			{
				Debug.LogWarning("WaitForFixedUpdate asset error:" + www.error + " " + szPath);
				if (Input.GetKeyDown(KeyCode.Escape))
					Application.Quit();
			}
			yield return new WaitForFixedUpdate();
		}
		Debug.Log(www.text);
		if (!string.IsNullOrEmpty(www.text))
		{
			string filePath = cStringTable.GetLocalPath();
			filePath = filePath + "UpdateList.txt";

			Debug.Log("Local Path : " + filePath);
			//save update file to the local machine.
			if (File.Exists(filePath))
				File.Delete(filePath);
			//Create a file to write to.
			var fileWriter = File.CreateText(filePath);
			if (fileWriter != null)
			{
				//Write some text to the file
				fileWriter.WriteLine(www.text);
				fileWriter.Close();
			}
			string[] list = www.text.Split('\n');
			for (int i = 0; i < list.Length; i++)
			{
				// Each line is "path<TAB>version"; lines with fewer than two fields are skipped,
				// and int.Parse tolerates a trailing "\r" because carriage return counts as
				// whitespace.
				string[] info = list[i].Split('\t');
				if (info.Length < 2)
					continue;
				int iValue = int.Parse(info[1]);
				// The first entry for a path wins, and later duplicates are only logged.
				if(m_mVersion.ContainsKey( info[0] )==false )
					m_mVersion.Add(info[0], iValue);
				else
					Debug.Log("UpdateList overload" + info[0]);
			}
			if (OnLoadEnd != null)
				OnLoadEnd();
		}
		
		yield break;
	}


	/// <summary>
	/// Decides whether the app itself needs an update and reports it as (needsUpdate,
	/// remoteVersionText) through OnLoadEnd.
	/// </summary>
	public virtual IEnumerator UpdateVersion(action2 OnLoadEnd)
	{
		string szPath = null;

		if(main.__define_gbcb__)
		{
			szPath=m_LoadPath+"yun/PATCH/UpdateVersion.txt";
			if(main.__define_360__)//for 360
			{
				szPath=m_LoadPath+"360/PATCH/UpdateVersion.txt";
				if(main.__define_BrirovoTest__)
					szPath="http://203.0.113.20/qa/Android/SDK/PATCH/UpdateVersion.txt";
			}
			else if(main.__define_uc__)//for uc
			{
				szPath=m_LoadPath+"uc/PATCH/UpdateVersion.txt";
			}
			else if(main.__define_wan__)//for wan
			{
				szPath=m_LoadPath+"wan/PATCH/UpdateVersion.txt";
			}
			else if(main.__define_xia__)//for Xia
			{
				szPath=m_LoadPath+"xia/PATCH/UpdateVersion.txt";
			}
			else if(main.__define_yyh__)//for YYH
			{
				szPath=m_LoadPath+"yyh/PATCH/UpdateVersion.txt";
			}
			else if(main.__define_lenovo__)//for lenovo
			{
				szPath=m_LoadPath+"lenovo/PATCH/UpdateVersion.txt";
				if(main.__define_BrirovoTest__)
					szPath="http://203.0.113.20/qa/Android/SDK/PATCH/UpdateVersion.txt";
			}
			else if(main.__define_lt__)//for lt
			{
				szPath=m_LoadPath+"lt/PATCH/UpdateVersion.txt";
			}
			else if(main.__define_oppo__)//for oppo
			{
				szPath=m_LoadPath+"oppo/PATCH/UpdateVersion.txt";
			}
			else if(main.__define_duoku__)//for duoku
			{
				szPath=m_LoadPath+"duoku/PATCH/UpdateVersion.txt";
			}
			else if(main.__define_wanpu__)//for wanpu
			{
				szPath=m_LoadPath+"wanpu/PATCH/UpdateVersion.txt";
			}
			else if(main.__define_huawei__)//for huawei
			{
				szPath=m_LoadPath+"huawei/PATCH/UpdateVersion.txt";
			}
		}
		else if(main.__define_Brirovo__)
		{
			szPath=m_LoadPath+ "PATCH/UpdateVersion.txt";
			if(main.__define_BrirovoTest__)
				szPath=m_LoadPath+ "PATCHTest/UpdateTestVersion.txt";
		}
		
		else if(main.__define_ralvilor_cb__)
		{//new ralvilor android version detection
			Debug.Log("netver="+netver+"\ng_iBundle="+main.g_iBundle);
			// This flag uses netver from ResourcesCheck instead of a download, so ResourcesCheck
			// must run first; with netver 1.2 and g_iBundle 1.1 this reports (true, "1.2"), and
			// with netver still 0 it reports no update.
			if( netver > 0 && main.g_iBundle < netver )
			{
				Debug.Log("\n Need to update!");
				OnLoadEnd(true,netver.ToString());
			}else
				OnLoadEnd(false,"0");
			yield break;
		}
		
		else if(main.__define_gb__)
		{
			szPath=m_LoadPath+"GB/UpdateVersion.txt";
		}
		else if(main.__define_eng__)
		{
			szPath=m_LoadPath+"ENG/UpdateVersion.txt";
		}
		else
		{
			szPath=m_LoadPath+"TWN/UpdateVersion.txt";
		}


		szPath = main.OnHttpHost(szPath);
		WWW www = new WWW(szPath);						//下载字符串到WWW中
		yield return www;
		if ( www.error != null )
		{
			Debug.LogWarning("asset error:" + www.error + " " + szPath);
			OnLoadEnd(false,"0");
			yield break;
		}
		Debug.Log("www.text :"+ www.text );
		Debug.Log("SettingVersion:"+ main.g_szAndroidVersion );
		if(!string.IsNullOrEmpty(www.text))
		{
			
			// Both sides are compared as integers: local "12" against remote "13" reports an
			// update with "13".
			if(int.Parse(main.g_szAndroidVersion) >= int.Parse(www.text))
			{
				OnLoadEnd(false,www.text);
			}
			else   
			{
				OnLoadEnd(true,www.text);
			}

		}

	}

	public virtual void LoadXMLAnnounce( string path, OnLoadResEnd_ OnLoadEnd)
	{
		// The path is used as a full URL; UpdateQueue does not prefix m_LoadPath for Xml requests.
		PushQueue(path, typeof(System.Object), OnLoadEnd, null, (int)DOWNLOADRES_TYPE.Xml);
	}

	

	/// <summary>
	/// Polls the download each fixed step and reports progress; OnFail is called on every poll
	/// while an error stands, and OnLoadEnd receives the WWW at the end whether or not it failed.
	/// </summary>
	public virtual IEnumerator LoadAndroidUpdateAPK(string path, actionFail OnFail, OnLoadProgress_ OnLoadProgress, Action<WWW> OnLoadEnd)
	{
		WWW returnWWW = null;
		WWW www = new WWW(path);						//下载字符串到WWW中
		while (!www.isDone)
		{
			if (www.error != null)
			{
				if (OnFail != null)
					OnFail(true);
				
				Debug.LogWarning("WaitForUpdateAPK error:" + www.error + " " + path);
				if (Input.GetKeyDown(KeyCode.Escape))
					Application.Quit();
			
				
			}


			Debug.Log("progress:" + www.progress.ToString() + "%");
			if (OnLoadProgress != null)
				OnLoadProgress(www.progress);
			yield return new WaitForFixedUpdate();
		}

		if (OnLoadEnd != null)
			OnLoadEnd(www);
	}
		
	//下载这些对象

	public virtual IEnumerator UpdateKOGD(action OnLoadEnd)
	{
		String filename = "KOGD.unity3d";
		string szWWWPath = m_LoadPath + filename;

		string path = filename;
		int iVer = 0;
		// Versions are looked up the same way as in UpdateQueue, with m_iVerson as the fallback.
		if (m_mVersion.ContainsKey(path) == true)
			m_mVersion.TryGetValue(path, out iVer);
		else
			iVer = m_iVerson;
		string debug = @"loadpath ={2}; kogd iVer ={0}, m_iVerson={1}";
		debug = string.Format(debug, iVer, m_iVerson, szWWWPath);
		Debug.Log(debug);
		BundleDownloadHandle Handle = BundleLoader.Instance.Download(szWWWPath, iVer);

		// The loop ends only when the download finishes without error; while an error stands, it
		// logs every step and Escape quits the app.
		while (Handle != null)
		{
			if (Handle.state != BundleDownloadState.Loading)
			{
				
				if (Handle.error == null)
				{
					break;
				}
				else
				{
					Debug.LogWarning("kogd asset error:" + Handle.error);
					if (Input.GetKeyDown(KeyCode.Escape))
						Application.Quit();
				}
			}
			yield return new WaitForFixedUpdate();
		}
		// The downloaded bundle is stored on main instead of in this class's caches.
		main.kogdasset = Handle.asset;

		if (OnLoadEnd != null)
			OnLoadEnd();

	}

	public virtual void LoadBuilding(string szPath,OnLoadResEnd_Arg OnLoadEnd2, System.Object arg)
	{
		// Building requests carry a caller argument through PushQueueArg and are served in arrival
		// order.
		PushQueueArg( szPath, OnLoadEnd2, arg, (int)DOWNLOADRES_TYPE.Building);

	}


	//下载这些对象
	public virtual void LoadModel( string szPath,Type type,OnLoadResEnd_ OnLoadEnd )
	{
		PushQueue(szPath, type, OnLoadEnd, null, (int)DOWNLOADRES_TYPE.Model);
	}

	public virtual void LoadSound( string szPath, Type type, OnLoadResEnd_ OnLoadEnd, OnLoadProgress_ OnLoadProgress )
	{
		PushQueue(szPath, type, OnLoadEnd, OnLoadProgress, (int)DOWNLOADRES_TYPE.Sound);
	}

	/// <summary>
	/// An empty path gets a null result at once; PushQueue would also do this, but this check
	/// returns before the queue is touched.
	/// </summary>
	public virtual void LoadIcon(string szPath, OnLoadResEnd_ OnLoadEnd )
	{
		if(szPath.Length == 0)
		{
			if(OnLoadEnd != null)
				OnLoadEnd(null);
			return;
		}
	
		PushQueue(szPath, typeof(Texture2D), OnLoadEnd, null, (int)DOWNLOADRES_TYPE.Icon);
	}

	public virtual void LoadScene( string szScene, action OnLoadEnd, OnLoadProgress_ OnLoadProgress ) 
	{
		m_szFileDownloading = szScene;
		
		// Scenes are requested as "Scenes/<name>" with a null type, and the wrapper drops the
		// loaded asset and just calls OnLoadEnd.
		PushQueue("Scenes/"+szScene , null, (OnLoadResEnd_)( go => OnLoadEnd()), OnLoadProgress, (int)DOWNLOADRES_TYPE.Scene);
	}

	//上一个场景的游戏对象销毁
	public virtual void ClearLoadingResource()
	{
		// Only pending scene requests are dropped, and a scene download already in flight still
		// completes.
		m_QueueList[(int)DOWNLOADRES_TYPE.Scene].Clear();
		// On devices with less than 700 MB of system memory, every cached scene and model bundle
		// is unloaded with its loaded objects, so later requests download them again.
		if (SystemInfo.systemMemorySize < 700)
		{
			
			foreach (AssetBundle sp in m_mSenceModel.Values)
			{
				if (sp)
					sp.Unload(true);
			}
			m_mSenceModel = new Dictionary<string, AssetBundle>();
		}
	}
	/// <summary>
	/// Runs the garbage collector synchronously and then calls OnLoadEnd at once.
	/// </summary>
	public virtual void YieldUnloadUnusedAssets(action OnLoadEnd)
	{
		
		GC.Collect();
		GC.WaitForPendingFinalizers();
		if(OnLoadEnd!=null)
			OnLoadEnd();
	}

	public virtual bool IsLoading()
	{
		if (IsScenceLoading())
			return true;
		if (IsModelLoading())
			return true;
		return false;
	}

	/// <summary>
	/// Unlike UpdateQueue, a missing entry gives 0 here and not m_iVerson.
	/// </summary>
	public virtual int GetVer(string path)
	{
		int iVer = 0;
		
		if (m_mVersion.ContainsKey(path) == true)
			m_mVersion.TryGetValue(path, out iVer);
		else 
			iVer = 0;
		return iVer;
	}
	

	
	public virtual string GetLoadPath()
	{
		return m_LoadPath;
	}
 /// @endcond
}
