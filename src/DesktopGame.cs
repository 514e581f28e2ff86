/*
 * Registers the game's UI forms with the desktop and runs per-frame desktop work: city animation,
 * periodic unloading of unused assets, and a delayed application quit. OnInit registers forms from
 * ready-made instances, and OnInit2 registers them by type through RegistFormNotNew. Pressing
 * Escape opens a confirmation dialog whose callback, OnMultiUse, sends "quit" to the server and
 * sets m_fQuitTime, which Update checks each frame before calling Application.Quit. ReloadForms
 * rebuilds the primary forms and map UI while Update is switched off through m_bEnabled.
 */
using System;
using UnityEngine;

[Serializable]
public class DesktopGame : cGUIDesktop
{
    public DesktopGame() {}

    /// <summary>
    /// Whole-second Time.time deadline for Application.Quit, set by OnMultiUse. Zero means no quit
    /// is pending, and Update resets it to zero before quitting so the quit call is made once.
    /// </summary>
    private int m_fQuitTime = 0;
    /// <summary>
    /// Whole-second Time.time deadline for the next Resources.UnloadUnusedAssets attempt. Zero
    /// means unscheduled; a scheduled value is at least 180, so it is never mistaken for zero.
    /// </summary>
    private int m_fCleanTime = 0;

    /// <summary>
    /// Registers forms from instances created here. Only cFormLogin is registered with true, true;
    /// every other form passes false, false.
    /// </summary>
    public override void OnInit()
    {
        RegistForm(new cFormLogin(), "cFormLogin", true, true);
        RegistForm(new cFormCreateHero(), "cFormCreateHero", false, false);
        RegistForm(new cFormSelectHero(), "cFormSelectHero", false, false);
        RegistForm(new cFormAccount(), "cFormAccount", false, false);
        RegistForm(new cFormLanguage(), "cFormLanguage", false, false);
        RegistForm(new cFormMultiUse(), "cFormMultiUse", false, false);
        RegistForm(new cFormVIM(), "cFormVIM", false, false);
        RegistForm(new cFormMainTop(), "cFormMainTop", false, false);
        RegistForm(new cFormMainBottom(), "cFormMainBottom", false, false);
        RegistForm(new cFormMainBubble(), "cFormMainBubble", false, false);
        RegistForm(new cFormCityUpgrade(), "cFormCityUpgrade", false, false);
        RegistForm(new cFormCheckDownload(), "cFormCheckDownload", false, false);
        RegistForm(new cFormBackground(), "cFormBackground", false, false);
        RegistForm(new cFormSwitchPage(), "cFormSwitchPage", false, false);
        RegistForm(new cFormNoobScript(), "cFormNoobScript", false, false);
        // The cFormChannel instance is registered under the name "cFormChat2", so lookups by name
        // must use that string, not the class name.
        RegistForm(new cFormChannel(), "cFormChat2", false, false);
        RegistForm(new cFormLoadAPK(), "cFormLoadAPK", false, false);
        RegistForm(new cFormQuestList(), "cFormQuestList", false, false);
        RegistForm(new cFormDailyBoard(), "cFormDailyBoard", false, false);
        RegistForm(new cFormPermanentReward(), "cFormPermanentReward", false, false);
        RegistForm(new cFormGameSettings(), "cFormGameSettings", false, false);
        RegistForm(new cFormMask(), "cFormMask", false, false);
    }

