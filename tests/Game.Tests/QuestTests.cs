using System.Linq;
using UnityEngine;
using Xunit;

// Quest and reward jobs, each from the city as a player reaches it.
// Quests at login (server.txt [enter]): 14001001 初出茅廬 done, 14001002 招兵買馬 open.
public class QuestTests
{
	// The HUD tracker lists done quests first; its row opens the quest tab; turning in sends ST_QuestLog.
	[Fact]
	public void QuestTrackerOpensQuestAndTurnsItIn()
	{
		GameSession s = GameSession.InCity();
		cFormQuestList ql = s.Form<cFormQuestList>();
		Assert.Equal("初出茅廬", ql.m_LabelMain[0].GetCaption());
		Assert.Equal("招兵買馬", ql.m_LabelMain[1].GetCaption());
		s.Tap(ql.m_LabelMain[0]);
		Assert.True(s.WaitFor(() => s.Common().IsCurrentTab(eFormCommonTab.eTabQuestMain)));
		s.Step(5);
		cFormQuestCommMain tab = (cFormQuestCommMain)s.Common().GetTab(eFormCommonTab.eTabQuestMain);
		Assert.Equal("初出茅廬", tab.qTitle.GetCaption());
		Assert.Contains("水晶 100", s.ScreenText());
		s.Tap(tab.qBtnQuest);
		Assert.True(s.WaitSent("questlog 2 14001001"));   // ST_QuestLog: the server removes the quest and tells the reward
		Assert.True(s.WaitFor(() => s.ScreenText().Contains("水晶100")));
		Assert.Equal("招兵買馬", ql.m_LabelMain[0].GetCaption());
		s.Reply("CT_QuestShow b:1 [[14001001 1]]");
	}

	// An open quest cannot be turned in: its button is disabled.
	[Fact]
	public void OpenQuestCannotBeTurnedIn()
	{
		GameSession s = GameSession.InCity();
		s.Tap(s.Form<cFormQuestList>().m_LabelMain[1]);
		Assert.True(s.WaitFor(() => s.Common().IsCurrentTab(eFormCommonTab.eTabQuestMain)));
		cFormQuestCommMain tab = (cFormQuestCommMain)s.Common().GetTab(eFormCommonTab.eTabQuestMain);
		Assert.Equal("招兵買馬", tab.qTitle.GetCaption());
		Assert.False(tab.qBtnQuest.IsEnabled());
	}

	// The campaign's achievement icon opens the achievement tab group.
	static void OpenAchievements(GameSession s)
	{
		s.Tap(s.BottomButton(3));
		cFormRaid01 raid = s.Form<cFormRaid01>();
		Assert.True(s.WaitFor(() => raid.IsVisible()));
		s.Tap(raid.m_panelAchIcon);
		Assert.True(s.WaitFor(() => s.Common().IsCurrentTab(eFormCommonTab.eTabAchievement)));
	}

	static void BackToCity(GameSession s)
	{
		s.Reply("CT_NewMap l:11805001 l:11805001 w:0 w:0");   // the server's answer to a recall: back in the city
	}

	// The campaign's achievement icon opens the achievement list, filled from "achieve 1".
	[Fact]
	public void CampaignAchievementIconListsAchievements()
	{
		GameSession s = GameSession.InCity();
		OpenAchievements(s);
		Assert.True(s.WaitSent("achieve 1"));
		Assert.True(s.WaitFor(() => s.ScreenText().Contains("討伐董卓")));
		Assert.Contains("第1章", s.ScreenText());
		cFormAchievement tab = (cFormAchievement)s.Common().GetTab(eFormCommonTab.eTabAchievement);
		Assert.Equal(new[] { 30, 1 }, tab.getAchievementScore(1));   // score 30: tiers 111, received 001
		Assert.Equal(new[] { 0, 0 }, tab.getAchievementScore(2));
		BackToCity(s);
	}

	// The top bar's gift button opens the reward window; the ready offline reward is claimed.
	[Fact]
	public void GiftButtonClaimsOfflineReward()
	{
		GameSession s = GameSession.InCity();
		cFormMainTop top = s.Form<cFormMainTop>();
		Assert.True(top.m_GiftBtn[0].IsVisible());
		Assert.Equal("1", top.m_TxtRewardValue.GetCaption());
		s.Tap(top.m_GiftBtn[0]);
		cFormAllReward all = s.Form<cFormAllReward>();
		Assert.True(s.WaitFor(() => all.IsVisible()));
		Assert.True(s.WaitSent("special_reward get_reward_info"));
		s.Step(10);
		Assert.Contains("離線獎勵", s.ScreenText());
		FrameLoop.DrawnItem name = FrameLoop.LastFrame.First(d => d.Text == "離線獎勵");
		s.Tap(name.Rect.x - 50, name.Rect.y + 30);   // the reward's icon, left of its name
		Assert.True(s.WaitSent("special_reward get_offline_reward"));
		Assert.True(s.WaitFor(() => s.ScreenText().Contains("獲得離線獎勵：水晶 100")));
		Assert.False(all.IsVisible());
		Assert.Empty(all.RewardType);
		s.Reply("CT_CSpecialReward b:2 l:0 l:0");
		s.Reply("CT_CSpecialReward b:0 l:1 l:0");
	}

