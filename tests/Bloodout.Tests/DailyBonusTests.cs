/*
 * Checks the daily login bonus: the menu pays it by streak and shows a popup, the checker applies
 * the streak rules, and the gauntlet complete screen spends bonus fights. BootReady sets the
 * tutorial and second-fight flags; LastAward writes the last award's date and the streak, so each
 * case can place that date relative to today. The first test sleeps in real time because its popup
 * reveals the days on the clock, not by frames.
 */
using System;
using System.Threading;
using UnityEngine;
using Xunit;

// The Death Dome Daily bonus: paid on the menu by login streak, and its popups.
public class DailyBonusTests
{
	static DeathDomeDailyData Daily { get { return DeathDomeDailyData.Instance; } }

	// Booted with the combat tutorial done and the second fight won, so the menu may pay the bonus.
	static void BootReady()
	{
		Game.Boot();
		ApplicationSettings.instance.CombatTutorialComplete = true;
		Daily.m_After2ndFight = true;
	}

	static void LastAward(DateTime day, int streak)
	{
		Daily.m_LastAward_Year = day.Year;
		Daily.m_LastAward_Month = day.Month;
		Daily.m_LastAward_Day = day.Day;
		Daily.ConsecutiveDayCount = streak;
	}

	/// <summary>
	/// A day counts as revealed when its Day&lt;n&gt;_BriteviaText child under 5Days is active.
	/// </summary>
	static bool Revealed(GameObject popup, int day)
	{
		return popup.transform.Find("5Days/Day" + day + "_BriteviaText").gameObject.active;
	}

	[Fact]
	public void TheMenuPaysTheDaysOfTheStreakSavesTheDateAndItsPopupRevealsTheDaysOneASecond()
	{
		BootReady();
		int hard = PlayerInventory.instance.currencyHard, soft = PlayerInventory.instance.currencySoft;
		Application.LoadLevel(InitialGameSetup.GetMenuSceneName());
		Engine.Run(1);
		// A fresh boot pays a streak of 4, adding every day up to it: hard 1 + 1 + 2 + 2 = 6 and
		// soft 100 + 150 + 200 + 250 = 700.
		Assert.Equal(4, Daily.ConsecutiveDayCount);
		Assert.Equal(hard + 1 + 1 + 2 + 2, PlayerInventory.instance.currencyHard);
		Assert.Equal(soft + 100 + 150 + 200 + 250, PlayerInventory.instance.currencySoft);
		Assert.True(Daily.DidAwardToday);
		Assert.Equal(DateTime.Today, new DateTime(Daily.m_LastAward_Year, Daily.m_LastAward_Month, Daily.m_LastAward_Day));

		GameObject popup = GameObject.Find("Popup_DeathDomeDaily(Clone)");
		Engine.Run(1);
		Assert.False(Revealed(popup, 1));
		// Runs frames for just over a second of wall time; by then day 1 is shown and day 2 is
		// not.
		DateTime second = DateTime.Now.AddSeconds(1.1);
		while (DateTime.Now < second)
		{
			Thread.Sleep(30);
			Engine.Run(1);
		}
		Assert.True(Revealed(popup, 1));
		Assert.False(Revealed(popup, 2));
		Game.Press("ContinueButton");
		Assert.Null(GameObject.Find("Popup_DeathDomeDaily(Clone)"));
	}

	[Fact]
	public void TheStreakGrowsDayByDayWrapsAfterFiveRestartsAfterAMissedDayAndPaysOnceADay()
	{
		BootReady();
		DeathDomeDailyUtilities utilities = DeathDomeDailyUtilities.Instance;
		Daily.DidAwardToday = true;
		LastAward(DateTime.Today, 2);
		// Already awarded today, so no popup.
		Assert.False(utilities.DeathDomeDailyPopupChecker());

		LastAward(DateTime.Today.AddDays(-1), 2);
		// Last award yesterday: the streak goes from 2 to 3.
		Assert.True(utilities.DeathDomeDailyPopupChecker());
		Assert.Equal(3, Daily.ConsecutiveDayCount);

		// After day 5 the streak wraps to 1 and pays the first day's 1 hard and 100 soft.
		LastAward(DateTime.Today.AddDays(-1), 5);
		int hard = PlayerInventory.instance.currencyHard, soft = PlayerInventory.instance.currencySoft;
		Assert.True(utilities.DeathDomeDailyPopupChecker());
		Assert.Equal(1, Daily.ConsecutiveDayCount);
		Assert.Equal(hard + 1, PlayerInventory.instance.currencyHard);
		Assert.Equal(soft + 100, PlayerInventory.instance.currencySoft);

		// A last award three days back restarts the streak at 1.
		LastAward(DateTime.Today.AddDays(-3), 4);
		Assert.True(utilities.DeathDomeDailyPopupChecker());
		Assert.Equal(1, Daily.ConsecutiveDayCount);

		// With the combat tutorial not done, nothing is paid even after a yesterday award.
		ApplicationSettings.instance.CombatTutorialComplete = false;
		LastAward(DateTime.Today.AddDays(-1), 2);
		Assert.False(utilities.DeathDomeDailyPopupChecker());
	}

	[Fact]
	public void WhileTheBonusLastsTheGauntletCompleteScreenSpendsOneOfItsFightsAndItsPopupTellsHowManyAreLeft()
	{
		BootReady();
		// With today's award taken and 2 fights left, the complete screen spends one; the popup
		// reads 1, and under 4Days Day2 is active for a streak of 2 while Day1 is not.
		Daily.DidAwardToday = true;
		Daily.DailyBonusFightsLeft = 2;
		Daily.ConsecutiveDayCount = 2;
		Application.LoadLevel("Ruins");
		Engine.Run(1);
		InGameMenuHelper.instance.DisplayGauntletCompleteScreen();
		Engine.Run(1);
		Transform popup = GameObject.Find("Popup_DDD_FightSuccessful(Clone)").transform;
		Assert.Equal(1, Daily.DailyBonusFightsLeft);
		Assert.Equal("More Fight With Daily Bonuses!", popup.Find("Title_BriteviaText").GetComponent<BriteviaText>().Text);
		Assert.Equal("1", popup.Find("Title_BriteviaText/Title_Num_Fights_BriteviaText").GetComponent<BriteviaText>().Text);
		Assert.True(popup.Find("4Days/Day2").gameObject.active);
		Assert.False(popup.Find("4Days/Day1").gameObject.active);
	}
}
