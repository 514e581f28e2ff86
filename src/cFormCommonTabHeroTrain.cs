/*
 * Drives a hero training tab inside a common form. Widgets are bound by ID as they are created,
 * and OnReady sets their captions and colours. OnShow sets caps from the VIP level and then
 * refreshes everything. Picking a hero (SetHero, then UpdateHeroTrain) records m_iSelHeroID, fills
 * in the stat labels and works out the soul cost and experience gain for speeding up training.
 * While the tab is visible, OnPaint re-runs UpdateCD, UpdateTrainBtn and UpdateSpecialTrain once
 * per second. Player actions end as text commands sent through TcpSocket.MudServerMgr.SInput,
 * often after a confirmation popup whose callback checks the cost again.
 */
using System;
using UnityEngine;

[System.Serializable]
public class cFormCommonTabHeroTrain : cFormCommonTab
{
	public cGUIButton m_BtnInfo;
	public cGUILabel[] m_LblAbTitle;
	public cGUILabel[] m_LblAbility;
	public cGUIHeroList m_PanHeroList;
	public cGUILabel[] m_LblTrainTitle;
	public cGUILabel[] m_LblTrainEnTitle;
	public cGUILabel m_LblHour;
	public cGUILabel m_LblPrecrnt;
	public cGUILabel m_LblNeedCr;
	public cGUILabel m_LblNeedGo;
	public cGUILabel m_LblExp;
	public cGUILabel m_LblTrainCD;
	public cGUIButton m_BtnTrain;
	public cGUIButton m_BtnAddSlot;
	public cGUIButton[] m_BtnRight;
	public cGUIButton[] m_BtnLeft;
	public cGUILabel m_LblAddExp;
	public cGUILabel m_LblNeedSo;
	public cGUILabel m_LblCD;
	public cGUIButton m_BtnCD;
	public cGUIButton m_BtnEn;
	public cGUIButton m_BtnEnd;
	public cGUIPanel m_PanRes;
	public cGUIPanel m_PanCD;
	public cGUITabControl m_Tab;
	public cGUILabel m_pHeroName;
	public cGUILabel m_pHeroLv;
	public cGUILabel m_pSlot;
	public cGUILabel m_pSlotTitle;
	public cGUILabel m_turn;
	public cGUILabel m_turnneed;
	public cGUILabel m_SpecialExpTitle;
	public cGUILabel m_SpecialExpLabel;
	public cGUIButton m_BtnReborn;
	public cGUILabel[] m_LblCostTitle;
	/// <summary>
	/// ID of the hero on show. It stays 0 until SetHero accepts a hero, and OnInfo and OnReborn do
	/// nothing while it is 0 or less.
	/// </summary>
	public int m_iSelHeroID;
	/// <summary>
	/// Set only by UpdateCD from the selected hero's remaining training time. It chooses the branch
	/// taken by OnTrain and OnTrainEnd, and while true UpdateTrainBtn hides all four mode arrows.
	/// </summary>
	public bool m_bTrainStart;
	/// <summary>
	/// Chosen training duration. It stays eNone until the first hero is picked, and UpdateTrainBtn
	/// treats the integer values 1 and 5 as the ends of the arrow range.
	/// </summary>
	public eHeroTrainTime m_iCurTrainTimeMode;
	public eHeroTrainType m_iCurTrainTypeMode;
	/// <summary>
	/// Speed-up mode, 0 or 1. The special-train arrows keep it between 0 and
	/// m_iMaxSpecialTrainMode.
	/// </summary>
	public int m_iCurSpecialTrainMode;
	/// <summary>
	/// Set by OnShow: 1 for VIP levels 5 to 10, otherwise 0. At 0 both special-train arrows stay
	/// hidden.
	/// </summary>
	public int m_iMaxSpecialTrainMode;
	/// <summary>
	/// Seconds added up by OnPaint since the last periodic refresh.
	/// </summary>
	public float m_fUpdateTime;
	/// <summary>
	/// Soul cost of a mode-0 speed-up, worked out again each time UpdateHeroTrain runs.
	/// </summary>
	public int m_iTrainNeedSoul;
	/// <summary>
	/// VIP cap on the training-rate mode. OnRight won't step past it and UpdateTrainBtn hides the
	/// right arrow at it.
	/// </summary>
	public int m_iVIPTrainModeTypeMax;
	/// <summary>
	/// VIP cap on the duration mode. Only UpdateTrainBtn applies it, by hiding the right arrow.
	/// </summary>
	public int m_iVIPTrainTimeMax;
	public cGUIButton m_SpecialTrainLeft;
	public cGUIButton m_SpecialTrainRight;
	public cGUILabel m_SpecialTrainTitle;
	public cGUILabel m_SpecilaTrainLabel;
	public cGUIPanel m_SpecialTrainIcon;
	/// <summary>
	/// Base experience for a speed-up. Mode 0 shows three times this value and mode 1 shows it
	/// once.
	/// </summary>
	public int m_iTrainAddExp;

	public cFormCommonTabHeroTrain()
	{
		// These array sizes must cover every m_iTag that OnNewComponent stores and every index
		// that OnLanguage reads; a larger tag would throw.
		m_LblAbTitle = new cGUILabel[7];
		m_LblAbility = new cGUILabel[7];
		m_LblTrainTitle = new cGUILabel[3];
		m_LblTrainEnTitle = new cGUILabel[2];
		m_BtnRight = new cGUIButton[2];
		m_BtnLeft = new cGUIButton[2];
		m_LblCostTitle = new cGUILabel[3];
		// Left as eNone so that UpdateHeroTrain fills in defaults the first time a hero is picked.
		m_iCurTrainTimeMode = eHeroTrainTime.eNone;
		m_iCurTrainTypeMode = eHeroTrainType.eNone;
	}

	/// <summary>
	/// Seconds between the refreshes OnPaint makes while the tab is visible.
	/// </summary>
	[System.NonSerializedAttribute]
	static public float s_fUpdateTime = 1;

	/// <summary>
	/// Multiplier in the soul cost: summed building level × 10 × 3.
	/// </summary>
	[System.NonSerializedAttribute]
	static public int m_iTrainSoulBase = 10;

	/// <summary>
	/// Multiplier in the experience gain: summed building level × 1200.
	/// </summary>
	[System.NonSerializedAttribute]
	static public int m_iTrainExpBase = 1200;

