/*
 * Runs a seven-stage reward screen: it builds seven rows of reward icons from a template panel and
 * string-table rows, shows what the next attempt costs, sends hunt commands to the server, and
 * animates the result the server reports back. OnReady prepares the per-stage icon lists and the
 * arc slope once, OnShow rebuilds the rows and resets the form, and GetDataFromServer or
 * UpdateFormServer then set the current stage, the slot (seed) and the animation flags. OnUpdate
 * drives a chain of timed phases that share m_fTimer: icon arc, marquee, result fade, and after a
 * failure a pause and a mirror flip ending in OnfadeEnd, which shows the buttons again.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class cFormHuntReward : cGUIForm
{
	public cGUIPanel t_Stage;

	public cGUIPanel m_Title;

	/// <summary>
	/// Arc panels, one per stage, stored by the component's m_iTag; OnShow takes the vertical gap
	/// between panels 0 and 1 as StageAnimateDiff.
	/// </summary>
	public cGUIPanel[] m_StageAnimate;

	/// <summary>
	/// Moving icons, one per stage. The rect of the last element is the rest position: icons are
	/// moved back to it when hidden, and OnReady derives Slope from it.
	/// </summary>
	public cGUIPanel[] m_StageAnimateIcon;

	/// <summary>
	/// Buttons by tag: 0 closes the form, 1 and 3 start a paid attempt (1 priced from the next
	/// stage's row, 3 from the current one), and 2 sends "hunt 6".
	/// </summary>
	public cGUIButton[] m_Btn;

	public cGUIPanel m_Box;

	public cGUIPanel m_StageIconSetBase;

	public cGUILayout m_InfoLayout;

	public cGUILayout m_RecordLayout;

	public cGUILabel m_PayLabel;

	public cGUIPanel m_PayIcon;

	public cGUIPanel m_PayBase;

	public cGUIButton[] m_EnsureBtn;

	public cGUIPanel m_EnsurePanel;

	public cGUILabel m_EnsureLabel;

	public cGUIPanel m_SuccessPanel;

	public cGUIPanel m_FailReward;

	public cGUIPanel m_InfoPanel;

	public cGUILayout m_SuccessLayout;

	/// <summary>
	/// One list of icon panels per stage. OnReady creates seven empty lists and InitialStage
	/// refills them; list j, index k is the icon for stage j, slot k.
	/// </summary>
	public UnityScript.Lang.Array m_StageIcon;

	/// <summary>
	/// The seven row panels built by InitialStage, indexed by stage; box positions add a row's rect
	/// to an icon's rect.
	/// </summary>
	public UnityScript.Lang.Array m_Stage;

	/// <summary>
	/// Usable slots per stage: stage 0 has 9, stage 6 has 3. Icons past the limit ignore the mouse,
	/// and the marquee cycles only over this many slots.
	/// </summary>
	public int[] m_StageLimit;

	/// <summary>
	/// Phase durations in seconds, shared by every instance; each phase runs until m_fTimer reaches
	/// its value.
	/// </summary>
	[NonSerialized]
	public static float m_fTimeAnimationStageOne = 3f;

	[NonSerialized]
	public static float m_fTimeAnimationStageTwo = 1f;

	[NonSerialized]
	public static float m_fTimeAnimationSuccess = 1f;

	[NonSerialized]
	public static float m_fTimeAnimationSuccessStay = 1f;

	[NonSerialized]
	public static float m_fTimeAnimationStuffMirror = 1f;

	/// <summary>
	/// How long a clicked icon's info panel stays up before OnUpdate hides it.
	/// </summary>
	[NonSerialized]
	public static float s_fInfoPanelTimer = 1f;

	/// <summary>
	/// Clock of the running animation phase; advanced by unscaled delta time and reset to zero when
	/// a phase ends.
	/// </summary>
	public float m_fTimer;

	public float m_fInfoPanelTimer;

	/// <summary>
	/// Zero-based stage the form works on; indexes m_Stage and m_StageIcon and offsets the
	/// string-table rows.
	/// </summary>
	public int m_NowStage;

	/// <summary>
	/// Stage whose moving icon animates: one below m_NowStage while an arc leads into a later
	/// stage, equal to it at stage 0.
	/// </summary>
	public int m_NowStuffStage;

	public float StageAnimateDiff;

	/// <summary>
	/// Minimum number of marquee steps before landing, used with integer division in
	/// AnimateStage_Marquee.
	/// </summary>
	public int grid;

	/// <summary>
	/// Base of the log easing in the marquee; being below 1, early steps come quickly and later
	/// ones slow down.
	/// </summary>
	public float logbase;

	public float timePeriod;

	public int GridAccu;

	public float MarqueeScale;

	/// <summary>
	/// Curvature of the arc y = Slope * offset squared, recomputed in OnReady.
	/// </summary>
	public float Slope;

	/// <summary>
	/// Number of flips during the mirror phase; StuffMirrorTime is the length of one flip.
	/// </summary>
	public float StuffMirrorCycle;

	public float StuffMirrorTime;

	/// <summary>
	/// Zero-based slot the marquee must land on, also the reward column read by ParseString.
	/// </summary>
	public int seed;

	public bool b_AnimateStuff;

	public bool b_AnimateMarquee;

	public bool b_failstay;

	public bool b_StuffMirror;

	/// <summary>
	/// Result of the last UpdateFormServer; the server reports failure with a nonzero flag.
	/// </summary>
	public bool b_IsSuccess;

	/// <summary>
	/// Array sizes fix the tag ranges OnNewComponent accepts: 7 stage panels, 4 buttons, 2 confirm
	/// buttons.
	/// </summary>
	public cFormHuntReward()
	{
		this.m_StageAnimate = new cGUIPanel[7];
		this.m_StageAnimateIcon = new cGUIPanel[7];
		this.m_Btn = new cGUIButton[4];
		this.m_EnsureBtn = new cGUIButton[2];
		this.m_StageIcon = new UnityScript.Lang.Array();
		this.m_Stage = new UnityScript.Lang.Array();
		this.m_StageLimit = new int[]
		{
			9,
			8,
			7,
			6,
			5,
			4,
			3
		};
		this.grid = 20;
		this.logbase = 0.08f;
		this.MarqueeScale = 1.3f;
		this.Slope = 1f;
		this.StuffMirrorCycle = 3f;
	}

	/// <summary>
	/// Called once per child component as the form loads; stores it by m_ID, and for array fields
	/// at index m_iTag, which must be below the array length. Unknown ids are ignored.
	/// </summary>
	public override void OnNewComponent(cGUIBase obj)
	{
		string id = obj.m_ID;
		if (id != null)
		{
			if (id == "Stage")
			{
				this.t_Stage = (obj as cGUIPanel);
				return;
			}
			if (id == "StageAnimate")
			{
				this.m_StageAnimate[obj.m_iTag] = (obj as cGUIPanel);
				return;
			}
			if (id == "StageAnimateIcon")
			{
				this.m_StageAnimateIcon[obj.m_iTag] = (obj as cGUIPanel);
				return;
			}
			if (id == "Btn")
			{
				this.m_Btn[obj.m_iTag] = (obj as cGUIButton);
				// All four buttons share OnBtnClick, which dispatches on the tag.
				this.m_Btn[obj.m_iTag].m_OnMouseClick = this.OnBtnClick;
				return;
			}
			if (id == "Box")
			{
				this.m_Box = (obj as cGUIPanel);
				// The box is positioned over stage icons elsewhere; it is set to ignore the mouse.
				this.m_Box.SetIgnoreMouse(true);
				return;
			}
			if (id == "StageIconSetBase")
			{
				this.m_StageIconSetBase = (obj as cGUIPanel);
				return;
			}
			if (id == "InfoLayout")
			{
				this.m_InfoLayout = (obj as cGUILayout);
				return;
			}
			if (id == "RecordLayout")
			{
				this.m_RecordLayout = (obj as cGUILayout);
				return;
			}
			if (id == "SuccessPanel")
			{
				this.m_SuccessPanel = (obj as cGUIPanel);
				return;
			}
			if (id == "Title")
			{
				this.m_Title = (obj as cGUIPanel);
				return;
			}
			if (id == "PayLabel")
			{
				this.m_PayLabel = (obj as cGUILabel);
				return;
			}
			if (id == "FailReward")
			{
				this.m_FailReward = (obj as cGUIPanel);
				return;
			}
			if (id == "EnsureBtn")
			{
				this.m_EnsureBtn[obj.m_iTag] = (obj as cGUIButton);
				this.m_EnsureBtn[obj.m_iTag].m_OnMouseClick = this.OnEnsureClick;
				return;
			}
			if (id == "EnsurePanel")
			{
				this.m_EnsurePanel = (obj as cGUIPanel);
				return;
			}
			if (id == "PayIcon")
			{
				this.m_PayIcon = (obj as cGUIPanel);
				return;
			}
			if (id == "PayBase")
			{
				this.m_PayBase = (obj as cGUIPanel);
				return;
			}
			if (id == "EnsureLabel")
			{
				this.m_EnsureLabel = (obj as cGUILabel);
				return;
			}
			if (id == "InfoPanel")
			{
				this.m_InfoPanel = (obj as cGUIPanel);
				return;
			}
			if (id == "SuccessLayout")
			{
				this.m_SuccessLayout = (obj as cGUILayout);
			}
		}
	}

	public virtual void OnEnsureClick(cGUIBase obj)
	{
	}

	/// <summary>
	/// Reads cost type and amount from row 17001001 + i_stage, for example "17001003" for stage 2,
	/// and shows what the player holds against the amount. Type 0 hides the panel, 1 shows gold, 2
	/// shows hunt times, 3 shows hunt times when the player has at least the positive amount and
	/// gold otherwise; any other type leaves the panel as it was.
	/// </summary>
	public virtual void ShowPayPanel(int i_stage)
	{
		int costType = main.g_StringTable.GetInt((17001001 + i_stage).ToString(), "cost");
		int costValue = main.g_StringTable.GetInt((17001001 + i_stage).ToString(), "cost_value");
		if (costType != 0)
		{
			if (costType != 1)
			{
				if (costType == 2)
				{
					this.m_PayIcon.SetIcon("Assets/Resources/Interface/Texture/In_icon067");
					this.m_PayLabel.SetCaption(main.g_PlayerProp.iHuntTimes.ToString() + "/" + costValue.ToString());
					this.m_PayBase.Show();
				}
				else if (costType == 3)
				{
					if (costValue > 0 && main.g_PlayerProp.iHuntTimes >= costValue)
					{
						this.m_PayIcon.SetIcon("Assets/Resources/Interface/Texture/In_icon067");
						this.m_PayLabel.SetCaption(main.g_PlayerProp.iHuntTimes.ToString() + "/" + costValue.ToString());
					}
					else
					{
						this.m_PayIcon.SetIcon("Assets/Resources/Interface/Texture/In_icon001");
						this.m_PayLabel.SetCaption(main.g_PlayerProp.iResGold.ToString() + "/" + costValue.ToString());
					}
					this.m_PayBase.Show();
				}
			}
			else
			{
				this.m_PayIcon.SetIcon("Assets/Resources/Interface/Texture/In_icon001");
				this.m_PayLabel.SetCaption(main.g_PlayerProp.iResGold.ToString() + "/" + costValue.ToString());
				this.m_PayBase.Show();
			}
		}
		else
		{
			this.m_PayBase.Hide();
		}
	}

	/// <summary>
	/// Restores the form from server data: item 0 is the one-based stage (0 when none is running)
	/// and item 1 the one-based slot. Example: items 3 and 5 give m_NowStage 2 and seed 4, the box
	/// lands on stage 2, slot 4, and the pay panel shows stage 3's cost.
	/// </summary>
	public virtual void GetDataFromServer(MudDataMixedArray arr)
	{
		int stage = arr.GetItem_INT(0);
		int slot = arr.GetItem_INT(1) - 1;
		this.m_Box.m_v2Scale = Vector2.one;
		// Stage 0 ignores the slot and offers only the start button (tag 3) at stage 0's price.
		if (stage == 0)
		{
			this.m_NowStage = stage;
			slot = 0;
			this.m_StageAnimateIcon[this.m_NowStage].Show();
			this.m_Btn[3].Show();
			this.ShowPayPanel(this.m_NowStage);
		}
		else
		{
			this.m_NowStage = stage - 1;
			this.seed = slot;
			this.m_NowStuffStage = this.m_NowStage;
			this.m_StageAnimateIcon[this.m_NowStuffStage].Show();
			// At the last stage only button 2 is offered; earlier stages also offer button 1.
			if (this.m_NowStage == 6)
			{
				this.m_Btn[2].Show();
				this.m_Btn[1].Hide();
			}
			else
			{
				this.m_Btn[2].Show();
				this.m_Btn[1].Show();
				this.m_SuccessPanel.Show();
				if (main.g_StringTable.GetInt((17001002 + this.m_NowStage).ToString(), "cost") > 0)
				{
					this.m_PayLabel.SetCaption(main.g_PlayerProp.iResGold.ToString() + "/" + main.g_StringTable.GetInt((17001002 + this.m_NowStage).ToString(), "cost_value"));
					this.m_PayIcon.SetIcon("Assets/Resources/Interface/Texture/In_icon001");
				}
			}
			// Reads the same row as the lookup above and sets icon and label by cost type.
			this.ShowPayPanel(this.m_NowStage + 1);
		}
		// Icon rects are relative to their row and rows to m_StageIconSetBase, so the offsets add;
		// y also includes the set base's own offset.
		this.m_Box.m_Rect.x = (this.m_Stage[this.m_NowStage] as cGUIPanel).m_Rect.x + ((this.m_StageIcon[this.m_NowStage] as UnityScript.Lang.Array)[slot] as cGUIPanel).m_Rect.x;
		this.m_Box.m_Rect.y = (this.m_Stage[this.m_NowStage] as cGUIPanel).m_Rect.y + this.m_StageIconSetBase.m_Rect.y + ((this.m_StageIcon[this.m_NowStage] as UnityScript.Lang.Array)[slot] as cGUIPanel).m_Rect.y;
		this.m_Box.Show();
	}

	/// <summary>
	/// Fills &lt;ITEM&gt; and &lt;NUM&gt; in ss from reward column seedwhich+1 of row 17001001 +
	/// stage. When cft is 1 the value is multiplied by the player level: value 5 at level 12 gives
	/// 60. Type 1 names the reward with message UIHuntReward_050, type 2 with an equipment name and
	/// a blank count when the amount is 1, type 3 with an item name; other types replace both tags
	/// with empty text.
	/// </summary>
	public virtual string ParseString(string ss, int stage, int seedwhich)
	{
		UnityEngine.Debug.Log("seedwhich :" + seedwhich.ToString());
		int rowId = 17001000 + stage + 1;
		int rewardType = main.g_StringTable.GetInt(rowId.ToString(), "type_" + (seedwhich + 1).ToString());
		int itemId = main.g_StringTable.GetInt(rowId.ToString(), "id_" + (seedwhich + 1).ToString());
		int value = main.g_StringTable.GetInt(rowId.ToString(), "value_" + (seedwhich + 1).ToString());
		int coefficient = main.g_StringTable.GetInt(rowId.ToString(), "cft_" + (seedwhich + 1).ToString());
		int amount = (coefficient != 1) ? value : (value * main.g_PlayerProp.iLevel);
		string itemName = string.Empty;
		string countText = string.Empty;
		if (rewardType != 1)
		{
			if (rewardType != 2)
			{
				if (rewardType == 3)
				{
					itemName = main.g_StringTable.GetString(itemId.ToString(), "v_item_name");
					countText = amount.ToString();
				}
			}
			else
			{
				itemName = main.g_StringTable.GetString(itemId.ToString(), "equip_name");
				if (amount != 1)
				{
					countText = amount.ToString();
				}
			}
		}
		else
		{
			itemName = main.g_StringTable.GetMessage("UIHuntReward_050");
			countText = amount.ToString();
		}
		ss = ss.Replace("<ITEM>", itemName);
		ss = ss.Replace("<NUM>", countText);
		return ss;
	}

	/// <summary>
	/// Handles an attempt's result: items are one-based stage and slot plus a flag where nonzero
	/// marks failure. Stage and slot both 0 with flag 0 (-1 and -1 after the decrement) reset the
	/// form to stage 0; otherwise seed and m_NowStage take the new values and the animation chain
	/// starts.
	/// </summary>
	public virtual void UpdateFormServer(MudDataMixedArray arr)
	{
		int stage = arr.GetItem_INT(0) - 1;
		int slot = arr.GetItem_INT(1) - 1;
		int result = arr.GetItem_INT(2);
		UnityEngine.Debug.Log("([1~7],[1~7],[0~1]): " + (stage + 1).ToString() + (slot + 1).ToString() + result.ToString());
		((this.m_StageIcon[this.m_NowStage] as UnityScript.Lang.Array)[this.seed] as cGUIPanel).m_v2Scale = Vector2.one;
		// With the line above, removes the marquee's enlargement from the box and from the slot
		// last lit, using the old m_NowStage and seed.
		this.m_Box.m_v2Scale = Vector2.one;
		if (result != 0)
		{
			this.b_IsSuccess = false;
			this.seed = slot;
			this.m_NowStage = stage;
			// Stage 0 has no earlier row to arc from, so the marquee starts at once; later stages
			// first arc the icon across the previous stage's panel, which then starts the marquee.
			if (this.m_NowStage == 0)
			{
				this.m_NowStuffStage = this.m_NowStage;
				this.m_StageAnimateIcon[this.m_NowStuffStage].Show();
				this.b_AnimateMarquee = true;
			}
			else
			{
				this.m_NowStuffStage = this.m_NowStage - 1;
				this.m_StageAnimateIcon[this.m_NowStuffStage].Show();
				this.b_AnimateStuff = true;
			}
		}
		else if (stage == -1 && slot == -1)
		{
			// Uses the old stage: a moving icon still visible above stage 0 goes back to rest and
			// is hidden before the reset.
			if (this.m_NowStage > 0 && this.m_NowStuffStage >= 0 && this.m_StageAnimateIcon[this.m_NowStuffStage].IsVisible())
			{
				this.m_StageAnimateIcon[this.m_NowStuffStage].m_Rect = this.m_StageAnimateIcon[this.m_StageAnimateIcon.Length - 1].m_Rect;
				this.m_StageAnimateIcon[this.m_NowStuffStage].Hide();
			}
			this.m_NowStage = 0;
			this.m_NowStuffStage = 0;
			this.m_StageAnimateIcon[this.m_NowStage].Show();
			this.m_Box.m_Rect.x = (this.m_Stage[this.m_NowStage] as cGUIPanel).m_Rect.x + ((this.m_StageIcon[this.m_NowStage] as UnityScript.Lang.Array)[0] as cGUIPanel).m_Rect.x;
			this.m_Box.m_Rect.y = (this.m_Stage[this.m_NowStage] as cGUIPanel).m_Rect.y + this.m_StageIconSetBase.m_Rect.y + ((this.m_StageIcon[this.m_NowStage] as UnityScript.Lang.Array)[0] as cGUIPanel).m_Rect.y;
			this.m_StageAnimateIcon[this.m_NowStuffStage].Hide();
			this.m_StageAnimateIcon[0].Show();
			this.m_Btn[3].Show();
			this.ShowPayPanel(this.m_NowStage);
		}
		else
		{
			this.b_IsSuccess = true;
			this.seed = slot;
			this.m_NowStage = stage;
			if (this.m_NowStage == 0)
			{
				this.m_NowStuffStage = this.m_NowStage;
				this.m_StageAnimateIcon[this.m_NowStuffStage].Show();
				this.b_AnimateMarquee = true;
			}
			else
			{
				this.m_NowStuffStage = this.m_NowStage - 1;
				this.m_StageAnimateIcon[this.m_NowStuffStage].Show();
				this.b_AnimateStuff = true;
			}
		}
	}

	/// <summary>
	/// Confirm callback and direct path for a paid attempt; acts only on index 0, hiding the cost
	/// and buttons 1 to 3 before sending "hunt 4".
	/// </summary>
	public virtual void OnSureAdvancedGoldSpend(int index)
	{
		if (index == 0)
		{
			this.m_PayBase.Hide();
			this.m_Btn[1].Hide();
			this.m_Btn[2].Hide();
			this.m_Btn[3].Hide();
			TcpSocket.MudServerMgr.SInput.SendData("hunt 4");
		}
	}

	/// <summary>
	/// On index 0 calls CashFlowControl and closes this form.
	/// </summary>
	public virtual void OnSureNoGold(int index)
	{
		if (index == 0)
		{
			main.g_PlayerProp.CashFlowControl();
			this.Hide();
		}
	}

	/// <summary>
	/// Tag 0 closes and tag 2 stops; tag 1 prices from row 17001002 + m_NowStage, tag 3 from
	/// 17001001 + m_NowStage, and other tags do nothing.
	/// </summary>
	public virtual void OnBtnClick(cGUIBase obj)
	{
		bool fl = true;
		cFormAskSpend askSpend = main.g_DesktopGame.GetForm(typeof(cFormAskSpend)) as cFormAskSpend;
		string str = null;
		int costType = main.g_StringTable.GetInt((17001001 + this.m_NowStage).ToString(), "cost");
		int costValue = main.g_StringTable.GetInt((17001001 + this.m_NowStage).ToString(), "cost_value");
		int tag = obj.m_iTag;
		if (tag == 0)
		{
			this.Hide();
			return;
		}
		if (tag == 2)
		{
			this.m_Btn[1].Hide();
			this.m_Btn[2].Hide();
			this.m_Btn[3].Hide();
			this.m_PayBase.Hide();
			TcpSocket.MudServerMgr.SInput.SendData("hunt 6");
			return;
		}
		if (tag == 1)
		{
			costType = main.g_StringTable.GetInt((17001002 + this.m_NowStage).ToString(), "cost");
			costValue = main.g_StringTable.GetInt((17001002 + this.m_NowStage).ToString(), "cost_value");
		}
		else if (tag != 3)
		{
			return;
		}
		// Types 0 and 2 send without a local check; type 3 sends when hunt times suffice and
		// otherwise falls through to the gold check like type 1; other types send nothing.
		if (costType == 0 || costType == 2)
		{
			this.OnSureAdvancedGoldSpend(0);
			return;
		}
		if (costType == 3)
		{
			if (main.g_PlayerProp.iHuntTimes >= costValue && costValue > 0)
			{
				this.OnSureAdvancedGoldSpend(0);
				return;
			}
		}
		else if (costType != 1)
		{
			return;
		}
		cFormMultiUse multiUse = main.g_DesktopGame.GetForm(typeof(cFormMultiUse)) as cFormMultiUse;
		// Gold short of the cost (say 500 against 300) opens the popup whose confirm goes to
		// OnSureNoGold.
		if (costValue > main.g_PlayerProp.iResGold)
		{
			if (multiUse != null)
			{
				multiUse.m_OnSelected = this.OnSureNoGold;
				multiUse.SetContent(main.g_StringTable.GetMessage("multiuse_0002"), main.g_StringTable.GetMessage("UIHuntReward_060"));
				multiUse.Popup();
			}
		}
		else if (multiUse != null)
		{
			// When spend flag 28 is true the attempt is sent without asking; otherwise the ask
			// form shows UIHuntReward_061 with the cost and check 28. Both paths need multiUse to
			// exist.
			if (main.g_PlayerProp.m_bSpendFlag[28] == fl)
			{
				this.OnSureAdvancedGoldSpend(0);
			}
			else if (askSpend != null)
			{
				str = main.g_StringTable.GetMessage("UIHuntReward_061");
				str = str.Replace("<NUM>", costValue.ToString());
				askSpend.SetSpendCheck(28);
				askSpend.SetContent(str);
				askSpend.m_OnSelected = this.OnSureAdvancedGoldSpend;
				askSpend.Popup();
			}
		}
	}

	/// <summary>
	/// Ends the failure chain after the icon's fade. The pay panel reads the failed stage's row
	/// before m_NowStage is lowered, and button 1's lookup of 17001002 + m_NowStage then reads that
	/// same row: a failure at stage 3 shows row 17001004, m_NowStage becomes 2, and 17001002 + 2 is
	/// 17001004 again. At stage 0 only the start button returns.
	/// </summary>
	public virtual void OnfadeEnd()
	{
		UnityEngine.Debug.Log("fade end");
		this.ShowPayPanel(this.m_NowStage);
		if (this.m_NowStage == 0)
		{
			this.m_Btn[3].Show();
		}
		else
		{
			this.m_NowStage--;
			this.m_Btn[1].Show();
			this.m_Btn[2].Show();
		}
	}

	public override void OnReady()
	{
		this.m_Title.SetCaption(main.g_StringTable.GetMessage("UIHuntReward_004"));
		this.m_RecordLayout.ScrollToBottom();
		this.m_RecordLayout.ClearAll();
		// Seven empty icon lists; InitialStage indexes into them, so this must run before OnShow.
		this.m_StageIcon.length = 7;
		for (int i = 0; i < this.m_StageIcon.length; i++)
		{
			UnityScript.Lang.Array icons = new UnityScript.Lang.Array();
			this.m_StageIcon[i] = icons;
		}
		// Makes the parabola y = Slope * offset squared pass through the rest icon's vertical
		// centre at its horizontal offset from the last arc panel's centre. Example: offset 40 and
		// centre y 80 give Slope 80 / 1600 = 0.05.
		float iconCenterX = this.m_StageAnimateIcon[this.m_StageAnimateIcon.Length - 1].m_Rect.x + this.m_StageAnimateIcon[this.m_StageAnimateIcon.Length - 1].m_Rect.width / 2f;
		float offsetX = iconCenterX - this.m_StageAnimate[this.m_StageAnimate.Length - 1].m_Rect.width / 2f;
		this.Slope = (this.m_StageAnimateIcon[this.m_StageAnimateIcon.Length - 1].m_Rect.y + this.m_StageAnimateIcon[this.m_StageAnimateIcon.Length - 1].m_Rect.height / 2f) / (offsetX * offsetX);
		this.m_InfoLayout.ClearAll();
		this.m_InfoLayout.ParseMsg(main.g_StringTable.GetMessage("UIHuntReward_003"));
		this.m_SuccessPanel.SetIcon("Assets/Resources/Interface/Texture/Base_ small002");
		this.m_Btn[1].SetCaption(main.g_StringTable.GetMessage("UIHuntReward_000"));
		this.m_Btn[2].SetCaption(main.g_StringTable.GetMessage("UIHuntReward_001"));
		this.m_Btn[3].SetCaption(main.g_StringTable.GetMessage("UIHuntReward_002"));
		this.m_EnsureBtn[0].SetCaption(main.g_StringTable.GetMessage("UIHuntReward_020"));
		this.m_EnsureBtn[1].SetCaption(main.g_StringTable.GetMessage("UIHuntReward_021"));
		// One second split over 3 cycles gives one third of a second per cosine period.
		this.StuffMirrorTime = cFormHuntReward.m_fTimeAnimationStuffMirror / this.StuffMirrorCycle;
	}

	/// <summary>
	/// Rebuilds the rows and hides or resets every animated part; the server data that follows
	/// places the box and shows buttons.
	/// </summary>
	public override void OnShow()
	{
		this.InitialStage();
		this.StageAnimateDiff = this.m_StageAnimate[0].m_Rect.y - this.m_StageAnimate[1].m_Rect.y;
		for (int i = 0; i < this.m_StageAnimateIcon.Length; i++)
		{
			// Moves every moving icon to the rest rect and hides it; the last icon keeps its own
			// rect.
			this.m_StageAnimateIcon[i].m_Rect = this.m_StageAnimateIcon[this.m_StageAnimateIcon.Length - 1].m_Rect;
			this.m_StageAnimateIcon[i].Hide();
		}
		this.b_AnimateStuff = false;
		this.b_AnimateMarquee = false;
		this.b_failstay = false;
		this.b_StuffMirror = false;
		this.GridAccu = 0;
		this.m_fTimer = 0f;
		this.m_SuccessPanel.Hide();
		this.m_SuccessLayout.ClearAll();
		this.m_EnsurePanel.Hide();
		this.m_EnsureLabel.SetCaption(string.Empty);
		this.m_Btn[1].m_bEnabled = true;
		this.m_Btn[2].m_bEnabled = true;
		this.m_Btn[3].m_bEnabled = true;
		this.m_Btn[1].Hide();
		this.m_Btn[2].Hide();
		this.m_Btn[3].Hide();
		this.m_PayBase.Hide();
		this.m_Box.Hide();
		this.m_FailReward.Hide();
		this.m_InfoPanel.Hide();
	}

	/// <summary>
	/// Rebuilds the seven stage rows from the template t_Stage under m_StageIconSetBase, clearing
	/// old rows and icon lists first.
	/// </summary>
	public virtual void InitialStage()
	{
		this.m_StageIconSetBase.m_ChildList.Clear();
		if (this.m_StageIcon.Count != 0)
		{
			for (int i = 0; i < this.m_StageIcon.Count; i++)
			{
				(this.m_StageIcon[i] as UnityScript.Lang.Array).Clear();
			}
		}
		this.m_Stage.Clear();
		for (int j = 0; j < 7; j++)
		{
			cGUIPanel stagePanel = new cGUIPanel();
			stagePanel.m_GUIStyle = new GUIStyle();
			this.t_Stage.CopyTo(stagePanel);
			stagePanel.SetVisible(true);
			// Each row steps up by 10 scaled pixels plus the row height minus twice the first
			// child's y. Example: scale 1, height 60, first child y 5 gives a step of 60, so row 3
			// sits 180 above row 0.
			int posY = (int)(stagePanel.m_Rect.y - (10f * main.g_DesktopGame.GetScaleRate() + stagePanel.m_Rect.height - 2f * (this.t_Stage.m_ChildList[0] as cGUIPanel).m_Rect.y) * j);
			stagePanel.m_Rect.y = (float)posY;
			this.m_StageIconSetBase.m_ChildList.Add(stagePanel);
			this.m_Stage.Add(stagePanel);
			(this.m_Stage[j] as cGUIPanel).m_iTag = j;
			int count = stagePanel.m_ChildList.Count;
			// k indexes both the row's children and that row's icon list, so the lookups below
			// expect StageIcon children to come first in the template.
			for (int k = 0; k < count; k++)
			{
				string id = (stagePanel.m_ChildList[k] as cGUIBase).m_ID;
				if (id == "StageIcon")
				{
					(this.m_StageIcon[j] as UnityScript.Lang.Array).Add(stagePanel.m_ChildList[k] as cGUIPanel);
					// Slots within the limit get an icon from column icon_(k+1) and tag j*100+k
					// (stage 3, slot 5 gives 305), decoded in OnStageIconClick; the rest ignore
					// the mouse.
					if (k < this.m_StageLimit[j])
					{
						string iconName = main.g_StringTable.GetString("1700100" + (j + 1).ToString(), "icon_" + (k + 1).ToString());
						((this.m_StageIcon[j] as UnityScript.Lang.Array)[k] as cGUIPanel).SetIcon("Assets/Resources/Interface/Texture/" + iconName + ".tga");
						((this.m_StageIcon[j] as UnityScript.Lang.Array)[k] as cGUIPanel).m_iTag = j * 100 + k;
						((this.m_StageIcon[j] as UnityScript.Lang.Array)[k] as cGUIPanel).m_OnMouseClick = this.OnStageIconClick;
						((this.m_StageIcon[j] as UnityScript.Lang.Array)[k] as cGUIPanel).m_v2Scale = Vector2.one;
					}
					else
					{
						((this.m_StageIcon[j] as UnityScript.Lang.Array)[k] as cGUIPanel).SetIgnoreMouse(true);
					}
				}
			}
		}
	}

	/// <summary>
	/// Shows one info panel at a time; clicks while it is up are ignored until OnUpdate hides it.
	/// The tag yields stage and slot for ParseString.
	/// </summary>
	public virtual void OnStageIconClick(cGUIBase obj)
	{
		if (this.m_InfoPanel.IsVisible())
		{
			return;
		}
		int stage = obj.m_iTag / 100;
		int slot = obj.m_iTag % 100;
		string text = main.g_StringTable.GetMessage("UIHuntReward_040");
		text = this.ParseString(text, stage, slot);
		this.m_InfoPanel.SetCaption(text);
		Vector2 lastMousePos = cGUIDesktop.g_LastMousePos;
		// Places the panel 20 px right of and below the cursor, flipping to the other side past
		// 80% of the screen: width 1000 and cursor x 850 give offset -(panel width + 20). ClipRect
		// converts to local coordinates.
		int offsetX = (int)((lastMousePos.x > main.g_DesktopGame.m_ScreenWidth * 0.8f) ? (-(this.m_InfoPanel.m_Rect.width + 20f)) : 20f);
		int offsetY = (int)((lastMousePos.y > main.g_DesktopGame.m_ScreenHeight * 0.8f) ? (-(this.m_InfoPanel.m_Rect.height + 20f)) : 20f);
		this.m_InfoPanel.m_Rect.x = lastMousePos.x + (float)offsetX - cGUIDesktop.ClipRect.x;
		this.m_InfoPanel.m_Rect.y = lastMousePos.y + (float)offsetY - cGUIDesktop.ClipRect.y;
		this.m_InfoPanel.Show();
	}

	/// <summary>
	/// Steps a highlight around the stage's usable slots for m_fTimeAnimationStageOne seconds.
	/// Total steps are (grid / limit + 1) * limit + seedin with integer division: stage 0 (limit 9)
	/// and seed 4 give (2 + 1) * 9 + 4 = 31, whole laps and then the remainder.
	/// </summary>
	public virtual void AnimateStage_Marquee(int seedin)
	{
		if (this.m_fTimer < cFormHuntReward.m_fTimeAnimationStageOne)
		{
			if (!this.m_Box.IsVisible())
			{
				this.m_Box.Show();
			}
			this.m_fTimer += Time.deltaTime / Time.timeScale;
			float totalGrids = (float)(this.grid / this.m_StageLimit[this.m_NowStage] + 1) * (float)this.m_StageLimit[this.m_NowStage] + (float)seedin;
			if ((float)this.GridAccu >= totalGrids)
			{
				this.GridAccu = (int)totalGrids;
			}
			float progress = (float)this.GridAccu / totalGrids;
			// Log easing maps step fraction to time fraction, 0 to 0 and 1 to 1; with base 0.08,
			// fraction 0.5 maps to about 0.24, so half the steps fire in the first 0.73 s and
			// later ones slow down.
			float logProgress = Mathf.Log(progress * (this.logbase - 1f) + 1f, this.logbase);
			float stepTime = cFormHuntReward.m_fTimeAnimationStageOne * logProgress;
			if (this.m_fTimer > stepTime)
			{
				// Each step restores the previous slot, wrapping from 0 to the last usable slot,
				// then enlarges the box and the current icon.
				int index = this.GridAccu % this.m_StageLimit[this.m_NowStage];
				((this.m_StageIcon[this.m_NowStage] as UnityScript.Lang.Array)[(index + this.m_StageLimit[this.m_NowStage] - 1) % this.m_StageLimit[this.m_NowStage]] as cGUIPanel).m_v2Scale = Vector2.one;
				this.m_Box.m_Rect.x = (this.m_Stage[this.m_NowStage] as cGUIPanel).m_Rect.x + ((this.m_StageIcon[this.m_NowStage] as UnityScript.Lang.Array)[index] as cGUIPanel).m_Rect.x;
				this.m_Box.m_Rect.y = (this.m_Stage[this.m_NowStage] as cGUIPanel).m_Rect.y + this.m_StageIconSetBase.m_Rect.y + ((this.m_StageIcon[this.m_NowStage] as UnityScript.Lang.Array)[index] as cGUIPanel).m_Rect.y;
				this.m_Box.m_v2Scale = new Vector2(this.MarqueeScale, this.MarqueeScale);
				((this.m_StageIcon[this.m_NowStage] as UnityScript.Lang.Array)[index] as cGUIPanel).m_v2Scale = new Vector2(this.MarqueeScale, this.MarqueeScale);
				this.GridAccu++;
				main.g_SoundManger.Play3DEffectSound("90903006", null, true);
			}
		}
		else
		{
			// At the end, picks UIHuntReward_010 for failure, 011 for success, 012 for success at
			// the last stage, fills the one-based level and, on success only, the reward, then
			// fades the panel into OnSuccessPanelFadeEnd.
			this.m_fTimer = 0f;
			this.timePeriod = 0f;
			this.GridAccu = 0;
			this.b_AnimateMarquee = false;
			string text = (!this.b_IsSuccess) ? "UIHuntReward_010" : "UIHuntReward_011";
			if (this.b_IsSuccess && this.m_NowStage == 6)
			{
				text = "UIHuntReward_012";
			}
			string message = main.g_StringTable.GetMessage(text);
			message = message.Replace("<LEVEL>", (this.m_NowStage + 1).ToString());
			if (this.b_IsSuccess)
			{
				message = this.ParseString(message, this.m_NowStage, this.seed);
			}
			this.m_SuccessLayout.ClearAll();
			this.m_SuccessLayout.ParseMsg(message);
			if (!this.b_IsSuccess)
			{
				main.g_SoundManger.Play3DEffectSound("90903028", null, true);
			}
			else
			{
				main.g_SoundManger.Play3DEffectSound("90901006", null, true);
			}
			this.m_SuccessPanel.FadeInAndFadeOut(cFormHuntReward.m_fTimeAnimationSuccess, 0f, 0f, this.OnSuccessPanelFadeEnd);
		}
	}

	/// <summary>
	/// Success at the last stage sends "hunt 5" then "hunt 6" with no buttons; earlier success
	/// sends "hunt 5" and offers the buttons with the next stage's cost. Failure shows
	/// UIHuntReward_030 with the slot's raw value column, not level-multiplied as in ParseString,
	/// and the fade then starts the pause phase.
	/// </summary>
	public virtual void OnSuccessPanelFadeEnd()
	{
		string text = null;
		if (this.b_IsSuccess)
		{
			if (this.m_NowStage == 6)
			{
				this.m_Btn[1].Hide();
				this.m_Btn[2].Hide();
				TcpSocket.MudServerMgr.SInput.SendData("hunt 5");
				TcpSocket.MudServerMgr.SInput.SendData("hunt 6");
			}
			else
			{
				this.m_Btn[1].Show();
				this.m_Btn[2].Show();
				TcpSocket.MudServerMgr.SInput.SendData("hunt 5");
				this.ShowPayPanel(this.m_NowStage + 1);
			}
		}
		else
		{
			text = main.g_StringTable.GetMessage("UIHuntReward_030");
			text = text.Replace("<NUM>", main.g_StringTable.GetString((17001001 + this.m_NowStage).ToString(), "value_" + (this.seed + 1).ToString()));
			this.m_FailReward.SetCaption(text);
			this.m_FailReward.FadeInAndFadeOut(1f, 0f, 0f, this.OnFailRewardFadeEnd);
		}
	}

	public virtual void OnFailRewardFadeEnd()
	{
		this.b_failstay = true;
	}

	/// <summary>
	/// Moves the stage's icon right to left across its arc panel over m_fTimeAnimationStageTwo
	/// seconds, hiding the previous stage's icon at rest, then hands over to the marquee.
	/// </summary>
	public virtual void AnimateStage_Stuff()
	{
		if (this.m_fTimer < cFormHuntReward.m_fTimeAnimationStageTwo)
		{
			if (this.m_fTimer <= 0f)
			{
				main.g_SoundManger.Play3DEffectSound("90901004", null, true);
			}
			// Progress is taken before the clock advances, so the first frame draws at the start
			// x.
			float progress = this.m_fTimer / cFormHuntReward.m_fTimeAnimationStageTwo;
			this.m_fTimer += Time.deltaTime / Time.timeScale;
			if (this.m_NowStuffStage < 0)
			{
				UnityEngine.Debug.Log("error. NowStuffStage is negative");
			}
			else
			{
				if (this.m_NowStuffStage > 0 && this.m_StageAnimateIcon[this.m_NowStuffStage - 1].IsVisible())
				{
					this.m_StageAnimateIcon[this.m_NowStuffStage - 1].m_Rect = this.m_StageAnimateIcon[this.m_StageAnimateIcon.Length - 1].m_Rect;
					this.m_StageAnimateIcon[this.m_NowStuffStage - 1].Hide();
				}
				if (!this.m_StageAnimateIcon[this.m_NowStuffStage].IsVisible())
				{
					this.m_StageAnimateIcon[this.m_NowStuffStage].Show();
				}
				int travel = (int)(this.m_StageAnimate[this.m_NowStuffStage].m_Rect.width - this.m_StageAnimateIcon[this.m_NowStuffStage].m_Rect.width);
				// x falls linearly from panel width minus icon width to 0, and y = Slope * (centre
				// offset) squared, so the icon is highest at the panel's centre. Example: panel
				// 300, icon 60, progress 0.5 gives x 120, centre 150, offset 0, y 0.
				float posX = this.m_StageAnimate[this.m_NowStuffStage].m_Rect.width - this.m_StageAnimateIcon[this.m_NowStuffStage].m_Rect.width - (float)travel * progress;
				float centerX = posX + this.m_StageAnimateIcon[this.m_NowStuffStage].m_Rect.width / 2f;
				float offsetX = centerX - this.m_StageAnimate[this.m_NowStuffStage].m_Rect.width / 2f;
				float posY = offsetX * offsetX * this.Slope;
				// Only on the left half, y is held at the floor so the icon's bottom stays at
				// panel height minus StageAnimateDiff.
				if (posY + this.m_StageAnimateIcon[this.m_NowStuffStage].m_Rect.height > this.m_StageAnimate[this.m_NowStuffStage].m_Rect.height - this.StageAnimateDiff && posX + this.m_StageAnimateIcon[this.m_NowStuffStage].m_Rect.width / 2f < this.m_StageAnimate[this.m_NowStuffStage].m_Rect.width / 2f)
				{
					this.m_StageAnimateIcon[this.m_NowStuffStage].m_Rect.x = posX;
					this.m_StageAnimateIcon[this.m_NowStuffStage].m_Rect.y = this.m_StageAnimate[this.m_NowStuffStage].m_Rect.height - this.StageAnimateDiff - this.m_StageAnimateIcon[this.m_NowStuffStage].m_Rect.height;
				}
				else
				{
					this.m_StageAnimateIcon[this.m_NowStuffStage].m_Rect.x = posX;
					this.m_StageAnimateIcon[this.m_NowStuffStage].m_Rect.y = posY;
				}
			}
		}
		else
		{
			this.m_fTimer = 0f;
			this.b_AnimateStuff = false;
			this.b_AnimateMarquee = true;
		}
	}

	/// <summary>
	/// Holds the failure text for m_fTimeAnimationSuccessStay seconds, then clears both panels and
	/// starts the mirror phase.
	/// </summary>
	public virtual void AnimateSuccessStay()
	{
		if (this.m_fTimer < cFormHuntReward.m_fTimeAnimationSuccessStay)
		{
			this.m_fTimer += Time.deltaTime / Time.timeScale;
		}
		else
		{
			this.m_fTimer = 0f;
			this.m_SuccessPanel.Hide();
			this.m_SuccessLayout.ClearAll();
			this.m_FailReward.SetCaption(string.Empty);
			this.m_FailReward.Hide();
			this.b_failstay = false;
			this.b_StuffMirror = true;
		}
	}

	/// <summary>
	/// Nothing advances while hidden. Each frame runs at most one of arc and marquee, arc first,
	/// and at most one of pause and mirror; each phase resets m_fTimer on ending.
	/// </summary>
	public override void OnUpdate()
	{
		base.OnUpdate();
		if (!this.IsVisible())
		{
			return;
		}
		if (this.b_AnimateStuff)
		{
			this.AnimateStage_Stuff();
		}
		else if (this.b_AnimateMarquee)
		{
			this.AnimateStage_Marquee(this.seed);
		}
		if (this.b_failstay)
		{
			this.AnimateSuccessStay();
		}
		else if (this.b_StuffMirror)
		{
			this.AnimateStuffMirror();
		}
		if (this.m_InfoPanel.IsVisible())
		{
			this.m_fInfoPanelTimer += Time.deltaTime / Time.timeScale;
			if (this.m_fInfoPanelTimer >= cFormHuntReward.s_fInfoPanelTimer)
			{
				this.m_fInfoPanelTimer = 0f;
				this.m_InfoPanel.Hide();
			}
		}
	}

	/// <summary>
	/// Scales the icon horizontally by cos(2 pi t / StuffMirrorTime), swinging from 1 to -1 and
	/// back three times in a second; then plays a sound, returns the icon to rest at normal scale
	/// and fades it into OnfadeEnd.
	/// </summary>
	public virtual void AnimateStuffMirror()
	{
		if (this.m_fTimer < cFormHuntReward.m_fTimeAnimationStuffMirror)
		{
			this.m_fTimer += Time.deltaTime / Time.timeScale;
			float phase = this.m_fTimer * 2f * 3.1415927f / this.StuffMirrorTime;
			phase = Mathf.Cos(phase);
			this.m_StageAnimateIcon[this.m_NowStuffStage].m_v2Scale = new Vector2(phase, 1f);
		}
		else
		{
			main.g_SoundManger.Play3DEffectSound("90903022", null, true);
			this.m_fTimer = 0f;
			this.b_StuffMirror = false;
			this.m_StageAnimateIcon[this.m_NowStuffStage].Hide();
			this.m_StageAnimateIcon[this.m_NowStuffStage].m_Rect = this.m_StageAnimateIcon[this.m_StageAnimateIcon.Length - 1].m_Rect;
			this.m_StageAnimateIcon[this.m_NowStuffStage].m_v2Scale = Vector2.one;
			this.m_StageAnimateIcon[this.m_NowStuffStage].FadeInAndFadeOut(0.5f, 0f, 0f, this.OnfadeEnd);
		}
	}

	/// <summary>
	/// Stops sounds when the form closes.
	/// </summary>
	public override void OnHide()
	{
		main.g_SoundManger.ClearSound();
	}
}
