using System.Linq;
using UnityEngine;
using Xunit;

// Hero jobs: each starts in the city as a player would and goes through the game's own forms.
// Heroes at login (server.txt [enter]): 10101001 英雄甲 level 65 (main hero), 10101002 英雄乙 level 20.
public class HeroTests
{
	static cGUIBase Ctl(cFormCommonTab tab, string id, int tag = -1)
	{
		foreach (object o in tab.m_ChildList)
			if (GameSession.Find((cGUIBase)o, id, tag) is cGUIBase c) return c;
		return null;
	}

	// Taps a hero in a hero list where the screen shows it: the first drawn text that is its name.
	static void TapHero(GameSession s, string name)
	{
		FrameLoop.DrawnItem d = FrameLoop.LastFrame.First(i => i.Text == name);
		s.Tap(d.Rect.center.x, d.Rect.center.y);
	}

	static T OpenTab<T>(GameSession s, eFormCommonTab slot) where T : cFormCommonTab
	{
		s.Tap(s.Form<cFormMainBottom>().m_BaseBtnArray[1]);
		Assert.True(s.WaitFor(() => s.Common().IsCurrentTab(eFormCommonTab.eTabHero)));
		if (slot != eFormCommonTab.eTabHero) {
			int i = s.Common().m_Tab.m_TabIndexList.Cast<eFormCommonTab>().ToList().IndexOf(slot);
			Assert.True(i >= 0);
			cGUITabControl t = s.Common().m_Tab;   // the strip's i-th tab, on screen
			s.Tap(s.Common().m_Rect.x + t.m_Rect.x + t.m_TabRect.x + t.m_TabRect.width * (i + 0.5f), s.Common().m_Rect.y + t.m_Rect.y + t.m_TabRect.y + t.m_TabRect.height / 2);
			Assert.True(s.WaitFor(() => s.Common().IsCurrentTab(slot)));
		}
		s.Step(5);
		return (T)s.Common().GetTab(slot);
	}

	const int HeroHall = 2, Altar = 3, Merchant = 13;

	// The bottom bar's hero button opens the roster; choose a hero, make it the main hero, see its details.
	[Fact]
	public void RosterShowsHeroesAndSetsMainHero()
	{
		GameSession s = GameSession.InCity();
		cFormCommonTabHero tab = OpenTab<cFormCommonTabHero>(s, eFormCommonTab.eTabHero);
		Assert.Contains("英雄甲", s.ScreenText());
		TapHero(s, "英雄乙");
		Assert.Equal("英雄乙", tab.m_pHeroName.GetCaption());
		Assert.Equal("90", tab.m_LblAbility[2].GetCaption());   // hero_attr_int 9000 shown /100
		Assert.Contains("設為主將", s.ScreenText());   // shown for a hero that is not the main one
		s.Tap(tab.m_BtnMain);
		Assert.True(s.WaitSent("hero 8 10101002"));
		Assert.True(s.WaitFor(() => main.g_PlayerProp.m_iMainHeroID == 10101002));
		TapHero(s, "英雄甲");
		TapHero(s, "英雄乙");                             // the button follows the chosen hero
		Assert.DoesNotContain("設為主將", s.ScreenText());   // hidden for the main hero
		s.Tap(tab.m_BtnInfo);
		cFormHeroInfo info = s.Form<cFormHeroInfo>();
		Assert.True(s.WaitFor(() => info.IsVisible()));
		Assert.Equal("謀士", info.m_pLblClass.GetCaption());
		Assert.Contains("弓兵 / 騎兵", s.ScreenText());
		s.Reply("CT_HeroSetMain l:10101001");
	}

	// A hero's details show its special skill from HeroStunt.txt and the skill's experience from
	// HeroStuntExp.txt: 鐵壁 (the table's last row) at level 2 gives 8 + 2 x 2 = 12 %, and 20 of level 2's 600
	// experience is 3 %.
	[Fact]
	public void HeroDetailsShowTheSpecialSkill()
	{
		GameSession s = GameSession.InCity();
		s.Reply("CT_HeroData l:10101002 {111 10501002 112 20 113 2}");
		cFormCommonTabHero tab = OpenTab<cFormCommonTabHero>(s, eFormCommonTab.eTabHero);
		TapHero(s, "英雄乙");
		s.Tap(tab.m_BtnInfo);
		cFormHeroInfo info = s.Form<cFormHeroInfo>();
		Assert.True(s.WaitFor(() => info.IsVisible()));
		Assert.Equal("鐵壁 Lv.2", info.m_pStunt.GetCaption());
		Assert.Contains("防禦提升12%", s.ScreenText());
		Assert.Equal("3%", info.m_pStuntPercent.GetCaption());
	}

	[Fact]
	public void DismissAsksFirstThenRemovesTheHero()
	{
		GameSession s = GameSession.InCity();
		s.Reply("CT_HeroData l:10101003 {101 5 104 100 105 [10301001 10301002] 114 0}");
		Assert.True(s.WaitFor(() => main.g_PlayerProp.GetHero(10101003) != null));
		cFormCommonTabHero tab = OpenTab<cFormCommonTabHero>(s, eFormCommonTab.eTabHero);
		TapHero(s, "英雄丙");
		s.Tap(tab.m_BtnDismiss);
		Assert.True(s.WaitFor(() => s.ScreenText().Contains("確定要解僱此武將嗎？")));
		s.Confirm(0);
		Assert.True(s.WaitSent("hero 2 10101003"));
		Assert.True(s.WaitFor(() => main.g_PlayerProp.GetHero(10101003) == null));
		Assert.Equal(main.g_PlayerProp.m_Hero.Count, tab.m_PanHeroList.m_BtnHeroArray.length);
		Assert.DoesNotContain("英雄丙", s.ScreenText());
	}

