/*
 * Lets the player pick an equipment item and a gem and then send "mosaic" commands to the server
 * for them. The left grid (m_SP[0]) lists equipment from either the bag or one hero, and the right
 * grid (m_SP[1]) lists the player's gems. OnNewComponent binds the controls. OnShow registers the
 * tabs and builds both grids. Hero or bank clicks set m_iEnhanceShowType and rebuild the equipment
 * grid. Icon clicks store the selection and refresh the info panels, and SetItemInfo decides which
 * of the two function buttons are enabled. Each icon's m_iTag is its index into m_EnhanEquipList
 * or g_PlayerProp.m_GemList, so those lists must stay unchanged between building a grid and
 * clicking it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class cFormGem : cFormCommonTab
{
    /// <summary>
    /// Its two values are the ones written into m_iEnhanceShowType: 1 lists bag equipment and 2
    /// (implicit, one past eShowBank) lists the selected hero's equipment.
    /// </summary>
    [Serializable]
    public enum eShowType
    {
        eShowBank = 1,
        eShowHero
    }

    public cGUILayout m_ezLayoutINFO;

    public cGUILayout m_ezItemINFO;

    public cGUILayout m_ezLayoutName;

    public cGUIPanel m_ezPanelIcon;

    public cGUIPanel m_pItemNameBase;

    public cGUIPanel m_pItemInfoBase;

    /// <summary>
    /// Index 0 holds the equipment grid and index 1 holds the gem grid; OnNewComponent fills them
    /// by each panel's m_iTag.
    /// </summary>
    public cGUIScrollPanel[] m_SP;

    /// <summary>
    /// Currently selected equipment; null clears the item info panel and disables both function
    /// buttons in SetItemInfo.
    /// </summary>
    public cEquipItem m_cSelectEquip;

    public cEquipItem m_cSelectGem;

    public cGUIButton m_btnShowEquip;

    public cGUIHeroList m_HeroList;

    public cHero m_cSelectHero;

    public cGUIButton m_btnShowBank;

    /// <summary>
    /// Index 0 sends "mosaic 1" (equipment plus gem) and index 1 sends "mosaic 2" (equipment only),
    /// chosen by the clicked button's m_iTag.
    /// </summary>
    public cGUIButton[] m_btnFunc;

    /// <summary>
    /// Holds 1 for bag mode and 2 for hero mode; ReflashEnchanceList reuses it so a refresh stays
    /// in the same mode.
    /// </summary>
    public int m_iEnhanceShowType;

    /// <summary>
    /// Equipment shown in the left grid, in icon order, so an icon's m_iTag is its index here.
    /// </summary>
    public ArrayList m_EnhanEquipList;

    public cFormGem()
    {
        this.m_SP = new cGUIScrollPanel[2];
        this.m_btnFunc = new cGUIButton[2];
        this.m_EnhanEquipList = new ArrayList();
    }

    /// <summary>
    /// Binds controls by their string ID as the form loads; tagged controls go into two-element
    /// arrays, so their m_iTag must be 0 or 1.
    /// </summary>
    public override void OnNewComponent(cGUIBase obj)
    {
        string iD = obj.m_ID;
        if (iD == "heropanelEnch")
        {
            this.m_HeroList = (cGUIHeroList)obj;
            this.m_HeroList.m_OnHeroClick = this.OnHeroListClick;
        }
        else if (iD == "ScrollPanel")
        {
            this.m_SP[obj.m_iTag] = (cGUIScrollPanel)obj;
        }
        else if (iD == "ItemPanel")
        {
            this.m_ezPanelIcon = (cGUIPanel)obj;
        }
        else if (iD == "ItemNameBase")
        {
            this.m_pItemNameBase = (cGUIPanel)obj;
        }
        else if (iD == "InfoBase")
        {
            this.m_pItemInfoBase = (cGUIPanel)obj;
        }
        else if (iD == "LayoutItemName")
        {
            this.m_ezLayoutName = (cGUILayout)obj;
            this.m_ezLayoutName.m_bAlignToCenter = false;
        }
        else if (iD == "LayoutInfo")
        {
            this.m_ezLayoutINFO = (cGUILayout)obj;
            this.m_ezLayoutINFO.m_bAlignToCenter = false;
        }
        else if (iD == "itemInfo")
        {
            this.m_ezItemINFO = (cGUILayout)obj;
        }
        else if (iD == "Btnshow")
        {
            this.m_btnShowEquip = (cGUIButton)obj;
            this.m_btnShowEquip.m_OnMouseClick = sender => this.OnShowEquipClick((cGUIButton)sender);
        }
        else if (iD == "bankButtom")
        {
            this.m_btnShowBank = (cGUIButton)obj;
            this.m_btnShowBank.m_OnMouseClick = sender => this.OnShowBankClick((cGUIButton)sender);
        }
        else if (iD == "BtnFunc")
        {
            this.m_btnFunc[obj.m_iTag] = (cGUIButton)obj;
            this.m_btnFunc[obj.m_iTag].m_OnMouseClick = this.OnBtnFuncClick;
        }
    }

    /// <summary>
    /// Runs after the components are bound, so m_btnShowBank is already set here.
    /// </summary>
    public override void OnReady()
    {
        this.m_btnShowBank.SetCaption(main.g_StringTable.GetMessage("UIEnhance_0032"));
    }

    /// <summary>
    /// Each time the tab opens, the selections are cleared before the grids are rebuilt, so no
    /// stale equipment or gem stays selected. The hero list is then re-selected with its stored
    /// hero ID before the gem grid and item info are rebuilt.
    /// </summary>
    public override void OnShow(cFormCommon pFormCommon)
    {
        pFormCommon.AddTab(eFormCommonTab.eTabGemBank);
        pFormCommon.AddTab(eFormCommonTab.eTabGem);
        pFormCommon.AddTab(eFormCommonTab.eTabPunchHole);
        pFormCommon.SetCurrentTab(eFormCommonTab.eTabGem);
        this.m_cSelectEquip = null;
        this.m_cSelectGem = null;
        this.m_HeroList.UpdateUI();
        this.m_HeroList.SelHero(this.m_HeroList.m_iSelHeroID, true);
        this.SetFormGemItem();
        this.SetItemInfo();
    }

    /// <summary>
    /// Builds the equipment grid from every candidate at once: filtered bag items plus every
    /// non-null slot of every hero. The grid has two 100-unit columns, and no item is
    /// auto-selected.
    /// </summary>
    public virtual void SetFormEnhacneEquipItem()
    {
        if (main.g_PlayerProp == null)
        {
            return;
        }
        // Font textures of the old icons are released before the child list is replaced, since the
        // old icons are dropped afterwards.
        for (int i = 0; i < this.m_SP[0].m_ChildList.length; i++)
        {
            cGUIItemIcon cGUIItemIcon = ((cGUIItemIcon)this.m_SP[0].m_ChildList[i]);
            cGUIItemIcon.ReleaseFontTexture();
        }
        this.m_EnhanEquipList = new ArrayList();
        this.m_SP[0].m_ChildList = new Array();
        int num = 0;
        for (int i = 0; i < main.g_PlayerProp.m_BackEquipList.Count; i++)
        {
            cEquipItem cEquipItem = null;
            cEquipItem = (cEquipItem)RuntimeServices.Coerce(main.g_PlayerProp.m_BackEquipList[i], typeof(cEquipItem));
            int itemType = cEquipItem.GetItemType();
            // Only bag items with m_iItemSite 0 are kept, and three item type codes are excluded.
            if (cEquipItem.m_iItemSite == 0 && itemType != 10208 && itemType != 10211 && itemType != 10212)
            {
                this.m_EnhanEquipList.Add(cEquipItem);
            }
        }
        // The enumerator is advanced once per dictionary entry, so the loop visits every hero's
        // equipment array exactly once.
        Dictionary<int, cEquipItem[]>.Enumerator enumerator = main.g_PlayerProp.m_HeroEquipList.GetEnumerator();
        for (int j = 0; j < main.g_PlayerProp.m_HeroEquipList.Count; j++)
        {
            enumerator.MoveNext();
            if (enumerator.Current.Value != null)
            {
                cEquipItem[] value = new cEquipItem[8];
                value = enumerator.Current.Value;
                // Reads slots 0 to 7, so each hero array must hold at least eight entries; empty
                // slots are skipped.
                for (int i = 0; i < 8; i++)
                {
                    if (value[i] != null)
                    {
                        this.m_EnhanEquipList.Add(value[i]);
                    }
                }
            }
        }
        // Sorting happens before the icons are created, so each icon's m_iTag still matches its
        // index in the sorted list.
        this.m_EnhanEquipList.Sort();
        for (int i = 0; i < this.m_EnhanEquipList.Count; i++)
        {
            cEquipItem cEquipItem2 = null;
            cEquipItem2 = (cEquipItem)RuntimeServices.Coerce(this.m_EnhanEquipList[i], typeof(cEquipItem));
            cGUIItemIcon cGUIItemIcon2 = new cGUIItemIcon();
            cGUIItemIcon2.SetEquipItem(cEquipItem2);
            cGUIItemIcon2.ShowItemPlace(0);
            cGUIItemIcon2.m_iTag = i;
            // Two columns, 110 units apart, for 100-unit icons; for example num = 3 gives x = 10 +
            // 1*110 = 120 and y = 10 + 1*110 = 120, before desktop scaling.
            Rect a_Rect = new Rect(10f + (float)(num % 2) * 110f, 10f + (float)(num / 2) * 110f, 100f, 100f);
            a_Rect = main.g_DesktopGame.GetScaleRect(a_Rect);
            cGUIItemIcon2.m_Rect = a_Rect;
            cGUIItemIcon2.OnResize();
            cGUIItemIcon2.m_GUIStyle = new GUIStyle();
            cGUIItemIcon2.m_OnMouseClick = sender => this.OnItemIConClick((cGUIItemIcon)sender);
            this.m_SP[0].m_ChildList.Add(cGUIItemIcon2);
            num++;
        }
        this.m_SP[0].OnReady();
    }

    /// <summary>
    /// Rebuilds the equipment grid for one mode: iType 1 lists bag items, and any other value lists
    /// the slots of m_cSelectHero. When nothing is selected yet, the first icon is auto-selected.
    /// </summary>
    public virtual void SetFormEnhacneEquipItem(int iType)
    {
        if (main.g_PlayerProp == null)
        {
            return;
        }
        for (int i = 0; i < this.m_SP[0].m_ChildList.length; i++)
        {
            cGUIItemIcon cGUIItemIcon = ((cGUIItemIcon)this.m_SP[0].m_ChildList[i]);
            cGUIItemIcon.ReleaseFontTexture();
        }
        this.m_EnhanEquipList = new ArrayList();
        this.m_SP[0].m_ChildList = new Array();
        int num = 0;
        if (iType == 1)
        {
            for (int i = 0; i < main.g_PlayerProp.m_BackEquipList.Count; i++)
            {
                cEquipItem cEquipItem = null;
                cEquipItem = (cEquipItem)RuntimeServices.Coerce(main.g_PlayerProp.m_BackEquipList[i], typeof(cEquipItem));
                int itemType = cEquipItem.GetItemType();
                if (cEquipItem.m_iItemSite == 0 && itemType != 10208 && itemType != 10211 && itemType != 10212)
                {
                    this.m_EnhanEquipList.Add(cEquipItem);
                }
            }
        }
        else
        {
            // Any iType other than 1 reaches here, so m_cSelectHero must already be set.
            int iD = this.m_cSelectHero.GetID();
            if (main.g_PlayerProp.m_HeroEquipList.ContainsKey(iD))
            {
                cEquipItem[] array = null;
                if (main.g_PlayerProp.m_HeroEquipList.TryGetValue(iD, out array))
                {
                    // Starts at slot 1, so slot 0 of the hero's array is never listed in this
                    // mode.
                    for (int i = 1; i < 8; i++)
                    {
                        if (array[i] != null)
                        {
                            this.m_EnhanEquipList.Add(array[i]);
                        }
                    }
                }
            }
        }
        this.m_EnhanEquipList.Sort();
        for (int i = 0; i < this.m_EnhanEquipList.Count; i++)
        {
            cEquipItem cEquipItem2 = null;
            cEquipItem2 = (cEquipItem)RuntimeServices.Coerce(this.m_EnhanEquipList[i], typeof(cEquipItem));
            cGUIItemIcon cGUIItemIcon2 = new cGUIItemIcon();
            cGUIItemIcon2.SetEquipItem(cEquipItem2);
            cGUIItemIcon2.m_iTag = i;
            // Four columns, 83 units apart, for 80-unit icons; for example num = 5 gives x = 3 +
            // 1*83 = 86 and y = 3 + 1*83 = 86, before scaling.
            Rect a_Rect = new Rect(3f + (float)(num % 4) * 83f, 3f + (float)(num / 4) * 83f, 80f, 80f);
            a_Rect = main.g_DesktopGame.GetScaleRect(a_Rect);
            cGUIItemIcon2.m_Rect = a_Rect;
            cGUIItemIcon2.OnResize();
            cGUIItemIcon2.m_GUIStyle = new GUIStyle();
            cGUIItemIcon2.m_OnMouseClick = sender => this.OnItemIConClick((cGUIItemIcon)sender);
            this.m_SP[0].m_ChildList.Add(cGUIItemIcon2);
            num++;
        }
        this.m_SP[0].OnReady();
        // With no current selection, the first sorted item is selected and highlighted. An
        // existing selection is kept as it is and the info panel is not refreshed here.
        if (this.m_cSelectEquip == null && this.m_EnhanEquipList.Count > 0)
        {
            cGUIItemIcon cGUIItemIcon = (cGUIItemIcon)RuntimeServices.Coerce(this.m_SP[0].m_ChildList[0], typeof(cGUIItemIcon));
            this.m_cSelectEquip = (cEquipItem)RuntimeServices.Coerce(this.m_EnhanEquipList[0], typeof(cEquipItem));
            cGUIItemIcon.ShowSelect(0);
            this.SetItemInfo();
        }
        else if (this.m_cSelectEquip == null)
        {
            this.SetItemInfo();
        }
    }

    /// <summary>
    /// Rebuilds the gem grid from g_PlayerProp.m_GemList in that list's order, using the same
    /// four-column layout as the hero-mode equipment grid.
    /// </summary>
    public virtual void SetFormGemItem()
    {
        if (main.g_PlayerProp == null)
        {
            return;
        }
        // Clearing the selection first makes the check below always true, so the first gem is
        // auto-selected whenever any gem exists.
        this.m_cSelectGem = null;
        this.SetGemInfo();
        this.m_SP[1].m_ChildList = new Array();
        int gemCount = main.g_PlayerProp.m_GemList.Count;
        int num = 0;
        this.m_SP[1].m_ChildList = new Array();
        for (int i = 0; i < gemCount; i++)
        {
            cEquipItem cEquipItem = null;
            cEquipItem = (cEquipItem)RuntimeServices.Coerce(main.g_PlayerProp.m_GemList[i], typeof(cEquipItem));
            cGUIItemIcon cGUIItemIcon = new cGUIItemIcon();
            cGUIItemIcon.SetEquipItem(cEquipItem);
            cGUIItemIcon.m_iTag = i;
            Rect a_Rect2 = new Rect(3f + (float)(num % 4) * 83f, 3f + (float)(num / 4) * 83f, 80f, 80f);
            a_Rect2 = main.g_DesktopGame.GetScaleRect(a_Rect2);
            cGUIItemIcon.m_Rect = a_Rect2;
            cGUIItemIcon.OnResize();
            cGUIItemIcon.m_GUIStyle = new GUIStyle();
            cGUIItemIcon.m_OnMouseClick = sender => this.OnGemIConClick((cGUIItemIcon)sender);
            this.m_SP[1].m_ChildList.Add(cGUIItemIcon);
            num++;
        }
        this.m_SP[1].OnReady();
        if (this.m_cSelectGem == null && main.g_PlayerProp.m_GemList.Count > 0)
        {
            cGUIItemIcon cGUIItemIcon = (cGUIItemIcon)RuntimeServices.Coerce(this.m_SP[1].m_ChildList[0], typeof(cGUIItemIcon));
            this.m_cSelectGem = (cEquipItem)RuntimeServices.Coerce(main.g_PlayerProp.m_GemList[0], typeof(cEquipItem));
            cGUIItemIcon.ShowSelect(0);
            this.SetGemInfo();
        }
    }

    /// <summary>
    /// Un-highlights every equipment icon, highlights the clicked one and resolves the selection
    /// through its tag.
    /// </summary>
    public virtual void OnItemIConClick(cGUIItemIcon cbtn)
    {
        if (main.g_PlayerProp == null)
        {
            return;
        }
        for (int i = 0; i < this.m_SP[0].m_ChildList.length; i++)
        {
            cGUIItemIcon cGUIItemIcon = ((cGUIItemIcon)this.m_SP[0].m_ChildList[i]);
            cGUIItemIcon.ShowSelect(1);
        }
        cbtn.ShowSelect(0);
        this.m_cSelectEquip = (cEquipItem)RuntimeServices.Coerce(this.m_EnhanEquipList[cbtn.m_iTag], typeof(cEquipItem));
        this.SetItemInfo();
    }

    /// <summary>
    /// Same flow as OnItemIConClick, but tags index directly into g_PlayerProp.m_GemList rather
    /// than a sorted copy.
    /// </summary>
    public virtual void OnGemIConClick(cGUIItemIcon cbtn)
    {
        if (main.g_PlayerProp == null)
        {
            return;
        }
        for (int i = 0; i < this.m_SP[1].m_ChildList.length; i++)
        {
            cGUIItemIcon cGUIItemIcon = ((cGUIItemIcon)this.m_SP[1].m_ChildList[i]);
            cGUIItemIcon.ShowSelect(1);
        }
        cbtn.ShowSelect(0);
        this.m_cSelectGem = (cEquipItem)RuntimeServices.Coerce(main.g_PlayerProp.m_GemList[cbtn.m_iTag], typeof(cEquipItem));
        this.SetGemInfo();
    }

    /// <summary>
    /// Shows the gem's name tooltip and tooltip joined by a space, or an empty panel when no gem is
    /// selected.
    /// </summary>
    public virtual void SetGemInfo()
    {
        if (this.m_cSelectGem != null)
        {
            string a_strMsg = null;
            this.m_ezItemINFO.ClearAll();
            a_strMsg = RuntimeServices.op_Addition(RuntimeServices.op_Addition(this.m_cSelectGem.GetNameToolTip(), " "), this.m_cSelectGem.GetToolTip());
            this.m_ezItemINFO.ParseMsg(a_strMsg);
        }
        else
        {
            this.m_ezItemINFO.ClearAll();
        }
    }

    /// <summary>
    /// Fills the icon, name and description panels for the selected equipment and sets which
    /// function buttons are usable.
    /// </summary>
    public virtual void SetItemInfo()
    {
        if (this.m_cSelectEquip != null)
        {
            string a_strMsg;
            int itemIcon = this.m_cSelectEquip.GetItemIcon();
            // The icon number is appended to the texture folder path; for example, icon 1203 gives
            // ".../Texture/1203".
            a_strMsg = RuntimeServices.op_Addition("Assets/Resources/Interface/Texture/", itemIcon.ToString());
            this.m_ezPanelIcon.SetIcon(a_strMsg);
            this.m_btnShowEquip.Show();
            this.m_ezLayoutName.ClearAll();
            this.m_ezLayoutName.ParseMsg(this.m_cSelectEquip.GetNameToolTip());
            string a_strMsg2 = null;
            this.m_ezLayoutINFO.ClearAll();
            a_strMsg2 = this.m_cSelectEquip.GetToolTip();
            this.m_ezLayoutINFO.ParseMsg(a_strMsg2);
            // Button 0 is usable only when the equipment reports an empty hole.
            if (this.m_cSelectEquip.IsEmptyHole())
            {
                this.m_btnFunc[0].SetEnabled(true);
            }
            else
            {
                this.m_btnFunc[0].SetEnabled(false);
            }
            // Button 1 is usable only when the first hole slot holds a positive gem value.
            if (this.m_cSelectEquip.m_iHoleGem[0] > 0)
            {
                this.m_btnFunc[1].SetEnabled(true);
            }
            else
            {
                this.m_btnFunc[1].SetEnabled(false);
            }
        }
        else
        {
            this.m_ezLayoutINFO.ClearAll();
            this.m_ezLayoutName.ClearAll();
            // Removing the background blanks the equipment icon, since the panels are only cleared
            // and not replaced.
            this.m_ezPanelIcon.m_GUIStyle.normal.background = null;
            this.m_btnShowEquip.Hide();
            this.m_btnFunc[0].SetEnabled(false);
            this.m_btnFunc[1].SetEnabled(false);
        }
    }

    /// <summary>
    /// Posts a link to the selected equipment through the channel form; with no selection nothing
    /// happens.
    /// </summary>
    public virtual void OnShowEquipClick(cGUIButton obj)
    {
        if (this.m_cSelectEquip != null)
        {
            cFormChannel cFormChannel = (cFormChannel)RuntimeServices.Coerce(main.g_DesktopGame.GetForm(typeof(cFormChannel)), typeof(cFormChannel));
            cFormChannel.PostLink(this.m_cSelectEquip, 0);
        }
    }

    /// <summary>
    /// Switching to a hero resets the equipment selection, so the rebuild auto-selects that hero's
    /// first item.
    /// </summary>
    public virtual void OnHeroListClick(cHero pHero)
    {
        string a_ImageName = null;
        a_ImageName = "Assets/Resources/Interface/Texture/Btn155.tga";
        this.m_btnShowBank.SetIcon(a_ImageName);
        this.m_cSelectHero = pHero;
        this.m_cSelectEquip = null;
        this.m_iEnhanceShowType = 2;
        this.SetFormEnhacneEquipItem(this.m_iEnhanceShowType);
    }

    /// <summary>
    /// Clears the hero highlight and switches to bag mode; the current equipment selection is not
    /// cleared here.
    /// </summary>
    public virtual void OnShowBankClick(cGUIButton obj)
    {
        string a_ImageName = null;
        a_ImageName = "Assets/Resources/Interface/Texture/Btn156.tga";
        this.m_btnShowBank.SetIcon(a_ImageName);
        this.m_HeroList.ClearSelect();
        this.m_iEnhanceShowType = 1;
        this.SetFormEnhacneEquipItem(this.m_iEnhanceShowType);
    }

    public virtual void ReflashEnchanceList()
    {
        this.SetFormEnhacneEquipItem(this.m_iEnhanceShowType);
    }

    /// <summary>
    /// Builds the command from the clicked button's tag. Nothing is sent unless the desktop, the
    /// cFormSysVIM form and the cFormMultiUse form all exist.
    /// </summary>
    public virtual void OnBtnFuncClick(cGUIBase obj)
    {
        if (!main.g_DesktopGame)
        {
            return;
        }
        cFormMultiUse cFormMultiUse = (cFormMultiUse)RuntimeServices.Coerce(main.g_DesktopGame.GetForm(typeof(cFormMultiUse)), typeof(cFormMultiUse));
        cGUIForm form = main.g_DesktopGame.GetForm(typeof(cFormSysVIM));
        if (form == null)
        {
            return;
        }
        string a_strMsg2 = null;
        if (cFormMultiUse != null)
        {
            int iTag = obj.m_iTag;
            // Tag 0 needs a selected gem and sends "mosaic 1 <equipment GUID> <gem GUID>".
            if (iTag == 0 && this.m_cSelectGem != null)
            {
                a_strMsg2 = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(a_strMsg2, "mosaic 1 "), this.m_cSelectEquip.m_strGUID), " "), this.m_cSelectGem.m_strGUID);
                TcpSocket.MudServerMgr.SInput.SendData(a_strMsg2);
            }
            else if (iTag == 1)
            {
                // Tag 1 sends "mosaic 2 <equipment GUID>" without a gem.
                a_strMsg2 = RuntimeServices.op_Addition(RuntimeServices.op_Addition(a_strMsg2, "mosaic 2 "), this.m_cSelectEquip.m_strGUID);
                TcpSocket.MudServerMgr.SInput.SendData(a_strMsg2);
            }
        }
    }

    public virtual void ReClick()
    {
        this.SetItemInfo();
    }
}
