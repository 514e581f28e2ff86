/*
 * Runs an alchemy tab inside a shared form: it binds GUI widgets by ID and tag as they are
 * created, fills them from player properties, and sends text commands to the server when buttons
 * are clicked. OnNewComponent must have stored every widget before OnReady, OnLanguage or
 * RebuildInterface run, because those dereference the stored labels, panels and buttons without
 * null checks. OnShow requests "alchemy 1", rebuilds the interface and selects the first slot,
 * after which OnPaint ticks the cooldown and fades the gain effect that SetAddEfx starts. Spending
 * actions pass through confirmation forms whose callbacks (OnCleanCD, OnMultiUse, OnSell,
 * StoreCallBack) act only when choice 0 comes back. m_SelectedPanel, m_cdTime, m_efxPanel and
 * m_startTime carry the state between these paths.
 */
using System;
using UnityEngine;

[Serializable]
public class cFormCommonTabAlchemy : cFormCommonTab
{
	/// <summary>
	/// COUNT equals the length of m_Cd, which holds the three cooldown panels.
	/// </summary>
	[Serializable]
	public enum eCD
	{
		TIME,
		BTN,
		CLOCK,
		COUNT
	}

	/// <summary>
	/// COUNT equals the length of m_labTex.
	/// </summary>
	[Serializable]
	public enum eTEX
	{
		TIMES,
		CRITS,
		COST,
		FORCE_COST,
		Total_COST,
		COUNT
	}

	/// <summary>
	/// COUNT equals the length of m_labVal.
	/// </summary>
	[Serializable]
	public enum eVAL
	{
		TIMES,
		COST,
		FORCE_COST,
		Total_COST,
		COUNT
	}

	/// <summary>
	/// COUNT equals the number of slots, which is the length of m_Item and m_Obj.
	/// </summary>
	[Serializable]
	public enum eITEM
	{
		POINT,
		STONE,
		SILVER,
		DRAGON,
		COUNT
	}

	/// <summary>
	/// COUNT equals the length of m_Btn, and each button's m_iTag picks its branch in
	/// OnButtonClick.
	/// </summary>
	[Serializable]
	public enum eBTN
	{
		ALCHEMY,
		FORCEALCHEMY,
		SELL,
		COUNT
	}

	/// <summary>
	/// Holds the widgets of one slot, filled by OnNewComponent through the widget's m_iTag.
	/// m_Item[i].m_Value points back to m_Obj[i], so SetPanelOn can reach a slot's widgets from its
	/// clickable panel.
	/// </summary>
	[Serializable]
	public class Panel
	{
		public bool m_bSelected;

		public cGUILabel m_Name;

		public cGUIPanel m_nameBG;

		public cGUILabel m_Level;

		public cGUILabel m_Num;

		public cGUIProgressBar m_Progress;

		public cGUIPanel m_Efx;

		public cGUILabel m_Crystal;

		public cGUILabel m_ProgLev;

		public cGUIPanel m_Mask;

		public cGUILabel m_Info;

		public cGUILabel m_InfoVal;
	}

	/// <summary>
	/// Element 0 shows the countdown text, and all three are shown and hidden together while the
	/// cooldown runs.
	/// </summary>
	public cGUIPanel[] m_Cd = new cGUIPanel[3];

	public cGUILabel[] m_labTex = new cGUILabel[5];

	/// <summary>
	/// Element 0 is the remaining alchemy count, 1 is the fixed cost "1", 2 is the forced cost and
	/// 3 is the total sell value of the selected slot.
	/// </summary>
	public cGUILabel[] m_labVal = new cGUILabel[4];

	public cGUICheckBox m_CheckBtn;

	public cGUIButton[] m_Btn = new cGUIButton[3];

	public cGUIPanel[] m_Item = new cGUIPanel[4];

	public cFormCommonTabAlchemy.Panel[] m_Obj = new cFormCommonTabAlchemy.Panel[4];

	[NonSerialized]
	public static bool m_firstInit = true;

	/// <summary>
	/// -1 means no slot is selected, otherwise 0..3; commands sent to the server use this value
	/// plus 1.
	/// </summary>
	public int m_SelectedPanel = -1;

	/// <summary>
	/// Refilled from cooldown 24 by RebuildInterface and counted down by OnPaint.
	/// </summary>
	public cPlayerProp.cCDown m_cdTime = new cPlayerProp.cCDown();

	public int m_movePerFrame = 2;

