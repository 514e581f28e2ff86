/// <summary>
/// Shows the schedule of one resource war. SetContent takes a server array of 3 or 4 items, stores
/// the war ID, looks up the war type and three daily time windows in the string table, and fills
/// one panel (3 items) or two panels (4 items) with a start time and a state message. It then hides
/// the mask form and brings itself to the front. OnNewComponent must first bind every control by
/// its ID, and OnReady then captions and colours the fixed labels. The join button sends the stored
/// war ID to the server, and camera and 2D map control are switched off while the form is shown.
/// </summary>
[System.Serializable]
public class cFormResourceWarList : cGUIForm
{
	public cGUIButton m_BtnExit;
	public cGUIPanel m_PanelTitle;
	public cGUIPanel m_Panel1;
	public cGUIPanel m_Panel2;
	/// <summary>
	/// Ten labels per panel, indexed by each control's m_iTag. Indexes 4 and 5 hold the time and
	/// state, and 8 and 9 hold the names from SetContent. The rest carry fixed captions from
	/// OnLanguage.
	/// </summary>
	public cGUILabel[] m_LabelTxt1;
	public cGUILabel[] m_LabelTxt2;
	public cGUIButton m_Btn1;
	public cGUIButton m_Btn2;
	/// <summary>
	/// War ID taken from item 0 of SetContent's array. It keys the string-table lookups and is sent
	/// by OnBtnClick, so it stays 0 until SetContent has run.
	/// </summary>
	public int m_iWarId;

	public cFormResourceWarList()
	{
		m_LabelTxt1 = new cGUILabel[10];
		m_LabelTxt2 = new cGUILabel[10];
	}

	/// <summary>
	/// Called for each child control, and the control's ID picks the field it is stored in. Both
	/// join buttons share OnBtnClick, so they send the same command.
	/// </summary>
	public override void OnNewComponent(cGUIBase obj)
	{
		var component = obj as cGUIBase;
		var _switchTmp1 = component.m_ID;
		if ( _switchTmp1 == "title" )
		{
			m_PanelTitle = obj as cGUIPanel;
		}
		else if ( _switchTmp1 == "exit" )
		{
			m_BtnExit = obj as cGUIButton;
			m_BtnExit.m_OnMouseClick = OnExitClick;
		}
		else if ( _switchTmp1 == "Pnl" )
		{
			m_Panel1 = obj as cGUIPanel;
		}
		else if ( _switchTmp1 == "Pnl2" )
		{
			m_Panel2 = obj as cGUIPanel;
		}
		else if ( _switchTmp1 == "Label" )
		{
			// The tag is used as the array index, so label tags must be 0 to 9 or this throws.
			m_LabelTxt1[component.m_iTag] = obj as cGUILabel;
		}
		else if ( _switchTmp1 == "Label2" )
		{
			m_LabelTxt2[component.m_iTag] = obj as cGUILabel;
		}
		else if ( _switchTmp1 == "Btn" )
		{
			m_Btn1 = obj as cGUIButton;
			m_Btn1.m_OnMouseClick = OnBtnClick;
		}
		else if ( _switchTmp1 == "Btn2" )
		{
			m_Btn2 = obj as cGUIButton;
			m_Btn2.m_OnMouseClick = OnBtnClick;
		}
	}
	public override void OnReady()
	{
		// Captions come first, then colours. Every index 0 to 9 of both label arrays must have
		// been bound by OnNewComponent, or these calls hit null.
		OnLanguage();

		// Colours come from the desktop's shared colour table. The second panel repeats the same
		// key order, so both panels look alike.
		m_LabelTxt1[0].SetTextColor(cGUIDesktop.g_GUIColor["90701007"]);
		m_LabelTxt1[1].SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
		m_LabelTxt1[2].SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
		m_LabelTxt1[3].SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
		m_LabelTxt1[4].SetTextColor(cGUIDesktop.g_GUIColor["90701012"]);
		m_LabelTxt1[5].SetTextColor(cGUIDesktop.g_GUIColor["90701011"]);
		m_LabelTxt1[6].SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
		m_LabelTxt1[7].SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
		m_LabelTxt1[8].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		m_LabelTxt1[9].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);