    /// <summary>
    /// Registers forms by Type instead of by instance. Unlike OnInit, this method is not called
    /// from ReloadForms.
    /// </summary>
    public virtual void OnInit2()
    {
        RegistFormNotNew(typeof(cFormAskSpend), "cFormAskSpend", false, false);
        RegistFormNotNew(typeof(cFormSysVIM), "cFormSysVIM", false, false);
        RegistFormNotNew(typeof(cFormLoading), "cFormLoading", false, false);
        RegistFormNotNew(typeof(cFormBattleReward), "cFormBattleReward", false, false);
        RegistFormNotNew(typeof(cFormBattleScene), "cFormBattleScene", false, false);
        RegistFormNotNew(typeof(cFormGuideSelect), "cFormGuideSelect", false, false);
        RegistFormNotNew(typeof(cFormAleBattleReward), "cFormAleBattleReward", false, false);
        RegistFormNotNew(typeof(cFormAleBattleScene), "cFormAleBattleScene", false, false);
        RegistFormNotNew(typeof(cFormDoList), "cFormDoList", false, false);
        RegistFormNotNew(typeof(cFormCommon), "cFormCommon", false, false);
        RegistFormNotNew(typeof(cFormFormationHero), "cFormFormationHero", false, false);
        RegistFormNotNew(typeof(cFormHeroInfo), "cFormHeroInfo", false, false);
        RegistFormNotNew(typeof(cFormArmyInfo), "cFormArmyInfo", false, false);
        RegistFormNotNew(typeof(cFormArmyRefresh), "cFormArmyRefresh", false, false);
        RegistFormNotNew(typeof(cFormCreateAlliance), "cFormCreateAlliance", false, false);
        RegistFormNotNew(typeof(cFormAlliancePost), "cFormAlliancePost", false, false);
        RegistFormNotNew(typeof(cFormAllianceTechResearch), "cFormAllianceTechResearch", false, false);
        RegistFormNotNew(typeof(cFormHeroCardGet), "cFormHeroCardGet", false, false);
        RegistFormNotNew(typeof(cFormHeroCardDraw), "cFormHeroCardDraw", false, false);
        RegistFormNotNew(typeof(cFormChat), "cFormChat", false, false);
        RegistFormNotNew(typeof(cFormChannelSelect), "cFormChannelSelect", false, false);
        RegistFormNotNew(typeof(cFormMainChat), "cFormMainChat", false, false);
        RegistFormNotNew(typeof(cFormLoadAni), "cFormLoadAni", false, false);
        RegistFormNotNew(typeof(cFormRegionAreaInfo), "cFormRegionAreaInfo", false, false);
        RegistFormNotNew(typeof(cFormCollect), "cFormCollect", false, false);
        RegistFormNotNew(typeof(cFormTrade), "cFormTrade", false, false);
        RegistFormNotNew(typeof(cFormChangeEquip), "cFormChangeEquip", false, false);
        RegistFormNotNew(typeof(cFormEquipExchange), "cFormEquipExchange", false, false);
        RegistFormNotNew(typeof(cFormEquipInfo), "cFormEquipInfo", false, false);
        RegistFormNotNew(typeof(cFormAchievementInfo), "cFormAchievementInfo", false, false);
        RegistFormNotNew(typeof(cFormInputMsg), "cFormInputMsg", false, false);
        RegistFormNotNew(typeof(cFormWorldInfo), "cFormWorldInfo", false, false);
        RegistFormNotNew(typeof(cFormDevelop), "cFormDevelop", false, false);
        RegistFormNotNew(typeof(cFormResource), "cFormResource", false, false);
        RegistFormNotNew(typeof(cFormHolidayRaid01), "cFormHolidayRaid01", false, false);
        RegistFormNotNew(typeof(cFormHolidayRaid02), "cFormHolidayRaid02", false, false);
        RegistFormNotNew(typeof(cFormRaid01), "cFormRaid01", false, false);
        RegistFormNotNew(typeof(cFormRaid02), "cFormRaid02", false, false);
        RegistFormNotNew(typeof(cFormRaid03), "cFormRaid03", false, false);
        RegistFormNotNew(typeof(cFormRaidBoss), "cFormRaidBoss", false, false);
        RegistFormNotNew(typeof(cFormRaidPartyList), "cFormRaidPartyList", false, false);
        RegistFormNotNew(typeof(cFormRaidPartySet), "cFormRaidPartySet", false, false);
        RegistFormNotNew(typeof(cFormRaidCreateParty), "cFormRaidCreateParty", false, false);
        RegistFormNotNew(typeof(cFormRaidParty), "cFormRaidParty", false, false);
        RegistFormNotNew(typeof(cFormInputPage), "cFormInputPage", false, false);
        RegistFormNotNew(typeof(cFormSelectKingdom), "cFormSelectKingdom", false, false);
        RegistFormNotNew(typeof(cFormMapLabel), "cFormMapLabel", false, false);
        RegistFormNotNew(typeof(cFormInfo), "cFormInfo", false, false);
        RegistFormNotNew(typeof(cFormSpecialReward), "cFormSpecialReward", false, false);
        RegistFormNotNew(typeof(cFormRewardItemView), "cFormRewardItemView", false, false);
        RegistFormNotNew(typeof(cFormTestfrom), "cFormTestfrom", false, false);
        RegistFormNotNew(typeof(cFormHeroBattleScene), "cFormHeroBattleScene", false, false);
        RegistFormNotNew(typeof(cFormHeroBattleWin), "cFormHeroBattleWin", false, false);
        RegistFormNotNew(typeof(cFormFastRaid), "cFormFastRaid", false, false);
        RegistFormNotNew(typeof(cFormFastCrusade), "cFormFastCrusade", false, false);
        RegistFormNotNew(typeof(cFormWarInfo), "cFormWarInfo", false, false);
        RegistFormNotNew(typeof(cFormWarChallengeInfo), "cFormWarChallengeInfo", false, false);
        RegistFormNotNew(typeof(cFormWarChallenge64), "cFormWarChallenge64", false, false);
        RegistFormNotNew(typeof(cFormWarReport), "cFormWarReport", false, false);
        // The registered name "cFormWarChallenge32" differs from the class name
        // cFormWarChallenge32To8.
        RegistFormNotNew(typeof(cFormWarChallenge32To8), "cFormWarChallenge32", false, false);
        RegistFormNotNew(typeof(cFormWarChallenge4), "cFormWarChallenge4", false, false);
        RegistFormNotNew(typeof(cFormWarChallenge1), "cFormWarChallenge1", false, false);
        RegistFormNotNew(typeof(cFormStore), "cFormStore", false, false);
        RegistFormNotNew(typeof(cFormStoreAndroid), "cFormStoreAndroid", false, false);
        RegistFormNotNew(typeof(cFormStoreRalvilor), "cFormStore", false, false);
        RegistFormNotNew(typeof(cFormVIPExplain), "cFormVIPExplain", false, false);
        RegistFormNotNew(typeof(cFormAccountSetting), "cFormAccountSetting", false, false);
        RegistFormNotNew(typeof(cFormVIP), "cFormVIP", false, false);
        RegistFormNotNew(typeof(cFormInviteAll), "cFormInviteAll", false, false);
        RegistFormNotNew(typeof(cFormMedalObtain), "cFormMedalObtain", false, false);
        RegistFormNotNew(typeof(cFormOnlineReward), "cFormOnlineReward", false, false);
        RegistFormNotNew(typeof(cFormBuyUIMask), "cFormBuyUIMask", false, false);
        RegistFormNotNew(typeof(cFormHuntReward), "cFormHuntReward", false, false);
        RegistFormNotNew(typeof(cFormQuality), "cFormQuality", false, false);
        RegistFormNotNew(typeof(cFormAllReward), "cFormAllReward", false, false);
        RegistFormNotNew(typeof(cFormLoseGuide), "cFormLoseGuide", false, false);
        RegistFormNotNew(typeof(cFormWarList), "cFormWarList", false, false);
        RegistFormNotNew(typeof(cFormResourceWar), "cFormResourceWar", false, false);
        RegistFormNotNew(typeof(cFormResourceWarList), "cFormResourceWarList", false, false);
        RegistFormNotNew(typeof(cFormResourceWarMember), "cFormResourceWarMember", false, false);
        RegistFormNotNew(typeof(cFormWarSpiritList), "cFormWarSpiritList", false, false);
        RegistFormNotNew(typeof(cFormOrdeal), "cFormOrdeal", false, false);
        RegistFormNotNew(typeof(cFormOrdealWarList), "cFormOrdealWarList", false, false);
        RegistFormNotNew(typeof(cFormStuntOperation), "cFormStuntOperation", false, false);
        RegistFormNotNew(typeof(cFormEmporium), "cFormEmporium", false, false);
        RegistFormNotNew(typeof(cFormRebornInfo), "cFormRebornInfo", false, false);
        RegistFormNotNew(typeof(cFormArmyTransfer), "cFormArmyTransfer", false, false);
        RegistFormNotNew(typeof(cFormGiftList), "cFormGiftList", false, false);
        RegistFormNotNew(typeof(cFormMultiCastleInfo), "cFormMultiCastleInfo", false, false);
        RegistFormNotNew(typeof(cFormArena), "cFormArena", false, false);
        RegistFormNotNew(typeof(cForm91Interface), "cForm91Interface", false, false);
        RegistFormNotNew(typeof(cFormMoneyPurchase), "cFormMoneyPurchase", false, false);
        RegistFormNotNew(typeof(cFormLimitTimeActInfo), "cFormLimitTimeActInfo", false, false);
        RegistFormNotNew(typeof(cFormLimitTimeActReward), "cFormLimitTimeActReward", false, false);
        RegistFormNotNew(typeof(cFormBattleTalk), "cFormBattleTalk", false, false);
        RegistFormNotNew(typeof(cFormGuideOrdeal), "cFormGuideOrdeal", false, false);
        RegistFormNotNew(typeof(cFormHeroFunctionList), "cFormHeroFunctionList", false, false);
        RegistFormNotNew(typeof(cFormRankList), "cFormRankList", false, false);
        RegistFormNotNew(typeof(cFormSpiritSelect), "cFormSpiritSelect", false, false);
        RegistFormNotNew(typeof(cformWebView), "cformWebView", false, false);
        RegistFormNotNew(typeof(cFormBtnSet), "cFormBtnSet", false, false);
        RegistFormNotNew(typeof(cFormLottery), "cFormLottery", false, false);
        RegistFormNotNew(typeof(cFormWorldBoss), "cFormWorldBoss", false, false);
        RegistFormNotNew(typeof(cFormBossWarReward), "cFormBossWarReward", false, false);
        RegistFormNotNew(typeof(cFormFailed), "cFormFailed", false, false);
        RegistFormNotNew(typeof(cFormFinish), "cFormFinish", false, false);
        RegistFormNotNew(typeof(cformWebView), "cformWebView", false, false);
        RegistFormNotNew(typeof(cFormWorldBossReward), "cFormWorldBossReward", false, false);
        RegistFormNotNew(typeof(cFormPlayerInfo), "cFormPlayerInfo", false, false);
        RegistFormNotNew(typeof(cFormDrawCard), "cFormDrawCard", false, false);
        RegistFormNotNew(typeof(cFormAllInfo), "cFormAllInfo", false, false);
        RegistFormNotNew(typeof(cFormSelectMailCon), "cFormSelectMailCon", false, false);
    }

