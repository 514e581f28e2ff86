/// <summary>
/// Runs an expedition tab inside a common form: a hero list, a scrolling list of expedition types
/// cloned from a hidden template row, and two detail views, one for picking a type and dispatching
/// an idle hero and one for a hero already sent out. OnNewComponent binds named child widgets and
/// click handlers as the layout loads, OnReady sets captions, and OnShow reads the VIP-dependent
/// type limit, rebuilds the type rows and reselects the current hero. Clicking a hero or a type row
/// stores the choice in ChooseHero and ChooseType, which the button handlers use to build text
/// commands sent through the socket. OnUpdate calls UpdateCD about once per second to refresh the
/// countdown, counts and which view is shown.
/// </summary>
[System.Serializable]
public class cFormCommonTabExpedition : cFormCommonTab
{
	/// <summary>
	/// Index 0 is the type-selection view and index 1 the view for a dispatched hero; OnHeroClick
	/// and UpdateCD always show one and hide the other. Slots are filled by the widget's m_iTag, so
	/// tags must be 0 or 1.
	/// </summary>
	public cGUIPanel[]		m_BasePanel = new cGUIPanel[2];
	public cGUIHeroList	m_HeroPanel;
	public cGUILabel		m_ExpeditionCount;
	/// <summary>
	/// Tag 0 is the add-slot button and tag 1 the dispatch button, both handled by OnBtn0Click.
	/// </summary>
	public cGUIButton[]	m_Btn0 = new cGUIButton[2];
	
	public cGUIScrollPanel	m_ScrollPanel;
	public cGUILabel		m_ExpeditionTitle;
	public cGUILayout		m_ExpeditionInfo;
	public cGUIButton		m_HeroInfo;

	public cGUILabel		m_ExpeditionPlace;
	public cGUIPanel		m_ExpeditionBG;
	/// <summary>
	/// Sub-views inside m_BasePanel[1]: index 0 while the hero's remaining time counts down, index
	/// 1 when the hero still has an expedition type but no time left.
	/// </summary>
	public cGUIPanel[]		m_SecondPanel = new cGUIPanel[2];
	public cGUILabel		m_HeroName;
	public cGUILabel		m_HeroSPTitle;
	public cGUILabel		m_HeroSPLabel;
	public cGUILabel		m_ExpeditionTimeLabel;
	public cGUILabel		m_ExpeditionTimeTitle;
	public cGUILabel		m_FastTitle;
	public cGUILabel		m_FastLabel;
	public cGUIButton		m_FastBtn;
	public cGUIButton		m_CallBackBtn;
	
	public cGUIButton		m_ReportBtn;
	public cGUILabel		m_ReportTitle;
	public cGUIButton		m_StuntLock;
	
	// Type panel function
	public cGUIPanel		t_Base;
	/// <summary>
	/// These t_ references point at the template row's own children; the per-row copies are found
	/// again by m_ID in initialExpeditionType and kept in the m_Type lists.
	/// </summary>
	public cGUIPanel		t_BG;
	public cGUIPanel		t_Box;
	public cGUILabel		t_ExpeditionName;
	public cGUILabel		t_Spend;
	public cGUIPanel		t_Crystal;
	public cGUILabel		t_Time;
	public cGUIPanel		t_Mask;
	/// <summary>
	/// Parallel per-row lists indexed by type number; m_TypeBox[i] belongs to row i only while each
	/// template row holds exactly one child of each matched id.
	/// </summary>
	public UnityScript.Lang.Array		m_TypeBase = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array		m_TypeBG = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array		m_TypeBox = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array		m_TypeName = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array		m_TypeSpend = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array		m_TypeTime = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array		m_TypeCrystalIcon = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array		m_TypeMask = new UnityScript.Lang.Array();
	/// <summary>
	/// Number of type rows built; OnShow resets it to 3 before rebuilding.
	/// </summary>
	public int		ExpeditionCountValue = 3;
	/// <summary>
	/// Highest type number open to the player; a row at index i is usable when i + 1 is at most
	/// this value.
	/// </summary>
	public int		nowMaxType;
	/// <summary>
	/// Hero currently shown in the detail views; every command sent from the buttons uses its id.
	/// </summary>
	public cHero	ChooseHero;
	/// <summary>
	/// Index of the selected type row, sent to the server as ChooseType + 1.
	/// </summary>
	public int		ChooseType;
	/// <summary>
	/// Pixel offsets of the first type row inside the scroll panel.
	/// </summary>
	public int		X_offset = 5;
	public int		Y_offset = 5;
	/// <summary>
	/// Heroes with any expedition type set, whether still away or finished, as counted by
	/// sortDispatch.
	/// </summary>
	public int		m_DispatchCount;
	/// <summary>
	/// Free slots, cached so SetCanDispatchCount rebuilds the caption only when the value changes.
	/// </summary>
	public int		m_CanDispatchCount;
	/// <summary>
	/// Early-finish cost shown beside the fast button, recomputed by UpdateCD from the remaining
	/// time.
	/// </summary>
	public int		SpendDiamond;
	/// <summary>
	/// Time accumulated since the last refresh in OnUpdate.
	/// </summary>
	public float	m_fUpdateTime;

