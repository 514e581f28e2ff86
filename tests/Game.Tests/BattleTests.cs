// Battle jobs: campaign raids, battle playback and rewards, party raids, hero duel, arena,
// ordeal tower, world boss and hunt. Server replies: stubs/GameServer/data/server.txt ("Battle jobs");
// skill scripts: src/Resources/KOGD/SkillDefine.txt; tables: KOGD/GameData/TWN/Raid*, Hunt, Ordeal*, WorldBoss.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;
using static GameSession;

public class BattleTests
{
	// A fight as CT_CombatInit sends it: Arthur's hero (300 HP) in slot 1 against a 50 HP foe in slot 10.
	const string Init = "CT_CombatInit \"T1\" \"Arthur\" l:65 \"黃巾賊兵\" l:1 l:10706004 [0 [\"<10101001>\" 65 10301001 300 300] 0 0 0 0 0 0 0 0 [\"<10101003>\" 1 10301002 50 50] 0 0 0 0 0 0 0 0] l:0 l:50 b:5 la:89901022,25 b:1 la:0,0,0,0";
	// Round 1: slot 1 hits slot 10 for 30, slot 10 hits slot 1 for 20; round 2: slot 1 hits slot 10 (critical) for 30.
	const string Rounds = "CT_CombatData \"T1\" b:1 [[[1 10401001 0 20 1 [10 30]] [10 10401001 0 10 1 [1 20]]] [[1 10401001 1 20 1 [10 30]]]]";
	// The formations of the login (server.txt [enter]), and the same with no hero in the one in use.
	const string Hero = "CT_FormInit b:1 [2 [9 0 10101001 -1 0 0 -1 0 0 -1] [9 -1 0 -1 0 10101001 0 -1 0 -1]]";
	const string NoHero = "CT_FormInit b:1 [2 [9 0 0 -1 0 0 -1 0 0 -1] [9 -1 0 -1 0 10101001 0 -1 0 -1]]";

	static bool Sent(GameSession s, string cmd) { return s.WaitSent(cmd, 60); }

	/// <summary>Waits until the form shows, and for a frame to draw it.</summary>
	static bool Shown(GameSession s, cGUIForm form, int maxFrames = 300)
	{
		bool shown = s.WaitFor(() => form.IsVisible(), maxFrames);
		s.Step(2);
		return shown;
	}

	/// <summary>Plays the fight to its reward, which stays without 連線中 (the reply ended the wait); the command
	/// that started it, if any, went once.</summary>
	static cFormBattleReward PlayToReward(GameSession s, string cmd = null)
	{
		cFormBattleReward reward = s.Form<cFormBattleReward>();
		Assert.True(Shown(s, reward, 3000));
		s.Step(30);
		Assert.False(cVIMControl.IsVisible() || s.Form<cFormLoadAni>().IsVisible());
		Assert.DoesNotContain(Msg("login_0030"), s.ScreenText());
		if (cmd != null)
			lock (s.Sent) Assert.Single(s.Sent, c => c.StartsWith(cmd));
		return reward;
	}

	static void Leave(GameSession s)
	{
		s.Tap(s.Form<cFormBattleReward>().m_pBtnExit);
		Assert.True(s.WaitFor(() => !main.g_PlayerProp.m_bBattling && !s.Form<cFormBattleScene>().IsVisible(), 300));
	}

	/// <summary>From level 16 the code asks first when the formation's heroes lack troops; go on anyway.</summary>
	static void GoOnWithoutTroops(GameSession s)
	{
		cFormMultiUse ask = s.Form<cFormMultiUse>();
		if (ask.IsVisible() && s.ScreenText().Contains(Msg("raid03_0004")))
			s.Tap(GameSession.Find(ask, "Button", 0));
	}