	/// <summary>
	/// Filled asynchronously by LoadEnd, LoadEnd1 and LoadEnd2; an entry stays null until its load
	/// completes.
	/// </summary>
	public Texture2D[] m_efxTexture = new Texture2D[3];

	/// <summary>
	/// Slot whose effect OnPaint animates; set only by SetAddEfx.
	/// </summary>
	public int m_efxPanel;

	public int m_addNum;

	/// <summary>
	/// Real time at which the effect started; 0 means no effect is running.
	/// </summary>
	public float m_startTime;

	/// <summary>
	/// Each "efx" component overwrites this, so it holds the rect of the last one created, and its
	/// y is the start height for every slot.
	/// </summary>
	public Rect m_efxRect;

	/// <summary>
	/// The Panel records must exist before OnNewComponent writes widgets into them.
	/// </summary>
	public cFormCommonTabAlchemy()
	{
		this.m_efxRect = default(Rect);
		for (int i = 0; i < 4; i++)
		{
			this.m_Obj[i] = new cFormCommonTabAlchemy.Panel();
		}
	}

	/// <summary>
	/// LoadIcon callback; the "as" cast stores null when the loaded object is not a Texture2D.
	/// </summary>
	public virtual void LoadEnd(object obj)
	{
		this.m_efxTexture[0] = (obj as Texture2D);
	}

	public virtual void LoadEnd1(object obj)
	{
		this.m_efxTexture[1] = (obj as Texture2D);
	}

	public virtual void LoadEnd2(object obj)
	{
		this.m_efxTexture[2] = (obj as Texture2D);
	}

	/// <summary>
	/// Dispatches each new widget by its ID and stores it at the index given by m_iTag, so a tag
	/// outside an array's length throws here.
	/// </summary>
	public override void OnNewComponent(cGUIBase obj)
	{
		string mID = obj.m_ID;
		if (mID == "tex")
		{
			this.m_labTex[obj.m_iTag] = (obj as cGUILabel);
		}
		else if (mID == "val")
		{
			this.m_labVal[obj.m_iTag] = (obj as cGUILabel);
			this.m_labVal[obj.m_iTag].SetShadowMode(cGUIText.eShadoeMode.NORMAL);
		}
		else if (mID == "panel")
		{
			this.m_Item[obj.m_iTag] = (obj as cGUIPanel);
			// Clicks on a slot panel go to OnPanelClick, and m_Value links the panel to its Panel
			// record.
			this.m_Item[obj.m_iTag].m_OnMouseClick = this.OnPanelClick;
			this.m_Item[obj.m_iTag].m_Value = this.m_Obj[obj.m_iTag];
		}
		else if (mID == "efx")
		{
			this.m_Obj[obj.m_iTag].m_Efx = (obj as cGUIPanel);
			// The effect panel starts hidden and ignores the mouse; SetAddEfx shows it.
			this.m_efxRect = this.m_Obj[obj.m_iTag].m_Efx.m_Rect;
			(obj as cGUIPanel).SetVisible(false);
			(obj as cGUIPanel).SetIgnoreMouse(cGUIBase.eIgnoreMouseChild.SELF);
		}
		else if (mID == "pic1" || mID == "pic2")
		{
			(obj as cGUIPanel).SetIgnoreMouse(cGUIBase.eIgnoreMouseChild.SELF);
		}
		else if (mID == "name")
		{
			this.m_Obj[obj.m_iTag].m_Name = (obj as cGUILabel);
			this.m_Obj[obj.m_iTag].m_Name.SetIgnoreMouse(cGUIBase.eIgnoreMouseChild.SELF);
		}
		else if (mID == "nameBG")
		{
			this.m_Obj[obj.m_iTag].m_nameBG = (obj as cGUIPanel);
			this.m_Obj[obj.m_iTag].m_nameBG.SetIgnoreMouse(cGUIBase.eIgnoreMouseChild.SELF);
		}
		else if (mID == "lev")
		{
			this.m_Obj[obj.m_iTag].m_Level = (obj as cGUILabel);
			this.m_Obj[obj.m_iTag].m_Level.SetIgnoreMouse(cGUIBase.eIgnoreMouseChild.SELF);
		}
		else if (mID == "num")
		{
			this.m_Obj[obj.m_iTag].m_Num = (obj as cGUILabel);
			this.m_Obj[obj.m_iTag].m_Num.SetIgnoreMouse(cGUIBase.eIgnoreMouseChild.SELF);
		}
		else if (mID == "prog")
		{
			this.m_Obj[obj.m_iTag].m_Progress = (obj as cGUIProgressBar);
			this.m_Obj[obj.m_iTag].m_Progress.SetIgnoreMouse(cGUIBase.eIgnoreMouseChild.SELF);
		}
		else if (mID == "proglev")
		{
			this.m_Obj[obj.m_iTag].m_ProgLev = (obj as cGUILabel);
			this.m_Obj[obj.m_iTag].m_ProgLev.SetIgnoreMouse(cGUIBase.eIgnoreMouseChild.SELF);
		}
		else if (mID == "cry")
		{
			this.m_Obj[obj.m_iTag].m_Crystal = (obj as cGUILabel);
			this.m_Obj[obj.m_iTag].m_Crystal.SetIgnoreMouse(cGUIBase.eIgnoreMouseChild.SELF);
			this.m_Obj[obj.m_iTag].m_Crystal.SetShadowMode(cGUIText.eShadoeMode.NORMAL);
		}
		else if (mID == "cd")
		{
			this.m_Cd[obj.m_iTag] = (obj as cGUIPanel);
			// Clicking any cooldown panel offers to clear the cooldown.
			this.m_Cd[obj.m_iTag].m_OnMouseClick = this.OnCDClick;
		}
		else if (mID == "chk")
		{
			this.m_CheckBtn = (obj as cGUICheckBox);
			this.m_CheckBtn.m_OnChanged = this.OnCheckChange;
		}
		else if (mID == "btn")
		{
			this.m_Btn[obj.m_iTag] = (obj as cGUIButton);
			// The lambda casts the sender back to a button so OnButtonClick can read its m_iTag.
			this.m_Btn[obj.m_iTag].m_OnMouseClick = button => this.OnButtonClick(button as cGUIButton);
			this.m_Btn[obj.m_iTag].m_Value = 1;
		}
		else if (mID == "mask")
		{
			this.m_Obj[obj.m_iTag].m_Mask = (obj as cGUIPanel);
		}
		else if (mID == "info")
		{
			this.m_Obj[obj.m_iTag].m_Info = (obj as cGUILabel);
		}
		else if (mID == "infoVal")
		{
			this.m_Obj[obj.m_iTag].m_InfoVal = (obj as cGUILabel);
		}
	}

