/*
 * Turns Unity's quality level index into the portable quality enum. Index 0 maps to Low, and
 * results above VeryHigh are capped at VeryHigh.
 */
using UnityEngine;

public class PortableQualitySettings
{
	public static EPortableQualitySetting GetQuality()
	{
		int quality = (int)EPortableQualitySetting.Low + QualitySettings.GetQualityLevel();
		return (EPortableQualitySetting)Mathf.Min(quality, (int)EPortableQualitySetting.VeryHigh);
	}
}
