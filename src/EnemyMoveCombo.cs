/*
 * An ordered list of enemy moves that make up one combo.
 */
using System.Collections.Generic;

public class EnemyMoveCombo
{
	public List<EnemyMove> moveList = new List<EnemyMove>();
}
