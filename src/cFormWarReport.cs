/*
 * Shows a list of paired combat results, one row per entry, in a scroll panel. As the layout
 * loads, OnNewComponent wires the exit button, title and scroll panel, and gathers every
 * row-template piece into Sample. ParseInfo turns a server mixed array into cInfoNode records in
 * InfoList, then RebuildInterface clears the scroll panel and has AddListNode deep-copy Sample
 * once per record. AddListNode stacks each copy below the previous one, fills in both sides'
 * icons, names, force and HP, and colours the two sides by the result. The layout must have
 * supplied every template slot before the first ParseInfo.
 */
using System;
using UnityEngine;

[Serializable]
public class cFormWarReport : cGUIForm
{
	public cGUILabel m_LbTitle;

	public cGUIScrollPanel m_Sp;

	/// <summary>
	/// Row template whose panels and labels come from the layout. It is never shown itself; each
	/// row is a copy made by the ListNode copy constructor.
	/// </summary>
	public cFormWarReport.ListNode Sample;

	/// <summary>
	/// Vertical gap in pixels above the first row and between rows, used by AddListNode to place
	/// rows.
	/// </summary>
	public int SampleStepY;

	/// <summary>
	/// Holds cInfoNode records only; ParseInfo replaces it on every call.
	/// </summary>
	public UnityScript.Lang.Array InfoList;

	public cFormWarReport()
	{
		Sample = new cFormWarReport.ListNode();
		SampleStepY = 7;
		InfoList = new UnityScript.Lang.Array();
	}

	/// <summary>
	/// Runs once for each component the layout creates. Ids that appear several times are told
	/// apart by m_iTag, which becomes the array index in Sample, so tags must stay below the array
	/// sizes set in ListNode (2, 4, 6 and 8).
	/// </summary>
	public override void OnNewComponent(cGUIBase obj)
	{
		string szId = obj.m_ID;
		if (szId == "BtnExit")
		{
			cGUIButton btnExit = obj as cGUIButton;
			btnExit.m_OnMouseClick = new cGUIEventHandler(this.OnExitClick);
		}
		else if (szId == "Title")
			m_LbTitle = (obj as cGUILabel);
		else if (szId == "Sp")
			m_Sp = (obj as cGUIScrollPanel);
		else if (szId == "base")
			Sample.m_base = (obj as cGUIPanel);
		else if (szId == "contain")
		{
			// Template pieces ignore the mouse, and CopyFrom does the same for their copies, so
			// clicks on a row fall through to its base panel.
			Sample.m_Contain[obj.m_iTag] = (obj as cGUIPanel);
			Sample.m_Contain[obj.m_iTag].SetIgnoreMouse(true);
		}
		else if (szId == "VS")
		{
			Sample.m_VsIcon = (obj as cGUIPanel);
			Sample.m_VsIcon.SetIgnoreMouse(true);
		}
		else if (szId == "Icon")
		{
			Sample.m_icon[obj.m_iTag] = (obj as cGUIPanel);
			Sample.m_icon[obj.m_iTag].SetIgnoreMouse(true);
		}
		else if (szId == "txt")
		{
			Sample.m_Text[obj.m_iTag] = (obj as cGUILabel);
			Sample.m_Text[obj.m_iTag].SetIgnoreMouse(true);
		}
		else if (szId == "ptxt")
		{
			Sample.m_ContainTxt[obj.m_iTag] = (obj as cGUIPanel);
			Sample.m_ContainTxt[obj.m_iTag].SetIgnoreMouse(true);
		}
	}

	public override void OnLanguage()
	{
		// Sets the title from the string table. OnReady calls this, so the title is filled before
		// the form is first shown.
		m_LbTitle.SetCaption(main.g_StringTable.GetMessage("UIWarChallenge_0006"));
		m_LbTitle.SetTextColor(cGUIDesktop.g_GUIColor["90701007"]);
		m_LbTitle.SetIgnoreMouse(true);
	}

	public override void OnReady()
	{
		this.OnLanguage();
	}

	public override void OnShow()
	{
		// Makes the scroll panel lay out its children again each time the form is shown.
		m_Sp.OnReady();
	}

	public override void OnHide()
	{
	}

	public virtual void OnExitClick(cGUIBase obj)
	{
		Hide();
	}

