/*
 * Holds a weapon's joint object and the sound player for its hits.
 */
using UnityEngine;

public class WeaponScript : MonoBehaviour
{
	public GameObject m_weaponJoint;
	public WeaponSFXManager weaponSFXManager;
}
