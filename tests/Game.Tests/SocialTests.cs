using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Chat, mail, events and the parts that run by themselves, from the city as a player reaches them.
public class SocialTests
{
	// The bottom bar's chat button opens the channel window; a line goes out as ST_Channel and the
	// server's echo shows in the window.
	[Fact]
	public void ChatButtonSendsLineAndShowsEcho()
	{
		GameSession s = GameSession.InCity();
		s.Tap(s.BottomButton(7));
		cFormChannel chat = s.Form<cFormChannel>();
		Assert.True(s.WaitFor(() => chat.IsVisible()));
		s.Tap(chat.m_CompInput); s.Type("hello all");
		s.Tap(chat.m_CompSend);
		Assert.True(s.WaitSent("channel 2  hello all"));   // ST_Channel: the server sends the line back
		Assert.True(s.WaitFor(() => s.ScreenText().Contains("hello all")));
	}

	// A whisper needs a target name: without one the window shows the code's own hint and sends nothing.
	[Fact]
	public void WhisperWithoutNameIsNotSent()
	{
		GameSession s = GameSession.InCity();
		s.Tap(s.BottomButton(7));
		cFormChannel chat = s.Form<cFormChannel>();
		Assert.True(s.WaitFor(() => chat.IsVisible()));
		s.Tap(chat.btnSelectChannel);
		cFormChannelSelect sel = s.Form<cFormChannelSelect>();
		Assert.True(sel.IsVisible());
		s.Tap(sel.m_btnFunc[0]);                           // whisper
		s.Tap(chat.m_CompInput); s.Type("psst");
		s.Tap(chat.m_CompSend);
		Assert.Contains("請輸入私聊對象的名稱。", s.ScreenText());
		Assert.DoesNotContain(s.Sent, c => c.Contains("32779"));
		s.Tap(chat.btnSelectChannel);
		s.Tap(sel.m_btnFunc[1]);                           // back to the area channel
	}

	// The word filter: the file server's UpdateList.txt names Filter.txt, which the game keeps where the chat
	// form reads it into main.g_MsgFilter; each listed word is masked in a chat line from the server.
	[Fact]
	public void FilterMasksListedWords()
	{
		GameSession s = GameSession.InCity();
		Assert.True(System.IO.File.Exists(cStringTable.ParseFilePath("/Resources/KOGD/Message/GB/Filter.txt")));
		s.Tap(s.BottomButton(7));
		s.Reply("CT_Channel b:5 \"Bob\" \"oh darn it, darn again\" ba: b:0 {}");
		Assert.True(s.WaitFor(() => s.ScreenText().Contains("oh *** it, *** again")));
	}

	// A chat line whose item tag has no number for an id still shows the rest of the line.
	[Fact]
	public void ChatLineWithItemTagWithoutIdShows()
	{
		GameSession s = GameSession.InCity();
		s.Tap(s.BottomButton(7));
		s.Reply("CT_Channel b:5 \"Bob\" \"look at [item:sword] here\" ba: b:0 {}");
		s.Reply("CT_Channel b:5 \"Bob\" \"and [item:shield] there\" ba: b:1 {}");
		Assert.True(s.WaitFor(() => s.ScreenText().Contains(" here") && s.ScreenText().Contains(" there")));
	}

	static cFormCommonTabMailBox OpenMail(GameSession s)
	{
		s.Tap(s.BottomButton(6));
		cFormBtnSet menu = s.Form<cFormBtnSet>();
		Assert.True(menu.IsVisible());
		s.Tap(menu.m_BtnIcon[(int)eBtnSet.eBtnMail]);
		cFormCommon common = s.Form<cFormCommon>();
		Assert.True(s.WaitFor(() => common.IsCurrentTab(eFormCommonTab.eTabSysMail)));
		return (cFormCommonTabMailBox)common.GetTab(eFormCommonTab.eTabSysMail);
	}

