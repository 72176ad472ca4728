using UnityEngine;

public class JuicerBrainData : MonoBehaviour
{
	public GameObject headChargeEffect = null;
	public GameObject chestChargeEffect = null;
	public GameObject powerdownEffect = null;
	public GameObject headEffectBone = null;
	public GameObject chestEffectBone = null;

	public string juiceUpAnimName = "juice_up";
	public string powerDownAnimName = "power_down";

	// Health fraction lost while weak that makes it juice up.
	public float damageToTriggerJuicing = 0.2f;

	// Health fraction lost over the fight at which all the additional attacks are added.
	public float hpForFullAdditionalAttacks = 0.5f;
	/// <summary>
	/// Attack counts before powering down, one per difficulty; the additional ones come in as
	/// health is lost, all of them at hpForFullAdditionalAttacks.
	/// </summary>
	public int[] attacksTillPowerDownByDifficulty = new int[0];
	public int[] additionalAttacksTillPowerDownByDifficulty = new int[0];

	public int[] weakMoveIDs = new int[0];
	public int[] standardMoveIDs = new int[0];
}
