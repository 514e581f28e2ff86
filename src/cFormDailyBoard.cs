/*
 * Shows a daily board text chosen by the time of day. GetStringToShow picks one of four six-hour
 * slots from the player's daily XML loader, stores the text in Data and raises ShowForm[2]. OnShow
 * renders Data, turns off camera controls 2 and 3 and map control, and brings some other forms
 * forward. The button turns the camera controls back on, hides the form and runs newbie step 9.
 * OnHide restores map control and lowers ShowForm[2].
 */
using UnityEngine;
using System;

[Serializable()]
public class cFormDailyBoard : cGUIForm {
	
	public cGUIButton m_Btn;
	public cGUILayout m_Layout;
	public XMLBoardLoader XMLLoader;							// 控管DailyBoard xml

	/// <summary>
	/// Board text filled by GetStringToShow; OnShow parses whatever is here, so it must be set
	/// before the form is shown.
	/// </summary>
	public string Data;
	
	public override void OnNewComponent(cGUIBase obj) {
		string strID = obj.m_ID;
		if(strID == "Btn") {
			m_Btn             = obj as cGUIButton;
			m_Btn.m_OnMouseClick= OnBtnClick;
		}
		else if(strID == "Layout") {
			m_Layout = obj as cGUILayout;
		}
	}
	
	public override void OnShow() {
		cCityCameraSetting.ToggleControl(2,false);
		cCityCameraSetting.ToggleControl(3,false);
		
		main.g_2DMapManager.m_bCanCtrl = false;
		
		m_Layout.ClearAll();
		m_Layout.ParseMsg(Data);
		
		Debug.Log("dialyonShow1");
		if(main.g_DesktopGame)
		{
			//---- 控管 「每日報到」顯示---------------------
			cFormCheckDownload frmCDL = main.g_DesktopGame.GetForm(typeof(cFormCheckDownload)) as cFormCheckDownload;
			if(frmCDL != null && frmCDL.IsVisible()) { // 檢查更新必須在跑馬燈之前
				(frmCDL as cFormCheckDownload).ShowToFront();
			}
			
			cFormPermanentReward frmPR = main.g_DesktopGame.GetForm(typeof(cFormPermanentReward)) as cFormPermanentReward;
			if(frmPR!=null && frmPR.IsVisible()) {
				(frmPR as cFormPermanentReward).ShowToFront();
			}
			//--------------------------------------------
			cFormGameSettings frmSet = main.g_DesktopGame.GetForm(typeof(cFormGameSettings)) as cFormGameSettings;
			if(frmSet!= null) frmSet.CheckOutSetting();
			
			//--- VIM welcome---------------------------
			cFormSysVIM frmVIM = main.g_DesktopGame.GetForm(typeof(cFormSysVIM)) as cFormSysVIM;
			if(frmVIM!=null) frmVIM.WelcomeMsg();
			//------------------------------------------
		}

		// When main.g_ralvilorPlatform is set, a float view is made from the login form's first
		// edit text and the player name; without a login form OnShow just stops.
		if(main.g_ralvilorPlatform)
		{
			cFormLogin frmLogin = main.g_DesktopGame.GetForm(typeof(cFormLogin)) as cFormLogin;
			if(frmLogin == null) return;
			string account = frmLogin.edit[0].GetText();	
			string charname = main.g_PlayerProp.PlayerName;
			main.g_ralvilorPlatform.CreateFloatView(account,charname,"floatviewNOuse");
		}
	}
	public override void OnHide() {
		main.g_2DMapManager.m_bCanCtrl = true;
		main.g_ShowFormControlA.ShowForm[2] = false;
	}
	
	public virtual void GetStringToShow() {
		int Hour = DateTime.Now.Hour;
		string DailyBoardStr = null;
		// Hour 7 falls in the second slot and asks for "0601" to "1200"; hours 0..23 are each
		// covered by one slot.
		if(Hour >= 0  && Hour <= 5 ) {
			DailyBoardStr = main.g_PlayerProp.XMLDailyLoader.XMLParseDaily("0000","0600");			
		}
		else if (Hour >= 6  && Hour <= 11 ) {
			DailyBoardStr = main.g_PlayerProp.XMLDailyLoader.XMLParseDaily("0601","1200");
		}
		else if (Hour >= 12  && Hour <= 17) {
			DailyBoardStr = main.g_PlayerProp.XMLDailyLoader.XMLParseDaily("1201","1800");
		}
		else if (Hour >= 18  && Hour <= 23) {
			DailyBoardStr = main.g_PlayerProp.XMLDailyLoader.XMLParseDaily("1801","2400");
		}
		
		// A null result leaves both Data and the ShowForm flag unchanged.
		if(DailyBoardStr == null) {
			Debug.Log("error xml load for ss string");
			return;
		}
		
		Data = DailyBoardStr;
		main.g_ShowFormControlA.ShowForm[2] = true;		
	}

	public override void OnReady() {
		OnLanguage();
	}
	
	public override void OnLanguage(	// UI 登入文字
					) 	
	{
		m_Btn.SetCaption(main.g_StringTable.GetMessage("UI_DailyBoard_000"));
	}
	
	public virtual void OnBtnClick(cGUIBase obj) {
		cCityCameraSetting.ToggleControl(2,true);
		cCityCameraSetting.ToggleControl(3,true);
		Hide();
		main.g_PlayerProp.RunNewbieStep(9);
	}
}