	// The function menu's mail button lists system mail from "mailbox 1 1"; a row reads it
	// ("mailbox 2 1 M1") and the read page's delete button sends "mailbox 4 1 M1".
	[Fact]
	public void MailButtonListsReadsAndDeletesMail()
	{
		GameSession s = GameSession.InCity();
		cFormCommonTabMailBox mail = OpenMail(s);
		Assert.True(s.WaitFor(() => mail.NodeList.length == 1));
		s.Step(5);
		Assert.Contains("Welcome", s.ScreenText());
		s.Tap(((cFormCommonTabMailBox.ListNode)mail.NodeList[0]).m_base);
		Assert.True(s.WaitSent("mailbox 2 1 M1"));
		Assert.True(s.WaitFor(() => s.ScreenText().Contains("Welcome to the city, Arthur.")));
		s.Tap(mail.readBtn);
		Assert.True(s.WaitSent("mailbox 4 1 M1"));
		Assert.True(s.WaitFor(() => s.ScreenText().Contains("沒有郵件")));
	}

	// 清空 drops the selected row too: a row of the fewer mails that come later still reads its mail.
	[Fact]
	public void MailClearedThenNewRowReads()
	{
		GameSession s = GameSession.InCity();
		cFormCommonTabMailBox mail = OpenMail(s);
		s.Step(10);
		s.Reply("CT_MailBox b:3 [1 [[\"C1\" 1800000200 \"GM\" \"One\"] [\"C2\" 1800000100 \"GM\" \"Two\"]]] {}");
		Assert.True(s.WaitFor(() => mail.NodeList.length >= 2));
		s.Tap(((cFormCommonTabMailBox.ListNode)mail.NodeList[1]).m_base);
		Assert.True(s.WaitSent("mailbox 2 1 C2"));
		s.Tap(mail.m_btn[1]);                              // 清空
		s.Confirm(0);
		Assert.True(s.WaitSent("mailbox 5 1"));
		s.Reply("CT_MailBox b:3 [1 [[\"C3\" 1800000300 \"GM\" \"Three\"]]] {}");
		Assert.True(s.WaitFor(() => mail.NodeList.length == 1));
		s.Tap(((cFormCommonTabMailBox.ListNode)mail.NodeList[0]).m_base);
		Assert.True(s.WaitSent("mailbox 2 1 C3"));
		// The server's cancel of mails drops the selected row the same way.
		s.Reply("CT_MailBox b:3 [1 [[\"C4\" 1800000200 \"GM\" \"Four\"] [\"C5\" 1800000100 \"GM\" \"Five\"]]] {}");
		Assert.True(s.WaitFor(() => mail.NodeList.length == 3));
		s.Tap(((cFormCommonTabMailBox.ListNode)mail.NodeList[2]).m_base);
		Assert.True(s.WaitSent("mailbox 2 1 C5"));
		s.Reply("CT_MailBox b:4 [1 [\"C3\" \"C5\"]] {}");
		Assert.True(s.WaitFor(() => mail.NodeList.length == 1));
		s.Tap(((cFormCommonTabMailBox.ListNode)mail.NodeList[0]).m_base);
		Assert.True(s.WaitSent("mailbox 2 1 C4"));
	}

	// The write page: with no addressee the code's own hint and nothing sent; filled in, "mailbox 3 TO TITLE BODY";
	// then the tab window's close button.
	[Fact]
	public void MailIsWrittenAndSent()
	{
		GameSession s = GameSession.InCity();
		cFormCommonTabMailBox mail = OpenMail(s);
		s.Tap(mail.m_btn[0]);                              // write
		s.Step(100);                                       // the code's three-second send wait
		s.Tap(mail.m_btn[0]);                              // send
		Assert.True(s.WaitFor(() => s.ScreenText().Contains("請輸入收件人。")));
		Assert.DoesNotContain(s.Sent, c => c.StartsWith("mailbox 3"));
		s.Tap(mail.wtEdit[1]); s.Type("Bob");
		s.Tap(mail.wtEdit[0]); s.Type("Hello");
		s.Tap(mail.wtMemo); s.Type("See you");
		Assert.Contains("Bob", s.ScreenText());
		s.Tap(mail.m_btn[0]);
		Assert.True(s.WaitSent("mailbox 3 Bob Hello See you"));
		s.Tap(GameSession.Find(s.Common(), "close"));     // the tab window's close button
		Assert.False(s.Common().IsVisible());
	}

