/*
 * Hosts up to 55 tab pages inside one GUI form, each page a cFormCommonTab indexed by
 * eFormCommonTab, and hides or restores the surrounding game screens when the form opens and
 * closes. OnReady takes the tab control's loaded captions and per-page child lists as master
 * tables, InitTab then sets captions and the page type for each index, and pages are built lazily
 * by GetTab. ShowTab, AddTab and SetCurrentTab fill the visible tab strip from those master
 * tables. A page is matched to a strip entry by reference equality of its child list. Every frame,
 * each page that has been created is updated and painted, and only the selected one is told it is
 * visible.
 */
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[System.Serializable]
public class cFormCommon : cGUIForm
{
	/// <summary>
	/// Tab strip found among the layout's components. Its three parallel arrays (captions, child
	/// lists, enum indices) are what the player currently sees.
	/// </summary>
	public cGUITabControl m_Tab;
	/// <summary>
	/// Master caption table indexed by eFormCommonTab. It is bound in OnReady to the tab control's
	/// original caption Array, and ResetTab does not touch it because ResetTab replaces the
	/// control's arrays with new ones.
	/// </summary>
	public Array m_aTabString;
	/// <summary>
	/// Master table of each page's layout child list, indexed by eFormCommonTab. The Array objects
	/// in it are the identities that GetCurrentTab, SetCurrentTab, OnUpdate and OnPaint compare by
	/// reference.
	/// </summary>
	public Array m_aTabChildArray;
	/// <summary>
	/// Page instances by eFormCommonTab index. A null slot means the page has not been created yet.
	/// </summary>
	public cFormCommonTab[] m_CommonTab;
	/// <summary>
	/// Page type per index, used by GetTab to create a page on first use.
	/// </summary>
	public System.Type[] m_CommonType;
	/// <summary>
	/// eFormCommonTab index of a page whose OnShow should run on the next non-layout paint. -1
	/// means none is pending.
	/// </summary>
	public int m_iShowToFrontNextFrame;
	public cFormCommonTab m_CurrentForm;
	/// <summary>
	/// When true, the next visible OnPaint fades in the background. It is set again by the full
	/// restore path of OnHide.
	/// </summary>
	public bool m_FirstTime;
	public cGUIPanel m_pBackground;

	public cFormCommon()
	{
		// The size 55 caps the eFormCommonTab values this form can hold. OnReady, OnLanguage,
		// OnUpdate and OnPaint loop over the same fixed 55.
		m_CommonTab = new cFormCommonTab[55];
		m_CommonType = new System.Type[55];
		m_iShowToFrontNextFrame = -1;
		m_FirstTime = true;
	}

	public override void OnNewComponent(cGUIBase obj)
	{
		string str_Name = obj.m_ID;

		if (str_Name == "tab")
		{
			this.m_Tab = (cGUITabControl)obj;
			this.m_Tab.m_OnTabChange = this.OnTabChange;
		}
		else if (str_Name == "close")
			obj.m_OnMouseClick = this.OnClose;
		else if (str_Name == "back")
			this.m_pBackground = (cGUIPanel)obj;
		else if (str_Name == "commonback")
			obj.SetIgnoreMouse(true);
	}