	public override void Update() {
		// ReloadForms clears m_bEnabled while it rebuilds, so no frame work runs against a
		// half-built form set.
		if (!m_bEnabled) return;
        base.Update();
        // The city only advances when no form and no GG panel holds focus. Dividing by timeScale
        // turns scaled delta back into real frame time; for example, deltaTime 0.01 at timeScale
        // 0.5 passes 0.02.
        if (cGUIDesktop.g_Focus == null && cGUIDesktop.g_GGpanelFocus == null && main.g_CityManager != null) main.g_CityManager.Framemove(Time.deltaTime / Time.timeScale);
        // Two-phase timer: an unscheduled timer is set 180 s ahead, truncated to whole seconds.
        // For example, Time.time 10.4 gives 190, and the unload is attempted on the first frame at
        // or after 190.
        if (m_fCleanTime == 0) m_fCleanTime = (int)(Time.time + 180);
        else if (Time.time >= m_fCleanTime)
        {
            // Unloading is skipped while the player is battling, but the timer is still reset, so
            // the next attempt comes about 180 s later rather than right after the battle.
            if (main.g_PlayerProp != null && !main.g_PlayerProp.m_bBattling) Resources.UnloadUnusedAssets();
            m_fCleanTime = 0;
        }
        // The deadline was truncated when it was set, so the real delay varies. For example, a
        // request at Time.time 20.9 stores (int)22.4 = 22, and the quit happens about 1.1 s later.
        if (m_fQuitTime > 0 && Time.time >= m_fQuitTime) {
            m_fQuitTime = 0;
            Application.Quit();
        }
    }

