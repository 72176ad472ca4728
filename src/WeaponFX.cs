using UnityEngine;

/// <summary>
/// Like NecromancerFX.cs.  This class goes on a weapon.  Allows that weapon to create special FX like particles and audio.  
/// Has a fxContainer which populates a list of possible effects that are given by the MonsterDefinition.cs.  
/// For each of those effects it gets a cached version by calling InstantiateFromCache in the fxContainer.  We finish out by moving it to 
/// this weapons position and spawning it.
/// </summary>
public class WeaponFX : MonoBehaviour 
{
	public HeroCombatFXManager.FXContainer fxContainer = null;
	
	public void SpawnSpecialFx()
	{
		if(fxContainer != null)
		{
			// Spawns one of every effect, by index, at the weapon's current position and rotation.
			for(int i = 0; i < fxContainer.effects.Length; ++i)
			{
				GameObject fxInstance = fxContainer.InstantiateFromCache(i);				
				fxInstance.transform.position = transform.position;
				fxInstance.transform.rotation = transform.rotation;				
				fxInstance.SetActiveRecursively(true);
			}
		}	
	}
	
	/// <summary>
	/// Our typical init.  Also fills our cache so that later instantiation is simply enabling already created assets.
	/// </summary>
	void Start () 
	{
		if(fxContainer != null)
		{
			fxContainer.InitCache();
		}		
	}
	
	// Don't think we need an update function.
	void Update () {
		
	}
	
	/// <summary>
	/// Cache lifetime follows this component: filled in Start, cleared when it is destroyed.
	/// </summary>
	void OnDestroy()
	{
		if(fxContainer != null)
		{
			fxContainer.ClearCache();
		}
	}
}