	// Rebirth opens at level 60 plus 5 a rebirth: the level-20 hero can't, the level-65 one can.
	[Fact]
	public void RebirthNeedsLevelSixty()
	{
		GameSession s = GameSession.InCity();
		cFormCommonTabHero tab = OpenTab<cFormCommonTabHero>(s, eFormCommonTab.eTabHero);
		TapHero(s, "英雄乙");
		Assert.False(tab.m_BtnReborn.m_bEnabled);
		Assert.Equal("轉生需要等級 60", tab.m_pLblTurnNeed.GetCaption());
		TapHero(s, "英雄甲");
		Assert.True(tab.m_BtnReborn.m_bEnabled);
	}

	// The recruit tab asks for the idle heroes, shows one, and hires it.
	[Fact]
	public void RecruitHiresAnIdleHero()
	{
		GameSession s = GameSession.InCity();
		cFormCommonTabHeroRecruit tab = OpenTab<cFormCommonTabHeroRecruit>(s, eFormCommonTab.eTabHeroRecruit);
		Assert.True(s.WaitFor(() => s.ScreenText().Contains("英雄丙")));
		TapHero(s, "英雄丙");
		Assert.True(s.WaitSent("hero 7 10101003"));
		Assert.True(s.WaitFor(() => tab.m_pHeroPrice.GetCaption() == "500"));
		Assert.Equal("英雄丙", tab.m_pHeroName.GetCaption());
		s.Tap(tab.m_BtnMain);
		Assert.True(s.WaitSent("hero 1 10101003"));
		Assert.True(s.WaitFor(() => main.g_PlayerProp.GetHero(10101003) != null && main.g_PlayerProp.GetIdleHero(10101003) == null));
		Assert.True(s.WaitFor(() => !s.ScreenText().Contains("英雄丙")));   // gone from the idle list
	}

	// A hero dearer than the crystal in store: the code offers the levy instead of sending.
	[Fact]
	public void RecruitWithoutEnoughCrystalOffersTheLevy()
	{
		GameSession s = GameSession.InCity();
		cFormCommonTabHeroRecruit tab = OpenTab<cFormCommonTabHeroRecruit>(s, eFormCommonTab.eTabHeroRecruit);
		Assert.True(s.WaitFor(() => s.ScreenText().Contains("英雄丁")));
		TapHero(s, "英雄丁");
		Assert.True(s.WaitFor(() => tab.m_pHeroPrice.GetCaption() == "9000"));
		s.Tap(tab.m_BtnMain);
		Assert.True(s.WaitFor(() => s.ScreenText().Contains("水晶不足，是否前往徵收？")));
		Assert.DoesNotContain("hero 1 10101004", s.Sent);
	}

	// The troop tab shows the hero's two troop types; a reroll shows two new ones and replacing takes them.
	[Fact]
	public void TroopTypesRerollAndReplace()
	{
		GameSession s = GameSession.InCity();
		cFormCommonTabHeroArmy tab = OpenTab<cFormCommonTabHeroArmy>(s, eFormCommonTab.eTabHeroArmy);
		TapHero(s, "英雄甲");
		Assert.Equal("槍兵", tab.m_LblArmyTitle[0].GetCaption());
		Assert.Equal("B(1.50)", tab.m_LblAbility[0].GetCaption());   // army_la 150: rank B at 150 and above
		s.Tap(tab.m_BtnRefresh);
		cFormArmyRefresh form = s.Form<cFormArmyRefresh>();
		Assert.True(s.WaitFor(() => form.IsVisible()));
		s.Tap(form.m_BtnReplace);   // nothing rerolled yet: the code's own message
		Assert.True(s.WaitFor(() => s.ScreenText().Contains("請先重置兵種。")));
		s.Tap(form.m_BtnRefresh);
		Assert.True(s.WaitSent("hero 10 10101001"));
		// The new types spin (cRandomSystem, buttons locked) and stop on the server's ones.
		Assert.True(s.WaitFor(() => form.m_LblArmyTitle[2].GetCaption() == "重槍兵" && form.m_LblArmyTitle[3].GetCaption() == "獵弓兵"));
		s.Step(5);
		s.Tap(form.m_BtnReplace);
		Assert.True(s.WaitFor(() => s.ScreenText().Contains("確定要替換為重槍兵與獵弓兵嗎？")));
		s.Confirm(0);
		Assert.True(s.WaitSent("hero 11 10101001"));
		Assert.True(s.WaitFor(() => tab.m_LblArmyTitle[0].GetCaption() == "重槍兵"));
	}

	// A tap on a troop slot selects that troop; 設為預設 makes it the hero's default, as the reply says.
	[Fact]
	public void TroopSlotTappedBecomesTheDefault()
	{
		GameSession s = GameSession.InCity();
		cFormCommonTabHeroArmy tab = OpenTab<cFormCommonTabHeroArmy>(s, eFormCommonTab.eTabHeroArmy);
		TapHero(s, "英雄乙");
		for (int slot = 1; slot >= 0; slot--) {   // the second troop, then back to the first
			s.Tap(tab.m_PanArmy[slot]);
			Assert.Equal(tab.m_LblArmyTitle[slot].GetCaption(), tab.m_LblUnitTitle.GetCaption());
			s.Tap(tab.m_BtnDefault);
			Assert.True(s.WaitSent("hero 12 10101002 " + slot));
			Assert.True(s.WaitFor(() => main.g_PlayerProp.GetHero(10101002).iDefaultArmy == slot && !tab.m_BtnDefault.IsVisible()));
		}
	}