    public virtual void InitTab()
    {
        // Runs from OnReady after m_aTabString has been bound to m_Tab.m_TabString, so each
        // caption written here also lands in the tab control's own caption list.
        this.m_aTabString[(int)eFormCommonTab.eTabMining] = main.g_StringTable.GetMessage("commontab_0000");
        this.m_CommonType[(int)eFormCommonTab.eTabMining] = typeof(cFormCommonTabMining);

        this.m_aTabString[(int)eFormCommonTab.eTabMarketing] = main.g_StringTable.GetMessage("commontab_0001");
        this.m_CommonType[(int)eFormCommonTab.eTabMarketing] = typeof(cFormCommonTabMarketing);

        this.m_aTabString[(int)eFormCommonTab.eTabEnlist] = main.g_StringTable.GetMessage("commontab_0002");
        this.m_CommonType[(int)eFormCommonTab.eTabEnlist] = typeof(cFormCommonTabEnlist);

        this.m_aTabString[(int)eFormCommonTab.eTabRank] = main.g_StringTable.GetMessage("commontab_0003");
        this.m_CommonType[(int)eFormCommonTab.eTabRank] = typeof(cFormOfficialRank);

        this.m_aTabString[(int)eFormCommonTab.eTabArena] = main.g_StringTable.GetMessage("commontab_0004");
        this.m_CommonType[(int)eFormCommonTab.eTabArena] = typeof(cFormCommonTabBanquet);

        this.m_aTabString[(int)eFormCommonTab.eTabGem] = main.g_StringTable.GetMessage("commontab_0005");
        this.m_CommonType[(int)eFormCommonTab.eTabGem] = typeof(cFormGem);

        this.m_aTabString[(int)eFormCommonTab.eTabRetainer] = main.g_StringTable.GetMessage("commontab_0006");
        this.m_CommonType[(int)eFormCommonTab.eTabRetainer] = typeof(cFormRetainer);

        this.m_aTabString[(int)eFormCommonTab.eTabMainQuest] = main.g_StringTable.GetMessage("commontab_0007");
        this.m_CommonType[(int)eFormCommonTab.eTabMainQuest] = typeof(cFormQuestCommMain);

        this.m_aTabString[(int)eFormCommonTab.eTabDailyQuest] = main.g_StringTable.GetMessage("commontab_0008");
        this.m_CommonType[(int)eFormCommonTab.eTabDailyQuest] = typeof(cFormQuestCommDaily);

        this.m_aTabString[(int)eFormCommonTab.eTabResearch] = main.g_StringTable.GetMessage("commontab_0009");
        this.m_CommonType[(int)eFormCommonTab.eTabResearch] = typeof(cFormTechnology);

        this.m_aTabString[(int)eFormCommonTab.eTabFormation] = main.g_StringTable.GetMessage("commontab_0010"); ;
        this.m_CommonType[(int)eFormCommonTab.eTabFormation] = typeof(cFormCommonTabFormation);

        this.m_aTabString[(int)eFormCommonTab.eTabHero] = main.g_StringTable.GetMessage("commontab_0011");
        this.m_CommonType[(int)eFormCommonTab.eTabHero] = typeof(cFormCommonTabHero);

        this.m_aTabString[(int)eFormCommonTab.eTabHeroTeam] = main.g_StringTable.GetMessage("commontab_0012");
        this.m_CommonType[(int)eFormCommonTab.eTabHeroTeam] = typeof(cFormCommonTabHeroArmy);

        this.m_aTabString[(int)eFormCommonTab.eTabBank] = main.g_StringTable.GetMessage("commontab_0013");
        this.m_CommonType[(int)eFormCommonTab.eTabBank] = typeof(cFormBank);

        this.m_aTabString[(int)eFormCommonTab.eTabShop] = main.g_StringTable.GetMessage("commontab_0014");
        this.m_CommonType[(int)eFormCommonTab.eTabShop] = typeof(cFormShop);

        this.m_aTabString[(int)eFormCommonTab.eTabItemMall] = main.g_StringTable.GetMessage("commontab_0015");
        this.m_CommonType[(int)eFormCommonTab.eTabItemMall] = typeof(cFormItemMall);

        this.m_aTabString[(int)eFormCommonTab.eTabStrength] = main.g_StringTable.GetMessage("commontab_0016");
        this.m_CommonType[(int)eFormCommonTab.eTabStrength] = typeof(cFormEnhance);

        this.m_aTabString[(int)eFormCommonTab.eTabSearch] = main.g_StringTable.GetMessage("commontab_0017");
        this.m_CommonType[(int)eFormCommonTab.eTabSearch] = typeof(cFormExplore);

        this.m_aTabString[(int)eFormCommonTab.eTabHeroWeapon] = main.g_StringTable.GetMessage("commontab_0018");
        this.m_CommonType[(int)eFormCommonTab.eTabHeroWeapon] = typeof(cFormHeroWeapon);

        //郵件
        this.m_aTabString[(int)eFormCommonTab.eTabHistoryRecord] = main.g_StringTable.GetMessage("commontab", 19);
        this.m_CommonTab[(int)eFormCommonTab.eTabHistoryRecord] = new cFormCommonTabMailBox((int)eFormCommonTab.eTabHistoryRecord);

        this.m_aTabString[(int)eFormCommonTab.eTabMailBox] = main.g_StringTable.GetMessage("commontab", 20);
        this.m_CommonTab[(int)eFormCommonTab.eTabMailBox] = new cFormCommonTabMailBox((int)eFormCommonTab.eTabMailBox);

        this.m_aTabString[(int)eFormCommonTab.eTabReport] = main.g_StringTable.GetMessage("commontab", 21);
        this.m_CommonTab[(int)eFormCommonTab.eTabReport] = new cFormCommonTabMailBox((int)eFormCommonTab.eTabReport);

        //special
        this.m_aTabString[(int)eFormCommonTab.eTabCollect] = main.g_StringTable.GetMessage("commontab_0023");
        this.m_CommonType[(int)eFormCommonTab.eTabCollect] = typeof(cFormCommonTabCollect);

        this.m_aTabString[(int)eFormCommonTab.eTabSpecial] = main.g_StringTable.GetMessage("commontab_0022");
        this.m_CommonType[(int)eFormCommonTab.eTabSpecial] = typeof(cFormGemBank);

        this.m_aTabString[(int)eFormCommonTab.eTabSpecialBank] = main.g_StringTable.GetMessage("commontab_0024");
        this.m_CommonType[(int)eFormCommonTab.eTabSpecialBank] = typeof(cFormTabItemBank);

        this.m_aTabString[(int)eFormCommonTab.eTabHeroTrain] = main.g_StringTable.GetMessage("commontab_0025");
        this.m_CommonType[(int)eFormCommonTab.eTabHeroTrain] = typeof(cFormCommonTabHeroTrainNew);

        this.m_aTabString[(int)eFormCommonTab.eTabHeroRecruit] = main.g_StringTable.GetMessage("commontab_0026");
        this.m_CommonType[(int)eFormCommonTab.eTabHeroRecruit] = typeof(cFormCommonTabHeroRecruit);

        this.m_aTabString[(int)eFormCommonTab.eTabCrossWar] = main.g_StringTable.GetMessage("commontab_0027");
        this.m_CommonType[(int)eFormCommonTab.eTabCrossWar] = typeof(cFormTabPunchHole);

        this.m_aTabString[(int)eFormCommonTab.eTabAchievement] = main.g_StringTable.GetMessage("commontab_0029");
        this.m_CommonType[(int)eFormCommonTab.eTabAchievement] = typeof(cFormAchievement);

        this.m_aTabString[(int)eFormCommonTab.eTabScoreGetReward] = main.g_StringTable.GetMessage("commontab_0030");
        this.m_CommonType[(int)eFormCommonTab.eTabScoreGetReward] = typeof(cFormTabOrdeal);

        this.m_aTabString[(int)eFormCommonTab.eTabHeroEvaluate] = main.g_StringTable.GetMessage("commontab_0031");
        this.m_CommonType[(int)eFormCommonTab.eTabHeroEvaluate] = typeof(cFormTabOrdealHero);

        this.m_aTabString[(int)eFormCommonTab.eTabAlliance] = main.g_StringTable.GetMessage("commontab_0032");
        this.m_CommonType[(int)eFormCommonTab.eTabAlliance] = typeof(cFormCommonTabAllianceAll);

        this.m_aTabString[(int)eFormCommonTab.eTabAllianceInfo] = main.g_StringTable.GetMessage("commontab_0033");
        this.m_CommonType[(int)eFormCommonTab.eTabAllianceInfo] = typeof(cFormCommonTabAllianceInfo);

        this.m_aTabString[(int)eFormCommonTab.eTabAllianceMember] = main.g_StringTable.GetMessage("commontab_0034");
        this.m_CommonType[(int)eFormCommonTab.eTabAllianceMember] = typeof(cFormCommonTabAllianceMember);

        this.m_aTabString[(int)eFormCommonTab.eTabAllianceTech] = main.g_StringTable.GetMessage("commontab_0035");
        this.m_CommonType[(int)eFormCommonTab.eTabAllianceTech] = typeof(cFormCommonTabAllianceTech);

        this.m_aTabString[(int)eFormCommonTab.eTabAllianceJoin] = main.g_StringTable.GetMessage("commontab_0036");
        this.m_CommonType[(int)eFormCommonTab.eTabAllianceJoin] = typeof(cFormCommonTabAllianceJoin);

        this.m_aTabString[(int)eFormCommonTab.eTabWarSpirit] = main.g_StringTable.GetMessage("commontab_0037");
        this.m_CommonType[(int)eFormCommonTab.eTabWarSpirit] = typeof(cFormCommonTabWarSpirit);

        this.m_aTabString[(int)eFormCommonTab.eTabHeroEquip] = main.g_StringTable.GetMessage("commontab_0038");
        this.m_CommonType[(int)eFormCommonTab.eTabHeroEquip] = typeof(cFormHeroEquip);

        this.m_aTabString[(int)eFormCommonTab.eTabAlchemy] = main.g_StringTable.GetMessage("commontab_0039");
        this.m_CommonType[(int)eFormCommonTab.eTabAlchemy] = typeof(cFormCommonTabAlchemy);

        this.m_aTabString[(int)eFormCommonTab.eTabHoliday] = main.g_StringTable.GetMessage("HOLIDAY_0001");
        this.m_CommonType[(int)eFormCommonTab.eTabHoliday] = typeof(cFormCommonTabHoliday);

        this.m_aTabString[(int)eFormCommonTab.eTabHeroIllustration] = main.g_StringTable.GetMessage("HeroHandbook_0001");
        this.m_CommonType[(int)eFormCommonTab.eTabHeroIllustration] = typeof(cFormCommonTabHeroIllustration);

        // This index gets only the base page type and no caption, so its caption stays as loaded
        // from the layout.
        this.m_CommonType[(int)eFormCommonTab.eTabTalent] = typeof(cFormCommonTab);

        this.m_aTabString[(int)eFormCommonTab.eTabRanking] = main.g_StringTable.GetMessage("commontab_0043");
        this.m_CommonType[(int)eFormCommonTab.eTabRanking] = typeof(cFormCommonTabRank);

        this.m_aTabString[(int)eFormCommonTab.eTabAnimatedNotify] = main.g_StringTable.GetMessage("commontab_0047");
        this.m_CommonType[(int)eFormCommonTab.eTabAnimatedNotify] = typeof(cFormCommonTabAnimateReward);

        this.m_aTabString[(int)eFormCommonTab.eTablimitTimeActivity] = main.g_StringTable.GetMessage("commontab_0048");
        this.m_CommonType[(int)eFormCommonTab.eTablimitTimeActivity] = typeof(cFormCommonTabActivity);

        this.m_aTabString[(int)eFormCommonTab.eTabMedal] = main.g_StringTable.GetMessage("commontab_0049");
        this.m_CommonType[(int)eFormCommonTab.eTabMedal] = typeof(cFormCommonTabMedal);

        this.m_aTabString[(int)eFormCommonTab.eTabExpedition] = main.g_StringTable.GetMessage("commontab_0050");
        this.m_CommonType[(int)eFormCommonTab.eTabExpedition] = typeof(cFormCommonTabExpedition);

        this.m_aTabString[(int)eFormCommonTab.eTabIntensify] = main.g_StringTable.GetMessage("commontab_0051");
        this.m_CommonType[(int)eFormCommonTab.eTabIntensify] = typeof(cFormCommonTabIntensify);

        this.m_aTabString[(int)eFormCommonTab.eTabImpart] = main.g_StringTable.GetMessage("commontab_0052");
        this.m_CommonType[(int)eFormCommonTab.eTabImpart] = typeof(cFormCommonTabImpart);

        this.m_aTabString[(int)eFormCommonTab.eTabNewFormation] = main.g_StringTable.GetMessage("commontab_0053");
        this.m_CommonType[(int)eFormCommonTab.eTabNewFormation] = typeof(cFormCommonTabNewFormation);

        this.m_aTabString[(int)eFormCommonTab.eTabTutorbook] = main.g_StringTable.GetMessage("commontab_0054");
        this.m_CommonType[(int)eFormCommonTab.eTabTutorbook] = typeof(cFormBoard);

        this.m_aTabString[(int)eFormCommonTab.eTabLimitTimeAct] = main.g_StringTable.GetMessage("commontab_0055");
        this.m_CommonType[(int)eFormCommonTab.eTabLimitTimeAct] = typeof(cFormTabLimitTimeAct);

        this.m_aTabString[(int)eFormCommonTab.eAttrDictionary] = main.g_StringTable.GetMessage("commontab_0056");
        this.m_CommonType[(int)eFormCommonTab.eAttrDictionary] = typeof(cFormCommonTabHeroDictionary);

        this.m_aTabString[(int)eFormCommonTab.ePersonShop] = main.g_StringTable.GetMessage("commontab_0057");
        this.m_CommonType[(int)eFormCommonTab.ePersonShop] = typeof(cFormPersonShop);

        // Reuses the caption key of eTabRanking with a different page type.
        this.m_aTabString[(int)eFormCommonTab.eTabNewRank] = main.g_StringTable.GetMessage("commontab_0043");
        this.m_CommonType[(int)eFormCommonTab.eTabNewRank] = typeof(cFormCommonTabNewRank);

    }

