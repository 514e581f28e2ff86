/*
 * Shows a six-slot paged list of war spirits and lets the player train one they own. OnReady
 * styles the slots and calls Initial, which builds m_DataList from the string table with one node
 * per spirit id, sorted by its pet_sort value. SetSpirit and RemoveSpirit then mark nodes as owned
 * or not, and UpDateUI draws the current page from that list. The train button asks for
 * confirmation through cFormMultiUse, and TrianCallBack sends the server command. While shown, the
 * form turns off camera and 2D map control, and OnHide turns them back on.
 */
using System;

[Serializable]
public class cFormWarSpiritList : cGUIForm
{
	public cGUIButton m_BtnExit;

	public cGUILabel m_LblTitle;

	public cGUIPanel[] m_Pnl;

	public cGUIPanel[] m_Icon;

	public cGUILabel[] m_Name;

	public cGUIButton[] m_Btn;

	public cGUILayout[] m_Layout;

	public cGUIPanel[] m_Use;

	public cGUILabel[] m_Times;

	public cGUILabel m_LblPage;

	public cGUIButton m_BtnLeft;

	public cGUIButton m_BtnRight;

	/// <summary>
	/// Every spirit the string table defines, in pet_sort order; a node's position here is what
	/// page and slot math index into.
	/// </summary>
	public UnityScript.Lang.Array m_DataList;

	public int m_iMaxAmount;

	public int m_iPage;

	/// <summary>
	/// Id of the spirit in use; UpDateUI shows the Use marker on its slot.
	/// </summary>
	public int m_iNowSpirit;

	/// <summary>
	/// List index saved by OnBtnTrain, so that TrianCallBack can find the same node once the
	/// confirmation dialog returns.
	/// </summary>
	public int m_iTrainIdx;

	public cFormWarSpiritList()
	{
		// Each array holds one widget per slot, and the layout's m_iTag values must be 0 to 5.
		m_Pnl = new cGUIPanel[6];
		m_Icon = new cGUIPanel[6];
		m_Name = new cGUILabel[6];
		m_Btn = new cGUIButton[6];
		m_Layout = new cGUILayout[6];
		m_Use = new cGUIPanel[6];
		m_Times = new cGUILabel[6];
		m_DataList = new UnityScript.Lang.Array();
	}

	public override void OnNewComponent(cGUIBase obj)
	{
		string szId = obj.m_ID;
		if (szId == "title")
		{
			m_LblTitle = (obj as cGUILabel);
			m_LblTitle.SetIgnoreMouse(true);
		}
		else if (szId == "exit")
		{
			m_BtnExit = (obj as cGUIButton);
			m_BtnExit.m_OnMouseClick = new cGUIEventHandler(this.OnExitClick);
		}
		else if (szId == "Pnl")
			m_Pnl[obj.m_iTag] = (obj as cGUIPanel);
		else if (szId == "Icon")
			m_Icon[obj.m_iTag] = (obj as cGUIPanel);
		else if (szId == "Name")
			m_Name[obj.m_iTag] = (obj as cGUILabel);
		else if (szId == "Times")
			m_Times[obj.m_iTag] = (obj as cGUILabel);
		else if (szId == "Btn")
		{
			m_Btn[obj.m_iTag] = (obj as cGUIButton);
			m_Btn[obj.m_iTag].m_OnMouseClick = new cGUIEventHandler(this.OnBtnTrain);
		}
		else if (szId == "Layout")
			m_Layout[obj.m_iTag] = (obj as cGUILayout);
		else if (szId == "Use")
			m_Use[obj.m_iTag] = (obj as cGUIPanel);
		else if (szId == "Page")
			m_LblPage = (obj as cGUILabel);
		else if (szId == "Left")
		{
			m_BtnLeft = (obj as cGUIButton);
			m_BtnLeft.m_OnMouseClick = new cGUIEventHandler(this.OnBtnLeft);
		}
		else if (szId == "Right")
		{
			m_BtnRight = (obj as cGUIButton);
			m_BtnRight.m_OnMouseClick = new cGUIEventHandler(this.OnBtnRight);
		}
	}

