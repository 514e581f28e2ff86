/*
 * Shows the alliance battle result screen: a rank title, a list of reward lines, an optional
 * equipment icon, and a winner banner, with Exit and Repeat buttons. The layout loader passes each
 * child control to OnNewComponent, and OnReady and OnLanguage then style those controls.
 * OnServerAleData or ShowNobody fills in the rank and rewards. OnShow records the title's resting
 * geometry and starts the zoom-in that OnUpdate animates each frame, while OnPaint counts down the
 * winner banner that ShowWiner or ShowNobody starts. OnHide puts the title back to its resting
 * geometry and stops the sound.
 */
using System;
using UnityEngine;

[Serializable]
public class cFormAleBattleReward : cGUIForm
{
	[NonSerialized]
	public static float m_fRankAnimationNeedTime = 1.25f;
	[NonSerialized]
	public static float m_fRankScaleSize = 3f;

	public int m_iRank;
	public int m_iAtkerLost;
	public int m_iDeferLost;
	public string m_szWiner;
	/// <summary>
	/// 0, 1 or 2 as derived from the rank in SetRank; 0 picks the attacker as winner and one sound
	/// and banner, and any other value picks the alternatives.
	/// </summary>
	public int m_iRusult;
	public c3DSound m_sound;
	public float m_fRankAnimationTimePass;
	public Vector2 m_fRankTitleCenter;
	public Vector2 m_fRankTitleSize;
	/// <summary>
	/// Seconds since the winner banner appeared; while it is below m_fShowWinerLiveTime, OnPaint
	/// keeps advancing it.
	/// </summary>
	public float m_fShowWiner;
	public float m_fShowWinerNeedTime;
	public float m_fShowWinerLiveTime;
	public bool m_bShowWin;
	/// <summary>
	/// Message sent to the server once when Exit is pressed, then cleared.
	/// </summary>
	public string m_szOnHideString;
	public cFormAleBattleReward.eAnimationState m_AnimationState;
	public cGUILayout m_pLayoutItem;
	public cGUILabel m_pLblGetSoul;
	public cGUILabel m_pLblReward;
	public cGUILayout m_pInfoReward;
	public cGUIPanel m_pPanalTitle;
	public cGUIPanel m_pPanalItem;
	public cGUIPanel m_pPanalItemBig;
	public cGUIButton m_pBtnExit;
	public cGUIButton m_pBtnRepeat;
	public cGUILabel m_pLblTitleGetSoul;
	public cGUIPanel m_pPanWiner;
	/// <summary>
	/// Set by ShowNobody so that Exit closes the form without unloading the battle scene.
	/// </summary>
	public bool m_bNoBody;

	public cFormAleBattleReward()
	{
		this.m_fShowWiner = 3f;
		this.m_fShowWinerNeedTime = 1.8f;
		this.m_fShowWinerLiveTime = 3.5f;
		this.m_AnimationState = cFormAleBattleReward.eAnimationState.eNone;
	}

	public override void OnNewComponent(cGUIBase obj)
	{
		// Matches child controls by layout ID; OnReady and OnLanguage use these fields without
		// null checks, so the layout must supply every ID they touch.
		switch (obj.m_ID)
		{
			case "exit":
				this.m_pBtnExit = (obj as cGUIButton);
				this.m_pBtnExit.m_OnMouseClick = new cGUIEventHandler(this.OnBtnExit);
				break;
			case "repeat":
				this.m_pBtnRepeat = (obj as cGUIButton);
				this.m_pBtnRepeat.m_OnMouseClick = new cGUIEventHandler(this.OnBtnRepeat);
				break;
			case "item":
				this.m_pLayoutItem = (obj as cGUILayout);
				break;
			case "titlesoul":
				this.m_pLblTitleGetSoul = (obj as cGUILabel);
				break;
			case "soul":
				this.m_pLblGetSoul = (obj as cGUILabel);
				break;
			case "rewardtitle":
				this.m_pLblReward = (obj as cGUILabel);
				break;
			case "info":
				this.m_pInfoReward = (obj as cGUILayout);
				break;
			case "icon":
				this.m_pPanalItem = (obj as cGUIPanel);
				break;
			case "title":
				this.m_pPanalTitle = (obj as cGUIPanel);
				break;
			case "itembig":
				this.m_pPanalItemBig = (obj as cGUIPanel);
				break;
			case "winer":
				this.m_pPanWiner = (obj as cGUIPanel);
				break;
		}
	}

