// Alliance jobs: the alliance (function menu's alliance button: browse, apply, create, members,
// applications, posts, technology donations), the alliance and resource wars, the challenge tournament.
// The server's answers are in stubs/GameServer/data/server.txt ("alliance N ...", "war_battle ...",
// "challenge ..."); flags and technologies in KOGD/GameData AllianceFlag and AllianceTech.
using System.Linq;
using UnityEngine;
using Xunit;
using static GameSession;

public class AllianceTests
{
	static T Tab<T>(GameSession s, eFormCommonTab tab) where T : cFormCommonTab { return (T)s.Common().GetTab(tab); }

	/// <summary>Opens the function menu from the bottom bar and taps its alliance button.</summary>
	static cFormCommonTabAllianceAll OpenAlliance(GameSession s)
	{
		s.Tap(s.Form<cFormMainBottom>().m_BaseBtnArray[6]);
		s.Tap(s.Form<cFormBtnSet>().m_BtnIcon[(int)eBtnSet.eBtnAlliance]);
		s.Step(20);

		return Tab<cFormCommonTabAllianceAll>(s, eFormCommonTab.eTabAlliance);
	}

	/// <summary>Leaves the player without an alliance, as the server has it at the start.</summary>
	static void NoAlliance(GameSession s)
	{
		s.Reply("CT_PropString w:15 \"\"");
		s.Reply("CT_PropShort w:16 w:0");
		GameSession.InCity();
	}

	// The alliance button lists the server's alliances; one of the player's kingdom takes an
	// application, which can be revoked.
	[Fact]
	public void AllianceButtonListsAlliancesAndTakesAnApplication()
	{
		GameSession s = GameSession.InCity();
		try {
			cFormCommonTabAllianceAll all = OpenAlliance(s);
			Assert.True(s.WaitSent("alliance 2 1 0"));
			Assert.True(s.WaitFor(() => all.m_AllFlag.Count == 2 && all.m_LblLeader.m_strCaption == "Bob"));
			Assert.Equal("Knights", all.m_LblAllianceName.m_strCaption);
			Assert.Equal("12/48", all.m_LblAmount.m_strCaption);
			Assert.Contains("勇者集結", s.ScreenText());

			s.TapIn(all.m_PanAllianceList, all.m_AllFlag[1].m_FlagPanel);
			Assert.True(s.WaitSent("alliance 3 Dragons 0"));
			Assert.True(s.WaitFor(() => all.m_LblLeader.m_strCaption == "Carol"));
			// Dragons serve another kingdom: no application there.
			Assert.False(all.m_BtnMain0.m_bEnabled);

			s.TapIn(all.m_PanAllianceList, all.m_AllFlag[0].m_FlagPanel);
			Assert.True(all.m_BtnMain0.m_bEnabled);
			Assert.Equal(Msg("commontab_alliance_all_0004"), all.m_BtnMain0.m_strCaption);
			s.Tap(all.m_BtnMain0);
			Assert.True(s.WaitSent("alliance 11 Knights"));
			Assert.True(s.WaitFor(() => all.m_BtnMain0.m_strCaption == Msg("commontab_alliance_all_0006")));
			s.Tap(all.m_BtnMain0);
			Assert.True(s.WaitSent("alliance 12"));
			Assert.True(s.WaitFor(() => all.m_BtnMain0.m_strCaption == Msg("commontab_alliance_all_0004")));
		} finally {
			NoAlliance(s);
		}
	}

