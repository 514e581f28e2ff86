/*
 * Drives a bar of eleven tagged buttons: button 0 docks or undocks the other ten, and each of the
 * others opens a panel or sends a server request. OnNewComponent stores the buttons by tag in
 * m_CompMain and routes their clicks to OnBtnClick. Per-slot flags in ppState decide which buttons
 * Show may reveal, while m_bSubButtonDocking and m_ForceOn decide what the toggle does. Buttons 7
 * and 10 carry badge panels driven by m_iAmount and m_iActNum, which are shown or hidden along
 * with those buttons. Docking is mirrored onto the cFormMainTop buttons.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class cFormMainLB : cGUIForm
{
	/// <summary>
	/// Values equal button tags and array indexes; BTN_COUNT is 11, matching the size passed to
	/// cCompStruct0.
	/// </summary>
	[Serializable]
	public enum e
	{
		BTN_00,
		BTN_01,
		BTN_02,
		BTN_03,
		BTN_04,
		BTN_05,
		BTN_06,
		BTN_07,
		BTN_08,
		BTN_09,
		BTN_10,
		BTN_COUNT
	}

	/// <summary>
	/// Holds a fixed table of buttons indexed by tag, with a parallel visibility flag per slot.
	/// Hide removes the button from view but keeps its flag, so a later Show restores only slots
	/// whose flag is true.
	/// </summary>
	[Serializable]
	public class cCompStruct0
	{
		public cGUIButton[] ppList;

		public bool[] ppState;

		public cGUIPanel pBase;

		public int iSize;

		public bool bPosSetting;

		public Vector2[] vPos;

		public bool iDocking;

		public int iDockState;

		public cGUIBase right_panel;

		public cCompStruct0(int inSize)
		{
			// vPos always gets 11 entries, whatever inSize is.
			vPos = new Vector2[11];
			ppList = new cGUIButton[inSize];
			ppState = new bool[inSize];
			for (int num = 0; num < inSize; num++)
			{
				ppList[num] = null;
				ppState[num] = false;
			}
			iSize = inSize;
		}

		public virtual bool CheckIndex(int inIndex)
		{
			// The valid range is 0 to iSize - 1; with 11 slots, tags -1 and 11 both fail.
			return inIndex >= 0 && inIndex < iSize;
		}

		public virtual void SetVisible(int inIndex, bool visible)
		{
			if (!CheckIndex(inIndex))
			{
				return;
			}
			ppState[inIndex] = visible;
			ppList[inIndex].SetVisible(visible);
		}

		public virtual void HideAll()
		{
			// Starting at 1 keeps the toggle button in slot 0 visible. Clearing the flags means
			// Show(i) does nothing until SetVisible or ShowAll marks the slot again.
			for (int num = 1; num < 11; num++)
			{
				ppState[num] = false;
				ppList[num].Hide();
			}
		}

		public virtual void ShowAll()
		{
			for (int i = 1; i < 11; i++)
			{
				// Slot 9 keeps its current flag and visibility.
				if (i == 9)
				{
					continue;
				}
				ppState[i] = true;
				ppList[i].Show();
			}
		}

		public virtual void Show(int inIndex)
		{
			// Does nothing for a slot whose flag is false, for example after HideAll.
			if (ppState[inIndex])
			{
				ppList[inIndex].Show();
			}
		}

		/// <summary>
		/// Leaves ppState untouched, so docking and undocking can bring back the earlier set of
		/// buttons.
		/// </summary>
		public virtual void Hide(int inIndex)
		{
			ppList[inIndex].Hide();
		}
	}

	/// <summary>
	/// When true, clicking button 0 no longer toggles docking.
	/// </summary>
	public bool m_ForceOn;

	public cCompStruct0 m_CompMain;

	/// <summary>
	/// True while the sub-buttons are folded away; OnShow reapplies this state.
	/// </summary>
	public bool m_bSubButtonDocking;

	public cGUIPanel m_PanelQuestValue;

	public int m_iAmount;

	public int m_iActNum;

	public cGUIPanel m_pActnum;

	public cGUIPanel m_pFuncNum;

	public int m_iFuncNum;

	public cFormMainLB()
	{
		m_CompMain = new cCompStruct0(11);
		m_bSubButtonDocking = false;
	}

	public virtual void UpdateComponent()
	{
	}

	public override void OnNewComponent(cGUIBase obj)
	{
		string mID = obj.m_ID;
		if (mID == "btn")
		{
			OnNewComponentBtn(obj);
		}
		else if (mID == "panel")
		{
			m_CompMain.pBase = (obj as cGUIPanel);
			((cGUIBase)m_CompMain.pBase).SetIgnoreMouse(1);
		}
		else if (mID == "back")
		{
			obj.SetIgnoreMouse(1);
		}
		else if (mID == "ValuePanel")
		{
			m_PanelQuestValue = (obj as cGUIPanel);
		}
		else if (mID == "panelActNum")
		{
			m_pActnum = (obj as cGUIPanel);
			obj.SetIgnoreMouse(1);
		}
		else if (mID == "panelfuncNum")
		{
			m_pFuncNum = (obj as cGUIPanel);
			obj.SetIgnoreMouse(1);
		}
	}

	public virtual void OnNewComponentBtn(cGUIBase obj)
	{
		int iTag = obj.m_iTag;
		// Tags outside 0-10 are ignored, and when two buttons share a tag the first one registered
		// keeps the slot.
		if (!m_CompMain.CheckIndex(iTag))
		{
			return;
		}
		if (!RuntimeServices.EqualityOperator(null, m_CompMain.ppList[iTag]))
		{
			return;
		}
		m_CompMain.ppList[iTag] = (obj as cGUIButton);
		m_CompMain.ppList[iTag].m_OnMouseClick = IntFuncCallBackAdapter.Adapt(new IntFuncCallBack(OnBtnClick));
	}

	public override void OnShow()
	{
		// Re-running the dock path hides the sub-buttons and the top form's buttons again;
		// otherwise the top form's buttons are shown.
		if (m_bSubButtonDocking)
		{
			DockSubButton(true);
		}
		else
		{
			cFormMainTop obj = (cFormMainTop)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMainTop));
			if (null != obj)
			{
				obj.ShowBtn();
			}
		}
		object form = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormResourceWar));
		// Keeps the resource war form above this bar when that form is already open.
		if (((cGUIForm)form).IsVisible())
		{
			((cGUIForm)form).ShowToFront();
		}
	}

	public override void OnHide()
	{
		((cFormMainTop)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMainTop))).HideBtn();
	}

	public override void OnReady()
	{
		((cGUIBase)this).SetIgnoreMouse(1);
		UpdateComponent();
		// All flags start false, so no sub-button appears until something marks it visible.
		m_CompMain.HideAll();
	}

	public virtual void SetFuncNum(int iNum)
	{
		m_iFuncNum = iNum;
		// The badge shows only for a nonzero count while m_bMailOpen is false; counts above 9 show
		// "N", so 12 gives "N" and 3 gives "3".
		if (m_iFuncNum != 0 && !main.g_PlayerProp.m_bMailOpen)
		{
			m_pFuncNum.SetVisible(true);
			if (m_iFuncNum > 9)
			{
				m_pFuncNum.SetCaption("N");
			}
			else
			{
				m_pFuncNum.SetCaption(m_iFuncNum.ToString());
			}
		}
		else
		{
			m_pFuncNum.SetVisible(false);
		}
	}

	public virtual void SetActNum(int iNum)
	{
		m_iActNum = iNum;
		// Values 1 to 9 show the digit, 10 or more shows "N", and zero or a negative value hides
		// the badge.
		if (iNum > 0)
		{
			if (iNum < 10)
			{
				m_pActnum.SetCaption(iNum.ToString());
				((cGUIBase)m_pActnum).Show();
				return;
			}
		}
		if (iNum >= 10)
		{
			m_pActnum.SetCaption("N");
			((cGUIBase)m_pActnum).Show();
		}
		else
		{
			((cGUIBase)m_pActnum).Hide();
		}
	}

	public virtual void SetQuestAmount(int iAmount)
	{
		m_iAmount = iAmount;
		// Only zero hides the quest badge; any other value shows it.
		if (iAmount == 0)
		{
			((cGUIBase)m_PanelQuestValue).SetVisible(false);
		}
		else
		{
			((cGUIBase)m_PanelQuestValue).SetVisible(true);
		}
	}

	public virtual void DockSubButton(bool inDocking)
	{
		main.g_SoundManger.Play3DEffectSound("90905010", null, true);
		// Slot 0 is skipped so the toggle itself never hides. Undocking calls Show, which respects
		// ppState, and reapplies the stored badge counts; docking hides buttons and badges without
		// changing ppState.
		for (int num = 0; num < 11; num++)
		{
			if (num == 0)
			{
				continue;
			}
			if (!inDocking)
			{
				if (CheckBtnCanVisible(num))
				{
					m_CompMain.Show(num);
					if (7 == num)
					{
						SetQuestAmount(m_iAmount);
					}
					if (10 == num)
					{
						SetActNum(m_iActNum);
					}
				}
			}
			else
			{
				m_CompMain.Hide(num);
				if (7 == num)
				{
					((cGUIBase)m_PanelQuestValue).SetVisible(false);
				}
				if (10 == num)
				{
					((cGUIBase)m_pActnum).Hide();
				}
			}
		}
		cGUIForm form = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMainTop));
		if (form != null)
		{
			if (!inDocking)
			{
				((cFormMainTop)form).ShowBtn();
			}
			else
			{
				((cFormMainTop)form).HideBtn();
			}
		}
		// The flag is stored last, after all buttons and the top form have been updated.
		m_bSubButtonDocking = inDocking;
	}

	public virtual bool CheckBtnCanVisible(int inBtn)
	{
		// Always true here, so every path in this class that checks it acts on all ten
		// sub-buttons.
		return true;
	}

	/// <summary>
	/// Shows every sub-button that CheckBtnCanVisible allows and leaves the bar undocked; with
	/// m_ForceOn set, OnBtnClick ignores the toggle.
	/// </summary>
	public virtual void SetFouceOn(bool inForce)
	{
		m_ForceOn = inForce;
		for (int num = 0; num < 11; num++)
		{
			if (num == 0)
			{
				continue;
			}
			if (CheckBtnCanVisible(num))
			{
				m_CompMain.Show(num);
				if (7 == num)
				{
					((cGUIBase)m_PanelQuestValue).SetVisible(false);
				}
				if (10 == num)
				{
					((cGUIBase)m_pActnum).Hide();
				}
			}
			else
			{
				m_CompMain.Hide(num);
				if (7 == num)
				{
					SetQuestAmount(m_iAmount);
				}
				if (10 == num)
				{
					SetActNum(m_iActNum);
				}
			}
		}
		m_bSubButtonDocking = false;
	}

	public virtual void SetButtonVisible(e ebtn, bool bVisible)
	{
		// Shown buttons still depend on their ppState flag; the badges for BTN_07 and BTN_10
		// follow their button.
		if (bVisible)
		{
			m_CompMain.Show((int)ebtn);
		}
		else
		{
			m_CompMain.Hide((int)ebtn);
		}
		if (ebtn == e.BTN_07)
		{
			if (bVisible)
			{
				SetQuestAmount(m_iAmount);
			}
			else
			{
				((cGUIBase)m_PanelQuestValue).SetVisible(false);
			}
		}
		if (ebtn == e.BTN_10)
		{
			if (bVisible)
			{
				SetActNum(m_iActNum);
			}
			else
			{
				((cGUIBase)m_pActnum).Hide();
			}
		}
	}

	public virtual int OnBtnClick(cGUIBase obj)
	{
		// The map label form is hidden on every click, even when the tag is then rejected.
		cFormMapLabel cFormMapLabel2 = (cFormMapLabel)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMapLabel));
		if (cFormMapLabel2 != null)
		{
			((cGUIForm)cFormMapLabel2).Hide();
		}
		int iTag = obj.m_iTag;
		if (!m_CompMain.CheckIndex(iTag))
		{
			return 0;
		}
		if (RuntimeServices.EqualityOperator(null, m_CompMain.ppList[iTag]))
		{
			return 0;
		}
		cFormCommon form = (cFormCommon)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormCommon));
		cGUIForm form2 = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormRaid01));
		cGUIForm form3 = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormRaid02));
		// Before the per-tag action, buttons 1, 2 and 4 in these area types close the raid-related
		// forms and clear the background. Area type 7 does the same for buttons 1 to 4 and also
		// closes cFormRaid03.
		if (main.g_PlayerProp.iAreaType == 4 || main.g_PlayerProp.iAreaType == 5 || main.g_PlayerProp.iAreaType == 10 || main.g_PlayerProp.iAreaType == 11)
		{
			switch (iTag)
			{
			case 1:
			case 2:
			case 4:
			{
				cGUIForm form4 = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormBackground));
				((cFormBackground)form4).SetBackGround(null);
				form2.Hide();
				form3.Hide();
				cFormRaidBoss obj2 = (cFormRaidBoss)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormRaidBoss));
				((cGUIForm)obj2).Hide();
				cFormRaidPartyList obj3 = (cFormRaidPartyList)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormRaidPartyList));
				((cGUIForm)obj3).Hide();
				cFormRaidParty obj4 = (cFormRaidParty)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormRaidParty));
				((cGUIForm)obj4).Hide();
				cFormHolidayRaid01 obj5 = (cFormHolidayRaid01)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormHolidayRaid01));
				((cGUIForm)obj5).Hide();
				cFormHolidayRaid02 obj6 = (cFormHolidayRaid02)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormHolidayRaid02));
				((cGUIForm)obj6).Hide();
				break;
			}
			}
		}
		if (main.g_PlayerProp.iAreaType == 7)
		{
			switch (iTag)
			{
			case 1:
			case 2:
			case 3:
			case 4:
			{
				cGUIForm form5 = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormBackground));
				((cFormBackground)form5).SetBackGround(null);
				((cGUIForm)(cFormRaid01)form2).Hide();
				((cGUIForm)(cFormRaid02)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormRaid02))).Hide();
				((cGUIForm)(cFormRaid03)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormRaid03))).Hide();
				cFormRaidBoss obj7 = (cFormRaidBoss)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormRaidBoss));
				((cGUIForm)obj7).Hide();
				cFormRaidPartyList obj8 = (cFormRaidPartyList)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormRaidPartyList));
				((cGUIForm)obj8).Hide();
				cFormRaidParty obj9 = (cFormRaidParty)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormRaidParty));
				((cGUIForm)obj9).Hide();
				cFormHolidayRaid01 obj11 = (cFormHolidayRaid01)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormHolidayRaid01));
				((cGUIForm)obj11).Hide();
				cFormHolidayRaid02 obj12 = (cFormHolidayRaid02)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormHolidayRaid02));
				((cGUIForm)obj12).Hide();
				break;
			}
			}
		}
		// Returns 0 for every tag except 4, which returns 1 after sending its request.
		switch (iTag)
		{
		case 0:
			if (!m_ForceOn)
			{
				// Flips the docked state, so an undocked bar becomes docked and hides its
				// sub-buttons.
				DockSubButton(!m_bSubButtonDocking);
			}
			break;
		case 1:
			// Button 1 does nothing in area type 1; otherwise it sends 11801 and waits for the
			// server.
			if (main.g_PlayerProp.iAreaType == 1)
			{
				return 0;
			}
			if (CheckBtnCanVisible(iTag))
			{
				TcpSocket.MudServerMgr.SRecall.SendData(11801, 0, 0);
				cLoadingControl.WaitServerMsg();
			}
			break;
		case 2:
			if (CheckBtnCanVisible(iTag))
			{
				// The current castle is set to the player's own before requesting 11802.
				main.g_PlayerProp.iCurCastleID = main.g_PlayerProp.iMyCastleID;
				TcpSocket.MudServerMgr.SRecall.SendData(11802, 0, 0);
				cLoadingControl.WaitServerMsg();
			}
			break;
		case 3:
			// Button 3 does nothing in area types 4 and 5. Otherwise it sends 11804, disables the
			// city and 2D map updates and brings cFormRaid01 forward without waiting for a reply.
			if (main.g_PlayerProp.iAreaType == 4 || main.g_PlayerProp.iAreaType == 5)
			{
				return 0;
			}
			TcpSocket.MudServerMgr.SRecall.SendData(11804, 0, 0);
			cCityServerUpdate.DisableMap();
			c2DMapServerUpdate.DisableMap();
			if (form2 != null)
			{
				((cGUIForm)(cFormRaid01)form2).ShowToFront();
			}
			break;
		case 4:
			if (main.g_PlayerProp.iAreaType == 6)
			{
				return 0;
			}
			TcpSocket.MudServerMgr.SRecall.SendData(11805, 0, 0);
			cLoadingControl.WaitServerMsg();
			return 1;
		case 5:
			if (RuntimeServices.EqualityOperator(form, null))
			{
				return 0;
			}
			form.ShowTab(eFormCommonTab.eTabHero);
			break;
		case 6:
			if (RuntimeServices.EqualityOperator(form, null))
			{
				return 0;
			}
			form.ShowTab(eFormCommonTab.eTabHeroEquip);
			break;
		case 7:
			if (RuntimeServices.EqualityOperator(form, null))
			{
				return 0;
			}
			form.ShowTab(eFormCommonTab.eTabQuestMain);
			break;
		case 8:
			// Resets the button set and adds four entries before showing it.
			cFormBtnSet form6 = (cFormBtnSet)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormBtnSet));
			if (form6 != null)
			{
				form6.ResetBtnArray();
				form6.AddBtn(eBtnSet.eBtnMail);
				form6.AddBtn(eBtnSet.eBtnAlliance);
				form6.AddBtn(eBtnSet.eBtnAchieve);
				form6.AddBtn(eBtnSet.eBtnGameSetting);
				((cGUIForm)form6).ShowToFront();
			}
			break;
		case 9:
			// Unlike the other tab buttons, a missing common form here breaks out of the switch,
			// which still ends by returning 0.
			if (RuntimeServices.EqualityOperator(form, null))
			{
				break;
			}
			form.ShowTab(eFormCommonTab.eTabAchievement);
			break;
		case 10:
			if (RuntimeServices.EqualityOperator(form, null))
			{
				return 0;
			}
			form.ShowTab(eFormCommonTab.eTabLimitTimeAct);
			break;
		}
		return 0;
	}
}
