/*
 * Lists equipment items as a grid of icons and shows the details of the one selected. The items
 * come either from the player's backpack or from the equipment slots of a hero picked in the hero
 * list. OnNewComponent binds the child controls by ID, and OnReady then captures the tab control's
 * original entries. The hero click and bank click handlers set the mode, clear the selection and
 * call SetFormEnhacneEquipItem, which rebuilds both the item list and the icons. When nothing is
 * selected, it selects the first item. Icon m_iTag values are positions in m_EnhanEquipList, which
 * is how a click is mapped back to an item.
 */
using System.Collections;
using System;
using UnityEngine;

[Serializable]
public class cFormTabPunchHole : cFormCommonTab
{
	/// <summary>
	/// The values 1 and 2 match the integers that OnShowBankClick and OnHeroListClick store in
	/// m_iEnhanceShowType.
	/// </summary>
	public enum eShowType
	{
		eShowBank = 1,
		eShowHero
	}

	public enum eStage
	{
		eNone,
		eMergeStart,
		eFinish
	}

	public cGUIScrollPanel m_SP;

	public cGUILayout m_ezLayoutINFO;

	public cGUILayout m_ezLayoutName;

	public cGUIPanel m_ezPanelIcon;

	public cGUIPanel m_DragPanelIcon;

	public cGUIHeroList m_HeroList;

	public cGUIButton m_btnExchange;

	public cGUITabControl m_Tab;

	public cGUIPanel m_pItemNameBase;

	public cGUIPanel m_pItemInfoBase;

	public cGUIButton m_BtncdTime;

	public cGUIButton m_btnShowBank;

	/// <summary>
	/// 1 lists backpack items and 2 lists hero slots; SetFormEnhacneEquipItem treats any value
	/// other than 1 as the hero mode.
	/// </summary>
	public int m_iEnhanceShowType;

	/// <summary>
	/// Items currently shown, in sorted order; the item at index j is drawn by the icon whose
	/// m_iTag is j.
	/// </summary>
	public ArrayList m_EnhanEquipList;

	public int m_iIsbtnUpProbDown;

	public cGUIPanel m_probCostBase;

	public cPlayerProp.cCDown cdData;

	public int m_iUpGradePrice;

	public int m_iUpProbPrice;

	/// <summary>
	/// Two placeholder panels placed by their m_iTag: index 0 is shown when the list is empty and
	/// index 1 when no item is selected.
	/// </summary>
	public cGUIPanel[] m_pNoItemBase;

	public cGUIButton[] m_btnChangeEquip;

	/// <summary>
	/// Null means nothing is selected, which lets SetFormEnhacneEquipItem pick the first item;
	/// OnShow and both mode handlers clear it before a rebuild.
	/// </summary>
	public cEquipItem m_cSelectEquip;

	public cGUIButton m_btnShowEquip;

	public cHero m_cSelectHero;

	/// <summary>
	/// Original tab captions and children saved in OnReady, so that OnShow can rebuild the tab
	/// control from them each time the tab is shown.
	/// </summary>
	public UnityScript.Lang.Array m_aTabString;

	public UnityScript.Lang.Array m_aTabChildArray;

	public cFormTabPunchHole()
    {
        m_EnhanEquipList = new ArrayList();
        cdData = new cPlayerProp.cCDown();
        m_pNoItemBase = new cGUIPanel[2];
        m_btnChangeEquip = new cGUIButton[2];
    }