	// A new alliance's name must be 4-14 letters (2-7 characters) without symbols (the code's own
	// messages); a good one founds it, and the player leads it with its tabs.
	[Fact]
	public void CreatingRefusesBadNamesThenFoundsTheAlliance()
	{
		GameSession s = GameSession.InCity();
		try {
			s.Reply("CT_PropLong w:14 l:3000");
			cFormCommonTabAllianceAll all = OpenAlliance(s);
			s.WaitFor(() => all.m_AllFlag.Count == 2);
			s.Tap(all.m_BtnMain1);
			cFormCreateAlliance create = s.Form<cFormCreateAlliance>();
			Assert.True(create.IsVisible());
			foreach (var bad in new[] { ("AB", "alliancepost_0006"), ("Lion@", "alliancepost_0007") }) {
				s.Tap(create.m_Edit); s.Type(bad.Item1);
				s.Tap(create.m_BtnCreate);
				Assert.Contains(Msg(bad.Item2), s.ScreenText());
				s.Tap(GameSession.Find(s.Form<cFormMultiUse>(), "Button", 2));
			}
			Assert.DoesNotContain(s.Sent, c => c.StartsWith("alliance 10"));

			s.Tap(create.m_Edit); s.Type("Lions");
			s.Tap(create.m_BtnCreate);
			Assert.True(s.WaitSent("alliance 10 1 1 1 Lions"));
			Assert.True(s.WaitSent("alliance 1 Lions"));
			Assert.True(s.WaitFor(() => all.m_LblAllianceName.m_strCaption == "Lions"));
			Assert.Equal(cAllianceSystem.s_iRankLeader, main.g_PlayerProp.m_iAlliacneClass);
			Assert.Equal("Arthur", all.m_LblLeader.m_strCaption);
			Assert.Contains("成員", s.ScreenText());
			Assert.Equal(1000, main.g_PlayerProp.iResCrystal);
		} finally {
			NoAlliance(s);
		}
	}

	// The leader of Lions sees its members, accepts an applicant, posts the board and donates
	// crystals to a technology.
	[Fact]
	public void LeaderManagesMembersApplicantsBoardAndTechnology()
	{
		GameSession s = GameSession.InCity();
		try {
			s.Reply("CT_PropString w:15 \"Lions\"");
			s.Reply("CT_PropShort w:16 w:8");
			s.Reply("CT_PropLong w:14 l:1000");
			OpenAlliance(s);
			cFormCommon common = s.Common();

			common.ShowTab(eFormCommonTab.eTabAllianceMember); s.Step(10);
			var mem = Tab<cFormCommonTabAllianceMember>(s, eFormCommonTab.eTabAllianceMember);
			Assert.True(s.WaitFor(() => mem.m_AllMem.Any(m => m.m_szName == "Dave")));
			s.TapIn(mem.m_SPanList, (cGUIBase)mem.m_SPanList.m_ChildList[1]);
			Assert.True(s.WaitSent("alliance 6 Dave"));
			Assert.True(s.WaitFor(() => mem.m_LblContribute.m_strCaption == "300"));
			Assert.Equal("成員", mem.m_LblPost.m_strCaption);

			common.ShowTab(eFormCommonTab.eTabAllianceJoin); s.Step(10);
			var join = Tab<cFormCommonTabAllianceJoin>(s, eFormCommonTab.eTabAllianceJoin);
			Assert.True(s.WaitFor(() => join.m_AllMem.Count == 1));
			s.TapIn(join.m_SPanList, (cGUIBase)join.m_SPanList.m_ChildList[0]);
			Assert.True(s.WaitSent("alliance 9 Eve"));
			s.Tap(join.m_BtnAgree);
			Assert.True(s.WaitSent("alliance 21 Eve"));
			Assert.True(s.WaitFor(() => main.g_PlayerProp.m_AllianceSystem.m_AllMember.Any(m => m.m_szName == "Eve")));

			common.ShowTab(eFormCommonTab.eTabAllianceInfo); s.Step(10);
			var info = Tab<cFormCommonTabAllianceInfo>(s, eFormCommonTab.eTabAllianceInfo);
			s.Tap(info.m_BtnEdit);
			cFormAlliancePost post = s.Form<cFormAlliancePost>();
			Assert.True(post.IsVisible());
			s.Tap(post.m_Edit); s.Type("今晚集合");
			s.Tap(post.m_BtnOK);
			Assert.True(s.WaitSent("alliance 17 今晚集合"));
			Assert.True(s.WaitFor(() => s.ScreenText().Contains("今晚集合")));

			common.ShowTab(eFormCommonTab.eTabAllianceTech); s.Step(10);
			var tech = Tab<cFormCommonTabAllianceTech>(s, eFormCommonTab.eTabAllianceTech);
			Assert.True(s.WaitFor(() => tech.m_LblProgress.m_strCaption == "5000/20000"));
			s.Tap(tech.m_btnResearch);
			cFormAllianceTechResearch research = s.Form<cFormAllianceTechResearch>();
			Assert.True(research.IsVisible());
			s.Tap(research.m_EditCount); s.Type("500");
			s.Tap(research.m_BtnMain[0]);
			Assert.True(s.WaitSent("alliance 19 10803001 500"));
			Assert.True(s.WaitFor(() => tech.m_LblProgress.m_strCaption == "5500/20000"));
			Assert.Equal(500, main.g_PlayerProp.iResCrystal);
			s.TapTab(eFormCommonTab.eTabAllianceInfo);           // the strip answers on the tech tab
			Assert.True(s.WaitFor(() => common.IsCurrentTab(eFormCommonTab.eTabAllianceInfo)));
		} finally {
			NoAlliance(s);
		}
	}

