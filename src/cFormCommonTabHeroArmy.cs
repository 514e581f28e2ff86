/*
 * Drives a hero-army tab: picking a hero fills two army slots with icons and names, and picking a
 * slot shows six rated stats and a hexagon chart of them. OnNewComponent wires child widgets by ID
 * and tag, then OnReady applies captions and creates one cAbilityTexture per slot. OnHeroClick
 * resets both charts and routes into OnArmyClick, which builds the selected slot's chart only if
 * it has none. Each chart stays cached until the next hero change or until OnUpdate sees the tab
 * hidden. The buttons send a server command or open other forms for the selected hero.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang;

[Serializable]
public class cFormCommonTabHeroArmy : cFormCommonTab
{
	public cGUIHeroList m_PanHeroList;

	public cGUIPanel[] m_PanArmy;

	public cGUIPanel[] m_PanArmyType;

	public cGUILabel[] m_LblArmyTitle;

	public cGUIPanel[] m_PanMask;

	public cGUIPanel m_PanAbility;

	public cGUILabel[] m_LblAbilityTitle;

	public cGUILabel[] m_LblAbility;

	public cGUILabel m_LblUnitTitle;

	public cGUIButton m_BtnRefresh;

	public cGUIButton m_BtnDefault;

	public cGUIButton m_BtnPromotion;

	public cGUIButton m_BtnInfo;

	/// <summary>
	/// ID of the hero last clicked. Later handlers look the hero up again through main.g_PlayerProp
	/// and stop if it is gone.
	/// </summary>
	public int m_iSelHeroID;

	/// <summary>
	/// Selected army slot, 0 or 1. It indexes the two-element arrays and the hero's m_iArmyType.
	/// </summary>
	public int m_iSelArmy;

	public cAbilityTexture[] m_AbilityTex;

	public cFormCommonTabHeroArmy()
	{
		this.m_PanArmy = new cGUIPanel[2];
		this.m_PanArmyType = new cGUIPanel[2];
		this.m_LblArmyTitle = new cGUILabel[2];
		this.m_PanMask = new cGUIPanel[2];
		this.m_LblAbilityTitle = new cGUILabel[6];
		this.m_LblAbility = new cGUILabel[6];
		this.m_AbilityTex = new cAbilityTexture[2];
	}

	/// <summary>
	/// Widgets are matched by ID string and stored at the index given by their m_iTag, so army
	/// widgets need tags 0 or 1 and ability labels need 0 to 5. Each "senser" widget routes its
	/// clicks to OnArmyClick, which reads its m_iTag as the slot to select.
	/// </summary>
	public override void OnNewComponent(cGUIBase obj)
	{
		string mID = obj.m_ID;
		if (mID == "heropanel")
		{
			this.m_PanHeroList = obj as cGUIHeroList;
			this.m_PanHeroList.m_OnHeroClick = this.OnHeroClick;
		}
		else if (mID == "panarmy")
		{
			this.m_PanArmy[obj.m_iTag] = obj as cGUIPanel;
		}
		else if (mID == "panarmytype")
		{
			this.m_PanArmyType[obj.m_iTag] = obj as cGUIPanel;
		}
		else if (mID == "armytitle")
		{
			this.m_LblArmyTitle[obj.m_iTag] = obj as cGUILabel;
			this.m_LblArmyTitle[obj.m_iTag].m_FontTexWordWrap = true;
		}
		else if (mID == "mask")
		{
			this.m_PanMask[obj.m_iTag] = obj as cGUIPanel;
		}
		else if (mID == "ability")
		{
			this.m_LblAbility[obj.m_iTag] = obj as cGUILabel;
		}
		else if (mID == "titleability")
		{
			this.m_LblAbilityTitle[obj.m_iTag] = obj as cGUILabel;
		}
		else if (mID == "panability")
		{
			this.m_PanAbility = obj as cGUIPanel;
		}
		else if (mID == "btnref")
		{
			this.m_BtnRefresh = obj as cGUIButton;
			this.m_BtnRefresh.m_OnMouseClick = this.OnRefreshClick;
		}
		else if (mID == "btndef")
		{
			this.m_BtnDefault = obj as cGUIButton;
			this.m_BtnDefault.m_OnMouseClick = this.OnDefaultClick;
		}
		else if (mID == "btnpro")
		{
			this.m_BtnPromotion = obj as cGUIButton;
			this.m_BtnPromotion.m_OnMouseClick = this.OnPromotionClick;
		}
		else if (mID == "btninfo")
		{
			this.m_BtnInfo = obj as cGUIButton;
			this.m_BtnInfo.m_OnMouseClick = this.OnInfoClick;
		}
		else if (mID == "unittitle")
		{
			this.m_LblUnitTitle = obj as cGUILabel;
		}
		else if (mID == "senser")
		{
			obj.m_OnMouseClick = this.OnArmyClick;
		}
	}

	/// <summary>
	/// Must run after every component is registered, because OnLanguage and the mask calls
	/// dereference those fields. Both slots load the same source image for their charts.
	/// </summary>
	public override void OnReady()
	{
		this.OnLanguage();
		for (int i = 0; i < 2; i++)
		{
			this.m_AbilityTex[i] = new cAbilityTexture();
			this.m_AbilityTex[i].texColor = (Texture2D)Resources.Load("Interface/Texture/Add015", typeof(Texture2D));
		}
		this.m_PanMask[0].SetVisible(false);
		this.m_PanMask[1].SetVisible(false);
	}

	public override void OnLanguage()
	{
		this.m_BtnInfo.SetCaption(main.g_StringTable.GetMessage("UIAllinfo_000"));
		// Title slots 1 to 5 take keys 0005 down to 0001, so slot order does not follow key order.
		this.m_LblAbilityTitle[0].SetCaption(main.g_StringTable.GetMessage("armyprop0000"));
		this.m_LblAbilityTitle[1].SetCaption(main.g_StringTable.GetMessage("armyprop0005"));
		this.m_LblAbilityTitle[2].SetCaption(main.g_StringTable.GetMessage("armyprop0004"));
		this.m_LblAbilityTitle[3].SetCaption(main.g_StringTable.GetMessage("armyprop0003"));
		this.m_LblAbilityTitle[4].SetCaption(main.g_StringTable.GetMessage("armyprop0002"));
		this.m_LblAbilityTitle[5].SetCaption(main.g_StringTable.GetMessage("armyprop0001"));
		for (int i = 0; i < 6; i++)
		{
			this.m_LblAbilityTitle[i].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		}
		this.m_BtnRefresh.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		this.m_BtnRefresh.SetCaption(main.g_StringTable.GetMessage("commontab_heroarmy_0000"));
		this.m_BtnDefault.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		this.m_BtnDefault.SetCaption(main.g_StringTable.GetMessage("commontab_heroarmy_0001"));
		this.m_BtnPromotion.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		this.m_BtnPromotion.SetCaption(main.g_StringTable.GetMessage("commontab_heroarmy_0002"));
		this.m_LblUnitTitle.SetTextColor(cGUIDesktop.g_GUIColor["90701012"]);
		this.m_LblUnitTitle.SetCaption(main.g_StringTable.GetMessage("commontab_heroarmy_0003"));
	}

	/// <summary>
	/// Both charts are reset so the new hero's stats get redrawn, and then the hero's default slot
	/// is selected. Passing m_PanArmy works because each panel's m_iTag equals its array index from
	/// OnNewComponent.
	/// </summary>
	public virtual void OnHeroClick(cHero pHero)
	{
		this.m_iSelHeroID = pHero.m_iID;
		this.m_iSelArmy = pHero.iDefaultArmy;
		for (int i = 0; i < 2; i++)
		{
			string text = main.g_StringTable.GetString(pHero.m_iArmyType[i].ToString(), "army_icon");
			string path = "Assets/Resources/Interface/Texture/" + text;
			this.m_PanArmy[i].SetIcon(path);
			text = main.g_StringTable.GetString(pHero.m_iArmyType[i].ToString(), "army_type");
			path = "Assets/Resources/Interface/Texture/" + text;
			this.m_PanArmyType[i].SetIcon(path);
			this.m_LblArmyTitle[i].SetCaption(main.g_StringTable.GetString(pHero.m_iArmyType[i].ToString(), "army_name"));
		}
		this.m_AbilityTex[0].Reset();
		this.m_AbilityTex[1].Reset();
		this.OnArmyClick(this.m_PanArmy[this.m_iSelArmy]);
	}

	public virtual void OnArmyClick(cGUIBase obj)
	{
		// The selected slot gets its mask and highlight colour and the other slot loses them. This
		// runs before the hero lookup, so it happens even when the hero is gone.
		this.m_iSelArmy = obj.m_iTag;
		this.m_PanMask[this.m_iSelArmy].SetVisible(true);
		this.m_PanMask[((this.m_iSelArmy == 0) ? 1 : 0)].SetVisible(false);
		this.m_LblArmyTitle[this.m_iSelArmy].SetTextColor(cGUIDesktop.g_GUIColor["90701012"]);
		this.m_LblArmyTitle[((this.m_iSelArmy == 0) ? 1 : 0)].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
		cHero hero = main.g_PlayerProp.GetHero(this.m_iSelHeroID);
		if (hero == null)
		{
			return;
		}
		this.m_LblUnitTitle.SetCaption(main.g_StringTable.GetString(hero.m_iArmyType[this.m_iSelArmy].ToString(), "army_name"));
		float[] array = new float[6];
		array[0] = main.g_StringTable.GetInt(hero.m_iArmyType[this.m_iSelArmy].ToString(), "army_la");
		array[1] = main.g_StringTable.GetInt(hero.m_iArmyType[this.m_iSelArmy].ToString(), "army_ld");
		array[2] = main.g_StringTable.GetInt(hero.m_iArmyType[this.m_iSelArmy].ToString(), "army_sa");
		array[3] = main.g_StringTable.GetInt(hero.m_iArmyType[this.m_iSelArmy].ToString(), "army_sd");
		array[4] = main.g_StringTable.GetInt(hero.m_iArmyType[this.m_iSelArmy].ToString(), "army_ta");
		array[5] = main.g_StringTable.GetInt(hero.m_iArmyType[this.m_iSelArmy].ToString(), "army_td");
		// The label slots show la, ld, td, sd, sa and ta in that order. la, sa and ta use the
		// attack thresholds; ld, sd and td use the defence ones. Each caption is the rank text
		// followed by the raw value divided by 100, so 185 gives rank armyprop0007 and "(1.85)".
		string strRank = cFormCommonTabHeroArmy.GetArmyRankAtk((int)array[0]);
		string text = "(" + (array[0] * 0.01f).ToString("0.00") + ")";
		this.m_LblAbility[0].SetCaption(strRank + text);
		this.m_LblAbility[0].SetTextColor(cFormCommonTabHeroArmy.GetArmyRankColor(strRank));
		strRank = cFormCommonTabHeroArmy.GetArmyRankDef((int)array[1]);
		text = "(" + (array[1] * 0.01f).ToString("0.00") + ")";
		this.m_LblAbility[1].SetCaption(strRank + text);
		this.m_LblAbility[1].SetTextColor(cFormCommonTabHeroArmy.GetArmyRankColor(strRank));
		strRank = cFormCommonTabHeroArmy.GetArmyRankDef((int)array[5]);
		text = "(" + (array[5] * 0.01f).ToString("0.00") + ")";
		this.m_LblAbility[2].SetCaption(strRank + text);
		this.m_LblAbility[2].SetTextColor(cFormCommonTabHeroArmy.GetArmyRankColor(strRank));
		strRank = cFormCommonTabHeroArmy.GetArmyRankDef((int)array[3]);
		text = "(" + (array[3] * 0.01f).ToString("0.00") + ")";
		this.m_LblAbility[3].SetCaption(strRank + text);
		this.m_LblAbility[3].SetTextColor(cFormCommonTabHeroArmy.GetArmyRankColor(strRank));
		strRank = cFormCommonTabHeroArmy.GetArmyRankAtk((int)array[2]);
		text = "(" + (array[2] * 0.01f).ToString("0.00") + ")";
		this.m_LblAbility[4].SetCaption(strRank + text);
		this.m_LblAbility[4].SetTextColor(cFormCommonTabHeroArmy.GetArmyRankColor(strRank));
		strRank = cFormCommonTabHeroArmy.GetArmyRankAtk((int)array[4]);
		text = "(" + (array[4] * 0.01f).ToString("0.00") + ")";
		this.m_LblAbility[5].SetCaption(strRank + text);
		this.m_LblAbility[5].SetTextColor(cFormCommonTabHeroArmy.GetArmyRankColor(strRank));
		// The chart is built only when this slot has none. Attack stats are divided by 300 and
		// defence stats by 100, then placed on the axes RightUp=ta, LeftUp=la, Left=sa,
		// LeftDown=td, RightDown=ld and Right=sd. With s_fArmyAbilityMax at 1, an la of 150
		// becomes 0.5 and its vertex sits halfway to the edge.
		if (this.m_AbilityTex[this.m_iSelArmy].tex == null)
		{
			array[0] /= 300f;
			array[1] /= 100f;
			array[2] /= 300f;
			array[3] /= 100f;
			array[4] /= 300f;
			array[5] /= 100f;
			this.m_AbilityTex[this.m_iSelArmy].FillTexture(array[4], array[0], array[2], array[5], array[1], array[3]);
		}
		// Reassigned on every call because each FillTexture creates a new texture object.
		this.m_PanAbility.m_GUIStyle.normal.background = this.m_AbilityTex[this.m_iSelArmy].tex;
		// The set-default button appears only when the selected slot is not the hero's default
		// army.
		bool flag = false;
		if (hero != null && hero.iDefaultArmy != this.m_iSelArmy)
		{
			flag = true;
		}
		if (flag)
		{
			this.m_BtnDefault.SetVisible(true);
		}
		else
		{
			this.m_BtnDefault.SetVisible(false);
		}
		// Refresh is offered only for army types whose army_rank is above 1.
		if (main.g_StringTable.GetInt(hero.m_iArmyType[this.m_iSelArmy].ToString(), "army_rank") <= 1)
		{
			this.m_BtnRefresh.SetVisible(false);
		}
		else
		{
			this.m_BtnRefresh.SetVisible(true);
		}
	}

	/// <summary>
	/// Maps an attack value to a rank text through the descending thresholds 200, 185, 150, 120,
	/// 100 and 0. For example, 160 falls to armyprop0008. Negative values return null.
	/// </summary>
	public static string GetArmyRankAtk(int iAtk)
	{
		if (iAtk >= 200)
		{
			return main.g_StringTable.GetMessage("armyprop0006");
		}
		if (iAtk >= 185)
		{
			return main.g_StringTable.GetMessage("armyprop0007");
		}
		if (iAtk >= 150)
		{
			return main.g_StringTable.GetMessage("armyprop0008");
		}
		if (iAtk >= 120)
		{
			return main.g_StringTable.GetMessage("armyprop0009");
		}
		if (iAtk >= 100)
		{
			return main.g_StringTable.GetMessage("armyprop0010");
		}
		if (iAtk >= 0)
		{
			return main.g_StringTable.GetMessage("armyprop0011");
		}
		return null;
	}

	/// <summary>
	/// Same ladder for defence, with thresholds 80, 65, 50, 35, 20 and 0. For example, 35 gives
	/// armyprop0009 and 34 gives armyprop0010. Negative values return null.
	/// </summary>
	public static string GetArmyRankDef(int iDef)
	{
		if (iDef >= 80)
		{
			return main.g_StringTable.GetMessage("armyprop0006");
		}
		if (iDef >= 65)
		{
			return main.g_StringTable.GetMessage("armyprop0007");
		}
		if (iDef >= 50)
		{
			return main.g_StringTable.GetMessage("armyprop0008");
		}
		if (iDef >= 35)
		{
			return main.g_StringTable.GetMessage("armyprop0009");
		}
		if (iDef >= 20)
		{
			return main.g_StringTable.GetMessage("armyprop0010");
		}
		if (iDef >= 0)
		{
			return main.g_StringTable.GetMessage("armyprop0011");
		}
		return null;
	}

	/// <summary>
	/// Finds the colour by comparing the rank text with each localized message, so it matches only
	/// strings from the two rank methods. Null or unmatched text yields default(Color), with all
	/// components zero.
	/// </summary>
	public static Color GetArmyRankColor(string strRank)
	{
		Color result = default(Color);
		if (strRank == main.g_StringTable.GetMessage("armyprop0006"))
		{
			return cGUIDesktop.g_GUIColor["90701005"];
		}
		if (strRank == main.g_StringTable.GetMessage("armyprop0007"))
		{
			return cGUIDesktop.g_GUIColor["90701014"];
		}
		if (strRank == main.g_StringTable.GetMessage("armyprop0008"))
		{
			return cGUIDesktop.g_GUIColor["90701012"];
		}
		if (strRank == main.g_StringTable.GetMessage("armyprop0009"))
		{
			return cGUIDesktop.g_GUIColor["90701007"];
		}
		if (strRank == main.g_StringTable.GetMessage("armyprop0010"))
		{
			return cGUIDesktop.g_GUIColor["90701011"];
		}
		if (strRank == main.g_StringTable.GetMessage("armyprop0011"))
		{
			return cGUIDesktop.g_GUIColor["90701001"];
		}
		return result;
	}

	/// <summary>
	/// Opens the army refresh form for the selected hero, bringing it to the front before IniHero
	/// loads the hero. Does nothing if the hero or the desktop is missing.
	/// </summary>
	public virtual void OnRefreshClick(cGUIBase obj)
	{
		cHero hero = main.g_PlayerProp.GetHero(this.m_iSelHeroID);
		if (hero == null)
		{
			return;
		}
		if (main.g_DesktopGame)
		{
			cGUIForm form = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormArmyRefresh));
			if (form != null)
			{
				(form as cFormArmyRefresh).ShowToFront();
				(form as cFormArmyRefresh).IniHero(hero);
			}
		}
	}

	/// <summary>
	/// Sends the text command "hero 12 &lt;heroID&gt; &lt;slot&gt;" to the server. This method
	/// changes no local state.
	/// </summary>
	public virtual void OnDefaultClick(cGUIBase obj)
	{
		TcpSocket.MudServerMgr.SInput.SendData("hero 12 " + this.m_iSelHeroID.ToString() + " " + this.m_iSelArmy.ToString());
	}

	/// <summary>
	/// Gives the army transfer form the selected hero's ID, then brings the form to the front.
	/// </summary>
	public virtual void OnPromotionClick(cGUIBase obj)
	{
		cGUIForm form = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormArmyTransfer));
		if (form != null)
		{
			(form as cFormArmyTransfer).SetHero(this.m_iSelHeroID);
			(form as cFormArmyTransfer).ShowToFront();
		}
	}

	/// <summary>
	/// Opens the army info form for the selected slot's army type rather than for the hero itself.
	/// </summary>
	public virtual void OnInfoClick(cGUIBase obj)
	{
		cHero hero = main.g_PlayerProp.GetHero(this.m_iSelHeroID);
		if (hero == null)
		{
			return;
		}
		if (main.g_DesktopGame)
		{
			cGUIForm form = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormArmyInfo));
			if (form != null)
			{
				(form as cFormArmyInfo).SetArmy(hero.m_iArmyType[this.m_iSelArmy]);
				(form as cFormArmyInfo).ShowToFront();
			}
		}
	}

	/// <summary>
	/// Refreshes the hero list and reselects the hero it already had selected, passing true to
	/// SelHero.
	/// </summary>
	public virtual void UpdateUI()
	{
		this.m_PanHeroList.UpdateUI();
		this.m_PanHeroList.SelHero(this.m_PanHeroList.m_iSelHeroID, true);
	}

	/// <summary>
	/// Refreshes the list first, then registers the six hero-related tabs and makes this tab
	/// current.
	/// </summary>
	public override void OnShow(cFormCommon pFormCommon)
	{
		this.UpdateUI();
		pFormCommon.AddTab(eFormCommonTab.eTabHero);
		pFormCommon.AddTab(eFormCommonTab.eTabHeroTrain);
		pFormCommon.AddTab(eFormCommonTab.eTabHeroArmy);
		pFormCommon.AddTab(eFormCommonTab.eTabNewFormation);
		pFormCommon.AddTab(eFormCommonTab.eTabHeroRecruit);
		pFormCommon.AddTab(eFormCommonTab.eTabHeroDictionary);
		pFormCommon.SetCurrentTab(eFormCommonTab.eTabHeroArmy);
	}

	/// <summary>
	/// When the tab is hidden, both charts are reset so their textures are destroyed, and
	/// OnArmyClick rebuilds a chart on its next use. The null checks cover calls made before
	/// OnReady creates the charts.
	/// </summary>
	public override void OnUpdate(bool bVisible)
	{
		if (!bVisible)
		{
			if (this.m_AbilityTex[0] != null)
			{
				this.m_AbilityTex[0].Reset();
			}
			if (this.m_AbilityTex[1] != null)
			{
				this.m_AbilityTex[1].Reset();
			}
		}
	}
}