	/// <summary>
	/// Starts the three effect-texture loads, whose callbacks fill m_efxTexture slots 0..2 later,
	/// then sets texts and hides the cooldown panels until RebuildInterface finds a running
	/// cooldown.
	/// </summary>
	public override void OnReady()
	{
		string path = "Assets/Resources/Interface/Texture/90802000";
		main.g_ResourcesMgr.LoadIcon(path, this.LoadEnd);
		path = "Assets/Resources/Interface/Texture/90803000";
		main.g_ResourcesMgr.LoadIcon(path, this.LoadEnd1);
		path = "Assets/Resources/Interface/Texture/90804000";
		main.g_ResourcesMgr.LoadIcon(path, this.LoadEnd2);
		this.OnLanguage();
		this.m_Cd[0].SetVisible(false);
		this.m_Cd[1].SetVisible(false);
		this.m_Cd[2].SetVisible(false);
	}

	/// <summary>
	/// Refreshes every value from g_PlayerProp; it overwrites the button caption that OnLanguage
	/// set with one formatted with the remaining count.
	/// </summary>
	public virtual void RebuildInterface()
	{
		this.m_labVal[0].SetCaption(main.g_PlayerProp.iAlcTimes.ToString());
		string text = null;
		text = main.g_StringTable.GetMessage("alchemy", 300);
		text = string.Format(text, main.g_PlayerProp.iAlcTimes.ToString());
		this.m_Btn[0].SetCaption(text);
		this.m_labVal[1].SetCaption("1");
		this.m_labVal[2].SetCaption(main.g_PlayerProp.iAlcForcePrize.ToString());
		int val = 0;
		string progText = null;
		// Progress needed for a slot is level times 2; for example level 3 with progress 4 shows
		// "4 / 6" and a bar at 0.667. A level below 1 shows the slot's mask.
		for (int i = 0; i < 4; i++)
		{
			val = main.g_PlayerProp.cAlcItem[i].m_Level;
			this.m_Obj[i].m_Level.SetCaption("Lv." + val);
			this.m_Obj[i].m_Num.SetCaption("x" + main.g_PlayerProp.cAlcItem[i].m_Num);
			progText = string.Format("{0} / {1}", main.g_PlayerProp.cAlcItem[i].m_Prog, val * 2);
			if (val < 1)
			{
				this.m_Obj[i].m_Mask.Show();
			}
			else
			{
				this.m_Obj[i].m_Mask.Hide();
			}
			float percent = (float)main.g_PlayerProp.cAlcItem[i].m_Prog;
			float total = (float)(val * 2);
			percent /= total;
			this.m_Obj[i].m_Progress.SetPercent(percent);
			this.m_Obj[i].m_ProgLev.SetCaption(progText);
			this.m_Obj[i].m_Crystal.SetCaption(main.g_PlayerProp.cAlcItem[i].m_Cry.ToString());
		}
		// Reset comes first so stale time does not survive when GetCD does not fill the object;
		// iTime above 0 shows all three cooldown panels.
		this.m_cdTime.Reset();
		main.g_PlayerProp.GetCD(24, this.m_cdTime);
		this.m_Cd[0].SetVisible(false);
		this.m_Cd[1].SetVisible(false);
		this.m_Cd[2].SetVisible(false);
		if (this.m_cdTime.iTime > 0)
		{
			this.m_Cd[0].SetVisible(true);
			this.m_Cd[0].SetCaption(this.m_cdTime.GetCDTimeString());
			this.m_Cd[1].SetVisible(true);
			this.m_Cd[2].SetVisible(true);
		}
		// Button states depend on the values just shown, and OnCheckChange unchecks the checkbox
		// when gold is below 1.
		this.CheckButtonState();
		this.OnCheckChange(this.m_CheckBtn);
	}

