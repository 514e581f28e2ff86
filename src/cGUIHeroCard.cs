/*
 * A card panel showing one hero. The card art is the panel's own icon, and the overlays are a
 * frame, level and name labels, two army-type icons, a star strip and a looping highlight. OnReady
 * builds these as children at positions proportional to a 281x470 reference layout. SetHero fills
 * them from the hero and from string-table lookups, or clears them for a null hero. CalcSize
 * scales the card's position by scale and its size by rate, while children are scaled only by
 * rate. OnReady must have created the children before SetHero or ShowFlash use them.
 */
using System;
using UnityEngine;
using UnityScript;
using Boo.Lang.Runtime;

#pragma warning disable 109

[Serializable()]
public class cGUIHeroCard : cGUIPanel {
    
    /// <summary>
    /// Slots 0 and 1 are filled from m_iArmyType[0] and m_iArmyType[1], stacked vertically at the
    /// top right.
    /// </summary>
    public cGUIPanel[] m_ArmyPanel = new cGUIPanel[2];

    /// <summary>
    /// 前方板
    /// </summary>
    public cGUIPanel m_FrontPanel;

    public cGUILabel m_Lv;

    public cGUILabel m_Name;

    /// <summary>
    /// 星級背板
    /// </summary>
    public cGUIPanel m_StarStratePanel;

    public cGUIPanel m_Star;

    /// <summary>
    /// 焦點焦
    /// </summary>
    public cGUIPanel m_Flash;

    /// <summary>
    /// When true, SetHero builds and shows the star strip; when false, it hides the strip.
    /// </summary>
    public bool eRarity = true;
    

public cGUIHeroCard()
{
    base.m_iType = EGUI_TYPE.eGUIHeroCard;
}
    
    /// <summary>
    /// 星級顯示開關
    /// </summary>
    public virtual void setRarity(bool flag)
    {
        this.eRarity = flag;
    }

