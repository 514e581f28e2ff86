/*
 * Runs a ten-stage ladder of mob fights inside an ordeal. The server opens the form through
 * ServerShowFrom, fills the win and loss counts through ServerShowData, and reports each fight
 * through ServerSendResult. That method records the fight in m_WarList, sets m_iStage and moves
 * the fight marker. Clicking a reachable mob icon, or AutoFight, starts a one-shot effect.
 * OnUpdate waits until that effect panel is no longer visible and then sends "ordeal 3", so
 * m_iEffectStage cycles eNone, eFightStart, eFinish, eNone. Leaving sends "ordeal 7", opens the
 * common form's ordeal tab and resets the per-run state.
 */
using System;

[System.Serializable]
public class cFormOrdeal : cGUIForm
{
	/// <summary>
	/// Ordeal number parsed in ServerShowFrom; it is the string-table row for the stage title and
	/// mob IDs and is sent in the "ordeal 3" and "ordeal 7" commands.
	/// </summary>
	public int m_iSelectOrdealNum;
	/// <summary>
	/// Indexed by stage number, so m_pMobIcon[m_iStage] is the mob just fought and
	/// m_pMobIcon[m_iStage + 1] is the next one.
	/// </summary>
	public cGUIPanel[] m_pMobIcon = new cGUIPanel[10]; // tag = 0 - 9
	public cGUIPanel m_pFightIcon;
	public cGUIPanel m_EffectlIcon;
	public cGUIPanel m_EffectlFight;
	public cGUILabel[] m_labCaption = new cGUILabel[2];
	public cGUILabel[] m_labData = new cGUILabel[2];
	public cGUIButton[] m_btnFunc = new cGUIButton[3];
	public cGUIPanel m_labTitle;
	public cGUILabel m_labMessage;
	
	
	/// <summary>
	/// Stage number last reported by ServerSendResult, reset to 0 on leave; AutoFight and
	/// PlayEffect index m_pMobIcon with it and with it + 1.
	/// </summary>
	public int m_iStage;
	/// <summary>
	/// True only after a win below stage 9; it lets OnMobIconClick accept one icon beyond m_iStage
	/// and lets OnShow resume auto fighting.
	/// </summary>
	public bool m_bContinueFight;
	public bool m_bAutoFight;
    /// <summary>
    /// Holds 0 or 1 from the second checkbox and is sent as the last argument of "ordeal 3".
    /// </summary>
    public int m_bShow3DBattle = 0; // 0 hide , 1 show
    
    [System.Serializable]
    public enum eShow
    {
    	eHide3DBattle,
    	eShow3DBattle
    }

    /// <summary>
    /// While this is not eNone a fight request is pending, and OnExitClick does nothing.
    /// </summary>
    public cFormOrdeal.eStage m_iEffectStage = eStage.eNone;
    [System.Serializable]
    public enum eStage
    {
    	eNone,
    	eFightStart,
    	eFinish
    }
    
    public cGUICheckBox[] m_BtnCheck = new cGUICheckBox[2]; // tag = 0,1
	public bool m_bFirstTime = true;
	
	public bool m_bIsAllClear = false;
		
	/// <summary>
	/// Holds cOrdealWarList entries, at most 15, oldest first; PlayerLeaveFrom replaces it with a
	/// new list rather than clearing it.
	/// </summary>
	public System.Collections.ArrayList m_WarList = new System.Collections.ArrayList();
	public int m_iSelectMob;
	//=================================================================
	//====================== Componet Init Method =====================
	//=================================================================	

