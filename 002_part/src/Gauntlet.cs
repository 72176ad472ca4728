using System.Collections.Generic;

// A run of fights: where it stands in the tiers, its fights and the one being fought.
public class Gauntlet
{
	public int tier;
	public int mission;
	public int playthrough;
	public int currentRound;
	public EnemyElementWeakness weakness = EnemyElementWeakness.None;
	public List<LevelLoaderData> levelData;
}
