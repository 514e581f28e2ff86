/*
 * Runs the hero-creation form, from picking one of four hero cards and a name to asking the server
 * to create the character. OnNewComponent files each widget into a field or array by its ID and
 * tag and attaches the click handlers. The form shows one of three step panels at a time, and sel
 * (the card index, -1 for none) is shared by the card clicks, the face panel and MaskCard. A name
 * that passes CheckName is sent to the server for a check. AfterCheckName then sends the create
 * request, and AfterCreateName hides the form and starts the game through the select-hero form. A
 * failure at either server step pops up a message, and dismissing it resets the form.
 */
using UnityEngine;
using System;

[Serializable()]
public class cFormCreateHero : cGUIForm {

	/// <summary>
	/// Step panels indexed by tag: ResetCreate opens panel 0, card clicks open panel 2, and back
	/// buttons 1 and 2 return to panels 0 and 1.
	/// </summary>
	public cGUIPanel[] panel = new cGUIPanel[3];
	public cGUIPanel[] panelcard = new cGUIPanel[4];
	public cGUIPanel[] panelframe = new cGUIPanel[4];
	public cGUIPanel[] panelmask = new cGUIPanel[4];
	public cGUIButton[] button = new cGUIButton[3];
	public cGUIButton[] button_next = new cGUIButton[2];
	public cGUILabel[] label0 = new cGUILabel[6];
	public cGUILabel[] label1 = new cGUILabel[6];
	public cGUILayout info;
	public cGUIEdit  edit;
	public cGUILayout title;
	public cGUILayout desc;
	public cGUIPanel panel_face;
	public cGUILabel label_face;

	/// <summary>
	/// Selected card index 0..3; -1 means no card is chosen, so MaskCard shows no mask.
	/// </summary>
	public int sel = -1;

	public string ServerName = string.Empty;
	public string HeroName = string.Empty;
	public string GID = string.Empty;
	public Vector2 firstpos = Vector2.zero;
	public RandomName randname;

	/// <summary>
	/// Called once per widget; m_iTag is used directly as the array index, so a tag beyond an
	/// array's fixed size throws.
	/// </summary>
	public override void OnNewComponent(cGUIBase obj) {
		string strID = obj.m_ID;
		if(strID == "ButtonRand") {
			(obj as cGUIButton).m_OnMouseClick = OnButtonRandomName;
			(obj as cGUIButton).SetCaption(main.g_StringTable.GetMessage("login_0036"));
		}
		else if(strID == "Panel") {
			cGUIPanel GUI = obj as cGUIPanel;
			// Every step panel is placed at the same origin so switching panels swaps them in
			// place.
			GUI.m_Rect.x = 0;
			GUI.m_Rect.y = 0;
			panel[obj.m_iTag] = GUI;
		}
		else if(strID == "Edit") {
			edit            = obj as cGUIEdit;
			obj.m_iCenterType = CenterType.X;
		}
		else if(strID == "ButtonBack") {
			button[obj.m_iTag] = obj as cGUIButton;
			button[obj.m_iTag].m_OnMouseClick = OnButtonBackClick;
		}
		else if(strID == "ButtonNext") {
			button_next[obj.m_iTag] = obj as cGUIButton;
			button_next[obj.m_iTag].m_OnMouseClick = OnButtonNextClick;
			if(obj.m_iTag == 0) obj.m_iCenterType = CenterType.X;
		}
		else if(strID == "PanelCard")
			panelcard[obj.m_iTag] = obj as cGUIPanel;
		else if(strID == "PanelFrame") {
			panelframe[obj.m_iTag] = obj as cGUIPanel;
			panelframe[obj.m_iTag].m_OnMouseClick = OnBtnCardClick;
		}
		else if(strID == "PanelMask") {
			panelmask[obj.m_iTag] = obj as cGUIPanel;
			panelmask[obj.m_iTag].m_OnMouseClick = OnBtnCardClick;
		}
		else if(strID == "LabelLV") { 
			(obj as cGUILabel).SetCaption("1");
		}
		else if(strID == "LabelName") {
			// Tag 0 gives key "10101001", tag 3 gives "10101004"; OnBtnCardClick builds the same
			// keys from sel.
			string key = string.Format("1010100{0}", obj.m_iTag+1);			
			(obj as cGUILabel).SetCaption(main.g_StringTable.GetString(key,"hero_name"));
		}
		else if(strID == "Label"){
			(obj as cGUILabel).SetCaption(main.g_StringTable.GetMessage("selecthero",8));
			obj.m_iCenterType = CenterType.X;
		}
		else if(strID== "PanelTitle"){
			(obj as cGUIPanel).SetCaption(main.g_StringTable.GetMessage("selecthero",10));			
			obj.m_iCenterType = CenterType.X;
		}
		else if(strID == "Label0") { 
			label0[obj.m_iTag] = obj as cGUILabel;
		}
		else if(strID == "Label1") { 
			label1[obj.m_iTag] = obj as cGUILabel;
		}
		else if(strID == "Info") { 
			info = obj as cGUILayout;
		}
		else if(strID == "LabelFace"){
			label_face = obj as cGUILabel;
		}
		else if(strID == "PanelFace"){
			panel_face = obj as cGUIPanel;
			panel_face.m_OnMouseDown = OnPanelFaceMouseDown;
		}
		else if(strID == "Panel00") {
			obj.m_iCenterType = CenterType.X;			
		}		
		else if(strID == "Desc") {
			desc = obj as cGUILayout;
		}
		else if(strID == "Tilte") {
			title = obj as cGUILayout;
			title.m_bAlignToCenter = true;
		}
	}

