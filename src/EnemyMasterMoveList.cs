/*
 * Per-enemy catalogue of moves and premade combos, where a move's ID is its index in moveList.
 */
using UnityEngine;

public class EnemyMasterMoveList : MonoBehaviour
{
	public EnemyMove[] moveList = new EnemyMove[0];
	public EnemyCombo[] premadeCombos = new EnemyCombo[0];
	public EnemyMovePersonalityContainer movePersonalityContainer = new EnemyMovePersonalityContainer();

	public int GetMoveIDFromAnimName(string animName)
	{
		for (int i = 0; i < moveList.Length; ++i)
		{
			if (moveList[i] != null && moveList[i].animName == animName)
			{
				return i;
			}
		}
		// Returns -1 when no move plays that clip; the first match wins.
		return -1;
	}

	public int GetMoveIDFromMove(EnemyMove move)
	{
		return System.Array.IndexOf(moveList, move);
	}
}
