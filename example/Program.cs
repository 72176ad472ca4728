// The example host: does Unity's part for the game's scripts (paths, each level's content, frames, the player's hands).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
	static string scene = "";

	public static int Main(string[] args)
	{
		Engine.PersistentDataPath = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "save");
		Engine.LevelContent = Levels.Build;
		Say("start: level Init, save in " + Engine.PersistentDataPath);
		Engine.Start("Init");
		Frames(30);

		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] w = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) continue;
			Console.WriteLine("> " + string.Join(" ", w));
			try
			{
				switch (w[0])
				{
					case "frames": Frames(int.Parse(w[1])); break;
					case "touch": Touch(P(w, 1)); break;
					case "swipe": Swipe(P(w, 1), P(w, 3)); break;
					case "press": Press(w); break;
					case "load": Application.LoadLevel(w[1]); Frames(1); break;
					case "quit": Quit(); return 0;
					default: Say("unknown command: " + w[0] + " (frames N, touch X Y, swipe X1 Y1 X2 Y2, press NAME METHOD [ARG], load LEVEL, quit)"); break;
				}
			}
			catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException) { Say("bad arguments: " + line); }
		}
		Quit();
		return 0;
	}

	static void Say(string s) { Console.WriteLine("[host] " + s); }
	static Vector2 P(string[] w, int i) { return new Vector2(float.Parse(w[i], CultureInfo.InvariantCulture), float.Parse(w[i + 1], CultureInfo.InvariantCulture)); }

	// Runs frames, telling when the set of root objects changes (a level load), then where things stand.
	static void Frames(int n)
	{
		for (int i = 0; i < n; i++)
		{
			Engine.Frame();
			string now = string.Join(", ", UnityEngine.Object.FindObjectsOfType(typeof(Transform)).Cast<Transform>().Where(t => t.parent == null).Select(t => t.name));
			if (now != scene) Say("level " + Application.loadedLevelName + " holds: " + now);
			scene = now;
		}
		GameObject camera = GameObject.Find("OrthoCamera"), paralax = GameObject.Find("Paralax");
		Say(string.Format(CultureInfo.InvariantCulture, "frame {0}, time {1:F2}s{2}{3}", Time.frameCount, Time.time,
			camera ? ", OrthoCamera at " + camera.transform.position : "", paralax ? ", Paralax at " + paralax.transform.position : ""));
	}

	static void Touch(Vector2 p)
	{
		Engine.Touch(p, TouchPhase.Began);
		Engine.Frame();
		Engine.Touch(p, TouchPhase.Ended);
		Frames(1);
	}

	static void Swipe(Vector2 from, Vector2 to)
	{
		const int steps = 4;
		Engine.Touch(from, TouchPhase.Began);
		Engine.Frame();
		for (int i = 1; i < steps; i++)
		{
			Engine.Touch(Vector2.Lerp(from, to, (float)i / steps), TouchPhase.Moved, 0, (to - from) / steps);
			Engine.Frame();
		}
		Engine.Touch(to, TouchPhase.Ended, 0, (to - from) / steps);
		Frames(1);
	}

	static void Press(string[] w)
	{
		GameObject go = GameObject.Find(w[1]);
		if (!go) { Say("no active object named " + w[1]); return; }
		string method = w[2];
		if (w.Length > 3) go.SendMessage(method, string.Join(" ", w.Skip(3)));
		else go.SendMessage(method);
		Frames(1);
	}

	static void Quit()
	{
		Say("quit");
		Engine.Quit();
	}
}
