using System.Linq;
using UnityEngine;
using Xunit;

// Army and equipment jobs: each starts in the city as a player would and goes through the game's own forms.
// City at login (server.txt [enter]): player level 30, altar CB04 level 4 (troops 200 of (4 + 1) x 500), magic 1000.
public class EquipTests
{
	// The icon of this item in a list the code builds (bag, change-equipment list).
	static cGUIItemIcon Icon(cGUIScrollPanel list, string guid)
	{
		return list.m_ChildList.Cast<object>().OfType<cGUIItemIcon>().First(i => i.m_strGUID == guid);
	}

	// Taps the common form's tab strip where it shows this slot's tab.

	// Taps the i-th tab of a tab control inside a tab page.
	static void TapInnerTab(GameSession s, cGUITabControl t, int i)
	{
		Vector2 p = new Vector2(t.m_TabRect.x + t.m_TabRect.width * (i + 0.5f), t.m_TabRect.y + t.m_TabRect.height / 2);
		for (cGUIBase c = t; c != null; c = c.m_Parent) { p.x += c.m_Rect.x; p.y += c.m_Rect.y; }
		s.Tap(p.x, p.y);
	}

	static T Opened<T>(GameSession s, eFormCommonTab slot) where T : cFormCommonTab
	{
		Assert.True(s.WaitFor(() => s.Common().IsCurrentTab(slot)));
		s.Step(10);
		return (T)s.Common().GetTab(slot);
	}

	const int Altar = 3;

	// The altar's first button opens the enlist tab; the free enlist adds 450 a level of the altar, then Max
	// fills the troop room that is left and enlist buys it with magic.
	[Fact]
	public void EnlistBuysTroopsWithMagic()
	{
		GameSession s = GameSession.InCity();
		s.BuildingButton(Altar, 1);
		cFormCommonTabEnlist tab = Opened<cFormCommonTabEnlist>(s, eFormCommonTab.eTabEnlist);
		Assert.Equal("1800", tab.m_LblEnlishCount.GetCaption());   // 450 a level of the altar
		// The free enlist: 3 of 3 left at login, the answer leaves none; a second one gets the code's own message.
		Assert.Equal("3/3", tab.m_LblRemainCount.GetCaption());
		s.Tap(tab.m_BtnEnlist[1]);
		Assert.True(s.WaitSent("levy_army CB04 1"));
		Assert.True(s.WaitFor(() => tab.m_LblRemainCount.GetCaption() == "0/3" && main.g_PlayerProp.iResTroop == 2000));
		s.Tap(tab.m_BtnEnlist[1]);
		Assert.True(s.WaitFor(() => s.ScreenText().Contains("今日免費徵兵次數已用完")));
		Assert.Single(s.Sent, "levy_army CB04 1");
		s.Tap(tab.m_BtnMax);
		Assert.True(s.WaitFor(() => tab.m_LblMaxCount.GetCaption() == "500/500"));   // room 2500 - 2000; the magic would pay for 4000
		Assert.Equal("125", tab.m_LblNeedMagic.GetCaption());
		s.Tap(tab.m_BtnEnlist[0]);
		Assert.True(s.WaitSent("levy_army CB04 2 500"));
		Assert.True(s.WaitFor(() => main.g_PlayerProp.iResTroop == 2500 && main.g_PlayerProp.iResMagic == 875));
		Assert.True(s.WaitFor(() => tab.m_LblMaxCount.GetCaption() == "0/0"));
		s.Reply("CT_CoolDown w:12 l:0 w:0 w:3 w:3");
		s.Reply("CT_PropLong w:21 l:200");
		s.Reply("CT_PropLong w:20 l:1000");
	}

	const int Alchemy = 12;

