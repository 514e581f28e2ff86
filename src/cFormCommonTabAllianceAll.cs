/*
 * Runs the alliance tab: a paged grid of alliance flags plus a detail panel for one selected
 * alliance, with buttons to apply, revoke, leave, find, create and edit the bulletin.
 * OnNewComponent binds the GUI components by id, and OnReady then hides the flag template and
 * applies captions. A page arrives either from the local alliance system (ClientUpdatePage) or
 * from a server reply (ServerUpdatePage). Both rebuild the grid through SetAllianceList, and
 * SetAlliance fills the detail panel. The two wait flags let the next server reply choose the
 * current page and selection. OnUpdate polls the player's alliance class and cooldown every
 * m_fUpdateTime seconds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

[System.Serializable]
public class cFormCommonTabAllianceAll : cFormCommonTab
{
	public cGUIScrollPanel m_PanAllianceList;
	public cGUIPanel m_PanAllianceFlagBase;
	public cGUILabel m_LblAllianceName;
	public cGUILabel m_LblAllianceLv;
	public cGUIPanel m_PanAllianceFlag;
	public cGUILabel m_LblTitleRank;
	public cGUILabel m_LblRank;
	public cGUILabel m_LblTitleCountry;
	public cGUILabel m_LblCountry;
	public cGUILabel m_LblTitleAmount;
	public cGUILabel m_LblAmount;
	public cGUILabel m_LblTtitleLeader;
	public cGUILabel m_LblLeader;
	public cGUILayout m_LayoutInfo;
	public cGUIButton m_BtnLeave;
	public cGUIButton m_BtnBulletin;
	public cGUIEdit m_EditFind;
	public cGUIPanel m_PanCD;
	public cGUILabel m_LblCD;
	public cGUIButton m_BtnFind;
	public cGUIButton m_BtnBack;
	public cGUIButton m_BtnMain0;
	public cGUIButton m_BtnMain1;
	public cGUIPanel m_PanButtom0;
	public cGUIPanel m_PanButtom1;
	public cGUIPanel m_PanSelectMask;
	public cGUIButton m_BtnL;
	public cGUIButton m_BtnR;
	public cGUILabel m_LblPage;
	public cGUIAllianFlag m_Flag;
	/// <summary>
	/// One wrapper per flag in the grid, in creation order; its Count gives the next flag's row and
	/// column in SetAllianceList, and ResetAll empties it.
	/// </summary>
	public List<cGUIAllianFlag> m_AllFlag = new List<cGUIAllianFlag>();
	/// <summary>
	/// Flags per grid row: with 4, the sixth flag (Count 5) goes to row 5/4 = 1, column 5%4 = 1.
	/// </summary>
	[NonSerialized]
	public static int s_AllFlagColumnCount = 4;

	/// <summary>
	/// One-based page number shown in the page label and used as the key for the cached alliance
	/// lists.
	/// </summary>
	public int m_iCurrentPage = 1;

	/// <summary>
	/// While true, the next ServerUpdatePage adopts the server's page number; once it is false,
	/// replies for any other page are dropped.
	/// </summary>
	public bool m_bWaitForServerPage = true;

	/// <summary>
	/// While true, the next ServerUpdateAlliance becomes the selection whatever it is; otherwise
	/// only a reply for the alliance already selected is shown.
	/// </summary>
	public bool m_bWaitForServerAlliance = true;

	/// <summary>
	/// Last alliance class CheckPlayerAllianceState acted on; buttons and tabs are rebuilt only
	/// when the player's class differs from it.
	/// </summary>
	public int m_iPlayerRank = 9999;

	/// <summary>
	/// Alliance shown in the detail panel; SetAllianceList sets it to null, so callers that rebuild
	/// the grid must save it first.
	/// </summary>
	public cAlliance m_pSelectAllian;

	/// <summary>
	/// Page count from the last server page reply; 0 until one arrives, which the page label shows
	/// as 1.
	/// </summary>
	public int m_iMaxPage;

	public float m_fUpdateTime = 1.0f;

	/// <summary>
	/// Seconds accumulated while visible since the last poll in OnUpdate.
	/// </summary>
	public float m_fTimePass;

	/// <summary>
	/// Called for each created component; stores it in the field for its id and hooks up click
	/// handlers, ignoring unknown ids. Because of the as casts, a component of an unexpected type
	/// leaves its field null.
	/// </summary>
	public override void OnNewComponent(cGUIBase obj)
	{
		string id = obj.m_ID;
		if (id == "panellist")
		{
			m_PanAllianceList = obj as cGUIScrollPanel;
		}
		else if (id == "flagbase")
		{
			m_PanAllianceFlagBase = obj as cGUIPanel;
		}
		else if (id == "name")
		{
			m_LblAllianceName = obj as cGUILabel;
		}
		else if (id == "lv")
		{
			m_LblAllianceLv = obj as cGUILabel;
		}
		else if (id == "flag")
		{
			m_PanAllianceFlag = obj as cGUIPanel;
			// The detail panel's large flag wraps this panel; grid flags get their own wrappers in
			// SetAllianceList.
			m_Flag = new cGUIAllianFlag(m_PanAllianceFlag);
		}
		else if (id == "titlerank")
		{
			m_LblTitleRank = obj as cGUILabel;
		}
		else if (id == "rank")
		{
			m_LblRank = obj as cGUILabel;
		}
		else if (id == "titlecountry")
		{
			m_LblTitleCountry = obj as cGUILabel;
		}
		else if (id == "country")
		{
			m_LblCountry = obj as cGUILabel;
		}
		else if (id == "titleamount")
		{
			m_LblTitleAmount = obj as cGUILabel;
		}
		else if (id == "amount")
		{
			m_LblAmount = obj as cGUILabel;
		}
		else if (id == "titleleader")
		{
			m_LblTtitleLeader = obj as cGUILabel;
		}
		else if (id == "leader")
		{
			m_LblLeader = obj as cGUILabel;
		}
		else if (id == "layoutinfo")
		{
			m_LayoutInfo = obj as cGUILayout;
		}
		else if (id == "btnleave")
		{
			m_BtnLeave = obj as cGUIButton;
			m_BtnLeave.m_OnMouseClick = OnLeave;
		}
		else if (id == "btnbulletin")
		{
			m_BtnBulletin = obj as cGUIButton;
			m_BtnBulletin.m_OnMouseClick = OnBulletin;
		}
		else if (id == "findedit")
		{
			m_EditFind = obj as cGUIEdit;
		}
		else if (id == "btnfind")
		{
			m_BtnFind = obj as cGUIButton;
			m_BtnFind.m_OnMouseClick = OnFind;
		}
		else if (id == "btnback")
		{
			m_BtnBack = obj as cGUIButton;
			m_BtnBack.m_OnMouseClick = OnBack;
		}
		else if (id == "pancd")
		{
			m_PanCD = obj as cGUIPanel;
			// The cooldown panel starts hidden; CheckPlayerAllianceState shows it only for the
			// leave rank.
			m_PanCD.SetVisible(false);
		}
		else if (id == "lblcd")
		{
			m_LblCD = obj as cGUILabel;
		}
		else if (id == "btnmain0")
		{
			// No handler is set here; CheckPlayerAllianceState assigns OnApply or OnRevoke
			// according to the player's rank.
			m_BtnMain0 = obj as cGUIButton;
		}
		else if (id == "btnmain1")
		{
			m_BtnMain1 = obj as cGUIButton;
			m_BtnMain1.m_OnMouseClick = OnCreate;
		}
		else if (id == "panbuttom0")
		{
			m_PanButtom0 = obj as cGUIPanel;
		}
		else if (id == "panbuttom1")
		{
			m_PanButtom1 = obj as cGUIPanel;
			// The member button row stays hidden until CheckPlayerAllianceState sees a class above
			// zero.
			m_PanButtom1.SetVisible(false);
		}
		else if (id == "mask")
		{
			m_PanSelectMask = obj as cGUIPanel;
		}
		else if (id == "btnl")
		{
			m_BtnL = obj as cGUIButton;
			m_BtnL.m_OnMouseClick = OnBtnL;
		}
		else if (id == "btnr")
		{
			m_BtnR = obj as cGUIButton;
			m_BtnR.m_OnMouseClick = OnBtnR;
		}
		else if (id == "lblpage")
		{
			m_LblPage = obj as cGUILabel;
		}
	}

	public override void OnReady()
	{
		// The template is only copied into new panels by SetAllianceList, so it is never shown
		// itself.
		m_PanAllianceFlagBase.SetVisible(false);
		m_PanButtom0.SetIgnoreMouse(true);
		m_PanButtom1.SetIgnoreMouse(true);
		OnLanguage();
	}

	/// <summary>
	/// Value labels get only a colour here because SetAlliance writes their text.
	/// </summary>
	public override void OnLanguage()
	{
		m_LblAllianceName.SetTextColor(cGUIDesktop.g_GUIColor["90701011"]);
		m_LblAllianceLv.SetTextColor(cGUIDesktop.g_GUIColor["90701007"]);
		m_LblTitleRank.SetCaption(main.g_StringTable.GetMessage("commontab_alliance_all_0000"));
		m_LblTitleRank.SetTextColor(cGUIDesktop.g_GUIColor["90701004"]);
		m_LblRank.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		m_LblTitleCountry.SetCaption(main.g_StringTable.GetMessage("commontab_alliance_all_0001"));
		m_LblTitleCountry.SetTextColor(cGUIDesktop.g_GUIColor["90701004"]);
		m_LblCountry.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		m_LblTitleAmount.SetCaption(main.g_StringTable.GetMessage("commontab_alliance_all_0002"));
		m_LblTitleAmount.SetTextColor(cGUIDesktop.g_GUIColor["90701004"]);
		m_LblAmount.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		m_LblTtitleLeader.SetCaption(main.g_StringTable.GetMessage("commontab_alliance_all_0003"));
		m_LblTtitleLeader.SetTextColor(cGUIDesktop.g_GUIColor["90701004"]);
		m_LblLeader.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		m_LayoutInfo.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		m_BtnLeave.SetCaption(main.g_StringTable.GetMessage("commontab_alliance_all_0007"));
		m_BtnLeave.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		m_BtnBulletin.SetCaption(main.g_StringTable.GetMessage("commontab_alliance_all_0008"));
		m_BtnBulletin.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		m_EditFind.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		m_LblCD.SetTextColor(cGUIDesktop.g_GUIColor["90701011"]);
		m_BtnMain0.SetCaption(main.g_StringTable.GetMessage("commontab_alliance_all_0004"));
		m_BtnMain0.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		m_BtnMain1.SetCaption(main.g_StringTable.GetMessage("commontab_alliance_all_0005"));
		m_BtnMain1.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		m_LblPage.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
	}

	/// <summary>
	/// Releases each child's font texture before clearing the list panel, then drops the flag
	/// wrappers. The selection mask is one of those children, and SetAllianceList appends it again
	/// each time.
	/// </summary>
	public virtual void ResetAll()
	{
		if (m_PanAllianceList.m_ChildList != null)
		{
			int count = m_PanAllianceList.m_ChildList.Count;
			for (int i = 0; i < count; i++)
			{
				(m_PanAllianceList.m_ChildList[i] as cGUIBase).ReleaseFontTexture();
			}
			m_PanAllianceList.m_ChildList.Clear();
		}
		m_AllFlag.Clear();
	}

	/// <summary>
	/// Paging moves through the locally cached lists and never goes below page 1.
	/// </summary>
	public virtual void OnBtnL(cGUIBase obj)
	{
		if (m_iCurrentPage > 1)
		{
			ClientUpdatePage(m_iCurrentPage - 1);
		}
	}

	public virtual void OnBtnR(cGUIBase obj)
	{
		// With m_iMaxPage still 0 (no server reply yet), this never advances.
		if (m_iCurrentPage < m_iMaxPage)
		{
			ClientUpdatePage(m_iCurrentPage + 1);
		}
	}

	/// <summary>
	/// Sends the apply request for the selected alliance; does nothing without a selection.
	/// </summary>
	public virtual void OnApply(cGUIBase obj)
	{
		if (m_pSelectAllian == null)
		{
			return;
		}
		TcpSocket.MudServerMgr.SInput.SendData("alliance 11 " + m_pSelectAllian.m_szID);
	}

	public virtual void OnCreate(cGUIBase obj)
	{
		// Below level 25 the player only gets a message box, and the creation form is not opened.
		if (main.g_PlayerProp.iLevel < 25)
		{
			cFormMultiUse multiUseForm = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMultiUse)) as cFormMultiUse;
			if (multiUseForm != null)
			{
				string message = main.g_StringTable.GetMessage("commontab_alliance_all_0011");
				multiUseForm.SetContent(string.Empty, message, 0);
				multiUseForm.Popup();
			}
		}
		else if ((bool)(Object)main.g_DesktopGame)
		{
			cGUIForm form = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormCreateAlliance));
			if (form != null)
			{
				(form as cFormCreateAlliance).ShowToFront();
			}
		}
	}

	/// <summary>
	/// Both wait flags are set even when the text is empty and nothing is sent, so the next server
	/// reply of any kind becomes current.
	/// </summary>
	public virtual void OnFind(cGUIBase obj)
	{
		m_bWaitForServerPage = true;
		m_bWaitForServerAlliance = true;
		if (m_EditFind.GetText().Length > 0)
		{
			TcpSocket.MudServerMgr.SInput.SendData("alliance 24 " + m_EditFind.GetText());
		}
	}

	public virtual void OnBulletin(cGUIBase obj)
	{
		// A page change clears the selection but leaves the own alliance and this button shown.
		cAlliance pAlliance = m_pSelectAllian;
		// Without a selection, falls back to the player's own alliance from the alliance system
		// and gives up if it is not there.
		if (pAlliance == null && !main.g_PlayerProp.m_AllianceSystem.m_AllAlliance.TryGetValue(main.g_PlayerProp.m_szAlliacneID, out pAlliance))
		{
			return;
		}
		if ((bool)(Object)main.g_DesktopGame)
		{
			cGUIForm form = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormAlliancePost));
			if (form != null)
			{
				(form as cFormAlliancePost).SetText(pAlliance.m_szDeclare);
				(form as cFormAlliancePost).SetType(eAllianceType.Bulletin);
				(form as cFormAlliancePost).ShowToFront();
			}
		}
	}

	/// <summary>
	/// Leaders see a different confirmation text; the answer goes to OnLeaveCheck.
	/// </summary>
	public virtual void OnLeave(cGUIBase obj)
	{
		if ((bool)(Object)main.g_DesktopGame)
		{
			string content = string.Empty;
			cGUIForm form = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMultiUse));
			if (form != null)
			{
				content = ((main.g_PlayerProp.m_iAlliacneClass == cAllianceSystem.s_iRankLeader) ? main.g_StringTable.GetString("12714042", "string_content") : main.g_StringTable.GetString("12714041", "string_content"));
				(form as cFormMultiUse).m_OnSelected = OnLeaveCheck;
				(form as cFormMultiUse).SetContent(string.Empty, content);
				(form as cFormMultiUse).Popup();
			}
		}
	}

	/// <summary>
	/// Choice 0 confirms, and the leave command names the player's own alliance rather than the
	/// selection.
	/// </summary>
	public virtual void OnLeaveCheck(int iSel)
	{
		if (iSel == 0)
		{
			TcpSocket.MudServerMgr.SInput.SendData("alliance 13 " + main.g_PlayerProp.m_szAlliacneID);
		}
	}

	/// <summary>
	/// Asks the server, with the same command as OnFind, to look up the player's own alliance; the
	/// wait flags make that reply the new page and selection.
	/// </summary>
	public virtual void OnBack(cGUIBase obj)
	{
		if (main.g_PlayerProp != null && !string.IsNullOrEmpty(main.g_PlayerProp.m_szAlliacneID))
		{
			m_bWaitForServerPage = true;
			m_bWaitForServerAlliance = true;
			if (main.g_PlayerProp.m_szAlliacneID.Length > 0)
			{
				TcpSocket.MudServerMgr.SInput.SendData("alliance 24 " + main.g_PlayerProp.m_szAlliacneID);
			}
		}
	}

	/// <summary>
	/// Assigned to the main button while the player's class is the join rank.
	/// </summary>
	public virtual void OnRevoke(cGUIBase obj)
	{
		TcpSocket.MudServerMgr.SInput.SendData("alliance 12");
	}

	/// <summary>
	/// Selects the clicked flag's alliance and also asks the server for fresh data on it.
	/// </summary>
	public virtual void OnFlagClick(cGUIAllianFlag pFlag)
	{
		ClientUpdateAlliance(pFlag.m_pAlliance);
	}

	/// <summary>
	/// A reply is displayed only if it is the selected object (reference equality), and it is shown
	/// without a further server request, so replies do not trigger new requests.
	/// </summary>
	public virtual void ServerUpdateAlliance(cAlliance pAlliance)
	{
		if (m_bWaitForServerAlliance)
		{
			m_bWaitForServerAlliance = false;
			m_pSelectAllian = pAlliance;
		}
		if (pAlliance == m_pSelectAllian)
		{
			SetAlliance(pAlliance, false);
		}
	}

	public virtual void ClientUpdateAlliance(cAlliance pAlliance)
	{
		SetAlliance(pAlliance, true);
	}

	/// <summary>
	/// The null case only clears the selection and leaves the labels, mask and buttons as they
	/// were.
	/// </summary>
	private void SetAlliance(cAlliance pAlliance, bool bAskServerUpdate)
	{
		m_pSelectAllian = pAlliance;
		if (m_pSelectAllian == null)
		{
			return;
		}
		// The mask is placed over the matching grid flag; if the alliance is not on the current
		// page, it stays hidden.
		m_PanSelectMask.SetVisible(false);
		foreach (cGUIAllianFlag item in m_AllFlag)
		{
			if (item.m_pAlliance == m_pSelectAllian)
			{
				m_PanSelectMask.m_Rect = item.m_FlagPanel.m_Rect;
				m_PanSelectMask.SetVisible(true);
				break;
			}
		}
		// The main button is only shown here, never hidden; CheckPlayerAllianceState hides it when
		// there is no selection.
		if (main.g_PlayerProp.m_iAlliacneClass == cAllianceSystem.s_iRankNone)
		{
			m_BtnMain0.SetVisible(true);
		}
		// The bulletin button appears only for the leader viewing their own alliance.
		if (main.g_PlayerProp.m_iAlliacneClass == cAllianceSystem.s_iRankLeader && main.g_PlayerProp.m_szAlliacneID == m_pSelectAllian.m_szID)
		{
			m_BtnBulletin.SetVisible(true);
		}
		else
		{
			m_BtnBulletin.SetVisible(false);
		}
		m_Flag.SetAlliance(m_pSelectAllian);
		// A level above zero is taken to mean full data has arrived; otherwise every detail label
		// is blanked.
		if (m_pSelectAllian.m_iLV > 0)
		{
			m_LblAllianceName.SetCaption(m_pSelectAllian.m_szID);
			m_LblAllianceLv.SetCaption(main.g_StringTable.GetMessage("commontab_alliance_all_0009") + m_pSelectAllian.m_iLV);
			m_LblRank.SetCaption(m_pSelectAllian.m_iRanking.ToString());
			m_LblCountry.SetCaption(m_pSelectAllian.GetCountry());
			m_LblAmount.SetCaption(m_pSelectAllian.m_iMemberCount + "/" + m_pSelectAllian.m_iMaxMemberCount);
			m_LblLeader.SetCaption(m_pSelectAllian.m_szLeader);
			m_LayoutInfo.ClearAll();
			string declare = m_pSelectAllian.m_szDeclare;
			string filterWord = null;
			// Each filter word is replaced by "***" in turn, so a later word is also matched
			// against text changed by an earlier replacement.
			for (int i = 0; i < main.g_MsgFilter.Count; i++)
			{
				filterWord = (string)main.g_MsgFilter[i];
				declare = declare.Replace(filterWord, "***");
			}
			m_LayoutInfo.ParseMsg(declare);
		}
		else
		{
			m_LblAllianceName.SetCaption(string.Empty);
			m_LblAllianceLv.SetCaption(string.Empty);
			m_LblRank.SetCaption(string.Empty);
			m_LblCountry.SetCaption(string.Empty);
			m_LblAmount.SetCaption(string.Empty);
			m_LblLeader.SetCaption(string.Empty);
			m_LayoutInfo.ClearAll();
		}
		int playerKD = main.g_PlayerProp.PlayerKD;
		int iKingdom = m_pSelectAllian.m_iKingdom;
		// Applying is disabled in the leave rank, or when the alliance belongs to a different
		// kingdom from the player.
		if (main.g_PlayerProp.m_iAlliacneClass == cAllianceSystem.s_iRankLeave)
		{
			m_BtnMain0.SetTextColor(cGUIDesktop.g_GUIColor["90701003"]);
			m_BtnMain0.m_bEnabled = false;
		}
		else if (playerKD == iKingdom)
		{
			m_BtnMain0.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
			m_BtnMain0.m_bEnabled = true;
		}
		else
		{
			m_BtnMain0.SetTextColor(cGUIDesktop.g_GUIColor["90701003"]);
			m_BtnMain0.m_bEnabled = false;
		}
		if (bAskServerUpdate)
		{
			// The request carries the alliance's series number along with its id.
			TcpSocket.MudServerMgr.SInput.SendData("alliance 3 " + m_pSelectAllian.m_szID + " " + m_pSelectAllian.m_iSeriesNumber);
		}
	}

	public virtual void ClientUpdatePage(int iGotoPage)
	{
		m_iCurrentPage = iGotoPage;
		// The cache may return null for an unloaded page; SetAllianceList treats that as an empty
		// grid.
		List<cAlliance> allianceList = main.g_PlayerProp.m_AllianceSystem.GetAllianceList(m_iCurrentPage);
		SetAllianceList(allianceList);
	}

	/// <summary>
	/// The page count is always taken from the reply, even when the page itself is ignored.
	/// </summary>
	public virtual void ServerUpdatePage(int iPage, int iMaxPage, List<cAlliance> AllianceList)
	{
		m_iMaxPage = iMaxPage;
		if (m_bWaitForServerPage)
		{
			m_bWaitForServerPage = false;
			m_iCurrentPage = iPage;
		}
		if (m_iCurrentPage != iPage)
		{
			return;
		}
		bool flag = false;
		// If the player's own alliance is selected, no other alliance is auto-selected. The list
		// rebuild still clears the field, so the panel keeps showing the old details.
		if (m_pSelectAllian != null && main.g_PlayerProp.m_szAlliacneID == m_pSelectAllian.m_szID)
		{
			flag = true;
		}
		SetAllianceList(AllianceList);
		if (!flag)
		{
			// Auto-selects the first non-null alliance from the cached list, not from the reply's
			// list, and requests its details.
			List<cAlliance> allianceList = main.g_PlayerProp.m_AllianceSystem.GetAllianceList(m_iCurrentPage);
			if (allianceList == null)
			{
				return;
			}
			foreach (cAlliance alliance in allianceList)
			{
				if (alliance != null)
				{
					SetAlliance(alliance, true);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Always leaves the selection null and rebuilds every grid child from the template.
	/// </summary>
	public virtual void SetAllianceList(List<cAlliance> AllianceList)
	{
		m_pSelectAllian = null;
		ResetAll();
		if (AllianceList != null)
		{
			cGUIPanel flagPanel;
			int row;
			int column;
			int posX;
			int posY;
			cGUIAllianFlag flag;
			foreach (cAlliance alliance in AllianceList)
			{
				flagPanel = new cGUIPanel();
				m_PanAllianceFlagBase.CopyTo(flagPanel);
				flagPanel.SetVisible(true);
				row = m_AllFlag.Count / s_AllFlagColumnCount;
				column = m_AllFlag.Count % s_AllFlagColumnCount;
				// Each column step is the template's x plus width, plus a 10-unit margin: a
				// template with x 5 and width 80 puts column 2 at 2*85+5+10 = 185. Rows follow the
				// same rule with y and height.
				posX = (int)((float)column * (flagPanel.m_Rect.x + flagPanel.m_Rect.width) + flagPanel.m_Rect.x + 10f);
				posY = (int)((float)row * (flagPanel.m_Rect.y + flagPanel.m_Rect.height) + flagPanel.m_Rect.y + 10f);
				flagPanel.m_Rect.x = posX;
				flagPanel.m_Rect.y = posY;
				// The tag holds the flag's index on this page.
				flagPanel.m_iTag = m_AllFlag.Count;
				m_PanAllianceList.m_ChildList.Add(flagPanel);
				flag = new cGUIAllianFlag(flagPanel);
				flag.SetAlliance(alliance);
				flag.m_OnClick = OnFlagClick;
				m_AllFlag.Add(flag);
			}
		}
		// The mask is appended after the flags on every rebuild, because ResetAll removed it.
		m_PanAllianceList.m_ChildList.Add(m_PanSelectMask);
		m_PanAllianceList.OnReady();
		int maxPage = m_iMaxPage;
		if (maxPage == 0)
		{
			maxPage = 1;
		}
		m_LblPage.SetCaption(m_iCurrentPage + "/" + maxPage);
		m_BtnL.SetVisible(true);
		m_BtnR.SetVisible(true);
		// On page 1 of 0 or 1 pages, both arrows are hidden.
		if (m_iCurrentPage <= 1)
		{
			m_BtnL.SetVisible(false);
		}
		if (m_iCurrentPage >= m_iMaxPage)
		{
			m_BtnR.SetVisible(false);
		}
		// The selection is always null at this point, so this returns at once and the detail panel
		// keeps its previous content until a caller selects an alliance.
		SetAlliance(m_pSelectAllian, false);
	}

	/// <summary>
	/// Runs its body only when the player's alliance class has changed since the last call.
	/// </summary>
	public virtual void CheckPlayerAllianceState()
	{
		if (m_iPlayerRank != main.g_PlayerProp.m_iAlliacneClass)
		{
			m_iPlayerRank = main.g_PlayerProp.m_iAlliacneClass;
			cFormCommon formCommon = (cFormCommon)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormCommon));
			// Members request their own alliance and get the member button row; the extra tabs are
			// added only when an alliance id is known.
			if (main.g_PlayerProp.m_iAlliacneClass > 0)
			{
				GotoMyAlliance();
				m_PanButtom0.SetVisible(false);
				m_PanButtom1.SetVisible(true);
				formCommon.ResetTab();
				formCommon.AddTab(eFormCommonTab.eTabAllianceAll);
				if (main.g_PlayerProp.m_szAlliacneID != null && main.g_PlayerProp.m_szAlliacneID.Length > 0)
				{
					formCommon.AddTab(eFormCommonTab.eTabAllianceInfo);
					formCommon.AddTab(eFormCommonTab.eTabAllianceMember);
					formCommon.AddTab(eFormCommonTab.eTabAllianceTech);
					formCommon.AddTab(eFormCommonTab.eTabAllianceJoin);
				}
				formCommon.SetCurrentTab(eFormCommonTab.eTabAllianceAll);
			}
			else
			{
				m_PanButtom0.SetVisible(true);
				m_PanButtom1.SetVisible(false);
				// Non-members get one of three main-button modes: apply (visible only with a
				// selection), revoke a pending request, or disabled with the cooldown panel shown.
				if (main.g_PlayerProp.m_iAlliacneClass == cAllianceSystem.s_iRankNone)
				{
					m_PanCD.SetVisible(false);
					m_BtnMain0.SetCaption(main.g_StringTable.GetMessage("commontab_alliance_all_0004"));
					m_BtnMain0.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
					m_BtnMain0.m_OnMouseClick = OnApply;
					m_BtnMain0.m_bEnabled = true;
					if (m_pSelectAllian == null)
					{
						m_BtnMain0.SetVisible(false);
					}
					else
					{
						m_BtnMain0.SetVisible(true);
					}
				}
				else if (main.g_PlayerProp.m_iAlliacneClass == cAllianceSystem.s_iRankJoin)
				{
					m_PanCD.SetVisible(false);
					m_BtnMain0.SetCaption(main.g_StringTable.GetMessage("commontab_alliance_all_0006"));
					m_BtnMain0.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
					m_BtnMain0.m_OnMouseClick = OnRevoke;
					m_BtnMain0.m_bEnabled = true;
				}
				else if (main.g_PlayerProp.m_iAlliacneClass == cAllianceSystem.s_iRankLeave)
				{
					m_PanCD.SetVisible(true);
					m_BtnMain0.SetCaption(main.g_StringTable.GetMessage("commontab_alliance_all_0004"));
					m_BtnMain0.SetTextColor(cGUIDesktop.g_GUIColor["90701003"]);
					m_BtnMain0.m_bEnabled = false;
				}
				// The cached page 1 is shown at once, and the next server page reply may replace
				// it.
				m_bWaitForServerPage = true;
				m_bWaitForServerAlliance = false;
				ClientUpdatePage(1);
				formCommon.ResetTab();
				formCommon.AddTab(eFormCommonTab.eTabAllianceAll);
				formCommon.SetCurrentTab(eFormCommonTab.eTabAllianceAll);
			}
		}
	}

	/// <summary>
	/// Sets both wait flags so that the reply to this request becomes the current page and
	/// selection.
	/// </summary>
	public virtual void GotoMyAlliance()
	{
		m_bWaitForServerPage = true;
		m_bWaitForServerAlliance = true;
		TcpSocket.MudServerMgr.SInput.SendData("alliance 1 " + main.g_PlayerProp.m_szAlliacneID);
	}

	/// <summary>
	/// Reads cooldown 23 from the player properties and shows its time while positive.
	/// </summary>
	public virtual void UpdateCD()
	{
		cPlayerProp.cCDown cooldown = new cPlayerProp.cCDown();
		if (main.g_PlayerProp.GetCD(23, cooldown))
		{
			int iTime = cooldown.iTime;
			if (iTime > 0)
			{
				m_LblCD.SetCaption(cooldown.GetCDTimeString());
			}
			// Once the time has run out in the leave rank, the command is sent on every poll until
			// the player's class changes.
			if (main.g_PlayerProp.m_iAlliacneClass == cAllianceSystem.s_iRankLeave && iTime <= 0)
			{
				TcpSocket.MudServerMgr.SInput.SendData("alliance 25");
			}
		}
	}

	/// <summary>
	/// Refreshes the rank state first, so the buttons match before any page is drawn.
	/// </summary>
	public override void OnShow(cFormCommon pFormCommon)
	{
		CheckPlayerAllianceState();
		if (m_bWaitForServerPage || m_bWaitForServerAlliance)
		{
			if (main.g_PlayerProp.m_szAlliacneID != null && main.g_PlayerProp.m_szAlliacneID.Length > 0)
			{
				GotoMyAlliance();
			}
			else
			{
				m_bWaitForServerPage = true;
				m_bWaitForServerAlliance = false;
				ClientUpdatePage(1);
			}
		}
		else
		{
			// Saved first because ClientUpdatePage clears the selection; it is then restored and
			// refreshed from the server.
			cAlliance pAlliance = m_pSelectAllian;
			ClientUpdatePage(m_iCurrentPage);
			if (pAlliance == null)
			{
				if (main.g_PlayerProp.m_szAlliacneID != null && main.g_PlayerProp.m_szAlliacneID.Length > 0)
				{
					GotoMyAlliance();
				}
			}
			else
			{
				ClientUpdateAlliance(pAlliance);
			}
		}
		// The tab bar is rebuilt on every show; alliance tabs other than the list appear only when
		// the player has an alliance id.
		pFormCommon.ResetTab();
		pFormCommon.AddTab(eFormCommonTab.eTabAllianceAll);
		if (main.g_PlayerProp.m_szAlliacneID != null && main.g_PlayerProp.m_szAlliacneID.Length > 0)
		{
			pFormCommon.AddTab(eFormCommonTab.eTabAllianceInfo);
			pFormCommon.AddTab(eFormCommonTab.eTabAllianceMember);
			pFormCommon.AddTab(eFormCommonTab.eTabAllianceTech);
			pFormCommon.AddTab(eFormCommonTab.eTabAllianceJoin);
		}
		pFormCommon.SetCurrentTab(eFormCommonTab.eTabAllianceAll);
	}

	/// <summary>
	/// Time accumulates only while the tab is visible. When it reaches m_fUpdateTime, the counter
	/// resets to 0 and drops the overshoot, so at 60 frames per second with 1.0 the poll runs about
	/// every 60 frames.
	/// </summary>
	public override void OnUpdate(bool bVisible)
	{
		if (bVisible)
		{
			m_fTimePass += Time.deltaTime;
			if (!(m_fTimePass < m_fUpdateTime))
			{
				m_fTimePass = 0;
				CheckPlayerAllianceState();
				UpdateCD();
			}
		}
	}
}
