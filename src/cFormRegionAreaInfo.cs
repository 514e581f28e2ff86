/*
 * Popup form for one map waypoint. ServerUpdate takes a CT_RegionAreaInfo record and fills the
 * labels. It also stores the owner, kingdom, GUID, manager bitmask and defend deadline in fields,
 * and picks one of four show types. The show type decides which numbered buttons appear and what
 * each one does. Clicks arrive through OnBtnClickBase, which dispatches by tag to
 * Button1Click..Button5Click; these read m_ShowType and the stored fields and either send text
 * commands to the server or open another form whose m_OnSelected callback (OnTroopClick,
 * OnTroopClickATK, OnAskGem, StoreCallBack) continues the flow. OnUpdate counts the defend timer
 * down each frame into iCdTime, which the attack paths check, and OnNewComponent and OnReady must
 * have run before ServerUpdate or any click.
 */
using System;
using UnityEngine;
[Serializable]
public class cFormRegionAreaInfo : cGUIForm
{
	/// <summary>
	/// Bit values; SetShowType tests iManager against the same numbers 1, 2, 4 and 8 as literals
	/// rather than through this enum.
	/// </summary>
	[Serializable]
	public enum eBtn
	{
		RC_ATTACK = 1, 
		RC_TRADE = 2, 
		RC_BE_SUB = 4, 
		RC_KICK = 8, 
	}

	/// <summary>
	/// ServerUpdate picks TYPE_0 when the waypoint owner is the player, TYPE_1 when the owner
	/// shares the player's kingdom and TYPE_2 otherwise; TYPE_3 is only reached by calling
	/// SetShowType directly.
	/// </summary>
	[Serializable]
	public enum eShowType
	{
		TYPE_0 = 0, 
		TYPE_1 = 1, 
		TYPE_2 = 2, 
		TYPE_3 = 3, 
	}

