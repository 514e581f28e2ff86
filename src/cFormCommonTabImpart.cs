/*
 * Drives a two-slot screen where a hero is chosen for each side, the chosen stunt of the slot-1
 * hero is described against the slot-0 hero under a selectable mode, and a confirmation sends the
 * request to the server. OnNewComponent binds the child controls and their click handlers, and
 * OnReady and OnShow then fill captions and reset the view. Selecting heroes goes through
 * OnHeroCardClick to the stunt operation form, which returns through SetHeroCard. Confirming runs
 * OnBtnClick, the popup, and then EnsureImpart, which starts a staged animation that OnUpdate
 * advances every frame. GetSuccessSP stores the result in m_iFlagSuccess, and stages 4 to 7 read
 * it to show the outcome and restore a failed slot.
 */
using System;
using System.Globalization;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class cFormCommonTabImpart : cFormCommonTab
{
	/// <summary>
	/// Every per-side array holds two entries indexed by the control's m_iTag, so index 0 is the
	/// left slot and index 1 is the right slot.
	/// </summary>
	public cGUILabel[] m_ImpartTitle;

	public cGUIHeroCard[] m_ImpartHeroCard;

	public cGUILabel[] m_ImpartSPTitle;

	public cGUILabel[] m_ImpartSPLabel;

	public cGUIProgressBar[] m_ImpartExp;

	public cGUILabel[] m_ImpartExpLabel;

	public cGUILabel[] m_ImpartTip;

	public cGUIPanel[] m_ImpartExpBox;

	public cGUILayout m_Layout;

	public cGUILabel m_Orientation;

	public cGUILabel m_CheckBoxLayout;

	public cGUIPanel m_CrystalPanel;

	public cGUILabel m_CrystalTitle;

	public cGUILabel m_CrystalSpend;

	public cGUIButton m_Btn;

	public cGUILabel m_OrientationLabel;

	public cGUIPanel m_CrystalIcon;

	public cGUIPanel m_ChoosePanel;

	/// <summary>
	/// Current hero in each slot, or null when the slot is empty. A valid pairing needs both
	/// entries set with different m_iID values.
	/// </summary>
	public cHero[] m_Hero;

	/// <summary>
	/// Holds the slot-1 stunt id captured when the request is sent.
	/// </summary>
	public int m_StuntReg;

	/// <summary>
	/// Animation state: 0 is idle, 1 to 6 are the visual stages, and 7 means finished and waiting
	/// for judgeFail.
	/// </summary>
	public int m_ShowAnimationStage;

	/// <summary>
	/// True while the flying-card animation runs. It runs in parallel with the numbered stages.
	/// </summary>
	public bool m_OriginalAnomation;

	public float m_fOriginalTimer;

	public float m_fTOriginalTimeAnimation;

	public float m_fTimeAnimation;

	public float m_ShowAnimationStageOneTime;

	public float m_ShowAnimationStageTwoTime;

	public float m_ShowAnimationStageThreeTime;

	public float m_ShowAnimationStageFourTime;

	public float m_ShowAnimationStageFiveTime;

	public float m_ShowAnimationStageSixTime;

	public float m_fTimer;

	public cGUIHeroCard m_AnimationHeroCard;

	/// <summary>
	/// Outcome set by GetSuccessSP: 0 means none, 1 means success and 2 means failure.
	/// </summary>
	public int m_iFlagSuccess;

	public cGUIPanel[] m_SuccessPanel;

	public cGUIButton[] m_Direction;

	/// <summary>
	/// Selected mode, used as an index into m_sRatio and into string-table keys.
	/// </summary>
	public int m_iMode;

	/// <summary>
	/// Id of the slot-1 hero from a failed attempt, kept so judgeFail can put it back.
	/// </summary>
	public int m_FailReg;

	/// <summary>
	/// Per-mode multiplier text, parsed in ShowOrientationLabel and substituted for &lt;RATIO&gt;.
	/// Mode 3 is overridden to 100% there anyway.
	/// </summary>
	public string[] m_sRatio;

	public cGUIPanel[] m_AnimationRange;

	public cFormCommonTabImpart()
	{
		// Each array has size 2 because every m_iTag used for these controls must be 0 or 1.
		this.m_ImpartTitle = new cGUILabel[2];
		this.m_ImpartHeroCard = new cGUIHeroCard[2];
		this.m_ImpartSPTitle = new cGUILabel[2];
		this.m_ImpartSPLabel = new cGUILabel[2];
		this.m_ImpartExp = new cGUIProgressBar[2];
		this.m_ImpartExpLabel = new cGUILabel[2];
		this.m_ImpartTip = new cGUILabel[2];
		this.m_ImpartExpBox = new cGUIPanel[2];
		this.m_Hero = new cHero[2];
		this.m_fTimeAnimation = 1f;
		// Durations in seconds: 0.8 for the card flight, 0.2 each for the four scale pulses, and
		// 0.8 for the final hold.
		this.m_ShowAnimationStageOneTime = 0.8f;
		this.m_ShowAnimationStageTwoTime = 0.2f;
		this.m_ShowAnimationStageThreeTime = 0.2f;
		this.m_ShowAnimationStageFourTime = 0.2f;
		this.m_ShowAnimationStageFiveTime = 0.2f;
		this.m_ShowAnimationStageSixTime = 0.8f;
		this.m_SuccessPanel = new cGUIPanel[2];
		this.m_Direction = new cGUIButton[2];
		this.m_sRatio = new string[] { "1", "1", "1.5", "1000" };
		this.m_AnimationRange = new cGUIPanel[2];
	}

	/// <summary>
	/// Routes each newly created child control by its m_ID string and stores it, wiring click
	/// handlers where needed. IDs that match no branch, or a null m_ID, are ignored.
	/// </summary>
	public override void OnNewComponent(cGUIBase obj)
	{
		string str = obj.m_ID;
		if (str != null)
		{
			if (str == "ImpartTitle")
			{
				this.m_ImpartTitle[obj.m_iTag] = obj as cGUILabel;
				return;
			}
			else if (str == "ImpartHeroCard")
			{
				// Both slot cards share OnHeroCardClick, and the handler tells them apart by
				// m_iTag.
				this.m_ImpartHeroCard[obj.m_iTag] = obj as cGUIHeroCard;
				this.m_ImpartHeroCard[obj.m_iTag].m_OnMouseClick = new cGUIEventHandler(this.OnHeroCardClick);
				return;
			}
			else if (str == "ImpartSPTitle")
			{
				this.m_ImpartSPTitle[obj.m_iTag] = obj as cGUILabel;
				return;
			}
			else if (str == "ImpartSPLabel")
			{
				this.m_ImpartSPLabel[obj.m_iTag] = obj as cGUILabel;
				return;
			}
			else if (str == "ImpartExp")
			{
				this.m_ImpartExp[obj.m_iTag] = obj as cGUIProgressBar;
				return;
			}
			else if (str == "ImpartExpLabel")
			{
				this.m_ImpartExpLabel[obj.m_iTag] = obj as cGUILabel;
				return;
			}
			else if (str == "Layout")
			{
				this.m_Layout = obj as cGUILayout;
				return;
			}
			else if (str == "Orientation")
			{
				this.m_Orientation = obj as cGUILabel;
				return;
			}
			else if (str == "OrientationLabel")
			{
				this.m_OrientationLabel = obj as cGUILabel;
				return;
			}
			else if (str == "CheckBoxLayout")
			{
				this.m_CheckBoxLayout = obj as cGUILabel;
				return;
			}
			else if (str == "CrystalPanel")
			{
				this.m_CrystalPanel = obj as cGUIPanel;
				return;
			}
			else if (str == "CrystalTitle")
			{
				this.m_CrystalTitle = obj as cGUILabel;
				return;
			}
			else if (str == "CrystalSpend")
			{
				this.m_CrystalSpend = obj as cGUILabel;
				return;
			}
			else if (str == "Btn")
			{
				this.m_Btn = obj as cGUIButton;
				this.m_Btn.m_OnMouseClick = new cGUIEventHandler(this.OnBtnClick);
				return;
			}
			else if (str == "CrystalIcon")
			{
				this.m_CrystalIcon = obj as cGUIPanel;
				return;
			}
			else if (str == "ImpartTip")
			{
				this.m_ImpartTip[obj.m_iTag] = obj as cGUILabel;
				// Tips and success panels ignore the mouse, so clicks pass through them to the
				// card beneath.
				this.m_ImpartTip[obj.m_iTag].SetIgnoreMouse(true);
				return;
			}
			else if (str == "ImpartExpBox")
			{
				this.m_ImpartExpBox[obj.m_iTag] = obj as cGUIPanel;
				return;
			}
			else if (str == "AnimationHeroCard")
			{
				this.m_AnimationHeroCard = obj as cGUIHeroCard;
				return;
			}
			else if (str == "SuccessPanel")
			{
				this.m_SuccessPanel[obj.m_iTag] = obj as cGUIPanel;
				this.m_SuccessPanel[obj.m_iTag].SetIgnoreMouse(true);
				return;
			}
			else if (str == "Direction")
			{
				this.m_Direction[obj.m_iTag] = obj as cGUIButton;
				this.m_Direction[obj.m_iTag].m_OnMouseClick = new cGUIEventHandler(this.OnDirectionClick);
				return;
			}
			else if (str == "AnimateRange")
			{
				this.m_AnimationRange[obj.m_iTag] = obj as cGUIPanel;
				return;
			}
			else if (str == "ChoosePanel")
			{
				this.m_ChoosePanel = obj as cGUIPanel;
				return;
			}
		}
		return;
	}

	/// <summary>
	/// Shows an estimated percentage computed from the slot-1 hero using integer math. Example:
	/// level 50, rebirth 0, stunt level 5 gives num2 50, num3 35000, num4 110*15=1650 and num5 21.
	/// In mode 2 this becomes 21*1.5=31.5, truncated to 31%. Mode 3 always shows 100%.
	/// </summary>
	public virtual void ShowOrientationLabel()
	{
		if (this.m_Hero[0] != null && (this.m_Hero[1] != null && this.m_Hero[0].m_iID != this.m_Hero[1].m_iID))
		{
			int num = 35;
			// Each rebirth counts as 75 levels, so level 10 with 2 rebirths gives an effective
			// 160.
			int num2 = this.m_Hero[1].m_iLevel + this.m_Hero[1].m_iReBirth * 75;
			int num3 = num2 * 20 * num;
			int num4 = (60 + num2) * (20 - this.m_Hero[1].m_iStuntLevel);
			// Integer division happens before the ratio is applied, so fractions are dropped
			// twice.
			int num5 = num3 / num4;
			float num6 = num5 * float.Parse(this.m_sRatio[this.m_iMode], CultureInfo.InvariantCulture);
			num5 = (int)num6;
			if (this.m_iMode == 3)
			{
				num5 = 100;
			}
			this.m_OrientationLabel.SetCaption(RuntimeServices.op_Addition(num5.ToString(), "%"));
		}
		else
		{
			this.m_OrientationLabel.SetCaption("0%");
		}
	}

	/// <summary>
	/// Builds the description from a mode-specific template. Mode 1, for example, reads
	/// "UIImpartInfo_001". If either slot is empty or both hold the same hero, a generic prompt is
	/// shown instead.
	/// </summary>
	public virtual void ShowLayout()
	{
		if (this.m_Hero[0] != null && (this.m_Hero[1] != null && this.m_Hero[0].m_iID != this.m_Hero[1].m_iID))
		{
			string message = main.g_StringTable.GetMessage(RuntimeServices.op_Addition("UIImpartInfo_00", this.m_iMode.ToString()));
			message = message.Replace("<HERO_0>", main.g_StringTable.GetString(this.m_Hero[0].m_iID.ToString(), "hero_name"));
			message = message.Replace("<HERO_1>", main.g_StringTable.GetString(this.m_Hero[1].m_iID.ToString(), "hero_name"));
			// The stunt name comes from the slot-1 hero, but the level printed next to it is the
			// slot-0 hero's m_iStuntLevel.
			message = message.Replace("<SP>", RuntimeServices.op_Addition(RuntimeServices.op_Addition(main.g_StringTable.GetString(this.m_Hero[1].m_iStunt.ToString(), "hero_sp_name"), " Lv. "), this.m_Hero[0].m_iStuntLevel.ToString()));
			message = message.Replace("<RATIO>", this.m_sRatio[this.m_iMode]);
			this.m_Layout.ClearAll();
			this.m_Layout.ParseMsg(message);
		}
		else
		{
			this.m_Layout.ClearAll();
			this.m_Layout.ParseMsg(main.g_StringTable.GetMessage("UIImpart_003"));
		}
	}

	/// <summary>
	/// Refreshes everything that depends on m_iMode. Mode 0 uses one cost icon and the _000 keys,
	/// and any other mode uses the other icon and keys built from the mode number, such as
	/// "UIImpartModeSpend_002" for mode 2.
	/// </summary>
	public virtual void ShowMode()
	{
		string str = null;
		this.ShowLayout();
		this.ShowOrientationLabel();
		if (this.m_iMode == 0)
		{
			str = "Assets/Resources/Interface/Texture/In_icon002";
			this.m_CrystalIcon.SetIcon(str);
			this.m_CrystalSpend.SetCaption(main.g_StringTable.GetMessage("UIImpartModeSpend_000"));
			this.m_CheckBoxLayout.SetCaption(main.g_StringTable.GetMessage("UIImpartMode_000"));
		}
		else
		{
			str = "Assets/Resources/Interface/Texture/In_icon001";
			this.m_CrystalIcon.SetIcon(str);
			this.m_CrystalSpend.SetCaption(main.g_StringTable.GetMessage(RuntimeServices.op_Addition("UIImpartModeSpend_00", this.m_iMode.ToString())));
			this.m_CheckBoxLayout.SetCaption(main.g_StringTable.GetMessage(RuntimeServices.op_Addition("UIImpartMode_00", this.m_iMode.ToString())));
		}
	}

	/// <summary>
	/// Both arrows are shown first so that only the boundary checks below decide what is hidden.
	/// </summary>
	public virtual void ShowDirection()
	{
		this.m_Direction[1].Show();
		this.m_Direction[0].Show();
		if (this.m_iMode <= 0)
		{
			this.m_Direction[0].Hide();
		}
		// The highest mode is the "sp_learn_gold" value for key 13301000 plus the VIP level, minus
		// 1. For example, VIP 2 reads row "13301002", and a value of 3 hides the right arrow at
		// mode 2.
		if (this.m_iMode >= main.g_StringTable.GetInt((main.g_PlayerProp.iVIPLevel + 13301000).ToString(), "sp_learn_gold") - 1)
		{
			this.m_Direction[1].Hide();
		}
	}

	/// <summary>
	/// Tag 0 steps the mode down and tag 1 steps it up, each clamped to the same bounds
	/// ShowDirection uses, and then the arrows and mode text are refreshed.
	/// </summary>
	public virtual void OnDirectionClick(cGUIBase obj)
	{
		int num = obj.m_iTag;
		if (num == 0)
		{
			if (this.m_iMode <= 0)
			{
				this.m_iMode = 0;
			}
			else
			{
				this.m_iMode--;
			}
			this.ShowDirection();
			this.ShowMode();
		}
		else if (num == 1)
		{
			if (this.m_iMode >= main.g_StringTable.GetInt((main.g_PlayerProp.iVIPLevel + 13301000).ToString(), "sp_learn_gold") - 1)
			{
				this.m_iMode = main.g_StringTable.GetInt((main.g_PlayerProp.iVIPLevel + 13301000).ToString(), "sp_learn_gold") - 1;
			}
			else
			{
				this.m_iMode++;
			}
			this.ShowDirection();
			this.ShowMode();
		}
		return;
	}

	/// <summary>
	/// Sets captions that do not change after the controls exist. SuccessPanel[0] receives its
	/// fixed background here, while SuccessPanel[1] gets its icon per result in stage 4.
	/// </summary>
	public override void OnReady()
	{
		this.m_ImpartTitle[0].SetCaption(main.g_StringTable.GetMessage("UIImpart_000"));
		this.m_ImpartTitle[1].SetCaption(main.g_StringTable.GetMessage("UIImpart_001"));
		this.m_ImpartSPTitle[0].SetCaption(main.g_StringTable.GetMessage("UIImpart_002"));
		this.m_ImpartSPTitle[1].SetCaption(main.g_StringTable.GetMessage("UIImpart_002"));
		this.m_ImpartSPTitle[0].Hide();
		this.m_ImpartSPTitle[1].Hide();
		this.m_ImpartTip[0].SetCaption(main.g_StringTable.GetMessage("UIImpart_008"));
		this.m_ImpartTip[1].SetCaption(main.g_StringTable.GetMessage("UIImpart_008"));
		this.m_Layout.ClearAll();
		this.m_Orientation.SetCaption(main.g_StringTable.GetMessage("UIImpart_004"));
		this.m_CrystalTitle.SetCaption(main.g_StringTable.GetMessage("UIImpart_006"));
		this.m_Btn.SetCaption(main.g_StringTable.GetMessage("UIImpart_007"));
		this.m_CrystalPanel.Hide();
		this.m_ChoosePanel.Hide();
		string str = "Assets/Resources/Interface/Texture/Base_ small002";
		this.m_SuccessPanel[0].SetIcon(str);
		this.m_AnimationHeroCard.Hide();
	}

	/// <summary>
	/// Cancels any running animation and clears both slots. m_iMode is not reset, so the last
	/// chosen mode carries over to the next showing.
	/// </summary>
	public override void OnShow(cFormCommon pFormCommon)
	{
		this.m_AnimationHeroCard.Hide();
		this.m_OriginalAnomation = false;
		this.m_ShowAnimationStage = 0;
		UnityEngine.Debug.Log("On Impart Show!");
		this.InitialUI();
		this.ShowMode();
		this.ShowDirection();
		cFormStuntOperation cFormStuntOperation = main.g_DesktopGame.GetForm(typeof(cFormStuntOperation)) as cFormStuntOperation;
		// Switches the stunt operation form into the mode this tab uses for its hero picks.
		cFormStuntOperation.SetOperation(1);
		this.m_fTimer = 0f;
		this.m_fOriginalTimer = 0f;
		this.m_fTOriginalTimeAnimation = this.m_ShowAnimationStageOneTime;
		// Registers the three sibling tabs on the host form and makes this one current.
		pFormCommon.AddTab(eFormCommonTab.eTabExpedition);
		pFormCommon.AddTab(eFormCommonTab.eTabIntensify);
		pFormCommon.AddTab(eFormCommonTab.eTabImpart);
		pFormCommon.SetCurrentTab(eFormCommonTab.eTabImpart);
	}

	/// <summary>
	/// Resets the controls to the no-selection state. It clears each slot by asking ShowHeroCard
	/// for id 0, which takes the empty branch only when GetHero(0) returns null.
	/// </summary>
	public virtual void InitialUI()
	{
		this.m_OrientationLabel.SetCaption("0%");
		this.m_Btn.m_bEnabled = false;
		this.m_Layout.ClearAll();
		this.m_CrystalPanel.Hide();
		this.m_ChoosePanel.Hide();
		this.m_SuccessPanel[0].Hide();
		this.m_SuccessPanel[1].Hide();
		this.ShowHeroCard(0, 0);
		this.ShowHeroCard(0, 1);
	}

	/// <summary>
	/// Loads a player hero into one slot and fills its stunt label and experience bar. A null
	/// lookup empties the slot and shows the tip text instead.
	/// </summary>
	public virtual void ShowHeroCard(int hero_ID, int side)
	{
		cHero cHero = main.g_PlayerProp.GetHero(hero_ID);
		int num = 0;
		if (cHero != null)
		{
			this.m_Hero[side] = cHero;
			this.m_ImpartHeroCard[side].SetHero(cHero);
			// A slot-0 hero with no stunt (m_iStunt 0) shows a placeholder message. That leaves
			// num at 0, so the experience key below is built with rank 0.
			if (cHero.m_iStunt == 0 && side == 0)
			{
				this.m_ImpartSPLabel[side].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
				this.m_ImpartSPLabel[side].SetCaption(main.g_StringTable.GetMessage("UIImpart_009"));
			}
			else
			{
				// Rank 1, 2 or 3 selects the label color. Any other rank leaves the color from the
				// previous call.
				num = main.g_StringTable.GetInt(cHero.m_iStunt.ToString(), "sp_skill_rank");
				int num2 = num;
				if (num2 == 1)
				{
					this.m_ImpartSPLabel[side].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
				}
				else if (num2 == 2)
				{
					this.m_ImpartSPLabel[side].SetTextColor(cGUIDesktop.g_GUIColor["90701011"]);
				}
				else if (num2 == 3)
				{
					this.m_ImpartSPLabel[side].SetTextColor(cGUIDesktop.g_GUIColor["90701012"]);
				}
				this.m_ImpartSPLabel[side].SetCaption(main.g_StringTable.GetString(cHero.m_iStunt.ToString(), "hero_sp_name"));
			}
			this.m_ImpartSPLabel[side].Show();
			float num3 = cHero.m_iStuntExp;
			// Pads levels below 10 with a zero so the level always fills two digits of the key.
			string str = cHero.m_iStuntLevel < 10 ? "0" : string.Empty;
			// Experience-table key: "1590" + rank + "0" + two-digit level. Rank 2 at level 7 gives
			// "15902007", and rank 2 at level 12 gives "15902012".
			float num4 = main.g_StringTable.GetInt(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("1590", num.ToString()), "0"), str), cHero.m_iStuntLevel.ToString()), "herp_sp_exp");
			UnityEngine.Debug.Log(RuntimeServices.op_Addition("divisor is ", num4));
			// The fill ratio is capped at 1. For example, 150 exp against a divisor of 300 gives
			// 0.5, which shows as "Lv.7  50 %".
			float num5 = num3 / num4 < 1 ? num3 / num4 : 1;
			int num6 = (int)(num5 * 100);
			this.m_ImpartExp[side].SetPercent(num5);
			this.m_ImpartExp[side].Show();
			this.m_ImpartExpLabel[side].SetCaption(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Lv.", cHero.m_iStuntLevel.ToString()), "  "), num6.ToString()), " %"));
			this.m_ImpartExpLabel[side].Show();
			this.m_ImpartTip[side].Hide();
			this.m_ImpartExpBox[side].Show();
		}
		else if (RuntimeServices.EqualityOperator(cHero, null))
		{
			this.m_Hero[side] = null;
			this.m_ImpartHeroCard[side].SetHero((cHero)null);
			this.m_ImpartSPLabel[side].Hide();
			this.m_ImpartExp[side].Hide();
			this.m_ImpartExpLabel[side].Hide();
			this.m_ImpartTip[side].Show();
			this.m_ImpartExpBox[side].Hide();
		}
	}

	/// <summary>
	/// Entry point used after a hero is picked. It refreshes the slot and then enables the button,
	/// cost panel and mode chooser only when both slots hold different heroes.
	/// </summary>
	public virtual void SetHeroCard(int hero_ID, int side)
	{
		this.ShowHeroCard(hero_ID, side);
		if (this.m_Hero[0] != null && (this.m_Hero[1] != null && this.m_Hero[0].m_iID != this.m_Hero[1].m_iID))
		{
			this.ShowLayout();
			this.ShowOrientationLabel();
			this.m_CrystalPanel.Show();
			this.m_ChoosePanel.Show();
			this.m_Btn.m_bEnabled = true;
		}
		else
		{
			this.ShowLayout();
			this.ShowOrientationLabel();
			this.m_CrystalPanel.Hide();
			this.m_ChoosePanel.Hide();
			this.m_Btn.m_bEnabled = false;
		}
	}

	/// <summary>
	/// (m_iTag + 1) % 2 is the other slot, so card 0 looks at slot 1 and card 1 looks at slot 0.
	/// </summary>
	public virtual void OnHeroCardClick(cGUIBase obj)
	{
		cFormStuntOperation cFormStuntOperation = main.g_DesktopGame.GetForm(typeof(cFormStuntOperation)) as cFormStuntOperation;
		// The other slot's hero class is passed to the picker, with 0 when that slot is empty.
		int num = this.m_Hero[(obj.m_iTag + 1) % 2] != null ? this.m_Hero[(obj.m_iTag + 1) % 2].m_iClass : 0;
		cFormStuntOperation.SetOperation(1, obj.m_iTag, num);
		// Preselects the clicked slot's hero and the other slot's hero, using -1 for an empty
		// slot, then brings the picker to the front.
		if (this.m_Hero[obj.m_iTag] != null)
		{
			if (this.m_Hero[(obj.m_iTag + 1) % 2] != null)
			{
				cFormStuntOperation.SelHero(this.m_Hero[obj.m_iTag].m_iID, this.m_Hero[(obj.m_iTag + 1) % 2].m_iID);
			}
			else
			{
				cFormStuntOperation.SelHero(this.m_Hero[obj.m_iTag].m_iID, -1);
			}
		}
		else if (this.m_Hero[(obj.m_iTag + 1) % 2] != null)
		{
			cFormStuntOperation.InitSelHero(this.m_Hero[(obj.m_iTag + 1) % 2].m_iID);
		}
		else
		{
			cFormStuntOperation.InitSelHero(-1);
		}
		cFormStuntOperation.ShowToFront();
		return;
	}

	/// <summary>
	/// In mode 0 the crystal cost is parsed from the same message string shown as the cost, and
	/// AskLevy is called instead of continuing when the player has too few crystals. Other modes
	/// skip this check here.
	/// </summary>
	public virtual void OnBtnClick(cGUIBase obj)
	{
		if (this.m_iMode == 0)
		{
			string b = main.g_StringTable.GetMessage("UIImpartModeSpend_000");
			int num = UnityBuiltins.parseInt(b);
			if (main.g_PlayerProp.iResCrystal < num)
			{
				main.g_PlayerProp.AskLevy();
				return;
			}
		}
		if (this.m_Hero[0] != null && this.m_Hero[1] != null)
		{
			cGUIForm cGUIForm = main.g_DesktopGame.GetForm(typeof(cFormMultiUse));
			if (cGUIForm != null)
			{
				string message = main.g_StringTable.GetMessage("UIImpart_014");
				message = message.Replace("<HERO_0>", main.g_StringTable.GetString(this.m_Hero[0].m_iID.ToString(), "hero_name"));
				message = message.Replace("<HERO_1>", main.g_StringTable.GetString(this.m_Hero[1].m_iID.ToString(), "hero_name"));
				// The rank picks a color tag for the stunt name. A rank outside 1 to 3 leaves <SP>
				// in the text unreplaced.
				int num2 = main.g_StringTable.GetInt(this.m_Hero[1].m_iStunt.ToString(), "sp_skill_rank");
				if (num2 == 1)
				{
					message = message.Replace("<SP>", RuntimeServices.op_Addition("<color:90701001>", main.g_StringTable.GetString(this.m_Hero[1].m_iStunt.ToString(), "hero_sp_name")));
				}
				else if (num2 == 2)
				{
					message = message.Replace("<SP>", RuntimeServices.op_Addition("<color:90701011>", main.g_StringTable.GetString(this.m_Hero[1].m_iStunt.ToString(), "hero_sp_name")));
				}
				else if (num2 == 3)
				{
					message = message.Replace("<SP>", RuntimeServices.op_Addition("<color:90701012>", main.g_StringTable.GetString(this.m_Hero[1].m_iStunt.ToString(), "hero_sp_name")));
				}
				(cGUIForm as cFormMultiUse).m_OnSelected = new IntCallBack(this.EnsureImpart);
				(cGUIForm as cFormMultiUse).SetContent(main.g_StringTable.GetMessage("UIImpart_015"), message);
				(cGUIForm as cFormMultiUse).Popup();
			}
		}
		return;
	}

	/// <summary>
	/// Popup callback, which acts only for choice index 0. It sends "hero 23 &lt;slot-1 id&gt;
	/// &lt;slot-0 id&gt; &lt;mode+1&gt;". For example, heroes 101 in slot 0 and 205 in slot 1 at
	/// mode 2 send "hero 23 205 101 3".
	/// </summary>
	public virtual void EnsureImpart(int index)
	{
		if (index == 0)
		{
			if (this.m_Hero[0] != null)
			{
				if (this.m_Hero[1] != null)
				{
					this.m_StuntReg = this.m_Hero[1].m_iStunt;
					TcpSocket.MudServerMgr.SInput.SendData(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("hero 23 ", this.m_Hero[1].m_iID.ToString()), " "), this.m_Hero[0].m_iID.ToString()), " "), (this.m_iMode + 1).ToString()));
					// The flying card copies slot 1's card and is then offset by
					// AnimationRange[1], because the slot card's rect is relative to that range
					// panel.
					this.m_ImpartHeroCard[1].CopyTo(this.m_AnimationHeroCard);
					this.m_AnimationHeroCard.m_Rect.x = this.m_AnimationHeroCard.m_Rect.x + this.m_AnimationRange[1].m_Rect.x;
					this.m_AnimationHeroCard.m_Rect.y = this.m_AnimationHeroCard.m_Rect.y + this.m_AnimationRange[1].m_Rect.y;
					this.m_AnimationHeroCard.Show();
					this.m_OriginalAnomation = true;
					// Starting stage 1 lets OnUpdate begin the flight. The stage switches to 2
					// once the card crosses toward slot 0.
					this.m_ShowAnimationStage = 1;
				}
			}
		}
		return;
	}

	/// <summary>
	/// Result handler where 1 is success and 2 is failure. Both reload slot 0 from its hero id to
	/// pick up updated data, empty slot 1 and disable the controls. Other values change nothing.
	/// </summary>
	public virtual void GetSuccessSP(int success)
	{
		if (success == 1)
		{
			this.m_iFlagSuccess = 1;
			this.ShowHeroCard(this.m_Hero[0].m_iID, 0);
			this.ShowHeroCard(0, 1);
			this.m_Layout.ClearAll();
			this.m_CrystalPanel.Hide();
			this.m_ChoosePanel.Hide();
			this.m_Btn.m_bEnabled = false;
			this.m_OrientationLabel.SetCaption("0%");
		}
		else if (success == 2)
		{
			this.m_iFlagSuccess = 2;
			// The slot-1 hero id is saved before ShowHeroCard(0, 1) clears m_Hero[1].
			this.m_FailReg = this.m_Hero[1].m_iID;
			this.ShowHeroCard(this.m_Hero[0].m_iID, 0);
			this.ShowHeroCard(0, 1);
			this.m_Layout.ClearAll();
			this.m_CrystalPanel.Hide();
			this.m_ChoosePanel.Hide();
			this.m_Btn.m_bEnabled = false;
			this.m_OrientationLabel.SetCaption("0%");
			UnityEngine.Debug.Log("dont ask me,  ask edit");
		}
		return;
	}

	public virtual void OnMultiUseEnsure(int index)
	{
		return;
	}

	/// <summary>
	/// Flies the copied card from slot 1 to slot 0 over m_fTOriginalTimeAnimation seconds, spinning
	/// it from 1080 degrees down to 0 and shrinking it from scale 1.01 toward 0.01. At progress
	/// 0.5, for example, rotation is 540, scale 0.51, and the card has moved half the distance
	/// between the range panels.
	/// </summary>
	public virtual void AnimationStageOne()
	{
		if (!(this.m_fOriginalTimer >= this.m_fTOriginalTimeAnimation))
		{
			float num = this.m_fOriginalTimer / this.m_fTOriginalTimeAnimation;
			// Dividing deltaTime by timeScale keeps the animation speed independent of the game's
			// time scale. Progress is read before this increment, so each frame shows the previous
			// frame's progress.
			this.m_fOriginalTimer = this.m_fOriginalTimer + UnityEngine.Time.deltaTime / UnityEngine.Time.timeScale;
			int num3 = (int)(this.m_AnimationRange[1].m_Rect.x - this.m_AnimationRange[0].m_Rect.x);
			float num4 = 0.01f + (1 - num);
			float num5 = 1080f - num * 1080f;
			this.m_AnimationHeroCard.m_fRotate = num5;
			this.m_AnimationHeroCard.m_Rect.x = this.m_AnimationRange[1].m_Rect.x + this.m_ImpartHeroCard[1].m_Rect.x - num3 * num;
			this.m_AnimationHeroCard.m_v2Scale = new Vector2(num4, num4);
			this.m_AnimationHeroCard.Show();
			// Once the card's x drops below slot 0's right edge, stage 2 starts while this flight
			// keeps running to its end.
			if (!(this.m_AnimationHeroCard.m_Rect.x >= this.m_AnimationRange[0].m_Rect.x + this.m_ImpartHeroCard[0].m_Rect.width + this.m_ImpartHeroCard[1].m_Rect.x) && this.m_ShowAnimationStage == 1)
			{
				this.m_ShowAnimationStage = 2;
				this.m_fTimeAnimation = this.m_ShowAnimationStageTwoTime;
				this.m_fTimer = 0f;
			}
		}
		else
		{
			// Restores the card's transform and clears the flag, so the card is in its default
			// state for the next copy.
			this.m_AnimationHeroCard.m_fRotate = 0;
			this.m_AnimationHeroCard.m_v2Scale = Vector2.one;
			this.m_AnimationHeroCard.m_fAlpha = 1;
			this.m_AnimationHeroCard.Hide();
			this.m_fOriginalTimer = 0f;
			this.m_fTOriginalTimeAnimation = this.m_ShowAnimationStageOneTime;
			this.m_OriginalAnomation = false;
		}
	}

	/// <summary>
	/// Grows the slot-0 card from scale 1.0 to 1.1 over m_fTimeAnimation, then hands the timer to
	/// stage 3.
	/// </summary>
	public virtual void AnimationStageTwo()
	{
		if (!(this.m_fTimer >= this.m_fTimeAnimation))
		{
			float num = this.m_fTimer / this.m_fTimeAnimation;
			this.m_fTimer = this.m_fTimer + UnityEngine.Time.deltaTime / UnityEngine.Time.timeScale;
			float num3 = 1f + 0.1f * num;
			this.m_ImpartHeroCard[0].m_v2Scale = new Vector2(num3, num3);
		}
		else
		{
			this.m_fTimeAnimation = this.m_ShowAnimationStageThreeTime;
			this.m_fTimer = 0f;
			this.m_ShowAnimationStage = 3;
		}
	}

	/// <summary>
	/// Shrinks the slot-0 card back from 1.1 to 1.0, snapping exactly to Vector2.one at the end,
	/// because the last frame's progress stays slightly below 1.
	/// </summary>
	public virtual void AnimationStageThree()
	{
		if (!(this.m_fTimer >= this.m_fTimeAnimation))
		{
			float num = this.m_fTimer / this.m_fTimeAnimation;
			this.m_fTimer = this.m_fTimer + UnityEngine.Time.deltaTime / UnityEngine.Time.timeScale;
			float num3 = 1.1f - 0.1f * num;
			this.m_ImpartHeroCard[0].m_v2Scale = new Vector2(num3, num3);
		}
		else
		{
			this.m_fTimer = 0f;
			this.m_ImpartHeroCard[0].m_v2Scale = Vector2.one;
			this.m_ShowAnimationStage = 4;
			this.m_fTimeAnimation = this.m_ShowAnimationStageFourTime;
		}
	}

	/// <summary>
	/// On entry SuccessPanel[1] is still hidden, so the result icon is chosen from m_iFlagSuccess
	/// and both panels appear. With no result set, the panels stay hidden, the timer check is
	/// skipped and the state moves straight to stage 5.
	/// </summary>
	public virtual void AnimationStageFour()
	{
		if (!this.m_SuccessPanel[1].IsVisible())
		{
			string str = null;
			if (this.m_iFlagSuccess == 1)
			{
				str = "Assets/Resources/Interface/Texture/Fx_a0302.tga";
				this.m_SuccessPanel[1].SetIcon(str);
				this.m_SuccessPanel[0].Show();
				this.m_SuccessPanel[1].Show();
			}
			else if (this.m_iFlagSuccess == 2)
			{
				str = "Assets/Resources/Interface/Texture/Fx_a0303.tga";
				this.m_SuccessPanel[1].SetIcon(str);
				this.m_SuccessPanel[0].Show();
				this.m_SuccessPanel[1].Show();
			}
			else
			{
				this.m_SuccessPanel[1].Hide();
				this.m_SuccessPanel[0].Hide();
				this.m_fTimer = 0f;
			}
		}
		if (!(this.m_fTimer >= this.m_fTimeAnimation))
		{
			if (this.m_iFlagSuccess == 1 || this.m_iFlagSuccess == 2)
			{
				float num = this.m_fTimer / this.m_fTimeAnimation;
				this.m_fTimer = this.m_fTimer + UnityEngine.Time.deltaTime / UnityEngine.Time.timeScale;
				// The result panels grow from scale 1 to 2 over the stage duration.
				float num3 = 1f + 1f * num;
				this.m_SuccessPanel[0].m_v2Scale = new Vector2(num3, num3);
				this.m_SuccessPanel[1].m_v2Scale = new Vector2(num3, num3);
				return;
			}
		}
		this.m_fTimer = 0f;
		this.m_ShowAnimationStage = 5;
		this.m_fTimeAnimation = this.m_ShowAnimationStageFiveTime;
		return;
	}

	/// <summary>
	/// Shrinks the result panels from 2 back to 1. With no result set, it passes straight to stage
	/// 6.
	/// </summary>
	public virtual void AnimationStageFive()
	{
		if (!(this.m_fTimer >= this.m_fTimeAnimation))
		{
			if (this.m_iFlagSuccess == 1 || this.m_iFlagSuccess == 2)
			{
				float num = this.m_fTimer / this.m_fTimeAnimation;
				this.m_fTimer = this.m_fTimer + UnityEngine.Time.deltaTime / UnityEngine.Time.timeScale;
				float num3 = 2f - 1f * num;
				this.m_SuccessPanel[0].m_v2Scale = new Vector2(num3, num3);
				this.m_SuccessPanel[1].m_v2Scale = new Vector2(num3, num3);
				return;
			}
		}
		this.m_fTimer = 0f;
		this.m_ShowAnimationStage = 6;
		this.m_fTimeAnimation = this.m_ShowAnimationStageSixTime;
		return;
	}

	/// <summary>
	/// Holds the result panels for the final duration, then hides them, moves to stage 7 and posts
	/// a message to the system message form. The key is "UIImpartVIM_000" plus the flag, so flag 1
	/// gives "UIImpartVIM_0001".
	/// </summary>
	public virtual void AnimationStageSix()
	{
		if (!(this.m_fTimer >= this.m_fTimeAnimation))
		{
			if (this.m_iFlagSuccess == 1 || this.m_iFlagSuccess == 2)
			{
				this.m_fTimer = this.m_fTimer + UnityEngine.Time.deltaTime / UnityEngine.Time.timeScale;
				return;
			}
		}
		this.m_fTimer = 0f;
		this.m_ShowAnimationStage = 7;
		this.m_SuccessPanel[0].Hide();
		this.m_SuccessPanel[1].Hide();
		cGUIForm form = main.g_DesktopGame.GetForm(typeof(cFormSysVIM));
		if (form == null)
		{
			return;
		}
		if (this.m_Hero[0] != null)
		{
			string message = main.g_StringTable.GetMessage(RuntimeServices.op_Addition("UIImpartVIM_000", this.m_iFlagSuccess.ToString()));
			message = message.Replace("<HERO_0>", main.g_StringTable.GetString(this.m_Hero[0].m_iID.ToString(), "hero_name"));
			(form as cFormSysVIM).Parse(message);
		}
		return;
	}

	/// <summary>
	/// After a failure in mode 1 or 2, puts the saved slot-1 hero back through SetHeroCard so the
	/// controls are re-enabled. It clears the result flag in every case. OnUpdate calls it every
	/// frame while the stage stays 7.
	/// </summary>
	public virtual void judgeFail()
	{
		if (this.m_iFlagSuccess == 2)
		{
			if ((this.m_iMode == 1 || this.m_iMode == 2))
			{
				this.SetHeroCard(this.m_FailReg, 1);
				this.m_FailReg = 0;
			}
		}
		this.m_iFlagSuccess = 0;
		return;
	}

	/// <summary>
	/// The flight in stage 1 runs alongside the numbered stages, while only one of stages 2 to 7
	/// runs per frame. Nothing advances while the tab is hidden.
	/// </summary>
	public override void OnUpdate(bool bVisible)
	{
		if (!bVisible)
		{
			return;
		}
		if (this.m_OriginalAnomation)
		{
			this.AnimationStageOne();
		}
		if (this.m_ShowAnimationStage == 2)
		{
			this.AnimationStageTwo();
		}
		else if (this.m_ShowAnimationStage == 3)
		{
			this.AnimationStageThree();
		}
		else if (this.m_ShowAnimationStage == 4)
		{
			this.AnimationStageFour();
		}
		else if (this.m_ShowAnimationStage == 5)
		{
			this.AnimationStageFive();
		}
		else if (this.m_ShowAnimationStage == 6)
		{
			this.AnimationStageSix();
		}
		else if (this.m_ShowAnimationStage == 7)
		{
			this.judgeFail();
		}
		return;
	}
}