	public override void OnLanguage() {
		label0[0].SetCaption(main.g_StringTable.GetMessage("heroprop", 0));
		label0[1].SetCaption(main.g_StringTable.GetMessage("heroprop", 1));
		label0[2].SetCaption(main.g_StringTable.GetMessage("heroprop", 2));
		label0[3].SetCaption(main.g_StringTable.GetMessage("heroprop", 4));
		label0[4].SetCaption(main.g_StringTable.GetMessage("heroprop", 6));
		label0[5].SetCaption(main.g_StringTable.GetMessage("heroprop", 5));		

		button_next[0].SetCaption(main.g_StringTable.GetMessage("selecthero", 1));
		button_next[1].SetCaption(main.g_StringTable.GetMessage("selecthero", 7));
	}

	public override void OnReady() {		
		m_Rect.height = 643;
		// The back button with tag 0 starts hidden.
		button[0].Hide();
		OnLanguage();
	}

	public override void OnShow() {
		// Each show returns to the first step; the name generator is made only once and kept until
		// AfterCreateName drops it.
		ResetCreate();
		if(randname == null)
			randname = new RandomName();
	}

	public virtual void OnButtonRandomName(cGUIBase obj){
		string str;
		// Draws names until one gets result 0 from CheckName; the loop has no attempt limit.
		while(true){
			str = randname.GetString();
			if(CheckName(str)==0) {
				break;
			}
		}
		edit.SetText(str);
	}

	public virtual void OnButtonBackClick(cGUIBase obj) {
		int tag = obj.m_iTag;
		// Tag 0 leaves the form: the select-hero form reopens only if its server list has more
		// than one entry, otherwise the login form comes to front and main state is reset.
		if(tag == 0) {
			Hide();
			cGUIForm form = null;
			if(main.__define_selecthero__) {
				form = main.g_DesktopGame.GetForm(typeof(cFormSelectHero));
				if(form != null && (form as cFormSelectHero).m_ServerList.length>1)
					form.Show();
			}
			else {
				form = main.g_DesktopGame.GetForm(typeof(cFormLogin));
				if(form != null){
					form.ShowToFront();
					main.ResetToDefault();
				}
			}
		}
		else if(tag == 1) {
			panel[0].Show();
			panel[1].Hide();
			panel[2].Hide();
		}
		else if(tag == 2) {
			// clear captions..
			if(info != null)  info.ClearAll();
			if(title != null) title.ClearAll();
			if(desc != null)  desc.ClearAll();

			panel[0].Hide();
			panel[1].Show();
			panel[2].Hide();
			MaskCard();
		}
	}