	// The city hall's daily-reward button shows the login calendar from "animate 10".
	[Fact]
	public void CityHallShowsLoginCalendar()
	{
		GameSession s = GameSession.InCity();
		s.BuildingButton(0, 2);
		Assert.True(s.WaitSent("animate 10"));
		cFormPermanentReward cal = s.Form<cFormPermanentReward>();
		Assert.True(s.WaitFor(() => cal.IsVisible()));
		Assert.Equal("水晶20", cal.m_BaseName[0].GetCaption());   // level 30: the second reward column
		Assert.Equal("令牌60", cal.m_BaseName[2].GetCaption());
		Assert.Contains("今日登入獎勵：令牌 x60", s.ScreenText());
		Assert.True(cal.m_BaseReceive[1].IsVisible());    // days before today count as claimed
		Assert.False(cal.m_BaseReceive[2].IsVisible());
		s.Reply("CT_LoginReward w:2 b:3");                // the server refuses a second claim
		cFormMultiUse m = s.Form<cFormMultiUse>();
		Assert.True(s.WaitFor(() => m.IsVisible()));
		Assert.Contains("今日的登入獎勵已領取過了。", s.ScreenText());
		s.Tap(m.button[2]);
		Assert.False(cal.IsVisible());
	}

	// The notices come from the file server's XML: the daily one at start, the board from the top bar.
	[Fact]
	public void NoticesComeFromTheAnnouncementXml()
	{
		GameSession s = GameSession.InCity();
		Assert.Equal(3, main.g_ShowFormControlA.MainShow);        // the start-up chain has run
		string daily = s.Form<cFormDailyBoard>().Data;
		Assert.Contains("君主", daily);
		s.Tap(s.Form<cFormMainTop>().m_MailBtn[0]);
		Assert.True(s.WaitFor(() => s.Common().IsCurrentTab(eFormCommonTab.eTabBoard)));
		s.Step(5);
		Assert.Contains("伺服器維護公告", s.ScreenText());
		Assert.Contains("今日凌晨維護完成", s.ScreenText());
	}

	static void CloseMessage(GameSession s, string text)
	{
		cFormMultiUse m = s.Form<cFormMultiUse>();
		Assert.True(s.WaitFor(() => m.IsVisible() && s.ScreenText().Contains(text)));
		s.Tap(m.button[2]);
	}

	// The shop menu's gift-code button: a wrong code is refused, a good one puts a gift in the
	// gift list, which the reward window opens; claiming it sends "emporium 3".
	[Fact]
	public void GiftCodeFillsGiftListAndGiftIsClaimed()
	{
		GameSession s = GameSession.InCity();
		cFormMainTop top = s.Form<cFormMainTop>();
		s.ShopMenu(eBtnSet.eBtnEmporium);
		cFormEmporium emp = s.Form<cFormEmporium>();
		Assert.True(s.WaitFor(() => emp.IsVisible()));
		Assert.Contains("輸入兌換碼即可領取禮包。", s.ScreenText());
		s.Tap(emp.m_Btn[1]);                                  // nothing typed
		Assert.True(s.WaitSent("emporium 1"));
		CloseMessage(s, "兌換碼錯誤或已使用過。");
		s.Tap(emp.m_EmporiumEdit);
		s.Type("GIFT2026");
		s.Tap(emp.m_Btn[1]);
		Assert.True(s.WaitSent("emporium 1 GIFT2026"));
		CloseMessage(s, "兌換成功！禮包已放入七日禮物。");
		s.Tap(emp.m_Btn[0]);
		Assert.False(emp.IsVisible());

		s.Tap(top.m_GiftBtn[0]);
		Assert.True(s.WaitFor(() => s.ScreenText().Contains("七日禮物")));
		FrameLoop.DrawnItem name = FrameLoop.LastFrame.First(d => d.Text == "七日禮物");
		s.Tap(name.Rect.x - 50, name.Rect.y + 30);
		cFormGiftList list = s.Form<cFormGiftList>();
		Assert.True(s.WaitFor(() => list.IsVisible()));
		Assert.Contains("新手禮包", s.ScreenText());
		Assert.Contains("期限： 2026/12/31", s.ScreenText());
		s.Tap(list.m_Btn);
		Assert.True(s.WaitSent("emporium 3 13710001"));
		Assert.True(s.WaitFor(() => s.ScreenText().Contains("獲得：水晶 x100、令牌 x2")));
		Assert.Empty(list.m_GiftList);
		s.Tap(list.m_Exit);                                   // gives the city camera back
	}

