using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Shop, purchase and settings jobs, each from the city as a player reaches it.
// The player has 5000 gold and 3000 crystal (server.txt [enter]).
public class ShopTests
{
	const int Smithy = 4;

	// The smithy's first button opens the limited shop with the server's stock; buying sends
	// "shop 2 ITEM"; an item dearer than the gold is refused with the code's message.
	[Fact]
	public void SmithyShopBuysAndRefusesWithoutGold()
	{
		GameSession s = GameSession.InCity();
		s.BuildingButton(Smithy, 1);
		Assert.True(s.WaitSent("shop 1 3"));
		Assert.True(s.WaitFor(() => s.Common().IsCurrentTab(eFormCommonTab.eTabPersonShop)));
		cFormPersonShop shop = (cFormPersonShop)s.Common().GetTab(eFormCommonTab.eTabPersonShop);
		Assert.True(s.WaitFor(() => shop.m_ShopList.Count == 2 && s.ScreenText().Contains("青銅劍")));
		Assert.Equal("300", shop.m_pLblMoney.GetCaption());
		Assert.Equal("剩餘數量：5", shop.m_pLblItemNum.GetCaption());
		s.Tap(shop.m_btnUpgrade);
		s.Confirm(0);
		Assert.True(s.WaitSent("shop 2 10201101"));
		Assert.True(s.WaitFor(() => s.ScreenText().Contains("購買成功")));
		Assert.Equal("剩餘數量：4", shop.m_pLblItemNum.GetCaption());

		s.Tap(80 + 20 + 125 + 50, 40 + 60 + 20 + 50);      // the second item: 9000 gold
		Assert.Equal("9000", shop.m_pLblMoney.GetCaption());
		s.Tap(shop.m_btnUpgrade);
		s.Confirm(0);
		Assert.True(s.WaitFor(() => s.ScreenText().Contains("金幣不足")));
		Assert.DoesNotContain("shop 2 10204101", s.Sent);
	}

	// Shown again, the limited shop lists its stock once, with the first item chosen.
	[Fact]
	public void SmithyShopShownAgainListsItOnce()
	{
		GameSession s = GameSession.InCity();
		s.BuildingButton(Smithy, 1);
		Assert.True(s.WaitFor(() => s.Common().IsCurrentTab(eFormCommonTab.eTabPersonShop)));
		cFormPersonShop shop = (cFormPersonShop)s.Common().GetTab(eFormCommonTab.eTabPersonShop);
		Assert.True(s.WaitFor(() => shop.m_ShopList.Count == 2));
		s.Tap(80 + 20 + 125 + 50, 40 + 60 + 20 + 50);      // the second item
		Assert.Equal("9000", shop.m_pLblMoney.GetCaption());
		s.TapTab(eFormCommonTab.eTabItemMall);
		Assert.True(s.WaitSent("shop 4 0"));
		s.TapTab(eFormCommonTab.eTabPersonShop);
		Assert.True(s.WaitFor(() => s.Common().IsCurrentTab(eFormCommonTab.eTabPersonShop) && shop.m_ShopList.Count == 2));
		s.Step(10);
		Assert.Equal(2, shop.m_SP.m_ChildList.length);
		Assert.Equal("300", shop.m_pLblMoney.GetCaption());
	}

	// The top bar's VIP button shows the player's VIP level, the experience to the next one and
	// the benefits page by page.
	[Fact]
	public void VipShowsLevelAndBenefits()
	{
		GameSession s = GameSession.InCity();
		cFormMainTop top = s.Form<cFormMainTop>();
		s.Tap(top.m_VIPBtn);
		cFormVIP vip = s.Form<cFormVIP>();
		Assert.True(s.WaitFor(() => vip.IsVisible()));
		Assert.Contains("VIP等級：0", s.ScreenText());
		Assert.Contains("再累積100點VIP經驗即可成為VIP1", s.ScreenText());
		Assert.Equal("0/100", vip.m_LabelBar.GetCaption());
		Assert.False(vip.m_BtnLast.IsVisible());              // no page below VIP0
		Assert.False(vip.m_BtnVip.IsVisible());               // no top-up without billing
		s.Tap(vip.m_BtnNext);
		Assert.Contains("每日徵收次數+1，每日免費令牌+1。", s.ScreenText());
		Assert.True(vip.m_BtnLast.IsVisible());
		s.Tap(vip.m_BtnExit);
		Assert.False(vip.IsVisible());
	}

