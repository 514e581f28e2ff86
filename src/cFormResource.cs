/*
 * A resource-point info window for a 2D map: it shows who holds a waypoint resource, its output
 * and countdowns, and turns button presses into "area_resource", "buy_token" and "clean_cd"
 * commands sent over the socket. ServerUpdate stores the server's data in m_ResData, CheckShowType
 * picks one of six display modes from it, and SetShowType relabels and shows or hides the buttons
 * for that mode. Button handlers read m_ShowType, and they often route a confirmation through the
 * shared cFormMultiUse popup, whose m_OnSelected callback is replaced each time. OnUpdate ticks
 * the countdowns each frame and refreshes the attack cooldown about once per second.
 */
using UnityEngine;
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public class cFormResource : cGUIForm
{
	/// <summary>
	/// Filled by tag in OnNewComponent; tags 1 to 4 are the action buttons that SetShowType
	/// relabels, and tag 0 only hides the form.
	/// </summary>
	public cGUIButton[] m_btn;
	public cGUILabel[] m_labInfo;
	public cGUILabel[] m_labText;
	public cGUILabel m_labTitle;
	public cGUILayout m_layoutText;
	public cGUIPanel m_panel;
	/// <summary>
	/// Display mode chosen by CheckShowType (0 to 5); Button1Click, Button2Click and Button4Click
	/// branch on it.
	/// </summary>
	public int m_ShowType = 0;
	public c2DMapWaypointProp m_wpProp;
	public c2DMapWaypointExPropBase m_expProp;
	public cGUILabel m_TimeAttack;
	public cGUIPanel m_TimeIcon;
	/// <summary>
	/// Realtime moment when ServerUpdate last received a non-zero owner time; Button4Click refuses
	/// mode-0 actions more than 600 seconds after it.
	/// </summary>
	public float m_fOTTime = 0f;
	public cResData m_ResData = new cResData();
	/// <summary>
	/// Selects what OnBtnOk does: 1 sends "area_resource 4", 2 sends "area_resource 5"; it must be
	/// set before OnBtnOk runs.
	/// </summary>
	public int m_iOkType = 0;
	/// <summary>
	/// Unscaled seconds accumulated in OnUpdate since the last UpdateCD call.
	/// </summary>
	public float m_fUpdateTime = 0;
	/// <summary>
	/// Set to true after an "area_resource 1" send from Button1Click, and cleared after an
	/// "area_resource 4" or "5" send or when the tip's second button is picked.
	/// </summary>
	public bool m_ShowResourcesUpdateTip = false;
	/// <summary>
	/// The arrays are sized here, so component tags must stay within 0 to 4 for buttons and 0 to 3
	/// for the label arrays, or OnNewComponent indexes out of range.
	/// </summary>
	public cFormResource():base(){
		this.m_btn = new cGUIButton[5];
		this.m_labInfo = new cGUILabel[4];
		this.m_labText = new cGUILabel[4];
		this.m_ShowType = 0;
		this.m_ResData = new cResData();
	}
	
	[System.NonSerialized]
	public static float s_fUpdateTime = 1f;
	 /// <summary>
	 /// Called once per child component; the component's m_ID picks the field and m_iTag picks the
	 /// array slot, and every button is wired to OnBtnClickBase so one handler serves all of them
	 /// by tag.
	 /// </summary>
	 public override   void  OnNewComponent ( cGUIBase obj   )   {
		int tagindex  =  obj.m_iTag;
		{
			string componentId = obj.m_ID;
			switch (componentId)
			{
				case "basePanel":
				{
					this.m_panel = ( obj as cGUIPanel )	;
					break;
				}
				case "labInfo":
				{
					this.m_labInfo [ tagindex ] = ( obj as cGUILabel )	;
					this.m_labInfo [ tagindex ].SetShadowMode ( 0 )	;
					break;
				}
				case "labText":
				{
					this.m_labText [ tagindex ] = ( obj as cGUILabel )	;
					break;
				}
				case "layoutText":
				{
					this.m_layoutText = ( obj as cGUILayout )	;
					this.m_layoutText.m_GUIStyle.fontSize = 20;
					break;
				}
				case "labTitle":
				{
					this.m_labTitle = ( obj as cGUILabel )	;
					this.m_labTitle.SetShadowMode ( 0 )	;
					break;
				}
				case "btn":
				{
					this.m_btn [ tagindex ] = ( obj as cGUIButton )	;
					this.m_btn [ tagindex ].m_OnMouseClick = this.OnBtnClickBase;
					break;
				}
				case "TimeAttack":
				{
					this.m_TimeAttack = ( obj as cGUILabel )	;
					break;
				}
				case "TimeIcon":
				{
					this.m_TimeIcon = ( obj as cGUIPanel )	;
					break;
				}
			}
		}
	}
	 public override   void  OnReady (   )   {
		this.OnLanguage (  )	;
	}
	 /// <summary>
	 /// The index table maps each slot to itself, so label i gets message i of the "resource"
	 /// group.
	 /// </summary>
	 public override   void  OnLanguage (   )   {
		int[] index  =  new int[] {			0,
			1,
			2,
			3,
		};
		int i = 0;
		for (; i < 4; i++){
			this.m_labInfo [ index [ i ]].SetCaption ( main.g_StringTable.GetMessage ( "resource" , i )	)	;
		}
	}
	 public override   void  OnShow (   )   {
		UnityEngine.Debug.Log((object)("show resources"));
	}
	 public override   void  OnHide (   )   {
	}
	 public override   void  OnPaint (   )   {
		base.OnPaint (  ) ;
	}
	 /// <summary>
	 /// For choice 0, a player with fewer than 5 gold gets the store prompt instead; otherwise the
	 /// loading wait starts before "buy_token 2" is sent.
	 /// </summary>
	 public virtual   void  OnResultBuyAction ( int  iSel  )   {
		if(iSel == 0) {
			if(5 > main.g_PlayerProp.iResGold)
			{
				cGUIForm form = main.g_DesktopGame.GetForm(typeof(cFormMultiUse));
				if(form != null)
				{
					(((form) as cFormMultiUse)).m_OnSelected = this.StoreCallBack;
					(((form) as cFormMultiUse)).SetContent(string.Empty, main.g_StringTable.GetMessage("multiuse", 3));
					(((form) as cFormMultiUse)).Popup();
				}
				return;
			}
			cLoadingControl.WaitServerMsg();
			TcpSocket.MudServerMgr.SInput.SendData("buy_token 2");
		}
	}
	 public virtual   void  StoreCallBack ( int  btn  )   {
		main.g_PlayerProp.CashFlowControl();
	}
	 /// <summary>
	 /// Only choice 0 sends the give-up command, but the form hides for any choice.
	 /// </summary>
	 public virtual   void  EnsureGiveUpResource ( int  index  )   {
		if((index) == 0) {
			TcpSocket.MudServerMgr.SInput.SendData(RuntimeServices.Coerce(RuntimeServices.Coerce("area_resource 2 ", typeof(string)), typeof(string)) + m_wpProp.GUID);
		}
		this.Hide();
	}
	 /// <summary>
	 /// Modes 0 to 2 offer a give-up confirmation. Modes 3 to 5 need a formation with at least one
	 /// hero. They then check tokens and, from level 16, troops before sending "area_resource 1".
	 /// Nothing happens when iAttack is 2, and SetShowType disables this button in that case.
	 /// </summary>
	 public virtual   void  Button1Click (   )   {
		{
			
			cFormMultiUse form = null;
			{int showType = this.m_ShowType;
				if ((showType == 0)
					|| (showType == 1)
					|| (showType == 2))
				{
					form = (cFormMultiUse)main.g_DesktopGame.GetForm(typeof(cFormMultiUse));
					if(form != null) {
						(((form) as cFormMultiUse)).m_OnSelected = this.EnsureGiveUpResource;
						(((form) as cFormMultiUse)).SetContent(main.g_StringTable.GetMessage("multiuse_0002"), main.g_StringTable.GetMessage("formationhero_0007"));
						(((form) as cFormMultiUse)).Popup();
					}
				}
				else if ((showType == 3)
					|| (showType == 4)
					|| (showType == 5))
				{
					form = (cFormMultiUse)main.g_DesktopGame.GetForm(typeof(cFormMultiUse));
					if((((main.g_PlayerProp.m_Formation) == null) || ((main.g_PlayerProp.GetNowFormationHeroCount()) == 0))) {
						if(form != null) {
							form.SetContent(main.g_StringTable.GetMessage("multiuse_0002"), main.g_StringTable.GetMessage("formationhero_0003"), 0);
							form.Popup();
						}
					}
					else
					{
						if((this.m_ResData.iAttack) != 2) {
							cFormSysVIM formSysVIM = null;
							formSysVIM = (cFormSysVIM)main.g_DesktopGame.GetForm(typeof(cFormSysVIM));
							var casd = new cPlayerProp.cCDown();
							// Resource type 1 counts iFreeToken03 and type 2 counts iFreeToken04
							// together with iToken; with none of either, a "buy_token 1" request
							// is sent instead of the occupy command.
							int iResourceType = main.g_StringTable.GetInt(m_wpProp.iObjID.ToString(), "resource_type");
							if((iResourceType) == 1) {
								if(((main.g_PlayerProp.iToken + main.g_PlayerProp.iFreeToken03)) < 1) {
									TcpSocket.MudServerMgr.SInput.SendData("buy_token 1");
									return;
								}
							}
							else if((iResourceType) == 2) {
								if(((main.g_PlayerProp.iToken + main.g_PlayerProp.iFreeToken04)) < 1) {
									TcpSocket.MudServerMgr.SInput.SendData("buy_token 1");
									return;
								}
							}
							if((main.g_PlayerProp.iLevel) >= 16) {
								int iNowCrew = main.g_PlayerProp.GetNowTotalHeroTroop();
								int iHaveCrew = main.g_PlayerProp.GetTotalHeroTroop();
								// Free troops are total minus deployed; for example with 1000
								// total and 400 in use, 600 is compared with iResTroop, and if
								// iResTroop is 500 the player is asked through OnTroopClick.
								if(((iHaveCrew - iNowCrew)) > (main.g_PlayerProp.iResTroop)) {
									if(form != null) {
										form.SetContent(main.g_StringTable.GetMessage("formmultiuse", 0), main.g_StringTable.GetMessage("raid03_0004"), main.g_StringTable.GetMessage("raid03_0005"));
										form.m_OnSelected = this.OnTroopClick;
										form.Popup();
									}
									return;
								}
							}
							TcpSocket.MudServerMgr.SInput.SendData(RuntimeServices.Coerce(RuntimeServices.Coerce("area_resource 1 ", typeof(string)), typeof(string)) + m_wpProp.GUID);
							// 設定顯示「資源被強佔的提示」;
							m_ShowResourcesUpdateTip = true;
							this.Hide();
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// Builds a three-button popup whose text depends on the castle's level limit: with level_limit
	/// 45, 45/20 is 2 by integer division, so the key is "resource_2002".
	/// </summary>
	public virtual   void  ResourcesUpdateTip (   )   {
			cFormMultiUse form =  (((main.g_DesktopGame.GetForm(typeof(cFormMultiUse))) as cFormMultiUse))	;
			if(form != null) {
				string message1 = main.g_StringTable.GetMessage("resource_1001");
				string message2 = main.g_StringTable.GetMessage("resource_1002");
				string message3 = main.g_StringTable.GetMessage("resource_1003");
				int iCastle = main.g_StringTable.GetInt(main.g_PlayerProp.iMyCastleID.ToString(), "level_limit");
				string resoureceTip = main.g_StringTable.GetMessage("resource_200"+(iCastle/20).ToString());
				(((form) as cFormMultiUse)).SetBtnCaption(message1, message2, message3);
				(((form) as cFormMultiUse)).SetContent(main.g_StringTable.GetMessage("formmultiuse_0000"), resoureceTip, true,true,true);
				(((form) as cFormMultiUse)).m_OnSelected = this.EnsureResourceTipMotion;
				(((form) as cFormMultiUse)).Popup();
			}
	}
	/// <summary>
	/// Handles the three buttons of ResourcesUpdateTip. It first calls SetBtnCaption with no
	/// arguments, then checks crystal, and for choice 2 also gold, before it runs one or both
	/// OnBtnOk actions.
	/// </summary>
	public virtual   void  EnsureResourceTipMotion ( int  index  )   {
		cFormMultiUse formMulti =  (((main.g_DesktopGame.GetForm(typeof(cFormMultiUse))) as cFormMultiUse))	;
		if(formMulti != null)
			(((formMulti) as cFormMultiUse)).SetBtnCaption();
		
		{
			int choice = index;
			// Choice 0 costs 25000 crystal and runs the type-1 action only.
			if (choice == 0)
			{
				if((main.g_PlayerProp.iResCrystal) < 25000) {
					cFormSysVIM formSysVIM = null;
					formSysVIM = (cFormSysVIM)main.g_DesktopGame.GetForm(typeof(cFormSysVIM));
					formSysVIM.Parse(main.g_StringTable.GetMessage("resource_1004"));
					this.Hide();
				}
				else
				{
					m_iOkType = 1;
					OnBtnOk(0);
				}
			}
			else if (choice == 1)
			{
				m_ShowResourcesUpdateTip = false;
			}
			else if (choice == 2)
			{
				// Choice 2 needs 25000 crystal and 10 gold, and runs both actions in order;
				// m_iOkType is reassigned before each call because OnBtnOk dispatches on it.
				if((main.g_PlayerProp.iResCrystal) < 25000) {
					cFormSysVIM formSysVIM = null;
					formSysVIM = (cFormSysVIM)main.g_DesktopGame.GetForm(typeof(cFormSysVIM));
					formSysVIM.Parse(main.g_StringTable.GetMessage("resource_1004"));
					this.Hide();
				}
				else if((main.g_PlayerProp.iResGold) < 10) {
					cFormSysVIM formSysVIM = null;
					formSysVIM = (cFormSysVIM)main.g_DesktopGame.GetForm(typeof(cFormSysVIM));
					formSysVIM.Parse(main.g_StringTable.GetMessage("resource_1005"));
					this.Hide();
				}
				else
				{
					m_iOkType = 1;
					OnBtnOk(0);
					m_iOkType = 2;
					OnBtnOk(0);
				}
			}
		}
	}
	/// <summary>
	/// Cooldown 9 is priced at one gold per started 600 seconds: 1250 seconds gives 1250/600 =
	/// 2.08, rounded up to 3 gold.
	/// </summary>
	public virtual   void  OnCleanCD ( int  iSel  )   {
		if(iSel == 0) {
			var casd = new cPlayerProp.cCDown();
			if(main.g_PlayerProp.GetCD(9, casd)) {
				float fCDTime = (float)casd.iTime;
				int iGold = Mathf.CeilToInt(fCDTime / 600);
				if((main.g_PlayerProp.iResGold) < iGold) {
					cGUIForm form = main.g_DesktopGame.GetForm(typeof(cFormMultiUse));
					if(form != null) {
						(((form) as cFormMultiUse)).m_OnSelected = this.StoreCallBack;
						(((form) as cFormMultiUse)).SetContent(string.Empty, main.g_StringTable.GetMessage("multiuse", 3));
						(((form) as cFormMultiUse)).Popup();
					}
				}
				else
				{
					// The command carries the numeric value of CD_COMBAT_CD_TYPE, not the cooldown
					// id 9 used in the lookup above.
					int iCmd = (int)CT_CoolDown.e.CD_COMBAT_CD_TYPE;
					string sCmd = "clean_cd " + iCmd.ToString();
					TcpSocket.MudServerMgr.SInput.SendData(sCmd);
				}
			}
		}
	}
	/// <summary>
	/// Callback for the troop shortage popup from Button1Click: choice 0 sends the occupy command
	/// anyway, and choice 1 opens the enlist tab. Unlike the direct send in Button1Click, this path
	/// leaves m_ShowResourcesUpdateTip unchanged.
	/// </summary>
	public virtual   void  OnTroopClick ( int  iSel  )   {
		if(iSel == 0) 
		{
			this.Hide();
			TcpSocket.MudServerMgr.SInput.SendData(RuntimeServices.Coerce(RuntimeServices.Coerce("area_resource 1 ", typeof(string)), typeof(string)) + m_wpProp.GUID);
		}
		if(iSel == 1) 
		{
			this.Hide();
			cGUIForm form = main.g_DesktopGame.GetForm(typeof(cFormCommon));
			(((form) as cFormCommon)).ShowTab(eFormCommonTab.eTabEnlist);
		}
	}
	/// <summary>
	/// Only modes 4 and 5 act. Cooldown 18 or a running defend time blocks with a message;
	/// otherwise, after the same troop check as Button1Click, "area_resource 3" is sent.
	/// OnBtnClickBase hides this form right after this returns.
	/// </summary>
	public virtual   void  Button2Click (   )   {
		{int showType = this.m_ShowType;
			if ((showType == 0)
				|| (showType == 1)
				|| (showType == 2)
				|| (showType == 3))
			{
			}
			else if ((showType == 4)
				|| (showType == 5))
			{
				cFormMultiUse form = null;
				form = (cFormMultiUse)main.g_DesktopGame.GetForm(typeof(cFormMultiUse));
				if((((main.g_PlayerProp.m_Formation) == null) || ((main.g_PlayerProp.GetNowFormationHeroCount()) == 0))) {
					if(form != null) {
						form.SetContent(main.g_StringTable.GetMessage("multiuse_0002"), main.g_StringTable.GetMessage("formationhero_0003"), 0);
						form.Popup();
					}
				}
				else
				{
					cFormSysVIM formSysVIM = null;
					formSysVIM = (cFormSysVIM)main.g_DesktopGame.GetForm(typeof(cFormSysVIM));
					var casd = new cPlayerProp.cCDown();
					if((main.g_PlayerProp.GetCD(18, casd)) && ((casd.iTime) != 0) && ((formSysVIM) != null)) {
						formSysVIM.Parse(main.g_StringTable.GetMessage("resource_0901"));
					}
					else if(((m_ResData.iDefendTime) > 0) && ((formSysVIM) != null)) {
						formSysVIM.Parse(main.g_StringTable.GetMessage("regionareainfo_9001"));
					}
					else
					{
						if((main.g_PlayerProp.iLevel) >= 16) {
							int iNowCrew = main.g_PlayerProp.GetNowTotalHeroTroop();
							int iHaveCrew = main.g_PlayerProp.GetTotalHeroTroop();
							if(((iHaveCrew - iNowCrew)) > (main.g_PlayerProp.iResTroop)) {
								if(form != null) {
									form.SetContent(main.g_StringTable.GetMessage("formmultiuse", 0), main.g_StringTable.GetMessage("raid03_0004"), main.g_StringTable.GetMessage("raid03_0005"));
									form.m_OnSelected = this.OnTroopClick2;
									form.Popup();
								}
								return;
							}
						}
						TcpSocket.MudServerMgr.SInput.SendData(RuntimeServices.Coerce(RuntimeServices.Coerce("area_resource 3 ", typeof(string)), typeof(string)) + m_wpProp.GUID);
					}
				}
			}
		}
	}
	/// <summary>
	/// Same choices as OnTroopClick, but choice 0 sends "area_resource 3", matching Button2Click.
	/// </summary>
	public virtual   void  OnTroopClick2 ( int  iSel  )   {
		if(iSel == 0) 
		{
			this.Hide();
			TcpSocket.MudServerMgr.SInput.SendData(RuntimeServices.Coerce(RuntimeServices.Coerce("area_resource 3 ", typeof(string)), typeof(string)) + m_wpProp.GUID);
		}
		if(iSel == 1) 
		{
			this.Hide();
			cGUIForm form = main.g_DesktopGame.GetForm(typeof(cFormCommon));
			(((form) as cFormCommon)).ShowTab(eFormCommonTab.eTabEnlist);
		}
	}
	/// <summary>
	/// Mode 0 (own resource with iDouble set) offers a crystal-priced action confirmed as OnBtnOk
	/// type 1; mode 1 offers the type-2 action. No popup form means no action.
	/// </summary>
	public virtual   void  Button4Click (   )   {
		cFormMultiUse formMulti =  (((main.g_DesktopGame.GetForm(typeof(cFormMultiUse))) as cFormMultiUse))	;
		if((formMulti == null)) {
			return;
		}
		{int showType = this.m_ShowType;
			if ((showType == 0))
			{
				if(((this.m_ResData.iDouble) == 0)) {
					return;
				}
				float iCurTime = Time.realtimeSinceStartup;
				if((iCurTime - this.m_fOTTime) > 600) {
					cFormSysVIM formVIM = main.g_DesktopGame.GetForm(typeof(cFormSysVIM)) as cFormSysVIM;
					if((formVIM != null)) {
						formVIM.Parse(main.g_StringTable.GetMessage("resource_0900"));
						return;
					}
				}
				m_iOkType = 1;
				(((formMulti) as cFormMultiUse)).m_OnSelected = this.OnBtnOk;
				// Value 6 of the waypoint's extra props sets the price: 60, 80 and 100 map to
				// 15000, 20000 and 25000 crystal, and any other value gives 0.
				int iRand = m_expProp.GetInt(6);
				int iGold = 0;
				if((iRand) == 60) {
					iGold = 15000;
				}
				else if((iRand) == 80) {
					iGold = 20000;
				}
				else if((iRand) == 100) {
					iGold = 25000;
				}
				// Too little crystal calls AskLevy and hides; otherwise the price is formatted
				// into message 410 for the confirmation.
				if((main.g_PlayerProp.iResCrystal) < iGold) {
					main.g_PlayerProp.AskLevy();
					this.Hide();
				}
				else
				{
					string sContent = main.g_StringTable.GetMessage("resource",410);
					sContent = String.Format(sContent,iGold);
					formMulti.SetContent(main.g_StringTable.GetMessage("formmultiuse", 0), sContent);
					formMulti.Popup();
				}
			}
			else if ((showType == 1))
			{
				m_iOkType = 2;
				(((formMulti) as cFormMultiUse)).m_OnSelected = this.OnBtnOk;
				(((formMulti) as cFormMultiUse)).SetContent(main.g_StringTable.GetMessage("formmultiuse", 0), main.g_StringTable.GetMessage("resource", 411));
				(((formMulti) as cFormMultiUse)).Popup();
			}
		}
	}
	/// <summary>
	/// Confirmation callback; only button 0 acts, and m_iOkType chooses the command. Type 2 needs
	/// at least 10 gold when a cFormSysVIM is there to report the shortage.
	/// </summary>
	public virtual   void  OnBtnOk ( int  btn  )   {
		if((btn) == 0) {
			cFormSysVIM formSysVIM =  (((main.g_DesktopGame.GetForm(typeof(cFormSysVIM))) as cFormSysVIM))	;
			if((m_iOkType) == 1) {
				int iRand = m_expProp.GetInt(6);
				int iGold = 0;
				if((iRand) == 60) {
					iGold = 15000;
				}
				else if((iRand) == 80) {
					iGold = 20000;
				}
				else if((iRand) == 100) {
					iGold = 25000;
				}
				TcpSocket.MudServerMgr.SInput.SendData(RuntimeServices.Coerce(RuntimeServices.Coerce("area_resource 4 ", typeof(string)), typeof(string)) + m_wpProp.GUID);
				// 把「資源被強佔的提示」關掉，以免反覆的提示，惹人厭煩;
				m_ShowResourcesUpdateTip = false;
				this.Hide();
			}
			else if((m_iOkType) == 2) {
				if(((main.g_PlayerProp.iResGold) < 10) && ((formSysVIM) != null)) {
					formSysVIM.Parse(main.g_StringTable.GetString("12701003", "string_content"));
				}
				else
				{
					TcpSocket.MudServerMgr.SInput.SendData(RuntimeServices.Coerce(RuntimeServices.Coerce("area_resource 5 ", typeof(string)), typeof(string)) + m_wpProp.GUID);
					// 把「資源被強佔的提示」關掉，以免反覆的提示，惹人厭煩;
					m_ShowResourcesUpdateTip = false;
					this.Hide();
				}
			}
		}
	}
	/// <summary>
	/// Shared click handler for all buttons, dispatched by tag; tag 3 has no branch, and tag 2 also
	/// hides the form after Button2Click.
	/// </summary>
	public virtual   void  OnBtnClickBase ( cGUIBase obj  )   {
		int tagindex  =  obj.m_iTag;
		{int btnTag = tagindex;
			if ((btnTag == 0))
			{
				this.Hide();
			}
			else if ((btnTag == 1))
			{
				Button1Click (	)	;
			}
			else if ((btnTag == 2))
			{
				Button2Click(	);
				this.Hide();
			}
			else if ((btnTag == 4))
			{
				Button4Click (	)	;
			}
		}
	}
	/// <summary>
	/// Slots 0 to 3 of the three tables describe buttons m_btn[1] to m_btn[4]: message number for
	/// the caption and visibility; _enableSet is not read later in this method. The defaults are
	/// edited per mode and then applied in one loop.
	/// </summary>
	public virtual   void  SetShowType ( eShowType inType  )   {
		int[] _btnTxtIndex  =  new int[] {			100,
			0,
			0,
			103,
		};
		bool[] _enableShow  =  new bool[] {			true,
			false,
			false,
			true,
		};
		bool[] _enableSet  =  new bool[] {			true,
			true,
			true,
			true,
		};
		int type = main.g_StringTable.GetInt(m_wpProp.iObjID.ToString(), "resource_type");
		this.m_TimeAttack.Hide (	)	;
		this.m_TimeIcon.Hide (	)	;
		int i = 0;
		for (; i < 4; i++)
		{
			this.m_btn [ ( i + 1 )].SetTextColor ( cGUIDesktop.g_GUIColor [ "90701007"])	;
		}
		// Title message is 599 plus the waypoint's resource_type, so type 1 reads message 600.
		this.m_labTitle.SetCaption ( main.g_StringTable.GetMessage ( "resource" , ( 599 + type ))	)	;
		int iLeftTime = 0;
		if((this.m_ResData.iOwnerTime) != 0) {
			// iOwnerTime holds an absolute realtime deadline (see ServerUpdate), so the time left
			// is deadline minus now.
			iLeftTime = (int)(this.m_ResData.iOwnerTime - Time.realtimeSinceStartup);
			this.m_labText [ 1 ].SetCaption ( cMapHelper.CVT_TimeToHHMMSS ( iLeftTime )	)	;
		}
		else
		{
			this.m_labText [ 1 ].SetCaption ( string.Empty )	;
		}
		if((this.m_ResData.iDefendTime) != 0) {
			iLeftTime = (int)(this.m_ResData.iDefendTime - Time.realtimeSinceStartup);
			this.m_labText [ 2 ].SetCaption ( cMapHelper.CVT_TimeToHHMMSS ( iLeftTime )	)	;
		}
		else
		{
			this.m_labText [ 2 ].SetCaption ( string.Empty )	;
		}
		string sOutput = main.g_StringTable.GetString(m_wpProp.iObjID.ToString(), "resource_output");
		int iOutput = UnityBuiltins.parseInt(sOutput);
		if(m_ResData.iBouns > 0){
			// Bonus is an integer percent of the base output: output 250 with iBouns 20 gives
			// 250*20/100 = 50, shown as "250 +50" in the bonus color.
			int iBouns = iOutput * m_ResData.iBouns / 100;
			sOutput = sOutput + " +" + iBouns.ToString();
			this.m_labText[0].SetTextColor(cGUIDesktop.g_GUIColor["90701012"]);
		}
		else
			this.m_labText[0].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		this.m_labText [ 0 ].SetCaption ( sOutput )	;
		string sName = main.g_StringTable.GetMessage("resource", 800);
		// Message 800 is shown when the owner name is empty.
		if(m_ResData.sOwnerName.Length != 0)
			sName = m_ResData.sOwnerName;
		this.m_labText [ 3 ].SetCaption ( string.Format(("Lv.{0} {1}"), m_ResData.iOwnerLv, sName) )	;
		this.m_layoutText.ClearAll (	)	;
		this.m_layoutText.ParseMsg ( main.g_StringTable.GetMessage ( "resource" , 400 )	)	;
		{eShowType showType = inType;
			// TYPE_0 to TYPE_2 are the player's own resource, TYPE_3 is someone else's, and
			// TYPE_4/TYPE_5 add the steal state; in TYPE_4 and TYPE_5 button 2 is shown only from
			// player level 60.
			if ((showType == eShowType.TYPE_0))
			{
				_btnTxtIndex [ 0 ] = 101;
				if((this.m_ResData.iDouble) == 0) {
					this.m_btn [ 3 ].SetTextColor ( cGUIDesktop.g_GUIColor [ "90701003" ]);
				}
			}
			else if ((showType == eShowType.TYPE_1))
			{
				_btnTxtIndex [ 0 ] = 101;
				_btnTxtIndex [ 3 ] = 203;
			}
			else if ((showType == eShowType.TYPE_2))
			{
				_btnTxtIndex [ 0 ] = 101;
				_enableShow [ 3 ] = false;
			}
			else if ((showType == eShowType.TYPE_3))
			{
				_enableShow [ 1 ] = false;
				_enableShow [ 2 ] = false;
				_enableShow [ 3 ] = false;
			}
			else if ((showType == eShowType.TYPE_4))
			{
				_btnTxtIndex [ 1 ] = 301;
				if((main.g_PlayerProp.iLevel) >= 60) {
					_enableShow[1] = true;
				}
				_enableShow [ 2 ] = false;
				_enableShow [ 3 ] = false;
			}
			else if ((showType == eShowType.TYPE_5))
			{
				_btnTxtIndex [ 1 ] = 301;
				if((main.g_PlayerProp.iLevel) >= 60) {
					_enableShow[1] = true;
				}
				_enableShow [ 2 ] = false;
				_enableShow [ 3 ] = false;
			}
		}
		// Button 1 is disabled while iAttack is 2 or 3 and in TYPE_4; it is re-enabled in every
		// other case because the same button object is reused across modes.
		if((((this.m_ResData.iAttack) == 2) || ((this.m_ResData.iAttack) == 3))) {
			this.m_btn [ 1 ].SetTextColor (cGUIDesktop.g_GUIColor [ "90701003" ]);
			this.m_btn [ 1 ].m_bEnabled = false;
		}
		else if((inType) == eShowType.TYPE_4) {
			this.m_btn [ 1 ].SetTextColor ( cGUIDesktop.g_GUIColor [ "90701003" ]);
			this.m_btn [ 1 ].m_bEnabled = false;
		}
		else
		{
			this.m_btn [ 1 ].m_bEnabled = true;
		}
		i = 0;
		for (; i < 4; i++){
			this.m_btn [ ( i + 1 )].SetCaption ( main.g_StringTable.GetMessage ( "resource" , _btnTxtIndex [ i ])	)	;
			this.m_btn [ ( i + 1 )].SetVisible ( _enableShow [ i ]	)	;
		}
		// Applied after the caption loop so that it overrides button 1's caption for iAttack 3.
		if((this.m_ResData.iAttack) == 3) {
			this.m_btn [ 1 ].SetCaption ( main.g_StringTable.GetMessage ( "resource" , 104 )	)	;
		}
		var cd = new cPlayerProp.cCDown();
		// The attack timer shows only while cooldown 18 is running and button 2 is visible; it was
		// hidden at the top of this method.
		if(main.g_PlayerProp.GetCD(18, cd)) {
			iLeftTime = cd.iTime;
			if((iLeftTime) > 0) {
				this.m_TimeAttack.SetVisible ( _enableShow [ 1 ]	)	;
				this.m_TimeIcon.SetVisible ( _enableShow [ 1 ]	)	;
			}
		}
	}
	/// <summary>
	/// Owner is matched by name against the player. Own resources are mode 0 when iDouble is set, 1
	/// when iGuard is set, and 2 otherwise. For others, steal plus attack gives 5, steal alone
	/// gives 4, and neither gives 3.
	/// </summary>
	public virtual   int  CheckShowType (   )   {
		if((m_ResData.sOwnerName) == (main.g_PlayerProp.PlayerName)) {
			if((this.m_ResData.iDouble) != 0) {
				m_ShowType = 0;
			}
			else if((this.m_ResData.iGuard) != 0) {
				m_ShowType = 1;
			}
			else
			{
				m_ShowType = 2;
			}
		}
		else if((((this.m_ResData.iSteal) != 0) && ((this.m_ResData.iAttack) != 0))) {
			m_ShowType = 5;
		}
		else if((this.m_ResData.iSteal) != 0) {
			m_ShowType = 4;
		}
		else
		{
			m_ShowType = 3;
		}
		return m_ShowType;
	}
	 /// <summary>
	 /// While visible, both countdowns are redrawn each frame and zeroed once they run out, so the
	 /// labels stop at 00:00:00 and later frames skip them. The cooldown refresh runs whether or
	 /// not the form is visible.
	 /// </summary>
	 public override   void  OnUpdate (   )   {
		{
			
			base.OnUpdate (  ) ;
			if((this.IsVisible (  ))) {
				int iLeftTime = 0;
				float iCurTime = Time.realtimeSinceStartup;
				if((this.m_ResData.iOwnerTime) != 0) {
					iLeftTime = (int)(this.m_ResData.iOwnerTime - iCurTime);
					// Owner time is cleared at zero or below, while defend time below is cleared
					// only once negative.
					if((iLeftTime) <= 0) {
						this.m_ResData.iOwnerTime = 0;
						iLeftTime = 0;
					}
					this.m_labText [ 1 ].SetCaption ( cMapHelper.CVT_TimeToHHMMSS ( iLeftTime )	)	;
				}
				if((this.m_ResData.iDefendTime) != 0) {
					iLeftTime = (int)(this.m_ResData.iDefendTime - Time.realtimeSinceStartup);
					if((iLeftTime) < 0) {
						this.m_ResData.iDefendTime = 0;
						iLeftTime = 0;
					}
					this.m_labText [ 2 ].SetCaption ( cMapHelper.CVT_TimeToHHMMSS ( iLeftTime )	)	;
				}
			}
			// Dividing by timeScale turns scaled frame time back into real seconds, so the
			// one-second refresh does not slow down with the game speed.
			m_fUpdateTime += Time.deltaTime / Time.timeScale;
			if((m_fUpdateTime >= s_fUpdateTime)) {
				UpdateCD (  );
				m_fUpdateTime = 0;
			}
		}
	}
	/// <summary>
	/// Cooldown 18 drives the attack timer text and enables button 2 only once it reaches zero,
	/// which keeps button 2 in step with the check in Button2Click.
	/// </summary>
	public virtual   void  UpdateCD (   )   {
		var casd = new cPlayerProp.cCDown();
		if(main.g_PlayerProp.GetCD(18, casd)) {
			int iCDTime = casd.iTime;
			if((iCDTime) > 0) {
				this.m_TimeAttack.SetCaption ( casd.GetCDTimeString()	)	;
				this.m_btn [ 2 ].m_bEnabled = false;
			}
			else
			{
				this.m_TimeAttack.SetCaption ( string.Empty	)	;
				this.m_TimeIcon.Hide (	)	;
				this.m_btn [ 2 ].m_bEnabled = true;
			}
		}
	}
	/// <summary>
	/// Copies the server's resource info into m_ResData, then picks the mode and rebuilds the
	/// display. CheckShowType and SetShowType must run last because they read every field set here.
	/// </summary>
	public virtual   void  ServerUpdate ( CT_AreaResourceInfo inData  )   {
		int index  =  0;
		string sCaption  =  (string)null;
		// Waypoint props are looked up with iPos - 1, while m_ResData keeps the unadjusted value.
		m_wpProp = main.g_2DMapManager.QueryCurrentMapWaypointProp(inData.iPos.Value - 1);
		m_expProp = main.g_2DMapManager.QueryCurrentMapWaypointExProp(inData.iPos.Value - 1);
		m_ResData.iPos = inData.iPos.Value;//iPos不含base#0，所以必須減1;
		m_ResData.iOwnerTime = inData.iOwnerTime.Value;
		float fRealTimeSinceStartup = Time.realtimeSinceStartup;
		if((this.m_ResData.iOwnerTime) != 0) {
			// Relative seconds become an absolute realtime deadline, truncated to int: 300 seconds
			// received at realtime 1234.7 becomes 1534. The receipt time is also kept for
			// Button4Click's 600-second window.
			m_ResData.iOwnerTime = (int)(this.m_ResData.iOwnerTime + fRealTimeSinceStartup);
			this.m_fOTTime = fRealTimeSinceStartup;
		}
		m_ResData.iDefendTime = inData.iDefendTime.Value;
		if((this.m_ResData.iDefendTime) != 0) {
			m_ResData.iDefendTime = (int)(this.m_ResData.iDefendTime + fRealTimeSinceStartup);
		}
		m_ResData.sOwnerName = inData.sOwnerName.Value;
		m_ResData.iOwnerLv = inData.iOwnerLv.Value;
		m_ResData.iAttack = inData.iAttack.Value;
		m_ResData.iSteal = inData.iSteal.Value;
		m_ResData.iDouble = inData.iDouble.Value;
		m_ResData.iGuard = inData.iGuard.Value;
		m_ResData.iBouns = inData.iBouns.Value;
		SetShowType((eShowType)(CheckShowType()));
	}
	[System.Serializable]
	public class cResData {
		public int iPos;
		public int iOwnerTime;
		public int iDefendTime;
		public string sOwnerName;
		public int iOwnerLv;
		public int iAttack;
		public int iSteal;
		public int iDouble;
		public int iGuard;
		public int iBouns;
		public cResData() {
		}
	}
	[System.Serializable]
	public enum eShowType
	{
		TYPE_0,
		TYPE_1,
		TYPE_2,
		TYPE_3,
		TYPE_4,
		TYPE_5,
	}
}