	public override void OnNewComponent(cGUIBase obj)
	{
		if (obj.m_ID == "BtnExit")
		{
		    cGUIButton button = obj as cGUIButton;
		    button.m_OnMouseClick = new cGUIEventHandler(OnExitClick);
		}
		else if( obj.m_ID == "mobIcon")
		{
		    // The component tag is the array index, so tags must stay within 0-9.
		    m_pMobIcon[obj.m_iTag] = obj as cGUIPanel;
		    m_pMobIcon[obj.m_iTag].m_OnMouseClick = new cGUIEventHandler(OnMobIconClick);
		}
		else if(obj.m_ID == "iconFight")
		{
		    m_pFightIcon = obj as cGUIPanel;
		}
		else if(obj.m_ID == "effectIcon")
		{
		    m_EffectlIcon = obj as cGUIPanel;
		}
		else if(obj.m_ID == "EffectFight")
		{
		    m_EffectlFight = obj as cGUIPanel;
		}
		else if(obj.m_ID == "labelCaption")
		{
		    m_labCaption[obj.m_iTag] = obj as cGUILabel;
		}
		else if(obj.m_ID == "btnFunc")
		{
		    if (main.__define_eng__)
		    obj.m_GUIStyle.wordWrap = true;
		    m_btnFunc[obj.m_iTag] = obj as cGUIButton;
		    // The lambda casts the sender back to a button for OnbtnFuncClick.
		    m_btnFunc[obj.m_iTag].m_OnMouseClick = (cGUIBase sender) => OnbtnFuncClick(sender as cGUIButton);
		}
		else if(obj.m_ID == "labelData")
		{
		    m_labData[obj.m_iTag] = obj as cGUILabel;
		}
		else if (obj.m_ID == "Check")
        {
		    m_BtnCheck[obj.m_iTag] = obj as cGUICheckBox;
		    m_BtnCheck[obj.m_iTag].m_OnChanged = new cGUIEventHandler(OnBtnChecked);
        }
		else if(obj.m_ID == "labelTitle")
		{
		    m_labTitle = obj as cGUIPanel;
		}
		else if(obj.m_ID == "labelMessage")
		{
		    m_labMessage = obj as cGUILabel;
		}   
    }
	//--------------------------------------------------------------
	public override void OnLanguage()
	{
	}
	//--------------------------------------------------------------
	public override void OnReady() 
	{
		// The fight marker animation loops, while the two effect panels play once and start hidden
		// until a fight or a clear shows them.
		m_pFightIcon.AddIconList("Fx_a000", 1,2);
		m_pFightIcon.m_eAnimeMode = cGUIPanel.eAnimMode.loop;
		m_pFightIcon.SetIgnoreMouse(true);
		
		m_EffectlIcon.AddIconList("Fx_a020", 1,8);
		m_EffectlIcon.m_eAnimeMode = cGUIPanel.eAnimMode.once;
		m_EffectlIcon.Hide();
		m_EffectlIcon.SetIgnoreMouse(true);
		
		m_EffectlFight.AddIconList("Fx_a050", 1,4);
		m_EffectlFight.m_eAnimeMode = cGUIPanel.eAnimMode.once;
		m_EffectlFight.Hide();
		m_EffectlFight.SetIgnoreMouse(true);
		
		
		m_labCaption[0].SetCaption(main.g_StringTable.GetMessage("Ordeal_0012"));
		m_labCaption[1].SetCaption(main.g_StringTable.GetMessage("Ordeal_0013"));
		m_btnFunc[0].SetCaption(main.g_StringTable.GetMessage("Ordeal_0009"));
		m_btnFunc[1].SetCaption(main.g_StringTable.GetMessage("Ordeal_0010"));
		m_btnFunc[2].SetCaption(main.g_StringTable.GetMessage("Ordeal_0011"));
		
		// Both counters read "0" until ServerShowData supplies the real win and loss counts.
		m_labData[0].SetCaption("0");
		m_labData[1].SetCaption("0");
    }
	//--------------------------------------------------------------
	public override void OnShow() 
	{
	    main.g_PlayerProp.iAreaType = 9;
	    
	    m_pFightIcon.SetAnimate(true);
	    
	    // If a run is still going and auto fight is on, reshowing the form starts the next mob at
	    // once.
	    if (m_bContinueFight && m_bAutoFight)
			AutoFight();
		// PlayerLeaveFrom sets this back to true, so a new run puts the marker back on mob 0 and
		// shows all ten icons that PlayEffect hid.
		if (m_bFirstTime)
		{
			// Centres the marker 30 above the icon; for an icon at x 100 with width 64, the marker
			// goes to 100 + 32 - 16 = 116.
			m_pFightIcon.m_Rect.x = m_pMobIcon[0].m_Rect.x + m_pMobIcon[0].m_Rect.width / 2 - 16;
			m_pFightIcon.m_Rect.y = m_pMobIcon[0].m_Rect.y - 30;
			
			for (int iIndex=0;iIndex<10;iIndex++)
			{
				m_pMobIcon[iIndex].Show();
			}
			m_bFirstTime = false;			
		}
		main.g_SoundManger.PlayBGM(main.g_StringTable.GetString("10707002", "area_bgm"));
		
		// The history button appears only when at least one fight is recorded.
		if (m_WarList.Count == 0)
		{
			m_btnFunc[2].Hide();
		}
		else
		{
			m_btnFunc[2].Show();	
		}

    }
	//--------------------------------------------------------------
	public override void OnHide()
	{
	}
	//--------------------------------------------------------------
	public virtual void PlayerLeaveFrom()
	{
		// Notifies the server and switches back to the ordeal tab first, then clears every per-run
		// field so the next ServerShowFrom starts fresh.
		Hide();
		
		string strCmd = null;
		
        strCmd = "ordeal 7 " + m_iSelectOrdealNum;
        TcpSocket.MudServerMgr.SInput.SendData(strCmd);

		main.g_PlayerProp.iAreaType = 6;
		TcpSocket.MudServerMgr.SRecall.SendData(11805, 0, 0);
		
	    cFormCommon frmCommon = main.g_DesktopGame.GetForm(typeof(cFormCommon)) as cFormCommon;
		cFormTabOrdeal frmOrdeal = frmCommon.GetTab(eFormCommonTab.eTabOrdeal) as cFormTabOrdeal;
		frmCommon.ShowTab(eFormCommonTab.eTabOrdeal);
		frmOrdeal.ReflashData();
		
		m_bContinueFight = false;
		m_bFirstTime = true;
		// A new list is assigned, so cFormOrdealWarList keeps any old reference until its next
		// OnShow re-reads this field.
		m_WarList = new System.Collections.ArrayList();
		m_bIsAllClear = false;
		m_labMessage.SetCaption(string.Empty);
		m_pFightIcon.Show();
		m_iStage = 0;
	}	
	//-------------------------------------------------------------
	public virtual void OnExitClick(cGUIBase obj)
	{
		// Exit is ignored while a fight click is waiting for OnUpdate to send its command.
		if (m_iEffectStage != eStage.eNone) return;
		
		// Before every stage is cleared, leaving needs confirmation; OnLeaveSelected acts only on
		// choice 0.
		if (!m_bIsAllClear)
		{
		    cFormMultiUse frmConfirm = main.g_DesktopGame.GetForm(typeof(cFormMultiUse)) as cFormMultiUse;
		    if (frmConfirm != null)
		    {
				frmConfirm.SetContent(main.g_StringTable.GetMessage("Ordeal_0014"), main.g_StringTable.GetMessage("Ordeal_0015"));
				frmConfirm.m_OnSelected = new cFormMultiUseSelect(OnLeaveSelected);
		    }
		    frmConfirm.Popup();
		}
		else
		{
			PlayerLeaveFrom();
		}
	}
	//--------------------------------------------------------------
	public virtual void OnLeaveSelected(int index)
	{
		if (index == 0)
		{
			PlayerLeaveFrom();
		}
	}
	//--------------------------------------------------------------
	public virtual void ServerShowFrom(MudDataMixedArray mixArray)
	{
        // Item 0 arrives as a string and is parsed to an int.
        int ordealNum = UnityScript.Lang.UnityBuiltins.parseInt(mixArray.GetItem_STRING(0));
		m_iSelectOrdealNum = ordealNum;
		
		string caption = main.g_StringTable.GetString(m_iSelectOrdealNum.ToString(),"stage_name");
		m_labTitle.SetCaption(caption); 
        
		ShowToFront();
    }
	//--------------------------------------------------------------
	public virtual void ServerShowData(MudDataMixedArray mixArray)
	{
        int win = mixArray.GetItem_INT(0);
        int fail = mixArray.GetItem_INT(1);
		m_labData[0].SetCaption(win.ToString());
		m_labData[1].SetCaption(fail.ToString());
	}
	//--------------------------------------------------------------
	public virtual void ServerSendResult(MudDataMixedArray mixArray)
	{
	    // Item 1 is the stage and item 2 the outcome (1 win, 2 loss); item 0 is not read here.
	    m_iStage = mixArray.GetItem_INT(1);
	    int iWin = mixArray.GetItem_INT(2);
	    
	    m_btnFunc[2].Show();
	        
	    string key = "tp";
	    int no = 0;
	    string message = null;
	    string name = null;
	    no = m_iStage;
    	// Builds the string-table column for this stage; for stage 3 the key is "tp3_no", read
    	// under the ordeal number to get the mob ID.
    	key = key + no + "_no";
		cOrdealWarList data = new cOrdealWarList();
    	// With more than 14 entries the oldest is removed before adding, so a count of 15 drops to
    	// 14 and returns to 15.
    	if (m_WarList.Count > 14)
    	{
    		m_WarList.RemoveAt(0);
    		data.iMobID = main.g_StringTable.GetInt(m_iSelectOrdealNum.ToString(),key);
			data.iWinLose = iWin;
    		m_WarList.Add(data);
    	}
    	else
    	{
    		data.iMobID = main.g_StringTable.GetInt(m_iSelectOrdealNum.ToString(),key);
			data.iWinLose = iWin;
    		m_WarList.Add(data);
    	}
	    switch (iWin)
	    {
	    	case 1: //player win
	    		// Stage 9 is the last of the ten icons, so a win there ends the run.
	    		if (m_iStage < 9)
	    			m_bContinueFight = true;
	    		else
	    			m_bContinueFight = false;
	    		
	    		// PlayEffect reads m_bContinueFight, so the flag must be set before this call.
	    		PlayEffect();
	    		
	    		// With 3D display on, the next fight is not chained here; OnShow starts it when
	    		// the form is shown again.
	    		if (m_bShow3DBattle == 0 && m_bAutoFight)
		    		AutoFight();
		    		
		    	message = main.g_StringTable.GetMessage("OrdealHero_0007");
		    	name = main.g_StringTable.GetString(data.iMobID.ToString(),"name");;
    			// The message format gets the player name first and the mob name second.
    			message = System.String.Format(message,main.g_PlayerProp.PlayerName,name);
    			m_labMessage.SetCaption(message);
	    	break;
	
	    	case 2: //player failed
	    		m_bContinueFight = false;
	    		
		    	message = main.g_StringTable.GetMessage("OrdealHero_0008");
		    	name = main.g_StringTable.GetString(data.iMobID.ToString(),"name");;
    			message = System.String.Format(message,main.g_PlayerProp.PlayerName,name);
    			m_labMessage.SetCaption(message );
	    	break;
	    	// Other outcomes are still recorded in m_WarList but change no flag or message.
	    	default:
	    	break;
	    }

    }
	//-------------------------------------------------------------
	public virtual void OnMobIconClick(cGUIBase obj)
	{
		// While a run continues, any icon up to m_iStage + 1 starts a fight; otherwise only icons
		// up to m_iStage can. At the start (stage 0, not continuing) only icon 0 qualifies.
		if (m_bContinueFight && obj.m_iTag <= (m_iStage+1) )
		{
			m_iEffectStage = eStage.eFightStart;
			m_EffectlFight.SetAnimate(true);
			m_EffectlFight.Show();
		    m_EffectlFight.m_Rect.x = obj.m_Rect.x - 15;
			m_EffectlFight.m_Rect.y = obj.m_Rect.y - 15;
			// OnUpdate sends this tag in "ordeal 3" once the effect ends.
			m_iSelectMob = obj.m_iTag;
		}
		else if (!m_bContinueFight &&  obj.m_iTag <= m_iStage)
		{
			m_iEffectStage = eStage.eFightStart;
			m_EffectlFight.SetAnimate(true);
			m_EffectlFight.Show();
		    m_EffectlFight.m_Rect.x = obj.m_Rect.x - 15;
			m_EffectlFight.m_Rect.y = obj.m_Rect.y;
			m_iSelectMob = obj.m_iTag;
		}
	}
	//----------------
	public virtual void AutoFight()
	{
		// Targets the next icon for stages 0-8; any other stage stops the run.
		if (m_iStage >= 0 &&  m_iStage < 9)
			OnMobIconClick(m_pMobIcon[m_iStage+1]);
		else
			m_bContinueFight = false;
	}			
	//-------------------------------------------------------------
	public virtual void PlayEffect()
	{
		if (m_iStage < 0 && m_iStage > 10) return;
		
		// Moves the marker over the next mob only when the run continues; after a loss it stays
		// where it was.
		if (m_iStage >=0 && m_iStage <9 && m_bContinueFight)
		{
			m_pFightIcon.m_Rect.x = m_pMobIcon[m_iStage+1].m_Rect.x + m_pMobIcon[m_iStage+1].m_Rect.width / 2 - 16;
			m_pFightIcon.m_Rect.y = m_pMobIcon[m_iStage+1].m_Rect.y - 30;
		}
		
		// Clearing stage 9 hides the marker and sets m_bIsAllClear, so OnExitClick then leaves
		// without asking.
		if (m_iStage == 9)
		{
			m_pFightIcon.Hide();
			m_bIsAllClear = true;
		}
		
		// The burst plays where the beaten mob was, and that icon is then hidden.
		m_EffectlIcon.m_Rect.x = m_pMobIcon[m_iStage].m_Rect.x;
		m_EffectlIcon.m_Rect.y = m_pMobIcon[m_iStage].m_Rect.y;
		m_EffectlIcon.SetAnimate(true);
		m_EffectlIcon.Show();
		
		m_pMobIcon[m_iStage].Hide();
	}