	// The function menu's sign-in entry shows the daily points from "animate 1": done rows add
	// their score, a milestone reached is claimed, one not reached shows what it gives; signing in
	// ("animate 4") makes the day's reward claimable ("animate 5 1").
	[Fact]
	public void SignInPointsAndRewards()
	{
		GameSession s = GameSession.InCity();
		s.Tap(s.BottomButton(6));
		cFormBtnSet menu = s.Form<cFormBtnSet>();
		Assert.True(s.WaitFor(() => menu.IsVisible()));
		s.Tap(menu.m_BtnIcon[(int)eBtnSet.eBtnAchieve]);
		Assert.True(s.WaitFor(() => s.Common().IsCurrentTab(eFormCommonTab.eTabAnimateReward)));
		Assert.True(s.WaitSent("animate 1"));
		cFormCommonTabAnimateReward tab = (cFormCommonTabAnimateReward)s.Common().GetTab(eFormCommonTab.eTabAnimateReward);
		Assert.True(s.WaitFor(() => tab.m_iTotalScore == 40));      // two of three rows done, 20 each
		Assert.Contains("出征三次", s.ScreenText());
		Assert.Equal("40", tab.NewLabelItemScore[2].GetCaption());   // level 40 needed for the third row
		s.Tap(tab.PanelScore[0]);
		Assert.True(s.WaitSent("animate 2 1"));
		Assert.True(s.WaitFor(() => tab.IsAnimate[0] == 1));
		s.Tap(tab.PanelScore[2]);                                     // 60 points: not reached
		Assert.True(s.WaitFor(() => s.ScreenText().Contains("積分達到60可領取")));
		Assert.DoesNotContain("animate 2 3", s.Sent);
		cFormMultiCastleInfo tip = s.Form<cFormMultiCastleInfo>();
		s.Tap(tip.m_mask);                                            // a tap anywhere closes the note
		Assert.False(tip.IsVisible());

		s.Tap(tab.BtnSign);
		Assert.True(s.WaitSent("animate 4"));
		Assert.True(s.WaitFor(() => tab.IsSignUp[0] == 0));
		s.Tap(tab.PanelSign[0]);
		Assert.True(s.WaitSent("animate 5 1"));
		Assert.True(s.WaitFor(() => tab.IsSignUp[0] == 1));
	}

	// The rank tab of the achievement group lists the server's ranking, the player's own row
	// marked; another category asks for its own list, whose top three open a player's profile.
	[Fact]
	public void RankingsListTheServersRanks()
	{
		GameSession s = GameSession.InCity();
		OpenAchievements(s);
		cGUITabControl strip = s.Common().m_Tab;
		int i = strip.m_TabIndexList.Cast<eFormCommonTab>().ToList().IndexOf(eFormCommonTab.eTabNewRank);
		Assert.True(i >= 0);                                          // shown from level 22
		s.Tap(s.Common().m_Rect.x + strip.m_Rect.x + strip.m_TabRect.x + strip.m_TabRect.width * (i + 0.5f), s.Common().m_Rect.y + strip.m_Rect.y + strip.m_TabRect.y + strip.m_TabRect.height / 2);
		Assert.True(s.WaitFor(() => s.Common().IsCurrentTab(eFormCommonTab.eTabNewRank)));
		Assert.True(s.WaitSent("animate 7 1 0"));
		cFormCommonTabNewRank tab = (cFormCommonTabNewRank)s.Common().GetTab(eFormCommonTab.eTabNewRank);
		Assert.True(s.WaitFor(() => tab.m_NameLabelArray.Count == 3));
		Assert.Contains("攻擊排行", s.ScreenText());
		Assert.Contains("吳國領地", s.ScreenText());
		Assert.Equal(cGUIDesktop.g_GUIColor["90701011"], ((cGUILabel)tab.m_NameLabelArray[1]).m_GUIStyle.normal.textColor);   // Arthur, the player
		FrameLoop.DrawnItem strength = FrameLoop.LastFrame.First(d => d.Text == "戰力");
		s.Tap(strength.Rect.center.x, strength.Rect.center.y);
		Assert.True(s.WaitSent("animate 7 2 0"));
		Assert.True(s.WaitFor(() => tab.m_NameLabelArray.Count == 4));
		Assert.Contains("52000", s.ScreenText());
		FrameLoop.DrawnItem top = FrameLoop.LastFrame.First(d => d.Text == "52000");
		s.Tap(top.Rect.x + 130, top.Rect.center.y);                   // the first player's profile button
		Assert.True(s.WaitSent("user_status 1 1"));
		cFormPlayerInfo info = s.Form<cFormPlayerInfo>();
		Assert.True(s.WaitFor(() => info.IsVisible()));
		Assert.Equal("52000", info.m_LblStrength.GetCaption());
		Assert.Equal("鋒矢陣   Lv. 3", info.m_LblFormation.GetCaption());
		Assert.Equal("初陣勳章", info.m_LblMedal[0].GetCaption());
		Assert.Contains("前排攻擊提升8%", s.ScreenText());
		Assert.Contains("沒有戰靈", s.ScreenText());
		Assert.False(((cGUIButton)tab.m_ScoreBtnArray[3]).IsVisible());   // only the top three have a profile
		s.Tap(info.m_Tab.m_Rect.x + info.m_Rect.x + info.m_Tab.m_TabRect.x + info.m_Tab.m_TabRect.width * 1.5f, info.m_Rect.y + info.m_Tab.m_TabRect.y + 20);
		Assert.Contains("青銅劍", s.ScreenText());                    // the hero's equipment
		BackToCity(s);
	}