	// At level 35 the house of alchemy's first button opens alchemy, filled from the server; craft an item.
	[Fact]
	public void AlchemyCraftsAnItem()
	{
		GameSession s = GameSession.InCity();
		s.CastleLevel(35);
		try {
			s.BuildingButton(Alchemy, 1);
			cFormCommonTabAlchemy tab = Opened<cFormCommonTabAlchemy>(s, eFormCommonTab.eTabAlchemy);
			Assert.True(s.WaitSent("alchemy 1"));
			Assert.True(s.WaitFor(() => tab.m_labVal[0].GetCaption() == "5"));
			Assert.Equal("Lv.2", tab.m_Obj[0].m_Level.GetCaption());
			Assert.Equal("1 / 4", tab.m_Obj[0].m_ProgLev.GetCaption());
			s.Tap(tab.m_Btn[0]);
			Assert.True(s.WaitSent("alchemy 2 1 0"));
			Assert.True(s.WaitFor(() => tab.m_Obj[0].m_Num.GetCaption() == "x2"));
			Assert.Equal("煉金(4)", tab.m_Btn[0].GetCaption());
			// Selling the dragon crystal (worth 99999) would pass the crystal cap: the code's own message.
			s.Tap(tab.m_Item[3]);
			s.Tap(tab.m_Btn[2]);
			Assert.True(s.WaitFor(() => s.ScreenText().Contains("水晶已達上限")));
			Assert.DoesNotContain("alchemy 4 4", s.Sent);
		} finally {
			s.CastleLevel(30);
		}
	}

	// Taps what the screen shows with this text (a list entry the code builds itself).
	static void TapText(GameSession s, string text)
	{
		FrameLoop.DrawnItem d = FrameLoop.LastFrame.First(i => i.Text == text);
		s.Tap(d.Rect.center.x, d.Rect.center.y);
	}

	const int Book = 5;

	// The book building opens technology, listed from the login's CT_TechInit; research the first one.
	[Fact]
	public void TechnologyResearchesATech()
	{
		GameSession s = GameSession.InCity();
		s.BuildingButton(Book, 1);
		cFormTechnology tab = Opened<cFormTechnology>(s, eFormCommonTab.eTabFormTech);
		Assert.Equal(18, tab.m_SP.m_ChildList.length);
		Assert.Equal("攻擊", tab.m_pLblData[0].GetCaption());
		Assert.Equal("等級0", tab.m_pLblData[1].GetCaption());
		s.Tap(tab.m_btnUpgrade);
		Assert.True(s.WaitSent("tech 1"));
		Assert.True(s.WaitFor(() => tab.m_pLblData[1].GetCaption() == "等級1"));
		Assert.Equal("20", tab.m_pLblData[4].GetCaption());   // cost_diff 10 x (level + 1)
		// Defence needs a book building of level 5; this one is level 3: the code's own message.
		TapText(s, "防禦");
		Assert.Equal("防禦", tab.m_pLblData[0].GetCaption());
		s.Tap(tab.m_btnUpgrade);
		Assert.True(s.WaitFor(() => s.ScreenText().Contains("書院等級不足，無法研究")));
		Assert.DoesNotContain("tech 2", s.Sent);
		s.Reply("CT_TechProp w:1 w:0");
	}

