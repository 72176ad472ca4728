using System;
using UnityEngine;
using Xunit;

// A fight as the cheat menu's test fight starts it, and the player's hands on it.
static class Fight
{
	public static CombatManager Combat { get { return CombatManager.Get(); } }
	public static HeroController Hero { get { return Combat.hero; } }
	public static EnemyController Enemy { get { return Combat.enemy; } }

	// Boots the game and loads the level with the hero and the enemy, until the enemy's card waits to continue.
	public static void Load(EEnemyType enemy = EEnemyType.Mercenary_VeryEasy, int level = 1)
	{
		Game.Boot();
		// Fresh events, so Results counts only this fight.
		CombatStats.instance.currentFightEvents = new CombatStats.FightEvents();
		LevelLoaderData fight = new LevelLoaderData();
		fight.environmentSceneName = "Ruins";
		fight.heroDatabaseKey = EHeroType.Normal;
		fight.gauntletEnemy = CurrentGauntlet.instance.MakeEnemy(enemy, level, 0);
		Gauntlet gauntlet = new Gauntlet();
		gauntlet.levelData = new System.Collections.Generic.List<LevelLoaderData> { fight };
		LevelLoader.instance.BeginGauntlet(gauntlet);
		Assert.True(Engine.RunUntil(() => EnemyCardMenu.instance != null && EnemyCardMenu.instance.continueButton.active, 300));
	}

	// Loads the fight, continues from the enemy's card and runs the intro.
	public static void Start(EEnemyType enemy = EEnemyType.Mercenary_VeryEasy, int level = 1)
	{
		Load(enemy, level);
		EnemyCardMenu.instance.OnContinue();
		Assert.True(Engine.RunUntil(() => Combat.mCurrentCombatState == CombatStateEnum.Combat, 600));
	}

	public static void RunUntil(Func<bool> condition, int maxFrames = 900)
	{
		Assert.True(Engine.RunUntil(condition, maxFrames));
	}

	// Runs until the enemy's blow is the seconds away from landing.
	public static EnemyMove WaitForBlow(float seconds)
	{
		// The attack's landing time is read only while an unresolved attack is under way.
		RunUntil(() => Combat.IsEnemyInAttackState() && !Combat.IsEnemyAttackResolved() && Enemy.enemyFSM.getAttackState().GetTimeTillNextAttackLands() <= seconds);
		return Combat.getCurrentEnemyMove();
	}

	public static Vector2 OnScreen(GameObject target)
	{
		// A HUD object rendered by a camera under its own root is projected with that camera.
		// Anything else uses the main camera.
		Camera camera = target.transform.root.GetComponentInChildren<Camera>() ?? Camera.main;
		return camera.WorldToScreenPoint(target.transform.position);
	}

	public static int Results(EnemyAttackResult.Type result)
	{
		// attackResults is indexed by the result type's value.
		return CombatStats.instance.currentFightEvents.attackResults[(int)result];
	}

	public static Vector2 Direction(EHeroAttackDirections direction)
	{
		// Direction 0 points straight up, and each step turns 45 degrees anticlockwise. For
		// example, direction 2 gives 90 + 90 = 180 degrees, which is (-1, 0).
		float angle = (90 + 45 * (int)direction) * Mathf.Deg2Rad;
		return new Vector2(Mathf.Cos(angle), Mathf.Sin(angle));
	}

	public static void Hold(HUDVisible.HudIconsEnum button, int frames)
	{
		Vector2 p = OnScreen(HUDVisible.instance.hudIcons[(int)button]);
		Engine.Touch(p, TouchPhase.Began);
		// Began lands on the first frame and Stationary on each of the next frames - 1. A frames
		// of 0 or 1 sends Began then Ended with nothing held between.
		for (int i = 1; i < frames; i++)
		{
			Engine.Frame();
			Engine.Touch(p, TouchPhase.Stationary);
		}
		Engine.Frame();
		Engine.Touch(p, TouchPhase.Ended);
		Engine.Frame();
	}

	public static void Tap(Vector2 p)
	{
		Engine.Touch(p, TouchPhase.Began);
		Engine.Frame();
		Engine.Touch(p, TouchPhase.Ended);
		Engine.Frame();
	}

	public static void Swipe(Vector2 direction)
	{
		// The stroke is centred on the screen, 150 pixels either side of the middle and 300 long.
		// That assumes a unit-length direction; a longer one scales the stroke and can run off
		// screen.
		Vector2 from = new Vector2(Screen.width / 2, Screen.height / 2) - direction * 150, to = from + direction * 300;
		Engine.Touch(from, TouchPhase.Began);
		Engine.Frame();
		Engine.Touch(Vector2.Lerp(from, to, 0.5f), TouchPhase.Moved);
		Engine.Frame();
		Engine.Touch(to, TouchPhase.Ended);
		Engine.Frame();
	}
}

// The enemy's base brain with its attacks chosen by the test: the named moves, or its premade combo.
class ScriptedBrain : EnemyBrainBase
{
	public string[] moves = new string[0];
	public bool premadeCombo = false;
	public float idleTime = 0.5f;

	public static ScriptedBrain Take(EnemyController enemy)
	{
		ScriptedBrain brain = new ScriptedBrain();
		brain.mController = enemy;
		brain.InitializeEnemyController();
		// The brain replaces the enemy's own from this call on.
		enemy.brain = brain;
		return brain;
	}

	public override EnemyMoveCombo generateCombo()
	{
		// The premade path always takes combo 0.
		return premadeCombo ? mController.moveList.generateComboFromPremade(0, true) : mController.moveList.generateComboFromName(moves);
	}

	public override int GoToStateAfterComboFinished()
	{
		return EnemyStateID.Idle;
	}

	public override float GetTimeToIdle()
	{
		return idleTime;
	}
}