	/// <summary>
	/// Each entry is itself a mixed array of nine values: left name, icon id, force and HP at 0 to
	/// 3, then the same four for the right side at 4 to 7, and the result at 8.
	/// </summary>
	public virtual void ParseInfo(MudDataMixedArray mixArray)
	{
		// Starts a new list, so old entries are dropped rather than merged with the new ones.
		InfoList = new UnityScript.Lang.Array();
		int count = mixArray.GetCount();
		for (int i = 0; i < count; i++)
		{
			MudDataMixedArray item = mixArray.GetItem_MIXEDARRAY(i);
			// Null entries are skipped, so a row index can be lower than the entry's position in
			// the input.
			if (item == null)
				continue;
			cFormWarReport.cInfoNode node = new cFormWarReport.cInfoNode();
			node.m_szId = item.GetItem_STRING(0);
			node.m_iIcon = item.GetItem_INT(1);
			node.m_iForce = item.GetItem_INT(2);
			node.m_iHP = item.GetItem_INT(3);
			node.m_szId2 = item.GetItem_STRING(4);
			node.m_iIcon2 = item.GetItem_INT(5);
			node.m_iForce2 = item.GetItem_INT(6);
			node.m_iHP2 = item.GetItem_INT(7);
			node.m_iResult = item.GetItem_INT(8);
			InfoList.Add(node);
		}
		// The rows are rebuilt right away, so the form always matches the last data parsed.
		this.RebuildInterface();
	}

	public virtual void RebuildInterface()
	{
		// A new child list drops every row from earlier builds; the row index in AddListNode comes
		// from this list's length, so it must start empty.
		m_Sp.m_ChildList = new UnityScript.Lang.Array();
		object current = null;
		System.Collections.IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(InfoList);
		while (enumerator.MoveNext())
		{
			current = enumerator.Current;
			AddListNode(current as cFormWarReport.cInfoNode);
		}
		// The scroll panel is refreshed only after all rows are added, so it sees the full set of
		// rows.
		m_Sp.OnReady();
	}

	public virtual void AddListNode(cFormWarReport.cInfoNode pNode)
	{
		string path = null;
		// Each row gets its own panels, styles and labels, so changing a row's colours or captions
		// leaves the template unchanged.
		cFormWarReport.ListNode listNode = new cFormWarReport.ListNode(Sample);
		int iIndex = m_Sp.m_ChildList.length;
		Rect rect = Sample.m_base.m_Rect;
		// Rows are spaced one row height plus one gap apart, after a leading gap. With a height of
		// 60 and a gap of 7, row 0 sits at 7 and row 2 at 7 + 120 + 14 = 141.
		listNode.m_base.m_Rect.y = (float)SampleStepY + rect.height * (float)iIndex + (float)SampleStepY * (float)iIndex;
		// The icon id is looked up in the "icon" column of the string table, and the result is
		// appended to the texture folder to give the path passed to SetIcon.
		path = main.g_StringTable.GetString(pNode.m_iIcon.ToString(), "icon");
		path = Boo.Lang.Runtime.RuntimeServices.op_Addition("Assets/Resources/Interface/Texture/", path);
		listNode.m_icon[0].SetIcon(path);
		path = main.g_StringTable.GetString(pNode.m_iIcon2.ToString(), "icon");
		path = Boo.Lang.Runtime.RuntimeServices.op_Addition("Assets/Resources/Interface/Texture/", path);
		listNode.m_icon[2].SetIcon(path);
		// Even text slots belong to the left side and odd slots to the right: 0/1 are names, 2/3
		// force, 4/5 the fixed "HP" captions and 6/7 the HP values.
		listNode.m_Text[0].SetCaption(pNode.m_szId);
		listNode.m_Text[1].SetCaption(pNode.m_szId2);
		listNode.m_Text[2].SetCaption(pNode.m_iForce.ToString());
		listNode.m_Text[3].SetCaption(pNode.m_iForce2.ToString());
		listNode.m_Text[4].SetCaption("HP");
		listNode.m_Text[5].SetCaption("HP");
		listNode.m_Text[6].SetCaption(pNode.m_iHP.ToString());
		listNode.m_Text[7].SetCaption(pNode.m_iHP2.ToString());
		// A result of 0 shows the marker icon on the left side and gives the left side the colour
		// set the else branch gives the right. Any other value mirrors this, showing the
		// right-side marker instead.
		if (pNode.m_iResult == 0)
		{
			listNode.m_icon[1].SetVisible(true);
			listNode.m_Text[0].SetTextColor(cGUIDesktop.g_GUIColor["90701003"]);
			listNode.m_Text[2].SetTextColor(cGUIDesktop.g_GUIColor["90701003"]);
			listNode.m_Text[4].SetTextColor(cGUIDesktop.g_GUIColor["90701003"]);
			listNode.m_Text[6].SetTextColor(cGUIDesktop.g_GUIColor["90701003"]);
			listNode.m_icon[3].SetVisible(false);
			listNode.m_Text[1].SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
			listNode.m_Text[3].SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
			listNode.m_Text[5].SetTextColor(cGUIDesktop.g_GUIColor["90701025"]);
			listNode.m_Text[7].SetTextColor(cGUIDesktop.g_GUIColor["90701004"]);
		}
		else
		{
			listNode.m_icon[1].SetVisible(false);
			listNode.m_Text[0].SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
			listNode.m_Text[2].SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
			listNode.m_Text[4].SetTextColor(cGUIDesktop.g_GUIColor["90701025"]);
			listNode.m_Text[6].SetTextColor(cGUIDesktop.g_GUIColor["90701004"]);
			listNode.m_icon[3].SetVisible(true);
			listNode.m_Text[1].SetTextColor(cGUIDesktop.g_GUIColor["90701003"]);
			listNode.m_Text[3].SetTextColor(cGUIDesktop.g_GUIColor["90701003"]);
			listNode.m_Text[5].SetTextColor(cGUIDesktop.g_GUIColor["90701003"]);
			listNode.m_Text[7].SetTextColor(cGUIDesktop.g_GUIColor["90701003"]);
		}
		// Each row keeps the template's id and takes its list position as its tag, so a handler
		// attached to the base panel can tell rows apart.
		listNode.m_base.m_ID = Sample.m_base.m_ID;
		listNode.m_base.m_iTag = iIndex;
		m_Sp.m_ChildList.Add(listNode.m_base);
	}