	/// <summary>
	/// Creates a page on first request. It instantiates the registered type through its
	/// parameterless constructor, attaches the layout child list for that index, and feeds every
	/// child control to the page's OnNewComponent when the list is non-empty. Only then does it run
	/// OnReady and OnLanguage. Later calls return the cached instance. An index with no registered
	/// type and no prebuilt page makes Activator.CreateInstance throw.
	/// </summary>
	public virtual cFormCommonTab GetTab(eFormCommonTab iIndex)
	{
		if (this.m_CommonTab[(int)iIndex] == null)
		{
			this.m_CommonTab[(int)iIndex] = (cFormCommonTab)System.Activator.CreateInstance(this.m_CommonType[(int)iIndex]);
			this.m_CommonTab[(int)iIndex].m_ChildList = (Array)RuntimeServices.Coerce(this.m_aTabChildArray[(int)iIndex], typeof(Array));

			if (this.m_CommonTab[(int)iIndex] != null && RuntimeServices.ToBool(this.m_aTabChildArray[(int)iIndex]))
				CallNewComponentEvent(this.m_CommonTab[(int)iIndex], this.m_aTabChildArray[(int)iIndex] as Array);

			this.m_CommonTab[(int)iIndex].OnReady();
			this.m_CommonTab[(int)iIndex].OnLanguage();
		}

		return this.m_CommonTab[(int)iIndex];
	}

