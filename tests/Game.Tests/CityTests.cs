// City jobs: the 3D city, building menus and upgrades, the build queue, levy and mana, the
// market, official ranks and retainers. The buildings come from the server's CT_BuildingShow on entering
// (stubs/GameServer/data/server.txt) and KOGD/GameData CityBuilding, CityRes and CitySlot.
using System.Linq;
using UnityEngine;
using Xunit;
using static GameSession;

public class CityTests
{
	// Slots (position - 1) of CityBuilding.txt's buildings.
	const int CityHall = 0, House = 1, Fountain = 6, Market = 7, Mine = 9, Tower = 15;

	static cGUIButton Btn(cFormCityUpgrade f, int tag) { return (cGUIButton)GameSession.Find(f, "btn", tag); }

	// The server's buildings stand in the city, and a tap where one stands picks it.
	[Fact]
	public void TapOnABuildingOpensItsMenu()
	{
		GameSession s = GameSession.InCity();
		cFormCityUpgrade upg = s.Form<cFormCityUpgrade>();
		Assert.Equal(16, Enumerable.Range(0, 16).Count(i => main.g_CityManager.GetCurrectTerrain().GetDynamicObjectCollider(i) != null));
		Assert.Contains("市場 6", s.ScreenText());

		s.Tap(480, 320);	// open ground between the buildings
		Assert.False(upg.IsVisible());

		s.TapBuilding(Market);
		Assert.True(upg.IsVisible());
		Assert.Equal(Market, upg.GetSelectedSlotIndex());
		Assert.Contains("市場", s.ScreenText());
		Assert.Contains(Msg("cityupd_0001") + " 06", s.ScreenText());
	}

	// Each kind of building opens the menu with its own buttons (those the lord's level 30 allows).
	[Theory]
	[InlineData(CityHall, "城堡", "徵收({0})|每日獎勵|官職|門客")]
	[InlineData(House, "民居", "")]
	[InlineData(2, "英雄殿", "訓練|轉蛋")]
	[InlineData(3, "祭壇", "徵兵|募兵({1})|戰魂")]
	[InlineData(4, "鐵匠鋪", "個人商店|強化|探索")]
	[InlineData(5, "書院", "科技")]
	[InlineData(Fountain, "魔法泉", "汲取魔力")]
	[InlineData(Market, "市場", "交易")]
	[InlineData(8, "金庫", "金庫{3}")]
	[InlineData(Mine, "礦場", "")]
	[InlineData(10, "工坊", "")]
	[InlineData(11, "熔爐", "")]
	[InlineData(12, "煉金房", "{2}")]
	[InlineData(13, "商會", "")]
	[InlineData(14, "魔法陣", "")]
	[InlineData(Tower, "箭塔", "")]
	public void EachBuildingOpensItsOwnMenu(int slot, string name, string buttons)
	{
		GameSession s = GameSession.InCity();
		cFormCityUpgrade upg = s.Form<cFormCityUpgrade>();
		s.TapBuilding(slot);
		Assert.True(upg.IsVisible());
		Assert.Equal(name, ((cGUILabel)GameSession.Find(upg, "title")).GetCaption());
		Assert.Equal(Msg("cityupd_0002"), Btn(upg, 0).GetCaption());
		string shown = string.Join("|", Enumerable.Range(1, 4).Select(i => Btn(upg, i)).Where(b => b.IsVisible()).Select(b => b.GetCaption()));
		// Levy and enlist buttons show how many are left (cooldowns 10 and 19); gathering and hunting
		// open at the levels ClientValue gives.
		int lv = main.g_PlayerProp.iLevel;
		Assert.Equal(string.Format(buttons, main.g_PlayerProp.GetCD(10).iCount, main.g_PlayerProp.GetCD(19).iCount,
			lv >= main.g_StringTable.GetInt("CollectMaterialLv", "value") ? "採集" : "",
			lv >= main.g_StringTable.GetInt("TreasureLv", "value") ? "|狩獵" : ""), shown);
	}

