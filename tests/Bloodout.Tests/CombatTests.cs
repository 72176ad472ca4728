/*
 * Plays whole fights through swipes, taps and HUD holds, checking states, health, animations,
 * effects and fight events along the way. Most tests start with Fight.Start, then hand the enemy
 * to ScriptedBrain so it idles or repeats given moves, and wait on conditions with Fight.RunUntil.
 * Fight.Results counts each kind of enemy attack outcome since the fight began, so later checks
 * include earlier outcomes. The first test instead goes from the main menu through the gauntlet
 * start, the enemy card and the intro.
 */
using UnityEngine;
using Xunit;

// The fight's jobs, played as the player plays them.
public class CombatTests
{
	/// <summary>
	/// Unit directions passed to Fight.Swipe, with y up.
	/// </summary>
	static readonly Vector2 Up = new Vector2(0, 1), Right = new Vector2(1, 0), Left = new Vector2(-1, 0);

	[Fact]
	public void StartingTheCachedGauntletLoadsTheFightsPartsPlaysTheIntroThenStarts()
	{
		Game.Boot();
		// The static fightStarted flag is cleared at the start and again at the end, so it is not
		// left set for other tests.
		GauntletCard.fightStarted = false;
		// The cached tier, season and gauntlet are all 0; START_GAUNTLET then opens the fight
		// against Mercenary at level 1.
		foreach (string key in new string[] { "CURRENT_GAUNTLET_TIER", "CURRENT_GAUNTLET_SEASON", "CURRENT_GAUNTLET_GAUNTLET" })
		{
			SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.Save(key, 0);
		}
		BriteviaActionSender.SendBriteviaAction("START_GAUNTLET", GameObject.Find("Menu_Main"));
		// Until the card's Continue is pressed, the combat state reads COMBAT_STATE_COUNT rather
		// than Intro.
		Fight.RunUntil(() => EnemyCardMenu.instance != null && EnemyCardMenu.instance.continueButton.active, 300);
		Assert.Equal("Ruins", Application.loadedLevelName);
		Assert.NotNull(CameraController.Get());
		Assert.Equal(CombatStateEnum.COMBAT_STATE_COUNT, Fight.Combat.mCurrentCombatState);
		Assert.Equal("Mercenary", EnemyCardMenu.instance.nameText.Text);
		Assert.Equal("Level 1", EnemyCardMenu.instance.levelText.Text);

		// One frame after Continue, the hero, the enemy and the camera all play intro.
		EnemyCardMenu.instance.OnContinue();
		Engine.Run(1);
		Assert.Equal(CombatStateEnum.Intro, Fight.Combat.mCurrentCombatState);
		Assert.True(Fight.Hero.animPlayer.IsPlaying("intro"));
		Assert.True(Fight.Enemy.animPlayer.IsPlaying("intro"));
		Assert.True(CameraController.Get().animPlayer.IsPlaying("intro"));

		Fight.RunUntil(() => Fight.Combat.mCurrentCombatState == CombatStateEnum.Combat);
		Assert.Equal(HeroStateID.Idle, Fight.Hero.heroFSM.GetCurrentStateID());
		Assert.Equal(EnemyStateID.Idle, Fight.Enemy.enemyFSM.GetCurrentStateID());
		Assert.Equal("CombatBegin", Fight.Combat.mCombatSFXTheme.lastSoundEvent);
		// Thirty frames of Combat bring the fight timer to between 0.9 and 1.1.
		Engine.Run(30);
		Assert.InRange(Fight.Combat.fightTimer, 0.9f, 1.1f);
		GauntletCard.fightStarted = false;
	}

