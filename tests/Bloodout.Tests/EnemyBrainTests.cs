/*
 * Drives the special enemies' brains through real fights: each test starts a fight with Fight,
 * steps frames until an animation or state shows, then acts as the player by swiping, holding HUD
 * buttons or tapping prompts. Playing reads the enemy's current animation name, and StabAnOpening
 * turns a blocked blow into a stab. Several tests also set brain fields, health or rage directly
 * to reach a case quickly, so the frame limits passed to RunUntil bound how long each reaction may
 * take.
 */
using UnityEngine;
using Xunit;

// The special enemies' brains, fought as the player fights them.
public class EnemyBrainTests
{
	static bool Playing(string anim) { return Fight.Enemy.animPlayer.currAnim == anim; }

	/// <summary>
	/// Waits until the blow is 0.1 s away and holds block for 3 frames. It then waits for the
	/// hero's input prompt and runs one more frame before tapping the prompt's screen position, so
	/// the prompt exists and sits in place when touched.
	/// </summary>
	static void StabAnOpening()
	{
		Fight.WaitForBlow(0.1f);
		Fight.Hold(HUDVisible.HudIconsEnum.Block_Button, 3);
		Fight.RunUntil(() => Fight.Hero.mInputPrompter.GetCurrentPrompt() != null);
		Engine.Run(1);
		Fight.Tap(Fight.OnScreen(Fight.Hero.mInputPrompter.GetCurrentPrompt()));
	}

	[Fact]
	public void TheDoctorTauntsParriesASwipeFromIdleCountersAndOpensAfterThreeCountersAvoided()
	{
		Fight.Start(EEnemyType.Doctor_Easy);
		// The Doctor fight starts with the hero unable to block, so every counter below has to be
		// dodged rather than blocked.
		Assert.False(Fight.Hero.canBlock);
		Fight.RunUntil(() => Playing("taunt"), 60);
		for (int i = 0; i < 3; i++)
		{
			// Each swipe is made only from a shared idle, with both the enemy and the hero idle;
			// the test expects the parry below to come from that idle state.
			Fight.RunUntil(() => Fight.Combat.IsEnemyInIdleState() && Fight.Hero.heroFSM.GetCurrentStateID() == HeroStateID.Idle);
			Fight.Swipe(Fight.Direction(EHeroAttackDirections.Right));
			Fight.RunUntil(() => Playing("parry_l_to_r"), 10);
			// The counter lands either as the diagonal attack or the punch, and it must not count
			// as an attack opening while the Doctor still has counters left.
			Assert.Contains(Fight.WaitForBlow(0.3f).animName, new string[] { "attack_tr_to_bl", "attack_punch" });
			Assert.False(Fight.Combat.IsEnemyCurrentlyInAttackOpening());
			Fight.Hold(HUDVisible.HudIconsEnum.Left_Dodge_Button, 20);
		}
		// Three dodged counters, one per loop, are what turn the next attack into an opening.
		Assert.Equal(3, Fight.Results(EnemyAttackResult.Type.Dodge));
		Assert.True(Fight.Combat.IsEnemyCurrentlyInAttackOpening());
	}