	// Bottom bar → chapter → section → stage (the server's mob data) → attack → the fight, from the
	// city and from the world map; after 離開 neither map is drawn under the stage list.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void CampaignRaidFromTheBottomBar(bool fromWorldMap)
	{
		GameSession s = GameSession.InCity();
		s.Reply(Hero);
		if (fromWorldMap) {
			s.ChooseMap(eBtnSet.eBtnWorld);
			Assert.True(s.WaitFor(() => s.ScreenText().Contains("洛陽")));
		}
		s.Tap(s.BottomButton(3));
		cFormRaid01 chapter = s.Form<cFormRaid01>();
		Assert.True(chapter.IsVisible());
		Assert.Contains("黃巾之亂", s.ScreenText());
		Assert.Contains("涿郡", s.ScreenText());

		cGUIPanel section = (chapter.m_IconList[0] as cFormRaid01.sampleIcon).m_basePanel;
		s.Tap(section);	// selects the section; a second tap enters it
		s.Tap(section);
		cFormRaid02 stages = s.Form<cFormRaid02>();
		Assert.True(stages.IsVisible());
		Assert.Contains("1 - 1  涿郡", s.ScreenText());

		s.Tap((stages.m_IconList[0] as cFormRaid02.sampleIcon).m_basePanel);
		Assert.True(Sent(s, "raid 4 13501101"));
		cFormRaid03 mob = s.Form<cFormRaid03>();
		Assert.True(Shown(s, mob));
		Assert.Contains("黃巾賊兵", s.ScreenText());
		Assert.Contains("20-30", s.ScreenText());	// the soul reward of the mob's reward row

		s.Tap(mob.m_Btn[(int)cFormRaid03.eBTN.ATK]);
		GoOnWithoutTroops(s);
		Assert.True(Sent(s, "raid 1 13501101"));
		if (!fromWorldMap) {
			Assert.True(Shown(s, s.Form<cFormBattleTalk>(), 600));	// the mob's line before the fight, the first time
			Assert.Contains("官軍來了，弟兄們上！", s.ScreenText());
		}
		PlayToReward(s, "raid 1 ");
		Leave(s);
		Assert.True(Shown(s, stages));   // the stage list went for the fight and comes back after 離開
		Assert.True(mob.IsVisible() && s.ScreenText().Contains("黃巾賊兵"));   // the stage fought kept its mob, over the list
		Assert.True(mob.m_Btn[(int)cFormRaid03.eBTN.ATK].m_bEnabled);	// and its 攻擊 for another try
		Assert.True(Desktop.GetVisibleForms().IndexOf(mob) > Desktop.GetVisibleForms().IndexOf(stages));
		Assert.False(s.Form<cFormLoseGuide>().IsVisible());
		Assert.True(s.Form<cFormMainBottom>().IsVisible() && !main.g_CityManager.m_bCamEnabled);	// the bars come back, not the city
		Assert.DoesNotContain("洛陽", s.ScreenText());	// nor the world map
	}

	// A lost stage below level 41 shows the defeat hint (cFormLoseGuide) over the stage list after 離開.
	[Fact]
	public void LostRaidShowsTheDefeatHint()
	{
		GameSession s = GameSession.InCity();
		s.Reply(Hero, "CT_PropLong w:24 l:65794");	// stage 1-1-2 is open
		s.Tap(s.BottomButton(3));
		cGUIPanel section = (s.Form<cFormRaid01>().m_IconList[0] as cFormRaid01.sampleIcon).m_basePanel;
		s.Tap(section);
		s.Tap(section);
		cFormRaid02 stages = s.Form<cFormRaid02>();
		Assert.True(stages.IsVisible());
		s.Tap((stages.m_IconList[1] as cFormRaid02.sampleIcon).m_basePanel);
		cFormRaid03 mob = s.Form<cFormRaid03>();
		Assert.True(Shown(s, mob));
		s.Tap(mob.m_Btn[(int)cFormRaid03.eBTN.ATK]);
		GoOnWithoutTroops(s);
		Assert.True(Sent(s, "raid 1 13501102"));
		// The stage list goes for the fight; the stage fought goes off the screen with its mob (a hide would clear
		// it), so its 攻擊 takes no tap: the attack goes once.
		Assert.True(s.WaitFor(() => s.Form<cFormBattleScene>().IsVisible() && !stages.IsVisible() && !mob.IsVisible(), 600));
		s.Tap(mob.m_Btn[(int)cFormRaid03.eBTN.ATK]);
		GoOnWithoutTroops(s);
		PlayToReward(s, "raid 1 ");
		cFormLoseGuide hint = s.Form<cFormLoseGuide>();
		Assert.False(hint.IsVisible());
		Leave(s);
		Assert.True(Shown(s, hint));
		Assert.True(stages.IsVisible() && mob.IsVisible() && s.ScreenText().Contains("黃巾頭目"));
		Assert.Contains(Msg("UIDefeatHintBanner001"), s.ScreenText());
		s.Tap(hint.m_ExitBtn);
		Assert.False(hint.IsVisible());
		s.Reply("CT_PropLong w:24 l:65793");	// as in [enter]
	}

	// The lead button asks the server for players who can lead the stage; picking one sends it, and the
	// helper's fight follows; the dialog, closed as it began, stays closed after 離開, and so does the stage list:
	// the fight comes back to the city, whose battle button opens the campaign again.
	[Fact]
	public void RaidHelperPick()
	{
		GameSession s = GameSession.InCity();
		s.Tap(s.BottomButton(3));
		cGUIPanel section = (s.Form<cFormRaid01>().m_IconList[0] as cFormRaid01.sampleIcon).m_basePanel;
		s.Tap(section);
		s.Tap(section);
		s.Tap((s.Form<cFormRaid02>().m_IconList[0] as cFormRaid02.sampleIcon).m_basePanel);
		cFormRaid03 mob = s.Form<cFormRaid03>();
		Assert.True(Shown(s, mob));
		GUIStyleState picture = s.Form<cFormBackground>().m_panelBase.m_GUIStyle.normal;
		Assert.NotNull(picture.background);	// the campaign's
		s.Tap(mob.m_Btn[(int)cFormRaid03.eBTN.GUILD]);
		Assert.True(Sent(s, "raid 3 13501101"));
		cFormGuideSelect guide = s.Form<cFormGuideSelect>();
		Assert.True(Shown(s, guide));
		Assert.Contains("劉備", s.ScreenText());
		Assert.Contains(Msg("UIFirstRaid_0002"), s.ScreenText());	// nobody has cleared it first
		s.Tap(guide.m_BtnSelect[0]);
		Assert.True(Sent(s, "raid 6 13501101 G-Liu"));
		PlayToReward(s, "raid 6 ");
		Leave(s);
		Assert.False(guide.IsVisible());
		Assert.True(s.WaitFor(() => main.g_CityManager.m_bCamEnabled) && picture.background == null);
		lock (s.Sent) s.Sent.Clear();
		s.Tap(s.BottomButton(3));
		Assert.True(Sent(s, "recall 11804"));
		Assert.True(s.Form<cFormRaid01>().IsVisible());
		main.g_PlayerProp.m_bGuide = false;	// set until the next raid action; it hides a fight's rewards
	}