	/// <summary>
	/// Returns 0 for a valid name, 1 for empty or wrong width, 2 for a bad word or a forbidden
	/// character; OnButtonNextClick shows "login" message 17 plus this code.
	/// </summary>
	public virtual int CheckName(string name){
		int result = 0;
		if(name == string.Empty)
			result = 1;	// form_name_is_empty	
		else if(randname.IsBadWord(name))
			result = 2; // form_name_has_badword
		else {
			int w = 0;	// 一格漢子=2 格 ansi
			char[] nameArray = name.ToCharArray();
			for(int i=0;i<nameArray.Length;i++)	{
				UInt32 unicode = Convert.ToUInt32((char)(short)nameArray[i]);
				// These ranges cover ASCII control characters, space and all punctuation, so only
				// letters, digits and non-ASCII characters pass; "Ab_1" fails at '_' (95).
				if((unicode>0&&unicode<=47) || (unicode>=58&&unicode<=64) || (unicode>=91&&unicode<=96) || (unicode>=123&&unicode<=126) ) {
					result = 2; // form_name_has_badword
					break;
				}
				// ASCII characters count as width 1, any other character as 2.
				if((unicode>0&&unicode<=127)) w++; else w +=2;
			}

			if(result == 0) {
				// Width must be 4..14: "Arthur" is 6 and passes, "Bob" is 3 and gives 1, two CJK
				// characters make 4 and pass, eight make 16 and fail.
				if(w>=4 && w<=14) result = 0;
				else result = 1;	// form_name_is_invalid
			}
		}
		return result;
	}

	public virtual void OnButtonNextClick(cGUIBase obj) {
		int tag = obj.m_iTag;
		if(tag == 0) { // go to next , create hero
			// A result of 1 shows "login" message 18, a result of 2 shows message 19.
			int chkok = CheckName(edit.GetText());
			if(chkok != 0) {

				cFormMultiUse form = (cFormMultiUse)main.g_DesktopGame.GetForm(typeof(cFormMultiUse));
				if(form != null) {
					form.SetContent(main.g_StringTable.GetMessage("multiuse_0002"), main.g_StringTable.GetMessage("login",17+chkok),1);
					form.Popup();
				}
			}
			else {
				main.SendUmengMessage("chero");
				cFormSelectHero form = (cFormSelectHero)main.g_DesktopGame.GetForm(typeof(cFormSelectHero));
				if(form != null)	{
					// ServerName and HeroName are kept in fields because AfterCheckName and
					// AfterCreateName send them on.
					ServerName = form.GetServerName();
					HeroName   = edit.GetText();
					TcpSocket.MudServerMgr.MLCheckName.SendData(ServerName,HeroName);
					cVIMControl.WaitServerMsg(main.g_StringTable.GetMessage("login_0030"));
				}
			}				
		}
	}

	/// <summary>
	/// All four masks are hidden first so at most the selected card's mask stays visible.
	/// </summary>
	public virtual void MaskCard() {
		panelmask[0].Hide();
		panelmask[1].Hide();
		panelmask[2].Hide();
		panelmask[3].Hide();
		if(sel>=0) panelmask[sel].Show();
	}

	public virtual void OnBtnCardClick(cGUIBase obj) {
		panel[0].Hide();
		panel[1].Hide();
		panel[2].Show();
		// A null sender comes from OnPanelFaceMouseDown, which has already advanced sel.
		if(null != obj){
			sel = obj.m_iTag;	
		}
		MaskCard();

		// sel 2 gives "10101003"; this key drives the face image path, the name, class, skill and
		// attribute lookups.
		string keyhero = string.Format("1010100{0}",(sel+1));
		string path    = "Assets/Resources/Interface/Texture/Img" + keyhero + ".tga";

		// The current face texture is cleared before unloading unused assets so the previous image
		// is no longer held when the new icon loads.
		panel_face.m_GUIStyle.normal.background = null;
		Resources.UnloadUnusedAssets();

		panel_face.SetIcon(path);
		label_face.SetCaption(main.g_StringTable.GetString(keyhero,"hero_name"));
		
		string keyclass = main.g_StringTable.GetString(keyhero,"hero_class");		
		string class_s  = main.g_StringTable.GetString(keyclass,"class_name");
		
	    label1[3].SetCaption(class_s);	


		int army1 = 0;
		
		// The army line reads "first/second", each half from a "classarmy" message chosen by the
		// class's army values.
		army1 =  main.g_StringTable.GetValue(keyclass,"class_army1");
		class_s = main.g_StringTable.GetMessage("classarmy",army1);		
		class_s += "/";
		army1= main.g_StringTable.GetValue(keyclass,"class_army2");
		class_s += main.g_StringTable.GetMessage("classarmy",army1);
		
		label1[4].SetCaption(class_s);
		
		string keyskill = main.g_StringTable.GetString(keyhero,"hero_skill");
		class_s         = main.g_StringTable.GetString(keyskill,"skill_name");
	    label1[5].SetCaption(class_s);

		int val = 0;
		// Attributes are stored times 100 and integer division truncates, so 8550 shows as 85.
		val = main.g_StringTable.GetValue(keyhero,"hero_attr_lead") / 100;		
		label1[0].SetCaption(string.Format("{0}",val));
		
		val = main.g_StringTable.GetValue(keyhero,"hero_attr_str") / 100;		
		label1[1].SetCaption(string.Format("{0}",val));

		val = main.g_StringTable.GetValue(keyhero,"hero_attr_int") / 100;		
		label1[2].SetCaption(string.Format("{0}",val));
		
		class_s = main.g_StringTable.GetString(keyskill,"skill_tip");				
		info.ClearAll();
		info.ParseMsg(class_s);

		GID = keyhero;
	}

