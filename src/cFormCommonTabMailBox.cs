/*
 * Runs one mail tab (system, user or war mail, chosen by the constructor's type) with three pages:
 * a scrollable list, a reader and a composer. OnNewComponent wires layout controls by ID and tag,
 * and OnReady sets field limits and row spacing. Button actions switch pages through ChangePage,
 * which records the previous page and calls RebuildInterface to toggle panels and rebuild list
 * rows from the player's mail list. User actions send "mailbox N ..." text commands to the server
 * and update the local mail list to match. Sending is throttled by a flag that OnUpdate re-arms
 * after three seconds.
 */
using System;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;
using static TcpSocket;

[Serializable]
public class cFormCommonTabMailBox : cFormCommonTab
{
	/// <summary>
	/// Two icons per mail type, picked in AddListNode by type*2 plus the unread value; for example
	/// a user mail (type 1) with unread 1 uses index 3, "Btn090.tga". The index stays in range only
	/// for types 0 to 2 and unread 0 or 1.
	/// </summary>
	private string[] MailIconName = new string[] {
			"Btn087.tga",
			"Btn088.tga",
			"Btn089.tga",
			"Btn090.tga",
			"Btn091.tga",
			"Btn092.tga"
		};
	
	public cGUIPanel listPanel;
	public cGUILabel listTitle;
	public cGUIPanel listBox;
	public cGUIScrollPanel listSP;
	/// <summary>
	/// Template row filled from the layout by OnNewComponent; AddListNode copies it for each mail,
	/// so all its parts, including every eSTEX label, must be assigned before the list is built.
	/// </summary>
	public ListNode Sample = new ListNode();
	/// <summary>
	/// Vertical gap between rows in unscaled units, set in OnReady and multiplied by the desktop
	/// scale rate in AddListNode.
	/// </summary>
	public float SampleStepY;
	/// <summary>
	/// Row objects in the same order as listSP's children and the player's mail list, so a row's
	/// index is also its mail's index.
	/// </summary>
	public UnityScript.Lang.Array NodeList = new UnityScript.Lang.Array();
	
	public cGUIPanel readPanel;
	public cGUILabel[] readTex = new cGUILabel[2];
	public cGUILabel[] readVal = new cGUILabel[3];
	public cGUIButton readBtn;
	public cGUILayout readLayout;
	public cGUIPanel readIcon;
	
	public cGUIPanel wtPanel;
	public cGUILabel[] wtTex = new cGUILabel[2];
	public cGUIEdit[] wtEdit = new cGUIEdit[2];
	public cGUIEdit wtMemo;
	
	public cGUIButton[] m_btn = new cGUIButton[3];
	public int m_iNowPage;
	/// <summary>
	/// Mail type as an offset from the system mail tab, so system is 0; server commands send it
	/// plus one.
	/// </summary>
	private int m_iType;
	/// <summary>
	/// Index of the highlighted row, or -1 for none; cleared on every delete because indices shift
	/// when rows are rebuilt.
	/// </summary>
	public int m_iSelectNode = -1;
	/// <summary>
	/// Page shown before the last ChangePage; only one level is kept, so calling ReturnPage twice
	/// in a row swaps back and forth.
	/// </summary>
	private int m_iReturnPage = -1;
	/// <summary>
	/// Makes the first OnShow request the mail list from the server, once.
	/// </summary>
	public bool m_firstInit = true;
	/// <summary>
	/// Set by SendMail so the next OnShow keeps the Write page instead of resetting to the list;
	/// OnShow clears it.
	/// </summary>
	public bool m_bSendOutSide;
	
	/// <summary>
	/// Sample row's normal background, kept so OnNodeClick can restore the previously selected row;
	/// it is static, so every mailbox tab shares it.
	/// </summary>
	[NonSerialized]
	private static Texture2D nodetexB;
	/// <summary>
	/// Send throttle: cleared after each send and re-armed by OnUpdate once m_fTimePass passes
	/// three seconds. It starts false, so the first send also waits three seconds.
	/// </summary>
	public bool m_bCanSend;
	public float m_fTimePass;
	