	public override void OnReady()
	{
		this.m_pLayoutItem.m_bAlignToCenter = false;
		// Starting the banner timer at its live time keeps OnPaint from running the banner
		// countdown until ShowWiner or ShowNobody resets it to 0.
		this.m_fShowWiner = this.m_fShowWinerLiveTime;
		this.OnLanguage();
	}

	public override void OnLanguage()
	{
		this.m_pBtnExit.SetCaption(main.g_StringTable.GetMessage("battlereward_0001"));
		this.m_pBtnExit.SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
		this.m_pBtnRepeat.SetCaption(main.g_StringTable.GetMessage("battlereward_0002"));
		this.m_pBtnRepeat.SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
		this.m_pLblTitleGetSoul.SetCaption(main.g_StringTable.GetMessage("playerprop0007"));
		this.m_pLblTitleGetSoul.SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
		this.m_pLblReward.SetCaption(main.g_StringTable.GetMessage("battlereward_0009"));
		this.m_pLblReward.SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
	}

	public virtual void OnServerAleData(cAllianceBattleFlowInitInfo Info)
	{
		this.SetRank((int)Info.iRank);
		// A result of 2 leaves m_szWiner as it was.
		if (this.m_iRusult == 0)
		{
			this.m_szWiner = Info.szAleAtk;
		}
		else if (this.m_iRusult == 1)
		{
			this.m_szWiner = Info.szAleDef;
		}
		int[] aRewardInfo = Info.RewardInfo.aRewardInfo;
		this.SetAwardInfo(aRewardInfo);
	}

	public virtual void SetRank(int iRank)
	{
		this.m_iRank = iRank;
		// Rank 3 or more gives result 0, rank 1 gives result 1, and any other rank, including 0, 2
		// or negative values, gives result 2.
		if (this.m_iRank >= 3)
		{
			this.m_iRusult = 0;
			this.m_pPanalTitle.SetIcon("Assets/Resources/Interface/Texture/In_icon025");
		}
		else if (this.m_iRank == 1)
		{
			this.m_iRusult = 1;
			this.m_pPanalTitle.SetIcon("Assets/Resources/Interface/Texture/In_icon026");
		}
		else
		{
			this.m_iRusult = 2;
			this.m_pPanalTitle.SetIcon("Assets/Resources/Interface/Texture/In_icon027");
		}
		// Keeps the texture's aspect ratio at the current width: a 200-wide title with a 256x128
		// texture gets height 100.
		this.m_pPanalTitle.m_Rect.height = this.m_pPanalTitle.m_Rect.width * this.m_pPanalTitle.m_GUIStyle.normal.background.height / this.m_pPanalTitle.m_GUIStyle.normal.background.width;
	}