	public override void OnReady()
	{
		// Initial runs last because it rebuilds m_DataList and resets the page to 1; ownership
		// data from SetSpirit must arrive after this.
		this.OnLanguage();
		m_LblTitle.SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
		int i = 0;
		while (i < 6)
		{
			m_Name[i].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
			m_Btn[i].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
			m_Layout[i].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
			m_Times[i].SetTextColor(cGUIDesktop.g_GUIColor["90701007"]);
			i++;
		}
		Initial();
	}

	public override void OnLanguage()
	{
		m_LblTitle.SetCaption(main.g_StringTable.GetMessage("UIPetInfo_0010"));
		int i = 0;
		while (i < 6)
		{
			m_Btn[i].SetCaption(main.g_StringTable.GetMessage("UIPetBtn_0001"));
			i++;
		}
	}

	public virtual void OnExitClick(cGUIBase obj)
	{
		Hide();
	}

	public virtual void Initial()
	{
		// The number of spirits is read from the string table, and ids run from 16001000 + 1 to
		// 16001000 + that count. A count of 3 gives ids 16001001, 16001002 and 16001003.
		m_iMaxAmount = main.g_StringTable.GetInt("20001002", "value");
		m_iPage = 1;
		m_DataList = new UnityScript.Lang.Array();
		int i = 1;
		while (i <= m_iMaxAmount)
		{
			cFormWarSpiritList.cDataNode cDataNode = new cFormWarSpiritList.cDataNode();
			cDataNode.m_iWarSpiritId = 16001000 + i;
			cDataNode.m_szName = main.g_StringTable.GetString(cDataNode.m_iWarSpiritId.ToString(), "pet_name");
			cDataNode.m_szdescrip = main.g_StringTable.GetString(cDataNode.m_iWarSpiritId.ToString(), "get_limit_lang");
			cDataNode.m_iSort = main.g_StringTable.GetInt(cDataNode.m_iWarSpiritId.ToString(), "pet_sort");
			m_DataList.Add(cDataNode);
			i++;
		}
		// The sort uses cDataNode.CompareTo, so the list runs in ascending pet_sort order rather
		// than id order.
		m_DataList.Sort();
	}

	/// <summary>
	/// Each entry is passed to AddSpirit; the form is not redrawn here, so the change shows at the
	/// next UpDateUI.
	/// </summary>
	public virtual void SetSpirit(MudDataMixedArray mixArray)
	{
		int count = mixArray.GetCount();
		for (int i = 0; i < count; i++)
			AddSpirit(mixArray.GetItem_MIXEDARRAY(i));
	}

