/*
 * Drives the hero equipment tab: the left list picks a hero, seven icons show that hero's worn
 * items, and the right side flips between an action page and an item-detail page. Clicks from the
 * list, icons and buttons all share two pieces of state: m_cSelectHero and m_cSelectEquip.
 * ClearFormHeroEquip must run before either changes so the old highlight and details are removed.
 * Equip and unequip actions go to the server as text commands. Other forms (change, exchange,
 * channel and the message form) are fetched from the desktop and handed the selected hero or item.
 */
using UnityEngine;

[System.Serializable()]
public class cFormHeroEquip : cFormCommonTab {
    public cGUIHeroList m_HeroList;
    public cGUIButton[] m_btnChangePage;
    public cGUILayout m_ezLayoutINFO;
    public cGUILayout m_ezLayoutName;
    public cGUIPanel m_ezPanelIcon;
    public cGUIPanel m_pItemNameBase;
    public cGUIPanel m_pItemInfoBase;
    public cGUIButton[] m_btnFunc;
    public cGUIPanel[] m_pChangePage;
    public cGUIItemIcon[] m_HeroIcon;
    public cEquipItem m_cSelectEquip;
    public cHero m_cSelectHero;
    public int m_iSelectIcontag = 0;
    public cGUIButton m_btnShowEquip;
    /// <summary>
    /// Sizes the component arrays before OnNewComponent fills them by tag. Three page-change
    /// buttons, two function buttons, two pages and seven equipment slots are allocated here, and
    /// any component tag outside these ranges would overflow.
    /// </summary>
    public cFormHeroEquip() {
        m_btnChangePage = new cGUIButton[3];
        m_btnFunc = new cGUIButton[2];
        m_pChangePage = new cGUIPanel[2];
        m_HeroIcon = new cGUIItemIcon[7];
    }
    /// <summary>
    /// Each loaded component is matched by its ID and stored, with indexed ones placed at their
    /// m_iTag. The do/while(false) lets break skip the remaining comparisons, so an unmatched ID is
    /// simply ignored.
    /// </summary>
    public override void OnNewComponent(cGUIBase obj) {
        string strComponentID = obj.m_ID;
        do {
            if (strComponentID == "heropanel") {
                m_HeroList = (obj as cGUIHeroList);
                m_HeroList.m_OnHeroClick = ( OnHeroListClick);
                break;
            }
            if (strComponentID == "btnChange") {
                m_btnChangePage[obj.m_iTag] = (obj as cGUIButton);
                m_btnChangePage[obj.m_iTag].m_OnMouseClick = ( OnChangePageClick);
                break;
            }
            if (strComponentID == "ItemIcon") {
                m_HeroIcon[obj.m_iTag] = (obj as cGUIItemIcon);
                m_HeroIcon[obj.m_iTag].m_OnMouseClick = (pBtn => OnItemIConClick(pBtn as cGUIItemIcon));
                break;
            }
            if (strComponentID == "ItemPanel") {
                m_ezPanelIcon = (obj as cGUIPanel);
                break;
            }
            if (strComponentID == "ItemNameBase") {
                m_pItemNameBase = (obj as cGUIPanel);
                break;
            }
            if (strComponentID == "InfoBase") {
                m_pItemInfoBase = (obj as cGUIPanel);
                break;
            }
            if (strComponentID == "LayoutItemName") {
                m_ezLayoutName = (obj as cGUILayout);
                // Item names and details are left-aligned in both layouts.
                m_ezLayoutName.m_bAlignToCenter = false;
                break;
            }
            if (strComponentID == "LayoutInfo") {
                m_ezLayoutINFO = (obj as cGUILayout);
                m_ezLayoutINFO.m_bAlignToCenter = false;
                break;
            }
            if (strComponentID == "BtnFunc") {
                m_btnFunc[obj.m_iTag] = (obj as cGUIButton);
                m_btnFunc[obj.m_iTag].m_OnMouseClick = ( OnBtnFunClick);
                break;
            }
            if (strComponentID == "page") {
                m_pChangePage[obj.m_iTag] = (obj as cGUIPanel);
                break;
            }
            if (strComponentID == "Btnshow") {
                m_btnShowEquip = (obj as cGUIButton);
                m_btnShowEquip.m_OnMouseClick = (pBtn => OnShowEquipClick(pBtn as cGUIButton));
                break;
            }
        } while (false);
    }
    /// <summary>
    /// Runs after components are wired, so every indexed slot used here must already exist. Hiding
    /// page 1 leaves page 0, the hero action page, as the starting view.
    /// </summary>
    public override void OnReady() {
        m_btnFunc[0].SetCaption(main.g_StringTable.GetMessage("UIHeroEquip_0003"));
        m_btnFunc[1].SetCaption(main.g_StringTable.GetMessage("UIHeroEquip_0001"));
        m_btnChangePage[0].SetCaption(main.g_StringTable.GetMessage("UIHeroEquip_0001"));
        m_btnChangePage[1].SetCaption(main.g_StringTable.GetMessage("UIHeroEquip_0002"));
        m_btnChangePage[2].SetCaption(main.g_StringTable.GetMessage("UIHeroEquip_0007"));
        m_pChangePage[1].Hide();
    }
    public override void OnLanguage() {
    }
    public override void OnShow(cFormCommon pFormCommon) {
        pFormCommon.AddTab(eFormCommonTab.eTabHeroEquip);
        pFormCommon.AddTab(eFormCommonTab.eTabBank);
        pFormCommon.AddTab(eFormCommonTab.eTabEnhance);
        // The explore tab is added only from player level 25 up.
        if(main.g_PlayerProp.iLevel >= 25) {
            pFormCommon.AddTab(eFormCommonTab.eTabExplore);
        }
        pFormCommon.AddTab(eFormCommonTab.eTabItemBank);
        pFormCommon.SetCurrentTab(eFormCommonTab.eTabHeroEquip);
        m_HeroList.UpdateUI();
        // Reselects the hero chosen before the form was last shown, rather than resetting to the
        // first one.
        m_HeroList.SelHero(m_HeroList.m_iSelHeroID,true);
    }
    /// <summary>
    /// Rebuilds the seven slots for the clicked hero. The stored equipment array is read from index
    /// 1 to 7 into icons 0 to 6, so EquipList[3] lands in m_HeroIcon[2] and index 0 is never read.
    /// A hero with no entry gets all slots emptied, and the view returns to the action page.
    /// </summary>
    public virtual void OnHeroListClick(cHero pHero) {
        int iHeroID = pHero.GetID();
        Debug.Log(iHeroID.ToString());
        // Runs before m_cSelectHero is replaced, so the previous hero's highlighted slot is
        // cleared while m_cSelectEquip still points at it.
        ClearFormHeroEquip();
        if(main.g_PlayerProp.m_HeroEquipList.ContainsKey(iHeroID)) {
            cEquipItem[] EquipList = null;
            if(main.g_PlayerProp.m_HeroEquipList.TryGetValue(iHeroID,out EquipList)) {
                for(int i = 1; i < 8; i ++) {
                    if(EquipList[i] != null) {
                        m_HeroIcon[i-1].SetEquipItem(EquipList[i]);
                    }
                    else {
                        m_HeroIcon[i-1].SetEquipItem(null);
                    }
                }
            }
        }
        else {
            for(int i = 1; i < 8; i ++) {
                m_HeroIcon[i-1].SetEquipItem(null);
            }
        }
        m_cSelectHero = pHero;
        m_pChangePage[0].Show();
        m_pChangePage[1].Hide();
    }
    /// <summary>
    /// Dispatches on the button tag. Tag 0 opens the change form for the hero. Tag 1 opens the
    /// exchange form with mode 1. Tag 2 sends a server command unless the bag is full.
    /// </summary>
    public virtual void OnChangePageClick(cGUIBase obj) {
        int iTag = obj.m_iTag;
        if(iTag == 0) {
            cFormChangeEquip frmChangeEquip = ((( main.g_DesktopGame.GetForm(typeof(cFormChangeEquip))))as cFormChangeEquip);
            frmChangeEquip.SetFormChangeHero(m_cSelectHero);
        }
        else {
            if(iTag == 1) {
                cFormEquipExchange frmEquipExchange = ((( main.g_DesktopGame.GetForm(typeof(cFormEquipExchange))))as cFormEquipExchange);
                frmEquipExchange.SetFormChangeHero(m_cSelectHero,1);
            }
            else {
                if(iTag == 2) {
                    cGUIForm pVIMForm = main.g_DesktopGame.GetForm(typeof(cFormSysVIM));
                    if(( pVIMForm == null)) {
                        return ;
                    }
                    string strVIM = null;
                    // A count equal to iMaxBagSize already counts as full, so the player is told
                    // instead and nothing is sent.
                    if(main.g_PlayerProp.GetEquipItemNum() >= main.g_PlayerProp.iMaxBagSize) {
                        strVIM = main.g_StringTable.GetString("12701001");
                        ((pVIMForm)as cFormSysVIM).Parse(strVIM);
                    }
                    else {
                        string strCommandInput = null;
                        // A hero with ID 12 produces "equip 8 12".
                        strCommandInput = ("equip 8 " + m_cSelectHero.GetID());
                        TcpSocket.MudServerMgr.SInput.SendData(strCommandInput);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Tag 0 sends the selected item's removal request with the same full-bag check as the page
    /// buttons. Tag 1 drops the selection and opens the change form at the chosen slot.
    /// </summary>
    public virtual void OnBtnFunClick(cGUIBase cbtn) {
        int iTag = cbtn.m_iTag;
        if(iTag == 0) {
            cGUIForm pVIMForm = main.g_DesktopGame.GetForm(typeof(cFormSysVIM));
            if(( pVIMForm == null)) {
                return ;
            }
            string strVIM = null;
            if(main.g_PlayerProp.GetEquipItemNum() >= main.g_PlayerProp.iMaxBagSize) {
                strVIM = main.g_StringTable.GetString("12701001");
                ((pVIMForm)as cFormSysVIM).Parse(strVIM);
            }
            else {
                string strCommandInput = null;
                // m_cSelectEquip is set here: the button stands in InfoBase, shown only while a
                // filled slot is chosen.
                strCommandInput = ((("equip 2 " + m_cSelectHero.GetID()) + " ") + m_cSelectEquip.m_strGUID);
                TcpSocket.MudServerMgr.SInput.SendData(strCommandInput);
            }
        }
        else {
            if(iTag == 1) {
                ClearFormHeroEquip();
                cFormChangeEquip frmChangeEquip = ((( main.g_DesktopGame.GetForm(typeof(cFormChangeEquip))))as cFormChangeEquip);
                // m_iSelectIcontag is the zero-based icon tag of the last clicked slot.
                frmChangeEquip.SetFormChangeHero(m_cSelectHero,m_iSelectIcontag);
                m_pChangePage[0].Show();
                m_pChangePage[1].Hide();
            }
        }
    }
    /// <summary>
    /// Removes the highlight from all seven icons first, then maps the icon tag to the array index
    /// by adding one: tag 2 reads EquipList[3]. Only a filled slot is re-highlighted. The tag is
    /// stored either way before SetItemInfo decides what to show.
    /// </summary>
    public virtual void OnItemIConClick(cGUIItemIcon cbtn) {
        if(main.g_PlayerProp == null) {
            return ;
        }
        for(int i = 0; i < 7; i ++) {
            m_HeroIcon[i].ShowSelect(1);
        }
        int iHeroID = m_cSelectHero.GetID();
        cEquipItem[] EquipList = null;
        if(main.g_PlayerProp.m_HeroEquipList.TryGetValue(iHeroID,out EquipList)) {
            m_cSelectEquip = EquipList[cbtn.m_iTag + 1];
            if(m_cSelectEquip != null) {
                cbtn.ShowSelect(0);
            }
        }
        m_iSelectIcontag = cbtn.m_iTag;
        SetItemInfo();
    }
    /// <summary>
    /// With an item chosen, fills the icon, name and detail layouts and switches to the detail
    /// page. The general tooltip is parsed before the level tooltip, so both appear in that order.
    /// With an empty slot, it clears the details and opens the change form so the slot can be
    /// filled.
    /// </summary>
    public virtual void SetItemInfo() {
        if(m_cSelectEquip != null) {
            string strPath = null;
            int iIcon = m_cSelectEquip.GetItemIcon();
            // The texture path ends in the item's numeric icon ID, for example icon 305 gives
            // ".../Texture/305".
            strPath = ("Assets/Resources/Interface/Texture/" + iIcon);
            m_ezPanelIcon.SetIcon(strPath);
            m_ezLayoutName.ClearAll();
            m_ezLayoutName.ParseMsg(m_cSelectEquip.GetNameToolTip());
            string strInfo = null;
            m_ezLayoutINFO.ClearAll();
            strInfo = m_cSelectEquip.GetToolTip();
            m_ezLayoutINFO.ParseMsg(strInfo);
            strInfo = m_cSelectEquip.GetLevelToolTip(0);
            m_ezLayoutINFO.ParseMsg(strInfo);
            int iPrice = m_cSelectEquip.GetItemPrice();
            m_pItemInfoBase.Show();
            m_pChangePage[1].Show();
            m_pChangePage[0].Hide();
        }
        else {
            ClearFormHeroEquip();
            cFormChangeEquip frmChangeEquip = ((( main.g_DesktopGame.GetForm(typeof(cFormChangeEquip))))as cFormChangeEquip);
            frmChangeEquip.SetFormChangeHero(m_cSelectHero);
        }
    }
    public virtual void SetFormChangeHero(cHero pHero) {
        m_cSelectHero = pHero;
        // Selecting through the list keeps the list's highlight in step with the stored hero.
        m_HeroList.SelHero(m_cSelectHero.GetID(),true);
    }
    /// <summary>
    /// Rebuilds the slots after an equipment change without touching the page; the choice is gone,
    /// so InfoBase and its buttons hide, and each empty slot also clears the detail panel and its
    /// highlight.
    /// </summary>
    public virtual void ReFrashHeroEquip() {
        int iHeroID = m_cSelectHero.GetID();
        Debug.Log(iHeroID.ToString());
        m_cSelectEquip = null;
        m_pItemInfoBase.Hide();
        if(main.g_PlayerProp.m_HeroEquipList.ContainsKey(iHeroID)) {
            cEquipItem[] EquipList = null;
            if(main.g_PlayerProp.m_HeroEquipList.TryGetValue(iHeroID,out EquipList)) {
                for(int i = 1; i < 8; i ++) {
                    if(EquipList[i] != null) {
                        m_HeroIcon[i-1].SetEquipItem(EquipList[i]);
                    }
                    else {
                        m_HeroIcon[i-1].SetEquipItem(null);
                        m_ezLayoutINFO.ClearAll();
                        m_ezLayoutName.ClearAll();
                        m_ezPanelIcon.m_GUIStyle.normal.background = (null);
                        m_HeroIcon[i-1].ShowSelect(1);
                    }
                }
            }
        }
        else {
            Debug.Log("NO Found");
        }
    }
    public virtual void ClearFormHeroEquip() {
        m_ezLayoutINFO.ClearAll();
        m_ezLayoutName.ClearAll();
        m_ezPanelIcon.m_GUIStyle.normal.background = (null);
        m_pItemInfoBase.Hide();
        if(m_cSelectEquip != null) {
            // m_iIndex is taken as the 1-based slot number, matching the EquipList indexing, so
            // index 1 maps back to m_HeroIcon[0].
            m_HeroIcon[m_cSelectEquip.m_iIndex-1].ShowSelect(1);
            m_cSelectEquip = null;
        }
    }
    /// <summary>
    /// Only acts when an item is selected, and posts a link to it into the chat channel form.
    /// </summary>
    public virtual void OnShowEquipClick(cGUIButton obj) {
        if(m_cSelectEquip != null) {
            cFormChannel frmChannel = ((( main.g_DesktopGame.GetForm(typeof(cFormChannel))))as cFormChannel);
            frmChannel.PostLink(m_cSelectEquip,0);
        }
    }
    public virtual void ChangePage() {
        m_pChangePage[0].Show();
        m_pChangePage[1].Hide();
    }
    /// <summary>
    /// Refreshes and reselects the current hero in the list, then has the change form open on the
    /// given item for that hero.
    /// </summary>
    public virtual void ShowFromEquip(cEquipItem cEI) {
        m_HeroList.UpdateUI();
        m_HeroList.SelHero(m_HeroList.m_iSelHeroID,true);
        cFormChangeEquip frmChangeEquip = ((( main.g_DesktopGame.GetForm(typeof(cFormChangeEquip))))as cFormChangeEquip);
        frmChangeEquip.ShowFromEquip(m_cSelectHero,cEI);
    }
}