	public virtual void SetAwardInfo(int[] aRewardInfo)
	{
		// Hides every reward area first, so only the categories found below become visible again.
		this.m_pInfoReward.ClearAll();
		this.m_pLayoutItem.ClearAll();
		this.m_pLayoutItem.SetVisible(false);
		this.m_pPanalItem.SetVisible(false);
		this.m_pPanalItemBig.SetVisible(false);
		if (aRewardInfo != null)
		{
			// The array holds id/amount pairs, so i steps by 2 and the amount is at i+1.
			for (int i = 0; i < aRewardInfo.Length; i += 2)
			{
				// true means the id is a known currency with its own string key; false sends the
				// id down the item and hero lookups below.
				bool flag = true;
				string text = null;
				int num = aRewardInfo[i];
				if (num == ItemCommon.ITEM_TOKEN)
				{
					text = "playerprop0009";
				}
				else if (num == ItemCommon.ITEM_GOLD)
				{
					text = "playerprop0003";
				}
				else if (num == ItemCommon.ITEM_CRYSTAL)
				{
					text = "playerprop0004";
				}
				else if (num == ItemCommon.ITEM_MANA)
				{
					text = "playerprop0005";
				}
				else if (num == ItemCommon.ITEM_FORCE)
				{
					text = "playerprop0008";
				}
				else if (num == ItemCommon.ITEM_SOUL)
				{
					// Soul rewards go to their own label instead of the reward list.
					this.m_pLblGetSoul.SetCaption(aRewardInfo[i + 1].ToString());
					continue;
				}
				else if (num == ItemCommon.ITEM_FAME)
				{
					text = "playerprop0006";
				}
				else if (num == ItemCommon.ITEM_SPIRIT)
				{
					text = "playerprop0010";
				}
				else if (num == ItemCommon.ITEM_ORDEALTOKEN)
				{
					text = "playerprop0011";
				}
				else
				{
					// Any other id is used as a row key into the string tables.
					text = aRewardInfo[i].ToString();
					flag = false;
				}
				if (flag)
				{
					string msg = main.g_StringTable.GetMessage("battlereward_0008");
					msg = msg.Replace("<ITEM>", main.g_StringTable.GetMessage(text));
					// Example: a gold pair with amount 500 adds the reward template with its item
					// placeholder replaced and "    500" appended.
					msg = Boo.Lang.Runtime.RuntimeServices.op_Addition(msg, Boo.Lang.Runtime.RuntimeServices.op_Addition("    ", aRewardInfo[i + 1].ToString()));
					this.m_pInfoReward.ParseMsg(msg);
					this.m_pPanalItemBig.SetVisible(true);
				}
				else
				{
					string @string = main.g_StringTable.GetString(text, "v_item_name");
					// "Null" is the string the table returns when the row has no such column, so
					// this tests whether the id has an item name.
					if (@string != "Null")
					{
						string msg2 = main.g_StringTable.GetMessage("battlereward_0008");
						msg2 = msg2.Replace("<ITEM>", @string);
						msg2 = Boo.Lang.Runtime.RuntimeServices.op_Addition(msg2, Boo.Lang.Runtime.RuntimeServices.op_Addition("    ", aRewardInfo[i + 1].ToString()));
						this.m_pInfoReward.ParseMsg(msg2);
						this.m_pPanalItemBig.SetVisible(true);
					}
					else
					{
						string string2 = main.g_StringTable.GetString(text, "icon_num");
						if (string2 != "Null")
						{
							this.m_pLayoutItem.SetVisible(true);
							// The layout is cleared on every equipment entry, so only the last
							// equipment reward stays listed.
							this.m_pLayoutItem.ClearAll();
							this.m_pLayoutItem.m_bAlignToCenter = true;
							cEquipItem cEquipItem = new cEquipItem(int.Parse(text));
							this.m_pLayoutItem.ParseMsg(cEquipItem.GetNameToolTip());
							string icon = "Assets/Resources/Interface/Texture/" + string2;
							this.m_pPanalItem.SetIcon(icon);
							this.m_pPanalItem.SetVisible(true);
							this.m_pPanalItemBig.SetVisible(true);
						}
						else
						{
							string msg3 = main.g_StringTable.GetMessage("battlereward_0008");
							msg3 = msg3.Replace("<ITEM>", main.g_StringTable.GetMessage("commontab_0011"));
							// Otherwise the id is treated as a hero: a line with the hero's name
							// is added, and the hero-card form, if it exists, receives a level 1
							// hero built from the id.
							msg3 = Boo.Lang.Runtime.RuntimeServices.op_Addition(msg3, Boo.Lang.Runtime.RuntimeServices.op_Addition("    ", main.g_StringTable.GetString(text, "hero_name")));
							this.m_pInfoReward.ParseMsg(msg3);
							this.m_pPanalItemBig.SetVisible(true);
							cGUIForm form = main.g_DesktopGame.GetForm(typeof(cFormHeroCardGet));
							if (form != null)
							{
								cHero cHero = new cHero();
								cHero.m_iID = int.Parse(text);
								cHero.m_iLevel = 1;
								cHero.UpdateAbility();
								(form as cFormHeroCardGet).GetHero(cHero, false);
							}
						}
					}
				}
			}
		}
	}

	public override void OnShow()
	{
		// Result 0 plays one looping sound and any other result plays the other one; the handle is
		// kept so OnHide can destroy it.
		if (this.m_iRusult == 0)
		{
			this.m_sound = main.g_BattleSceneManager.GetSoundMgr().Play2DEffectSound("90999006", true);
		}
		else
		{
			this.m_sound = main.g_BattleSceneManager.GetSoundMgr().Play2DEffectSound("90999007", true);
		}
		// Stores the title's center and size as they are before the animation, since OnUpdate
		// scales around this center and OnHide restores from it.
		this.m_fRankTitleCenter = new Vector2(this.m_pPanalTitle.m_Rect.x + this.m_pPanalTitle.m_Rect.width * 0.5f, this.m_pPanalTitle.m_Rect.y + this.m_pPanalTitle.m_Rect.height * 0.5f);
		this.m_fRankTitleSize = new Vector2(this.m_pPanalTitle.m_Rect.width, this.m_pPanalTitle.m_Rect.height);
		this.m_AnimationState = cFormAleBattleReward.eAnimationState.eTitleAni;
		// The animation starts 1 second into its 1.25 second curve, so the first frame draws the
		// title at about 5.34 times size with alpha 0.8.
		this.m_fRankAnimationTimePass = 1f;
	}