	/// <summary>
	/// Flat table of (low, high, color key) triples, read by ServerUpdate as nine ranges.
	/// </summary>
	private int[] m_aEvilLevel;
	public cGUIButton m_BtnInfo;
	public cGUIButton[] m_btn;
	public cGUIButton[] m_btnLR;
	public cGUILabel[] m_labInfo;
	public cGUILabel[] m_labText;
	public cGUILayout m_layoutText;
	public cGUIPanel m_panel;
	/// <summary>
	/// Current mode; every ButtonNClick branches on it, so it has to match what SetShowType last
	/// laid out.
	/// </summary>
	public cFormRegionAreaInfo.eShowType m_ShowType;
	/// <summary>
	/// GUID of the waypoint, appended to every region_area command.
	/// </summary>
	public string m_KingdomGUID;
	public int m_iOpenTime;
	/// <summary>
	/// Holds the server's remaining defend seconds only briefly inside ServerUpdate, then an
	/// absolute deadline on the Time.realtimeSinceStartup clock; zero means no running timer.
	/// </summary>
	public int m_iLastTime;
	/// <summary>
	/// Sub names from the last ServerUpdate, cycled through labText[4] by the left/right buttons
	/// with m_arraySel as the index.
	/// </summary>
	public UnityScript.Lang.Array m_strArray;
	public int m_arraySel;
	/// <summary>
	/// Seconds left on the timer as last computed by OnUpdate; the attack paths refuse while both
	/// this and m_iLastTime are nonzero.
	/// </summary>
	public int iCdTime;
	/// <summary>
	/// Bitmask from the server that gates buttons in SetShowType.
	/// </summary>
	public int iManager;
	/// <summary>
	/// Owner name taken from the waypoint ex-prop, used for mail, player info and recon commands.
	/// </summary>
	public string m_szOwner;
	public cGUILabel m_LabArena;
	public int m_iKingdom;
	/// <summary>
	/// Loaded in OnLanguage from the string table's "value" column, together with the recon cost
	/// above.
	/// </summary>
	public int m_iReconPlayerCost;
	public int m_iReconPlayerVIPReq;
	public cFormRegionAreaInfo()
	{
		// Ranges are inclusive and checked in order, so a value of 200 matches the eighth triple
		// (171..200) before the ninth (200..99999); the third number of a triple is turned into a
		// string and used as a key into cGUIDesktop.g_GUIColor.
		this.m_aEvilLevel = new int[]
		{
			1, 
			70, 
			90701003, 
			71, 
			100, 
			90701001, 
			101, 
			110, 
			90701001, 
			111, 
			120, 
			90701011, 
			121, 
			135, 
			90701011, 
			136, 
			150, 
			90701012, 
			151, 
			170, 
			90701007, 
			171, 
			200, 
			90701005, 
			200, 
			99999, 
			90701032
		};
		// Six slots indexed by the control's m_iTag; SetShowType only touches 0..4, while
		// OnBtnClickBase dispatches tags 0..5.
		this.m_btn = new cGUIButton[6];
		this.m_btnLR = new cGUIButton[2];
		this.m_labInfo = new cGUILabel[4];
		this.m_labText = new cGUILabel[5];
		this.m_ShowType = cFormRegionAreaInfo.eShowType.TYPE_0;
		this.m_KingdomGUID = string.Empty;
		this.m_strArray = new UnityScript.Lang.Array();
	}
	public override void OnNewComponent(cGUIBase obj)
	{
		// The tag is the array index for the repeated controls, so the layout's tags must stay
		// within each array's size.
		int num = obj.m_iTag;
		string id;
		if ((id = obj.m_ID) != null)
		{
			if (!(id == "basePanel"))
			{
				if (!(id == "labInfo"))
				{
					if (!(id == "labText"))
					{
						if (!(id == "layoutText"))
						{
							if (!(id == "btn"))
							{
								if (!(id == "Info"))
								{
									if (!(id == "btnLR"))
									{
										if (id == "arena")
										{
											this.m_LabArena = (obj as cGUILabel);
										}
									}
									else
									{
										this.m_btnLR[num] = (obj as cGUIButton);
										// Tag 0 steps back and tag 1 steps forward in
										// OnBtnLRClick.
										this.m_btnLR[num].m_OnMouseClick = new cGUIEventHandler(this.OnBtnLRClick);
									}
								}
								else
								{
									this.m_BtnInfo = (obj as cGUIButton);
									this.m_BtnInfo.m_OnMouseClick = new cGUIEventHandler(this.OnBtnInfoClick);
								}
							}
							else
							{
								this.m_btn[num] = (obj as cGUIButton);
								// All numbered buttons share one handler; OnBtnClickBase tells
								// them apart by tag.
								this.m_btn[num].m_OnMouseClick = new cGUIEventHandler(this.OnBtnClickBase);
							}
						}
						else
						{
							this.m_layoutText = (obj as cGUILayout);
							// The font size set here overrides whatever the layout gave the
							// message area.
							this.m_layoutText.m_GUIStyle.fontSize = 24;
						}
					}
					else
					{
						this.m_labText[num] = (obj as cGUILabel);
						// This runs on slot 0 every time any labText control arrives, so the tag-0
						// label has to be created before its siblings.
						this.m_labText[0].SetShadowMode(0);
					}
				}
				else
				{
					this.m_labInfo[num] = (obj as cGUILabel);
				}
			}
			else
			{
				this.m_panel = (obj as cGUIPanel);
			}
		}
	}
	public override void OnReady()
	{
		// Runs OnLanguage once so that captions, the recon cost and the VIP requirement exist
		// before the first click.
		this.OnLanguage();
	}
	public override void OnLanguage()
	{
		int num = 0;
		// Info labels 0..3 take "regionareainfo" messages 0..3 from the same index.
		while (num < 4)
		{
			this.m_labInfo[num].SetCaption(main.g_StringTable.GetMessage("regionareainfo", num));
			num++;
		}
		this.m_BtnInfo.SetCaption(main.g_StringTable.GetMessage("UIAllinfo_000"));
		// The recon price and VIP level are reloaded on each language change; Button5Click and
		// OnAskGem use them.
		this.m_iReconPlayerCost = main.g_StringTable.GetInt("ReconPlayerCost", "value");
		this.m_iReconPlayerVIPReq = main.g_StringTable.GetInt("ReconPlayerVIPReq", "value");
	}
	public override void OnShow()
	{
	}
	public override void OnHide()
	{
	}
	public override void OnPaint()
	{
		base.OnPaint();
	}
	/// <summary>
	/// Button 1 depends on the mode: TYPE_0 sends a recall request and closes, TYPE_1 opens mail to
	/// the owner, TYPE_2 runs the attack checks and TYPE_3 just closes.
	/// </summary>
	public virtual void Button1Click()
	{
		cFormRegionAreaInfo.eShowType showType = this.m_ShowType;
		if (showType != cFormRegionAreaInfo.eShowType.TYPE_0)
		{
			if (showType != cFormRegionAreaInfo.eShowType.TYPE_1)
			{
				if (showType != cFormRegionAreaInfo.eShowType.TYPE_2)
				{
					if (showType == cFormRegionAreaInfo.eShowType.TYPE_3)
					{
						base.Hide();
					}
				}
				else
				{
					cFormMultiUse cFormMultiUse = null;
					cFormMultiUse = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMultiUse)) as cFormMultiUse;
					// A missing or empty formation blocks the attack with a message, before any
					// timer or token check.
					if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(main.g_PlayerProp.m_Formation, null) || main.g_PlayerProp.GetNowFormationHeroCount() == 0)
					{
						if (cFormMultiUse != null)
						{
							cFormMultiUse.SetContent(main.g_StringTable.GetMessage("multiuse_0002"), main.g_StringTable.GetMessage("formationhero_0003"), 0);
							cFormMultiUse.Popup();
						}
					}
					else
					{
						// Both values nonzero means OnUpdate has not yet seen the defend timer run
						// out, so the attack is refused with a system message.
						if (this.m_iLastTime != 0 && this.iCdTime != 0)
						{
							cFormSysVIM cFormSysVIM = null;
							cFormSysVIM = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormSysVIM)) as cFormSysVIM;
							if (cFormSysVIM != null)
							{
								cFormSysVIM.Parse(main.g_StringTable.GetMessage("regionareainfo_9000"));
							}
						}
						else
						{
							// The attack needs at least one token, counting free tokens of the
							// first kind; with none, it asks the server to buy one instead of
							// attacking.
							if (main.g_PlayerProp.iToken + main.g_PlayerProp.iFreeToken01 < 1)
							{
								TcpSocket.MudServerMgr.SInput.SendData("buy_token 1");
							}
							else
							{
								// From level 16 on, the attack is held while the gap between the
								// heroes' full and current troops exceeds the reserve. For
								// example, total 1000, now 600 and reserve 300 gives 400 > 300, so
								// a dialog offers to attack anyway (OnTroopClickATK 0) or go
								// enlist (1).
								if (main.g_PlayerProp.iLevel >= 16)
								{
									int nowTotalHeroTroop = main.g_PlayerProp.GetNowTotalHeroTroop();
									int totalHeroTroop = main.g_PlayerProp.GetTotalHeroTroop();
									if (totalHeroTroop - nowTotalHeroTroop > main.g_PlayerProp.iResTroop)
									{
										if (cFormMultiUse != null)
										{
											cFormMultiUse.SetContent(main.g_StringTable.GetMessage("formmultiuse", 0), main.g_StringTable.GetMessage("raid03_0004"), main.g_StringTable.GetMessage("raid03_0005"));
											cFormMultiUse.m_OnSelected = new IntCallBack(this.OnTroopClickATK);
											cFormMultiUse.Popup();
										}
										// Returning here leaves the form open; the dialog's
										// callback sends the attack or opens enlistment.
										return;
									}
								}
								// Sends attack command code 6, then closes the form right after
								// sending.
								TcpSocket.MudServerMgr.SInput.SendData("region_area 6 " + this.m_KingdomGUID);
								base.Hide();
							}
						}
					}
				}
			}
			else
			{
				// Fetches the mailbox tab, starts a mail addressed to m_szOwner, then shows that
				// tab.
				cFormCommon cFormCommon = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormCommon)) as cFormCommon;
				cFormCommonTabMailBox cFormCommonTabMailBox = cFormCommon.GetTab(eFormCommonTab.eTabUserMail) as cFormCommonTabMailBox;
				cFormCommonTabMailBox.SendMail(this.m_szOwner);
				cFormCommon.ShowTab(eFormCommonTab.eTabUserMail);
			}
		}
		else
		{
			// For the player's own waypoint, sends request 11805 through SRecall with zero
			// arguments.
			TcpSocket.MudServerMgr.SRecall.SendData(11805, 0, 0);
			base.Hide();
		}
	}
	/// <summary>
	/// Dialog callback: choice 0 buys tokens when the player has at least 5 gold; otherwise it
	/// opens the store prompt, whose choice is handled by StoreCallBack.
	/// </summary>
	public virtual void OnResultBuyAction(int iSel)
	{
		if (iSel == 0)
		{
			if (5 > main.g_PlayerProp.iResGold)
			{
				cGUIForm form = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMultiUse));
				if (form != null)
				{
					(form as cFormMultiUse).m_OnSelected = new IntCallBack(this.StoreCallBack);
					(form as cFormMultiUse).SetContent(string.Empty, main.g_StringTable.GetMessage("multiuse", 3));
					(form as cFormMultiUse).Popup();
				}
			}
			else
			{
				// Shows the wait indicator until the server replies to the purchase.
				cLoadingControl.WaitServerMsg();
				TcpSocket.MudServerMgr.SInput.SendData("buy_token 2");
			}
		}
	}
	/// <summary>
	/// Callback of Button1Click's troop warning: 0 sends the attack regardless and 1 opens the
	/// enlist tab; both close this form, and other values do nothing.
	/// </summary>
	public virtual void OnTroopClickATK(int iSel)
	{
		if (iSel == 0)
		{
			base.Hide();
			TcpSocket.MudServerMgr.SInput.SendData("region_area 6 " + this.m_KingdomGUID);
		}
		if (iSel == 1)
		{
			base.Hide();
			cGUIForm form = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormCommon));
			(form as cFormCommon).ShowTab(eFormCommonTab.eTabEnlist);
		}
	}
	/// <summary>
	/// Button 2: TYPE_0 sends region_area 2 without closing; TYPE_1 runs the same checks as the
	/// attack, but with free tokens of the second kind and command code 5; other modes do nothing.
	/// </summary>
	public virtual void Button2Click()
	{
		cFormMultiUse cFormMultiUse = null;
		cPlayerProp.cCDown cCDown = new cPlayerProp.cCDown();
		cFormMultiUse = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMultiUse)) as cFormMultiUse;
		cFormRegionAreaInfo.eShowType showType = this.m_ShowType;
		if (showType != cFormRegionAreaInfo.eShowType.TYPE_0)
		{
			if (showType == cFormRegionAreaInfo.eShowType.TYPE_1)
			{
				if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(main.g_PlayerProp.m_Formation, null) && main.g_PlayerProp.GetNowFormationHeroCount() != 0)
				{
					// The defend-timer block only applies when the area's kingdom differs from the
					// player's own.
					if (main.g_PlayerProp.PlayerKD != this.m_iKingdom && this.m_iLastTime != 0 && this.iCdTime != 0)
					{
						cFormSysVIM cFormSysVIM = null;
						cFormSysVIM = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormSysVIM)) as cFormSysVIM;
						if (cFormSysVIM != null)
						{
							cFormSysVIM.Parse(main.g_StringTable.GetMessage("regionareainfo_9000"));
						}
					}
					else
					{
						if (main.g_PlayerProp.iToken + main.g_PlayerProp.iFreeToken02 < 1)
						{
							TcpSocket.MudServerMgr.SInput.SendData("buy_token 1");
						}
						else
						{
							if (main.g_PlayerProp.iLevel >= 16)
							{
								int nowTotalHeroTroop = main.g_PlayerProp.GetNowTotalHeroTroop();
								int totalHeroTroop = main.g_PlayerProp.GetTotalHeroTroop();
								if (totalHeroTroop - nowTotalHeroTroop > main.g_PlayerProp.iResTroop)
								{
									// The dialog's answer continues in OnTroopClick.
									cFormMultiUse.SetContent(main.g_StringTable.GetMessage("formmultiuse", 0), main.g_StringTable.GetMessage("raid03_0004"), main.g_StringTable.GetMessage("raid03_0005"));
									cFormMultiUse.m_OnSelected = new IntCallBack(this.OnTroopClick);
									cFormMultiUse.Popup();
									return;
								}
							}
							TcpSocket.MudServerMgr.SInput.SendData("region_area 5 " + this.m_KingdomGUID);
							base.Hide();
						}
					}
				}
				else
				{
					if (cFormMultiUse != null)
					{
						cFormMultiUse.SetContent(main.g_StringTable.GetMessage("multiuse_0002"), main.g_StringTable.GetMessage("formationhero_0003"), 0);
						cFormMultiUse.Popup();
					}
				}
			}
		}
		else
		{
			TcpSocket.MudServerMgr.SInput.SendData("region_area 2 " + this.m_KingdomGUID);
		}
	}
	/// <summary>
	/// Confirmation callback for clearing the combat cooldown before command 5. Choice 0 always
	/// closes the form, and it charges and resends only if GetCD finds the cooldown.
	/// </summary>
	public virtual void OnCleanCD(int iSel)
	{
		if (iSel == 0)
		{
			cPlayerProp.cCDown cCDown = new cPlayerProp.cCDown();
			if (main.g_PlayerProp.GetCD(9, cCDown))
			{
				float iTime = (float)cCDown.iTime;
				// The price is one gold per started 600 seconds, rounded up: 1250 s gives 1250/600
				// ≈ 2.08, so 3 gold.
				int num = Mathf.CeilToInt(iTime / 600f);
				if (main.g_PlayerProp.iResGold < num)
				{
					cGUIForm form = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMultiUse));
					if (form != null)
					{
						(form as cFormMultiUse).m_OnSelected = new IntCallBack(this.StoreCallBack);
						(form as cFormMultiUse).SetContent(string.Empty, main.g_StringTable.GetMessage("multiuse", 3));
						(form as cFormMultiUse).Popup();
					}
				}
				else
				{
					// Clears by the combat cooldown type number, then immediately resends
					// region_area 5 for this GUID.
					int num2 = (int)CT_CoolDown.e.CD_COMBAT_CD_TYPE;
					string str = "clean_cd " + num2;
					TcpSocket.MudServerMgr.SInput.SendData(str);
					TcpSocket.MudServerMgr.SInput.SendData("region_area 5 " + this.m_KingdomGUID);
				}
			}
			base.Hide();
		}
	}
	/// <summary>
	/// Works like OnCleanCD but resends command code 6 after clearing.
	/// </summary>
	public virtual void OnATKCleanCD(int iSel)
	{
		if (iSel == 0)
		{
			cPlayerProp.cCDown cCDown = new cPlayerProp.cCDown();
			if (main.g_PlayerProp.GetCD(9, cCDown))
			{
				float iTime = (float)cCDown.iTime;
				int num = Mathf.CeilToInt(iTime / 600f);
				if (main.g_PlayerProp.iResGold < num)
				{
					cGUIForm form = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMultiUse));
					if (form != null)
					{
						(form as cFormMultiUse).m_OnSelected = new IntCallBack(this.StoreCallBack);
						(form as cFormMultiUse).SetContent(string.Empty, main.g_StringTable.GetMessage("multiuse", 3));
						(form as cFormMultiUse).Popup();
					}
				}
				else
				{
					int num2 = (int)CT_CoolDown.e.CD_COMBAT_CD_TYPE;
					string str = "clean_cd " + num2;
					TcpSocket.MudServerMgr.SInput.SendData(str);
					TcpSocket.MudServerMgr.SInput.SendData("region_area 6 " + this.m_KingdomGUID);
				}
			}
			base.Hide();
		}
	}
	/// <summary>
	/// Button 3: TYPE_0 brings the message input form to the front and closes; TYPE_1 sends
	/// region_area 4 and closes. OnBtnClickBase closes the form again afterwards in every mode.
	/// </summary>
	public virtual void Button3Click()
	{
		cFormInputMsg cFormInputMsg = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormInputMsg)) as cFormInputMsg;
		cFormRegionAreaInfo.eShowType showType = this.m_ShowType;
		if (showType != cFormRegionAreaInfo.eShowType.TYPE_0)
		{
			if (showType == cFormRegionAreaInfo.eShowType.TYPE_1)
			{
				TcpSocket.MudServerMgr.SInput.SendData("region_area 4 " + this.m_KingdomGUID);
				base.Hide();
			}
		}
		else
		{
			if (!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(cFormInputMsg, null))
			{
				((cGUIForm)cFormInputMsg).ShowToFront();
			}
			base.Hide();
		}
	}
	/// <summary>
	/// Callback of Button2Click's troop warning, mirroring OnTroopClickATK with command code 5.
	/// </summary>
	public virtual void OnTroopClick(int iSel)
	{
		if (iSel == 0)
		{
			base.Hide();
			TcpSocket.MudServerMgr.SInput.SendData("region_area 5 " + this.m_KingdomGUID);
		}
		if (iSel == 1)
		{
			base.Hide();
			cGUIForm form = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormCommon));
			(form as cFormCommon).ShowTab(eFormCommonTab.eTabEnlist);
		}
	}
	/// <summary>
	/// Only TYPE_1 sends region_area 7; the caller closes the form in every mode.
	/// </summary>
	public virtual void Button4Click()
	{
		cFormRegionAreaInfo.eShowType showType = this.m_ShowType;
		if (showType == cFormRegionAreaInfo.eShowType.TYPE_1)
		{
			TcpSocket.MudServerMgr.SInput.SendData("region_area 7 " + this.m_KingdomGUID);
		}
	}
	/// <summary>
	/// Recon of the owner: players at or above the VIP requirement send user_status 202. Others go
	/// through OnAskGem, which sends user_status 201, confirmed by a spend dialog unless spend flag
	/// 29 is already set.
	/// </summary>
	public virtual void Button5Click()
	{
		bool flag = true;
		if (main.g_PlayerProp.iVIPLevel >= this.m_iReconPlayerVIPReq)
		{
			TcpSocket.MudServerMgr.SInput.SendData("user_status 202 " + this.m_szOwner);
		}
		else
		{
			if (main.g_PlayerProp.m_bSpendFlag[29] == flag)
			{
				this.OnAskGem(0);
			}
			else
			{
				cFormAskSpend cFormAskSpend = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormAskSpend)) as cFormAskSpend;
				if (cFormAskSpend != null)
				{
					string text = string.Format(main.g_StringTable.GetMessage("regionareainfo_9002"), this.m_iReconPlayerCost, this.m_iReconPlayerVIPReq);
					// Gives the dialog the same index 29 that the check above reads.
					cFormAskSpend.SetSpendCheck(29);
					cFormAskSpend.SetContent(text);
					cFormAskSpend.m_OnSelected = new IntCallBack(this.OnAskGem);
					cFormAskSpend.Popup();
				}
			}
		}
	}
	/// <summary>
	/// Choice 0 sends the paid recon when gold covers m_iReconPlayerCost; otherwise it offers the
	/// store.
	/// </summary>
	public virtual void OnAskGem(int btn)
	{
		if (btn == 0)
		{
			if (main.g_PlayerProp.iResGold < this.m_iReconPlayerCost)
			{
				cGUIForm form = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMultiUse));
				if (form != null)
				{
					(form as cFormMultiUse).m_OnSelected = new IntCallBack(this.StoreCallBack);
					(form as cFormMultiUse).SetContent(main.g_StringTable.GetMessage("UIAccountSettingMsg_003"), main.g_StringTable.GetMessage("multiuse", 3));
					(form as cFormMultiUse).Popup();
				}
			}
			else
			{
				TcpSocket.MudServerMgr.SInput.SendData("user_status 201 " + this.m_szOwner);
			}
		}
	}
	/// <summary>
	/// Store prompt callback; choice 0 hands control to CashFlowControl.
	/// </summary>
	public virtual void StoreCallBack(int btn)
	{
		if (btn == 0)
		{
			main.g_PlayerProp.CashFlowControl();
		}
	}
	/// <summary>
	/// Tag 0 just closes the form. Tags 1 and 2 leave closing to their own methods, which close
	/// only on some paths; tags 3 to 5 close after their method returns.
	/// </summary>
	public virtual void OnBtnClickBase(cGUIBase obj)
	{
		int num = obj.m_iTag;
		if (num != 0)
		{
			if (num == 1)
			{
				this.Button1Click();
			}
			else
			{
				if (num == 2)
				{
					this.Button2Click();
				}
				else
				{
					if (num == 3)
					{
						this.Button3Click();
						base.Hide();
					}
					else
					{
						if (num == 4)
						{
							this.Button4Click();
							base.Hide();
						}
						else
						{
							if (num == 5)
							{
								this.Button5Click();
								base.Hide();
							}
						}
					}
				}
			}
		}
		else
		{
			base.Hide();
		}
	}
	/// <summary>
	/// Asks the server for the owner's player info; the form stays open.
	/// </summary>
	public virtual void OnBtnInfoClick(cGUIBase obj)
	{
		TcpSocket.MudServerMgr.SPlayerInfo.SendData(this.m_szOwner);
	}
	/// <summary>
	/// Makes buttons 0..4 visible again, then hides or captions buttons 1..4 by mode and stores the
	/// mode; caption indices are "regionareainfo" messages.
	/// </summary>
	public virtual void SetShowType(cFormRegionAreaInfo.eShowType inType)
	{
		int num = 0;
		while (num < 5)
		{
			((cGUIBase)this.m_btn[num]).SetVisible(true);
			num++;
		}
		cFormRegionAreaInfo.eShowType showType = inType;
		if (showType != cFormRegionAreaInfo.eShowType.TYPE_0)
		{
			if (showType != cFormRegionAreaInfo.eShowType.TYPE_1)
			{
				if (showType != cFormRegionAreaInfo.eShowType.TYPE_2)
				{
					if (showType == cFormRegionAreaInfo.eShowType.TYPE_3)
					{
						// TYPE_3 keeps buttons 1..4 visible but blank.
						this.m_btn[1].SetCaption(string.Empty);
						this.m_btn[2].SetCaption(string.Empty);
						this.m_btn[3].SetCaption(string.Empty);
						this.m_btn[4].SetCaption(string.Empty);
						this.m_ShowType = cFormRegionAreaInfo.eShowType.TYPE_3;
					}
				}
				else
				{
					// TYPE_2 offers only button 1, and only when iManager has bit 1.
					if ((this.iManager & 1) != 0)
					{
						this.m_btn[1].SetCaption(main.g_StringTable.GetMessage("regionareainfo", 121));
					}
					else
					{
						((cGUIBase)this.m_btn[1]).SetVisible(false);
					}
					((cGUIBase)this.m_btn[2]).SetVisible(false);
					((cGUIBase)this.m_btn[3]).SetVisible(false);
					((cGUIBase)this.m_btn[4]).SetVisible(false);
					this.m_ShowType = cFormRegionAreaInfo.eShowType.TYPE_2;
				}
			}
			else
			{
				this.m_btn[1].SetCaption(main.g_StringTable.GetMessage("regionareainfo", 111));
				// Button 3 needs bit 2 and level 45, button 2 needs bit 4 and level 28, and button
				// 4 needs bit 8; a missing condition hides the button. For example, iManager 6 at
				// level 30 hides button 3, shows button 2 and hides button 4.
				if ((this.iManager & 2) != 0 && main.g_PlayerProp.iLevel >= 45)
				{
					this.m_btn[3].SetCaption(main.g_StringTable.GetMessage("regionareainfo", 112));
				}
				else
				{
					((cGUIBase)this.m_btn[3]).SetVisible(false);
				}
				if ((this.iManager & 4) != 0 && main.g_PlayerProp.iLevel >= 28)
				{
					this.m_btn[2].SetCaption(main.g_StringTable.GetMessage("regionareainfo", 113));
				}
				else
				{
					((cGUIBase)this.m_btn[2]).SetVisible(false);
				}
				if ((this.iManager & 8) != 0)
				{
					this.m_btn[4].SetCaption(main.g_StringTable.GetMessage("regionareainfo", 114));
				}
				else
				{
					((cGUIBase)this.m_btn[4]).SetVisible(false);
				}
				this.m_ShowType = cFormRegionAreaInfo.eShowType.TYPE_1;
			}
		}
		else
		{
			this.m_btn[1].SetCaption(main.g_StringTable.GetMessage("regionareainfo", 101));
			// On the player's own area, button 2 appears from level 28 and button 4 is always
			// hidden.
			if (main.g_PlayerProp.iLevel >= 28)
			{
				this.m_btn[2].SetCaption(main.g_StringTable.GetMessage("regionareainfo", 102));
			}
			else
			{
				((cGUIBase)this.m_btn[2]).SetVisible(false);
			}
			this.m_btn[3].SetCaption(main.g_StringTable.GetMessage("regionareainfo", 103));
			((cGUIBase)this.m_btn[4]).SetVisible(false);
			this.m_ShowType = cFormRegionAreaInfo.eShowType.TYPE_0;
		}
	}
	/// <summary>
	/// Tag 0 moves left and tag 1 moves right, wrapping at both ends; with 3 names, left from 0
	/// goes to 2 and right from 2 goes back to 0.
	/// </summary>
	public virtual void OnBtnLRClick(cGUIBase inObj)
	{
		int num = inObj.m_iTag;
		if (num != 0)
		{
			if (num == 1)
			{
				this.m_arraySel++;
				if (this.m_arraySel >= this.m_strArray.length)
				{
					this.m_arraySel = 0;
				}
			}
		}
		else
		{
			this.m_arraySel--;
			if (this.m_arraySel < 0)
			{
				this.m_arraySel = this.m_strArray.length - 1;
			}
		}
		// With no names nothing is shown, and m_arraySel may sit at -1 or 0 until the next
		// ServerUpdate resets it.
		if (this.m_strArray.length != 0)
		{
			this.m_labText[4].SetCaption((string)this.m_strArray[this.m_arraySel]);
		}
	}
	/// <summary>
	/// While the form is visible with a deadline, recomputes the seconds left each frame and shows
	/// them in labText[3]. On reaching zero it shows 00:00:00 and clears both fields, which lifts
	/// the attack block.
	/// </summary>
	public override void OnUpdate()
	{
		if (base.IsVisible() && this.m_iLastTime != 0)
		{
			// Deadline minus current time, truncated: a deadline of 1300 at time 1100.6 gives 199.
			this.iCdTime = (int)((float)this.m_iLastTime - Time.realtimeSinceStartup);
			if (this.iCdTime > 0)
			{
				this.m_labText[3].SetCaption(cMapHelper.CVT_TimeToHHMMSS(this.iCdTime));
			}
			else
			{
				this.m_labText[3].SetCaption("00:00:00");
				this.m_iLastTime = 0;
				this.iCdTime = 0;
			}
		}
		base.OnUpdate();
	}
	/// <summary>
	/// Fills the form from one server record; it must run after OnNewComponent has wired every
	/// label and button it touches.
	/// </summary>
	public virtual void ServerUpdate(CT_RegionAreaInfo inData)
	{
		int num = 0;
		int value = inData.iEvilType.Value;
		string text = null;
		// iPos is one-based, so the map manager is queried with iPos - 1.
		c2DMapWaypointProp c2DMapWaypointProp = main.g_2DMapManager.QueryCurrentMapWaypointProp(inData.iPos.Value - 1);
		c2DMapWaypointExPropBase c2DMapWaypointExPropBase = null;
		c2DMapWaypointExPropBase = main.g_2DMapManager.QueryCurrentMapWaypointExProp(inData.iPos.Value - 1);
		this.m_szOwner = c2DMapWaypointExPropBase.GetString(0);
		this.m_iKingdom = c2DMapWaypointExPropBase.GetInt(1);
		int num2 = 0;
		int num3;
		num3 = default(int);
		int num4;
		num4 = default(int);
		this.iManager = inData.iManager.Value;
		this.m_KingdomGUID = c2DMapWaypointProp.GUID;
		num2 = 0;
		// Finds the first of nine triples whose inclusive range holds the evil value; for example,
		// 95 lands in 71..100, index 1.
		while (num2 < 9)
		{
			num3 = this.m_aEvilLevel[num2 * 3];
			num4 = this.m_aEvilLevel[num2 * 3 + 1];
			if (num3 <= value && value <= num4)
			{
				break;
			}
			num2++;
		}
		// No range matched (for example, a value of 0), so index 0 is used.
		if (num2 == 9)
		{
			num2 = 0;
		}
		num = num2;
		this.m_iLastTime = inData.iDefendTime.Value;
		// The title shows the level, the kingdom text (message id kingdom + 1000) in brackets, and
		// the owner.
		text = string.Format("Lv.{0} [{1}]{2}", inData.iLevel.Value, main.g_StringTable.GetMessage("regionareainfo", this.m_iKingdom + 1000), this.m_szOwner);
		this.m_labText[0].SetCaption(text);
		this.m_strArray = new UnityScript.Lang.Array();
		this.m_arraySel = 0;
		MudDataMixedArray mudDataMixedArray = inData.aSubName.Value;
		int count = mudDataMixedArray.GetCount();
		num2 = 0;
		while (num2 < count)
		{
			this.m_strArray.Add(mudDataMixedArray.GetItem_STRING(num2));
			num2++;
		}
		this.m_labText[4].SetCaption(string.Empty);
		if (count > 0)
		{
			this.m_labText[4].SetCaption((string)this.m_strArray[0]);
		}
		// The arrows appear only when there is more than one name to cycle.
		if (count > 1)
		{
			((cGUIBase)this.m_btnLR[0]).Show();
			((cGUIBase)this.m_btnLR[1]).Show();
		}
		else
		{
			((cGUIBase)this.m_btnLR[0]).Hide();
			((cGUIBase)this.m_btnLR[1]).Hide();
		}
		this.m_labText[1].SetCaption(inData.sOwnerName.Value);
		((cGUIBase)this.m_labText[2]).SetTextColor(cGUIDesktop.g_GUIColor[this.m_aEvilLevel[num * 3 + 2].ToString()]);
		// The rank text is "regionareainfo" message num + 10, colored by that triple's color key
		// above.
		this.m_labText[2].SetCaption(main.g_StringTable.GetMessage("regionareainfo", num + 10));
		// The timer label starts blank when there is no time left; otherwise it shows the server's
		// remaining seconds.
		if (this.m_iLastTime <= 0)
		{
			this.m_labText[3].SetCaption(string.Empty);
		}
		else
		{
			this.m_labText[3].SetCaption(cMapHelper.CVT_TimeToHHMMSS(this.m_iLastTime));
		}
		this.m_layoutText.ClearAll();
		string text2 = inData.sUserMsg.Value;
		string value2 = null;
		num2 = 0;
		// Replaces each filter entry with "***" in list order, so a later entry works on text
		// already masked by earlier ones.
		while (num2 < main.g_MsgFilter.Count)
		{
			value2 = (string)main.g_MsgFilter[num2];
			text2 = text2.Replace(value2, "***");
			num2++;
		}
		this.m_layoutText.ParseMsg(text2);
		// Turns the remaining seconds into a deadline on the realtimeSinceStartup clock; for
		// example, 300 s at time 1000.4 becomes 1300. This must come after the timer label above,
		// which used the raw seconds.
		this.m_iLastTime = (int)(Time.realtimeSinceStartup + (float)this.m_iLastTime);
		// The owner check uses the name from the waypoint ex-prop, while the kingdom comparison
		// uses the record's iMyKingdom.
		if (this.m_szOwner == main.g_PlayerProp.PlayerName)
		{
			this.SetShowType(cFormRegionAreaInfo.eShowType.TYPE_0);
		}
		else
		{
			if (this.m_iKingdom == inData.iMyKingdom.Value)
			{
				this.SetShowType(cFormRegionAreaInfo.eShowType.TYPE_1);
			}
			else
			{
				this.SetShowType(cFormRegionAreaInfo.eShowType.TYPE_2);
			}
		}
		// The arena line is blank below the ArenaActiveLv level; above it, 0 shows the
		// UIArena_0013 text, and any other value is appended as a number.
		int arenaActiveLevel = main.g_StringTable.GetInt("ArenaActiveLv", "value");
		if (main.g_PlayerProp.iLevel < arenaActiveLevel)
		{
			this.m_LabArena.SetCaption(string.Empty);
		}
		else
		{
			int value3 = inData.iArena.Value;
			if (value3 == 0)
			{
				this.m_LabArena.SetCaption(main.g_StringTable.GetMessage("UIArena_0011") + main.g_StringTable.GetMessage("UIArena_0013"));
			}
			else
			{
				this.m_LabArena.SetCaption(main.g_StringTable.GetMessage("UIArena_0011") + value3);
			}
		}
	}
}