	[Fact]
	public void TheJuicerJuicesUpWhenHurtPlaysItsComboAndStandardMovesThenPowersDown()
	{
		Fight.Start(EEnemyType.Juicer_Easy);
		// The Juicer starts in its weak idle and attacks normally until it is hurt.
		Assert.Equal("idle_weak", Fight.Enemy.brain.GetIdleAnimName());
		Assert.StartsWith("attack_", Fight.WaitForBlow(0.5f).animName);

		StabAnOpening();
		Fight.RunUntil(() => Playing("juice_up"), 120);
		// The charge particles are found under the enemy's Head, and they must be playing before
		// the juiced idle and combo are checked.
		Fight.RunUntil(() => GameObject.Find("Head/JuiceCharge(Clone)").GetComponent<ParticleSystem>().isPlaying, 30);
		Assert.Equal("idle", Fight.Enemy.brain.GetIdleAnimName());
		Assert.Equal("juiced_l_to_r", Fight.WaitForBlow(0.3f).animName);
		Assert.True(Fight.Enemy.enemyFSM.getAttackState().IsDoingComboMove());

		// The powered-up phase lasts a while, so up to 900 frames are allowed before the
		// power-down begins. The camera animation, the power-down effect and the stopped charge
		// effect then follow within 30 frames each.
		Fight.RunUntil(() => Playing("power_down"), 900);
		Fight.RunUntil(() => CameraController.Get().animPlayer.currAnim == "juicer_power_down", 30);
		Fight.RunUntil(() => GameObject.Find("Head/JuicePowerDown(Clone)").GetComponent<ParticleSystem>().isPlaying, 30);
		Assert.False(GameObject.Find("Head/JuiceCharge(Clone)").GetComponent<ParticleSystem>().isPlaying);
		Assert.Equal("idle_weak", Fight.Enemy.brain.GetIdleAnimName());
		Assert.StartsWith("attack_", Fight.WaitForBlow(0.3f).animName);
	}

	[Fact]
	public void TheBehemothHidesRageAndItsBreakableComboBlockedBreaksItIntoItsNextStage()
	{
		Fight.Start(EEnemyType.Behemoth_Hard);
		Assert.False(HUDVisible.instance.IsButtonVisible(HUDVisible.HudIconsEnum.Rage_button));
		// Setting the exhaustion to 10 is what lets the test wait for the orbs move without
		// playing out the whole fight.
		Fight.Enemy.brain.mEnemyExhaustion = 10;
		Fight.RunUntil(() => Fight.Combat.IsEnemyInAttackState() && Fight.Combat.getCurrentEnemyMove().animName == "attack_orbs");
		// The orbs attack plays at roughly half speed, between 0.4 and 0.6.
		Assert.InRange(Fight.Enemy.animPlayer.currAnimSpeed, 0.4f, 0.6f);
		Fight.WaitForBlow(0.3f);
		Assert.Equal("Parry!", FullScreenTextController.instance.text.Text);
		Fight.Hold(HUDVisible.HudIconsEnum.Block_Button, 20);
		// Blocking the breakable move after its "Parry!" cue puts the enemy into Break.
		Assert.Equal(EnemyStateID.Break, Fight.Enemy.enemyFSM.GetCurrentStateID());

		// Health drops to two thirds of the maximum, with the int cast truncating, so 1000 max
		// becomes 670. The next swipe during the break then has to start stage_2.
		EnemyStats.instance.Health = (int)(EnemyStats.instance.MaxHealth * 0.67f);
		Fight.RunUntil(() => Fight.Hero.heroFSM.GetCurrentStateID() == HeroStateID.Idle);
		Fight.Swipe(Fight.Direction(EHeroAttackDirections.Left));
		Fight.RunUntil(() => Playing("stage_2"), 300);
	}

	[Fact]
	public void AJuicerPoweredDownByRageStartsWeakFromItsHealthThenSoALightHitDoesNotJuiceItUp()
	{
		Fight.Start(EEnemyType.Juicer_Easy);
		StabAnOpening();
		Fight.RunUntil(() => Playing("juice_up"), 120);
		// The test waits until juice_up has finished and the hero is idle, because the rage button
		// is only pressed from that state.
		Fight.RunUntil(() => Fight.Hero.heroFSM.GetCurrentStateID() == HeroStateID.Idle && !Playing("juice_up"), 300);
		PlayerStats.instance.Rage = PlayerStats.instance.MaxRage;
		Fight.Hold(HUDVisible.HudIconsEnum.Rage_button, 1);
		Assert.Equal(HeroStateID.Rage, Fight.Hero.heroFSM.GetCurrentStateID());
		HeroStateRage rage = Fight.Hero.heroFSM.getRageState();
		Fight.RunUntil(() => rage.GetCurrentRageState() == HeroStateRage.EHeroRageState.outroInput, 600);
		// The outro needs a swipe in the direction the rage state shows, which Fight.Direction
		// turns into a screen vector.
		Fight.Swipe(Fight.Direction(rage.GetSwipeArrowDirection()));
		Fight.RunUntil(() => Playing("power_down"), 600);
		Assert.Equal("idle_weak", Fight.Enemy.brain.GetIdleAnimName());

		Fight.WaitForBlow(0.3f);
		HeroDamageOutput lightHit = new HeroDamageOutput();
		lightHit.baseDamage = 1;
		// A 1-point hit applied straight through the combat manager is the light hit. After 120
		// frames the Juicer must still be in its weak idle, not juiced up.
		Fight.Combat.ApplyDamageToEnemy(lightHit, EDamageTextTypes.standardDamage);
		Engine.Run(120);
		Assert.Equal("idle_weak", Fight.Enemy.brain.GetIdleAnimName());
	}