	/// <summary>
	/// Refresh interval in seconds, shared by all instances.
	/// </summary>
	[System.NonSerialized]
	public static float s_fUpdateTime = 1f;

	/// <summary>
	/// Called per child widget as the layout loads: matches on m_ID, stores the widget (array slots
	/// by m_iTag) and wires click callbacks; ids not listed are ignored.
	/// </summary>
	public override void  OnNewComponent( cGUIBase obj  ){
		switch (obj.m_ID) {
			case "BasePanel":
				m_BasePanel[obj.m_iTag] = obj as cGUIPanel;
				break;
			case "heropanel":
				m_HeroPanel = obj as cGUIHeroList;
				m_HeroPanel.m_OnHeroClick = OnHeroClick;
				break;
			case "ExpeditionCount":
				m_ExpeditionCount = obj as cGUILabel;
				break;
			case "Btn0":
				m_Btn0[obj.m_iTag] = obj as cGUIButton;
				m_Btn0[obj.m_iTag].m_OnMouseClick = OnBtn0Click;
				break;
			case "ScrollPanel":
				m_ScrollPanel = obj as cGUIScrollPanel;
				break;
			case "ExpeditionTitle":
				m_ExpeditionTitle = obj as cGUILabel;
				break;
			case "ExpeditionInfo":
				m_ExpeditionInfo = obj as cGUILayout;
				break;
			case "t_Base":
				t_Base = obj as cGUIPanel;
				// The template stays hidden so only its clones appear in the scroll panel.
				t_Base.SetVisible(false);
				break;
			case "ExpeditionBG":
				m_ExpeditionBG = obj as cGUIPanel;
				break;
			case "ExpeditionPlace":
				m_ExpeditionPlace = obj as cGUILabel;
				break;
			case "ExpeditionTimeLabel":
				m_ExpeditionTimeLabel = obj as cGUILabel;
				break;
			case "ExpeditionTimeTitle":
				m_ExpeditionTimeTitle = obj as cGUILabel;
				break;
			case "FastLabel":
				m_FastLabel = obj as cGUILabel;
				break;
			case "FastTitle":
				m_FastTitle = obj as cGUILabel;
				break;
			case "FastBtn":
				m_FastBtn = obj as cGUIButton;
				m_FastBtn.m_OnMouseClick = OnFastClick;
				break;
			case "CallBackBtn":
				m_CallBackBtn = obj as cGUIButton;
				m_CallBackBtn.m_OnMouseClick = OnCallBackClick;
				break;
			case "ReportBtn":
				m_ReportBtn = obj as cGUIButton;
				m_ReportBtn.m_OnMouseClick = OnReportClick;
				break;
			case "ReportTitle":
				m_ReportTitle = obj as cGUILabel;
				break;
			case "SecondPanel":
				m_SecondPanel[obj.m_iTag] = obj as cGUIPanel;
				break;
			case "t_BG":
				t_BG = obj as cGUIPanel;
				break;
			case "t_Spend":
				t_Spend = obj as cGUILabel;
				break;
			case "t_Time":
				t_Time = obj as cGUILabel;
				break;
			case "t_Crystal":
				t_Crystal = obj as cGUIPanel;
				break;
			case "t_ExpeditionName":
				t_ExpeditionName = obj as cGUILabel;
				break;
			case "t_Box":
				t_Box = obj as cGUIPanel;
				break;
			case "t_Mask":
				t_Mask = obj as cGUIPanel;
				break;
			case "HeroName":
				m_HeroName = obj as cGUILabel;
				break;
			case "HeroSPTitle":
				m_HeroSPTitle = obj as cGUILabel;
				break;
			case "HeroSPLabel":
				m_HeroSPLabel = obj as cGUILabel;
				break;
			case "HeroInfo":
				m_HeroInfo = obj as cGUIButton;
				m_HeroInfo.m_OnMouseClick = OnHeroInfoClick;
				break;
			case "StuntLock":
				m_StuntLock = obj as cGUIButton;
				m_StuntLock.m_OnMouseClick = OnStuntLockClick;
				break;
		}
	}

	/// <summary>
	/// Looks up the stored copy of the chosen hero by id and requests the opposite lock state: 2
	/// when it is locked, 1 when unlocked, so a locked hero with id 7 sends "hero 26 7 2". The icon
	/// is not changed here; SetLockFromServer redraws it.
	/// </summary>
	public virtual void OnStuntLockClick( cGUIBase obj ){
		int i = 0;
		for (;
		 i < main.g_PlayerProp.m_Hero.Count; 
		 i++){
			if (main.g_PlayerProp.m_Hero[i].m_iID == ChooseHero.m_iID){
				break;
			}
		}
		
		int Lock = 0;
		
		if(main.g_PlayerProp.m_Hero[i].m_iStuntLock){
			Lock = 2; //故意不做預先判斷, 由 server端發錯誤訊息
		}else{
			Lock = 1; //故意不做預先判斷, 由 server端發錯誤訊息
		}
		
		TcpSocket.MudServerMgr.SInput.SendData("hero 26 " + main.g_PlayerProp.m_Hero[i].m_iID + " " + Lock);
	}

