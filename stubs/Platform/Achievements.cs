// Stands in for the platform's achievements and leaderboard service: records the progress reported; its screens
// are only logged.
using System.Collections.Generic;
using UnityEngine;

public static class Achievements
{
	public static readonly Dictionary<string, int> Progress = new Dictionary<string, int>();

	public static void ReportProgressIncremental(AchievementData achievement, int amount)
	{
		int progress;
		Progress.TryGetValue(achievement.achievementId, out progress);
		Progress[achievement.achievementId] = progress + amount;
		Debug.Log("Achievements: " + achievement.achievementId + " " + Progress[achievement.achievementId] + "/" + achievement.amountRequired);
	}

	public static void Reset()
	{
		Progress.Clear();
		Debug.Log("Achievements: reset");
	}

	public static void ShowUI()
	{
		Debug.Log("Achievements.ShowUI: the achievements screen");
	}

	public static void ShowLeaderBoardUI()
	{
		Debug.Log("Achievements.ShowLeaderBoardUI: the leaderboard screen");
	}
}