	// The top bar's token count buys a token for gold; the spend is asked first, and once
	// "don't ask again" is ticked it goes straight through, after a new start too. Without 5 gold the code
	// offers the store.
	[Fact]
	public void TokenBuyAsksFirstUnlessToldNotTo()
	{
		GameSession s = GameSession.InCity();
		cFormMainTop top = s.Form<cFormMainTop>();
		cFormAskSpend ask = s.Form<cFormAskSpend>();
		main.g_PlayerProp.m_bSpendFlag[4] = false;
		s.Tap(top.m_LblToken);
		Assert.True(s.WaitFor(() => ask.IsVisible()));
		Assert.Contains("是否花費5金幣購買1個令牌？", s.ScreenText());
		Assert.Contains("不再提示", s.ScreenText());
		s.Tap(ask.button[0]);
		Assert.True(s.WaitSent("buy_token 2"));
		Assert.True(s.WaitFor(() => main.g_PlayerProp.iToken == 41));
		Assert.False(main.g_PlayerProp.m_bSpendFlag[4]);

		s.Tap(top.m_LblToken);
		Assert.True(s.WaitFor(() => ask.IsVisible()));
		s.Tap(ask.m_CheckBox);                                // don't ask again
		s.Tap(ask.button[0]);
		Assert.True(main.g_PlayerProp.m_bSpendFlag[4]);
		main.g_PlayerProp.m_bSpendFlag[4] = false;
		s.Form<cFormGameSettings>().OnLanguage();             // a new start reads it back (RemindSetting.txt)
		Assert.True(main.g_PlayerProp.m_bSpendFlag[4]);
		s.Step(20);
		lock (s.Sent) s.Sent.Clear();
		s.Tap(top.m_LblToken);
		Assert.False(ask.IsVisible());
		Assert.True(s.WaitSent("buy_token 2"));

		s.Reply("CT_PropLong w:13 l:3");
		s.Tap(top.m_LblToken);
		cFormMultiUse m = s.Form<cFormMultiUse>();
		Assert.True(s.WaitFor(() => m.IsVisible()));
		Assert.Contains("金幣不足，是否前往儲值？", s.ScreenText());
		s.Tap(m.button[1]);
		s.Reply("CT_PropLong w:13 l:5000");
		main.g_PlayerProp.m_bSpendFlag[4] = false;
		s.Form<cFormGameSettings>().SaveSpendStatus();
	}

	// The top bar counts tokens against the cap (ClientValue TokenMax, the 50 of the do list), and the wait
	// for the next free token (the panel with its timer) shows only below it.
	[Fact]
	public void TokenWaitShowsOnlyBelowTheCap()
	{
		GameSession s = GameSession.InCity();
		cFormMainTop top = s.Form<cFormMainTop>();
		int tokens = main.g_PlayerProp.iToken;
		// The timer (such as 29:57) drawn where the top bar's token wait label is.
		bool TimerShown() => FrameLoop.LastFrame.Any(d => d.Rect.Contains(GameSession.OnScreen(top.m_TokenTimeLabel)) && Regex.IsMatch(d.Text, @"^\d\d:\d\d$"));
		try {
			s.Reply("CT_PropLong w:11 l:49");
			Assert.True(s.WaitFor(() => top.m_InfoLabel[2].GetCaption() == "49/50" && top.m_TokenTimePanel.IsVisible() && TimerShown()));
			s.Reply("CT_PropLong w:11 l:50");
			Assert.True(s.WaitFor(() => top.m_InfoLabel[2].GetCaption() == "50/50" && !top.m_TokenTimePanel.IsVisible() && !TimerShown()));
		} finally {
			s.Reply("CT_PropLong w:11 l:" + tokens);
		}
	}

