/*
 * Shows one raid monster's details and sends the player's chosen attack command to the server.
 * UpdateLayout fills the labels, icons and button states from string-table rows keyed by the
 * monster id. It also records m_szMobID and m_iNowTimes, which the click handlers read later to
 * build text commands such as "raid 1 <id>". Confirmation and spend forms call back into
 * OnForctAtkClick, OnFastForceAttack and OnTroopClick, so those run only after the player answers.
 * OnPaint polls the cooldown while m_bCoolDown is set and hides the cooldown widgets once it ends.
 */
using System;
using System.Text;
using UnityEngine;


[System.Serializable]
public class cFormRaid03 : cGUIForm
{
	/// <summary>
	/// Values index m_Btn and match the m_iTag of each "btn" child; COUNT is the number of buttons,
	/// not a button.
	/// </summary>
	[System.Serializable]
	public enum eBTN
	{
		GUILD,
		FORCEATK,
		ATK,
		FASTATK,
		COUNT,
	}

	/// <summary>
	/// Values index m_Icon; COUNT equals the array length of 3.
	/// </summary>
	[System.Serializable]
	public enum eICON
	{
		MOB,
		TREASURE,
		COOLDOWN,
		COUNT,
	}

	/// <summary>
	/// Values index m_labVal, whose eight slots match NAME through COOLDOWN.
	/// </summary>
	[System.Serializable]
	public enum eVAL
	{
		NAME,
		LEVEL,
		MOB_TYPE,
		BASE_EXPLO,
		NUM_LIMIT,
		EQU_NAME,
		PROBABILITY,
		COOLDOWN,
		COUNT,
	}

	/// <summary>
	/// Array sizes equal the matching enum COUNT values, so a child tag outside those ranges throws
	/// in OnNewComponent.
	/// </summary>
	public cGUIButton[] m_Btn=new cGUIButton[4];
	public cGUIButton m_btnCD;
	public cGUIButton m_Close;
	public cGUILayout m_MobInfo;
	public cGUIPanel[] m_Icon=new cGUIPanel[3];
	public cGUILabel[] m_labVal=new cGUILabel[8];
	public cGUILabel[] m_labTex=new cGUILabel[3];
	/// <summary>
	/// Set by UpdateLayout and appended to every raid or holiday command, so UpdateLayout must run
	/// before any attack click.
	/// </summary>
	public string m_szMobID;
	/// <summary>
	/// Sets the force-attack gold price as m_iForceAtkTimes*2+6; for example, 2 gives 10 gold.
	/// </summary>
	public int m_iForceAtkTimes;
	/// <summary>
	/// Holds -1, 0, 99 or the inFlag count from UpdateLayout; the fast-attack path reads it to
	/// choose between sub-command 9 and 10.
	/// </summary>
	public int m_iNowTimes;
	/// <summary>
	/// True while the cooldown row is shown; OnPaint refreshes the time and clears this flag when
	/// the cooldown ends.
	/// </summary>
	public bool m_bCoolDown;
	
	/// <summary>
	/// Called once for each child control and routes it by m_ID into a field, using m_iTag as the
	/// array slot. The buttons and the close and cd controls also get their click handlers here.
	/// </summary>
	public override void OnNewComponent(cGUIBase obj)
	{
		int iTag=obj.m_iTag;
		string id=obj.m_ID;
		switch(id)
		{
			case "btn":	
				m_Btn[iTag]=obj as cGUIButton;
				m_Btn[iTag].m_OnMouseClick=OnButtonClick;
				break;
			case "close":
				m_Close=obj as cGUIButton;
				m_Close.m_OnMouseClick=OnCloseClick;
				break;
			case "tex":
				m_labTex[iTag]=obj as cGUILabel;
				break;
			case "val":
				// Only the equipment-name label gets word wrap; the other value labels keep their
				// style.
				if(iTag==(int)eVAL.EQU_NAME)
					obj.m_GUIStyle.wordWrap=true;
				m_labVal[iTag]=obj as cGUILabel;
				break;
			case "layout":
				m_MobInfo=obj as cGUILayout;
				break;
			case "icon":
				m_Icon[iTag]=obj as cGUIPanel;
				break;
			case "cd":
				m_btnCD=obj as cGUIButton;
				m_btnCD.m_OnMouseClick=OnBtnCDClick;
				break;
		}
	}
	