	// The bottom bar's equipment button shows the heroes' gear from the login's CT_InvAdd; put a
	// helmet from the bag on a hero through the change-equipment form.
	[Fact]
	public void HeroEquipPutsOnAHelmet()
	{
		GameSession s = GameSession.InCity();
		s.Tap(s.Form<cFormMainBottom>().m_BaseBtnArray[2]);
		cFormHeroEquip tab = Opened<cFormHeroEquip>(s, eFormCommonTab.eTabHeroEquip);
		TapText(s, "英雄甲");
		Assert.Equal("E1", tab.m_HeroIcon[0].m_strGUID);
		Assert.DoesNotContain(FrameLoop.LastFrame, d => d.Text == "卸下");   // no item chosen to take off
		s.Tap(tab.m_HeroIcon[0]);
		Assert.Contains("青銅劍 3級", s.ScreenText());
		Assert.Contains(FrameLoop.LastFrame, d => d.Text == "卸下");
		Assert.Contains("攻擊+40", s.ScreenText());   // base 30 + 5 a level above 1
		// The level-20 hero's empty helmet slot opens the change form with the bag's gear.
		TapText(s, "英雄乙");
		s.Tap(tab.m_HeroIcon[1]);
		cFormChangeEquip chg = s.Form<cFormChangeEquip>();
		Assert.True(s.WaitFor(() => chg.IsVisible()));
		Assert.Equal(2, chg.m_SP.m_ChildList.length);
		s.Tap(Icon(chg.m_SP, "E2"));
		Assert.Contains("皮盔", s.ScreenText());
		s.Tap(chg.m_btnFunc[0]);
		Assert.True(s.WaitSent("equip 1 10101002 E2"));
		Assert.True(s.WaitFor(() => chg.m_HeroIcon[1].m_strGUID == "E2"));
		Assert.Equal(1, chg.m_SP.m_ChildList.length);
		// The dragon armour needs level 50: the code's own message, nothing sent.
		s.Tap(Icon(chg.m_SP, "E3"));
		s.Tap(chg.m_btnFunc[0]);
		Assert.True(s.WaitFor(() => s.ScreenText().Contains("武將等級不足，無法裝備")));
		Assert.DoesNotContain("equip 1 10101002 E3", s.Sent);
		s.Reply("CT_InvChange \"E2\" l:10101002 l:0 w:0");
		// Swap: the first hero's exchange button and the other hero in the exchange form's list.
		s.Tap(GameSession.Find(chg, "BtnExit"));
		Assert.False(chg.IsVisible());
		TapText(s, "英雄甲");
		s.Tap(tab.m_btnChangePage[1]);
		cFormEquipExchange ex = s.Form<cFormEquipExchange>();
		Assert.True(s.WaitFor(() => ex.IsVisible()));
		FrameLoop.DrawnItem other = FrameLoop.LastFrame.Last(i => i.Text == "英雄乙");
		s.Tap(other.Rect.center.x, other.Rect.center.y);
		Assert.True(s.WaitSent("equip 3 10101001 10101002"));
		Assert.True(s.WaitFor(() => main.g_PlayerProp.m_HeroEquipList[10101002][1]?.m_strGUID == "E1"));
		s.Reply("CT_InvChange \"E1\" l:10101002 l:10101001 w:1");
	}

	const int Vault = 8;

	static void ConfirmSpend(GameSession s)
	{
		cFormAskSpend ask = s.Form<cFormAskSpend>();
		Assert.True(s.WaitFor(() => ask.IsVisible()));
		s.Tap(ask.button[0]);
	}