	// Attacking with no hero in the formation shows the code's own message and sends nothing.
	[Fact]
	public void RaidAttackWithoutAHeroIsRefused()
	{
		GameSession s = GameSession.InCity();
		s.Reply(NoHero);
		cFormRaid03 mob = s.Form<cFormRaid03>();
		s.Reply("CT_RaidMobUI l:13501101 w:-1 w:0");
		Assert.True(mob.IsVisible());
		s.Tap(mob.m_Btn[(int)cFormRaid03.eBTN.ATK]);
		Assert.True(s.Form<cFormMultiUse>().IsVisible());
		Assert.Contains(Msg("formationhero_0003"), s.ScreenText());
		Assert.DoesNotContain(s.Sent, c => c.StartsWith("raid 1"));
		s.Reply(Hero);
	}

	// The server's rounds play out on the battle scene; damage reaches the heroes' HP and the fight ends.
	[Fact]
	public void BattlePlaysTheServersRounds()
	{
		GameSession s = GameSession.InCity();
		s.Reply(Init);
		s.Reply(Rounds);
		cFormBattleScene scene = s.Form<cFormBattleScene>();
		Assert.True(Shown(s, scene, 600));
		Assert.Contains("LV.65 Arthur", s.ScreenText());
		Assert.Contains("LV.1 黃巾賊兵", s.ScreenText());
		cBattleCharacter hero = main.g_BattleSceneManager.GetBattleCharacter(0, 0);
		cBattleCharacter foe = main.g_BattleSceneManager.GetBattleCharacter(1, 0);
		Assert.Equal("英雄甲", hero.m_szName);

		Assert.True(s.WaitFor(() => scene.m_pLblRoundCount.GetCaption() == "2", 3000));
		PlayToReward(s);
		Assert.Equal(280, hero.m_iHP);
		Assert.True(foe.IsDead());
		Leave(s);
	}

	// Each side's companion (HeroPet: 16001001 火靈, 16001002 水靈) bears its own name.
	[Fact]
	public void CompanionsBearTheirOwnNames()
	{
		GameSession s = GameSession.InCity();
		s.Reply(Init.Replace("la:0,0,0,0", "la:16001001,5,16001002,7"), Rounds);
		Assert.True(s.WaitFor(() => main.g_BattleSceneManager.GetBattleCharacter(1, 9) != null, 600));
		Assert.Equal("火靈", main.g_BattleSceneManager.GetBattleCharacter(0, 9).m_szName);
		Assert.Equal("水靈", main.g_BattleSceneManager.GetBattleCharacter(1, 9).m_szName);
		Assert.True(Shown(s, s.Form<cFormBattleScene>(), 600));
		s.Tap(s.Form<cFormBattleScene>().m_pBtnSpeedEnd);
		Leave(s);
	}

	// Rounds that come out of order, the first only after the models have loaded, still play out.
	[Fact]
	public void RoundsOutOfOrderStillPlay()
	{
		GameSession s = GameSession.InCity();
		s.Reply(Init.Replace("b:1 la:", "b:2 la:"), "CT_CombatData \"T1\" b:2 [[[1 10401001 1 20 1 [10 30]]]]");
		Assert.True(s.WaitFor(() => s.ScreenText().Contains(Msg("battlescene_0005")), 600));
		cBattleCharacter foe = main.g_BattleSceneManager.GetBattleCharacter(1, 0);
		s.Reply("CT_CombatData \"T1\" b:1 [[[1 10401001 0 20 1 [10 30]]]]");
		PlayToReward(s);
		Assert.True(foe.IsDead());
		Leave(s);
	}

	// The speed button sets the battle speed and the end button skips to the result.
	[Fact]
	public void SpeedAndSkipButtons()
	{
		GameSession s = GameSession.InCity();
		s.Reply(Init);
		s.Reply(Rounds);
		cFormBattleScene scene = s.Form<cFormBattleScene>();
		Assert.True(Shown(s, scene, 600));
		s.Tap(scene.m_pBtnSpeedUp);
		Assert.Equal(3f, Time.timeScale);
		s.Tap(scene.m_pBtnSpeedDown);
		Assert.Equal(1.5f, Time.timeScale);
		s.Tap(scene.m_pBtnSpeedEnd);
		Assert.True(s.Form<cFormBattleReward>().IsVisible());
		Leave(s);
		Assert.Equal(1f, Time.timeScale);
	}