	public override void OnHide()
	{
		if (this.m_sound != null)
		{
			main.g_BattleSceneManager.GetSoundMgr().DestroySound(this.m_sound);
		}
		this.m_sound = null;
		// A zero center x means OnShow has not stored a geometry, so the title is left alone.
		if (this.m_fRankTitleCenter.x != 0f)
		{
			this.m_pPanalTitle.m_Rect = new Rect(this.m_fRankTitleCenter.x - this.m_fRankTitleSize.x * 0.5f, this.m_fRankTitleCenter.y - this.m_fRankTitleSize.y * 0.5f, this.m_fRankTitleSize.x, this.m_fRankTitleSize.y);
		}
		this.m_AnimationState = cFormAleBattleReward.eAnimationState.eNone;
	}

	public virtual void ShowWiner()
	{
		this.m_pBtnRepeat.Show();
		// Restarting the timer at 0 makes OnPaint run UpdateShowWiner until 3.5 seconds have
		// passed.
		this.m_fShowWiner = 0f;
		int num = 90816000;
		// Result 0 uses one banner texture number and any other result uses the other; the number
		// is appended to the texture folder path.
		if (this.m_iRusult != 0)
		{
			num = 90817000;
		}
		this.m_pPanWiner.SetIcon("Assets/Resources/Interface/Texture/" + num);
		this.m_pPanWiner.Show();
		this.m_bShowWin = true;
		this.ShowToFront();
	}

	public virtual void ShowNobody(int iResult, MudDataMixedArray mixArray)
	{
		this.m_bNoBody = true;
		this.m_pBtnRepeat.Hide();
		// The result code is fed through SetRank, so it follows the same rank-to-result mapping.
		this.SetRank(iResult);
		this.m_pInfoReward.ClearAll();
		this.m_pLayoutItem.ClearAll();
		this.m_pLayoutItem.SetVisible(false);
		this.m_pPanalItem.SetVisible(false);
		this.m_pPanalItemBig.SetVisible(false);
		// Slot 1 of the array is the soul amount, and slots 0 and 2 are the amounts shown under
		// the two string keys used below.
		int item_INT = mixArray.GetItem_INT(1);
		this.m_pLblGetSoul.SetCaption(item_INT.ToString());
		int item_INT2 = mixArray.GetItem_INT(0);
		int item_INT3 = mixArray.GetItem_INT(2);
		string msg = main.g_StringTable.GetMessage("battlereward_0008");
		msg = msg.Replace("<ITEM>", main.g_StringTable.GetMessage("playerprop0006"));
		msg = Boo.Lang.Runtime.RuntimeServices.op_Addition(msg, Boo.Lang.Runtime.RuntimeServices.op_Addition("    ", item_INT2.ToString()));
		this.m_pInfoReward.ParseMsg(msg);
		msg = main.g_StringTable.GetMessage("battlereward_0008");
		msg = msg.Replace("<ITEM>", main.g_StringTable.GetMessage("playerprop0004"));
		msg = Boo.Lang.Runtime.RuntimeServices.op_Addition(msg, Boo.Lang.Runtime.RuntimeServices.op_Addition("    ", item_INT3.ToString()));
		this.m_pInfoReward.ParseMsg(msg);
		this.m_fShowWiner = 0f;
		int num = 90816000;
		if (this.m_iRusult != 0)
		{
			num = 90817000;
		}
		this.m_pPanWiner.SetIcon("Assets/Resources/Interface/Texture/" + num);
		this.m_pPanWiner.Show();
		this.m_bShowWin = true;
		this.ShowToFront();
	}

	public virtual void UpdateShowWiner()
	{
		if (!this.m_bShowWin)
		{
			return;
		}
		// Dividing by the time scale gives real elapsed time, so the banner lasts the same on
		// screen when the game runs slowed or sped up.
		this.m_fShowWiner += Time.deltaTime / Time.timeScale;
		if (this.m_fShowWiner >= this.m_fShowWinerLiveTime)
		{
			this.m_pPanWiner.Hide();
			this.m_bShowWin = false;
		}
	}