    public override void OnReady()
    {
        // Children are built only into an empty list, so repeated calls do not duplicate them. If
        // the list already had entries, these fields are not created here.
        if (RuntimeServices.EqualityOperator(base.m_ChildList, null)) {
            base.m_ChildList = new UnityScript.Lang.Array();
        }
        if ((base.m_ChildList.Count == 0)) {
            this.m_FrontPanel = new cGUIPanel();
            this.m_FrontPanel.SetIgnoreMouse(true);
            this.m_FrontPanel.m_Rect = new UnityEngine.Rect(2, 1, base.m_Rect.width, base.m_Rect.height);
            this.m_FrontPanel.m_GUIStyle = new UnityEngine.GUIStyle();
            this.m_Lv = new cGUILabel();
            this.m_Lv.SetIgnoreMouse(true);
            this.m_Lv.m_GUIStyle = new UnityEngine.GUIStyle();
            // Each child rect is a fraction of the current card size. For example, the level label
            // is (8, 432, 40, 25) on a 281x470 card and (4, 216, 20, 12.5) on a 140.5x235 card.
            this.m_Lv.m_Rect = new UnityEngine.Rect((base.m_Rect.width * 8) / 281, (base.m_Rect.height * 432) / 470, (base.m_Rect.width * 40) / 281, (base.m_Rect.height * 25) / 470);
            this.m_Lv.m_GUIStyle.fontSize = 24;
            this.m_Lv.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
            this.m_Lv.SetTextAlignment(TextAnchor.MiddleRight);
            this.m_Name = new cGUILabel();
            this.m_Name.SetIgnoreMouse(true);
            this.m_Name.m_Rect = new UnityEngine.Rect((base.m_Rect.width * 55) / 281, (base.m_Rect.height * 427) / 470, (base.m_Rect.width * 208) / 281, (base.m_Rect.height * 26) / 470);
            this.m_Name.m_GUIStyle = new UnityEngine.GUIStyle();
            this.m_Name.m_GUIStyle.fontSize = 24;
            this.m_Name.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
            this.m_Name.SetTextAlignment(TextAnchor.MiddleCenter);
            this.m_ArmyPanel[0] = new cGUIPanel();
            this.m_ArmyPanel[0].SetIgnoreMouse(true);
            this.m_ArmyPanel[0].m_GUIStyle = new UnityEngine.GUIStyle();
            this.m_ArmyPanel[0].m_Rect = new UnityEngine.Rect((base.m_Rect.width * 229) / 281, (base.m_Rect.height * 8) / 470, (base.m_Rect.width * 46) / 281, (base.m_Rect.height * 40) / 470);
            this.m_ArmyPanel[1] = new cGUIPanel();
            this.m_ArmyPanel[1].SetIgnoreMouse(true);
            this.m_ArmyPanel[1].m_GUIStyle = new UnityEngine.GUIStyle();
            this.m_ArmyPanel[1].m_Rect = new UnityEngine.Rect((base.m_Rect.width * 229) / 281, (base.m_Rect.height * 49) / 470, (base.m_Rect.width * 46) / 281, (base.m_Rect.height * 40) / 470);
            this.m_StarStratePanel = new cGUIPanel();
            this.m_StarStratePanel.SetIgnoreMouse(true);
            this.m_StarStratePanel.m_GUIStyle = new UnityEngine.GUIStyle();
            this.m_StarStratePanel.m_Rect = new UnityEngine.Rect((base.m_Rect.width * 16) / 281, (base.m_Rect.height * 390) / 470, (base.m_Rect.width * 250) / 281, (base.m_Rect.height * 40) / 470);
            this.m_StarStratePanel.SetIcon("Assets/Resources/Interface/Texture/Base_ small004");
            this.m_Star = new cGUIPanel();
            this.m_Star.SetIgnoreMouse(true);
            this.m_Star.m_GUIStyle = new UnityEngine.GUIStyle();
            // The star template is square and sized from the card height only: 30/470 of it, so 30
            // px on a 470-high card.
            this.m_Star.m_Rect = new UnityEngine.Rect(0, 0, (base.m_Rect.height * 30) / 470, (base.m_Rect.height * 30) / 470);
            this.m_Star.SetIcon("Assets/Resources/Interface/Texture/In_icon057");
            this.m_Flash = new cGUIPanel();
            this.m_Flash.SetIgnoreMouse(true);
            // Offset by -2 and enlarged by 1% so the highlight surrounds the card edge.
            this.m_Flash.m_Rect = new UnityEngine.Rect(-2, -2, base.m_Rect.width * 1.01f, base.m_Rect.height * 1.01f);
            this.m_Flash.m_GUIStyle = new UnityEngine.GUIStyle();
            this.m_Flash.AddIconList(90808001, 4);
            this.m_Flash.m_eAnimeMode = cGUIPanel.eAnimMode.loop;
            // The 12-pixel borders keep the highlight texture's corners unstretched when the rect
            // is resized.
            this.m_Flash.m_GUIStyle.border.top = 12;
            this.m_Flash.m_GUIStyle.border.bottom = 12;
            this.m_Flash.m_GUIStyle.border.left = 12;
            this.m_Flash.m_GUIStyle.border.right = 12;
            // Stays hidden until ShowFlash(0).
            this.m_Flash.Hide();

            m_ChildList.Add(this.m_FrontPanel);
			m_ChildList.Add(this.m_StarStratePanel);
            m_ChildList.Add(this.m_Lv);
            m_ChildList.Add(this.m_Name);
            m_ChildList.Add(this.m_ArmyPanel[0]);
            m_ChildList.Add(this.m_ArmyPanel[1]);
            // m_Star is not added; it only serves as the template copied for each star in SetHero.
            m_ChildList.Add(this.m_Flash);
        }
    }
    
    /// <summary>
    /// For example, with rate 2 a child at (4, 216, 20, 12.5) becomes (8, 432, 40, 25). m_Star is
    /// not a child, so it is not scaled here.
    /// </summary>
    public override void CalcSize(UnityEngine.Vector2 scale, float rate)
    {
        base.m_Rect.x *= scale.x;
        base.m_Rect.y *= scale.y;
        base.m_Rect.width *= rate;
        base.m_Rect.height *= rate;
        if (null != this.m_ChildList) {
            for (int i = 0; (i < this.m_ChildList.length); i++) {
                this.CalcSize(m_ChildList[i] as cGUIBase, scale, rate);
            }
        }
    }
    
    public virtual void CalcSize(cGUIBase obj, UnityEngine.Vector2 scale, float rate)
    {
        obj.m_Rect.x *= rate;
        obj.m_Rect.y *= rate;
        obj.m_Rect.width *= rate;
        obj.m_Rect.height *= rate;
    }
    
    /// <summary>
    /// 卡片英雄焦點
    /// </summary>
    public virtual void ShowFlash(int iType)
    {
        int Type = iType;
        // 0 fades the highlight in over 0.5 s and starts its animation, 1 hides it, and other
        // values do nothing.
        switch (Type) {
            case 0:
                this.m_Flash.FadeIn(0.5f);
                this.m_Flash.SetAnimate(true);
                break;
            case 1:
                this.m_Flash.Hide();
                break;
        }
    }

