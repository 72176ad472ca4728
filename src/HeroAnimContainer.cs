/*
 * Maps HeroAnimEnum values to animation names, returning null when a value is out of range; it
 * also holds a boss camera flag.
 */
using UnityEngine;

public class HeroAnimContainer : MonoBehaviour
{
	public string[] animNames = new string[(int)HeroAnimEnum.HERO_ANIM_COUNT];
	public bool useBossAlternateCamera = false;

	public string GetAnimName(HeroAnimEnum anim)
	{
		return (int)anim < animNames.Length ? animNames[(int)anim] : null;
	}
}