	public virtual void OnBtnClick(cGUICheckBoxIcon obj)
	{
	}

	/// <summary>
	/// Sets static captions and colors; elements 2 and 3 of m_labTex both get message 3, and only
	/// slots 2 and 3 get mask captions.
	/// </summary>
	public override void OnLanguage()
	{
		string message = main.g_StringTable.GetMessage("alchemy", 5);
		this.m_labTex[0].SetCaption(message);
		this.m_labTex[0].SetTextColor(cGUIDesktop.g_GUIColor["90701005"]);
		this.m_labVal[0].SetTextColor(cGUIDesktop.g_GUIColor["90701007"]);
		message = main.g_StringTable.GetMessage("alchemy", 2);
		this.m_labTex[1].SetCaption(message);
		this.m_labTex[1].SetTextColor(cGUIDesktop.g_GUIColor["90701007"]);
		message = main.g_StringTable.GetMessage("alchemy", 3);
		this.m_labTex[2].SetCaption(message);
		this.m_labTex[2].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		this.m_labVal[1].SetTextColor(cGUIDesktop.g_GUIColor["90701007"]);
		this.m_Cd[0].SetTextColor(cGUIDesktop.g_GUIColor["90701005"]);
		this.m_labTex[3].SetCaption(message);
		this.m_labTex[3].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		this.m_labVal[2].SetTextColor(cGUIDesktop.g_GUIColor["90701007"]);
		message = main.g_StringTable.GetMessage("alchemy", 11);
		this.m_labTex[4].SetCaption(message);
		this.m_labTex[4].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		this.m_labVal[3].SetTextColor(cGUIDesktop.g_GUIColor["90701007"]);
		for (int i = 0; i < 4; i++)
		{
			message = main.g_StringTable.GetMessage("alchemy", 200 + i);
			this.m_Obj[i].m_Name.SetCaption(message);
			this.m_Obj[i].m_Name.SetTextColor(cGUIDesktop.g_GUIColor["90701011"]);
			this.m_Obj[i].m_Info.SetCaption(main.g_StringTable.GetMessage("alchemy_0008"));
		}
		// Slots 0 and 2 share one info text and slots 1 and 3 another.
		this.m_Obj[0].m_InfoVal.SetCaption(main.g_StringTable.GetMessage("alchemy_0009"));
		this.m_Obj[1].m_InfoVal.SetCaption(main.g_StringTable.GetMessage("alchemy_0010"));
		this.m_Obj[2].m_InfoVal.SetCaption(main.g_StringTable.GetMessage("alchemy_0009"));
		this.m_Obj[3].m_InfoVal.SetCaption(main.g_StringTable.GetMessage("alchemy_0010"));
		message = main.g_StringTable.GetMessage("alchemy", 300);
		this.m_Btn[0].SetCaption(message);
		this.m_Btn[0].SetTextColor(cGUIDesktop.g_GUIColor["90701007"]);
		message = main.g_StringTable.GetMessage("alchemy", 301);
		this.m_Btn[1].SetCaption(message);
		this.m_Btn[1].SetTextColor(cGUIDesktop.g_GUIColor["90701007"]);
		message = main.g_StringTable.GetMessage("alchemy", 302);
		this.m_Btn[2].SetCaption(message);
		this.m_Btn[2].SetTextColor(cGUIDesktop.g_GUIColor["90701007"]);
		this.m_Obj[2].m_Mask.SetCaption(main.g_StringTable.GetMessage("alchemy", 6));
		this.m_Obj[3].m_Mask.SetCaption(main.g_StringTable.GetMessage("alchemy", 7));
	}

