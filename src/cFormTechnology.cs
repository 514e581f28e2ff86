/*
 * Shows the player's technologies as a scrolling column of check-box icons and lets the player
 * request an upgrade for the selected one. OnReady builds the shared technology list on
 * main.g_PlayerProp from string-table rows, ten at level 0 and then eight at level 1, and computes
 * each entry's level requirement and cost. ServerInitTech and ServerUpdateTech set the levels and
 * rebuild the panel through SetListBtn. Clicks and ClientSelectTech move the selection, and
 * SetTechInfo fills the labels. Each entry's position in the shared list is stored as the button
 * tag, and each button's panel position is stored as the entry's m_iTag, which links the two in
 * both directions.
 */
using System;
using System.Collections;
using System.Text;
using UnityEngine;

[Serializable]
public class cFormTechnology : cFormCommonTab
{
	/// <summary>
	/// 10 and 8 equal the row counts of the two loops in OnReady, and 18 is their sum.
	/// </summary>
	public enum maxTech
	{
		PassiveSkills = 8,
		ActiveSkills = 10,
		emMAXTech = 18
	}

	public cGUIScrollPanel m_SP;

	/// <summary>
	/// Filled by tag: SetTechInfo writes the name to 0, the level to 1, the requirement caption to
	/// 2, the required level to 3 and the cost to 4.
	/// </summary>
	public cGUILabel[] m_pLblData;

	public cGUILabel[] m_pLblCaption;

	public cGUIButton m_btnUpgrade;

	public cGUIPanel m_pLblInfo;

	public cGUILayout m_ezLayoutINFO;

	public cGUIPanel m_pIconPanel;

	/// <summary>
	/// The entry shown in the detail labels, which is also read by the upgrade button.
	/// </summary>
	public cTechnology m_cSelectTech;

	/// <summary>
	/// The highlighted panel button; a button is highlighted with the Btn052 background and reset
	/// with Btn051.
	/// </summary>
	public cGUICheckBoxIcon m_cSelectBtn;

	/// <summary>
	/// Sum of the levels of every city object of server type 5, recomputed in OnShow; the upgrade
	/// button compares the level requirement against it.
	/// </summary>
	public int m_iBookLevel;

	/// <summary>
	/// Entries that have buttons, in panel order; ClientSelectTech searches this list by ID.
	/// </summary>
	public ArrayList m_NowTechNologyList;

	public cFormTechnology()
    {
        m_pLblData = new cGUILabel[5];
        m_pLblCaption = new cGUILabel[2];
        m_NowTechNologyList = new ArrayList();
    }

	/// <summary>
	/// Binds components by ID. A "panelList" component is only cast to a local variable and is not
	/// stored.
	/// </summary>
	public override void OnNewComponent(cGUIBase obj)
	{
		string m_ID = obj.m_ID;
		if (m_ID == "ScrollPanel")
		{
			m_SP = obj as cGUIScrollPanel;
			return;
		}
		if (m_ID == "panelList")
		{
			cGUIPanel cGUIPanel = obj as cGUIPanel;
			return;
		}
		if (m_ID == "infoLabel")
		{
			m_pLblData[obj.m_iTag] = obj as cGUILabel;
			// Shadow mode 0 is applied to every data label as it is bound.
			m_pLblData[obj.m_iTag].SetShadowMode(0);
			return;
		}
		if (m_ID == "updradebtn")
		{
			m_btnUpgrade = obj as cGUIButton;
			m_btnUpgrade.m_OnMouseClick = OnUpgradeBtnClick;
			return;
		}
		if (m_ID == "ezLayoutPanel")
		{
			m_pLblInfo = obj as cGUIPanel;
		}
        else if (m_ID == "Icon")
        {
            m_pIconPanel = obj as cGUIPanel;
        }
        else if (m_ID == "layoutInfo")
        {
            m_ezLayoutINFO = obj as cGUILayout;
        }
        else if (m_ID == "labelCaption")
        {
            m_pLblCaption[obj.m_iTag] = obj as cGUILabel;
        }
	}