	// An upgrade sends the building's GUID; the server's answer raises it, takes the crystals and
	// fills a build queue.
	[Fact]
	public void UpgradeSendsLevelupAndTheAnswerShows()
	{
		GameSession s = GameSession.InCity();
		cFormCityUpgrade upg = s.Form<cFormCityUpgrade>();
		s.TapBuilding(House);
		cCityObjData house = new cCityObjData();
		main.g_CityManager.GetBuildingData(House, house);
		Assert.Contains(cCityKOGD.QueryUpgradeCostCrystal(house.iBuildingID, house.iLevel).ToString(), s.ScreenText());
		s.Tap(Btn(upg, 0));
		Assert.True(s.WaitSent("levelup CB02"));
		Assert.True(s.WaitFor(() => main.g_PlayerProp.iResCrystal == 2928));
		s.Step(5);
		Assert.Contains(Msg("cityupd_0001") + " 04", s.ScreenText());
		Assert.Equal(cPlayerProp.cCDown.FLAG_EXPIRED, main.g_PlayerProp.GetCD(0).iFlag);
	}

	// Back from the world map, the server sends the city's buildings as it last sent them: the
	// upgraded house keeps its new level. The house's menu, left open, doesn't stay over the world map.
	[Fact]
	public void UpgradedHouseKeepsItsLevelAfterAWorldMapTrip()
	{
		GameSession s = GameSession.InCity();
		s.TapBuilding(House);
		s.Tap(Btn(s.Form<cFormCityUpgrade>(), 0));
		Assert.True(s.WaitSent("levelup CB02"));
		cCityObjData house = new cCityObjData();
		Assert.True(s.WaitFor(() => main.g_CityManager.GetBuildingData(House, house) && house.iLevel == 4));
		foreach (eBtnSet map in new[] { eBtnSet.eBtnWorld, eBtnSet.eBtnMain }) {
			Assert.Equal(map == eBtnSet.eBtnWorld, s.Form<cFormCityUpgrade>().IsVisible());	// the house's menu goes with the city
			s.ChooseMap(map);
			Assert.True(s.WaitFor(() => main.g_PlayerProp.iAreaType == (map == eBtnSet.eBtnMain ? 6 : 1)));
		}
		Assert.True(s.WaitSent("recall 11805"));
		Assert.True(s.WaitFor(() => !s.Form<cFormLoadAni>().IsVisible()));
		s.Step(10);
		Assert.True(main.g_CityManager.GetBuildingData(House, house));
		Assert.Equal(4, house.iLevel);
		Assert.Contains("民居 4", s.ScreenText());
	}

	// Too few crystals: nothing is sent and the code asks to levy instead.
	[Fact]
	public void UpgradeWithoutCrystalsAsksToLevy()
	{
		GameSession s = GameSession.InCity();
		cFormCityUpgrade upg = s.Form<cFormCityUpgrade>();
		s.TapBuilding(Tower);
		Assert.True(cCityKOGD.QueryUpgradeCostCrystal(10601016, 20) > main.g_PlayerProp.iResCrystal);
		s.Tap(Btn(upg, 0));
		Assert.False(upg.IsVisible());
		Assert.True(s.Form<cFormMultiUse>().IsVisible());
		Assert.Contains(Msg("commontab_mining_0022"), s.ScreenText());
		Assert.DoesNotContain(s.Sent, c => c.StartsWith("levelup"));
	}

	// A building may not pass the lord's level (the castle's).
	[Fact]
	public void UpgradeAboveTheLordsLevelIsRefused()
	{
		GameSession s = GameSession.InCity();
		s.Reply("CT_BuildingShow \"CB10\" w:10 l:10601010 w:30");
		s.TapBuilding(Mine);
		s.Tap(Btn(s.Form<cFormCityUpgrade>(), 0));
		Assert.Contains(main.g_StringTable.GetString("12720002", "string_content"), s.ScreenText());
		Assert.DoesNotContain(s.Sent, c => c.StartsWith("levelup"));
	}

	// The price and time of the next level grow with the level (CityBuilding.txt's base and rate).
	[Fact]
	public void UpgradeCostAndTimeFollowTheLevel()
	{
		GameSession.InCity();
		Assert.Equal(50 + 25 * 3 * 3 / 10, cCityKOGD.QueryUpgradeCostCrystal(10601002, 3));
		Assert.Equal(50 + 33 * 3 * 4 / 10, cCityKOGD.QueryUpgradeCostCrystal(10601002, 4));
		Assert.Equal(60 + 30 * 3, cCityKOGD.QueryUpgradeTime(10601002, 3));
		Assert.Equal(-1, cCityKOGD.QueryUpgradeCostCrystal(10601002, 0));
	}