	/// <summary>
	/// Requests alchemy data with "alchemy 1", adds the alchemy tab and adds the collect tab only
	/// when the player level reaches CollectMaterialLv.
	/// </summary>
	public override void OnShow(cFormCommon pFormCommon)
	{
		TcpSocket.MudServerMgr.SInput.SendData("alchemy 1");
		pFormCommon.AddTab(eFormCommonTab.eTabAlchemy);
		int collectLevel = main.g_StringTable.GetInt("CollectMaterialLv", "value");
		if (main.g_PlayerProp.iLevel >= collectLevel)
		{
			pFormCommon.AddTab(eFormCommonTab.eTabCollect);
		}
		pFormCommon.SetCurrentTab(eFormCommonTab.eTabAlchemy);
		this.RebuildInterface();
		// Selects slot 0 when nothing or slot 0 is selected; if slot 0 is already selected,
		// OnPanelClick changes nothing.
		if (this.m_SelectedPanel <= 0)
		{
			this.OnPanelClick(this.m_Item[0]);
		}
	}

	/// <summary>
	/// Runs each paint: advances the cooldown text and, while an effect is active, fades and moves
	/// it.
	/// </summary>
	public override void OnPaint(bool bVisible)
	{
		if (this.m_cdTime.iTime > 0)
		{
			this.m_cdTime.Update(0f);
			// When the countdown reaches 0, the panels hide and the caption clears, so later
			// paints skip this block.
			if (this.m_cdTime.iTime > 0)
			{
				this.m_Cd[0].SetCaption(this.m_cdTime.GetCDTimeString());
			}
			else
			{
				this.m_Cd[0].SetVisible(false);
				this.m_Cd[0].SetCaption(string.Empty);
				this.m_Cd[1].SetVisible(false);
				this.m_Cd[2].SetVisible(false);
			}
		}
		if (this.m_startTime != 0f)
		{
			float elapsed = Time.realtimeSinceStartup - this.m_startTime;
			// Over 2 seconds alpha falls from 1 to 0 and y slides from the start height to 0; at
			// 0.5 s alpha is 0.75 and y is 0.75 of the start. realtimeSinceStartup keeps this
			// independent of Time.timeScale.
			if (elapsed < 2f)
			{
				this.m_Obj[this.m_efxPanel].m_Efx.m_fAlpha = 1f - elapsed / 2f;
				this.m_Obj[this.m_efxPanel].m_Efx.m_Rect.y = Mathf.Lerp(this.m_efxRect.y, 0f, elapsed / 2f);
			}
			else
			{
				this.m_Obj[this.m_efxPanel].m_Efx.SetVisible(false);
				this.m_Obj[this.m_efxPanel].m_Efx.m_GUIStyle.normal.background = null;
				// Resetting to 0 turns the effect branch off until SetAddEfx runs again.
				this.m_startTime = 0f;
			}
		}
		base.OnPaint(bVisible);
	}

	/// <summary>
	/// Swaps the slot's background and name-bar icons between the selected and unselected looks; an
	/// index outside 0..3, including -1, does nothing.
	/// </summary>
	public virtual void SetPanelOn(int inIdx, bool inFlag)
	{
		if (inIdx < 0 || inIdx >= 4)
		{
			return;
		}
		cFormCommonTabAlchemy.Panel panel = this.m_Item[inIdx].m_Value as cFormCommonTabAlchemy.Panel;
		if (inFlag)
		{
			panel.m_nameBG.SetIcon("Assets/Resources/Interface/Texture/TM_title006.tga");
			this.m_Item[inIdx].SetIcon("Assets/Resources/Interface/Texture/Base001.tga");
		}
		else
		{
			panel.m_nameBG.SetIcon("Assets/Resources/Interface/Texture/TM_title005.tga");
			this.m_Item[inIdx].SetIcon("Assets/Resources/Interface/Texture/Base_ small001.tga");
		}
	}

