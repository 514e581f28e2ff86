/*
 * Runs a ten-slot prize wheel whose spins and refreshes are requested as text commands over
 * MudServerMgr.SInput; this form only animates and displays the results. InitLottery,
 * SetLotteryReward, RefleshLottery and the Reflesh*Times methods take mixed arrays and update the
 * costs, the item list or the spin target. A spin request sets m_bPlaying. SetLotteryReward then
 * starts a two-stage animation that OnUpdate advances in 0.05 s steps, until AnimationStageEnd
 * clears the flag and sends lottery 6. A refresh stores the new list, spins the icons for half a
 * second and only then redraws them. m_bPlaying and m_bReFlesh gate the start, refresh and reward
 * clicks.
 */
using System;
using System.Collections;
using UnityEngine;
using static TcpSocket;

[Serializable]
public class cFormLottery : cGUIForm
{
	[Serializable]
	public class cItemData
	{
		public int m_iType;
		public int m_iID;
		public int m_iValue;
		public int m_iCraft;
		public bool m_bImportant;
	}
	[Serializable]
	public enum Stage
	{
		None,
		Start,
		Ending
	}
	/// <summary>
	/// Slot data in wheel order; entry i drives icon, frame and focus panel i.
	/// </summary>
	public ArrayList m_DataList = new ArrayList();
	public cGUIButton m_BtnClose;
	public cGUILayout m_LayoutInfo;
	public cGUILabel m_LblSpend;
	public cGUIButton m_BtnFresh;
	/// <summary>
	/// Indexed by each component's m_iTag: 0 free spins, 1 coin count, 2 gold, the three ways
	/// OnStartClick can pay. m_LblTitle uses the same order in CheckUse.
	/// </summary>
	public cGUILabel[] m_LblText = new cGUILabel[3];
	public cGUILabel[] m_LblTitle = new cGUILabel[3];
	public cGUIButton m_BtnStart;
	public cGUIPanel m_PanelTurn;
	/// <summary>
	/// Ten slot panels filled by m_iTag. SetRotate and SetLotteryReward treat the wheel as exactly
	/// ten slots of 36 degrees.
	/// </summary>
	public cGUIPanel[] m_PnlIcon = new cGUIPanel[10];
	public cGUIPanel[] m_PnlMask = new cGUIPanel[10];
	public cGUIPanel[] m_PnlFocus = new cGUIPanel[10];
	/// <summary>
	/// m_iFreshSpend and m_iUseSpend hold the current refresh and gold-spin costs computed by
	/// SetReflesh and SetGoldUse.
	/// </summary>
	public int m_iFreshSpend;
	public int m_iUseSpend;
	public float m_fPassTime;
	public bool m_bStart;
	public int m_TempIndex;
	/// <summary>
	/// 0 idle, 1 accelerating, 2 decelerating. These match the Stage enum numbers but are compared
	/// as ints.
	/// </summary>
	public int m_iStage = 0;
	/// <summary>
	/// Length of each stage in seconds; with the 0.05 s step each stage takes about 40 steps.
	/// </summary>
	public float m_fStageTime = 2f;
	/// <summary>
	/// Half of the total spin angle; each stage turns the wheel by this much.
	/// </summary>
	public int m_iStageRotate;
	public float m_fRotate;
	public float m_fLastRotate;
	public float m_fAnimateTime;
	public float m_fUpdateTime = 0.05f;
	/// <summary>
	/// Slot where the last spin stopped and where the next one starts; 0 until the first reward.
	/// </summary>
	public int m_iLastIndex;
	public bool m_bFirst = true;
	public int m_iLotteryValue1;
	public int m_iLotteryValue2;
	public int m_iLotteryValue3;
	public int m_iLotterySpend1;
	public int m_iLotterySpend2;
	public int m_iLotterySpend3;
	public bool m_bPlaying;
	public bool m_bReFlesh;
	public int m_iIconRotate;
	public float m_fIconRotateTime;
	/// <summary>
	/// The refresh animation turns every icon one full circle in this many seconds.
	/// </summary>
	public float m_fMaxIconRotateTime = 0.5f;
	/// <summary>
	/// Coins needed for one coin-paid spin; also shown as the denominator by SetLotteAmount.
	/// </summary>
	public int m_iLotteryOpCoinRate;
	public override void OnNewComponent(cGUIBase obj)
	{
		switch(obj.m_ID)
		{
		case "btnClose":
			this.m_BtnClose = (obj as cGUIButton);
			this.m_BtnClose.m_OnMouseClick = new cGUIBase_OnMouse(this.OnCloseClick);
			break;
		case "Info":
			this.m_LayoutInfo = (obj as cGUILayout);
			this.m_LayoutInfo.SetIgnoreMouse(true);
			break;
		case "Spend":
			this.m_LblSpend = (obj as cGUILabel);
			this.m_LblSpend.SetIgnoreMouse(true);
			break;
		case "Fresh":
			this.m_BtnFresh = (obj as cGUIButton);
			this.m_BtnFresh.m_OnMouseClick = new cGUIBase_OnMouse(this.OnFreshClick);
			break;
		case "Text":
			this.m_LblText[obj.m_iTag] = (obj as cGUILabel);
			this.m_LblText[obj.m_iTag].SetIgnoreMouse(true);
			break;
		case "Title":
			this.m_LblTitle[obj.m_iTag] = (obj as cGUILabel);
			this.m_LblTitle[obj.m_iTag].SetIgnoreMouse(true);
			break;
		case "Start":
			this.m_BtnStart = (obj as cGUIButton);
			this.m_BtnStart.m_OnMouseClick = new cGUIBase_OnMouse(this.OnStartClick);
			break;
		case "Turn":
			this.m_PanelTurn = (obj as cGUIPanel);
			this.m_PanelTurn.SetIgnoreMouse(true);
			break;
		case "Icon":
			this.m_PnlIcon[obj.m_iTag] = (obj as cGUIPanel);
			this.m_PnlIcon[obj.m_iTag].m_OnMouseClick = new cGUIBase_OnMouse(this.OnReward);
			break;
		case "Frame":
			this.m_PnlMask[obj.m_iTag] = (obj as cGUIPanel);
			this.m_PnlMask[obj.m_iTag].SetIgnoreMouse(true);
			break;
		case "Focus":
			this.m_PnlFocus[obj.m_iTag] = (obj as cGUIPanel);
			this.m_PnlFocus[obj.m_iTag].SetIgnoreMouse(true);
			break;
		}
	}
	public override void OnReady()
	{
		this.OnLanguage();
		// Focus rings start hidden; SetRotate and SetLotteryReward show one at a time.
		for(int i = 0; i < 10; i++)
		{
			this.m_PnlFocus[i].Hide();
		}
		this.m_PanelTurn.m_fRotate = 0f;
		// Read once when the form is ready. Value1 to Value3 are the base, per-use step and cap of
		// the refresh cost; OpValue1 to OpValue3 play the same roles for the gold spin.
		this.m_iLotteryValue1 = main.g_StringTable.GetInt("LotteryValue1", "value");
		this.m_iLotteryValue2 = main.g_StringTable.GetInt("LotteryValue2", "value");
		this.m_iLotteryValue3 = main.g_StringTable.GetInt("LotteryValue3", "value");
		this.m_iLotterySpend1 = main.g_StringTable.GetInt("LotteryOpValue1", "value");
		this.m_iLotterySpend2 = main.g_StringTable.GetInt("LotteryOpValue2", "value");
		this.m_iLotterySpend3 = main.g_StringTable.GetInt("LotteryOpValue3", "value");
		this.m_iLotteryOpCoinRate = main.g_StringTable.GetInt("LotteryOpCoinRate", "value");
	}
	public override void OnLanguage()
	{
		this.m_LayoutInfo.ClearAll();
		string msg = main.g_StringTable.GetMessage("UIRoulette_0002");
		this.m_LayoutInfo.ParseMsg(msg);
	}
	public void OnCloseClick(cGUIBase obj)
	{
		base.Hide();
	}
	public void OnFreshClick(cGUIBase obj)
	{
		// Ignored while a spin or refresh is in progress, so only one request is sent at a time.
		if(this.m_bPlaying)
		{
			return;
		}
		if(this.m_bReFlesh)
		{
			return;
		}
		// Spend flag 26 skips the confirmation dialog and goes straight to the gold check.
		if(main.g_PlayerProp.m_bSpendFlag[26])
		{
			this.OnMultiUse(0);
			return;
		}
		cFormAskSpend cFormAskSpend = main.g_DesktopGame.GetForm(typeof(cFormAskSpend)) as cFormAskSpend;
		if(cFormAskSpend != null)
		{
			string content = string.Format(main.g_StringTable.GetMessage("UIRoulette_0009"), this.m_iFreshSpend);
			cFormAskSpend.SetSpendCheck(26);
			cFormAskSpend.SetContent(content);
			// The dialog routes back into OnMultiUse with the chosen button; only button 0
			// proceeds.
			cFormAskSpend.m_OnSelected = new cFormAskSpend_OnSelected(this.OnMultiUse);
			cFormAskSpend.Popup();
		}
	}
	public void OnMultiUse(int btn)
	{
		if(btn == 0)
		{
			// With too little gold, the multi-use dialog opens, and its button 0 calls
			// CashFlowControl through StoreCallBack. Otherwise m_bPlaying is set before sending,
			// so repeat clicks are dropped until UpdateIconRotate or OnShow clears it.
			if(main.g_PlayerProp.iResGold < this.m_iFreshSpend)
			{
				cGUIForm form = main.g_DesktopGame.GetForm(typeof(cFormMultiUse));
				if(form != null)
				{
					(form as cFormMultiUse).m_OnSelected = new cFormMultiUse_OnSelected(this.StoreCallBack);
					(form as cFormMultiUse).SetContent(main.g_StringTable.GetMessage("UIAccountSettingMsg_003"), main.g_StringTable.GetMessage("multiuse", 3));
					(form as cFormMultiUse).Popup();
				}
			}
			else
			{
				this.m_bPlaying = true;
				MudServerMgr.SInput.SendData("lottery 5");
			}
		}
	}
	public void StoreCallBack(int btn)
	{
		if(btn == 0)
		{
			main.g_PlayerProp.CashFlowControl();
		}
	}
	public void OnStartClick(cGUIBase obj)
	{
		if(this.m_bPlaying)
		{
			return;
		}
		if(this.m_bReFlesh)
		{
			return;
		}
		// Payment order: free spins first (lottery 2), then enough coins (lottery 3), then gold.
		// CheckUse highlights the same choice.
		if(main.g_PlayerProp.iMythTimes > 0)
		{
			this.m_bPlaying = true;
			MudServerMgr.SInput.SendData("lottery 2");
			return;
		}
		if(main.g_PlayerProp.iLotteTimes >= this.m_iLotteryOpCoinRate)
		{
			this.m_bPlaying = true;
			MudServerMgr.SInput.SendData("lottery 3");
			return;
		}
		// Without enough gold the click does nothing and shows no dialog, unlike the refresh path.
		if(main.g_PlayerProp.iResGold < this.m_iUseSpend)
		{
			return;
		}
		if(main.g_PlayerProp.m_bSpendFlag[27])
		{
			this.OnAskGem(0);
			return;
		}
		cFormAskSpend cFormAskSpend = main.g_DesktopGame.GetForm(typeof(cFormAskSpend)) as cFormAskSpend;
		if(cFormAskSpend != null)
		{
			string content = string.Format(main.g_StringTable.GetMessage("UIRoulette_0011"), this.m_iUseSpend);
			cFormAskSpend.SetSpendCheck(27);
			cFormAskSpend.SetContent(content);
			cFormAskSpend.m_OnSelected = new cFormAskSpend_OnSelected(this.OnAskGem);
			cFormAskSpend.Popup();
		}
	}
	public void OnAskGem(int btn)
	{
		if(btn == 0)
		{
			// Gold is checked here because both the flag shortcut and the dialog arrive at this
			// point. A sufficient balance sends lottery 7.
			if(main.g_PlayerProp.iResGold < this.m_iUseSpend)
			{
				cGUIForm form = main.g_DesktopGame.GetForm(typeof(cFormMultiUse));
				if(form != null)
				{
					(form as cFormMultiUse).m_OnSelected = new cFormMultiUse_OnSelected(this.StoreCallBack);
					(form as cFormMultiUse).SetContent(main.g_StringTable.GetMessage("UIAccountSettingMsg_003"), main.g_StringTable.GetMessage("multiuse", 3));
					(form as cFormMultiUse).Popup();
				}
			}
			else
			{
				this.m_bPlaying = true;
				MudServerMgr.SInput.SendData("lottery 7");
			}
		}
	}
	public void OnReward(cGUIBase obj)
	{
		// Clicking a slot shows details of its prize, but not during a spin or refresh. The
		// panel's m_iTag selects the list entry.
		if(this.m_bReFlesh)
		{
			return;
		}
		if(this.m_bPlaying)
		{
			return;
		}
		cFormLottery.cItemData cItemData = this.m_DataList[obj.m_iTag] as cFormLottery.cItemData;
		if(cItemData == null)
		{
			return;
		}
		if(cItemData.m_iType == 1)
		{
			cFormHeroInfo cFormHeroInfo = (cFormHeroInfo)main.g_DesktopGame.GetForm(typeof(cFormHeroInfo));
			if(cFormHeroInfo != null)
			{
				// Builds a level 1 hero only for the preview. Each of its two army slots gets a
				// fixed troop id for class values 1 to 5 and stays unchanged for any other value.
				cHero cHero = new cHero();
				cHero.m_iID = cItemData.m_iID;
				cHero.m_iLevel = 1;
				cHero.UpdateAbility();
				string heroClass = main.g_StringTable.GetString(cHero.m_iID.ToString("0"), "hero_class");
				int armyClass1 = main.g_StringTable.GetInt(heroClass, "class_army1");
				switch(armyClass1)
				{
				case 1:
					cHero.m_iArmyType[0] = 10301101;
					break;
				case 2:
					cHero.m_iArmyType[0] = 10302101;
					break;
				case 3:
					cHero.m_iArmyType[0] = 10303101;
					break;
				case 4:
					cHero.m_iArmyType[0] = 10304101;
					break;
				case 5:
					cHero.m_iArmyType[0] = 10305101;
					break;
				}
				int armyClass2 = main.g_StringTable.GetInt(heroClass, "class_army2");
				switch(armyClass2)
				{
				case 1:
					cHero.m_iArmyType[1] = 10301101;
					break;
				case 2:
					cHero.m_iArmyType[1] = 10302101;
					break;
				case 3:
					cHero.m_iArmyType[1] = 10303101;
					break;
				case 4:
					cHero.m_iArmyType[1] = 10304101;
					break;
				case 5:
					cHero.m_iArmyType[1] = 10305101;
					break;
				}
				cFormHeroInfo.SetHero(cHero);
				cFormHeroInfo.ShowToFront();
			}
		}
		else
		{
			if(cItemData.m_iType == 2)
			{
				cFormEquipInfo cFormEquipInfo = main.g_DesktopGame.GetForm(typeof(cFormEquipInfo)) as cFormEquipInfo;
				cEquipItem tagItem = new cEquipItem(cItemData.m_iID);
				cFormEquipInfo.ShowInfo(tagItem, 1);
			}
			else
			{
				if(cItemData.m_iType == 3)
				{
					cFormMultiCastleInfo cFormMultiCastleInfo = main.g_DesktopGame.GetForm(typeof(cFormMultiCastleInfo)) as cFormMultiCastleInfo;
					if(cFormMultiCastleInfo != null)
					{
						string itemName = main.g_StringTable.GetString(cItemData.m_iID.ToString("0"), "v_item_name");
						int num = cItemData.m_iValue;
						// Craft 1 scales the amount by player level; for example, amount 100 at
						// level 20 shows Name*2000.
						if(cItemData.m_iCraft == 1)
						{
							num *= main.g_PlayerProp.iLevel;
						}
						string data = itemName + "*" + num.ToString("0");
						cFormMultiCastleInfo.ShowData(data, 1);
					}
				}
			}
		}
	}
	/// <summary>
	/// Maps a wheel angle to the slot under the pointer and highlights it. Whole turns are removed,
	/// then 18 (half a 36-degree slot) is added, so each slot covers its centre plus or minus 18
	/// degrees. For example, 1548 becomes 108, then 126, and 126/36 gives slot 3. Angles from 342
	/// up to 360 reach 360 or more after the shift, give 10, and wrap to slot 0.
	/// </summary>
	public void SetRotate(float fVal)
	{
		while(fVal > 360f)
		{
			fVal -= 360f;
		}
		fVal += 18f;
		int num = 0;
		if(fVal == 0f)
		{
			num = 0;
		}
		else
		{
			num = (int)(fVal / 36f);
		}
		if(num >= 10)
		{
			num -= 10;
		}
		// Nothing changes while the angle stays inside the same slot, so the tick sound plays once
		// per slot passed.
		if(this.m_TempIndex == num)
		{
			return;
		}
		for(int i = 0; i < 10; i++)
		{
			if(i == num)
			{
				this.m_PnlFocus[i].Show();
				// The current slot is enlarged to 1.4, and every other slot is reset to normal
				// size.
				this.m_PnlFocus[i].m_v2Scale = new Vector2(1.4f, 1.4f);
				this.m_PnlIcon[i].m_v2Scale = new Vector2(1.4f, 1.4f);
				this.m_PnlMask[i].m_v2Scale = new Vector2(1.4f, 1.4f);
			}
			else
			{
				this.m_PnlFocus[i].Hide();
				this.m_PnlFocus[i].m_v2Scale = new Vector2(1f, 1f);
				this.m_PnlIcon[i].m_v2Scale = new Vector2(1f, 1f);
				this.m_PnlMask[i].m_v2Scale = new Vector2(1f, 1f);
			}
		}
		main.g_SoundManger.Play3DEffectSound("90903006", null, true);
		this.m_TempIndex = num;
	}
	/// <summary>
	/// Runs only while visible. Dividing by timeScale turns the scaled frame time back into real
	/// time. At most one 0.05 s step runs per frame and the remainder carries over, so a long frame
	/// delays the wheel rather than skipping ahead.
	/// </summary>
	public override void OnUpdate()
	{
		base.OnUpdate();
		if(!base.IsVisible())
		{
			return;
		}
		// The refresh spin runs alongside the wheel stage, not instead of it.
		if(this.m_bReFlesh)
		{
			this.UpdateIconRotate();
		}
		if(this.m_iStage == 0)
		{
			return;
		}
		this.m_fPassTime += Time.deltaTime / Time.timeScale;
		if(this.m_fPassTime >= this.m_fUpdateTime)
		{
			if(this.m_iStage == 1)
			{
				this.AnimationStageStart();
			}
			else
			{
				if(this.m_iStage == 2)
				{
					this.AnimationStageEnd();
				}
			}
			this.m_fPassTime -= this.m_fUpdateTime;
		}
	}
	/// <summary>
	/// First half of the spin, eased in. With t as the fraction of m_fStageTime elapsed, log base
	/// 0.5 of (1 - t/2) is 0 at t=0, about 0.42 at t=0.5 and 1 at t=1, so the wheel speeds up while
	/// covering m_iStageRotate degrees. The step that passes m_fStageTime only switches to stage 2.
	/// </summary>
	public void AnimationStageStart()
	{
		this.m_fAnimateTime += this.m_fUpdateTime;
		if(this.m_fAnimateTime <= this.m_fStageTime)
		{
			float num = this.m_fAnimateTime / this.m_fStageTime;
			num = Mathf.Log(num * -0.5f + 1f, 0.5f);
			this.m_fRotate = this.m_fLastRotate + (float)this.m_iStageRotate * num;
			this.m_PanelTurn.m_fRotate = this.m_fRotate;
			this.SetRotate(this.m_fRotate);
		}
		else
		{
			this.m_iStage = 2;
			this.m_fAnimateTime = 0f;
		}
	}
	/// <summary>
	/// Second half, eased out. Log base 5 of (4t + 1) is 0 at t=0, about 0.68 at t=0.5 and 1 at
	/// t=1. It is added after the first half and clamped at twice m_iStageRotate, so the wheel ends
	/// exactly on the target slot.
	/// </summary>
	public void AnimationStageEnd()
	{
		this.m_fAnimateTime += this.m_fUpdateTime;
		if(this.m_fAnimateTime <= this.m_fStageTime)
		{
			float num = this.m_fAnimateTime / this.m_fStageTime;
			num = Mathf.Log(num * 4f + 1f, 5f);
			this.m_fRotate = this.m_fLastRotate + (float)(this.m_iStageRotate * 1) + (float)this.m_iStageRotate * num;
			if(this.m_fRotate >= this.m_fLastRotate + (float)(this.m_iStageRotate * 2))
			{
				this.m_fRotate = this.m_fLastRotate + (float)(this.m_iStageRotate * 2);
			}
			this.m_PanelTurn.m_fRotate = this.m_fRotate;
			this.SetRotate(this.m_fRotate);
		}
		else
		{
			// This is the only place a normal spin releases the buttons; the stopping angle is the
			// last one set by the branch above.
			this.m_iStage = 0;
			this.m_bPlaying = false;
			MudServerMgr.SInput.SendData("lottery 6");
		}
	}
	/// <summary>
	/// The refresh cost rises linearly with iVal and is capped. With Value1 10, Value2 5 and Value3
	/// 50, iVal 3 gives 25, while iVal 10 gives 60, which is capped to 50.
	/// </summary>
	public void SetReflesh(int iVal)
	{
		this.m_iFreshSpend = this.m_iLotteryValue1 + this.m_iLotteryValue2 * iVal;
		if(this.m_iFreshSpend > this.m_iLotteryValue3)
		{
			this.m_iFreshSpend = this.m_iLotteryValue3;
		}
		this.m_LblSpend.SetCaption(this.m_iFreshSpend.ToString("0"));
	}
	/// <summary>
	/// Same formula for the gold spin, using the OpValue table; the gold label is then redrawn
	/// through SetLotteGem.
	/// </summary>
	public void SetGoldUse(int iVal)
	{
		this.m_iUseSpend = this.m_iLotterySpend1 + this.m_iLotterySpend2 * iVal;
		if(this.m_iUseSpend > this.m_iLotterySpend3)
		{
			this.m_iUseSpend = this.m_iLotterySpend3;
		}
		this.SetLotteGem(this.m_iUseSpend);
	}
	/// <summary>
	/// Reads flat groups of five ints: type, id, amount, craft, important (1 means true). The list
	/// is replaced and drawn at once. A null array leaves the list and icons unchanged.
	/// </summary>
	public void SetItemList(MudDataMixedArray mixArray)
	{
		if(mixArray == null)
		{
			return;
		}
		this.m_DataList.Clear();
		int count = mixArray.GetCount();
		for(int i = 0; i < count; i += 5)
		{
			cFormLottery.cItemData cItemData = new cFormLottery.cItemData();
			cItemData.m_iType = mixArray.GetItem_INT(i);
			cItemData.m_iID = mixArray.GetItem_INT(i + 1);
			cItemData.m_iValue = mixArray.GetItem_INT(i + 2);
			cItemData.m_iCraft = mixArray.GetItem_INT(i + 3);
			if(mixArray.GetItem_INT(i + 4) == 1)
			{
				cItemData.m_bImportant = true;
			}
			else
			{
				cItemData.m_bImportant = false;
			}
			this.m_DataList.Add(cItemData);
		}
		this.SetShowItem();
	}
	/// <summary>
	/// Turns every icon and frame from 0 to 360 degrees over m_fMaxIconRotateTime; for example,
	/// 0.25 s in gives 180. After that the angles reset, both busy flags clear, and SetShowItem
	/// finally draws the list that OnlySetItemList stored.
	/// </summary>
	public void UpdateIconRotate()
	{
		this.m_fIconRotateTime += Time.deltaTime / Time.timeScale;
		if(this.m_fIconRotateTime <= this.m_fMaxIconRotateTime)
		{
			this.m_iIconRotate = (int)(360f * this.m_fIconRotateTime / this.m_fMaxIconRotateTime);
			for(int i = 0; i < 10; i++)
			{
				this.m_PnlIcon[i].m_fRotate = (float)this.m_iIconRotate;
				this.m_PnlMask[i].m_fRotate = (float)this.m_iIconRotate;
			}
		}
		else
		{
			for(int j = 0; j < 10; j++)
			{
				this.m_PnlIcon[j].m_fRotate = 0f;
				this.m_PnlMask[j].m_fRotate = 0f;
			}
			this.m_bReFlesh = false;
			this.m_bPlaying = false;
			this.SetShowItem();
		}
	}
	/// <summary>
	/// Same parsing as SetItemList but without drawing, so the old icons stay visible during the
	/// refresh spin.
	/// </summary>
	public void OnlySetItemList(MudDataMixedArray mixArray)
	{
		if(mixArray == null)
		{
			return;
		}
		this.m_DataList.Clear();
		int count = mixArray.GetCount();
		for(int i = 0; i < count; i += 5)
		{
			cFormLottery.cItemData cItemData = new cFormLottery.cItemData();
			cItemData.m_iType = mixArray.GetItem_INT(i);
			cItemData.m_iID = mixArray.GetItem_INT(i + 1);
			cItemData.m_iValue = mixArray.GetItem_INT(i + 2);
			cItemData.m_iCraft = mixArray.GetItem_INT(i + 3);
			if(mixArray.GetItem_INT(i + 4) == 1)
			{
				cItemData.m_bImportant = true;
			}
			else
			{
				cItemData.m_bImportant = false;
			}
			this.m_DataList.Add(cItemData);
		}
	}
	/// <summary>
	/// Entry i sets slot i. The texture column depends on the type (icon, icon_num or
	/// v_item_icon2), and the important flag picks one of two frame textures.
	/// </summary>
	public void SetShowItem()
	{
		cStringTable g_StringTable = main.g_StringTable;
		int count = this.m_DataList.Count;
		for(int i = 0; i < count; i++)
		{
			cFormLottery.cItemData cItemData = this.m_DataList[i] as cFormLottery.cItemData;
			string tag = string.Empty;
			if(cItemData.m_iType == 1)
			{
				tag = "Assets/Resources/Interface/Texture/" + g_StringTable.GetString(cItemData.m_iID.ToString("0"), "icon");
			}
			else
			{
				if(cItemData.m_iType == 2)
				{
					tag = "Assets/Resources/Interface/Texture/" + g_StringTable.GetString(cItemData.m_iID.ToString("0"), "icon_num");
				}
				else
				{
					if(cItemData.m_iType == 3)
					{
						tag = "Assets/Resources/Interface/Texture/" + g_StringTable.GetString(cItemData.m_iID.ToString("0"), "v_item_icon2");
					}
				}
			}
			this.m_PnlIcon[i].SetIcon(tag);
			if(cItemData.m_bImportant)
			{
				this.m_PnlMask[i].SetIcon("Assets/Resources/Interface/Texture/Add092");
			}
			else
			{
				this.m_PnlMask[i].SetIcon("Assets/Resources/Interface/Texture/Add093");
			}
		}
	}
	/// <summary>
	/// Element 0 is the refresh count, 1 the gold-spin count and 2 the nested item list. Both costs
	/// are set before the list is drawn.
	/// </summary>
	public void InitLottery(MudDataMixedArray mixArray)
	{
		this.SetReflesh(mixArray.GetItem_INT(0));
		this.SetGoldUse(mixArray.GetItem_INT(1));
		this.SetItemList(mixArray.GetItem_MIXEDARRAY(2));
	}
	/// <summary>
	/// Element 0 is the winning slot. The steps forward from m_iLastIndex wrap into 0 to 9, and the
	/// spin is three full turns plus 36 degrees per step, split evenly between the two stages. For
	/// example, from slot 8 to 3 there are 5 steps, and 1080 + 180 = 1260. Each stage turns 630
	/// starting at 288, ending at 1548, which SetRotate maps to slot 3.
	/// </summary>
	public void SetLotteryReward(MudDataMixedArray mixArray)
	{
		int item_INT = mixArray.GetItem_INT(0);
		int num = item_INT - this.m_iLastIndex;
		if(num < 0)
		{
			num += 10;
		}
		int iStageRotate = 1080 + num * 36;
		this.m_iStageRotate = iStageRotate / 2;
		this.m_fLastRotate = (float)(this.m_iLastIndex * 36);
		this.m_fPassTime = 0f;
		// The focus starts on the old slot and m_TempIndex matches it, so SetRotate only reacts
		// once the pointer leaves that slot.
		this.m_PnlFocus[this.m_iLastIndex].Show();
		this.m_TempIndex = this.m_iLastIndex;
		this.m_bStart = true;
		this.m_iStage = 1;
		this.m_fAnimateTime = 0f;
		// Stored after the start angle is computed, so the next spin starts from this result.
		this.m_iLastIndex = item_INT;
	}
	/// <summary>
	/// Starts the refresh: the list is stored but not drawn, m_bReFlesh lets OnUpdate spin the
	/// icons, and the gold label is redrawn.
	/// </summary>
	public void RefleshLottery(MudDataMixedArray mixArray)
	{
		this.OnlySetItemList(mixArray);
		this.m_bReFlesh = true;
		this.m_fIconRotateTime = 0f;
		this.SetLotteGem(this.m_iUseSpend);
	}
	public void RefleshLotteryTimes(MudDataMixedArray mixArray)
	{
		this.SetReflesh(mixArray.GetItem_INT(0));
	}
	public void RefleshGemTimes(MudDataMixedArray mixArray)
	{
		this.SetGoldUse(mixArray.GetItem_INT(0));
	}
	public void SetLotteFreeTimes(int iVal)
	{
		// The color depends on whether any free spins remain; CheckUse then updates the titles.
		if(iVal > 0)
		{
			this.m_LblText[0].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		}
		else
		{
			this.m_LblText[0].SetTextColor(cGUIDesktop.g_GUIColor["90701005"]);
		}
		this.m_LblText[0].SetCaption(iVal.ToString("0"));
		this.CheckUse();
	}
	public void SetLotteAmount(int iVal)
	{
		// The color depends on reaching the coin rate; the caption reads count/rate, for example
		// 3/5.
		if(iVal >= this.m_iLotteryOpCoinRate)
		{
			this.m_LblText[1].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		}
		else
		{
			this.m_LblText[1].SetTextColor(cGUIDesktop.g_GUIColor["90701005"]);
		}
		this.m_LblText[1].SetCaption(iVal.ToString("0") + "/" + this.m_iLotteryOpCoinRate.ToString("0"));
		this.CheckUse();
	}
	public void SetLotteGem(int iVal)
	{
		// The color uses gold strictly above the cost; the caption reads gold/cost.
		if(main.g_PlayerProp.iResGold > iVal)
		{
			this.m_LblText[2].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		}
		else
		{
			this.m_LblText[2].SetTextColor(cGUIDesktop.g_GUIColor["90701005"]);
		}
		this.m_LblText[2].SetCaption(main.g_PlayerProp.iResGold.ToString("0") + "/" + iVal.ToString("0"));
		this.CheckUse();
	}
	/// <summary>
	/// Highlights one title using the same priority OnStartClick uses to pay: free spins first,
	/// then coins at or above the rate, otherwise gold.
	/// </summary>
	public void CheckUse()
	{
		if(main.g_PlayerProp.iMythTimes > 0)
		{
			this.m_LblTitle[0].SetTextColor(cGUIDesktop.g_GUIColor["90701012"]);
			this.m_LblTitle[1].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
			this.m_LblTitle[2].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		}
		else
		{
			if(main.g_PlayerProp.iLotteTimes >= this.m_iLotteryOpCoinRate)
			{
				this.m_LblTitle[0].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
				this.m_LblTitle[1].SetTextColor(cGUIDesktop.g_GUIColor["90701012"]);
				this.m_LblTitle[2].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
			}
			else
			{
				this.m_LblTitle[0].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
				this.m_LblTitle[1].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
				this.m_LblTitle[2].SetTextColor(cGUIDesktop.g_GUIColor["90701012"]);
			}
		}
	}
	/// <summary>
	/// Turns off camera controls 2 and 3 and the 2D map control while the wheel is open; OnHide
	/// turns them back on. The first show requests the initial data once, and every show clears
	/// m_bPlaying.
	/// </summary>
	public override void OnShow()
	{
		cCityCameraSetting.ToggleControl(2, false);
		cCityCameraSetting.ToggleControl(3, false);
		main.g_2DMapManager.m_bCanCtrl = false;
		if(this.m_bFirst)
		{
			this.m_bFirst = false;
			MudServerMgr.SInput.SendData("lottery 1");
		}
		this.SetLotteAmount(main.g_PlayerProp.iLotteTimes);
		this.SetLotteFreeTimes(main.g_PlayerProp.iMythTimes);
		this.m_bPlaying = false;
	}
	public override void OnHide()
	{
		main.g_SoundManger.ClearSound();
		cCityCameraSetting.ToggleControl(2, true);
		cCityCameraSetting.ToggleControl(3, true);
		main.g_2DMapManager.m_bCanCtrl = true;
	}
}
