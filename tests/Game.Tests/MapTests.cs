// World map jobs: the 2D world, region and resource maps (MainBottom's map button, cFormBtnSet),
// castle info and development, regions (messages, trade), resource areas and the kingdom choice. The maps
// come from the server's CT_NewMap and CT_CastleShow (stubs/GameServer/data/server.txt answers ST_Recall and
// ST_Look as "recall ..." and "look GUID") and KOGD/GameData Map2D, MapSlot, MapIcon, WorldCastle, ResArea.
using System.Linq;
using UnityEngine;
using Xunit;
using static GameSession;

public class MapTests
{
	const string Hero = "CT_FormInit b:1 [1 [9 10101001 0 0 0 0 0 0 0 0]]";
	const string NoHero = "CT_FormInit b:1 [1 [9 0 0 0 0 0 0 0 0 0]]";

	/// <summary>The player's castle is 許昌 (10604002), serving kingdom 1, with 3000 crystals, as the server
	/// says on entering (other tests may have changed them).</summary>
	static void Player(GameSession s)
	{
		s.Reply("CT_PropLong w:36 l:10604002");
		s.Reply("CT_PropShort w:2 w:1");
		s.Reply("CT_PropLong w:14 l:3000");
	}

	/// <summary>Opens the map chooser from the bottom bar and picks one map.</summary>
	static void OpenMap(GameSession s, eBtnSet map)
	{
		Player(s);
		s.ChooseMap(map);
		s.WaitFor(() => !s.Form<cFormLoadAni>().IsVisible());
		s.Step(5);
	}

	/// <summary>Taps the map icon drawn just before the label with this name.</summary>
	static void TapIcon(GameSession s, string name)
	{
		var f = FrameLoop.LastFrame;
		int i = Enumerable.Range(1, f.Count - 1).First(k => f[k].Text == name && f[k - 1].Kind == "Button" && string.IsNullOrEmpty(f[k - 1].Text));
		s.Tap(f[i - 1].Rect.center.x, f[i - 1].Rect.center.y);
	}

	/// <summary>Opens the world map and taps this castle's icon; returns its info form, shown.</summary>
	static cFormWorldInfo CastleInfo(GameSession s, string castle)
	{
		OpenMap(s, eBtnSet.eBtnWorld);
		TapIcon(s, castle);
		cFormWorldInfo info = s.Form<cFormWorldInfo>();
		Assert.True(s.WaitFor(() => info.IsVisible()));
		return info;
	}

	/// <summary>Taps the n-th icon the map drew (its buttons follow the background texture).</summary>
	static void TapSlot(GameSession s, int n)
	{
		Rect r = FrameLoop.LastFrame.SkipWhile(d => d.Kind != "Texture" || d.Rect.width < 900).Where(d => d.Kind == "Button").ElementAt(n).Rect;
		s.Tap(r.center.x, r.center.y);
	}

	/// <summary>Back in the city, as the other groups' tests expect (the server's city map).</summary>
	static void Home(GameSession s)
	{
		if (main.g_PlayerProp.iAreaType != 6)
			s.Reply("CT_NewMap l:11805001 l:11805001 w:0 w:0");
		s.WaitFor(() => main.g_PlayerProp.iAreaType == 6);
		GameSession.InCity();
	}

	static void TapPopup(GameSession s, int button) { s.Tap(GameSession.Find(s.Form<cFormMultiUse>(), "Button", button)); }