	/// <summary>
	/// When spend flag 14 is set, the cooldown is cleared without asking; otherwise the ask form
	/// records flag 14 and returns the choice to OnCleanCD.
	/// </summary>
	public virtual void OnCDClick(cGUIBase obj)
	{
		bool flag = true;
		if (main.g_PlayerProp.m_bSpendFlag[14] == flag)
		{
			this.OnCleanCD(0);
		}
		else
		{
			cFormAskSpend askSpend = main.g_DesktopGame.GetForm(typeof(cFormAskSpend)) as cFormAskSpend;
			if (askSpend != null)
			{
				askSpend.SetSpendCheck(14);
				askSpend.ShowCleanCD(24, this.OnCleanCD);
			}
		}
	}

	/// <summary>
	/// The gold cost is one per started minute of remaining cooldown: 125 seconds gives ceil(2.08)
	/// = 3. With too little gold, a prompt routes to StoreCallBack; nothing happens when GetCD
	/// fails.
	/// </summary>
	public virtual void OnCleanCD(int iSel)
	{
		if (iSel == 0)
		{
			cPlayerProp.cCDown cCDown = new cPlayerProp.cCDown();
			if (main.g_PlayerProp.GetCD(24, cCDown))
			{
				float seconds = (float)cCDown.iTime;
				int cost = Mathf.CeilToInt(seconds / 60f);
				if (main.g_PlayerProp.iResGold < cost)
				{
					cGUIForm form = main.g_DesktopGame.GetForm(typeof(cFormMultiUse));
					if (form != null)
					{
						(form as cFormMultiUse).m_OnSelected = this.StoreCallBack;
						(form as cFormMultiUse).SetContent(string.Empty, main.g_StringTable.GetMessage("multiuse", 3));
						(form as cFormMultiUse).Popup();
					}
				}
				else
				{
					int cdType = (int)CT_CoolDown.e.CD_ALCHEMY;
					string str = "clean_cd " + cdType.ToString();
					TcpSocket.MudServerMgr.SInput.SendData(str);
				}
			}
		}
	}

	/// <summary>
	/// Clears the highlight of the old slot and highlights the new one; clicking the slot that is
	/// already selected changes nothing.
	/// </summary>
	public virtual void OnPanelClick(cGUIBase obj)
	{
		if (this.m_SelectedPanel != -1 && this.m_SelectedPanel != obj.m_iTag)
		{
			this.SetPanelOn(this.m_SelectedPanel, false);
		}
		if (this.m_SelectedPanel != obj.m_iTag)
		{
			this.m_SelectedPanel = obj.m_iTag;
			this.SetPanelOn(this.m_SelectedPanel, true);
			// The sell button and the value labels depend on the selected slot.
			this.CheckButtonState();
		}
	}

	/// <summary>
	/// With less than 1 gold the box is forced back to unchecked; otherwise the user's choice
	/// stands.
	/// </summary>
	public virtual void OnCheckChange(cGUIBase obj)
	{
		cGUICheckBox checkBox = obj as cGUICheckBox;
		if (main.g_PlayerProp.iResGold < 1)
		{
			checkBox.m_bDown = false;
			checkBox.ToggleImage();
		}
	}

