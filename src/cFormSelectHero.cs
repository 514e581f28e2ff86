/*
 * Runs the server and character selection screen. SetServerList parses the server list. SetData
 * then parses the character list, fills the full and recent server scroll panels, and selects a
 * server. Selecting a server with OnBtnServerClick binds up to three character slots. The play and
 * slot buttons then start the game, open character creation, or block play while m_fBenTime has
 * not passed. The recent-server order is kept in a per-login text file. It is rewritten on each
 * play or create, and read back on each SetData. Panels and buttons are captured by m_ID and
 * m_iTag in OnNewComponent before OnReady uses them.
 */
using UnityEngine;
using System;
using System.IO;

[Serializable]
public class cFormSelectHero : cGUIForm{
	public cGUIPanel[] title = new cGUIPanel[2];
	public cGUIPanel[] panel = new cGUIPanel[3];
	public cGUILabel[] label = new cGUILabel[4];
	public cGUIPanel[] btnSelect = new cGUIPanel[3];
	public cGUIButton btnPlay;
	/// <summary>
	/// CharData entries in the order the server sent them. The slot buttons' m_Value indexes into
	/// this list.
	/// </summary>
	public UnityScript.Lang.Array m_CharList = new UnityScript.Lang.Array();
	public CharData m_SelCharData;
	/// <summary>
	/// ServerNode entries whose position equals their m_iIndex. Buttons are tagged with that index,
	/// so m_ServerList[tag] and m_SP.m_ChildList[tag] refer to the same server.
	/// </summary>
	public UnityScript.Lang.Array m_ServerList = new UnityScript.Lang.Array();
	public ServerNode m_SelServer;
	/// <summary>
	/// After LoadRecentServer, index 0 is the most recent server. SaveRecentServer appends the
	/// newest at the end and writes the file in reverse.
	/// </summary>
	public UnityScript.Lang.Array m_RecentSvr = new UnityScript.Lang.Array();  
	public cGUIScrollPanel m_SP;
	public cGUIScrollPanel m_SP2;
	public cGUIPanel[] m_Page = new cGUIPanel[2];
	public cGUIPanel m_defaultSvr;
	public cGUIButton m_defaultPlay;
	public ServerNode m_defaultNode;
	/// <summary>
	/// Only ever set to false, by SetServerList, once any server status differs from "-1".
	/// </summary>
	public bool m_bIsServerEmpty = true;
	/// <summary>
	/// Set by RunGame. After that, SetData only shows a wait message instead of rebuilding the
	/// screen.
	/// </summary>
	public bool m_bDontShowMe = false;
	public bool m_firstTime=true;
	