	/// <summary>
	/// Binds each known component ID to its field and ignores any other ID; an "as" cast gives null
	/// on a type mismatch, which then fails where a handler or flag is assigned.
	/// </summary>
	public override void OnNewComponent(cGUIBase obj)
	{
		string m_ID = obj.m_ID;
		if (m_ID == "heropanelEnch")
		{
			m_HeroList = obj as cGUIHeroList;
			m_HeroList.m_OnHeroClick = OnHeroListClick;
			return;
		}
		if (m_ID == "tabcrl")
		{
			m_Tab = obj as cGUITabControl;
			return;
		}
		if (m_ID == "ScrollPanel")
		{
			m_SP = obj as cGUIScrollPanel;
			return;
		}
		if (m_ID == "ItemPanel")
		{
			m_ezPanelIcon = obj as cGUIPanel;
			return;
		}
		if (m_ID == "ItemNameBase")
		{
			m_pItemNameBase = obj as cGUIPanel;
			return;
		}
		if (m_ID == "InfoBase")
		{
			m_pItemInfoBase = obj as cGUIPanel;
			return;
		}
		if (m_ID == "LayoutItemName")
		{
			m_ezLayoutName = obj as cGUILayout;
			m_ezLayoutName.m_bAlignToCenter = false;
			return;
		}
		if (m_ID == "LayoutInfo")
		{
			m_ezLayoutINFO = obj as cGUILayout;
			m_ezLayoutINFO.m_bAlignToCenter = false;
			return;
		}
		if (m_ID == "NoItembase")
		{
			// The tag picks the slot, so only tags 0 and 1 fit the two-element array.
			m_pNoItemBase[obj.m_iTag] = obj as cGUIPanel;
			return;
		}
        if (m_ID == "Btnshow")
        {
            m_btnShowEquip = obj as cGUIButton;
			m_btnShowEquip.m_OnMouseClick = btn => OnShowEquipClick((cGUIButton)btn);
            return;
        }
        if (m_ID == "bankButtom")
        {
            m_btnShowBank = obj as cGUIButton;
			m_btnShowBank.m_OnMouseClick = btn => OnShowBankClick((cGUIButton)btn);
        }
	}

	/// <summary>
	/// Needs OnNewComponent to have bound m_Tab, the placeholders and the bank button first, and
	/// must run before OnShow reads m_aTabString and m_aTabChildArray.
	/// </summary>
	public override void OnReady()
	{
		m_Tab.m_TabString[0] = main.g_StringTable.GetMessage("UIEnhance_0005");
		m_pNoItemBase[0].SetCaption(main.g_StringTable.GetMessage("UIHeroEquip_0009"));
		m_pNoItemBase[1].SetCaption(main.g_StringTable.GetMessage("UIHeroEquip_0008"));
		m_btnShowBank.SetCaption(main.g_StringTable.GetMessage("UIEnhance_0032"));
		m_iIsbtnUpProbDown = 1;
		m_aTabString = m_Tab.m_TabString;
		m_aTabChildArray = m_Tab.m_TabChildList;
	}

	public override void OnLanguage()
	{
	}

	/// <summary>
	/// Registers the three sibling tabs, makes this one current, clears the selection, refreshes
	/// the hero list and reselects the hero that list had stored.
	/// </summary>
	public override void OnShow(cFormCommon pFormCommon)
	{
		pFormCommon.AddTab(eFormCommonTab.eTabGemBank);
		pFormCommon.AddTab(eFormCommonTab.eTabGem);
        pFormCommon.AddTab(eFormCommonTab.eTabPunchHole);
		pFormCommon.SetCurrentTab(eFormCommonTab.eTabPunchHole);
		m_cSelectEquip = null;
		m_HeroList.UpdateUI();
		m_HeroList.SelHero(m_HeroList.m_iSelHeroID, true);
        // Fresh arrays are assigned instead of clearing the old ones, so the originals saved in
        // m_aTabString and m_aTabChildArray keep every entry; the control then holds only the
        // first one, at index 0.
        m_Tab.m_TabString = new UnityScript.Lang.Array();
        m_Tab.m_TabChildList = new UnityScript.Lang.Array();
        m_Tab.m_TabIndex = 0;
        m_Tab.m_TabString.Add((object)m_aTabString[0]);
        m_Tab.m_TabChildList.Add((object)m_aTabChildArray[0]);
        return;
	}

	public override void OnUpdate(bool type)
	{
		base.OnUpdate(false);
	}