	/// <summary>
	/// Reads the lock flag from the stored hero list rather than from pHero, using the same icon
	/// mapping as OnHeroClick: Btn202 for locked, Btn203 for unlocked.
	/// </summary>
	public virtual void SetLockFromServer( cHero pHero ){
		int i = 0;
		for (;
		i < main.g_PlayerProp.m_Hero.Count; 
		i++){
			if(main.g_PlayerProp.m_Hero[i].m_iID == pHero.m_iID){
				break;
			}
		}
		if(main.g_PlayerProp.m_Hero[i].m_iStuntLock){
			m_StuntLock.SetIcon("Assets/Resources/Interface/Texture/Btn202.tga");
		}
		else{
			m_StuntLock.SetIcon("Assets/Resources/Interface/Texture/Btn203.tga");
		}
		
	}

	/// <summary>
	/// Opens the hero info form for ChooseHero if that form exists.
	/// </summary>
	public virtual void OnHeroInfoClick( cGUIBase obj ){
		cFormHeroInfo form = (cFormHeroInfo)(main.g_DesktopGame as cGUIDesktop).GetForm(typeof(cFormHeroInfo));
		
		if(form != null){
			form.SetHero(ChooseHero);
			form.ShowToFront();
		}
	}

	/// <summary>
	/// When spend flag 19 is set, the confirmation is skipped and OnReflashBtnFastClick(0) runs as
	/// if confirmed; otherwise a dialog tied to flag 19 shows the cost with &lt;GOLD&gt; replaced
	/// by SpendDiamond.
	/// </summary>
	public virtual void OnFastClick( cGUIBase obj ){
		bool isSpend = true;

		if (main.g_PlayerProp.m_bSpendFlag[19] == isSpend) {
			OnReflashBtnFastClick(0);
		} else {
			cFormAskSpend askSpend = (main.g_DesktopGame as cGUIDesktop).GetForm(typeof(cFormAskSpend)) as cFormAskSpend;
			string msg = main.g_StringTable.GetMessage("UIExpedition011");

			msg = msg.Replace("<GOLD>", SpendDiamond.ToString());

			if (askSpend != null) {
				askSpend.SetSpendCheck(19);
				askSpend.m_OnSelected = OnReflashBtnFastClick;
				askSpend.SetContent(msg);
				askSpend.Popup();
			}
		}
	}

	/// <summary>
	/// Index 0 is the confirm choice. With enough gold it sends mode 3 of the "hero 21" command for
	/// ChooseHero; otherwise it shows a shortage message whose confirm goes to StoreCallBack.
	/// </summary>
	public virtual void OnReflashBtnFastClick( int index ){
		if (index == 0) {
			if(main.g_PlayerProp.iResGold >= SpendDiamond){
				TcpSocket.MudServerMgr.SInput.SendData("hero 21 " + ChooseHero.m_iID.ToString() + " 3");
			} else if (index == 0 && main.g_PlayerProp.iResGold < SpendDiamond) {
				cGUIForm fm = (main.g_DesktopGame as cGUIDesktop).GetForm(typeof(cFormMultiUse));
				if (fm != null) {
					(fm as cFormMultiUse).m_OnSelected = StoreCallBack;
					(fm as cFormMultiUse).SetContent("", main.g_StringTable.GetMessage("multiuse", 3));
					(fm as cFormMultiUse).Popup();
				}
			}
		}
	}

	/// <summary>
	/// Confirming the shortage message hands off to the player's CashFlowControl.
	/// </summary>
	public virtual void StoreCallBack( int index ){
		if (index == 0) {
			main.g_PlayerProp.CashFlowControl();
		}
	}
	
	public virtual void OnReportClick( cGUIBase obj ){
		TcpSocket.MudServerMgr.SInput.SendData("hero 21 " + ChooseHero.m_iID.ToString() + " 1"); //1 = report
	}

	/// <summary>
	/// Asks for confirmation first; the recall command is sent only when EnsureCallBackClick
	/// receives index 0.
	/// </summary>
	public virtual void OnCallBackClick( cGUIBase obj ){
		cGUIForm callback = (main.g_DesktopGame as cGUIDesktop).GetForm(typeof(cFormMultiUse));

		if (callback != null) {
			(callback as cFormMultiUse).m_OnSelected = EnsureCallBackClick;
			(callback as cFormMultiUse).SetContent(main.g_StringTable.GetMessage("UIExpedition_SUB00"), main.g_StringTable.GetMessage("UIExpedition015"));
			(callback as cFormMultiUse).Popup();
		}
	}
	
	public virtual void EnsureCallBackClick( int index ){
		if (index == 0) {
			TcpSocket.MudServerMgr.SInput.SendData("hero 21 " + ChooseHero.m_iID.ToString() + " 2"); //2 = callback
		}
	}

	/// <summary>
	/// Runs after OnNewComponent, so every widget used here must have been bound; the hero list is
	/// told to mark heroes that are on expedition.
	/// </summary>
	public override void OnReady(){
		m_HeroPanel.m_bMarkHeroExpedition = true;
		
		m_Btn0[0].SetCaption(main.g_StringTable.GetMessage("UIExpedition001"));
		m_Btn0[1].SetCaption(main.g_StringTable.GetMessage("UIExpedition003"));
		m_ExpeditionTimeTitle.SetCaption(main.g_StringTable.GetMessage("UIExpedition005"));
		m_FastTitle.SetCaption(main.g_StringTable.GetMessage("UIExpedition006"));
		m_FastBtn.SetCaption(main.g_StringTable.GetMessage("UIExpedition007"));
		m_CallBackBtn.SetCaption(main.g_StringTable.GetMessage("UIExpedition008"));

		m_ReportTitle.SetCaption(main.g_StringTable.GetMessage("UIExpedition009"));
		m_ReportBtn.SetCaption(main.g_StringTable.GetMessage("UIExpedition010"));
		
		m_HeroSPTitle.SetCaption(main.g_StringTable.GetMessage("UIExpedition013"));
		m_HeroInfo.SetCaption(main.g_StringTable.GetMessage("UIExpedition016"));
	}