	/// <summary>
	/// Turns the tab enum value into a mail type offset; OnShow adds it back to select this tab.
	/// </summary>
	public cFormCommonTabMailBox ( int inType )
	{
		m_iType = inType-(int)eFormCommonTab.eTabSysMail;
	}
	
	/// <summary>
	/// Tags pack three digits: hundreds pick the part, tens the sub-part of a list row, units the
	/// array slot. For tag 432, SHIFT is 4, ORD is 3 and ORD2 is 2, so under "pList" the control
	/// becomes Sample.m_tex[2].
	/// </summary>
	public override void OnNewComponent(cGUIBase obj)
	{
		int SHIFT = obj.m_iTag/100;
		int ORD = (obj.m_iTag-SHIFT*100)/10;
		
		int ORD2 = obj.m_iTag%10;
		
		switch (obj.m_ID)
		{
		case "pList":
			switch (SHIFT)
			{
			case 0:
				listPanel = obj as cGUIPanel;
				break;
			case 1:
				listTitle = obj as cGUILabel;
				break;
			case 2:
				listBox = obj as cGUIPanel;
				break;
			case 3:
				listSP = obj as cGUIScrollPanel;
				break;
			case 4:
				switch (ORD)
				{
				case 0:
					Sample.m_base = obj as cGUIPanel;
					// Every copied row keeps this handler, so OnNodeClick tells rows apart by the
					// tag AddListNode sets.
					Sample.m_base.m_OnMouseClick = node => OnNodeClick((cGUIPanel)node);
					break;
				case 1:
					Sample.m_icon = obj as cGUIPanel;
					Sample.m_icon.SetIgnoreMouse(eTRIBOOL.TriTrue);
					break;
				case 2:
					Sample.m_btn = obj as cGUIButton;
					// Also shared by all rows; OnNodeDelClick relies on the mail ID that
					// AddListNode copies into the button.
					Sample.m_btn.m_OnMouseClick = btn => OnNodeDelClick((cGUIButton)btn);
					break;
				case 3:
					Sample.m_tex[ORD2] = obj as cGUILabel;
					Sample.m_tex[ORD2].SetIgnoreMouse(eTRIBOOL.TriTrue);
					break;
				}
				break;
			}
			break;
		case "pRead":
			switch (SHIFT)
			{
			case 0:
				readPanel = obj as cGUIPanel;
				break;
			case 1:
				readTex[ORD2] = obj as cGUILabel;
				break;
			case 2:
			readVal[ORD2] = obj as cGUILabel;
				break;
			case 3:
				readBtn = obj as cGUIButton;
				readBtn.m_OnMouseClick = btn => ReadPageDelBtn((cGUIButton)btn);
				break;
			case 4:
				readLayout = obj as cGUILayout;
				readLayout.m_OnLinkClick = OnLinkClick;
				break;
			case 5:
				readIcon = obj as cGUIPanel;
				break;
			}
			break;
		case "pWrite":
			switch(SHIFT)
			{
			case 0:
				wtPanel = obj as cGUIPanel;				
				break;
			case 1:
				wtTex[ORD2] = obj as cGUILabel;
				break;
			case 2:
				wtEdit[ORD2] = obj as cGUIEdit;
				obj.m_OnKeyDown = (edit, key) => OnKeyDown((cGUIEdit)edit, key);
				break;
			case 3:
				wtMemo = obj as cGUIEdit;
				obj.m_OnKeyDown = (edit, key) => OnKeyDown((cGUIEdit)edit, key);
				break;
			}
			break;
		case "btn":
			m_btn[ORD2] = obj as cGUIButton;
			obj.m_OnMouseClick = btn => OnMultiBtn((cGUIButton)btn);
			break;
		}
	}
	
	/// <summary>
	/// Needs OnNewComponent to have assigned every control used here.
	/// </summary>
	public override void OnReady()
	{
		OnLanguage();
		
		listSP.m_ChildList.Clear();
		listSP.OnReady();
		nodetexB = Sample.m_base.m_GUIStyle.normal.background;
		
		// Slot 0 is the title field and slot 1 the recipient, matching how OnMultiBtn reads them
		// through eBTN.LEFT and eBTN.RIGHT.
		wtEdit[0].m_iMaxLength = 20;
		wtEdit[1].m_iMaxLength = 14;
		wtMemo.m_iMaxLength = 160;
		wtMemo.SetMultiLineMode(true);
		
		Rect tempR2 = Sample.m_base.m_Rect;
		// tempR3 is how many sample rows fit the panel height, as a float; the gap spreads the
		// leftover height over the n+1 spaces between and around rows.
		float tempR3 = listSP.m_Rect.height / tempR2.height;
		SampleStepY = (listSP.m_Rect.height - tempR2.height * tempR3)/(tempR3+1f);
	}

