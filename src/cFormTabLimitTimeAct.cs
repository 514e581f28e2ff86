/*
 * Shows the limited-time activities from g_PlayerProp.m_LimitTimeActManger as a clickable list
 * and, for the selected one, its period, description and up to ten reward rows. OnShow sets up the
 * tabs, builds the activity list and then clicks its first row. Each click stores the chosen
 * activity in m_cLTItem and rebuilds the reward area through CreateRewardListItem. Rows are copies
 * of template panels bound by ID in OnNewComponent, and their children are found by ID and tracked
 * in parallel arrays. A reward row opens a detail form when clicked, and its button sends an
 * "active" command with the activity ID and reward step.
 */
using UnityEngine;
using System;

[System.Serializable()]
public class cFormTabLimitTimeAct : cFormCommonTab
{
	public cGUIPanel m_Templete;
	public cGUILabel m_Info;
	public cGUIPanel m_ScrollListData;
	public cGUIScrollPanel m_SP;
	public cGUILabel m_labelTitle;
	public cGUIScrollPanel m_SPReward;
	public cGUIPanel m_TempleteReward;
	public cGUILayout m_LayoutInfo;
	public UnityScript.Lang.Array m_ListTime = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array m_ListPanel = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array m_ListGetPanel = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array m_ListGetlabel = new UnityScript.Lang.Array();

	public UnityScript.Lang.Array m_RewardInfo = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array m_RewardPanel = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array m_RewardIcon = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array m_RewardButton = new UnityScript.Lang.Array();
	public int m_RewardNum;
	public cLimitTimeActItem m_cLTItem;
	public int m_iSelectActIndex;
	public override void OnNewComponent(cGUIBase obj)
	{
		string objID = obj.m_ID;
		if (objID == "dataPanel")
		{
			m_ScrollListData = obj as cGUIPanel;
		}
		else if (objID == "scrool")
		{
			m_SP = obj as cGUIScrollPanel;
		}
		else if (objID == "labelTitle")
		{
			m_labelTitle = obj as cGUILabel;
		}
		else if (objID == "scroll2")
		{
			m_SPReward = obj as cGUIScrollPanel;
		}
		else if (objID == "RewardBase")
		{
			m_TempleteReward = obj as cGUIPanel;
		}
		else if (objID == "layoutInfo")
		{
			m_LayoutInfo = obj as cGUILayout;
			
		}
	}

	public override void OnReady()
	{
	}
	/// <summary>
	/// The activity tab appears from level 22, and the holiday tab when m_bHoliday is true, since
	/// Open10 is always true. CreateRewardListItem here returns at once unless an activity was
	/// selected earlier. Clicking the first row then rebuilds the reward area for it.
	/// </summary>
	public override void OnShow(cFormCommon pFormCommon)
	{
		//add tab on the cFormCommon
		bool Open10=true;
		pFormCommon.AddTab(eFormCommonTab.eTabLimitTimeAct);
		if (main.g_PlayerProp.iLevel >= 22)
			pFormCommon.AddTab(eFormCommonTab.eTabActivity);
		if (main.g_PlayerProp.m_bHoliday == Open10)
			pFormCommon.AddTab(eFormCommonTab.eTabHoliday);
		pFormCommon.SetCurrentTab(eFormCommonTab.eTabLimitTimeAct);

		CreateListItem();
		CreateRewardListItem();
		if (m_SP.m_ChildList.Count > 0)
			OnMouseClick(m_SP.m_ChildList[0] as cGUIBase);

	}