	public override void OnNewComponent(cGUIBase obj)
	{
			switch(obj.m_ID)
			{
			case "Label":
				((cGUILabel)obj).SetCaption(main.g_StringTable.GetMessage("selecthero",14));
				break;
			case "DefaultPlay":
				m_defaultPlay = (cGUIButton)obj;
				m_defaultPlay.m_OnMouseClick = OnBtnDefaultPlay;
				break;
			case "DefaultServer":
				m_defaultSvr = (cGUIPanel)obj;
				m_defaultSvr.m_GUIStyle2 = new GUIStyle();
				m_defaultSvr.m_GUIStyle2.border = new RectOffset(16,16,16,16);
				m_defaultSvr.m_GUIStyle2.normal.textColor = Color.green;
				m_defaultSvr.m_GUIStyle2.hover.textColor = Color.green;
				m_defaultSvr.m_GUIStyle2.fontSize = 24;
				// On gb/ralvilor builds the small "new" text sits on the right; elsewhere it sits
				// on the left. AddServerNode follows the same rule for new servers.
				if (main.__define_gb__ || main.__define_ralvilor__)
				{
					m_defaultSvr.m_GUIStyle2.alignment = TextAnchor.MiddleRight;
					m_defaultSvr.m_GUIStyle2.padding.right = 8;
				}
				else
				{
					m_defaultSvr.m_GUIStyle2.alignment = TextAnchor.MiddleLeft;
					m_defaultSvr.m_GUIStyle2.padding.left = 8;
				}
				m_defaultSvr.m_strSmallText = main.g_StringTable.GetMessage("selecthero",13);
				m_defaultSvr.m_OnMouseClick = OnBtnDefaultServerClick;
				break;
			case "Page":
				// m_iTag picks the array slot, so tags must stay within each array's length.
				m_Page[obj.m_iTag] = (cGUIPanel)obj;
				break;
			case "Title":
				title[obj.m_iTag] = (cGUIPanel)obj;
				break;
			case "Panel":
				panel[obj.m_iTag] = (cGUIPanel)obj;
				break;
			case "btnSelect":
				btnSelect[obj.m_iTag] = (cGUIPanel)obj;
				btnSelect[obj.m_iTag].m_OnMouseClick = OnBtnSelectClick;
				break;
			case "btnDelete":			
				((cGUIButton)obj).m_OnMouseClick = OnBtnDeleteClick;
				// Deleting characters is not offered on gb/ralvilor builds.
				if (main.__define_gb__ || main.__define_ralvilor__) obj.Hide();					
				break;	
			case "btnPlay":
				btnPlay = (cGUIButton)obj;
				btnPlay.m_OnMouseClick = this.OnBtnPlayClick;
				break;
			case "btnBack":
				((cGUIButton)obj).m_OnMouseClick = OnBtnBackClick;
				break;
			case "close":
				((cGUIButton)obj).m_OnMouseClick = OnBtnCloseClick;
				break;
			}

	}
	public override void OnReady()
	{
		m_SP = new cGUIScrollPanel();
		// Inset 16 on each side, 40 at the top and 32 at the bottom. For example, a 400x300
		// panel[0] gives a 368x228 scroll area.
		m_SP.m_Rect = new Rect(16,40,panel[0].m_Rect.width-32,panel[0].m_Rect.height-40-32);
		// On gb/ralvilor builds panel[1] holds the full server list and panel[0] holds the
		// recent-server list (m_SP2). Other builds have only m_SP, in panel[0], so m_SP2 stays
		// null there.
		if (main.__define_gb__ || main.__define_ralvilor__)
		{
			panel[1].m_ChildList.Add(m_SP);
			m_SP2 = new cGUIScrollPanel();
			m_SP2.m_Rect = new Rect(16,40,panel[1].m_Rect.width-32,panel[1].m_Rect.height-40-32);		
			panel[0].m_ChildList.Add(m_SP2);
		
			title[0].SetCaption(main.g_StringTable.GetMessage("selecthero",2));
			title[1].SetCaption(main.g_StringTable.GetMessage("selecthero",9));
		}
		else
		{
			panel[0].m_ChildList.Add(m_SP);		
			title[0].SetCaption(main.g_StringTable.GetMessage("selecthero",9));
			title[1].SetCaption(main.g_StringTable.GetMessage("selecthero",12));
			btnSelect[0].SetCheckImage("Btn001", "Btn002");
			btnSelect[1].SetCheckImage("Btn001", "Btn002");
			btnSelect[2].SetCheckImage("Btn001", "Btn002");
		}
		btnPlay.SetCaption(main.g_StringTable.GetMessage("selecthero", 7));
		m_defaultPlay.SetCaption(main.g_StringTable.GetMessage("selecthero", 7));
		m_bHasInput = true;
	}
	
	public virtual void Reset()
	{
		m_CharList.clear();
		m_SelCharData = null;
		m_SelServer = null;
	}
		