		m_LabelTxt2[0].SetTextColor(cGUIDesktop.g_GUIColor["90701007"]);
		m_LabelTxt2[1].SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
		m_LabelTxt2[2].SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
		m_LabelTxt2[3].SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
		m_LabelTxt2[4].SetTextColor(cGUIDesktop.g_GUIColor["90701012"]);
		m_LabelTxt2[5].SetTextColor(cGUIDesktop.g_GUIColor["90701011"]);
		m_LabelTxt2[6].SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
		m_LabelTxt2[7].SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
		m_LabelTxt2[8].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		m_LabelTxt2[9].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
	}
	/// <summary>
	/// Only the fixed labels are captioned here. Indexes 4, 5, 8 and 9 of each panel carry data and
	/// are written by SetContent.
	/// </summary>
	public override void OnLanguage()
	{
		m_PanelTitle.SetCaption(main.g_StringTable.GetMessage("ResourceWarList_0001"));

		m_LabelTxt1[0].SetCaption(main.g_StringTable.GetMessage("ResourceWarList_0002"));
		m_LabelTxt1[1].SetCaption(main.g_StringTable.GetMessage("ResourceWarList_0004"));
		m_LabelTxt1[2].SetCaption(main.g_StringTable.GetMessage("ResourceWarList_0005"));
		m_LabelTxt1[3].SetCaption(main.g_StringTable.GetMessage("ResourceWarList_0006"));
		m_LabelTxt1[6].SetCaption(main.g_StringTable.GetMessage("ResourceWarList_0007"));
		m_LabelTxt1[7].SetCaption(main.g_StringTable.GetMessage("ResourceWarList_0008"));

		m_LabelTxt2[0].SetCaption(main.g_StringTable.GetMessage("ResourceWarList_0003"));
		m_LabelTxt2[1].SetCaption(main.g_StringTable.GetMessage("ResourceWarList_0004"));
		m_LabelTxt2[2].SetCaption(main.g_StringTable.GetMessage("ResourceWarList_0005"));
		m_LabelTxt2[3].SetCaption(main.g_StringTable.GetMessage("ResourceWarList_0006"));
		m_LabelTxt2[6].SetCaption(main.g_StringTable.GetMessage("ResourceWarList_0007"));
		m_LabelTxt2[7].SetCaption(main.g_StringTable.GetMessage("ResourceWarList_0008"));

		m_Btn1.SetCaption(main.g_StringTable.GetMessage("ResourceWarList_0011"));
		m_Btn2.SetCaption(main.g_StringTable.GetMessage("ResourceWarList_0011"));
	}

	public virtual void OnExitClick(cGUIBase obj)
	{
		Hide();
	}

	public virtual void OnBtnClick(cGUIBase obj)
	{
		// The command carries m_iWarId as last set by SetContent, and the form hides right after
		// sending.
		TcpSocket.MudServerMgr.SInput.SendData("war_battle 3 " + m_iWarId);
		Hide();
	}

	public virtual void SetContent(MudDataMixedArray mixArray)
	{
		// Any other count returns at once, leaving the form unchanged and not brought to the
		// front.
		if (mixArray.GetCount() != 3 && mixArray.GetCount() != 4)
			return;

		m_iWarId = mixArray.GetItem_INT(0);

		// A war_type of 1 or 2 picks a title; any other value keeps the caption OnLanguage set.
		var war_type = main.g_StringTable.GetInt(m_iWarId.ToString(), "war_type");
		if (war_type == 1)
			m_PanelTitle.SetCaption(main.g_StringTable.GetMessage("ResourceWarList_0014"));
		else if (war_type == 2)
			m_PanelTitle.SetCaption(main.g_StringTable.GetMessage("UIResourceWar_0008"));

		m_LabelTxt1[9].SetCaption(main.g_StringTable.Translate(mixArray.GetItem_STRING(1)));
		m_LabelTxt1[8].SetCaption(main.g_StringTable.Translate(mixArray.GetItem_STRING(2)));
		// Server time as minutes since midnight, compared with the window bounds in the same unit:
		// 18:30 gives 18 * 60 + 30 = 1110.
		var now_time = main.g_PlayerProp.iServerTime.Hour * 60 + main.g_PlayerProp.iServerTime.Minute;

		string textime = string.Empty;
		string testateteams = string.Empty;

		int start_time = 0;
		int end_time = 0;
		int start = 0;
		int end = 0;
		string time = string.Empty;
		string state = string.Empty;
		int hour = 0;
		int mm = 0;
		// With three items only panel 1 is used. The loop walks the three windows in order and
		// stops at the first one that has not yet ended.
		if (mixArray.GetCount() == 3)
		{
			m_Panel1.SetVisible(true);
			m_Panel2.SetVisible(false);
			m_Btn1.SetVisible(false);
			m_Btn2.SetVisible(false);

			for (var n = 1; n <= 3; n++)
			{
				if (n == 1)
				{
					start_time = main.g_StringTable.GetInt(m_iWarId.ToString(), "time1_start");
					end_time = main.g_StringTable.GetInt(m_iWarId.ToString(), "time1_end");
				}
				else if (n == 2)
				{
					start_time = main.g_StringTable.GetInt(m_iWarId.ToString(), "time2_start");
					end_time = main.g_StringTable.GetInt(m_iWarId.ToString(), "time2_end");
				}
				else if (n == 3)
				{
					start_time = main.g_StringTable.GetInt(m_iWarId.ToString(), "time3_start");
					end_time = main.g_StringTable.GetInt(m_iWarId.ToString(), "time3_end");
				}

				// Table times are HHMM integers. For example, 1800 becomes 18 * 60 + 0 = 1080
				// minutes, and hour 18 and mm 0 are kept for display.
				start = start_time / 100 * 60 + start_time % 100;
				hour = start_time / 100;
				mm = start_time % 100;

				// The current time is before this window's start. Since earlier windows were
				// already passed, this is the next window to come, so its start time shows with
				// the waiting message and the button stays hidden.
				if (now_time < start)
				{
					m_Btn1.SetVisible(false);
					// Two-digit padding, so hour 9 and minute 5 show as "09 : 05".
					time = string.Format("{0:00} : {1:00}", hour, mm);
					state = main.g_StringTable.GetMessage("ResourceWarList_0010");
					m_LabelTxt1[4].SetCaption(time);
					m_LabelTxt1[5].SetCaption(state);
					break;
				}
				else
				{
					end = end_time / 100 * 60 + end_time % 100;
					// The end bound is inclusive: at exactly the end minute the window still
					// counts as open and the button is shown.
					if (now_time <= end)
					{
						m_Btn1.SetVisible(true);
						time = string.Format("{0:00} : {1:00}", hour, mm);
						state = main.g_StringTable.GetMessage("ResourceWarList_0009");
						m_LabelTxt1[4].SetCaption(time);
						m_LabelTxt1[5].SetCaption(state);
						break;
					}
					else
					{
						// Every window has ended, so the time shows dashes. The button stays
						// hidden as set at the start of this branch.
						if (n == 3)
						{
							state = main.g_StringTable.GetMessage("ResourceWarList_0009");
							m_LabelTxt1[4].SetCaption("------");
							m_LabelTxt1[5].SetCaption(state);
						}
					}
				}
			}
		}
		else if (mixArray.GetCount() == 4)
		{
			// With four items both panels are used. Panel 1 shows the current or next window as in
			// the three-item case. Panel 2 shows the window after it, with item 3 and a fixed
			// message in its indexes 8 and 9.
			m_Panel1.SetVisible(true);
			m_Panel2.SetVisible(true);
			m_Btn2.SetVisible(false);

			m_LabelTxt1[9].SetCaption(main.g_StringTable.Translate(mixArray.GetItem_STRING(1)));
			m_LabelTxt1[8].SetCaption(main.g_StringTable.Translate(mixArray.GetItem_STRING(2)));

			m_LabelTxt2[8].SetCaption(main.g_StringTable.Translate(mixArray.GetItem_STRING(3)));
			m_LabelTxt2[9].SetCaption(main.g_StringTable.GetMessage("ResourceWarList_0012"));

			// Example with windows 1200-1300, 1800-1900 and 2100-2200 at 18:30 (1110). Window 1
			// ended at 780 and is skipped. Window 2 (1080 to 1140) matches, so panel 1 shows "18 :
			// 00" as open with the button. Panel 2 shows "21 : 00" as waiting.
			for (var n = 1; n <= 3; n++)
			{
				if (n == 1)
				{
					start_time = main.g_StringTable.GetInt(m_iWarId.ToString(), "time1_start");
					end_time = main.g_StringTable.GetInt(m_iWarId.ToString(), "time1_end");
				}
				else if (n == 2)
				{
					start_time = main.g_StringTable.GetInt(m_iWarId.ToString(), "time2_start");
					end_time = main.g_StringTable.GetInt(m_iWarId.ToString(), "time2_end");
				}
				else if (n == 3)
				{
					start_time = main.g_StringTable.GetInt(m_iWarId.ToString(), "time3_start");
					end_time = main.g_StringTable.GetInt(m_iWarId.ToString(), "time3_end");
				}

				start = start_time / 100 * 60 + start_time % 100;
				hour = start_time / 100;
				mm = start_time % 100;

				if (now_time < start)
				{
					time = string.Format("{0:00} : {1:00}", hour, mm);
					state = main.g_StringTable.GetMessage("ResourceWarList_0010");
					m_LabelTxt1[4].SetCaption(time);
					m_LabelTxt1[5].SetCaption(state);
					m_Btn1.SetVisible(false);

					// Panel 2 always gets the window after the one matched, with the waiting
					// message. After window 3 there is none, so panel 2 shows dashes.
					if (n == 1)
					{
						start_time = main.g_StringTable.GetInt(m_iWarId.ToString(), "time2_start");
						end_time = main.g_StringTable.GetInt(m_iWarId.ToString(), "time2_end");
						hour = start_time / 100;
						mm = start_time % 100;
						time = string.Format("{0:00} : {1:00}", hour, mm);
						state = main.g_StringTable.GetMessage("ResourceWarList_0010");
						m_LabelTxt2[4].SetCaption(time);
						m_LabelTxt2[5].SetCaption(state);
					}
					else if (n == 2)
					{
						start_time = main.g_StringTable.GetInt(m_iWarId.ToString(), "time3_start");
						end_time = main.g_StringTable.GetInt(m_iWarId.ToString(), "time3_end");
						hour = start_time / 100;
						mm = start_time % 100;
						time = string.Format("{0:00} : {1:00}", hour, mm);
						state = main.g_StringTable.GetMessage("ResourceWarList_0010");
						m_LabelTxt2[4].SetCaption(time);
						m_LabelTxt2[5].SetCaption(state);
					}
					else if (n == 3)
					{
						state = main.g_StringTable.GetMessage("ResourceWarList_0010");
						m_LabelTxt2[4].SetCaption("------");
						m_LabelTxt2[5].SetCaption(state);
					}
					break;
				}
				else
				{
					end = end_time / 100 * 60 + end_time % 100;
					if (now_time <= end)
					{
						time = string.Format("{0:00} : {1:00}", hour, mm);
						state = main.g_StringTable.GetMessage("ResourceWarList_0009");
						m_LabelTxt1[4].SetCaption(time);
						m_LabelTxt1[5].SetCaption(state);
						m_Btn1.SetVisible(true);

						if (n == 1)
						{
							start_time = main.g_StringTable.GetInt(m_iWarId.ToString(), "time2_start");
							end_time = main.g_StringTable.GetInt(m_iWarId.ToString(), "time2_end");
							hour = start_time / 100;
							mm = start_time % 100;
							time = string.Format("{0:00} : {1:00}", hour, mm);
							state = main.g_StringTable.GetMessage("ResourceWarList_0010");
							m_LabelTxt2[4].SetCaption(time);
							m_LabelTxt2[5].SetCaption(state);
						}
						else if (n == 2)
						{
							start_time = main.g_StringTable.GetInt(m_iWarId.ToString(), "time3_start");
							end_time = main.g_StringTable.GetInt(m_iWarId.ToString(), "time3_end");
							hour = start_time / 100;
							mm = start_time % 100;
							time = string.Format("{0:00} : {1:00}", hour, mm);
							state = main.g_StringTable.GetMessage("ResourceWarList_0010");
							m_LabelTxt2[4].SetCaption(time);
							m_LabelTxt2[5].SetCaption(state);
						}
						else if (n == 3)
						{
							state = main.g_StringTable.GetMessage("ResourceWarList_0010");
							m_LabelTxt2[4].SetCaption("------");
							m_LabelTxt2[5].SetCaption(state);
						}
						break;
					}
					else
					{
						// This window has ended, so the button is hidden before the next window is
						// tried.
						m_Btn1.SetVisible(false);
						// All three windows have ended, so both panels show dashes with the
						// open-state message.
						if (n == 3)
						{
							state = main.g_StringTable.GetMessage("ResourceWarList_0009");
							m_LabelTxt1[4].SetCaption("------");
							m_LabelTxt1[5].SetCaption(state);
							m_LabelTxt2[4].SetCaption("------");
							m_LabelTxt2[5].SetCaption(state);
						}
					}
				}
			}
		}

		// The mask form is used without a null check, so it must be registered on the desktop
		// before SetContent runs.
		var _FormMask = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMask)) as cFormMask;
		if (_FormMask.IsVisible()) _FormMask.Hide();
		ShowToFront();
	}

	public override void OnShow()
	{
		// Camera controls 2 and 3 and the 2D map control stay off while the form is visible.
		// OnHide turns them back on, so every show must be paired with a hide.
		cCityCameraSetting.ToggleControl(2, false);
		cCityCameraSetting.ToggleControl(3, false);
		main.g_2DMapManager.m_bCanCtrl = false;
	}

	public override void OnHide()
	{
		cCityCameraSetting.ToggleControl(2, true);
		cCityCameraSetting.ToggleControl(3, true);
		main.g_2DMapManager.m_bCanCtrl = true;
	}
}