	// Heal events raise HP, damage events lower it (event codes 3 and 1).
	[Fact]
	public void HealAndDamageReachHp()
	{
		GameSession s = GameSession.InCity();
		s.Reply(Init);
		s.Reply("CT_CombatData \"T1\" b:1 [[[10 10401002 0 0 1 [1 40] 3 [10 15]]]]");
		PlayToReward(s);
		Assert.Equal(260, main.g_BattleSceneManager.GetBattleCharacter(0, 0).m_iHP);
		Assert.Equal(65, main.g_BattleSceneManager.GetBattleCharacter(1, 0).m_iHP);
		Leave(s);
	}

	// A round's server events become the skill script's event groups; what the script
	// does not show is left for the closing group.
	[Fact]
	public void RoundEventsBecomeEventGroups()
	{
		GameSession s = GameSession.InCity();
		s.Reply(Init);
		s.Reply("CT_CombatData \"T1\" b:1 []");
		Assert.True(s.WaitFor(() => main.g_BattleSceneManager.GetBattleCharacter(1, 0) != null, 600));
		cBattleTeam left = main.g_BattleSceneManager.GetFlow().GetTeam(0);
		cBattleTeam right = main.g_BattleSceneManager.GetFlow().GetTeam(1);
		Func<string, cBattleAnimationParser> parser = skill => {
			cBattleAnimationInfo info = new cBattleAnimationInfo { szSkillID = skill, pMyTeam = left, pEnemyTeam = right, pAtker = left.GetCharacter(0), iAddSP = 20 };
			info.aBattleEvent.Add(new cBattleRoundEvent { iEventID = eBattleRoundEventType.eDamage, iTeam = eTeamPosition.eRightTeam, iPosition = 0, iValue = 30 });
			info.aBattleEvent.Add(new cBattleRoundEvent { iEventID = eBattleRoundEventType.eGetState, iTeam = eTeamPosition.eRightTeam, iPosition = 0, iValue = 10501001 });
			return new cBattleAnimationParser(info);
		};
		Func<ArrayList, Type, int> count = (groups, t) => groups.Cast<cBatleEventGroup>().Sum(g => g.m_aDoEvent.Cast<object>().Count(e => e.GetType() == t));

		cBattleAnimationParser attack = parser("10401001");	// shows its damage, state and SP itself
		ArrayList groups = attack.LoadSkill();
		Assert.Single(groups);
		Assert.Equal(1, count(groups, typeof(cBattleEventDamageBoard)));
		Assert.Equal(1, count(groups, typeof(cBattleEventState)));
		Assert.Equal(1, count(groups, typeof(cBattleEventAddSP)));
		Assert.Equal(0, count(attack.LoadNullRound(), typeof(cBattleEventDamageBoard)));

		cBattleAnimationParser bare = parser("MPFULL");	// shows none of them
		Assert.Equal(0, count(bare.LoadSkill(), typeof(cBattleEventDamageBoard)));
		ArrayList rest = bare.LoadNullRound();
		Assert.Equal(1, count(rest, typeof(cBattleEventDamageBoard)));
		Assert.Equal(1, count(rest, typeof(cBattleEventState)));
		Assert.Equal(1, count(rest, typeof(cBattleEventAddSP)));
		s.Tap(s.Form<cFormBattleScene>().m_pBtnSpeedEnd);
		Leave(s);
	}

	// At the end of a fight the reward form lists the server's rewards and result; repeat
	// replays the fight, exit goes back to the city.
	[Fact]
	public void BattleRewardsRepeatAndExit()
	{
		GameSession s = GameSession.InCity();
		s.Reply(Init);
		s.Reply(Rounds);
		cFormBattleReward reward = PlayToReward(s);
		string text = s.ScreenText();
		Assert.Contains(Msg("battlereward_0008").Replace("<ITEM>", Msg("playerprop0007")) + "    25", text);
		Assert.Contains(Msg("battlereward_0014"), text);	// rank 5
		Assert.Contains(Msg("battlereward_0004"), text);
		Assert.Equal("50", reward.m_pLblDeferLost.GetCaption());

		s.Tap(reward.m_pBtnRepeat);
		Assert.False(reward.IsVisible());
		Assert.True(Shown(s, s.Form<cFormBattleScene>(), 600));
		PlayToReward(s);
		Leave(s);
		Assert.True(s.Form<cFormMainTop>().IsVisible());
	}