	// The vault's first button opens the bag with the login's items; look at one, then buy more room.
	[Fact]
	public void BagShowsItemsAndExpands()
	{
		GameSession s = GameSession.InCity();
		s.BuildingButton(Vault, 1);
		cFormBank tab = Opened<cFormBank>(s, eFormCommonTab.eTabBank);
		Assert.Equal("4/60", tab.m_pLblGridNum.GetCaption());
		Assert.Equal("510", tab.m_pLblMoney[0].GetCaption());   // (60 - 9) x BankMoney 10
		s.Tap(Icon(tab.m_SP, "E3"));
		Assert.Contains("龍鱗甲", s.ScreenText());
		Assert.Equal("900", tab.m_pLblMoney[1].GetCaption());
		Assert.All(new[] { "使用", "出售", "售價" }, t => Assert.Contains(FrameLoop.LastFrame, d => d.Text == t));
		// 展示 shows it in chat: the server's line holds its link.
		s.Tap(tab.m_btnShowEquip);
		Assert.True(s.WaitSent("post_link 1 2 0 E3"));
		Assert.True(s.WaitFor(() => FrameLoop.LastFrame.Any(d => d.Kind == "Button" && d.Text == "龍鱗甲")));
		s.Tap(tab.m_btnUpgrade[1]);
		ConfirmSpend(s);
		Assert.True(s.WaitSent("inv 2"));
		Assert.True(s.WaitFor(() => tab.m_pLblGridNum.GetCaption() == "4/65"));
		Assert.Equal(4490, main.g_PlayerProp.iResGold);
		// Selling the armour for its price.
		s.Tap(tab.m_btnUpgrade[2]);
		s.Tap(s.Form<cFormMultiUse>().button[0]);
		Assert.True(s.WaitSent("shop 3 E3"));
		Assert.True(s.WaitFor(() => tab.m_pLblGridNum.GetCaption() == "3/65"));
		Assert.Equal(3900, main.g_PlayerProp.iResCrystal);
		// Sold, nothing is chosen: 請選擇裝備 alone, none of the item's buttons or its price left to tap.
		Assert.Contains("請選擇裝備", s.ScreenText());
		Assert.All(new[] { "使用", "出售", "售價" }, t => Assert.DoesNotContain(FrameLoop.LastFrame, d => d.Text == t));
		s.Reply("CT_InvAdd \"E3\" l:10204101 l:0 w:0 {101 0 400 1 401 [0 0 0]}");
		s.Reply("CT_PropLong w:14 l:3000");
		// The item bank tab asks for the materials and lists them.
		s.TapTab(eFormCommonTab.eTabItemBank);
		cFormTabItemBank bank = Opened<cFormTabItemBank>(s, eFormCommonTab.eTabItemBank);
		Assert.True(s.WaitSent("inv 3"));
		Assert.True(s.WaitFor(() => bank.m_ItemList.Count == 2));
		Assert.Contains("精鐵", s.ScreenText());
		Assert.Contains("打怪掉落，可用於煉製。", s.ScreenText());
		s.Reply("CT_PropShort w:30 w:60");
		s.Reply("CT_PropLong w:13 l:5000");
	}

	// Buying bag room costs more gold than the player has: the code's own prompt, nothing sent.
	[Fact]
	public void BagExpandNeedsGold()
	{
		GameSession s = GameSession.InCity();
		s.Reply("CT_PropLong w:13 l:100");
		try {
			s.BuildingButton(Vault, 1);
			cFormBank tab = Opened<cFormBank>(s, eFormCommonTab.eTabBank);
			s.Tap(tab.m_btnUpgrade[1]);
			ConfirmSpend(s);
			cFormMultiUse m = s.Form<cFormMultiUse>();
			Assert.True(s.WaitFor(() => m.IsVisible() && s.ScreenText().Contains("金幣不足，是否前往儲值？")));
			Assert.DoesNotContain("inv 2", s.Sent);
		} finally {
			s.Reply("CT_PropLong w:13 l:5000");
		}
	}

	const int Smithy = 4;

	// The smithy's second button opens enhance with the server's chance; enhance the sword a level.
	[Fact]
	public void EnhanceRaisesASwordALevel()
	{
		GameSession s = GameSession.InCity();
		s.BuildingButton(Smithy, 2);
		cFormEnhance tab = Opened<cFormEnhance>(s, eFormCommonTab.eTabEnhance);
		Assert.True(s.WaitSent("equip 5"));
		Assert.True(s.WaitSent("mold 8"));
		Assert.True(s.WaitFor(() => tab.m_labelProb.GetCaption() == "80%"));
		TapText(s, "英雄甲");
		s.Tap(Icon(tab.m_SP, "E1"));
		Assert.Contains("青銅劍 3級", s.ScreenText());
		Assert.Equal("480", tab.m_labelMoney[1].GetCaption());   // EquipLvup 400 at level 3 x rate 120 (quality 1) / 100
		s.Tap(tab.m_btnUpgrade[0]);
		Assert.True(s.WaitSent("equip 4 E1 1"));
		Assert.True(s.WaitFor(() => s.ScreenText().Contains("青銅劍 4級")));
		Assert.Equal("600", tab.m_labelMoney[1].GetCaption());
		// Level 5 is the smithy's own level: no further enhance, the code's own message.
		s.Reply("CT_ItemProp \"E1\" l:10101001 {101 5}");
		s.Tap(tab.m_btnUpgrade[0]);
		Assert.True(s.WaitFor(() => s.ScreenText().Contains("鐵匠鋪等級不足，無法再強化")));
		Assert.DoesNotContain("equip 4 E1 1", s.Sent.Skip(s.Sent.IndexOf("equip 4 E1 1") + 1));
		s.Reply("CT_ItemProp \"E1\" l:10101001 {101 3}");
		s.Reply("CT_PropLong w:14 l:3000");
		// The wait after an enhance ends for gold: 立即完成 sends clean_cd 16 and the timer goes.
		s.Reply("CT_CoolDown w:16 l:240 w:1 w:0 w:0");
		Assert.True(s.WaitFor(() => tab.m_labelTime.IsVisible()));
		s.Tap(tab.m_BtncdTime);
		ConfirmSpend(s);
		Assert.True(s.WaitSent("clean_cd 16"));
		Assert.True(s.WaitFor(() => !tab.m_labelTime.IsVisible()));
	}

