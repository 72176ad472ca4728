using UnityEngine;

// The advanced combat tutorial's prompts, on the tutorial enemy: one bump for each lesson and each step of the rage lesson.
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