	/// <summary>
	/// Rebuilds all rows from the template on each call, clearing the scroll panel and every list
	/// first so repeated OnShow calls do not stack rows.
	/// </summary>
	public virtual void initialExpeditionType(){
		m_ScrollPanel.m_ChildList.Clear();
		m_TypeBase.Clear();
		m_TypeBG.Clear();
		m_TypeBox.Clear();
		m_TypeName.Clear();
		m_TypeSpend.Clear();
		m_TypeTime.Clear();
		m_TypeCrystalIcon.Clear();
		m_TypeMask.Clear();
		
		for (int i = 0; i < ExpeditionCountValue; i++) {
			cGUIPanel j = new cGUIPanel();
			j.m_GUIStyle = new UnityEngine.GUIStyle();
			t_Base.CopyTo(j);
			
			j.SetVisible(true);
			int _x = X_offset;
			// Rows stack vertically: with offsets 5 and a template height of 80, rows land at y =
			// 5, 85 and 165.
			int _y = (int)(Y_offset + i * j.m_Rect.height);
			j.m_Rect.x = _x;
			j.m_Rect.y = _y;
			
			m_ScrollPanel.m_ChildList.Add(j);
			
			// Counted after CopyTo, so this is the number of children the copy received from the
			// template.
			int c = j.m_ChildList.Count;
			
			m_TypeBase.Add(j);
			(m_TypeBase[i] as cGUIPanel).m_iTag = i;
			(m_TypeBase[i] as cGUIPanel).m_OnMouseClick = m_OnWhichExpeditionType;
			for (int l = 0; l < c; l++)
			{
				string e = (j.m_ChildList[l] as cGUIBase).m_ID;

				switch (e) {
					case "t_BG":
						m_TypeBG.Add(j.m_ChildList[l] as cGUIPanel);
						(m_TypeBG[i] as cGUIPanel).SetIgnoreMouse(true);
						break;
					case "t_ExpeditionName":
						m_TypeName.Add(j.m_ChildList[l] as cGUILabel);
						(m_TypeName[i] as cGUILabel).SetIgnoreMouse(true);
						break;
					case "t_Box":
						m_TypeBox.Add(j.m_ChildList[l] as cGUIPanel);
						(m_TypeBox[i] as cGUIPanel).SetIgnoreMouse(true);
						(m_TypeBox[i] as cGUIPanel).Hide();
						break;
					case "t_Spend":
						m_TypeSpend.Add(j.m_ChildList[l] as cGUILabel);
						(m_TypeSpend[i] as cGUILabel).SetIgnoreMouse(true);
						break;
					case "t_Time":
						m_TypeTime.Add(j.m_ChildList[l] as cGUILabel);
						(m_TypeTime[i] as cGUILabel).SetIgnoreMouse(true);
						break;
					case "t_Crystal":
						m_TypeCrystalIcon.Add(j.m_ChildList[l] as cGUIPanel);
						(m_TypeCrystalIcon[i] as cGUIPanel).SetIgnoreMouse(true);
						break;
					case "t_Mask":
						m_TypeMask.Add(j.m_ChildList[l] as cGUIPanel);
						(m_TypeMask[i] as cGUIPanel).SetIgnoreMouse(true);
						(m_TypeMask[i] as cGUIPanel).Hide();
						break;
				}
			}
			// Called after each row is added, so after the last pass the panel knows all rows.
			m_ScrollPanel.OnReady();
		}
	}

	/// <summary>
	/// Hides the previous row's highlight before switching, so at most one box is shown; index must
	/// be a valid row. Title and description come from string-table row 15801001 plus the index.
	/// With nowMaxType 2, index 1 enables dispatch and index 2 disables it; an index past
	/// ExpeditionCountValue matches neither branch and leaves the button as it was.
	/// </summary>
	public virtual void ShowTypeInfo( int index ){
		(m_TypeBox[ChooseType] as cGUIPanel).Hide();

		ChooseType = index;
		(m_TypeBox[ChooseType] as cGUIPanel).Show();

		m_ExpeditionTitle.SetCaption(main.g_StringTable.GetString((15801001 + ChooseType).ToString(), "sp_name"));
		m_ExpeditionInfo.ClearAll();
		m_ExpeditionInfo.ParseMsg(main.g_StringTable.GetString((15801001 + ChooseType).ToString(), "sp_script"));

		if (ChooseType + 1 <= nowMaxType && ChooseType + 1 <= ExpeditionCountValue) {
			m_Btn0[1].m_bEnabled = true;
		} else if (ChooseType + 1 > nowMaxType && ChooseType + 1 <= ExpeditionCountValue) {
			m_Btn0[1].m_bEnabled = false;
		}
	}