	// The shop menu's promotion entry (switched on by PromotionCodeOn) opens the web view on
	// the promotion page for this account, server and character; closing it hides the view.
	[Fact]
	public void PromotionOpensWebViewForThePlayer()
	{
		GameSession s = GameSession.InCity();
		s.ShopMenu(eBtnSet.eBtnPromotion);
		cformWebView web = s.Form<cformWebView>();
		Assert.True(s.WaitFor(() => web.IsVisible()));
		Assert.Equal("http://promo.example/promote/index.html?userid=demo&serverCode=s1&roleid=Arthur", web.m_Url);
		Assert.True(WebMediator.IsVisible());
		s.Tap(web.m_Exit);
		Assert.False(web.IsVisible());
		Assert.False(WebMediator.IsVisible());
	}

	static string[] SavedSettings()
	{
		return System.IO.File.ReadAllLines(System.IO.Path.Combine(Application.persistentDataPath, "GameSetting.txt")).Take(7).ToArray();
	}

	// The top bar's settings button: switching off the building labels hides them in the city
	// and is saved to GameSetting.txt, which a new start (or a language change) loads back; the spend
	// page sets the "don't ask again" flags.
	[Fact]
	public void SettingsApplyAndAreSaved()
	{
		GameSession s = GameSession.InCity();
		cFormGameSettings set = s.Form<cFormGameSettings>();
		s.Tap(s.Form<cFormMainTop>().m_SettingBtn);
		Assert.True(s.WaitFor(() => set.IsVisible()));
		Assert.Contains("設定", s.ScreenText());
		Assert.True(set.m_BtnCheck[2].m_bDown);
		s.Tap(set.m_BtnCheck[2]);                             // building labels off
		Assert.False(main.g_PlayerProp.bBuildingLabel);

		s.Tap(set.m_Btn[1]);                                  // the spend page
		Assert.True(set.m_PanelSpend.IsVisible());
		Assert.Contains("購買令牌不再詢問", s.ScreenText());
		s.Tap(130 + 20 + 10 + 30 + 16, 60 + 120 + 90 + 5 + 4 * 50 + 4 + 16);   // row 5: token purchase
		Assert.True(main.g_PlayerProp.m_bSpendFlag[4]);
		s.Tap(130 + 20 + 10 + 30 + 16, 60 + 120 + 90 + 5 + 4 * 50 + 4 + 16);
		Assert.False(main.g_PlayerProp.m_bSpendFlag[4]);

		s.Tap(set.m_BtnExit);
		Assert.False(set.IsVisible());
		Assert.Equal(new[] { "1", "1", "0", "1", "1", "0", "1" }, SavedSettings());
		set.m_BtnCheck[2].m_bDown = true;                     // what a new start has before it loads the file
		set.OnLanguage();
		Assert.False(set.m_BtnCheck[2].m_bDown);

		s.Tap(s.Form<cFormMainTop>().m_SettingBtn);
		Assert.True(s.WaitFor(() => set.IsVisible()));
		s.Tap(set.m_BtnCheck[2]);                             // and back on
		Assert.True(main.g_PlayerProp.bBuildingLabel);
		s.Tap(set.m_BtnExit);
		Assert.Equal("1", SavedSettings()[2]);
	}

	// A spend choice is saved when the settings close and read back where a new start loads them.
	[Fact]
	public void SpendChoicesAreReadBack()
	{
		GameSession s = GameSession.InCity();
		cFormGameSettings set = s.Form<cFormGameSettings>();
		main.g_PlayerProp.m_bSpendFlag[4] = false;
		foreach (bool ticked in new[] { true, false }) {
			s.Tap(s.Form<cFormMainTop>().m_SettingBtn);
			Assert.True(s.WaitFor(() => set.IsVisible()));
			s.Tap(set.m_Btn[1]);                                  // the spend page
			s.Tap(130 + 20 + 10 + 30 + 16, 60 + 120 + 90 + 5 + 4 * 50 + 4 + 16);   // row 5: token purchase
			s.Tap(set.m_BtnExit);
			main.g_PlayerProp.m_bSpendFlag[4] = !ticked;
			set.OnLanguage();                                     // as a new start loads the settings
			Assert.Equal(ticked, main.g_PlayerProp.m_bSpendFlag[4]);
		}
	}

