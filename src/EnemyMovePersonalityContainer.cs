/*
 * Holds move settings for each personality and finds them by personality type, the first match
 * winning.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class EnemyMovePersonality
{
	public float chanceToCombo = 0f;
	
	/// <summary>
	/// The default is the count value, which GetPersonalityFromType never matches.
	/// </summary>
	public EEnemyMovePersonalityTypes personalityType = EEnemyMovePersonalityTypes.ENEMY_MOVE_PERSONALITY_TYPE_COUNT;	
	public List<int> standardMoves = new List<int>();
	public List<int> combos = new List<int>();
	public float attackAnimSpeed = 1f;
}

[Serializable]
public class EnemyMovePersonalityContainer
{
	public List<EnemyMovePersonality> movePersonalities = new List<EnemyMovePersonality>();
	
	public bool HasPersonalityEntry(EEnemyMovePersonalityTypes personalityType)
	{
		foreach (var personality in movePersonalities)
		{
			if (personality.personalityType == personalityType)
				return true; 
		}
		return false;
	}
	
	public EnemyMovePersonality GetPersonalityFromType(EEnemyMovePersonalityTypes personalityType)
	{
		// The count value and any unmatched type both return null.
		if (personalityType != EEnemyMovePersonalityTypes.ENEMY_MOVE_PERSONALITY_TYPE_COUNT)
		{
			foreach (var personality in movePersonalities)
			{
				if (personality.personalityType == personalityType)
				{
					return personality;	
				}
			}
		}
		
		return null;
	}
}
