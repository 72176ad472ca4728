/// <summary>
/// Serializable enemy entry holding enemy data plus level, ac, damage and hit points.
/// </summary>
[System.Serializable]
public class GauntletEnemy
{
	public EnemyData enemyData;
	public int level;
	public int ac;
	public int damage;
	public int hitPoints;
}