	[Fact]
	public void ASwipeIsBlockedByAnIdleEnemyMissesOutOfRangeScratchesAnAttackAndLandsInABreak()
	{
		Fight.Start();
		ScriptedBrain brain = ScriptedBrain.Take(Fight.Enemy);
		// An idle enemy blocks the first swipe, and both sides return to Idle afterwards.
		brain.idleTime = 60;
		int health = EnemyStats.instance.Health;

		Fight.Swipe(Right);
		Assert.Equal("attack_l_to_r", Fight.Hero.animPlayer.currAnim);
		Assert.Equal(EnemyStateID.Block, Fight.Enemy.enemyFSM.GetCurrentStateID());
		Fight.RunUntil(() => Fight.Hero.animPlayer.currAnim == "attack_l_to_r_blocked");
		Fight.RunUntil(() => Fight.Hero.heroFSM.GetCurrentStateID() == HeroStateID.Idle && Fight.Enemy.enemyFSM.GetCurrentStateID() == EnemyStateID.Idle);

		// With outOfRange set, the upward swipe misses and health is unchanged.
		Fight.Enemy.outOfRange = true;
		Fight.Swipe(Up);
		Fight.RunUntil(() => Fight.Hero.heroFSM.getAttackState().GetAttackResolutionType() == EHeroAttackResolutionEnum.Miss, 30);
		Fight.Enemy.outOfRange = false;
		Assert.Equal(health, EnemyStats.instance.Health);

		// While the enemy is forced into Attack, the swipe only scratches, taking exactly 1
		// health.
		brain.moves = new string[] { "attack_l_to_r" };
		Fight.Enemy.enemyFSM.ForceStateChangeImmediate(EnemyStateID.Attack, true);
		Fight.Swipe(Up);
		Fight.RunUntil(() => Fight.Hero.heroFSM.getAttackState().GetAttackResolutionType() == EHeroAttackResolutionEnum.Scratch, 30);
		Assert.Equal(health - 1, EnemyStats.instance.Health);

		Fight.RunUntil(() => Fight.Combat.IsEnemyInIdleState());
		// In Break the swipe lands in full: the loss is base damage through ApplyArmor, and a
		// Blood effect spawns.
		Fight.Enemy.enemyFSM.ForceStateChangeImmediate(EnemyStateID.Break, true);
		Fight.RunUntil(() => Fight.Hero.heroFSM.GetCurrentStateID() == HeroStateID.Idle);
		Fight.Swipe(Left);
		Fight.RunUntil(() => EnemyStats.instance.Health < health - 1, 30);
		int blow = PlayerStats.ApplyArmor(PlayerStats.instance.GetEquippedStat(EStatType.BaseDamage), EnemyStats.instance.Armor);
		Assert.Equal(health - 1 - blow, EnemyStats.instance.Health);
		Assert.True(GameObject.Find("Blood(Clone)"));
	}

	[Fact]
	public void TheEnemysBlowLandsUnlessBlockedDodgedToItsSafeSideOrParriedAndPerfectTimingOpensIt()
	{
		Fight.Start();
		ScriptedBrain.Take(Fight.Enemy).moves = new string[] { "attack_l_to_r" };
		// The first blow is not answered; it lands, health drops and the hero recoils.
		int health = PlayerStats.instance.Health;
		Fight.WaitForBlow(0.3f);
		Fight.RunUntil(() => Fight.Combat.IsEnemyAttackResolved());
		Assert.True(PlayerStats.instance.Health < health);
		Assert.Equal(HeroStateID.Recoil, Fight.Hero.heroFSM.GetCurrentStateID());

		health = PlayerStats.instance.Health;
		Fight.WaitForBlow(0.3f);
		// Holding Block for 20 frames blocks the blow and costs one block point.
		Fight.Hold(HUDVisible.HudIconsEnum.Block_Button, 20);
		Assert.Equal(1, Fight.Results(EnemyAttackResult.Type.Block));
		Assert.Equal(PlayerStats.instance.MaxBlock - 1, PlayerStats.instance.Block);

		Fight.WaitForBlow(0.3f);
		// Against attack_l_to_r the left dodge counts no dodge, while the right dodge counts one.
		Fight.Hold(HUDVisible.HudIconsEnum.Left_Dodge_Button, 20);
		Assert.Equal(0, Fight.Results(EnemyAttackResult.Type.Dodge));
		Fight.WaitForBlow(0.3f);
		Fight.Hold(HUDVisible.HudIconsEnum.Right_Dodge_Button, 20);
		Assert.Equal(1, Fight.Results(EnemyAttackResult.Type.Dodge));

		// A swipe at 0.35 parries. PlayerHit is 2 by then: the unanswered first blow and the
		// wrong-side dodge.
		Fight.WaitForBlow(0.35f);
		Fight.Swipe(Left);
		Fight.RunUntil(() => Fight.Results(EnemyAttackResult.Type.Parry) == 1, 30);
		Assert.Equal(2, Fight.Results(EnemyAttackResult.Type.PlayerHit));

		int enemyHealth = EnemyStats.instance.Health;
		// A 3-frame hold at 0.1 leaves the hero in BlockWindup. A prompt appears, time slows, and
		// tapping it gives a perfect block that hurts the enemy and counts a Stab.
		Fight.WaitForBlow(0.1f);
		Fight.Hold(HUDVisible.HudIconsEnum.Block_Button, 3);
		Assert.Equal(HeroStateID.BlockWindup, Fight.Hero.heroFSM.GetCurrentStateID());
		Fight.RunUntil(() => Fight.Hero.mInputPrompter.GetCurrentPrompt() != null);
		Engine.Run(1);
		Assert.True(Time.timeScale < 1);
		Fight.Tap(Fight.OnScreen(Fight.Hero.mInputPrompter.GetCurrentPrompt()));
		Fight.RunUntil(() => EnemyStats.instance.Health < enemyHealth);
		Assert.Equal(1, Fight.Results(EnemyAttackResult.Type.PerfectBlock));
		Assert.Equal(1, CombatStats.instance.currentFightEvents.combatEvents[(int)CombatEvents.Type.Stab]);
	}

