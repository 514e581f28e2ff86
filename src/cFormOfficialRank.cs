/// <summary>
/// Shows the player's official rank tab inside a common tabbed form: current rank, fame and damage
/// modifiers, next-rank requirements and bonuses, a retainer-adjusted salary, and a pay button.
/// OnShow sends two server requests and builds the tab set. ServerSetOfficialRank and
/// SetRetainerOfficialRank take server data arrays and fill the labels from string-table rows keyed
/// by a rank guid. ServerSetOfficialRank stores that guid in m_iOfficialRankGuid and
/// SetRetainerOfficialRank reads it, so the salary stays blank until a rank has been set.
/// </summary>
[System.Serializable]
public class cFormOfficialRank : cFormCommonTab
{
	/// <summary>
	/// Title labels indexed by component tag: slots 0–4 caption the current-rank rows and slots 5–8
	/// the next-rank rows, as OnReady sets them.
	/// </summary>
	public cGUILabel[] m_pLblTitle;

	/// <summary>
	/// Value labels with the same tag layout as m_pLblTitle; slot 4 holds the salary, slots 0–3 the
	/// current rank data and slots 5–8 the next rank data.
	/// </summary>
	public cGUILabel[] m_pLblInfo;

	public cGUIPanel[] m_pCaption;

	/// <summary>
	/// String-table row key of the current rank (a base number plus the rank); it stays zero until
	/// ServerSetOfficialRank runs, and SetRetainerOfficialRank treats zero as no rank.
	/// </summary>
	public int m_iOfficialRankGuid;

	/// <summary>
	/// Row key used for the next-rank labels; it equals the current key once the rank reaches the
	/// configured maximum.
	/// </summary>
	public int m_iNextOfficialRankGuid;

	public cGUIButton m_BtnPay;

	public cGUILayout m_ezLayoutINFO;

	public cGUIPanel m_pNextLVBase;

	public cGUIPanel m_pNoItemBase;

	public cGUIButton m_BtnRankList;

	public cFormOfficialRank()
	{
		// These sizes fix the valid tags: labelTitle and labelInfo tags must be 0–8 and lbTitle
		// tags 0–1, or OnNewComponent throws an index error.
		m_pLblTitle = new cGUILabel[9];
		m_pLblInfo = new cGUILabel[9];
		m_pCaption = new cGUIPanel[2];
	}

	public override void OnNewComponent(cGUIBase obj)
	{
		// Runs once per built component; the ID picks the field and, for arrayed fields, m_iTag
		// picks the slot.
		string id = obj.m_ID;
		if (id == "labelTitle")
		{
			m_pLblTitle[obj.m_iTag] = obj as cGUILabel;
		}
		else if (id == "labelInfo")
		{
			m_pLblInfo[obj.m_iTag] = obj as cGUILabel;
			m_pLblInfo[obj.m_iTag].SetShadowMode(0);
		}
		else if (id == "BtnFunc")
		{
			m_BtnPay = obj as cGUIButton;
			m_BtnPay.m_OnMouseClick = o => MouseClick((cGUIButton)o);
		}
		else if (id == "describe")
		{
			m_BtnRankList = obj as cGUIButton;
			m_BtnRankList.m_OnMouseClick = o => OnRankList((cGUIButton)o);
		}
		else if (id == "layoutInfo")
		{
			m_ezLayoutINFO = obj as cGUILayout;
		}
		else if (id == "lbTitle")
		{
			m_pCaption[obj.m_iTag] = obj as cGUIPanel;
		}
		else if (id == "nextLevelBase")
		{
			m_pNextLVBase = obj as cGUIPanel;
		}
		else if (id == "NOITemBase")
		{
			m_pNoItemBase = obj as cGUIPanel;
		}
	}

