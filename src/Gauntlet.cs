/*
 * Plain data for a gauntlet run: its position, round, elemental weakness and level data.
 */
using System.Collections.Generic;

public class Gauntlet
{
	public int tier;
	public int mission;
	public int playthrough;
	public int currentRound;
	public EnemyElementWeakness weakness = EnemyElementWeakness.None;
	public List<LevelLoaderData> levelData;
}
