using UnityEngine;

// The hero's weapon: the joint it is held by (parry and clash effects attach there) and its hit sounds.
public class WeaponScript : MonoBehaviour
{
	public GameObject m_weaponJoint;
	public WeaponSFXManager weaponSFXManager;
}