	// The leader's bulletin button opens the editor after paging the list, which keeps the own
	// alliance on view.
	[Fact]
	public void LeaderEditsTheBulletinAfterPagingTheList()
	{
		GameSession s = GameSession.InCity();
		try {
			s.Reply("CT_PropString w:15 \"Lions\"");
			s.Reply("CT_PropShort w:16 w:8");
			cFormCommonTabAllianceAll all = OpenAlliance(s);
			Assert.True(s.WaitFor(() => all.m_LblAllianceName.m_strCaption == "Lions" && all.m_BtnBulletin.IsVisible()));
			s.Reply("CT_AleSortList w:2 w:1 [[\"Knights\" 65793] [\"Dragons\" 131586]] l:2");
			s.Tap(all.m_BtnR);
			Assert.Equal("Lions", all.m_LblAllianceName.m_strCaption);
			s.Tap(all.m_BtnBulletin);
			Assert.True(s.Form<cFormAlliancePost>().IsVisible());
		} finally {
			NoAlliance(s);
		}
	}

	// The server's member list (as after accepting an applicant) comes while the window shows
	// another tab: it fills the member tab's first list and selects its first member.
	[Fact]
	public void MemberListBeforeTheMemberTabShowsSelectsTheFirst()
	{
		GameSession s = GameSession.InCity();
		try {
			s.Reply("CT_PropString w:15 \"Lions\"");
			s.Reply("CT_PropShort w:16 w:8");
			OpenAlliance(s);
			var mem = Tab<cFormCommonTabAllianceMember>(s, eFormCommonTab.eTabAllianceMember);
			mem.m_AllMem = new System.Collections.Generic.List<cAllianceMember>();	// as before its first list
			s.Reply("CT_AleMemList [[\"Arthur\" 8] [\"Dave\" 1]] l:1");
			Assert.Equal(2, mem.m_SPanList.m_ChildList.Count);
			Assert.Equal("Arthur", mem.m_SelMemID);
			Assert.True(s.WaitSent("alliance 6 Arthur"));
		} finally {
			NoAlliance(s);
		}
	}

	/// <summary>Taps the button of the n-th row the war list built from its sample.</summary>
	static void TapWarRow(GameSession s, cFormWarList list, int n)
	{
		cGUIPanel row = (cGUIPanel)list.m_ScrollPanel.m_ChildList[n];
		Rect b = ((cGUIBase)row.m_ChildList[4]).m_Rect;
		s.TapIn(list.m_ScrollPanel, new cGUIPanel { m_Rect = new Rect(row.m_Rect.x + b.x, row.m_Rect.y + b.y, b.width, b.height) });
	}