	[Serializable]
	public class cInfoNode
	{
		public string m_szId;

		public int m_iIcon;

		public int m_iForce;

		public int m_iHP;

		public string m_szId2;

		public int m_iIcon2;

		public int m_iForce2;

		public int m_iHP2;

		public int m_iResult;

		private bool m_bInitialized;

		public cInfoNode()
		{
			if (m_bInitialized)
				return;
			m_szId = string.Empty;
			m_szId2 = string.Empty;
			m_bInitialized = true;
		}

		public cInfoNode(string szId, int iIcon, int iForce, int iHP, string szId2, int iIcon2, int iForce2, int iHP2, int iResult)
		{
			if (m_bInitialized)
			{
			}
			else
			{
				m_szId = string.Empty;
				m_szId2 = string.Empty;
				m_bInitialized = true;
			}
			m_szId = szId;
			m_iIcon = iIcon;
			m_iForce = iForce;
			m_iHP = iHP;
			m_szId2 = szId2;
			m_iIcon2 = iIcon2;
			m_iForce2 = iForce2;
			m_iHP2 = iHP2;
			m_iResult = iResult;
		}

		/// <summary>
		/// Copies every data field from the given node.
		/// </summary>
		public virtual void CopyFrom(cFormWarReport.cInfoNode node)
		{
			m_szId = node.m_szId;
			m_iIcon = node.m_iIcon;
			m_iForce = node.m_iForce;
			m_iHP = node.m_iHP;
			m_szId2 = node.m_szId2;
			m_iIcon2 = node.m_iIcon2;
			m_iForce2 = node.m_iForce2;
			m_iHP2 = node.m_iHP2;
			m_iResult = node.m_iResult;
		}
	}

	[Serializable]
	public class ListNode
	{
		public cGUIPanel m_base;

		public cGUIPanel[] m_Contain;

		public cGUIPanel[] m_ContainTxt;

		public cGUIPanel m_VsIcon;

		public cGUIPanel[] m_icon;

		public cGUILabel[] m_Text;

		private bool m_bInitialized;

		public ListNode()
		{
			if (m_bInitialized)
				return;
			// These sizes are the limits for the m_iTag values the layout may use for contain,
			// ptxt, Icon and txt.
			m_Contain = new cGUIPanel[2];
			m_ContainTxt = new cGUIPanel[4];
			m_icon = new cGUIPanel[6];
			m_Text = new cGUILabel[8];
			m_bInitialized = true;
		}

