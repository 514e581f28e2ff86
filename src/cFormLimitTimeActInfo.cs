/*
 * Shows the details of one limited-time activity: its name, tooltip, end time, progress text and a
 * scrolling list of reward rows. OpenFormLimitTimeAct loads the activity by ID and fills the
 * progress text. SetActInfoData, run on show, fills the rest and rebuilds the list. Clicking a row
 * opens the reward form for that slot. Closing this form rebuilds the list on the activity tab of
 * the common form.
 */
using System.Collections;
using UnityScript.Lang;
using UnityEngine;

[System.Serializable]
public class cFormLimitTimeActInfo : cGUIForm {
	public cLimitTimeActItem m_cLTItem;

	public cGUILabel m_labelTitle;

	public cGUILabel m_labelTime;

	public cGUIButton m_btnExit;

	public cGUILayout m_LayoutInfo;

	public cGUILayout m_LayoutProgress;

	public cGUIScrollPanel m_SP;

	public cGUIPanel m_Templete;

	public Array m_ListInfo;

	public Array m_ListPanel;

	public Array m_ListIcon;

	public override void OnNewComponent(cGUIBase obj) {
		switch (obj.m_ID) {
			case "labelTime":
				m_labelTime = obj as cGUILabel;
				break;
			case "labelTitle":
				m_labelTitle = obj as cGUILabel;
				break;
			case "layoutProgress":
				m_LayoutProgress = obj as cGUILayout;
				break;
			case "layoutInfo":
				m_LayoutInfo = obj as cGUILayout;
				break;
			case "scroll":
				m_SP = obj as cGUIScrollPanel;
				break;
			case "RewardBase":
				m_Templete = obj as cGUIPanel;
				break;
			case "exit":
				m_btnExit = obj as cGUIButton;
				m_btnExit.m_OnMouseClick = this.OnBtnExitClick;
				break;
		}
	}

	public override void OnShow() {
		SetActInfoData();
	}

	public virtual void SetActInfoData() {
		if (m_cLTItem != null) {
			m_labelTitle.SetCaption(m_cLTItem.GetActName());
			m_LayoutInfo.ClearAll();
			m_LayoutInfo.ParseMsg(m_cLTItem.GetActTooltip());
			string text = null;
			// When both start and end times are -1 a fixed message is shown instead of a time.
			// Otherwise the end time is read as seconds added to the Unix epoch shifted by eight
			// hours.
			if (m_cLTItem.m_ActData.m_StartTime == -1 && m_cLTItem.m_ActData.m_EndTime == -1) {
				text = main.g_StringTable.GetMessage("tabLimitTimeAct_007");
			} else {
				System.DateTime dateTime = new System.DateTime(1970, 1, 1, 8, 0, 0, System.DateTimeKind.Utc).AddSeconds(m_cLTItem.m_ActData.m_EndTime);
				text = dateTime.ToString("yyyy/MM/dd HH:mm");
			}
			m_labelTime.SetCaption(text);
			CreateListItem();
		}
	}

