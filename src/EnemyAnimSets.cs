/*
 * Per-enemy lists of intro, victory and fatality cinematics. From these it gathers the hero
 * animations to preload and picks a random fatality valid for an enemy type.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyAnimSets : MonoBehaviour
{
	public CinematicInfo introCinematic;
	public List<CinematicInfo> victoryCinematics = new List<CinematicInfo>();
	public List<FatalityEntry> fatalities = new List<FatalityEntry>();

	public List<string> GetAllAnimsToLoadFromCinematics(EEnemyType enemyType)
	{
		List<string> anims = new List<string>();
		// The intro's extra hero animations are always included; victory cinematics are not read
		// here.
		if (introCinematic != null && introCinematic.additionalHeroAnimsToLoad != null)
		{
			anims.AddRange(introCinematic.additionalHeroAnimsToLoad);
		}
		foreach (FatalityEntry fatality in fatalities)
		{
			// Only fatalities valid for this enemy type add their animations, and duplicates
			// across cinematics are kept.
			if (fatality.IsValid(enemyType) && fatality.cinematicInfo.additionalHeroAnimsToLoad != null)
			{
				anims.AddRange(fatality.cinematicInfo.additionalHeroAnimsToLoad);
			}
		}
		return anims;
	}

	// One of the fatalities for the type, at random; null when there is none.
	public FatalityEntry GetFatality(EEnemyType enemyType)
	{
		List<FatalityEntry> valid = fatalities.FindAll(delegate(FatalityEntry fatality) { return fatality.IsValid(enemyType); });
		return valid.Count > 0 ? valid[Random.Range(0, valid.Count)] : null;
	}
}