	static void TapText(GameSession s, string text)
	{
		FrameLoop.DrawnItem d = FrameLoop.LastFrame.First(i => i.Text == text);
		s.Tap(d.Rect.center.x, d.Rect.center.y);
	}

	// A medal won pops up (CT_CMedalChange 3); its button opens the medal tab, where an earned
	// medal is worn ("medal 1 ID SLOT") and a worn one taken off ("medal 2 ID SLOT"); a medal not yet
	// earned shows its progress and cannot be worn.
	[Fact]
	public void MedalWonIsShownAndMedalsAreWorn()
	{
		GameSession s = GameSession.InCity();
		Assert.True(s.WaitFor(() => main.g_PlayerProp.NUM_WearMedal[0] == 13801001L));                  // CT_CMedal at login
		int got = main.g_PlayerProp.NUM_GetMedal.Count;
		string medals = "CT_CMedal la:0,13801001,0,0,0,0 la:13801001,13801002 {13801003 3 13801004 0} {13801001 20}";
		s.Reply(medals, medals);                                      // sent again: no medal is listed twice
		Assert.Equal(got, main.g_PlayerProp.NUM_GetMedal.Count);
		s.Reply("CT_CMedalChange b:3 l:13801003 l:0");
		cFormMedalObtain won = s.Form<cFormMedalObtain>();
		Assert.True(s.WaitFor(() => won.IsVisible()));
		Assert.Contains("征服者勳章", s.ScreenText());
		s.Tap(won.m_OpenMedal);
		Assert.True(s.WaitFor(() => s.Common().IsCurrentTab(eFormCommonTab.eTabMedal)));
		Assert.True(s.WaitSent("medal 3"));
		s.Step(5);
		cFormCommonTabMedal tab = (cFormCommonTabMedal)s.Common().GetTab(eFormCommonTab.eTabMedal);
		Assert.Contains("傳奇勳章", s.ScreenText());

		TapText(s, "百戰勳章");
		Assert.True(tab.m_Btn[0].m_bEnabled);
		s.Tap(tab.m_Btn[0]);                                          // wear it in the first free slot
		Assert.True(s.WaitSent("medal 1 13801002 2"));
		Assert.True(s.WaitFor(() => main.g_PlayerProp.NUM_WearMedal[1] == 13801002L));

		TapText(s, "傳奇勳章");                                        // not earned yet
		Assert.Equal("0/5", tab.m_InfoAchieveLabel.GetCaption());
		Assert.False(tab.m_Btn[0].m_bEnabled);

		s.Tap(tab.m_WearMedal[0]);
		Assert.True(tab.m_Btn[1].m_bEnabled);
		s.Tap(tab.m_Btn[1]);                                          // take it off
		Assert.True(s.WaitSent("medal 2 13801001 1"));
		Assert.True(s.WaitFor(() => main.g_PlayerProp.NUM_WearMedal[0] == 0L));
	}

	// A medal dragged from the list and let go away from the wear slots is not worn by a later tap
	// on an empty slot; dropped on the slot, it is.
	[Fact]
	public void MedalDroppedOffTheSlotsIsNotWornByALaterTap()
	{
		GameSession s = GameSession.InCity();
		s.Reply("CT_CMedalChange b:3 l:13801003 l:0");
		cFormMedalObtain won = s.Form<cFormMedalObtain>();
		Assert.True(s.WaitFor(() => won.IsVisible()));
		s.Tap(won.m_OpenMedal);
		Assert.True(s.WaitFor(() => s.Common().IsCurrentTab(eFormCommonTab.eTabMedal)));
		s.Step(5);
		cFormCommonTabMedal tab = (cFormCommonTabMedal)s.Common().GetTab(eFormCommonTab.eTabMedal);
		FrameLoop.DrawnItem medal = FrameLoop.LastFrame.First(d => d.Text == "百戰勳章");
		FrameLoop.Drag(medal.Rect.center.x, medal.Rect.center.y, medal.Rect.center.x, medal.Rect.center.y + 20, 2, 8);
		s.Step(20);
		Assert.Equal(0, main.g_PlayerProp.NUM_WearMedal[3]);
		int sent = s.Sent.Count;
		s.Tap(tab.m_WearMedal[3]);
		s.Step(10);
		Assert.DoesNotContain(s.Sent.Skip(sent), c => c.StartsWith("medal 1 "));
		Vector2 slot = GameSession.OnScreen(tab.m_WearMedal[3]);
		FrameLoop.Drag(medal.Rect.center.x, medal.Rect.center.y, slot.x, slot.y, 10, 8);   // dropped on the slot, it is worn
		Assert.True(s.WaitSent("medal 1 13801002 4"));
	}

