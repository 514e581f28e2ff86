/// <summary>
/// Lists the members of one side of a resource war, with attack and defence values, in a scroll
/// panel. OpenList sets the side (1 or 2), takes the war ID and side name from the cFormResourceWar
/// form, decides whether the player may delete members, and builds m_DataList from the server
/// array. ModifyList, DeleteList and AddList then change that list by member ID. Each list entry is
/// drawn as a row cloned from the Sample template, whose controls OnNewComponent binds. Delete and
/// exit clicks send war_battle commands whose codes depend on the side.
/// </summary>
[System.Serializable]
public class cFormResourceWarMember : cGUIForm
{
	public cGUIButton m_BtnExit;
	public cGUILabel m_LblTxt;
	public cGUILabel m_LblTitle;
	public cGUILabel m_LabelTimeText;
	public cGUILabel m_LabelTitleTime;
	public cGUIScrollPanel m_ScrollPanel;
	/// <summary>
	/// Template row whose controls are bound by OnNewComponent and cloned for every list entry, so
	/// all of them must exist before a row is built.
	/// </summary>
	public Node Sample;
	/// <summary>
	/// Vertical gap between rows, added to the template height for each row position.
	/// </summary>
	public int SampleStepY;
	/// <summary>
	/// cDataNode entries in display order. A row's delete-button tag is its position in this list.
	/// </summary>
	public UnityScript.Lang.Array m_DataList;
	/// <summary>
	/// 1 for the attacking side, 2 for the defending side. Any other value sends no commands and
	/// leaves the caption and m_bCanDelete unchanged.
	/// </summary>
	public int m_iAtkOrDef;
	public int m_iWarId;
	public bool m_bCanDelete;
	/// <summary>
	/// List position saved by OnBtnDeleteClick and read by CallBack once the confirmation dialog
	/// answers.
	/// </summary>
	public int m_iDelete;

	public cFormResourceWarMember()
	{
		Sample = new Node();
		SampleStepY = 10;
		m_DataList = new UnityScript.Lang.Array();
	}

	public override void OnNewComponent(cGUIBase obj)
	{
		var _switchTmp1 = obj.m_ID;
		if ( _switchTmp1 == "title" )
		{
			m_LblTitle = obj as cGUILabel;
			m_LblTitle.SetIgnoreMouse(true);
		}
		else if ( _switchTmp1 == "txt" )
		{
			m_LblTxt = obj as cGUILabel;
			m_LblTxt.SetIgnoreMouse(true);
		}
		else if ( _switchTmp1 == "exit" )
		{
			m_BtnExit = obj as cGUIButton;
			m_BtnExit.m_OnMouseClick = OnExitClick;
		}
		else if ( _switchTmp1 == "TimeText" )
		{
			m_LabelTimeText = obj as cGUILabel;
		}
		else if ( _switchTmp1 == "TitleTime" )
		{
			m_LabelTitleTime = obj as cGUILabel;
		}
		else if ( _switchTmp1 == "ScrollPnl" )
		{
			m_ScrollPanel = obj as cGUIScrollPanel;
		}
		else if ( _switchTmp1 == "sample" )
		{
			Sample.m_Panel = obj as cGUIPanel;
			Sample.m_Panel.SetIgnoreMouse(true);
		}
		else if ( _switchTmp1 == "index" )
		{
			Sample.m_LabelIndex = obj as cGUILabel;
			Sample.m_LabelIndex.SetIgnoreMouse(true);
		}
		else if ( _switchTmp1 == "ID" )
		{
			Sample.m_LabelID = obj as cGUILabel;
			Sample.m_LabelID.SetIgnoreMouse(true);
		}
		else if ( _switchTmp1 == "LabelAtk" )
		{
			Sample.m_LabelAtk = obj as cGUILabel;
			Sample.m_LabelAtk.SetIgnoreMouse(true);
		}
		else if ( _switchTmp1 == "LabelDef" )
		{
			Sample.m_LabelDef = obj as cGUILabel;
			Sample.m_LabelDef.SetIgnoreMouse(true);
		}
		else if ( _switchTmp1 == "PnlAtk" )
		{
			Sample.m_PanelAtk = obj as cGUIPanel;
			Sample.m_PanelAtk.SetIgnoreMouse(true);
		}
		else if ( _switchTmp1 == "PnlDef" )
		{
			Sample.m_PanelDef = obj as cGUIPanel;
			Sample.m_PanelDef.SetIgnoreMouse(true);
		}
		else if ( _switchTmp1 == "BtnDel" )
		{
			Sample.m_BtnDelete = obj as cGUIButton;
			Sample.m_BtnDelete.SetIgnoreMouse(true);
			Sample.m_BtnDelete.m_OnMouseClick = OnBtnDeleteClick;
		}
	}
	public override void OnReady()
	{
		OnLanguage();

		m_LblTxt.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		m_LblTitle.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		m_LabelTimeText.SetTextColor(cGUIDesktop.g_GUIColor["90701004"]);
		m_LabelTitleTime.SetTextColor(cGUIDesktop.g_GUIColor["90701005"]);
	}
	public override void OnLanguage()
	{
		m_LblTitle.SetCaption(main.g_StringTable.GetMessage("UIResourceWar_0008"));
		m_LabelTimeText.SetCaption(main.g_StringTable.GetMessage("UIResourceWar_0001"));
	}
	public virtual void CloseUI()
	{
		Hide();
	}