	[Fact]
	public void ParryingTheComboEndClashesAndTapsWinTheClash()
	{
		Fight.Start();
		ScriptedBrain.Take(Fight.Enemy).premadeCombo = true;
		// Waits until the combo's last move is at most 0.35 from landing, the same timing as the
		// plain parry.
		Fight.RunUntil(() => Fight.Combat.IsEnemyInAttackState() && Fight.Enemy.enemyFSM.getAttackState().IsDoingComboMove()
			&& !Fight.Enemy.enemyFSM.getAttackState().IsMoreLeftInAttackList() && Fight.Enemy.enemyFSM.getAttackState().GetTimeTillNextAttackLands() <= 0.35f);
		Fight.Swipe(Up);
		Fight.RunUntil(() => Fight.Combat.mClashManager.IsClashActive(), 30);
		Fight.RunUntil(() => Fight.Hero.heroFSM.GetCurrentStateID() == HeroStateID.Clash, 5);
		Assert.Equal(EnemyStateID.Clash, Fight.Enemy.enemyFSM.GetCurrentStateID());

		// Taps the screen centre until the clash ends, at most ten times; the hero wins, plays
		// clash_win and the enemy breaks.
		for (int i = 0; i < 10 && Fight.Combat.mClashManager.IsClashActive(); i++)
		{
			Fight.Tap(new Vector2(512, 384));
		}
		Assert.Equal(1, Fight.Results(EnemyAttackResult.Type.ClashWin));
		Assert.Equal("clash_win", Fight.Hero.animPlayer.currAnim);
		Fight.RunUntil(() => Fight.Combat.IsEnemyInBreakState(), 5);
		Fight.RunUntil(() => Fight.Hero.heroFSM.GetCurrentStateID() == HeroStateID.Idle);
	}