	// 回覆 on a player mail opens the write page with "Re:" and its title, to its sender.
	[Fact]
	public void MailReplyTakesTitleAndSender()
	{
		GameSession s = GameSession.InCity();
		OpenMail(s);
		s.TapTab(eFormCommonTab.eTabUserMail);
		cFormCommonTabMailBox mail = (cFormCommonTabMailBox)s.Common().GetTab(eFormCommonTab.eTabUserMail);
		s.Reply("CT_MailBox b:1 [2 [[\"U1\" 1 1700000000 \"曹操\" \"結盟\"]]] {}");
		Assert.True(s.WaitFor(() => mail.NodeList.length == 1));
		s.Tap(((cFormCommonTabMailBox.ListNode)mail.NodeList[0]).m_base);
		s.Reply("CT_MailBox b:2 [2 [\"同盟否？\"]] {}");
		Assert.True(s.WaitFor(() => mail.m_iNowPage == 1));
		s.Tap(mail.m_btn[0]);                              // 回覆
		Assert.Equal(new[] { "Re:結盟", "曹操" }, mail.wtEdit.Select(e => e.GetText()));
	}

	// The bottom bar's activity button opens the time-limited activities sent at login
	// (CT_CActiveData, CT_CActiveReward); a reward's claim button sends "active ID STEP" and the answer
	// leaves nothing to claim.
	[Fact]
	public void ActivityButtonShowsActivityAndClaimsReward()
	{
		GameSession s = GameSession.InCity();
		Assert.True(s.WaitFor(() => main.g_PlayerProp.m_LimitTimeActManger.GetCount() > 0));	// sent at login
		s.Tap(s.BottomButton(5));
		cFormCommon common = s.Form<cFormCommon>();
		Assert.True(s.WaitFor(() => common.IsCurrentTab(eFormCommonTab.eTabLimitTimeAct)));
		cFormTabLimitTimeAct tab = (cFormTabLimitTimeAct)common.GetTab(eFormCommonTab.eTabLimitTimeAct);
		s.Step(5);
		string screen = s.ScreenText();
		Assert.Contains("累積登入", screen);
		Assert.Contains("已累積登入2天", screen);
		Assert.Contains("領取(1)", screen);
		cGUIButton claim = (cGUIButton)tab.m_RewardButton[0];
		s.TapIn(tab.m_SPReward, claim.m_Parent, claim);
		Assert.True(s.WaitSent("active 18201001 1"));
		Assert.True(s.WaitFor(() => s.ScreenText().Contains("領取(0)")));
		Assert.False(((cGUIButton)tab.m_RewardButton[0]).IsEnabled());
		s.Reply("CT_CActiveReward {18201001 [[1 0 1]]}");
	}

	// The activity bubble (CT_CAnimateReward 25) opens the activity ranking from "animate 8 "; its claim
	// button sends "animate 9 " and the answer (22) turns the button off.
	[Fact]
	public void ActivityBubbleShowsRankingAndClaims()
	{
		GameSession s = GameSession.InCity();
		s.Reply("CT_CAnimateReward b:25 [1]");
		cFormMainBubble bubbles = s.Form<cFormMainBubble>();
		if (!bubbles.b_ShowBubble) s.Tap(bubbles.m_HideBtn);	// the collapsed bar opens first
		BubbleNode node = null;
		Assert.True(s.WaitFor(() => (node = bubbles.m_Bubble.Cast<BubbleNode>().FirstOrDefault(b => b.m_iTag == (int)cFormMainBubble.eBubble.eActivity)) != null && node.m_Panel.m_Rect.x > 0));
		s.TapIn(bubbles.m_BubbleScrollBar, node.m_Panel);
		Assert.True(s.WaitSent("animate 8"));
		cFormCommon common = s.Form<cFormCommon>();
		cFormCommonTabActivity tab = (cFormCommonTabActivity)common.GetTab(eFormCommonTab.eTabActivity);
		Assert.True(s.WaitFor(() => s.ScreenText().Contains("活躍大比拼")));
		Assert.Contains("Bob", s.ScreenText());
		s.Tap(tab.m_ActivityBtn);
		Assert.True(s.WaitSent("animate 9"));
		Assert.True(s.WaitFor(() => !tab.m_ActivityBtn.IsEnabled()));
		s.Reply("CT_CAnimateReward b:25 [0]");
		if (bubbles.b_ShowBubble) s.Tap(bubbles.m_BubbleOrientPanel);	// the bar folds again
	}