	/// <summary>
	/// Checks run in order: a missing form aborts, then a requirement above m_iBookLevel or a cost
	/// above the soul resource posts a message. Otherwise the command "tech " plus the entry's
	/// m_TechIndex is sent, for example "tech 3". No level is changed here.
	/// </summary>
	public virtual void OnUpgradeBtnClick(cGUIBase obj)
	{
		string str = null;
		// Unity's implicit bool conversion is false for a null or destroyed object.
		if (!main.g_DesktopGame)
		{
			return;
		}
		cGUIForm form = main.g_DesktopGame.GetForm(typeof(cFormSysVIM));
		if (form == null)
		{
			return;
		}
		string sysMessageString = null;
		if (m_cSelectTech.m_TechnologyLVCond > m_iBookLevel)
		{
			sysMessageString = main.g_StringTable.GetString("12701037");
			sysMessageString = sysMessageString.Replace("<BUILDING>", main.g_StringTable.GetString("10601006"));
			(form as cFormSysVIM).Parse(sysMessageString);
		}
		else if (m_cSelectTech.m_TechnologyConsume > main.g_PlayerProp.iResSoul)
		{
			sysMessageString = main.g_StringTable.GetString("12701038", "string_content");
			sysMessageString = sysMessageString.Replace("<TYPE>", main.g_StringTable.GetString("12701032"));
			(form as cFormSysVIM).Parse(sysMessageString);
		}
		else
		{
			str = "tech " + m_cSelectTech.m_TechIndex;
			TcpSocket.MudServerMgr.SInput.SendData(str);
		}
	}

	/// <summary>
	/// Recreates the shared list in a fixed order: rows 10801001–10801010 at level 0, then rows
	/// 10802001–10802008 at level 1. SetListBtn, OnBtnClick and ServerInitTech use these list
	/// positions as indexes.
	/// </summary>
	public override void OnReady()
	{
		string strLine = null;
		int num = 0;
		if (main.g_PlayerProp == null)
		{
			return;
		}
		main.g_PlayerProp.m_arrayTechNologyList = new ArrayList();
		for (int i = 0; i < 10; i++)
		{
			num = 10801001 + i;
			strLine = num.ToString();
			cTechnology cTechnology = new cTechnology();
			cTechnology.m_TechnologyID = num;
			cTechnology.m_TechnologyLV = 0;
			cTechnology.m_TechnologyName = main.g_StringTable.GetString(strLine, "tech_name");
			cTechnology.m_TechnologyInfo = main.g_StringTable.GetString(strLine, "tip");
			cTechnology.m_TechnologyIcon = main.g_StringTable.GetString(strLine, "tech_icon");
			cTechnology.m_TechIndex = main.g_StringTable.GetInt(strLine, "tech_idx");
			CalculateUpdataCondition(cTechnology);
			main.g_PlayerProp.m_arrayTechNologyList.Add(cTechnology);
		}
		for (int j = 0; j < 8; j++)
		{
			num = 10802001 + j;
			strLine = num.ToString();
			cTechnology cTechnology2 = new cTechnology();
			cTechnology2.m_TechnologyID = num;
			cTechnology2.m_TechnologyLV = 1;
			cTechnology2.m_TechnologyName = main.g_StringTable.GetString(strLine, "tech_name");
			cTechnology2.m_TechnologyInfo = main.g_StringTable.GetString(strLine, "tip");
			cTechnology2.m_TechnologyIcon = main.g_StringTable.GetString(strLine, "tech_icon");
			cTechnology2.m_TechIndex = main.g_StringTable.GetInt(strLine, "tech_idx");
			CalculateUpdataCondition(cTechnology2);
			main.g_PlayerProp.m_arrayTechNologyList.Add(cTechnology2);
		}
		m_btnUpgrade.SetCaption(main.g_StringTable.GetMessage("technology_0002"));
		m_pLblData[2].SetCaption(main.g_StringTable.GetMessage("technology_0001"));
		m_pLblCaption[0].SetCaption(main.g_StringTable.GetMessage("technology_0005"));
		m_pLblCaption[1].SetCaption(main.g_StringTable.GetMessage("technology_0007"));
	}

	public override void OnLanguage()
	{
	}

