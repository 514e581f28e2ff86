/*
 * Drives a tab for raising troops in two ways: a paid levy whose size the player picks with a
 * slider or a typed number, and a cooldown-limited levy of a fixed size. OnNewComponent binds the
 * child widgets by ID, and OnReady then OnLanguage set the slider minimum and the captions.
 * CalcValue works out the affordable maximum from troop capacity and magic, and UpdateUI uses it
 * to refresh labels, slider and button states. OnPaint polls the edit box every visible frame and
 * calls UpdateUI on a fixed period. OnEnlish checks the request locally and either shows an error
 * or sends a "levy_army" command to the server.
 */
using Boo.Lang.Runtime;
using System;
using UnityEngine;

[Serializable]
public class cFormCommonTabEnlist : cFormCommonTab
{
	public cGUILabel[] m_LblAction;

	public cGUILabel[] m_LblTitle;

	public cGUIEdit m_EditCount;

	public cGUISlider m_Slider;

	public cGUILabel m_LblNeedMagic;

	public cGUILabel m_LblMaxCount;

	public cGUIButton[] m_BtnEnlist;

	public cGUILabel m_LblEnlishCount;

	public cGUILabel m_LblCD;

	public cGUILabel m_LblRemainCount;

	public cGUIButton m_BtnMax;

	/// <summary>
	/// Last slider count shown in the labels; starting at -1 makes the first UpdateUI always
	/// refresh them.
	/// </summary>
	public int m_iEnlishCount;

	/// <summary>
	/// Largest paid levy allowed, as set by CalcValue; -1 until it first runs.
	/// </summary>
	public int m_iRemainArmy;

	/// <summary>
	/// Magic cost per unit, so 1000 units cost Mathf.FloorToInt(0.25 * 1000) = 250.
	/// </summary>
	public float m_fUnitPrice;

	/// <summary>
	/// Period in seconds between UpdateUI calls made from OnPaint.
	/// </summary>
	[NonSerialized]
	public static float s_fUpdateTime = 0.25f;

	[NonSerialized]
	public static int s_iMinUnit = 100;

	/// <summary>
	/// Last parsed edit-box value that OnPaint applied, used to spot new typing.
	/// </summary>
	public int m_iPreEditValue;

	/// <summary>
	/// Troops granted by one cooldown levy, set by CalcValue as 450 times the summed building
	/// levels.
	/// </summary>
	public int m_iEnlishArmyOnce;

	/// <summary>
	/// Time gathered since the last periodic UpdateUI.
	/// </summary>
	public float m_fUpdateTime;

	public cFormCommonTabEnlist()
	{
		this.m_LblAction = new cGUILabel[2];
		this.m_LblTitle = new cGUILabel[6];
		this.m_BtnEnlist = new cGUIButton[2];
		this.m_iEnlishCount = (-1);
		this.m_iRemainArmy = (-1);
		this.m_fUnitPrice = (0.25f);
	}

	/// <summary>
	/// The m_iTag of "action", "title" and "enlist" widgets indexes arrays sized 2, 6 and 2 in the
	/// constructor, so larger tags throw.
	/// </summary>
	public override void OnNewComponent(cGUIBase obj)
	{
		switch (obj.m_ID)
		{
		case "action":
			this.m_LblAction[obj.m_iTag] = (obj as cGUILabel);
			break;
		case "title":
			this.m_LblTitle[obj.m_iTag] = (obj as cGUILabel);
			break;
		case "slider":
			this.m_Slider = (obj as cGUISlider);
			break;
		case "count":
			this.m_EditCount = (obj as cGUIEdit);
			this.m_EditCount.m_OnEnter = new cGUIEventHandler(this.OnEditEnter);
			break;
		case "magic":
			this.m_LblNeedMagic = (obj as cGUILabel);
			this.m_LblNeedMagic.SetShadowMode(eFontShadow.None);
			break;
		case "maxcount":
			this.m_LblMaxCount = (obj as cGUILabel);
			this.m_LblMaxCount.SetShadowMode(eFontShadow.None);
			break;
		case "enlist":
			this.m_BtnEnlist[obj.m_iTag] = (obj as cGUIButton);
			this.m_BtnEnlist[obj.m_iTag].m_OnMouseClick = ButtonCallBackAdapter.Adapt(new ButtonCallBack(this.OnBtnEnlish));
			break;
		case "enlistcount":
			this.m_LblEnlishCount = (obj as cGUILabel);
			this.m_LblEnlishCount.SetShadowMode(eFontShadow.None);
			break;
		case "cd":
			this.m_LblCD = (obj as cGUILabel);
			break;
		case "remain":
			this.m_LblRemainCount = (obj as cGUILabel);
			this.m_LblRemainCount.SetShadowMode(eFontShadow.None);
			break;
		case "btnmax":
			this.m_BtnMax = (obj as cGUIButton);
			this.m_BtnMax.m_OnMouseClick = ButtonCallBackAdapter.Adapt(new ButtonCallBack(this.OnBtnMax));
			break;
		}
	}

