/*
 * Checks that every tab listed in s_Casts resolves, in the city's common tab window, to exactly
 * the class its callers cast GetTab's result to. The table pairs each tab value with that class,
 * and the single test looks each one up in the window's two parallel arrays and compares the found
 * type with the expected one.
 */
using System;
using System.Collections.Generic;
using Xunit;

/// <summary>Rules of the project's own types that the jobs rest on.</summary>
public class TypesTests
{
	// Every tab name a caller opens, with the class its cast expects (GetTab(name) as cFormX).
	static readonly Dictionary<eFormCommonTab, Type> s_Casts = new Dictionary<eFormCommonTab, Type> {
		{ eFormCommonTab.eTabAchievement, typeof(cFormAchievement) },
		{ eFormCommonTab.eTabActivity, typeof(cFormCommonTabActivity) },
		{ eFormCommonTab.eTabAllianceAll, typeof(cFormCommonTabAllianceAll) },
		{ eFormCommonTab.eTabAllianceInfo, typeof(cFormCommonTabAllianceInfo) },
		{ eFormCommonTab.eTabAllianceJoin, typeof(cFormCommonTabAllianceJoin) },
		{ eFormCommonTab.eTabAllianceMember, typeof(cFormCommonTabAllianceMember) },
		{ eFormCommonTab.eTabAllianceTech, typeof(cFormCommonTabAllianceTech) },
		{ eFormCommonTab.eTabAnimateReward, typeof(cFormCommonTabAnimateReward) },
		{ eFormCommonTab.eTabBank, typeof(cFormBank) },
		{ eFormCommonTab.eTabBanquet, typeof(cFormCommonTabBanquet) },
		{ eFormCommonTab.eTabCollect, typeof(cFormCommonTabCollect) },
		{ eFormCommonTab.eTabEnhance, typeof(cFormEnhance) },
		{ eFormCommonTab.eTabEnlist, typeof(cFormCommonTabEnlist) },
		{ eFormCommonTab.eTabExplore, typeof(cFormExplore) },
		{ eFormCommonTab.eTabFormTech, typeof(cFormTechnology) },
		{ eFormCommonTab.eTabGem, typeof(cFormGem) },
		{ eFormCommonTab.eTabGemBank, typeof(cFormGemBank) },
		{ eFormCommonTab.eTabHero, typeof(cFormCommonTabHero) },
		{ eFormCommonTab.eTabHeroArmy, typeof(cFormCommonTabHeroArmy) },
		{ eFormCommonTab.eTabHeroEquip, typeof(cFormHeroEquip) },
		{ eFormCommonTab.eTabHeroIllustration, typeof(cFormCommonTabHeroIllustration) },
		{ eFormCommonTab.eTabHeroRecruit, typeof(cFormCommonTabHeroRecruit) },
		{ eFormCommonTab.eTabHeroTrain, typeof(cFormCommonTabHeroTrainNew) },
		{ eFormCommonTab.eTabHeroWeapon, typeof(cFormHeroWeapon) },
		{ eFormCommonTab.eTabHoliday, typeof(cFormCommonTabHoliday) },
		{ eFormCommonTab.eTabImpart, typeof(cFormCommonTabImpart) },
		{ eFormCommonTab.eTabIntensify, typeof(cFormCommonTabIntensify) },
		{ eFormCommonTab.eTabItemBank, typeof(cFormTabItemBank) },
		{ eFormCommonTab.eTabLimitTimeAct, typeof(cFormTabLimitTimeAct) },
		{ eFormCommonTab.eTabMedal, typeof(cFormCommonTabMedal) },
		{ eFormCommonTab.eTabNewFormation, typeof(cFormCommonTabNewFormation) },
		{ eFormCommonTab.eTabNewRank, typeof(cFormCommonTabNewRank) },
		{ eFormCommonTab.eTabOfficialRank, typeof(cFormOfficialRank) },
		{ eFormCommonTab.eTabOrdeal, typeof(cFormTabOrdeal) },
		{ eFormCommonTab.eTabQuestMain, typeof(cFormQuestCommMain) },
		{ eFormCommonTab.eTabRanking, typeof(cFormCommonTabRank) },
		{ eFormCommonTab.eTabUserMail, typeof(cFormCommonTabMailBox) },
		{ eFormCommonTab.eTabWarSpirit, typeof(cFormCommonTabWarSpirit) },
	};

	/// <summary>
	/// Only tabs present in s_Casts are checked, so a tab that gains a caller's cast needs an entry
	/// there too.
	/// </summary>
	[Fact]
	public void EveryTabNameGivesTheClassItsCallerCastsTo()
	{
		// The city session is used so the common form and its slot arrays are already set up
		// before they are indexed.
		cFormCommon form = GameSession.InCity().Form<cFormCommon>();
		// A slot holds either a panel built up front (the mail tabs) or the type GetTab creates.
		foreach (KeyValuePair<eFormCommonTab, Type> cast in s_Casts) {
			// Both arrays are indexed by the enum's int value; a null slot falls back to the
			// registered type, so a null in both gives a null t and the assertion fails.
			Type t = form.m_CommonTab[(int)cast.Key]?.GetType() ?? form.m_CommonType[(int)cast.Key];
			// The comparison is exact, so a subclass of the expected class also fails; the message
			// names the tab and the type found.
			Assert.True(cast.Value == t, cast.Key + " gives " + t);
		}
	}
}