	// The map button offers the maps the city allows; each map draws the server's icons and labels,
	// and the region map pages.
	[Fact]
	public void MapButtonOpensTheWorldAndPagedRegionMaps()
	{
		GameSession s = GameSession.InCity();
		try {
			Player(s);
			s.Tap(s.Form<cFormMainBottom>().m_BaseBtnArray[0]);
			cFormBtnSet set = s.Form<cFormBtnSet>();
			Assert.True(set.IsVisible());
			Assert.Equal(new[] { eBtnSet.eBtnWorld, eBtnSet.eBtnRegion, eBtnSet.eBtnResource }, set.m_Btn.Cast<cGUIPanel>().Select(b => (eBtnSet)b.m_iTag));

			s.Tap(set.m_BtnIcon[(int)eBtnSet.eBtnWorld]);
			Assert.True(s.WaitSent("recall 11801 0 0"));
			s.WaitFor(() => main.g_PlayerProp.iAreaType == 1);
			s.Step(5);
			Assert.Contains("許昌", s.ScreenText());
			Assert.Contains("成都", s.ScreenText());

			OpenMap(s, eBtnSet.eBtnRegion);
			Assert.Contains("許昌領地 第1頁", s.ScreenText());
			Assert.Contains("孫權", s.ScreenText());
			cFormSwitchPage page = s.Form<cFormSwitchPage>();
			Assert.True(page.IsVisible());
			s.Tap(page.m_btn[(int)cFormSwitchPage.eBTN.PRIGHT]);
			Assert.True(s.WaitSent("recall 11802 11802001 2"));
			s.WaitFor(() => main.g_PlayerProp.iAreaCurPage == 2);
			s.Step(5);
			Assert.Contains("許昌領地 第2頁", s.ScreenText());
			Assert.Contains("劉備", s.ScreenText());
			Assert.DoesNotContain("孫權", s.ScreenText());
			// The last page offers no page further on.
			Assert.False(page.m_btn[(int)cFormSwitchPage.eBTN.PRIGHT].IsVisible());
		} finally {
			Home(s);
		}
	}

	// A finger sliding along a region's page bar turns the page: to the left the next one, to the
	// right the one before.
	[Fact]
	public void SlideOnThePageBarTurnsThePage()
	{
		GameSession s = GameSession.InCity();
		try {
			OpenMap(s, eBtnSet.eBtnRegion);
			Rect bar = s.Form<cFormSwitchPage>().m_Rect;
			float y = bar.y + bar.height / 2;
			FrameLoop.Drag(800, y, 300, y, 10);
			Assert.True(s.WaitSent("recall 11802 11802001 2"));
			Assert.True(s.WaitFor(() => main.g_PlayerProp.iAreaCurPage == 2));
			FrameLoop.Drag(300, y, 800, y, 10);
			Assert.True(s.WaitSent("recall 11802 11802001 1"));
		} finally {
			Home(s);
			main.g_CityManager.GetCamOrbit().GetComponent<Script_CameraOrbit>().ResetCamera();
		}
	}

	// Two fingers pinching on the world map zoom it by 0.0005 a pixel of their distance's change,
	// within the desktop's zoom limits (0.24 to 0.53).
	[Fact]
	public void PinchZoomsTheWorldMap()
	{
		GameSession s = GameSession.InCity();
		try {
			OpenMap(s, eBtnSet.eBtnWorld);
			c2DMapDrawInterface map = main.g_2DMapManager.GetCurrentMap().m_pDrawHandle;
			Assert.Equal(0.53f, map.GetScale(), 3);
			FrameLoop.Pinch(480, 320, 400, 200, 10);   // 20 px closer a frame
			s.Step(14);
			Assert.Equal(0.43f, map.GetScale(), 3);
			FrameLoop.Pinch(480, 320, 200, 800, 10);
			s.Step(14);
			Assert.Equal(0.53f, map.GetScale(), 3);
		} finally {
			Home(s);
			main.g_CityManager.GetCamOrbit().GetComponent<Script_CameraOrbit>().ResetCamera();
		}
	}

	// A finger dragged on the world map (Map2D: 2x2 pages of 2048, larger than the screen at every
	// zoom) moves it with the finger: 300 px at the control's speed of 100 a second, 1/60 s a frame, twice the
	// zoom of 0.53, is 531 px.
	[Fact]
	public void DragMovesTheWorldMap()
	{
		GameSession s = GameSession.InCity();
		try {
			OpenMap(s, eBtnSet.eBtnWorld);
			Rect Castle() => FrameLoop.LastFrame.First(d => d.Text == "許昌").Rect;
			Rect before = Castle();
			FrameLoop.Drag(800, 400, 500, 400, 10);
			s.Step(14);
			Assert.InRange(before.x - Castle().x, 530f, 532f);
			Assert.Equal(before.y, Castle().y, 1);
		} finally {
			Home(s);
		}
	}

