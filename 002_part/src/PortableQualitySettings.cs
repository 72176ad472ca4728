using UnityEngine;

// The device's quality level under the game's names: the engine's levels, lowest first, from Low up.
public class PortableQualitySettings
{
	public static EPortableQualitySetting GetQuality()
	{
		int quality = (int)EPortableQualitySetting.Low + QualitySettings.GetQualityLevel();
		return (EPortableQualitySetting)Mathf.Min(quality, (int)EPortableQualitySetting.VeryHigh);
	}
}