    /// <summary>
    /// 設定英雄卡片
    /// </summary>
    public virtual void SetHero(cHero pHero)
    {
        // A null hero shows the placeholder art, clears the army and frame backgrounds, hides the
        // stars and empties both labels.
        if (RuntimeServices.EqualityOperator(pHero, null)) {
            this.SetIcon("Assets/Resources/Interface/Texture/Add009");
            this.m_ArmyPanel[0].m_GUIStyle.normal.background = ((UnityEngine.Texture2D)null);
            this.m_ArmyPanel[1].m_GUIStyle.normal.background = ((UnityEngine.Texture2D)null);
            this.m_FrontPanel.m_GUIStyle.normal.background = ((UnityEngine.Texture2D)null);
            this.m_StarStratePanel.Hide();
            this.m_Name.SetCaption(string.Empty);
            this.m_Lv.SetCaption(string.Empty);
            return;
        }
        int i = 0;
        while ((i < 2)) {
            string AType = main.g_StringTable.GetString(pHero.m_iArmyType[i].ToString(), "army_type");
            // A "Null" lookup leaves that slot's previous icon in place instead of clearing it.
            if ((AType != "Null")) {
                string cPath = ("Assets/Resources/Interface/Texture/" + AType);
                this.m_ArmyPanel[i].SetIcon(cPath);
            }
            i++; 
        }
        string CardPath = ("Assets/Resources/Interface/Texture/" + main.g_StringTable.GetString(pHero.m_iID.ToString(), "card_icon"));
        this.SetIcon(CardPath);
        this.m_Name.SetCaption(pHero.m_szName);
        int ITypes = pHero.m_iType;
        // The hero type picks the frame and name colour. Types 2 and 3 share a frame but differ in
        // colour, and type 0 and unlisted types look the same.
        if (ITypes == 3) {
            this.m_FrontPanel.SetIcon("Assets/Resources/Interface/Texture/Add006");
            this.m_Name.SetTextColor(cGUIDesktop.g_GUIColor["90701007"]);
        }
        else if (ITypes == 2) {
            this.m_FrontPanel.SetIcon("Assets/Resources/Interface/Texture/Add006");
            this.m_Name.SetTextColor(cGUIDesktop.g_GUIColor["90701012"]);
        }
        else if (ITypes == 1) {
            this.m_FrontPanel.SetIcon("Assets/Resources/Interface/Texture/Add007");
            this.m_Name.SetTextColor(cGUIDesktop.g_GUIColor["90701011"]);
        }
        else if (ITypes == 0) {
            this.m_FrontPanel.SetIcon("Assets/Resources/Interface/Texture/Add008");
            this.m_Name.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
        }
        else {
            this.m_FrontPanel.SetIcon("Assets/Resources/Interface/Texture/Add008");
            this.m_Name.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
        }
        this.m_Lv.SetCaption(pHero.m_iLevel.ToString());
        if (eRarity) {
            int iRarity = main.g_StringTable.GetInt(pHero.m_iID.ToString(), "hero_rank");
            // Old stars are cleared first so repeated SetHero calls do not pile up stars.
            if (!(RuntimeServices.EqualityOperator(this.m_StarStratePanel.m_ChildList, null))) {
                this.m_StarStratePanel.m_ChildList.Clear();
            }
            // On screens over 2000x1500, the template size is recomputed from the current card
            // height, which may have changed since OnReady.
            if (((main.g_DesktopGame.m_ScreenWidth > 2000) && (main.g_DesktopGame.m_ScreenHeight > 1500))) {
                this.m_Star.m_Rect = new UnityEngine.Rect(0, 0, (base.m_Rect.height * 30) / 470, (base.m_Rect.height * 30) / 470);
            }
            // Centres the row, truncating the gap before halving. For example, a strip 250 wide
            // with 5 stars of 30 gives (250 - 150) / 2 = 50, so stars sit at 50, 80, 110, 140 and
            // 170. With a strip height of 40, startY is (40 - 30) / 2 = 5.
            int startX = ((int)((this.m_StarStratePanel.m_Rect.width - (iRarity * this.m_Star.m_Rect.width))) / 2);
            int startY = ((int)((this.m_StarStratePanel.m_Rect.height - this.m_Star.m_Rect.height)) / 2);
            i = 0;
            while ((i < iRarity)) {
                cGUIPanel pStar = new cGUIPanel();
                pStar.m_GUIStyle = new UnityEngine.GUIStyle();
                // Each star copies the template, then gets its own visibility and position.
                this.m_Star.CopyTo(pStar);
                pStar.SetVisible(true);
                float xStarPos = (startX + (i * this.m_Star.m_Rect.width));
                int yStarPos = startY;
                pStar.m_Rect.x = xStarPos;
                pStar.m_Rect.y = yStarPos;
                this.m_StarStratePanel.m_ChildList.Add(pStar);
                i++; 
            }
            this.m_StarStratePanel.Show();
        }
        else {
            this.m_StarStratePanel.Hide();
        }
    }
}
