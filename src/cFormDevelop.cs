/*
 * Dialog for spending crystals to develop one of five castle development types at one of three
 * power levels. Arrow buttons cycle m_NowType and m_NowPow, and UpdateValue recomputes the
 * captions, whether confirm is enabled and the cost m_Val from m_CastleData. Castle data comes
 * from the world-info form through SetCastleGUID or from SetCastleFromBubble. When m_bDoListCall
 * is true the fixed m_cData from OnReady is used instead, with the player's own castle. Confirm
 * checks crystals, the war-command cooldown and, for normal castles, the development cap, then
 * sends a world_castle command. OnHide clears the selection state and gives camera and map control
 * back.
 */
using UnityEngine;
using System;

[Serializable()]
public class cFormDevelop : cGUIForm {

	// Button
	public cGUIButton[] m_btn  = new cGUIButton[2];
	public cGUIButton[] m_btnA = new cGUIButton[2];
	public cGUIButton[] m_btnB = new cGUIButton[2];
	public cGUILabel[] m_labInfo = new cGUILabel[3];
	public cGUILabel[] m_labVal = new cGUILabel[3];
	public cGUILabel m_labTitle;

	// BasePanel
	public cGUIPanel m_panel;
	
	// Now
	public int m_NowType = 0;
	public int m_NowPow = 0;

	public string m_CastleGUID;
	public cFormWorldInfo.cCastleInfoData m_CastleData;
	
	// value
	public int m_Val;
	
	// time
	public cGUILabel m_labTime;
	public cGUIPanel m_icon;
	/// <summary>
	/// True while the war-command cooldown is running; OnPaint refreshes the time and clears it
	/// when the cooldown ends.
	/// </summary>
	public bool m_bCoolDown;

    public cFormWorldInfo.cCastleInfoData m_cData = new cFormWorldInfo.cCastleInfoData();
    public bool m_bDoListCall= false;
    
    /// <summary>
    /// Which eDevResource the castle data came from. SetCastleFromBubble sets eBubble,
    /// SetCastleGUID leaves it unchanged, and OnHide puts it back to eNormal.
    /// </summary>
    public int m_DevResource = 0;
		
	#region --- UI	
	
	public override void OnNewComponent(cGUIBase obj) {
		// m_iTag is the array index, so tags must stay below each array's fixed size.
		int idx = obj.m_iTag;
		string strID = obj.m_ID;
		if(strID == "basePanel") {
			m_panel = obj as cGUIPanel;
		}
		else if (strID == "lbInfo"){
			m_labInfo[idx] = obj as cGUILabel;
		}
		else if (strID == "lbVal"){
			m_labVal[idx] = obj as cGUILabel;
		}
		else if (strID == "lbTitle"){
			m_labTitle = obj as cGUILabel;
		}
		else if (strID == "btn"){
			m_btn[idx] = obj as cGUIButton;
			m_btn[idx].m_OnMouseClick = OnBtnClick;	
		}
		else if (strID == "btnA"){
			m_btnA[idx] = obj as cGUIButton;
			m_btnA[idx].m_OnMouseClick = OnBtnAClick;	
		}
		else if (strID == "btnB"){
			m_btnB[idx] = obj as cGUIButton;
			m_btnB[idx].m_OnMouseClick = OnBtnBClick;	
		}
		else if (strID == "close"){
			obj.m_OnMouseClick = OnCloseClick;	
		}
		else if (strID == "time"){
			m_labTime = obj as cGUILabel;
		}
		else if (strID == "icon") {
			m_icon = obj as cGUIPanel;
		}
	}
	
	public override void OnReady() {
        m_cData.iState = 1;
        m_cData.iDevelope = 1;
        m_cData.iManager  = 1;
        m_cData.iAttack   = 1;
        m_cData.iBusiness = 1;
        m_cData.iTrading  = 1;
        m_cData.iMine     = 1;
        m_cData.iMana     = 1;
        m_cData.iMilitary = 1;
		
		OnLanguage();
	}
	
	public override void OnLanguage() {
		m_labTitle.SetCaption(main.g_StringTable.GetMessage("develop",0));
		
		// Labels and buttons 0 and 1 take "develop" messages 10, 11 and 20, 21; label 2 takes
		// message 12.
		for(int i=0;i<2;i++) {
			m_labInfo[i].SetCaption(main.g_StringTable.GetMessage("develop",10+i));
			m_btn[i].SetCaption(main.g_StringTable.GetMessage("develop",20+i));
		}
		
		m_labInfo[2].SetCaption(main.g_StringTable.GetMessage("develop",12));
		UpdateValue();
	}

	#endregion
	
	#region --- Function 
	