    public override void OnHotControl() { }
	
    public override void OnSceneMouseEvent() {
        Event ev = Event.current;
    }
	
	/// <summary>
	/// Handles desktop hotkeys after the base keyboard handling: F1 raises chat, and Escape asks to
	/// quit.
	/// </summary>
	public override void OnSceneKeyboardEvent() {
		base.OnSceneKeyboardEvent();
		
		// GetKey is true on every frame the key is held, not just the first, and nothing happens
		// while an edit field has focus.
		if (Input.GetKey(KeyCode.F1) && null == cGUIDesktop.g_EditFocus) {
			cGUIForm fm = GetForm(typeof(cFormChat));
			if (fm != null) fm.ShowToFront();
			cFormMainBottom fm2 = main.g_DesktopGame.GetForm(typeof(cFormMainBottom)) as cFormMainBottom;
			// After bringing chat forward, the bottom bar is asked to refresh its buttons. The
			// GetForm result is used without a null check.
			fm2.NeedUpdateBtn();
		}
		
        if (Input.GetKeyDown(KeyCode.Escape)) {
	        // Escape does nothing while a cFormNoobScript form is present.
	        if (GetFormNoobScript() != null) return;
            // With __define_91__ set, the quit flow goes to g_Brirovo.CallJavaUIQuit (only when
            // __define_Brirovo__ is also set) instead of the in-game dialog.
            if (main.__define_91__)
            {
                if (main.__define_Brirovo__ && main.g_Brirovo != null) main.g_Brirovo.CallJavaUIQuit();
            }
            else
            {
                cFormMultiUse fm = (cFormMultiUse)GetForm(typeof(cFormMultiUse));
                if (fm != null) {
                    // Fills the shared cFormMultiUse dialog with quit-prompt text from the string
                    // table. It sets OnMultiUse as the button handler before the popup is shown.
                    fm.SetContent(main.g_StringTable.GetMessage("multiuse", 2), main.g_StringTable.GetMessage("login", 11));
                    fm.m_OnSelected = OnMultiUse;
                    fm.Popup();
                    cVIMControl.ConfirmServerMsg();
                }
            }
        } 
    }
	