	// The hero hall's first button opens training; a hero above the lord's level can't train,
	// a lower one trains for an hour and the training can be ended early.
	[Fact]
	public void TrainingStartsAndEnds()
	{
		GameSession s = GameSession.InCity();
		s.BuildingButton(HeroHall, 1);
		Assert.True(s.WaitFor(() => s.Common().IsCurrentTab(eFormCommonTab.eTabHeroTrain)));
		cFormCommonTabHeroTrainNew tab = (cFormCommonTabHeroTrainNew)s.Common().GetTab(eFormCommonTab.eTabHeroTrain);
		s.Step(5);
		TapHero(s, "英雄甲");   // level 65, the lord is level 30
		s.Tap(tab.m_BtnTrain);
		Assert.True(s.WaitFor(() => s.ScreenText().Contains("武將等級不能超過主公等級。")));
		Assert.DoesNotContain(s.Sent, c => c.StartsWith("hero 3 "));
		TapHero(s, "英雄乙");
		s.Tap(tab.m_BtnTrain);
		Assert.True(s.WaitSent("hero 3 10101002 1 1"));
		Assert.True(s.WaitFor(() => tab.m_BtnEnd.IsVisible() && tab.m_LblTrainCD.GetCaption().StartsWith("59:")));
		s.Tap(tab.m_BtnEnd);
		Assert.True(s.WaitFor(() => s.ScreenText().Contains("確定要提前結束訓練嗎？")));
		s.Confirm(0);
		Assert.True(s.WaitSent("hero 14 10101002"));
		Assert.True(s.WaitFor(() => tab.m_LblTrainCD.GetCaption() == "未訓練" && tab.m_BtnTrain.IsVisible()));
	}

	// Rebirth from the roster: the form shows the gain, and the hero comes back reborn at level 1.
	[Fact]
	public void RebirthShowsTheGainAndResetsTheLevel()
	{
		GameSession s = GameSession.InCity();
		cFormCommonTabHero tab = OpenTab<cFormCommonTabHero>(s, eFormCommonTab.eTabHero);
		TapHero(s, "英雄甲");
		s.Tap(tab.m_BtnReborn);
		cFormRebornInfo form = s.Form<cFormRebornInfo>();
		Assert.True(s.WaitFor(() => form.IsVisible()));
		Assert.Equal("80", form.m_RebornInfoOrigin[0].GetCaption());   // leadership 8000 + 200 a rebirth
		Assert.Equal("82", form.m_RebornInfoAfter[0].GetCaption());
		s.Tap(form.m_Btn);
		Assert.True(s.WaitSent("hero 5 10101001"));
		Assert.True(s.WaitFor(() => main.g_PlayerProp.GetHero(10101001).m_iReBirth == 1 && s.ScreenText().Contains("轉生次數 1")));
		s.Reply("CT_HeroData l:10101001 {101 65 102 0}");
		Assert.True(s.WaitFor(() => main.g_PlayerProp.GetHero(10101001).m_iLevel == 65));
	}

	// The hero hall's second button opens the wheel; a paid spin asks first, turns to the server's
	// prize and then claims it.
	[Fact]
	public void LotterySpinsToThePrize()
	{
		GameSession s = GameSession.InCity();
		s.BuildingButton(HeroHall, 2);
		cFormLottery form = s.Form<cFormLottery>();
		Assert.True(s.WaitFor(() => form.IsVisible() && form.m_DataList.Count == 10));
		Assert.Equal("10", form.m_LblSpend.GetCaption());   // LotteryValue1 + LotteryValue2 * 0 refreshes
		Assert.Equal(main.g_PlayerProp.iResGold + "/20", form.m_LblText[2].GetCaption());   // gold / LotteryOpValue1
		s.Tap(form.m_BtnStart);
		cFormAskSpend ask = s.Form<cFormAskSpend>();
		Assert.True(s.WaitFor(() => ask.IsVisible() && s.ScreenText().Contains("轉動一次需要20金幣，確定嗎？")));
		s.Tap(GameSession.Find(ask, "Button", 0));
		Assert.True(s.WaitSent("lottery 7"));
		Assert.True(s.WaitFor(() => form.m_iStage == 1));
		Assert.True(s.WaitSent("lottery 6", 600));   // the wheel stops, then the prize is claimed
		Assert.Equal(3, form.m_iLastIndex);
		Assert.False(form.m_bPlaying);
		s.Tap(form.m_PnlIcon[1]);                           // an item prize (VirtualItem.txt), 100 a level of the lord
		Assert.Contains("水晶*" + 100 * main.g_PlayerProp.iLevel, s.ScreenText());
	}