	public override void OnReady()
	{
		m_MobInfo.m_bAlignToCenter=false;
		this.OnLanguage();
		// Order matters: FASTATK takes FORCEATK's old spot before FORCEATK moves onto ATK's rect,
		// so FORCEATK and ATK end up sharing one spot. UpdateLayout shows only one of those two at
		// a time.
		m_Btn[(int)eBTN.FASTATK].m_Rect=m_Btn[(int)eBTN.FORCEATK].m_Rect;
		m_Btn[(int)eBTN.FORCEATK].m_Rect=m_Btn[(int)eBTN.ATK].m_Rect;
		this.ReSet();
	}
	
	public override void OnLanguage()
	{
		int i;
		// COUNT-1 is 3, so this covers GUILD, FORCEATK and ATK; caption ids run i+1 for buttons
		// and i+6 for labels, e.g. ATK uses 3 and 8.
		for(i=0;i<(int)eBTN.COUNT-1;i++)
		{
			m_labTex[i].SetCaption(main.g_StringTable.GetMessage("mobgroup",i+6));
			m_labTex[i].SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
			m_Btn[i].SetCaption(main.g_StringTable.GetMessage("mobgroup",i+1));
			m_Btn[i].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		}
		
		// FASTATK uses a named message instead of the numbered series the loop uses.
		m_Btn[3].SetCaption(main.g_StringTable.GetMessage("mobgroup_0020"));
		m_Btn[3].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		m_labVal[(int)eVAL.NUM_LIMIT].SetCaption(main.g_StringTable.GetMessage("mobgroup",9));
		m_labVal[(int)eVAL.PROBABILITY].SetCaption(main.g_StringTable.GetMessage("mobgroup",10));
		m_labVal[(int)eVAL.PROBABILITY].SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
	}
	
	/// <summary>
	/// Re-enables or disables ATK but always applies the same text color, whatever the flag.
	/// </summary>
	public void SetAttackBtn(bool @bool)
	{
		m_Btn[(int)eBTN.ATK].m_bEnabled=@bool;
		m_Btn[(int)eBTN.ATK].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
	}
	