	// The shop menu's store entry opens the mall with the server's stock ("shop 1 2"); an item
	// in stock is bought, one sold out is refused with the code's message; in the crystal shop beside
	// it an item dearer than the crystal is refused.
	[Fact]
	public void MallBuysAndRefusesWhenSoldOut()
	{
		GameSession s = GameSession.InCity();
		s.ShopMenu(eBtnSet.eBtnStore);
		Assert.True(s.WaitFor(() => s.Common().IsCurrentTab(eFormCommonTab.eTabItemMall)));
		Assert.True(s.WaitSent("shop 1 2"));
		cFormItemMall mall = (cFormItemMall)s.Common().GetTab(eFormCommonTab.eTabItemMall);
		s.Tap(80 + 20 + 20 + 50, 40 + 60 + 20 + 50);          // the first item
		Assert.True(s.WaitFor(() => mall.m_pLblItemNum.GetCaption() == "6/10"));
		Assert.Equal("500", mall.m_pLblMoney.GetCaption());
		Assert.Contains("皮盔", s.ScreenText());
		s.Tap(mall.m_btnUpgrade);
		s.Confirm(0);
		Assert.True(s.WaitSent("shop 2 10202101"));
		Assert.True(s.WaitFor(() => s.ScreenText().Contains("購買成功")));

		s.Tap(80 + 20 + 125 + 50, 40 + 60 + 20 + 50);         // the second: sold out today
		Assert.Equal("0/5", mall.m_pLblItemNum.GetCaption());
		s.Tap(mall.m_btnUpgrade);
		s.Confirm(0);
		Assert.True(s.WaitFor(() => s.ScreenText().Contains("商品已售完")));
		Assert.DoesNotContain("shop 2 10201101", s.Sent);

		cGUITabControl strip = s.Common().m_Tab;                      // the crystal shop beside it
		int i = strip.m_TabIndexList.Cast<eFormCommonTab>().ToList().IndexOf(eFormCommonTab.eTabShop);
		s.Tap(s.Common().m_Rect.x + strip.m_Rect.x + strip.m_TabRect.x + strip.m_TabRect.width * (i + 0.5f), s.Common().m_Rect.y + strip.m_Rect.y + strip.m_TabRect.y + strip.m_TabRect.height / 2);
		Assert.True(s.WaitFor(() => s.Common().IsCurrentTab(eFormCommonTab.eTabShop)));
		Assert.True(s.WaitSent("shop 1 1"));
		cFormShop crystal = (cFormShop)s.Common().GetTab(eFormCommonTab.eTabShop);
		s.Tap(80 + 20 + 125 + 50, 40 + 60 + 20 + 50);         // 9999 crystal: more than the player has
		Assert.Equal("9999", crystal.m_pLblMoney.GetCaption());
		s.Tap(crystal.m_btnUpgrade);
		s.Confirm(0);
		s.Step(10);
		Assert.DoesNotContain("shop 2 10204101", s.Sent);           // refused (the levy question it asks is hidden again by the closing confirmation)
	}

	// Store side: gem purchase in a store build (main.__define_IAP__, set by the tests). The billing
	// stand-in pays nothing; only a test's own TestSetBilling lists products (or hands a receipt).
	// The top bar of a store build asks the server for billing ("siap 4 2"): the key starts billing, which
	// reports it is up ("siap 6"), and the server's products are looked up in billing; the top bar's store
	// button opens the store with them.
	static cFormStoreAndroid OpenStore(GameSession s, string receipt)
	{
		main.__define_IAP__ = true;
		main.g_AndroidIAB.TestSetBilling(new[] { "gem_60", "gem_300" }, new[] { "寶石 60", "寶石 300" }, new[] { "NT$30", "NT$150" }, receipt, "SIGNATURE");
		cFormMainTop top = s.Form<cFormMainTop>();
		top.Hide(); top.Show();
		Assert.True(s.WaitSent("siap 4 2 null null null null"));
		Assert.True(s.WaitSent("siap 6 null"));
		Assert.True(s.WaitFor(() => main.g_AndroidIAB.GetIsIventorySuccess()));
		s.Tap(top.m_StoreBtn);
		cFormStoreAndroid store = s.Form<cFormStoreAndroid>();
		Assert.True(s.WaitFor(() => store.IsVisible()));
		lock (s.Sent) s.Sent.Clear();
		return store;
	}

