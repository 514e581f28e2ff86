/*
 * Shows the player's daily quest as one tab of a common form: name, description, progress,
 * completion count, free refreshes, star level with its gold cost, and reward icons, and animates
 * a finish stamp once progress is full. OnNewComponent binds the laid-out controls by ID and tag,
 * and OnReady sets captions and records the stamp's layout rect. OnShow calls RebuildInterface,
 * which reads main.g_PlayerProp.QuestDaily and sets m_bReward and m_iStar. Those two fields decide
 * what the button, reward-icon and popup callbacks do, and those callbacks end in SQuestLog
 * requests. OnUpdate steps the stamp animation each frame.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
[Serializable()]
public class cFormQuestCommDaily : cFormCommonTab
{
	/// <summary>
	/// Point the stamp moves to at the end of the animation; it is used only when its x is nonzero.
	/// </summary>
	private Vector2 m_fRankCenter;
	private Vector2 m_fRankSize;
	/// <summary>
	/// Current phase of the stamp animation; eNone makes OnUpdate return at once.
	/// </summary>
	private cFormQuestCommDaily.eAnimationState m_AnimationState;
	/// <summary>
	/// Animation clock in unscaled seconds; each phase restarts it at 1 and ends it at
	/// m_fFinishAnimationNeedTime, so each phase lasts about 0.25 s.
	/// </summary>
	private float m_fFinishAnimationTimePass;
	/// <summary>
	/// Stamp centre and size at rest, captured by UpdateAni from m_rFinishRect.
	/// </summary>
	private Vector2 m_fFinishCenter;
	private Vector2 m_fFinishSize;
	private bool m_bAni;
	/// <summary>
	/// Stamp rect as laid out, saved in OnReady so each UpdateAni starts from it rather than from
	/// wherever the animation left the stamp.
	/// </summary>
	private Rect m_rFinishRect;
	private float m_sScale;
	/// <summary>
	/// True until the first OnShow, which sends a one-time request.
	/// </summary>
	private bool m_bFirst;
	/// <summary>
	/// True when progress is complete; it gates reward-icon clicks, the button-0 path and
	/// FreshCallBack.
	/// </summary>
	private bool m_bReward;
	/// <summary>
	/// Star count from SetStar; button 0 charges 5 + 5 * m_iStar gold.
	/// </summary>
	private int m_iStar;
	public cGUIPanel[] qStar;
	public cGUILabel[] qRwIcon;
	public cGUILabel[] qLabel;
	public cGUILayout qDescLayout;
	public cGUILabel qQuestName;
	public cGUILabel qQuestSchedule;
	public cGUILabel qQuestComp;
	public cGUILabel qQuestMoney;
	public cGUILabel qQuestFreeTime;
	public cGUILabel qRwTitle;
	public cGUIButton[] qButton;
	public cGUIPanel qFinishIcon;

	/// <summary>
	/// Clock value at which each phase ends; phases start at 1, so the visible part runs from 1 to
	/// 1.25.
	/// </summary>
	[NonSerialized]
	private static float m_fFinishAnimationNeedTime = 1.25f;
	/// <summary>
	/// Starting scale of the stamp; OnUpdate assigns 20 to it each frame before using it.
	/// </summary>
	[NonSerialized]
	private static float m_fFinishScaleSize = 3f;

	// Methods
	public cFormQuestCommDaily() : 
			base()
	{
		this.m_AnimationState = cFormQuestCommDaily.eAnimationState.eNone;
		this.m_sScale = (float)1;
		this.m_bFirst = true;
		// These array sizes bound the m_iTag values that OnNewComponent may receive for each ID; a
		// larger tag throws.
		this.qStar = new cGUIPanel[10];
		this.qRwIcon = new cGUILabel[6];
		this.qLabel = new cGUILabel[7];
		this.qButton = new cGUIButton[2];
	}
	public override void OnNewComponent(cGUIBase obj)
	{
		// Binds each control by its layout ID; tagged IDs go into the arrays at index m_iTag, and
		// reward icons and buttons also get their click handlers here.
		string id = obj.m_ID;
		if (id == "labRwTitle")
		{
			this.qRwTitle = obj as cGUILabel;
		}
		else if (id == "labStar")
		{
			this.qStar[obj.m_iTag] = obj as cGUIPanel;
		}
		else if (id == "labIcon")
		{
			this.qRwIcon[obj.m_iTag] = obj as cGUILabel;
			this.qRwIcon[obj.m_iTag].m_OnMouseClick = sender => this.OnRwIconClick(sender as cGUILabel);
		}
		else if (id == "labName")
		{
			this.qQuestName = obj as cGUILabel;
		}
		else if (id == "labSchedule")
		{
			this.qQuestSchedule = obj as cGUILabel;
		}
		else if (id == "labComp")
		{
			this.qQuestComp = obj as cGUILabel;
		}
		else if (id == "labMoney")
		{
			this.qQuestMoney = obj as cGUILabel;
		}
		else if (id == "labFreetime")
		{
			this.qQuestFreeTime = obj as cGUILabel;
		}
		else if (id == "btn")
		{
			this.qButton[obj.m_iTag] = obj as cGUIButton;
			this.qButton[obj.m_iTag].m_OnMouseClick = sender => this.OnButtonClick(sender as cGUIButton);
		}
		else if (id == "labInfo")
		{
			this.qLabel[obj.m_iTag] = obj as cGUILabel;
		}
		else if (id == "labLayout")
		{
			this.qDescLayout = obj as cGUILayout;
		}
		else if (id == "finish")
		{
			this.qFinishIcon = obj as cGUIPanel;
		}
	}
	public override void OnReady()
	{
		// OnLanguage needs the labels and buttons bound by OnNewComponent, so it runs here, after
		// layout.
		this.OnLanguage();
		this.qFinishIcon.m_fRotate = 23f;
		this.qFinishIcon.SetIgnoreMouse(true);
		// The rect is saved after setup; UpdateAni restores the stamp to it before each animation.
		this.m_rFinishRect = this.qFinishIcon.m_Rect;
	}
	public override void OnUpdate(bool bVisible)
	{
		if (this.m_AnimationState == cFormQuestCommDaily.eAnimationState.eNone)
		{
			return;
		}
		// Dividing by timeScale turns scaled frame time back into real time, so the stamp animates
		// at the same speed whatever Time.timeScale is.
		float delta = Time.deltaTime / Time.timeScale;
		// The clock advances only up to m_fFinishAnimationNeedTime and is clamped there, so the
		// phase checks below see exactly that value.
		if (this.m_fFinishAnimationTimePass < m_fFinishAnimationNeedTime)
		{
			this.m_fFinishAnimationTimePass += delta;
			if (this.m_fFinishAnimationTimePass > m_fFinishAnimationNeedTime)
			{
				this.m_fFinishAnimationTimePass = m_fFinishAnimationNeedTime;
			}
		}
		float speed = -12.5f;
		m_fFinishScaleSize = 20;
		// Constant acceleration chosen so the scale goes from 20 at t=0 to 1 at t=1.25: accel =
		// 2*(1-20+12.5*1.25)/1.5625 = -4.32, and offset(1.25) = -15.625 - 3.375 = -19.
		float accel = 2 * (1f - m_fFinishScaleSize - speed * m_fFinishAnimationNeedTime) / (m_fFinishAnimationNeedTime * m_fFinishAnimationNeedTime);
		float offset = speed * this.m_fFinishAnimationTimePass + 0.5f * accel * this.m_fFinishAnimationTimePass * this.m_fFinishAnimationTimePass;
		// Phases start at t=1, so the stamp begins at 20 - 12.5 - 2.16 = 5.34 times its size and
		// shrinks to 1.
		float scale = m_fFinishScaleSize + offset;
		if (this.m_AnimationState == cFormQuestCommDaily.eAnimationState.eFinishAni)
		{
			// Scales about the saved centre so the stamp shrinks in place; alpha rises from 0.8 to
			// 1 over the same span.
			this.qFinishIcon.m_Rect = new Rect(this.m_fFinishCenter.x - this.m_fFinishSize.x * scale * 0.5f, this.m_fFinishCenter.y - this.m_fFinishSize.y * scale * 0.5f, this.m_fFinishSize.x * scale, this.m_fFinishSize.y * scale);
			this.qFinishIcon.m_fAlpha = this.m_fFinishAnimationTimePass / m_fFinishAnimationNeedTime;
			if (this.m_fFinishAnimationTimePass >= m_fFinishAnimationNeedTime)
			{
				// The clock restarts at 1 so the shake phase also lasts 0.25 s.
				this.m_AnimationState = cFormQuestCommDaily.eAnimationState.eTitleAni;
				this.m_fFinishAnimationTimePass = 1f;
			}
		}
		else if (this.m_AnimationState == cFormQuestCommDaily.eAnimationState.eTitleAni)
		{
			// Shakes horizontally by up to 8% of the rect width; the sine argument is t*90
			// radians, so it swings about 3.6 times between t=1 and t=1.25.
			this.qFinishIcon.m_Rect.x = this.m_fFinishCenter.x - this.m_fFinishSize.x * 0.5f + Mathf.Sin(this.m_fFinishAnimationTimePass * 90) * this.qFinishIcon.m_Rect.width * 0.08f;
			if (this.m_fFinishAnimationTimePass >= m_fFinishAnimationNeedTime)
			{
				// Snaps back to the centred rest position so the shake leaves no offset.
				this.qFinishIcon.m_Rect.x = this.m_fFinishCenter.x - this.m_fFinishSize.x * 0.5f;
				this.qFinishIcon.m_Rect.y = this.m_fFinishCenter.y - this.m_fFinishSize.y * 0.5f;
				this.m_AnimationState = cFormQuestCommDaily.eAnimationState.eTitleEnd;
				this.m_fFinishAnimationTimePass = 1f;
			}
		}
		else if (this.m_AnimationState == cFormQuestCommDaily.eAnimationState.eTitleEnd && this.m_fFinishAnimationTimePass >= m_fFinishAnimationNeedTime)
		{
			// eTitleEnd is a further 0.25 s pause; then the stamp moves to m_fRankCenter at its
			// rest size, and the animation stops.
			if (this.m_fRankCenter.x != 0)
			{
				this.qFinishIcon.m_Rect = new Rect(this.m_fRankCenter.x - this.m_fFinishSize.x * 0.5f, this.m_fRankCenter.y - this.m_fFinishSize.y * 0.5f, this.m_fFinishSize.x, this.m_fFinishSize.y);
			}
			this.m_AnimationState = cFormQuestCommDaily.eAnimationState.eNone;
			this.m_fFinishAnimationTimePass = 0f;
		}
	}
	public virtual void RebuildInterface()
	{
		string text = null;
		// Quest text comes from the string table keyed by the quest ID.
		cPlayerProp.stQuestDaily quest = main.g_PlayerProp.QuestDaily;
		string questID = quest.m_iQuestID.ToString();
		text = main.g_StringTable.GetString(questID, "quest_name");
		this.qQuestName.SetCaption(text);
		// Clearing before parsing keeps the previous quest's description from remaining.
		this.qDescLayout.ClearAll();
		this.qDescLayout.ParseMsg(main.g_StringTable.GetString(questID, "quest_msg"));
		// A nonzero completion count is shown as a number; zero shows a message instead, in a
		// different colour.
		if (quest.m_iCompleteTime != 0)
		{
			text = quest.m_iCompleteTime.ToString();
			this.qQuestComp.SetCaption(text);
			this.qQuestComp.m_GUIStyle.normal.textColor = cGUIDesktop.g_GUIColor["90701001"];
		}
		else
		{
			text = main.g_StringTable.GetMessage("questdaily_0016");
			this.qQuestComp.SetCaption(text);
			this.qQuestComp.m_GUIStyle.normal.textColor = cGUIDesktop.g_GUIColor["90701005"];
		}
		// Only qButton[0] changes: it is enabled exactly when the completion count is nonzero.
		if (quest.m_iCompleteTime == 0)
		{
			this.SetBtnEnable(false);
		}
		else
		{
			this.SetBtnEnable(true);
		}
		int total = main.g_StringTable.GetInt(questID, "quest_param_a2");
		// m_iQuestSchedule counts what remains, so done = total - remaining; for a total of 10
		// with 3 remaining, the caption is 7/10.
		int done = total - quest.m_iQuestSchedule;
		text = done.ToString() + ("/" + total.ToString());
		this.qQuestSchedule.SetCaption(text);
		// The reward is ready only when nothing remains; the -1 check stops total -1 with 0
		// remaining (done -1 == total) from counting as complete.
		if (total == -1)
		{
			this.SetRewardIcon(false);
		}
		else if (total == done)
		{
			this.SetRewardIcon(true);
		}
		else
		{
			this.SetRewardIcon(false);
		}
		// Free refreshes are shown out of a fixed 6.
		text = quest.m_iFreeReflash.ToString() + "/6";
		this.qQuestFreeTime.SetCaption(text);
		this.SetStar(main.g_StringTable.GetInt(questID, "quest_level"), quest.m_iPrevStarNum);
		// Runs after SetRewardIcon so it sees the new m_bReward.
		this.UpdateAni();
	}
	public virtual void OnRwIconClick(cGUILabel obj)
	{
		// Reward icons react only when the reward is ready; then request 6 is sent with the quest
		// ID.
		if(this.m_bReward == false)
		{
			return;
		}
		cPlayerProp.stQuestDaily val_1 = main.g_PlayerProp.QuestDaily;
		TcpSocket.MudServerMgr.SQuestLog.SendData((byte)6, (long)val_1.m_iQuestID);
	}
	public virtual void SetBtnEnable(bool bValue)
	{
		// The disabled state uses one texture for normal and hover and removes the click handler;
		// enabling wires OnButtonClick back in.
		if (!bValue)
		{
			this.qButton[0].SetIcon("Assets/Resources/Interface/Texture/Btn084.tga");
			this.qButton[0].SetHoverIcon("Assets/Resources/Interface/Texture/Btn084.tga");
			this.qButton[0].m_OnMouseClick = null;
		}
		else
		{
			this.qButton[0].SetIcon("Assets/Resources/Interface/Texture/Btn061.tga");
			this.qButton[0].SetHoverIcon("Assets/Resources/Interface/Texture/Btn062.tga");
			this.qButton[0].m_OnMouseClick = sender => this.OnButtonClick(sender as cGUIButton);
		}
	}
	public virtual void OnButtonClick(cGUIButton obj)
	{
		cPlayerProp.stQuestDaily quest = main.g_PlayerProp.QuestDaily;
		cFormMultiUse multiUse = main.g_DesktopGame.GetForm(typeof(cFormMultiUse)) as cFormMultiUse;
		cFormAskSpend askSpend = main.g_DesktopGame.GetForm(typeof(cFormAskSpend)) as cFormAskSpend;
		string title = null;
		// Tag 0 either announces a ready reward or spends gold; tag 1 starts the refresh flow
		// through FreshCallBack.
		int tag = obj.m_iTag;
		if (tag == 0)
		{
			// With the reward ready, only a message is posted to cFormSysVIM; nothing is sent to
			// the server from here.
			if (this.m_bReward)
			{
				cGUIForm form = main.g_DesktopGame.GetForm(typeof(cFormSysVIM));
				if (form == null)
				{
					return;
				}
				string msg = main.g_StringTable.GetMessage("questdaily_0015");
				(form as cFormSysVIM).Parse(msg);
			}
			else
			{
				// A missing cFormMultiUse ends the click here, for both the gold branch and the
				// store branch.
				if (multiUse == null)
				{
					return;
				}
				// Same price SetStar shows; for example, 3 stars cost 20 gold.
				int cost = 5 + this.m_iStar * 5;
				if (main.g_PlayerProp.iResGold >= cost)
				{
					// Spend flag 16 skips confirmation and acts as if option 0 was chosen;
					// otherwise cFormAskSpend shows the price and calls OnMultiUse.
					if (main.g_PlayerProp.m_bSpendFlag[16])
					{
						this.OnMultiUse(0);
					}
					else if (askSpend != null)
					{
						askSpend.SetSpendCheck(16);
						string content = string.Format(main.g_StringTable.GetMessage("questdaily", 11), (object)cost);
						askSpend.SetContent(content);
						askSpend.m_OnSelected = this.OnMultiUse;
						askSpend.Popup();
					}
				}
				else
				{
					// Not enough gold: the store is offered, and StoreCallBack handles the choice.
					title = main.g_StringTable.GetMessage("multiuse", 3);
					multiUse.SetContent(main.g_StringTable.GetMessage("UIAccountSettingMsg_003"), title);
					multiUse.m_OnSelected = this.StoreCallBack;
					multiUse.Popup();
				}
			}
		}
		else if (tag == 1)
		{
			// A zero completion count asks for confirmation first; otherwise the refresh proceeds
			// directly with option 0.
			if (quest.m_iCompleteTime == 0)
			{
				if (multiUse == null)
				{
					return;
				}
				multiUse.SetContent(main.g_StringTable.GetMessage("multiuse", 2), main.g_StringTable.GetMessage("questdaily", 17));
				multiUse.m_OnSelected = this.FreshCallBack;
				multiUse.Popup();
			}
			else
			{
				this.FreshCallBack(0);
			}
		}
	}
	public virtual void FreshCallBack(int btn)
	{
		// Only option 0 continues; any other choice cancels.
		if (btn != 0)
		{
			return;
		}
		cFormMultiUse val_1 = main.g_DesktopGame.GetForm(typeof(cFormMultiUse)) as cFormMultiUse;
		cPlayerProp.stQuestDaily val_3 = main.g_PlayerProp.QuestDaily;
		string title = null;
		// With no free refreshes left, a refresh needs 10 gold and is confirmed through flag 17
		// and OnMultiUseFree, or sent at once when the flag is set; without enough gold the store
		// prompt appears.
		if (val_3.m_iFreeReflash == 0)
		{
			if (main.g_PlayerProp.iResGold >= 10)
			{
				if (main.g_PlayerProp.m_bSpendFlag[17])
				{
					this.OnMultiUseFree(0);
				}
				else
				{
					cFormAskSpend askSpend = main.g_DesktopGame.GetForm(typeof(cFormAskSpend)) as cFormAskSpend;
					if (askSpend != null)
					{
						askSpend.SetSpendCheck(17);
						askSpend.SetContent(main.g_StringTable.GetMessage("questdaily", 13));
						askSpend.m_OnSelected = this.OnMultiUseFree;
						askSpend.Popup();
					}
				}
			}
			else
			{
				if (val_1 == null)
				{
					return;
				}
				title = main.g_StringTable.GetMessage("multiuse", 3);
				val_1.SetContent(main.g_StringTable.GetMessage("UIAccountSettingMsg_003"), title);
				val_1.m_OnSelected = this.StoreCallBack;
				val_1.Popup();
			}
		}
		else if (this.m_bReward)
		{
			// With the reward ready, a confirmation through OnMultiUseFresh comes before the
			// refresh; otherwise request 4 goes out directly below.
			if (val_1 == null)
			{
				return;
			}
			val_1.SetContent(main.g_StringTable.GetMessage("formmultiuse", 0), main.g_StringTable.GetMessage("questmain", 13));
			val_1.m_OnSelected = this.OnMultiUseFresh;
			val_1.Popup();
		}
		else
		{
			TcpSocket.MudServerMgr.SQuestLog.SendData((byte)4, (long)val_3.m_iQuestID);
		}
	}
	public virtual void StoreCallBack(int btn)
	{
		if(btn != 0)
		{
			return;
		}
		main.g_PlayerProp.CashFlowControl();
	}
	/// <summary>
	/// Sends request 4 on option 0, as OnMultiUseFree does, then clears the cFormMultiUse callback
	/// so a later choice there doesn't call back into this form, even when this call came from
	/// another popup.
	/// </summary>
	public virtual void OnMultiUseFresh(int inSel)
	{
		cPlayerProp.stQuestDaily val_1 = main.g_PlayerProp.QuestDaily;
		if(inSel == 0)
		{
			TcpSocket.MudServerMgr.SQuestLog.SendData((byte)4, (long)val_1.m_iQuestID);
		}
		cFormMultiUse val_2 = main.g_DesktopGame.GetForm(typeof(cFormMultiUse)) as cFormMultiUse;
		if(val_2 == null)
		{
			return;
		}
		val_2.m_OnSelected = null;
	}
	public virtual void OnMultiUseFree(int inSel)
	{
		cPlayerProp.stQuestDaily val_1 = main.g_PlayerProp.QuestDaily;
		if(inSel == 0)
		{
			TcpSocket.MudServerMgr.SQuestLog.SendData((byte)4, (long)val_1.m_iQuestID);
		}
		cFormMultiUse val_2 = main.g_DesktopGame.GetForm(typeof(cFormMultiUse)) as cFormMultiUse;
		if(val_2 == null)
		{
			return;
		}
		val_2.m_OnSelected = null;
	}
	/// <summary>
	/// Sends request 5, the gold action of button 0, on option 0, then clears the cFormMultiUse
	/// callback the same way.
	/// </summary>
	public virtual void OnMultiUse(int inSel)
	{
		cPlayerProp.stQuestDaily val_1 = main.g_PlayerProp.QuestDaily;
		if(inSel == 0)
		{
			TcpSocket.MudServerMgr.SQuestLog.SendData((byte)5, (long)val_1.m_iQuestID);
		}
		cFormMultiUse val_2 = main.g_DesktopGame.GetForm(typeof(cFormMultiUse)) as cFormMultiUse;
		if(val_2 == null)
		{
			return;
		}
		val_2.m_OnSelected = null;
	}
	public override void OnLanguage()
	{
		// Captions come from questdaily messages by index: 0-6 for the info labels, 8-9 for the
		// two buttons and 10 for the reward title; a slot left unbound by layout would throw here.
		for (int i = 0; i < 7; i++)
		{
			this.qLabel[i].SetCaption(main.g_StringTable.GetMessage("questdaily", i));
		}
		for (int i = 0; i < 2; i++)
		{
			this.qButton[i].SetCaption(main.g_StringTable.GetMessage("questdaily", i + 8));
		}
		this.qRwTitle.SetCaption(main.g_StringTable.GetMessage("questdaily", 10));
	}
	public override void OnShow(cFormCommon pFormCommon)
	{
		// The first show sends request 8 once and caches the scale rate; later shows only rebuild.
		if (this.m_bFirst)
		{
			this.m_bFirst = false;
			TcpSocket.MudServerMgr.SQuestLog.SendData((byte)8, 0L);
			this.m_sScale = main.g_DesktopGame.GetScaleRate();
		}
		this.RebuildInterface();
		pFormCommon.AddTab(eFormCommonTab.eTabQuestMain);
		// The daily tab is added only from level 25, though this tab still selects it as current.
		if (main.g_PlayerProp.iLevel >= 25)
		{
			pFormCommon.AddTab(eFormCommonTab.eTabQuestDaily);
		}
		pFormCommon.AddTab(eFormCommonTab.eTabAnimateReward);
		pFormCommon.SetCurrentTab(eFormCommonTab.eTabQuestDaily);
	}
	public virtual void UpdateAni()
	{
		// Puts the stamp back at its laid-out rect, records its rest size and centre, and starts
		// eFinishAni at clock 1; without a ready reward the stamp is hidden.
		if (this.m_bReward)
		{
			this.qFinishIcon.SetVisible(true);
			this.qFinishIcon.m_Rect = this.m_rFinishRect;
			this.m_fFinishSize = new Vector2(this.qFinishIcon.m_Rect.width, this.qFinishIcon.m_Rect.height);
			this.m_fFinishCenter = new Vector2(this.qFinishIcon.m_Rect.x + this.qFinishIcon.m_Rect.width * 0.5f, this.qFinishIcon.m_Rect.y + this.qFinishIcon.m_Rect.height * 0.5f);
			this.m_AnimationState = cFormQuestCommDaily.eAnimationState.eFinishAni;
			this.m_fFinishAnimationTimePass = 1f;
		}
		else
		{
			this.qFinishIcon.SetVisible(false);
		}
	}
	public virtual void SetStar(int iNum, int iPrev)
	{
		// iNum is clamped to 1..20 and halved, so the result is 1..10 stars; for example, 7 gives
		// 3 stars and a cost of 20.
		if (iNum > 20)
		{
			iNum = 20;
		}
		if (iNum < 1)
		{
			iNum = 1;
		}
		string icon = null;
		// diff compares the previous level with the current one and picks a marker icon.
		int diff = iPrev - iNum;
		int stars = iNum >> 1;
		if (stars < 1)
		{
			stars = 1;
		}
		// m_iStar is stored before the marker adjustment below, so the price ignores the marker.
		this.m_iStar = stars;
		int cost = 5 + this.m_iStar * 5;
		this.qQuestMoney.SetCaption(cost.ToString());
		// A positive diff puts Add022 in the slot after the filled stars; a negative one drops one
		// filled star and puts Add021 in its slot. For iNum 7 and iPrev 5, stars go from 3 to 2,
		// and slot 2 gets Add021.
		if (diff != 0)
		{
			if (diff > 0)
			{
				icon = "Add022.tga";
			}
			else
			{
				icon = "Add021.tga";
				stars--;
			}
		}
		for (int i = 0; i < 10; i++)
		{
			if (i < stars)
			{
				this.qStar[i].SetIcon("Assets/Resources/Interface/Texture/Add020.tga");
			}
			else
			{
				this.qStar[i].SetIcon((string)null);
			}
		}
		// With 10 stars and a positive diff, the marker slot would be index 10, past the array, so
		// the marker is skipped.
		if (diff != 0 && stars < this.qStar.Length)
		{
			this.qStar[stars].SetIcon("Assets/Resources/Interface/Texture/" + icon);
		}
	}
	public virtual void SetRewardIcon(bool bEnable)
	{
		// Sets the flag that every reward path checks, and gives all six icons one texture for
		// that state.
		this.m_bReward = bEnable;
		string val_1 = !(bEnable) ? "90306002" : "90306001";
		for (int i = 0; i < 6; i++)
		{
			string path = "Assets/Resources/Interface/Texture/" + val_1;
			this.qRwIcon[i].SetIcon(path);
		}
	}
	/// <summary>
	/// Phases run eFinishAni, eTitleAni, eTitleEnd, then eNone, each advanced by OnUpdate.
	/// </summary>
	[Serializable]
	public enum eAnimationState : int
	{
		eNone = 0,
		eFinishAni = 1,
		eTitleAni = 2,
		eTitleEnd = 3,
	}
	[Serializable]
	public enum eBtnType : int
	{
		eBT_Complete = 0,
		eBT_Refresh = 1,
		eBT_COUNT = 2,
	}
}