	public virtual void OnExitClick(cGUIBase obj)
	{
		// Side 1 sends code 14 and side 2 sends code 24, each with the war ID. The form hides in
		// either case.
		if (m_iAtkOrDef == 1)
			TcpSocket.MudServerMgr.SInput.SendData("war_battle 14 " + m_iWarId);
		else if (m_iAtkOrDef == 2)
			TcpSocket.MudServerMgr.SInput.SendData("war_battle 24 " + m_iWarId);
		Hide();
	}

	public virtual void OnBtnDeleteClick(cGUIBase obj)
	{
		// The tag is the row position set in AddDataListNode.
		m_iDelete = obj.m_iTag;
		var cFormMultiUse = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMultiUse));
		if (cFormMultiUse != null)
		{
			(cFormMultiUse as cFormMultiUse).m_OnSelected = CallBack;
			(cFormMultiUse as cFormMultiUse).SetContent(main.g_StringTable.GetMessage("UIResourceWar_0014"), main.g_StringTable.GetMessage("UIResourceWar_0015"));
			(cFormMultiUse as cFormMultiUse).Popup();
		}
	}

	public virtual void CallBack(int btn)
	{
		// Button 0 of the dialog confirms. The local list is left as it is here; the row only goes
		// away when DeleteList is called with that member ID.
		if (btn == 0)
		{
			var pNode = m_DataList[m_iDelete] as cDataNode;
			if (pNode != null)
				if (m_iAtkOrDef == 1)
					TcpSocket.MudServerMgr.SInput.SendData("war_battle 12 " + m_iWarId + " " + pNode.m_szID);
				else if (m_iAtkOrDef == 2)
					TcpSocket.MudServerMgr.SInput.SendData("war_battle 22 " + m_iWarId + " " + pNode.m_szID);
		}
	}

	public virtual void OpenList(int iAtkOrDef, MudDataMixedArray mixArray) 
	{
		m_iAtkOrDef = iAtkOrDef;
		var cFormResourceWar = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormResourceWar)) as cFormResourceWar;
		if (cFormResourceWar != null) {

			if (m_iAtkOrDef == 1)
			{
				m_LblTxt.SetCaption(main.g_StringTable.Translate(cFormResourceWar.m_szAtkName));
				// Deleting is allowed only when this side's name equals the player's alliance ID
				// and the player's alliance class is above 6.
				if (cFormResourceWar.m_szAtkName == main.g_PlayerProp.m_szAlliacneID && main.g_PlayerProp.m_iAlliacneClass > 6)
					m_bCanDelete = true;
				else
					m_bCanDelete = false;
			}
			else if (m_iAtkOrDef == 2)
			{
				m_LblTxt.SetCaption(main.g_StringTable.Translate(cFormResourceWar.m_szDefName));
				if (cFormResourceWar.m_szDefName == main.g_PlayerProp.m_szAlliacneID && main.g_PlayerProp.m_iAlliacneClass > 6)
					m_bCanDelete = true;
				else
					m_bCanDelete = false;
			}

			// If cFormResourceWar is not found, the caption, war ID and delete flag keep their
			// earlier values.
			m_iWarId = cFormResourceWar.m_iWarId;
		}
			
		// Create data node
		m_DataList = new UnityScript.Lang.Array();

		// Each item is itself an array of member ID, attack and defence. m_iIndex is 1-based, so
		// the first member shows 1.
		for (var i = 0; i < mixArray.GetCount(); i++)
		{
			var _mixArray = mixArray.GetItem_MIXEDARRAY(i);
			var pNode = new cDataNode();

			pNode.m_iIndex = i + 1;
			pNode.m_szID = _mixArray.GetItem_STRING(0);
			pNode.m_iAtk = _mixArray.GetItem_INT(1);
			pNode.m_iDef = _mixArray.GetItem_INT(2);

			m_DataList.Add(pNode);
		}

		RebuildInterface();

		// Show Form
		ShowToFront();
	}

	public virtual void ModifyList(MudDataMixedArray mixArray)
	{
		// Only the first node with a matching ID is updated, and then the whole panel is rebuilt.
		for (var i = 0; i < m_DataList.Count; i++)
		{
			var pNode = m_DataList[i] as cDataNode;
			if (pNode != null && pNode.m_szID == mixArray.GetItem_STRING(0))
			{
				pNode.m_iAtk = mixArray.GetItem_INT(1);
				pNode.m_iDef = mixArray.GetItem_INT(2);
				RebuildInterface();
				break;
			}
		}
	}

	public virtual void DeleteList(MudDataMixedArray mixArray)
	{
		for (var i = 0; i < m_DataList.Count; i++)
		{
			var pNode = m_DataList[i] as cDataNode;
			if (pNode != null && pNode.m_szID == mixArray.GetItem_STRING(0))
			{
				// Later nodes move up one place so the shown numbers stay consecutive. For
				// example, removing the 2nd of 4 turns indexes 3 and 4 into 2 and 3.
				for (var j = i + 1; j < m_DataList.Count; j++)
				{
					var pNode_1 = m_DataList[j] as cDataNode;
					if (pNode_1 != null)
						pNode_1.m_iIndex = pNode_1.m_iIndex - 1;
				}

				m_DataList.RemoveAt(i);
				RebuildInterface();
				break;
			}
		}
	}

	public virtual void ExchangeList(MudDataMixedArray mixArray)
	{
	}

	public virtual void AddList(MudDataMixedArray mixArray)
	{
		var pNode = new cDataNode();

		// Appends with the next 1-based index and builds only this one row instead of rebuilding,
		// then OnReady refreshes the scroll panel.
		pNode.m_iIndex = m_DataList.length + 1;
		pNode.m_szID = mixArray.GetItem_STRING(0);
		pNode.m_iAtk = mixArray.GetItem_INT(1);
		pNode.m_iDef = mixArray.GetItem_INT(2);

		m_DataList.Add(pNode);

		AddDataListNode(pNode);
		m_ScrollPanel.OnReady();
	}

	// -------------------- Member area --------------------
	public virtual void RebuildInterface()
	{
		// All rows are dropped and rebuilt from m_DataList in order, so row positions and delete
		// tags match list positions again.
		m_ScrollPanel.m_ChildList = new UnityScript.Lang.Array();

		foreach (var _temp in m_DataList)
		{
			var pNode = _temp as cDataNode;
			AddDataListNode(pNode);
		}

		m_ScrollPanel.OnReady();
	}

	public virtual void AddDataListNode(cDataNode pNode)
	{
		var node = new Node(Sample);
		// The row count before adding is this row's position. y = position × (template height +
		// SampleStepY), so height 30 with gap 10 places rows at 0, 40 and 80.
		var iSize = m_ScrollPanel.m_ChildList.length;

		var iCopyHeight = Sample.m_Panel.m_Rect.height;
		node.m_Panel.m_Rect.y = (iCopyHeight * iSize) + (SampleStepY * iSize);
		node.m_Panel.m_iTag = iSize;
		node.m_BtnDelete.m_iTag = iSize;

		node.m_LabelIndex.SetCaption(pNode.m_iIndex.ToString());
		node.m_LabelID.SetCaption(main.g_StringTable.Translate(pNode.m_szID));
		node.m_LabelAtk.SetCaption(pNode.m_iAtk.ToString());
		node.m_LabelDef.SetCaption(pNode.m_iDef.ToString());
		// The delete button follows m_bCanDelete as set by the last OpenList.
		node.m_BtnDelete.SetVisible(m_bCanDelete);

		m_ScrollPanel.m_ChildList.Add(node.m_Panel);
	}

	// -------------------- cCityCameraSetting --------------------
	public override void OnShow()
	{
		// Camera controls 2 and 3 and the 2D map control stay off while the list is shown and are
		// restored by OnHide.
		cCityCameraSetting.ToggleControl(2, false);
		cCityCameraSetting.ToggleControl(3, false);
		main.g_2DMapManager.m_bCanCtrl = false;
	}

	public override void OnHide()
	{
		cCityCameraSetting.ToggleControl(2, true);
		cCityCameraSetting.ToggleControl(3, true);
		main.g_2DMapManager.m_bCanCtrl = true;
	}

	// -------------------- Class --------------------
	[System.Serializable]
	public class cDataNode
	{
		/// <summary>
		/// 1-based number shown in the row's index column.
		/// </summary>
		public int m_iIndex;
		public string m_szID;
		public int m_iAtk;
		public int m_iDef;

		public cDataNode()
		{
			m_szID = string.Empty;
		}

		public cDataNode(cDataNode obj)
		{
			m_szID = string.Empty;
			CopyFrom(obj);
		}

		public virtual void CopyFrom(cDataNode node)
		{
			m_iIndex = node.m_iIndex;
			m_szID = node.m_szID;
			m_iAtk = node.m_iAtk;
			m_iDef = node.m_iDef;
		}
	}

	[System.Serializable]
	public class Node
	{
		public cGUIPanel m_Panel;
		public cGUILabel m_LabelIndex;
		public cGUILabel m_LabelID;
		public cGUILabel m_LabelAtk;
		public cGUILabel m_LabelDef;
		public cGUIPanel m_PanelAtk;
		public cGUIPanel m_PanelDef;
		public cGUIButton m_BtnDelete;

		public Node()
		{
		}

		public Node(Node obj)
		{
			CopyFrom(obj);
		}

		public virtual void CopyFrom(Node obj)
		{
			// Each row gets new controls with the template's rect and a new GUIStyle copied from
			// the template's. Styling one row therefore does not change the template or other
			// rows.
			m_Panel = new cGUIPanel();
			m_Panel.m_Rect = obj.m_Panel.m_Rect;
			m_Panel.m_GUIStyle = new UnityEngine.GUIStyle(obj.m_Panel.m_GUIStyle);
			m_Panel.SetIgnoreMouse(true);

			var pList = new UnityScript.Lang.Array();

			m_LabelIndex = new cGUILabel();
			m_LabelIndex.m_Rect = obj.m_LabelIndex.m_Rect;
			m_LabelIndex.m_GUIStyle = new UnityEngine.GUIStyle(obj.m_LabelIndex.m_GUIStyle);
			m_LabelIndex.SetIgnoreMouse(true);
			pList.Add(m_LabelIndex);

			m_LabelID = new cGUILabel();
			m_LabelID.m_Rect = obj.m_LabelID.m_Rect;
			m_LabelID.m_GUIStyle = new UnityEngine.GUIStyle(obj.m_LabelID.m_GUIStyle);
			m_LabelID.SetIgnoreMouse(true);
			pList.Add(m_LabelID);

			m_LabelAtk = new cGUILabel();
			m_LabelAtk.m_Rect = obj.m_LabelAtk.m_Rect;
			m_LabelAtk.m_GUIStyle = new UnityEngine.GUIStyle(obj.m_LabelAtk.m_GUIStyle);
			m_LabelAtk.SetIgnoreMouse(true);
			pList.Add(m_LabelAtk);

			m_LabelDef = new cGUILabel();
			m_LabelDef.m_Rect = obj.m_LabelDef.m_Rect;
			m_LabelDef.m_GUIStyle = new UnityEngine.GUIStyle(obj.m_LabelDef.m_GUIStyle);
			m_LabelDef.SetIgnoreMouse(true);
			pList.Add(m_LabelDef);

			m_PanelAtk = new cGUIPanel();
			m_PanelAtk.m_Rect = obj.m_PanelAtk.m_Rect;
			m_PanelAtk.m_GUIStyle = new UnityEngine.GUIStyle(obj.m_PanelAtk.m_GUIStyle);
			m_PanelAtk.SetIgnoreMouse(true);
			pList.Add(m_PanelAtk);

			m_PanelDef = new cGUIPanel();
			m_PanelDef.m_Rect = obj.m_PanelDef.m_Rect;
			m_PanelDef.m_GUIStyle = new UnityEngine.GUIStyle(obj.m_PanelDef.m_GUIStyle);
			m_PanelDef.SetIgnoreMouse(true);
			pList.Add(m_PanelDef);

			m_BtnDelete = new cGUIButton();
			m_BtnDelete.m_Rect = obj.m_BtnDelete.m_Rect;
			m_BtnDelete.m_GUIStyle = new UnityEngine.GUIStyle(obj.m_BtnDelete.m_GUIStyle);
			// Clicks go to the template's handler, OnBtnDeleteClick. Unlike the other cloned
			// controls and the template button, this copy is not set to ignore the mouse.
			m_BtnDelete.m_OnMouseClick = obj.m_BtnDelete.m_OnMouseClick;
			pList.Add(m_BtnDelete);

			// The cloned controls become the row panel's children, so adding the panel to the
			// scroll panel adds the whole row.
			m_Panel.m_ChildList = pList;
		}
	}
}