	public virtual string GetTabCaption(eFormCommonTab iIndex)
	{
		return (string)RuntimeServices.Coerce(this.m_aTabString[(int)iIndex], typeof(string));
	}

	/// <summary>
	/// Creates the page if needed. If it is not the current page, or the form is hidden, the strip
	/// is emptied and the page's OnShow is deferred to the next non-layout paint through
	/// SortToFront. The form is brought to front only if it was hidden, so calling this again for
	/// the showing page changes nothing.
	/// </summary>
	public virtual void ShowTab(eFormCommonTab iIndex)
	{
		cFormCommonTab obj = GetTab(iIndex);

		if (GetCurrentTab() != obj || !IsVisible())
		{
			this.ResetTab();
			this.m_iShowToFrontNextFrame = (int)iIndex;
			this.m_CurrentForm = obj;
		}
		if (!IsVisible())
			ShowToFront();
	}

	/// <summary>
	/// Goes through GetTab, so asking about a page that does not exist yet creates it.
	/// </summary>
	public virtual bool IsCurrentTab(eFormCommonTab iIndex)
	{
		cFormCommonTab obj = GetTab(iIndex);
		return GetCurrentTab() == obj && IsVisible() ? true : false;
	}

	/// <summary>
	/// Replaces the strip's arrays instead of clearing them. This keeps the Arrays that
	/// m_aTabString and m_aTabChildArray still hold intact as master tables.
	/// </summary>
	public virtual void ResetTab()
	{
		this.m_Tab.m_TabString = new Array();
		this.m_Tab.m_TabChildList = new Array();
		this.m_Tab.m_TabIndexList = new Array();
		this.m_Tab.m_TabIndex = 0;
	}