	// A typed page number must be a number (the code's own message), and is kept within the pages.
	[Fact]
	public void PageInputRefusesTextAndKeepsWithinThePages()
	{
		GameSession s = GameSession.InCity();
		try {
			OpenMap(s, eBtnSet.eBtnRegion);
			s.Tap(s.Form<cFormSwitchPage>().m_btn[(int)cFormSwitchPage.eBTN.INPUT_PAGE]);
			cFormInputPage input = s.Form<cFormInputPage>();
			Assert.True(input.IsVisible());
			Assert.Contains("請輸入頁數(1~2)", s.ScreenText());
			s.Tap(input.m_edit); s.Type("abc");
			s.Tap(input.m_btn[0]);
			Assert.Contains(Msg("inputpage_0002"), s.ScreenText());
			s.Tap(input.m_edit); s.Type("9");
			s.Tap(input.m_btn[0]);
			Assert.True(s.WaitSent("recall 11802 11802001 2"));
		} finally {
			Home(s);
		}
	}

	/// <summary>A form's value stands on its title's row, right of it.</summary>
	static void Beside(cGUILabel title, cGUILabel value)
	{
		Assert.Equal(title.m_Rect.y, value.m_Rect.y);
		Assert.True(value.m_Rect.x >= title.m_Rect.xMax, title.m_strCaption + " / " + value.m_strCaption);
	}

	// A castle's icon shows its info from the server; the player's own castle can be developed.
	[Fact]
	public void CastleIconShowsInfoAndDevelopsTheCastle()
	{
		GameSession s = GameSession.InCity();
		try {
			cFormWorldInfo info = CastleInfo(s, "許昌");
			Assert.True(s.WaitSent("look W2"));
			s.Step(3);
			Assert.Equal("許昌", info.m_labTitle.m_strCaption);
			Assert.Equal(new[] { "Arthur", "魏", "10", "10%", "開放" }, info.m_labVal.Take(5).Select(l => l.m_strCaption));
			Assert.All(Enumerable.Range(0, 6), i => Beside(info.m_labTex[i], info.m_labVal[i]));

			s.Tap(info.m_btn[3]);
			cFormDevelop dev = s.Form<cFormDevelop>();
			Assert.True(dev.IsVisible());
			// Commerce 5000 at x2000 costs 5000 x 2000 / 10000 crystals.
			Assert.Equal(new[] { "商業", "x2000", "1000" }, dev.m_labVal.Select(l => l.m_strCaption));
			Assert.All(Enumerable.Range(0, 3), i => Beside(dev.m_labInfo[i], dev.m_labVal[i]));
			s.Tap(dev.m_btn[0]);
			Assert.True(s.WaitSent("world_castle 10 W2 1 3"));
			Assert.True(s.WaitFor(() => main.g_PlayerProp.iResCrystal == 2000));
			Assert.False(dev.IsVisible());
		} finally {
			Home(s);
		}
	}

	// A castle's info left open goes when the player leaves the world map through the map chooser.
	[Fact]
	public void LeavingTheWorldMapClosesTheCastleInfo()
	{
		GameSession s = GameSession.InCity();
		try {
			cFormWorldInfo info = CastleInfo(s, "洛陽");
			OpenMap(s, eBtnSet.eBtnMain);
			Assert.Equal(6, main.g_PlayerProp.iAreaType);
			Assert.False(info.IsVisible());
		} finally {
			Home(s);
		}
	}

	// A trait whose value at the power has under five digits (here 0) costs 0 crystals.
	[Fact]
	public void DevelopingATraitOfZeroCostsNothing()
	{
		GameSession s = GameSession.InCity();
		try {
			cFormWorldInfo info = CastleInfo(s, "許昌");
			s.Reply("CT_WorldCastleInfo b:2 b:1 b:1 b:1 b:0 l:0 l:20000 l:300000 l:140000 l:350000");
			Assert.True(s.WaitFor(() => info.m_CastleData.iBusiness == 0));
			s.Tap(info.m_btn[3]);
			cFormDevelop dev = s.Form<cFormDevelop>();
			Assert.Equal("0", dev.m_labVal[2].m_strCaption);
			Assert.Equal(0, dev.m_Val);
			s.Tap(GameSession.Find(dev, "close"));
			Assert.False(dev.IsVisible());
		} finally {
			Home(s);
		}
	}