	public override void OnLanguage()
	{
		
		string strItem;
		strItem = main.g_StringTable.GetMessage("mailbox", (int)eSTRINGTABLE_mailbox.eINDEX_FORM_TITLE);
		listTitle.SetCaption(strItem);
		
		strItem = main.g_StringTable.GetMessage("mailbox", (int)eSTRINGTABLE_mailbox.eINDEX_SHOW_TITLE);
		Sample.m_tex[0].SetCaption(strItem);
		readTex[0].SetCaption(strItem);
		wtTex[0].SetCaption(strItem);
		
		strItem = main.g_StringTable.GetMessage("mailbox", (int)eSTRINGTABLE_mailbox.eINDEX_SHOW_FORM);
		Sample.m_tex[1].SetCaption(strItem);
		readTex[1].SetCaption(strItem);
		
		strItem = main.g_StringTable.GetMessage("mailbox", (int)eSTRINGTABLE_mailbox.eINDEX_WRITE_TARGET);
		wtTex[1].SetCaption(strItem);
	}
	
	/// <summary>
	/// Hides all panels and buttons, then shows only what the current page uses; the Read page
	/// offers the LEFT button only for user mail, which is where OnMultiBtn handles a reply.
	/// </summary>
	public virtual void DoChangePage()
	{
		listPanel.SetVisible(false);
		readPanel.SetVisible(false);
		wtPanel.SetVisible(false);
		int i = 0;
		for (i=0;i<3;i++)
			m_btn[i].SetVisible(false);
		switch (m_iNowPage)
		{
			case 0:
				listPanel.SetVisible(true);
				m_btn[(int)eBTN.LEFT].SetVisible(true);
				m_btn[(int)eBTN.LEFT].SetCaption(main.g_StringTable.GetMessage("mailbox", (int)eSTRINGTABLE_mailbox.eINDEX_DEL));
				m_btn[(int)eBTN.RIGHT].SetVisible(true);
				m_btn[(int)eBTN.RIGHT].SetCaption(main.g_StringTable.GetMessage("mailbox", (int)eSTRINGTABLE_mailbox.eINDEX_WRITE));
				readBtn.SetVisible(false);
				break;
			case 1:
				readPanel.SetVisible(true);
				if (m_iType == (int)eTYPE.USER)
				{
					m_btn[(int)eBTN.LEFT].SetVisible(true);
					m_btn[(int)eBTN.LEFT].SetCaption(main.g_StringTable.GetMessage("mailbox", (int)eSTRINGTABLE_mailbox.eINDEX_REPLY));
				}
				m_btn[(int)eBTN.RETURN].SetVisible(true);
				readBtn.SetVisible(true);
				break;
			case 2:
				wtPanel.SetVisible(true);
				m_btn[(int)eBTN.LEFT].SetVisible(true);
				m_btn[(int)eBTN.LEFT].SetCaption(main.g_StringTable.GetMessage("mailbox", (int)eSTRINGTABLE_mailbox.eINDEX_CLEAR));
				m_btn[(int)eBTN.RETURN].SetVisible(true);
				readBtn.SetVisible(false);
				break;
		}
	}
	