	/// <summary>
	/// Adds the tabs that player levels 14 and 21 unlock and makes this tab current. On first
	/// showing, it selects the first entry and highlights the first panel button, then refreshes
	/// m_iBookLevel.
	/// </summary>
	public override void OnShow(cFormCommon pFormCommon)
	{
		pFormCommon.AddTab(eFormCommonTab.eTabFormTech);
		if (main.g_PlayerProp.iLevel >= 14)
		{
			pFormCommon.AddTab(eFormCommonTab.eTabEnlist);
		}
		if (main.g_PlayerProp.iLevel >= 21)
		{
			pFormCommon.AddTab(eFormCommonTab.eTabWarSpirit);
		}
		pFormCommon.SetCurrentTab(eFormCommonTab.eTabFormTech);
		if (main.g_PlayerProp.m_arrayTechNologyList.Count > 0 && m_cSelectTech == null)
		{
            m_cSelectTech = (cTechnology)(main.g_PlayerProp.m_arrayTechNologyList[0] is cTechnology ? main.g_PlayerProp.m_arrayTechNologyList[0] : Boo.Lang.Runtime.RuntimeServices.Coerce(main.g_PlayerProp.m_arrayTechNologyList[0], typeof(cTechnology)));
			SetTechInfo();
			// The panel is still empty if the server has not yet sent the levels that create the
			// buttons.
			if (m_SP.m_ChildList.length > 0)
			{
				m_cSelectBtn = (cGUICheckBoxIcon)(m_SP.m_ChildList[0] is cGUICheckBoxIcon ? m_SP.m_ChildList[0] : Boo.Lang.Runtime.RuntimeServices.Coerce(m_SP.m_ChildList[0], typeof(cGUICheckBoxIcon)));
				m_cSelectBtn.m_GUIStyle.normal.background = Resources.Load("Interface/Texture/Btn052") as Texture2D;
			}
		}
		cCityObjData[] dObjectDataByServerType = main.g_CityManager.GetDObjectDataByServerType(5);
		m_iBookLevel = 0;
		if (dObjectDataByServerType != null)
		{
			for (int i = 0; i < dObjectDataByServerType.Length; i++)
			{
				m_iBookLevel += dObjectDataByServerType[i].iLevel;
			}
		}
	}

	public virtual void ServerSetTechnology()
	{
	}

	/// <summary>
	/// Appends a button for the list entry at iIndex. The entry's m_iTag gets the panel position,
	/// which is the count before the add, and the button's m_iTag gets the list index. Rows are 100
	/// units tall and spaced 108 apart from y = 4, so the third button (length 2) sits at y = 220.
	/// </summary>
	public virtual void SetListBtn(int iIndex)
	{
		string bgTex = null;
		cGUICheckBoxIcon cGUICheckBoxIcon = new cGUICheckBoxIcon();
		int length = m_SP.m_ChildList.length;
		Rect rect = default(Rect);
        cTechnology cTechnology = (cTechnology)(main.g_PlayerProp.m_arrayTechNologyList[iIndex] is cTechnology ? main.g_PlayerProp.m_arrayTechNologyList[iIndex] : Boo.Lang.Runtime.RuntimeServices.Coerce(main.g_PlayerProp.m_arrayTechNologyList[iIndex], typeof(cTechnology)));
		cTechnology.m_iTag = length;
		bgTex = cTechnology.m_TechnologyName;
		cGUICheckBoxIcon.m_iTag = iIndex;
		Rect rect2 = new Rect(4f, 108 * length + 4, 260f, 100f);
		rect2 = main.g_DesktopGame.GetScaleRect(rect2);
		cGUICheckBoxIcon.m_Rect = rect2;
		rect = new Rect(0f, 0f, cGUICheckBoxIcon.m_Rect.width, cGUICheckBoxIcon.m_Rect.height);
		rect = main.g_DesktopGame.GetScaleRect(rect);
		cGUICheckBoxIcon.m_GUIStyle = new GUIStyle();
		cGUICheckBoxIcon.m_GUIStyle.normal.background = Resources.Load("Interface/Texture/Btn051") as Texture2D;
		rect2 = new Rect(105f, 10f, 120f, 80f);
		rect2 = main.g_DesktopGame.GetScaleRect(rect2);
		cGUICheckBoxIcon.SetLabelRect(rect2);
		cGUICheckBoxIcon.SetCaption(cTechnology.m_TechnologyName);
		rect2 = new Rect(15f, 15f, 70f, 70f);
		rect2 = main.g_DesktopGame.GetScaleRect(rect2);
		cGUICheckBoxIcon.SetIconRect(rect2);
		string tex = null;
		tex = "Assets/Resources/Interface/Texture/" + cTechnology.m_TechnologyIcon;
		cGUICheckBoxIcon.SetIconTexture(tex);
		cGUICheckBoxIcon.m_OnMouseClick = btn => OnBtnClick((cGUICheckBoxIcon)btn);
		// During a rebuild, the selection reference moves to the new button for the same list
		// index, so the highlight follows the new panel.
		if (m_cSelectBtn != null && m_cSelectBtn.m_iTag == iIndex)
		{
			m_cSelectBtn = cGUICheckBoxIcon;
		}
		m_NowTechNologyList.Add(cTechnology);
		m_SP.m_ChildList.Add(cGUICheckBoxIcon);
	}

