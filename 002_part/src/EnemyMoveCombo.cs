using System.Collections.Generic;

// The moves of one attack, played front first.
public class EnemyMoveCombo
{
	public List<EnemyMove> moveList = new List<EnemyMove>();
}