	/// <summary>
	/// Fills the panel for monster inMob. inFlag picks the attack state: -1 shows ATK, -2 shows
	/// FORCEATK with a "0/N" count, -3 shows ATK with a fixed message, and any other value shows
	/// ATK with "inFlag/N".
	/// </summary>
	public void UpdateLayout(int inMob,int inFlag)
	{
		bool b=true;
		m_szMobID=inMob.ToString();
		string str=main.g_StringTable.GetMessage("mobgroup_0005");
		int iType;
		
		str=str.Replace("<LV>",main.g_StringTable.GetString(m_szMobID,"raid_mob_lv"));
		m_labVal[(int)eVAL.LEVEL].SetCaption(str);
		m_labVal[(int)eVAL.NAME].SetCaption(main.g_StringTable.GetString(m_szMobID,"raid_mob_name"));
		string szIcon=main.g_StringTable.GetString(m_szMobID,"ui_icon");
		string tmpString="Assets/Resources/Interface/Texture/"+szIcon;
		
		m_Icon[(int)eICON.MOB].SetIcon(tmpString);
		iType=main.g_StringTable.GetInt(m_szMobID,"raid_mob_type");
		str=main.g_StringTable.GetMessage("mobtype",iType);
		m_labVal[(int)eVAL.MOB_TYPE].SetTextColor(cGUIDesktop.g_GUIColor[cFormRaid02.MobTypeColor[iType]]);
		m_labVal[(int)eVAL.MOB_TYPE].SetCaption(str);
		
		Debug.Log(main.g_PlayerProp.iChapter_Select+" " +
			main.g_PlayerProp.iChapter_Max + " " +
			main.g_PlayerProp.iChapter_Select + " " +
			main.g_PlayerProp.iSection_Max + " " +
			main.g_PlayerProp.iMob_Select + " " +
			main.g_PlayerProp.iMob_Max);
		
		// FASTATK is hidden and disabled only when the chapter, section and monster selections
		// have all reached their maxima.
		if( main.g_PlayerProp.iChapter_Select >= main.g_PlayerProp.iChapter_Max &&
		    main.g_PlayerProp.iSection_Select >= main.g_PlayerProp.iSection_Max &&
			main.g_PlayerProp.iMob_Select >= main.g_PlayerProp.iMob_Max)
		{
			m_Btn[(int)eBTN.FASTATK].SetVisible(false);
			m_Btn[(int)eBTN.FASTATK].m_bEnabled=false;
			m_Btn[(int)eBTN.FASTATK].SetTextColor(cGUIDesktop.g_GUIColor["90701003"]);
		}else{
			m_Btn[(int)eBTN.FASTATK].SetVisible(true);
			m_Btn[(int)eBTN.FASTATK].m_bEnabled=true;
			m_Btn[(int)eBTN.FASTATK].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		}
		
		str=main.g_StringTable.GetMessage("mobgroup_0009");
		if(inFlag==-1)
		{
			m_Btn[(int)eBTN.ATK].SetVisible(true);
			m_Btn[(int)eBTN.ATK].m_bEnabled=true;
			m_Btn[(int)eBTN.ATK].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
			m_Btn[(int)eBTN.FORCEATK].SetVisible(false);
			m_iNowTimes=-1;
			if(m_Btn[(int)eBTN.FASTATK].IsVisible())
				m_Btn[(int)eBTN.FASTATK].SetCaption(main.g_StringTable.GetMessage("mobgroup_0020"));
		}else{			
			iType=main.g_StringTable.GetInt(m_szMobID,"raid_mob_times");
			if(inFlag==-2){
				// With raid_mob_times 5, the label reads "0/5".
				str="0/"+iType;
				m_Btn[(int)eBTN.ATK].SetVisible(false);
				m_Btn[(int)eBTN.FORCEATK].SetVisible(b);
				m_Btn[(int)eBTN.FORCEATK].m_bEnabled=b;
				m_Btn[(int)eBTN.FORCEATK].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
				m_iNowTimes=0;
				if(m_Btn[(int)eBTN.FASTATK].IsVisible())
					m_Btn[(int)eBTN.FASTATK].SetCaption(main.g_StringTable.GetMessage("mobgroup_0021"));
			}else{
				if(inFlag==-3){
					// 99 is greater than 0, so a later fast attack sends sub-command 9.
					m_iNowTimes=99;
					str=main.g_StringTable.GetMessage("mobgroup",18);
				}else{
					m_iNowTimes=inFlag;
					// For example, inFlag 2 with raid_mob_times 5 gives "2/5", and m_iNowTimes
					// becomes 2.
					str=inFlag.ToString()+"/"+iType;
				}
				m_Btn[(int)eBTN.ATK].SetVisible(true);
				m_Btn[(int)eBTN.ATK].m_bEnabled=true;
				m_Btn[(int)eBTN.ATK].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
				m_Btn[(int)eBTN.FORCEATK].SetVisible(false);
				if(m_Btn[(int)eBTN.FASTATK].IsVisible())
					m_Btn[(int)eBTN.FASTATK].SetCaption(main.g_StringTable.GetMessage("mobgroup_0020"));
			}
		}
		m_labVal[(int)eVAL.NUM_LIMIT].SetCaption(str);

		m_MobInfo.ClearAll();
		m_MobInfo.ParseMsg(main.g_StringTable.GetString(m_szMobID,"raid_mob_msg"));
		
		string rid=main.g_StringTable.GetString(m_szMobID,"raid_mob_reward");
		// Scans reward slots 1 to 3 and stops at the first ITEM_SOUL slot. Min 20 and max 30 show
		// "20-30"; 30 and 30 show "30". If no slot matches, the label keeps its previous caption.
		for(iType=1;iType<4;iType++)
		{
			str="reward"+iType+"_type";
			if(main.g_StringTable.GetInt(rid,str)==ItemCommon.ITEM_SOUL)
			{
				str="reward"+iType+"_min";
				int iMin=main.g_StringTable.GetInt(rid,str);
				str="reward"+iType+"_max";
				int iMax=main.g_StringTable.GetInt(rid,str);
				if(iMin==iMax)
					m_labVal[(int)eVAL.BASE_EXPLO].SetCaption(""+iMax);
				else
					m_labVal[(int)eVAL.BASE_EXPLO].SetCaption(iMin+"-"+iMax);
				break;
			}
		}
		
		string sid1=main.g_StringTable.GetString(rid,"group_id1");
		int iQuality=main.g_StringTable.GetInt(rid,"quality");
		// A group id of "0" or "Null" means there is no equipment drop, so the treasure row is
		// hidden.
		if((sid1=="0")||(sid1=="Null"))
		{
			m_labVal[(int)eVAL.EQU_NAME].SetVisible(false);
			m_labVal[(int)eVAL.PROBABILITY].SetVisible(false);
			m_Icon[(int)eICON.TREASURE].SetVisible(false);
		}
		else
		{
			m_labVal[(int)eVAL.EQU_NAME].SetVisible(true);
			m_labVal[(int)eVAL.PROBABILITY].SetVisible(true);
			m_Icon[(int)eICON.TREASURE].SetVisible(true);
			tmpString=null;
			m_labVal[(int)eVAL.EQU_NAME].SetCaption(main.g_StringTable.GetString(sid1,"equip_name"));
			
			// The id is parsed as an int here, so a non-numeric group id that is not "0" or "Null"
			// throws.
			cEquipItem item=new cEquipItem( int.Parse(sid1) );
			m_labVal[(int)eVAL.EQU_NAME].SetTextColor(cGUIDesktop.g_GUIColor[item.GetQualityColor()]);
			m_Icon[(int)eICON.TREASURE].SetVisible(true);
			tmpString=item.GetItemIcon().ToString();
			szIcon="Assets/Resources/Interface/Texture/"+tmpString;
			m_Icon[(int)eICON.TREASURE].SetIcon(szIcon);
			
			// Integer division: 7550 becomes 75, which falls in the >=75 band and gives
			// mobgroup_0013. Bands are checked from the highest down.
			int prodate=main.g_StringTable.GetInt(rid,"group_rate1")/100;
			tmpString=main.g_StringTable.GetMessage("mobgroup_0010")+" ";
			if( prodate>90 ){
				tmpString=tmpString+main.g_StringTable.GetMessage("mobgroup_0012");
			}else if( prodate>=75 ){
				tmpString=tmpString+main.g_StringTable.GetMessage("mobgroup_0013");
			}else if( prodate>=50 ){
				tmpString=tmpString+main.g_StringTable.GetMessage("mobgroup_0014");
			}else if( prodate>=30 ){
				tmpString=tmpString+main.g_StringTable.GetMessage("mobgroup_0015");
			}else if( prodate>=10 ){
				tmpString=tmpString+main.g_StringTable.GetMessage("mobgroup_0016");
			}else{
				tmpString=tmpString+main.g_StringTable.GetMessage("mobgroup_0017");
			}
			m_labVal[(int)eVAL.PROBABILITY].SetCaption(tmpString);
		}
		
		cPlayerProp.cCDown cd=new cPlayerProp.cCDown();
    	// If GetCD returns false, the cooldown widgets and m_bCoolDown keep whatever state they
    	// had before.
    	if(main.g_PlayerProp.GetCD(9,cd))
    	{
    		int time=cd.iTime;
    		if(time>0)
    		{
    			m_bCoolDown=true;
    			m_Icon[(int)eICON.COOLDOWN].SetVisible(true);
    			m_labVal[(int)eVAL.COOLDOWN].SetVisible(true);
    			m_labVal[(int)eVAL.COOLDOWN].SetCaption(cd.GetCDTimeString());
    			m_btnCD.SetVisible(true);
    		}else{
    			m_bCoolDown=false;
    			m_Icon[(int)eICON.COOLDOWN].SetVisible(false);
    			m_labVal[(int)eVAL.COOLDOWN].SetVisible(false);
    			m_btnCD.SetVisible(false);
    		}
    	}
		
	}
	