	/// <summary>
	/// Called once for each created widget. The widget is matched by m_ID and kept in a field, or
	/// stored at m_iTag in an array, and buttons get their click handlers here, so every widget
	/// must be bound before OnLanguage runs.
	/// </summary>
	public override void OnNewComponent(cGUIBase obj)
	{
		String id;
		id = obj.m_ID;
		if (id == "abtitle")m_LblAbTitle[obj.m_iTag] = obj as cGUILabel;
		else if (id == "lblability")m_LblAbility[obj.m_iTag] = obj as cGUILabel;
		else if (id == "btninfo"){m_BtnInfo = obj as cGUIButton;m_BtnInfo.m_OnMouseClick = OnInfo;}
		else if (id == "heropanel"){m_PanHeroList = obj as cGUIHeroList;m_PanHeroList.m_OnHeroClick = OnHeroClick;}
		else if (id == "traintitle")m_LblTrainTitle[obj.m_iTag] = obj as cGUILabel;
		else if (id == "hour")m_LblHour = obj as cGUILabel;
		else if (id == "prec")m_LblPrecrnt = obj as cGUILabel;
		else if (id == "needcr")m_LblNeedCr = obj as cGUILabel;
		else if (id == "needgo")m_LblNeedGo = obj as cGUILabel;
		else if (id == "exp")m_LblExp = obj as cGUILabel;
		else if (id == "traincd")m_LblTrainCD = obj as cGUILabel;
		else if (id == "btntrain"){m_BtnTrain = obj as cGUIButton;m_BtnTrain.m_OnMouseClick = OnTrain;}
		else if (id == "btnend"){m_BtnEnd = obj as cGUIButton;m_BtnEnd.m_OnMouseClick = OnTrainEnd;}
		else if (id == "entitle")m_LblTrainEnTitle[obj.m_iTag] = obj as cGUILabel;
		else if (id == "needso")m_LblNeedSo = obj as cGUILabel;
		else if (id == "addexp")m_LblAddExp = obj as cGUILabel;
		else if (id == "cd")
		{
			// The CD label, btncd and cdpanel all lead to OnCDClick, so clicking any part of the
			// cooldown area starts clearing it.
			m_LblCD = obj as cGUILabel;
			m_LblCD.m_OnMouseClick = OnCDClick;
		}
		else if (id == "btncd"){m_BtnCD = obj as cGUIButton;m_BtnCD.m_OnMouseClick = OnCDClick;}
		else if (id == "btnen"){m_BtnEn = obj as cGUIButton;m_BtnEn.m_OnMouseClick = OnRapid;}
		else if (id == "btnr"){m_BtnRight[obj.m_iTag] = obj as cGUIButton;m_BtnRight[obj.m_iTag].m_OnMouseClick = OnRight;}
		else if (id == "btnl"){m_BtnLeft[obj.m_iTag] = obj as cGUIButton;m_BtnLeft[obj.m_iTag].m_OnMouseClick = OnLeft;}
		else if (id == "needres")m_PanRes = obj as cGUIPanel;
		else if (id == "tab")m_Tab = obj as cGUITabControl;	
		else if (id == "cdpanel")
		{
			m_PanCD = obj as cGUIPanel;
			m_PanCD.m_OnMouseClick = OnCDClick;
		}
		else if (id == "name")m_pHeroName = obj as cGUILabel;
		else if (id == "lv")m_pHeroLv = obj as cGUILabel;
		else if (id == "slottitle")m_pSlotTitle = obj as cGUILabel;
		else if (id == "slot")m_pSlot = obj as cGUILabel;
		else if (id == "addslot"){m_BtnAddSlot = obj as cGUIButton;m_BtnAddSlot.m_OnMouseClick = OnAddSlot;}
		else if (id == "costtitle")m_LblCostTitle[obj.m_iTag] = obj as cGUILabel;
		else if (id == "cdicon")obj.SetIgnoreMouse(true);
		else if (id == "SpecialTrainTitle")m_SpecialTrainTitle = obj as cGUILabel;
		else if (id == "SpecialTrainLabel"){m_SpecilaTrainLabel = obj as cGUILabel;}
		else if (id == "SpecialTrainLeft")
		{
			m_SpecialTrainLeft = obj as cGUIButton;
			m_SpecialTrainLeft.m_OnMouseClick = OnSpecialTrainLeftClick;
		}
		else if (id == "SpecialTrainRight")
		{
			m_SpecialTrainRight = obj as cGUIButton;
			m_SpecialTrainRight.m_OnMouseClick = OnSpecialTrainRightClick;
		}
		else if (id == "SpecialTrainIcon"){m_SpecialTrainIcon = obj as cGUIPanel;}
		else if (id == "turn")m_turn = obj as cGUILabel;
		else if (id == "turnneed")m_turnneed = obj as cGUILabel;
		else if (id == "SpecialExpTitle")m_SpecialExpTitle = obj as cGUILabel;
		else if (id == "SpecialExpLabel")m_SpecialExpLabel = obj as cGUILabel;
		else if (id == "reborn")
		{
			m_BtnReborn = obj as cGUIButton;
			// The lambda drops the sender because OnReborn takes no arguments.
			m_BtnReborn.m_OnMouseClick = sender => OnReborn();
		}
	}

	public override void OnReady()
	{
		// Captions go first because OnLanguage reads fields that were bound in OnNewComponent.
		OnLanguage();
		m_PanHeroList.m_bMarkHeroTraining = true;
	}

	/// <summary>
	/// Steps the speed-up mode down, clamping at 0, then redraws the cost area.
	/// </summary>
	public virtual void OnSpecialTrainLeftClick(cGUIBase obj)
	{
		if (m_iCurSpecialTrainMode <= 0)
			m_iCurSpecialTrainMode = 0;
		else
			m_iCurSpecialTrainMode--;
		UpdateSpecialTrain();
	}

	public virtual void OnSpecialTrainRightClick(cGUIBase obj)
	{
		// Clamps at m_iMaxSpecialTrainMode, so with a maximum of 0 the mode stays 0.
		if (m_iCurSpecialTrainMode >= m_iMaxSpecialTrainMode)
			m_iCurSpecialTrainMode = m_iMaxSpecialTrainMode;
		else
			m_iCurSpecialTrainMode++;
		UpdateSpecialTrain();
	}