	// A refresh dearer than the gold in store: after the price question, the code's own shop prompt, nothing sent.
	// (Named to run after the spin: a reopened wheel keeps the gold it showed first.)
	[Fact]
	public void LotteryWithoutGoldRefusesTheRefresh()
	{
		GameSession s = GameSession.InCity();
		int gold = main.g_PlayerProp.iResGold;
		s.Reply("CT_PropLong w:13 l:5");
		try {
			s.BuildingButton(HeroHall, 2);
			cFormLottery form = s.Form<cFormLottery>();
			Assert.True(s.WaitFor(() => form.IsVisible() && form.m_DataList.Count == 10));
			s.Tap(form.m_BtnFresh);
			cFormAskSpend ask = s.Form<cFormAskSpend>();
			Assert.True(s.WaitFor(() => ask.IsVisible() && s.ScreenText().Contains("刷新獎勵需要10金幣，確定嗎？")));
			s.Tap(GameSession.Find(ask, "Button", 0));
			Assert.True(s.WaitFor(() => s.Form<cFormMultiUse>().IsVisible() && s.ScreenText().Contains("金幣不足，是否前往儲值？")));
			Assert.DoesNotContain("lottery 5", s.Sent);
		} finally {
			s.Reply("CT_PropLong w:13 l:" + gold);
		}
	}

	/// <summary>The altar's third button: the war spirit tab, filled from "pet 1".</summary>
	static cFormCommonTabWarSpirit OpenWarSpirit(GameSession s)
	{
		s.BuildingButton(Altar, 3);
		Assert.True(s.WaitFor(() => s.Common().IsCurrentTab(eFormCommonTab.eTabWarSpirit)));
		cFormCommonTabWarSpirit tab = (cFormCommonTabWarSpirit)s.Common().GetTab(eFormCommonTab.eTabWarSpirit);
		Assert.True(s.WaitFor(() => s.ScreenText().Contains("火靈")));
		return tab;
	}

	// The altar's third button opens the war spirit; food costs more magic than there is, so that
	// training is off; the gold training asks first and levels the spirit.
	[Fact]
	public void WarSpiritTrainsWithGold()
	{
		GameSession s = GameSession.InCity();
		cFormCommonTabWarSpirit tab = OpenWarSpirit(s);
		Assert.Contains("1轉2級", s.ScreenText());
		Assert.True(s.WaitFor(() => s.ScreenText().Contains("51430")));   // (4999 + 12 * 12) * 10 magic, and there are 1000
		Assert.False(((cGUIBase)Ctl(tab, "BtnTrain")).m_bEnabled);
		s.Tap(Ctl(tab, "Select"));
		cFormSpiritSelect sel = s.Form<cFormSpiritSelect>();
		Assert.True(s.WaitFor(() => sel.IsVisible()));
		s.Tap(GameSession.Find(sel, "Button", 2));
		Assert.True(((cGUIBase)Ctl(tab, "BtnTrain")).m_bEnabled);
		s.Tap(Ctl(tab, "BtnTrain"));
		cFormAskSpend ask = s.Form<cFormAskSpend>();
		Assert.True(s.WaitFor(() => ask.IsVisible() && s.ScreenText().Contains("培養需要10金幣，確定嗎？")));
		s.Tap(GameSession.Find(ask, "Button", 0));
		Assert.True(s.WaitSent("pet 4"));
		Assert.True(s.WaitFor(() => s.ScreenText().Contains("1轉3級")));
	}

	// The war spirit's change button lists the three spirits of ClientValue 20001002; only the two held
	// (CT_Pet 1) offer the change, the slots past the list show nothing to tap, and a change asks first.
	[Fact]
	public void WarSpiritListOffersTheHeldSpirits()
	{
		GameSession s = GameSession.InCity();
		cFormCommonTabWarSpirit tab = OpenWarSpirit(s);
		s.Tap(Ctl(tab, "Turn"));
		cFormWarSpiritList list = s.Form<cFormWarSpiritList>();
		Assert.True(s.WaitFor(() => list.IsVisible() && s.ScreenText().Contains("風靈")));
		Assert.Equal(2, list.m_Btn.Count(b => b.IsVisible() && b.m_Parent.IsVisible()));   // 火靈 and 水靈
		s.Tap(list.m_Btn[5]);                              // an empty slot
		Assert.False(s.Form<cFormMultiUse>().IsVisible());
		s.Tap(list.m_Btn[1]);
		Assert.True(s.WaitFor(() => s.Form<cFormMultiUse>().IsVisible() && s.ScreenText().Contains("水靈")));
		s.Confirm(0);
		Assert.True(s.WaitSent("pet 2 16001002"));
		// The server's answer put 水靈 in use; 火靈 again for the later tests.
		s.Reply("CT_Pet b:3 [16001001]");
	}

	// Training dearer than the gold in store: after the price question, the code's own shop prompt, nothing sent.
	// (Named to run after the gold training: the tab keeps the training chosen here.)
	[Fact]
	public void WarSpiritWithoutGoldCannotTrain()
	{
		GameSession s = GameSession.InCity();
		int gold = main.g_PlayerProp.iResGold;
		s.Reply("CT_PropLong w:13 l:5");
		try {
			cFormCommonTabWarSpirit tab = OpenWarSpirit(s);
			s.Tap(Ctl(tab, "Select"));
			cFormSpiritSelect sel = s.Form<cFormSpiritSelect>();
			Assert.True(s.WaitFor(() => sel.IsVisible()));
			s.Tap(GameSession.Find(sel, "Button", 2));
			s.Tap(Ctl(tab, "BtnTrain"));
			cFormAskSpend ask = s.Form<cFormAskSpend>();
			Assert.True(s.WaitFor(() => ask.IsVisible()));
			s.Tap(GameSession.Find(ask, "Button", 0));
			Assert.True(s.WaitFor(() => s.Form<cFormMultiUse>().IsVisible() && s.ScreenText().Contains("金幣不足，是否前往儲值？")));
			Assert.DoesNotContain("pet 4", s.Sent);
		} finally {
			s.Reply("CT_PropLong w:13 l:" + gold);
		}
	}

