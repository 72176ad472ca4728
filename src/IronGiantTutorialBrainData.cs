/*
 * Holds the block, dodge, dodge direction and parry bump objects for the tutorial.
 */
using UnityEngine;

public class IronGiantTutorialBrainData : MonoBehaviour
{
	public GameObject blockBump;
	public GameObject dodgeBump;
	public GameObject dodgeDirectionBump;
	public GameObject parryBump;
}