	/// <summary>
	/// Frees the font textures of the old icons, rebuilds m_EnhanEquipList from the chosen source,
	/// sorts it, creates one icon per item, toggles the placeholders and selects the first item if
	/// none is selected. Does nothing when there is no player data.
	/// </summary>
	public virtual void SetFormEnhacneEquipItem(int iType)
	{
		if (main.g_PlayerProp == null)
		{
			return;
		}
		for (int i = 0; i < m_SP.m_ChildList.length; i++)
		{
			cGUIItemIcon cGUIItemIcon = m_SP.m_ChildList[i] as cGUIItemIcon;
			cGUIItemIcon.ReleaseFontTexture();
		}
		m_EnhanEquipList = new ArrayList();
		m_SP.m_ChildList = new UnityScript.Lang.Array();
		int num = 0;
        // Backpack mode keeps items whose m_iItemSite is 0, minus three excluded item types. Any
        // other mode reads the slots of m_cSelectHero, which must then be set.
        if (iType == 1)
        {
            for (int i = 0; i < main.g_PlayerProp.m_BackEquipList.Count; i++)
            {
                cEquipItem cEquipItem = null;
                // Entries that are not already cEquipItem are converted by the Boo runtime
                // coercion.
                cEquipItem = ((!(main.g_PlayerProp.m_BackEquipList[i] is cEquipItem)) ? ((cEquipItem)Boo.Lang.Runtime.RuntimeServices.Coerce(main.g_PlayerProp.m_BackEquipList[i], typeof(cEquipItem))) : ((cEquipItem)main.g_PlayerProp.m_BackEquipList[i]));
                int itemType = cEquipItem.GetItemType();
                if (cEquipItem.m_iItemSite == 0 && itemType != 10208 && itemType != 10211 && itemType != 10212)
                {
                    this.m_EnhanEquipList.Add(cEquipItem);
                }
            }
        }
        else
        {
            int heroID = m_cSelectHero.GetID();
            if (main.g_PlayerProp.m_HeroEquipList.ContainsKey(heroID))
            {
                cEquipItem[] value = null;
                if (main.g_PlayerProp.m_HeroEquipList.TryGetValue(heroID, out value))
                {
                    // Only slots 1 through 7 are read, and empty slots are skipped, so the hero's
                    // array needs at least eight entries.
                    for (int k = 1; k < 8; k++)
                    {
                        if (value[k] != null)
                        {
                            m_EnhanEquipList.Add(value[k]);
                        }
                    }
                }
            }
        }
        // ArrayList.Sort compares the items through their IComparable implementation; the sorted
        // position becomes each icon's tag.
        this.m_EnhanEquipList.Sort();
        for (int j = 0; j < this.m_EnhanEquipList.Count; ++j)
        {
            cEquipItem cEquipItem = (!(m_EnhanEquipList[j] is cEquipItem)) ? ((cEquipItem)Boo.Lang.Runtime.RuntimeServices.Coerce(m_EnhanEquipList[j], typeof(cEquipItem))) : ((cEquipItem)m_EnhanEquipList[j]);
            string text = null;
            cGUIItemIcon cGUIItemIcon = new cGUIItemIcon();
            int count = this.m_SP.m_ChildList.Count;
            cGUIItemIcon.SetEquipItem(cEquipItem);
            cGUIItemIcon.m_iTag = j;
            // The grid has four columns with an 83-unit stride, a 3-unit margin and 80-unit icons
            // before scaling. For example, the sixth item (num 5) lands in column 1, row 1, at x =
            // y = 86.
            Rect rect = new Rect((float)(3 + num % 4 * 83), (float)(3 + num / 4 * 83), (float)80, (float)80);
            rect = main.g_DesktopGame.GetScaleRect(rect);
            cGUIItemIcon.m_Rect = rect;
            cGUIItemIcon.OnResize();
            cGUIItemIcon.m_GUIStyle = new GUIStyle();
            cGUIItemIcon.m_OnMouseClick = icon => OnItemIConClick((cGUIItemIcon)icon);
            this.m_SP.m_ChildList.Add((object)cGUIItemIcon);
            num++;
        }
        // Lays out the scroll panel once all the new icons are in its child list.
        this.m_SP.OnReady();
        // For an empty list, both layouts are cleared, both placeholders are shown, and the icon
        // panel and the link button are hidden.
        if (this.m_EnhanEquipList.Count <= 0)
        {
            this.m_ezLayoutName.ClearAll();
            this.m_ezLayoutINFO.ClearAll();
            this.m_pNoItemBase[0].Show();
            this.m_pNoItemBase[1].Show();
            this.m_ezPanelIcon.Hide();
            this.m_btnShowEquip.Hide();
        }
        else
        {
            // Placeholder 1 is left to SetItemInfo, which hides it once an item is selected.
            this.m_pNoItemBase[0].Hide();
            this.m_ezPanelIcon.Show();
            this.m_btnShowEquip.Show();
        }
        // A selection that is still set, as after ReflashEnchanceList, is kept rather than
        // replaced by the first item.
        if (this.m_cSelectEquip == null && m_EnhanEquipList.Count > 0)
        {
            cGUIItemIcon cGUIItemIcon = (!(m_SP.m_ChildList[0] is cGUIItemIcon)) ? ((cGUIItemIcon)Boo.Lang.Runtime.RuntimeServices.Coerce(m_SP.m_ChildList[0], typeof(cGUIItemIcon))) : ((cGUIItemIcon)m_SP.m_ChildList[0]);
            this.m_cSelectEquip = ((!(m_EnhanEquipList[0] is cEquipItem)) ? ((cEquipItem)Boo.Lang.Runtime.RuntimeServices.Coerce(m_EnhanEquipList[0], typeof(cEquipItem))) : ((cEquipItem)m_EnhanEquipList[0]));
            // ShowSelect(0) highlights an icon and ShowSelect(1) removes the highlight, as
            // OnItemIConClick also uses them.
            cGUIItemIcon.ShowSelect(0);
            SetItemInfo();
        }
    }

