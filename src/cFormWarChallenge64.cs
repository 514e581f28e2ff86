/*
 * Runs the war challenge screen that the server fills in. ServerSetData turns the server's
 * relative countdowns into absolute deadlines on the Time.realtimeSinceStartup clock and sets
 * state, names, the record text and the battle messages. OnUpdate then redraws the total countdown
 * and the challenge countdown each frame, and shows or hides the protect and cooldown panels.
 * m_iState decides which "challenge" command the second function button sends and whether that
 * button is enabled. OnShow saves the current area type, and unloadform uses it on exit to decide
 * which views to bring back.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class cFormWarChallenge64 : cGUIForm
{
	/// <summary>
	/// Five caption labels, filled by "labelCaption" components by tag and set in OnLanguage, from
	/// index 0 to 4.
	/// </summary>
	public cGUILabel[] m_labCaption;
	
	public cGUIPanel m_panelTitle;
	
	public cGUIPanel m_panelProtect;
	
	public cGUIPanel m_ChallengeTimeBase;
	
	public cGUIButton[] m_btnFunc;
	
	public ArrayList m_PlayerList;
	
	public cGUILabel[] m_labInfo;
	
	public cGUILabel[] m_labTime;
	
	public cGUILayout m_LayoutMsg;
	
	/// <summary>
	/// Absolute deadline in seconds on the Time.realtimeSinceStartup clock, not a duration.
	/// OnUpdate subtracts the current clock to get the seconds remaining. m_iProtectTime and
	/// m_iChallengeTime work the same way.
	/// </summary>
	public int m_iTotalTime;
	
	public int m_iProtectTime;
	
	public int m_iChallengeTime;
	
	/// <summary>
	/// Challenge state from the server. It starts at -1 before any data arrives. States -1 and 0
	/// make button 1 send a command, and state 1 disables that button.
	/// </summary>
	public int m_iState;
	
	public cGUIPanel m_panelHeroIcon;
	
	public cGUILabel[] m_labHeroData;
	
	public cGUIButton m_BtnChat;

	/// <summary>
	/// Area type saved in OnShow. unloadform reads it to decide which UI to restore.
	/// </summary>
	private int m_MapArea;
	
	public cFormWarChallenge64()
	{
		this.m_labCaption = new cGUILabel[5];
		this.m_btnFunc = new cGUIButton[2];
		this.m_PlayerList = new ArrayList();
		this.m_labInfo = new cGUILabel[3];
		this.m_labTime = new cGUILabel[2];
		this.m_iState = -1;
		this.m_labHeroData = new cGUILabel[3];
	}
	
	/// <summary>
	/// Stores each designer component in its field by m_ID and wires click handlers. Tagged ids use
	/// m_iTag as the array index, so a tag must fit its array: 0-4 for captions, 0-1 for buttons
	/// and times, 0-2 for info and hero data. A larger tag throws IndexOutOfRangeException. Unknown
	/// ids are ignored.
	/// </summary>
	public override void OnNewComponent(cGUIBase obj)
	{
		string id = obj.m_ID;
		if (id == "BtnExit")
		{
			cGUIButton btnExit = obj as cGUIButton;
			btnExit.m_OnMouseClick = this.OnExitClick;
		}
		else
		{
			if (id == "panelTitle")
			{
				this.m_panelTitle = obj as cGUIPanel;
			}
			else
			{
				if (id == "labelCaption")
				{
					this.m_labCaption[obj.m_iTag] = obj as cGUILabel;
				}
				else
				{
					if (id == "btnFunc")
					{
						this.m_btnFunc[obj.m_iTag] = obj as cGUIButton;
						this.m_btnFunc[obj.m_iTag].m_OnMouseClick = sender => this.OnMouseClick(sender as cGUIButton);
					}
					else
					{
						if (id == "LabelInfo")
						{
							this.m_labInfo[obj.m_iTag] = obj as cGUILabel;
						}
						else
						{
							if (id == "labelTime")
							{
								this.m_labTime[obj.m_iTag] = obj as cGUILabel;
							}
							else
							{
								if (id == "MsgLayout")
								{
									this.m_LayoutMsg = obj as cGUILayout;
								}
								else
								{
									if (id == "proBase")
									{
										this.m_panelProtect = obj as cGUIPanel;
									}
									else
									{
										if (id == "CDBase")
										{
											this.m_ChallengeTimeBase = obj as cGUIPanel;
										}
										else
										{
											if (id == "BtnChat")
											{
												this.m_BtnChat = obj as cGUIButton;
												this.m_BtnChat.m_OnMouseClick = this.OnChatClick;
											}
											else
											{
												if (id == "heroIcon")
												{
													this.m_panelHeroIcon = obj as cGUIPanel;
												}
												else
												{
													if (id == "heroData")
													{
														this.m_labHeroData[obj.m_iTag] = obj as cGUILabel;
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Toggles the chat channel form: brings it to front if hidden, hides it if visible. Does
	/// nothing if that form is not registered on the desktop.
	/// </summary>
	public virtual void OnChatClick(cGUIBase obj)
	{
		cGUIForm fChat = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormChannel));
		if (fChat != null)
		{
			if (!fChat.IsVisible())
			{
				fChat.ShowToFront();
			}
			else
			{
				fChat.Hide();
			}
		}
	}
	
	/// <summary>
	/// Assumes OnNewComponent has already filled every caption, button and title slot, since each
	/// one is used without a null check.
	/// </summary>
	public override void OnLanguage()
	{
		string uIWarChallenge_0002 = main.g_StringTable.GetMessage("UIWarChallenge_0002");
		cGUILabel labelCaption = m_labCaption[0];
		labelCaption.SetCaption(uIWarChallenge_0002);
		uIWarChallenge_0002 = main.g_StringTable.GetMessage("UIWarChallenge_0003");
		cGUILabel labelCaption2 = m_labCaption[1];
		labelCaption2.SetCaption(uIWarChallenge_0002);
		uIWarChallenge_0002 = main.g_StringTable.GetMessage("UIWarChallenge_0004");
		cGUILabel labelCaption3 = m_labCaption[2];
		labelCaption3.SetCaption(uIWarChallenge_0002);
		uIWarChallenge_0002 = main.g_StringTable.GetMessage("UIWarChallenge_0005");
		cGUILabel labelCaption4 = m_labCaption[3];
		labelCaption4.SetCaption(uIWarChallenge_0002);
		uIWarChallenge_0002 = main.g_StringTable.GetMessage("UIWarChallenge_0008");
		cGUILabel labelCaption5 = m_labCaption[4];
		labelCaption5.SetCaption(uIWarChallenge_0002);
		uIWarChallenge_0002 = main.g_StringTable.GetMessage("UIWarChallenge_0020");
		(this.m_BtnChat).SetCaption(uIWarChallenge_0002);
		uIWarChallenge_0002 = main.g_StringTable.GetMessage("UIWarChallenge_0023");
		cGUIButton mBtnFunc = m_btnFunc[0];
		mBtnFunc.SetCaption(uIWarChallenge_0002);
		uIWarChallenge_0002 = main.g_StringTable.GetMessage("UIWarChallenge_0007");
		cGUIButton mBtnFunc2 = m_btnFunc[1];
		mBtnFunc2.SetCaption(uIWarChallenge_0002);
		uIWarChallenge_0002 = main.g_StringTable.GetMessage("UIWarTitle_0001");
		cGUIPanel mPanelTitle = m_panelTitle;
		mPanelTitle.SetCaption(uIWarChallenge_0002);
	}
	
	public override void OnReady()
	{
		this.OnLanguage();
	}
	
	/// <summary>
	/// Hides the challenge info form so it and this form are not shown together.
	/// </summary>
	public override void OnShow()
	{
		cFormWarChallengeInfo fWarChallengeInfo = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormWarChallengeInfo)) as cFormWarChallengeInfo;
		((cGUIForm)fWarChallengeInfo).Hide();
		// Saves the area now so that exit restores the view for the area this form was opened in.
		this.m_MapArea = main.g_PlayerProp.iAreaType;
		this.SetHeroData();
	}
	
	/// <summary>
	/// Fills the three hero labels from the main hero and the first three personal equipment slots.
	/// Items of main type 801 and 803 add their "main_attr_base" value to separate totals. Example:
	/// tactics 2500 and an 801 item with base 10 give 10 + 2500/100 = 35 for label 0. An 803 item
	/// with base 40 then gives 35*100 + 40 = 3540 for label 1. Label 2 shows the hero name.
	/// </summary>
	public virtual void SetHeroData()
	{
		cHero hero = main.g_PlayerProp.GetHero(main.g_PlayerProp.m_iMainHeroID);
		cEquipItem item = null;
		int attr_base = 0;
		int[] attrNum = new int[]
		{
			0,
			0,
			0
		};
		if (main.g_PlayerProp != null)
		{
			// The icon path is the texture folder plus the integer "icon" value stored under the
			// main hero id.
			string icon = "Assets/Resources/Interface/Texture/" + main.g_StringTable.GetInt(main.g_PlayerProp.m_iMainHeroID.ToString(), "icon");
			this.m_panelHeroIcon.SetIcon(icon);
		}
		int i = 0;
		while (i < 3)
		{
			item = main.g_PlayerProp.m_PersonalEquipArray[i];
			if (item != null)
			{
				int itemMainType = item.GetItemMainType();
				if (itemMainType == 801)
				{
					attr_base = main.g_StringTable.GetInt(item.m_iItemID.ToString(), "main_attr_base");
					attrNum[0] += attr_base;
				}
				else if (itemMainType == 802)
				{
					attr_base = main.g_StringTable.GetInt(item.m_iItemID.ToString(), "main_attr_base");
					attrNum[1] += attr_base;
				}
				else if (itemMainType == 803)
				{
					attr_base = main.g_StringTable.GetInt(item.m_iItemID.ToString(), "main_attr_base");
					attrNum[2] += attr_base;
				}
			}
			i++;
		}
		// Integer division drops any remainder, so tactics 2599 adds 25.
		attrNum[0] += hero.m_iTactics / 100;
		cGUILabel mLabHeroData = this.m_labHeroData[0];
		mLabHeroData.SetCaption("" + attrNum[0]);
		// Packs the first total into the hundreds and above, with the 803 total added on top.
		attrNum[2] = attrNum[0] * 100 + attrNum[2];
		mLabHeroData = this.m_labHeroData[1];
		mLabHeroData.SetCaption("" + attrNum[2]);
		mLabHeroData = this.m_labHeroData[2];
		mLabHeroData.SetCaption(hero.m_szName);
	}
	
	public override void OnHide()
	{
	}
	
	/// <summary>
	/// Tells the server the player left, restores the area views, then hides this form.
	/// </summary>
	public virtual void OnExitClick(cGUIBase obj)
	{
		TcpSocket.MudServerMgr.SInput.SendData("challenge 7");
		this.unloadform();
		((cGUIForm)this).Hide();
	}
	
	/// <summary>
	/// Button tag 0 opens the hero function list. Tag 1 sends "challenge 5" in state -1 and
	/// "challenge 6" in state 0, and nothing in any other state. Other tags are ignored.
	/// </summary>
	public virtual void OnMouseClick(cGUIButton obj)
	{
		int itagchk = obj.m_iTag;
		if (itagchk != 0)
		{
			if (itagchk != 1) { return; }
			if (this.m_iState == -1)
			{
				TcpSocket.MudServerMgr.SInput.SendData("challenge 5");
			}
			if (this.m_iState == 0)
			{
				TcpSocket.MudServerMgr.SInput.SendData("challenge 6");
			}
		}
		else
		{
			cGUIForm fHeroFunction = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormHeroFunctionList));
			if (fHeroFunction != null)
			{
				((cFormHeroFunctionList)fHeroFunction).ShowToFront();
			}
		}
	}
	
	/// <summary>
	/// Reads the server record by position: 0 total seconds, 1 attacker name, 2 server number, 3
	/// challenge seconds, 4 protect seconds, 5 state, 6 message list. Relative seconds become
	/// deadlines: 90 received at clock 1000.4 becomes (int)1090.4 = 1090.
	/// </summary>
	public virtual void ServerSetData(MudDataMixedArray pArryData)
	{
		this.m_iTotalTime = (int)((float)pArryData.GetItem_INT(0) + Time.realtimeSinceStartup);
		string att_name = pArryData.GetItem_STRING(1);
		int server_number = pArryData.GetItem_INT(2);
		this.m_iChallengeTime = (int)((float)pArryData.GetItem_INT(3) + Time.realtimeSinceStartup);
		this.m_iProtectTime = (int)((float)pArryData.GetItem_INT(4) + Time.realtimeSinceStartup);
		this.m_iState = pArryData.GetItem_INT(5);
		// An empty attacker name leaves the previous caption in place.
		if (!string.IsNullOrEmpty(att_name))
		{
			this.m_labInfo[0].SetCaption(att_name);
		}
		// The number is appended to a fixed prefix: 3 gives "UIWarRecord_0003", and 12 gives
		// "UIWarRecord_00012".
		string recordKey = "UIWarRecord_000" + server_number;
		this.m_labInfo[2].SetCaption(main.g_StringTable.GetMessage(recordKey));
		// Each message entry is a nested array of key, attacker name and defender name. The key is
		// translated, its <ATT_NAME> and <DEF_NAME> markers are replaced, and the result is
		// appended to the message layout.
		MudDataMixedArray pTagList = pArryData.GetItem_MIXEDARRAY(6);
		if (pTagList != null)
		{
			int i = 0;
			while (i < pTagList.GetCount())
			{
				MudDataMixedArray pMsgData = pTagList.GetItem_MIXEDARRAY(i);
				string msgKey = pMsgData.GetItem_STRING(0);
				string attName = pMsgData.GetItem_STRING(1);
				string defName = pMsgData.GetItem_STRING(2);
				msgKey = main.g_StringTable.Translate(msgKey);
				msgKey = msgKey.Replace("<ATT_NAME>", attName);
				msgKey = msgKey.Replace("<DEF_NAME>", defName);
				this.m_LayoutMsg.ParseMsg(msgKey);
				i++;
			}
		}
		// State 1 disables button 1 and greys its text. State -1 enables it with the 0011 caption,
		// and any other state enables it with the 0007 caption. OnUpdate may still re-disable it
		// in state 0 while the challenge countdown runs.
		if (this.m_iState == 1)
		{
			cGUILabel labInfo = m_labInfo[1];
			string uIWarplayer_ = main.g_StringTable.GetMessage("UIWarplayer_0001");
			labInfo.SetCaption(uIWarplayer_);
			(this.m_btnFunc[1]).m_bEnabled = false;
			((cGUIBase)m_btnFunc[1]).SetTextColor((Color)cGUIDesktop.g_GUIColor["90701003"]);
			uIWarplayer_ = main.g_StringTable.GetMessage("UIWarChallenge_0007");
			cGUIButton btn = m_btnFunc[1];
			btn.SetCaption(uIWarplayer_);
		}
		else
		{
			if (this.m_iState == -1)
			{
				cGUILabel labInfo2 = m_labInfo[1];
				string uIWarplayer_2 = main.g_StringTable.GetMessage("UIWarplayer_0001");
				labInfo2.SetCaption(uIWarplayer_2);
				this.m_btnFunc[1].m_bEnabled = true;
				((cGUIBase)m_btnFunc[1]).SetTextColor((Color)cGUIDesktop.g_GUIColor["90701001"]);
				uIWarplayer_2 = main.g_StringTable.GetMessage("UIWarChallenge_0011");
				cGUIButton btn2 = m_btnFunc[1];
				btn2.SetCaption(uIWarplayer_2);
			}
			else
			{
				cGUILabel labInfo3 = m_labInfo[1];
				string uIWarplayer_3 = main.g_StringTable.GetMessage("UIWarplayer_0000");
				labInfo3.SetCaption(uIWarplayer_3);
				this.m_btnFunc[1].m_bEnabled = true;
				((cGUIBase)m_btnFunc[1]).SetTextColor((Color)cGUIDesktop.g_GUIColor["90701001"]);
				uIWarplayer_3 = main.g_StringTable.GetMessage("UIWarChallenge_0007");
				cGUIButton btn3 = m_btnFunc[1];
				btn3.SetCaption(uIWarplayer_3);
			}
		}
		// Server data is enough to open the form, so it comes to front even if it was hidden.
		if (!this.IsVisible())
		{
			((cGUIForm)this).ShowToFront();
		}
	}
	
	/// <summary>
	/// While visible, turns each deadline back into seconds remaining, clamps it at zero and
	/// formats it. Example: 3725 gives "01:02:05", 125 gives "02:05" and 45 gives "00:45".
	/// </summary>
	public override void OnUpdate()
	{
		if (this.IsVisible())
		{
			int time = this.m_iTotalTime;
			int time2 = this.m_iProtectTime;
			int remainTime2 = this.m_iChallengeTime;
			string staticTimeText = null;
			int hour = 0;
			int minite = 0;
			int seconds = 0;
			// The float subtraction is truncated, so 1090 - 1030.2 = 59.8 shows as 59.
			time = (int)((float)time - Time.realtimeSinceStartup);
			if (time <= 0)
			{
				time = 0;
				// Once the total time runs out, the message layout is cleared on every frame for
				// as long as the form stays visible.
				this.m_LayoutMsg.ClearAll();
			}
			hour = time / 3600;
			minite = time % 3600 / 60;
			seconds = time % 3600 % 60;
			if (hour > 0)
			{
				staticTimeText = staticTimeText + hour.ToString("00") + ":" + minite.ToString("00") + ":" + seconds.ToString("00");
			}
			else
			{
				if (minite > 0)
				{
					staticTimeText = staticTimeText + minite.ToString("00") + ":" + seconds.ToString("00");
				}
				else
				{
					staticTimeText = staticTimeText + "00:" + seconds.ToString("00");
				}
			}
			this.m_labTime[0].SetCaption(staticTimeText);
			time2 = (int)((float)time2 - Time.realtimeSinceStartup);
			if (time2 <= 0)
			{
				time2 = 0;
				(this.m_panelProtect).Hide();
			}
			else
			{
				(this.m_panelProtect).Show();
			}
			// In state 0, button 1 is disabled while the challenge countdown runs and enabled once
			// it reaches zero. In other states only the cooldown panel changes.
			remainTime2 = (int)((float)remainTime2 - Time.realtimeSinceStartup);
			if (remainTime2 <= 0)
			{
				remainTime2 = 0;
				(this.m_ChallengeTimeBase).Hide();
				if (this.m_iState == 0)
				{
					(this.m_btnFunc[1]).m_bEnabled = true;
				}
			}
			else
			{
				(this.m_ChallengeTimeBase).Show();
				if (this.m_iState == 0)
				{
					(this.m_btnFunc[1]).m_bEnabled = false;
				}
			}
			hour = remainTime2 / 3600;
			minite = remainTime2 % 3600 / 60;
			seconds = remainTime2 % 3600 % 60;
			// Reset here because the total-time text above is built in the same variable.
			staticTimeText = string.Empty;
			if (hour > 0)
			{
				staticTimeText = staticTimeText + hour.ToString("00") + ":" + minite.ToString("00") + ":" + seconds.ToString("00");
			}
			else
			{
				if (minite > 0)
				{
					staticTimeText = staticTimeText + minite.ToString("00") + ":" + seconds.ToString("00");
				}
				else
				{
					staticTimeText = staticTimeText + "00:" + seconds.ToString("00");
				}
			}
			this.m_labTime[1].SetCaption(staticTimeText);
		}
		base.OnUpdate();
	}
	
	/// <summary>
	/// Restores the views for the area saved in OnShow. Area 6 sends message 11805 and turns the
	/// city display back on. Areas 4 and 7 bring the main top and bottom bars to front. Any other
	/// non-zero area turns the 2D map display back on.
	/// </summary>
	public virtual void unloadform()
	{
		object form = null;
		if (this.m_MapArea == 6)
		{
			TcpSocket.MudServerMgr.SRecall.SendData(11805, 0, 0);
			main.g_CityManager.SwitchDisplay(true);
		}
		else
		{
			if (this.m_MapArea == 4)
			{
				form = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMainTop));
				((cFormMainTop)form).ShowToFront();
				form = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMainBottom));
				((cFormMainBottom)form).ShowToFront();
			}
			else
			{
				// This test reads the current iAreaType rather than m_MapArea. It shows the bottom
				// bar, and when the second raid form exists it hides raid forms 1 and 3, resets
				// the raid 1 background and brings raid 2 to front.
				if (main.g_PlayerProp.iAreaType == 5)
				{
					((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMainBottom)).ShowToFront();
					cGUIForm fMap1 = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormRaid01));
					cGUIForm fMap2 = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormRaid02));
					if (fMap2 != null)
					{
						((cFormRaid01)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormRaid01))).Hide();
						((cFormRaid03)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormRaid03))).Hide();
						((cFormRaid01)fMap1).SetBackGround();
						((cFormRaid02)fMap2).ShowToFront();
					}
				}
				else
				{
					if (this.m_MapArea == 7)
					{
						form = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMainTop));
						((cFormMainTop)form).ShowToFront();
						form = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMainBottom));
						((cFormMainBottom)form).ShowToFront();
					}
					else
					{
						if (this.m_MapArea != 0)
						{
							main.g_2DMapManager.SwitchMapDisplay(true);
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Empties the battle message layout on request.
	/// </summary>
	public virtual void ClearMsg()
	{
		this.m_LayoutMsg.ClearAll();
	}
}