	// The daily quest tab (from level 25) asks for the day's quest (ST_QuestLog 8); the server's
	// CT_QuestShow 2 fills it and the HUD tracker's daily line.
	[Fact]
	public void DailyQuestShowsTheServersQuest()
	{
		GameSession s = GameSession.InCity();
		s.Tap(s.Form<cFormQuestList>().m_LabelMain[0]);
		Assert.True(s.WaitFor(() => s.Common().IsCurrentTab(eFormCommonTab.eTabQuestMain)));
		cGUITabControl strip = s.Common().m_Tab;
		int i = strip.m_TabIndexList.Cast<eFormCommonTab>().ToList().IndexOf(eFormCommonTab.eTabQuestDaily);
		Assert.True(i >= 0);                                          // level 30
		s.Tap(s.Common().m_Rect.x + strip.m_Rect.x + strip.m_TabRect.x + strip.m_TabRect.width * (i + 0.5f), s.Common().m_Rect.y + strip.m_Rect.y + strip.m_TabRect.y + strip.m_TabRect.height / 2);
		Assert.True(s.WaitFor(() => s.Common().IsCurrentTab(eFormCommonTab.eTabQuestDaily)));
		s.Reply("CT_QuestShow b:2 [3600 3 0 14002001 2]");          // the answer to ST_QuestLog 8
		cFormQuestCommDaily tab = (cFormQuestCommDaily)s.Common().GetTab(eFormCommonTab.eTabQuestDaily);
		Assert.True(s.WaitFor(() => tab.qQuestName.GetCaption() == "每日討伐"));
		Assert.Equal("3/5", tab.qQuestSchedule.GetCaption());
		Assert.Equal("3/6", tab.qQuestFreeTime.GetCaption());
		Assert.Equal("(每日)每日討伐 3/5", s.Form<cFormQuestList>().m_LabelDaily.GetCaption());
		s.Reply("CT_QuestShow b:2 [0 3 0 14002001 2]");             // the day is over: the tracker line goes
		Assert.False(s.Form<cFormQuestList>().m_LabelDaily.IsVisible());
	}

	static string Icon(object panel) { Texture2D t = ((cGUIPanel)panel).m_GUIStyle.normal.background; return t == null ? null : t.name; }

	// The row of 黃巾之亂 (server: record 3, one win, score 30, reward 0 received) shows the table's
	// conditions, win count and rewards; tapping the second reward claims it ("achieve 2 ID ROW") and the
	// server's update (CT_Achieve b:2) checks it off. The exit button goes back to the achievement tab.
	[Fact]
	public void AchievementRowShowsInfoAndClaimsReward()
	{
		GameSession s = GameSession.InCity();
		OpenAchievements(s);
		cFormAchievement tab = (cFormAchievement)s.Common().GetTab(eFormCommonTab.eTabAchievement);
		Assert.True(s.WaitFor(() => tab.m_SP.m_ChildList.length == 2));
		s.Tap((cGUIBase)tab.m_SP.m_ChildList[0]);
		cFormAchievementInfo info = s.Form<cFormAchievementInfo>();
		Assert.True(s.WaitFor(() => info.IsVisible()));
		s.Step(5);
		string text = s.ScreenText();
		Assert.Contains("黃巾頭目\n通關", text);                      // row 1 of the table, done (record bit 1)
		Assert.Contains("張角\n無損通關", text);
		Assert.Contains("張角\n1/2", text);                            // one win of two
		Assert.Contains("章節全部通關：未完成", text);
		Assert.Contains("青銅劍", text);                               // the equipment reward's name
		Assert.Equal("30", info.m_panelTotalPointIcon.m_strCaption);
		Assert.Equal(4, info.m_Base.length);
		Assert.Equal("Add044", Icon(info.m_PanelCheckIcon[0]));      // received
		Assert.Null(Icon(info.m_PanelCheckIcon[1]));

		s.Tap((cGUIBase)info.m_Base[1]);
		Assert.True(s.WaitSent("achieve 2 12901001 1"));
		Assert.True(s.WaitFor(() => Icon(info.m_PanelCheckIcon[1]) == "Add044"));
		Assert.Equal("Btn099", Icon(info.m_Base[1]));

		s.Reply("CT_Achieve b:2 {12901001 [3 3 1 30 1]}");
		s.Tap(GameSession.Find(info, "BtnExit"));
		Assert.False(info.IsVisible());
		Assert.True(s.WaitFor(() => s.Common().IsCurrentTab(eFormCommonTab.eTabAchievement)));
		s.BackInCity();
	}