	public override void OnReady()
	{
		// Every component used here must already have been registered by OnNewComponent, because a
		// missing one leaves a null field. Title slots 5–8 reuse the keys of slots 0–3, so the
		// next-rank rows read like the current ones.
		m_pLblTitle[0].SetCaption(main.g_StringTable.GetMessage("UIOfficalRank_0002"));
		m_pLblTitle[1].SetCaption(main.g_StringTable.GetMessage("UIOfficalRank_0003"));
		m_pLblTitle[2].SetCaption(main.g_StringTable.GetMessage("UIOfficalRank_0004"));
		m_pLblTitle[3].SetCaption(main.g_StringTable.GetMessage("UIOfficalRank_0005"));
		m_pLblTitle[4].SetCaption(main.g_StringTable.GetMessage("UIOfficalRank_0006"));
		m_pLblTitle[5].SetCaption(main.g_StringTable.GetMessage("UIOfficalRank_0002"));
		m_pLblTitle[6].SetCaption(main.g_StringTable.GetMessage("UIOfficalRank_0003"));
		m_pLblTitle[7].SetCaption(main.g_StringTable.GetMessage("UIOfficalRank_0004"));
		m_pLblTitle[8].SetCaption(main.g_StringTable.GetMessage("UIOfficalRank_0005"));
		m_BtnPay.SetCaption(main.g_StringTable.GetMessage("UIOfficalRank_0008"));
		m_pCaption[0].SetCaption(main.g_StringTable.GetMessage("UIOfficalRank_0001"));
		m_pCaption[1].SetCaption(main.g_StringTable.GetMessage("UIOfficalRank_0007"));
		m_pNoItemBase.SetCaption(main.g_StringTable.GetMessage("UIOfficalRank_0010"));
	}

	public override void OnLanguage()
	{
	}

	public override void OnShow(cFormCommon pFormCommon)
	{
		// Requests fresh data before the tabs are built. Mining is always added, the rank tab from
		// level 17 and the retainer tab from level 28; for example, a level 20 player gets two
		// tabs.
		TcpSocket.MudServerMgr.SInput.SendData("officer 1 0");
		TcpSocket.MudServerMgr.SInput.SendData("region_area 2 0");
		pFormCommon.AddTab(eFormCommonTab.eTabMining);
		if (main.g_PlayerProp.iLevel >= 17)
		{
			pFormCommon.AddTab(eFormCommonTab.eTabOfficialRank);
		}
		if (main.g_PlayerProp.iLevel >= 28)
		{
			pFormCommon.AddTab(eFormCommonTab.eTabRetainer);
		}
		pFormCommon.SetCurrentTab(eFormCommonTab.eTabOfficialRank);
	}

	public override void OnHide()
	{
	}

	public virtual void SetRetainerOfficialRank(MudDataMixedArray mixArray)
	{
		// Item 0 is the retainer level, and the salary is the row salary × (1 + 0.2 × level), so a
		// salary of 100 at level 3 shows 160.
		int retainerLevel = mixArray.GetItem_INT(0);
		if (m_iOfficialRankGuid != 0)
		{
			int salary = main.g_StringTable.GetInt(m_iOfficialRankGuid.ToString(), "salary");
			float value = retainerLevel;
			value = (float)salary * (1f + value * 0.2f);
			m_pLblInfo[4].SetCaption(value.ToString());
		}
		else
		{
			m_pLblInfo[4].SetCaption(string.Empty);
		}
	}