	/// <summary>The bottom bar's activity button, then the holiday tab beside the activities (it asks "holiday 1").</summary>
	static cFormCommonTabHoliday HolidayTab(GameSession s)
	{
		Assert.True(s.WaitFor(() => main.g_PlayerProp.m_bHoliday && main.g_PlayerProp.m_LimitTimeActManger.GetCount() > 0));
		s.Tap(s.BottomButton(5));
		cFormCommon common = s.Form<cFormCommon>();
		Assert.True(s.WaitFor(() => common.IsCurrentTab(eFormCommonTab.eTabLimitTimeAct)));
		s.Step(3);
		FrameLoop.DrawnItem tab = FrameLoop.LastFrame.Last(d => d.Text == "節日活動");
		s.Tap(tab.Rect.center.x, tab.Rect.center.y);
		Assert.True(s.WaitSent("holiday 1"));
		return (cFormCommonTabHoliday)common.GetTab(eFormCommonTab.eTabHoliday);
	}

	// Holiday raid: the holiday that "holiday 1" brings has a raid chapter; the tab's second button
	// ("recall 11804 0 0") shows its sections, the one the server's progress reached opens its stages, and
	// a stage asks "holiday 6 STAGE"; the server's mob data shows the stage's foe. (Sections and stages past the
	// progress are ignored without a message: no mistake to show here.)
	[Fact]
	public void HolidayRaidOpensStageFromServerProgress()
	{
		GameSession s = GameSession.InCity();
		cFormCommonTabHoliday holiday = HolidayTab(s);
		Assert.True(s.WaitFor(() => holiday.m_Btn[1].IsVisible() && main.g_PlayerProp.iSection_Max_H == 1));
		s.Tap(holiday.m_Btn[1]);
		Assert.True(s.WaitSent("recall 11804 0 0"));
		cFormHolidayRaid01 raid = s.Form<cFormHolidayRaid01>();
		Assert.True(raid.IsVisible());
		Assert.Contains("除夕討年獸", s.ScreenText());
		Assert.Contains("年獸洞", s.ScreenText());
		s.Tap((raid.m_IconList[0] as cFormHolidayRaid01.sampleIcon).m_basePanel);	// selected already: a tap enters
		cFormHolidayRaid02 stages = s.Form<cFormHolidayRaid02>();
		Assert.True(stages.IsVisible());
		Assert.Contains("年獸洞", s.ScreenText());
		s.Tap((stages.m_IconList[0] as cFormHolidayRaid02.sampleIcon).m_basePanel);
		Assert.True(s.WaitSent("holiday 6 13509101"));
		cFormRaid03 mob = s.Form<cFormRaid03>();
		Assert.True(s.WaitFor(() => mob.IsVisible()));
		s.Step(2);
		Assert.Contains("怕紅怕響的怪獸。", s.ScreenText());
		main.g_PlayerProp.m_bHolidayRaid = false;	// the campaign's forms clear it; its stage form reads it
		s.Reply("CT_NewMap l:11805001 l:11805001 w:0 w:0");	// back in the city (the tab window reopens the raid by area)
		Assert.True(s.WaitFor(() => main.g_PlayerProp.iAreaType == 6));
	}

