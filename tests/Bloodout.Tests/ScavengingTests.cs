/*
 * Wins a fight, then drives the scavenging phase that follows through simulated touches. It checks
 * the grab time, the camera panning with its edge pointers, the loot given by points of interest
 * and the first-time tutorial. WinAndScavenge does the setup every scavenging test needs: it
 * clears spent points and sets the tutorial flag before the win, then waits up to 300 frames for
 * scavenging to begin. CurrentGauntlet.usedPOIs, GatheredLoot and StoreData are shared singletons,
 * so tests clear or reset whatever they rely on.
 */
using UnityEngine;
using Xunit;

// The scavenging after a won fight, and its rules.
public class ScavengingTests
{
	static GameObject Point(string name) { return GameObject.Find(name); }

	// A finger held and dragged across the screen for the frames.
	static void Drag(Vector2 from, Vector2 to, int frames)
	{
		Engine.Touch(from, TouchPhase.Began);
		Engine.Frame();
		for (int i = 1; i <= frames; i++)
		{
			Engine.Touch(Vector2.Lerp(from, to, (float)i / frames), TouchPhase.Moved, 0, (to - from) / frames);
			Engine.Frame();
		}
		Engine.Touch(to, TouchPhase.Ended);
		Engine.Frame();
	}

	/// <summary>
	/// Maps the camera's 0..360 yaw to -180..180 so a small left turn reads negative: 350 gives
	/// (890 % 360) - 180 = -10, and 10 gives 10.
	/// </summary>
	static float Yaw() { return (CameraController.Get().transform.rotation.eulerAngles.y + 540) % 360 - 180; }

	static void WinAndScavenge(bool firstTime)
	{
		Fight.Start();
		// Cleared before the win so points spent by an earlier test do not start out disabled.
		CurrentGauntlet.instance.clearUsedPOIList();
		// The tutorial, with its longer grab time, shows only when this flag is false.
		ApplicationSettings.instance.ScavengingTutorialComplete = !firstTime;
		GauntletCompleteTests.Win();
		Game.Press("VictoryMenu/ContinueButton");
		Fight.RunUntil(() => ScavengeGrabManager.Get().IsScavenging(), 300);
	}

	[Fact]
	public void AfterTheWinTheViewPansThePointsGiveTheirLootOnceWithPointersOffScreenAndTheTutorialTheFirstTime()
	{
		WinAndScavenge(true);
		// The tutorial stretches the grab time by its scale, and the precision argument compares
		// the two values to one decimal place.
		Assert.Equal(CombatNumbersTable.instance.GetValue(ECombatNumber.Scavenge_GrabLength) * CombatNumbersTable.instance.GetValue(ECombatNumber.Scavenge_TutorialLengthScale),
			ScavengeGrabManager.Get().grabTimeLeft, 1);
		Engine.Run(5);
		Assert.True(POIManager.instance.poiClickDisabled);
		ScavengingPOIPointer pointer = ScavengingPOIPointer.Get();
		Assert.True(pointer.rightPointer.active && !pointer.leftPointer.active);

		// A rightward drag pans the view about 9 to 10.5 degrees and hides the right pointer. Once
		// released, the view eases back to zero yaw and clicks are enabled again.
		Drag(new Vector2(300, 600), new Vector2(900, 600), 20);
		Assert.InRange(Yaw(), 9, 10.5f);
		Assert.False(pointer.rightPointer.active);
		Fight.RunUntil(() => !POIManager.instance.poiClickDisabled && Mathf.Abs(Yaw()) < 0.01f, 300);
		Assert.True(pointer.rightPointer.active);
		Fight.RunUntil(() => GameObject.Find("TutorialText(Clone)"), 90);

		// Every loot total is recorded here, because a point may give soft currency, hard currency
		// or items, and the later check accepts an increase in any of them.
		int soft = GatheredLoot.instance.SoftCurrency, hard = GatheredLoot.instance.HardCurrency;
		int items = GatheredLoot.instance.equipment.Count + GatheredLoot.instance.consumables.Count;
		Fight.Tap(Fight.OnScreen(Point("POI_Crate")));
		Fight.Tap(Fight.OnScreen(Point("POI_Barrel")));
		Assert.Equal(2, CurrentGauntlet.instance.usedPOIs.Count);
		Assert.True(GatheredLoot.instance.SoftCurrency > soft || GatheredLoot.instance.HardCurrency > hard
			|| GatheredLoot.instance.equipment.Count + GatheredLoot.instance.consumables.Count > items);
		Assert.True(GameObject.Find("RewardText(Clone)"));
		Assert.False(GameObject.Find("TutorialText(Clone)"));
		Assert.False(Point("POI_Crate").collider.enabled);
		Assert.True(ApplicationSettings.instance.ScavengingTutorialComplete);
		// A spent point refuses a second click, and the count of collected points stays at two.
		Assert.False(ScavengeGrabManager.Get().OnPOIClicked(Point("POI_Crate")));
		Assert.Equal(2, CurrentGauntlet.instance.scavangePointsCollected);
	}

	[Fact]
	public void APointGivesNothingOutsideTheScavengingAndAPointTakenEarlierInTheGauntletStaysSpent()
	{
		Fight.Start();
		// Outside scavenging, a click is refused and nothing is marked spent.
		Assert.False(ScavengeGrabManager.Get().OnPOIClicked(Point("POI_Crate")));
		Assert.Empty(CurrentGauntlet.instance.usedPOIs);

		// Marking the barrel spent and restarting the gauntlet shows that spent points load with
		// their collider off, while the others stay clickable.
		CurrentGauntlet.instance.usedPOIs.Add("POI_Barrel");
		LevelLoader.instance.BeginGauntlet(CurrentGauntlet.instance.gauntlet);
		Fight.RunUntil(() => POIManager.Exists() && Point("POI_Barrel") && !Point("POI_Barrel").collider.enabled, 300);
		Assert.True(Point("POI_Crate").collider.enabled);
		// The list is shared, so it is emptied for the tests that follow.
		CurrentGauntlet.instance.clearUsedPOIList();
	}

	[Fact]
	public void AfterTheTutorialTheGrabTimeIsPlainAndTheSkullsDoublerDoublesTheScavengedSkulls()
	{
		WinAndScavenge(false);
		// Without the tutorial, the grab time is the plain table value.
		Assert.Equal(CombatNumbersTable.instance.GetValue(ECombatNumber.Scavenge_GrabLength), ScavengeGrabManager.Get().grabTimeLeft, 1);
		int[] skulls = new int[2];
		// Runs two identical draws, plain then doubled. Each pass frees the crate again, zeroes
		// the soft currency and reseeds Random with 3, so both passes roll the same loot.
		for (int doubled = 0; doubled < 2; doubled++)
		{
			StoreData.Instance.m_DidPurchaseScavengedSkullsDoubler = doubled == 1;
			CurrentGauntlet.instance.usedPOIs.Clear();
			GatheredLoot.instance.SoftCurrency = 0;
			Random.seed = 3;
			ScavengeGrabManager.Get().OnPOIClicked(Point("POI_Crate"));
			skulls[doubled] = GatheredLoot.instance.SoftCurrency;
		}
		Assert.True(skulls[0] > 0);
		Assert.Equal(skulls[0] * 2, skulls[1]);
		// StoreData persists across tests, so the doubler is switched back off.
		StoreData.Instance.m_DidPurchaseScavengedSkullsDoubler = false;
	}
}