	public void OnCloseClick(cGUIBase obj)
	{
		Hide();
	}

	/// <summary>
	/// Handles all four buttons. Every button except GUILD first needs a formation with at least
	/// one hero. The attack paths then check tokens, then troop capacity, and only then send a
	/// command.
	/// </summary>
	public void OnButtonClick(cGUIBase obj)
	{
		cFormSysVIM sysvim=null;
		cFormMultiUse confirm=null;
		sysvim=(cFormSysVIM)main.g_DesktopGame.GetForm( typeof(cFormSysVIM) );
		confirm=(cFormMultiUse)main.g_DesktopGame.GetForm( typeof(cFormMultiUse) );
		
		if(obj.m_iTag!=(int)eBTN.GUILD)
		{
			if(	(main.g_PlayerProp.m_Formation==null) || (main.g_PlayerProp.GetNowFormationHeroCount()==0)	)
			{
				if(confirm!=null)
				{
					confirm.SetContent(main.g_StringTable.GetMessage("multiuse_0002"),	// 挑戰提示
						main.g_StringTable.GetMessage("formationhero_0003"),0);	// 陣型需要一名英雄
					confirm.Popup();
				}
				return;
			}
		}
		// Cleared for every click here; only the GUILD path sets it back to true.
		main.g_PlayerProp.m_bGuide=false;
		int usedT=main.g_PlayerProp.GetNowTotalHeroTroop();
		int maxT=main.g_PlayerProp.GetTotalHeroTroop();

		cFormAskSpend spending=main.g_DesktopGame.GetForm(typeof(cFormAskSpend)) as cFormAskSpend;
		string scontent=null;

		int iSel=obj.m_iTag;
		switch(	iSel	)
		{
			// Also resets the chapter, section and monster selections to 0.
			case  ((int)eBTN.GUILD):	// 帶隊
				if(main.g_PlayerProp.m_bHolidayRaid==true)
					SendToServer("holiday 5 "+m_szMobID);
				else
					SendToServer("raid 3 "+m_szMobID);
				
				main.g_PlayerProp.m_bGuide=true;
				main.g_PlayerProp.iChapter_Select=0;
				main.g_PlayerProp.iSection_Select=0;
				main.g_PlayerProp.iMob_Select=0;
				break;
					
			case ((int)eBTN.FORCEATK):
				// A set spend flag 10 skips the gold confirmation and goes straight to the token,
				// troop and gold checks.
				if(main.g_PlayerProp.m_bSpendFlag[10]==true)
				{
					OnForctAtkClick(0);
				}
				else
				{
					if(spending!=null)
					{
						spending.SetSpendCheck(10);
						scontent=string.Format(main.g_StringTable.GetMessage("raid03_0002"),m_iForceAtkTimes*2+6);
						spending.SetContent(scontent);
						spending.m_OnSelected=OnForctAtkClick;
						spending.Popup();
					}
				}
				break;
					
			case ((int)eBTN.ATK):
					// With no paid or free tokens, this only sends a token purchase; the attack is
					// not sent.
					if(main.g_PlayerProp.iToken+main.g_PlayerProp.iFreeToken00<1)
					{
						TcpSocket.MudServerMgr.SInput.SendData("buy_token 1");
					}else if
					(
						(main.g_PlayerProp.iLevel>=16)&&
						(maxT-usedT>main.g_PlayerProp.iResTroop)
					){
						confirm.SetContent(
						main.g_StringTable.GetMessage("formmultiuse",0),
						main.g_StringTable.GetMessage("raid03_0004"),
						main.g_StringTable.GetMessage("raid03_0005"));
						confirm.m_OnSelected=OnTroopClick;
						confirm.Popup();
					}else{
						cLoadingControl.WaitServerMsg();
						if(main.g_PlayerProp.m_bHolidayRaid==true)
							SendToServer("holiday 3 "+m_szMobID);
						else
							SendToServer("raid 1 "+m_szMobID);
						
						main.g_SoundManger.Play3DEffectSound("90905014",null,true);
						// ATK stays disabled until something calls SetAttackBtn or UpdateLayout.
						m_Btn[(int)eBTN.ATK].SetTextColor(cGUIDesktop.g_GUIColor["90701003"]);
						m_Btn[(int)eBTN.ATK].m_bEnabled=false;
					}
				break;
					
			case ((int)eBTN.FASTATK):
					if(main.g_PlayerProp.iToken+main.g_PlayerProp.iFreeToken00<1)
					{
						TcpSocket.MudServerMgr.SInput.SendData("buy_token 1");
					}else if
					(
						(main.g_PlayerProp.iLevel>=16)&&
						(maxT-usedT>main.g_PlayerProp.iResTroop)
					){
						confirm.SetContent(
						main.g_StringTable.GetMessage("formmultiuse",0),
						main.g_StringTable.GetMessage("raid03_0004"),
						main.g_StringTable.GetMessage("raid03_0005"));
						confirm.m_OnSelected=OnTroopClick;
						confirm.Popup();
					}else{
						string str = string.Empty;

						if(main.g_PlayerProp.m_bHolidayRaid == true)
							str="holiday ";
						else
							str="raid ";

						// Sub-command 9 covers the -1 case and any positive count, including 99. A
						// count of 0 uses 10, the paid variant, gated by spend flag 10.
						if(m_iNowTimes>0 || m_iNowTimes==-1) 
							str=str+"9 ";
						else if (m_iNowTimes==0) {
							if(main.g_PlayerProp.m_bSpendFlag[10]==true)
								str=str+"10 ";
							else
							{
								if(spending!=null)
								{
									spending.SetSpendCheck(10);
									scontent=string.Format(main.g_StringTable.GetMessage("raid03_0006"),m_iForceAtkTimes*2+6);
									spending.SetContent(scontent);
									spending.m_OnSelected=OnFastForceAttack;
									spending.Popup();
								}
								// Returns so the buttons stay enabled and the form stays open;
								// OnFastForceAttack sends the command if the player confirms.
								return;
							}
						}

						main.g_SoundManger.Play3DEffectSound("90905014",null,true);
						cLoadingControl.WaitServerMsg();
						SendToServer(str+m_szMobID);
						m_Btn[(int)eBTN.ATK].SetTextColor(cGUIDesktop.g_GUIColor["90701003"]);
						m_Btn[(int)eBTN.FASTATK].SetTextColor(cGUIDesktop.g_GUIColor["90701003"]);
						m_Btn[(int)eBTN.ATK].m_bEnabled=false;
						m_Btn[(int)eBTN.FASTATK].m_bEnabled=false;
						this.Hide();
					}
				break;
		}
	}
	
