/*
 * Holds a shield's SFX material type, defaulting to the enum's count entry until set.
 */
using UnityEngine;

//-------------------------------------------------------------------------------
public class ShieldSFXData : MonoBehaviour
{
	public EWeaponSFXMaterialType mShieldSFXMaterial = EWeaponSFXMaterialType.WEAPON_SFX_RECEIVER_COUNT;
} 
