/*
 * Shows a scrollable list of war entries and starts the chosen one on the server. OnNewComponent
 * first collects the form's widgets and a template row, Sample. SetInitList then turns a server
 * array into cDataNode records in m_DataList, and RebuildInterface clones one Sample row per
 * record. Each row's button tag is the record's index in m_DataList, so OnBtnClick can find its
 * record. OnBtnClick checks level gates, sends a command and hides the form. OnShow and OnHide
 * turn camera and map control off and back on.
 */
using Boo.Lang.Runtime;
using static TcpSocket;
using UnityScript.Lang;
using UnityEngine;

[System.Serializable]
public class cFormWarList : cGUIForm {
	public cGUIButton m_BtnExit;
	public cGUILabel m_LblTitle;
	public cGUIScrollPanel m_ScrollPanel;
	/// <summary>
	/// Template row filled by OnNewComponent; every list row is built as a copy of it, so it must
	/// be complete before AddDataListNode runs.
	/// </summary>
	public Node Sample;
	/// <summary>
	/// Vertical gap in pixels above the first row and between rows.
	/// </summary>
	public int SampleStepY;
	public cGUILabel m_LblTxt;
	/// <summary>
	/// cDataNode records in display order; an index in this list equals the m_iTag of that row's
	/// button.
	/// </summary>
	public Array m_DataList;
	
	/// <summary>
	/// Data for one list row: war id, today flag, icon name, start-time text and its colour key,
	/// type code, area name and row index.
	/// </summary>
	[System.Serializable]
	public class cDataNode {
		public int m_iWarId;
		/// <summary>
		/// SetTime compares this with 0 for war id 15703003, and then shows dashes instead of the
		/// active text.
		/// </summary>
		public int m_iIsToday;
		public string m_szIcon;
		public string m_szTime;
		/// <summary>
		/// Key looked up in cGUIDesktop.g_GUIColor when the row is drawn.
		/// </summary>
		public string m_szTimeColor;
		public int m_iType;
		public string m_szArea;
		public int m_iIndex;
		
		/// <summary>
		/// Strings start empty rather than null.
		/// </summary>
		public cDataNode() {
			this.m_szIcon = string.Empty;
			this.m_szTime = string.Empty;
			this.m_szTimeColor = string.Empty;
			this.m_szArea = string.Empty;
		}
		
		public cDataNode(cFormWarList.cDataNode obj) {
			this.m_szIcon = string.Empty;
			this.m_szTime = string.Empty;
			this.m_szTimeColor = string.Empty;
			this.m_szArea = string.Empty;
			this.CopyFrom(obj);
		}
		
		public virtual  void CopyFrom(cFormWarList.cDataNode node) {
			this.m_iWarId = node.m_iWarId;
			this.m_iIsToday = node.m_iIsToday;
			this.m_szIcon = node.m_szIcon;
			this.m_szTime = node.m_szTime;
			this.m_iType = node.m_iType;
			this.m_szArea = node.m_szArea;
			this.m_iIndex = node.m_iIndex;
		}
	}
	
	
	/// <summary>
	/// Widgets of one visual row: a panel that holds icon, time, type, area and button as children.
	/// </summary>
	[System.Serializable]
	public class Node {
		public cGUIPanel m_Panel;
		public cGUIPanel m_Icon;
		public cGUILabel m_LabelTime;
		public cGUILabel m_LabelType;
		public cGUILabel m_LabelArea;
		public cGUIButton m_Btn;
		
		public Node() {
		}
		
		public Node(cFormWarList.Node obj) {
			this.CopyFrom(obj);
		}
		