	// Developing needs the crystals (the code offers a levy), and migrating to a castle of a lower
	// level is refused with the code's own message.
	[Fact]
	public void DevelopWithoutCrystalsAndMigratingDownAreRefused()
	{
		GameSession s = GameSession.InCity();
		try {
			cFormWorldInfo info = CastleInfo(s, "許昌");
			s.Tap(info.m_btn[3]);
			cFormDevelop dev = s.Form<cFormDevelop>();
			s.Tap(dev.m_btnA[1]);	// trade: 20000 x 2000 / 10000 = 4000 crystals
			Assert.Equal("貿易", dev.m_labVal[0].m_strCaption);
			s.Tap(dev.m_btn[0]);
			Assert.True(s.Form<cFormMultiUse>().IsVisible());
			Assert.Contains(Msg("commontab_mining_0022"), s.ScreenText());
			Assert.DoesNotContain(s.Sent, c => c.StartsWith("world_castle 10"));
			TapPopup(s, 1);

			TapIcon(s, "洛陽");
			s.WaitFor(() => info.IsVisible());
			s.Tap(info.m_btn[2]);
			Assert.Contains("無法遷往等級限制較低的城池", s.ScreenText());
			Assert.DoesNotContain(s.Sent, c => c.StartsWith("world_castle 2"));
		} finally {
			Home(s);
		}
	}

	// The own region shows its lord's message, a new message is sent and shows; the trading post
	// trades.
	[Fact]
	public void RegionTakesAMessageAndTrades()
	{
		GameSession s = GameSession.InCity();
		try {
			OpenMap(s, eBtnSet.eBtnRegion);
			TapIcon(s, "Arthur");
			Assert.True(s.WaitSent("look R1"));
			cFormRegionAreaInfo region = s.Form<cFormRegionAreaInfo>();
			Assert.True(s.WaitFor(() => region.IsVisible()));
			s.Step(3);
			Assert.Equal("Lv.12 [魏國領地]Arthur", region.m_labText[0].m_strCaption);
			Assert.Contains("歡迎來訪", s.ScreenText());
			Assert.Equal(new[] { "回城", "門客", "留言" }, region.m_btn.Skip(1).Take(3).Select(b => b.m_strCaption));

			s.Tap(region.m_btn[3]);
			cFormInputMsg input = s.Form<cFormInputMsg>();
			Assert.True(input.IsVisible());
			s.Tap(input.m_editBox); s.Type("明日出征");
			s.Tap(input.m_btn[0]);
			Assert.True(s.WaitSent("region_area 3 明日出征"));
			Assert.True(s.WaitFor(() => region.IsVisible()));
			s.Step(3);
			Assert.Contains("明日出征", s.ScreenText());
			region.Hide(); s.Step(3);

			TapIcon(s, "商隊");
			cFormTrade trade = s.Form<cFormTrade>();
			Assert.True(s.WaitFor(() => trade.IsVisible()));
			s.Step(3);
			Assert.Equal("110%", trade.m_labCol[0, 0].m_strCaption);
			Assert.Equal("5", trade.m_labCol[1, 0].m_strCaption);
			// Each column's rate and amount on their titles' rows, its trade button under it.
			Assert.All(Enumerable.Range(0, 4), c => {
				Beside(trade.m_labRow[0], trade.m_labCol[0, c]);
				Beside(trade.m_labRow[1], trade.m_labCol[1, c]);
				Assert.Equal(trade.m_labCol[0, c].m_Rect.x, trade.m_btn[c + 1].m_Rect.x);
			});
			// Nothing left to trade in the third column: its button is off.
			Assert.False(trade.m_btn[3].m_bEnabled);
			s.Tap(trade.m_btn[1]);
			Assert.True(s.WaitSent("region_area 11 R4"));
			Assert.True(s.WaitFor(() => trade.m_labCol[1, 0].m_strCaption == "4"));
			Assert.Equal(2500, main.g_PlayerProp.iResCrystal);
		} finally {
			Home(s);
		}
	}