	/// <summary>
	/// Spend-dialog callback, where index 0 means confirm. It sends sub-command 10, disables both
	/// attack buttons and hides the form, like the direct fast-attack path.
	/// </summary>
	public void OnFastForceAttack(int index)
	{
		if(index==0)
		{
			string str = string.Empty;

			if(main.g_PlayerProp.m_bHolidayRaid == true)
				str="holiday ";
			else
				str="raid ";
			str=str+"10 ";
			
			main.g_SoundManger.Play3DEffectSound("90905014",null,true);
			cLoadingControl.WaitServerMsg();
			SendToServer(str+m_szMobID);
			m_Btn[(int)eBTN.ATK].SetTextColor(cGUIDesktop.g_GUIColor["90701003"]);
			m_Btn[(int)eBTN.FASTATK].SetTextColor(cGUIDesktop.g_GUIColor["90701003"]);
			m_Btn[(int)eBTN.ATK].m_bEnabled=false;
			m_Btn[(int)eBTN.FASTATK].m_bEnabled=false;
			this.Hide();
		}
	}
	
	/// <summary>
	/// Index 0 buys tokens. With fewer than 5 gold it shows the shortage prompt instead, and
	/// StoreCallBack runs when that prompt is answered.
	/// </summary>
	public void OnResultBuyAction(int iSel)
	{
		if(iSel==0)
		{
			if(5>main.g_PlayerProp.iResGold)
			{
				cGUIForm form=main.g_DesktopGame.GetForm(typeof(cFormMultiUse));
				if(form!=null)
				{
					(form as cFormMultiUse).m_OnSelected=StoreCallBack;
					(form as cFormMultiUse).SetContent(String.Empty, // no title
						main.g_StringTable.GetMessage("multiuse",3));
					(form as cFormMultiUse).Popup();
				}
			}
			else
			{	cLoadingControl.WaitServerMsg();
				TcpSocket.MudServerMgr.SInput.SendData("buy_token 2");
			}
		}
	}
	