		/// <summary>
		/// Builds new widgets rather than sharing obj's. Rects are copied (Rect is a struct) and
		/// each GUIStyle is cloned, so later changes to one row leave the template and other rows
		/// alone. The click handler is shared. Every widget field of obj must be set, or the first
		/// null dereference throws.
		/// </summary>
		public virtual  void CopyFrom(cFormWarList.Node obj) {
			this.m_Panel = new cGUIPanel();
			this.m_Panel.m_Rect = obj.m_Panel.m_Rect;
			this.m_Panel.m_GUIStyle = new GUIStyle(obj.m_Panel.m_GUIStyle);
			this.m_Panel.SetIgnoreMouse(true);
			Array tempChildList = new Array();
			this.m_Icon = new cGUIPanel();
			this.m_Icon.m_Rect = obj.m_Icon.m_Rect;
			this.m_Icon.m_GUIStyle = new GUIStyle(obj.m_Icon.m_GUIStyle);
			this.m_Icon.SetIgnoreMouse(true);
			tempChildList.Add(this.m_Icon);
			this.m_LabelTime = new cGUILabel();
			this.m_LabelTime.m_Rect = obj.m_LabelTime.m_Rect;
			this.m_LabelTime.m_GUIStyle = new GUIStyle(obj.m_LabelTime.m_GUIStyle);
			this.m_LabelTime.SetIgnoreMouse(true);
			this.m_LabelTime.SetShadowMode(cGUIBaseEnum.TextShadow.NO);
			tempChildList.Add(this.m_LabelTime);
			this.m_LabelType = new cGUILabel();
			this.m_LabelType.m_Rect = obj.m_LabelType.m_Rect;
			this.m_LabelType.m_GUIStyle = new GUIStyle(obj.m_LabelType.m_GUIStyle);
			this.m_LabelType.SetIgnoreMouse(true);
			tempChildList.Add(this.m_LabelType);
			this.m_LabelArea = new cGUILabel();
			this.m_LabelArea.m_Rect = obj.m_LabelArea.m_Rect;
			this.m_LabelArea.m_GUIStyle = new GUIStyle(obj.m_LabelArea.m_GUIStyle);
			this.m_LabelArea.SetIgnoreMouse(true);
			tempChildList.Add(this.m_LabelArea);
			this.m_Btn = new cGUIButton();
			this.m_Btn.m_Rect = obj.m_Btn.m_Rect;
			this.m_Btn.m_GUIStyle = new GUIStyle(obj.m_Btn.m_GUIStyle);
			this.m_Btn.m_OnMouseClick = obj.m_Btn.m_OnMouseClick;
			tempChildList.Add(this.m_Btn);
			// Children are drawn inside the panel, so only m_Panel needs adding to the scroll
			// panel.
			this.m_Panel.m_ChildList = tempChildList;
		}
	}
	
	
	public cFormWarList()
	{
		this.Sample = new cFormWarList.Node();
		this.SampleStepY = 6;
		this.m_DataList = new Array();
	}
	
	/// <summary>
	/// Routes each widget to a field by its id; unknown ids are ignored. The `as` casts give null
	/// when the widget type does not match, and the next call on it then throws.
	/// </summary>
	public override void OnNewComponent(cGUIBase obj) {
		string id = obj.m_ID;
		if (id == "title") {
			this.m_LblTitle = obj as cGUILabel;
			this.m_LblTitle.SetIgnoreMouse(true);
			this.m_LblTitle.SetShadowMode(cGUIBaseEnum.TextShadow.NO);
		}
		else if (id == "txt") {
			this.m_LblTxt = obj as cGUILabel;
			this.m_LblTxt.SetIgnoreMouse(true);
		}
		else if (id == "exit") {
			this.m_BtnExit = obj as cGUIButton;
			this.m_BtnExit.m_OnMouseClick = this.OnExitClick;
		}
		else if (id == "ScrollPnl") {
			this.m_ScrollPanel = obj as cGUIScrollPanel;
		}
		else if (id == "sample") {
			this.Sample.m_Panel = obj as cGUIPanel;
			this.Sample.m_Panel.SetIgnoreMouse(true);
		}
		else if (id == "icon") {
			this.Sample.m_Icon = obj as cGUIPanel;
			this.Sample.m_Icon.SetIgnoreMouse(true);
		}
		else if (id == "time") {
			this.Sample.m_LabelTime = obj as cGUILabel;
			this.Sample.m_LabelTime.SetIgnoreMouse(true);
			this.Sample.m_LabelTime.SetShadowMode(cGUIBaseEnum.TextShadow.NO);
		}
		else if (id == "label") {
			this.Sample.m_LabelType = obj as cGUILabel;
			this.Sample.m_LabelType.SetIgnoreMouse(true);
		}
		else if (id == "label2") {
			this.Sample.m_LabelArea = obj as cGUILabel;
			this.Sample.m_LabelArea.SetIgnoreMouse(true);
		}
		else if (id == "btn") {
			this.Sample.m_Btn = obj as cGUIButton;
			this.Sample.m_Btn.m_OnMouseClick = this.OnBtnClick;
		}
	}
	