	// A holiday sent at login (CT_Holiday 1) adds its tab beside the activities; the tab asks "holiday 1"
	// and shows the holiday's perks; its exchange button sends "holiday 2".
	[Fact]
	public void HolidayTabShowsPerksAndExchanges()
	{
		GameSession s = GameSession.InCity();
		cFormCommonTabHoliday holiday = HolidayTab(s);
		Assert.True(s.WaitFor(() => holiday.m_Btn[0].IsEnabled()));
		string screen = s.ScreenText();
		Assert.Contains("新春慶典", screen);
		Assert.Contains("1.探索花費減半", screen);
		s.Tap(holiday.m_Btn[0]);
		Assert.True(s.WaitSent("holiday 2"));
		Assert.True(s.WaitFor(() => !holiday.m_Btn[0].IsEnabled()));
	}

	// Tutorial: with no tutorial flag set (CT_PropLong 38), the game's start signal (CT_Signal 1)
	// runs the first type-6 script of KOGD/noob; a tap ends it and the flags go to the server.
	[Fact]
	public void TutorialRunsFromStartSignal()
	{
		InTutorial((s, noob) => {
			Assert.Contains("主公，歡迎來到您的城池！", s.ScreenText());
			s.Tap(noob.layTalk);
			Assert.True(s.WaitSent("newbie_teach 1 99 99"));
			Assert.False(noob.IsVisible());
		});
	}

	// Skipping the tutorial (its 略過, confirmed) tells the server the step and the line it was on.
	[Fact]
	public void TutorialSkipSendsItsLine()
	{
		InTutorial((s, noob) => {
			s.Tap(noob.btnMini);
			s.Confirm(0);
			Assert.True(s.WaitSent("newbie_skip 1 0"));
			Assert.False(noob.IsVisible());
		});
	}

	/// <summary>Starts the tutorial from the start signal, plays it, then sets the tutorial flag as done.</summary>
	static void InTutorial(Action<GameSession, cFormNoobScript> play)
	{
		GameSession s = GameSession.InCity();
		int shown = main.g_ShowFormControlA.MainShow;	// the signal also counts the start-up pop-ups
		s.Reply("CT_PropLong w:38 l:0");
		s.Reply("CT_Signal w:1");
		cFormNoobScript noob = s.Form<cFormNoobScript>();
		Assert.True(s.WaitFor(() => noob.IsVisible()));
		play(s, noob);
		s.Reply("CT_PropLong w:38 l:99");
		main.g_ShowFormControlA.MainShow = shown;
	}

	// Main screen: the top bar shows the player from CT_CharScore and follows CT_PropLong (gold).
	[Fact]
	public void TopBarFollowsPlayerProperties()
	{
		GameSession s = GameSession.InCity();
		cFormMainTop top = s.Form<cFormMainTop>();
		Assert.Equal("Arthur", main.g_PlayerProp.PlayerName);
		Assert.Contains("Arthur", s.ScreenText());
		int gold = main.g_PlayerProp.iResGold;
		s.Reply("CT_PropLong w:13 l:" + (gold + 1234));
		Assert.True(s.WaitFor(() => top.m_LblResource[0].GetCaption() == (gold + 1234).ToString()));
		s.Reply("CT_PropLong w:13 l:" + gold);
		int rep = main.g_PlayerProp.iResRep;		// CT_PropShort 23: reputation
		s.Reply("CT_PropShort w:23 w:" + (rep + 12));
		Assert.True(s.WaitFor(() => top.m_LblResource[3].GetCaption() == (rep + 12).ToString()));
		s.Reply("CT_PropShort w:23 w:" + rep);
	}

	// With the equipment upgrade free (CT_CoolDown 16) the bubble bar shows the enhance bubble, and
	// CT_EnforceRate puts its success rate (90 and over) on it.
	[Fact]
	public void EnhanceBubbleShowsTheServersRate()
	{
		GameSession s = GameSession.InCity();
		cFormMainBubble bubbles = s.Form<cFormMainBubble>();
		if (!bubbles.b_ShowBubble) s.Tap(bubbles.m_HideBtn);
		s.Reply("CT_CoolDown w:16 l:0 w:0 w:0 w:0");
		s.Reply("CT_EnforceRate b:0 w:95");
		Assert.True(s.WaitFor(() => bubbles.m_Bubble.Cast<BubbleNode>().Any(b => b.m_iTag == (int)cFormMainBubble.eBubble.eEnhance && b.m_iValue == 95)));
		s.Step(3);
		Assert.Contains("95%", s.ScreenText());
		s.Reply("CT_CoolDown w:16 l:0 w:1 w:0 w:0");
		Assert.True(s.WaitFor(() => !bubbles.m_Bubble.Cast<BubbleNode>().Any(b => b.m_iTag == (int)cFormMainBubble.eBubble.eEnhance)));
		if (bubbles.b_ShowBubble) s.Tap(bubbles.m_BubbleOrientPanel);
	}

