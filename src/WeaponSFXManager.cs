/// <summary>
/// Weapon hit sound player: a receiver plays the event Hit_ plus its name, and the count value
/// plays nothing.
/// </summary>
public class WeaponSFXManager : SoundThemePlayer
{
	public EWeaponSFXMaterialType m_weaponSFXMaterial = EWeaponSFXMaterialType.Metal;

	public void PlaySoundForHitReciever(EWeaponSFXMaterialType receiver)
	{
		if (receiver != EWeaponSFXMaterialType.WEAPON_SFX_RECEIVER_COUNT)
		{
			PlaySoundEvent("Hit_" + receiver);
		}
	}
}