	// The function menu's war list → the resource war's sign-up → the war with both sides, the
	// attackers' list, a cheer the player can't pay (the code's own message), one paid (the server's
	// answer: the side's attack raised, the cheer's cooldown) and the server's reward.
	[Fact]
	public void ResourceWarSignsUpShowsMembersAndRewards()
	{
		GameSession s = GameSession.InCity();
		try {
			s.Tap(s.Form<cFormMainBottom>().m_BaseBtnArray[6]);
			s.Tap(s.Form<cFormBtnSet>().m_BtnIcon[(int)eBtnSet.eBtnWarInfo]);
			Assert.True(s.WaitSent("war_battle 1"));
			cFormWarList list = s.Form<cFormWarList>();
			Assert.True(s.WaitFor(() => list.IsVisible() && list.m_ScrollPanel.m_ChildList.length == 4));
			s.Step(3);
			Assert.Contains("洛陽資源戰", s.ScreenText());

			TapWarRow(s, list, 1);
			Assert.True(s.WaitSent("war_battle 2 15703001"));
			cFormResourceWarList signUp = s.Form<cFormResourceWarList>();
			Assert.True(s.WaitFor(() => signUp.IsVisible()));
			Assert.Equal("Lions", signUp.m_LabelTxt1[9].m_strCaption);
			Assert.Equal("Knights", signUp.m_LabelTxt1[8].m_strCaption);
			s.Tap(signUp.m_Btn1);
			Assert.True(s.WaitSent("war_battle 3 15703001"));
			cFormResourceWar war = s.Form<cFormResourceWar>();
			Assert.True(s.WaitFor(() => war.IsVisible()));
			s.Step(3);
			Assert.Contains("Lions  2/24", s.ScreenText());
			Assert.Contains("Knights  1/24", s.ScreenText());

			s.Tap(war.m_BtnExploitsCheer);	// 10 x level 30 = 300 war merit, the player has 50
			Assert.Contains("戰功不足", s.ScreenText());
			Assert.DoesNotContain(s.Sent, c => c.StartsWith("war_battle 5"));
			s.Reply("CT_PropLong w:22 l:350");	// with 300 the cheer goes out, and the server's answer shows
			s.Tap(war.m_BtnExploitsCheer);
			Assert.True(s.WaitSent("war_battle 5 15703001"));
			Assert.True(s.WaitFor(() => war.m_PnlCoolDownIcon.IsVisible()));
			Assert.Contains("攻擊提升", s.ScreenText());

			s.Tap(war.m_BtnAtk);
			Assert.True(s.WaitSent("war_battle 11 15703001"));
			cFormResourceWarMember members = s.Form<cFormResourceWarMember>();
			Assert.True(s.WaitFor(() => members.IsVisible()));
			s.Step(3);
			Assert.Contains("Dave", s.ScreenText());

			// The war ends (its forms close) and the server sends the winners' reward.
			s.Reply("CT_WarBattleUI w:3 []");
			Assert.False(war.IsVisible() || members.IsVisible());
			s.Reply("CT_WarBattleUI w:6 [500 120 300]");
			cFormAleBattleReward reward = s.Form<cFormAleBattleReward>();
			Assert.True(s.WaitFor(() => reward.IsVisible()));
			Assert.Equal("120", reward.m_pLblGetSoul.m_strCaption);
			s.Step(60);	// the title's zoom
			s.Tap(reward.m_pBtnExit);
			Assert.False(reward.IsVisible());
		} finally {
			s.Reply("CT_WarBattleUI w:3 []");
			GameSession.InCity();
		}
	}