	public override void OnShow() {
		// 減少每次輪訓數量判斷
		bool bCompare_A = true;
		
		// Each show starts at the highest power, P2000 (COUNT-1 = 2).
		m_NowPow = (int)(cFormDevelop.eDevPow.COUNT-1);
		UpdateValue();
		
		// 冷卻時間
		cPlayerProp.cCDown stCD = new cPlayerProp.cCDown();
		// If GetCD returns false, the cooldown flag, icon and time label keep their previous
		// state.
		if(main.g_PlayerProp.GetCD((int)(cPlayerProp.eCDType.WarCmd),stCD)) {			
			int count = (int)stCD.iTime;
			if(count > 0) {
				m_bCoolDown = true;
				m_icon.SetVisible(true);
				m_labTime.SetVisible(true);
				m_labTime.SetCaption(stCD.GetCDTimeString());
			}
			else {
				m_bCoolDown = false;
				m_icon.SetVisible(false);
				m_labTime.SetVisible(false);
			}
		}
				
		// In list mode the castle is the player's own, and its map position is read from the
		// string table.
		if(m_bDoListCall == bCompare_A) {
			m_CastleGUID = main.g_PlayerProp.iMyCastleID.ToString();
            m_cData.iPos = main.g_StringTable.GetInt(m_CastleGUID,"pos");            
		}			
		
		cCityCameraSetting.ToggleControl(2,false);
		cCityCameraSetting.ToggleControl(3,false);
		
		main.g_2DMapManager.m_bCanCtrl = false;
		
	}
	
	public override void OnHide() {
		// 減少每次輪訓數量判斷
		bool bCompare_A = true;
		// Clearing the list mode here means the next show uses normal castle data unless the flag
		// is set again.
		if(m_bDoListCall == bCompare_A)
			m_bDoListCall= false;
		
	    m_NowType = 0;
	    m_NowPow = 0;
	    m_DevResource = 0;
	    m_CastleGUID = string.Empty;
	    m_CastleData = null;
	    m_Val = 0;
				
		cCityCameraSetting.ToggleControl(2,true);
		cCityCameraSetting.ToggleControl(3,true);
		main.g_2DMapManager.m_bCanCtrl = true;
		
	}
	
	public override void OnPaint() {
		
		bool bCompare_A = true;
		if(IsVisible()) 
            GUI.Box(m_Rect, string.Empty);
		
		// 冷卻
		if(m_bCoolDown == bCompare_A){
			cPlayerProp.cCDown stCD = new cPlayerProp.cCDown();
			if(main.g_PlayerProp.GetCD((int)(cPlayerProp.eCDType.WarCmd),stCD)) {
				m_labTime.SetCaption(stCD.GetCDTimeString());
				
				// The countdown stops once the time reaches zero or the cooldown reports FLAG_OK.
				if(stCD.iTime <= 0 || stCD.iFlag == cPlayerProp.cCDown.FLAG_OK) {
					m_bCoolDown = false;
					m_icon.SetVisible(false);
					m_labTime.SetVisible(false);
				}
			}
		}			
		
		base.OnPaint();
	}
	