	public virtual eFormCommonTab GetCurrentIndexTab()
	{
		// Returns the strip position converted directly to the enum, not the value stored in
		// m_TabIndexList.
		return (eFormCommonTab)m_Tab.m_TabIndex;
	}

	/// <summary>
	/// Appends to the three strip arrays together so that position i in each describes the same
	/// page. Nothing checks for duplicates here.
	/// </summary>
	public virtual void AddTab(eFormCommonTab iIndex)
	{
		this.m_Tab.m_TabString.Add(this.m_aTabString[(int)iIndex]);
		this.m_Tab.m_TabChildList.Add(this.m_aTabChildArray[(int)iIndex]);
		this.m_Tab.m_TabIndexList.Add(iIndex);
	}

	/// <summary>
	/// Updates the master caption and every strip entry whose child list is the same object as this
	/// page's list.
	/// </summary>
	public virtual void ChangeTabCaption(eFormCommonTab iIndex, string str)
	{
		this.m_aTabString[(int)iIndex] = str;

		for (int i = 0; i < this.m_Tab.m_TabChildList.Count; ++i)
			if (this.m_Tab.m_TabChildList[i] == this.m_aTabChildArray[(int)iIndex])
				this.m_Tab.m_TabString[i] = str;
	}

	/// <summary>
	/// Selects the strip entry whose child list is this page's list. If none exists, it appends the
	/// page and selects the last slot. For example, with two entries and no match, AddTab makes the
	/// count 3 and the index becomes 2.
	/// </summary>
	public virtual void SetCurrentTab(eFormCommonTab iIndex)
	{
		for (int i = 0; i < this.m_Tab.m_TabChildList.Count; ++i)
		{
			if (this.m_Tab.m_TabChildList[i] == this.m_aTabChildArray[(int)iIndex])
			{
				this.m_Tab.m_TabIndex = i;
				this.m_CurrentForm = GetCurrentTab();
				return;
			}
		}
		this.AddTab(iIndex);
		this.m_Tab.m_TabIndex = this.m_Tab.m_TabChildList.Count - 1;
		this.m_CurrentForm = GetCurrentTab();
	}

	/// <summary>
	/// Returns null when the strip is empty, the index is out of range (including the -1 left by
	/// OnReady), or the selected entry has no child list. Otherwise it makes sure the page exists,
	/// then scans all slots for the page whose m_ChildList is the same object as the selected
	/// entry's list. If several share it, the lowest index wins.
	/// </summary>
	public virtual cFormCommonTab GetCurrentTab()
	{
		if (this.m_Tab.m_TabChildList.Count <= this.m_Tab.m_TabIndex || this.m_Tab.m_TabChildList.Count <= 0 || this.m_Tab.m_TabIndex < 0)
			return null;

		eFormCommonTab iIndex = (eFormCommonTab)m_Tab.m_TabIndexList[m_Tab.m_TabIndex];

		GetTab(iIndex);

		Array child = (Array)RuntimeServices.Coerce(m_Tab.m_TabChildList[m_Tab.m_TabIndex], typeof(Array));

		if (child == null)
			return null;

		int iSize = this.m_CommonTab.Length;

		for (int i = 0; i < iSize; ++i)
		{
			if (this.m_CommonTab[i] == null || this.m_CommonTab[i].m_ChildList == null)
				continue;

			if (child == this.m_CommonTab[i].m_ChildList)
				return this.m_CommonTab[i];
		}

		return null;
	}

	/// <summary>
	/// Order matters here. The master tables must be bound before InitTab writes captions into
	/// them. The index is set to -1 so that no page counts as selected. Every prebuilt page gets
	/// its child list and component events in the first loop before any page's OnReady runs in the
	/// second loop.
	/// </summary>
	public override void OnReady()
	{
		this.SetIgnoreMouse(true);
		this.m_aTabString = m_Tab.m_TabString;
		this.m_aTabChildArray = m_Tab.m_TabChildList;

		InitTab();

		this.m_Tab.m_TabIndex = -1;

		int i = 0;

		for (; i < 55; ++i)
		{
			if (this.m_CommonTab[i] != null)
			{
				this.m_CommonTab[i].m_ChildList = (Array)RuntimeServices.Coerce(this.m_aTabChildArray[i], typeof(Array));

				if (this.m_CommonTab[i] != null && RuntimeServices.ToBool(this.m_aTabChildArray[i]))
					CallNewComponentEvent(this.m_CommonTab[i], this.m_aTabChildArray[i] as Array);
			}
		}

		i = 0;

		for (; i < 55; ++i)
			if (this.m_CommonTab[i] != null)
				this.m_CommonTab[i].OnReady();
	}

	/// <summary>
	/// Pages created later by GetTab get their own OnLanguage call there, so this loop only needs
	/// to reach the pages that already exist.
	/// </summary>
	public override void OnLanguage()
	{
		for (int i = 0; i < 55; ++i)
			if (this.m_CommonTab[i] != null)
				this.m_CommonTab[i].OnLanguage();
	}