	/// <summary>
	/// Resets the old button's background, then selects the entry at the clicked button's list
	/// index and highlights it.
	/// </summary>
	public virtual void OnBtnClick(cGUICheckBoxIcon cbtn)
	{
		if (m_cSelectBtn != null)
		{
			m_cSelectBtn.m_GUIStyle.normal.background = Resources.Load("Interface/Texture/Btn051") as Texture2D;
		}
        cTechnology cTechnology = (cTechnology)(main.g_PlayerProp.m_arrayTechNologyList[cbtn.m_iTag] is cTechnology ? main.g_PlayerProp.m_arrayTechNologyList[cbtn.m_iTag] : Boo.Lang.Runtime.RuntimeServices.Coerce(main.g_PlayerProp.m_arrayTechNologyList[cbtn.m_iTag], typeof(cTechnology)));
		m_cSelectTech = cTechnology;
		m_cSelectBtn = cbtn;
		m_cSelectBtn.m_GUIStyle.normal.background = Resources.Load("Interface/Texture/Btn052") as Texture2D;
		SetTechInfo();
	}

	/// <summary>
	/// Finds the shown entry with the given ID, highlights its button through the entry's m_iTag
	/// and scrolls to it. SetTechInfo runs even when no entry matches, which refreshes the current
	/// selection.
	/// </summary>
	public virtual void ClientSelectTech(int iTechID)
	{
		int count = m_NowTechNologyList.Count;
		for (int i = 0; i < count; i++)
		{
			cTechnology cTechnology = null;
			cTechnology = (cTechnology)(m_NowTechNologyList[i] is cTechnology ? m_NowTechNologyList[i] : Boo.Lang.Runtime.RuntimeServices.Coerce(m_NowTechNologyList[i], typeof(cTechnology)));
			if (cTechnology.m_TechnologyID != iTechID)
			{
				continue;
			}
			if (m_cSelectBtn != null)
			{
				m_cSelectBtn.m_GUIStyle.normal.background = Resources.Load("Interface/Texture/Btn051") as Texture2D;
			}
			m_cSelectTech = cTechnology;
			m_cSelectBtn = (cGUICheckBoxIcon)(m_SP.m_ChildList[cTechnology.m_iTag] is cGUICheckBoxIcon ? m_SP.m_ChildList[cTechnology.m_iTag] : Boo.Lang.Runtime.RuntimeServices.Coerce(m_SP.m_ChildList[cTechnology.m_iTag], typeof(cGUICheckBoxIcon)));
			Vector2 scrollPos = default(Vector2);
			// Positions 0–3 keep the scroll at zero; beyond that it moves 104 units per extra
			// position, so position 5 scrolls to 208.
			if (cTechnology.m_iTag > 3)
			{
				scrollPos = new Vector2(104 * (cTechnology.m_iTag - 3), 0f);
				m_SP.SetScrollPos(scrollPos);
			}
			else
			{
				scrollPos = Vector2.zero;
				m_SP.SetScrollPos(scrollPos);
			}
			m_cSelectBtn.m_GUIStyle.normal.background = Resources.Load("Interface/Texture/Btn052") as Texture2D;
			break;
		}
		SetTechInfo();
	}