	public virtual void UpdateValue() {
		// 減少每次輪訓數量判斷
		bool bCompare_A = true;	
		
		int userval = 0;
		int castleval = 0;
		
		// Captions are message offsets: Mine (2) shows message 102, P1000 (1) shows message 201.
		m_labVal[0].SetCaption(main.g_StringTable.GetMessage("develop",100 + m_NowType));				
		m_labVal[1].SetCaption(main.g_StringTable.GetMessage("develop",200 + m_NowPow));
		

		// Outside list mode with no castle data the method returns early, leaving the button and
		// cost from the last call.
		if(m_bDoListCall == bCompare_A) {
			m_CastleData = m_cData;
		}	
		
		// --- 取得指定發展度
		else if(m_CastleData == null)
			return;
		
		// castleval is the castle's current level and userval the cap for the player's castle.
		switch(m_NowType) {
		case (int)eDevType.Business:
			castleval = m_CastleData.iBusiness;
			userval = main.g_StringTable.GetInt(main.g_PlayerProp.iMyCastleID.ToString(),"commerce_max");
			break;
		case (int)eDevType.Trading:
			castleval = m_CastleData.iTrading;
			userval = main.g_StringTable.GetInt(main.g_PlayerProp.iMyCastleID.ToString(),"trade_max");
			break;
		case (int)eDevType.Mine:
			castleval = m_CastleData.iMine;
			userval = main.g_StringTable.GetInt(main.g_PlayerProp.iMyCastleID.ToString(),"mine_max");
			break;
		
		case (int)eDevType.Mana:
			castleval = m_CastleData.iMana;
			userval = main.g_StringTable.GetInt(main.g_PlayerProp.iMyCastleID.ToString(),"farm_max");
			break;
		case (int)eDevType.Military:
			castleval = m_CastleData.iMilitary;
			userval = main.g_StringTable.GetInt(main.g_PlayerProp.iMyCastleID.ToString(),"military_max");
			break;
		}
		
		// Bubble data at level 0 disables confirm; normal data at or above the cap does too, so
		// iMine 5 with mine_max 5 is disabled.
		if (castleval <= 0 && m_DevResource == (int)eDevResource.eBubble) {
			m_btn[0].m_bEnabled = false;
			m_btn[0].SetCaption(main.g_StringTable.GetMessage("develop_0301"));
		}
		else if( userval <= castleval && m_DevResource == (int)eDevResource.eNormal) {
			m_btn[0].m_bEnabled = false;
			m_btn[0].SetCaption(main.g_StringTable.GetMessage("develop_0301"));
		}
		else {
			m_btn[0].m_bEnabled = true;
			m_btn[0].SetCaption(main.g_StringTable.GetMessage("develop_0020"));
		}

		// The level is scaled by the power, so level 12 at P2000 becomes 24000.
		switch(m_NowPow) {
		case (int)eDevPow.P500:
			castleval = castleval*500;
			break;
		case (int)eDevPow.P1000:
			castleval = castleval*1000;
			break;
		case (int)eDevPow.P2000:
			castleval = castleval*2000;
			break;		
		}
		
		// List mode shows the raw product and leaves m_Val unchanged.
		if(m_bDoListCall == bCompare_A){
			m_labVal[2].SetCaption(castleval.ToString());	
		}
		else if(castleval <= 0 && m_DevResource == (int)eDevResource.eBubble){
			m_labVal[2].SetCaption("0");	
		}
		else{
			// Removes the last four digits, so 25000 becomes "2"; a value under five digits, such
			// as 3000, reads "0" and costs nothing.
			string CastleValStr = castleval.ToString();
			string val = CastleValStr.Length > 4 ? CastleValStr.Substring(0,CastleValStr.Length-4) : "0";
			m_labVal[2].SetCaption(val);
			// Only this branch updates m_Val; the other branches keep the last value.
			m_Val = UnityScript.Lang.UnityBuiltins.parseInt(val);
		}
	}
	
	/// <summary>
	/// Bubble castle values b1..b5 fill the five development levels, narrowed to int; iPos and the
	/// other fields are 0.
	/// </summary>
	public virtual void SetCastleFromBubble(string inGUID, long b1, long b2, long b3, long b4, long b5) {
		m_CastleGUID = inGUID;
		m_DevResource = (int)eDevResource.eBubble;		
		cFormWorldInfo.cCastleInfoData info = new cFormWorldInfo.cCastleInfoData();
		info.iPos = 0;
		info.iState = 0;
		info.iDevelope = 0;
		info.iManager = 0;
		info.iAttack = 0;
		info.iBusiness = (int)b1;
		info.iTrading = (int)b2;
		info.iMine = (int)b3;
		info.iMana = (int)b4;
		info.iMilitary = (int)b5;
		
		m_CastleData = info;;
	}
	
	/// <summary>
	/// If the world-info form is not found, m_CastleData keeps its previous value.
	/// </summary>
	public virtual void SetCastleGUID(string inGUID) {
		m_CastleGUID = inGUID;
		cFormWorldInfo info = main.g_DesktopGame.GetForm(typeof(cFormWorldInfo)) as cFormWorldInfo;
		if( info != null)
			m_CastleData = info.GetCastleData();
		
	}

	[Serializable()]
	public enum eDevType {
	    Business  = 0,
	    Trading   = 1,
	    Mine      = 2,
	    Mana      = 3,
	    Military  = 4,
	    COUNT     = 5,
	}
		
	[Serializable()]
	public enum eDevPow {
		P500  = 0,
		P1000 = 1,
		P2000 = 2,
		COUNT = 3,
	}
	
	[Serializable()]
	public enum eDevResource {
	    eNormal  = 0,
	    eBubble  = 1,
	    eCount   = 2,
	}
	
	public virtual void OnBtnAClick(cGUIBase obj) {
		int tag = obj.m_iTag;
		
		if(tag == 0) {
			// Back from 0 wraps to 4 and forward from 4 wraps to 0.
			if(m_NowType == 0) m_NowType = (int)(cFormDevelop.eDevType.COUNT-1);
			else m_NowType--;
		}
		else if(tag == 1) {
			if(m_NowType == (int)(cFormDevelop.eDevType.COUNT-1)) m_NowType= 0;
			else m_NowType++;
		}
		UpdateValue();
	}
	
