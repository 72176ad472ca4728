/*
 * Holds the fight's allowed moves and premade combos as indices into the master move list. It
 * turns them into EnemyMoveCombo objects: at random from the moves, from a premade combo, or from
 * clip names.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyMoveList
{
	public EnemyMasterMoveList masterMoveList;
	public List<int> moves = new List<int>();
	public List<int> combos = new List<int>();

	/// <summary>
	/// How many times each premade combo has been generated without the static flag.
	/// </summary>
	private Dictionary<int, int> mComboUses = new Dictionary<int, int>();

	public int GetMoveIDFromName(string animName)
	{
		return masterMoveList.GetMoveIDFromAnimName(animName);
	}

	// One of the fight's premade combos, at random.
	public EnemyMoveCombo generateComboFromPremade(bool useStaticInsteadOfIncrement)
	{
		// combos must not be empty. Random.Range's upper bound is exclusive here, so every entry
		// can be picked.
		return generateComboFromPremade(combos[Random.Range(0, combos.Count)], useStaticInsteadOfIncrement);
	}

	public EnemyMoveCombo generateComboFromPremade(int comboID, bool useStaticInsteadOfIncrement)
	{
		List<int> moveIDs = masterMoveList.premadeCombos[comboID].movesInCombo;
		int length = moveIDs.Count;
		// The static form always plays the whole combo and leaves the use count alone.
		if (!useStaticInsteadOfIncrement)
		{
			int uses;
			mComboUses.TryGetValue(comboID, out uses);
			mComboUses[comboID] = uses + 1;
			// Incrementing combos grow with use: the first call plays 2 moves, the second 3, and
			// so on, capped at the full length. A 4-move combo gives 2, 3, 4, 4.
			length = Mathf.Min(moveIDs.Count, 2 + uses);
		}
		EnemyMoveCombo combo = new EnemyMoveCombo();
		for (int i = 0; i < length; ++i)
		{
			combo.moveList.Add(masterMoveList.moveList[moveIDs[i]]);
		}
		return combo;
	}

	// Moves picked at random from the fight's moves.
	public EnemyMoveCombo generateComboFromMoves(int count)
	{
		return generateComboFromMoves(moves, count);
	}

	public EnemyMoveCombo generateComboFromMoves(IList<int> moveIDs, int count)
	{
		EnemyMoveCombo combo = new EnemyMoveCombo();
		// Picks with repetition; an empty ID list gives an empty combo.
		for (int i = 0; i < count && moveIDs.Count > 0; ++i)
		{
			combo.moveList.Add(masterMoveList.moveList[moveIDs[Random.Range(0, moveIDs.Count)]]);
		}
		return combo;
	}

	// After winning a clash the enemy strikes back at once: one of its moves.
	public EnemyMoveCombo generateClashWonCombo()
	{
		return generateComboFromMoves(1);
	}

	// The named moves in order (scripted attacks).
	public EnemyMoveCombo generateComboFromName(string[] animNames)
	{
		EnemyMoveCombo combo = new EnemyMoveCombo();
		foreach (string animName in animNames)
		{
			int moveID = GetMoveIDFromName(animName);
			if (moveID == -1)
			{
				// Unknown names are logged and skipped, so the combo can be shorter than the name
				// list.
				Debug.LogError("EnemyMoveList: no move " + animName);
				continue;
			}
			combo.moveList.Add(masterMoveList.moveList[moveID]);
		}
		return combo;
	}
}