	// The stage's sweep; its result (CT_CCombatReward) shows on the reward form, whose button
	// sweeps again, but first asks when the heroes lack more troops than the reserve holds.
	[Fact]
	public void SweepResultShowsOnTheRewardForm()
	{
		GameSession s = GameSession.InCity();
		// Troops enough, and the campaign cleared up to stage 1-1-5: the stages before it can be swept.
		s.Reply(Hero, "CT_PropLong w:21 l:99999", "CT_PropLong w:24 l:65797");
		cFormRaid03 mob = s.Form<cFormRaid03>();
		s.Reply("CT_RaidMobUI l:13501101 w:-1 w:0");
		s.Tap(mob.m_Btn[(int)cFormRaid03.eBTN.FASTATK]);
		Assert.True(Sent(s, "raid 9 13501101"));
		cFormBattleReward reward = s.Form<cFormBattleReward>();
		Assert.True(Shown(s, reward));
		Assert.Contains(Msg("battlereward_0021"), s.ScreenText());
		Assert.Contains(Msg("playerprop0007"), s.ScreenText());
		lock (s.Sent) s.Sent.Clear();
		s.Tap(reward.m_repeatATK);
		Assert.True(Sent(s, "raid 9 13501101"));
		Assert.True(Shown(s, reward));

		s.Reply("CT_PropLong w:21 l:200", "CT_PropLong w:24 l:65793");	// as in [enter]
		lock (s.Sent) s.Sent.Clear();
		s.Tap(reward.m_repeatATK);
		Assert.Contains(Msg("raid03_0004"), s.ScreenText());
		Assert.DoesNotContain(s.Sent, c => c.StartsWith("raid"));
		s.Form<cFormMultiUse>().Hide();
		s.Tap(reward.m_exitBTN);
	}

	// The quick crusade lists the bosses last first, so N rows read chapters N..1.
	[Fact]
	public void QuickCrusadeRowsReadTheirChapters()
	{
		GameSession s = GameSession.InCity();
		s.Tap(s.Form<cFormMainTop>().m_BtnFastBoss);
		cFormFastCrusade list = s.Form<cFormFastCrusade>();
		Assert.True(s.WaitFor(() => list.m_SP.m_ChildList.length == 1));
		s.Reply("CT_PartyUI b:8 l:0 [[13501901 1 0] [13501901 0 0]]");
		Assert.True(s.WaitFor(() => list.m_SP.m_ChildList.length == 2));
		Assert.Equal(new[] { "第2章", "第1章" }, Enumerable.Range(0, 2).Select(i =>
			((cFormFastCrusade.cSample_Bar)((cGUIPanel)list.m_SP.m_ChildList[i]).m_Value).m_label[(int)cFormFastCrusade.eLABEL.SECTION].m_strCaption));
	}

	// The quick crusade list → boss → party list → create a party → start the raid with two.
	[Fact]
	public void PartyRaidFromTheQuickCrusade()
	{
		GameSession s = GameSession.InCity();
		s.Reply(NoHero);
		s.Tap(s.Form<cFormMainTop>().m_BtnFastBoss);	// also bottom-bar slot 4, shown when the lord is 21 at the bar's first show
		Assert.True(Sent(s, "party 11"));
		cFormFastCrusade list = s.Form<cFormFastCrusade>();
		Assert.True(s.WaitFor(() => list.m_SP.m_ChildList.length == 1));
		s.Step(2);
		Assert.Contains("Lv.10 黃巾力士", s.ScreenText());

		s.Tap(list.m_SP.m_ChildList[0] as cGUIBase);
		Assert.True(Sent(s, "party 9 13501901"));
		cFormRaidPartyList parties = s.Form<cFormRaidPartyList>();
		Assert.True(Shown(s, parties));
		Assert.Contains("曹操", s.ScreenText());

		// No hero in the formation: the code's own message, and no party is made.
		s.Tap(parties.m_BynFunc[0]);
		Assert.Contains(Msg("formationhero_0003"), s.ScreenText());
		s.Form<cFormMultiUse>().Hide();
		s.Reply(Hero);

		s.Tap(parties.m_BynFunc[0]);
		GoOnWithoutTroops(s);
		cFormRaidCreateParty create = s.Form<cFormRaidCreateParty>();
		Assert.True(create.IsVisible());
		s.Tap(create.m_BynFunc[0]);
		Assert.True(Sent(s, "party 1 13501901 0 0"));
		cFormRaidParty party = s.Form<cFormRaidParty>();
		Assert.True(Shown(s, party));
		Assert.Contains("1    Arthur      30", s.ScreenText());
		Assert.False(party.m_BtnFunc[0].m_bEnabled);	// start needs the raid's rd_base (2) members

		s.Reply("CT_PartyUI b:4 l:13501901 [\"曹操\" 30]");
		Assert.Contains("2    曹操      30", s.ScreenText());
		Assert.True(party.m_BtnFunc[0].m_bEnabled);
		lock (s.Sent) s.Sent.Clear();	// (the harness's hide of the form may have sent party 8 for an earlier party)
		s.Tap(party.m_BtnFunc[0]);
		Assert.True(Sent(s, "party 4 13501901 Arthur"));
		// The party goes off the screen for the fight and stays off when the server sends it again (CT_PartyUI 3
		// brings it to the front), so its 開始 takes no tap: the fight starts once.
		Assert.True(s.WaitFor(() => s.Form<cFormBattleScene>().IsVisible(), 600));
		s.Reply("CT_PartyUI b:3 l:13501901 [0 0 \"Arthur\" 30 \"曹操\" 30 \"張飛\" 25]");
		Assert.True(s.WaitFor(() => party.m_PartyDataList.Count == 3) && !party.IsVisible());
		s.Tap(party.m_BtnFunc[0]);
		PlayToReward(s, "party 4 ");
		Leave(s);
		Assert.DoesNotContain(s.Sent, c => c.StartsWith("party 8"));   // the fight kept the party
		Assert.True(party.IsVisible() && s.ScreenText().Contains("3    張飛      25"));
		CloseParty(s, party, parties);
	}