	// The war list's tournament → its info → the 64 ring from the server; a challenge, after which
	// the ring's cooldown holds the next one back; the fight's report; the main hero's choice.
	[Fact]
	public void TournamentRingChallengesAndTakesTheMainHero()
	{
		GameSession s = GameSession.InCity();
		try {
			s.Tap(s.Form<cFormMainBottom>().m_BaseBtnArray[6]);
			s.Tap(s.Form<cFormBtnSet>().m_BtnIcon[(int)eBtnSet.eBtnWarInfo]);
			cFormWarList list = s.Form<cFormWarList>();
			Assert.True(s.WaitFor(() => list.IsVisible() && list.m_ScrollPanel.m_ChildList.length == 4));
			TapWarRow(s, list, 3);
			Assert.True(s.WaitSent("war_battle 2 15703004"));
			cFormWarChallengeInfo info = s.Form<cFormWarChallengeInfo>();
			Assert.True(s.WaitFor(() => info.IsVisible()));
			Assert.Equal("開放中", info.m_labInfo[1].m_strCaption);

			s.Tap(info.m_btnFunc);
			Assert.True(s.WaitSent("challenge 1"));
			cFormWarChallenge64 ring = s.Form<cFormWarChallenge64>();
			Assert.True(s.WaitFor(() => ring.IsVisible()));
			s.Step(3);
			Assert.Equal("曹操", ring.m_labInfo[0].m_strCaption);
			Assert.Contains("曹操擊敗孫權", s.ScreenText());
			Assert.Equal("挑戰", ring.m_btnFunc[1].m_strCaption);
			Assert.Equal("英雄甲", ring.m_labHeroData[2].m_strCaption);

			s.Tap(ring.m_btnFunc[1]);
			Assert.True(s.WaitSent("challenge 5"));
			cFormWarReport report = s.Form<cFormWarReport>();
			Assert.True(s.WaitFor(() => report.IsVisible() && ring.m_labInfo[0].m_strCaption == "Arthur"));
			s.Step(3);
			Assert.Contains("曹操", s.ScreenText());
			// In the ring with the challenge cooldown running: the button leaves the ring, but not yet.
			Assert.Equal("離開擂台", ring.m_btnFunc[1].m_strCaption);
			Assert.False(ring.m_btnFunc[1].m_bEnabled);
			report.Hide(); s.Step(3);

			s.Tap(ring.m_btnFunc[0]);
			Assert.True(s.Form<cFormHeroFunctionList>().IsVisible());
			FrameLoop.DrawnItem hero = FrameLoop.LastFrame.First(d => d.Text == "英雄乙");
			s.Tap(hero.Rect.center.x, hero.Rect.center.y);
			Assert.True(s.WaitSent("hero 8 10101002"));
			Assert.True(s.WaitFor(() => ring.m_labHeroData[2].m_strCaption == "英雄乙"));
		} finally {
			s.Reply("CT_HeroSetMain l:10101001");
			GameSession.InCity();
		}
	}

	// The server's brackets after the 64 ring: 32-to-8 lists the players left (the player among
	// them), then the last four and the final open in turn, each closing the stage before and showing its
	// players' names; the status button brings the player's bracket fight report.
	[Fact]
	public void TournamentBracketsFollowTheServersRounds()
	{
		GameSession s = GameSession.InCity();
		try {
			s.Reply("CT_ChallengeUI w:4 [600 \"曹操\" 3 [[\"曹操\" 1] [\"Arthur\" 1] [\"孫權\" 3] [\"劉備\" 2] [\"張飛\" 2] [\"關羽\" 2] [\"呂布\" 0] [\"貂蟬\" 0]]]");
			cFormWarChallenge32To8 eight = s.Form<cFormWarChallenge32To8>();
			Assert.True(s.WaitFor(() => eight.IsVisible()));
			s.Step(3);
			Assert.Equal(8, eight.m_PlayerListOld.Count);
			Assert.Contains("貂蟬", s.ScreenText());
			Assert.Contains("八強", s.ScreenText());
			Assert.Equal("晉級八強", eight.m_labInfo[1].m_strCaption);

			s.Reply("CT_ChallengeUI w:5 [600 \"曹操\" 3 0 [[\"曹操\" 1 2] [\"Arthur\" 1 5] [\"孫權\" 3 0] [\"劉備\" 2 1]]]");
			cFormWarChallenge4 four = s.Form<cFormWarChallenge4>();
			Assert.True(s.WaitFor(() => four.IsVisible() && !eight.IsVisible()));
			s.Step(3);
			Assert.Contains("劉備", s.ScreenText());
			// The status button asks for the player's bracket fight, and its report shows.
			s.Tap(four.m_btnFunc[0]);
			Assert.True(s.WaitSent("challenge 2"));
			cFormWarReport report = s.Form<cFormWarReport>();
			Assert.True(s.WaitFor(() => report.IsVisible()));
			var fight = (cFormWarReport.cInfoNode)report.InfoList[0];
			Assert.Equal("Arthur 孫權 5900", fight.m_szId + " " + fight.m_szId2 + " " + fight.m_iForce2);
			report.Hide();
			s.Reply("CT_ChallengeUI w:6 [600 \"曹操\" 3 0 [[[\"曹操\" 1 2] [\"Arthur\" 1 5] 0] [[\"孫權\" 3 0] [\"劉備\" 2 1] 1]]]");
			cFormWarChallenge1 final = s.Form<cFormWarChallenge1>();
			Assert.True(s.WaitFor(() => final.IsVisible() && !four.IsVisible()));
			s.Step(3);
			Assert.Contains("Arthur", s.ScreenText());
			Assert.Contains("孫權", s.ScreenText());
		} finally {
			GameSession.InCity();
		}
	}