	// The top bar's draw button; the free draw goes straight out and reveals the card, a paid one asks first.
	[Fact]
	public void CardDrawRevealsTheHero()
	{
		GameSession s = GameSession.InCity();
		s.Tap(GameSession.Find(s.Form<cFormMainTop>(), "BtnDrawCard"));
		cFormDrawCard form = s.Form<cFormDrawCard>();
		Assert.True(s.WaitSent("draw_card 1"));
		Assert.True(s.WaitFor(() => form.IsVisible() && form.m_labelprogress.GetCaption() == "30/100"));
		Assert.Equal("1", form.m_labelTimes[0].GetCaption());
		s.Step(35);   // the buttons wait a second after opening
		s.Tap(form.m_btnDraw[0]);   // a free draw is left: no question
		Assert.True(s.WaitSent("draw_card 2 1"));
		cFormHeroCardDraw reveal = s.Form<cFormHeroCardDraw>();
		Assert.True(s.WaitFor(() => reveal.IsVisible() && reveal.m_iHeroID == 10101005 && s.ScreenText().Contains("英雄戊")));
		Assert.NotNull(main.g_PlayerProp.GetIdleHero(10101005));
		reveal.Hide();
		s.Step(35);
		s.Tap(form.m_btnDraw[1]);
		Assert.True(s.WaitFor(() => s.ScreenText().Contains("抽卡需要100金幣，確定嗎？")));
		Assert.DoesNotContain("draw_card 2 2", s.Sent);
	}

	// The merchant's buttons show from lord level 40; the expedition sends a hero, a trip dearer than
	// the crystal in store offers the levy instead.
	[Fact]
	public void ExpeditionSendsAHero()
	{
		GameSession s = GameSession.InCity();
		s.CastleLevel(40);
		Assert.True(s.WaitFor(() => main.g_PlayerProp.iLevel == 40));
		try {
			s.BuildingButton(Merchant, 1);
			Assert.True(s.WaitFor(() => s.Common().IsCurrentTab(eFormCommonTab.eTabExpedition)));
			cFormCommonTabExpedition tab = (cFormCommonTabExpedition)s.Common().GetTab(eFormCommonTab.eTabExpedition);
			s.Step(5);
			TapHero(s, "英雄乙");
			Assert.True(s.WaitFor(() => s.ScreenText().Contains("可派遣： 3/3")));
			s.Tap(tab.m_TypeBase[2] as cGUIBase);   // 5000 crystal, more than the 3000 or so in store
			Assert.Equal("蠻荒探險", tab.m_ExpeditionTitle.GetCaption());
			s.Tap(tab.m_Btn0[1]);
			Assert.True(s.WaitFor(() => s.ScreenText().Contains("水晶不足，是否前往徵收？")));
			Assert.DoesNotContain(s.Sent, c => c.StartsWith("hero 20"));
			s.Tap(s.Form<cFormMultiUse>().button[1]);
			s.Tap(tab.m_TypeBase[0] as cGUIBase);
			s.Tap(tab.m_Btn0[1]);
			Assert.True(s.WaitSent("hero 20 10101002 1"));
			Assert.True(s.WaitFor(() => main.g_PlayerProp.GetHero(10101002).m_iExpeditionRemainTime > 0 && s.ScreenText().Contains("近郊巡邏")));
			s.Tap(tab.m_StuntLock);   // lock the hero's skill
			Assert.True(s.WaitSent("hero 26 10101002 1"));
			Assert.True(s.WaitFor(() => main.g_PlayerProp.GetHero(10101002).m_iStuntLock));
			s.Reply("CT_HeroData l:10101002 {114 0 115 0 116 0}");
		} finally {
			s.CastleLevel(30);
		}
	}

	// The merchant's second button; pick the hero to raise and the one giving its skill (a hero without
	// one can't be picked: the code's own caption), then intensify.
	[Fact]
	public void SpecialSkillIntensify()
	{
		GameSession s = GameSession.InCity();
		s.Reply("CT_HeroData l:10101001 {111 10501001 112 50 113 1}");
		s.Reply("CT_HeroData l:10101002 {111 10501002 112 20 113 2}");
		s.Reply("CT_HeroData l:10101005 {101 5 104 100 105 [10301001 10301002] 106 0 111 0 112 0 113 0 114 0}");
		s.CastleLevel(40);
		Assert.True(s.WaitFor(() => main.g_PlayerProp.iLevel == 40 && main.g_PlayerProp.GetHero(10101005) != null));
		try {
			s.BuildingButton(Merchant, 2);
			Assert.True(s.WaitFor(() => s.Common().IsCurrentTab(eFormCommonTab.eTabIntensify)));
			cFormCommonTabIntensify tab = (cFormCommonTabIntensify)s.Common().GetTab(eFormCommonTab.eTabIntensify);
			cFormStuntOperation pick = s.Form<cFormStuntOperation>();
			s.Tap(tab.m_IntensifyHeroCard[0]);
			Assert.True(s.WaitFor(() => pick.IsVisible()));
			TapHero(s, "英雄戊");
			Assert.Equal("無特技", pick.m_BtnSubmit.GetCaption());
			Assert.False(pick.m_BtnSubmit.m_bEnabled);
			TapHero(s, "英雄甲");
			s.Tap(pick.m_BtnSubmit);
			s.Tap(tab.m_IntensifyHeroCard[1]);
			Assert.True(s.WaitFor(() => pick.IsVisible()));
			TapHero(s, "英雄乙");
			s.Tap(pick.m_BtnSubmit);
			Assert.True(s.WaitFor(() => tab.m_Btn.m_bEnabled));
			s.Tap(tab.m_Btn);
			Assert.True(s.WaitFor(() => s.ScreenText().Contains("英雄乙的")));
			s.Confirm(0);
			Assert.True(s.WaitSent("hero 22 10101002 10101001 1"));
			Assert.True(s.WaitFor(() => tab.m_iFlagSuccess == 1 && main.g_PlayerProp.GetHero(10101001).m_iStuntLevel == 2));
			Assert.True(s.WaitFor(() => s.ScreenText().Contains("特技強化成功！")));
		} finally {
			s.CastleLevel(30);
		}
	}