	public virtual void OnReborn()
	{
		// The cast to UnityEngine.Object uses Unity's overloaded truth test, so a destroyed
		// desktop counts as absent as well as null.
		if (m_iSelHeroID > 0 && (UnityEngine.Object)main.g_DesktopGame)
		{
			cGUIForm form = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormRebornInfo));
			if (form != null)
			{
				(form as cFormRebornInfo).SetHero(m_iSelHeroID);
				form.ShowToFront();
			}
		}
	}

	/// <summary>
	/// Chooses the cost, icon, label and experience shown for a speed-up. Mode 0 costs
	/// m_iTrainNeedSoul, or "1" when m_VirtualSpecialTrain is nonzero, and shows 3 ×
	/// m_iTrainAddExp. Mode 1 costs gold equal to min(m_GoldFly_Time + 1, 20) and shows
	/// m_iTrainAddExp once.
	/// </summary>
	public virtual void UpdateSpecialTrain()
	{
		// With no special modes allowed, both arrows hide and the mode-0 layout is shown whatever
		// m_iCurSpecialTrainMode holds.
		if(m_iMaxSpecialTrainMode == 0)
		{
			m_SpecialTrainLeft.Hide();
			m_SpecialTrainRight.Hide();
			if(main.g_PlayerProp.m_VirtualSpecialTrain == 0)
			{
				m_LblNeedSo.SetCaption(m_iTrainNeedSoul.ToString());
				m_SpecialTrainIcon.SetIcon("Assets/Resources/Interface/Texture/In_icon005.tga");
				m_SpecilaTrainLabel.SetCaption(main.g_StringTable.GetMessage("commontab_herotrain_0020"));
				m_LblAddExp.SetCaption((m_iTrainAddExp * 3).ToString());
			}
			else
			{
				m_LblNeedSo.SetCaption("1");
				m_SpecialTrainIcon.SetIcon("Assets/Resources/Interface/Texture/In_icon064.tga");
				m_SpecilaTrainLabel.SetCaption(main.g_StringTable.GetMessage("commontab_herotrain_0026"));
				m_LblAddExp.SetCaption((m_iTrainAddExp * 3).ToString());
			}
		}
		else
		{
			// Only 0 and 1 are handled; any other value leaves the labels as they were.
			switch(m_iCurSpecialTrainMode)
			{
				case 0:
					m_SpecialTrainLeft.Hide();
					m_SpecialTrainRight.Show();
					if(main.g_PlayerProp.m_VirtualSpecialTrain == 0)
					{
						m_LblNeedSo.SetCaption(m_iTrainNeedSoul.ToString());
						m_SpecialTrainIcon.SetIcon("Assets/Resources/Interface/Texture/In_icon005.tga");
						m_SpecilaTrainLabel.SetCaption(main.g_StringTable.GetMessage("commontab_herotrain_0020"));
						m_LblAddExp.SetCaption((m_iTrainAddExp * 3).ToString());
					}
					else
					{
						m_LblNeedSo.SetCaption("1");
						m_SpecialTrainIcon.SetIcon("Assets/Resources/Interface/Texture/In_icon064.tga");
						m_SpecilaTrainLabel.SetCaption(main.g_StringTable.GetMessage("commontab_herotrain_0026"));
						m_LblAddExp.SetCaption((m_iTrainAddExp * 3).ToString());
					}
					break;
				case 1:
					m_SpecialTrainLeft.Show();
					m_SpecialTrainRight.Hide();
					// Price is capped at 20. For example, m_GoldFly_Time 4 gives 5, and 25 gives
					// 20.
					int priceGold = main.g_PlayerProp.m_GoldFly_Time + 1 < 20 ? main.g_PlayerProp.m_GoldFly_Time + 1 : 20;
					m_LblNeedSo.SetCaption(priceGold.ToString());
					m_SpecialTrainIcon.SetIcon("Assets/Resources/Interface/Texture/In_icon001.tga");
					m_SpecilaTrainLabel.SetCaption(main.g_StringTable.GetMessage("commontab_herotrain_0021"));
					m_LblAddExp.SetCaption(m_iTrainAddExp.ToString());
					break;
			}
		}
	}

	public override void OnLanguage()
	{    	
		// Sets fixed captions and colours only; the hero-specific text is filled in by SetHero and
		// the Update methods.
		m_BtnInfo.SetCaption(main.g_StringTable.GetMessage("UIAllinfo_000"));
		m_LblAbTitle[0].SetCaption(main.g_StringTable.GetMessage("heroprop0000"));
		m_LblAbTitle[0].SetTextColor(cGUIDesktop.g_GUIColor["90701006"]);
		m_LblAbTitle[1].SetCaption(main.g_StringTable.GetMessage("heroprop0001"));
		m_LblAbTitle[1].SetTextColor(cGUIDesktop.g_GUIColor["90701006"]);
		m_LblAbTitle[2].SetCaption(main.g_StringTable.GetMessage("heroprop0002"));
		m_LblAbTitle[2].SetTextColor(cGUIDesktop.g_GUIColor["90701006"]);
		m_LblAbTitle[3].SetCaption(main.g_StringTable.GetMessage("heroprop0003"));
		m_LblAbTitle[3].SetTextColor(cGUIDesktop.g_GUIColor["90701006"]);
		m_LblAbTitle[4].SetCaption(main.g_StringTable.GetMessage("heroprop0004"));
		m_LblAbTitle[4].SetTextColor(cGUIDesktop.g_GUIColor["90701006"]);
		m_LblAbTitle[5].SetCaption(main.g_StringTable.GetMessage("heroprop0005"));
		m_LblAbTitle[5].SetTextColor(cGUIDesktop.g_GUIColor["90701006"]);
		m_LblAbTitle[6].SetCaption(main.g_StringTable.GetMessage("heroprop0010"));
		m_LblAbTitle[6].SetTextColor(cGUIDesktop.g_GUIColor["90701006"]);
		
		m_LblAbility[0].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		m_LblAbility[1].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		m_LblAbility[2].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		m_LblAbility[3].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		m_LblAbility[4].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		m_LblAbility[5].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		m_LblAbility[6].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		
		m_SpecialExpTitle.SetTextColor(cGUIDesktop.g_GUIColor["90701006"]);
		m_SpecialExpTitle.SetCaption(main.g_StringTable.GetMessage("commontab_herotrain_0004"));
		m_SpecialExpLabel.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		
		m_turn.SetTextColor(cGUIDesktop.g_GUIColor["90701014"]);
		m_turnneed.SetTextColor(cGUIDesktop.g_GUIColor["90701014"]);
		m_turnneed.SetCaption(main.g_StringTable.GetMessage("heroprop0009"));
		m_turn.SetCaption(main.g_StringTable.GetMessage("commontab_hero_0001"));
		
		m_LblCD.SetTextColor(cGUIDesktop.g_GUIColor["90701005"]);
		m_SpecilaTrainLabel.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		m_BtnReborn.SetCaption(main.g_StringTable.GetMessage("commontab_hero_0002"));
		m_BtnReborn.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);                     	
		
		m_SpecialTrainTitle.SetTextColor(cGUIDesktop.g_GUIColor["90701006"]);
		m_SpecialTrainTitle.SetCaption(main.g_StringTable.GetMessage("commontab_herotrain_0022"));
		
		// The count of 3 matches the size of m_LblCostTitle set in the constructor.
		for(int i = 0; i < 3; i++)
		{
			m_LblCostTitle[i].SetCaption(main.g_StringTable.GetMessage("armyinfo_0004"));
			m_LblCostTitle[i].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		}
		m_LblTrainTitle[0].SetTextColor(cGUIDesktop.g_GUIColor["90701006"]);
		m_LblTrainTitle[0].SetCaption(main.g_StringTable.GetMessage("commontab_herotrain_0002"));
		m_LblTrainTitle[1].SetTextColor(cGUIDesktop.g_GUIColor["90701006"]);
		m_LblTrainTitle[1].SetCaption(main.g_StringTable.GetMessage("commontab_herotrain_0003"));
		m_LblTrainTitle[2].SetTextColor(cGUIDesktop.g_GUIColor["90701006"]);
		m_LblTrainTitle[2].SetCaption(main.g_StringTable.GetMessage("commontab_herotrain_0004"));
		
		m_LblTrainEnTitle[0].SetTextColor(cGUIDesktop.g_GUIColor["90701006"]);
		m_LblTrainEnTitle[0].SetCaption(main.g_StringTable.GetMessage("commontab_herotrain_0006"));
		m_LblTrainEnTitle[1].SetTextColor(cGUIDesktop.g_GUIColor["90701006"]);
		m_LblTrainEnTitle[1].SetCaption(main.g_StringTable.GetMessage("commontab_herotrain_0007"));
		
		m_LblHour.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		m_LblPrecrnt.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		m_LblNeedCr.SetTextColor(cGUIDesktop.g_GUIColor["90701007"]);
		m_LblNeedGo.SetTextColor(cGUIDesktop.g_GUIColor["90701007"]);
		m_LblExp.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		m_LblTrainCD.SetTextColor(cGUIDesktop.g_GUIColor["90701011"]);
		m_BtnTrain.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		m_BtnTrain.SetCaption(main.g_StringTable.GetMessage("commontab_herotrain_0011"));
		m_BtnEnd.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		m_BtnEnd.SetCaption(main.g_StringTable.GetMessage("commontab_herotrain_0012"));
		
		m_LblAddExp.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		m_LblNeedSo.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		m_BtnEn.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		m_BtnEn.SetCaption(main.g_StringTable.GetMessage("commontab_herotrain_0013"));
		
		// Tab captions are written straight into m_TabString rather than set through SetCaption.
		m_Tab.m_TabString[0] = main.g_StringTable.GetMessage("commontab_herotrain_0000");
		m_Tab.m_TabString[1] = main.g_StringTable.GetMessage("commontab_herotrain_0001");
		
		m_pHeroName.SetTextColor(cGUIDesktop.g_GUIColor["90701011"]);
		m_pHeroLv.SetTextColor(cGUIDesktop.g_GUIColor["90701014"]);
		
		m_pSlotTitle.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		m_pSlotTitle.SetCaption(main.g_StringTable.GetMessage("commontab_herotrain_0009"));
		m_pSlot.SetTextColor(cGUIDesktop.g_GUIColor["90701007"]);
		m_BtnAddSlot.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		m_BtnAddSlot.SetCaption(main.g_StringTable.GetMessage("commontab_herotrain_0010"));

	}

	public virtual void OnHeroClick(cHero pHero)
	{
		SetHero(pHero);
	}

	/// <summary>
	/// A null hero or a hero ID of 0 or less is ignored, leaving the earlier selection and labels
	/// in place.
	/// </summary>
	public virtual void SetHero(cHero pHero)
	{
		if (pHero == null) return;
		if (pHero.m_iID <= 0) return;
		
		// Highlights the hero in the list. The false flag differs from the true that UpdateUI
		// passes.
		m_PanHeroList.SelHero(pHero.m_iID,false);
			
		// Integer division by 100 drops the remainder, so a value of 1234 shows as 12.
		m_LblAbility[0].SetCaption((pHero.m_iLeaderShip / 100).ToString());
		m_LblAbility[1].SetCaption((pHero.m_iTactics / 100).ToString());
		m_LblAbility[2].SetCaption((pHero.m_iMagic / 100).ToString());
		// Shows the current army over CalcTotalTroop(false), for example "300/500".
		m_LblAbility[3].SetCaption(pHero.m_iArmy.ToString() + "/" + pHero.CalcTotalTroop(false).ToString());
		m_LblAbility[4].SetCaption(main.g_StringTable.GetString(pHero.m_iClass.ToString(),"class_name"));
		
		String strSkill = main.g_StringTable.GetString(pHero.m_iSkill.ToString(),"skill_name");
		m_LblAbility[5].SetCaption(strSkill);
		// Rebirth needs level 60 plus 5 for each earlier rebirth. With 2 rebirths the threshold is
		// 70, and the button is enabled only once m_iLevel is 70 or more.
		int newLv = 60 + pHero.m_iReBirth*5;
		m_turn.SetCaption(main.g_StringTable.GetMessage("commontab_hero_0001") +newLv.ToString());
		m_turnneed.SetCaption(main.g_StringTable.GetMessage("heroprop0009")+" "+pHero.m_iReBirth.ToString());
		if ( newLv <= pHero.m_iLevel )
		{
			m_BtnReborn.m_bEnabled = true;
			m_BtnReborn.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		}
		else
		{
			m_BtnReborn.m_bEnabled = false;
			m_BtnReborn.SetTextColor(cGUIDesktop.g_GUIColor["90701003"]);
		}                                                                        	
		int stuntLevel = pHero.m_iStuntLevel;
		// A stunt level of 0 means the hero has no stunt, and the label shows the heroprop0011
		// text in the default colour.
		if (pHero.m_iStuntLevel != 0)
		{	
			String strSkill2 = main.g_StringTable.GetString(pHero.m_iStunt.ToString(),"hero_sp_name");
			int iSkill2Rank = main.g_StringTable.GetInt(pHero.m_iStunt.ToString(),"sp_skill_rank");
			// Ranks 1 to 3 each pick a colour; any other rank keeps the label's previous colour.
			switch (iSkill2Rank)
			{
				case 1: m_LblAbility[6].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]); break;
				case 2: m_LblAbility[6].SetTextColor(cGUIDesktop.g_GUIColor["90701011"]); break;
				case 3: m_LblAbility[6].SetTextColor(cGUIDesktop.g_GUIColor["90701012"]); break;

			}
			m_LblAbility[6].SetCaption(strSkill2+" Lv."+stuntLevel.ToString());
		}
		else
		{
			m_LblAbility[6].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
			m_LblAbility[6].SetCaption( main.g_StringTable.GetMessage("heroprop0011"));
		}

		// Stored before UpdateHeroTrain runs, because UpdateCD and UpdateTrainBtn look the hero up
		// again by this ID.
		m_iSelHeroID = pHero.m_iID;
		m_pHeroLv.SetCaption(main.g_StringTable.GetMessage("formationhero_0000") + pHero.m_iLevel.ToString());
		m_pHeroName.SetCaption(pHero.m_szName);
		// Hero types 0 to 3 pick the name colour; other types keep the colour already set.
		switch(pHero.m_iType)
		{
			case 3: m_pHeroName.SetTextColor(cGUIDesktop.g_GUIColor["90701007"]); break;
			case 2: m_pHeroName.SetTextColor(cGUIDesktop.g_GUIColor["90701012"]); break;
			case 1: m_pHeroName.SetTextColor(cGUIDesktop.g_GUIColor["90701011"]); break;
			case 0: m_pHeroName.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]); break;
		}
		
		UpdateHeroTrain(pHero);
	}

	private void UpdateHeroTrain(cHero pHero)
	{
		// On first use, eNone (0) becomes the 1-hour duration and the 100% rate.
		if ((int)m_iCurTrainTimeMode <= 0)
			m_iCurTrainTimeMode = eHeroTrainTime.eTrain1H;
		if ((int)m_iCurTrainTypeMode <= 0)
			m_iCurTrainTypeMode = eHeroTrainType.eTrainPrecent100;
		
		// UpdateCD must run before UpdateTrainBtn, since it sets m_bTrainStart, which decides
		// whether the arrows show.
		UpdateCD();
		UpdateTrainBtn();
		
		// Builds the experience table key from the level padded to three digits; level 7 gives
		// "13101007".
		String k = "13101{0:000}";
		k = System.String.Format(k,pHero.m_iLevel);
		int iExp = main.g_StringTable.GetInt(k,"exp_value");
		// Shows the table value minus the hero's m_iExp over the table value. A table value of
		// 1000 and m_iExp of 300 give "700/1000".
		m_LblExp.SetCaption((iExp  - pHero.m_iExp).ToString() + "/" + iExp.ToString());
		
		m_SpecialExpLabel.SetCaption((iExp  - pHero.m_iExp).ToString() + "/" + iExp.ToString());
					
		// Adds up the levels of every city object of server type 3. A null list or no objects
		// leaves 0, which makes both derived values 0.
		cCityObjData[] pDOList = main.g_CityManager.GetDObjectDataByServerType(3);
		int DefBuildingLevel = 0;
		if(pDOList != null)
		{
			for(int i=0;i<pDOList.Length;i++)
				DefBuildingLevel += pDOList[i].iLevel;
		}
		// Levels 2 and 3 sum to 5, giving a soul cost of 5 × 10 × 3 = 150 and an experience gain
		// of 5 × 1200 = 6000 (shown as 18000 in mode 0).
		m_iTrainNeedSoul = DefBuildingLevel * m_iTrainSoulBase * 3;
		m_iTrainAddExp = DefBuildingLevel * m_iTrainExpBase;
		
		// Same display logic as UpdateSpecialTrain, run here with the newly computed cost and
		// experience.
		if(m_iMaxSpecialTrainMode == 0)
		{
			m_SpecialTrainLeft.Hide();
			m_SpecialTrainRight.Hide();
			if(main.g_PlayerProp.m_VirtualSpecialTrain == 0)
			{
				m_LblNeedSo.SetCaption(m_iTrainNeedSoul.ToString());
				m_SpecialTrainIcon.SetIcon("Assets/Resources/Interface/Texture/In_icon005.tga");
				m_SpecilaTrainLabel.SetCaption(main.g_StringTable.GetMessage("commontab_herotrain_0020"));
				m_LblAddExp.SetCaption((m_iTrainAddExp * 3).ToString());
			}
			else
			{
				m_LblNeedSo.SetCaption("1");
				m_SpecialTrainIcon.SetIcon("Assets/Resources/Interface/Texture/In_icon064.tga");
				m_SpecilaTrainLabel.SetCaption(main.g_StringTable.GetMessage("commontab_herotrain_0026"));
				m_LblAddExp.SetCaption((m_iTrainAddExp * 3).ToString());
			}
		}
		else
		{
			switch(m_iCurSpecialTrainMode)
			{
				case 0:
					m_SpecialTrainLeft.Hide();
					m_SpecialTrainRight.Show();
					if(main.g_PlayerProp.m_VirtualSpecialTrain == 0)
					{
						m_LblNeedSo.SetCaption(m_iTrainNeedSoul.ToString());
						m_SpecialTrainIcon.SetIcon("Assets/Resources/Interface/Texture/In_icon005.tga");
						m_SpecilaTrainLabel.SetCaption(main.g_StringTable.GetMessage("commontab_herotrain_0020"));
						m_LblAddExp.SetCaption((m_iTrainAddExp * 3).ToString());
					}
					else
					{
						m_LblNeedSo.SetCaption("1");
						m_SpecialTrainIcon.SetIcon("Assets/Resources/Interface/Texture/In_icon064.tga");
						m_SpecilaTrainLabel.SetCaption(main.g_StringTable.GetMessage("commontab_herotrain_0026"));
						m_LblAddExp.SetCaption((m_iTrainAddExp * 3).ToString());
					}
					break;
				case 1:
					m_SpecialTrainLeft.Show();
					m_SpecialTrainRight.Hide();
					int priceGold = main.g_PlayerProp.m_GoldFly_Time + 1 < 20 ? main.g_PlayerProp.m_GoldFly_Time + 1 : 20;
					m_LblNeedSo.SetCaption(priceGold.ToString());
					m_SpecialTrainIcon.SetIcon("Assets/Resources/Interface/Texture/In_icon001.tga");
					m_SpecilaTrainLabel.SetCaption(main.g_StringTable.GetMessage("commontab_herotrain_0021"));
					m_LblAddExp.SetCaption(m_iTrainAddExp.ToString());
					break;
			}
		}
	}

	private void UpdateTrainBtn()
	{
		// During training all four arrows hide, so the modes can't be changed until training ends.
		if (m_bTrainStart)
		{
			m_BtnLeft[0].SetVisible(false);
			m_BtnRight[0].SetVisible(false);
			m_BtnLeft[1].SetVisible(false);
			m_BtnRight[1].SetVisible(false);
		}
		else
		{
			m_BtnLeft[0].SetVisible(true);
			m_BtnRight[0].SetVisible(true);
			// Index 0 is the duration arrows and index 1 the rate arrows. The left arrow hides at
			// 1 and the right arrow at 5.
			if( (int)m_iCurTrainTimeMode <= 0+1)
				m_BtnLeft[0].SetVisible(false);
			else if( (int)m_iCurTrainTimeMode >= 6-1)
				m_BtnRight[0].SetVisible(false);
			
			m_BtnLeft[1].SetVisible(true);
			m_BtnRight[1].SetVisible(true);
			if( (int)m_iCurTrainTypeMode <= 0+1)
				m_BtnLeft[1].SetVisible(false);
			else if( (int)m_iCurTrainTypeMode >= 6-1)
				m_BtnRight[1].SetVisible(false);
			// The VIP caps apply on top of the range limits. For example, with a rate cap of 3 at
			// VIP 1, the right rate arrow hides once the mode reaches 3.
			if( (int)m_iCurTrainTypeMode >= m_iVIPTrainModeTypeMax)
				m_BtnRight[1].SetVisible(false);
			if( (int)m_iCurTrainTimeMode >= m_iVIPTrainTimeMax)
				m_BtnRight[0].SetVisible(false);
		}
		
		// During training the captions show the modes stored on the hero when they are above 0,
		// not the player's current selection.
		cHero pHero = main.g_PlayerProp.GetHero(m_iSelHeroID);
		String str = "hero_train_time_{0:0000}";
		
		int index = (int)m_iCurTrainTimeMode;
		if (m_bTrainStart)
		{
			if (pHero != null)
			{
				if ((int)pHero.m_iTrainTimeType > 0)
					index = (int)pHero.m_iTrainTimeType;
			}
		}
		
		// The key is padded to four digits, so index 4 reads the entry "hero_train_time_0004".
		m_LblHour.SetCaption(main.g_StringTable.GetMessage(System.String.Format(str, index)));	
		
		str = "hero_train_mode_{0:0000}";
		index = (int)m_iCurTrainTypeMode;
		if (m_bTrainStart)
		{
			if (pHero != null)
			{
				if ((int)pHero.m_iTrainModeType > 0)
					index = (int)pHero.m_iTrainModeType;
			}
		}
		m_LblPrecrnt.SetCaption( main.g_StringTable.GetMessage(System.String.Format(str, index) ));
			
		
		
		// Costs always come from the current selection, even while a hero is training with other
		// modes.
		int iNeeds = GetTrainTimeNeedRes();
		m_LblNeedCr.SetCaption( iNeeds.ToString());
		
		iNeeds = GetTrainTypeNeedRes();
		m_LblNeedGo.SetCaption(iNeeds.ToString());
		
		// The icon follows GetTrainNeedType, the same split that OnTrain uses to tell a resource
		// cost from a gem cost.
		if (GetTrainNeedType() == 0)
			m_PanRes.SetIcon("Assets/Resources/Interface/Texture/In_icon002.tga");
		else
			m_PanRes.SetIcon("Assets/Resources/Interface/Texture/In_icon001.tga");
	}

	/// <summary>
	/// Returns 0 for the 1, 4 and 8 hour durations and 1 for 24 and 72 hours; eNone and any other
	/// value give 0.
	/// </summary>
	public virtual int GetTrainNeedType()
	{
		int iNeeds = 0;
		switch (m_iCurTrainTimeMode)
		{
			case eHeroTrainTime.eTrain1H: iNeeds = 0; break;
			case eHeroTrainTime.eTrain4H: iNeeds = 0; break;
			case eHeroTrainTime.eTrain8H: iNeeds = 0; break;
			case eHeroTrainTime.eTrain24H: iNeeds = 1; break;
			case eHeroTrainTime.eTrain72H: iNeeds = 1; break;
		}
		return iNeeds;
	}

	/// <summary>
	/// Cost of the chosen duration. When GetTrainNeedType is 0, OnTrain counts it as a crystal
	/// resource amount; otherwise it is added to the gem amount.
	/// </summary>
	public virtual int GetTrainTimeNeedRes()
	{
		int iNeeds = 0;
		switch (m_iCurTrainTimeMode)
		{
			case eHeroTrainTime.eTrain1H: iNeeds = 0; break;
			case eHeroTrainTime.eTrain4H: iNeeds = 2000; break;
			case eHeroTrainTime.eTrain8H: iNeeds = 10000; break;
			case eHeroTrainTime.eTrain24H: iNeeds = 5; break;
			case eHeroTrainTime.eTrain72H: iNeeds = 50; break;
		}
		return iNeeds;
	}

	/// <summary>
	/// Extra cost of the chosen rate, from 0 at 100% up to 50 at 300%. OnTrain always counts it as
	/// gems.
	/// </summary>
	public virtual int GetTrainTypeNeedRes()
	{
		int iNeeds = 0;
		switch (m_iCurTrainTypeMode)
		{
			case eHeroTrainType.eTrainPrecent100: iNeeds = 0; break;
			case eHeroTrainType.eTrainPrecent120: iNeeds = 1; break;
			case eHeroTrainType.eTrainPrecent150: iNeeds = 5; break;
			case eHeroTrainType.eTrainPrecent200: iNeeds = 20; break;
			case eHeroTrainType.eTrainPrecent300: iNeeds = 50; break;
		}
		return iNeeds;
	}	

	/// <summary>
	/// m_iTag 0 steps the duration and 1 steps the rate. The lower limit is kept by UpdateTrainBtn
	/// hiding the left arrow at 1, not by this method.
	/// </summary>
	public virtual void OnLeft(cGUIBase obj)
	{
		if (obj.m_iTag == 0)
			m_iCurTrainTimeMode --;
		else
			m_iCurTrainTypeMode --;
		UpdateTrainBtn();	
	}

	/// <summary>
	/// Speeds up the selected hero's training in the current special mode. Each failed check puts a
	/// message in a note shown through cFormSysVIM and then returns; if every check passes, the
	/// request is sent.
	/// </summary>
	public virtual void OnRapid(cGUIBase obj)
	{
		bool bDoAfter = true;
		cGUIForm form = null;
		cHero pHero = null;
		switch(m_iCurSpecialTrainMode)
		{
			case 0:
				System.String note = System.String.Empty;
				// When m_VirtualSpecialTrain is nonzero no check runs here, so note stays empty
				// and the request goes straight out.
				if (main.g_PlayerProp.m_VirtualSpecialTrain != 0)
				{
					
				}
				else if (m_iTrainNeedSoul > main.g_PlayerProp.iResSoul)
				{
					note = main.g_StringTable.GetString("12701038","string_content");
					note = note.Replace("<TYPE>", main.g_StringTable.GetString("12701032","string_content"));
				}
				else
				{
					pHero = main.g_PlayerProp.GetHero(m_iSelHeroID);
					if( pHero != null )
					{
						// A hero that is not training (zero or negative remaining time) can't be
						// sped up.
						if (!(pHero.m_fTrainRemainTime > 0))
							note = main.g_StringTable.GetString("12723009","string_content");
					}
					else
						return;
				}

				if (note.Length > 0)
				{
					if ((UnityEngine.Object)main.g_DesktopGame)
					{
						form = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof( cFormSysVIM));
						if (form != null)
							(form as cFormSysVIM).Parse(note);
					}
					return;
				}
				
				// Sends the mode-0 speed-up command with the hero ID.
				TcpSocket.MudServerMgr.SInput.SendData("hero 4 "+ m_iSelHeroID.ToString()); 
				main.g_PlayerProp.RunNewbieStep(15);
				return;
			case 1:
				System.String note2 = System.String.Empty;
				// Gives the same min(m_GoldFly_Time + 1, 20) price that UpdateSpecialTrain shows.
				int priceGold = main.g_PlayerProp.m_GoldFly_Time + 1 <= 20 ? main.g_PlayerProp.m_GoldFly_Time + 1 : 20;
				// Mode 1 needs VIP level 5 or higher, then enough gold, then a hero in training,
				// checked in that order.
				if (main.g_PlayerProp.iVIPLevel < 5)
				{
					note2 = main.g_StringTable.GetMessage("commontab_herotrain_0023");
				}
				else if (main.g_PlayerProp.iResGold < priceGold)
				{
					note2 = main.g_StringTable.GetMessage("commontab_herotrain_0024");
				}
				else
				{
					pHero = main.g_PlayerProp.GetHero(m_iSelHeroID);
					if( pHero != null )
					{
						if (!(pHero.m_fTrainRemainTime > 0))
							note2 = main.g_StringTable.GetString("12723009","string_content");
					}
					else
						return;
				}
				if (note2.Length > 0)
				{
					if ((UnityEngine.Object)main.g_DesktopGame)
					{
						form = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof( cFormSysVIM));
						if (form != null)
							(form as cFormSysVIM).Parse(note2);
					}
					return;
				}
				// Spend flag 24 set to true skips the confirmation and buys right away.
				if (main.g_PlayerProp.m_bSpendFlag[24] == bDoAfter)
					EnsureGoldFly(0);
				else
				{
					cFormAskSpend pCheck = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof( cFormAskSpend)) as cFormAskSpend;
					if (pCheck != null)
					{
						System.String note3 = main.g_StringTable.GetMessage("commontab_herotrain_0025");
						note3 = note3.Replace("<GOLD>", priceGold.ToString());
						pCheck.SetSpendCheck(24);
						// The popup calls EnsureGoldFly with the chosen button, and only button 0
						// sends the request.
						pCheck.m_OnSelected = EnsureGoldFly;
						pCheck.SetContent(note3);
						pCheck.Popup();
					}				
				}
				break;
		}
		return;
	}

	/// <summary>
	/// Button 0 confirms: it sends the mode-1 speed-up command and moves the newbie step on.
	/// </summary>
	public virtual void EnsureGoldFly(int index)
	{
		if (index == 0)
		{
			TcpSocket.MudServerMgr.SInput.SendData("hero 17 "+ m_iSelHeroID.ToString());
			main.g_PlayerProp.RunNewbieStep(15);
		}
	}

	/// <summary>
	/// Buys a training slot. Spend flag 3 skips the confirmation; otherwise a popup with the price
	/// substituted leads to OnResultAddSlot.
	/// </summary>
	public virtual void OnAddSlot(cGUIBase obj)
	{
		bool bDoAfter = true;
		if (main.g_PlayerProp.m_bSpendFlag[3] == bDoAfter)
			OnResultAddSlot(0);
		else
		{
			cFormAskSpend pFormAskSpend = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof( cFormAskSpend)) as cFormAskSpend;
			if (pFormAskSpend != null)
			{
				// The price is (slots − 2) × 50, with a floor of 10. Two slots give 0, raised to
				// 10; three give 50; five give 150.
				int iSpend = (main.g_PlayerProp.iHeroTrainSlot - 2) * 50;
				if (iSpend < 10)
					iSpend = 10;
				String sContext = main.g_StringTable.GetMessage("commontab_herotrain_0016");
				sContext = sContext.Replace("<Gold>",iSpend.ToString());

				pFormAskSpend.SetSpendCheck(3);
				pFormAskSpend.m_OnSelected = OnResultAddSlot;
				pFormAskSpend.SetContent(sContext);
				pFormAskSpend.Popup();
			}
		}
	}

	public virtual void OnResultAddSlot(int iSel)
	{
		if (iSel == 0)
		{
			// The price is worked out again here, so a change in slot count after the popup opened
			// is still caught.
			int iSpend = (main.g_PlayerProp.iHeroTrainSlot - 2) * 50;
			if (iSpend < 10)
				iSpend = 10;
				
			// With too little gold a store prompt opens instead, and StoreCallBack handles its
			// reply.
			if( iSpend > main.g_PlayerProp.iResGold)
			{
				cGUIForm pForm = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMultiUse));
				if (pForm != null)
				{
					(pForm as cFormMultiUse).m_OnSelected = StoreCallBack;
					(pForm as cFormMultiUse).SetContent(String.Empty, main.g_StringTable.GetMessage("multiuse",3));
					(pForm as cFormMultiUse).Popup();
				}	
			}
			else
				TcpSocket.MudServerMgr.SInput.SendData("hero 13");
		}
	}

	/// <summary>
	/// Button 0 on the store prompt hands control to CashFlowControl.
	/// </summary>
	public virtual void StoreCallBack(int btn)
	{
		if (btn == 0)
			main.g_PlayerProp.CashFlowControl();
	}

	/// <summary>
	/// Button 0 confirms stopping training; only the hero ID is placed into the command.
	/// </summary>
	public virtual void EnsureTrainEndClick(int index)
	{
		if (index == 0)
		{
			String toServer = "hero 14 {0}";
					
			TcpSocket.MudServerMgr.SInput.SendData(string.Format(toServer, m_iSelHeroID,
					m_iCurTrainTimeMode, m_iCurTrainTypeMode));			
		}
	}

	public virtual void OnTrainEnd(cGUIBase obj)
	{	
		// During training, stopping needs a confirmation popup. Otherwise the not-training message
		// shows and the view refreshes, so a stale End button is corrected.
		if (m_bTrainStart)
		{
			cGUIForm pForm = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMultiUse));
			if (pForm != null)
			{
				(pForm as cFormMultiUse).m_OnSelected = EnsureTrainEndClick;
				System.String str1 = main.g_StringTable.GetMessage("commontab_herotrain_0018");
				System.String str2 = main.g_StringTable.GetMessage("commontab_herotrain_0019");			
				(pForm as cFormMultiUse).SetContent( str1, str2);
				(pForm as cFormMultiUse).Popup();
			}
		}
		else
		{
			String note = main.g_StringTable.GetString("12723009","string_content");	
			if (note.Length > 0)
			{
				if ((UnityEngine.Object)main.g_DesktopGame)
				{
					cGUIForm vim = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof( cFormSysVIM));
					if (vim != null)
						(vim as cFormSysVIM).Parse(note);
				}
			}
			
			UpdateUI();
		}
	}

	/// <summary>
	/// Starts training. Costs are split first: the duration cost goes to iResNeed when
	/// GetTrainNeedType is 0, otherwise to iGemNeed, and the rate cost always goes to iGemNeed. 4
	/// hours at 150% gives 2000 resource and 5 gems; 24 hours at 100% gives 0 and 5.
	/// </summary>
	public virtual void OnTrain(cGUIBase obj)
	{	
		bool bDoAfter = true;
		String note = System.String.Empty;
		if( !m_bTrainStart )
		{
			int iResNeed = 0;
			int iGemNeed = 0;
			
			if (GetTrainNeedType() == 0)
				iResNeed += GetTrainTimeNeedRes();
			else
				iGemNeed += GetTrainTimeNeedRes();
			iGemNeed += GetTrainTypeNeedRes();

			cHero pHero = null;
			int iHeroTrainTotalCount = 0;
			int iHeroNum = 0;
			// Counts every hero with time left in training, which is compared with the slot limit
			// below.
			while( iHeroNum < main.g_PlayerProp.m_Hero.Count )
			{
				pHero = main.g_PlayerProp.m_Hero[iHeroNum] as cHero;
				if ( ! (pHero.m_fTrainRemainTime <= 0) )
					iHeroTrainTotalCount ++;
				iHeroNum ++;
			}
			
			cHero pHero2 = main.g_PlayerProp.GetHero(m_iSelHeroID);
			if (pHero2 !=null)
			{
				// Checks run in order: a free slot, hero level below the player's level, then
				// enough crystal. A crystal shortfall calls AskLevy and returns without showing a
				// note.
				if (iHeroTrainTotalCount >= main.g_PlayerProp.iHeroTrainSlot)
				{
					note = main.g_StringTable.GetString("12723007","string_content");
				}
				else if (pHero2.m_iLevel >= main.g_PlayerProp.iLevel)
				{
					note = main.g_StringTable.GetString("12723008","string_content");
				}
				else if (iResNeed > main.g_PlayerProp.iResCrystal)
				{
					main.g_PlayerProp.AskLevy();
					return;
				}
			}
			else
				return;

			if (note.Length > 0)
			{
				if ((UnityEngine.Object)main.g_DesktopGame)
				{
					cGUIForm vim = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof( cFormSysVIM));
					if (vim != null)
						(vim as cFormSysVIM).Parse(note);
				}
				return;
			}
			// When any gems are needed, spend flag 20 either skips the confirmation or a popup
			// leads to OnMultiUse, which sends the same start command.
			if (iGemNeed > 0)
			{
				if (main.g_PlayerProp.m_bSpendFlag[20] == bDoAfter)
					OnMultiUse(0);
				else
				{
					cFormAskSpend pCheck = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof( cFormAskSpend)) as cFormAskSpend;
					if (pCheck != null)
					{
						String str = main.g_StringTable.GetMessage("commontab_herotrain_0017");
						str = str.Replace("<GEM>", iGemNeed.ToString());
						pCheck.SetSpendCheck(20);
						pCheck.SetContent(str);
						pCheck.m_OnSelected = OnMultiUse;
						pCheck.Popup();
					}
				}
			}
			else
			{
				String toServer = "hero 3 {0} {1} {2}";
					
				TcpSocket.MudServerMgr.SInput.SendData(string.Format(toServer, m_iSelHeroID,
					(int)m_iCurTrainTimeMode, (int)m_iCurTrainTypeMode));
					
				// Both buttons hide after sending, until the next UpdateCD shows the one that fits
				// the new training state.
				m_BtnTrain.SetVisible(false);
				m_BtnEnd.SetVisible(false);
				main.g_PlayerProp.RunNewbieStep(15);
			}
		}
		else
		{
			// Already training: shows a message and refreshes instead of sending anything.
			note = main.g_StringTable.GetString("12723011","string_content");	
			if ((UnityEngine.Object)main.g_DesktopGame)
			{
				cGUIForm vim = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof( cFormSysVIM));
				if (vim != null)
					(vim as cFormSysVIM).Parse(note);
			}
			UpdateUI();
		}
	}

	/// <summary>
	/// Confirmed gem spend. The gem total is rebuilt with the same split as OnTrain and checked
	/// against iResGold, so with 24 hours at 200% it needs 5 + 20 = 25.
	/// </summary>
	public virtual void OnMultiUse(int btn)
	{
		if (btn == 0)
		{
			int iNeeds = 0;
			if (GetTrainNeedType() != 0)
				iNeeds += GetTrainTimeNeedRes();
			iNeeds += GetTrainTypeNeedRes();
			
			if( iNeeds > main.g_PlayerProp.iResGold)
			{
				cGUIForm pForm = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMultiUse));
				if (pForm != null)
				{
					(pForm as cFormMultiUse).m_OnSelected = StoreCallBack;
					(pForm as cFormMultiUse).SetContent(main.g_StringTable.GetMessage("UIAccountSettingMsg_003"),
						main.g_StringTable.GetMessage("multiuse",3) );
					(pForm as cFormMultiUse).Popup();
				}	
			}
			else
			{
				String toServer = "hero 3 {0} {1} {2}";
				TcpSocket.MudServerMgr.SInput.SendData(string.Format(toServer, m_iSelHeroID,
					(int)m_iCurTrainTimeMode, (int)m_iCurTrainTypeMode));
			}
		}
	}

	/// <summary>
	/// Clears training cooldown 12. Spend flag 8 skips the confirmation; otherwise ShowCleanCD
	/// shows the cooldown and reports the choice to OnCleanCD.
	/// </summary>
	public virtual void OnCDClick(cGUIBase obj)
	{
		bool bDoAfter = true;
		if (main.g_PlayerProp.m_bSpendFlag[8] == bDoAfter)
			OnCleanCD(0);
		else
		{
			cFormAskSpend pFormAskSpend = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof( cFormAskSpend)) as cFormAskSpend;
			if (pFormAskSpend != null)
			{
				pFormAskSpend.SetSpendCheck(8);
				pFormAskSpend.ShowCleanCD(12, OnCleanCD);
			}
		}		
	}

	/// <summary>
	/// Price is one unit of gold for each started 600 seconds of cooldown left. 1 s or 600 s costs
	/// 1, 601 s costs 2, and 3000 s costs 5.
	/// </summary>
	public virtual void OnCleanCD(int iSel)
	{
		if (iSel == 0)
		{
			cPlayerProp.cCDown cd = new cPlayerProp.cCDown();
			// If cooldown 12 is not found, nothing happens.
			if (main.g_PlayerProp.GetCD(12, cd))
			{
				float fSec = cd.iTime;
				int iMulti = Mathf.CeilToInt(fSec / 600);
				if (main.g_PlayerProp.iResGold < iMulti)
				{
					cGUIForm pForm = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormMultiUse));
					if (pForm != null)
					{
						(pForm as cFormMultiUse).m_OnSelected = StoreCallBack;
						(pForm as cFormMultiUse).SetContent(string.Empty, main.g_StringTable.GetMessage("multiuse",3));
						(pForm as cFormMultiUse).Popup();
					}
				}
				else
				{
					// The command carries the numeric ID of CD_EXP_FLY, not the 12 used by GetCD.
					int iCDType = (int)CT_CoolDown.e.CD_EXP_FLY;
					System.String toServer = "clean_cd " + iCDType;
					TcpSocket.MudServerMgr.SInput.SendData(toServer);
				}
			}
		}
	}

	public virtual void OnRight(cGUIBase obj)
	{
		// The duration is raised here without a bound; its upper limits come from UpdateTrainBtn
		// hiding the right arrow. The rate is capped at m_iVIPTrainModeTypeMax here as well.
		if (obj.m_iTag == 0)
			m_iCurTrainTimeMode ++;
		else
		{
			if((int)m_iCurTrainTypeMode < m_iVIPTrainModeTypeMax)
				m_iCurTrainTypeMode ++;
		}
		UpdateTrainBtn();	
	}

	public virtual void OnInfo(cGUIBase obj)
	{
		// Opens the hero info form for the selected hero, but only after a hero has been picked.
		if (m_iSelHeroID <= 0) return;
		
		if ((UnityEngine.Object)main.g_DesktopGame)
		{
			cGUIForm form = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof( cFormHeroInfo));
			if (form != null)
			{
				(form as cFormHeroInfo).SetHero(m_iSelHeroID);
				form.ShowToFront();
			}	
		}
	}

	/// <summary>
	/// Refreshes the speed-up cooldown display, the selected hero's training countdown,
	/// m_bTrainStart and the slot count, in that order.
	/// </summary>
	public virtual void UpdateCD()
	{
		cPlayerProp.cCDown cd = new cPlayerProp.cCDown();   
		if (main.g_PlayerProp.GetCD(12, cd))
		{
			float iTime = cd.iTime;
			// In special mode 1 the cooldown panel hides and the speed-up button shows, whatever
			// time is left.
			if (iTime > 0 && m_iCurSpecialTrainMode != 1)
			{
				int iFlag = cd.iFlag;
				// The flag decides both the label colour and whether the speed-up button can be
				// used; other flag values leave both as they were.
				if (iFlag == cPlayerProp.cCDown.FLAG_OK)
				{
					m_LblCD.SetTextColor(cGUIDesktop.g_GUIColor["90701010"]);
					m_BtnEn.SetVisible(true);
				}
				else if (iFlag == cPlayerProp.cCDown.FLAG_EXPIRED)
				{
					m_LblCD.SetTextColor(cGUIDesktop.g_GUIColor["90701005"]);
					m_BtnEn.SetVisible(false);
				}
					
				m_LblCD.SetCaption(cd.GetCDTimeString());
				m_PanCD.SetVisible(true);
			}
			else
			{
				m_BtnEn.SetVisible(true);	
				m_PanCD.SetVisible(false);	
			}
		}		
		// Returns before counting slots when the hero list is null.
		if ( main.g_PlayerProp.m_Hero == null) return;
		
		cHero pHero = main.g_PlayerProp.GetHero(m_iSelHeroID);
		if (pHero != null)
		{
			float iTime = pHero.m_fTrainRemainTime;
			if ( iTime > 0 )
			{
				String fmt = "{0:00}";
				int remain = (int)iTime;
				// Splits seconds into h:m:s. 3725 s gives "01:02:05"; 125 s gives "02:05", since
				// hours are left out when they are 0.
				int hour = remain / 3600;
				remain -= hour * 3600;
				int min = remain / 60;
				remain -= min * 60;
				int sec = remain;
				String szStr = System.String.Empty;
				String szPart = null;
				if (hour > 0)
				{
					szPart = System.String.Format(fmt, hour);
					szStr += szPart + ":";
				}	
				szPart = System.String.Format(fmt, min);
				szStr += szPart + ":";	
				szPart = System.String.Format(fmt, sec);
				szStr += szPart;
				
				m_LblTrainCD.SetCaption(szStr);
				m_BtnTrain.SetVisible(false);
				m_BtnEnd.SetVisible(true);
				// The countdown being above 0 is the only source of m_bTrainStart, which swaps the
				// Train button for the End button.
				m_bTrainStart = true;		
			}
			else
			{
				m_LblTrainCD.SetCaption(main.g_StringTable.GetMessage("commontab_herotrain_0014"));
				m_bTrainStart = false;
				m_BtnTrain.SetVisible(true);
				m_BtnEnd.SetVisible(false);		
			}
		}					
		int iHeroTrainTotalCount = 0;
		int iHeroNum = 0;
		// Same count as in OnTrain, shown as "training/slots", for example "2/3".
		while( iHeroNum < main.g_PlayerProp.m_Hero.Count )
		{
			pHero = main.g_PlayerProp.m_Hero[iHeroNum] as cHero;
			if (!(pHero.m_fTrainRemainTime <= 0))	
				iHeroTrainTotalCount ++;
			iHeroNum ++;
		}
		m_pSlot.SetCaption(iHeroTrainTotalCount + "/" + main.g_PlayerProp.iHeroTrainSlot);
	}

	public virtual void UpdateUI()
	{
		// Rebuilds the hero list and re-selects the list's own selected ID, then runs UpdateCD
		// before UpdateTrainBtn for the reason given in UpdateHeroTrain.
		m_PanHeroList.UpdateUI();
		m_PanHeroList.SelHero(m_PanHeroList.m_iSelHeroID, true);
		UpdateCD();
		UpdateTrainBtn();
	}

	public override void OnShow(cFormCommon pFormCommon)
	{
		// VIP level sets the caps. Levels 1 to 4 allow rate 3 or 4 and duration 4 with no special
		// mode; level 5 adds duration 5 and special mode 1; levels 6 to 10 allow rate 5 as well.
		// Level 0 or above 10 falls to the default of 3 and 3.
		switch(main.g_PlayerProp.iVIPLevel)
		{
			case 1:
				m_iVIPTrainModeTypeMax = 3;
				m_iVIPTrainTimeMax = 4;
				m_iMaxSpecialTrainMode = 0;
			break;
			case 2:
				m_iVIPTrainModeTypeMax = 4;
				m_iVIPTrainTimeMax = 4;
				m_iMaxSpecialTrainMode = 0;
			break;
			case 3:
				m_iVIPTrainModeTypeMax = 4;
				m_iVIPTrainTimeMax = 4;
				m_iMaxSpecialTrainMode = 0;
			break;
			case 4:
				m_iVIPTrainModeTypeMax = 4;
				m_iVIPTrainTimeMax = 4;
				m_iMaxSpecialTrainMode = 0;
			break;
			case 5:
				m_iVIPTrainModeTypeMax = 4;
				m_iVIPTrainTimeMax = 5;
				m_iMaxSpecialTrainMode = 1;
			break;
			case 6:
			case 7:
			case 8:
			case 9:
			case 10:
				m_iVIPTrainModeTypeMax = 5;
				m_iVIPTrainTimeMax = 5;
				m_iMaxSpecialTrainMode = 1;
			break;
			default:
				m_iMaxSpecialTrainMode = 0;
				m_iVIPTrainModeTypeMax = 3;
				m_iVIPTrainTimeMax = 3;
			break;
		}
		// Runs after the caps are set, so the arrows reflect the new VIP limits.
		UpdateUI();
		
		// Adds the hero tabs, then makes this training tab the current one.
		pFormCommon.AddTab(eFormCommonTab.eTabHero);
		pFormCommon.AddTab(eFormCommonTab.eTabHeroTrain);
		pFormCommon.AddTab(eFormCommonTab.eTabHeroArmy);
		pFormCommon.AddTab(eFormCommonTab.eTabNewFormation);
		pFormCommon.AddTab(eFormCommonTab.eTabHeroRecruit);
		pFormCommon.AddTab(eFormCommonTab.eTabHeroDictionary);
		pFormCommon.SetCurrentTab(eFormCommonTab.eTabHeroTrain);
	}

	public override void OnPaint(bool bVisible)
	{
		if (bVisible)
		{
			// Dividing deltaTime by timeScale counts unscaled seconds, so the refresh keeps pace
			// even when game time is slowed.
			m_fUpdateTime += Time.deltaTime / Time.timeScale;
			if (m_fUpdateTime >= s_fUpdateTime)
			{
				UpdateCD();
				// The counter resets to 0 rather than subtracting the interval, so time past the
				// threshold is dropped.
				m_fUpdateTime = 0;
				UpdateTrainBtn();
				UpdateSpecialTrain();
			}
		}
	}
}