	[Fact]
	public void TheBehemothsBreakableMoveDodgedIsOverSoItsNextMovesNeitherBreakOnABlockNorHitWithItsOrbs()
	{
		Fight.Start(EEnemyType.Behemoth_Hard);
		// The loop runs twice: each pass dodges the orbs move and then meets attack_l_to_r, and
		// only the first pass blocks that follow-up.
		for (int i = 0; i < 2; i++)
		{
			Fight.Enemy.brain.mEnemyExhaustion = 10;
			Fight.RunUntil(() => Fight.Combat.IsEnemyInAttackState() && Fight.Combat.getCurrentEnemyMove().animName == "attack_orbs");
			Fight.WaitForBlow(0.3f);
			Fight.Hold(HUDVisible.HudIconsEnum.Left_Dodge_Button, 20);
			Assert.Equal(i + 1, Fight.Results(EnemyAttackResult.Type.Dodge));
			Assert.Equal("attack_l_to_r", Fight.WaitForBlow(0.3f).animName);
			if (i == 0)
			{
				Fight.Hold(HUDVisible.HudIconsEnum.Block_Button, 20);
				// Once the breakable move has been dodged, a block on the next attack must not
				// break the enemy.
				Assert.NotEqual(EnemyStateID.Break, Fight.Enemy.enemyFSM.GetCurrentStateID());
			}
		}
		// The second attack_l_to_r is left unanswered, so it lands as a player hit. One frame
		// later, no orb-hit effect may have been spawned for it.
		Fight.RunUntil(() => Fight.Results(EnemyAttackResult.Type.PlayerHit) == 1, 60);
		Engine.Run(1);
		Assert.Null(GameObject.Find("OrbHit(Clone)"));
	}

	[Fact]
	public void AJuicerWithoutAChestEffectStillPowersDownWithItsOwnEffect()
	{
		Fight.Load(EEnemyType.Juicer_Easy);
		// The brain the fight created is torn down first, and a frame is run so it takes effect
		// before a fresh JuicerBrain is built on the same controller.
		Fight.Enemy.brain.OnDestroy();
		Engine.Run(1);
		// With the chest effect cleared, the power-down message must still spawn and play the
		// head's own power-down particles.
		Fight.Enemy.GetComponent<JuicerBrainData>().chestChargeEffect = null;
		JuicerBrain brain = new JuicerBrain();
		brain.mController = Fight.Enemy;
		brain.Start();
		brain.PassMessageToBrain("spawnPowerDownEffect");
		Engine.Run(1);
		Assert.True(GameObject.Find("Head/JuicePowerDown(Clone)").GetComponent<ParticleSystem>().isPlaying);
	}

	[Fact]
	public void TheBehemothsOnlyBreakableComboIsLeftOutOfItsStandardCombos()
	{
		Fight.Load(EEnemyType.Behemoth_Hard);
		// Only combo index 0 may remain in the Behemoth's standard combo list.
		Assert.Equal(new int[] { 0 }, Fight.Enemy.moveList.combos);
	}
}