	// Back to a plain build with the unpaid stand-in, and the top bar and store as a fresh game has them.
	static void RestoreStore(GameSession s)
	{
		main.__define_IAP__ = false;
		GameObject go = main.g_AndroidIAB.gameObject;
		Object.DestroyImmediate(main.g_AndroidIAB);
		main.g_AndroidIAB = go.AddComponent<AndroidIAB>();
		cFormMainTop top = s.Form<cFormMainTop>();
		top.IsSupportAgain = true;
		top.IsReNewConnectServerGoogleIAB = false;
		s.Form<cFormVIP>().m_BtnVip.Hide();
		s.Form<cFormStoreAndroid>().inventory.Clear();
		s.Form<cFormStoreAndroid>().c_consumeitem.Clear();
		s.Form<cFormStoreAndroid>().Hide();
	}

	// Taps product i: the store's two-column grid in its scroll panel (the copied panels keep the form as parent).
	static void TapProduct(GameSession s, int i) { s.Tap(180 + 20 + 10 + 280 * i + 130, 100 + 100 + 10 + 40); }

	static string Kept() { return cStringTable.ParseFilePath(main.g_BuyAndroidFileName); }

	// The store lists billing's titles and prices; a chosen product is announced ("siap 2"), the server lets
	// it start, billing ends unpaid ("siap 3") and the server closes the attempt: nothing is granted, and
	// the store stays open as it was (the code shows no message of its own for it).
	[Fact]
	public void GemPurchaseEndsUnpaid()
	{
		GameSession s = GameSession.InCity();
		try {
			cFormStoreAndroid store = OpenStore(s, null);
			Assert.Contains(main.g_StringTable.GetMessage("UIStoreMessageTitle_001"), s.ScreenText());
			Assert.Contains("寶石 300", s.ScreenText());
			Assert.Contains("NT$150", s.ScreenText());
			int crystal = main.g_PlayerProp.iResCrystal;
			TapProduct(s, 0);
			Assert.True(s.WaitSent("siap 2 gem_60 0 0 0 0"));
			Assert.True(s.WaitSent("siap 3 0 0 0 0 0"));
			Assert.True(s.WaitFor(() => !store.pendingbtnbill));
			Assert.DoesNotContain(s.Sent, c => c.StartsWith("siap 1"));
			Assert.False(File.Exists(Kept()));
			Assert.Equal(crystal, main.g_PlayerProp.iResCrystal);
			Assert.Contains(main.g_StringTable.GetMessage("UIStoreMessageMsg_001"), s.ScreenText());
		}
		finally { RestoreStore(s); }
	}

	// A receipt that billing hands over (the test's own) is sent to the server with its signature and kept
	// on disk; the server refuses it and the kept copy is dropped: nothing is granted.
	[Fact]
	public void UnpaidReceiptIsRefused()
	{
		GameSession s = GameSession.InCity();
		try {
			cFormStoreAndroid store = OpenStore(s, "{\"orderId\":\"T-1\"}");
			int crystal = main.g_PlayerProp.iResCrystal;
			TapProduct(s, 1);
			Assert.True(s.WaitSent("siap 1 gem_300 {\"orderId\":\"T-1\"} SIGNATURE 2 null"));
			Assert.True(s.WaitFor(() => !store.pendingbtnbill && !File.Exists(Kept())));
			Assert.Equal(crystal, main.g_PlayerProp.iResCrystal);
		}
		finally { RestoreStore(s); }
	}

	// Platform side: the pay SDKs are Java bridges that do nothing here; these probes only record
	// what the game hands them.
	class PayProbe : Brirovo
	{
		public string Paid;
		public override void Pay(string extinfo) { Paid = extinfo; base.Pay(extinfo); }
		public override void SpecificPay(string extinfo, string num) { Paid = extinfo + " " + num; base.SpecificPay(extinfo, num); }
	}