	/// <summary>
	/// Fills the detail labels for the selected entry. If its requirement exceeds the player's
	/// level limit, the caption changes and labels 2 and 3 are cleared.
	/// </summary>
	public virtual void SetTechInfo()
	{
		if (m_cSelectTech != null)
		{
			string text = null;
			m_pLblData[0].SetCaption(m_cSelectTech.m_TechnologyName);
			text = (main.g_StringTable.GetMessage("technology_0003") + m_cSelectTech.m_TechnologyLV);
			m_pLblData[1].SetCaption(text);
			if (m_cSelectTech.m_TechnologyLVCond > main.g_PlayerProp.iLvLimit)
			{
				m_pLblCaption[0].SetCaption(main.g_StringTable.GetMessage("technology_0008"));
				m_pLblData[2].SetCaption(string.Empty);
				m_pLblData[3].SetCaption(string.Empty);
			}
			else
			{
				m_pLblCaption[0].SetCaption(main.g_StringTable.GetMessage("technology_0005"));
				m_pLblData[2].SetCaption(main.g_StringTable.GetMessage("technology_0001"));
				text = (main.g_StringTable.GetMessage("technology_0003") + m_cSelectTech.m_TechnologyLVCond);
				m_pLblData[3].SetCaption(text);
			}
			text = m_cSelectTech.m_TechnologyConsume.ToString();
			m_pLblData[4].SetCaption(text);
			string text2 = null;
			text2 = "Assets/Resources/Interface/Texture/" + m_cSelectTech.m_TechnologyIcon;
			m_pIconPanel.SetIcon(text2);
			m_ezLayoutINFO.ClearAll();
			string text3 = m_cSelectTech.m_TechnologyInfo;
			// Turns the literal two-character sequence backslash-n from the string table into real
			// line breaks.
			text3 = text3.Replace("\\n", "\n");
			// The value for {0} is attr_base + attr_diff × level, divided by 10 in integer
			// arithmetic for every row except 10802007. For example, base 50, diff 20 and level 2
			// give 90, which is shown as 9.
			int num = main.g_StringTable.GetInt(m_cSelectTech.m_TechnologyID.ToString(), "attr_base") + main.g_StringTable.GetInt(m_cSelectTech.m_TechnologyID.ToString(), "attr_diff") * m_cSelectTech.m_TechnologyLV;
			if (m_cSelectTech.m_TechnologyID != 10802007)
			{
				num /= 10;
			}
			text3 = text3.Replace("{0}", num.ToString());
			m_ezLayoutINFO.ParseMsg(text3);
			if (m_cSelectBtn != null)
			{
				m_cSelectBtn.m_GUIStyle.normal.background = Resources.Load("Interface/Texture/Btn052") as Texture2D;
			}
		}
	}

	/// <summary>
	/// Computes the requirement as lv_diff × (level + 1) and the cost as cost_diff × (level + 1);
	/// for example, lv_diff 5 at level 2 gives 15. It then rewrites labels 1, 3 and 4 from
	/// m_cSelectTech, not from cTech, in a format that SetTechInfo later overwrites.
	/// </summary>
	public virtual void CalculateUpdataCondition(cTechnology cTech)
	{
		int num = default(int);
		num = main.g_StringTable.GetInt(cTech.m_TechnologyID.ToString(), "lv_diff");
		cTech.m_TechnologyLVCond = num * (1 + cTech.m_TechnologyLV);
		int num2 = default(int);
		num2 = main.g_StringTable.GetInt(cTech.m_TechnologyID.ToString(), "cost_diff");
		cTech.m_TechnologyConsume = num2 * (1 + cTech.m_TechnologyLV);
		if (m_cSelectTech != null)
		{
			string text = null;
			text = (main.g_StringTable.GetMessage("technology_0003") + m_cSelectTech.m_TechnologyLV);
			m_pLblData[1].SetCaption(text);
			text = main.g_StringTable.GetMessage("technology_0004") + m_cSelectTech.m_TechnologyLVCond + main.g_StringTable.GetMessage("technology_0005");
			m_pLblData[3].SetCaption(text);
			text = main.g_StringTable.GetMessage("technology_0006") + m_cSelectTech.m_TechnologyConsume + main.g_StringTable.GetMessage("technology_0007");
			m_pLblData[4].SetCaption(text);
		}
	}