	public virtual void OnBtnSelectClick(cGUIBase obj)
	{
		if (obj.m_Value == null) return;
		// -1 marks the slot that SetData or OnBtnServerClick bound when the server has no
		// characters. Clicking it opens character creation and saves the recent-server file.
		if (Equals(obj.m_Value, -1))
		{
			cFormCreateHero f = (cFormCreateHero)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormCreateHero));
			if (f != null)
			{
				f.Show();
				this.Hide();
				SaveRecentServer();
			}
			return;
		}
		// Any other value is an index into m_CharList. The loop then unchecks every other slot by
		// tag.
		m_SelCharData = m_CharList[(int)obj.m_Value] as CharData;
		for (int i=0;i<3;i++)
			if (btnSelect[i].m_iTag != obj.m_iTag) btnSelect[i].SetCheck(false);
	}

	public virtual void OnBtnDeleteClick(cGUIBase obj)
	{
		if (null == m_SelCharData) return;
		cFormMultiUse f = (cFormMultiUse)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMultiUse));
		if (f != null)
		{
			f.m_OnSelected = AfterDeleteClick;
			f.SetContent(main.g_StringTable.GetMessage("multiuse_0002"), main.g_StringTable.GetMessage("selecthero",11));
			f.Popup();
		}
	}
	
	public virtual void RunGame(string ServerName,string HeroName)
	{
		// Must be set before the next SetData arrives, so the screen is not rebuilt while the game
		// starts.
		m_bDontShowMe = true;
		TcpSocket.MudServerMgr.MLMud.SendData(ServerName, HeroName);
		cVIMControl.WaitServerMsg(main.g_StringTable.GetMessage("login_0030"));
		this.SaveRecentServer();
		if (main.__define_Brirovo__)
		{
			int nValue = 0;
			// Brirovo builds also call the server by number, but only when the server name parses
			// as an integer.
			if (int.TryParse(ServerName, out nValue)) main.g_Brirovo.CallServer(nValue);
		}
		main.g_SoundManger.RePlayBGM();
	}
		
	public virtual void OnBtnPlayClick(cGUIBase obj)
	{
		// With nothing selected, slot 0 is used. If that slot holds -1 this opens character
		// creation and m_SelCharData stays null, so the game is not started.
		if (null == m_SelCharData)
			OnBtnSelectClick(btnSelect[0]);
		if (null != m_SelCharData)
		{
			//新增:check是否被禁言
			if (m_SelCharData.m_fBenTime > 0)
			{
				DateTime now = DateTime.Now;
				//將1970/1/1設定為UTC時間
				DateTime start = new DateTime(1970,1,1,8,0,0,DateTimeKind.Utc);
				//將秒數轉換為日期時間格式
				DateTime ex = start.AddSeconds(m_SelCharData.m_fBenTime);
				//如果時間還沒到
				if (ex > now)
				{
					cFormMultiUse f = (cFormMultiUse)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMultiUse));
					if (f != null)
					{
						f.m_OnSelected = null;
						f.SetContent(main.g_StringTable.GetMessage("multiuse_0002"), m_SelCharData.m_sBenStr, 1);
						f.Popup();
					}
					return;
				}
			}
			RunGame(m_SelCharData.m_ServerName, m_SelCharData.m_Name);
		}
		// Sent on every click, whether or not the game was started.
		main.SendCysanexMessage("SSE");
	}
	
	public virtual void OnBtnBackClick(cGUIBase obj)
	{
		// Only tag 0 acts. Tags 1 and 2 are accepted and ignored.
		switch(obj.m_iTag)
		{
		case 0:
			main.ResetToDefault();
			break;
		case 1:
			break;
		case 2:
			break;
		}
	}
	
	public virtual void SetData(int num,string data)
	{
		Debug.Log("set data num = " + num + "data = " + data);
		// OnInit2 runs only on the first call.
		if (m_firstTime==true)
		{
			 main.g_DesktopGame.OnInit2();
			 m_firstTime=false;  
		}
		if (m_bDontShowMe)
		{
			cVIMControl.WaitMsg(main.g_StringTable.GetMessage("login_0030"));
			return;
		}
		Reset();
		
		// With no server list, every slot is hidden and both panels are cleared.
		if (m_ServerList.Count > 0)
		{
			string[] param = data.Split('\n');
			for (int i=0; i<num; i++)
			{
				CharData newData = new CharData();
				// Each line holds at least six '#' fields, in the order SNO, index, name, LV,
				// server name and last login time. An optional seventh field is m_fBenTime and an
				// optional eighth is m_sBenStr. For example, "5#0#A#12#s1#0" leaves both optional
				// fields unset.
				string[] info = param[i].Split('#');
				newData.m_iSNO = int.Parse(info[0]);
				newData.m_iIndex = int.Parse(info[1]);
				newData.m_Name = info[2];
				newData.m_iLV = int.Parse(info[3]);
				newData.m_ServerName = info[4];
				newData.m_fLastLoginTime = (float)Double.Parse(info[5]);
				if (info.Length >= 7 && info[6].Length > 0) newData.m_fBenTime = (float)Double.Parse(info[6]);
				if (info.Length >= 8 && info[7].Length > 0) newData.m_sBenStr = info[7];
				// Links the character to its server's position in m_ServerList, or -1 when no
				// server matches. The matching server's m_Chars is also counted up.
				newData.m_iServer = SetServerChars(newData.m_ServerName);
				
				m_CharList.Add(newData);
				if (i < 3)
				{
					btnSelect[i].SetCaption(newData.m_Name);
					btnSelect[i].Show();
				}
			}
			// Nodes are added in list order, so child i of m_SP is server i, as OnBtnDefaultPlay
			// and OnBtnDefaultServerClick assume.
			m_SP.m_ChildList.Clear();
			for (int i=0;i<m_ServerList.Count;i++)
			{
				ServerNode node = m_ServerList[i]as ServerNode;
				AddServerNode(m_SP,node);
			}
			m_SP.OnReady(); 
			if (null != m_SP2)
			{
				m_SP2.m_ChildList.Clear();
				LoadRecentServer();
				m_SP2.OnReady();     
			}
			else LoadRecentServer();			
			// LoadRecentServer gives m_defaultSvr a caption from the first recent server. Without
			// one, the first server in the list is used.
			if (m_defaultSvr.m_strCaption == string.Empty)
				AddStatusIcon(m_defaultSvr, (ServerNode)m_ServerList[0]);
			// By default the first full-list entry is selected. On gb/ralvilor builds the most
			// recent server is selected instead, when one exists.
			cGUIPanel btn = (cGUIPanel)m_SP.m_ChildList[0];
			if (main.__define_gb__ || main.__define_ralvilor__)
			{
				if (m_RecentSvr.Count > 0) btn = (cGUIPanel)m_SP2.m_ChildList[0];
			}
			OnBtnServerClick(btn);
			btn.SetCheck(true);
		}
		else
		{
			m_SP.m_ChildList.Clear();
			if (null != m_SP2) m_SP2.m_ChildList.Clear();			
			for (int i=0;i<3;i++)
				btnSelect[i].Hide();
		}
		cFormLogin f = (cFormLogin)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormLogin));
		if (null != f) f.Hide();
		main.SendUmengMessage("server");
		m_Page[0].Show();
		m_Page[1].Hide();
		this.Show();
	}

	public virtual void AddStatusIcon(cGUIPanel cbtn, ServerNode pNode)
	{
		string strImage = "In_icon046";
		switch(pNode.m_Status)
		{
		case "1":	strImage = "In_icon045"; break;
		case "2":	strImage = "In_icon044"; break;
		case "3":	strImage = "In_icon043"; break;
		default :	break;
		}
		if (main.__define_gb__ || main.__define_ralvilor__) cbtn.SetSmallIcon("Interface/Texture/" + strImage, 0);
		else cbtn.SetSmallIcon("Interface/Texture/" + strImage);
		cbtn.SetCaption(pNode.m_ChName);
	}
	public virtual void AddServerNode(cGUIScrollPanel SP, ServerNode pNode)
	{
		cGUIPanel cbtn = new cGUIPanel();
		// Rows are placed by the panel's current child count. For example, at scale rate 1 the
		// third row sits at y 160 with height 60, leaving a 20-unit gap.
		int iSecNum = SP.m_ChildList.Count;
		cbtn.m_iTag = pNode.m_iIndex; 
		cbtn.m_Rect.x = 4 * ((cGUIDesktop)main.g_DesktopGame).GetScaleRate();
		cbtn.m_Rect.y = iSecNum * 80 * ((cGUIDesktop)main.g_DesktopGame).GetScaleRate();
		// Width comes from m_SP even when the row goes into m_SP2.
		cbtn.m_Rect.width = m_SP.m_Rect.width - SP.m_ScrollBarW - 4;
		cbtn.m_Rect.height = 60 * ((cGUIDesktop)main.g_DesktopGame).GetScaleRate();

		cbtn.m_GUIStyle = new GUIStyle();
		cbtn.SetCheckImage("Btn001", "Btn002");
		cbtn.m_GUIStyle.border = new RectOffset(16,16,16,16);
		cbtn.m_GUIStyle.normal.textColor = Color.white;
		cbtn.m_GUIStyle.hover.textColor = Color.white;
		cbtn.m_GUIStyle.fontSize = 24;
		
		cbtn.m_GUIStyle.alignment = TextAnchor.MiddleCenter;
		if (main.__define_gb__ || main.__define_ralvilor__)
		{
			if (pNode.m_IsNew == true)
			{
				cbtn.m_GUIStyle2 = new GUIStyle();
				cbtn.m_GUIStyle2.border = new RectOffset(16,16,16,16);
				cbtn.m_GUIStyle2.normal.textColor = Color.green;
				cbtn.m_GUIStyle2.hover.textColor = Color.green;
				cbtn.m_GUIStyle2.fontSize = 24;
				
				cbtn.m_GUIStyle2.alignment = TextAnchor.MiddleRight;
				// Only the first two servers in the list get m_IsNew, set in SetServerList.
				cbtn.m_strSmallText = main.g_StringTable.GetMessage("selecthero",13);				
			}
		}		
		AddStatusIcon(cbtn, pNode);
		cbtn.m_OnMouseClick = OnBtnServerClick;
		SP.m_ChildList.Add(cbtn);  
	}


	public virtual void AfterDeleteClick(int btn)
	{
		// Button 0 confirms the delete. The server's reply is expected to arrive through
		// DeleteChar.
		if (btn == 0)
		{
			TcpSocket.MudServerMgr.MLDelChar.SendData(m_SelCharData.m_ServerName, m_SelCharData.m_Name);
			cVIMControl.WaitServerMsg(main.g_StringTable.GetMessage("login_0030"));
		}
	}
	
	public virtual void DeleteChar(int retcode)
	{
		// Code 0 hides the form and code 2 shows an error popup. Any other code does nothing.
		switch (retcode)
		{
		case 0:
			this.Hide();
			break;
		case 2:
			cFormMultiUse f = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMultiUse)) as cFormMultiUse;
			if (f != null) 
			{
				f.SetContent(main.g_StringTable.GetMessage("multiuse_0002"), main.g_StringTable.GetMessage("loginerr",101),1);
				f.Popup();
			}
			break;
		}
	}

	public virtual void SetServerList(int num,string info)
	{
		Debug.Log("server num = " + num + "info =" + info);
		m_ServerList.clear();
		m_ServerList = null;
		UnityScript.Lang.Array tempServerList = new UnityScript.Lang.Array();
		string[] param = info.Split('\n');
		for (int i=0; i<num; i++)
		{
			ServerNode node = new ServerNode();
			// The index matches the list position, which OnBtnServerClick relies on when it
			// indexes by m_iTag.
			node.m_iIndex = i;
			node.m_EnName = param[i*4+0];
			node.m_ChName = param[i*4+1];
			node.m_Alias = param[i*4+2];
			node.m_Status = param[i*4+3];
			node.m_Chars = 0;
			if (i < 2) node.m_IsNew = true;
			tempServerList.Add(node);
			if (node.m_Status != "-1") m_bIsServerEmpty = false;
		}
		m_ServerList = tempServerList;
		main.SendCysanexMessage("GSL");
	}
	
	public virtual string GetServerName()
	{
		// Falls back to the first server, so the list must not be empty.
		if (m_SelServer == null)
		{
			m_SelServer = m_ServerList[0] as ServerNode;
		}
		return m_SelServer.m_EnName;
	}
	
	public virtual int SetServerChars(string servername)
	{
		for (int i=0; i<m_ServerList.Count; i++)
		{
			ServerNode node = m_ServerList[i] as ServerNode;
			if (servername == node.m_EnName)
			{
				node.m_Chars++;
				return i;
			}
		}
		return -1;
	}	
		
	public virtual void OnBtnServerClick(cGUIBase obj)
	{
		// The button's m_iTag is the server index set in AddServerNode. This works for rows in
		// either scroll panel.
		m_SelServer = m_ServerList[obj.m_iTag] as ServerNode;
		m_SelCharData = null;
		for (int i=0;i<3;i++)
		{
			btnSelect[i].Hide();
			btnSelect[i].SetCheck(false);
		}
		for (int i=0; i<m_SP.m_ChildList.Count; i++)
			(((cGUIPanel)m_SP.m_ChildList[i]) as cGUIPanel).SetCheck(false);
		if (null != m_SP2)
		{
		for (int i=0; i<m_SP2.m_ChildList.Count; i++)
			(((cGUIPanel)m_SP2.m_ChildList[i]) as cGUIPanel).SetCheck(false);
		}
		(obj as cGUIPanel).SetCheck(true);
		
		int count = 0;
		// Up to three characters on this server are bound to the slots. On gb/ralvilor builds only
		// the values are set and the buttons stay hidden.
		for (int i=0; i<m_CharList.Count; i++)
		{
			CharData data = m_CharList[i] as CharData;
			if (data.m_iServer == obj.m_iTag)
			{
				if (!main.__define_gb__ && !main.__define_ralvilor__)
				{
					btnSelect[count].SetCaption(data.m_Name);
					btnSelect[count].Show();
				}
				// m_Value holds the m_CharList index that OnBtnSelectClick reads back.
				btnSelect[count].m_Value = i;
				if (++count >= 3) break;
			}
		}
		if (count == 0)
		{
			if (!main.__define_gb__ && !main.__define_ralvilor__)
			{
				btnSelect[0].SetCaption(main.g_StringTable.GetMessage("selecthero", 1));
				btnSelect[0].Show();
			}
			btnSelect[0].m_Value = -1;
		}
		btnPlay.m_bEnabled = true;
		// A status of "-1" disables play and shows the server's m_Alias in a popup.
		if (m_SelServer.m_Status == "-1")
		{
			btnPlay.m_bEnabled = false;
			cFormMultiUse f = (cFormMultiUse)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMultiUse));
			if (f != null)
			{
				f.m_OnSelected = null;
				f.SetContent(main.g_StringTable.GetMessage("multiuse_0002"), m_SelServer.m_Alias, 1);
				f.Popup();
			}
		}
	}
	
	public virtual ServerNode CheckRecentServer(string srv)
	{	
		// Returns the first server whose m_EnName matches, or null when the name is no longer
		// listed.
		for (int i=0;i<m_ServerList.Count;i++)
		{
			ServerNode node = m_ServerList[i]as ServerNode;
			if (srv == node.m_EnName)
			{
				return node;
			}					
		}
		return null;
	}
	
	public virtual void SaveRecentServer()
	{
		string fn = string.Empty;
		cFormLogin f = (cFormLogin)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormLogin));
		// The file is named after the text in the login form's first edit box, plus ".txt".
		if (null != f) fn = f.edit[0].GetText() + ".txt";
		if (null != m_SelServer)
		{
			// Moves the selected server to the end, removing any earlier copy. For example, with
			// [A,B] and B selected the list stays [A,B], and the file is written as B then A.
			for (int i=0;i<m_RecentSvr.Count;i++)
			{
				ServerNode node = m_RecentSvr[i]as ServerNode;
				if (node.m_EnName == m_SelServer.m_EnName)
				{
					m_RecentSvr.RemoveAt(i);
					break;
				}
			}			
			m_RecentSvr.Add(m_SelServer);			                               
		}
		fn = cStringTable.ParseFilePath(fn);
		if (File.Exists(fn)) File.Delete(fn);
		StreamWriter sw = File.CreateText(fn);
		if (null != sw)
		{
			for (int i=m_RecentSvr.Count-1;i>=0;i--)
			{
				ServerNode obj = m_RecentSvr[i]as ServerNode;
				sw.WriteLine(obj.m_EnName);
			}
			sw.Close();
		}
	}
	
	public virtual void LoadRecentServer()
	{
		int cnt = 0;
		m_RecentSvr.clear();
		string fn = string.Empty;
		cFormLogin f = (cFormLogin)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormLogin));
		if (null != f) fn = f.edit[0].GetText() + ".txt";
		fn = cStringTable.ParseFilePath(fn);
		if (File.Exists(fn))
		{
			// Lines are read in file order, so the last-saved server becomes index 0 and the
			// default entry. Names not found in m_ServerList are skipped.
			StreamReader Sr = new StreamReader(fn);
			if (null != Sr)
			{
				string line = Sr.ReadLine();
				while(line!= null)
				{
					ServerNode sn = CheckRecentServer(line);
					if (sn != null)
					{
						m_RecentSvr.Add(sn);
						if (null != m_SP2) AddServerNode(m_SP2,sn);
						if (cnt == 0) AddStatusIcon(m_defaultSvr, sn);			
						cnt++;
					}
					line = Sr.ReadLine();
				}
				Sr.Close();
			}	
		}
	}

	public virtual void OnBtnDefaultPlay(cGUIBase obj)
	{
		if (m_RecentSvr.Count > 0)
		{
			ServerNode node_1 = m_RecentSvr[0]as ServerNode;
			// Finds the recent server's position and clicks the m_SP row at the same index.
			// OnBtnPlayClick then runs even if no match was found.
			for (int i=0;i<m_ServerList.Count;i++)
			{
				ServerNode node_2 = m_ServerList[i]as ServerNode;
				if (node_2.m_EnName == node_1.m_EnName)
				{
					OnBtnServerClick((cGUIBase)m_SP.m_ChildList[i]);
					break;
				}			
			}
		}
		this.OnBtnPlayClick(null);
	}
	
	public virtual void OnBtnDefaultServerClick(cGUIBase obj)
	{
		for (int i=0; i<m_SP.m_ChildList.Count; i++)
			(((cGUIPanel)m_SP.m_ChildList[i]) as cGUIPanel).SetCheck(false);
		for (int i=0;i<m_ServerList.Count;i++)
		{
			ServerNode node = m_ServerList[i]as ServerNode;
			// Matches on m_ChName, because AddStatusIcon sets that name as the caption.
			if (node.m_ChName == m_defaultSvr.m_strCaption)
			{			
				((cGUIPanel)m_SP.m_ChildList[i]).SetCheck(true);			
				OnBtnServerClick((cGUIBase)m_SP.m_ChildList[i]);		
				break;
			}			
		}
		m_Page[0].Hide();
		m_Page[1].Show();
		main.SendCysanexMessage("SSS");
	}

	public virtual void OnBtnCloseClick(cGUIBase obj)
	{
		m_Page[0].Show();
		m_Page[1].Hide();
		AddStatusIcon(m_defaultSvr,m_SelServer);
		// Makes the chosen server the recent entry at index 0 in memory only. The file changes on
		// the next SaveRecentServer.
		m_RecentSvr[0] = m_SelServer;
	}
}