	/// <summary>
	/// Only the List page rebuilds its content; Read and Write keep whatever their fields already
	/// hold.
	/// </summary>
	public virtual void RebuildInterface()
	{
		DoChangePage();
				
		UnityScript.Lang.Array arr = main.g_PlayerProp.GetMailList(m_iType);
		switch(m_iNowPage)
		{
			case (int)ePAGE.List:
				listBox.SetCaption(string.Empty);
				// New arrays drop the old rows, so indices restart at 0 and stay aligned with the
				// mail list.
				listSP.m_ChildList = new UnityScript.Lang.Array();
				NodeList = new UnityScript.Lang.Array();
				if (arr.Count == 0)
				{
					listBox.SetCaption(main.g_StringTable.GetMessage("mailbox", (int)eSTRINGTABLE_mailbox.eINDEX_NONE));
				}
				else
				{
					cMailNode item;
					foreach (object o in arr)
					{
						item = (cMailNode)Boo.Lang.Runtime.RuntimeServices.Coerce(o, typeof(cMailNode));
						AddListNode(item);
					}
					listSP.OnReady();
					// Re-highlights the saved selection; SetNodeOn ignores -1 or an index past the
					// new end.
					SetNodeOn(m_iSelectNode);
				}
				break;
			case (int)ePAGE.Read:
				break;
			case (int)ePAGE.Write:
				break;
		}
	}