	// The formation tab shows the formations researched (technology), their grid with the heroes
	// placed (CT_FormInit); the one in use can't be chosen again, another one can.
	[Fact]
	public void FormationChoosesTheOneInUse()
	{
		GameSession s = GameSession.InCity();
		s.Reply("CT_TechProp w:1 w:1");
		s.Reply("CT_TechProp w:2 w:1");
		Assert.True(s.WaitFor(() => main.g_PlayerProp.GetTech(10801002) != null && main.g_PlayerProp.GetTech(10801002).m_TechnologyLV == 1));
		cFormCommonTabNewFormation tab = OpenTab<cFormCommonTabNewFormation>(s, eFormCommonTab.eTabNewFormation);
		Assert.Equal("鋒矢陣", tab.m_FormationLabel.GetCaption());
		Assert.Equal(10101001, main.g_PlayerProp.m_Formation[0].m_iCondition[1]);
		Assert.Contains("英雄甲", s.ScreenText());
		Assert.False(tab.m_Btn[0].m_bEnabled);   // already in use
		s.Tap(tab.m_FormationIcon[1]);
		Assert.Equal("方圓陣", tab.m_FormationLabel.GetCaption());
		Assert.True(tab.m_Btn[0].m_bEnabled);
		s.Tap(tab.m_Btn[0]);
		Assert.True(s.WaitSent("form 3 2"));
		Assert.True(s.WaitFor(() => main.g_PlayerProp.m_iCurrentFormation == 1 && !tab.m_Btn[0].m_bEnabled));
		s.Reply("CT_FormProp b:0 b:1 l:0");
		s.Reply("CT_TechProp w:1 w:0");
		s.Reply("CT_TechProp w:2 w:0");
	}

	// A long press on a hero in the list, dragged onto an empty grid slot, puts the hero there.
	[Fact]
	public void FormationDragPutsAHeroIntoTheGrid()
	{
		GameSession s = GameSession.InCity();
		s.Reply("CT_FormProp b:0 b:1 l:0");
		cFormCommonTabNewFormation tab = OpenTab<cFormCommonTabNewFormation>(s, eFormCommonTab.eTabNewFormation);
		Assert.Equal(0, main.g_PlayerProp.m_Formation[0].m_iCondition[0]);
		FrameLoop.DrawnItem hero = FrameLoop.LastFrame.First(i => i.Text == "英雄乙");   // in the list
		Vector2 slot = GameSession.OnScreen(tab.m_HeroPanel[0]);
		try {
			FrameLoop.Drag(hero.Rect.center.x, hero.Rect.center.y, slot.x, slot.y, 10, 8);
			Assert.True(s.WaitSent("form 1 1 1 10101002"));
			Assert.True(s.WaitFor(() => main.g_PlayerProp.m_Formation[0].m_iCondition[0] == 10101002));
		} finally {
			s.Reply("CT_FormProp b:1 b:1 l:0");
			main.g_CityManager.GetCamOrbit().GetComponent<Script_CameraOrbit>().ResetCamera();   // the drag panned the city too
		}
	}

	// A hero dragged off its grid slot onto the list empties that slot; the next slot keeps its hero.
	[Fact]
	public void FormationDragOffEmptiesOnlyItsSlot()
	{
		GameSession s = GameSession.InCity();
		s.Reply("CT_FormProp b:1 b:1 l:10101002");
		cFormCommonTabNewFormation tab = OpenTab<cFormCommonTabNewFormation>(s, eFormCommonTab.eTabNewFormation);
		Vector2 slot = GameSession.OnScreen(tab.m_HeroPanel[0]);
		FrameLoop.DrawnItem hero = FrameLoop.LastFrame.First(i => i.Text == "英雄乙");   // in the list
		try {
			FrameLoop.Drag(slot.x, slot.y, hero.Rect.center.x, hero.Rect.center.y, 10, 8);
			Assert.True(s.WaitSent("form 2 1 1 10101002"));
			Assert.True(s.WaitFor(() => main.g_PlayerProp.m_Formation[0].m_iCondition[0] == 0));
			Assert.Equal(10101001, main.g_PlayerProp.m_Formation[0].m_iCondition[1]);
		} finally {
			s.Reply("CT_FormProp b:1 b:1 l:0");
			s.Reply("CT_FormProp b:1 b:2 l:10101001");
			main.g_CityManager.GetCamOrbit().GetComponent<Script_CameraOrbit>().ResetCamera();
		}
	}

