/*
 * Lists the player's main quests in a scroll panel and shows details for the selected one.
 * RebuildInterface rebuilds the list from main.g_PlayerProp.aMainQuest, adds nodes in type order
 * 1, 2, then 0, and selects one. OnBtnClick fills the title, description, reward, stars and
 * collect-button state for a quest and records it in m_iSelected. OnCollectBtnClick sends a
 * SQuestLog request chosen by the selected quest's type. OnReady must create the scroll panel
 * before any rebuild.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
[Serializable()]
public class cFormQuestCommMain : cFormCommonTab
{
	public cGUIPanel qListPanel;
	public cGUILabel qTitle;
	public cGUILayout qInfoLayout;
	public cGUILabel qReward;
	public cGUILabel qlabR;
	public cGUIButton qBtnQuest;
	public cGUIScrollPanel m_SP;
	public cGUIPanel[] qStar;
	/// <summary>
	/// Quest ID of the selected node, matching its m_iTag; it is 0 after a rebuild until a node is
	/// chosen.
	/// </summary>
	public int m_iSelected;
	/// <summary>
	/// List position, not a quest ID, to select on the next rebuild; SetIndex sets it, and it
	/// resets to 0 after use.
	/// </summary>
	public int m_iWantSelect;
	/// <summary>
	/// When there are no quests, index 1 is hidden and index 0 shows a message.
	/// </summary>
	public cGUIPanel[] m_Base;

	// Methods
	public cFormQuestCommMain() : 
			base()
	{
		this.qStar = new cGUIPanel[10];
		this.m_Base = new cGUIPanel[2];
	}
	public override void OnNewComponent(cGUIBase obj)
	{
		string id = obj.m_ID;
		if (id == "questList")
		{
			this.qListPanel = obj as cGUIPanel;
		}
		else
		{
			// The close control is not bound by this tab.
			if (id == "close")
			{
				return;
			}
			if (id == "questTitle")
			{
				this.qTitle = obj as cGUILabel;
				this.qTitle.m_GUIStyle.fontSize = 30;
			}
			else if (id == "questInfo")
			{
				this.qInfoLayout = obj as cGUILayout;
				this.qInfoLayout.m_ScrollToBottom = false;
			}
			else if (id == "labQuestMain")
			{
				this.qlabR = obj as cGUILabel;
				this.qlabR.SetShadowMode(0);
			}
			else if (id == "labReword")
			{
				this.qReward = obj as cGUILabel;
				this.qReward.SetShadowMode(0);
			}
			else if (id == "btnQuestMain")
			{
				this.qBtnQuest = obj as cGUIButton;
				this.qBtnQuest.m_OnMouseClick = sender => this.OnCollectBtnClick(sender as cGUIButton);
			}
			else if (id == "labStar")
			{
				this.qStar[obj.m_iTag] = obj as cGUIPanel;
			}
			else if (id == "Base")
			{
				this.m_Base[obj.m_iTag] = obj as cGUIPanel;
			}
		}
	}
	public override void OnReady()
	{
		this.OnLanguage();
		this.m_SP = new cGUIScrollPanel();
		// Inset within the list panel: 2 px from the left, 6 px from the top, 6 px narrower and 16
		// px shorter.
		this.m_SP.m_Rect = new Rect(2f, 6f, this.qListPanel.m_Rect.width - 6, this.qListPanel.m_Rect.height - 16);
		this.m_SP.OnReady();
		this.qListPanel.m_ChildList.Add(this.m_SP);
	}
	public virtual void RebuildInterface()
	{
		// Each node's font texture is released before the list is cleared and the nodes are
		// dropped.
		foreach (object child in this.m_SP.m_ChildList)
		{
			(child as cGUICheckBoxIcon).m_Label.ReleaseFontTexture();
		}
		this.m_SP.m_ChildList.Clear();
		this.m_iSelected = 0;
		if (main.g_PlayerProp != null)
		{
			UnityScript.Lang.Array quests = main.g_PlayerProp.aMainQuest;
			if (quests.length == 0)
			{
				this.m_Base[1].Hide();
				this.m_Base[0].SetCaption(main.g_StringTable.GetMessage("questmain_0014"));
				return;
			}
			this.m_Base[0].SetCaption(string.Empty);
			this.m_Base[1].Show();
			stQuestMain quest = null;
			// Three passes order the nodes by type 1, 2, then 0; quests of any other type are not
			// listed.
			for (int i = 0; i < quests.length; i++)
			{
				quest = quests[i] as stQuestMain;
				if (quest.m_iQuestType == 1)
				{
					this.AddMissionNode(quest.m_iQuestID, quest.m_iQuestType);
				}
			}
			for (int i = 0; i < quests.length; i++)
			{
				quest = quests[i] as stQuestMain;
				if (quest.m_iQuestType == 2)
				{
					this.AddMissionNode(quest.m_iQuestID, quest.m_iQuestType);
				}
			}
			for (int i = 0; i < quests.length; i++)
			{
				quest = quests[i] as stQuestMain;
				if (quest.m_iQuestType == 0)
				{
					this.AddMissionNode(quest.m_iQuestID, quest.m_iQuestType);
				}
			}
			// A requested position past the end falls back to the first node; the request is
			// consumed either way.
			if (this.m_iWantSelect > 0)
			{
				if (this.m_SP.m_ChildList.length > 0)
				{
					this.OnBtnClick(this.m_SP.m_ChildList[this.m_iWantSelect < this.m_SP.m_ChildList.length ? this.m_iWantSelect : 0] as cGUICheckBoxIcon);
				}
				this.m_iWantSelect = 0;
			}
			else if (this.m_SP.m_ChildList.length > 0)
			{
				this.OnBtnClick(this.m_SP.m_ChildList[0] as cGUICheckBoxIcon);
			}
		}
		// Runs again after the children change so the scroll panel lays them out.
		this.m_SP.OnReady();
	}
	public virtual void SetIndex(int iIdx)
	{
		this.m_iWantSelect = iIdx;
	}
	public virtual void SetStart(int iNum)
	{
		if(iNum > 20)
		{
			iNum = 20;
		}
		int stars = iNum >> 1;
		// Shift binds looser than minus, so first = (10 - stars) >> 1 centres the stars; iNum 7
		// gives 3 stars in slots 3 to 5. A negative iNum lights none.
		int first = 10 - stars >> 1;
		int last = first + stars;
		for (int i = 0; i < 10; i++)
		{
			if (i >= first && i < last)
			{
				this.qStar[i].SetIcon("Assets/Resources/Interface/Texture/Add020.tga");
			}
			else
			{
				this.qStar[i].SetIcon((string)null);
			}
		}
	}
	/// <summary>
	/// Linear search by m_iTag, which holds the quest ID; returns null when no node matches, for
	/// example when m_iSelected is 0.
	/// </summary>
	public virtual cGUICheckBoxIcon FindButton(int qID)
	{
		UnityScript.Lang.Array list = this.m_SP.m_ChildList;
		cGUICheckBoxIcon button = null;
		for (int i = 0; i < list.length; i++)
		{
			button = list[i] as cGUICheckBoxIcon;
			if (button.m_iTag == qID)
			{
				return button;
			}
		}
		return null;
	}
	public virtual string GetTypeIconName(int inType)
	{
		// Unknown types return the folder path alone.
		string name = "Assets/Resources/Interface/Texture/";
		if (inType == 0)
		{
			name = name + "Add027";
		}
		else if (inType == 1)
		{
			name = name + "Add026";
		}
		else if (inType == 2)
		{
			name = name + "Add028";
		}
		return name;
	}
	public virtual void AddMissionNode(int qID, int iType)
	{
		// Row height in pixels comes from the desktop scale, and rows stack by count; at scale 0.8
		// the third node sits at y = 80*2 + 4 = 164.
		int size = (int)(main.g_DesktopGame.GetScaleRate() * 100);
		string text = null;
		cGUICheckBoxIcon node = new cGUICheckBoxIcon();
		int count = this.m_SP.m_ChildList.length;
		text = main.g_StringTable.GetString(qID.ToString(), "quest_name");
		node.m_iTag = qID;
		node.m_Rect = new Rect(4f, (float)(size * count + 4), this.m_SP.m_Rect.width - 22, (float)size);
		Rect inner = new Rect(0f, 0f, node.m_Rect.width, node.m_Rect.height);
		node.m_GUIStyle = new GUIStyle();
		node.SetIcon("Assets/Resources/Interface/Texture/Btn001.tga");
		// The label fills the width to the left of a square icon, one row high, at the right edge.
		node.SetLabelRect(new Rect(0f, 0f, inner.width - size, inner.height));
		node.SetCaption(text);
		node.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		node.SetIconRect(new Rect(inner.width - size, 0f, (float)size, (float)size));
		text = this.GetTypeIconName(iType);
		node.SetIconTextureLocal(text);
		node.m_OnMouseClick = sender => this.OnBtnClick(sender as cGUICheckBoxIcon);
		node.m_Label.m_FontTexWordWrap = true;
		this.m_SP.m_ChildList.Add(node);
	}
	public virtual void DelMissionNode(int qID)
	{
		UnityScript.Lang.Array list = this.m_SP.m_ChildList;
		cGUICheckBoxIcon button = null;
		for (int i = 0; i < list.length; i++)
		{
			button = list[i] as cGUICheckBoxIcon;
			if (button.m_iTag == qID)
			{
				// Only the first node with that tag is removed, and its font texture is freed
				// first.
				button.m_Label.ReleaseFontTexture();
				list.RemoveAt(i);
				break;
			}
		}
	}
	public virtual void OnBtnClick(cGUICheckBoxIcon obj)
	{
		// Looked up before m_iSelected changes so the old node can be unhighlighted below.
		cGUICheckBoxIcon previous = this.FindButton(this.m_iSelected);
		int rewardType = 1;
		string questID = obj.m_iTag.ToString();
		stQuestMain quest = null;
		this.qTitle.SetCaption(main.g_StringTable.GetString(questID, "quest_name"));
		this.qTitle.SetTextColor(cGUIDesktop.g_GUIColor["90701014"]);
		this.qInfoLayout.ClearAll();
		this.qInfoLayout.ParseMsg(main.g_StringTable.GetString(questID, "quest_msg"));
		this.qReward.SetCaption(main.g_StringTable.GetString(questID, "reward_param_a2"));
		this.SetStart(main.g_StringTable.GetInt(questID, "quest_level"));
		this.m_iSelected = obj.m_iTag;
		obj.m_bDown = true;
		quest = main.g_PlayerProp.QueryQuestData(this.m_iSelected);
		rewardType = main.g_StringTable.GetInt(questID, "reward_a");
		this.qlabR.SetCaption(main.g_StringTable.GetMessage("questmain", rewardType));
		obj.SetIcon("Assets/Resources/Interface/Texture/Btn002.tga");
		obj.SetTextColor(cGUIDesktop.g_GUIColor["90701014"]);
		// Reselecting the same node skips the reset, so it stays highlighted.
		if (previous != null && previous != obj)
		{
			previous.m_bDown = false;
			previous.SetIcon("Assets/Resources/Interface/Texture/Btn001.tga");
			previous.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		}
		// The collect button is disabled for type 0 quests.
		if (quest.m_iQuestType == 0)
		{
			this.qBtnQuest.SetEnabled(false);
		}
		else
		{
			this.qBtnQuest.SetEnabled(true);
		}
	}
	public virtual void OnCollectBtnClick(cGUIButton obj)
	{
		if(main.g_PlayerProp == null)
		{
			return;
		}
		UnityScript.Lang.Array quests = main.g_PlayerProp.aMainQuest;
		stQuestMain quest = null;
		for (int i = 0; i < quests.length; i++)
		{
			quest = quests[i] as stQuestMain;
			// The request depends on type: type 0 sends 3, type 1 sends 2 and runs newbie step 11,
			// and type 2 sends 1; the loop stops at the first matching ID.
			if (quest.m_iQuestID == this.m_iSelected)
			{
				int type = quest.m_iQuestType;
				if (type == 0)
				{
					TcpSocket.MudServerMgr.SQuestLog.SendData((byte)3, (long)this.m_iSelected);
				}
				else if (type == 1)
				{
					TcpSocket.MudServerMgr.SQuestLog.SendData((byte)2, (long)this.m_iSelected);
					main.g_PlayerProp.RunNewbieStep(11);
				}
				else if (type == 2)
				{
					TcpSocket.MudServerMgr.SQuestLog.SendData((byte)1, (long)this.m_iSelected);
				}
				break;
			}
		}
	}
	public override void OnLanguage()
	{
		this.qlabR.SetCaption(main.g_StringTable.GetMessage("questmain_0001"));
		this.qBtnQuest.SetCaption(main.g_StringTable.GetMessage("questmain_0011"));
	}
	public override void OnShow(cFormCommon pFormCommon)
	{
		this.RebuildInterface();
		pFormCommon.AddTab(eFormCommonTab.eTabQuestMain);
		// Same tab set as the daily tab, but here the main quest tab is made current.
		if (main.g_PlayerProp.iLevel >= 25)
		{
			pFormCommon.AddTab(eFormCommonTab.eTabQuestDaily);
		}
		pFormCommon.AddTab(eFormCommonTab.eTabAnimateReward);
		pFormCommon.SetCurrentTab(eFormCommonTab.eTabQuestMain);
	}
}