	/// <summary>
	/// Returns to step 0 and clears the name and info text. It sets the four card icons and
	/// reapplies the mask, but sel is kept, so the previous choice stays masked.
	/// </summary>
	public virtual void ResetCreate() {
		main.SendUmengMessage("cname");
		panel[0].Show();
		panel[1].Hide();
		panel[2].Hide();
		edit.SetText(string.Empty);
		info.ClearAll();

		string path = "Assets/Resources/Interface/Texture/Icon/90307001";
		panelcard[0].SetIcon(path); 
		path = "Assets/Resources/Interface/Texture/Icon/90307002";
		panelcard[1].SetIcon(path);
		path = "Assets/Resources/Interface/Texture/Icon/90307003";
		panelcard[2].SetIcon(path);
		path = "Assets/Resources/Interface/Texture/Icon/90307004";
		panelcard[3].SetIcon(path); 

		MaskCard();
		main.SendEcoolMessage("CS");
		
	}
	
	/// <summary>
	/// Closes the server wait, then shows the "loginerr" message for retcode; choosing the popup's
	/// button calls MultiUseClick, which resets the form.
	/// </summary>
	public virtual void SomethingError(int retcode){
		cVIMControl.ConfirmServerMsg();
		cFormMultiUse form = (cFormMultiUse)main.g_DesktopGame.GetForm(typeof(cFormMultiUse));
		if(form != null) {
			// call reset to fix violation access...
			form.m_OnSelected   = MultiUseClick;
			form.SetContent(main.g_StringTable.GetMessage("multiuse_0002"), main.g_StringTable.GetMessage("loginerr",retcode) ,1);
			form.Popup();
		}
	}

	public virtual void AfterCreateName(int retcode){
		// On success the form hides, background music stops and the opening movie plays when the
		// client value "OpenVideo" is above 0, before the game starts with the stored server and
		// hero names.
		if(retcode==0) {
			main.SendEcoolMessage("CP");  
			Debug.Log("create hero success. wait for char list update..");
			Hide();
			main.SendUmengMessage("chero2");
			main.SendEcoolMessage("MS");
			main.g_SoundManger.StopBGM();	
			int playVideo = main.g_StringTable.GetClinetValue("OpenVideo");
			if (playVideo > 0)
				iPhoneUtils.PlayMovie("Opening.mp4", Color.black, iPhoneMovieControlMode.CancelOnTouch);
			main.SendUmengMessage("intro");
			main.SendEcoolMessage("ME");
			// OnShow creates a new generator if the form is shown again.
			randname = null;	// release memory..
			cFormSelectHero form = (cFormSelectHero)main.g_DesktopGame.GetForm(typeof(cFormSelectHero));
			if(form != null) form.RunGame(ServerName,HeroName);					
		}	
		else SomethingError(retcode);
	}

	public virtual void AfterCheckName(int retcode){
		// A check result of 0 moves straight on to the character creation request with the stored
		// names.
		if(retcode==0) TcpSocket.MudServerMgr.MLNewChar.SendData(ServerName,HeroName,0,"10101004");
		else {
			main.SendEcoolMessage("CF");
			SomethingError(retcode);
		}
	}
	
	public virtual void MultiUseClick(int btn) {
		ResetCreate();
	}

	public virtual void OnPanelFaceMouseDown(cGUIBase obj) {
		// Cycles the card through 0..3, wrapping 3 to 0; from -1 the first press selects card 0.
		sel++;
		if(sel>3) sel =0;		
		OnBtnCardClick(null);
	}
}