	/// <summary>
	/// Answer to the troop prompt: 0 sends the normal attack anyway; 1 hides this form and opens
	/// the common form on its enlist tab.
	/// </summary>
	public void OnTroopClick(int iSel)
	{
		if(iSel==0)
		{	cLoadingControl.WaitServerMsg();
			if(main.g_PlayerProp.m_bHolidayRaid==true)
				SendToServer("holiday 3 "+m_szMobID);
			else
				SendToServer("raid 1 "+m_szMobID);
			
			main.g_SoundManger.Play3DEffectSound("90905014",null,true);
			m_Btn[(int)eBTN.ATK].SetTextColor(cGUIDesktop.g_GUIColor["90701003"]);
			m_Btn[(int)eBTN.ATK].m_bEnabled=false;
		}else if(iSel==1)
		{
			this.Hide();
			cGUIForm form=main.g_DesktopGame.GetForm(typeof(cFormCommon));
			(form as cFormCommon).ShowTab(eFormCommonTab.eTabEnlist);
		}
	}
	
	public void StoreCallBack(int btn)
	{
		main.g_PlayerProp.CashFlowControl();
	}
	
	/// <summary>
	/// Confirmed force attack, gated in order by tokens, troop capacity and then gold. The price is
	/// m_iForceAtkTimes*2+6, so 0 prior force attacks need 6 gold.
	/// </summary>
	public void OnForctAtkClick(int iSel)
	{
		bool b=true;
		if(iSel==0)
		{
			cFormMultiUse confirm=null;
			confirm=(cFormMultiUse)main.g_DesktopGame.GetForm( typeof(cFormMultiUse) );
			
			if(main.g_PlayerProp.iToken+main.g_PlayerProp.iFreeToken00<1)
			{
				TcpSocket.MudServerMgr.SInput.SendData("buy_token 1");
			}else if
			(
				(main.g_PlayerProp.iLevel>=16)&&
				( main.g_PlayerProp.GetTotalHeroTroop()-main.g_PlayerProp.GetNowTotalHeroTroop() > main.g_PlayerProp.iResTroop )
			){
				confirm.SetContent(
				main.g_StringTable.GetMessage("formmultiuse",0),
				main.g_StringTable.GetMessage("raid03_0004"),
				main.g_StringTable.GetMessage("raid03_0005"));
				confirm.m_OnSelected=OnTroopClick;
				confirm.Popup();
			}else
			if(m_iForceAtkTimes*2+6>main.g_PlayerProp.iResGold)
			{
				confirm=(cFormMultiUse)main.g_DesktopGame.GetForm( typeof(cFormMultiUse) );
				if(confirm!=null)
				{
					(confirm as cFormMultiUse).m_OnSelected=StoreCallBack;
					(confirm as cFormMultiUse).SetContent(String.Empty, // no title
						main.g_StringTable.GetMessage("multiuse",3));
					(confirm as cFormMultiUse).Popup();
				}
			}else
			{
				if(main.g_PlayerProp.m_bHolidayRaid==b)
					SendToServer("holiday 4 "+m_szMobID);
				else
					SendToServer("raid 2 "+m_szMobID);
				// Only FORCEATK is disabled here; the form stays open.
				m_Btn[(int)eBTN.FORCEATK].SetTextColor(cGUIDesktop.g_GUIColor["90701003"]);
				m_Btn[(int)eBTN.FORCEATK].m_bEnabled=false;
			}
		}
	}
	
