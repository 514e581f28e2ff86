/*
 * Fills a hero detail sheet. It shows name, class, armies, level, skill, story, four abilities
 * with growth rates, the hero card, and either the special-skill (stunt) panel or an acquisition
 * text. Most text and colours come from the string table and the desktop colour table. The three
 * SetHero overloads set m_HeroInfoType before the display, which decides the fourth ability and
 * which bottom panel shows. OnHide resets that type, so each caller must pass it again.
 */
using UnityEngine;

[System.Serializable()]
public class cFormHeroInfo : cGUIForm {
    [System.Serializable()]
    public enum eHeroInfo {
        eCommon,
        eHeroDictionary,
        ePlayerInfo,
        eCount,
    }
    public cGUILabel[] m_pLblAbility;
    public cGUILabel[] m_pLblGrow;
    public cGUILabel m_pLblName;
    public cGUILabel m_pLblSkill;
    public cGUILabel m_pLblClass;
    public cGUILabel m_pLblArmy;
    public cGUILabel m_pLblLv;
    public cGUILabel[] m_pLblAbilityTitle;
    public cGUILabel[] m_pLblTitle;
    public cGUILayout m_pInfo;
    public cGUILayout m_playoutStory;
    public cGUIHeroCard m_pPanalHero;
    public cGUIButton m_pBtnClose;
    public cGUILabel m_pStunt;
    public cGUILabel m_pStuntLv;
    public cGUIProgressBar m_pStuntExp;
    public cGUILayout m_pStuntInfo;
    public cGUILabel m_pStuntPercent;
    public cGUILabel m_growtitle;
    public cGUILayout m_InfoLayout;
    public cGUIPanel[] m_TypeBase;
    public cGUILabel m_InfoLabel;
    public cHero m_pHero;
    public int m_HeroInfoType = (int)(eHeroInfo.eCommon);
    /// <summary>
    /// Array sizes fix the tag ranges: four ability and growth labels, eight ability titles, two
    /// titles and two type panels.
    /// </summary>
    public cFormHeroInfo() {
        m_pLblAbility = new cGUILabel[4];
        m_pLblGrow = new cGUILabel[4];
        m_pLblAbilityTitle = new cGUILabel[8];
        m_pLblTitle = new cGUILabel[2];
        m_TypeBase = new cGUIPanel[2];
    }
    /// <summary>
    /// Each component is stored by ID, with indexed ones placed at m_iTag. The first match breaks
    /// out, and unknown IDs are ignored.
    /// </summary>
    public override void OnNewComponent(cGUIBase obj) {
        string strComponentID = obj.m_ID;
        do {
            if (strComponentID == "close") {
                m_pBtnClose = (obj as cGUIButton);
                m_pBtnClose.m_OnMouseClick = ( OnClose);
                break;
            }
            if (strComponentID == "ability") {
                m_pLblAbility[obj.m_iTag] = (obj as cGUILabel);
                break;
            }
            if (strComponentID == "grow") {
                m_pLblGrow[obj.m_iTag] = (obj as cGUILabel);
                break;
            }
            if (strComponentID == "class") {
                m_pLblClass = (obj as cGUILabel);
                break;
            }
            if (strComponentID == "army") {
                m_pLblArmy = (obj as cGUILabel);
                break;
            }
            if (strComponentID == "skill") {
                m_pLblSkill = (obj as cGUILabel);
                break;
            }
            if (strComponentID == "info") {
                m_pInfo = (obj as cGUILayout);
                break;
            }
            if (strComponentID == "layoutStory") {
                m_playoutStory = (obj as cGUILayout);
                break;
            }
            if (strComponentID == "abilitytitle") {
                m_pLblAbilityTitle[obj.m_iTag] = (obj as cGUILabel);
                break;
            }
            if (strComponentID == "panhero") {
                m_pPanalHero = (obj as cGUIHeroCard);
                break;
            }
            if (strComponentID == "name") {
                m_pLblName = (obj as cGUILabel);
                break;
            }
            if (strComponentID == "lv") {
                m_pLblLv = (obj as cGUILabel);
                break;
            }
            if (strComponentID == "title") {
                m_pLblTitle[obj.m_iTag] = (obj as cGUILabel);
                break;
            }
            if (strComponentID == "StuntTitle") {
                m_pStunt = (obj as cGUILabel);
                break;
            }
            if (strComponentID == "StuntExp") {
                m_pStuntExp = (obj as cGUIProgressBar);
                break;
            }
            if (strComponentID == "StuntInfo") {
                m_pStuntInfo = (obj as cGUILayout);
                break;
            }
            if (strComponentID == "StuntPercent") {
                m_pStuntPercent = (obj as cGUILabel);
                break;
            }
            if (strComponentID == "growtitle") {
                m_growtitle = (obj as cGUILabel);
                break;
            }
            if (strComponentID == "InfoLayout") {
                m_InfoLayout = (obj as cGUILayout);
                break;
            }
            if (strComponentID == "InfoLabel") {
                m_InfoLabel = (obj as cGUILabel);
                break;
            }
            if (strComponentID == "TypeBase") {
                m_TypeBase[obj.m_iTag] = (obj as cGUIPanel);
                break;
            }
        } while (false);
    }
    public override void OnReady() {
        // Colours and captions are applied once the components exist, and again whenever the
        // language changes.
        OnLanguage();
    }
    public override void OnLanguage() {
        for(int i = 0; i < 4; i ++) {
            m_pLblAbility[i].SetTextColor(cGUIDesktop.g_GUIColor["90701012"]);
            m_pLblGrow[i].SetTextColor(cGUIDesktop.g_GUIColor["90701012"]);
        }
        m_pLblName.SetTextColor(cGUIDesktop.g_GUIColor["90701007"]);
        m_pLblSkill.SetTextColor(cGUIDesktop.g_GUIColor["90701007"]);
        m_pLblClass.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
        m_pLblArmy.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
        m_pLblLv.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
        m_growtitle.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
        for(int i = 0; i < 8; i ++) {
            m_pLblAbilityTitle[i].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
        }
        m_pLblTitle[0].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
        m_pLblTitle[0].SetCaption(main.g_StringTable.GetMessage("heroprop0007"));
        m_pLblTitle[1].SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
        m_pLblTitle[1].SetCaption(main.g_StringTable.GetMessage("heroprop0008"));
        m_pLblAbilityTitle[0].SetCaption(main.g_StringTable.GetMessage("heroprop0000"));
        m_pLblAbilityTitle[1].SetCaption(main.g_StringTable.GetMessage("heroprop0001"));
        m_pLblAbilityTitle[2].SetCaption(main.g_StringTable.GetMessage("heroprop0002"));
        m_pLblAbilityTitle[3].SetCaption(main.g_StringTable.GetMessage("heroprop0003"));
        m_pLblAbilityTitle[4].SetCaption(main.g_StringTable.GetMessage("heroprop0004"));
        // Titles 5 and 6 take message keys 0006 and 0005 in that crossed order.
        m_pLblAbilityTitle[5].SetCaption(main.g_StringTable.GetMessage("heroprop0006"));
        m_pLblAbilityTitle[6].SetCaption(main.g_StringTable.GetMessage("heroprop0005"));
        m_pLblAbilityTitle[7].SetCaption(main.g_StringTable.GetMessage("heroprop0010"));
        m_pInfo.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
        m_growtitle.SetCaption(main.g_StringTable.GetMessage("heroprop0012"));
        m_InfoLabel.SetCaption(main.g_StringTable.GetMessage("heroprop0014"));
    }
    /// <summary>
    /// Looks the hero up by ID in the common view. The type is reset even when the method returns
    /// early.
    /// </summary>
    public virtual void SetHero(int iHeroID) {
        m_HeroInfoType = (int)(eHeroInfo.eCommon);
        if(main.g_PlayerProp.m_Hero == null) {
            return ;
        }
        cHero pHero = main.g_PlayerProp.GetHero(iHeroID);
        SetHero(pHero);
    }
    /// <summary>
    /// The type is stored before the null check, so it applies to the next display even if nothing
    /// is shown now.
    /// </summary>
    public virtual void SetHero(cHero pHero,int iType) {
        m_HeroInfoType = iType;
        if(main.g_PlayerProp.m_Hero == null) {
            return ;
        }
        SetHero(pHero);
    }
    public virtual void SetHero(cHero pHero) {
        if(pHero == null) {
            return ;
        }
        m_pHero = pHero;
        m_pLblName.SetCaption(pHero.m_szName);
        // The string table returns "0" for heroes without a story, and the story layout is then
        // left empty.
        string strScript = main.g_StringTable.GetString(pHero.m_iID.ToString(),"hero_script");
        m_playoutStory.ClearAll();
        if(strScript != "0") {
            m_playoutStory.ParseMsg(strScript);
        }
        string strSkill = main.g_StringTable.GetString(pHero.m_iSkill.ToString(),"skill_name");
        m_pLblSkill.SetCaption(strSkill);
        m_pLblClass.SetCaption(main.g_StringTable.GetString(pHero.m_iClass.ToString(),"class_name"));
        string strArmy1 = main.g_StringTable.GetString(pHero.m_iArmyType[0].ToString(),"army_name");
        string strArmy2 = main.g_StringTable.GetString(pHero.m_iArmyType[1].ToString(),"army_name");
        m_pLblArmy.SetCaption(((strArmy1 + " / ") + strArmy2));
        m_pLblLv.SetCaption((main.g_StringTable.GetMessage("heroinfo_0000") + pHero.m_iLevel));
        string strInfo = main.g_StringTable.GetString(pHero.m_iSkill.ToString(),"skill_tip");
        m_pInfo.ClearAll();
        m_pInfo.ParseMsg(strInfo);
        string str;
        str = "{0:N2}";
        // Abilities are stored scaled by 100 and divided as integers, so 1234 shows as "12" and
        // fractions are dropped.
        m_pLblAbility[0].SetCaption((pHero.m_iLeaderShip / 100).ToString());
        m_pLblAbility[1].SetCaption((pHero.m_iTactics / 100).ToString());
        m_pLblAbility[2].SetCaption((pHero.m_iMagic / 100).ToString());
        // The fourth ability is the current troop count in the player view, the original troop
        // count in the dictionary view, and the total troop count otherwise.
        if(m_HeroInfoType == (int)(eHeroInfo.ePlayerInfo)) {
            m_pLblAbility[3].SetCaption(pHero.m_iArmy.ToString());
        }
        else {
            if(m_HeroInfoType == (int)(eHeroInfo.eHeroDictionary)) {
                m_pLblAbility[3].SetCaption(pHero.CalcOriginalTroop().ToString());
            }
            else {
                m_pLblAbility[3].SetCaption(pHero.CalcTotalTroop(false).ToString());
            }
        }
        float fGrowLeaderShip = pHero.m_iGrowUpLeaderShip;
        // Growth values are divided as floats and shown with two decimals, so 150 shows as "1.50",
        // using the current culture's separators.
        m_pLblGrow[0].SetCaption(string.Format(str,(fGrowLeaderShip / 100f)));
        float fGrowTactics = pHero.m_iGrowUpTactics;
        m_pLblGrow[1].SetCaption(string.Format(str,(fGrowTactics / 100f)));
        float fGrowMagic = pHero.m_iGrowUpMagic;
        m_pLblGrow[2].SetCaption(string.Format(str,(fGrowMagic / 100f)));
        m_pLblGrow[3].SetCaption(pHero.m_iGrowUpArmy.ToString());
        m_pPanalHero.SetHero(pHero);
        int iStuntID = pHero.m_iStunt;
        // The literal 1 is the dictionary view. It swaps the stunt panel for the acquisition text.
        if(m_HeroInfoType == 1) {
            m_InfoLayout.ClearAll();
            m_InfoLayout.ParseMsg(main.g_StringTable.GetString(pHero.m_iID.ToString(),"hero_get"));
            m_TypeBase[0].Hide();
            m_TypeBase[1].Show();
        }
        else {
            m_InfoLayout.ClearAll();
            m_TypeBase[1].Hide();
            m_TypeBase[0].Show();
            // A stunt ID of 0 means no stunt, and the panel shows the no-stunt message with an
            // empty bar.
            if(iStuntID == 0) {
                m_pStunt.SetTextColor(cGUIDesktop.g_GUIColor["90701005"]);
                m_pStunt.SetCaption(main.g_StringTable.GetMessage("heroprop0011"));
                m_pStuntInfo.ClearAll();
                m_pStuntExp.SetPercent(0);
                m_pStuntPercent.SetCaption("0.0%");
            }
            else {
                string strStuntName = main.g_StringTable.GetString(iStuntID.ToString(),"hero_sp_name");
                int iStuntRank = main.g_StringTable.GetInt(iStuntID.ToString(),"sp_skill_rank");
                // Only ranks 1 to 3 change the colour, and any other rank keeps the colour from
                // the previous hero.
                switch(iStuntRank) {
                    case 1:
                        m_pStunt.SetTextColor(cGUIDesktop.g_GUIColor["90701001"]);
                        break;
                    case 2:
                        m_pStunt.SetTextColor(cGUIDesktop.g_GUIColor["90701011"]);
                        break;
                    case 3:
                        m_pStunt.SetTextColor(cGUIDesktop.g_GUIColor["90701012"]);
                        break;
                    default:
                        break;
                }
                m_pStunt.SetCaption(((strStuntName + " Lv.") + pHero.m_iStuntLevel));
                float fStuntExp = pHero.m_iStuntExp;
                string strZero = (pHero.m_iStuntLevel < 10)? "0" : string.Empty;
                // Builds the experience-table key from rank and a two-digit level. Rank 2 level 7
                // gives "15902007", and rank 2 level 12 gives "15902012".
                float fDivisor = main.g_StringTable.GetInt(((((("1590" + iStuntRank) + "0") + strZero) + pHero.m_iStuntLevel)),"herp_sp_exp");
                Debug.Log("divisor is " + fDivisor);
                // The bar is capped at full: 30 experience over 120 gives 0.25, and 200 over 120
                // gives 1. A zero divisor yields infinity or NaN, neither of which is below 1, so
                // the bar shows full.
                float fTemp = ((((fStuntExp / fDivisor) < 1)? ((fStuntExp / fDivisor)) : 1));
                m_pStuntExp.SetPercent(fTemp);
                string strNote = main.g_StringTable.GetString(iStuntID.ToString(),"sp_skill_note");
                int iLevel = main.g_StringTable.GetInt(iStuntID.ToString(),"sp_lv_square");
                // A square of -1 from the table marks a missing entry, and fixed fallback text is
                // shown instead of the note.
                if(iLevel == -1) {
                    m_pStuntInfo.ClearAll();
                    m_pStuntInfo.ParseMsg("KOGD is Wrong");
                }
                else {
                    // The shown value is base plus step times level raised to the square,
                    // truncated to an int. Base 10, step 2, level 3 and square 2 give 28, which
                    // replaces "<SP>" in the note.
                    int iSP = ((int)((main.g_StringTable.GetInt(iStuntID.ToString(),"sp_basic_value") + (main.g_StringTable.GetInt(iStuntID.ToString(),"sp_lv_value") * Mathf.Pow(pHero.m_iStuntLevel,iLevel)))));
                    strNote = strNote.Replace("<SP>",iSP.ToString());
                    m_pStuntInfo.ClearAll();
                    m_pStuntInfo.ParseMsg(strNote);
                }
                // At or above the table's maximum stunt level, a max message replaces the
                // percentage.
                if(pHero.m_iStuntLevel >= main.g_StringTable.GetInt("StuntMaxLevel","value")) {
                    m_pStuntPercent.SetCaption(main.g_StringTable.GetMessage("heroprop0013"));
                }
                else {
                    // The capped ratio is truncated, so 0.256 shows as "25%".
                    int iExp = ((int)((fTemp * 100)));
                    m_pStuntPercent.SetCaption((iExp + "%"));
                }
            }
        }
    }
    public virtual void OnClose(cGUIBase obj) {
        Hide();
    }
    public override void OnShow() {
    }
    public override void OnHide() {
        // Resets to the common view so a later SetHero(cHero) call without a type does not inherit
        // the dictionary or player view.
        m_HeroInfoType = (int)(eHeroInfo.eCommon);
    }
}