	// The campaign's achievement icon, then the rank tab: the attack ranking ("animate 7 1 0").
	static void OpenRanks(GameSession s)
	{
		OpenAchievements(s);
		s.TapTab(eFormCommonTab.eTabNewRank);
		cFormCommonTabNewRank tab = (cFormCommonTabNewRank)s.Common().GetTab(eFormCommonTab.eTabNewRank);
		Assert.True(s.WaitFor(() => tab.m_NameLabelArray.Count == 3));
		s.Step(3);
	}

	// A name in the rank list asks for that player's profile ("playerinfo NAME", ST_PlayerInfo);
	// CT_CPlayerInfo fills the profile window, whose mail button writes to the player.
	[Fact]
	public void RankNameOpensPlayersProfile()
	{
		GameSession s = GameSession.InCity();
		OpenRanks(s);
		TapText(s, "曹操");
		Assert.True(s.WaitSent("playerinfo 曹操"));
		cFormInfo info = s.Form<cFormInfo>();
		Assert.True(s.WaitFor(() => info.IsVisible()));
		Assert.Equal("曹操", info.m_NameInfo.GetCaption());
		Assert.Equal("60", info.m_LevelInfo.GetCaption());
		Assert.Equal("二品", info.m_RankInfo.GetCaption());
		Assert.Equal("Knights", info.m_ClanInfo.GetCaption());
		Assert.Equal("許昌", info.m_RegionInfo[0].GetCaption());   // the region map's raid_name (Map2D.txt)
		Assert.Equal("第1頁", info.m_RegionInfo[1].GetCaption());
		Assert.Contains("競技場排名：", s.ScreenText());
		Assert.Equal("3", info.m_ArenaInfo.GetCaption());
		s.Tap(info.m_BtnMail);
		Assert.False(info.IsVisible());
		Assert.True(s.WaitFor(() => s.Common().IsCurrentTab(eFormCommonTab.eTabSysMail)));
		cFormCommonTabMailBox mail = (cFormCommonTabMailBox)s.Common().GetTab(eFormCommonTab.eTabSysMail);
		Assert.Equal("曹操", mail.wtEdit[1].GetText());                 // the addressee
		s.Reply("CT_NewMap l:11805001 l:11805001 w:0 w:0");
	}

	// The player's own name opens the own profile, which has no mail or talk button.
	[Fact]
	public void OwnProfileHasNoMailButton()
	{
		GameSession s = GameSession.InCity();
		OpenRanks(s);
		FrameLoop.DrawnItem top = FrameLoop.LastFrame.First(d => d.Text == "曹操");
		FrameLoop.DrawnItem own = FrameLoop.LastFrame.First(d => d.Text == main.g_PlayerProp.PlayerName && d.Rect.x == top.Rect.x);   // the row, not the top bar
		s.Tap(own.Rect.center.x, own.Rect.center.y);
		Assert.True(s.WaitSent("playerinfo " + main.g_PlayerProp.PlayerName));
		cFormInfo info = s.Form<cFormInfo>();
		Assert.True(s.WaitFor(() => info.IsVisible() && info.m_NameInfo.GetCaption() == main.g_PlayerProp.PlayerName));
		Assert.Equal("未上榜", info.m_ArenaInfo.GetCaption());
		Assert.False(info.m_BtnMail.IsVisible());
		Assert.False(info.m_BtnTalk.IsVisible());
		s.Tap(info.m_BtnExit);
		Assert.False(info.IsVisible());
		s.Reply("CT_NewMap l:11805001 l:11805001 w:0 w:0");
	}