	[Fact]
	public void RageGivesFreeHitsThenTheFluxArrowSwipeGivesTheFinisher()
	{
		Fight.Start();
		ScriptedBrain.Take(Fight.Enemy).idleTime = 60;
		// With rage full, one frame on the Rage button enters Rage and breaks the enemy at once.
		PlayerStats.instance.Rage = PlayerStats.instance.MaxRage;
		Fight.Hold(HUDVisible.HudIconsEnum.Rage_button, 1);
		Assert.Equal(HeroStateID.Rage, Fight.Hero.heroFSM.GetCurrentStateID());
		Assert.True(Fight.Combat.IsEnemyInBreakState());
		HeroStateRage rage = Fight.Hero.heroFSM.getRageState();
		Fight.RunUntil(() => rage.GetCurrentRageState() == HeroStateRage.EHeroRageState.freeAttackSection);

		// Swipes 12 frames apart each land, raising the combo multiplier.
		int health = EnemyStats.instance.Health;
		for (int i = 0; i < 4; i++)
		{
			Fight.Swipe(i % 2 == 0 ? Right : Left);
			Engine.Run(9);
		}
		CombatNumbersTable numbers = CombatNumbersTable.instance;
		// The expected multiplier is the start value plus one increment per swipe: a start of 1
		// and an increment of 0.5 give 1 + 4 × 0.5 = 3.
		float combo = numbers.GetValue(ECombatNumber.RageStartingComboMultiplier) + 4 * numbers.GetValue(ECombatNumber.RageComboMultiplierIncriment);
		Fight.RunUntil(() => Mathf.Approximately(rage.GetComboMultiplier(), combo), 60);
		Assert.True(EnemyStats.instance.Health < health);
		// Block stays hidden while rage runs and is shown again after the finisher.
		Assert.False(HUDVisible.instance.IsButtonVisible(HUDVisible.HudIconsEnum.Block_Button));

		// By outroInput rage is spent; a swipe along the arrow's direction turns ForceCrit on and
		// lands the finisher.
		Fight.RunUntil(() => rage.GetCurrentRageState() == HeroStateRage.EHeroRageState.outroInput, 600);
		Assert.Equal(0, PlayerStats.instance.Rage);
		health = EnemyStats.instance.Health;
		Fight.Swipe(Fight.Direction(rage.GetSwipeArrowDirection()));
		Assert.True(rage.ForceCrit());
		Fight.RunUntil(() => Fight.Hero.heroFSM.GetCurrentStateID() == HeroStateID.Idle, 120);
		Assert.True(EnemyStats.instance.Health < health);
		Assert.True(HUDVisible.instance.IsButtonVisible(HUDVisible.HudIconsEnum.Block_Button));
	}

	[Fact]
	public void TappingTheStabPromptOfAStabOpeningStabsForDoubleDamage()
	{
		Fight.Start();
		ScriptedBrain.Take(Fight.Enemy).moves = new string[] { "stab_attack" };
		Fight.RunUntil(() => GameObject.Find("StabIndicator"));
		Engine.Run(1);
		int health = EnemyStats.instance.Health;
		// The tap goes to the stab indicator's screen point.
		Fight.Tap(Fight.OnScreen(GameObject.Find("StabIndicator")));
		Fight.RunUntil(() => EnemyStats.instance.Health < health, 60);
		int blow = PlayerStats.ApplyArmor(PlayerStats.instance.GetEquippedStat(EStatType.BaseDamage), EnemyStats.instance.Armor);
		// The stab costs at least twice the armored base blow, counts one OpportunityStab and
		// plays stab_react.
		Assert.True(health - EnemyStats.instance.Health >= 2 * blow);
		Assert.Equal(1, CombatStats.instance.currentFightEvents.combatEvents[(int)CombatEvents.Type.OpportunityStab]);
		Assert.Equal("stab_react", Fight.Enemy.animPlayer.currAnim);
	}

	[Fact]
	public void AfterEnoughAvoidedAttacksTheEnemyOpensAndItsBreakTakesEveryHit()
	{
		Fight.Start();
		ScriptedBrain.Take(Fight.Enemy).moves = new string[] { "attack_t_to_b" };
		// Four blocked attack_t_to_b blows open the enemy, shown by the Attack now! text; a swipe
		// then puts it in Break.
		for (int i = 0; i < 4; i++)
		{
			Fight.WaitForBlow(0.3f);
			Fight.Hold(HUDVisible.HudIconsEnum.Block_Button, 20);
		}
		Assert.True(Fight.Combat.IsEnemyCurrentlyInAttackOpening());
		Assert.Equal("Attack now!", FullScreenTextController.instance.text.Text);
		Fight.Swipe(Right);
		Fight.RunUntil(() => Fight.Combat.IsEnemyInBreakState(), 90);

		int health = EnemyStats.instance.Health;
		Fight.RunUntil(() => Fight.Hero.heroFSM.GetCurrentStateID() == HeroStateID.Idle);
		Fight.Swipe(Left);
		Fight.RunUntil(() => EnemyStats.instance.Health < health, 30);
		// A hit during the break counts one BreakAttack; the enemy is idle again within 300.
		Assert.Equal(1, CombatStats.instance.currentFightEvents.combatEvents[(int)CombatEvents.Type.BreakAttack]);
		Fight.RunUntil(() => Fight.Combat.IsEnemyInIdleState(), 300);
	}