	// Supporting one of the last four costs 5000 crystals; with fewer, the code offers the levy
	// (its own message) instead of the confirmation, and sends nothing.
	[Fact]
	public void TournamentSupportWithoutCrystalsOffersTheLevy()
	{
		GameSession s = GameSession.InCity();
		try {
			s.Reply("CT_ChallengeUI w:5 [600 \"曹操\" 3 0 [[\"曹操\" 1 2] [\"Arthur\" 1 5] [\"孫權\" 3 0] [\"劉備\" 2 1]]]");
			cFormWarChallenge4 four = s.Form<cFormWarChallenge4>();
			Assert.True(s.WaitFor(() => four.IsVisible()));
			Assert.True(main.g_PlayerProp.iResCrystal < 5000);
			s.Tap(four.m_panelPlayerBase[2]);
			Assert.Equal("孫權", four.m_strSelectPeople);
			s.Tap(four.m_btnFunc[1]);
			Assert.Contains(Msg("commontab_mining_0022"), s.ScreenText());
			Assert.False(four.IsVisible());
			s.Tap(s.Form<cFormMultiUse>().button[1]);
			Assert.DoesNotContain(s.Sent, c => c.StartsWith("challenge 3") || c.StartsWith("levy"));
		} finally {
			GameSession.InCity();
		}
	}

	// The war's area fights come from the server (CT_CombatRaid, then each fight's rounds): the
	// alliance battle scene shows both alliances and the fight, then its reward; exit leaves the scene.
	[Fact]
	public void AllianceBattlePlaysTheServersAreaFight()
	{
		GameSession s = GameSession.InCity();
		try {
			s.Reply("CT_CombatRaid \"AB1\" \"Lions\" \"Knights\" l:10706004 b:1 b:1 [\"Arthur\" \"Bob\"] [[\"C1\" 1 0 0 [0 [\"<10101001>\" 65 10301001 300 300] 0 0 0 0 0 0 0 0 [\"<10101002>\" 40 10301002 40 40] 0 0 0 0 0 0 0 0] 3 1]] b:5 la:89901022,25");
			s.Reply("CT_CombatData \"C1\" b:1 [[[1 10401001 1 20 1 [10 40]]]]");
			cFormAleBattleScene scene = s.Form<cFormAleBattleScene>();
			Assert.True(s.WaitFor(() => scene.IsVisible()));
			Assert.Contains("Lions", s.ScreenText());
			Assert.Contains("Knights", s.ScreenText());
			cFormAleBattleReward reward = s.Form<cFormAleBattleReward>();
			Assert.True(s.WaitFor(() => reward.IsVisible(), 3000));
			s.Step(3);
			Assert.Equal("25", reward.m_pLblGetSoul.m_strCaption);
			s.Step(60);	// the title's zoom
			s.Tap(reward.m_pBtnExit);
			Assert.True(s.WaitFor(() => !scene.IsVisible() && !reward.IsVisible()));
		} finally {
			// The fight cleared the city (as a battle does); the server puts the player back as on entering.
			foreach (string line in System.IO.File.ReadAllLines(System.IO.Path.Combine(System.AppContext.BaseDirectory, "data", "server.txt")))
				if (!line.Contains("$") && (line.StartsWith("CT_NewMap l:11805001") || line.StartsWith("CT_BuildingShow \"CB")))
					s.Reply(line);
			GameSession.InCity();
		}
	}
}