	/// <summary>
	/// Needs OnNewComponent to have bound every widget first, since OnLanguage dereferences them
	/// all.
	/// </summary>
	public override void OnReady()
	{
		this.m_Slider.m_fMinValue = (float)cFormCommonTabEnlist.s_iMinUnit;
		this.OnLanguage();
	}

	public override void OnLanguage()
	{
		this.m_LblAction[0].SetCaption(main.g_StringTable.GetMessage("commontab_enlish_0000"));
		this.m_LblAction[0].SetTextColor(cGUIDesktop.g_GUIColor["90701004"]);
		this.m_LblAction[1].SetCaption(main.g_StringTable.GetMessage("commontab_enlish_0001"));
		this.m_LblAction[1].SetTextColor(cGUIDesktop.g_GUIColor["90701004"]);
		this.m_LblTitle[0].SetCaption(main.g_StringTable.GetMessage("commontab_enlish_0002"));
		this.m_LblTitle[0].SetTextColor(cGUIDesktop.g_GUIColor["90701004"]);
		this.m_LblTitle[1].SetCaption(main.g_StringTable.GetMessage("commontab_enlish_0003"));
		this.m_LblTitle[1].SetTextColor(cGUIDesktop.g_GUIColor["90701004"]);
		this.m_LblTitle[2].SetCaption(main.g_StringTable.GetMessage("commontab_enlish_0004"));
		this.m_LblTitle[2].SetTextColor(cGUIDesktop.g_GUIColor["90701004"]);
		this.m_LblTitle[3].SetCaption(main.g_StringTable.GetMessage("commontab_enlish_0005"));
		this.m_LblTitle[3].SetTextColor(cGUIDesktop.g_GUIColor["90701004"]);
		this.m_LblTitle[5].SetCaption(main.g_StringTable.GetMessage("commontab_enlish_0007"));
		this.m_LblTitle[5].SetTextColor(cGUIDesktop.g_GUIColor["90701004"]);
		this.m_EditCount.SetTextColor(cGUIDesktop.g_GUIColor["90701004"]);
		this.m_LblNeedMagic.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		this.m_LblMaxCount.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		this.m_BtnEnlist[0].SetCaption(main.g_StringTable.GetMessage("commontab_enlish_0000"));
		this.m_BtnEnlist[0].SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
		this.m_BtnEnlist[1].SetCaption(main.g_StringTable.GetMessage("commontab_enlish_0001"));
		this.m_BtnEnlist[1].SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
		this.m_LblEnlishCount.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		this.m_LblCD.SetTextColor(cGUIDesktop.g_GUIColor["90701005"]);
		this.m_LblRemainCount.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		this.m_BtnMax.SetCaption(main.g_StringTable.GetMessage("commontab_enlish_0009"));
		this.m_BtnMax.SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
	}

	/// <summary>
	/// Moves the slider to the top of the range CalcValue set, which is the affordable maximum.
	/// </summary>
	public virtual void OnBtnMax(cGUIButton obj)
	{
		this.m_Slider.m_fValue = this.m_Slider.m_fRightValue;
		this.UpdateUI();
	}