	/// <summary>Ends the party with its 解散 (captain) or 離開 (member) button: the form closes and the boss's party
	/// list shows again.</summary>
	static void CloseParty(GameSession s, cFormRaidParty party, cFormRaidPartyList parties)
	{
		lock (s.Sent) s.Sent.Clear();
		s.Tap(party.m_BtnFunc[4]);
		s.Confirm(0);
		Assert.True(s.WaitFor(() => !party.IsVisible() && parties.IsVisible()));
		Assert.True(Sent(s, "party 9 13501901"));
	}

	// A member's 離開 and the captain's 解散 end the party (CT_PartyUI 7): back to the boss's party list.
	[Fact]
	public void PartyLeaveAndDismissShowTheBossList()
	{
		GameSession s = GameSession.InCity();
		s.Reply(Hero);
		s.Tap(s.Form<cFormMainTop>().m_BtnFastBoss);
		cFormFastCrusade list = s.Form<cFormFastCrusade>();
		Assert.True(s.WaitFor(() => list.m_SP.m_ChildList.length == 1));
		s.Tap(list.m_SP.m_ChildList[0] as cGUIBase);
		cFormRaidPartyList parties = s.Form<cFormRaidPartyList>();
		Assert.True(Shown(s, parties));
		cFormRaidParty party = s.Form<cFormRaidParty>();

		s.Tap(parties.m_BynFunc[1]);	// joins 曹操's party, the first row
		GoOnWithoutTroops(s);
		Assert.True(Sent(s, "party 2 13501901 曹操"));
		Assert.True(Shown(s, party));
		Assert.Equal(Msg("UIParty_0014"), party.m_BtnFunc[4].GetCaption());	// 離開
		CloseParty(s, party, parties);
		Assert.True(Sent(s, "party 3 13501901 曹操"));

		s.Tap(parties.m_BynFunc[0]);
		GoOnWithoutTroops(s);
		cFormRaidCreateParty create = s.Form<cFormRaidCreateParty>();
		Assert.True(create.IsVisible());
		s.Tap(create.m_BynFunc[0]);
		Assert.True(Shown(s, party));
		Assert.Equal(Msg("UIParty_0012"), party.m_BtnFunc[4].GetCaption());	// 解散
		CloseParty(s, party, parties);
		Assert.True(Sent(s, "party 8 13501901 Arthur"));
	}

	// A hero duel (CT_PlayHeroPK) plays its rounds between the two heroes and names the winner.
	[Fact]
	public void HeroDuelPlaysAndNamesTheWinner()
	{
		GameSession s = GameSession.InCity();
		s.Reply("CT_PlayHeroPK \"Arthur\" w:65 [10101001 5200 300] \"孫權\" w:40 [10101002 3900 250] b:1 [[0 100] [1 80] [2 120] [0 90]] b:0");
		cFormHeroBattleScene scene = s.Form<cFormHeroBattleScene>();
		Assert.True(Shown(s, scene, 600));
		Assert.Contains("英雄甲", s.ScreenText());
		Assert.Contains("英雄乙", s.ScreenText());
		cFormHeroBattleWin win = s.Form<cFormHeroBattleWin>();
		Assert.True(Shown(s, win, 3000));
		Assert.Contains(Msg("herobattle_0020") + "Arthur", s.ScreenText());
		Assert.Contains("130 / 300", s.ScreenText());	// 300 - 80 - 90
		Assert.Contains("30 / 250", s.ScreenText());	// 250 - 100 - 120
		s.Tap(win.m_pBtnExit);
		Assert.False(scene.IsVisible());
		s.BackInCity();
	}