	static string RowTime(cFormDoList f, int row) { return ((cGUILabel)GameSession.Find(GameSession.Find(f, "item", row), "cdtime")).GetCaption(); }

	// From the top bar's queue button; an upgrade fills a queue, which counts down, and paying
	// finishes it.
	[Fact]
	public void BuildQueueCountsDownAndPayingFinishesIt()
	{
		GameSession s = GameSession.InCity();
		int gold = main.g_PlayerProp.iResGold;
		s.TapBuilding(House);
		s.Tap(Btn(s.Form<cFormCityUpgrade>(), 0));
		Assert.True(s.WaitSent("levelup CB02"));
		Assert.True(s.WaitFor(() => main.g_PlayerProp.GetCD(0).iTime > 0));

		cFormDoList list = s.Form<cFormDoList>();
		s.Tap(GameSession.Find(s.Form<cFormMainTop>(), "InfoBtn", 1));
		Assert.True(list.IsVisible());
		string before = RowTime(list, 0);
		s.Step(70);	// over two seconds
		Assert.True(string.CompareOrdinal(RowTime(list, 0), before) < 0, before + " -> " + RowTime(list, 0));
		Assert.Equal(Msg("dolist_0201"), RowTime(list, 1));	// queue 2 is free

		s.Tap(GameSession.Find(list, "item", 0));
		cFormAskSpend ask = s.Form<cFormAskSpend>();
		Assert.True(ask.IsVisible());
		Assert.Contains(Msg("dolist_0400").Replace("<NUM>", "1"), s.ScreenText());	// 150 s at 600 s a gold
		s.Tap(GameSession.Find(ask, "Button", 0));
		Assert.True(s.WaitSent("clean_cd 1"));
		Assert.True(s.WaitFor(() => main.g_PlayerProp.iResGold == gold - 1));
		s.Step(40);
		Assert.Equal(Msg("dolist_0201"), RowTime(list, 0));
	}

	// With every build queue busy an upgrade is not sent; the code offers the queue list instead.
	[Fact]
	public void UpgradeWithNoFreeQueueOffersTheQueueList()
	{
		GameSession s = GameSession.InCity();
		int[] free = Enumerable.Range(1, 9).Where(q => main.g_PlayerProp.GetCD(q - 1).iFlag == cPlayerProp.cCDown.FLAG_OK).ToArray();
		foreach (int q in free) s.Reply("CT_CoolDown w:" + q + " l:100 w:1 w:0 w:0");
		s.TapBuilding(House);
		s.Tap(Btn(s.Form<cFormCityUpgrade>(), 0));
		Assert.Contains(Msg("dolist_0600"), s.ScreenText());
		s.Tap(GameSession.Find(s.Form<cFormMultiUse>(), "Button", 0));
		Assert.True(s.Form<cFormDoList>().IsVisible());
		Assert.DoesNotContain(s.Sent, c => c.StartsWith("levelup"));
		foreach (int q in free) s.Reply("CT_CoolDown w:" + q + " l:0 w:0 w:0 w:0");
	}

	// A locked queue is for sale at 50 gold more for each queue beyond the first two.
	[Fact]
	public void LockedBuildQueueIsBought()
	{
		GameSession s = GameSession.InCity();
		cFormDoList list = s.Form<cFormDoList>();
		s.Tap(GameSession.Find(s.Form<cFormMainTop>(), "InfoBtn", 1));
		Assert.Equal(Msg("dolist_0300"), RowTime(list, 2));
		s.Tap(GameSession.Find(list, "item", 2));
		Assert.Contains(Msg("dolist_0500").Replace("<NUM>", "50"), s.ScreenText());
		s.Tap(GameSession.Find(s.Form<cFormMultiUse>(), "Button", 0));
		Assert.True(s.WaitSent("buy_bcd"));
		Assert.True(s.WaitFor(() => main.g_PlayerProp.GetCD(2).iFlag == cPlayerProp.cCDown.FLAG_OK));
		s.Step(40);
		Assert.Equal(Msg("dolist_0201"), RowTime(list, 2));
	}