	// The war mail tab lists a battle report ("mailbox 1 3"); its attacker is a player link that asks
	// for the profile.
	[Fact]
	public void MailPlayerLinkOpensProfile()
	{
		GameSession s = GameSession.InCity();
		s.Tap(s.BottomButton(6));
		cFormBtnSet menu = s.Form<cFormBtnSet>();
		Assert.True(s.WaitFor(() => menu.IsVisible()));
		s.Tap(menu.m_BtnIcon[(int)eBtnSet.eBtnMail]);
		Assert.True(s.WaitFor(() => s.Common().IsCurrentTab(eFormCommonTab.eTabSysMail)));
		s.TapTab(eFormCommonTab.eTabWarMail);
		Assert.True(s.WaitSent("mailbox 1 3"));
		cFormCommonTabMailBox war = (cFormCommonTabMailBox)s.Common().GetTab(eFormCommonTab.eTabWarMail);
		Assert.True(s.WaitFor(() => war.NodeList.length == 1));
		s.Tap(((cFormCommonTabMailBox.ListNode)war.NodeList[0]).m_base);
		Assert.True(s.WaitSent("mailbox 2 3 W1"));
		Assert.True(s.WaitFor(() => s.ScreenText().Contains("攻打了你的城池。")));
		TapText(s, "[曹操]");
		Assert.True(s.WaitSent("playerinfo 曹操"));
		cFormInfo info = s.Form<cFormInfo>();
		Assert.True(s.WaitFor(() => info.IsVisible()));
		Assert.Equal("Knights", info.m_ClanInfo.GetCaption());
	}

	// A quest the server offers (type 2) is accepted from the quest tab ("questlog 1 ID"); the answer
	// makes it an open quest, listed after the done and offered ones.
	[Fact]
	public void OfferedQuestIsAccepted()
	{
		GameSession s = GameSession.InCity();
		s.Reply("CT_QuestShow b:1 [[14001003 2]]");
		cFormQuestList ql = s.Form<cFormQuestList>();
		Assert.Equal("修築城牆", ql.m_LabelMain[1].GetCaption());   // done quests first, then offered ones
		s.Tap(ql.m_LabelMain[1]);
		Assert.True(s.WaitFor(() => s.Common().IsCurrentTab(eFormCommonTab.eTabQuestMain)));
		s.Step(5);
		cFormQuestCommMain tab = (cFormQuestCommMain)s.Common().GetTab(eFormCommonTab.eTabQuestMain);
		Assert.Equal("修築城牆", tab.qTitle.GetCaption());
		Assert.True(tab.qBtnQuest.IsEnabled());
		s.Tap(tab.qBtnQuest);
		Assert.True(s.WaitSent("questlog 1 14001003"));
		Assert.True(s.WaitFor(() => main.g_PlayerProp.QueryQuestData(14001003).m_iQuestType == 0));
		Assert.Equal("修築城牆", ql.m_LabelMain[2].GetCaption());
		s.Reply("CT_QuestShow b:1 [[14001003 3]]");
	}

	static cFormQuestCommDaily OpenDaily(GameSession s)
	{
		s.Tap(s.Form<cFormQuestList>().m_LabelMain[0]);
		Assert.True(s.WaitFor(() => s.Common().IsCurrentTab(eFormCommonTab.eTabQuestMain)));
		s.TapTab(eFormCommonTab.eTabQuestDaily);
		Assert.True(s.WaitFor(() => s.Common().IsCurrentTab(eFormCommonTab.eTabQuestDaily)));
		s.Reply("CT_QuestShow b:2 [3600 3 0 14002001 2]");   // the answer to "questlog 8", asked on the tab's first show
		return (cFormQuestCommDaily)s.Common().GetTab(eFormCommonTab.eTabQuestDaily);
	}

	// The daily quest's refresh button ("questlog 4 ID", a free refresh) brings another quest.
	[Fact]
	public void DailyQuestIsRefreshed()
	{
		GameSession s = GameSession.InCity();
		cFormQuestCommDaily tab = OpenDaily(s);
		Assert.Equal("3/6", tab.qQuestFreeTime.GetCaption());
		s.Tap(tab.qButton[1]);
		Assert.True(s.WaitSent("questlog 4 14002001"));
		Assert.True(s.WaitFor(() => tab.qQuestName.GetCaption() == "每日採集"));
		Assert.Equal("2/6", tab.qQuestFreeTime.GetCaption());
		Assert.Equal("0/4", tab.qQuestSchedule.GetCaption());
		s.Reply("CT_QuestShow b:2 [0 3 0 14002001 2]");
	}

	// Completing the daily quest for gold ("questlog 5 ID", after the cost is confirmed) makes its
	// reward ready; completing again only asks to claim it first; the reward icon claims it ("questlog 6 ID").
	[Fact]
	public void DailyQuestIsCompletedAndClaimed()
	{
		GameSession s = GameSession.InCity();
		cFormQuestCommDaily tab = OpenDaily(s);
		s.Tap(tab.qRwIcon[0]);                                       // not done yet: nothing to claim
		s.Tap(tab.qButton[0]);
		cFormAskSpend ask = s.Form<cFormAskSpend>();
		Assert.True(s.WaitFor(() => ask.IsVisible() && s.ScreenText().Contains("花費20金幣立即完成？")));
		s.Tap(ask.button[0]);
		Assert.True(s.WaitSent("questlog 5 14002001"));
		Assert.True(s.WaitFor(() => tab.qQuestSchedule.GetCaption() == "5/5"));
		s.Tap(tab.qButton[0]);
		Assert.True(s.WaitFor(() => s.ScreenText().Contains("請先領取獎勵。")));
		s.Tap(tab.qRwIcon[0]);
		Assert.True(s.WaitSent("questlog 6 14002001"));
		Assert.True(s.WaitFor(() => s.ScreenText().Contains("水晶200")));
		Assert.Single(s.Sent, c => c.StartsWith("questlog 6"));
		Assert.Equal("每日採集", tab.qQuestName.GetCaption());
		s.Reply("CT_QuestShow b:2 [0 3 0 14002001 2]");
	}

