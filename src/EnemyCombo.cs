/*
 * Serializable combo: ordered move IDs plus an alternate rage-intro move defaulting to -1.
 */
using System;
using System.Collections.Generic;
[Serializable]
public class EnemyCombo
{
	public List<int> movesInCombo = new List<int>();
	public int alternateRageIntroMove = -1;	
}
