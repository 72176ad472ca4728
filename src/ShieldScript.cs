/*
 * Holds a shield's joint object and its weapon sound material type, Metal by default.
 */
using UnityEngine;

public class ShieldScript : MonoBehaviour
{
	public GameObject m_shieldJoint;
	public EWeaponSFXMaterialType weaponSFXMaterial = EWeaponSFXMaterialType.Metal;
}