	/// <summary>
	/// Stores the chosen type on both the stored hero and ChooseHero, so OnHeroClick reopens the
	/// same row for that hero later.
	/// </summary>
	public virtual void m_OnWhichExpeditionType( cGUIBase obj ){
		ShowTypeInfo(obj.m_iTag);

		if (ChooseHero != null) {
			for (int i = 0; i < main.g_PlayerProp.m_Hero.Count; i++) {
				if (ChooseHero.m_iID == main.g_PlayerProp.m_Hero[i].m_iID) {
					main.g_PlayerProp.m_Hero[i].m_iExpeditionRecordType = obj.m_iTag;
					ChooseHero.m_iExpeditionRecordType = obj.m_iTag;
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Fills each row from string-table row 15801001 plus i: icon, name, time and cost, then masks
	/// rows above nowMaxType with a locked caption.
	/// </summary>
	public virtual void ShowExpeditionType(){
		string value = null;
		
		for (int i = 0; i < ExpeditionCountValue; i++) {
			
			value = "Assets/Resources/Interface/Texture/" + main.g_StringTable.GetString((15801001 + i).ToString(), "sp_icon") + ".tga";
			(m_TypeBG[i] as cGUIPanel).SetIcon(value);
			
			(m_TypeName[i] as cGUILabel).SetCaption(main.g_StringTable.GetString((15801001 + i).ToString(), "sp_name"));
			(m_TypeTime[i] as cGUILabel).SetCaption(main.g_StringTable.GetString((15801001 + i).ToString(), "sp_time"));
			
			// Only row 1 has a special cost: while m_VirtualExpedition is nonzero it shows a cost
			// of 1 and a different icon instead of the table cost.
			if (i == 1 && main.g_PlayerProp.m_VirtualExpedition != 0) {
				(m_TypeSpend[i] as cGUILabel).SetCaption("1");
				
				value = "Assets/Resources/Interface/Texture/In_icon063";
				(m_TypeCrystalIcon[i] as cGUIPanel).SetIcon(value);
				
			} else {
				(m_TypeSpend[i] as cGUILabel).SetCaption(main.g_StringTable.GetString((15801001 + i).ToString(), "sp_crystal"));
				
				// The cost icon path ends with the row's sp_spend_type value, so each spend type
				// maps to its own icon file.
				value = "Assets/Resources/Interface/Texture/In_icon00" + main.g_StringTable.GetString((15801001 + i).ToString(), "sp_spend_type") + ".tga";
				(m_TypeCrystalIcon[i] as cGUIPanel).SetIcon(value);
			}
			if(i+1 <= nowMaxType && i+1 <= ExpeditionCountValue)
			{
				(m_TypeMask[i] as cGUIPanel).Hide();
			} else if(i+1 > nowMaxType && i+1 <= ExpeditionCountValue) {
				(m_TypeMask[i] as cGUIPanel).SetIcon("Assets/Resources/Interface/Texture/Base_ small002");
				(m_TypeMask[i] as cGUIPanel).SetCaption(main.g_StringTable.GetMessage("UIExpedition050"));
				(m_TypeMask[i] as cGUIPanel).Show();
			}
		}
	}
	
	/// <summary>
	/// Counts two things in one pass: heroes with any expedition type (m_DispatchCount) and those
	/// still counting down, stored in m_iHeroExpeditionCount. Three heroes with types 0, 1, -1 and
	/// remaining times 50, 0, 0 give 2 and 1.
	/// </summary>
	public virtual void sortDispatch(){
		int heroExpeditionDispatchAvailability = 0;
		
		m_DispatchCount = 0;
		for (int i = 0; i < main.g_PlayerProp.m_Hero.Count; i++) {
			if (main.g_PlayerProp.m_Hero[i].m_iExpeditionType > -1) {
				m_DispatchCount++;
			}
			if (main.g_PlayerProp.m_Hero[i].m_iExpeditionType > -1 && main.g_PlayerProp.m_Hero[i].m_iExpeditionRemainTime > 0) {
				heroExpeditionDispatchAvailability++;
			}
		}
		
		main.g_PlayerProp.m_iHeroExpeditionCount = heroExpeditionDispatchAvailability;
	}
	
	
	public override void OnShow( cFormCommon pFormCommon ){
		ExpeditionCountValue = 3;
		// Must be read before the rows are built, because ShowExpeditionType masks rows by it.
		this.nowMaxType = main.g_StringTable.GetInt((13301000 + main.g_PlayerProp.iVIPLevel).ToString(), "vip_sp_type");
		
		// The rows must exist before SelHero and UpdateCD run, since both paths index the m_Type
		// lists.
		initialExpeditionType();
		ShowExpeditionType();
		
		m_HeroPanel.UpdateUI();
		m_HeroPanel.SelHero(m_HeroPanel.m_iSelHeroID,true);
		UpdateCD();

		// The three tabs are added on every show, with this one made current.
		pFormCommon.AddTab(eFormCommonTab.eTabExpedition);
		pFormCommon.AddTab(eFormCommonTab.eTabIntensify);
		pFormCommon.AddTab(eFormCommonTab.eTabImpart);
		pFormCommon.SetCurrentTab(eFormCommonTab.eTabExpedition);
		
	}

	public virtual void OnBtn0Click( cGUIBase obj ){
		bool isSpend = true;
		cGUIForm callback = (main.g_DesktopGame as cGUIDesktop).GetForm(typeof(cFormMultiUse));
		
		int tag = obj.m_iTag;
		
		switch(tag)
		{
			case 0:
				// The slot limit comes from the player's VIP row; at or above it, a message with
				// <MAX> replaced by the current slot count is shown.
				if (main.g_PlayerProp.m_HeroExpeditionSlot >= main.g_StringTable.GetInt((13301000 + main.g_PlayerProp.iVIPLevel).ToString(), "vip_sp_slot")) {
					if (callback == null) {
						return;
					}

					string msg = main.g_StringTable.GetMessage("UIExpedition012");
					msg = msg.Replace("<MAX>", main.g_PlayerProp.m_HeroExpeditionSlot.ToString());

					(callback as cFormMultiUse).SetContent("", msg, 2);
					(callback as cFormMultiUse).Popup();
					UnityEngine.Debug.Log("vip is not arrival");
				} else if (main.g_PlayerProp.m_bSpendFlag[18] == isSpend) {
					// Spend flag 18 skips the price confirmation and goes straight to
					// OnAddSlot(0).
					OnAddSlot(0);
				} else {
					cFormAskSpend askSpend = (main.g_DesktopGame as cGUIDesktop).GetForm(typeof(cFormAskSpend)) as cFormAskSpend;

					if (askSpend != null) {
						// The next slot costs (slots - 1) * 100, floored at 0: with 3 slots it
						// costs 200. OnAddSlot applies the same formula when checking gold.
						int gold = (main.g_PlayerProp.m_HeroExpeditionSlot - 1) * 100;
						if(gold < 0)
							gold = 0;
						string msg = main.g_StringTable.GetMessage("UIExpedition004");
						msg = msg.Replace("<Gold>", gold.ToString());

						askSpend.SetSpendCheck(18);
						askSpend.m_OnSelected = OnAddSlot;
						askSpend.SetContent(msg);
						askSpend.Popup();
					}
				}
				break;
			case 1:
				// With no free slot, the table string is sent to the system message form if it is
				// non-empty.
				if (m_CanDispatchCount <= 0) {
					string tw = main.g_StringTable.GetString("12723022", "string_content");
					if (tw.Length != 0 && main.g_DesktopGame != null) {
						cFormSysVIM sysform = (cFormSysVIM)(main.g_DesktopGame as cGUIDesktop).GetForm(typeof(cFormSysVIM));
						if (sysform != null)
							sysform.Parse(tw);
					}
					
				} else {
					// Spend type 1 asks for confirmation with the name and cost, then sends
					// through EnsureCrystalTrain. Spend type 2 sends at once unless crystals are
					// short and no virtual expedition is left, in which case AskLevy runs. Other
					// spend types do nothing.
					int type = main.g_StringTable.GetInt((15801001 + ChooseType).ToString(),"sp_spend_type");
					
					if(type == 1) {
						string msg = main.g_StringTable.GetMessage("UIExpedition017");
						
						msg = msg.Replace("<SP_NAME>", main.g_StringTable.GetString((15801001 + ChooseType).ToString(),"sp_name"));
						msg = msg.Replace("<SP_SPEND>", main.g_StringTable.GetString((15801001 + ChooseType).ToString(),"sp_crystal"));
						
						(callback as cFormMultiUse).m_OnSelected = EnsureCrystalTrain;
						(callback as cFormMultiUse).SetContent(main.g_StringTable.GetMessage("UIExpedition_SUB00"), msg);
						(callback as cFormMultiUse).Popup();
						
					} else if(type == 2) {
						int needCrystal = main.g_StringTable.GetInt((15801001 + ChooseType).ToString(),"sp_crystal");
						
						if(main.g_PlayerProp.iResCrystal < needCrystal && main.g_PlayerProp.m_VirtualExpedition <= 0) {
							main.g_PlayerProp.AskLevy();
						} else {
							// Type index 0 is sent as 1, so a hero with id 7 on row 0 sends "hero
							// 20 7 1".
							TcpSocket.MudServerMgr.SInput.SendData("hero 20 " + ChooseHero.m_iID.ToString() + " " + (ChooseType+1).ToString());
						}
					}
				}
			break;
		}
	}

	/// <summary>
	/// Sends the dispatch only on the confirm choice, with the same encoding as the type-2 path.
	/// </summary>
	public virtual void EnsureCrystalTrain( int index ){
		if (index == 0) {
			TcpSocket.MudServerMgr.SInput.SendData("hero 20 " + ChooseHero.m_iID.ToString() + " " + (ChooseType+1).ToString());
		}
	}

	public virtual void SetCanDispatchCount( int iVal ){
		if (m_CanDispatchCount == iVal) { return; }
		
		m_CanDispatchCount = iVal;
		string dispatchcount = main.g_StringTable.GetMessage("UIExpedition000");
		// With 2 free of 3 slots, the placeholder becomes " 2/3".
		dispatchcount = dispatchcount.Replace("<DISPATCH>", " " + iVal + "/" + main.g_PlayerProp.m_HeroExpeditionSlot);
		m_ExpeditionCount.SetCaption(dispatchcount);
	}

	/// <summary>
	/// Refreshes the dispatch counts, tab caption, selected hero name and stunt label, and the row
	/// 1 cost display.
	/// </summary>
	public virtual void updateUI0(){
		sortDispatch();
		
		// Free slots equal the slot count minus every hero with a type, finished or not.
		SetCanDispatchCount(main.g_PlayerProp.m_HeroExpeditionSlot - m_DispatchCount);

		if (main.g_DesktopGame != null) {
			cFormCommon form = (main.g_DesktopGame as cGUIDesktop).GetForm(typeof(cFormCommon)) as cFormCommon;
			if (form != null) {
				// Unlike m_CanDispatchCount, only heroes still counting down are subtracted here;
				// with 3 slots and 1 counting down the caption gets "(2)".
				int left = main.g_PlayerProp.m_HeroExpeditionSlot - main.g_PlayerProp.m_iHeroExpeditionCount;
				string msg = "";
				
				if(left <= 0){
					msg = main.g_StringTable.GetMessage("commontab_0050");
				}else{
					msg = main.g_StringTable.GetMessage("commontab_0050") + "(" + left + ")";
				}
				
				form.ChangeTabCaption(eFormCommonTab.eTabExpedition, msg);
			}
		}
		
		m_HeroName.SetCaption(main.g_StringTable.GetString(m_HeroPanel.m_iSelHeroID.ToString(), "hero_name"));

		cHero hero = main.g_PlayerProp.GetHero(m_HeroPanel.m_iSelHeroID);

		// The stunt's rank picks the label colour; ranks other than 1 to 3 keep the previous
		// colour.
		int stunttype = main.g_StringTable.GetInt(hero.m_iStunt.ToString(), "sp_skill_rank");

		// A stunt id of 0 means no stunt, shown with its own message and colour.
		if(hero.m_iStunt == 0){
			m_HeroSPLabel.SetCaption(main.g_StringTable.GetMessage("UIExpedition014"));
			
			m_HeroSPLabel.SetTextColor(cGUIDesktop.g_GUIColor["90701005"]);
		}else{
			switch (stunttype) {
				case 1:
					m_HeroSPLabel.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
					break;
				case 2:
					m_HeroSPLabel.SetTextColor(cGUIDesktop.g_GUIColor["90701011"]);
					break;
				case 3:
					m_HeroSPLabel.SetTextColor(cGUIDesktop.g_GUIColor["90701012"]);
					break;
			}
			
			m_HeroSPLabel.SetCaption(main.g_StringTable.GetString(hero.m_iStunt.ToString(), "hero_sp_name") + "  Lv."+hero.m_iStuntLevel);
		}
		
		// Repeats row 1's cost logic from ShowExpeditionType so the cost follows changes in
		// m_VirtualExpedition on each refresh.
		string value = null;
		//crystalIcon
		if (main.g_PlayerProp.m_VirtualExpedition != 0) {
			(m_TypeSpend[1] as cGUILabel).SetCaption("1");
			value = "Assets/Resources/Interface/Texture/In_icon063";
			
			(m_TypeCrystalIcon[1] as cGUIPanel).SetIcon(value);
			
		} else {
			(m_TypeSpend[1] as cGUILabel).SetCaption(main.g_StringTable.GetString((15801001 + 1).ToString(), "sp_crystal"));
			
			value = "Assets/Resources/Interface/Texture/In_icon00" + main.g_StringTable.GetString((15801001 + 1).ToString(), "sp_spend_type") + ".tga";
			(m_TypeCrystalIcon[1] as cGUIPanel).SetIcon(value);
		}
	}

	/// <summary>
	/// Chooses among three states: remaining time above 0 shows the countdown view; type -1 shows
	/// the selection view at the hero's recorded type; any other type with no time left shows the
	/// finished view.
	/// </summary>
	public virtual void OnHeroClick( cHero pHero ){
		m_HeroPanel.SelHero(pHero.m_iID,false);
		ChooseHero = pHero;

		string value = null;
		if (ChooseHero.m_iExpeditionRemainTime > 0) {
			m_BasePanel[0].Hide();
			m_BasePanel[1].Show();
			
			m_SecondPanel[0].Show();
			m_SecondPanel[1].Hide();
			
			value = "Assets/Resources/Interface/Texture/" + main.g_StringTable.GetString((15801001 + ChooseHero.m_iExpeditionType).ToString(), "sp_icon") + ".tga";
			m_ExpeditionBG.SetIcon(value);
			m_ExpeditionPlace.SetCaption(main.g_StringTable.GetString((15801001 + ChooseHero.m_iExpeditionType).ToString(), "sp_name"));

		} else if (ChooseHero.m_iExpeditionType == -1) {
			updateUI0();
			ShowTypeInfo(ChooseHero.m_iExpeditionRecordType);
			m_BasePanel[0].Show();
			m_BasePanel[1].Hide();
		} else if (ChooseHero.m_iExpeditionType != -1) {
			m_BasePanel[0].Hide();
			m_BasePanel[1].Show();
			
			m_SecondPanel[0].Hide();
			m_SecondPanel[1].Show();
			
			value = "Assets/Resources/Interface/Texture/" + main.g_StringTable.GetString((15801001 + ChooseHero.m_iExpeditionType).ToString(), "sp_icon") + ".tga";
			m_ExpeditionBG.SetIcon(value);
			m_ExpeditionPlace.SetCaption(main.g_StringTable.GetString((15801001 + ChooseHero.m_iExpeditionType).ToString(), "sp_name"));
		}
		
		// The lock icon is refreshed for every state, with Btn202 for locked and Btn203 for
		// unlocked.
		if(ChooseHero.m_iStuntLock){
			m_StuntLock.SetIcon("Assets/Resources/Interface/Texture/Btn202.tga");
		}
		else{
			m_StuntLock.SetIcon("Assets/Resources/Interface/Texture/Btn203.tga");
		}
	}

	/// <summary>
	/// Recomputes the slot price used in OnBtn0Click; on confirm it sends "hero 24" with enough
	/// gold, otherwise it shows the shortage message.
	/// </summary>
	public virtual void OnAddSlot( int index ){
		int gold = (main.g_PlayerProp.m_HeroExpeditionSlot - 1) * 100;

		if (index == 0 && main.g_PlayerProp.iResGold >= gold) {
			TcpSocket.MudServerMgr.SInput.SendData("hero 24");
		} else if (index == 0 && main.g_PlayerProp.iResGold < gold) {
			cGUIForm fm = (main.g_DesktopGame as cGUIDesktop).GetForm(typeof(cFormMultiUse));
			if (fm != null) {
				(fm as cFormMultiUse).m_OnSelected = StoreCallBack;
				(fm as cFormMultiUse).SetContent("", main.g_StringTable.GetMessage("multiuse", 3));
				(fm as cFormMultiUse).Popup();
			}
		}
	}

	/// <summary>
	/// Does nothing until a hero is chosen. It uses the same three states as OnHeroClick, except
	/// the selection state reopens ChooseType rather than the hero's recorded type.
	/// </summary>
	public virtual void UpdateCD () {
		
		if(ChooseHero != null){
			string value = null;
			float hero_remain_time_1 = ChooseHero.m_iExpeditionRemainTime;
			if (hero_remain_time_1 > 0) {
				updateUI0();

				string tempText9 = "{0:00}";
				int remain = (int)hero_remain_time_1;
				// Splits seconds into parts: 3725 gives 1 hour, 2 minutes, 5 seconds, shown as
				// "01:02:05"; with 0 hours the hour part is omitted, as in "02:05".
				int hour = remain / 3600; remain -= hour * 3600;
				int minute = remain / 60; remain -= minute * 60;
				int second = remain;
				
				string outputText = "";
				string tempText4 = null;
				if(hour > 0)
				{
						tempText4 = System.String.Format(tempText9, hour);
						outputText += tempText4 + ":";
						
				}
				
				tempText4 = System.String.Format(tempText9, minute);
				outputText += tempText4 + ":";
				
				tempText4 = System.String.Format(tempText9, second);
				outputText += tempText4 ;
				
				m_ExpeditionTimeLabel.SetCaption(outputText);
				// Uses only the minutes part, so 17 minutes costs 5 and 1 hour 2 minutes costs 1.
				SpendDiamond = 1 + minute / 4;
				m_FastLabel.SetCaption(SpendDiamond.ToString());
			
				m_BasePanel[0].Hide();
				m_BasePanel[1].Show();
				
				m_SecondPanel[0].Show();
				m_SecondPanel[1].Hide();
				
				value = "Assets/Resources/Interface/Texture/" + main.g_StringTable.GetString((15801001 + ChooseHero.m_iExpeditionType).ToString(), "sp_icon") + ".tga";
				m_ExpeditionBG.SetIcon(value);
				m_ExpeditionPlace.SetCaption(main.g_StringTable.GetString((15801001 + ChooseHero.m_iExpeditionType).ToString(), "sp_name"));
			} else if(ChooseHero.m_iExpeditionType != -1) {
				updateUI0();
				m_BasePanel[0].Hide();
				m_BasePanel[1].Show();
				
				m_SecondPanel[0].Hide();
				m_SecondPanel[1].Show();
				
				value = "Assets/Resources/Interface/Texture/" + main.g_StringTable.GetString((15801001 + ChooseHero.m_iExpeditionType).ToString(), "sp_icon") + ".tga";
				m_ExpeditionBG.SetIcon(value);
				m_ExpeditionPlace.SetCaption(main.g_StringTable.GetString((15801001 + ChooseHero.m_iExpeditionType).ToString(), "sp_name"));
			} else if(ChooseHero.m_iExpeditionType == -1) {
				updateUI0();
				ShowTypeInfo(ChooseType);
				m_BasePanel[0].Show();
				m_BasePanel[1].Hide();
			}
		}
	}

	public override void OnUpdate( bool bVisible ){
		if (bVisible) {
			// Dividing by timeScale makes the interval follow real time while the game clock is
			// slowed.
			m_fUpdateTime += UnityEngine.Time.deltaTime / UnityEngine.Time.timeScale;
			if (m_fUpdateTime < s_fUpdateTime)
				return;
			
			UpdateCD();
			m_HeroPanel.UpdateUI();
			
			// Reset after each refresh, so any time beyond the interval is dropped.
			m_fUpdateTime = 0f;
		}
	}
}