	/// <summary>
	/// Called by the tab control when the player switches tabs. The argument is not used, and the
	/// new page is read from the control's current selection. The old page is hidden, and the strip
	/// is emptied before the new page's OnShow receives this form.
	/// </summary>
	public virtual void OnTabChange(int iIndex)
	{
		cFormCommonTab tab = GetCurrentTab();

		m_CurrentForm.OnHide();

		ResetTab();

		if (tab != null)
		{
			tab.OnShow(this);
			m_CurrentForm = tab;
		}
	}

	/// <summary>
	/// Walks a child list depth-first and calls OnNewComponent on each control after all of its
	/// descendants. For a nested tab control, it walks every page list of that control instead of
	/// its own m_ChildList. aChildList must not be null, which GetTab and OnReady check with ToBool
	/// before calling.
	/// </summary>
	public virtual void CallNewComponentEvent(cFormCommonTab tab, Array aChildList)
	{
		for (int i = 0; i < aChildList.Count; ++i)
		{
			cGUIBase obj = aChildList[i] as cGUIBase;

			if (EGUI_TYPE.eGUITabControl == obj.m_iType)
			{
				cGUITabControl ctrl = obj as cGUITabControl;

				if (ctrl != null && ctrl.m_TabChildList != null)
				{
					int iSize = ctrl.m_TabChildList.Count;

					for (int j = 0; j < iSize; ++j)
						this.CallNewComponentEvent(tab, (Array)RuntimeServices.Coerce(ctrl.m_TabChildList[j], typeof(Array)));
				}
			}
			else if (obj.m_ChildList != null)
				CallNewComponentEvent(tab, obj.m_ChildList);

			tab.OnNewComponent(obj);
		}
	}

	/// <summary>
	/// Close is ignored while the collect page reports m_bAction as true. Checking this creates the
	/// collect page if it does not exist yet.
	/// </summary>
	public virtual void OnClose(cGUIBase obj)
    {

		bool isActionPlaying = true;
		cFormCommonTabCollect collectTab = null;
		collectTab = this.GetTab(eFormCommonTab.eTabCollect) as cFormCommonTabCollect;
		if (collectTab != null)
		{
			if (collectTab.m_bAction == isActionPlaying)
				return;
		}
		if (m_CurrentForm != null)
		{
			m_CurrentForm.OnHide();
			m_CurrentForm = null;
		}

		Hide();

        // In raid-type areas, closing returns focus to the resource-war form if it is visible.
        // Otherwise the main top and bottom bars are brought forward.
        if (main.g_PlayerProp.iAreaType == (int)eAreaType.eAreaTypeWorldRaid
            || main.g_PlayerProp.iAreaType == (int)eAreaType.eAreaTypeHolidayWorldRaid
			|| main.g_PlayerProp.iAreaType == (int)eAreaType.eAreaTypeMultiWorldRaid
			|| main.g_PlayerProp.iAreaType == (int)eAreaType.eAreaTypeHolidayMultiWorldRaid
            || main.g_PlayerProp.iAreaType == (int)eAreaType.eAreaTypeRaidParty
			)
        {
			cGUIForm form = (cFormResourceWar)main.g_DesktopGame.GetForm(typeof(cFormResourceWar));
			if (!form.IsVisible())
			{
				main.g_DesktopGame.GetForm(typeof(cFormMainTop)).ShowToFront();
				main.g_DesktopGame.GetForm(typeof(cFormMainBottom)).ShowToFront();
			}
			else
				form.ShowToFront();
        }
	}