	// The smithy's third button opens exploration with the server's open places; dig in the mine
	// and see the find.
	[Fact]
	public void ExploreDigsUpASword()
	{
		GameSession s = GameSession.InCity();
		s.BuildingButton(Smithy, 3);
		cFormExplore tab = Opened<cFormExplore>(s, eFormCommonTab.eTabExplore);
		Assert.True(s.WaitSent("explore 1"));
		Assert.True(s.WaitFor(() => tab.m_iSelectNum == 1));   // places 0, 1 and 4 open: the mine is chosen
		Assert.Contains("在礦坑探索可以找到裝備碎片。", s.ScreenText());
		Assert.Equal("200", tab.m_labelPrice.GetCaption());
		s.Tap(tab.m_btnAppoint);
		Assert.True(s.WaitSent("explore 2 1 0 0"));
		cFormEquipInfo info = s.Form<cFormEquipInfo>();
		Assert.True(s.WaitFor(() => info.IsVisible() && s.ScreenText().Contains("青銅劍")));
		Assert.Equal("0/10", tab.m_pLblItemNum[0].GetCaption());
		Assert.Equal("1/10", tab.m_pLblItemNum[2].GetCaption());
		s.Tap(info.m_btnFunc[1]);   // keep the find; the dig's wait has ended, so the taps are answered
		Assert.False(info.IsVisible());
		s.Tap(tab.m_PlaceIcon[0]);
		Assert.Equal(0, tab.m_iSelectNum);
		s.Reply("CT_InvDel \"E9\" l:0");
		s.Reply("CT_PropLong w:14 l:3000");
	}

	// The gold dig asks first; cancelling it digs nothing.
	[Fact]
	public void ExploreForGoldCancelledDigsNothing()
	{
		GameSession s = GameSession.InCity();
		main.g_PlayerProp.m_bSpendFlag[30] = false;
		s.BuildingButton(Smithy, 3);
		cFormExplore tab = Opened<cFormExplore>(s, eFormCommonTab.eTabExplore);
		Assert.True(s.WaitFor(() => tab.m_iSelectNum == 1));
		s.Tap(tab.m_BtnForce);
		cFormAskSpend ask = s.Form<cFormAskSpend>();
		Assert.True(s.WaitFor(() => ask.IsVisible() && s.ScreenText().Contains("金幣探索需要20金幣，確定嗎？")));
		s.Tap(ask.button[1]);
		s.Step(30);
		Assert.False(ask.IsVisible());
		Assert.DoesNotContain(s.Sent, c => c.StartsWith("explore 2"));
	}

	// The volcano costs 5000 crystals, more than the player has: the code asks to levy instead.
	[Fact]
	public void ExploreNeedsCrystals()
	{
		GameSession s = GameSession.InCity();
		s.BuildingButton(Smithy, 3);
		cFormExplore tab = Opened<cFormExplore>(s, eFormCommonTab.eTabExplore);
		Assert.True(s.WaitFor(() => tab.m_iSelectNum == 1));
		s.Tap(tab.m_PlaceIcon[4]);
		Assert.Equal("5000", tab.m_labelPrice.GetCaption());
		s.Tap(tab.m_btnAppoint);
		Assert.True(s.WaitFor(() => s.Form<cFormMultiUse>().IsVisible() && s.ScreenText().Contains("水晶不足，是否前往徵收？")));
		Assert.DoesNotContain("explore 2 4 0 0", s.Sent);
	}