	public void OnBtnCDClick(cGUIBase obj)
	{
	}
	
	/// <summary>
	/// Pays to clear cooldown 9. Cost is iTime/600 rounded up, so 1500 costs ceil(2.5)=3 gold.
	/// Without enough gold it shows the store prompt; if GetCD fails, nothing happens.
	/// </summary>
	public void OnCleanCD(int iSel)
	{
		if(iSel==0)
		{
			cPlayerProp.cCDown cd=new cPlayerProp.cCDown();
	    	if(main.g_PlayerProp.GetCD(9,cd))
	    	{
	    		float mins=cd.iTime;
				float cost= Mathf.CeilToInt(mins/600.0f);
	
				if(main.g_PlayerProp.iResGold<cost)
				{
					cGUIForm form=main.g_DesktopGame.GetForm(typeof(cFormMultiUse));
					if(form!=null)
					{
						(form as cFormMultiUse).m_OnSelected=StoreCallBack;
						(form as cFormMultiUse).SetContent(String.Empty, 
							main.g_StringTable.GetMessage("multiuse",3));
						(form as cFormMultiUse).Popup();
					}
				}else{
					int type=(int)CT_CoolDown.e.CD_COMBAT_CD_TYPE;
					
					string req="clean_cd "+type;
					TcpSocket.MudServerMgr.SInput.SendData(req);
				}
	    	}
		}
	}