		public ListNode(cFormWarReport.ListNode obj)
		{
			if (m_bInitialized)
			{
			}
			else
			{
				m_Contain = new cGUIPanel[2];
				m_ContainTxt = new cGUIPanel[4];
				m_icon = new cGUIPanel[6];
				m_Text = new cGUILabel[8];
				m_bInitialized = true;
			}
			// Every slot of the source must be filled, because CopyFrom reads each one without a
			// null check.
			CopyFrom(obj);
		}

		/// <summary>
		/// Rebuilds the template's tree with new objects. Base holds the left container, the right
		/// container and the VS icon. Each side holds two icons, a force box, an HP box and its
		/// name label. A force box holds one icon and a force label, and an HP box holds the "HP"
		/// label and the HP value.
		/// </summary>
		public virtual void CopyFrom(cFormWarReport.ListNode obj)
		{
			m_base = new cGUIPanel();
			// Rect is a struct, so this assignment copies it; the GUIStyle copy constructor gives
			// the row its own style.
			m_base.m_Rect = obj.m_base.m_Rect;
			m_base.m_GUIStyle = new GUIStyle((GUIStyle)obj.m_base.m_GUIStyle);
			m_base.m_OnMouseClick = obj.m_base.m_OnMouseClick;
			UnityScript.Lang.Array baseChildren = new UnityScript.Lang.Array();
			UnityScript.Lang.Array leftChildren = new UnityScript.Lang.Array();
			UnityScript.Lang.Array rightChildren = new UnityScript.Lang.Array();
			UnityScript.Lang.Array leftForceChildren = new UnityScript.Lang.Array();
			UnityScript.Lang.Array rightForceChildren = new UnityScript.Lang.Array();
			UnityScript.Lang.Array leftHpChildren = new UnityScript.Lang.Array();
			UnityScript.Lang.Array rightHpChildren = new UnityScript.Lang.Array();
			// The child arrays are attached to their containers before they are filled. Adding to
			// them later still fills the containers, because the same array objects are shared.
			m_Contain[0] = new cGUIPanel();
			m_Contain[0].m_Rect = obj.m_Contain[0].m_Rect;
			m_Contain[0].m_GUIStyle = new GUIStyle((GUIStyle)obj.m_Contain[0].m_GUIStyle);
			m_Contain[0].SetIgnoreMouse(true);
			m_Contain[0].m_ChildList = leftChildren;
			baseChildren.Add(m_Contain[0]);
			m_Contain[1] = new cGUIPanel();
			m_Contain[1].m_Rect = obj.m_Contain[1].m_Rect;
			m_Contain[1].m_GUIStyle = new GUIStyle((GUIStyle)obj.m_Contain[1].m_GUIStyle);
			m_Contain[1].SetIgnoreMouse(true);
			m_Contain[1].m_ChildList = rightChildren;
			baseChildren.Add(m_Contain[1]);
			m_VsIcon = new cGUIPanel();
			m_VsIcon.m_Rect = obj.m_VsIcon.m_Rect;
			m_VsIcon.m_GUIStyle = new GUIStyle((GUIStyle)obj.m_VsIcon.m_GUIStyle);
			m_VsIcon.SetIgnoreMouse(true);
			baseChildren.Add(m_VsIcon);
			m_base.m_ChildList = baseChildren;
			// Icons 0 and 1 go on the left and 2 and 3 on the right. Icons 4 and 5 go in the force
			// boxes and are not changed by AddListNode.
			m_icon[0] = new cGUIPanel();
			m_icon[0].m_Rect = obj.m_icon[0].m_Rect;
			m_icon[0].m_GUIStyle = new GUIStyle((GUIStyle)obj.m_icon[0].m_GUIStyle);
			m_icon[0].SetIgnoreMouse(true);
			leftChildren.Add(m_icon[0]);
			m_icon[1] = new cGUIPanel();
			m_icon[1].m_Rect = obj.m_icon[1].m_Rect;
			m_icon[1].m_GUIStyle = new GUIStyle((GUIStyle)obj.m_icon[1].m_GUIStyle);
			m_icon[1].SetIgnoreMouse(true);
			leftChildren.Add(m_icon[1]);
			m_icon[2] = new cGUIPanel();
			m_icon[2].m_Rect = obj.m_icon[2].m_Rect;
			m_icon[2].m_GUIStyle = new GUIStyle((GUIStyle)obj.m_icon[2].m_GUIStyle);
			m_icon[2].SetIgnoreMouse(true);
			rightChildren.Add(m_icon[2]);
			m_icon[3] = new cGUIPanel();
			m_icon[3].m_Rect = obj.m_icon[3].m_Rect;
			m_icon[3].m_GUIStyle = new GUIStyle((GUIStyle)obj.m_icon[3].m_GUIStyle);
			m_icon[3].SetIgnoreMouse(true);
			rightChildren.Add(m_icon[3]);
			m_icon[4] = new cGUIPanel();
			m_icon[4].m_Rect = obj.m_icon[4].m_Rect;
			m_icon[4].m_GUIStyle = new GUIStyle((GUIStyle)obj.m_icon[4].m_GUIStyle);
			m_icon[4].SetIgnoreMouse(true);
			leftForceChildren.Add(m_icon[4]);
			m_icon[5] = new cGUIPanel();
			m_icon[5].m_Rect = obj.m_icon[5].m_Rect;
			m_icon[5].m_GUIStyle = new GUIStyle((GUIStyle)obj.m_icon[5].m_GUIStyle);
			m_icon[5].SetIgnoreMouse(true);
			rightForceChildren.Add(m_icon[5]);
			m_ContainTxt[0] = new cGUIPanel();
			m_ContainTxt[0].m_Rect = obj.m_ContainTxt[0].m_Rect;
			m_ContainTxt[0].m_GUIStyle = new GUIStyle((GUIStyle)obj.m_ContainTxt[0].m_GUIStyle);
			m_ContainTxt[0].SetIgnoreMouse(true);
			m_ContainTxt[0].m_ChildList = leftForceChildren;
			leftChildren.Add(m_ContainTxt[0]);
			m_ContainTxt[1] = new cGUIPanel();
			m_ContainTxt[1].m_Rect = obj.m_ContainTxt[1].m_Rect;
			m_ContainTxt[1].m_GUIStyle = new GUIStyle((GUIStyle)obj.m_ContainTxt[1].m_GUIStyle);
			m_ContainTxt[1].SetIgnoreMouse(true);
			m_ContainTxt[1].m_ChildList = leftHpChildren;
			leftChildren.Add(m_ContainTxt[1]);
			m_ContainTxt[2] = new cGUIPanel();
			m_ContainTxt[2].m_Rect = obj.m_ContainTxt[2].m_Rect;
			m_ContainTxt[2].m_GUIStyle = new GUIStyle((GUIStyle)obj.m_ContainTxt[2].m_GUIStyle);
			m_ContainTxt[2].SetIgnoreMouse(true);
			m_ContainTxt[2].m_ChildList = rightForceChildren;
			rightChildren.Add(m_ContainTxt[2]);
			m_ContainTxt[3] = new cGUIPanel();
			m_ContainTxt[3].m_Rect = obj.m_ContainTxt[3].m_Rect;
			m_ContainTxt[3].m_GUIStyle = new GUIStyle((GUIStyle)obj.m_ContainTxt[3].m_GUIStyle);
			m_ContainTxt[3].SetIgnoreMouse(true);
			m_ContainTxt[3].m_ChildList = rightHpChildren;
			rightChildren.Add(m_ContainTxt[3]);
			// Each label is taken from Clone of the template label, replacing the new label
			// created on the line above.
			m_Text[0] = new cGUILabel();
			m_Text[0] = (cGUILabel)obj.m_Text[0].Clone();
			leftChildren.Add(m_Text[0]);
			m_Text[2] = new cGUILabel();
			m_Text[2] = (cGUILabel)obj.m_Text[2].Clone();
			leftForceChildren.Add(m_Text[2]);
			m_Text[4] = new cGUILabel();
			m_Text[4] = (cGUILabel)obj.m_Text[4].Clone();
			leftHpChildren.Add(m_Text[4]);
			m_Text[6] = new cGUILabel();
			m_Text[6] = (cGUILabel)obj.m_Text[6].Clone();
			leftHpChildren.Add(m_Text[6]);
			m_Text[1] = new cGUILabel();
			m_Text[1] = (cGUILabel)obj.m_Text[1].Clone();
			rightChildren.Add(m_Text[1]);
			m_Text[3] = new cGUILabel();
			m_Text[3] = (cGUILabel)obj.m_Text[3].Clone();
			rightForceChildren.Add(m_Text[3]);
			m_Text[5] = new cGUILabel();
			m_Text[5] = (cGUILabel)obj.m_Text[5].Clone();
			rightHpChildren.Add(m_Text[5]);
			m_Text[7] = new cGUILabel();
			m_Text[7] = (cGUILabel)obj.m_Text[7].Clone();
			rightHpChildren.Add(m_Text[7]);
		}
	}
}
