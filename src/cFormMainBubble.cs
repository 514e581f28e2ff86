/*
 * Drives a row of clickable reminder bubbles on the main screen, each bubble showing one kind of
 * pending action taken from eBubble. InitialArray rebuilds the whole row from scratch. It reads
 * player cooldowns, levels, hero training and the cached flag fields that the Update* methods set.
 * ShowScrollBar then places and skins the row. OnPaint re-checks cooldowns once per s_fUpdateTime
 * and re-lays the row whenever b_updateUI was set by a rebuild. SetOriPanel switches between the
 * expanded row and a collapsed count label. OnBubbleClick maps a bubble's tag to a form, tab or
 * server message.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Form that owns the bubble row; m_Bubble and m_BubbleScrollBar.m_ChildList are filled together in
/// the same order, so index j in one matches index j in the other.
/// </summary>
[System.Serializable]
public class cFormMainBubble : cGUIForm
{
	/// <summary>
	/// Each value is both the bubble's tag and its slot in the rebuild loop, so bubbles always
	/// appear in this order; eCount is only the loop bound and never becomes a bubble.
	/// </summary>
	[System.Serializable]
	public enum eBubble
	{
		/// 0
		eReward,
		/// 1
		eDevelop,
		/// 2
		eEnhance,
		/// 3
		eExplore,
		/// 4
		eTrain,
		/// 5
		eRob,
		/// 6
		eSign,
		/// 7
		eAnimate,
		/// 8
		eActivity,
		/// 9
		eOfficer,
		/// 10
		eHunt,
		/// 11
		eArena,
		/// 12
		eCount,
	}
	
	/// <summary>
	/// Widgets bound by ID in OnNewComponent; the template panel and label are never shown
	/// themselves, they are copied into each new bubble by SetNode.
	/// </summary>
	public cGUIPanel m_BubbleMainPanel;
	public cGUIPanel m_BubbleOrientPanel;
	public cGUIScrollPanel m_BubbleScrollBar;
	public cGUIPanel m_BubbleTempletePanel;
	public cGUILabel m_BubbleTempleteLabel;
	public cGUILabel m_BubbleOrientLabel;
	
	public cGUIPanel m_HideBtn;
	
	[System.NonSerialized]
	public static float s_fUpdateTime = 1;
	/// <summary>
	/// BubbleNode list for the bubbles currently shown, in enum order; HasTag scans it to learn
	/// whether a kind is present.
	/// </summary>
	public ArrayList m_Bubble = new ArrayList();
	public UnityScript.Lang.Array m_BubblePanel = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array m_BubbleLabel = new UnityScript.Lang.Array();

	/// <summary>
	/// Horizontal margin on each side of a bubble, so one bubble takes template width plus twice
	/// this value.
	/// </summary>
	public int X_offset = 3;
	
	//Input check
	public int m_iSignUp;
	/// <summary>
	/// Flag fields cached by the Update* methods and read by InitialArray; Activity, Sign and
	/// Officer show only at 1, Arena above 0.
	/// </summary>
	public int m_iActivity;
	public int m_iOfficer;
	/// <summary>
	/// -1 means no Animate bubble; any other value is shown as the bubble's number.
	/// </summary>
	public int m_iAnimate = -1;
	/// <summary>
	/// Last enhance rate received; -1 means none, and at 90 or above the Enhance bubble shows it as
	/// a percentage.
	/// </summary>
	public int m_iEquipRate = -1;
	/// <summary>
	/// Compared against the HuntSpend_Virtual table value to decide whether the Hunt bubble
	/// appears.
	/// </summary>
	public int m_iHunt = -1;
	public int m_iArena;
	
	// reward
	public int m_iReward;
	
	/// <summary>
	/// Seconds gathered toward the next cooldown check in OnPaint; reset to 0 after each check.
	/// </summary>
	public float m_fUpdateTime;
	
	/// <summary>
	/// Set by InitialArray and cleared by ShowScrollBar, so a rebuild is laid out on the next timed
	/// OnPaint check.
	/// </summary>
	public bool b_updateUI;
	/// <summary>
	/// True while the row is expanded; toggled by both the orient panel and the hide button.
	/// </summary>
	public bool b_ShowBubble;
	
	/// <summary>
	/// Binds child widgets by their m_ID as the form is built and attaches click and hover
	/// handlers; IDs not listed are ignored.
	/// </summary>
	public override void OnNewComponent(cGUIBase obj)
	{
		switch (obj.m_ID)
		{
			case "BubbleMainPanel":
				m_BubbleMainPanel = obj as cGUIPanel;
				obj.SetIgnoreMouse(1);
				break;
			case "BubbleOrientPanel":
				m_BubbleOrientPanel = obj as cGUIPanel;
				m_BubbleOrientPanel.m_OnMouseClick = OnOrientClick;
				break;
			
			case "BubbleScrollBar":
				m_BubbleScrollBar = obj as cGUIScrollPanel;
				// Hovering the row turns camera controls 2 and 3 and 2D map control off, and
				// leaving turns them back on, so scrolling the bubbles does not also move the
				// view.
				m_BubbleScrollBar.m_OnMouseEnter = OnCameraLock;
				m_BubbleScrollBar.m_OnMouseExit = OnCameraUnLock;
				break;
			
			case "BubbleTempletePanel":
				m_BubbleTempletePanel = obj as cGUIPanel;
				break;
			case "BubbleTempleteLabel":
				m_BubbleTempleteLabel = obj as cGUILabel;
				break;
			
			case "BubbleOrientLabel":
				m_BubbleOrientLabel = obj as cGUILabel;
				m_BubbleOrientLabel.SetIgnoreMouse(true);
				break;

			case "HideBtn":
				m_HideBtn = obj as cGUIPanel;
				m_HideBtn.m_OnMouseClick = OnOpenBubbleClick;
				break;
		}
	}
	
	public virtual void OnCameraLock(cGUIBase obj)
	{
		cCityCameraSetting.ToggleControl(2, false);
		cCityCameraSetting.ToggleControl(3, false);
		main.g_2DMapManager.m_bCanCtrl = false;
	}
	
	public virtual void OnCameraUnLock(cGUIBase obj)
	{
		cCityCameraSetting.ToggleControl(2, true);
		cCityCameraSetting.ToggleControl(3, true);
		main.g_2DMapManager.m_bCanCtrl = true;
	}
	
	/// <summary>
	/// Orient panel and hide button share the same toggle, so either one collapses or expands the
	/// row.
	/// </summary>
	public virtual void OnOrientClick(cGUIBase obj)
	{
		b_ShowBubble = !b_ShowBubble;
		SetOriPanel();
	}

	public virtual void OnOpenBubbleClick(cGUIBase obj)
	{
		b_ShowBubble = !b_ShowBubble;
		SetOriPanel();
	}
	
	/// <summary>
	/// Applies b_ShowBubble: expanded shows the scroll row and orient panel and hides the count
	/// label; collapsed shows the hide button and a label holding the bubble count.
	/// </summary>
	public virtual void SetOriPanel()
	{
		if (b_ShowBubble)
		{
			m_BubbleOrientPanel.m_v2Scale = new Vector2(-1, 1);
			m_HideBtn.Hide();
			m_BubbleOrientLabel.Hide();
			m_BubbleOrientLabel.SetCaption(string.Empty);
			m_BubbleScrollBar.Show();
			m_BubbleOrientPanel.Show();
			// Same width formula as ShowScrollBar: with X_offset 3, template width 64 and 4
			// bubbles, (6 + 64) * 4 = 280.
			int totalW = (int)((X_offset * 2 + m_BubbleTempletePanel.m_Rect.width) * m_Bubble.Count);
			float x;
			// A row narrower than the scroll area is right-aligned, so the orient panel sits just
			// left of the first bubble; a wider row puts it midway left of the scroll area.
			if (totalW < m_BubbleScrollBar.m_Rect.width)
			{
				x = (m_BubbleScrollBar.m_Rect.width + m_BubbleScrollBar.m_Rect.x) - totalW - m_BubbleOrientPanel.m_Rect.width;
			}
			else
			{
				x = (m_BubbleScrollBar.m_Rect.x - m_BubbleOrientPanel.m_Rect.width) / 2;
			}
			
			m_BubbleOrientPanel.m_Rect.x = x;
		}
		else
		{
			m_HideBtn.Show();
			m_BubbleOrientPanel.Hide();
			m_BubbleOrientLabel.SetCaption(m_Bubble.Count.ToString());
			m_BubbleOrientLabel.Show();
			m_BubbleScrollBar.Hide();
		}
	}
	
	/// <summary>
	/// Hides the scroll panel's own bar; the row is moved by the form's layout, not by a visible
	/// bar.
	/// </summary>
	public override void OnReady()
	{
		SetIgnoreMouse(true);
		m_BubbleScrollBar.m_bShowScrollBar = false;
	}
	
	/// <summary>
	/// Builds and lays out the row only when the player's bubble panel setting is on; the orient
	/// state is applied either way.
	/// </summary>
	public override void OnShow()
	{
		if (main.g_PlayerProp.m_bBubblePanel)
		{
			InitialScrollBar();
			if (m_Bubble != null)
				ShowScrollBar();
		}
		
		SetOriPanel();
	}
	
	public override void OnHide()
	{
		
	}
	
	/// <summary>
	/// Nothing is painted or refreshed while the bubble panel setting is off, and the timed refresh
	/// runs only while the row is expanded.
	/// </summary>
	public override void OnPaint()
	{
		if (main.g_PlayerProp.m_bBubblePanel == false)
		{
			return;
		}
		
		base.OnPaint();
		if (m_bVisible == false)
		{	
			return;
		}

		if (m_Bubble == null)
		{
			return;
		}
		
		if (b_ShowBubble)
		{
			// Dividing by Time.timeScale undoes game-speed scaling, so with s_fUpdateTime at 1 the
			// check runs about once per real second at any nonzero scale.
			m_fUpdateTime += Time.deltaTime / Time.timeScale;
			if (m_fUpdateTime >= s_fUpdateTime)
			{
				UpdateCDArray();
				if (b_updateUI)
					ShowScrollBar();
				
				m_fUpdateTime = 0;
			}
			
			// Re-shows the scroll row if something hid it while expanded.
			if (m_BubbleScrollBar.IsVisible() == false)
				m_BubbleScrollBar.Show();
		}
	}
	
	/// <summary>
	/// Set single panel node, the panel index means the function of the bubble
	/// </summary>
	/// <param name="index">panel node index</param>
	public virtual void SetNode(BubbleNode Node, int index, int ivalue)
	{
		// Stores the bubble kind and its number on the node; a value of -1 means the bubble
		// carries no number.
		Node.m_iTag = index;
		Node.m_iValue = ivalue;
		
		// Copies the template into the node's panel, then tags the panel with the kind so
		// OnBubbleClick can read it from the clicked object.
		m_BubbleTempletePanel.CopyTo(Node.m_Panel);
		Node.m_Panel.SetVisible(true);
		m_Bubble.Add(Node);
		
		(m_Bubble[m_Bubble.Count - 1] as BubbleNode).m_Panel.m_iTag = index;
		(m_Bubble[m_Bubble.Count - 1] as BubbleNode).m_Panel.m_OnMouseClick = OnBubbleClick;
		
		// Only a first child with the template label's ID gets a caption; a panel without one
		// keeps no text.
		if (Node.m_Panel.m_ChildList.Count > 0)
		{
			if ((Node.m_Panel.m_ChildList[0] as cGUIBase).m_ID == "BubbleTempleteLabel")
			{
				(Node.m_Panel.m_ChildList[0] as cGUILabel).SetIgnoreMouse(true);
				if (Node.m_iValue != -1)
				{
					// Enhance shows its value with a percent sign, for example 95 becomes "95%",
					// in a different table color than the plain numbers of other kinds.
					if (index == (int)eBubble.eEnhance)
					{
						(Node.m_Panel.m_ChildList[0] as cGUILabel).SetCaption(Node.m_iValue.ToString() + "%");
						(Node.m_Panel.m_ChildList[0] as cGUILabel).SetTextColor(cGUIDesktop.g_GUIColor["90701011"]);
					}
					else
					{
						(Node.m_Panel.m_ChildList[0] as cGUILabel).SetCaption(Node.m_iValue.ToString());
						(Node.m_Panel.m_ChildList[0] as cGUILabel).SetTextColor(cGUIDesktop.g_GUIColor["90701005"]);
					}
					(Node.m_Panel.m_ChildList[0] as cGUILabel).Show();
				}
				else
					(Node.m_Panel.m_ChildList[0] as cGUILabel).SetCaption(string.Empty);
			}
		}
	}
	
	/// <summary>
	/// Selection callback; only choice 0 acts, and the recall message is sent only when iAreaType
	/// is not 1, after which the loading screen waits for the server reply.
	/// </summary>
	public virtual void EnsureDevelop(int index)
	{
		if (index == 0)
		{
			if (main.g_PlayerProp.iAreaType != 1) // World view
			{
				TcpSocket.MudServerMgr.SRecall.SendData(11801, 0, 0);
				cLoadingControl.WaitServerMsg();
			}	
		}
	}
	
	/// <summary>
	/// Selection callback set by the Rob bubble; on choice 0 it picks a target castle, makes it
	/// current and sends a recall to that castle's resource area.
	/// </summary>
	public virtual void EnsureWorldView(int index)
	{
		if (index == 0)
		{
			int levelLimt = main.g_StringTable.GetInt(main.g_PlayerProp.iCurMemRobCastleID.ToString(), "level_limit");
			int castleKD 	= main.g_StringTable.GetInt(main.g_PlayerProp.iCurMemRobCastleID.ToString(), "kingdom");
			int myLevelLimit = main.g_StringTable.GetInt(main.g_PlayerProp.iMyCastleID.ToString(), "level_limit");

			// The remembered castle is kept only when it has a level limit, that limit equals the
			// player's own castle's, and it belongs to a different kingdom than the player.
			if(levelLimt == -1 || myLevelLimit != levelLimt || castleKD == main.g_PlayerProp.PlayerKD ){
				int startId = 10604000;
				int OFFSET = 50;
				List<int> candidates = new List<int>();
				// Otherwise scans the 50 table IDs from startId and collects offsets whose level
				// limit matches the player's and whose kingdom differs.
				for(int offset = 0; offset < OFFSET; offset ++){					
					if( main.g_StringTable.GetInt( (startId + offset).ToString(), "level_limit") == myLevelLimit ){
						if(main.g_StringTable.GetInt( (startId + offset).ToString(), "kingdom") != (int)main.g_PlayerProp.PlayerKD)
							candidates.Add(offset);
					}
				}
				
				// Random.Range with integers excludes the upper bound, so with 3 candidates it
				// returns 0, 1 or 2 and the pick stays within the list.
				main.g_PlayerProp.iCurMemRobCastleID = startId + candidates[ UnityEngine.Random.Range(0, candidates.Count) ];
			}

			// Current castle follows the chosen target so the area lookup and any later use see
			// the same ID.
			main.g_PlayerProp.iCurCastleID = main.g_PlayerProp.iCurMemRobCastleID;
			int area = main.g_StringTable.GetInt(main.g_PlayerProp.iCurCastleID.ToString(), "resource_area_id");
			int recallTo = 11803;
			
			TcpSocket.MudServerMgr.SRecall.SendData(recallTo, area, 1);
			cLoadingControl.WaitServerMsg();
		}
	}
	
	/// <summary>
	/// Called when bubble item is clicked
	/// </summary>
	/// <param name="obj">the base object</param>
	public virtual void OnBubbleClick(cGUIBase obj)
	{
		object form = null;
		string text = null;
		// The tag was set on the panel in SetNode, so it equals the eBubble value of the clicked
		// bubble.
		int i = obj.m_iTag;
		// Develop is matched by the literal 1, which equals eBubble.eDevelop.
		if (i == 1) 	// Develop
		{
			TcpSocket.MudServerMgr.SInput.SendData("world_castle 11");
		}
		else if (i == (int)eBubble.eEnhance) 	// Enhance
		{
			form = (((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormCommon)) as cFormCommon);
			if (Boo.Lang.Runtime.RuntimeServices.ToBool(form))
			{
				(form as cFormCommon).ShowTab(eFormCommonTab.eTabEnhance);
			}
		}
		else if (i == (int)eBubble.eExplore) 	// Explore
		{
			form = (((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormCommon)) as cFormCommon);
			if (Boo.Lang.Runtime.RuntimeServices.ToBool(form))
			{
				(form as cFormCommon).ShowTab(eFormCommonTab.eTabExplore);
			}
		}
		else if (i == (int)eBubble.eTrain) 	// Train
		{
			form = (((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormCommon)) as cFormCommon);
			if (Boo.Lang.Runtime.RuntimeServices.ToBool(form))
			{
				(form as cFormCommon).ShowTab(eFormCommonTab.eTabHeroTrain);
			}
		}
		else if (i == (int)eBubble.eRob) 	// Rob
		{
			form = (((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMultiUse)) as cFormMultiUse);
			if (Boo.Lang.Runtime.RuntimeServices.ToBool(form))
			{
				cPlayerProp.cCDown cdinfo = new cPlayerProp.cCDown();
				
				// The Rob prompt text has its ROB placeholder replaced with the count from
				// cooldown entry 18, when that entry exists.
				text = main.g_StringTable.GetMessage("maintop_0011");
				
				if (main.g_PlayerProp.GetCD(18, cdinfo))
					text = text.Replace("<ROB>", cdinfo.iCount.ToString());
				
				(form as cFormMultiUse).m_OnSelected = EnsureWorldView;
				(form as cFormMultiUse).SetContent(main.g_StringTable.GetMessage("UIDefeatHintBanner001"), text);
				(form as cFormMultiUse).Popup();
			}
		}
		else if (i == (int)eBubble.eAnimate) 	// Animate
		{
			form = (((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormCommon)) as cFormCommon);
			if (Boo.Lang.Runtime.RuntimeServices.ToBool(form))
			{
				(form as cFormCommon).ShowTab(eFormCommonTab.eTabAnimateReward);
			}
		}
		else if (i == (int)eBubble.eSign) 	// Sign
		{
			// Sign opens the same tab as Animate.
			form = (((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormCommon)) as cFormCommon);
			if (Boo.Lang.Runtime.RuntimeServices.ToBool(form))
			{
				(form as cFormCommon).ShowTab(eFormCommonTab.eTabAnimateReward);
			}
		}
		else if (i == (int)eBubble.eActivity) 	// Daily
		{
			form = (((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormCommon)) as cFormCommon);
			if (Boo.Lang.Runtime.RuntimeServices.ToBool(form))
			{
				(form as cFormCommon).ShowTab(eFormCommonTab.eTabActivity);
			}
		}
		else if (i == (int)eBubble.eOfficer) 	// Officer
		{
			form = (((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormCommon)) as cFormCommon);
			if (Boo.Lang.Runtime.RuntimeServices.ToBool(form))
			{
				(form as cFormCommon).ShowTab(eFormCommonTab.eTabOfficialRank);
			}
		}
		else if (i == (int)eBubble.eReward) 	// Reward
		{
			form = (((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormAllReward)) as cFormAllReward);
			if (Boo.Lang.Runtime.RuntimeServices.ToBool(form))
			{
				(form as cFormAllReward).ShowToFront();
				TcpSocket.MudServerMgr.SInput.SendData("special_reward get_reward_info");
			}
		}
		else if (i == (int)eBubble.eHunt) 	// Hunt
		{
			form = (((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormHuntReward)) as cFormHuntReward);
			if (Boo.Lang.Runtime.RuntimeServices.ToBool(form))
			{
				(form as cFormHuntReward).ShowToFront();
				TcpSocket.MudServerMgr.SInput.SendData("hunt 1");
			}
		}
		else if (i == (int)eBubble.eArena)
		{
			// Arena sends its server message directly and then sets an empty mask on the mask form
			// when that form exists.
			TcpSocket.MudServerMgr.SInput.SendData("war_battle 2 15703002");
			cFormMask mask = (cFormMask)((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMask));
			if (mask != null)
				mask.SetMask(string.Empty);
		}
	}
	
	/// <summary>
	/// Rebuilds every bubble from current state: clears both lists, then for each kind in enum
	/// order adds a node when that kind's condition holds. One cooldown object is reused across all
	/// GetCD calls.
	/// </summary>
	public virtual void InitialArray()
	{
		m_Bubble.Clear();
		m_BubbleScrollBar.m_ChildList.Clear();
		
		cPlayerProp.cCDown cdinfo = new cPlayerProp.cCDown();
		for (int i = 0; i < (int)eBubble.eCount; ++i)
		{
			BubbleNode singlenode = new BubbleNode();
			int banner = i;
			// Reward appears only for a positive cached count, which becomes its number.
			if (banner == (int)eBubble.eReward && m_iReward > 0) // Reward
			{
				SetNode(singlenode, i, m_iReward);
				m_BubbleScrollBar.m_ChildList.Add(singlenode.m_Panel);
			}
			else if (banner == (int)eBubble.eDevelop) // Develop
			{
				if (main.g_PlayerProp.GetCD(20, cdinfo))
				{
					// Develop needs cooldown entry 20 to exist with zero time left and player
					// level 11 or more.
					if (cdinfo.iTime == 0 && main.g_PlayerProp.iLevel >= 11)
					{
						SetNode(singlenode, i, -1);	
						m_BubbleScrollBar.m_ChildList.Add(singlenode.m_Panel);
					}
				}
			}
			else if (banner == (int)eBubble.eEnhance) // Enhance
			{
				if (main.g_PlayerProp.GetCD(21, cdinfo))
				{
					if (cdinfo.iFlag == cPlayerProp.cCDown.FLAG_OK)
					{
						// Enhance appears whenever entry 21 is FLAG_OK; the rate is shown only
						// from 90 up, so a rate of 85 gives a bubble with no number.
						if (m_iEquipRate >= 90)
						{
							SetNode(singlenode, i, m_iEquipRate);
						}
						else
						{
							SetNode(singlenode, i, -1);
						}
						m_BubbleScrollBar.m_ChildList.Add(singlenode.m_Panel);
					}
				}

			}
			else if (banner == (int)eBubble.eExplore) // Explore
			{
				if (main.g_PlayerProp.GetCD(22, cdinfo))
				{
					if (cdinfo.iFlag == cPlayerProp.cCDown.FLAG_OK &&  main.g_PlayerProp.iLevel >= 25)
					{
						SetNode(singlenode, i, -1);	
						m_BubbleScrollBar.m_ChildList.Add(singlenode.m_Panel);
					}
				}
			}
			else if (banner == (int)eBubble.eTrain) // Train
			{
				// Counts heroes with training time left; a free slot exists while that count is
				// below iHeroTrainSlot, for example 2 training with 3 slots shows Train.
				int heroTrainCount = 0;
				for (int j = 0; j < main.g_PlayerProp.m_Hero.Count; ++j)
				{
					cHero m_hero = main.g_PlayerProp.m_Hero[j] as cHero;
					if(m_hero.m_fTrainRemainTime <= 0)
						continue;
					heroTrainCount++;
				}

				if (heroTrainCount < main.g_PlayerProp.iHeroTrainSlot)
				{
					SetNode(singlenode, i, -1);
					m_BubbleScrollBar.m_ChildList.Add(singlenode.m_Panel);
				}
			}
			else if (banner == (int)eBubble.eRob) // Rob
			{
				if (main.g_PlayerProp.GetCD(18, cdinfo))
				{
					// Rob needs entry 18 with zero time, player level 61 or more, and a nonzero
					// remaining count.
					if (cdinfo.iTime == 0 && main.g_PlayerProp.iLevel >= 61 && cdinfo.iCount != 0)
					{
						SetNode(singlenode, i, -1);	
						m_BubbleScrollBar.m_ChildList.Add(singlenode.m_Panel);
					}
				}
				
			}
			else if (banner == (int)eBubble.eSign) // Sign
			{
				if (m_iSignUp == 1)
				{
					SetNode(singlenode, i, -1);
					m_BubbleScrollBar.m_ChildList.Add(singlenode.m_Panel);
				}
			}
			else if (banner == (int)eBubble.eActivity) // Daily
			{
				if (m_iActivity == 1)
				{
					SetNode(singlenode, i, -1);
					m_BubbleScrollBar.m_ChildList.Add(singlenode.m_Panel);
				}
			}
			else if (banner == (int)eBubble.eOfficer) // Officer
			{
				if (m_iOfficer == 1 && main.g_PlayerProp.iLevel >= 17)
				{
					SetNode(singlenode, i, -1);
					m_BubbleScrollBar.m_ChildList.Add(singlenode.m_Panel);
				}
			}
			else if (banner == (int)eBubble.eAnimate) // Animate
			{
				if (m_iAnimate != -1)
				{
					SetNode(singlenode, i, m_iAnimate);
					m_BubbleScrollBar.m_ChildList.Add(singlenode.m_Panel);
				}
			}
			else if (banner == (int)eBubble.eHunt) // Hunt
			{
				// The Hunt threshold comes from the string table on every rebuild.
				if(m_iHunt >= main.g_StringTable.GetInt("HuntSpend_Virtual", "value"))
				{
					SetNode(singlenode, i, -1);
					m_BubbleScrollBar.m_ChildList.Add(singlenode.m_Panel);
				}
			}
			else if (banner == (int)eBubble.eArena) // Arena
			{
				if (m_iArena > 0)
				{
					SetNode(singlenode, i, -1);
					m_BubbleScrollBar.m_ChildList.Add(singlenode.m_Panel);
				}
			}
		}

		// Marks the layout as stale; the Update* callers do not lay out themselves, so the new row
		// appears on the next timed OnPaint check while expanded, or on the next OnShow.
		b_updateUI = true;
	}
	
	/// <summary>
	/// Row setup entry point; currently just a full rebuild.
	/// </summary>
	public virtual void InitialScrollBar()
	{
		InitialArray();
	}
	
	/// <summary>
	/// Hides the whole form when no bubble qualifies, otherwise shows it, positions each bubble,
	/// assigns icons and clears b_updateUI.
	/// </summary>
	public virtual void ShowScrollBar()
	{
		if (m_Bubble.Count == 0)
		{
			Hide();
			return;
		}
		else
		{
			Show();
		}
		
		string tex = null, texOver = null;

		int j1 = 0;
		
		// Worked case: X_offset 3, widths 64, 4 bubbles and a 400-wide row give 280 total.
		int totalW = (int)((X_offset * 2 + m_BubbleTempletePanel.m_Rect.width) * m_Bubble.Count);
		
		
		// Narrow rows are right-aligned: bubble j goes to 400 - 280 + j * 70, giving 120, 190, 260
		// and 330, and the orient panel sits just left of them.
		if (totalW < m_BubbleScrollBar.m_Rect.width)
		{
			for (j1 = 0; j1 < m_Bubble.Count; ++j1)
			{	
				(m_Bubble[j1] as BubbleNode).m_Panel.m_Rect.x = (int)(m_BubbleScrollBar.m_Rect.width - totalW + j1 * (X_offset * 2 + (m_Bubble[j1] as BubbleNode).m_Panel.m_Rect.width));
			}
			
			//Set orientation panel
			int x = (int)(m_BubbleScrollBar.m_Rect.width + m_BubbleScrollBar.m_Rect.x - totalW - m_BubbleOrientPanel.m_Rect.width);
			m_BubbleOrientPanel.m_Rect.x = x;
			
		}
		else
		{
			
			// Wide rows start at X_offset and step by width plus twice the margin, for example 3,
			// 73, 143, and the orient panel moves midway left of the scroll area.
			for (j1 = 0; j1 < m_Bubble.Count; ++j1)
			{
				(m_Bubble[j1] as BubbleNode).m_Panel.m_Rect.x = (int)(X_offset + j1 * (X_offset * 2 + (m_Bubble[j1] as BubbleNode).m_Panel.m_Rect.width));
			}
			
			//Set orientation panel
			int x = (int)((m_BubbleScrollBar.m_Rect.x - m_BubbleOrientPanel.m_Rect.width) / 2.0f);
			m_BubbleOrientPanel.m_Rect.x = x;
		}
		
		// Icons are picked by tag, each kind having a normal and a hover texture.
		for (j1 = 0; j1 < m_Bubble.Count; ++j1)
		{
			switch ((m_Bubble[j1] as BubbleNode).m_iTag)
			{
				case (int)eBubble.eDevelop:
				{
					tex = "Assets/Resources/Interface/Texture/Btn170.tga";
					texOver = "Assets/Resources/Interface/Texture/Btn171.tga";
					(m_Bubble[j1] as BubbleNode).m_Panel.SetIcon(tex);
					(m_Bubble[j1] as BubbleNode).m_Panel.SetHoverIcon(texOver);
					break;
				}
				case (int)eBubble.eEnhance:
				{
					tex = "Assets/Resources/Interface/Texture/Btn168.tga";
					texOver = "Assets/Resources/Interface/Texture/Btn169.tga";
					(m_Bubble[j1] as BubbleNode).m_Panel.SetIcon(tex);
					(m_Bubble[j1] as BubbleNode).m_Panel.SetHoverIcon(texOver);
					break;
				}
				case (int)eBubble.eExplore:
				{
					tex = "Assets/Resources/Interface/Texture/Btn166.tga";
					texOver = "Assets/Resources/Interface/Texture/Btn167.tga";
					(m_Bubble[j1] as BubbleNode).m_Panel.SetIcon(tex);
					(m_Bubble[j1] as BubbleNode).m_Panel.SetHoverIcon(texOver);
					break;
				}
				case (int)eBubble.eTrain:
				{
					tex = "Assets/Resources/Interface/Texture/Btn164.tga";
					texOver = "Assets/Resources/Interface/Texture/Btn165.tga";
					(m_Bubble[j1] as BubbleNode).m_Panel.SetIcon(tex);
					(m_Bubble[j1] as BubbleNode).m_Panel.SetHoverIcon(texOver);
					break;
				}
				case (int)eBubble.eRob:
				{
					tex = "Assets/Resources/Interface/Texture/Btn172.tga";
					texOver = "Assets/Resources/Interface/Texture/Btn173.tga";
					(m_Bubble[j1] as BubbleNode).m_Panel.SetIcon(tex);
					(m_Bubble[j1] as BubbleNode).m_Panel.SetHoverIcon(texOver);
					break;
				}
				case (int)eBubble.eSign:
				{
					tex = "Assets/Resources/Interface/Texture/Btn176.tga";
					texOver = "Assets/Resources/Interface/Texture/Btn177.tga";
					(m_Bubble[j1] as BubbleNode).m_Panel.SetIcon(tex);
					(m_Bubble[j1] as BubbleNode).m_Panel.SetHoverIcon(texOver);
					break;
				}
				
				// Animate also forces its label visible after the icons are set.
				case (int)eBubble.eAnimate:
				{
					tex = "Assets/Resources/Interface/Texture/Btn174.tga";
					texOver = "Assets/Resources/Interface/Texture/Btn175.tga";
					(m_Bubble[j1] as BubbleNode).m_Panel.SetIcon(tex);
					(m_Bubble[j1] as BubbleNode).m_Panel.SetHoverIcon(texOver);
					((m_Bubble[j1] as BubbleNode).m_Panel.m_ChildList[0] as cGUILabel).Show();
					break;
				}
				
				case (int)eBubble.eActivity:
				{
					tex = "Assets/Resources/Interface/Texture/Btn182.tga";
					texOver = "Assets/Resources/Interface/Texture/Btn183.tga";
					(m_Bubble[j1] as BubbleNode).m_Panel.SetIcon(tex);
					(m_Bubble[j1] as BubbleNode).m_Panel.SetHoverIcon(texOver);
					break;
				}
				case (int)eBubble.eOfficer:
				{
					tex = "Assets/Resources/Interface/Texture/Btn180.tga";
					texOver = "Assets/Resources/Interface/Texture/Btn181.tga";
					(m_Bubble[j1] as BubbleNode).m_Panel.SetIcon(tex);
					(m_Bubble[j1] as BubbleNode).m_Panel.SetHoverIcon(texOver);
					break;
				}
				case (int) eBubble.eReward:
				{
					tex		= "Assets/Resources/Interface/Texture/Btn218.tga";
					texOver = "Assets/Resources/Interface/Texture/Btn219.tga";
					(m_Bubble[j1] as BubbleNode).m_Panel.SetIcon(tex);
					(m_Bubble[j1] as BubbleNode).m_Panel.SetHoverIcon(texOver);
					break;
				}
				case (int)eBubble.eHunt:
				{
					tex = "Assets/Resources/Interface/Texture/Btn222.tga";
					texOver = "Assets/Resources/Interface/Texture/Btn223.tga";
					(m_Bubble[j1] as BubbleNode).m_Panel.SetIcon(tex);
					(m_Bubble[j1] as BubbleNode).m_Panel.SetHoverIcon(texOver);
					break;
				}
				case (int)eBubble.eArena:
				{
					tex = "Assets/Resources/Interface/Texture/Btn224.tga";
					texOver = "Assets/Resources/Interface/Texture/Btn225.tga";
					(m_Bubble[j1] as BubbleNode).m_Panel.SetIcon(tex);
					(m_Bubble[j1] as BubbleNode).m_Panel.SetHoverIcon(texOver);
					break;
				}
			}
		}
		
		// Lets the scroll panel process its children again once positions and icons have changed.
		m_BubbleScrollBar.OnReady();
		b_updateUI = false;
	}
	
	/// <summary>
	/// Linear scan of the current bubbles for a kind; used by the updaters to tell an add from a
	/// remove.
	/// </summary>
	public virtual bool HasTag(int index)
	{
		int i;
		for (i = 0; i < m_Bubble.Count; i++)
		{
			if ((m_Bubble[i] as BubbleNode).m_iTag == index)
				return true;
		}
		
		return false; 
	}
	
	/// <summary>
	/// Timed check for the cooldown-driven kinds; it rebuilds when a kind should appear but is
	/// missing, or should vanish but is present. It can rebuild more than once in one pass.
	/// </summary>
	public virtual void UpdateCDArray()
	{
		if (m_Bubble == null) return;
		
		if (main.g_PlayerProp.m_bBubblePanel == false)
		{
			return;	
		}
		
		cPlayerProp.cCDown cdinfo = new cPlayerProp.cCDown();
		bool hasTag;
		// Only Develop, Enhance, Explore, Train and Rob are checked here; the other kinds change
		// only through their Update* methods.
		for (int i = 0; i < (int)eBubble.eCount; ++i)
		{
			hasTag = HasTag(i);
			int banner = i;
			// Develop is dropped when entry 20 has time left at level 11 or above and the bubble
			// is present.
			if (banner == (int)eBubble.eDevelop) // Develop
			{
				if (main.g_PlayerProp.GetCD(20, cdinfo))
				{
					if (cdinfo.iTime == 0 && main.g_PlayerProp.iLevel >= 11 && hasTag == false)
					{
						InitialArray();
					}
					else if (cdinfo.iTime > 0 && main.g_PlayerProp.iLevel >= 11)
					{
						if (hasTag)
							InitialArray();
					}
				}
			}
			else if (banner == (int)eBubble.eEnhance) // Enhance
			{
				if (main.g_PlayerProp.GetCD(21, cdinfo))
				{
					if (cdinfo.iFlag == cPlayerProp.cCDown.FLAG_OK && hasTag == false)
					{
						InitialArray();
					}
					else if (cdinfo.iFlag == cPlayerProp.cCDown.FLAG_EXPIRED)
					{
						if (hasTag)
							InitialArray();
					}
				}
			}
			else if (banner == (int)eBubble.eExplore) // Explore
			{
				if (main.g_PlayerProp.GetCD(22, cdinfo))
				{
					if (cdinfo.iFlag == cPlayerProp.cCDown.FLAG_OK && main.g_PlayerProp.iLevel >= 25 && hasTag == false)
					{
						InitialArray();
					}
					else if (cdinfo.iFlag == cPlayerProp.cCDown.FLAG_EXPIRED && main.g_PlayerProp.iLevel >= 25)
					{
						if (hasTag)
							InitialArray();
					}
				}
			}
			else if (banner == (int)eBubble.eTrain) // Train
			{
				int heroTrainCount = 0;
				for (int j = 0; j < main.g_PlayerProp.m_Hero.Count; ++j)
				{
					cHero m_hero = main.g_PlayerProp.m_Hero[j] as cHero;
					if(m_hero.m_fTrainRemainTime <= 0)
						continue;
					heroTrainCount++;
				}

				// More training heroes than slots returns from the whole method, so Rob is not
				// checked in that pass.
				if (heroTrainCount > main.g_PlayerProp.iHeroTrainSlot)
					return;
				// Train is added when a slot is free and the bubble is missing, and removed when
				// the slots are exactly full and it is present.
				if (heroTrainCount < main.g_PlayerProp.iHeroTrainSlot && hasTag == false)
					InitialArray();
				else if (heroTrainCount == main.g_PlayerProp.iHeroTrainSlot)
				{
					if (hasTag)
					InitialArray();
				}
			}
			else if (banner == (int)eBubble.eRob) // Rob
			{
				if (main.g_PlayerProp.GetCD(18, cdinfo))
				{
					if (cdinfo.iTime == 0 && main.g_PlayerProp.iLevel >= 61 && cdinfo.iCount != 0 && hasTag == false)
					{
						InitialArray();
					}
					else if (cdinfo.iTime > 0 || cdinfo.iCount == 0)
					{
						// Rob is removed when entry 18 has time left or no count remains, but only
						// at level 61 or more.
						if (main.g_PlayerProp.iLevel >= 61)
						{
							if (hasTag)
								InitialArray();
						}
						
					}
				}
				
			}
		}
	}
	
	/// <summary>
	/// Arena count update: a positive count adds the bubble if missing, and zero or less removes it
	/// if present. In other cases m_iArena is left unchanged.
	/// </summary>
	public virtual void UpdateArenaArray(int index)
	{
		
		if (main.g_PlayerProp.m_bBubblePanel == false)
		{
			return;	
		}
		
		bool hasTag = HasTag((int)eBubble.eArena);
		if (index > 0 && hasTag == false)
		{
			m_iArena = index;
			InitialArray();
		}
		else if (index <= 0)
		{
			if (hasTag)
			{
				m_iArena = index;
				InitialArray();
			}
		}
	}
	
	/// <summary>
	/// Hunt update against the table threshold: reaching it adds the bubble if missing, falling
	/// below removes it if present.
	/// </summary>
	public virtual void UpdateHuntTimeArray(int index)
	{
		if (main.g_PlayerProp.m_bBubblePanel == false)
			return;
		
		bool hasTag = HasTag((int)eBubble.eHunt);
		if(index >= main.g_StringTable.GetInt("HuntSpend_Virtual", "value") && hasTag == false)
		{
			m_iHunt = index;
			InitialArray();
		}
		else if(index < main.g_StringTable.GetInt("HuntSpend_Virtual", "value"))
		{
			if(hasTag)
			{
				m_iHunt = index;
				InitialArray();
			}
		}
	}
	
	/// <summary>
	/// Activity update: 1 adds the bubble if missing, 0 or -1 removes it if present; any other
	/// value is ignored and not stored.
	/// </summary>
	public virtual void UpdateActivityArray(int index)
	{
		if (main.g_PlayerProp.m_bBubblePanel == false)
		{
			return;	
		}
		
		bool hasTag = HasTag((int)eBubble.eActivity);
		if (index == 1 && hasTag == false)
		{
			m_iActivity = index;
			InitialArray();
		}
		else if (index == 0 || index == -1)
		{
			if (hasTag)
			{
				m_iActivity = index;
				InitialArray();
			}
		}
	}
	
	/// <summary>
	/// Sign update: 1 adds if missing, 0 removes if present; only a change in visibility stores the
	/// value and rebuilds.
	/// </summary>
	public virtual void UpdateSignUpArray(int index)
	{
		if (main.g_PlayerProp.m_bBubblePanel == false)
		{
			return;	
		} 
		
		bool hasTag = HasTag((int)eBubble.eSign);
		if (index == 1 && hasTag == false)
		{
			m_iSignUp = index;
			InitialArray();
		}
		else if (index == 0)
		{
			if (hasTag)
			{
				m_iSignUp = index;
				InitialArray();
			}
		}
	}
	
	/// <summary>
	/// Officer update works like Sign; the level-17 requirement is still applied inside
	/// InitialArray.
	/// </summary>
	public virtual void UpdateOfficerArray(int index)
	{
		if (main.g_PlayerProp.m_bBubblePanel == false)
		{
			return;	
		}
		
		bool hasTag = HasTag((int)eBubble.eOfficer);
		if (index == 1 && hasTag == false)
		{
			m_iOfficer = index;
			InitialArray();
		}
		else if (index == 0)
		{
			if (hasTag)
			{
				m_iOfficer = index;
				InitialArray();
			}
		}
	}
	
	/// <summary>
	/// Animate update: any value other than -1 adds the bubble, or rebuilds a present one whose
	/// number changed; -1 removes it.
	/// </summary>
	public virtual void UpdateAnimateArray(int index)
	{

		if (main.g_PlayerProp.m_bBubblePanel == false)
		{
			return;	
		}

		bool hasTag = HasTag((int)eBubble.eAnimate);
		if (index != -1 && hasTag == false)
		{
			m_iAnimate = index;
			InitialArray();
		}
		else if (index != -1 && (hasTag != false && index != m_iAnimate))
		{
			// Rebuild here only refreshes the number shown on the existing Animate bubble.
			m_iAnimate = index;
			InitialArray();
		}
		else if (index == -1)
		{
			if (hasTag)
			{
				m_iAnimate = index;
				InitialArray();
			}
		}
	}
	
	
	/// <summary>
	/// Enhance rate update: rebuilds only when the Enhance bubble is present and the rate changed.
	/// Otherwise it just stores the rate for the next rebuild, and -1 is never stored.
	/// </summary>
	public virtual void UpdateEquipRate(int index)
	{
		if (main.g_PlayerProp.m_bBubblePanel == false)
		{
			return;
		}
		
		bool hasTag = HasTag((int)eBubble.eEnhance);
		// A present bubble must be rebuilt for a new rate, because the caption is written only in
		// SetNode.
		if (index != -1 && index != m_iEquipRate && hasTag != false)
		{
			m_iEquipRate = index;
			InitialArray();
		}
		else if (index != -1)
			m_iEquipRate = index;
	}
	
	
	/// <summary>
	/// Reward update: a positive count adds the bubble if missing or refreshes it when the count
	/// changed. Zero removes a present bubble, and negative counts are ignored.
	/// </summary>
	public virtual void UpdateReward(int index)
	{
		if (main.g_PlayerProp.m_bBubblePanel == false)
		{
			return;	
		}
		
		bool hasTag = HasTag((int)eBubble.eReward);
		if ((index > 0 && hasTag == false))
		{
			m_iReward = index;
			InitialArray();
		}
		else if (index > 0 && (index != m_iReward))
		{
			// A positive count that equals the cached one, with the bubble already present, causes
			// no rebuild.
			m_iReward = index;
			InitialArray();
		}
		else if (index == 0 && hasTag != false)
		{
			// Storing 0 before the rebuild makes InitialArray skip Reward, which removes it from
			// the row.
			m_iReward = index;
			InitialArray();
		}
	}
}