	const int House = 1;

	// At level 60 the house's first button opens the banquet filled from the server; start one and
	// see the spin's reward. Re-rolling a wheel needs 5000 crystals: the code asks to levy instead.
	[Fact]
	public void BanquetSpinsAReward()
	{
		GameSession s = GameSession.InCity();
		s.CastleLevel(60);
		try {
			s.BuildingButton(House, 1);
			cFormCommonTabBanquet tab = Opened<cFormCommonTabBanquet>(s, eFormCommonTab.eTabBanquet);
			Assert.True(s.WaitSent("banquet 1 0"));
			Assert.True(s.WaitFor(() => tab.m_LblName[2].GetCaption() == "金"));
			Assert.Equal("4/4", tab.m_LblInfo[2].GetCaption());
			Assert.Equal("沒有獎勵", tab.m_LblInfo[3].GetCaption());
			s.Tap(tab.m_BtnStart);
			Assert.True(s.WaitSent("banquet 3 0"));
			Assert.True(s.WaitFor(() => tab.m_LblInfo[3].GetCaption() == "青銅劍 1"));
			Assert.Equal("3/4", tab.m_LblInfo[2].GetCaption());
			Assert.Equal("將", tab.m_LblName[0].GetCaption());
			s.Tap(tab.m_Btn[0]);
			Assert.True(s.WaitFor(() => s.Form<cFormMultiUse>().IsVisible() && s.ScreenText().Contains("水晶不足，是否前往徵收？")));
			Assert.DoesNotContain("banquet 2 1", s.Sent);
		} finally {
			s.CastleLevel(30);
		}
	}

	// The house's second button opens the hero weapons with the bag's two pieces; merging with
	// empty slots gives the code's own message, the quick merge sends hero_weapon 4 and the merged weapon comes back.
	[Fact]
	public void HeroWeaponQuickMerge()
	{
		GameSession s = GameSession.InCity();
		s.CastleLevel(60);
		try {
			s.BuildingButton(House, 2);
			cFormHeroWeapon tab = Opened<cFormHeroWeapon>(s, eFormCommonTab.eTabHeroWeapon);
			Assert.NotNull(Icon(tab.m_SP, "W1"));
			Assert.NotNull(Icon(tab.m_SP, "W2"));
			TapInnerTab(s, tab.m_Tab, 1);
			s.Tap(tab.m_btnMerge);
			Assert.True(s.WaitFor(() => s.ScreenText().Contains("需要兩個相同的神兵")));
			s.Tap(tab.m_btnQuickMerge);
			s.Confirm(0);
			Assert.True(s.WaitSent("hero_weapon 4"));
			Assert.True(s.WaitFor(() => tab.m_SP.m_ChildList.length == 1 && Icon(tab.m_SP, "W3") != null));
			s.Reply("CT_InvDel \"W3\" l:0");
			s.Reply("CT_InvAdd \"W1\" l:10208101 l:0 w:0 {101 1}");
			s.Reply("CT_InvAdd \"W2\" l:10208101 l:0 w:0 {101 1}");
		} finally {
			s.CastleLevel(30);
		}
	}

	// A quick tap on another weapon only selects it; it goes into a merge slot on a second tap.
	[Fact]
	public void HeroWeaponQuickTapOnAnotherWeaponSelectsIt()
	{
		GameSession s = GameSession.InCity();
		s.CastleLevel(60);
		try {
			s.BuildingButton(House, 2);
			cFormHeroWeapon tab = Opened<cFormHeroWeapon>(s, eFormCommonTab.eTabHeroWeapon);
			TapInnerTab(s, tab.m_Tab, 1);
			Vector2 w1 = GameSession.OnScreen(Icon(tab.m_SP, "W1")), w2 = GameSession.OnScreen(Icon(tab.m_SP, "W2"));
			FrameLoop.Tap(w1.x, w1.y);
			s.Step(3);
			FrameLoop.Tap(w2.x, w2.y);
			s.Step(12);
			Assert.Equal(2, tab.m_SP.m_ChildList.length);
			Assert.Equal("W2", tab.m_cSelectEquip.m_strGUID);
		} finally {
			s.CastleLevel(30);
		}
	}