	// The illustrations (achievement group): a set whose heroes are all owned can be claimed, one
	// missing a hero can't.
	[Fact]
	public void IllustrationClaimsACompleteSet()
	{
		GameSession s = GameSession.InCity();
		// The campaign's achievement icon opens the achievement group; its strip holds the illustrations.
		s.Tap(s.BottomButton(3));
		cFormRaid01 raid = s.Form<cFormRaid01>();
		Assert.True(s.WaitFor(() => raid.IsVisible()));
		s.Tap(raid.m_panelAchIcon);
		Assert.True(s.WaitFor(() => s.Common().IsCurrentTab(eFormCommonTab.eTabAchievement)));
		s.TapTab(eFormCommonTab.eTabHeroIllustration);
		Assert.True(s.WaitFor(() => s.Common().IsCurrentTab(eFormCommonTab.eTabHeroIllustration)));
		cFormCommonTabHeroIllustration tab = (cFormCommonTabHeroIllustration)s.Common().GetTab(eFormCommonTab.eTabHeroIllustration);
		s.Step(5);
		Assert.Contains("三英", s.ScreenText());
		TapHero(s, "三英");   // 英雄己 is missing
		Assert.Equal("尚未集齊", tab.m_BtnGet.GetCaption());
		Assert.False(tab.m_BtnGet.m_bEnabled);
		TapHero(s, "雙傑");
		Assert.Equal("領取獎勵", tab.m_BtnGet.GetCaption());
		s.Tap(tab.m_BtnGet);
		Assert.True(s.WaitSent("hero 16 14101001"));
		Assert.True(s.WaitFor(() => s.Form<cFormHeroCardGet>().IsVisible() && !tab.m_BtnGet.m_bEnabled && s.ScreenText().Contains("今日已領取")));
		s.Reply("CT_NewMap l:11805001 l:11805001 w:0 w:0");   // the campaign left: back in the city
	}

	// The troop tab's promotion: the form lists the next rank and its conditions, and sends the transfer.
	[Fact]
	public void TroopTypesTransferToTheNextRank()
	{
		GameSession s = GameSession.InCity();
		s.Reply("CT_HeroData l:10101002 {101 20 105 [10301101 10302101] 106 0}");
		Assert.True(s.WaitFor(() => main.g_PlayerProp.GetHero(10101002).m_iArmyType[0] == 10301101));
		cFormCommonTabHeroArmy tab = OpenTab<cFormCommonTabHeroArmy>(s, eFormCommonTab.eTabHeroArmy);
		TapHero(s, "英雄乙");
		s.Tap(tab.m_BtnPromotion);
		cFormArmyTransfer form = s.Form<cFormArmyTransfer>();
		Assert.True(s.WaitFor(() => form.IsVisible()));
		Assert.Equal("民兵", form.m_LastArmyTypeLabel[0].GetCaption());
		Assert.Equal("二階", form.m_NextArmyTypeTitleLevel[0].GetCaption());
		Assert.Equal("武將等級20", form.m_RestrictLabel[0].GetCaption());
		Assert.True(form.m_RestrictCheckBox[0].m_bDown);   // level 20 reached
		s.Tap(form.m_Btn[1]);
		Assert.True(s.WaitFor(() => s.ScreenText().Contains("確定要讓兩個兵種都升一階嗎？")));
		s.Confirm(0);
		Assert.True(s.WaitSent("hero 9 10101002"));
		Assert.True(s.WaitFor(() => tab.m_LblArmyTitle[1].GetCaption() == "長弓兵"));
	}

	/// <summary>The merchant's third button: the impart tab with 英雄戊 to learn, and the hero picker open for the
	/// one who passes his skill on.</summary>
	static cFormCommonTabImpart OpenImpart(GameSession s)
	{
		s.BuildingButton(Merchant, 3);
		Assert.True(s.WaitFor(() => s.Common().IsCurrentTab(eFormCommonTab.eTabImpart)));
		cFormCommonTabImpart tab = (cFormCommonTabImpart)s.Common().GetTab(eFormCommonTab.eTabImpart);
		cFormStuntOperation pick = s.Form<cFormStuntOperation>();
		s.Tap(tab.m_ImpartHeroCard[0]);
		Assert.True(s.WaitFor(() => pick.IsVisible()));
		TapHero(s, "英雄戊");
		s.Tap(pick.m_BtnSubmit);
		s.Tap(tab.m_ImpartHeroCard[1]);
		Assert.True(s.WaitFor(() => pick.IsVisible()));
		return tab;
	}