	/// <summary>
	/// Needs title, txt and the Sample labels already set by OnNewComponent.
	/// </summary>
	public override void OnReady() {
		this.OnLanguage();
		this.m_LblTitle.SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
		this.Sample.m_LabelType.SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
		this.Sample.m_LabelArea.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		this.m_LblTxt.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
	}
	
	public override void OnLanguage() {
		this.m_LblTitle.SetCaption(main.g_StringTable.GetMessage("WarList_0002"));
		this.Sample.m_Btn.SetCaption(main.g_StringTable.GetMessage("WarList_0001"));
	}
	
	public virtual  void OnExitClick(cGUIBase obj) {
		base.Hide();
	}
	
	/// <summary>
	/// obj.m_iTag is the row index set in AddDataListNode, which is also the index into m_DataList.
	/// </summary>
	public virtual  void OnBtnClick(cGUIBase obj) {
		cFormWarList.cDataNode pDataNode = this.m_DataList[obj.m_iTag] as cFormWarList.cDataNode;
		int arena_lv = main.g_StringTable.GetInt("ArenaActiveLv", "value");
		cGUIForm tGUIForm;
		// Below the ArenaActiveLv level, war 15703002 only shows a message popup and the form
		// stays open.
		if ((pDataNode.m_iWarId == 15703002) && (main.g_PlayerProp.iLevel < arena_lv)) {
			tGUIForm = main.g_DesktopGame.GetForm(typeof(cFormMultiUse));
			if (tGUIForm != null) {
				(tGUIForm as cFormMultiUse).SetContent(string.Empty, main.g_StringTable.GetMessage("ResourceWarList_0013"), 0);
				(tGUIForm as cFormMultiUse).Popup();
			}
		}
		else {
			int world_boss_lv = main.g_StringTable.GetInt("WorldBossLv", "value");
			// Same gate for war 15703003, using the WorldBossLv level and another message.
			if ((pDataNode.m_iWarId == 15703003) && (main.g_PlayerProp.iLevel < world_boss_lv)) {
				tGUIForm = main.g_DesktopGame.GetForm(typeof(cFormMultiUse));
				if (tGUIForm != null) {
					(tGUIForm as cFormMultiUse).SetContent(string.Empty, main.g_StringTable.GetMessage("ResourceWarList_0020"), 0);
					(tGUIForm as cFormMultiUse).Popup();
				}
			}
			else {
				if (pDataNode.m_iWarId == 15703003) {
					// War 15703003 sends its own command and keeps cFormBossWarReward from
					// opening; the mask is set before the form hides.
					MudServerMgr.SInput.SendData(string.Concat("world_boss 1"));
					cFormBossWarReward reward_form = main.g_DesktopGame.GetForm(typeof(cFormBossWarReward)) as cFormBossWarReward;
					if (reward_form != null) {
						reward_form.m_bCanOpen = false;
					}
					cFormMask mask = (cFormMask) main.g_DesktopGame.GetForm(typeof(cFormMask));
					if (mask != null) {
						mask.SetMask(string.Empty);
					}
					this.Hide();
				}
				else {
					if (pDataNode != null) {
						// Other wars send "war_battle 2 " followed by the id, for example
						// "war_battle 2 123".
						MudServerMgr.SInput.SendData(string.Concat("war_battle 2 ", pDataNode.m_iWarId));
						cFormMask mask = (cFormMask) main.g_DesktopGame.GetForm(typeof(cFormMask));
						if (mask != null) {
							mask.SetMask(string.Empty);
						}
					}
					this.Hide();
				}
			}
		}
	}
	