	class StoreProbe : ralvilorPlatform
	{
		public string Store;
		public override void OpenStore(string account, string creditId, string serverCode, string role, string lv) { Store = string.Join(" ", account, creditId, serverCode, role, lv); base.OpenStore(account, creditId, serverCode, role, lv); }
	}

	static void RestorePlatform(GameSession s)
	{
		main.__define_Brirovo__ = main.__define_ralvilor__ = main.__define_yyh__ = false;
		if (main.g_Brirovo) Object.DestroyImmediate(main.g_Brirovo);
		if (main.g_ralvilorPlatform) Object.DestroyImmediate(main.g_ralvilorPlatform);
		main.g_Brirovo = null;
		main.g_ralvilorPlatform = null;
		System.IO.File.Delete(cStringTable.ParseFilePath("PromptValue.txt"));   // written by Brirovo.Init
		s.Form<cFormMoneyPurchase>().Hide();
	}

	// The shop menu's purchase entry sends "buy_gem 7"; the server's serial goes to the platform's pay
	// (Brirovo) or store (ralvilor) with the player's account, world, name and level; nothing is granted.
	[Fact]
	public void PurchaseEntryHandsTheServerSerialToThePlatform()
	{
		GameSession s = GameSession.InCity();
		GameObject root = main.g_DesktopGame.gameObject;
		int crystal = main.g_PlayerProp.iResCrystal;
		try {
			main.__define_Brirovo__ = true;
			PayProbe pay = root.AddComponent<PayProbe>();
			main.g_Brirovo = pay;
			Purchase(s);
			Assert.True(s.WaitFor(() => pay.Paid != null));
			Assert.Equal("880001", pay.Paid);

			RestorePlatform(s);
			main.__define_ralvilor__ = true;
			StoreProbe store = root.AddComponent<StoreProbe>();
			main.g_ralvilorPlatform = store;
			Purchase(s);
			Assert.True(s.WaitFor(() => store.Store != null));
			Assert.Equal("demo 880001 s1 Arthur " + main.g_PlayerProp.iLevel, store.Store);
			Assert.Equal(crystal, main.g_PlayerProp.iResCrystal);
		}
		finally {
			RestorePlatform(s);
		}
	}

	static void Purchase(GameSession s)
	{
		int sent;
		lock (s.Sent) sent = s.Sent.Count(c => c == "buy_gem 7");
		s.ShopMenu(eBtnSet.eBtnPurchase);
		Assert.True(s.WaitFor(() => { lock (s.Sent) return s.Sent.Count(c => c == "buy_gem 7") > sent; }));
	}

	// On the yyh/pp/ky channels the serial opens the amount form: an empty, zero or too large amount is
	// refused with the form's own message; a good one goes to the platform's pay with the serial, unpaid.
	[Fact]
	public void AmountFormRefusesBadAmounts()
	{
		GameSession s = GameSession.InCity();
		int crystal = main.g_PlayerProp.iResCrystal;
		try {
			main.__define_Brirovo__ = main.__define_yyh__ = true;
			PayProbe pay = main.g_DesktopGame.gameObject.AddComponent<PayProbe>();
			main.g_Brirovo = pay;
			s.Reply("CT_TelviraAddPoint l:880002");
			cFormMoneyPurchase form = s.Form<cFormMoneyPurchase>();
			Assert.True(s.WaitFor(() => form.IsVisible()));
			Assert.Contains("請輸入儲值金額。", s.ScreenText());
			foreach (var bad in new[] { ("", "請輸入數字。"), ("0", "金額需大於0。"), ("10000000", "金額過大。") }) {
				s.Tap(form.m_Edit); s.Type(bad.Item1);
				s.Tap(form.m_Btn);
				Assert.Contains(bad.Item2, s.ScreenText());
				Assert.True(form.IsVisible());
			}
			Assert.Null(pay.Paid);
			s.Tap(form.m_Edit); s.Type("300");
			s.Tap(form.m_Btn);
			Assert.Equal("880002 300", pay.Paid);
			Assert.False(form.IsVisible());
			Assert.Equal(crystal, main.g_PlayerProp.iResCrystal);
		}
		finally {
			RestorePlatform(s);
		}
	}
}