	// Paying to finish a busy queue with less gold than its price: the code's own prompt, nothing sent.
	[Fact]
	public void FinishingAQueueNeedsGold()
	{
		GameSession s = GameSession.InCity();
		int gold = main.g_PlayerProp.iResGold;
		s.Reply("CT_CoolDown w:1 l:150 w:1 w:0 w:0", "CT_PropLong w:13 l:0");	// 1 gold to finish
		try {
			s.Tap(GameSession.Find(s.Form<cFormMainTop>(), "InfoBtn", 1));
			s.Tap(GameSession.Find(s.Form<cFormDoList>(), "item", 0));
			Assert.True(s.Form<cFormAskSpend>().IsVisible());
			Assert.Contains(Msg("multiuse_0003"), s.ScreenText());
			Assert.DoesNotContain(s.Sent, c => c.StartsWith("clean_cd"));
		} finally {
			s.Reply("CT_CoolDown w:1 l:0 w:0 w:0 w:0", "CT_PropLong w:13 l:" + gold);
		}
	}

	// With "don't ask again" on, finishing the second queue is priced by that queue, not the first (free) one.
	[Fact]
	public void FinishingTheSecondQueueWithoutAskingNeedsGold()
	{
		GameSession s = GameSession.InCity();
		int gold = main.g_PlayerProp.iResGold;
		s.Reply("CT_CoolDown w:2 l:150 w:1 w:0 w:0", "CT_PropLong w:13 l:0");	// 1 gold to finish
		main.g_PlayerProp.m_bSpendFlag[0] = true;
		try {
			s.Tap(GameSession.Find(s.Form<cFormMainTop>(), "InfoBtn", 1));
			s.Tap(GameSession.Find(s.Form<cFormDoList>(), "item", 1));
			Assert.Contains(Msg("multiuse_0003"), s.ScreenText());
			Assert.DoesNotContain(s.Sent, c => c.StartsWith("clean_cd"));
		} finally {
			main.g_PlayerProp.m_bSpendFlag[0] = false;
			s.Reply("CT_CoolDown w:2 l:0 w:0 w:0 w:0", "CT_PropLong w:13 l:" + gold);
		}
	}

	static T Tab<T>(GameSession s, eFormCommonTab tab) where T : cFormCommonTab { return (T)s.Form<cFormCommon>().GetTab(tab); }

	// The city hall's first button asks for the levy tab (CT_LevyUI fills it); collecting sends
	// the levy and the crystals and the levy's wait come back.
	[Fact]
	public void LevyFromTheCityHall()
	{
		GameSession s = GameSession.InCity();
		s.TapBuilding(CityHall);
		s.Tap(Btn(s.Form<cFormCityUpgrade>(), 1));
		Assert.True(s.WaitSent("levy CB01 3"));
		Assert.True(s.WaitFor(() => s.Form<cFormCommon>().IsCurrentTab(eFormCommonTab.eTabMining)));
		s.Step(5);
		cFormCommonTabMining levy = Tab<cFormCommonTabMining>(s, eFormCommonTab.eTabMining);
		Assert.Equal("250", levy.m_LblInfoValue[0].GetCaption());
		Assert.Contains(Msg("commontab_mining_0003").Replace("<GOLD>", "20"), s.ScreenText());
		Assert.Equal(Msg("commontab_mining_0006") + "(5)", levy.m_Btn[1].GetCaption());

		s.Tap(levy.m_Btn[1]);
		Assert.True(s.WaitSent("levy CB01 1"));
		Assert.True(s.WaitFor(() => main.g_PlayerProp.iResCrystal == 3250));
		s.Step(35);
		Assert.Matches("^(10:00|09:[0-5][0-9])$", levy.m_LblCD.GetCaption());	// ten minutes, counting down
		Assert.False(levy.m_Btn[1].m_bEnabled);
	}

