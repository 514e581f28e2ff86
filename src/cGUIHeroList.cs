/*
 * Shows the heroes from one of four hero lists in main.g_PlayerProp as a scrolling column of
 * buttons, and keeps one hero selected. UpdateUI discards the old children and builds each row: a
 * button, name and level labels, rank stars, status marks and dimming masks. It then reselects a
 * hero through SelHero, which routes through OnHeroClick. OnHeroClick swaps button icons between
 * the "00" (normal) and "01" (selected) variants and calls m_OnHeroClick. OnPaint calls UpdateUI
 * again when the chosen list's count, or the main hero for the player list, differs from the
 * cached values. Each button's m_iTag is its row index, so the source list must keep its order
 * between a rebuild and a click.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class cGUIHeroList : cGUIScrollPanel
{
    /// <summary>
    /// Picks which g_PlayerProp list feeds the panel; SelHero, OnHeroClick, UpdateUI, OnPaint and
    /// ClearSelect each switch on it the same way, and each returns early when that list is null.
    /// </summary>
    [Serializable]
    public enum eHeroArray
    {
        ePlayerHero = 0,
        eIdleHero = 1,
        eOrdealHero = 2,
        ePlayerInfoHero = 3
    }

    public eHeroArray m_iSourceType;

    [NonSerialized]
    public static Vector2 g_PosVector;

    /// <summary>
    /// Selection shared by every instance, but only for the ePlayerHero source; -1 means none yet,
    /// and UpdateUI then defaults it to the first hero.
    /// </summary>
    [NonSerialized]
    public static int g_SelHeroID = -1;

    /// <summary>
    /// Hero id selected in this panel, -1 for none; when above 0, OnHeroClick and ClearSelect look
    /// for that hero's button to set it back to its "00" icon.
    /// </summary>
    public int m_iSelHeroID;

    /// <summary>
    /// Template copied into every row button; its rect y is the top of the first row and its height
    /// sets the row pitch.
    /// </summary>
    public cGUIButton m_BaseButton;

    /// <summary>
    /// Main hero id and list count at the last rebuild; OnPaint compares them against g_PlayerProp
    /// to decide whether to rebuild.
    /// </summary>
    public int m_OldMainHero;

    public int m_OldHeroCount;

    /// <summary>
    /// Marker drawn over the main hero's row, and also the object cloned for every status mark and
    /// mask in UpdateUI.
    /// </summary>
    public cGUIPanel pMainHeroPanel;

    public cGUILabel pTempleteLabel;

    public cGUIPanel pTempleteStar;

    /// <summary>
    /// The m_bMark flags turn on the optional per-row marks and masks in UpdateUI; all are off
    /// unless set from outside.
    /// </summary>
    public bool m_bMarkHeroTraining;

    public bool m_bMarkHeroFormation;

    public bool m_bMarkHeroExpedition;

    public bool m_bMarkHeroMaskForExpedition;

    public bool m_bMarkHeroMaskForStunt;

    /// <summary>
    /// Index into g_PlayerProp.m_Formation; a negative or out-of-range value shows no formation
    /// marks.
    /// </summary>
    public int m_iMarkFormationIndex;

    /// <summary>
    /// 0 turns the class mask off; otherwise rows whose hero class differs from this value are
    /// dimmed.
    /// </summary>
    public int m_iAnotherHeroClass;

    public bool m_bMarkHeroMaskForIntensity;

    /// <summary>
    /// Holds only the row buttons, in list order, so entry i belongs to list[i]; m_ChildList also
    /// holds labels, stars and marks.
    /// </summary>
    public UnityScript.Lang.Array m_BtnHeroArray;

    public HeroClickCallBack m_OnHeroClick;

    /// <summary>
    /// Passed to SelHero after each rebuild: when false, the automatic reselection does not call
    /// m_OnHeroClick.
    /// </summary>
    public bool m_CallClickAfterChange;

    public cGUIHeroList()
    {
        m_iSourceType = cGUIHeroList.eHeroArray.ePlayerHero;
        m_iSelHeroID = -1;
        m_BtnHeroArray = new UnityScript.Lang.Array();
        base.m_iType = EGUI_TYPE.eGUIHeroPanel;
    }

    /// <summary>
    /// Builds the label and star templates each time it runs. pMainHeroPanel is created only when
    /// missing, so the copy placed by UpdateUI is kept across the OnReady call at the end of each
    /// rebuild.
    /// </summary>
    public override void OnReady()
    {
        base.OnReady();
        m_BaseButton.SetTextColor((Color)cGUIDesktop.g_GUIColor["90701001"]);
        m_BaseButton.SetTextAlignment(TextAnchor.MiddleRight);
        pTempleteLabel = new cGUILabel();
        pTempleteLabel.m_iTag = 9998;
        pTempleteLabel.SetIgnoreMouse(true);
        pTempleteLabel.m_GUIStyle = new GUIStyle();
        pTempleteLabel.SetIcon(string.Empty);
        pTempleteStar = new cGUIPanel();
        pTempleteStar.SetIgnoreMouse(true);
        pTempleteStar.m_GUIStyle = new GUIStyle();
        pTempleteStar.SetIcon("Assets/Resources/Interface/Texture/In_icon057");
        if (RuntimeServices.EqualityOperator(pMainHeroPanel, null))
        {
            pMainHeroPanel = new cGUIPanel();
            pMainHeroPanel.m_iTag = 9999;
            pMainHeroPanel.SetIgnoreMouse(true);
            pMainHeroPanel.m_GUIStyle = new GUIStyle();
            pMainHeroPanel.SetIcon("Assets/Resources/Interface/Texture/In_icon037");
        }
    }

    /// <summary>
    /// The template button is not a child, so it is scaled here with the panel to keep new rows in
    /// step.
    /// </summary>
    public override void CalcSize(Vector2 scale, float rate)
    {
        base.CalcSize(scale, rate);
        m_BaseButton.CalcSize(scale, rate);
    }

    /// <summary>
    /// Finds the row whose hero has id iHeroID and selects it as if clicked. Ids of 0 or below, or
    /// an id not in the list, change nothing. The loop indexes m_BtnHeroArray by the list's count,
    /// so it depends on the buttons from the last UpdateUI matching the list.
    /// </summary>
    public virtual void SelHero(int iHeroID, bool bCallOnClick)
    {
        if (iHeroID <= 0) return;
        if (main.g_PlayerProp == null) return;
        System.Collections.Generic.List<cHero> list = null;
        switch (m_iSourceType)
        {
            case eHeroArray.ePlayerHero:
                if (main.g_PlayerProp.m_Hero == null) return;
                list = main.g_PlayerProp.m_Hero;
                break;
            case eHeroArray.eIdleHero:
                if (main.g_PlayerProp.m_IdleHero == null) return;
                list = main.g_PlayerProp.m_IdleHero;
                break;
            case eHeroArray.eOrdealHero:
                if (main.g_PlayerProp.m_OrdealHero == null) return;
                list = main.g_PlayerProp.m_OrdealHero;
                break;
            case eHeroArray.ePlayerInfoHero:
                if (main.g_PlayerProp.m_PlayerInfoHero == null) return;
                list = main.g_PlayerProp.m_PlayerInfoHero;
                break;
        }

        int count = list.Count;
        // Clearing the callback for the duration turns this into a purely visual selection; it is
        // put back afterwards whether or not a row matched.
        var onHeroClick = m_OnHeroClick;
        if (!bCallOnClick) m_OnHeroClick = null;

        for (int i = 0; i < count; i++)
        {
            cGUIBase guiBase = m_BtnHeroArray[i] as cGUIBase;
            if (list[i].m_iID == iHeroID)
            {
                OnHeroClick(guiBase);
                break;
            }
        }
        m_OnHeroClick = onHeroClick;
    }

    /// <summary>
    /// obj.m_iTag is the clicked row's index into the source list. Example: hero id 5 selected at
    /// row 2 and row 0 clicked: button tag 2 gets its "00" icon, row 0's hero id becomes
    /// m_iSelHeroID, and button 0 gets its "01" icon.
    /// </summary>
    public virtual void OnHeroClick(cGUIBase obj)
    {
        if (main.g_PlayerProp == null) return;
        System.Collections.Generic.List<cHero> list = null;
        switch (m_iSourceType)
        {
            case eHeroArray.ePlayerHero:
                if (main.g_PlayerProp.m_Hero == null) return;
                list = main.g_PlayerProp.m_Hero;
                break;
            case eHeroArray.eIdleHero:
                if (main.g_PlayerProp.m_IdleHero == null) return;
                list = main.g_PlayerProp.m_IdleHero;
                break;
            case eHeroArray.eOrdealHero:
                if (main.g_PlayerProp.m_OrdealHero == null) return;
                list = main.g_PlayerProp.m_OrdealHero;
                break;
            case eHeroArray.ePlayerInfoHero:
                if (main.g_PlayerProp.m_PlayerInfoHero == null) return;
                list = main.g_PlayerProp.m_PlayerInfoHero;
                break;
        }

        int tag = obj.m_iTag;
        if (m_iSelHeroID > 0)
        {
            // Restores the previously selected button before the new one is marked.
            int childCount = m_ChildList.Count;
            for (int j = 0; j < childCount; j++)
            {
                cGUIBase guiBase = m_ChildList[j] as cGUIBase;
                // Exact type match only: labels, stars and marks are skipped because their m_iTag
                // is not a row index.
                if (!RuntimeServices.EqualityOperator(UnityRuntimeServices.GetTypeOf(guiBase), typeof(cGUIButton))) continue;
                cHero hero = list[guiBase.m_iTag];
                if (hero.m_iID == m_iSelHeroID) guiBase.SetIcon(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Assets/Resources/Interface/Texture/", hero.m_szBtnIcon), "00"));
            }
        }

        m_iSelHeroID = list[tag].m_iID;
        // Copies the normal text color into hover so the text does not change color under the
        // mouse.
        obj.m_GUIStyle.hover.textColor = obj.m_GUIStyle.normal.textColor;
        if (m_OnHeroClick != null) m_OnHeroClick(list[tag]);
        // Only the player-hero list writes the shared selection, so other panels cannot overwrite
        // it.
        if (m_iSourceType == cGUIHeroList.eHeroArray.ePlayerHero) g_SelHeroID = m_iSelHeroID;

        obj.SetIcon(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Assets/Resources/Interface/Texture/", list[tag].m_szBtnIcon), "01"));
    }

    /// <summary>
    /// Rebuilds every row from the current source list, then restores the selection and refreshes
    /// the cached count and main hero used by OnPaint.
    /// </summary>
    public virtual void UpdateUI()
    {
        if (m_ChildList != null)
        {
            object current;
            // Each old child's font texture is released in the loop step, before the list is
            // emptied.
            for (System.Collections.IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(m_ChildList); enumerator.MoveNext(); UnityRuntimeServices.Update(enumerator, current), (current as cGUIBase).ReleaseFontTexture())
            {
                current = enumerator.Current;
            }
            m_ChildList.Clear();
        }
        m_BtnHeroArray.Clear();
        if (main.g_PlayerProp == null) return;
        System.Collections.Generic.List<cHero> list = null;
        switch (m_iSourceType)
        {
            case eHeroArray.ePlayerHero:
                if (main.g_PlayerProp.m_Hero == null) return;
                list = main.g_PlayerProp.m_Hero;
                break;
            case eHeroArray.eIdleHero:
                if (main.g_PlayerProp.m_IdleHero == null) return;
                list = main.g_PlayerProp.m_IdleHero;
                break;
            case eHeroArray.eOrdealHero:
                if (main.g_PlayerProp.m_OrdealHero == null) return;
                list = main.g_PlayerProp.m_OrdealHero;
                break;
            case eHeroArray.ePlayerInfoHero:
                if (main.g_PlayerProp.m_PlayerInfoHero == null) return;
                list = main.g_PlayerProp.m_PlayerInfoHero;
                break;
        }

        int count = list.Count;
        bool hasMainHero = false;

        for (int i = 0; i < count; i++)
        {
            cGUIButton button = new cGUIButton();
            cGUILabel nameLabel = new cGUILabel();
            cGUILabel levelLabel = new cGUILabel();
            pTempleteLabel.CopyTo(nameLabel);
            pTempleteLabel.CopyTo(levelLabel);
            m_BaseButton.CopyTo(button);
            button.m_Rect.x = 2f;
            button.m_Rect.width = m_Rect.width - 20f;
            button.m_OnMouseClick = OnHeroClick;
            // Rows are spaced 1.1 heights apart. Example: height 40 and base y 10 give rows at y
            // 10, 54 and 98. For row 0 the extra term would add nothing anyway.
            button.m_Rect.y = button.m_Rect.y + (float)i * button.m_Rect.height;
            if (i > 0)
            {
                button.m_Rect.y = button.m_Rect.y + (float)i * button.m_Rect.height * 0.1f;
            }
            // The space after "Lv." shrinks as the level gains digits. Example: level 7 gives "
            // Lv.  7   ", 42 gives " Lv. 42   ", 120 gives " Lv.120   ".
            if (list[i].m_iLevel >= 100)
            {
                nameLabel.SetCaption(list[i].m_szName);
                levelLabel.SetCaption(RuntimeServices.op_Addition(RuntimeServices.op_Addition(" Lv.", list[i].m_iLevel), "   "));
            }
            else if (list[i].m_iLevel >= 10)
            {
                nameLabel.SetCaption(list[i].m_szName);
                levelLabel.SetCaption(RuntimeServices.op_Addition(RuntimeServices.op_Addition(" Lv. ", list[i].m_iLevel), "   "));
            }
            else
            {
                nameLabel.SetCaption(list[i].m_szName);
                levelLabel.SetCaption(RuntimeServices.op_Addition(RuntimeServices.op_Addition(" Lv.  ", list[i].m_iLevel), "   "));
            }
            button.m_iTag = i;
            // Hero type picks the text color key; types other than 1 to 3 use the same color as
            // type 0.
            if (list[i].m_iType == 0)
            {
                nameLabel.SetTextColor((Color)cGUIDesktop.g_GUIColor["90701001"]);
                levelLabel.SetTextColor((Color)cGUIDesktop.g_GUIColor["90701001"]);
            }
            else if (list[i].m_iType == 1)
            {
                nameLabel.SetTextColor((Color)cGUIDesktop.g_GUIColor["90701011"]);
                levelLabel.SetTextColor((Color)cGUIDesktop.g_GUIColor["90701011"]);
            }
            else if (list[i].m_iType == 2)
            {
                nameLabel.SetTextColor((Color)cGUIDesktop.g_GUIColor["90701012"]);
                levelLabel.SetTextColor((Color)cGUIDesktop.g_GUIColor["90701012"]);
            }
            else if (list[i].m_iType == 3)
            {
                nameLabel.SetTextColor((Color)cGUIDesktop.g_GUIColor["90701007"]);
                levelLabel.SetTextColor((Color)cGUIDesktop.g_GUIColor["90701007"]);
            }
            else
            {
                nameLabel.SetTextColor((Color)cGUIDesktop.g_GUIColor["90701001"]);
                levelLabel.SetTextColor((Color)cGUIDesktop.g_GUIColor["90701001"]);
            }
            button.m_GUIStyle.hover.textColor = button.m_GUIStyle.normal.textColor;
            // New rows start with the unselected "00" icon; the selected row is switched to "01"
            // by the SelHero call after the loop.
            string icon = RuntimeServices.op_Addition(RuntimeServices.op_Addition("Assets/Resources/Interface/Texture/", list[i].m_szBtnIcon), "00");
            button.SetIcon(icon);
            m_ChildList.Add(button);
            m_BtnHeroArray.Add(button);
            // Rect is a value type, so the labels get copies that can be resized without moving
            // the button.
            nameLabel.m_Rect = button.m_Rect;
            levelLabel.m_Rect = button.m_Rect;
            nameLabel.m_Rect.height = nameLabel.m_Rect.height * 0.5f;
            levelLabel.m_Rect.height = levelLabel.m_Rect.height * 0.5f;
            nameLabel.m_Rect.width = button.m_Rect.width;
            levelLabel.m_Rect.width = button.m_Rect.width;
            nameLabel.SetTextAlignment(TextAnchor.MiddleCenter);
            levelLabel.SetTextAlignment(TextAnchor.MiddleRight);
            // The name label fills the top half and the level label is moved to the bottom half.
            // Example: row height 40 gives both labels height 20, with the level label 20 lower.
            levelLabel.m_Rect.y = levelLabel.m_Rect.y + (button.m_Rect.height - levelLabel.m_Rect.height);
            m_ChildList.Add(nameLabel);
            // Rows from the ordeal list show no level.
            if (m_iSourceType != cGUIHeroList.eHeroArray.eOrdealHero) m_ChildList.Add(levelLabel);
            // Star count comes from the string table's "hero_rank" entry, keyed by the hero id as
            // text.
            int rank = main.g_StringTable.GetInt(list[i].m_iID.ToString(), "hero_rank");
            for (int j = 0; j < rank; j++)
            {
                cGUIPanel star = new cGUIPanel();
                star.m_GUIStyle = new GUIStyle();
                pTempleteStar.CopyTo(star);
                star.SetVisible(true);
                star.m_Rect = button.m_Rect;
                // Stars are squares 0.3 of the row height, in a line that starts at 31.25% of the
                // row width and sits 60% down the row. Example: width 200 and height 40 give stars
                // of size 12 at x 62.5, 74.5 and 86.5.
                star.m_Rect.width = button.m_Rect.height * 0.3f;
                star.m_Rect.height = button.m_Rect.height * 0.3f;
                star.m_Rect.x = 0.3125f * button.m_Rect.width + (float)j * star.m_Rect.height;
                star.m_Rect.y = star.m_Rect.y + button.m_Rect.height * 0.6f;
                m_ChildList.Add(star);
            }
            // Each status mark is a square 35% of the row height, placed at the row's top-right
            // corner; marks that apply to the same row occupy that same square.
            if (m_bMarkHeroTraining && list[i].m_fTrainRemainTime > 0f)
            {
                cGUIPanel trainingMark = pMainHeroPanel.Clone() as cGUIPanel;
                trainingMark.SetIcon("Assets/Resources/Interface/Texture/In_icon039");
                trainingMark.m_Rect = button.m_Rect;
                trainingMark.m_Rect.height = trainingMark.m_Rect.height * 0.35f;
                trainingMark.m_Rect.width = trainingMark.m_Rect.height;
                trainingMark.m_Rect.x = trainingMark.m_Rect.x + (button.m_Rect.width - trainingMark.m_Rect.width);
                m_ChildList.Add(trainingMark);
            }
            // The same icon as the training mark, shown when the hero's ordeal buy state is 2,
            // whatever the flags.
            if (list[i].m_iOrdealBuyState == 2)
            {
                cGUIPanel ordealMark = pMainHeroPanel.Clone() as cGUIPanel;
                ordealMark.SetIcon("Assets/Resources/Interface/Texture/In_icon039");
                ordealMark.m_Rect = button.m_Rect;
                ordealMark.m_Rect.height = ordealMark.m_Rect.height * 0.35f;
                ordealMark.m_Rect.width = ordealMark.m_Rect.height;
                ordealMark.m_Rect.x = ordealMark.m_Rect.x + (button.m_Rect.width - ordealMark.m_Rect.width);
                m_ChildList.Add(ordealMark);
            }
            if (m_bMarkHeroExpedition)
            {
                // An expedition type of 0 or above marks a hero on an expedition; time left picks
                // the in-progress icon (058), otherwise the 039 icon.
                if (list[i].m_iExpeditionType >= 0 && list[i].m_iExpeditionRemainTime > 0)
                {
                    cGUIPanel expeditionMark = pMainHeroPanel.Clone() as cGUIPanel;
                    expeditionMark.SetIcon("Assets/Resources/Interface/Texture/In_icon058");
                    expeditionMark.m_Rect = button.m_Rect;
                    expeditionMark.m_Rect.height = expeditionMark.m_Rect.height * 0.35f;
                    expeditionMark.m_Rect.width = expeditionMark.m_Rect.height;
                    expeditionMark.m_Rect.x = expeditionMark.m_Rect.x + (button.m_Rect.width - expeditionMark.m_Rect.width);
                    m_ChildList.Add(expeditionMark);
                }
                else if (list[i].m_iExpeditionType >= 0 && list[i].m_iExpeditionRemainTime <= 0)
                {
                    cGUIPanel returnedMark = pMainHeroPanel.Clone() as cGUIPanel;
                    returnedMark.SetIcon("Assets/Resources/Interface/Texture/In_icon039");
                    returnedMark.m_Rect = button.m_Rect;
                    returnedMark.m_Rect.height = returnedMark.m_Rect.height * 0.35f;
                    returnedMark.m_Rect.width = returnedMark.m_Rect.height;
                    returnedMark.m_Rect.x = returnedMark.m_Rect.x + (button.m_Rect.width - returnedMark.m_Rect.width);
                    m_ChildList.Add(returnedMark);
                }
            }
            if (m_bMarkHeroFormation)
            {
                if (!RuntimeServices.EqualityOperator(main.g_PlayerProp.m_Formation, (object)null))
                {
                    if (m_iMarkFormationIndex >= 0 && main.g_PlayerProp.m_Formation.Count > m_iMarkFormationIndex)
                    {
                        cFormation formation = main.g_PlayerProp.m_Formation[m_iMarkFormationIndex];

                        // The mark is added once if the hero id appears anywhere in the chosen
                        // formation's m_iCondition.
                        for (int j = 0; j < formation.m_iCondition.Length; j++)
                        {
                            if (formation.m_iCondition[j] == list[i].m_iID)
                            {
                                cGUIPanel formationMark = pMainHeroPanel.Clone() as cGUIPanel;
                                formationMark.SetIcon("Assets/Resources/Interface/Texture/In_icon040");
                                formationMark.m_Rect = button.m_Rect;
                                formationMark.m_Rect.height = formationMark.m_Rect.height * 0.35f;
                                formationMark.m_Rect.width = formationMark.m_Rect.height;
                                formationMark.m_Rect.x = formationMark.m_Rect.x + (button.m_Rect.width - formationMark.m_Rect.width);
                                m_ChildList.Add(formationMark);
                                break;
                            }
                        }
                    }
                }
            }
            // The masks cover the whole row with the same overlay texture, and each is added when
            // its own condition holds.
            if (m_bMarkHeroMaskForExpedition && list[i].m_iExpeditionType >= 0)
            {
                cGUIPanel expeditionMask = pMainHeroPanel.Clone() as cGUIPanel;
                expeditionMask.SetIcon("Assets/Resources/Interface/Texture/Base_ small002");
                expeditionMask.m_Rect = button.m_Rect;
                m_ChildList.Add(expeditionMask);
            }
            if (m_bMarkHeroMaskForStunt && list[i].m_iStunt == 0)
            {
                cGUIPanel stuntMask = pMainHeroPanel.Clone() as cGUIPanel;
                stuntMask.SetIcon("Assets/Resources/Interface/Texture/Base_ small002");
                stuntMask.m_Rect = button.m_Rect;
                m_ChildList.Add(stuntMask);
            }
            if (m_bMarkHeroMaskForIntensity && list[i].m_iStuntLevel >= 10)
            {
                cGUIPanel intensityMask = pMainHeroPanel.Clone() as cGUIPanel;
                intensityMask.SetIcon("Assets/Resources/Interface/Texture/Base_ small002");
                intensityMask.m_Rect = button.m_Rect;
                m_ChildList.Add(intensityMask);
            }
            if (m_iAnotherHeroClass != 0 && list[i].m_iClass != m_iAnotherHeroClass)
            {
                cGUIPanel classMask = pMainHeroPanel.Clone() as cGUIPanel;
                classMask.SetIcon("Assets/Resources/Interface/Texture/Base_ small002");
                classMask.m_Rect = button.m_Rect;
                m_ChildList.Add(classMask);
            }
            // Reading m_Hero[i] is valid here because this branch only runs when the source is
            // m_Hero. The shared marker moves to this row as a half-height square at the row's
            // top-left, and it is added to the children after the loop.
            if (m_iSourceType == cGUIHeroList.eHeroArray.ePlayerHero && main.g_PlayerProp.m_Hero[i].m_iID == main.g_PlayerProp.m_iMainHeroID)
            {
                pMainHeroPanel.m_Rect = button.m_Rect;
                pMainHeroPanel.m_Rect.height = pMainHeroPanel.m_Rect.height * 0.5f;
                pMainHeroPanel.m_Rect.width = pMainHeroPanel.m_Rect.height;
                hasMainHero = true;
            }
        }

        if (m_iSourceType == cGUIHeroList.eHeroArray.ePlayerHero)
        {
            // With no earlier selection, the first hero is chosen. A saved id whose hero has left
            // the list matches no row, so no row shows as selected.
            if (g_SelHeroID < 0)
            {
                if (count > 0) g_SelHeroID = main.g_PlayerProp.m_Hero[0].m_iID;
            }
            if (hasMainHero) m_ChildList.Add(pMainHeroPanel);
            m_OldMainHero = main.g_PlayerProp.m_iMainHeroID;
            m_OldHeroCount = count;
            // The new buttons all start with "00", so this reselection puts the "01" icon back on
            // the selected row.
            SelHero(g_SelHeroID, m_CallClickAfterChange);
        }
        else if (m_iSourceType == cGUIHeroList.eHeroArray.eIdleHero)
        {
            if (m_iSelHeroID < 0)
            {
                if (count > 0) m_iSelHeroID = main.g_PlayerProp.m_IdleHero[0].m_iID;
            }
            m_OldHeroCount = count;
            SelHero(m_iSelHeroID, m_CallClickAfterChange);
        }
        else if (m_iSourceType == cGUIHeroList.eHeroArray.eOrdealHero)
        {
            if (m_iSelHeroID < 0)
            {
                if (count > 0) m_iSelHeroID = main.g_PlayerProp.m_OrdealHero[0].m_iID;
            }
            m_OldHeroCount = count;
            SelHero(m_iSelHeroID, m_CallClickAfterChange);
        }
        else if (m_iSourceType == cGUIHeroList.eHeroArray.ePlayerInfoHero)
        {
            if (m_iSelHeroID < 0)
            {
                if (count > 0) m_iSelHeroID = main.g_PlayerProp.m_PlayerInfoHero[0].m_iID;
            }
            m_OldHeroCount = count;
            SelHero(m_iSelHeroID, m_CallClickAfterChange);
        }
        // Reapplies the template button's text settings and recreates the label and star templates
        // for the next rebuild.
        OnReady();
    }

    /// <summary>
    /// Rebuilds only when the source list's count changes, or, for the player list, when the main
    /// hero changes; changes that keep both the same do not redraw the rows.
    /// </summary>
    public override void OnPaint()
    {
        if (!m_bVisible) return;
        base.OnPaint();
        if (main.g_PlayerProp == null) return;
        switch (m_iSourceType)
        {
            case eHeroArray.ePlayerHero:
                if (main.g_PlayerProp.m_Hero == null) return;
                if (m_OldMainHero == main.g_PlayerProp.m_iMainHeroID && main.g_PlayerProp.m_Hero.Count == m_OldHeroCount) return;
                UpdateUI();
                m_OldMainHero = main.g_PlayerProp.m_iMainHeroID;
                m_OldHeroCount = main.g_PlayerProp.m_Hero.Count;
                break;
            case eHeroArray.eIdleHero:
                if (main.g_PlayerProp.m_IdleHero == null) return;
                if (main.g_PlayerProp.m_IdleHero.Count == m_OldHeroCount) return;
                UpdateUI();
                m_OldHeroCount = main.g_PlayerProp.m_IdleHero.Count;
                break;
            case eHeroArray.eOrdealHero:
                if (main.g_PlayerProp.m_OrdealHero == null) return;
                if (main.g_PlayerProp.m_OrdealHero.Count == m_OldHeroCount) return;
                UpdateUI();
                m_OldHeroCount = main.g_PlayerProp.m_OrdealHero.Count;
                break;
            case eHeroArray.ePlayerInfoHero:
                if (main.g_PlayerProp.m_PlayerInfoHero == null) return;
                if (main.g_PlayerProp.m_PlayerInfoHero.Count == m_OldHeroCount) return;
                UpdateUI();
                m_OldHeroCount = main.g_PlayerProp.m_PlayerInfoHero.Count;
                break;
        }
    }

    /// <summary>
    /// Puts the selected row's button back to its "00" icon but keeps m_iSelHeroID, so a later
    /// click or SelHero still knows the old selection.
    /// </summary>
    public virtual void ClearSelect()
    {
        if (main.g_PlayerProp == null) return;
        System.Collections.Generic.List<cHero> list = null;
        switch (m_iSourceType)
        {
            case eHeroArray.ePlayerHero:
                if (main.g_PlayerProp.m_Hero == null) return;
                list = main.g_PlayerProp.m_Hero;
                break;
            case eHeroArray.eIdleHero:
                if (main.g_PlayerProp.m_IdleHero == null) return;
                list = main.g_PlayerProp.m_IdleHero;
                break;
            case eHeroArray.eOrdealHero:
                if (main.g_PlayerProp.m_OrdealHero == null) return;
                list = main.g_PlayerProp.m_OrdealHero;
                break;
            case eHeroArray.ePlayerInfoHero:
                if (main.g_PlayerProp.m_PlayerInfoHero == null) return;
                list = main.g_PlayerProp.m_PlayerInfoHero;
                break;
        }

        if (m_iSelHeroID > 0)
        {
            int childCount = m_ChildList.Count;

            for (int i = 0; i < childCount; i++)
            {
                cGUIBase guiBase = m_ChildList[i] as cGUIBase;
                if (!RuntimeServices.EqualityOperator(UnityRuntimeServices.GetTypeOf(guiBase), typeof(cGUIButton))) continue;
                cHero hero = list[guiBase.m_iTag];
                if (hero.m_iID == m_iSelHeroID) guiBase.SetIcon(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Assets/Resources/Interface/Texture/", hero.m_szBtnIcon), "00"));
            }
        }
    }
}