	/// <summary>
	/// Removes the highlight from every icon, highlights the clicked one and selects the item at
	/// the icon's tag in m_EnhanEquipList.
	/// </summary>
	public virtual void OnItemIConClick(cGUIItemIcon cbtn)
	{
		if (main.g_PlayerProp == null)
		{
			return;
		}
		for (int i = 0; i < m_SP.m_ChildList.length; i++)
		{
			cGUIItemIcon cGUIItemIcon = m_SP.m_ChildList[i] as cGUIItemIcon;
			cGUIItemIcon.ShowSelect(1);
		}
		cbtn.ShowSelect(0);
		this.m_cSelectEquip = (cEquipItem)(m_EnhanEquipList[cbtn.m_iTag] is cEquipItem  ? m_EnhanEquipList[cbtn.m_iTag] : Boo.Lang.Runtime.RuntimeServices.Coerce(m_EnhanEquipList[cbtn.m_iTag], typeof(cEquipItem)));
		SetItemInfo();
	}

	/// <summary>
	/// Builds the icon path from the numeric icon ID and fills the name layout; the info layout
	/// gets the general tooltip followed by the level tooltip for argument 0. With no selection it
	/// only shows placeholder 1.
	/// </summary>
	public virtual void SetItemInfo()
	{
		if (m_cSelectEquip != null)
		{
			string text = null;
			int itemIcon = m_cSelectEquip.GetItemIcon();
			text = "Assets/Resources/Interface/Texture/" + itemIcon;
			m_ezPanelIcon.SetIcon(text);
			m_ezLayoutName.ClearAll();
			m_ezLayoutName.ParseMsg(m_cSelectEquip.GetNameToolTip());
			string text2 = null;
			m_ezLayoutINFO.ClearAll();
			text2 = m_cSelectEquip.GetToolTip();
			m_ezLayoutINFO.ParseMsg(text2);
			text2 = m_cSelectEquip.GetLevelToolTip(0);
			m_ezLayoutINFO.ParseMsg(text2);
			m_pNoItemBase[1].Hide();
		}
		else
		{
			m_pNoItemBase[1].Show();
		}
	}

	/// <summary>
	/// Posts a link to the selected item through the channel form; does nothing when no item is
	/// selected.
	/// </summary>
	public virtual void OnShowEquipClick(cGUIButton obj)
	{
		if (m_cSelectEquip != null)
		{
			cFormChannel cFormChannel = main.g_DesktopGame.GetForm(typeof(cFormChannel)) as cFormChannel;
			cFormChannel.PostLink(m_cSelectEquip, 0);
		}
	}

	/// <summary>
	/// Switches to hero mode: the bank button gets the Btn155 texture (bank mode uses Btn156), the
	/// selection is cleared and the list is rebuilt for pHero.
	/// </summary>
	public virtual void OnHeroListClick(cHero pHero)
	{
		string text = null;
		text = "Assets/Resources/Interface/Texture/Btn155.tga";
		m_btnShowBank.SetIcon(text);
		m_cSelectHero = pHero;
		m_cSelectEquip = null;
		m_iEnhanceShowType = 2;
		SetFormEnhacneEquipItem(m_iEnhanceShowType);
	}

	/// <summary>
	/// Switches to backpack mode and also clears the hero list's selection.
	/// </summary>
	public virtual void OnShowBankClick(cGUIButton obj)
	{
		string text = null;
		text = "Assets/Resources/Interface/Texture/Btn156.tga";
		m_btnShowBank.SetIcon(text);
		m_HeroList.ClearSelect();
		m_cSelectEquip = null;
		m_iEnhanceShowType = 1;
		SetFormEnhacneEquipItem(m_iEnhanceShowType);
	}

	/// <summary>
	/// Rebuilds in the current mode without clearing m_cSelectEquip, so a non-null selection
	/// carries over.
	/// </summary>
	public virtual void ReflashEnchanceList()
	{
		SetFormEnhacneEquipItem(m_iEnhanceShowType);
	}
}
