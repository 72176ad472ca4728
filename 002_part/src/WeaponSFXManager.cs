// A weapon's impact sounds: its sound theme has one event per material struck ("Hit_Flesh", "Hit_Metal", "Hit_Wood").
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