	[Fact]
	public void TheLastBlowCallsForTheFinishThenTheFatalityGivesItsExperienceAndTheWinScreenShows()
	{
		Fight.Start();
		ScriptedBrain.Take(Fight.Enemy).idleTime = 60;
		// Objectives are marked met and health set to 1, so one swipe in Break calls Finish him!,
		// then the fatality grants XP and the victory menu shows the same XP.
		Fight.Combat.mFatalityTracker.achieved = Fight.Combat.mFatalityTracker.required;
		EnemyStats.instance.Health = 1;
		Fight.Enemy.enemyFSM.ForceStateChangeImmediate(EnemyStateID.Break, true);
		Fight.Swipe(Right);
		Fight.RunUntil(() => Fight.Combat.mCurrentCombatState == CombatStateEnum.OutroBreak, 30);
		Assert.Equal("Finish him!", FullScreenTextController.instance.text.Text);

		Fight.RunUntil(() => Fight.Combat.mCurrentCombatState == CombatStateEnum.Fatality, 150);
		Assert.True(Fight.Hero.animPlayer.IsPlaying("fatality_01"));
		Assert.True(GatheredLoot.instance.XP > 0);
		Fight.RunUntil(() => Fight.Combat.mCurrentCombatState == CombatStateEnum.Finished, 150);
		Assert.True(GameObject.Find("VictoryMenu"));
		Assert.Equal("XP: " + GatheredLoot.instance.XP, CombatVictoryMenuScript.instance.xpText.Text);
		Assert.Equal("VictoryStinger", SoundThemeDatabase.instance.GetComponent<SoundThemePlayer>().lastSoundEvent);
	}

	[Fact]
	public void TheCameraFollowsTheHeroPlaysItsClipsAndTheEffectsShow()
	{
		Fight.Start();
		ScriptedBrain.Take(Fight.Enemy).moves = new string[] { "attack_t_to_b" };
		CameraController camera = CameraController.Get();
		// The camera's default position is the hero's position plus offsetFromPlayer.
		Assert.Equal(Fight.Hero.transform.position + camera.offsetFromPlayer, camera.GetDefaultPosition());
		Assert.Equal("camera:camera_joint", Camera.main.transform.parent.name);

		Fight.WaitForBlow(0.3f);
		Fight.Hold(HUDVisible.HudIconsEnum.Block_Button, 12);
		// A block plays block_recoil on the camera and spawns Hero_Block.
		Assert.Equal("block_recoil", camera.animPlayer.currAnim);
		Assert.True(GameObject.Find("Hero_Block(Clone)"));

		Fight.Enemy.enemyFSM.ForceStateChangeImmediate(EnemyStateID.Break, true);
		// Break swaps the enemy body's shader to RimGlow and raises the flash; back in idle the
		// shader is Diffuse again.
		Assert.Equal("RimGlow", Fight.Enemy.transform.Find("Body").renderer.sharedMaterial.shader.name);
		Assert.True(HitEffectPostProcController.instance.flash.a > 0);
		Fight.RunUntil(() => Fight.Hero.heroFSM.GetCurrentStateID() == HeroStateID.Idle);
		Fight.Swipe(Right);
		Assert.Equal("l_to_r", camera.animPlayer.currAnim);
		Fight.RunUntil(() => GameObject.Find("Hero_StandardHit(Clone)"), 30);
		Assert.True(GameObject.Find("Blood(Clone)"));
		Fight.RunUntil(() => Fight.Combat.IsEnemyInIdleState(), 300);
		Assert.Equal("Diffuse", Fight.Enemy.transform.Find("Body").renderer.sharedMaterial.shader.name);
	}
}
