/*
 * Builds and runs a bottom bar of up to eight buttons cloned from the "t_Btn" template.
 * OnNewComponent binds the named template controls, and the first NeedUpdateBtn call clones the
 * eight buttons. Each NeedUpdateBtn call then picks the visible subset from a flag array, centres
 * it in m_Base and sets each badge from m_iNUM. OnBtnClick dispatches on the clicked control's
 * m_iTag, 0 to 7, which matches the clone indexes. Some tags fill the shared cFormBtnSet with
 * sub-buttons and give it a callback (OnMainChangeRegionBtn or OnBtnFuncClick). Other tags open
 * tabs or forms or send server requests. SetNum keeps the counters that the badges read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;

[System.Serializable]
public class cFormMainBottom : cGUIForm
{
	/// <summary>
	/// Template for every bar button; InitBtn copies it eight times, so it must be bound before the
	/// first NeedUpdateBtn call.
	/// </summary>
	public cGUIPanel t_Btn;

	/// <summary>
	/// Template badge label, hidden and mouse-transparent; ScaleRateBtn sizes each button's first
	/// child from its rect.
	/// </summary>
	public cGUILabel t_Num;

	public cGUIPanel m_Foundation;

	public cGUIPanel m_Base;

	public cGUIPanel[] m_BaseBtnArray;

	/// <summary>
	/// Badge counts indexed by button tag (0 to 7), read by NeedUpdateBtn and written by SetNum.
	/// </summary>
	public int[] m_iNUM;

	/// <summary>
	/// Buttons currently laid out, in tag order; an empty list means the bar has not been built
	/// yet.
	/// </summary>
	public ArrayList m_ShowBtnArray;

	public cGUIPanel m_RaidTemplete;

	/// <summary>
	/// Per-position flags that OnBtnClick consults instead of level and area rules whenever a noob
	/// script form exists.
	/// </summary>
	public int[] m_iNoobArgs;

	/// <summary>
	/// Makes InitBtn run once, on the first NeedUpdateBtn call.
	/// </summary>
	public bool firsttime;

	/// <summary>
	/// All three per-button arrays hold eight slots, one per tag; the buttons themselves are not
	/// created until InitBtn.
	/// </summary>
	public cFormMainBottom()
	{
		m_BaseBtnArray = new cGUIPanel[8];
		m_iNUM = new int[8];
		m_ShowBtnArray = new ArrayList();
		m_iNoobArgs = new int[8];
		firsttime = true;
	}

	/// <summary>
	/// Binds children by m_ID; only the button template gets a click handler, and the others are
	/// set to ignore the mouse.
	/// </summary>
	public override void OnNewComponent(cGUIBase obj)
	{
		string iD = obj.m_ID;
		if (iD == "t_Btn")
		{
			t_Btn = (obj as cGUIPanel);
			t_Btn.m_OnMouseClick = OnBtnClick;
		}
		else if (iD == "t_Num")
		{
			t_Num = (obj as cGUILabel);
			t_Num.SetVisible(false);
			t_Num.SetIgnoreMouse(1);
		}
		else if (iD == "Foundation")
		{
			m_Foundation = (obj as cGUIPanel);
			m_Foundation.SetIgnoreMouse(1);
		}
		else if (iD == "Base")
		{
			m_Base = (obj as cGUIPanel);
			m_Base.SetIgnoreMouse(1);
		}
		else if (iD == "RaidTemplete")
		{
			m_RaidTemplete = (obj as cGUIPanel);
			m_RaidTemplete.SetIgnoreMouse(1);
		}
	}

	/// <summary>
	/// Assumes "RaidTemplete" was bound by OnNewComponent, since it is hidden here without a null
	/// check.
	/// </summary>
	public override void OnReady()
	{
		SetIgnoreMouse(1);
		m_RaidTemplete.Hide();
	}

	/// <summary>
	/// Must run after InitBtn, or the array entries are null. It resets each rect from the
	/// template, including x and y, so NeedUpdateBtn has to lay the bar out again afterwards.
	/// </summary>
	public virtual void ScaleRateBtn()
	{
		for (int i = 0; i < m_BaseBtnArray.Length; i++)
		{
			m_BaseBtnArray[i].m_Rect = main.g_DesktopGame.GetScaleRect(t_Btn.m_Rect);
			(m_BaseBtnArray[i].m_ChildList[0] as cGUILabel).m_Rect = main.g_DesktopGame.GetScaleRect(t_Num.m_Rect);
		}
	}

	/// <summary>
	/// Builds the bar only the first time it is shown; later shows keep whatever subset the last
	/// NeedUpdateBtn chose.
	/// </summary>
	public override void OnShow()
	{
		if (m_ShowBtnArray.Count <= 0)
		{
			NeedUpdateBtn();
		}
	}

	/// <summary>
	/// Requests all eight buttons; the level rule in the overload may still drop index 4.
	/// </summary>
	public virtual void NeedUpdateBtn()
	{
		int[] array = new int[8];
		for (int i = 0; i < array.Length; i++)
		{
			array[i] = 1;
		}
		NeedUpdateBtn(array);
	}

	/// <summary>
	/// Every clone gets its index as m_iTag, which OnBtnClick and SetNum use to identify it, and
	/// starts hidden until NeedUpdateBtn places it.
	/// </summary>
	public virtual void InitBtn()
	{
		for (int i = 0; i < m_BaseBtnArray.Length; i++)
		{
			m_BaseBtnArray[i] = new cGUIPanel();
			m_BaseBtnArray[i].m_GUIStyle = new GUIStyle();
			t_Btn.CopyTo(m_BaseBtnArray[i]);
			m_BaseBtnArray[i].m_iTag = i;
			m_BaseBtnArray[i].SetVisible(false);
		}
		// Each index gets a normal icon and a hover icon.
		m_BaseBtnArray[0].SetIcon("Assets/Resources/Interface/Texture/Btn232.tga");
		m_BaseBtnArray[0].SetHoverIcon("Assets/Resources/Interface/Texture/Btn233.tga");
		m_BaseBtnArray[1].SetIcon("Assets/Resources/Interface/Texture/Btn021.tga");
		m_BaseBtnArray[1].SetHoverIcon("Assets/Resources/Interface/Texture/Btn022.tga");
		m_BaseBtnArray[2].SetIcon("Assets/Resources/Interface/Texture/Btn019.tga");
		m_BaseBtnArray[2].SetHoverIcon("Assets/Resources/Interface/Texture/Btn020.tga");
		m_BaseBtnArray[3].SetIcon("Assets/Resources/Interface/Texture/Btn130.tga");
		m_BaseBtnArray[3].SetHoverIcon("Assets/Resources/Interface/Texture/Btn131.tga");
		m_BaseBtnArray[4].SetIcon("Assets/Resources/Interface/Texture/Btn134.tga");
		m_BaseBtnArray[4].SetHoverIcon("Assets/Resources/Interface/Texture/Btn135.tga");
		m_BaseBtnArray[5].SetIcon("Assets/Resources/Interface/Texture/Btn200.tga");
		m_BaseBtnArray[5].SetHoverIcon("Assets/Resources/Interface/Texture/Btn201.tga");
		m_BaseBtnArray[6].SetIcon("Assets/Resources/Interface/Texture/Btn204.tga");
		m_BaseBtnArray[6].SetHoverIcon("Assets/Resources/Interface/Texture/Btn205.tga");
		m_BaseBtnArray[7].SetIcon("Assets/Resources/Interface/Texture/Btn122.tga");
		m_BaseBtnArray[7].SetHoverIcon("Assets/Resources/Interface/Texture/Btn123.tga");
	}

	/// <summary>
	/// The bbool array must hold at least eight entries; any nonzero entry shows the button with
	/// that index.
	/// </summary>
	public virtual void NeedUpdateBtn(int[] bbool)
	{
		if (firsttime)
		{
			InitBtn();
			firsttime = false;
		}
		Debug.Log(RuntimeServices.op_Addition("ilevel is :", main.g_PlayerProp.iLevel));
		// At level 21 or above the caller's flags are ignored and all eight show. Below that,
		// index 4 is forced off by writing into the caller's own array.
		if (main.g_PlayerProp.iLevel >= 21)
		{
			bbool = new int[8] { 1, 1, 1, 1, 1, 1, 1, 1 };
		}
		else
		{
			bbool[4] = 0;
		}
		int index = 0;
		// Unselected buttons are removed from m_Base's children rather than hidden, so only the
		// chosen ones stay attached.
		m_Base.m_ChildList.Clear();
		m_ShowBtnArray.Clear();
		if (bbool[0] != 0)
		{
			m_ShowBtnArray.Add(m_BaseBtnArray[0]);
		}
		if (bbool[1] != 0)
		{
			m_ShowBtnArray.Add(m_BaseBtnArray[1]);
		}
		if (bbool[2] != 0)
		{
			m_ShowBtnArray.Add(m_BaseBtnArray[2]);
		}
		if (bbool[3] != 0)
		{
			m_ShowBtnArray.Add(m_BaseBtnArray[3]);
		}
		if (bbool[4] != 0)
		{
			m_ShowBtnArray.Add(m_BaseBtnArray[4]);
		}
		if (bbool[5] != 0)
		{
			m_ShowBtnArray.Add(m_BaseBtnArray[5]);
		}
		if (bbool[6] != 0)
		{
			m_ShowBtnArray.Add(m_BaseBtnArray[6]);
		}
		if (bbool[7] != 0)
		{
			m_ShowBtnArray.Add(m_BaseBtnArray[7]);
		}
		// Each slot is a button width plus a 20-unit gap scaled by the rate, and the row of slots
		// is centred. For example, base width 800, five buttons of width 60 and rate 1 give slots
		// of 80, a total of 400 and startX = 200.
		float startX = (m_Base.m_Rect.width - (float)m_ShowBtnArray.Count * (m_BaseBtnArray[0].m_Rect.width + main.g_DesktopGame.GetScaleRate() * 20f)) / 2f;
		// The button width is used as the vertical offset, so each button's top sits one width
		// above the base's bottom edge.
		float posY = m_Base.m_Rect.height - m_BaseBtnArray[0].m_Rect.width;
		index = 0;
		for (; index < m_ShowBtnArray.Count; index++)
		{
			cGUIPanel btn = m_ShowBtnArray[index] as cGUIPanel;
			// Adding half the gap (10 × rate) centres each button in its slot; with the numbers
			// above the x positions are 210, 290, 370, and so on.
			btn.m_Rect.x = startX + main.g_DesktopGame.GetScaleRate() * 10f + (float)index * (m_BaseBtnArray[0].m_Rect.width + main.g_DesktopGame.GetScaleRate() * 20f);
			btn.m_Rect.y = posY;
			btn.SetVisible(true);
			cGUILabel numLabel = btn.m_ChildList[0] as cGUILabel;
			int count = m_iNUM[btn.m_iTag];
			// Reads the first child as the badge label; a count of zero hides it.
			if (count != 0)
			{
				// Counts above 9 show "N" so the badge stays one character.
				if (count > 9)
				{
					numLabel.SetCaption("N");
				}
				else
				{
					numLabel.SetCaption(count.ToString());
				}
				numLabel.SetVisible(true);
				numLabel.SetShadowMode(0);
			}
			else
			{
				numLabel.SetVisible(false);
			}
			m_Base.m_ChildList.Add(m_ShowBtnArray[index]);
		}
	}

	/// <summary>
	/// Handles a map choice from the button set. Raid screens, the city building's menu and the maps'
	/// info, trade and page input forms are closed before the server request so they are not left over
	/// the new map.
	/// </summary>
	public virtual void OnMainChangeRegionBtn(eBtnSet eIndex)
	{
		cFormMapLabel mapLabel = main.g_DesktopGame.GetForm(typeof(cFormMapLabel)) as cFormMapLabel;
		if (mapLabel != null)
		{
			mapLabel.Hide();
		}
		main.g_DesktopGame.GetForm(typeof(cFormWorldInfo)).Hide();
		main.g_DesktopGame.GetForm(typeof(cFormRegionAreaInfo)).Hide();
		main.g_DesktopGame.GetForm(typeof(cFormResource)).Hide();
		main.g_DesktopGame.GetForm(typeof(cFormTrade)).Hide();
		main.g_DesktopGame.GetForm(typeof(cFormInputPage)).Hide();
		main.g_DesktopGame.GetForm(typeof(cFormCityUpgrade)).Hide();
		cGUIForm raid01Form = main.g_DesktopGame.GetForm(typeof(cFormRaid01));
		cGUIForm raid02Form = main.g_DesktopGame.GetForm(typeof(cFormRaid02));
		// Only the four map-choice buttons trigger the raid cleanup below; other button-set values
		// skip it.
		bool isMapBtn = eIndex == eBtnSet.eBtnMain || eIndex == eBtnSet.eBtnWorld || eIndex == eBtnSet.eBtnRegion || eIndex == eBtnSet.eBtnResource;
		int areaType = main.g_PlayerProp.iAreaType;
		cGUIForm background;
		// In these area types the background is cleared and the raid and holiday raid forms are
		// hidden before leaving.
		if ((areaType == 4 || areaType == 5 || areaType == 10 || areaType == 11) && isMapBtn)
		{
			background = main.g_DesktopGame.GetForm(typeof(cFormBackground));
			(background as cFormBackground).SetBackGround(null);
			raid01Form.Hide();
			raid02Form.Hide();
			(main.g_DesktopGame.GetForm(typeof(cFormRaidBoss)) as cFormRaidBoss).Hide();
			(main.g_DesktopGame.GetForm(typeof(cFormRaidPartyList)) as cFormRaidPartyList).Hide();
			(main.g_DesktopGame.GetForm(typeof(cFormRaidParty)) as cFormRaidParty).Hide();
			(main.g_DesktopGame.GetForm(typeof(cFormHolidayRaid01)) as cFormHolidayRaid01).Hide();
			(main.g_DesktopGame.GetForm(typeof(cFormHolidayRaid02)) as cFormHolidayRaid02).Hide();
		}
		// Area type 7 hides the same forms plus cFormRaid03.
		if (main.g_PlayerProp.iAreaType == 7 && isMapBtn)
		{
			background = main.g_DesktopGame.GetForm(typeof(cFormBackground));
			(background as cFormBackground).SetBackGround(null);
			(raid01Form as cFormRaid01).Hide();
			(main.g_DesktopGame.GetForm(typeof(cFormRaid02)) as cFormRaid02).Hide();
			(main.g_DesktopGame.GetForm(typeof(cFormRaid03)) as cFormRaid03).Hide();
			(main.g_DesktopGame.GetForm(typeof(cFormRaidBoss)) as cFormRaidBoss).Hide();
			(main.g_DesktopGame.GetForm(typeof(cFormRaidPartyList)) as cFormRaidPartyList).Hide();
			(main.g_DesktopGame.GetForm(typeof(cFormRaidParty)) as cFormRaidParty).Hide();
			(main.g_DesktopGame.GetForm(typeof(cFormHolidayRaid01)) as cFormHolidayRaid01).Hide();
			(main.g_DesktopGame.GetForm(typeof(cFormHolidayRaid02)) as cFormHolidayRaid02).Hide();
		}
		// For the main and world choices no request is sent when the area type already matches the
		// one this menu leaves out of the button set (6 and 1).
		if (eIndex == eBtnSet.eBtnMain)
		{
			if (main.g_PlayerProp.iAreaType == 6)
			{
				return;
			}
			TcpSocket.MudServerMgr.SRecall.SendData(11805, 0, 0);
			// Each request is followed by WaitServerMsg, so the client waits for the server's
			// reply before acting.
			cLoadingControl.WaitServerMsg();
		}
		else if (eIndex == eBtnSet.eBtnWorld)
		{
			if (main.g_PlayerProp.iAreaType == 1)
			{
				return;
			}
			TcpSocket.MudServerMgr.SRecall.SendData(11801, 0, 0);
			cLoadingControl.WaitServerMsg();
		}
		else if (eIndex == eBtnSet.eBtnRegion)
		{
			// Region and resource views are requested for the player's own castle, so the current
			// castle is reset first.
			main.g_PlayerProp.iCurCastleID = main.g_PlayerProp.iMyCastleID;
			TcpSocket.MudServerMgr.SRecall.SendData(11802, 0, 0);
			cLoadingControl.WaitServerMsg();
		}
		else if (eIndex == eBtnSet.eBtnResource)
		{
			main.g_PlayerProp.iCurCastleID = main.g_PlayerProp.iMyCastleID;
			TcpSocket.MudServerMgr.SRecall.SendData(11803, 0, 0);
			cLoadingControl.WaitServerMsg();
		}
	}

	/// <summary>
	/// Only the war-info choice sends anything; the other function-menu choices do nothing here.
	/// </summary>
	public virtual void OnBtnFuncClick(eBtnSet eIndex)
	{
		if (eIndex == eBtnSet.eBtnWarInfo)
		{
			TcpSocket.MudServerMgr.SInput.SendData("war_battle 1");
		}
	}

	/// <summary>
	/// Looks up the shared forms once, then branches on the tag. Tags 1, 2 and 5 return silently
	/// when no cFormCommon exists.
	/// </summary>
	public virtual void OnBtnClick(cGUIBase obj)
	{
		int tag = obj.m_iTag;
		cFormMapLabel mapLabel = main.g_DesktopGame.GetForm(typeof(cFormMapLabel)) as cFormMapLabel;
		if (mapLabel != null)
		{
			mapLabel.Hide();
		}
		cFormCommon commonForm = main.g_DesktopGame.GetForm(typeof(cFormCommon)) as cFormCommon;
		cGUIForm raid01Form = main.g_DesktopGame.GetForm(typeof(cFormRaid01));
		cGUIForm raid02Form = main.g_DesktopGame.GetForm(typeof(cFormRaid02));
		cFormBtnSet btnSet = main.g_DesktopGame.GetForm(typeof(cFormBtnSet)) as cFormBtnSet;
		// The map menu lists every destination except the current one. The resource view is listed
		// only from level 11.
		if (tag == 0)
		{
			if (btnSet != null)
			{
				btnSet.ResetBtnArray();
				// While a noob script form exists, m_iNoobArgs alone decides which entries appear.
				if (main.g_DesktopGame.GetFormNoobScript() != null)
				{
					if (m_iNoobArgs[0] != 0)
					{
						btnSet.AddBtn(eBtnSet.eBtnMain);
					}
					if (m_iNoobArgs[1] != 0)
					{
						btnSet.AddBtn(eBtnSet.eBtnWorld);
					}
					if (m_iNoobArgs[2] != 0)
					{
						btnSet.AddBtn(eBtnSet.eBtnRegion);
					}
					if (m_iNoobArgs[3] != 0)
					{
						btnSet.AddBtn(eBtnSet.eBtnResource);
					}
				}
				else if (main.g_PlayerProp.iAreaType == 6)
				{
					btnSet.AddBtn(eBtnSet.eBtnWorld);
					btnSet.AddBtn(eBtnSet.eBtnRegion);
					if (main.g_PlayerProp.iLevel >= 11)
					{
						btnSet.AddBtn(eBtnSet.eBtnResource);
					}
				}
				else if (main.g_PlayerProp.iAreaType == 1)
				{
					btnSet.AddBtn(eBtnSet.eBtnMain);
					btnSet.AddBtn(eBtnSet.eBtnRegion);
					if (main.g_PlayerProp.iLevel >= 11)
					{
						btnSet.AddBtn(eBtnSet.eBtnResource);
					}
				}
				else if ((main.g_PlayerProp.iAreaType == 2) && (main.g_PlayerProp.iMyCastleID == main.g_PlayerProp.iCurCastleID))
				{
					btnSet.AddBtn(eBtnSet.eBtnMain);
					btnSet.AddBtn(eBtnSet.eBtnWorld);
					if (main.g_PlayerProp.iLevel >= 11)
					{
						btnSet.AddBtn(eBtnSet.eBtnResource);
					}
				}
				else if ((main.g_PlayerProp.iAreaType == 3) && (main.g_PlayerProp.iMyCastleID == main.g_PlayerProp.iCurCastleID))
				{
					btnSet.AddBtn(eBtnSet.eBtnMain);
					btnSet.AddBtn(eBtnSet.eBtnWorld);
					btnSet.AddBtn(eBtnSet.eBtnRegion);
				}
				else
				{
					btnSet.AddBtn(eBtnSet.eBtnMain);
					btnSet.AddBtn(eBtnSet.eBtnWorld);
					btnSet.AddBtn(eBtnSet.eBtnRegion);
					if (main.g_PlayerProp.iLevel >= 11)
					{
						btnSet.AddBtn(eBtnSet.eBtnResource);
					}
				}
				// The callback is set before the menu is shown, so its clicks reach
				// OnMainChangeRegionBtn rather than a previous handler.
				btnSet.m_BtnClickFunction = OnMainChangeRegionBtn;
				btnSet.ShowToFront();
			}
			Debug.Log("main click");
		}
		else if (tag == 1)
		{
			Debug.Log("eBtnHero click");
			if (commonForm == null)
			{
				return;
			}
			commonForm.ShowTab(eFormCommonTab.eTabHero);
		}
		else if (tag == 2)
		{
			Debug.Log("eBtnEquip click");
			if (commonForm == null)
			{
				return;
			}
			commonForm.ShowTab(eFormCommonTab.eTabHeroEquip);
		}
		else
		{
			cGUIForm form;
			if (tag == 3)
			{
				Debug.Log("eBtnBattle click");
				// Area type 7 first clears the background and hides all raid forms.
				if (main.g_PlayerProp.iAreaType == 7)
				{
					form = main.g_DesktopGame.GetForm(typeof(cFormBackground));
					(form as cFormBackground).SetBackGround(null);
					(raid01Form as cFormRaid01).Hide();
					(main.g_DesktopGame.GetForm(typeof(cFormRaid02)) as cFormRaid02).Hide();
					(main.g_DesktopGame.GetForm(typeof(cFormRaid03)) as cFormRaid03).Hide();
					(main.g_DesktopGame.GetForm(typeof(cFormRaidBoss)) as cFormRaidBoss).Hide();
					(main.g_DesktopGame.GetForm(typeof(cFormRaidPartyList)) as cFormRaidPartyList).Hide();
					(main.g_DesktopGame.GetForm(typeof(cFormRaidParty)) as cFormRaidParty).Hide();
					(main.g_DesktopGame.GetForm(typeof(cFormHolidayRaid01)) as cFormHolidayRaid01).Hide();
					(main.g_DesktopGame.GetForm(typeof(cFormHolidayRaid02)) as cFormHolidayRaid02).Hide();
				}
				// Area types 4 and 5 return here, so no request is sent and the maps stay enabled.
				if (main.g_PlayerProp.iAreaType == 4 || main.g_PlayerProp.iAreaType == 5)
				{
					return;
				}
				TcpSocket.MudServerMgr.SRecall.SendData(11804, 0, 0);
				// After the request both map updaters are disabled, and cFormRaid01 is brought
				// forward if it exists.
				cCityServerUpdate.DisableMap();
				c2DMapServerUpdate.DisableMap();
				if (raid01Form != null)
				{
					(raid01Form as cFormRaid01).ShowToFront();
				}
			}
			else if (tag == 4)
			{
				// Sends the text command first, then hides whichever raid form matches the current
				// area type before showing cFormFastCrusade.
				TcpSocket.MudServerMgr.SInput.SendData("party 11");
				if (main.g_PlayerProp.iAreaType == 4)
				{
					form = main.g_DesktopGame.GetForm(typeof(cFormRaid01));
					(form as cFormRaid01).Hide();
				}
				if (main.g_PlayerProp.iAreaType == 5)
				{
					form = main.g_DesktopGame.GetForm(typeof(cFormRaid02));
					(form as cFormRaid02).Hide();
				}
				if (main.g_PlayerProp.iAreaType == 10)
				{
					form = main.g_DesktopGame.GetForm(typeof(cFormHolidayRaid01));
					(form as cFormHolidayRaid01).Hide();
				}
				if (main.g_PlayerProp.iAreaType == 11)
				{
					form = main.g_DesktopGame.GetForm(typeof(cFormHolidayRaid02));
					(form as cFormHolidayRaid02).Hide();
				}
				form = main.g_DesktopGame.GetForm(typeof(cFormFastCrusade));
				if (form != null)
				{
					(form as cFormFastCrusade).ShowToFront();
				}
				Debug.Log("eBtnRaidBoss click");
			}
			else if (tag == 5)
			{
				if (commonForm == null)
				{
					return;
				}
				commonForm.ShowTab(eFormCommonTab.eTabLimitTimeAct);
				Debug.Log("eBtnActivity click");
			}
			else if (tag == 6)
			{
				// Builds the function menu the same way as the map menu, with six entries.
				if (btnSet != null)
				{
					btnSet.ResetBtnArray();
					if (main.g_DesktopGame.GetFormNoobScript() != null)
					{
						if (m_iNoobArgs[0] != 0)
						{
							btnSet.AddBtn(eBtnSet.eBtnMail);
						}
						if (m_iNoobArgs[1] != 0)
						{
							btnSet.AddBtn(eBtnSet.eBtnQuest);
						}
						if (m_iNoobArgs[2] != 0)
						{
							btnSet.AddBtn(eBtnSet.eBtnAlliance);
						}
						if (m_iNoobArgs[3] != 0)
						{
							btnSet.AddBtn(eBtnSet.eBtnAchieve);
						}
						if (m_iNoobArgs[4] != 0)
						{
							btnSet.AddBtn(eBtnSet.eBtnGameSetting);
						}
						if (m_iNoobArgs[5] != 0)
						{
							btnSet.AddBtn(eBtnSet.eBtnWarInfo);
						}
					}
					else
					{
						btnSet.AddBtn(eBtnSet.eBtnMail);
						btnSet.AddBtn(eBtnSet.eBtnQuest);
						// Without a noob script, alliance needs level 10 and achievements need
						// level 11; the other four entries are always listed.
						if (main.g_PlayerProp.iLevel >= 10)
						{
							btnSet.AddBtn(eBtnSet.eBtnAlliance);
						}
						if (main.g_PlayerProp.iLevel >= 11)
						{
							btnSet.AddBtn(eBtnSet.eBtnAchieve);
						}
						btnSet.AddBtn(eBtnSet.eBtnGameSetting);
						btnSet.AddBtn(eBtnSet.eBtnWarInfo);
					}
					btnSet.m_BtnClickFunction = OnBtnFuncClick;
					btnSet.ShowToFront();
				}
				Debug.Log("eBtnFunc click");
			}
			else if (tag == 7)
			{
				// Toggles the chat channel form between shown and hidden.
				cGUIForm channelForm = main.g_DesktopGame.GetForm(typeof(cFormChannel));
				if (channelForm != null)
				{
					if (!channelForm.IsVisible())
					{
						channelForm.ShowToFront();
					}
					else
					{
						channelForm.Hide();
					}
				}
				Debug.Log("eBtnChat click");
			}
		}
	}

	/// <summary>
	/// Sets a button's badge count and refreshes that badge immediately if the button is currently
	/// laid out.
	/// </summary>
	public virtual void SetNum(int iNum, eMainBtnSet iIndex)
	{
		// The count is stored even when nothing is shown, so the next NeedUpdateBtn displays it.
		m_iNUM[(int)iIndex] = iNum;
		if (m_ShowBtnArray.Count <= 0)
		{
			return;
		}
		int i = 0;
		// Finds the shown button by its tag; if the button is not in the current subset, only the
		// stored count changes.
		for (; i < m_ShowBtnArray.Count; i++)
		{
			if ((m_ShowBtnArray[i] as cGUIPanel).m_iTag == (int)iIndex)
			{
				break;
			}
		}
		if (i >= m_ShowBtnArray.Count)
		{
			return;
		}
		cGUILabel numLabel = (m_ShowBtnArray[i] as cGUIPanel).m_ChildList[0] as cGUILabel;
		// Only positive counts show a badge, with "N" above 9; zero or less hides it.
		if (iNum > 0)
		{
			if (iNum > 9)
			{
				numLabel.SetCaption("N");
			}
			else
			{
				numLabel.SetCaption(iNum.ToString());
			}
			numLabel.Show();
		}
		else
		{
			numLabel.Hide();
		}
	}
}