	// Ending the levy's wait costs a gold each started 10 minutes (ClientValue CDdefault, the levy's own check
	// and the stand-in's clean_cd); less gold than that gets the code's store prompt and sends nothing.
	[Fact]
	public void EndingTheLevysWaitIsPricedByTenMinutes()
	{
		GameSession s = GameSession.InCity();
		int gold = main.g_PlayerProp.iResGold;
		s.Reply("CT_CoolDown w:10 l:600 w:1 w:4 w:5", "CT_PropLong w:13 l:0");
		try {
			s.TapBuilding(CityHall);
			s.Tap(Btn(s.Form<cFormCityUpgrade>(), 1));
			Assert.True(s.WaitFor(() => s.Form<cFormCommon>().IsCurrentTab(eFormCommonTab.eTabMining)));
			cFormCommonTabMining levy = Tab<cFormCommonTabMining>(s, eFormCommonTab.eTabMining);
			s.Tap(levy.m_BtnCD);
			Assert.Contains(Msg("multiuse_0003"), s.ScreenText());
			Assert.DoesNotContain(s.Sent, c => c.StartsWith("clean_cd"));
			s.Form<cFormAskSpend>().Hide();
			s.Reply("CT_PropLong w:13 l:5");
			s.Tap(levy.m_BtnCD);
			Assert.Contains(Msg("dolist_0400").Replace("<NUM>", "1"), s.ScreenText());	// 600 s at 600 s a gold
			s.Tap(GameSession.Find(s.Form<cFormAskSpend>(), "Button", 0));
			Assert.True(s.WaitSent("clean_cd 10"));
			Assert.True(s.WaitFor(() => main.g_PlayerProp.iResGold == 4));
		} finally {
			s.Reply("CT_CoolDown w:10 l:0 w:0 w:5 w:5", "CT_PropLong w:13 l:" + gold);
		}
	}

	// The fountain draws mana once per wait; a second try while it waits shows the code's message.
	[Fact]
	public void ManaFromTheFountain()
	{
		GameSession s = GameSession.InCity();
		cFormCityUpgrade upg = s.Form<cFormCityUpgrade>();
		s.TapBuilding(Fountain);
		Assert.Contains("3/3", s.ScreenText());
		s.Tap(Btn(upg, 1));
		Assert.True(s.WaitSent("levy_mana CB07"));
		Assert.True(s.WaitFor(() => main.g_PlayerProp.GetCD(13).iCount == 2));

		s.Sent.Clear();
		s.TapBuilding(Fountain);
		Assert.Contains("2/3", s.ScreenText());
		s.Tap(Btn(upg, 1));
		Assert.Contains(Msg("cityupd_1711"), s.ScreenText());
		Assert.Empty(s.Sent);
	}

	// Crystals that would pass the vault's cap are not collected.
	[Fact]
	public void LevyPastTheCrystalCapIsRefused()
	{
		GameSession s = GameSession.InCity();
		Assert.Equal(10000 + 4 * 1000, main.g_PlayerProp.iResCrystalMax);	// vault level 4
		s.Reply("CT_PropLong w:14 l:13900");
		s.TapBuilding(CityHall);
		s.Tap(Btn(s.Form<cFormCityUpgrade>(), 1));
		Assert.True(s.WaitFor(() => s.Form<cFormCommon>().IsCurrentTab(eFormCommonTab.eTabMining)));
		s.Step(5);
		s.Tap(Tab<cFormCommonTabMining>(s, eFormCommonTab.eTabMining).m_Btn[0]);
		Assert.Contains(main.g_StringTable.GetString("12701004", "string_content"), s.ScreenText());
		Assert.DoesNotContain(s.Sent, c => c.StartsWith("levy CB01 2"));
		s.Reply("CT_PropLong w:14 l:3000");
	}

	static cFormCommonTabMarketing OpenMarket(GameSession s)
	{
		s.TapBuilding(Market);
		s.Tap(Btn(s.Form<cFormCityUpgrade>(), 1));
		Assert.True(s.WaitSent("deal CB08 1"));
		Assert.True(s.WaitFor(() => s.Form<cFormCommon>().IsCurrentTab(eFormCommonTab.eTabMarketing)));
		s.Step(10);
		return Tab<cFormCommonTabMarketing>(s, eFormCommonTab.eTabMarketing);
	}