	/// <summary>
	/// Places a copy of the sample row below the existing ones at y = gap + idx × (row height +
	/// gap), all scaled. With a scaled gap of 4, row height 50 and idx 2, y is 4 + 100 + 8 = 112.
	/// </summary>
	public virtual void AddListNode(cMailNode pNode)
	{
		float tempR = ((cGUIDesktop)main.g_DesktopGame).GetScaleRate();
		float stepY = SampleStepY * tempR;
		string strPath = null;
		ListNode TREE = new ListNode(Sample);
		int idx = listSP.m_ChildList.length;
		Rect tempR4 = ((cGUIDesktop)main.g_DesktopGame).GetScaleRect(Sample.m_base.m_Rect);
		TREE.m_base.m_Rect.y = stepY + tempR4.height * idx + stepY * idx;
		
		TREE.m_base.m_Rect.width = listSP.m_Rect.width - 22;
		strPath = MailIconName[((int)m_iType)*2+(int)pNode.m_unread];
		TREE.m_icon.SetIcon(("Assets/Resources/Interface/Texture/"+strPath));
		TREE.m_tex[(int)eSTEX.TITLE_VAL].SetCaption(pNode.m_title);
		TREE.m_tex[(int)eSTEX.FORM_VAL].SetCaption(pNode.m_sender);
		
		// m_time is seconds since the Unix epoch, shifted eight hours ahead of UTC before
		// formatting, so m_time 0 shows as 01/01 08:00. OnNodeClick formats the same way.
		System.DateTime tempTime = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc).AddSeconds(pNode.m_time);
		System.DateTime resultTime = tempTime.AddHours(8);
		TREE.m_tex[(int)eSTEX.TIME_VAL].SetCaption(resultTime.ToString("MM/dd HH:mm"));
		TREE.m_base.m_ID = pNode.m_id;

		
		// The tag is the row's index, which OnNodeClick uses to look up the mail and to reset the
		// previous highlight.
		TREE.m_base.m_iTag = idx;
		TREE.m_btn.m_ID = pNode.m_id;
		TREE.m_btn.m_iTag = idx;
		listSP.m_ChildList.Add(TREE.m_base);
		NodeList.Add(TREE);
	}
	
	public virtual void ChangePage(int inP)
	{
		m_iReturnPage = m_iNowPage;
		m_iNowPage = inP;
		RebuildInterface();
	}
	
	public virtual void ReturnPage()
	{
		ChangePage(m_iReturnPage);
	}
	
	/// <summary>
	/// Re-arms sending after a send. Frame time is divided by Time.timeScale so the wait runs in
	/// real seconds; once the total passes three, the counter resets and m_bCanSend is set.
	/// </summary>
	public override void OnUpdate(bool bVisible)
	{
		bool tempB = true;
		if (m_bCanSend == tempB)
			return;
		float timeFlow = Time.deltaTime/Time.timeScale;
		if (m_fTimePass >=  3)
			return;
		else
			m_fTimePass += timeFlow;
		
		if (m_fTimePass>3)
		{
			m_fTimePass = 0;
			m_bCanSend = true;
		}
	}
	
	/// <summary>
	/// Registers all four mail tabs and selects this one by adding its type to the system mail tab.
	/// </summary>
	public override void OnShow(cFormCommon pFormCommon)
	{
		if (m_firstInit)
		{
			MudServerMgr.SInput.SendData("mailbox 1 " + (m_iType + 1));
			m_firstInit = false;
		}
		pFormCommon.AddTab(eFormCommonTab.eTabBoard);
		pFormCommon.AddTab(eFormCommonTab.eTabSysMail);
		pFormCommon.AddTab(eFormCommonTab.eTabUserMail);
		pFormCommon.AddTab(eFormCommonTab.eTabWarMail);
		pFormCommon.SetCurrentTab((eFormCommonTab)(eFormCommonTab.eTabSysMail+m_iType));
		main.g_PlayerProp.m_bMailOpen = true;
		if (!m_bSendOutSide)
		{
			m_iNowPage = (int)ePAGE.List;
			m_iReturnPage = (int)ePAGE.List;
		}
		else
			m_bSendOutSide = false;
		RebuildInterface();
	}

	public override void OnPaint(bool bVisible)
	{
		base.OnPaint(bVisible);
	}	
	
	/// <summary>
	/// Highlights a row by giving it the selected icon; out-of-range indices, including -1, do
	/// nothing.
	/// </summary>
	public virtual void SetNodeOn(int idx)
	{
		if (idx >= 0 && idx < NodeList.Count)
		{
			ListNode tempNode = NodeList[idx] as ListNode;
			tempNode.m_base.SetIcon("Assets/Resources/Interface/Texture/Btn002.tga");
		}
	}
	
	/// <summary>
	/// Looks up the mail by the row's tag, restores the old row's saved background and highlights
	/// this row. It then marks the mail read locally, tells the server with "mailbox 2", and fills
	/// the reader fields without changing page.
	/// </summary>
	public virtual void OnNodeClick (cGUIPanel obj)
	{
		cMailNode Mail = main.g_PlayerProp.GetMailList(m_iType)[obj.m_iTag] as cMailNode;
		ListNode tempNode = null;
		if (m_iSelectNode != -1)
		{
			tempNode = NodeList[m_iSelectNode] as ListNode;
			tempNode.m_base.m_GUIStyle.normal.background = nodetexB;
		}
		m_iSelectNode = obj.m_iTag;
		obj.SetIcon("Assets/Resources/Interface/Texture/Btn002.tga");
		if (m_iSelectNode == obj.m_iTag)
		{
			Mail.m_unread = 0;
			MudServerMgr.SInput.SendData( "mailbox 2 " + (m_iType + 1)+" "+Mail.m_id);
			readVal[0].SetCaption(Mail.m_title);
			readVal[1].SetCaption(Mail.m_sender);
			System.DateTime tempTime = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc).AddSeconds(Mail.m_time);
			System.DateTime resultTime = tempTime.AddHours(8);
			readVal[2].SetCaption(resultTime.ToString("MM/dd HH:mm"));
		}
	}
	
	/// <summary>
	/// Deletes one mail by ID on the server ("mailbox 4") and locally, then rebuilds the list so
	/// row tags match the shorter mail list.
	/// </summary>
	public virtual void OnNodeDelClick (cGUIButton obj)
	{
		m_iSelectNode = -1;
		MudServerMgr.SInput.SendData("mailbox 4 " + (m_iType + 1) + " "+obj.m_ID);
		main.g_PlayerProp.DelMailNode(m_iType, obj.m_ID);
		if (m_iNowPage == (int)ePAGE.List)
			RebuildInterface();
	}

	/// <summary>
	/// Needs a selected row, because the mail ID comes from NodeList[m_iSelectNode]; after deleting
	/// it returns to the list.
	/// </summary>
	public virtual void ReadPageDelBtn (cGUIButton obj)
	{
		ListNode tempNode = NodeList[m_iSelectNode] as ListNode;
		MudServerMgr.SInput.SendData("mailbox 4 " + (m_iType + 1) + " "+tempNode.m_base.m_ID);
		main.g_PlayerProp.DelMailNode(m_iType, tempNode.m_base.m_ID);
		m_iSelectNode = -1;
		ChangePage((int)ePAGE.List);
	}

	/// <summary>
	/// Opens the composer addressed to szName with an empty title and body; m_bSendOutSide keeps
	/// OnShow from switching back to the list.
	/// </summary>
	public virtual void SendMail(string szName)
	{
		m_bSendOutSide = true;
		wtEdit[(int)eBTN.LEFT].SetText(string.Empty);
		wtEdit[(int)eBTN.RIGHT].SetText(szName);
		wtMemo.SetText(string.Empty);
		
		ChangePage((int)ePAGE.Write);
	}
	
	/// <summary>
	/// Callback from the confirmation popup; only choice 0 clears the whole mailbox on the server
	/// ("mailbox 5") and locally.
	/// </summary>
	public virtual void DeleteMailClick (int btn)
	{
		if (btn == 0)
		{
			MudServerMgr.SInput.SendData("mailbox 5 " + (m_iType+1));
			main.g_PlayerProp.ClearMailList(m_iType);
			m_iSelectNode = -1;
			RebuildInterface();
		}
	}

	/// <summary>
	/// The same buttons act by page and are told apart by their tag. On the list, RIGHT asks for
	/// confirmation before clearing all mail and LEFT opens an empty composer.
	/// </summary>
	public virtual void OnMultiBtn (cGUIButton obj)
	{	
		cFormSysVIM tempVim = null;
		tempVim = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormSysVIM)) as cFormSysVIM;
		switch (m_iNowPage)
		{
		case (int)ePAGE.List:
			if (obj.m_iTag == (int)eBTN.RIGHT)
			{
				//取得windows视窗
				cFormMultiUse tempMultiUse = (cFormMultiUse)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMultiUse));
				if (tempMultiUse!= null)
				{
					tempMultiUse.m_OnSelected = DeleteMailClick;
					tempMultiUse.SetContent(main.g_StringTable.GetMessage("multiuse_0002"), main.g_StringTable.GetMessage("mailbox_0014"));
					tempMultiUse.Popup();
				}
			}
			if (obj.m_iTag == (int)eBTN.LEFT)
			{
				wtEdit[(int)eBTN.LEFT].SetText(string.Empty);
				wtEdit[(int)eBTN.RIGHT].SetText(string.Empty);
				wtMemo.SetText(string.Empty);
				ChangePage((int)ePAGE.Write);
			}
			break;
		case (int)ePAGE.Read:
			if (obj.m_iTag == (int)eBTN.RETURN)
				ChangePage((int)ePAGE.List);
			else if (m_iType == (int)eTYPE.USER)
			{
				if (obj.m_iTag == (int)eBTN.LEFT)
				{
					// A reply copies the shown title with "Re:" and uses the sender as the
					// recipient.
					string tempString = ("Re:"+	readVal[0].m_strCaption);
					wtEdit[(int)eBTN.LEFT].SetText(tempString);
					wtEdit[(int)eBTN.RIGHT].SetText(readVal[1].m_strCaption);
					wtMemo.SetText(string.Empty);
					ChangePage((int)ePAGE.Write);
				}
			}
			break;
		case (int)ePAGE.Write: 
			if (obj.m_iTag == (int)eBTN.LEFT)
			{
				// Ignored silently while the send throttle is down.
				if (!m_bCanSend)
					return;
				// Checks the recipient, then the title, then the body, and reports the first empty
				// one through the system message form if that form exists.
				if (wtEdit[(int)eBTN.RIGHT].GetText().Length == 0)
				{
					if (tempVim != null)
						tempVim.Parse(main.g_StringTable.GetMessage("mailbox",(int)eSTRINGTABLE_mailbox.eINDEX_TOEMPTY));
					return;
				}
				if (wtEdit[(int)eBTN.LEFT].GetText().Length == 0)
				{
					if (tempVim != null)
						tempVim.Parse(main.g_StringTable.GetMessage("mailbox",(int)eSTRINGTABLE_mailbox.eINDEX_TITLEEMPTY));
					return;
				}
				if (wtMemo.GetText().Length == 0)
				{
					if (tempVim != null)
						tempVim.Parse(main.g_StringTable.GetMessage("mailbox",(int)eSTRINGTABLE_mailbox.eINDEX_CONTENTEMPTY));
					return;
				}
				// Sending neither leaves the page nor clears the fields; the throttle blocks
				// another send for three seconds.
				MudServerMgr.SInput.SendData("mailbox 3 " + wtEdit[(int)eBTN.RIGHT].GetText() +" "+ wtEdit[(int)eBTN.LEFT].GetText() + " " + wtMemo.GetText());
				m_bCanSend = false;
			}
			if (obj.m_iTag == (int)eBTN.RETURN)
				ReturnPage();
			break;
		}
	}
	
	public virtual void OnKeyDown (cGUIEdit obj, KeyCode keycode)
	{
		
	}
	
	/// <summary>
	/// Link data is "kind,argument": "combat_report,7" sends "mailbox 6 7", and "player,x" sends x
	/// over the player info connection; other kinds are ignored.
	/// </summary>
	public virtual void OnLinkClick (object data)
	{
		string[] info = (data as string).Split(System.Char.Parse(","));
		string dataString = null;
		if (info[0] == "combat_report")
		{
			dataString = "mailbox 6 " + info[1];
			MudServerMgr.SInput.SendData(dataString);
		}
		else if (info[0] == "player")
		{
			dataString = info[1];
			MudServerMgr.SPlayerInfo.SendData(dataString);
		}
	}
	
	public virtual void IsLiveWar()
	{
		main.g_PlayerProp.m_bWarMail = true;
		main.g_PlayerProp.m_bLetter = true;
	}
	
	/// <summary>
	/// One list row: a base panel that holds the icon, delete button and labels as its children.
	/// </summary>
	[Serializable]
	public class ListNode
	{
		public cGUIPanel m_base;
		public cGUIPanel m_icon;
		public cGUIButton m_btn;
		public cGUILabel[] m_tex = new cGUILabel[(int)eSTEX.COUNT];
		public ListNode()
		{}
		
		public ListNode(ListNode obj)
		{
			CopyFrom(obj);
			
		}
		
		/// <summary>
		/// Builds new controls instead of sharing the template's, scaling each rectangle for the
		/// current desktop and copying styles, so restyling one row, as OnNodeClick does, leaves
		/// the template and other rows alone. Click handlers are shared.
		/// </summary>
		public virtual void CopyFrom(ListNode obj)
		{
			m_base = new cGUIPanel();
			m_base.m_Rect = ((cGUIDesktop)main.g_DesktopGame).GetScaleRect(obj.m_base.m_Rect);
			m_base.m_GUIStyle = new GUIStyle(obj.m_base.m_GUIStyle);
			m_base.m_OnMouseClick = obj.m_base.m_OnMouseClick;
			
			UnityScript.Lang.Array arr = new UnityScript.Lang.Array();
			
			m_icon = new cGUIPanel();
			m_icon.m_Rect = ((cGUIDesktop)main.g_DesktopGame).GetScaleRect(obj.m_icon.m_Rect);
			m_icon.m_GUIStyle = new GUIStyle(obj.m_icon.m_GUIStyle);
			
			m_icon.SetIgnoreMouse(eTRIBOOL.TriTrue);
			arr.Add(m_icon);
			
			m_btn = new cGUIButton();
			m_btn.m_Rect = ((cGUIDesktop)main.g_DesktopGame).GetScaleRect(obj.m_btn.m_Rect);
			m_btn.m_GUIStyle = new GUIStyle(obj.m_btn.m_GUIStyle);
			m_btn.m_OnMouseClick = obj.m_btn.m_OnMouseClick;

			arr.Add(m_btn);
			
			for (int i = 0; i < (int)eSTEX.COUNT; i++)
			{
				// Labels are cloned whole, then given scaled rectangles.
				m_tex[i] = (cGUILabel)obj.m_tex[i].Clone();
				m_tex[i].m_Rect = ((cGUIDesktop)main.g_DesktopGame).GetScaleRect(obj.m_tex[i].m_Rect);
				arr.Add(m_tex[i]);
			}
			
			
			m_base.m_ChildList =  arr;
		}
	}
	
		/// <summary>
		/// Indexes both m_btn and the composer's wtEdit slots.
		/// </summary>
		[Serializable]
		public enum eBTN
		{
			LEFT,
			RIGHT,
			RETURN,
			COUNT,
		}
		[Serializable]
		public enum eSTEX
		{
			TITLE,
			FORM,
			TITLE_VAL,
			FORM_VAL,
			TIME_VAL,
			COUNT
		}
		[Serializable]
		public enum eTYPE
		{
			SYSTEM,
			USER,
			WAR,
		}
		
	  
}