	/// <summary>
	/// Rebuilds the list from scratch. Entry 0 is always war 15703002 with fixed active text; it
	/// gets no area and no SetTime call. Each server item is read as [war id, today flag].
	/// </summary>
	public virtual  void SetInitList(MudDataMixedArray mixArray) {
		int arena_lv = main.g_StringTable.GetInt("ArenaActiveLv", "value");
		this.m_DataList = new Array();
		cFormWarList.cDataNode tArenaData = new cFormWarList.cDataNode();
		tArenaData.m_iWarId = 15703002;
		tArenaData.m_iIsToday = 1;
		tArenaData.m_szIcon = main.g_StringTable.GetString(tArenaData.m_iWarId.ToString(), "war_icon");
		tArenaData.m_iType = main.g_StringTable.GetInt(tArenaData.m_iWarId.ToString(), "war_type");
		tArenaData.m_szTime = main.g_StringTable.GetMessage("UIMedal_005");
		tArenaData.m_szTimeColor = "90701025";
		this.m_DataList.Add(tArenaData);
		for (int _i = 0; _i < mixArray.GetCount(); _i++) {
			MudDataMixedArray tSmallArray = mixArray.GetItem_MIXEDARRAY(_i);
			cFormWarList.cDataNode tData = new cFormWarList.cDataNode();
			tData.m_iWarId = tSmallArray.GetItem_INT(0);
			tData.m_iIsToday = tSmallArray.GetItem_INT(1);
			tData.m_szIcon = main.g_StringTable.GetString(tData.m_iWarId.ToString(), "war_icon");
			tData.m_iType = main.g_StringTable.GetInt(tData.m_iWarId.ToString(), "war_type");
			// Type 3 wars are dropped below player level 60 and never get a row or index.
			if ((tData.m_iType == 3) && (main.g_PlayerProp.iLevel < 60)) {
				continue;
			}
			tData.m_szArea = main.g_StringTable.GetString(tData.m_iWarId.ToString(), "war_name");
			this.SetTime(tData);
			this.m_DataList.Add(tData);
		}
		this.RebuildInterface();
	}
	