	// Taps the icon left of a reward's name in the reward window.
	static void TapReward(GameSession s, string name)
	{
		Assert.True(s.WaitFor(() => s.ScreenText().Contains(name)));
		FrameLoop.DrawnItem d = FrameLoop.LastFrame.First(i => i.Text == name);
		s.Tap(d.Rect.x - 50, d.Rect.y + 30);
	}

	// The gift box shows the lord's level times 1000 per tier; the claim sends the chosen tier.
	[Fact]
	public void GiftBoxClaimsTheChosenTier()
	{
		GameSession s = GameSession.InCity();
		s.Reply("CT_CSpecialReward b:3 l:0 l:0", "CT_CSpecialReward b:0 l:2 l:0");
		cFormMainTop top = s.Form<cFormMainTop>();
		Assert.Equal("2", top.m_TxtRewardValue.GetCaption());
		s.Tap(top.m_GiftBtn[0]);
		Assert.True(s.WaitSent("special_reward get_reward_info"));
		TapReward(s, "線上禮盒");
		cFormOnlineReward box = s.Form<cFormOnlineReward>();
		Assert.True(s.WaitFor(() => box.IsVisible()));
		int level = main.g_PlayerProp.iLevel;
		Assert.Equal((level * 1000).ToString(), box.m_LabelItem.GetCaption());
		s.Tap(box.m_BtnReward[1]);
		s.Step(2);
		Assert.Contains((level * 2000).ToString(), s.ScreenText());
		Assert.Contains("令牌 10", s.ScreenText());
		s.Tap(box.m_BtnCheck);
		Assert.True(s.WaitSent("special_reward get_daily_login_reward 2"));
		Assert.True(s.WaitFor(() => s.ScreenText().Contains("線上禮盒已領取（第 2 檔）")));
		Assert.False(box.IsVisible());
		Assert.DoesNotContain(3, s.Form<cFormAllReward>().RewardType);
		Assert.Equal("1", top.m_TxtRewardValue.GetCaption());
	}

	// The reward bubble opens the window too. An online reward still counting down can't be taken; at
	// zero the client asks again and the reward opens its items (SpecialReward.txt row of the server's id).
	[Fact]
	public void OnlineRewardOpensItsItemsWhenTimeIsUp()
	{
		GameSession s = GameSession.InCity();
		s.Reply("CT_CSpecialReward b:1 l:5 l:13701001", "CT_CSpecialReward b:0 l:2 l:0");
		cFormMainBubble bubbles = s.Form<cFormMainBubble>();
		bool open = bubbles.b_ShowBubble;
		if (!open) s.Tap(bubbles.m_HideBtn);
		BubbleNode node = null;
		Assert.True(s.WaitFor(() => (node = bubbles.m_Bubble.Cast<BubbleNode>().FirstOrDefault(b => b.m_iTag == (int)cFormMainBubble.eBubble.eReward)) != null && node.m_Panel.m_Rect.x > 0));
		s.TapIn(bubbles.m_BubbleScrollBar, node.m_Panel);
		Assert.True(s.WaitSent("special_reward get_reward_info"));
		cFormRewardItemView view = s.Form<cFormRewardItemView>();
		TapReward(s, "積分卡");
		Assert.Contains("00:0", s.ScreenText());
		Assert.False(view.IsVisible());
		lock (s.Sent) s.Sent.Clear();
		Assert.True(s.WaitSent("special_reward get_reward_info", 200));
		TapReward(s, "積分卡");
		Assert.True(s.WaitFor(() => view.IsVisible()));
		Assert.Contains("300", s.ScreenText());
		Assert.Contains("青銅劍", s.ScreenText());
		s.Tap(view.m_BtnGetReward);
		Assert.True(s.WaitSent("special_reward get_online_reward"));
		Assert.True(s.WaitFor(() => s.ScreenText().Contains("獲得積分卡：水晶 300、青銅劍")));
		Assert.False(view.IsVisible());
		Assert.DoesNotContain(1, s.Form<cFormAllReward>().RewardType);
		if (!open) s.Tap(bubbles.m_BubbleOrientPanel);
	}
}