	/// <summary>
	/// The button's tag selects the levy kind: 0 is the paid slider levy, any other tag is the
	/// cooldown levy.
	/// </summary>
	public virtual void OnBtnEnlish(cGUIButton obj)
	{
		this.OnEnlish(obj.m_iTag);
	}

	/// <summary>
	/// Works from the first city object of server type 4 and does nothing when there is none, since
	/// its GUID goes into the command.
	/// </summary>
	public virtual void OnEnlish(int iIndex)
	{
		cCityObjData[] dObjectDataByServerType = main.g_CityManager.GetDObjectDataByServerType(4);
		if (((Array)dObjectDataByServerType).Length <= 0)
		{
			return;
		}
		string strCommand = string.Empty;
		string strError = string.Empty;
		if (iIndex == 0)
		{
			// The count is still formatted into the command when too large or unaffordable, but
			// the error set below stops it being sent.
			int iCount = Mathf.RoundToInt(this.m_Slider.m_fValue);
			if (iCount > this.m_iRemainArmy)
			{
				strError = main.g_StringTable.GetString("12701013", "string_content");
			}
			else
			{
				int iNeedMagic = Mathf.FloorToInt(this.m_fUnitPrice * iCount);
				if (iNeedMagic > main.g_PlayerProp.iResMagic)
				{
					strError = main.g_StringTable.GetString("12701036", "string_content");
				}
			}
			if (iCount > 0)
			{
				strCommand = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("levy_army ", dObjectDataByServerType[0].GUID), " 2 "), iCount.ToString());
			}
		}
		else
		{
			// Cooldown slot 19 limits this levy: no uses left or a running timer is an error.
			// Without a slot, the check is whether the fixed amount would push troops past
			// capacity.
			cPlayerProp.cCDown cCDown = new cPlayerProp.cCDown();
			if (main.g_PlayerProp.GetCD(19, cCDown))
			{
				if (cCDown.iCount <= 0)
				{
					strError = main.g_StringTable.GetString("12720011", "string_content");
				}
				else if (cCDown.iTime > 0)
				{
					strError = main.g_StringTable.GetString("12720010", "string_content");
				}
			}
			else if (main.g_PlayerProp.iResTroop + this.m_iEnlishArmyOnce > main.g_PlayerProp.iResTroopMax)
			{
				strError = main.g_StringTable.GetString("12701013", "string_content");
			}
			strCommand = RuntimeServices.op_Addition(RuntimeServices.op_Addition("levy_army ", dObjectDataByServerType[0].GUID), " 1");
		}
		// Any error wins over the command, so nothing is sent and the message goes to the
		// cFormSysVIM form if it exists.
		if (strError.Length > 0)
		{
			if (main.g_DesktopGame)
			{
				cGUIForm form = main.g_DesktopGame.GetForm(typeof(cFormSysVIM));
				if (form != null)
				{
					(form as cFormSysVIM).Parse(strError);
				}
			}
		}
		else if (strCommand.Length > 0)
		{
			main.g_SoundManger.Play3DEffectSound("90905006", null, true);
			TcpSocket.MudServerMgr.SInput.SendData(strCommand);
		}
	}

	public virtual void OnEditEnter(cGUIBase obj)
	{
		// A valid number is pushed into the slider, whose CalcValue may change it, and the
		// slider's resulting value is written back so the box shows what will be used. Text that
		// does not parse is replaced with the slider's current value.
		int iValue = default(int);
		if (int.TryParse(this.m_EditCount.GetText(), out iValue))
		{
			this.m_Slider.m_fValue = (float)iValue;
			this.m_Slider.CalcValue();
			iValue = (int)this.m_Slider.m_fValue;
			this.m_EditCount.SetText(iValue.ToString());
		}
		else
		{
			int iSliderValue = (int)this.m_Slider.m_fValue;
			this.m_EditCount.SetText(iSliderValue.ToString());
		}
	}

	public override void OnShow(cFormCommon pFormCommon)
	{
		// Always adds the tech tab, adds this tab from level 14 and the war spirit tab from level
		// 21, then selects this tab.
		this.UpdateUI();
		pFormCommon.AddTab(eFormCommonTab.eTabFormTech);
		if (main.g_PlayerProp.iLevel >= 14)
		{
			pFormCommon.AddTab(eFormCommonTab.eTabEnlist);
		}
		if (main.g_PlayerProp.iLevel >= 21)
		{
			pFormCommon.AddTab(eFormCommonTab.eTabWarSpirit);
		}
		pFormCommon.SetCurrentTab(eFormCommonTab.eTabEnlist);
	}

	/// <summary>
	/// Returns false only when the city manager returns null. Example: capacity 5000 with 3000
	/// troops leaves 2000, but 300 magic / 0.25 buys only 1200, so the range becomes 0..1200.
	/// </summary>
	public virtual bool CalcValue()
	{
		cCityObjData[] dObjectDataByServerType = main.g_CityManager.GetDObjectDataByServerType(4);
		if (RuntimeServices.op_Equality(dObjectDataByServerType, null))
		{
			return false;
		}
		if (((Array)dObjectDataByServerType).Length >= 0)
		{
			int iTotalLevel = 0;
			for (int i = 0; i < ((Array)dObjectDataByServerType).Length; i++)
			{
				iTotalLevel += dObjectDataByServerType[i].iLevel;
			}
			int iTroopMax = main.g_PlayerProp.iResTroopMax;
			int iRemain = iTroopMax - main.g_PlayerProp.iResTroop;
			int iAffordable = (int)((float)main.g_PlayerProp.iResMagic / this.m_fUnitPrice);
			if (iAffordable < iRemain)
			{
				iRemain = iAffordable;
			}
			// Shows the previous count; UpdateUI replaces this caption whenever the slider count
			// has changed.
			this.m_LblMaxCount.SetCaption(RuntimeServices.op_Addition(RuntimeServices.op_Addition(this.m_iEnlishCount.ToString(), "/"), iRemain.ToString()));
			// Buildings of levels 3 and 5 give 450 * 8 = 3600 troops per cooldown levy.
			int iEnlistOnce = 450 * iTotalLevel;
			this.m_LblEnlishCount.SetCaption(iEnlistOnce.ToString());
			this.m_Slider.m_fLeftValue = 0;
			this.m_Slider.m_fRightValue = (float)iRemain;
			this.m_iRemainArmy = iRemain;
			this.m_iEnlishArmyOnce = iEnlistOnce;
		}
		return true;
	}

	public virtual void UpdateUI()
	{
		// CalcValue must run first because the checks below read the m_iRemainArmy and slider
		// range it sets.
		if (!this.CalcValue())
		{
			return;
		}
		if (main.g_PlayerProp == null)
		{
			return;
		}
		// The slider value is truncated here, while OnEnlish rounds it, so a value of 99.6 shows
		// 99 but levies 100.
		int iCount = (int)this.m_Slider.m_fValue;
		float fCount = (float)iCount;
		// With nothing to levy, the slider is collapsed to 0 and the Max and paid buttons are
		// disabled.
		if (this.m_iRemainArmy <= 0)
		{
			this.m_BtnMax.m_bEnabled = false;
			this.m_BtnMax.SetTextColor(cGUIDesktop.g_GUIColor["90701003"]);
			this.m_BtnEnlist[0].m_bEnabled = false;
			this.m_BtnEnlist[0].SetTextColor(cGUIDesktop.g_GUIColor["90701003"]);
			this.m_Slider.m_fLeftValue = 0;
			this.m_Slider.m_fRightValue = 0;
			this.m_Slider.m_fValue = 0;
			this.m_Slider.SetStyleVisible(false);
		}
		else
		{
			this.m_BtnMax.m_bEnabled = true;
			this.m_BtnMax.SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
			this.m_Slider.SetStyleVisible(true);
		}
		// The paid button is only re-enabled inside this branch, so it stays off until the count
		// changes.
		if (iCount != this.m_iEnlishCount)
		{
			int iNeedMagic = Mathf.FloorToInt(this.m_fUnitPrice * fCount);
			this.m_LblNeedMagic.SetCaption(iNeedMagic.ToString());
			this.m_EditCount.SetText(iCount.ToString());
			this.m_LblMaxCount.SetCaption(RuntimeServices.op_Addition(RuntimeServices.op_Addition((object)iCount, "/"), this.m_iRemainArmy.ToString()));
			this.m_iEnlishCount = iCount;
			if (iNeedMagic > main.g_PlayerProp.iResMagic || iCount == 0)
			{
				this.m_BtnEnlist[0].m_bEnabled = false;
				this.m_BtnEnlist[0].SetTextColor(cGUIDesktop.g_GUIColor["90701003"]);
				this.m_Slider.SetStyleVisible(false);
			}
			else
			{
				this.m_BtnEnlist[0].m_bEnabled = true;
				this.m_BtnEnlist[0].SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
				this.m_Slider.SetStyleVisible(true);
			}
		}
		cPlayerProp.cCDown cCDown = new cPlayerProp.cCDown();
		if (main.g_PlayerProp.GetCD(19, cCDown))
		{
			int iTime = cCDown.iTime;
			int iFlag = cCDown.iFlag;
			// Only FLAG_OK and FLAG_EXPIRED change the cooldown button; any other flag leaves its
			// last state.
			if (iFlag == cPlayerProp.cCDown.FLAG_OK)
			{
				this.m_LblCD.SetTextColor(cGUIDesktop.g_GUIColor["90701010"]);
				this.m_BtnEnlist[1].SetTextColor(cGUIDesktop.g_GUIColor["90701008"]);
				this.m_BtnEnlist[1].m_bEnabled = true;
			}
			else if (iFlag == cPlayerProp.cCDown.FLAG_EXPIRED)
			{
				this.m_LblCD.SetTextColor(cGUIDesktop.g_GUIColor["90701005"]);
				this.m_BtnEnlist[1].SetTextColor(cGUIDesktop.g_GUIColor["90701003"]);
				this.m_BtnEnlist[1].m_bEnabled = false;
			}
			if (iTime > 0)
			{
				this.m_LblCD.SetCaption(cCDown.GetCDTimeString());
			}
			else
			{
				this.m_LblCD.SetCaption(main.g_StringTable.GetMessage("commontab_enlish_0010"));
			}
			this.m_LblRemainCount.SetCaption(RuntimeServices.op_Addition(RuntimeServices.op_Addition(cCDown.iCount.ToString(), "/"), cCDown.iMaxCount.ToString()));
		}
	}

	/// <summary>
	/// Runs each frame while visible: new typed values are applied at once, and UpdateUI runs about
	/// every s_fUpdateTime seconds.
	/// </summary>
	public override void OnPaint(bool bVisible)
	{
		if (bVisible)
		{
			int iValue = 0;
			if (int.TryParse(this.m_EditCount.GetText(), out iValue))
			{
				if (iValue != this.m_iPreEditValue)
				{
					this.OnEditEnter(this.m_EditCount);
					// The raw typed value is stored, so if the slider changed it, the next frame
					// sees the rewritten text and applies it once more.
					this.m_iPreEditValue = iValue;
					// Filling the timer to the period makes the check below call UpdateUI in this
					// same frame.
					this.m_fUpdateTime = cFormCommonTabEnlist.s_fUpdateTime;
				}
			}
			else
			{
				this.OnEditEnter(this.m_EditCount);
			}
			// Dividing by timeScale counts real seconds whatever the game speed is.
			this.m_fUpdateTime += Time.deltaTime / Time.timeScale;
			if (!(this.m_fUpdateTime < cFormCommonTabEnlist.s_fUpdateTime))
			{
				this.UpdateUI();
				this.m_fUpdateTime = 0f;
			}
		}
	}
}
