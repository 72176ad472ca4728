/*
 * Checks combat pieces one at a time rather than through whole fights: swipe reading in HeroInput,
 * HUD button holds, the animation player's end callbacks, damage sums, damage over time, the
 * clash, fatality objectives, enemy combos and slow motion. Some tests build a piece after
 * Game.Open and call its Update by hand. Others use Fight.Start and hand the enemy to
 * ScriptedBrain so it idles or plays set moves. Touches are fed through Engine.Touch and take
 * effect as frames run.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The rules the fight's jobs rest on.
public class CombatRulesTests
{
	/// <summary>
	/// Hosts a HeroInput on a bare object so its Update runs each engine frame, apart from any
	/// hero.
	/// </summary>
	class InputReader : MonoBehaviour
	{
		public HeroInput input = new HeroInput();
		void Update() { input.Update(); }
	}

	/// <summary>
	/// Begins a touch at from, then moves it in equal steps and lifts it on the last. With steps 2
	/// the finger is at the midpoint on one frame and ends at to on the next, so a drag costs steps
	/// + 1 frames.
	/// </summary>
	static void Drag(Vector2 from, Vector2 to, int steps)
	{
		Engine.Touch(from, TouchPhase.Began);
		Engine.Frame();
		for (int i = 1; i <= steps; i++)
		{
			Engine.Touch(Vector2.Lerp(from, to, (float)i / steps), i == steps ? TouchPhase.Ended : TouchPhase.Moved);
			Engine.Frame();
		}
	}

	[Fact]
	public void HeroInputTurnsSwipesIntoOneOfEightAttacksAndKeepsItsLockouts()
	{
		Game.Open();
		HeroInput input = new GameObject("Hands").AddComponent<InputReader>().input;
		Vector2 middle = new Vector2(512, 384);
		// Ordered by the EHeroAttackDirections values 0 to 7 that Fight.Direction turns into
		// vectors, so expected[i] is the action for direction i.
		HeroActionsEnum[] expected = { HeroActionsEnum.eHA_SwipeUp, HeroActionsEnum.eHA_SwipeUpLeft, HeroActionsEnum.eHA_SwipeLeft, HeroActionsEnum.eHA_SwipeDownLeft,
			HeroActionsEnum.eHA_SwipeDown, HeroActionsEnum.eHA_SwipeDownRight, HeroActionsEnum.eHA_SwipeRight, HeroActionsEnum.eHA_SwipeUpRight };
		for (int i = 0; i < 8; i++)
		{
			Drag(middle, middle + Fight.Direction((EHeroAttackDirections)i) * 200, 2);
			Assert.Equal(expected[i], input.GetCurrentAttackInput());
			// Popping clears the queued attack so the next drag is read on its own.
			input.PopCurrentAttackInput();
		}
		// Each of the eight drags counts one tap.
		Assert.Equal(8, input.tapCount);

		// A 600-pixel stroke over six steps yields a single SwipeRight; once popped, nothing else
		// is queued.
		Drag(middle, middle + new Vector2(600, 0), 6);
		Assert.Equal(HeroActionsEnum.eHA_SwipeRight, input.GetCurrentAttackInput());
		input.PopCurrentAttackInput();
		Assert.Equal(HeroActionsEnum.eHA_NoInput, input.GetCurrentAttackInput());
		// With requireFingerLiftOnAttacks off, one long stroke can queue a second SwipeRight that
		// is still waiting after the first is popped.
		input.requireFingerLiftOnAttacks = false;
		Drag(middle - new Vector2(400, 0), middle + new Vector2(400, 0), 6);
		input.PopCurrentAttackInput();
		Assert.Equal(HeroActionsEnum.eHA_SwipeRight, input.GetCurrentAttackInput());

		// After ClearAttacksAndWaitForActionLockout, moved touches with no Began give no attack;
		// with attackLockout set, even a full drag gives none.
		input.ClearAttacksAndWaitForActionLockout();
		Engine.Touch(middle, TouchPhase.Moved);
		Engine.Touch(middle + new Vector2(0, 200), TouchPhase.Moved);
		Engine.Frame();
		Assert.Equal(HeroActionsEnum.eHA_NoInput, input.GetCurrentAttackInput());
		input.attackLockout = true;
		Drag(middle, middle + new Vector2(0, 200), 2);
		Assert.Equal(HeroActionsEnum.eHA_NoInput, input.GetCurrentAttackInput());
	}

	[Fact]
	public void AHeldHudButtonAsksForItsActionWhileHeldAndTheRageButtonOnce()
	{
		Fight.Start();
		// The scripted brain gets idleTime 60 so the enemy stays idle during the checks.
		ScriptedBrain.Take(Fight.Enemy).idleTime = 60;
		HeroInput input = Fight.Hero.heroInput;
		// Fight.OnScreen gives the dodge icon's screen point, so the touch lands on the icon.
		Vector2 dodge = Fight.OnScreen(HUDVisible.instance.hudIcons[(int)HUDVisible.HudIconsEnum.Right_Dodge_Button]);
		Engine.Touch(dodge, TouchPhase.Began);
		Engine.Frame();
		Assert.True(input.IsDodgeRequested());
		Assert.Equal(OnTouchHitTypeEnum.DodgeRightButton, input.GetTouchInputType());
		Assert.Equal(HeroStateID.Dodge, Fight.Hero.heroFSM.GetCurrentStateID());
		Assert.Equal(EHeroDodgeDirection.DodgeRight, Fight.Hero.heroFSM.getDodgeState().GetDodgeDirection());
		// The dodge request lasts for the touch's frame only and is gone one frame later.
		Engine.Frame();
		Assert.False(input.IsDodgeRequested());

		// With blockLockout set, five frames on Block do not reach the Block state.
		input.blockLockout = true;
		Fight.Hold(HUDVisible.HudIconsEnum.Block_Button, 5);
		Assert.NotEqual(HeroStateID.Block, Fight.Hero.heroFSM.GetCurrentStateID());
		// A hidden Rage button takes no touch: the hit type is NoButtonHit and rage stays 0.
		HUDVisible.instance.SetButtonVisible(HUDVisible.HudIconsEnum.Rage_button, false);
		Fight.Hold(HUDVisible.HudIconsEnum.Rage_button, 1);
		Assert.Equal(OnTouchHitTypeEnum.NoButtonHit, input.GetTouchInputType());
		Assert.Equal(0, PlayerStats.instance.Rage);
	}

	[Fact]
	public void TheAnimationPlayerReportsOnlyTheClipsThatReachTheirEnd()
	{
		Game.Open();
		GameObject actor = new GameObject("Actor");
		Animation animation = actor.AddComponent<Animation>();
		// Three 0.5-second clips; hold loops and the other two play once, so only a Once clip can
		// reach its end.
		foreach (string clipName in new string[] { "swing", "hold", "step" })
		{
			AnimationClip clip = new AnimationClip();
			clip.name = clipName;
			clip.length = 0.5f;
			clip.wrapMode = clipName == "hold" ? WrapMode.Loop : WrapMode.Once;
			animation.AddClip(clip, clipName);
		}
		TaggedAnimPlayer player = actor.AddComponent<TaggedAnimPlayer>();
		List<string> done = new List<string>();
		player.animDoneCallback = delegate(string animName) { done.Add(animName); };

		// swing reports within nine frames. The looping hold runs 40 frames and reports nothing.
		player.PlayAnim("swing", 0.1f, 2.0f);
		Engine.Run(9);
		Assert.Equal(new List<string> { "swing" }, done);
		player.PlayAnim("hold");
		Engine.Run(40);
		player.PlayAnim("step");
		// While paused, step's time stays at 0. Replaced by swing before it ends, step never
		// reports, so done ends with two swings.
		player.paused = true;
		Engine.Run(30);
		Assert.Equal(0.0f, player.currAnimTime);
		player.paused = false;
		player.currAnimNormalizedTime = 0.5f;
		player.PlayAnim("swing");
		Engine.Run(20);
		Assert.Equal(new List<string> { "swing", "swing" }, done);
	}

	[Fact]
	public void TheHerosBlowsTakeArmorCritsAndProcsAndTheEnemysTheHerosArmor()
	{
		// The sums below use this Robot_Easy enemy's Armor.
		Fight.Start(EEnemyType.Robot_Easy, 5);
		PlayerStats player = PlayerStats.instance;
		EnemyStats enemy = EnemyStats.instance;
		float weaponDamage = player.GetEquippedStat(EStatType.BaseDamage);
		// A plain hit is weapon damage times 1 - 4/24, rounded: 24 damage gives 20.
		Assert.Equal(Mathf.RoundToInt(weaponDamage * (1 - 4.0f / 24)), player.CalculateDamage(enemy, 1.0f, false, false).baseDamage);
		Assert.True(player.CalculateDamage(enemy, 1.0f, true, true).isCrit);
		// A crit multiplies by 1.5 before armor. With multiplier 2 and the last argument true
		// another 1.5 applies, so 10 damage enters armor as 10 × 2 × 1.5 × 1.5 = 45.
		Assert.Equal(PlayerStats.ApplyArmor(weaponDamage * 1.5f, enemy.Armor), player.CalculateDamage(enemy, 1.0f, true, true).baseDamage);
		Assert.Equal(PlayerStats.ApplyArmor(weaponDamage * 2 * 1.5f * 1.5f, enemy.Armor), player.CalculateDamage(enemy, 2.0f, true, true, false, false, false, true).baseDamage);
		// Even a 0.01 multiplier deals 1, never 0.
		Assert.Equal(1, player.CalculateDamage(enemy, 0.01f, false, false).baseDamage);

		EquipmentInstance voltAxe = Game.Item(103, 3);
		PlayerEquipped.instance.SetCurrentlyEquipped(voltAxe);
		HeroDamageOutput shock = player.CalculateDamage(enemy, 1.0f, true, false, false, false, true);
		// With the Volt Axe equipped, shock damage is its ShockDamage stat doubled when the first
		// flag is true, and 0 when it is false.
		Assert.Equal(Mathf.RoundToInt(voltAxe.GetStat(EStatType.ShockDamage) * 2), shock.shockDamage);
		Assert.Equal(0, player.CalculateDamage(enemy, 1.0f, false, false, false, false, true).shockDamage);

		int hit = enemy.CalculateDamage(player, 1.0f);
		Assert.Equal(PlayerStats.ApplyArmor(enemy.Damage, player.GetEquippedStat(EStatType.AC)), hit);
		// The enemy's blow is its Damage through the hero's AC, scaled by the multiplier and
		// rounded: 14 at 0.5 gives 7.
		Assert.Equal(Mathf.RoundToInt(hit * 0.5f), enemy.CalculateDamage(player, 0.5f));
		player.Block = 0;
		// With Block at 0, a blocked blow costs no shield.
		Assert.Equal(0, enemy.CalculateShieldDamageOnBlock(player));
	}

	[Fact]
	public void DamageOverTimeTicksWhileTheFightIsOnAndCanFinishTheEnemy()
	{
		Fight.Start();
		ScriptedBrain.Take(Fight.Enemy).idleTime = 60;
		HeroDamageOutput burn = new HeroDamageOutput();
		// Base 2 lands at once, while fire 9 is dealt over time: 3 after 31 frames and all 9 after
		// 91.
		burn.baseDamage = 2;
		burn.fireDamage = 9;
		int health = EnemyStats.instance.Health;
		Fight.Combat.ApplyDamageToEnemy(burn, EDamageTextTypes.standardDamage);
		Assert.Equal(health - 2, EnemyStats.instance.Health);
		Engine.Run(31);
		Assert.Equal(health - 2 - 3, EnemyStats.instance.Health);
		Engine.Run(60);
		Assert.Equal(health - 2 - 9, EnemyStats.instance.Health);

		// At 2 health, 6 fire finishes the enemy: health stops at 0 and the fight moves to
		// OutroBreak.
		EnemyStats.instance.Health = 2;
		burn.baseDamage = 0;
		burn.fireDamage = 6;
		Fight.Combat.ApplyDamageToEnemy(burn, EDamageTextTypes.standardDamage);
		Engine.Run(90);
		Assert.Equal(CombatStateEnum.OutroBreak, Fight.Combat.mCurrentCombatState);
		Assert.Equal(0, EnemyStats.instance.Health);
	}

	[Fact]
	public void TheClashGoesToWhoPushesTheBladesAllTheWayOnce()
	{
		Game.Open();
		ClashManager clash = new ClashManager();
		int heroWins = 0, enemyWins = 0;
		clash.onHeroWinCallback = delegate { heroWins++; };
		clash.onEnemyWinCallback = delegate { enemyWins++; };
		clash.Reset();
		// Six taps push hero progress past 0.8. Two more taps and two updates win the clash,
		// calling the hero callback once and ending it.
		clash.IncrimentHeroTapCount(6);
		Assert.True(clash.GetHeroProgressInterpolant() > 0.8f);
		clash.Update();
		clash.IncrimentHeroTapCount(2);
		clash.Update();
		clash.Update();
		Assert.Equal(1, heroWins);
		Assert.False(clash.IsClashActive());

		clash.Reset();
		// With no taps, 120 updates let the enemy win, and the interpolant then reads -1.
		for (int i = 0; i < 120; i++)
		{
			clash.Update();
		}
		Assert.Equal(1, enemyWins);
		Assert.Equal(-1.0f, clash.GetHeroProgressInterpolant());
		clash.Reset();
		// After Clear, taps no longer move progress; it stays 0 after 20.
		clash.Clear();
		clash.IncrimentHeroTapCount(20);
		Assert.Equal(0.0f, clash.GetHeroProgressInterpolant());
	}

	[Fact]
	public void TheFatalityCountsOnlyItsWayOfAvoidingAndAPerfectOneCountsForThePlainKind()
	{
		Fight.Start();
		FatalityObjectiveTracker tracker = Fight.Combat.mFatalityTracker;
		// Toward a BlockCount of 2 a dodge adds nothing and a perfect block adds one, so one plain
		// block then meets the objective.
		tracker.objective = FatalityObjectiveType.BlockCount;
		tracker.required = 2;
		tracker.achieved = 0;
		tracker.OnMoveResolution(EnemyAttackResults.Dodged);
		tracker.OnMoveResolution(EnemyAttackResults.PerfectBlock);
		Assert.False(tracker.WereObjectivesMet());
		tracker.OnMoveResolution(EnemyAttackResults.Blocked);
		Assert.True(tracker.WereObjectivesMet());

		tracker.objective = FatalityObjectiveType.PerfectParryCount;
		tracker.achieved = 0;
		// Under PerfectParryCount a plain parry adds nothing.
		tracker.OnMoveResolution(EnemyAttackResults.Parried);
		Assert.Equal(0, tracker.achieved);
		// GenerateObjectives sets a new requirement of 1 or 2.
		tracker.GenerateObjectives();
		Assert.InRange(tracker.required, 1, 2);
	}

	[Fact]
	public void APremadeComboBuiltUpGrowsOneMoveEachUseAndNamedMovesKeepTheirOrder()
	{
		Fight.Start();
		EnemyMoveList moves = Fight.Enemy.moveList;
		// Calls with false grow the premade combo by one move until it reaches 3 moves: 2, then 3,
		// then 3. With true it is 3 long and starts with a ComboMove.
		Assert.Equal(2, moves.generateComboFromPremade(0, false).moveList.Count);
		Assert.Equal(3, moves.generateComboFromPremade(0, false).moveList.Count);
		Assert.Equal(3, moves.generateComboFromPremade(0, false).moveList.Count);
		Assert.Equal(3, moves.generateComboFromPremade(0, true).moveList.Count);
		Assert.Equal(EEnemyMoveTypes.ComboMove, moves.generateComboFromPremade(0, true).moveList[0].moveType);
		// The unknown name nothing is dropped, and the known moves keep the order given; the
		// second is a Standard move.
		List<EnemyMove> named = moves.generateComboFromName(new string[] { "head_slam", "attack_l_to_r", "nothing" }).moveList;
		Assert.Equal(new List<string> { "head_slam", "attack_l_to_r" }, named.ConvertAll(m => m.animName));
		Assert.Equal(EEnemyMoveTypes.Standard, named[1].moveType);
	}

	[Fact]
	public void TheSlowestSlowMotionWinsAndTimeEasesBackWhenItEnds()
	{
		Game.Open();
		TimeDilationManager dilation = new TimeDilationManager();
		// With two states entered, time eases down: after one frame it is between 0.25 and 1, and
		// after more frames it settles at 0.25, the slower state.
		dilation.EnterState(ETimeDilationState.Outrobreak);
		dilation.EnterState(ETimeDilationState.AttackOpening);
		dilation.Update();
		dilation.LateUpdate();
		Assert.True(Time.timeScale < 1 && Time.timeScale > 0.25f);
		for (int i = 0; i < 20; i++) { dilation.Update(); dilation.LateUpdate(); }
		Assert.Equal(0.25f, Time.timeScale);
		// Leaving AttackOpening eases time back to Outrobreak's 0.5; ResetOnFightFinished restores
		// 1 at once.
		dilation.ExitStateIfStarted(ETimeDilationState.AttackOpening);
		for (int i = 0; i < 20; i++) { dilation.Update(); dilation.LateUpdate(); }
		Assert.Equal(0.5f, Time.timeScale);
		dilation.ResetOnFightFinished();
		Assert.Equal(1.0f, Time.timeScale);
	}
}
