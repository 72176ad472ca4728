/*
 * Plays the combat tutorials through simulated touches, checking each lesson's enemy move, visible
 * buttons and hint objects. StartTutorialFight resets the fight's event counts and waits through
 * the enemy card into combat. WaitForLesson then blocks until the tutorial freezes the enemy, and
 * each lesson is answered with a hold or swipe before waiting for the next. The tests cover the
 * first-run tutorial, the advanced tutorial started from the options, a retaught block with a
 * refused dodge, and a block held through a lockout.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The combat tutorials, played as the player plays them.
public class TutorialTests
{
	/// <summary>
	/// The standard hold length for lesson buttons; the early-release test holds for 2 instead.
	/// </summary>
	static void Hold(HUDVisible.HudIconsEnum button)
	{
		Fight.Hold(button, 20);
	}

	// Runs until the lesson holds the fight still (the enemy's swing frozen, or both paused).
	static void WaitForLesson()
	{
		Fight.RunUntil(() => Fight.Enemy.IsPaused() || Fight.Enemy.animPlayer.currAnimSpeed == 0);
	}

	static void StartTutorialFight()
	{
		// Fresh events, so the Results counts in each test start from zero.
		CombatStats.instance.currentFightEvents = new CombatStats.FightEvents();
		Fight.RunUntil(() => EnemyCardMenu.instance != null && EnemyCardMenu.instance.continueButton.active, 300);
		EnemyCardMenu.instance.OnContinue();
		Fight.RunUntil(() => Fight.Combat.mCurrentCombatState == CombatStateEnum.Combat, 600);
	}

	[Fact]
	public void ANewPlayersFirstRunPlaysTheCombatTutorialThenTheMenuForGood()
	{
		// A new save folder makes this a first run. The second Setup on the same folder reads back
		// the completion flag, and Init then goes straight to the menu.
		string folder = Game.NewSaveFolder();
		Game.Setup(folder);
		Engine.Start("Init");
		StartTutorialFight();
		Assert.Equal("TutorialCity", Application.loadedLevelName);
		Assert.IsType<IronGiantTutorialBrain>(Fight.Enemy.brain);

		WaitForLesson();
		Assert.Equal("attack_tr_to_bl", Fight.Combat.getCurrentEnemyMove().animName);
		// In the block lesson, only the block button is offered.
		Assert.True(HUDVisible.instance.IsButtonVisible(HUDVisible.HudIconsEnum.Block_Button));
		Assert.False(HUDVisible.instance.IsButtonVisible(HUDVisible.HudIconsEnum.Left_Dodge_Button));
		Assert.True(GameObject.Find("BlockBump(Clone)"));
		Hold(HUDVisible.HudIconsEnum.Block_Button);
		Assert.Equal(1, Fight.Results(EnemyAttackResult.Type.Block));

		WaitForLesson();
		Assert.Equal("head_slam", Fight.Combat.getCurrentEnemyMove().animName);
		Assert.True(HUDVisible.instance.IsButtonVisible(HUDVisible.HudIconsEnum.Left_Dodge_Button));
		// In the dodge lesson, a left dodge comes first, then a second pause with the direction
		// hint before the right dodge, giving two dodges of either kind.
		Hold(HUDVisible.HudIconsEnum.Left_Dodge_Button);
		WaitForLesson();
		Assert.True(GameObject.Find("DodgeDirectionBump(Clone)"));
		Hold(HUDVisible.HudIconsEnum.Right_Dodge_Button);
		Assert.Equal(2, Fight.Results(EnemyAttackResult.Type.Dodge) + Fight.Results(EnemyAttackResult.Type.PerfectDodge));

		WaitForLesson();
		Assert.True(GameObject.Find("ParryBump(Clone)"));
		Fight.Swipe(Fight.Direction(EHeroAttackDirections.UpRight));
		// The parry swipe ends the tutorial and loads the menu scene.
		Fight.RunUntil(() => Application.loadedLevelName == InitialGameSetup.GetMenuSceneName(), 600);
		Assert.Equal(1, Fight.Results(EnemyAttackResult.Type.Parry) + Fight.Results(EnemyAttackResult.Type.PerfectParry));

		Game.Setup(folder);
		Assert.True(ApplicationSettings.instance.CombatTutorialComplete);
		Engine.Start("Init");
		Assert.True(Engine.RunUntil(() => Application.loadedLevelName == InitialGameSetup.GetMenuSceneName(), 300));
	}

	[Fact]
	public void TheAdvancedTutorialFromTheOptionsTeachesDodgeParryOpeningAndRageThenFreesTheFight()
	{
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Game.Boot();
		// Console output is captured to check the analytics steps that are logged, and restored in
		// finally.
		Console.SetOut(log);
		try
		{
			new GameObject("Options").AddComponent<OptionsPauseMenu>().PlayTutorial2FromOptions();
			StartTutorialFight();
			Assert.IsType<AdvancedTutorialBrain>(Fight.Enemy.brain);

			WaitForLesson();
			Hold(HUDVisible.HudIconsEnum.Left_Dodge_Button);
			WaitForLesson();
			Fight.Swipe(Fight.Direction(EHeroAttackDirections.UpRight));
			// After the parry, the hero pauses while the enemy's attack opening is held.
			Fight.RunUntil(() => Fight.Hero.IsPaused());
			Assert.True(Fight.Combat.IsEnemyCurrentlyInAttackOpening());
			Fight.Swipe(Fight.Direction(EHeroAttackDirections.Right));
			Fight.RunUntil(() => GameObject.Find("RageBump(Clone)"));
			Assert.True(PlayerStats.instance.Rage >= PlayerStats.instance.MinimumRageToActivate());
			Assert.True(HUDVisible.instance.IsButtonVisible(HUDVisible.HudIconsEnum.Rage_button));

			Fight.Tap(Fight.OnScreen(HUDVisible.instance.hudIcons[(int)HUDVisible.HudIconsEnum.Rage_button]));
			Fight.RunUntil(() => GameObject.Find("RageAttackBump(Clone)"));
			Engine.Run(60);
			Fight.Swipe(Fight.Direction(EHeroAttackDirections.Right));
			Fight.RunUntil(() => GameObject.Find("RageFinishBump(Clone)"));
			// A swipe the wrong way, then along the arrow.
			Vector2 arrow = Fight.Direction(Fight.Hero.heroFSM.getRageState().GetSwipeArrowDirection());
			Fight.Swipe(-arrow);
			Fight.Swipe(arrow);
			Fight.RunUntil(() => GameObject.Find("FreeFightBump(Clone)"));
			Fight.RunUntil(() => !Fight.Hero.heroInput.attackLockout && !Fight.Hero.heroInput.blockLockout);
		}
		finally
		{
			Console.SetOut(console);
		}
		// The four steps are logged in order with numbers 3 to 6: Dodge 3, Parry 4, AttackOpening
		// 5, Rage 6.
		string[] steps = { "Dodge", "Parry", "AttackOpening", "Rage" };
		for (int i = 0; i < steps.Length; i++)
		{
			Assert.Contains("Dashboard_TutorialStepCompleted \"CombatTutorial" + steps[i] + "Completed\" " + (i + 3), log.ToString());
		}
	}

	[Fact]
	public void ABlockLetGoTooEarlyIsTaughtAgainAndADodgeToTheUnsafeSideIsNotTaken()
	{
		Game.Boot();
		InitialGameSetup.BuildAndStartTutorial();
		StartTutorialFight();
		WaitForLesson();
		// A block held for only 2 lets the hit through once, and the same attack is then taught
		// again.
		Fight.Hold(HUDVisible.HudIconsEnum.Block_Button, 2);
		Fight.RunUntil(() => Fight.Results(EnemyAttackResult.Type.PlayerHit) == 1);
		WaitForLesson();
		Assert.Equal("attack_tr_to_bl", Fight.Combat.getCurrentEnemyMove().animName);
		Hold(HUDVisible.HudIconsEnum.Block_Button);

		WaitForLesson();
		Hold(HUDVisible.HudIconsEnum.Left_Dodge_Button);
		WaitForLesson();
		Assert.Equal("attack_l_to_r", Fight.Combat.getCurrentEnemyMove().animName);
		// In the second dodge lesson a left dodge is refused: the enemy stays paused and the
		// direction hint stays up.
		Hold(HUDVisible.HudIconsEnum.Left_Dodge_Button);
		Assert.True(Fight.Enemy.IsPaused());
		Assert.True(GameObject.Find("DodgeDirectionBump(Clone)"));
	}

	[Fact]
	public void ABlockHeldWhenALockoutComesGoesOn()
	{
		Fight.Start();
		// A long idle keeps the enemy from attacking during the check.
		ScriptedBrain.Take(Fight.Enemy).idleTime = 60;
		HeroInput input = Fight.Hero.heroInput;
		Vector2 block = Fight.OnScreen(HUDVisible.instance.hudIcons[(int)HUDVisible.HudIconsEnum.Block_Button]);
		Engine.Touch(block, TouchPhase.Began);
		Engine.Frame();
		// The lockout arrives after the block touch has begun; the held touch keeps the block
		// requested and the hero in Block.
		input.blockLockout = true;
		Engine.Touch(block, TouchPhase.Stationary);
		Engine.Frame();
		Assert.True(input.IsBlockRequested());
		Assert.Equal(HeroStateID.Block, Fight.Hero.heroFSM.GetCurrentStateID());
	}
}
