using UnityEngine;

// The hero's shield: the joint it hangs from (block effects attach there) and what it sounds like when struck.
public class ShieldScript : MonoBehaviour
{
	public GameObject m_shieldJoint;
	public EWeaponSFXMaterialType weaponSFXMaterial = EWeaponSFXMaterialType.Metal;
}