	public override void OnUpdate()
	{
		base.OnUpdate();
		if (!this.IsVisible())
		{
			return;
		}
		if (this.m_AnimationState != cFormAleBattleReward.eAnimationState.eNone)
		{
			float num = Time.deltaTime / Time.timeScale;
			// Advances the animation clock and clamps it at the need time, so the scale never goes
			// below 1.
			if (this.m_fRankAnimationTimePass < cFormAleBattleReward.m_fRankAnimationNeedTime)
			{
				this.m_fRankAnimationTimePass += num;
				if (this.m_fRankAnimationTimePass > cFormAleBattleReward.m_fRankAnimationNeedTime)
				{
					this.m_fRankAnimationTimePass = cFormAleBattleReward.m_fRankAnimationNeedTime;
				}
			}
			float num2 = -12.5f;
			cFormAleBattleReward.m_fRankScaleSize = 20f;
			// Uses a constant acceleration that takes the scale from 20 at t=0, with a starting
			// speed of -12.5, down to 1 at t=1.25: num3 = 2*(1-20+15.625)/1.5625 = -4.32.
			float num3 = 2f * (1f - cFormAleBattleReward.m_fRankScaleSize - num2 * cFormAleBattleReward.m_fRankAnimationNeedTime) / (cFormAleBattleReward.m_fRankAnimationNeedTime * cFormAleBattleReward.m_fRankAnimationNeedTime);
			float num4 = num2 * this.m_fRankAnimationTimePass + 0.5f * num3 * this.m_fRankAnimationTimePass * this.m_fRankAnimationTimePass;
			// At t=1.25, num4 = -15.625 - 3.375 = -19, so the scale is 20 - 19 = 1, the resting
			// size.
			float num5 = cFormAleBattleReward.m_fRankScaleSize + num4;
			if (this.m_AnimationState == cFormAleBattleReward.eAnimationState.eTitleAni)
			{
				this.m_pPanalTitle.SetVisible(true);
				// Grows the rect around the stored center and fades the title in as the clock runs
				// from 0 to the need time.
				this.m_pPanalTitle.m_Rect = new Rect(this.m_fRankTitleCenter.x - this.m_fRankTitleSize.x * num5 * 0.5f, this.m_fRankTitleCenter.y - this.m_fRankTitleSize.y * num5 * 0.5f, this.m_fRankTitleSize.x * num5, this.m_fRankTitleSize.y * num5);
				this.m_pPanalTitle.m_fAlpha = this.m_fRankAnimationTimePass / cFormAleBattleReward.m_fRankAnimationNeedTime;
			}
			else if (this.m_AnimationState == cFormAleBattleReward.eAnimationState.eTitleEnd)
			{
				// Shakes the title horizontally by up to 2% of its width around the resting x.
				this.m_pPanalTitle.m_Rect.x = this.m_fRankTitleCenter.x - this.m_fRankTitleSize.x * 0.5f + Mathf.Cos(this.m_fRankAnimationTimePass * 80f) * this.m_pPanalTitle.m_Rect.width * 0.02f;
				
				// When the clock reaches the need time, the title snaps back to its resting
				// position and the animation ends.
				if (this.m_fRankAnimationTimePass >= cFormAleBattleReward.m_fRankAnimationNeedTime)
				{
					this.m_pPanalTitle.m_Rect.x = this.m_fRankTitleCenter.x - this.m_fRankTitleSize.x * 0.5f;
					this.m_pPanalTitle.m_Rect.y = this.m_fRankTitleCenter.y - this.m_fRankTitleSize.y * 0.5f;
					this.m_AnimationState = cFormAleBattleReward.eAnimationState.eNone;
					this.m_fRankAnimationTimePass = 0f;
				}
			}
		}
	}

	public virtual void OnBtnExit(cGUIBase obj)
	{
		if (this.m_bNoBody)
		{
			this.m_bNoBody = false;
		}
		else
		{
			// Leaving a normal result unloads the battle scene to the map, while a no-body result
			// only clears the flag.
			main.g_BattleSceneManager.UnloadSceneTo2DMap();
		}
		if (!string.IsNullOrEmpty(this.m_szOnHideString))
		{
			TcpSocket.MudServerMgr.SInput.SendData(this.m_szOnHideString);
			this.m_szOnHideString = null;
		}
		this.Hide();
	}

	public virtual void OnBtnRepeat(cGUIBase obj)
	{
		// Shows a wait message only if the game desktop exists, then hides the form before asking
		// the battle manager to repeat.
		if (main.g_DesktopGame)
		{
			cVIMControl.WaitServerMsg(main.g_StringTable.GetMessage("battlereward_0005"));
		}
		this.Hide();
		main.g_BattleSceneManager.Repeat();
	}

	public override void OnPaint()
	{
		base.OnPaint();
		// Runs the banner countdown only until it expires, so UpdateShowWiner is not called once
		// the banner is gone.
		if (this.m_fShowWiner < this.m_fShowWinerLiveTime)
		{
			this.UpdateShowWiner();
		}
	}

	[Serializable]
	public enum eAnimationState
	{
		eNone,
		eTitleAni,
		eTitleEnd
	}
}
