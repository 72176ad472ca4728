// The example host: does Unity's part for the game's scripts (paths, each level's content, frames, the player's hands).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Starts empty so that the first frame always reports the level's contents.
	/// </summary>
	static string scene = "";

	public static int Main(string[] args)
	{
		// The first argument is the save folder; without one, the save goes in "save" beside the
		// program.
		Engine.PersistentDataPath = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "save");
		Engine.LevelContent = Levels.Build;
		Say("start: level Init, save in " + Engine.PersistentDataPath);
		Engine.Start("Init");
		// These 30 frames let the Init level run before any command is read.
		Frames(30);

		string line;
		while ((line = Console.ReadLine()) != null)
		{
			// Words are split on spaces and tabs, and blank lines are skipped.
			string[] w = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) continue;
			Console.WriteLine("> " + string.Join(" ", w));
			// A missing word throws IndexOutOfRange, and a non-number throws FormatException; both
			// are reported as bad arguments. An ArgumentException (such as an unknown object) is
			// reported with its message.
			try
			{
				switch (w[0])
				{
					case "frames": Frames(int.Parse(w[1])); break;
					case "touch": Touch(Point(w, 1)); break;
					// A swipe takes 4 steps unless a sixth word gives the count.
					case "swipe": Swipe(Point(w, 1), Point(w, 3), w.Length > 5 ? int.Parse(w[5]) : 4); break;
					case "press": Press(w); break;
					case "hold": Hold(w[1], int.Parse(w[2])); break;
					case "tap": Tap(w); break;
					case "wait": Wait(string.Join(" ", w.Skip(1))); break;
					case "action": Action(w[1]); break;
					case "show": Show(string.Join(" ", w.Skip(1))); break;
					case "sleep": Sleep(float.Parse(w[1], CultureInfo.InvariantCulture)); break;
					case "load": Application.LoadLevel(w[1]); Frames(1); break;
					// The game is paused for one frame and then resumed.
					case "background": Engine.Pause(true); Frames(1); Engine.Pause(false); Frames(1); break;
					case "quit": Quit(); return 0;
					default: Say("unknown command: " + w[0] + " (frames N, touch X Y, swipe X1 Y1 X2 Y2, hold NAME N, tap [NAME] [N], wait TEXT, press BUTTON, press NAME METHOD [ARG], action NAME, show NAME, sleep SECONDS, load LEVEL, background, quit)"); break;
				}
			}
			catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException) { Say("bad arguments: " + line); }
			catch (ArgumentException e) { Say(e.Message); }
		}
		// The end of input quits like "quit" does.
		Quit();
		return 0;
	}

	static void Say(string s) { Console.WriteLine("[host] " + s); }
	static Vector2 Point(string[] w, int i) { return new Vector2(float.Parse(w[i], CultureInfo.InvariantCulture), float.Parse(w[i + 1], CultureInfo.InvariantCulture)); }

	// Runs frames, telling when the set of root objects changes (a level load), then where things stand.
	static void Frames(int n)
	{
		for (int i = 0; i < n; i++)
		{
			Engine.Frame();
			// The names of root objects are joined in order. Any change, such as a level load, is
			// reported once.
			string now = string.Join(", ", UnityEngine.Object.FindObjectsOfType(typeof(Transform)).Cast<Transform>().Where(t => t.parent == null).Select(t => t.name));
			if (now != scene) Say("level " + Application.loadedLevelName + " holds: " + now);
			scene = now;
		}
		GameObject camera = GameObject.Find("OrthoCamera"), paralax = GameObject.Find("Paralax");
		Say(string.Format(CultureInfo.InvariantCulture, "frame {0}, time {1:F2}s{2}{3}{4}", Time.frameCount, Time.time,
			camera ? ", OrthoCamera at " + camera.transform.position : "", paralax ? ", Paralax at " + paralax.transform.position : "",
			PlayerInventory.instance ? string.Format(", player level {0} xp {1}, {2} soft, {3} hard, {4} items", PlayerStats.instance.CurrentLevel,
				PlayerStats.instance.CurrentXP, PlayerInventory.instance.currencySoft, PlayerInventory.instance.currencyHard, PlayerInventory.instance.equipment.Count) : ""));
		if (FightStatus() != null) Say(FightStatus());
	}

	// Where the fight stands: its state, the hero's and the enemy's states and health, rage and shield.
	static string FightStatus()
	{
		CombatManager combat = CombatManager.Get();
		if (combat == null || !combat.hero || !combat.enemy || EnemyStats.instance == null) return null;
		PlayerStats player = PlayerStats.instance;
		EnemyStateAttack attack = combat.enemy.enemyFSM.getAttackState();
		// The move line is only built while the enemy attacks and has a current move.
		string move = combat.IsEnemyInAttackState() && attack.GetCurrentMove() != null
			? string.Format(CultureInfo.InvariantCulture, " {0}{1}{2}", attack.GetCurrentMove().animName, attack.IsDoingComboMove() ? (attack.IsMoreLeftInAttackList() ? " (combo)" : " (combo end)") : "", attack.IsAttackResolved() ? "" : string.Format(CultureInfo.InvariantCulture, " lands in {0:F2}s", attack.GetTimeTillNextAttackLands())) : "";
		if (combat.IsEnemyCurrentlyInAttackOpening()) move += " (open)";
		if (combat.enemy.IsPaused() || combat.enemy.animPlayer.currAnimSpeed == 0) move += " (held)";
		GameObject prompt = combat.hero.mInputPrompter.GetCurrentPrompt();
		if (combat.IsHeroInRageState()) move += " (hero " + combat.hero.heroFSM.getRageState().GetCurrentRageState() + ")";
		if (prompt) move += ", prompt " + (prompt.name == "StabIndicator" ? "stab" : "swipe " + (combat.IsHeroInRageState() ? combat.hero.heroFSM.getRageState().GetSwipeArrowDirection() : combat.hero.mInputPrompter.GetCurrentSwipeDirection()));
		return string.Format(CultureInfo.InvariantCulture, "fight: {0}, hero {1} {2}/{3} rage {4}/{5} block {6}/{7}, enemy {8}{12} {9}/{10}, time scale {11:F2}{13}",
			combat.mCurrentCombatState, ((HeroStateEnum)combat.hero.heroFSM.GetCurrentStateID()).ToString().Replace("eHS_", "") + (combat.hero.IsPaused() ? " (held)" : ""),
			player.Health, player.MaxHealth, (int)player.Rage, (int)player.MaxRage, player.Block, player.MaxBlock,
			((EnemyStateEnum)combat.enemy.enemyFSM.GetCurrentStateID()).ToString().Replace("eES_", ""), EnemyStats.instance.Health, EnemyStats.instance.MaxHealth, Time.timeScale, move, ScavengeStatus());
	}

	// While scavenging: the time left, where the camera looks, the points taken (and whether they can be taken now), the pointers.
	static string ScavengeStatus()
	{
		ScavengeGrabManager grab = ScavengeGrabManager.Get();
		if (grab == null || !grab.IsScavenging()) return "";
		Vector3 look = CameraController.Get().transform.rotation.eulerAngles;
		ScavengingPOIPointer pointer = ScavengingPOIPointer.Get();
		// (angle + 540) % 360 − 180 turns 0..360 into −180..180. For example, 350 becomes −10.
		return string.Format(CultureInfo.InvariantCulture, ", scavenging {0:F1}s left, camera turned {1:F1} {2:F1}, {3} points taken{4}{5}{6}", grab.grabTimeLeft,
			(look.y + 540) % 360 - 180, (look.x + 540) % 360 - 180, CurrentGauntlet.instance.usedPOIs.Count, POIManager.instance.poiClickDisabled ? " (points closed)" : "",
			pointer && pointer.leftPointer.active ? ", pointer left" : "", pointer && pointer.rightPointer.active ? ", pointer right" : "");
	}

	// Runs frames until the fight's status line holds the text (at most 30 s of frames).
	static void Wait(string text)
	{
		Engine.RunUntil(() => FightStatus() != null && FightStatus().Contains(text), 900);
		Frames(1);
	}

	// Where an object shows on the screen: through the camera of its own hierarchy (the HUD's), else the main camera.
	static Vector2 ScreenPoint(string name)
	{
		GameObject go = GameObject.Find(name);
		if (!go) throw new ArgumentException("no active object named " + name);
		Camera camera = go.transform.root.GetComponentInChildren<Camera>() ?? Camera.main;
		return camera.WorldToScreenPoint(go.transform.position);
	}

	// Holds a finger on the object for the frames.
	static void Hold(string name, int frames)
	{
		Vector2 p = ScreenPoint(name);
		Engine.Touch(p, TouchPhase.Began);
		// Gives Began, then frames − 1 Stationary touches, then Ended. For example, "hold X 3"
		// gives 2 Stationary frames; 1 or less goes straight from Began to Ended.
		for (int i = 1; i < frames; i++)
		{
			Engine.Frame();
			Engine.Touch(p, TouchPhase.Stationary);
		}
		Engine.Frame();
		Engine.Touch(p, TouchPhase.Ended);
		Frames(1);
	}

	// "tap [NAME] [N]": N taps (one) on the object NAME, else in the middle of the screen.
	static void Tap(string[] w)
	{
		int count = 1;
		// A numeric last word is the count, so "tap 3" taps the centre three times and "tap Foo"
		// taps Foo once. A name that parses as a number is taken as a count.
		bool counted = w.Length > 1 && int.TryParse(w[w.Length - 1], out count);
		if (!counted) count = 1;
		// Integer halves of the screen size are used for the centre.
		Vector2 p = w.Length > (counted ? 2 : 1) ? ScreenPoint(w[1]) : new Vector2(Screen.width / 2, Screen.height / 2);
		for (int i = 0; i < count; i++)
		{
			Engine.Touch(p, TouchPhase.Began);
			Engine.Frame();
			Engine.Touch(p, TouchPhase.Ended);
			Engine.Frame();
		}
		Frames(1);
	}

	static void Touch(Vector2 p)
	{
		Engine.Touch(p, TouchPhase.Began);
		Engine.Frame();
		Engine.Touch(p, TouchPhase.Ended);
		Frames(1);
	}

	static void Swipe(Vector2 from, Vector2 to, int steps)
	{
		Engine.Touch(from, TouchPhase.Began);
		Engine.Frame();
		for (int i = 1; i < steps; i++)
		{
			// Moves go to i/steps of the way, each with a delta of one step. For example, 4 steps
			// from (0,0) to (400,0) move to 100, 200 and 300, each with a delta of 100. A count of
			// 1 or less sends no Moved.
			Engine.Touch(Vector2.Lerp(from, to, (float)i / steps), TouchPhase.Moved, 0, (to - from) / steps);
			Engine.Frame();
		}
		Engine.Touch(to, TouchPhase.Ended, 0, (to - from) / steps);
		Frames(1);
	}

	// "press BUTTON": the Britevia button named BUTTON (a name or "A/B" path) or labelled BUTTON, tapped;
	// else "press NAME METHOD [ARG]": METHOD sent to the object NAME.
	static void Press(string[] w)
	{
		string label = string.Join(" ", w.Skip(1));
		BriteviaButton button = FindButton(label);
		if (button)
		{
			InputRouter.InputResponse response = InputRouter.InputResponse.Unhandled;
			// The press runs inside Engine.Hands.
			Engine.Hands(() => response = button.Press());
			Say("tap " + label + ": " + response);
			Frames(1);
			return;
		}
		GameObject go = GameObject.Find(w[1]);
		if (!go) { Say("no active object named " + w[1]); return; }
		string method = w[2];
		// Every word after METHOD is joined into one string argument.
		if (w.Length > 3) go.SendMessage(method, string.Join(" ", w.Skip(3)));
		else go.SendMessage(method);
		Frames(1);
	}

	// The showing Britevia button on the object named (or at the "A/B" path) NAME, else the one whose text reads NAME.
	public static BriteviaButton FindButton(string name)
	{
		GameObject named = GameObject.Find(name);
		// A name or path is tried first. Otherwise this takes the first button whose parent holds
		// a text that, trimmed, equals NAME.
		return named ? named.GetComponentInChildren<BriteviaButton>() : UnityEngine.Object.FindObjectsOfType(typeof(BriteviaButton)).Cast<BriteviaButton>()
			.FirstOrDefault(b => b.transform.parent != null && b.transform.parent.GetComponentsInChildren<BriteviaText>().Any(t => t.Text.Trim() == name));
	}

	// Lets the seconds of real time pass, running frames meanwhile (for what the game times by the clock).
	static void Sleep(float seconds)
	{
		// This uses the wall clock and sleeps 33 ms (1000 / 30 in integers) per frame.
		DateTime end = DateTime.Now.AddSeconds(seconds);
		while (DateTime.Now < end)
		{
			System.Threading.Thread.Sleep(1000 / 30);
			Engine.Frame();
		}
		Frames(1);
	}

	// What the player reads on the object NAME (or at the "A/B" path): its showing texts, and its tinted sprites.
	static void Show(string name)
	{
		GameObject go = GameObject.Find(name);
		if (!go) { Say("no active object named " + name); return; }
		foreach (BriteviaWidget w in go.GetComponentsInChildren<BriteviaWidget>())
		{
			// Empty texts and white sprites are left out.
			if (w is BriteviaText && ((BriteviaText)w).Text != "") Say(w.name + ": " + ((BriteviaText)w).Text);
			else if (w is BriteviaSprite && w.EnabledColor != Color.white) Say(w.name + " tinted " + w.EnabledColor);
		}
	}

	// Sent from the popup on top if one is showing, else from the menu the last MENU_ action showed, else from the first menu showing.
	static void Action(string action)
	{
		BriteviaState_Prefab popup = BriteviaPopupQueueMachine.Find().GetCurrentState();
		GameObject menu = BriteviaActionSender.CurrentMenu;
		// The popup on top comes first, then the last menu if it is active, then any object whose
		// name starts with "Menu_" in any case.
		GameObject sender = popup.HasStatePrefab() ? popup.statePrefab : menu && menu.active ? menu : UnityEngine.Object.FindObjectsOfType(typeof(GameObject)).Cast<GameObject>()
			.FirstOrDefault(g => g.name.StartsWith("Menu_", StringComparison.OrdinalIgnoreCase));
		BriteviaActionSender.SendBriteviaAction(action, sender);
		Frames(1);
	}

	static void Quit()
	{
		Say("quit");
		Engine.Quit();
	}
}
