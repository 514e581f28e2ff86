/*
 * Shows the rewards of one step of a limited-time activity as a scrolling list with a claim
 * button. OpenFormLimitTimeActReward stores the reward, title and activity ID and brings the form
 * to the front. SetActInfoData, run on show, fills the count label, builds the list and enables
 * claiming only when the count is positive. Claiming sends the activity ID and step to the server,
 * and clicking a row may open the equipment info form for that reward.
 */
using System.Collections;
using UnityScript.Lang;
using UnityEngine;

[System.Serializable]
public class cFormLimitTimeActReward : cGUIForm {
	public cActRewrd m_cActReward;

	public cLimitTimeActItem m_cLTItem;

	public int m_ActID;

	public cGUILabel m_labelTitle;

	public cGUILabel m_labelNum;

	public cGUIButton m_btnExit;

	public cGUIButton m_btnFunc;

	public cGUILayout m_LayoutInfo;

	public cGUILayout m_LayoutProgress;

	public cGUIScrollPanel m_SP;

	public cGUIPanel m_Templete;

	public Array m_ListInfo;

	public Array m_ListPanel;

	public Array m_ListIcon;

	public override void OnNewComponent(cGUIBase obj) {
		switch (obj.m_ID) {
			case "labelTitle":
				m_labelTitle = obj as cGUILabel;
				// Word wrap on the title is turned on only when this define flag is set.
				if (main.__define_eng__)
					m_labelTitle.m_GUIStyle.wordWrap = true;
				break;
			case "scroll":
				m_SP = obj as cGUIScrollPanel;
				break;
			case "RewardBase":
				m_Templete = obj as cGUIPanel;
				break;
			case "labelNum":
				m_labelNum = obj as cGUILabel;
				break;
			case "exit":
				m_btnExit = obj as cGUIButton;
				m_btnExit.m_OnMouseClick = this.OnBtnExitClick;
				break;
			case "btnFunc":
				m_btnFunc = obj as cGUIButton;
				m_btnFunc.m_OnMouseClick = this.BtnFuncClick;
				break;
		}
	}

	public override void OnShow() {
		SetActInfoData();
	}

	public virtual void SetActInfoData() {
		if (m_cActReward == null) {
			return;
		}
		string message = main.g_StringTable.GetMessage("tabLimitTimeAct_005");
		message = string.Format(message, m_cActReward.m_GetNum);
		m_labelNum.SetCaption(message);
		CreateListItem();
		// Claiming is only possible while the count is above zero.
		if (m_cActReward.m_GetNum <= 0) {
			m_btnFunc.SetEnabled(false);
		} else {
			m_btnFunc.SetEnabled(true);
		}
	}

	public virtual void CreateListItem() {
        ((CollectionBase)m_SP.m_ChildList).Clear();
        ((CollectionBase)m_ListInfo).Clear();
        ((CollectionBase)m_ListPanel).Clear();
        ((CollectionBase)m_ListIcon).Clear();
		int row;
		row = 0;
		// Five reward slots are checked, and a slot with a type above zero gets a row. Rows start
		// at x = 5 and sit five pixels lower than in the activity form.
		for (int i = 0; i < 5; i++) {
			if (m_cActReward.m_ActRewardType[i] > 0) {
				cGUIPanel panel = new cGUIPanel();
				panel.m_GUIStyle = new GUIStyle();
				((cGUIBase)m_Templete).CopyTo(panel);
				((cGUIBase)panel).SetVisible(true);
				int posX = 5;
				int posY = (int)((float)row * (panel.m_Rect.height + 2f));
				panel.m_Rect.x=(float)posX;
                panel.m_Rect.y=(float)(posY+5);
				panel.m_iTag = i;
				panel.m_OnMouseClick = this.OnMouseClick;
				m_SP.m_ChildList.Add(panel);
				int childCount = ((CollectionBase)panel.m_ChildList).Count;
				string iconPath = null;
				for (int j = 0; j < childCount; j++) {
					string childId = (panel.m_ChildList[j] as cGUIBase).m_ID;
					if (childId == "RewardBase") {
						m_ListInfo.Add(panel.m_ChildList[j] as cGUIPanel);
					} else if (childId == "RewardInfo") {
						m_ListInfo.Add(panel.m_ChildList[j] as cGUILabel);
						string rewardText = null;
						// Each row caption is the reward type's string followed by "X" and the
						// amount, for example a name with an amount of 3 becomes "nameX3". The
						// icon file name comes from that type's icon_num column.
						rewardText = main.g_StringTable.GetString(m_cActReward.m_ActRewardType[i].ToString()) + "X" + m_cActReward.m_RewardAmount[i];
						(m_ListInfo[row] as cGUILabel).SetCaption(rewardText);
						((cGUIBase)(m_ListInfo[row]as cGUILabel)).SetIgnoreMouse(true);
					} else if (childId == "RewardIcon") {
						m_ListIcon.Add(panel.m_ChildList[j] as cGUIPanel);
						((cGUIBase)(m_ListIcon[row]as cGUIPanel)).SetIgnoreMouse(true);
						iconPath = main.g_StringTable.GetString(m_cActReward.m_ActRewardType[i].ToString(), "icon_num");
						iconPath="Assets/Resources/Interface/Texture/" + iconPath;
                        ((cGUIBase)(m_ListIcon[row] as cGUIPanel)).SetIcon(iconPath);
					}
				}
				row++;
			}
		}
		m_SP.OnReady();
	}

	public virtual void OpenFormLimitTimeActReward(cActRewrd pActReward, string Str, int ID) {
		m_cActReward = pActReward;
		m_labelTitle.SetCaption(Str);
		m_ActID = ID;
		ShowToFront();
	}

	public virtual void OnBtnExitClick(cGUIBase obj) {
		Hide();
	}

	public virtual void BtnFuncClick(cGUIBase obj) {
		string input = null;
		input = "active " + m_ActID + " " + m_cActReward.m_Step;
		TcpSocket.MudServerMgr.SInput.SendData(input);
		Hide();
	}

	public override void OnMouseClick(cGUIBase obj) {
		// Integer division groups reward types by thousands, for example 12345678 / 1000 = 12345.
		// Only groups below 89900 open the equipment info form, so other rows do nothing when
		// clicked.
		int rewardGroup = m_cActReward.m_ActRewardType[obj.m_iTag] / 1000;
		if (rewardGroup < 89900) {
			cFormEquipInfo equipInfo = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormEquipInfo)) as cFormEquipInfo;
			equipInfo.ShowInfo(new cEquipItem(m_cActReward.m_ActRewardType[obj.m_iTag]), 1);
		}
	}
	public cFormLimitTimeActReward()
    {
        m_ListInfo = new Array();
        m_ListPanel = new Array();
        m_ListIcon = new Array();
    }
}