	/// <summary>
	/// Entry item 0 is the spirit id and item 1 its times count. Null entries and ids not in
	/// m_DataList are ignored, and only the first node with a matching id is updated.
	/// </summary>
	public virtual void AddSpirit(MudDataMixedArray mMix)
	{
		if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(mMix, null))
			return;
		cFormWarSpiritList.cDataNode cDataNode = null;
		System.Collections.IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(m_DataList);
		while (enumerator.MoveNext())
		{
			object current = enumerator.Current;
			cDataNode = ((current is cFormWarSpiritList.cDataNode) ? ((cFormWarSpiritList.cDataNode)current) : ((cFormWarSpiritList.cDataNode)Boo.Lang.Runtime.RuntimeServices.Coerce(current, typeof(cFormWarSpiritList.cDataNode))));
			if (cDataNode != null && cDataNode.m_iWarSpiritId == mMix.GetItem_INT(0))
			{
				cDataNode.m_bHave = true;
				UnityScript.Lang.UnityRuntimeServices.Update(enumerator, cDataNode);
				cDataNode.m_iTimes = mMix.GetItem_INT(1);
				UnityScript.Lang.UnityRuntimeServices.Update(enumerator, cDataNode);
				break;
			}
		}
	}

	/// <summary>
	/// Only the owned flag is cleared; the times count stays as it was.
	/// </summary>
	public virtual void RemoveSpirit(MudDataMixedArray mMix)
	{
		cFormWarSpiritList.cDataNode cDataNode = null;
		System.Collections.IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(m_DataList);
		while (enumerator.MoveNext())
		{
			object current = enumerator.Current;
			cDataNode = ((current is cFormWarSpiritList.cDataNode) ? ((cFormWarSpiritList.cDataNode)current) : ((cFormWarSpiritList.cDataNode)Boo.Lang.Runtime.RuntimeServices.Coerce(current, typeof(cFormWarSpiritList.cDataNode))));
			if (cDataNode != null && cDataNode.m_iWarSpiritId == mMix.GetItem_INT(0))
			{
				cDataNode.m_bHave = false;
				UnityScript.Lang.UnityRuntimeServices.Update(enumerator, cDataNode);
				break;
			}
		}
	}

	/// <summary>
	/// Returns 0 for an id not in the list, but -1 (the cDataNode default) for a listed spirit that
	/// SetSpirit never reached.
	/// </summary>
	public virtual int GetTimes(int iVal)
	{
		cFormWarSpiritList.cDataNode cDataNode = null;
		System.Collections.IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(m_DataList);
		while (enumerator.MoveNext())
		{
			object current = enumerator.Current;
			cDataNode = ((current is cFormWarSpiritList.cDataNode) ? ((cFormWarSpiritList.cDataNode)current) : ((cFormWarSpiritList.cDataNode)Boo.Lang.Runtime.RuntimeServices.Coerce(current, typeof(cFormWarSpiritList.cDataNode))));
			if (cDataNode != null && cDataNode.m_iWarSpiritId == iVal)
				return cDataNode.m_iTimes;
		}
		return 0;
	}

	public virtual void SetNowSpirit(int iVal)
	{
		m_iNowSpirit = iVal;
	}

	/// <summary>
	/// The page number is not clamped; UpDateUI hides the arrow at each end so the page cannot
	/// leave its range.
	/// </summary>
	public virtual void OnBtnLeft(cGUIBase obj)
	{
		m_iPage--;
		UpDateUI();
	}

	public virtual void OnBtnRight(cGUIBase obj)
	{
		m_iPage++;
		UpDateUI();
	}

	public virtual void OnBtnTrain(cGUIBase obj)
	{
		// The global list index is the page's first index plus the slot tag; page 2, slot 3 gives
		// 6 + 3 = 9.
		m_iTrainIdx = (m_iPage - 1) * 6 + obj.m_iTag;
		cFormWarSpiritList.cDataNode cDataNode = m_DataList[m_iTrainIdx] as cFormWarSpiritList.cDataNode;
		if (cDataNode == null)
			return;
		// Spirits that are not owned cannot be trained, which matches UpDateUI hiding their
		// button.
		if (!cDataNode.m_bHave)
			return;
		cGUIForm form = main.g_DesktopGame.GetForm(typeof(cFormMultiUse));
		if (form == null)
			return;
		string text = string.Format(main.g_StringTable.GetMessage("UIPetInfo_0014"), cDataNode.m_szName);
		if (string.IsNullOrEmpty(text))
			return;
		(form as cFormMultiUse).m_OnSelected = new IntCallBack(this.TrianCallBack);
		(form as cFormMultiUse).SetContent(main.g_StringTable.GetMessage("multiuse", 2), text);
		(form as cFormMultiUse).Popup();
	}

	public virtual void TrianCallBack(int btn)
	{
		// Only button 0 of the dialog goes ahead; any other choice leaves the form open.
		if (btn != 0)
			return;
		cFormWarSpiritList.cDataNode cDataNode = m_DataList[m_iTrainIdx] as cFormWarSpiritList.cDataNode;
		if (cDataNode == null)
			return;
		// Sends the command text followed by the chosen spirit's id, then closes the form.
		TcpSocket.MudServerMgr.SInput.SendData(Boo.Lang.Runtime.RuntimeServices.op_Addition("pet 2 ", cDataNode.m_iWarSpiritId.ToString()));
		Hide();
	}

	public virtual void UpDateUI()
	{
		// The page count is m_iMaxAmount / 6 rounded up, and at least 1. For 14 spirits, 14 / 6 =
		// 2 with remainder 2, which gives 3 pages.
		int iPageCount = 1;
		if (m_iMaxAmount >= 6)
		{
			iPageCount = m_iMaxAmount / 6;
			if (m_iMaxAmount % 6 > 0)
				iPageCount++;
		}
		if (iPageCount == 1)
		{
			m_BtnLeft.SetVisible(false);
			m_BtnRight.SetVisible(false);
		}
		else if (m_iPage == 1)
		{
			m_BtnLeft.SetVisible(false);
			m_BtnRight.SetVisible(true);
		}
		else if (m_iPage == iPageCount)
		{
			m_BtnLeft.SetVisible(true);
			m_BtnRight.SetVisible(false);
		}
		else
		{
			m_BtnLeft.SetVisible(true);
			m_BtnRight.SetVisible(true);
		}
		int iStart = (m_iPage - 1) * 6;
		int iEnd = 0;
		// iEnd is the last list index on this page. For 14 spirits on page 3, iStart is 12 and 2
		// items remain, so iEnd is 13: slots 0 and 1 are filled and slots 2 to 5 are hidden.
		iEnd = ((m_iMaxAmount - (m_iPage - 1) * 6 <= 6) ? (iStart + m_iMaxAmount - (m_iPage - 1) * 6 - 1) : (iStart + 5));
		for (int i = 0; i <= 5; i++)
		{
			if (iStart + i <= iEnd)
			{
				cFormWarSpiritList.cDataNode cDataNode = m_DataList[iStart + i] as cFormWarSpiritList.cDataNode;
				if (cDataNode != null)
				{
					m_Pnl[i].SetVisible(true);
					string text = main.g_StringTable.GetString(cDataNode.m_iWarSpiritId.ToString(), "pet_pic");
					// The texture name gets suffix "02" for an owned spirit and "01" for one not
					// owned.
					string path = (!cDataNode.m_bHave) ? Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("Assets/Resources/Interface/Texture/", text), "01") : Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("Assets/Resources/Interface/Texture/", text), "02");
					m_Btn[i].SetVisible(cDataNode.m_bHave);
					m_Icon[i].SetIcon(path);
					m_Name[i].SetCaption(cDataNode.m_szName);
					m_Layout[i].ClearAll();
					m_Layout[i].ParseMsg(cDataNode.m_szdescrip);
					if (m_iNowSpirit == cDataNode.m_iWarSpiritId)
						m_Use[i].SetVisible(true);
					else
						m_Use[i].SetVisible(false);
					// Counts of 0 and the default -1 both show an empty caption.
					if (cDataNode.m_iTimes > 0)
					{
						string s = string.Format(main.g_StringTable.GetMessage("UIPetInfo_0016"), cDataNode.m_iTimes);
						m_Times[i].SetCaption(s);
					}
					else
					{
						m_Times[i].SetCaption(string.Empty);
					}
				}
			}
			else
			{
				m_Pnl[i].SetVisible(false);
			}
		}
		m_LblPage.SetCaption(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(m_iPage.ToString(), "/"), iPageCount.ToString()));
	}

	public override void OnShow()
	{
		// Camera controls 2 and 3 and the 2D map are turned off while the form is open, and OnHide
		// turns the same three back on. UpDateUI then redraws the current page.
		cCityCameraSetting.ToggleControl(2, false);
		cCityCameraSetting.ToggleControl(3, false);
		main.g_2DMapManager.m_bCanCtrl = false;
		UpDateUI();
	}

	public override void OnHide()
	{
		cCityCameraSetting.ToggleControl(2, true);
		cCityCameraSetting.ToggleControl(3, true);
		main.g_2DMapManager.m_bCanCtrl = true;
	}

	[Serializable]
	public class cDataNode : System.IComparable
	{
		public int m_iWarSpiritId;

		public string m_szName;

		public bool m_bHave;

		public string m_szdescrip;

		public int m_iSort;

		public int m_iTimes;

		public cDataNode()
		{
			m_szName = string.Empty;
			m_szdescrip = string.Empty;
			// -1 marks a count that has not been received, so it stays apart from a count of 0
			// that came from the server.
			m_iTimes = -1;
		}

		public virtual int CompareTo(object obj)
		{
			cFormWarSpiritList.cDataNode cDataNode = obj as cFormWarSpiritList.cDataNode;
			// A negative result places this node first; sort values 3 and 5 give -2, so 3 comes
			// before 5.
			return m_iSort - cDataNode.m_iSort;
		}
	}
}