	//--------------------------------------------------------------
	public override void OnUpdate()
	{
		base.OnUpdate();
		
		// A pending fight moves to eFinish once the fight effect is no longer visible. eFinish
		// sends one command and returns to eNone, so each click yields a single request.
		switch (m_iEffectStage)
		{
			case eStage.eFightStart:
				if (!m_EffectlFight.IsVisible())
				{
					m_iEffectStage = eStage.eFinish;
				}
			break;
			
			case eStage.eFinish:
				string strCmd = null;
				
		        // For example, ordeal 5, mob 2 and 3D on give "ordeal 3 5 2 1".
		        strCmd = "ordeal 3 " + m_iSelectOrdealNum + " " + m_iSelectMob + " " + m_bShow3DBattle;
		        TcpSocket.MudServerMgr.SInput.SendData(strCmd);
				m_iEffectStage = eStage.eNone;
				
			break;
		}
	}
	//-------------------------------------------------------------
	public virtual void OnbtnFuncClick(cGUIButton obj)
	{
		switch (obj.m_iTag)
		{
			case 0:
			case 1:
				// Button tag 0 sends "ordeal 4 1" and tag 1 sends "ordeal 4 2".
				int iShowID = obj.m_iTag + 1;
		        string strCmd = null;
		        
		        strCmd = "ordeal 4 " + iShowID;
		        TcpSocket.MudServerMgr.SInput.SendData(strCmd);
			break;
			
			case 2:
				// The history form reads m_WarList from this form itself when shown.
				cFormOrdealWarList frmOrdealWarList = main.g_DesktopGame.GetForm(typeof(cFormOrdealWarList)) as cFormOrdealWarList;
				frmOrdealWarList.ShowToFront();
			break;
		}
    }
	public virtual void OnBtnChecked(cGUIBase obj)
	{
		// Both checkboxes are re-read on any change: checkbox 0 sets auto fight and checkbox 1
		// sets the 3D flag.
		if (m_BtnCheck[0].m_bDown)
			m_bAutoFight = true;
		else
			m_bAutoFight = false;
		
		if (m_BtnCheck[1].m_bDown)
			m_bShow3DBattle = 1;
		else
			m_bShow3DBattle = 0;
	}

}