	/// <summary>
	/// Skips element 0. List entry i − 1 takes its level from obj at the entry's own m_TechIndex
	/// rather than at its position, so for example an entry with index 4 reads obj[4]. The panel is
	/// then rebuilt with entries whose obj[i + 1] is not negative, so obj needs at least one more
	/// element than the list has entries.
	/// </summary>
	public virtual void ServerInitTech(short[] obj)
	{
		int num = 0;
		// For a one-dimensional array, GetLength(0) and Length give the same count.
		num = obj.GetLength(num);
		num = obj.Length;
		int i = 1;
		for (; i < num; i++)
        {
            object item = main.g_PlayerProp.m_arrayTechNologyList[i - 1];
            cTechnology cTechnology = ((item is cTechnology) ? ((cTechnology)item) : ((cTechnology)Boo.Lang.Runtime.RuntimeServices.Coerce(item, typeof (cTechnology))));
			int m_TechIndex = default(int);
			m_TechIndex = cTechnology.m_TechIndex;
			cTechnology.m_TechnologyLV = obj[m_TechIndex];
			CalculateUpdataCondition(cTechnology);
		}
		m_SP.m_ChildList = new UnityScript.Lang.Array();
		for (i = 0; i < main.g_PlayerProp.m_arrayTechNologyList.Count; i++)
		{
			if (obj[i + 1] >= 0)
			{
				SetListBtn(i);
			}
		}
		m_SP.OnReady();
	}

	/// <summary>
	/// Sets the level of the entry whose m_TechIndex equals TechIDX, then rebuilds the panel and
	/// m_NowTechNologyList from entries whose level is above −1. If nothing matches, the variable
	/// still holds the last entry checked, and that entry is the one recalculated.
	/// </summary>
	public virtual void ServerUpdateTech(short TechIDX, short TechLV)
	{
		int i = 0;
		cTechnology cTechnology = default(cTechnology);
		for (; i < main.g_PlayerProp.m_arrayTechNologyList.Count; i++)
		{
			cTechnology = null;
            cTechnology = (cTechnology)(main.g_PlayerProp.m_arrayTechNologyList[i] is cTechnology ? main.g_PlayerProp.m_arrayTechNologyList[i] : Boo.Lang.Runtime.RuntimeServices.Coerce(main.g_PlayerProp.m_arrayTechNologyList[i], typeof(cTechnology)));
			if (TechIDX == cTechnology.m_TechIndex)
			{
				cTechnology.m_TechnologyLV = TechLV;
				break;
			}
		}
		m_SP.m_ChildList = new UnityScript.Lang.Array();
		m_NowTechNologyList = new ArrayList();
		for (i = 0; i < main.g_PlayerProp.m_arrayTechNologyList.Count; i++)
		{
            cTechnology cTechnology2 = null;
            cTechnology2 = (cTechnology)(main.g_PlayerProp.m_arrayTechNologyList[i] is cTechnology ? main.g_PlayerProp.m_arrayTechNologyList[i] : Boo.Lang.Runtime.RuntimeServices.Coerce(main.g_PlayerProp.m_arrayTechNologyList[i], typeof(cTechnology)));
			if (cTechnology2.m_TechnologyLV > -1)
			{
				SetListBtn(i);
			}
		}
		m_SP.OnReady();
		// Updates the requirement and cost of the changed entry before SetTechInfo redraws the
		// selected one.
		CalculateUpdataCondition(cTechnology);
		SetTechInfo();
	}
}

/// <summary>
/// A technology's row data. m_TechIndex indexes the server's level array and is the upgrade
/// command's argument, and m_iTag is the entry's position in the scroll panel, set by SetListBtn.
/// </summary>
[Serializable]
public class cTechnology
{
	public int m_TechnologyID;

	public int m_TechnologyLV;

	public string m_TechnologyName;

	public string m_TechnologyInfo;

	public string m_TechnologyIcon;

	public int m_TechnologyLVCond;

	public int m_TechnologyConsume;

	public int m_TechIndex;

	public int m_iTag;
}