	// The merchant's third button: a skill passes only between heroes of one class (the code's own caption).
	[Fact]
	public void SpecialSkillImpart()
	{
		GameSession s = GameSession.InCity();
		s.Reply("CT_HeroData l:10101001 {111 10501001 112 50 113 1 114 0}");
		s.Reply("CT_HeroData l:10101002 {111 10501002 112 20 113 2 114 0}");
		s.Reply("CT_HeroData l:10101005 {101 5 104 100 105 [10301001 10301002] 106 0 111 0 112 0 113 0 114 0}");
		s.CastleLevel(40);
		Assert.True(s.WaitFor(() => main.g_PlayerProp.iLevel == 40 && main.g_PlayerProp.GetHero(10101005) != null));
		try {
			cFormCommonTabImpart tab = OpenImpart(s);
			cFormStuntOperation pick = s.Form<cFormStuntOperation>();
			TapHero(s, "英雄乙");
			Assert.Equal("職業不同", pick.m_BtnSubmit.GetCaption());
			Assert.False(pick.m_BtnSubmit.m_bEnabled);
			TapHero(s, "英雄甲");
			s.Tap(pick.m_BtnSubmit);
			Assert.True(s.WaitFor(() => tab.m_Btn.m_bEnabled));
			s.Tap(tab.m_Btn);
			Assert.True(s.WaitFor(() => s.ScreenText().Contains("確定要把英雄甲的")));
			s.Confirm(0);
			Assert.True(s.WaitSent("hero 23 10101001 10101005 1"));
			Assert.True(s.WaitFor(() => main.g_PlayerProp.GetHero(10101005).m_iStunt == 10501001));
			Assert.True(s.WaitFor(() => s.ScreenText().Contains("英雄戊習得新特技！")));
		} finally {
			s.CastleLevel(30);
		}
	}

	// The VIP level's row (HeroVip.txt, 13301000 + level) opens the impart's gold modes: at VIP 2 (sp_learn_gold
	// 3) two beyond the crystal one, each with its caption and price, and the one chosen goes to the server.
	[Fact]
	public void SpecialSkillModesFollowTheVipLevel()
	{
		GameSession s = GameSession.InCity();
		s.Reply("CT_HeroData l:10101001 {111 10501001 112 50 113 1 114 0}");
		s.Reply("CT_HeroData l:10101005 {101 5 104 100 105 [10301001 10301002] 106 0 111 0 112 0 113 0 114 0}");
		s.Reply("CT_PropLong w:33 l:2");
		s.CastleLevel(40);
		Assert.True(s.WaitFor(() => main.g_PlayerProp.iLevel == 40 && main.g_PlayerProp.iVIPLevel == 2));
		try {
			cFormCommonTabImpart tab = OpenImpart(s);
			cFormStuntOperation pick = s.Form<cFormStuntOperation>();
			TapHero(s, "英雄甲");
			s.Tap(pick.m_BtnSubmit);
			Assert.True(s.WaitFor(() => tab.m_Btn.m_bEnabled));
			Assert.Equal("一般傳承 2000", tab.m_CheckBoxLayout.GetCaption() + " " + tab.m_CrystalSpend.GetCaption());
			s.Tap(tab.m_Direction[1]);
			Assert.Equal("金幣傳承 10", tab.m_CheckBoxLayout.GetCaption() + " " + tab.m_CrystalSpend.GetCaption());
			s.Tap(tab.m_Direction[1]);
			Assert.Equal("高級傳承 20", tab.m_CheckBoxLayout.GetCaption() + " " + tab.m_CrystalSpend.GetCaption());
			Assert.False(tab.m_Direction[1].IsVisible());   // VIP 2's last mode
			s.Tap(tab.m_Btn);
			s.Confirm(0);
			Assert.True(s.WaitSent("hero 23 10101001 10101005 3"));
		} finally {
			s.Reply("CT_PropLong w:33 l:0");
			s.CastleLevel(30);
		}
	}

	// Rules the hero forms rest on: troop ranks by attack/defence thresholds, and a hero's troops
	// (200 + level x class growth, more with tech 10802007).
	[Fact]
	public void TroopRankAndTroopCount()
	{
		GameSession.InCity();
		Assert.Equal("S", cFormCommonTabHeroArmy.GetArmyRankAtk(200));
		Assert.Equal("A", cFormCommonTabHeroArmy.GetArmyRankAtk(199));
		Assert.Equal("E", cFormCommonTabHeroArmy.GetArmyRankAtk(99));
		Assert.Equal("B", cFormCommonTabHeroArmy.GetArmyRankDef(50));
		Assert.Equal("C", cFormCommonTabHeroArmy.GetArmyRankDef(49));
		cHero h = new cHero { m_iID = 10101002, m_iLevel = 10 };
		h.UpdateAbility();   // class 10201002: class_hp_add 10
		int tech = main.g_PlayerProp.GetTech(10802007) is cTechnology t ? System.Math.Max(t.m_TechnologyLV, 0) * 20 : 0;
		Assert.Equal(200 + 10 * 10 + tech, h.CalcTotalTroop(false));
	}

	// The catalogue (the roster's last tab): every hero of a category, owned or not; an icon shows that hero's
	// details at level 1 with its class's troop types.
	[Fact]
	public void CatalogueShowsAHeroNotOwned()
	{
		GameSession s = GameSession.InCity();
		OpenTab<cFormCommonTabHeroDictionary>(s, eFormCommonTab.eTabHeroDictionary);
		Assert.Contains("已收集", s.ScreenText());
		FrameLoop.DrawnItem d = FrameLoop.LastFrame.First(i => i.Text == "英雄丁");   // the name under the icon
		s.Tap(d.Rect.center.x, d.Rect.y - 40);
		cFormHeroInfo info = s.Form<cFormHeroInfo>();
		Assert.True(s.WaitFor(() => info.IsVisible()));
		Assert.Equal("獵弓兵 / 民兵", info.m_pLblArmy.GetCaption());   // 謀士: class_army1 2, class_army2 1
		Assert.Equal("210", info.m_pLblAbility[3].GetCaption());   // 200 + class growth 10
	}
}