	/// <summary>
	/// Returns false and shows a message when the player has no tokens or an active cooldown. The
	/// cooldown check runs second, so its message replaces the token message when both apply.
	/// </summary>
	public bool CheckAtk()
	{
		string str=string.Empty;
		if(main.g_PlayerProp.iFreeToken00<=0 && main.g_PlayerProp.iToken<=0)
		{
			str=main.g_StringTable.GetString("12701038","string_content");
			str=str.Replace("<TYPE>",main.g_StringTable.GetString("12701027","string_content"));
		}

		cPlayerProp.cCDown cd=new cPlayerProp.cCDown();
    	if(main.g_PlayerProp.GetCD(9,cd))
    	{
    		int time=cd.iTime;
    		// A cooldown with positive time still allows attacking if its flag is FLAG_OK.
    		if(time>0 && cd.iFlag!=cPlayerProp.cCDown.FLAG_OK)
    		{
    			str=main.g_StringTable.GetString("12726001","string_content");
    		}
    	}
		
		if(str.Length>0)
		{
			cFormSysVIM sysvim=null;
			sysvim=(cFormSysVIM)main.g_DesktopGame.GetForm( typeof(cFormSysVIM) );
			if(sysvim!=null)
				sysvim.Parse(str);
			return false;
		}
		
		return true;
	}

	/// <summary>
	/// When MudServerMgr is null, the command is dropped without any error.
	/// </summary>
	public void SendToServer(string szStr)
	{
		if(TcpSocket.MudServerMgr!=null)
			TcpSocket.MudServerMgr.SInput.SendData(szStr);
	}

	public void ReSet()
	{
		m_MobInfo.ClearAll();
	}

	/// <summary>
	/// Hiding clears the layout, so UpdateLayout must run again before the next show.
	/// </summary>
	public override void OnHide()
	{
		this.ReSet();
	}
	public override void OnShow()
	{
	}

	/// <summary>
	/// A click on the form body that reaches here closes the form.
	/// </summary>
	public override void OnMouseClick(cGUIBase obj)
	{
		this.Hide();
	}
	
	/// <summary>
	/// Draws the background box, then refreshes the cooldown text each frame while m_bCoolDown is
	/// set. The cooldown widgets hide once time reaches 0 or the flag becomes FLAG_OK.
	/// </summary>
	public override void OnPaint()
	{
		bool b=true;
		if (IsVisible())
			GUI.Box(m_Rect,string.Empty);

		if(m_bCoolDown==b)
		{
			cPlayerProp.cCDown cd=new cPlayerProp.cCDown();
			if(main.g_PlayerProp.GetCD(9,cd))
			{
				m_labVal[(int)eVAL.COOLDOWN].SetCaption(cd.GetCDTimeString());
				if(cd.iTime<=0 || cd.iFlag==cPlayerProp.cCDown.FLAG_OK)
				{
					m_bCoolDown=false;
					m_Icon[(int)eICON.COOLDOWN].SetVisible(false);
					m_labVal[(int)eVAL.COOLDOWN].SetVisible(false);
					m_btnCD.SetVisible(false);
				}
			}
		}
		
	    base.OnPaint();
	}
}