	/// <summary>
	/// When m_bWarMail is set, nothing is restored. When m_bCommonUse is set, the flag is cleared
	/// and this one hide skips restoring the game screens. Otherwise the scene display and raid or
	/// bubble forms are restored according to the area type, the top bar's other panels return, and
	/// the background fade is armed again for the next show.
	/// </summary>
	public override void OnHide()
    {
		if (main.g_PlayerProp.m_bWarMail)
			return;

        if (main.g_PlayerProp.m_bCommonUse)
            main.g_PlayerProp.m_bCommonUse = false;
        else
        {
            cFormMainTop topInfo = (cFormMainTop)main.g_DesktopGame.GetForm(typeof(cFormMainTop));
            cGUIForm form = main.g_DesktopGame.GetForm(typeof(cFormMainBubble));

            // City areas switch the city view back on. Field areas and every other area except
            // eAreaTypeByIndex switch the 2D map back on. Raid areas instead bring their raid form
            // and the bottom bar forward. The king-war branch restores nothing.
            if (main.g_PlayerProp.iAreaType == (int)eAreaType.eAreaTypeCity)
            {
                main.g_CityManager.SwitchDisplay(true);
                if (main.g_PlayerProp.m_bBubblePanel && form != null)
                    (form as cFormMainBubble).ShowToFront();
            }
            else if (main.g_PlayerProp.iAreaType == (int)eAreaType.eAreaTypeWorldRaid)
            {
                main.g_DesktopGame.GetForm(typeof(cFormMainBottom)).ShowToFront();

                cGUIForm raidForm = main.g_DesktopGame.GetForm(typeof(cFormRaid01));

                if (raidForm != null)
                {
                    (main.g_DesktopGame.GetForm(typeof(cFormRaid02)) as cFormRaid02).Hide();
                    (main.g_DesktopGame.GetForm(typeof(cFormRaid03)) as cFormRaid03).Hide();

                    (raidForm as cFormRaid01).ShowToFront();
                }

                if (main.g_PlayerProp.m_bBubblePanel && form != null)
                    (form as cFormMainBubble).Hide();
            }
            else if (main.g_PlayerProp.iAreaType == (int)eAreaType.eAreaTypeHolidayWorldRaid)
            {
                main.g_DesktopGame.GetForm(typeof(cFormMainBottom)).ShowToFront();

                cGUIForm raidForm = main.g_DesktopGame.GetForm(typeof(cFormHolidayRaid01));

                if (raidForm != null)
                {
                    (main.g_DesktopGame.GetForm(typeof(cFormRaid02)) as cFormRaid02).Hide();
                    (main.g_DesktopGame.GetForm(typeof(cFormRaid03)) as cFormRaid03).Hide();

                    (raidForm as cFormHolidayRaid01).ShowToFront();
                }

                if (main.g_PlayerProp.m_bBubblePanel && form != null)
                    (form as cFormMainBubble).Hide();
            }
			else if (main.g_PlayerProp.iAreaType == (int)eAreaType.eAreaTypeMultiWorldRaid)
			{
				main.g_DesktopGame.GetForm(typeof(cFormMainBottom)).ShowToFront();

				cGUIForm raidForm = main.g_DesktopGame.GetForm(typeof(cFormRaid01));
				cGUIForm raidForm2 = main.g_DesktopGame.GetForm(typeof(cFormRaid02));

				// In multi raids, the second raid form is the one brought forward, while the first
				// only has its background set.
				if (raidForm2 != null)
				{
					(main.g_DesktopGame.GetForm(typeof(cFormRaid01)) as cFormRaid01).Hide();
					(main.g_DesktopGame.GetForm(typeof(cFormRaid03)) as cFormRaid03).Hide();

					(raidForm as cFormRaid01).SetBackGround();
					(raidForm2 as cFormRaid02).ShowToFront();
				}

				if (main.g_PlayerProp.m_bBubblePanel && form != null)
					(form as cFormMainBubble).Hide();
			}
			else if (main.g_PlayerProp.iAreaType == (int)eAreaType.eAreaTypeHolidayMultiWorldRaid)
			{
				main.g_DesktopGame.GetForm(typeof(cFormMainBottom)).ShowToFront();

				cGUIForm raidForm = main.g_DesktopGame.GetForm(typeof(cFormHolidayRaid01));
				cGUIForm raidForm2 = main.g_DesktopGame.GetForm(typeof(cFormHolidayRaid02));

				if (raidForm2 != null)
				{
					(main.g_DesktopGame.GetForm(typeof(cFormHolidayRaid01)) as cFormHolidayRaid01).Hide();
					(main.g_DesktopGame.GetForm(typeof(cFormRaid03)) as cFormRaid03).Hide();

					(raidForm as cFormHolidayRaid01).SetBackGround();
					(raidForm2 as cFormHolidayRaid02).ShowToFront();
				}

				if (main.g_PlayerProp.m_bBubblePanel && form != null)
					(form as cFormMainBubble).Hide();
			}
            else if (main.g_PlayerProp.iAreaType == (int)eAreaType.eAreaTypeRaidParty)
            {
                main.g_DesktopGame.GetForm(typeof(cFormMainBottom)).ShowToFront();

                if (main.g_PlayerProp.m_bBubblePanel && form != null)
                    (form as cFormMainBubble).Hide();

                cGUIForm fromRaid_RaidPartyList = main.g_DesktopGame.GetForm(typeof(cFormRaidPartyList));

                // If the raid party list is open, the bottom bar and top buttons are hidden again
                // so that the list stays uncovered.
                if (fromRaid_RaidPartyList.IsVisible())
                {
                    main.g_DesktopGame.GetForm(typeof(cFormMainBottom)).Hide();

                    cFormMainTop formMainTop = (cFormMainTop)main.g_DesktopGame.GetForm(typeof(cFormMainTop));

                    formMainTop.HideBtn();
                }
            }
            else if (main.g_PlayerProp.iAreaType == (int)eAreaType.eAreaTypeKingWar)
            {
            }
            else if (main.g_PlayerProp.iAreaType == (int)eAreaType.eAreaTypeField)
            {
                main.g_2DMapManager.SwitchMapDisplay(true);
                if (main.g_PlayerProp.m_bBubblePanel && form != null)
                    (form as cFormMainBubble).Show();
                if(main.g_DesktopGame.GetForm(typeof(cFormRegionAreaInfo)).IsVisible())
                    main.g_DesktopGame.GetForm(typeof(cFormRegionAreaInfo)).ShowToFront();
            }
            else if (main.g_PlayerProp.iAreaType != (int)eAreaType.eAreaTypeByIndex)
            {
                main.g_2DMapManager.SwitchMapDisplay(true);
                if (main.g_PlayerProp.m_bBubblePanel && form != null)
                    (form as cFormMainBubble).ShowToFront();
            }

			main.g_PlayerProp.m_bMailOpen = false;

			if (topInfo != null)
				(topInfo as cFormMainTop).ShowOtherPanel();
			
			// Re-arms the background fade for the next paint after the form is shown again.
			m_FirstTime = true;
             //血戰進行中不影響血戰UI顯示
            cFormResourceWar formWar = (cFormResourceWar)(main.g_DesktopGame.GetForm(typeof(cFormResourceWar)));
            if (formWar.IsVisible())
                formWar.ShowToFront();

            cFormWorldBoss formWorldBoss = (cFormWorldBoss)(main.g_DesktopGame.GetForm(typeof(cFormWorldBoss)));
            if (formWorldBoss.IsVisible())
                formWorldBoss.ShowToFront();
        }
	}