	public virtual void CreateListItem()
	{
		m_SP.m_ChildList.Clear();
		m_ListPanel.Clear();
		m_ListTime.Clear();
		m_ListGetPanel.Clear();
		m_ListGetlabel.Clear();
		m_RewardNum = 0;

		int c = main.g_PlayerProp.m_LimitTimeActManger.GetCount();
		for (int i = 0; i < c; i++)
		{
			cLimitTimeActItem LTItem = null;
			LTItem = main.g_PlayerProp.m_LimitTimeActManger.m_LTItemList[i] as cLimitTimeActItem;


			cGUIPanel btnUserIDPanel = new cGUIPanel();
			btnUserIDPanel.m_GUIStyle = new GUIStyle();
			m_ScrollListData.CopyTo(btnUserIDPanel);
			btnUserIDPanel.SetVisible(true);

			int x = 0;
			// Rows stack with a gap of 2: a 60-high template gives rows at y 0, 62 and 124.
			int y = (int)(i * (btnUserIDPanel.m_Rect.height + 2));
			btnUserIDPanel.m_Rect.x = x;
			btnUserIDPanel.m_Rect.y = y;

			// The tag holds the activity ID, not the row index, and OnMouseClick looks the
			// activity up by it.
			btnUserIDPanel.m_iTag = LTItem.m_ActID;
			btnUserIDPanel.m_OnMouseClick = OnMouseClick;

			m_SP.m_ChildList.Add(btnUserIDPanel);
			m_ListPanel.Add(btnUserIDPanel);

			int xxx = btnUserIDPanel.m_ChildList.Count;
			for (int k = 0; k < xxx; k++)
			{
				string ID = (btnUserIDPanel.m_ChildList[k] as cGUIBase).m_ID;
				int iTag = (btnUserIDPanel.m_ChildList[k] as cGUIBase).m_iTag;
				string ss = ID;
				if (ss == "panelName")
				{
					cGUILabel TimeLabel= btnUserIDPanel.m_ChildList[k] as cGUILabel;
					// English builds wrap the activity name.
					if(main.__define_eng__)
						TimeLabel.m_GUIStyle.wordWrap = true;
					TimeLabel.SetIgnoreMouse(true);
					TimeLabel.SetCaption(LTItem.GetActName());
				}
				else if(ss == "panelGet")
				{
					m_ListGetPanel.Add((btnUserIDPanel.m_ChildList[k] as cGUIPanel));
					(m_ListGetPanel[i] as cGUIPanel).SetIgnoreMouse(true);
					// Rows whose activity reports CheckHaveReward show their marker and are
					// counted. The total goes to the main bottom form's activity button once the
					// list is built.
					if(LTItem.CheckHaveReward())
					{
						(m_ListGetPanel[i] as cGUIPanel).Show();
						m_RewardNum++;
					}
					else
						(m_ListGetPanel[i] as cGUIPanel).Hide();
				}
			}
		}
		m_SP.OnReady();

		cFormMainBottom form = main.g_DesktopGame.GetForm(typeof(cFormMainBottom)) as cFormMainBottom;
		form.SetNum(m_RewardNum, eMainBtnSet.eBtnActivity);
	}
	public virtual void OnMouseClick(cGUIBase obj)
	{
		cGUIPanel pTempBase;
		string pTempPath=null;
		for (int index = 0; index < m_SP.m_ChildList.Count; ++index)
		{
			pTempBase = (cGUIPanel)m_SP.m_ChildList[index];
			pTempPath = "Assets/Resources/Interface/Texture/Btn051.tag";
			pTempBase.SetIcon(pTempPath);
		}
		pTempPath = "Assets/Resources/Interface/Texture/Btn052";
		obj.SetIcon(pTempPath);
		// m_iSelectActIndex also stores the activity ID. The info layout is cleared first because
		// CreateRewardListItem only appends to it.
		m_cLTItem = main.g_PlayerProp.m_LimitTimeActManger.GetLTItem(obj.m_iTag);
		m_iSelectActIndex = obj.m_iTag;
		m_LayoutInfo.ClearAll();
		CreateRewardListItem();
	}
	public virtual void CreateRewardListItem()
	{
		if (m_cLTItem == null)
			return;
		string str = null;
		// Start and end both -1 means no dates, and two fixed messages are joined instead.
		// Otherwise the seconds are added to 1970-01-01 08:00 UTC: a start of 3600 shows as
		// 1970/01/01 09:00.
		if (m_cLTItem.m_ActData.m_StartTime == -1 && m_cLTItem.m_ActData.m_EndTime == -1)
			str = main.g_StringTable.GetMessage("tabLimitTimeAct_001") + main.g_StringTable.GetMessage("tabLimitTimeAct_007");
		else
		{
			DateTime startdt = new DateTime(1970, 1, 1, 8, 0, 0, DateTimeKind.Utc).AddSeconds((double)m_cLTItem.m_ActData.m_StartTime);
			DateTime enddt = new DateTime(1970, 1, 1, 8, 0, 0, DateTimeKind.Utc).AddSeconds((double)m_cLTItem.m_ActData.m_EndTime);
			str = main.g_StringTable.GetMessage("tabLimitTimeAct_001") + startdt.ToString("yyyy/MM/dd HH:mm") + "~" + enddt.ToString("yyyy/MM/dd HH:mm");
		}
		m_labelTitle.SetCaption(str);
		str = m_cLTItem.GetActSumTooltip();
		// The summary, or a fallback message when it is empty, comes first, and the full tooltip
		// is appended after it.
		if (false == string.IsNullOrEmpty(str))
			m_LayoutInfo.ParseMsg(str);
		else
			m_LayoutInfo.ParseMsg(main.g_StringTable.GetMessage("tabLimitTimeAct_006"));

		m_LayoutInfo.ParseMsg(m_cLTItem.GetActTooltip());
		m_SPReward.m_ChildList.Clear();
		m_RewardInfo.Clear();
		m_RewardPanel.Clear();
		m_RewardIcon.Clear();
		m_RewardButton.Clear();


		int h = 0;
		// Walks the ten reward slots and skips hidden ones. h counts only the rows shown, so
		// positions and the m_Reward* array indexes stay compact while tags keep the slot index.
		// With slots 0 and 3 shown, h is 0 and 1 and the tags are 0 and 3.
		for (int i = 0; i < 10; i++)
		{

			if (false == m_cLTItem.m_ActData.m_ShowReard[i])
			{
				continue;
			}
			cGUIPanel btnUserIDPanel = new cGUIPanel();
			btnUserIDPanel.m_GUIStyle = new GUIStyle();
			m_TempleteReward.CopyTo(btnUserIDPanel);
			btnUserIDPanel.SetVisible(true);

			int x = 0;
			int y = (int)(h * (btnUserIDPanel.m_Rect.height + 2));
			btnUserIDPanel.m_Rect.x = x;
			btnUserIDPanel.m_Rect.y = y;

			btnUserIDPanel.m_iTag = i;
			btnUserIDPanel.m_OnMouseClick = OnRewardMouseClick;

			m_SPReward.m_ChildList.Add(btnUserIDPanel);

			int xxx = btnUserIDPanel.m_ChildList.Count;
			string strIcon = null;
			cActRewrd cRewardItem = m_cLTItem.m_ActData.m_ActReward[i] as cActRewrd;
			// A reward with m_GetNum above zero gets a different row background from one at zero
			// or below.
			if (cRewardItem.m_GetNum > 0)
			{
				strIcon = "Assets/Resources/Interface/Texture/Btn098";
				btnUserIDPanel.SetIcon(strIcon);
			}
			else
			{
				strIcon = "Assets/Resources/Interface/Texture/Btn001";
				btnUserIDPanel.SetIcon(strIcon);
			}

			for (int k = 0; k < xxx; k++)
			{
				string ID = (btnUserIDPanel.m_ChildList[k] as cGUIBase).m_ID;
				int iTag = (btnUserIDPanel.m_ChildList[k] as cGUIBase).m_iTag;
				// Indexing m_RewardInfo, m_RewardIcon and m_RewardButton by h relies on each
				// copied row holding exactly one child with each ID.
				switch (ID)
				{
					case "RewardBase":
						{
							m_RewardPanel.Add(btnUserIDPanel.m_ChildList[k] as cGUIPanel);
						}
						break;
					case "RewardInfo":
						{
							m_RewardInfo.Add(btnUserIDPanel.m_ChildList[k] as cGUILabel);
							(m_RewardInfo[h] as cGUILabel).SetCaption(m_cLTItem.m_ActData.m_ActConditionDesc[i]);
							(m_RewardInfo[h] as cGUILabel).SetIgnoreMouse(true);
						}
						break;
					case "RewardIcon":
						{
							m_RewardIcon.Add(btnUserIDPanel.m_ChildList[k] as cGUIPanel);
							(m_RewardIcon[h] as cGUIPanel).SetIgnoreMouse(true);
							strIcon = m_cLTItem.GetfirstIconID(i);
							strIcon = "Assets/Resources/Interface/Texture/" + strIcon.ToString();
							(m_RewardIcon[h] as cGUIPanel).SetIcon(strIcon);
						}
						break;
					case "btnReward":
						{
							m_RewardButton.Add(btnUserIDPanel.m_ChildList[k] as cGUIButton);
							(m_RewardButton[h] as cGUIButton).m_OnMouseClick = OnRewardButtonClick;
							(m_RewardButton[h] as cGUIButton).m_iTag = i;

							string strSumNum;
							strSumNum = main.g_StringTable.GetMessage("tabLimitTimeAct_009");
							// The caption is a message formatted with m_GetNum, and at zero or
							// below the button is disabled.
							strSumNum = string.Format(strSumNum, cRewardItem.m_GetNum);
							(m_RewardButton[h] as cGUIButton).SetCaption(strSumNum);

							if (cRewardItem.m_GetNum <= 0)
								(m_RewardButton[h] as cGUIButton).SetEnabled(false);
						}
						break;
				}
			}
			h++;
		}
		m_SPReward.OnReady();
	}
	public virtual void OnRewardMouseClick(cGUIBase obj)
	{
		cFormLimitTimeActReward formActReward = main.g_DesktopGame.GetForm(typeof(cFormLimitTimeActReward)) as cFormLimitTimeActReward;
		// The tag is the reward slot, which picks both the reward and its condition text.
		formActReward.OpenFormLimitTimeActReward(m_cLTItem.m_ActData.m_ActReward[obj.m_iTag] as cActRewrd, m_cLTItem.m_ActData.m_ActConditionDesc[obj.m_iTag], m_cLTItem.m_ActID);
	}
	public virtual void OnRewardButtonClick(cGUIBase obj)
	{
		string sCommand=null;
		//取得活動子獎勵物
		cActRewrd tempItem = m_cLTItem.m_ActData.m_ActReward[obj.m_iTag] as cActRewrd;
		// Activity 12 with step 3 sends "active 12 3".
		sCommand = "active " + m_cLTItem.m_ActID + " " + tempItem.m_Step;
		TcpSocket.MudServerMgr.SInput.SendData(sCommand);
	}
}
