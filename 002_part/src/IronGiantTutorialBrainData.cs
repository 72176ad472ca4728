using UnityEngine;

// The first combat tutorial's prompts, on the tutorial enemy: one bump for each lesson, and the dodge lesson's second.
public class IronGiantTutorialBrainData : MonoBehaviour
{
	public GameObject blockBump;
	public GameObject dodgeBump;
	public GameObject dodgeDirectionBump;
	public GameObject parryBump;
}