	// The house of alchemy's second button opens the material recipes with the login's material
	// counts; a recipe with every material makes its gear, one short of materials can't be made.
	[Fact]
	public void CollectMakesARecipe()
	{
		GameSession s = GameSession.InCity();
		s.CastleLevel(35);
		try {
			s.BuildingButton(Alchemy, 2);
			cFormCommonTabCollect tab = Opened<cFormCommonTabCollect>(s, eFormCommonTab.eTabCollect);
			Assert.Contains("龍鱗甲圖譜", s.ScreenText());
			Assert.Equal("5/3", tab.m_LblAmount[0].GetCaption());
			Assert.Equal("精鐵", tab.m_LblMaterilName.GetCaption());
			TapText(s, "龍鱗甲圖譜");
			Assert.Equal("5/10", tab.m_LblAmount[0].GetCaption());
			Assert.False(tab.m_BtnGet.m_bEnabled);
			TapText(s, "青銅劍圖譜");
			Assert.True(tab.m_BtnGet.m_bEnabled);
			s.Tap(tab.m_BtnGet);
			Assert.True(s.WaitSent("collect 1 16701001"));
			Assert.True(s.WaitFor(() => s.ScreenText().Contains("青銅劍圖譜合成成功，獲得青銅劍")));
			Assert.Equal("2/3", tab.m_LblAmount[0].GetCaption());
			Assert.False(tab.m_BtnGet.m_bEnabled);
			s.Reply("CT_InvDel \"E8\" l:0");
			s.Reply("CT_Collect b:1 [89901101 5 89901102 2]");
		} finally {
			s.CastleLevel(30);
		}
	}

	// At level 80 the enhance tab adds reforging; only gear of quality 5 goes in (the code's own
	// message for a plain helmet); the sword is reforged and the better result is kept.
	[Fact]
	public void ReforgeASword()
	{
		GameSession s = GameSession.InCity();
		s.CastleLevel(80);
		s.Reply("CT_InvAdd \"R1\" l:10201102 l:0 w:0 {101 1}");
		try {
			s.BuildingButton(Smithy, 2);
			cFormEnhance tab = Opened<cFormEnhance>(s, eFormCommonTab.eTabEnhance);
			s.Tap(tab.m_btnShowBank);
			TapInnerTab(s, tab.m_Tab, 2);
			Assert.Equal("精煉重鑄", tab.m_labChangeType.GetCaption());
			s.Tap(Icon(tab.m_SP, "E2"));
			s.Tap(tab.m_btnPutMergeItem);
			Assert.True(s.WaitFor(() => s.ScreenText().Contains("只有品質5以上的裝備才能重鑄")));
			Assert.Null(tab.m_MergeArray[0]);
			s.Tap(Icon(tab.m_SP, "R1"));
			s.Tap(tab.m_btnPutMergeItem);
			Assert.Equal("R1", tab.m_MergeArray[0].m_strGUID);
			s.Tap(tab.m_btnMerge);
			Assert.True(s.WaitSent("mold 2 R1"));
			Assert.True(s.WaitFor(() => tab.m_margeData[0].GetCaption() == "+3"));
			Assert.Equal("-1", tab.m_margeData[1].GetCaption());
			s.Tap(tab.m_btnPutMergeItem);
			Assert.True(s.WaitSent("mold 6 R1"));
			Assert.True(s.WaitFor(() => tab.m_margeData[0].GetCaption() == ""));
		} finally {
			s.Reply("CT_InvDel \"R1\" l:0");
			s.CastleLevel(30);
		}
	}
}