	// Each area plays its own music (its area_bgm row): back in the city, the city's track loops.
	[Fact]
	public void CityPlaysItsAreaMusic()
	{
		GameSession s = GameSession.InCity();
		string section = "";	// the server's map and buildings on entering the city
		foreach (string line in System.IO.File.ReadAllLines(System.IO.Path.Combine(System.AppContext.BaseDirectory, "data", "server.txt")))
			if (line.StartsWith("[")) section = line;
			else if (section == "[enter]" && !line.Contains("$") && (line.StartsWith("CT_NewMap ") || line.StartsWith("CT_BuildingShow "))) s.Reply(line);
		var field = typeof(cBGMManager).GetField("m_pBGM", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
		c3DSound bgm = null;
		Assert.True(s.WaitFor(() => (bgm = (c3DSound)field.GetValue(main.g_SoundManger.m_BGMManager)) != null && bgm.m_szFile == "Audio/90999001"));
		Assert.Equal("90999001", bgm.GetSound().clip.name);
		Assert.True(bgm.GetSound().isPlaying);
		GameSession.InCity();
	}

	// The debug console (F1, qa build) sends a typed line as a command and shows the server's plain and
	// translated messages (CT_DefaultMsg, CT_TranslateMsg).
	[Fact]
	public void DebugConsoleSendsCommandsAndShowsMessages()
	{
		GameSession s = GameSession.InCity();
		s.Tap(s.Form<cFormMainTop>().m_LabelName);		// F1 is ignored while an edit box has focus
		s.Key(KeyCode.F1);
		cFormChat console = s.Form<cFormChat>();
		Assert.True(console.IsVisible());
		s.Tap(GameSession.Find(console, "2")); s.Type("say hello");
		s.Tap(GameSession.Find(console, "3"));
		Assert.True(s.WaitSent("say hello"));
		Assert.True(s.WaitFor(() => s.ScreenText().Contains(main.g_PlayerProp.PlayerName + ": hello")));
		s.Reply("CT_TranslateMsg \"got <10201101>\"");
		Assert.Contains("got 青銅劍", s.ScreenText());
	}

	// CT_MsgUI asks a question whose buttons carry the server's commands; CT_VIMMsg shows a notice.
	[Fact]
	public void ServerQuestionAndNoticeShow()
	{
		GameSession s = GameSession.InCity();
		s.Reply("CT_MsgUI b:1 \"提示\\nsay yes\\n0\\n要出發嗎？\" {}");
		cFormMultiUse ask = s.Form<cFormMultiUse>();
		Assert.True(ask.IsVisible());
		Assert.Contains("要出發嗎？", s.ScreenText());
		s.Tap(ask.button[0]);
		Assert.True(s.WaitSent("say yes"));
		s.Reply("CT_VIMMsg w:0 \"城池已升級\" {}");
		Assert.True(s.WaitFor(() => s.ScreenText().Contains("城池已升級")));
	}

	// The top bar's test button (qa build) opens the test area; its info button toggles the console.
	[Fact]
	public void TestButtonOpensTestArea()
	{
		GameSession s = GameSession.InCity();
		s.Tap(s.Form<cFormMainTop>().m_BtnTest);
		cFormTestfrom test = s.Form<cFormTestfrom>();
		Assert.True(test.IsVisible());
		Assert.Contains("測試區", s.ScreenText());
		s.Tap(GameSession.Find(test, "info"));
		Assert.True(s.Form<cFormChat>().IsVisible());
	}
}