	// A foreign region can be attacked only with heroes in the formation (the code's own message).
	[Fact]
	public void AttackingARegionNeedsAHeroInTheFormation()
	{
		GameSession s = GameSession.InCity();
		try {
			s.Reply(NoHero);
			OpenMap(s, eBtnSet.eBtnRegion);
			TapIcon(s, "孫權");
			cFormRegionAreaInfo region = s.Form<cFormRegionAreaInfo>();
			Assert.True(s.WaitFor(() => region.IsVisible()));
			Assert.Equal("攻擊", region.m_btn[1].m_strCaption);
			s.Tap(region.m_btn[1]);
			Assert.Contains(Msg("formationhero_0003"), s.ScreenText());
			Assert.DoesNotContain(s.Sent, c => c.StartsWith("region_area 6"));
		} finally {
			Home(s);
		}
	}

	// An unowned resource area is occupied (after the code's own refusal without heroes) and given up.
	[Fact]
	public void ResourceAreaIsOccupiedAndGivenUp()
	{
		GameSession s = GameSession.InCity();
		try {
			s.Reply(NoHero);
			OpenMap(s, eBtnSet.eBtnResource);
			TapSlot(s, 0);
			Assert.True(s.WaitSent("look A1"));
			cFormResource res = s.Form<cFormResource>();
			Assert.True(s.WaitFor(() => res.IsVisible()));
			s.Step(3);
			Assert.Equal("鐵礦", res.m_labTitle.m_strCaption);
			Assert.Equal("Lv.0 無人佔領", res.m_labText[3].m_strCaption);
			Assert.Equal("佔領", res.m_btn[1].m_strCaption);
			s.Tap(res.m_btn[1]);
			Assert.Contains(Msg("formationhero_0003"), s.ScreenText());
			Assert.DoesNotContain(s.Sent, c => c.StartsWith("area_resource"));
			TapPopup(s, 2);

			s.Reply(Hero);
			s.Tap(res.m_btn[1]);
			// The heroes lack more troops than the reserve holds: the code asks, and the player goes anyway.
			Assert.Contains(Msg("raid03_0004"), s.ScreenText());
			TapPopup(s, 0);
			Assert.True(s.WaitSent("area_resource 1 A1"));
			Assert.True(s.WaitFor(() => res.IsVisible() && res.m_labText[3].m_strCaption == "Lv.30 Arthur"));
			Assert.Equal("放棄", res.m_btn[1].m_strCaption);
			s.Tap(res.m_btn[1]);
			Assert.Contains(Msg("formationhero_0007"), s.ScreenText());
			TapPopup(s, 0);
			Assert.True(s.WaitSent("area_resource 2 A1"));
		} finally {
			Home(s);
		}
	}

	// Migrating to a city open to every kingdom brings the server's kingdom prompt; OK needs a
	// choice (the code's own message), then the choice is sent and the player serves that kingdom there.
	[Fact]
	public void MigratingAsksForAKingdom()
	{
		GameSession s = GameSession.InCity();
		try {
			cFormWorldInfo info = CastleInfo(s, "成都");
			s.Tap(info.m_btn[2]);
			Assert.True(s.WaitSent("world_castle 2 W3"));
			cFormSelectKingdom kd = s.Form<cFormSelectKingdom>();
			Assert.True(s.WaitFor(() => kd.IsVisible()));
			Assert.Contains("請選擇效忠的國家", s.ScreenText());
			s.Tap(kd.m_btn);
			Assert.Contains(Msg("selectkingdom_4000"), s.ScreenText());
			s.Tap(kd.m_label[1]);
			Assert.Contains("蜀國：仁德之師", s.ScreenText());
			s.Tap(kd.m_btn);
			Assert.True(s.WaitSent("world_castle 7 W3"));
			Assert.True(s.WaitFor(() => main.g_PlayerProp.PlayerKD == 2 && main.g_PlayerProp.iMyCastleID == 10604003));
			Assert.False(kd.IsVisible());
		} finally {
			Home(s);
			s.Reply("CT_PropLong w:36 l:10604002");
			s.Reply("CT_PropShort w:2 w:1");
		}
	}
}