	public virtual void CreateListItem() {
        ((CollectionBase)m_SP.m_ChildList).Clear();
        ((CollectionBase)m_ListInfo).Clear();
        ((CollectionBase)m_ListPanel).Clear();
        ((CollectionBase)m_ListIcon).Clear();
		int row;
		row = 0;
		// Ten reward slots are checked, and only slots flagged for display get a row. Rows are
		// stacked one panel height plus two pixels apart, so the third shown row sits at 2 ×
		// (height + 2).
		for (int i = 0; i < 10; i++) {
			if ((bool)m_cLTItem.m_ActData.m_ShowReard[i]) {
				cGUIPanel panel = new cGUIPanel();
				panel.m_GUIStyle = new GUIStyle();
				((cGUIBase)m_Templete).CopyTo(panel);
				((cGUIBase)panel).SetVisible(true);
				int posX = 0;
				int posY = (int)((float)row * (panel.m_Rect.height + 2f));
				panel.m_Rect.x=(float)posX;
                panel.m_Rect.y=(float)posY;
				// The tag holds the slot index, not the row number, so a click maps back to the
				// right reward even when earlier slots are hidden.
				panel.m_iTag = i;
				panel.m_OnMouseClick = this.OnMouseClick;
				m_SP.m_ChildList.Add(panel);
				int childCount = ((CollectionBase)panel.m_ChildList).Count;
				string iconPath = null;
				cActRewrd reward = m_cLTItem.m_ActData.m_ActReward[i] as cActRewrd;
				// The row background changes depending on whether the reward's count is above
				// zero.
				if (reward.m_GetNum > 0) {
					iconPath = "Assets/Resources/Interface/Texture/Btn098";
					((cGUIBase)panel).SetIcon(iconPath);
				} else {
					iconPath = "Assets/Resources/Interface/Texture/Btn001";
					((cGUIBase)panel).SetIcon(iconPath);
				}
				// The copied template children are told apart by ID, and the text and icon
				// children are set to ignore the mouse.
				for (int j = 0; j < childCount; j++) {
					string childId = (panel.m_ChildList[j] as cGUIBase).m_ID;
					if (childId == "RewardBase") {
						m_ListInfo.Add(panel.m_ChildList[j] as cGUIPanel);
					} else if (childId == "RewardInfo") {
						m_ListInfo.Add(panel.m_ChildList[j] as cGUILabel);
						(m_ListInfo[row]as cGUILabel).SetCaption(m_cLTItem.m_ActData.m_ActConditionDesc[i]);
						((cGUIBase)(m_ListInfo[row]as cGUILabel)).SetIgnoreMouse(true);
					} else if (childId == "RewardIcon") {
						m_ListIcon.Add(panel.m_ChildList[j] as cGUIPanel);
						((cGUIBase)(m_ListIcon[row]as cGUIPanel)).SetIgnoreMouse(true);
						iconPath = m_cLTItem.GetfirstIconID(i);
						iconPath="Assets/Resources/Interface/Texture/" + iconPath;
                        ((cGUIBase)(m_ListIcon[row] as cGUIPanel)).SetIcon(iconPath);
					}
				}
				row++;
			}
		}
		m_SP.OnReady();
	}

	public override void OnMouseClick(cGUIBase obj) {
		cFormLimitTimeActReward rewardForm = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormLimitTimeActReward)) as cFormLimitTimeActReward;
		rewardForm.OpenFormLimitTimeActReward(m_cLTItem.m_ActData.m_ActReward[obj.m_iTag] as cActRewrd, m_cLTItem.m_ActData.m_ActConditionDesc[obj.m_iTag], m_cLTItem.m_ActID);
	}

	public virtual void OpenFormLimitTimeAct(int ActID) {
		m_cLTItem = main.g_PlayerProp.m_LimitTimeActManger.GetLTItem(ActID);
		ShowToFront();
		// The default progress message is replaced when the activity supplies its own summary
		// tooltip.
		m_LayoutProgress.ClearAll();
		m_LayoutProgress.ParseMsg(main.g_StringTable.GetMessage("tabLimitTimeAct_006"));
		string actSumTooltip = m_cLTItem.GetActSumTooltip();
		if (!string.IsNullOrEmpty(actSumTooltip)) {
			m_LayoutProgress.ClearAll();
			m_LayoutProgress.ParseMsg(actSumTooltip);
		}
	}

	public virtual void OnBtnExitClick(cGUIBase obj) {
		Hide();
		cFormCommon formCommon = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormCommon)) as cFormCommon;
		(formCommon.GetTab(eFormCommonTab.eTabLimitTimeAct) as cFormTabLimitTimeAct).CreateListItem();
	}

    public cFormLimitTimeActInfo()
    {
        m_ListInfo = new Array();
        m_ListPanel = new Array();
        m_ListIcon = new Array();
    }
}