	/// <summary>
	/// Builds "alchemy {tag+2} {slot+1}"; only tag 0 reaches the final send, while tags 1 and 2
	/// return after opening a prompt whose callback sends the command itself.
	/// </summary>
	public virtual void OnButtonClick(cGUIButton obj)
	{
		bool flag = true;
		string text = null;
		// The checkbox state becomes the trailing 0/1 argument, for example "alchemy 2 3 1" for
		// slot index 2 with the box checked.
		int checkedFlag = (!this.m_CheckBtn.IsDown()) ? 0 : 1;
		if (this.m_SelectedPanel == -1)
		{
			return;
		}
		cFormSysVIM sysVIM = null;
		sysVIM = main.g_DesktopGame.GetForm(typeof(cFormSysVIM)) as cFormSysVIM;
		text = string.Format("alchemy {0} {1}", obj.m_iTag + 2, this.m_SelectedPanel + 1);
		switch (obj.m_iTag)
		{
		case 0:
		{
			cPlayerProp.cCDown cCDown = new cPlayerProp.cCDown();
			// When cooldown 24 has the FLAG_EXPIRED flag and spend flag 14 is set, clean_cd is
			// sent, and the code then continues to send the alchemy command as well.
			if (main.g_PlayerProp.GetCD(24, cCDown) && cCDown.iFlag == cPlayerProp.cCDown.FLAG_EXPIRED && main.g_PlayerProp.m_bSpendFlag[14] == flag)
			{
				int cdType = (int)CT_CoolDown.e.CD_ALCHEMY;
				string str = "clean_cd " + cdType.ToString();
				TcpSocket.MudServerMgr.SInput.SendData(str);
			}
			else if (main.g_PlayerProp.GetCD(24, cCDown) && cCDown.iFlag == cPlayerProp.cCDown.FLAG_EXPIRED)
			{
				cFormAskSpend askSpend = main.g_DesktopGame.GetForm(typeof(cFormAskSpend)) as cFormAskSpend;
				if (askSpend != null)
				{
					askSpend.SetSpendCheck(14);
					askSpend.ShowCleanCD(24, this.OnCleanCD);
				}
				return;
			}
			text += " " + checkedFlag.ToString();
			break;
		}
		case 1:
			// Spend flag 15 skips confirmation; otherwise the prompt shows a price that is one
			// higher for slot indices 1 and 3.
			if (main.g_PlayerProp.m_bSpendFlag[15] == flag)
			{
				this.OnMultiUse(0);
			}
			else
			{
				cFormAskSpend askSpend = main.g_DesktopGame.GetForm(typeof(cFormAskSpend)) as cFormAskSpend;
				if (askSpend != null)
				{
					askSpend.SetSpendCheck(15);
					string content = null;
					content = main.g_StringTable.GetMessage("armyinfo", 8);
					int price = 0;
					switch (this.m_SelectedPanel)
					{
					case 0:
					case 2:
						price = main.g_PlayerProp.iAlcForcePrize;
						break;
					case 1:
					case 3:
						price = main.g_PlayerProp.iAlcForcePrize + 1;
						break;
					}
					content = string.Format(content, price);
					askSpend.SetContent(content);
					askSpend.m_OnSelected = this.OnMultiUse;
					askSpend.Popup();
				}
			}
			return;
		case 2:
		{
			// Selling is refused when the slot is empty, or when one unit's m_Cry added to current
			// crystals would go past the crystal maximum.
			AlchemyItem alchemyItem = main.g_PlayerProp.cAlcItem[this.m_SelectedPanel];
			if (alchemyItem.m_Num == 0)
			{
				if (sysVIM != null)
				{
					sysVIM.Parse(main.g_StringTable.GetString("12717003", "string_content"));
				}
				return;
			}
			if (main.g_PlayerProp.iResCrystal + alchemyItem.m_Cry > main.g_PlayerProp.iResCrystalMax)
			{
				if (sysVIM != null)
				{
					sysVIM.Parse(main.g_StringTable.GetString("12701004", "string_content"));
				}
				return;
			}
			cFormMultiUse multiUse = main.g_DesktopGame.GetForm(typeof(cFormMultiUse)) as cFormMultiUse;
			if (multiUse != null)
			{
				multiUse.SetContent(main.g_StringTable.GetMessage("multiuse", 2), main.g_StringTable.GetMessage("alchemy_0004"));
				multiUse.m_OnSelected = this.OnSell;
				multiUse.Popup();
			}
			return;
		}
		}
		TcpSocket.MudServerMgr.SInput.SendData(text);
	}

	/// <summary>
	/// Choice 0 sends "alchemy 4" with the 1-based slot.
	/// </summary>
	public virtual void OnSell(int btn)
	{
		if (btn == 0)
		{
			TcpSocket.MudServerMgr.SInput.SendData("alchemy 4 " + (this.m_SelectedPanel + 1));
		}
	}

	/// <summary>
	/// Choice 0 either routes the player to the store prompt when gold is below iAlcForcePrize, or
	/// sends "alchemy 3 {slot+1} {check}", for example "alchemy 3 4 1".
	/// </summary>
	public virtual void OnMultiUse(int btn)
	{
		if (btn == 0)
		{
			if (main.g_PlayerProp.iResGold < main.g_PlayerProp.iAlcForcePrize)
			{
				cGUIForm form = main.g_DesktopGame.GetForm(typeof(cFormMultiUse));
				if (form != null)
				{
					string content = null;
					content = main.g_StringTable.GetMessage("multiuse", 3);
					(form as cFormMultiUse).SetContent(main.g_StringTable.GetMessage("multiuse", 2), content);
					(form as cFormMultiUse).m_OnSelected = this.StoreCallBack;
					(form as cFormMultiUse).Popup();
				}
			}
			else
			{
				string text = string.Format("alchemy 3 {0}", this.m_SelectedPanel + 1);
				int checkedFlag = (!this.m_CheckBtn.IsDown()) ? 0 : 1;
				text += " " + checkedFlag.ToString();
				TcpSocket.MudServerMgr.SInput.SendData(text);
			}
		}
	}