	/// <summary>
	/// Callback for the quit dialog. Button 0 is the only index that acts; any other button closes
	/// the prompt with no further effect.
	/// </summary>
	public virtual void OnMultiUse(int btn) {
		if (btn == 0) {
			// Tells the server the player is leaving before the local quit is scheduled.
			TcpSocket.MudServerMgr.SInput.SendData("quit");
			if (main.__define_Brirovo__) {
                if (main.g_Brirovo != null) main.g_Brirovo.CallQuit();
                // With __define_Brirovo__ set, the local delayed quit is scheduled only when
                // __define_gbcb__ is off; otherwise quitting is left to CallQuit. Without
                // __define_Brirovo__, the delay is always scheduled.
                if (!main.__define_gbcb__) m_fQuitTime = (int)(Time.time + 1.5f);
			} else m_fQuitTime = (int)(Time.time + 1.5f);
		}
	}
	
    /// <summary>
    /// Rebuilds the UI in order: clear forms, reload string settings, re-register forms, reset city
    /// and 2D map UI, then Start. Only forms from OnInit are re-registered.
    /// </summary>
    public virtual void ReloadForms() {
        m_bEnabled = false;
        CleanAllForms();
        // Strings are reloaded before OnInit so the recreated forms pick up the new text.
        main.g_StringTable.LoadSetting(1);
        OnInit();
        cMapUIInit.DefaultCityUI();
        cMapUIInit.Default2DMapUI();
        Start();
        m_bEnabled = true;
    }
}