	// The arena bubble → the server's ranking and opponents → a challenge → the fight; a chest.
	[Fact]
	public void ArenaFromTheBubble()
	{
		GameSession s = GameSession.InCity();
		s.Reply("CT_Arena b:7 [3]");
		cFormMainBubble bubbles = s.Form<cFormMainBubble>();
		BubbleNode arena = bubbles.m_Bubble.Cast<BubbleNode>().First(b => b.m_iTag == (int)cFormMainBubble.eBubble.eArena);
		// The bubble bar scrolls: the desktop's click on the arena bubble, as a tap on it gives.
		arena.m_Panel.OnMouseClick(arena.m_Panel);
		s.Step(5);
		Assert.True(Sent(s, "war_battle 2 15703002"));
		cFormArena form = s.Form<cFormArena>();
		Assert.True(Shown(s, form));
		string text = s.ScreenText();
		Assert.Contains(Msg("UIArena_0004") + " 12 " + Msg("UIArena_0008"), text);
		Assert.Contains("孫權", text);
		Assert.Contains("7 " + Msg("UIArena_0008"), text);	// opponents ranked just above: 6, 7, 8

		s.Tap(form.m_BtnReward[2]);	// the 10-win chest (state 1: ready)
		Assert.True(Sent(s, "arena 4 1"));

		s.Tap(form.m_BtnSelect[1]);
		Assert.True(Sent(s, "arena 2 7"));
		PlayToReward(s, "arena 2 ");
		Leave(s);
	}

	// At rank 1 there is nobody to challenge: the code's own notice instead of opponents.
	[Fact]
	public void ArenaAtRankOneHasNoOpponents()
	{
		GameSession s = GameSession.InCity();
		s.Reply("CT_Arena b:1 [1 5200 4 5 0 [0 0 0] []]");
		cFormArena form = s.Form<cFormArena>();
		Assert.True(form.IsVisible());
		Assert.Contains(Msg("UIArena_0012"), s.ScreenText());
		Assert.All(form.m_BtnSelect, b => Assert.False(b.IsVisible()));
		s.Tap(form.m_BtnExit);
	}

	// The tower → the stage list → fight → the ten-step ladder → a win; leaving early asks first.
	[Fact]
	public void OrdealTowerLadder()
	{
		GameSession s = GameSession.InCity();
		s.TapBuilding(15);
		cGUIBase solo = GameSession.Find(s.Form<cFormCityUpgrade>(), "btn", 1);
		Assert.False(solo.IsVisible());	// the ordeal needs lord level 75
		s.Form<cFormCityUpgrade>().Hide();
		s.CastleLevel(75);
		s.TapBuilding(15);
		s.Tap(solo);
		Assert.True(Sent(s, "ordeal 10"));
		cFormCommon common = s.Form<cFormCommon>();
		cFormTabOrdeal stages = common.GetTab(eFormCommonTab.eTabOrdeal) as cFormTabOrdeal;
		Assert.True(s.WaitFor(() => stages.m_SP.m_ChildList.length == 2));
		s.Step(2);
		Assert.Contains("試煉第2層", s.ScreenText());
		s.Tap(stages.m_btnGuide);	// the guides, each with the kingdom it serves
		cFormGuideOrdeal guide = s.Form<cFormGuideOrdeal>();
		Assert.True(s.WaitFor(() => guide.IsVisible() && guide.m_LblName[0].GetCaption() == "劉備"));
		Assert.Equal("魏", guide.m_LblKingdom[0].GetCaption());
		s.Tap(guide.m_BtnExit);

		s.Tap(stages.m_btnFight);
		Assert.True(Sent(s, "ordeal 1 15001002"));
		cFormOrdeal ladder = s.Form<cFormOrdeal>();
		Assert.True(Shown(s, ladder));

		s.Tap(ladder.m_pMobIcon[0]);
		Assert.True(s.WaitSent("ordeal 3 15001002 0 0", 300));
		Assert.True(s.WaitFor(() => ladder.m_labMessage.GetCaption() == "Arthur擊敗了守關者2-1"));
		s.Tap(ladder.m_btnFunc[2]);	// the fights so far
		Assert.True(Shown(s, s.Form<cFormOrdealWarList>()));
		Assert.Contains("守關者2-1", s.ScreenText());
		s.Tap(GameSession.Find(s.Form<cFormOrdealWarList>(), "BtnExit"));

		s.Tap(GameSession.Find(ladder, "BtnExit"));
		Assert.Contains(Msg("Ordeal_0015"), s.ScreenText());
		Assert.DoesNotContain(s.Sent, c => c.StartsWith("ordeal 7"));
		s.CastleLevel(30);
	}