	// The market building opens the market with the server's price (CT_DealUI); buying and
	// selling send the amounts chosen, and the answer shows.
	[Fact]
	public void MarketBuysAndSellsMana()
	{
		GameSession s = GameSession.InCity();
		cFormCommonTabMarketing market = OpenMarket(s);
		Assert.Equal("1.50", market.m_LblPrice[0].GetCaption());
		Assert.Equal("6000/6000", market.m_LblPrice[2].GetCaption());

		s.Tap(market.m_PanelMarket[0].m_BtnMax);
		int buy = (int)market.m_PanelMarket[0].m_Slider.m_fValue;
		Assert.True(buy > 0);
		Assert.Equal(Mathf.RoundToInt(buy * 1.5f).ToString(), market.m_PanelMarket[0].m_Count.GetCaption());
		s.Tap(market.m_BtnMarket[0]);
		Assert.True(s.WaitSent("deal CB08 3 " + buy));
		Assert.True(s.WaitFor(() => main.g_PlayerProp.iResMagic == 1400));
		s.Step(10);
		Assert.Equal("5600/6000", market.m_LblPrice[2].GetCaption());

		s.Tap(market.m_PanelMarket[1].m_BtnMax);
		int sell = (int)market.m_PanelMarket[1].m_Slider.m_fValue;
		Assert.True(sell > 0);
		s.Tap(market.m_BtnMarket[1]);
		Assert.True(s.WaitSent("deal CB08 2 " + sell));
		Assert.True(s.WaitFor(() => main.g_PlayerProp.iResCrystal == 3150));
		s.Step(10);
		Assert.Equal("5500/6000", market.m_LblPrice[2].GetCaption());
	}

	// The day's quota is MarketMax for each market level, the black market costs twice as much,
	// and a deal of nothing is not sent.
	[Fact]
	public void MarketQuotaAndEmptyDeal()
	{
		GameSession s = GameSession.InCity();
		cFormCommonTabMarketing market = OpenMarket(s);
		Assert.Equal(main.g_StringTable.GetInt("MarketMax", "value") * 6, market.m_iMaxCount);
		Assert.Equal("3.00", market.m_LblPrice[1].GetCaption());
		s.Tap(market.m_PanelMarket[2].m_BtnMin);
		s.Tap(market.m_BtnMarket[2]);
		Assert.False(market.m_BtnMarket[2].m_bEnabled);
		Assert.DoesNotContain(s.Sent, c => c.StartsWith("deal CB08 4"));
	}

	// A drag on the slider sets an amount between its ends, and the deal sends that amount.
	[Fact]
	public void MarketSellsTheSlidersAmount()
	{
		GameSession s = GameSession.InCity();
		cFormCommonTabMarketing market = OpenMarket(s);
		cGUISlider slider = market.m_PanelMarket[1].m_Slider;
		Vector2 p = GameSession.OnScreen(slider);
		FrameLoop.Drag(p.x - 100, p.y, p.x, p.y, 10);
		s.Step(15);
		int sell = (int)slider.m_fValue;
		Assert.InRange(sell, slider.m_fLeftValue + 1, slider.m_fRightValue - 1);
		s.Tap(market.m_BtnMarket[1]);
		Assert.True(s.WaitSent("deal CB08 2 " + sell));
	}

	// The city hall's third button asks for the official rank (CT_Officer); the salary, raised a
	// fifth for each retainer, is taken once a day.
	[Fact]
	public void OfficialRankFromTheCityHall()
	{
		GameSession s = GameSession.InCity();
		s.TapBuilding(CityHall);
		s.Tap(Btn(s.Form<cFormCityUpgrade>(), 3));
		Assert.True(s.WaitSent("officer 1 0"));
		Assert.True(s.WaitFor(() => s.Form<cFormCommon>().IsCurrentTab(eFormCommonTab.eTabOfficialRank)));
		cFormOfficialRank rank = Tab<cFormOfficialRank>(s, eFormCommonTab.eTabOfficialRank);
		Assert.True(s.WaitFor(() => rank.m_pLblInfo[4].GetCaption() == (300 * 1.4f).ToString()));	// 2 retainers
		Assert.Equal("七品", rank.m_pLblInfo[0].GetCaption());
		Assert.Equal("1200", rank.m_pLblInfo[1].GetCaption());
		Assert.Equal("六品", rank.m_pLblInfo[5].GetCaption());
		Assert.Contains("六品", s.ScreenText());

		s.Sent.Clear();
		s.Tap(rank.m_BtnPay);
		Assert.True(s.WaitSent("officer 2 0"));
		Assert.True(s.WaitFor(() => !rank.m_BtnPay.m_bEnabled));
		Assert.Equal(Msg("UIOfficalRank_0011"), rank.m_BtnPay.GetCaption());
		s.Sent.Clear();
		s.Tap(rank.m_BtnPay);	// taken already: nothing more is asked
		s.Step(10);
		Assert.DoesNotContain(s.Sent, c => c == "officer 2 0");

		s.Tap(rank.m_BtnRankList);
		cFormRankList list = s.Form<cFormRankList>();
		Assert.True(list.IsVisible());
		Assert.Equal("七品", list.m_pLbRankName.GetCaption());
	}