	public virtual void ServerSetOfficialRank(MudDataMixedArray mixArray)
	{
		// Items 0–2 are rank, fame and pay state. A rank change also flags any existing rank list
		// form so that it refreshes.
		int iOfficeFame = mixArray.GetItem_INT(0);
		if (main.g_PlayerProp.iRank != iOfficeFame)
		{
			main.g_PlayerProp.iRank = iOfficeFame;
			cFormRankList pRankList = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormRankList)) as cFormRankList;
			if (pRankList != null)
			{
				pRankList.m_bChange = true;
			}
		}
		int fame = mixArray.GetItem_INT(1);
		int payState = mixArray.GetItem_INT(2);
		int funcParam = 0;
		string caption = null;
		// The row key is this base plus the rank; for example, rank 3 gives 12301003.
		int baseGuid = 12301000;
		m_iOfficialRankGuid = baseGuid + iOfficeFame;
		m_pLblInfo[0].SetCaption(main.g_StringTable.GetString(m_iOfficialRankGuid.ToString(), "crank_name"));
		m_pLblInfo[1].SetCaption(fame.ToString());
		caption = main.g_StringTable.GetMessage("UIOfficalRank_0009");
		caption = string.Format(caption, main.g_StringTable.GetInt(m_iOfficialRankGuid.ToString(), "increase_dmg"));
		m_pLblInfo[2].SetCaption(caption);
		caption = main.g_StringTable.GetMessage("UIOfficalRank_0009");
		caption = string.Format(caption, main.g_StringTable.GetInt(m_iOfficialRankGuid.ToString(), "decrease_dmg"));
		m_pLblInfo[3].SetCaption(caption);
		// At or above the configured maximum rank, the no-item panel replaces the next-level panel
		// and the next key falls back to the current one, so slots 5–8 repeat the current rank's
		// data.
		int maxFame = main.g_StringTable.GetInt("OfficeFameMax", "value");
		if (iOfficeFame >= maxFame)
		{
			m_pNoItemBase.Show();
			m_pNextLVBase.Hide();
			m_iNextOfficialRankGuid = m_iOfficialRankGuid;
		}
		else
		{
			m_pNoItemBase.Hide();
			m_pNextLVBase.Show();
			m_iNextOfficialRankGuid = m_iOfficialRankGuid + 1;
		}
		// At rank 0 the pay button is hidden.
		if (iOfficeFame >= 1)
		{
			m_BtnPay.SetVisible(true);
		}
		else
		{
			m_BtnPay.SetVisible(false);
		}
		m_pLblInfo[5].SetCaption(main.g_StringTable.GetString(m_iNextOfficialRankGuid.ToString(), "crank_name"));
		m_pLblInfo[6].SetCaption(main.g_StringTable.GetString(m_iNextOfficialRankGuid.ToString(), "fame"));
		caption = main.g_StringTable.GetMessage("UIOfficalRank_0009");
		caption = string.Format(caption, main.g_StringTable.GetInt(m_iNextOfficialRankGuid.ToString(), "increase_dmg"));
		m_pLblInfo[7].SetCaption(caption);
		caption = main.g_StringTable.GetMessage("UIOfficalRank_0009");
		caption = string.Format(caption, main.g_StringTable.GetInt(m_iNextOfficialRankGuid.ToString(), "decrease_dmg"));
		m_pLblInfo[8].SetCaption(caption);
		m_ezLayoutINFO.ClearAll();
		// A zero parameter leaves the layout empty after ClearAll. Above 100, the message gets a
		// hero name appended. The name is found through the column "func1_param" plus the player's
		// PlayerKD value, and then through that row's hero_name.
		funcParam = main.g_StringTable.GetInt(m_iNextOfficialRankGuid.ToString(), "func1_param1");
		if (funcParam != 0)
		{
			string message = main.g_StringTable.GetString(m_iNextOfficialRankGuid.ToString(), "ui_msg");
			string heroKey = null;
			if (funcParam > 100)
			{
				heroKey = "func1_param" + main.g_PlayerProp.PlayerKD;
				heroKey = main.g_StringTable.GetString(m_iNextOfficialRankGuid.ToString(), heroKey);
				heroKey = main.g_StringTable.GetString(heroKey, "hero_name");
				message += heroKey;
				m_ezLayoutINFO.ParseMsg(message);
			}
			else
			{
				m_ezLayoutINFO.ParseMsg(message);
			}
		}
		// Pay state 0 enables paying and state 1 disables it with a different caption; any other
		// value leaves the button as it was.
		if (payState == 0)
		{
			m_BtnPay.m_bEnabled = true;
			m_BtnPay.SetCaption(main.g_StringTable.GetMessage("UIOfficalRank_0008"));
		}
		else if (payState == 1)
		{
			m_BtnPay.m_bEnabled = false;
			m_BtnPay.SetCaption(main.g_StringTable.GetMessage("UIOfficalRank_0011"));
		}
	}

	public virtual void MouseClick(cGUIButton obj)
	{
		// Only sends the pay request; the button changes only when ServerSetOfficialRank is later
		// called with a new pay state.
		TcpSocket.MudServerMgr.SInput.SendData("officer 2 0");
	}

	public virtual void OnRankList(cGUIButton obj)
	{
		// Nothing happens when no rank list form exists on the desktop.
		cFormRankList pRankList = ((cGUIDesktop)main.g_DesktopGame).GetForm(typeof(cFormRankList)) as cFormRankList;
		if (pRankList != null)
		{
			pRankList.ShowToFront();
		}
	}
}