	// The function menu's war list, the boss listed today → the boss form from the server's boss
	// state; join and the ranked rewards; clearing the cooldown; no hero refused.
	[Fact]
	public void WorldBossJoinAndRewards()
	{
		GameSession s = GameSession.InCity();
		s.Tap(s.Form<cFormMainBottom>().m_BaseBtnArray[6]);
		s.Tap(s.Form<cFormBtnSet>().m_BtnIcon[(int)eBtnSet.eBtnWarInfo]);
		cFormWarList list = s.Form<cFormWarList>();
		Assert.True(s.WaitFor(() => list.IsVisible() && list.m_ScrollPanel.m_ChildList.length == 4));
		cGUIPanel row = (cGUIPanel)list.m_ScrollPanel.m_ChildList[2];
		Assert.Contains("討伐董卓", s.ScreenText());
		s.TapIn(list.m_ScrollPanel, row, (cGUIBase)row.m_ChildList[4]);
		Assert.True(Sent(s, "world_boss 1"));
		cFormWorldBoss boss = s.Form<cFormWorldBoss>();
		Assert.True(s.WaitFor(() => boss.IsVisible()));
		Assert.Contains("董卓" + Msg("UIWorldBoss_0007") + "35%", s.ScreenText());

		s.Reply(NoHero);
		s.Tap(boss.m_BtnStart);
		Assert.Contains(Msg("formationhero_0003"), s.ScreenText());
		s.Form<cFormMultiUse>().Hide();
		s.Reply(Hero);
		s.Step(40);

		s.Tap(boss.m_BtnStart);
		GoOnWithoutTroops(s);
		Assert.True(Sent(s, "world_boss 2"));
		Assert.True(Shown(s, s.Form<cFormBossWarReward>(), 600));
		Assert.Contains(Msg("UIWorldBoss_0020"), s.ScreenText());
		Assert.Contains(Msg("playerprop0003") + "*20", s.ScreenText());
		s.Tap(GameSession.Find(s.Form<cFormBossWarReward>(), "ExitBtn"));

		// A cooldown after the fight: the start button counts it down, and pressing it offers to clear it.
		s.Reply("CT_CoolDown w:22 l:120 w:1 w:0 w:0");
		Assert.True(s.WaitFor(() => boss.m_bCDing, 90));
		s.Tap(boss.m_BtnStart);
		GoOnWithoutTroops(s);
		cFormAskSpend ask = s.Form<cFormAskSpend>();
		Assert.True(ask.IsVisible());
		Assert.Contains(Msg("dolist_0700"), s.ScreenText());
		s.Tap(GameSession.Find(ask, "Button", 0));
		Assert.True(Sent(s, "world_boss 7"));
		Assert.True(s.WaitFor(() => !boss.m_bCDing, 90));
		s.Tap(boss.m_BtnExit);
		Assert.True(Sent(s, "world_boss 3"));
	}

	// The vault's hunt button → the hunt board → a paid roll; too little gold shows the code's message.
	[Fact]
	public void HuntFromTheVault()
	{
		GameSession s = GameSession.InCity();
		s.TapBuilding(8);
		s.Tap(GameSession.Find(s.Form<cFormCityUpgrade>(), "btn", 2));
		Assert.True(Sent(s, "hunt 1"));
		cFormHuntReward hunt = s.Form<cFormHuntReward>();
		Assert.True(s.WaitFor(() => hunt.m_Btn[3].IsVisible()));
		s.Step(2);
		Assert.Contains(Msg("UIHuntReward_002"), s.ScreenText());
		Assert.Contains(main.g_PlayerProp.iResGold + "/10", s.ScreenText());

		int gold = main.g_PlayerProp.iResGold;
		s.Reply("CT_PropLong w:13 l:5");	// 5 gold: the first stage costs 10
		s.Tap(hunt.m_Btn[3]);
		Assert.Contains(Msg("UIHuntReward_060"), s.ScreenText());
		Assert.DoesNotContain(s.Sent, c => c.StartsWith("hunt 4"));
		s.Form<cFormMultiUse>().Hide();
		s.Reply("CT_PropLong w:13 l:" + gold);

		s.Tap(hunt.m_Btn[3]);
		cFormAskSpend ask = s.Form<cFormAskSpend>();
		Assert.True(ask.IsVisible());
		Assert.Contains(Msg("UIHuntReward_061").Replace("<NUM>", "10"), s.ScreenText());
		s.Tap(GameSession.Find(ask, "Button", 0));
		Assert.True(Sent(s, "hunt 4"));
		Assert.True(s.WaitFor(() => s.ScreenText().Contains("第1層獲得" + Msg("UIHuntReward_050") + " 5"), 600));	// Hunt.txt: slot 2, 5 gold
		Assert.True(Sent(s, "hunt 5"));
		s.Tap(hunt.m_Btn[0]);
	}

	// The tournament's next bracket names fewer players: each loser's card flashes its break mark for three
	// seconds before the grid is rebuilt, and keeps its name meanwhile.
	[Fact]
	public void TournamentLosersCardsKeepTheirNamesWhileTheBreakFlashes()
	{
		GameSession s = GameSession.InCity();
		try {
			s.Reply("CT_ChallengeUI w:3 [600 \"曹操\" 3 [[\"曹操\" 1] [\"Arthur\" 1] [\"孫權\" 3] [\"貂蟬\" 0]]]");
			cFormWarChallenge32To8 eight = s.Form<cFormWarChallenge32To8>();
			Assert.True(Shown(s, eight));
			Assert.Contains("貂蟬", s.ScreenText());
			s.Reply("CT_ChallengeUI w:4 [600 \"曹操\" 3 [[\"曹操\" 1] [\"Arthur\" 1]]]");
			Assert.True(s.WaitFor(() => eight.m_iStage == 1));
			s.Step(30);
			Assert.Contains("貂蟬", s.ScreenText());
			Assert.Equal(1, eight.m_iStage);
		} finally {
			GameSession.InCity();
		}
	}
}
