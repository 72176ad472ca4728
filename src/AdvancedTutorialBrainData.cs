/*
 * Component holding seven GameObject references set in the Unity inspector, with no behaviour of
 * its own.
 */
using UnityEngine;

public class AdvancedTutorialBrainData : MonoBehaviour
{
	public GameObject dodgeBump;
	public GameObject parryBump;
	public GameObject attackOpeningBump;
	public GameObject rageBump;
	public GameObject rageAttackBump;
	public GameObject rageFinishBump;
	public GameObject freeFightBump;
}
