/*
 * Drives the main screen's top bar. It shows resource counts with fill bars, level and VIP
 * captions, a token count with a countdown, cooldown tallies, a mail badge, a reward badge, and a
 * board panel that slides between two sizes. OnNewComponent binds child widgets by ID, using
 * m_iTag as the array index, and wires their click handlers; OnReady and OnShow read those fields,
 * so binding has to happen first. OnPaint runs each frame: it polls in-app billing state, calls
 * UpdateResource about once per s_UpdateTime, fades highlighted resource labels and steps the
 * board animation. Most click handlers fetch another form from main.g_DesktopGame and bring it to
 * front, or send a text command to the server.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class cFormMainTop : cGUIForm
{
	/// <summary>
	/// Seconds between UpdateResource calls in OnPaint. The timer adds Time.deltaTime /
	/// Time.timeScale per frame, so it counts unscaled time.
	/// </summary>
	[NonSerialized]
	public static float s_UpdateTime=1f;
	/// <summary>
	/// Compared against m_fTimeUpdate in OnPaint to re-arm IsIventoryAgain while owned purchases
	/// remain.
	/// </summary>
	[NonSerialized]
	public static float s_UpdateinventoyTime=5f;
	/// <summary>
	/// Seconds after which OnPaint starts the board moving toward the m_PanWidth[1] size if it is
	/// resting at the m_PanWidth[0] width. The board and setting clicks reset this timer.
	/// </summary>
	[NonSerialized]
	public static float s_UpdateAutoChange = 20f;
	
	/// <summary>
	/// The member order matches the m_LblResource indices that UpdateResource fills: 0 gold, 1
	/// crystal, 2 magic, 3 rep, 4 soul, 5 troop.
	/// </summary>
	[System.Serializable]
	public enum eResource
	{
		eGold,
		eCrystal,
		eMagic,
		eRep,
		eSoul,
		eTroop
	}
	
	public cGUIPanel m_PanBoard;
	public cGUIPanel m_IconSetting;
	/// <summary>
	/// The rect sizes of these two pairs are the board's two resting sizes. OnReady starts the
	/// board at index 1, and the dock animation in OnPaint moves it toward one index or the other.
	/// </summary>
	public cGUIPanel[] m_PanWidth=new cGUIPanel[2];
	public cGUIPanel[] m_PanHeight=new cGUIPanel[2];
	public cGUILabel m_LblLV;
	/// <summary>
	/// Filled by tag in OnNewComponent, so the layout's restitle and rescount tags must be 0 to 5.
	/// </summary>
	public cGUILabel[] m_LblResourceTitle=new cGUILabel[6];
	public cGUILabel[] m_LblResource=new cGUILabel[6];
	public cGUILabel m_LblToken;
	public cGUIPanel[] m_PanDoList=new cGUIPanel[6];
	public cGUIPanel[] m_PanDoListMask=new cGUIPanel[6];
	public cGUIPanel[] m_PanFreeToken=new cGUIPanel[6];
	public cGUIPanel[] m_PanFreeTokenMask=new cGUIPanel[6];
	public cGUIPanel m_PanelRewardValue;
	public cGUILabel m_TxtRewardValue;
	/// <summary>
	/// Number shown on the reward badge. getGiftServerData sets it from type 0 data and adds one
	/// while _b_TypeSixTreasure is set.
	/// </summary>
	public int iRewardValue;
	public cGUIPanel[] m_ShowData=new cGUIPanel[3];
	public cGUIPanel m_PanOther;
	public cGUIButton m_BtnTest;
	public cGUILabel m_LabelName;
	public cGUIButton m_BtnFastBoss;
	public cGUIPanel[] m_MailBtn=new cGUIPanel[2];
	public cGUIPanel m_MailPnl;
	public cGUILabel m_MailTxt;
	public cGUIPanel[] m_GiftBtn=new cGUIPanel[2];
	public cGUIButton m_WarInfoBtn;
	public cGUIButton m_ChatBtn;
	public cGUIPanel m_PanelRight;
	public cGUIButton m_BtnShop;
	public cGUIButton m_BtnDrawCard;
	/// <summary>
	/// Loaded from the string table key TokenMax in OnShow. It is the denominator of the token
	/// label and the limit below which the countdown shows.
	/// </summary>
	public int m_iTokenMax;
	/// <summary>
	/// Index 0 tracks crystal, 1 magic and 2 troop, each as value divided by its maximum.
	/// </summary>
	public cGUIProgressBar[] m_Bar=new cGUIProgressBar[3];
	public cFormSpecialReward form;
	public cFormAllReward AllReward;
	/// <summary>
	/// Last time value received for reward types 1 to 6. OnReady resets all of them to -1.
	/// </summary>
	public int iRewardTime1;
	public int iRewardTime2;
	public int iRewardTime3;
	public int iRewardTime4;
	public int iRewardTime5;
	public int iRewardTime6;
	public cGUIButton m_StoreBtn;
	public cGUIButton m_VIPBtn;
	public cGUIButton m_RecommendBtn;
	public cGUIButton m_SettingBtn;
	public cGUIButton m_Btn91;
	public cGUIButton m_BtnVIP;
	public cGUIButton[] m_InfoBtn=new cGUIButton[4];
	public cGUILabel[] m_InfoLabel=new cGUILabel[4];
	public cGUIPanel m_TokenTimePanel;
	public cGUILabel m_TokenTimeLabel;
	public cGUIButton m_FBbtn;
	
	//Google 版本確認
	public bool ISProducts;
	/// <summary>
	/// Set true in OnPaint once the billing helper reports no owned purchases. While it is false,
	/// each OnShow sends an IAP check to the server.
	/// </summary>
	public bool IsReNewConnectServerGoogleIAB;
	public List<string> m_ServerProductList=new List<string>();
	public bool m_LockCheckProduct;
	public UnityScript.Lang.Array m_aTabString;
	public UnityScript.Lang.Array m_aTabChildArray;
	
	public cFormCommonTab[] m_CommonTab=new cFormCommonTab[55];
	public int m_iShowToFrontNextFrame=-1;

	/// <summary>
	/// Seconds since the last UpdateResource, reset to 0 each time it passes s_UpdateTime.
	/// </summary>
	public float m_fTimeUpdate;
	/// <summary>
	/// One-shot gate so owned purchases are consumed once. OnPaint closes it after consuming and
	/// reopens it on the inventory timer.
	/// </summary>
	public bool IsIventoryAgain = true;
	/// <summary>
	/// One-shot gate so the support notice is sent to the server only on the first frame that
	/// billing reports support.
	/// </summary>
	public bool IsSupportAgain = true;
	public float m_fTimeUpdateAuto;
	/// <summary>
	/// 0 means the board is at rest, 1 means it is animating toward the index 1 sizes, and -1 means
	/// it is animating toward the index 0 sizes.
	/// </summary>
	public int iDockState;
	/// <summary>
	/// Cleared on the first OnShow, so the daily board text is requested only once.
	/// </summary>
	public bool _ShowBoard = true;
	public bool _ShowSuspendedBtn = true;
	/// <summary>
	/// True while a type 6 reward with time 0 is counted as one extra unit in iRewardValue.
	/// </summary>
	public bool _b_TypeSixTreasure;
	
	/// <summary>
	/// Applies one reward record from the server, keyed by getType. Type 0 sets the badge base
	/// count and types 1 to 6 store their time. Type 6 also toggles a one-unit bonus: time 0 adds
	/// one if not yet added, and time -1 removes it. Example: type 6 with time 0 sets the flag and
	/// adds 1; then type 0 with time 3 gives 3 + 1 = 4; then type 6 with time -1 gives 3. Type 7
	/// stores nothing but still shows the gift buttons and is forwarded to the reward form.
	/// </summary>
	public virtual void getGiftServerData(int getType, int getTime, int getId)
	{
		int i =  getType;
		if (i == 0) {
			iRewardValue = getTime;
			if (_b_TypeSixTreasure) {
				iRewardValue++;			
			}
		} else if (i == 1) {
			iRewardTime1 = getTime;
		} else if (i == 2) {
			iRewardTime2 = getTime;	
		} else if (i == 3) {
			iRewardTime3 = getTime;
		} else if (i == 4) {
			iRewardTime4 = getTime;	
		} else if (i == 5) {
			iRewardTime5 = getTime;
		} else if (i == 6) {
			if (getTime == 0 && !_b_TypeSixTreasure) {
				_b_TypeSixTreasure = true;
				iRewardValue++;
			}
			if (getTime == -1 && _b_TypeSixTreasure) {
				iRewardValue--;
				_b_TypeSixTreasure = false;
			}
			iRewardTime6 = getTime;
		} else if (i == 7) {

		}
		
		// The gift buttons are shown on every call, whatever the type.
		m_GiftBtn[0].Show();
		m_GiftBtn[1].Show();
		
		// Caches the reward form for OnGiftClick, which does nothing until this has run. Type 0 is
		// a count, not a timer, so it is not forwarded as a unit.
		AllReward = ((main.g_DesktopGame as cGUIDesktop)).GetForm(typeof(cFormAllReward)) as cFormAllReward;
		if(getType != 0)
		AllReward.SetUnit(getType, getTime, getId);
		Debug.Log("==================MainTopToRewardFrom====================== \n " +
			"getType= " + getType +
			"getTime= " + getTime +
			"getId= " + getId);
		// A count of zero or less hides the badge panel and its text; any positive count shows
		// both.
		if(iRewardValue <= 0){
			m_TxtRewardValue.SetCaption(""+iRewardValue);
			this.m_PanelRewardValue.Hide();
			m_TxtRewardValue.Hide();
		}
		else
		{
			m_TxtRewardValue.SetCaption(""+iRewardValue);
			this.m_PanelRewardValue.Show();
			this.m_TxtRewardValue.Show();
		}

		// After a count change (type 0 or 6), the reward form gets a (0, 0, 0) unit and the bubble
		// form, if present, receives the new count.
		if(getType == 6 || getType == 0)
		{
			AllReward = ((main.g_DesktopGame as cGUIDesktop)).GetForm(typeof(cFormAllReward)) as cFormAllReward;
			AllReward.SetUnit( 0, 0, 0);
			
			cFormMainBubble form = main.g_DesktopGame.GetForm(typeof(cFormMainBubble)) as cFormMainBubble;
			if(form != null)  (form as cFormMainBubble).UpdateReward(iRewardValue);
		}
	}

	/// <summary>
	/// Called once per child widget. The ID string picks the field and handler; IDs not listed here
	/// are ignored. For array-backed IDs, m_iTag is used directly as the index, so tags must fit
	/// the array sizes (2, 3, 4 or 6). A second widget with the same ID and tag overwrites the
	/// first.
	/// </summary>
	public override  void OnNewComponent( cGUIBase obj)
	{
		string valueOf_ = obj.m_ID;
		if ((valueOf_ == "BtnStore")) {
			m_StoreBtn = obj as cGUIButton;
			m_StoreBtn .m_OnMouseClick= delegate { OnBtnStoreClick(); };
		} else if ((valueOf_ == "BtnVIP")) {
			m_VIPBtn = obj as cGUIButton;
			m_VIPBtn.m_OnMouseClick= delegate { OnBtnVIP(); };
		} else if ((valueOf_ == "BtnInvite")) {
			m_RecommendBtn = obj as cGUIButton;
			m_RecommendBtn.m_OnMouseClick= delegate { OnBtnInvite(); };
		} else if ((valueOf_ == "Btn91")) {
			m_Btn91 = obj as cGUIButton;
			m_Btn91.m_OnMouseClick= OnBtn91Click;
		} else if ((valueOf_ == "BtnSetting")) {
			m_SettingBtn = obj as cGUIButton;
			m_SettingBtn.m_OnMouseClick= delegate { OnBtnSetting(); };
		} else if ((valueOf_ == "pnlR")) {
			m_PanelRight = obj as cGUIPanel;
		} else if ((valueOf_ == "VIPBtn")) {
			m_BtnVIP = obj as cGUIButton;
			m_BtnVIP.m_OnMouseClick= OnVIPClick;
		} else if ((valueOf_ == "NameLabel")) {
			m_LabelName = obj as cGUILabel;
		} else if ((valueOf_ == "TestBtn")) {
			m_BtnTest = obj as cGUIButton;
			m_BtnTest.m_OnMouseClick= OnTestClick;
		} else if ((valueOf_ == "RewardValuePanel")) {
			m_PanelRewardValue = obj as cGUIPanel;
		} else if ((valueOf_ == "RewardValueTxt")) {
			m_TxtRewardValue = obj as cGUILabel;
		} else if ((valueOf_ == "board")) {
			m_PanBoard = obj as cGUIPanel;
			m_PanBoard.m_OnMouseClick= OnBoardClick;
		} else if ((valueOf_ == "IconSetting")) {
			m_IconSetting = obj as cGUIPanel;
			m_IconSetting.SetIgnoreMouse(true);
		} else if ((valueOf_ == "lv")) {
			m_LblLV = obj as cGUILabel;
			m_LblLV.SetIgnoreMouse(true);
		} else if ((valueOf_ == "width")) {
			m_PanWidth[(int)obj.m_iTag] = obj as cGUIPanel;
			m_PanWidth[(int)obj.m_iTag].SetIgnoreMouse(true);
		} else if ((valueOf_ == "height")) {
			m_PanHeight[(int)obj.m_iTag] = obj as cGUIPanel;
			m_PanHeight[(int)obj.m_iTag].SetIgnoreMouse(true);
		} else if ((valueOf_ == "restitle")) {
			m_LblResourceTitle[(int)obj.m_iTag] = obj as cGUILabel;
		} else if ((valueOf_ == "rescount")) {
			m_LblResource[(int)obj.m_iTag] = obj as cGUILabel;
		} else if ((valueOf_ == "act1")) {
			// The act panels are not stored; only their click handlers are attached.
			obj.m_OnMouseClick= ActionPanelClick1;
		} else if ((valueOf_ == "act2")) {
			obj.m_OnMouseClick= ActionPanelClick2;
		} else if ((valueOf_ == "token")) {
			m_LblToken = obj as cGUILabel;
			m_LblToken.m_OnMouseClick= LblTokenClick;
		} else if ((valueOf_ == "do")) {
			m_PanDoList[(int)obj.m_iTag] = obj as cGUIPanel;
		} else if ((valueOf_ == "domask")) {
			m_PanDoListMask[(int)obj.m_iTag] = obj as cGUIPanel;
		} else if ((valueOf_ == "free")) {
			m_PanFreeToken[(int)obj.m_iTag] = obj as cGUIPanel;
		} else if ((valueOf_ == "freemask")) {
			m_PanFreeTokenMask[(int)obj.m_iTag] = obj as cGUIPanel;
		} else if ((valueOf_ == "other")) {
			m_PanOther = obj as cGUIPanel;
			m_PanOther.SetIgnoreMouse(true);
		} else if ((valueOf_ == "mailbtn")) {
			m_MailBtn[(int)obj.m_iTag] = obj as cGUIPanel;
			// The handler receives the clicked panel as sender, so either mail button routes to
			// OnMailClick.
			obj.m_OnMouseClick=delegate(cGUIBase sender) { OnMailClick(sender as cGUIPanel); };
		} else if ((valueOf_ == "mailtxt")) {
			m_MailTxt = obj as cGUILabel;
		} else if ((valueOf_ == "mailpnl")) {
			m_MailPnl = obj as cGUIPanel;
		} else if ((valueOf_ == "giftbtn")) {
			m_GiftBtn[(int)obj.m_iTag] = obj as cGUIPanel;
			m_GiftBtn[(int)obj.m_iTag].m_OnMouseClick=OnGiftClick;
		} else if ((valueOf_ == "WarBtn")) {
			m_WarInfoBtn = obj as cGUIButton;
			m_WarInfoBtn.m_OnMouseClick= delegate(cGUIBase sender) { WarInfoClick(sender as cGUIButton); };
		} else if ((valueOf_ == "fastboss")) {
			m_BtnFastBoss = obj as cGUIButton;
			m_BtnFastBoss.m_OnMouseClick= delegate(cGUIBase sender) { FastBossClick(sender as cGUIButton); };
		} else if ((valueOf_ == "InfoBtn")) {
			m_InfoBtn[(int)obj.m_iTag] = obj as cGUIButton;
			m_InfoBtn[(int)obj.m_iTag].m_OnMouseClick=OnInfoBtnClick;
		} else if ((valueOf_ == "InfoLabel")) {
			m_InfoLabel[(int)obj.m_iTag] = obj as cGUILabel;
			m_InfoLabel[(int)obj.m_iTag].SetIgnoreMouse(true);
		} else if ((valueOf_ == "ChatBtn")) {
			m_ChatBtn = obj as cGUIButton;
			m_ChatBtn.m_OnMouseClick= OnChatBtnClick;	
		} else if ((valueOf_ == "TokenTimeLabel")) {
			m_TokenTimeLabel = obj as cGUILabel;
		} else if ((valueOf_ == "TokenTimePanel")) {
			m_TokenTimePanel = obj as cGUIPanel;
		} else if ((valueOf_ == "Bar")) {
			m_Bar[(int)obj.m_iTag] = obj as cGUIProgressBar;//bar not buttn		
		} else if ((valueOf_ == "ShowData")) {
			m_ShowData[(int)obj.m_iTag] = obj as cGUIPanel;	
			m_ShowData[(int)obj.m_iTag].m_OnMouseClick=OnShowDataClick;
		} else if ((valueOf_ == "FB")) {
			m_FBbtn = obj as cGUIButton;
			m_FBbtn.m_OnMouseClick= OnFBClick;
		} else if ((valueOf_ == "BtnShop")) {
			m_BtnShop = obj as cGUIButton;
			m_BtnShop.m_OnMouseClick= OnBtnShopClick;
		} else if ((valueOf_ == "BtnDrawCard")) {
			m_BtnDrawCard = obj as cGUIButton;
			m_BtnDrawCard.m_OnMouseClick= delegate(cGUIBase sender) { OnBtnDrawClick(sender as cGUIButton); };
		} 
	}
	/// <summary>
	/// Builds the shop button set in display order: VIP, then Emporium if ActiveCodeOn is 1, then
	/// Purchase and Store, then Promotion if PromotionCodeOn is 1. Clicks on the set come back
	/// through OnBtnSetClick.
	/// </summary>
	public virtual void OnBtnShopClick(cGUIBase obj)
	{
		cFormBtnSet form = main.g_DesktopGame.GetForm(typeof(cFormBtnSet)) as cFormBtnSet;
		if (form != null) {
			form.ResetBtnArray();
			form.AddBtn(eBtnSet.eBtnVIP);
			
			int iBtnEmporium =  main.g_StringTable.GetInt("ActiveCodeOn", "value");
			if (iBtnEmporium == 1)
				form.AddBtn(eBtnSet.eBtnEmporium);
			
			form.AddBtn(eBtnSet.eBtnPurchase);
			form.AddBtn(eBtnSet.eBtnStore);
			int iBtnPromotion =  main.g_StringTable.GetInt("PromotionCodeOn", "value");
			if (iBtnPromotion == 1)
				form.AddBtn(eBtnSet.eBtnPromotion);
			
			form.m_BtnClickFunction = OnBtnSetClick;
			form.ShowToFront();
		}
	}
	/// <summary>
	/// Only Purchase and Promotion are handled here; every other button value returns without
	/// action.
	/// </summary>
	public virtual void OnBtnSetClick(eBtnSet eIndex)
	{
		
		if (eIndex == eBtnSet.eBtnPurchase) {
			main.g_PlayerProp.CashFlowControl();
			return ;
		}
		else if(eIndex == eBtnSet.eBtnPromotion){
			// The promotion link is filled by replacing three placeholders: the login form's first
			// edit box text, the selected hero's server name and the player name. If the hero or
			// login form is missing, it returns before opening anything.
			cformWebView form = main.g_DesktopGame.GetForm(typeof(cformWebView)) as cformWebView;
			if (form != null){
				string url= "http://promo.example/promote/index.html?userid=<USERID>&serverCode=<SERVERCODE>&roleid=<ROLEID>";
				cFormSelectHero   form_selectHero = main.g_DesktopGame.GetForm(typeof(cFormSelectHero)) as cFormSelectHero;
				if(form_selectHero == null) return;
				cFormLogin   form_login = main.g_DesktopGame.GetForm(typeof(cFormLogin)) as cFormLogin;
				if(form_login == null) return;
				url = url.Replace("<USERID>", form_login.edit[0].GetText());
				url = url.Replace("<SERVERCODE>", form_selectHero.m_SelCharData.m_ServerName);
				url = url.Replace("<ROLEID>", main.g_PlayerProp.PlayerName);
				
				cformWebView form2 = main.g_DesktopGame.GetForm(typeof(cformWebView)) as cformWebView;
				if (form2 != null){
					form2.SetUrl(url);
					form2.ShowToFront();
				}
			}
		}
	}
	/// <summary>
	/// Passes the account name, server name and player name to the platform object's friend-wall
	/// call. It stops if either form is missing, and skips the call when the platform object tests
	/// false.
	/// </summary>
	public virtual void OnFBClick(cGUIBase obj)
	{
		string url= "https://social.example/pages/game-page";
		cFormLogin form = main.g_DesktopGame.GetForm(typeof(cFormLogin)) as cFormLogin;
		if (form == null) return;

		cFormSelectHero form2 = main.g_DesktopGame.GetForm(typeof(cFormSelectHero)) as cFormSelectHero;
		if (form2 == null) return;

		string id = form.edit[0].GetText(); //account name
		string server = form2.m_SelCharData.m_ServerName; //server name
		string name = main.g_PlayerProp.PlayerName;
		if(main.g_ralvilorPlatform){
			main.g_ralvilorPlatform.OpenFBFriendWall(id, name, server);
		}
		
	}
	/// <summary>
	/// Writes the given time into info label 3 as 24-hour HH:mm:ss, with no zone adjustment applied
	/// to it.
	/// </summary>
	public virtual void UpdateServerTime(DateTime iServerTime)
	{
		int iGMTRegion = main.g_StringTable.GetInt("GMTRegion", "value");
		m_InfoLabel[3].SetCaption( iServerTime.ToString("HH:mm:ss"));
	}
	/// <summary>
	/// Builds a tooltip for resource panel tag 0 (crystal), 1 (magic) or 2 (troop). The message key
	/// is maintop_003 followed by the tag, so tag 2 reads maintop_0032. &lt;VALUE&gt; becomes a
	/// color tag, the value and a closing color tag; the color depends on whether the value is
	/// below its maximum. &lt;MAX&gt; becomes the maximum. Example: crystal 40 of 100 takes the
	/// first color, and 100 of 100 takes the second.
	/// </summary>
	public virtual void OnShowDataClick(cGUIBase obj)
	{
		cFormMultiCastleInfo form = main.g_DesktopGame.GetForm(typeof(cFormMultiCastleInfo)) as cFormMultiCastleInfo;	
		string msg = main.g_StringTable.GetMessage("maintop_003" + obj.m_iTag);
		string clr = null;
		switch (obj.m_iTag) {
			case 0:
				clr = ((main.g_PlayerProp.iResCrystal < main.g_PlayerProp.iResCrystalMax) ? "<color:90701011>" : "<color:90701005>");
				msg = msg.Replace("<VALUE>", (clr + main.g_PlayerProp.iResCrystal) + "<color:90701001>");
				msg = msg.Replace("<MAX>", Convert.ToString(main.g_PlayerProp.iResCrystalMax));
				break;
			case 1:
				clr = ((main.g_PlayerProp.iResMagic < main.g_PlayerProp.iResMagicMax) ? "<color:90701011>" : "<color:90701005>");
				msg = msg.Replace("<VALUE>", (clr + main.g_PlayerProp.iResMagic) + "<color:90701001>");
				msg = msg.Replace("<MAX>", Convert.ToString(main.g_PlayerProp.iResMagicMax));
				break;
			case 2:
				clr = ((main.g_PlayerProp.iResTroop < main.g_PlayerProp.iResTroopMax) ? "<color:90701011>" : "<color:90701005>");
				msg = msg.Replace("<VALUE>", (clr + main.g_PlayerProp.iResTroop) + "<color:90701001>");
				msg = msg.Replace("<MAX>", Convert.ToString(main.g_PlayerProp.iResTroopMax));
				break;
		}
		if (form != null) {
			form.ShowData(msg, 0);
		}
	}
	/// <summary>
	/// Acts only when one of the listed platform flags is set and g_Brirovo tests true.
	/// </summary>
	public virtual void OnBtn91Click(cGUIBase obj)
	{
		if (main.__define_uc__ || main.__define_lenovo__ || main.__define_yyh__|| main.__define_duoku__|| main.__define_pp__)
			if(main.g_Brirovo)
		main.g_Brirovo.BtnClick();
	}
	 
	/// <summary>
	/// Tag 1 opens the do list and tag 2 sends a token purchase command; tags 0 and 3 do nothing.
	/// </summary>
	public virtual void OnInfoBtnClick(cGUIBase obj)
	{
		 switch (obj.m_iTag) {
			case 1:
				cFormDoList form = main.g_DesktopGame.GetForm(typeof(cFormDoList)) as cFormDoList;
				if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(null, form)) {
					return ;
				}
				form.ShowDoList();
				break;
			case 2:
				TcpSocket.MudServerMgr.SInput.SendData("buy_token 1");
				break;
			case 3:
				break;
		}
	}
	public virtual void OnBtnStoreClick()
	{
		 main.g_PlayerProp.CashFlowControl();
	}
	public virtual void OnBtnVIP()
	{
		 cFormVIP form = main.g_DesktopGame.GetForm(typeof(cFormVIP)) as cFormVIP ;
		 if(form != null)  form.ShowToFront();
	}
	/// <summary>
	/// Resetting m_fTimeUpdateAuto delays the automatic board resize by a full s_UpdateAutoChange
	/// period.
	/// </summary>
	public virtual void OnBtnInvite()
	{		m_fTimeUpdateAuto = 0;
		Debug.Log("OnBtnEmporium");
		cFormEmporium form = main.g_DesktopGame.GetForm(typeof(cFormEmporium)) as cFormEmporium ;
		if(form != null)form.ShowToFront();
	}
	public virtual void OnBtnSetting()
	{
		m_fTimeUpdateAuto = 0;
		cFormGameSettings tForm = main.g_DesktopGame.GetForm(typeof(cFormGameSettings)) as cFormGameSettings ;
		if(tForm != null)tForm.ShowToFront();
	}
	public virtual void OnVIPClick(cGUIBase obj)
	{
		 cFormAccountSetting   form = main.g_DesktopGame.GetForm(typeof(cFormAccountSetting)) as cFormAccountSetting ;
		 if(form != null)  form.ShowToFront();
	}
	public virtual void OnTestClick(cGUIBase obj)
	{
		 cFormTestfrom form = main.g_DesktopGame.GetForm(typeof(cFormTestfrom)) as cFormTestfrom ;
		 form.ShowToFront();
	}
	
	/// <summary>
	/// AllReward is only set by getGiftServerData, so before any reward data arrives this click
	/// does nothing. Otherwise it shows the form and asks the server for reward info.
	/// </summary>
	public virtual void OnGiftClick(cGUIBase obj)
	{
		if(AllReward != null)  {
			AllReward.ShowToFront();
			TcpSocket.MudServerMgr.SInput.SendData("special_reward get_reward_info");
		}
	}

	/// <summary>
	/// The resource war form is brought to front only when its m_bUse is true.
	/// </summary>
	public virtual void ShowOtherPanel()
	{
		bool canShow = true;
		m_PanOther.SetVisible(true);
		
		cFormResourceWar form = main.g_DesktopGame.GetForm(typeof(cFormResourceWar)) as cFormResourceWar ;
		if(form!= null && form.m_bUse == canShow)form.ShowToFront();
	}
	public virtual void HideOtherPanel()
	{
		m_PanOther.SetVisible(false);
	}
	/// <summary>
	/// In QA builds the click also toggles the chat form. Clicks during an animation are ignored. A
	/// board at exactly the index 0 width starts moving toward index 1; any other width starts
	/// moving toward index 0 and hides the setting icon. Exact float equality holds at rest because
	/// OnPaint snaps to the target size.
	/// </summary>
	public virtual void OnBoardClick(cGUIBase obj)
	{	
		if(main.__define_qa__){
			cGUIForm cf = main.g_DesktopGame.GetForm(typeof(cFormChat));
			if(cf != null){
				if(cf.IsVisible() == false){
					cf.Show();
				}  else 
				{
					cf.Hide();
				}
			}
		}
		
		if(iDockState!=0)return ;
		if(m_PanBoard.m_Rect.width == m_PanWidth[0].m_Rect.width)
		{
			iDockState=1;
			m_fTimeUpdateAuto=0;
		}
		else
		{
			iDockState=-1;
			m_fTimeUpdateAuto = 0;
			m_IconSetting.Hide();
		}

	}
	/// <summary>
	/// Picks the bar icon by fill ratio: below 0.8, 0.8 up to just under 1, and 1 or more each use
	/// a different texture. Example: 0.85 takes the second.
	/// </summary>
	public virtual void ChangeProgressStype(int index,float fValue)
	{
		if(fValue>= 0.8f)
		{
		if(fValue>=1)
			m_Bar[index].SetBarIcon("Assets/Resources/Interface/Texture/Add_Btn018.tga");
		else
			m_Bar[index].SetBarIcon("Assets/Resources/Interface/Texture/Add_Btn017.tga");
			return ;
		}
		m_Bar[index].SetBarIcon("Assets/Resources/Interface/Texture/Add_Btn016.tga");
	}
	/// <summary>
	/// Does nothing while g_PlayerProp is null. Magic is shown from level 11 and troop from level
	/// 14. Below those levels the label is blank, its tooltip panel ignores the mouse, and its bar
	/// is left untouched.
	/// </summary>
	public virtual void UpdateResource()
	{		
		if(main.g_PlayerProp!=null)
		{
			m_VIPBtn.SetCaption(main.g_StringTable.GetMessage("UIMainTop_001") + main.g_PlayerProp.iVIPLevel);
			m_LabelName.SetCaption(main.g_PlayerProp.PlayerName);
			m_LblResource[0].SetCaption((main.g_PlayerProp.iResGold).ToString());
			m_LblResource[1].SetCaption((main.g_PlayerProp.iResCrystal).ToString());
			{
				// The ratio drives both the icon and the fill. Example: 300 of 600 gives 0.5, a
				// half bar with the lowest-tier icon.
				float fValue=(float)(main.g_PlayerProp.iResCrystal);
				float fMax=(float)(main.g_PlayerProp.iResCrystalMax);
				ChangeProgressStype(0,fValue/fMax);
				m_Bar[0].SetPercent(fValue/fMax);
			}
			if(main.g_PlayerProp.iLevel < 11) 
			{
				m_ShowData[1].SetIgnoreMouse(true);
				m_LblResource[2].SetCaption(string.Empty);
			} 
			else 
			{
				m_ShowData[1].SetIgnoreMouse(false);
				m_LblResource[2].SetCaption((main.g_PlayerProp.iResMagic).ToString());
				{
					float fValue=(float)(main.g_PlayerProp.iResMagic);
					float fMax=(float)(main.g_PlayerProp.iResMagicMax);
					ChangeProgressStype(1,fValue/fMax);
					m_Bar[1].SetPercent(fValue/fMax);
				}
			}
			m_LblResource[3].SetCaption((main.g_PlayerProp.iResRep).ToString());
			m_LblResource[4].SetCaption((main.g_PlayerProp.iResSoul).ToString());
			if(main.g_PlayerProp.iLevel < 14) 
			{
				m_ShowData[2].SetIgnoreMouse(true);
				m_LblResource[5].SetCaption(string.Empty);
			} else {
				m_ShowData[2].SetIgnoreMouse(false);
				m_LblResource[5].SetCaption((main.g_PlayerProp.iResTroop).ToString());
				{
					float fValue=(float)(main.g_PlayerProp.iResTroop);
					float fMax=(float)(main.g_PlayerProp.iResTroopMax);
					ChangeProgressStype(2,fValue/fMax);
					m_Bar[2].SetPercent(fValue/fMax);
				}
			}
			m_LblLV.SetCaption(main.g_StringTable.GetMessage("heroinfo_0000")+main.g_PlayerProp.iLevel);

			// Shows the token count as current/maximum, for example 7/10.
			m_InfoLabel[2].SetCaption((main.g_PlayerProp.iToken)+"/"+m_iTokenMax);
			// Cooldown 9 picks the label color by whether its time has run out, and its time
			// string becomes the caption.
			if(main.g_PlayerProp.GetCD(9).iTime <= 0)
			{
				m_InfoLabel[0].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
			}
			else
			{
				m_InfoLabel[0].SetTextColor(cGUIDesktop.g_GUIColor["90701005"]);
			}
			m_InfoLabel[0].SetCaption(main.g_PlayerProp.GetCD(9).GetCDTimeString());
			// GetCD with temp fills temp with the entry. Each icon below is shown only when the
			// entry's flag is FLAG_OK and temp.iCount is above zero.
			cPlayerProp.cCDown temp=new cPlayerProp.cCDown();
			if(main.g_PlayerProp.bBuildingIcon)
			{
				if(main.g_PlayerProp.GetCD(10,temp))//Kill Boss?
				{
					if(main.g_PlayerProp.GetCD(10).iFlag==cPlayerProp.cCDown.FLAG_OK && temp.iCount>0)
						main.g_CityManager.m_pTerSetMain.ShowDoIcon(0);
					else
						main.g_CityManager.m_pTerSetMain.HideDoIcon(0);
				}
				if(main.g_PlayerProp.GetCD(19,temp))//ABattle?
				{
					if(main.g_PlayerProp.GetCD(19).iFlag==cPlayerProp.cCDown.FLAG_OK && temp.iCount>0)
						main.g_CityManager.m_pTerSetMain.ShowDoIcon(9);
					else
						main.g_CityManager.m_pTerSetMain.HideDoIcon(9);
				}
				if(main.g_PlayerProp.GetCD(24,temp))//MD?
				{
					if(main.g_PlayerProp.GetCD(24).iFlag==cPlayerProp.cCDown.FLAG_OK && temp.iCount>0)
						main.g_CityManager.m_pTerSetMain.ShowDoIcon(13);
					else
						main.g_CityManager.m_pTerSetMain.HideDoIcon(13);
				}
				// Level-gated icons are shown when uses remain, the player has reached the icon's
				// level, and that level is above 0. An icon level of 0 keeps the icon hidden.
				int iLv=main.g_CityManager.m_pTerSetMain.GetIconLevel(1);
				if(main.g_PlayerProp.iMythTimes>0 && main.g_PlayerProp.iLevel>=main.g_CityManager.m_pTerSetMain.GetIconLevel(1) && 0<main.g_CityManager.m_pTerSetMain.GetIconLevel(1))//Myth
					main.g_CityManager.m_pTerSetMain.ShowDoIcon(1);
				else
					main.g_CityManager.m_pTerSetMain.HideDoIcon(1);
				if(main.g_PlayerProp.ibanquetTimes>0 && main.g_PlayerProp.iLevel>=main.g_CityManager.m_pTerSetMain.GetIconLevel(2) && 0<main.g_CityManager.m_pTerSetMain.GetIconLevel(2))
					main.g_CityManager.m_pTerSetMain.ShowDoIcon(2);
				else
					main.g_CityManager.m_pTerSetMain.HideDoIcon(2);
				if(main.g_PlayerProp.GetCD(13,temp))//Love Boss?
				{
					if(main.g_PlayerProp.GetCD(13).iFlag==cPlayerProp.cCDown.FLAG_OK && temp.iCount>0)
						main.g_CityManager.m_pTerSetMain.ShowDoIcon(7);
					else
						main.g_CityManager.m_pTerSetMain.HideDoIcon(7);
				}
				// The expedition icon is shown while fewer heroes are out than there are slots,
				// under the same level gate.
				if(main.g_PlayerProp.m_iHeroExpeditionCount < main.g_PlayerProp.m_HeroExpeditionSlot && main.g_PlayerProp.iLevel >= main.g_CityManager.m_pTerSetMain.GetIconLevel(14) && 0<main.g_CityManager.m_pTerSetMain.GetIconLevel(14))//Expedition
					main.g_CityManager.m_pTerSetMain.ShowDoIcon(14);
				else
					main.g_CityManager.m_pTerSetMain.HideDoIcon(14);
			}
			// Tallies cooldown slots 0 to 7: FLAG_OK and FLAG_EXPIRED count toward the total, and
			// FLAG_OK also counts as ready. Example: 3 OK, 2 expired and 3 other gives 3/5.
			int iCDSec=0;
			int iCDSecMax=0;
			for(int i=0;i<8;++i)
			{
				if(main.g_PlayerProp.GetCD(i).iFlag==cPlayerProp.cCDown.FLAG_EXPIRED || main.g_PlayerProp.GetCD(i).iFlag==cPlayerProp.cCDown.FLAG_OK)
					iCDSecMax+=1;
				if(main.g_PlayerProp.GetCD(i).iFlag==cPlayerProp.cCDown.FLAG_OK)
					iCDSec+=1;
			}
			m_InfoLabel[1].SetCaption(iCDSec.ToString()+"/"+iCDSecMax.ToString());
		}
	}
	/// <summary>
	/// Needs the widgets bound by OnNewComponent. The board starts at the index 1 sizes with the
	/// setting icon shown, and reward times start at -1. The SDK button stays visible only under
	/// four of the platform-flag branches, each with its own icon; the other branches hide it.
	/// </summary>
	public override void OnReady()
	{
		OnLanguage();
		SetIgnoreMouse(true);
		m_PanBoard.m_Rect.width = m_PanWidth[1].m_Rect.width;
		m_PanBoard.m_Rect.height = m_PanHeight[1].m_Rect.height;
		m_IconSetting.Show();
		iRewardTime1 = -1;
		iRewardTime2 = -1;
		iRewardTime3 = -1;
		iRewardTime4 = -1;
		iRewardTime5 = -1;
		iRewardTime6 = -1;
		m_BtnVIP.Hide();
		iRewardValue = 0;
		m_LockCheckProduct = false;
		m_PanelRight.SetIgnoreMouse(true);
		m_Btn91.Show();
		if (main.__define_91__) {
			m_Btn91.Hide();
		} else if (main.__define_360__) {
			m_Btn91.SetIcon("Assets/Resources/Interface/Texture/Sdkicon01_360.tga");
			m_Btn91.SetHoverIcon("Assets/Resources/Interface/Texture/Sdkicon01_360.tga");
			m_Btn91.Hide();
		} else if (main.__define_uc__) {
			m_Btn91.SetIcon("Assets/Resources/Interface/Texture/Sdkicon01_uc.tga");
			m_Btn91.SetHoverIcon("Assets/Resources/Interface/Texture/Sdkicon01_uc.tga");
			m_Btn91.Hide();
		} else if (main.__define_yyh__) {
			m_Btn91.SetIcon("Assets/Resources/Interface/Texture/Sdkicon01_yyh.tga");
			m_Btn91.SetHoverIcon("Assets/Resources/Interface/Texture/Sdkicon01_yyh.tga");
		} else if (main.__define_lenovo__) {
			m_Btn91.SetIcon("Assets/Resources/Interface/Texture/Sdkicon01_lenovo.tga");
			m_Btn91.SetHoverIcon("Assets/Resources/Interface/Texture/Sdkicon01_lenovo.tga");
		} else if (main.__define_duoku__) {
			m_Btn91.SetIcon("Assets/Resources/Interface/Texture/Sdkicon01_duoku.tga");
			m_Btn91.SetHoverIcon("Assets/Resources/Interface/Texture/Sdkicon01_duoku.tga");
		} else if (main.__define_pp__) {
			m_Btn91.SetIcon("Assets/Resources/Interface/Texture/Sdkicon01_pp.tga");
			m_Btn91.SetHoverIcon("Assets/Resources/Interface/Texture/Sdkicon01_pp.tga");
		} else {
			m_Btn91.Hide();
		}
		m_RecommendBtn.Hide();
		// The FB button is shown only when the string table value FaceBookOpen is above 0.
		int iFaceBookOpen = main.g_StringTable.GetInt("FaceBookOpen", "value");
		if (iFaceBookOpen > 0) {
			m_FBbtn.SetIcon("Assets/Resources/Interface/Texture/FB.tga");
			m_FBbtn.SetHoverIcon("Assets/Resources/Interface/Texture/FB_OVER.tga");
			m_FBbtn.Show();
		} else {
			m_FBbtn.Hide();
		}
	}
	/// <summary>
	/// Form lookups here use the Boo runtime equality test for the null check; the form is shown
	/// only when the lookup finds it.
	/// </summary>
	public virtual void ActionPanelClick1(cGUIBase obj)
	{
		cFormDoList form = main.g_DesktopGame.GetForm(typeof(cFormDoList)) as cFormDoList;
		if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(null, form)) {
			form.ShowFreeToken();
		}
	}
	public virtual void ActionPanelClick2(cGUIBase obj)
	{
		cFormDoList form = main.g_DesktopGame.GetForm(typeof(cFormDoList)) as cFormDoList;
		if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(null, form)) {
			form.ShowDoList();
		}
	}
	/// <summary>
	/// Resets the level and all six resource labels to the default text color. OnReady calls this
	/// first.
	/// </summary>
	public override void OnLanguage()
	{
		m_LblLV.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		for (int i = 0; i < 6; ++i)
			m_LblResource[i].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
	}
	/// <summary>
	/// Refreshes captions and resets every resource label's alpha. A hero counts as on expedition
	/// when its expedition type is above -1 and time remains; that count is stored in
	/// m_iHeroExpeditionCount for the expedition icon.
	/// </summary>
	public override void OnShow()
	{
		m_StoreBtn.SetCaption(main.g_StringTable.GetMessage("maintop_0020"));
		UpdateResource();
		m_LblResource[0].m_fAlpha = 1;
		m_LblResource[1].m_fAlpha = 1;
		m_LblResource[2].m_fAlpha = 1;
		m_LblResource[3].m_fAlpha = 1;
		m_LblResource[4].m_fAlpha = 1;
		m_LblResource[5].m_fAlpha = 1;
		int iExpeditionCount = 0;
		for (int i = 0; i < main.g_PlayerProp.m_Hero.Count; ++i)
		{
			if (main.g_PlayerProp.m_Hero[i].m_iExpeditionType > -1 && main.g_PlayerProp.m_Hero[i].m_iExpeditionRemainTime > 0)
				iExpeditionCount++;
		}
		main.g_PlayerProp.m_iHeroExpeditionCount = iExpeditionCount;
		m_iTokenMax = main.g_StringTable.GetInt("TokenMax", "value");
		main.g_PlayerProp.ShowBubblePanel();
		// Repeated on every show until OnPaint sets IsReNewConnectServerGoogleIAB.
		if (main.__define_IAP__ && !IsReNewConnectServerGoogleIAB)
			TcpSocket.MudServerMgr.SIAP_check.SendData("4", "2", "null", "null", "null", "null");
		if (_ShowBoard) {
			_ShowBoard = false;
			cFormDailyBoard board = main.g_DesktopGame.GetForm(typeof(cFormDailyBoard)) as cFormDailyBoard;
			if (board != null) board.GetStringToShow();
		}
		// The SDK floating-button call runs once, on the first show, and only for the listed
		// flags.
		if (_ShowSuspendedBtn) {
			if (main.__define_uc__ || main.__define_360__ || main.__define_91__) {
				if (main.g_Brirovo) {
					main.g_Brirovo.BtnClick();
					main.g_Brirovo.m_CanOnResume = true;
				}
			}
			_ShowSuspendedBtn = false;
		}
	}
	public virtual void CheckProduct(MudDataMixedArray ary)
	{
	}
	public virtual void ShowBtn()
	{
		m_PanelRight.SetVisible(true);
	}
	public virtual void HideBtn()
	{
		m_PanelRight.SetVisible(false);
	}
	/// <summary>
	/// The war info button appears from level 25 and fast boss from level 21. Example: level 22
	/// shows fast boss only.
	/// </summary>
	public virtual void CheckLv(int iLv)
	{
		if (iLv >= 25)
			m_WarInfoBtn.SetVisible(true);
		else
			m_WarInfoBtn.SetVisible(false);
		if (iLv >= 21)
			m_BtnFastBoss.SetVisible(true);
		else
			m_BtnFastBoss.SetVisible(false);
	}
	/// <summary>
	/// Per-frame logic, skipped entirely while the form is hidden. The billing block first sends a
	/// one-time support notice. After a successful inventory read, it either consumes each owned
	/// purchase by product ID and reloads the store once, or, when none are owned, shows the store
	/// and VIP buttons and sets the renew flag.
	/// </summary>
	public override void OnPaint()
	{
		if (!m_bVisible) return;
		base.OnPaint();
		float fGUIAlpha = GUI.color.a;
		if (main.__define_IAP__) {
			if (main.g_AndroidIAB.GetIsSupport() && IsSupportAgain) {
				IsSupportAgain = false;
				TcpSocket.MudServerMgr.SIAP_check.SendData("6", "null", "null", "null", "null", "null");
			}
			if (main.g_AndroidIAB.GetIsIventorySuccess()) {
				if (main.g_AndroidIAB.GetList_OwnPurchaseCount() != 0 && IsIventoryAgain) {
					for (int i = 0; i < main.g_AndroidIAB.GetList_OwnPurchaseCount(); ++i)
						main.g_AndroidIAB.ConsumeItem(main.g_AndroidIAB.Getlist_OwnPurchaseProductId(i));
					cFormStoreAndroid storeForm = main.g_DesktopGame.GetForm(typeof(cFormStoreAndroid)) as cFormStoreAndroid;
					storeForm.init_inventory((MudDataMixedArray)null, 10);
					IsIventoryAgain = false;
				} else if (main.g_AndroidIAB.GetList_OwnPurchaseCount() == 0) {
					m_StoreBtn.Show();
					IsReNewConnectServerGoogleIAB = true;
					cFormVIP vipForm = main.g_DesktopGame.GetForm(typeof(cFormVIP)) as cFormVIP;
					vipForm.VIPBtnShow();
				}
			}
		}
		// Counts down to the next :00 or :30 mark of server time, taken as iServerRealTime plus
		// seconds since startup. Example: 1000 s into the hour leaves 800 s, shown as 13:20; 2000
		// s in leaves 1600 s, shown as 26:40. It is shown only while tokens are below the maximum.
		if (main.g_PlayerProp.iToken < m_iTokenMax && IsVisible()) {
			int iNow = (int)Time.realtimeSinceStartup;
			int iServerNow = main.g_PlayerProp.iServerRealTime + iNow;
			int iHourSec = iServerNow % 3600;
			int iRemain = (iHourSec <= 1800) ? 1800 - iHourSec : 3600 - iHourSec;
			string strFormat = "{0:00}";
			int iMin = iRemain / 60;
			int iSec = iRemain - iMin * 60;
			m_TokenTimeLabel.SetCaption(string.Format(strFormat, iMin) + ":" + string.Format(strFormat, iSec));
			m_TokenTimePanel.Show();
		} else {
			m_TokenTimePanel.Hide();
		}
		if (IsVisible()) {
			m_fTimeUpdate += Time.deltaTime / Time.timeScale;
			if (!(m_fTimeUpdate <= s_UpdateTime)) {
				UpdateResource();
				m_fTimeUpdate = 0;
			}
			// Reopens the consume gate once the update timer passes the inventory interval and
			// purchases are still owned.
			if (main.__define_IAP__ && !(m_fTimeUpdate <= s_UpdateinventoyTime) && main.g_AndroidIAB.GetList_OwnPurchaseCount() != 0)
				IsIventoryAgain = true;
		}
		// The mail badge shows the unread count, or N when it is above 9, and is hidden while the
		// mail form is open.
		if (main.g_PlayerProp.m_iHasNewMail != 0 && !main.g_PlayerProp.m_bMailOpen) {
			int iNewMail = main.g_PlayerProp.m_iHasNewMail;
			m_MailPnl.SetVisible(true);
			if (iNewMail > 9)
				m_MailTxt.SetCaption("N");
			else
				m_MailTxt.SetCaption(iNewMail.ToString());
		} else {
			m_MailPnl.SetVisible(false);
		}
		// Each fAlphaRes field holds the time a highlight started; 0 means none is active. For 3
		// seconds the label uses the highlight color and the shared m_fAlpha. After that the color
		// resets to the default, alpha returns to 1 and the timestamp is cleared.
		if (main.g_PlayerProp.fAlphaResGold != 0) {
			float fElapsed = Time.realtimeSinceStartup - main.g_PlayerProp.fAlphaResGold;
			if (fElapsed >= 3) {
				main.g_PlayerProp.fAlphaResGold = 0;
				main.g_PlayerProp.colorResGold = cGUIDesktop.g_GUIColor["90701001"];
				m_LblResource[0].m_GUIStyle.normal.textColor = main.g_PlayerProp.colorResGold;
				m_LblResource[0].m_fAlpha = 1;
			} else {
				m_LblResource[0].m_GUIStyle.normal.textColor = main.g_PlayerProp.colorResGold;
				m_LblResource[0].m_fAlpha = main.g_PlayerProp.m_fAlpha;
			}
		}
		if (main.g_PlayerProp.fAlphaResCrystal != 0) {
			if (Time.realtimeSinceStartup - main.g_PlayerProp.fAlphaResCrystal >= 3) {
				main.g_PlayerProp.fAlphaResCrystal = 0;
				main.g_PlayerProp.colorResCrystal = cGUIDesktop.g_GUIColor["90701001"];
				m_LblResource[1].m_GUIStyle.normal.textColor = main.g_PlayerProp.colorResCrystal;
				m_LblResource[1].m_fAlpha = 1;
			} else {
				m_LblResource[1].m_GUIStyle.normal.textColor = main.g_PlayerProp.colorResCrystal;
				m_LblResource[1].m_fAlpha = main.g_PlayerProp.m_fAlpha;
			}
		}
		if (main.g_PlayerProp.fAlphaResMagic != 0) {
			if (Time.realtimeSinceStartup - main.g_PlayerProp.fAlphaResMagic >= 3) {
				main.g_PlayerProp.fAlphaResMagic = 0;
				main.g_PlayerProp.colorResMagic = cGUIDesktop.g_GUIColor["90701001"];
				m_LblResource[2].m_GUIStyle.normal.textColor = main.g_PlayerProp.colorResMagic;
				m_LblResource[2].m_fAlpha = 1;
			} else {
				m_LblResource[2].m_GUIStyle.normal.textColor = main.g_PlayerProp.colorResMagic;
				m_LblResource[2].m_fAlpha = main.g_PlayerProp.m_fAlpha;
			}
		}
		if (main.g_PlayerProp.fAlphaResRep != 0) {
			if (Time.realtimeSinceStartup - main.g_PlayerProp.fAlphaResRep >= 3) {
				main.g_PlayerProp.fAlphaResRep = 0;
				main.g_PlayerProp.colorResRep = cGUIDesktop.g_GUIColor["90701001"];
				m_LblResource[3].m_GUIStyle.normal.textColor = main.g_PlayerProp.colorResRep;
				m_LblResource[3].m_fAlpha = 1;
			} else {
				m_LblResource[3].m_GUIStyle.normal.textColor = main.g_PlayerProp.colorResRep;
				m_LblResource[3].m_fAlpha = main.g_PlayerProp.m_fAlpha;
			}
		}
		if (main.g_PlayerProp.fAlphaResSoul != 0) {
			if (Time.realtimeSinceStartup - main.g_PlayerProp.fAlphaResSoul >= 3) {
				main.g_PlayerProp.fAlphaResSoul = 0;
				main.g_PlayerProp.colorResSoul = cGUIDesktop.g_GUIColor["90701001"];
				m_LblResource[4].m_GUIStyle.normal.textColor = main.g_PlayerProp.colorResSoul;
				m_LblResource[4].m_fAlpha = 1;
			} else {
				m_LblResource[4].m_GUIStyle.normal.textColor = main.g_PlayerProp.colorResSoul;
				m_LblResource[4].m_fAlpha = main.g_PlayerProp.m_fAlpha;
			}
		}
		if (main.g_PlayerProp.fAlphaResTroop != 0) {
			if (Time.realtimeSinceStartup - main.g_PlayerProp.fAlphaResTroop >= 3) {
				main.g_PlayerProp.fAlphaResTroop = 0;
				main.g_PlayerProp.colorResTroop = cGUIDesktop.g_GUIColor["90701001"];
				m_LblResource[5].m_GUIStyle.normal.textColor = main.g_PlayerProp.colorResTroop;
				m_LblResource[5].m_fAlpha = 1;
			} else {
				m_LblResource[5].m_GUIStyle.normal.textColor = main.g_PlayerProp.colorResTroop;
				m_LblResource[5].m_fAlpha = main.g_PlayerProp.m_fAlpha;
			}
		}
		// Each frame the width moves 1/20 of its remaining distance. The height step is divided by
		// 20 times the target's width-to-height ratio. Example: width 400 toward 200 steps by -10
		// to 390. When the width is within 20 units of its target, both sizes snap to the target
		// and the state returns to 0; arriving at the index 1 size also shows the setting icon.
		if (iDockState != 0) {
			float fTargetWidth = m_PanWidth[1].m_Rect.width;
			float fTargetHeight = m_PanHeight[1].m_Rect.height;
			if (iDockState == -1) {
				fTargetWidth = m_PanWidth[0].m_Rect.width;
				fTargetHeight = m_PanHeight[0].m_Rect.height;
			}
			float fRatio = fTargetWidth / fTargetHeight;
			float fWidth = m_PanBoard.m_Rect.width;
			float fHeight = m_PanBoard.m_Rect.height;
			float fStepWidth = (fTargetWidth - fWidth) / 20;
			float fStepHeight = (fTargetHeight - fHeight) / (20 * fRatio);
			m_PanBoard.m_Rect.width = fWidth + fStepWidth;
			m_PanBoard.m_Rect.height = fHeight + fStepHeight;
			if (!(Mathf.Abs(fTargetWidth - m_PanBoard.m_Rect.width) > 20)) {
				m_PanBoard.m_Rect.width = fTargetWidth;
				m_PanBoard.m_Rect.height = fTargetHeight;
				if (iDockState == 1) m_IconSetting.Show();
				iDockState = 0;
			}
		}
		// Unlike the update timer, this runs whenever the form is painted. Each time it passes
		// s_UpdateAutoChange, a board resting at the index 0 width starts moving back to index 1.
		m_fTimeUpdateAuto += Time.deltaTime / Time.timeScale;
		if (!(m_fTimeUpdateAuto <= s_UpdateAutoChange)) {
			if (m_PanBoard.m_Rect.width == m_PanWidth[0].m_Rect.width) iDockState = 1;
			m_fTimeUpdateAuto = 0;
		}
	}
	/// <summary>
	/// Opens the common form on its board tab.
	/// </summary>
	public virtual void OnMailClick(cGUIPanel obj)
	{
		cGUIForm form = main.g_DesktopGame.GetForm(typeof(cFormCommon));
		if (form != null) (form as cFormCommon).ShowTab(eFormCommonTab.eTabBoard);
	}
	/// <summary>
	/// Spend flag 4 skips the confirmation and buys straight away. Otherwise a spend dialog is
	/// shown, and OnResultBuyAction receives the choice.
	/// </summary>
	public virtual void LblTokenClick(cGUIBase obj)
	{
		if (main.g_PlayerProp.m_bSpendFlag[4] == true) {
			OnResultBuyAction(0);
		} else {
			cFormAskSpend form = main.g_DesktopGame.GetForm(typeof(cFormAskSpend)) as cFormAskSpend;
			if (form != null) {
				form.SetSpendCheck(4);
				string msg = main.g_StringTable.GetMessage("maintop_0007");
				form.SetContent(msg);
				form.m_OnSelected = OnResultBuyAction;
				form.Popup();
			}
		}
	}
	/// <summary>
	/// Only choice 0 buys. With less than 5 gold it offers the store instead; otherwise it shows
	/// the wait indicator and sends the token purchase command.
	/// </summary>
	public virtual void OnResultBuyAction(int iSel)
	{
		if (iSel == 0) {
			if (main.g_PlayerProp.iResGold < 5) {
				cGUIForm form = main.g_DesktopGame.GetForm(typeof(cFormMultiUse));
				if (form != null) {
					(form as cFormMultiUse).m_OnSelected = StoreCallBack;
					(form as cFormMultiUse).SetContent(string.Empty, main.g_StringTable.GetMessage("multiuse", 3));
					(form as cFormMultiUse).Popup();
				}
			} else {
				cLoadingControl.WaitServerMsg();
				TcpSocket.MudServerMgr.SInput.SendData("buy_token 2");
			}
		}
	}
	/// <summary>
	/// Button 0 of the not-enough-gold dialog opens the cash flow.
	/// </summary>
	public virtual void StoreCallBack(int btn)
	{
		if (btn == 0) main.g_PlayerProp.CashFlowControl();
	}
	public virtual void WarInfoClick(cGUIButton obj)
	{
		TcpSocket.MudServerMgr.SInput.SendData("war_battle 1");
	}
	/// <summary>
	/// Toggles the channel form: it is brought to front if hidden and hidden if visible.
	/// </summary>
	public virtual void OnChatBtnClick(cGUIBase obj)
	{
		cGUIForm form = main.g_DesktopGame.GetForm(typeof(cFormChannel));
		if (form != null) {
			if (!form.IsVisible())
				form.ShowToFront();
			else
				form.Hide();
		}
	}
	/// <summary>
	/// Sends the party command first, then hides the raid form matching area type 4, 5, 10 or 11,
	/// then opens the fast crusade form.
	/// </summary>
	public virtual void FastBossClick(cGUIButton obj)
	{
		TcpSocket.MudServerMgr.SInput.SendData("party 11");
		cGUIForm form;
		if (main.g_PlayerProp.iAreaType == 4) {
			form = main.g_DesktopGame.GetForm(typeof(cFormRaid01));
			(form as cFormRaid01).Hide();
		}
		if (main.g_PlayerProp.iAreaType == 5) {
			form = main.g_DesktopGame.GetForm(typeof(cFormRaid02));
			(form as cFormRaid02).Hide();
		}
		if (main.g_PlayerProp.iAreaType == 10) {
			form = main.g_DesktopGame.GetForm(typeof(cFormHolidayRaid01));
			(form as cFormHolidayRaid01).Hide();
		}
		if (main.g_PlayerProp.iAreaType == 11) {
			form = main.g_DesktopGame.GetForm(typeof(cFormHolidayRaid02));
			(form as cFormHolidayRaid02).Hide();
		}
		form = main.g_DesktopGame.GetForm(typeof(cFormFastCrusade));
		if (form != null) (form as cFormFastCrusade).ShowToFront();
	}
	/// <summary>
	/// Clears cooldown 9 for gold. The cost is the remaining time divided by 600, rounded up.
	/// Example: 1250 gives 2.08, so 3 gold, and 600 gives 1. With too little gold it offers the
	/// store; otherwise it sends clean_cd with the combat cooldown type value. Nothing happens if
	/// GetCD finds no entry.
	/// </summary>
	public virtual void OnCleanCD(int iSel)
	{
		if (iSel == 0) {
			cPlayerProp.cCDown cd = new cPlayerProp.cCDown();
			if (main.g_PlayerProp.GetCD(9, cd)) {
				float fTime = cd.iTime;
				int iCost = Mathf.CeilToInt(fTime / 600);
				if (main.g_PlayerProp.iResGold < iCost) {
					cGUIForm form = main.g_DesktopGame.GetForm(typeof(cFormMultiUse));
					if (form != null) {
						(form as cFormMultiUse).m_OnSelected = StoreCallBack;
						(form as cFormMultiUse).SetContent(string.Empty, main.g_StringTable.GetMessage("multiuse", 3));
						(form as cFormMultiUse).Popup();
					}
				} else {
					int iCDType = (int)CT_CoolDown.e.CD_COMBAT_CD_TYPE;
					string cmd = "clean_cd " + iCDType.ToString();
					TcpSocket.MudServerMgr.SInput.SendData(cmd);
				}
			}
		}
	}
	/// <summary>
	/// Brings the draw card form to front when it exists.
	/// </summary>
	public virtual void OnBtnDrawClick(cGUIButton obj)
	{
		cFormDrawCard form = main.g_DesktopGame.GetForm(typeof(cFormDrawCard)) as cFormDrawCard;
		if (form != null) form.ShowToFront();
	}
}