	/// <summary>
	/// Choice 0 hands over to CashFlowControl.
	/// </summary>
	public virtual void StoreCallBack(int btn)
	{
		if (btn == 0)
		{
			main.g_PlayerProp.CashFlowControl();
		}
	}

	/// <summary>
	/// type is the slot index 0..3 and num selects texture num-1, so num must be 1..3. It resets
	/// position and alpha and stamps the start time that OnPaint animates from.
	/// </summary>
	public virtual void SetAddEfx(int type, int num)
	{
		this.m_efxPanel = type;
		this.m_Obj[type].m_Efx.m_Rect.y = this.m_efxRect.y;
		this.m_Obj[type].m_Efx.m_fAlpha = 1f;
		this.m_Obj[type].m_Efx.SetVisible(true);
		this.m_Obj[type].m_Efx.m_GUIStyle.normal.background = this.m_efxTexture[num - 1];
		this.m_startTime = Time.realtimeSinceStartup;
	}

	/// <summary>
	/// A disabled button gets a null click handler, so clicks on it do nothing until it is enabled
	/// again.
	/// </summary>
	public virtual void SetButtonMode(cGUIButton inBtn, bool enable)
	{
		if (enable)
		{
			inBtn.m_OnMouseClick = button => this.OnButtonClick(button as cGUIButton);
			inBtn.m_GUIStyle.normal.textColor = cGUIDesktop.g_GUIColor["90701001"];
			inBtn.m_GUIStyle.hover.textColor = cGUIDesktop.g_GUIColor["90701001"];
			inBtn.SetIcon("Assets/Resources/Interface/Texture/Btn059.tga");
			inBtn.SetHoverIcon("Assets/Resources/Interface/Texture/Btn060.tga");
		}
		else
		{
			inBtn.m_OnMouseClick = null;
			inBtn.m_GUIStyle.normal.textColor = cGUIDesktop.g_GUIColor["90701002"];
			inBtn.m_GUIStyle.hover.textColor = cGUIDesktop.g_GUIColor["90701002"];
			inBtn.SetIcon("Assets/Resources/Interface/Texture/Btn084.tga");
			inBtn.SetHoverIcon(null);
		}
	}

	/// <summary>
	/// Button 0 needs remaining times, button 1 needs gold of at least iAlcForcePrize, and button 2
	/// needs items in the selected slot.
	/// </summary>
	public virtual void CheckButtonState()
	{
		if (main.g_PlayerProp.iAlcTimes == 0)
		{
			this.SetButtonMode(this.m_Btn[0], false);
		}
		else
		{
			this.SetButtonMode(this.m_Btn[0], true);
		}
		if (main.g_PlayerProp.iResGold < main.g_PlayerProp.iAlcForcePrize)
		{
			this.SetButtonMode(this.m_Btn[1], false);
		}
		else
		{
			this.SetButtonMode(this.m_Btn[1], true);
		}
		if (this.m_SelectedPanel != -1)
		{
			if (main.g_PlayerProp.cAlcItem[this.m_SelectedPanel].m_Num == 0)
			{
				this.SetButtonMode(this.m_Btn[2], false);
			}
			else
			{
				this.SetButtonMode(this.m_Btn[2], true);
			}
		}
		if (this.m_SelectedPanel != -1)
		{
			int val = 0;
			// Total sell value is count times crystals per item: 5 items at 12 each shows 60.
			val = main.g_PlayerProp.cAlcItem[this.m_SelectedPanel].m_Num * main.g_PlayerProp.cAlcItem[this.m_SelectedPanel].m_Cry;
			this.m_labVal[3].SetCaption(val.ToString());
			val = main.g_PlayerProp.iAlcForcePrize;
			switch (this.m_SelectedPanel)
			{
			case 0:
			case 2:
				this.m_labVal[2].SetCaption(val.ToString());
				break;
			case 1:
			case 3:
				// Slot indices 1 and 3 cost one more: a price of 10 shows 11.
				val++;
				this.m_labVal[2].SetCaption(val.ToString());
				break;
			}
		}
	}
}