	public virtual void OnBtnBClick(cGUIBase obj) {
		int tag = obj.m_iTag;
		
		if(tag == 0) {
			// Same wrapping over powers 0..2.
			if(m_NowPow == 0) m_NowPow = (int)(cFormDevelop.eDevPow.COUNT-1);
			else m_NowPow--;
		}
		else if(tag == 1) {
			if(m_NowPow == (int)(cFormDevelop.eDevPow.COUNT-1)) m_NowPow = 0;
			else m_NowPow++;
		}
		UpdateValue();
	}
	
	public virtual void OnBtnClick(cGUIBase obj) {
		
		bool bCompare_A = true;
		
		// Parse content to SysVIM		
		cFormSysVIM pFormVIM = null;

		pFormVIM = (cFormSysVIM)main.g_DesktopGame.GetForm(typeof(cFormSysVIM));
				
		cFormWorldInfo.cCastleInfoData castledata = null;
				
		int tag = obj.m_iTag;
		
		// 確定
		if(tag == 0) {
			
			// 鑽石
			
			if(m_bDoListCall == false)
			{
                // Only outside list mode: too few crystals calls AskLevy and closes the form.
                if(m_Val > main.g_PlayerProp.iResCrystal) {
					// no gold....
                    main.g_PlayerProp.AskLevy();
					Hide();
					return;			
				}
				else
				{				
					// 戰事令
					cPlayerProp.cCDown stCD = new cPlayerProp.cCDown();
                    // A cooldown still running shows "develop_0013" and leaves the form open
                    // without sending anything.
                    if(bCompare_A == main.g_PlayerProp.GetCD((int)(cPlayerProp.eCDType.WarCmd),stCD)) {
                        if(stCD.iTime != 0)
                        {
                            if (pFormVIM != null)
                                pFormVIM.Parse(main.g_StringTable.GetMessage("develop_0013"));
                            return;
                        }
                    }
				}
			
				castledata = m_CastleData;
			}
			else 
				castledata = m_cData;
			
			// 一般發展度			
			if(m_DevResource == (int)eDevResource.eNormal) {
				
				// iPos is 1-based, so position 3 queries waypoint index 2, whose object ID keys
				// the cap lookup.
				c2DMapWaypointProp waypointprop = main.g_2DMapManager.QueryCurrentMapWaypointProp(castledata.iPos-1);
				string castleguid= waypointprop.iObjID.ToString();
				
				int MaxProsperity = 0;
				
				switch(m_NowType)
				{
				case (int)eDevType.Business:
					MaxProsperity = main.g_StringTable.GetInt(castleguid,"commerce_max");
					// The result is current level minus cap, so iTrading 10 with trade_max 10
					// gives 0.
					MaxProsperity = castledata.iBusiness - MaxProsperity;
					break;
				case (int)eDevType.Trading:
					MaxProsperity = main.g_StringTable.GetInt(castleguid,"trade_max");
					MaxProsperity = castledata.iTrading - MaxProsperity;
					break;
				case (int)eDevType.Mine:
					MaxProsperity = main.g_StringTable.GetInt(castleguid,"mine_max");
					MaxProsperity = castledata.iMine - MaxProsperity;
					break;
				case (int)eDevType.Mana:
					MaxProsperity = main.g_StringTable.GetInt(castleguid,"farm_max");
					MaxProsperity = castledata.iMana - MaxProsperity;
					break;
				case (int)eDevType.Military:
					MaxProsperity = main.g_StringTable.GetInt(castleguid,"military_max");
					MaxProsperity = castledata.iMilitary - MaxProsperity;
					break;
				}
				
				//is reach max
				if(MaxProsperity >= 0) 
				{
					pFormVIM.Parse(main.g_StringTable.GetMessage("develop_0300"));
					return;
				}
				
				// Type and power go out 1-based, so Mine at P1000 sends "world_castle 10 <GUID> 3
				// 2".
				TcpSocket.MudServerMgr.SInput.SendData("world_castle 10 " + waypointprop.GUID + (" " + (m_NowType+1)) + (" " + (m_NowPow+1)));
			}
			// 泡泡發展度
			else if(m_DevResource == (int)eDevResource.eBubble)
				TcpSocket.MudServerMgr.SInput.SendData("world_castle 10 " + m_CastleGUID + (" " + (m_NowType+1)) + (" " + (m_NowPow+1)));
			
			Hide();
		}
		// 取消
		else if(tag == 1) {
			
			Hide();
		}
		
	}
	
	public virtual void OnCloseClick(cGUIBase obj) {
		Hide();	
	}
	
	#endregion
		
}