	// The city hall's fourth button shows the retainers; the first one's details come with the
	// list, and one can be let go.
	[Fact]
	public void RetainersFromTheCityHall()
	{
		GameSession s = GameSession.InCity();
		s.TapBuilding(CityHall);
		s.Tap(Btn(s.Form<cFormCityUpgrade>(), 4));
		Assert.True(s.WaitSent("region_area 2 0"));
		Assert.True(s.WaitSent("region_area 15 Bob"));
		cFormRetainer ret = Tab<cFormRetainer>(s, eFormCommonTab.eTabRetainer);
		Assert.True(s.WaitFor(() => ret.m_pLblName.GetCaption() == "Bob"));
		s.Step(5);
		Assert.Equal("2/5", ret.m_pLblInfo[5].GetCaption());
		Assert.Equal("八品", ret.m_pLblInfo[0].GetCaption());
		Assert.Equal("許昌(第1名)", ret.m_pLblInfo[2].GetCaption());   // the place "<10604002>", named by its table row
		Assert.Contains("Carol", s.ScreenText());

		s.Tap(ret.m_btnGiveup);
		Assert.Contains(string.Format(Msg("UIRetainer_0010"), "Bob"), s.ScreenText());
		s.Tap(GameSession.Find(s.Form<cFormMultiUse>(), "Button", 0));
		Assert.True(s.WaitSent("region_area 16 Bob"));
		Assert.True(s.WaitFor(() => ret.m_pLblInfo[5].GetCaption() == "1/5"));
		Assert.Single(ret.m_PlayerList);
	}

	// No rank, no salary to take.
	[Fact]
	public void NoRankHasNoSalary()
	{
		GameSession s = GameSession.InCity();
		s.TapBuilding(CityHall);
		s.Tap(Btn(s.Form<cFormCityUpgrade>(), 3));
		cFormOfficialRank rank = Tab<cFormOfficialRank>(s, eFormCommonTab.eTabOfficialRank);
		Assert.True(s.WaitSent("region_area 2 0"));	// the tab's own requests, answered before ours
		s.Step(30);
		s.Reply("CT_Officer b:1 [0 0 0]");
		Assert.False(rank.m_BtnPay.IsVisible());
		Assert.Equal("庶民", rank.m_pLblInfo[0].GetCaption());
		s.Reply("CT_Officer b:1 [3 1200 1]");
		Assert.True(rank.m_BtnPay.IsVisible());
	}

	// Below the rank list's level the arena's rank button only closes the arena: the city shows again.
	[Fact]
	public void ArenaRankBelowItsLevelShowsTheCityAgain()
	{
		GameSession s = GameSession.InCity();
		s.CastleLevel(20);
		try {
			Assert.True(s.WaitFor(() => main.g_PlayerProp.iLevel == 20));
			s.Reply("CT_Arena b:1 [12 5200 4 5 0 [0 1 0] []]");
			cFormArena arena = s.Form<cFormArena>();
			Assert.True(arena.IsVisible() && !main.g_CityManager.m_bCamEnabled);
			s.Tap(arena.m_BtnRank);
			Assert.False(arena.IsVisible() || s.Common().IsVisible());
			Assert.True(main.g_CityManager.m_bCamEnabled);
		} finally {
			s.CastleLevel(30);
		}
	}
}