	/// <summary>
	/// Sets the time text from the next of up to three daily windows, stored as HHMM. At 13:45 (825
	/// min) with time1_start 1400 (840 min), the row shows "14 : 00". At 14:30 with time1_end 1500,
	/// the row shows the active text. After the last window ends, it shows "-------".
	/// </summary>
	public virtual  void SetTime(cFormWarList.cDataNode pDataNode) {
		int server_hour = main.g_PlayerProp.iServerTime.Hour;
		int server_minute = main.g_PlayerProp.iServerTime.Minute;
		int total_server_m = (server_hour * 60) + server_minute;
		string tShowText = string.Empty;
		string tColorText = string.Empty;
		int start = 0;
		int _end = 0;
		int total_start = 0;
		int total_end = 0;
		for (int _i = 1; _i <= 3; _i++) {
			if (_i == 1) {
				start = main.g_StringTable.GetInt(pDataNode.m_iWarId.ToString(), "time1_start");
				_end = main.g_StringTable.GetInt(pDataNode.m_iWarId.ToString(), "time1_end");
			}
			else {
				if (_i == 2) {
					start = main.g_StringTable.GetInt(pDataNode.m_iWarId.ToString(), "time2_start");
					_end = main.g_StringTable.GetInt(pDataNode.m_iWarId.ToString(), "time2_end");
				}
				else {
					if (_i == 3) {
						start = main.g_StringTable.GetInt(pDataNode.m_iWarId.ToString(), "time3_start");
						_end = main.g_StringTable.GetInt(pDataNode.m_iWarId.ToString(), "time3_end");
					}
				}
			}
			// HHMM to minutes since midnight: 1430 gives 14*60+30 = 870.
			total_start = ((start / 100) * 60) + (start % 100);
			// Windows are checked in order, so the first one still ahead of the server time wins
			// and the loop stops.
			if (total_server_m < total_start) {
				int _tmp1 = (start / 100);
				int _tmp2 = (start % 100);
				pDataNode.m_szTime = string.Format("{0:00} : {1:00}", _tmp1, _tmp2);
				pDataNode.m_szTimeColor = "90701009";
				break;
			}
			else {
				total_end = ((_end / 100) * 60) + (_end % 100);
				// The end minute counts as still inside the window.
				if (total_server_m <= total_end) {
					if ((pDataNode.m_iWarId == 15703003) && (pDataNode.m_iIsToday == 0)) {
						pDataNode.m_szTime = "-------";
						pDataNode.m_szTimeColor = "90701009";
					}
					else {
						pDataNode.m_szTime = main.g_StringTable.GetMessage("UIMedal_005");
						pDataNode.m_szTimeColor = "90701025";
					}
					break;
				}
				else {
					// Only once the third window has also ended does the row fall back to dashes.
					if (_i == 3) {
						pDataNode.m_szTime = "-------";
						pDataNode.m_szTimeColor = "90701009";
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Clears the scroll panel and adds one row per record in list order. The panel's OnReady must
	/// follow so it takes in the new children.
	/// </summary>
	public virtual  void RebuildInterface() {
		this.m_ScrollPanel.m_ChildList = new Array();
		{
			System.Collections.IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(this.m_DataList);
			while (enumerator.MoveNext()) {
				object tNode = enumerator.Current;
				this.AddDataListNode(tNode as cFormWarList.cDataNode);
				UnityRuntimeServices.Update(enumerator, tNode);
			}
		}
		this.m_ScrollPanel.OnReady();
		this.ShowToFront();
	}
	
	public virtual  void AddDataListNode(cFormWarList.cDataNode pNode) {
		cFormWarList.Node pNodeUI = new cFormWarList.Node(this.Sample);
		// The number of rows already added becomes this row's index and tag.
		int count = this.m_ScrollPanel.m_ChildList.length;
		Rect heightRect = this.Sample.m_Panel.m_Rect;
		// Row y = step + count*(height + step); with step 6 and height 60, the third row (count 2)
		// sits at 6 + 120 + 12 = 138.
		pNodeUI.m_Panel.m_Rect.y = this.SampleStepY + (heightRect.height * count) + (this.SampleStepY * count);
		pNodeUI.m_Panel.m_iTag = count;
		pNodeUI.m_Btn.m_iTag = count;
		pNode.m_iIndex = count;
		pNodeUI.m_Icon.SetIcon(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Assets/Resources/Interface/Texture/", pNode.m_szIcon), ".tga"));
		pNodeUI.m_LabelTime.SetCaption(pNode.m_szTime);
		pNodeUI.m_LabelTime.SetTextColor(cGUIDesktop.g_GUIColor[pNode.m_szTimeColor]);
		// Type codes 1 to 5 each map to a caption; any other type keeps the caption copied from
		// the template.
		if (pNode.m_iType == 1) { pNodeUI.m_LabelType.SetCaption(main.g_StringTable.GetMessage("WarList_0004")); }
		else if (pNode.m_iType == 2) { pNodeUI.m_LabelType.SetCaption(main.g_StringTable.GetMessage("WarList_0006")); }
		else
		if (pNode.m_iType == 3) { pNodeUI.m_LabelType.SetCaption(main.g_StringTable.GetMessage("WarList_0007")); }
		else
		if (pNode.m_iType == 4) { pNodeUI.m_LabelType.SetCaption(main.g_StringTable.GetMessage("UIArena_0000")); }
		else
		if (pNode.m_iType == 5) { pNodeUI.m_LabelType.SetCaption(main.g_StringTable.GetMessage("UIWorldBoss_0014")); }		

		// An area of "0" is shown as blank.
		if (pNode.m_szArea != "0") { pNodeUI.m_LabelArea.SetCaption(pNode.m_szArea); }
		else { pNodeUI.m_LabelArea.SetCaption(string.Empty); }
		pNodeUI.m_Btn.SetCaption(main.g_StringTable.GetMessage("WarList_0001"));
		this.m_ScrollPanel.m_ChildList.Add(pNodeUI.m_Panel);
	}
	
	/// <summary>
	/// While the list is open, touch and twist camera control and 2D map control are turned off;
	/// OnHide turns them back on.
	/// </summary>
	public override void OnShow() {
		cCityCameraSetting.ToggleControl(CameraSettingType.ENABLE_TOUCH, false);
		cCityCameraSetting.ToggleControl(CameraSettingType.TWIST_CITY, false);
		main.g_2DMapManager.m_bCanCtrl = false;
	}
	
	public override void OnHide() {
		cCityCameraSetting.ToggleControl(CameraSettingType.ENABLE_TOUCH, true);
		cCityCameraSetting.ToggleControl(CameraSettingType.TWIST_CITY, true);
		main.g_2DMapManager.m_bCanCtrl = true;
	}
}