	/// <summary>
	/// Plays the open sound and hides the scene behind the form. The city view is switched off in
	/// cities, the 2D map is switched off outside raid and by-index areas, and raid areas keep
	/// their display. The to-do list and bubble are hidden, and the top bar is shown in front with
	/// its other panels hidden.
	/// </summary>
	public override void OnShow()
    {
		main.g_SoundManger.Play3DEffectSound("90905011", null, true);

		cGUIForm form = null;
		if (main.g_PlayerProp.iAreaType == (int)eAreaType.eAreaTypeCity)
			main.g_CityManager.SwitchDisplay(false);
        else if (main.g_PlayerProp.iAreaType == (int)eAreaType.eAreaTypeWorldRaid
            || main.g_PlayerProp.iAreaType == (int)eAreaType.eAreaTypeHolidayWorldRaid
			|| main.g_PlayerProp.iAreaType == (int)eAreaType.eAreaTypeMultiWorldRaid
            || main.g_PlayerProp.iAreaType == (int)eAreaType.eAreaTypeHolidayMultiWorldRaid
            || main.g_PlayerProp.iAreaType == (int)eAreaType.eAreaTypeRaidParty
            || main.g_PlayerProp.iAreaType == (int)eAreaType.eAreaTypeByIndex)
        {

        }
		else
            main.g_2DMapManager.SwitchMapDisplay(false);

        form = main.g_DesktopGame.GetForm(typeof(cFormDoList));

        if (form != null)
            form.Hide();

        form = main.g_DesktopGame.GetForm(typeof(cFormMainTop));

		if (form != null)
		{
			(form as cFormMainTop).Show();
			(form as cFormMainTop).HideOtherPanel();
			main.g_DesktopGame.SetToFront(form);
		}

        form = main.g_DesktopGame.GetForm(typeof(cFormMainBubble));

        if (form != null)
            (form as cFormMainBubble).Hide();
	}

	/// <summary>
	/// Every created page is updated each frame, even when it is hidden. isVis is true only for the
	/// page whose master child list is the same object as the selected strip entry's list, and only
	/// while the form is visible.
	/// </summary>
	public override void OnUpdate()
	{
		base.OnUpdate();

		for (int i = 0; i < 55; ++i)
        {
			if (this.m_CommonTab[i] != null)
			{
				bool isVis = IsVisible() && this.m_Tab.m_TabChildList.Count > this.m_Tab.m_TabIndex && this.m_Tab.m_TabIndex >= 0 && this.m_Tab.m_TabChildList[this.m_Tab.m_TabIndex] == this.m_aTabChildArray[i];

				this.m_CommonTab[i].OnUpdate(isVis);
			}
        }
	}

    /// <summary>
    /// The first visible paint after construction or a full OnHide fades the background in with
    /// FadeIn(1f). It then paints the base form, runs any deferred OnShow, and paints each created
    /// page with the same visibility test as OnUpdate.
    /// </summary>
    public override void OnPaint()
    {
        if (!this.m_bVisible)
            return;

        if (this.m_FirstTime)
        {
            this.m_FirstTime = false;
            this.m_pBackground.FadeIn(1f);
        }

        base.OnPaint();

        // Unity's immediate-mode GUI calls paint once for Layout and again for other events in the
        // same frame. Skipping Layout makes the deferred OnShow run on a later pass of that frame,
        // after the base form has painted.
        if (Event.current.type != EventType.Layout)
            this.SortToFront();

        for (int i = 0; i < 55; ++i)
        {
            if (this.m_CommonTab[i] != null)
            {
                bool isVis = IsVisible() && this.m_Tab.m_TabChildList.Count > this.m_Tab.m_TabIndex && this.m_Tab.m_TabIndex >= 0 && this.m_Tab.m_TabChildList[this.m_Tab.m_TabIndex] == this.m_aTabChildArray[i];
								
                this.m_CommonTab[i].OnPaint(isVis);
            }
        }
    }

    /// <summary>
    /// Runs the OnShow that ShowTab deferred, passing this form, then clears the request so that it
    /// fires once. The slot was filled by the GetTab call in ShowTab.
    /// </summary>
    private void SortToFront()
	{
		if (this.m_iShowToFrontNextFrame > -1)
			this.m_CommonTab[this.m_iShowToFrontNextFrame].OnShow(this);

		this.m_iShowToFrontNextFrame = -1;
	}
}
