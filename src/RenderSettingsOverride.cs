/*
 * Writes the inspector-set fog, ambient light, halo, flare and skybox values into the global
 * RenderSettings when the object wakes. Reset fills the fields from the current RenderSettings, so
 * a newly added or reset component starts with the scene's present values. Nothing here puts the
 * old values back when the object is destroyed.
 */
using UnityEngine;

public class RenderSettingsOverride : MonoBehaviour {
	
	public bool		fog;				// fog settings
   	public Color	fogColor;		// fog settings
   	public float	fogDensity;		// fog settings
   	public float	linearFogStart;
   	public float	linearFogEnd;

   	public Color	ambientLight;		// ambient light setting
		
   	public float	haloStrength;		// Various settings
   	public float	flareStrength;

   	public Material	skybox;
   	public FogMode	fogMode;
		
	public void Reset()
	{
		fog = RenderSettings.fog;
		linearFogStart = RenderSettings.fogStartDistance;
   		linearFogEnd = RenderSettings.fogEndDistance;
   		fogColor = RenderSettings.fogColor;
   		fogDensity = RenderSettings.fogDensity;
   		ambientLight = RenderSettings.ambientLight;
   		haloStrength = RenderSettings.haloStrength;
   		flareStrength = RenderSettings.flareStrength;
   		skybox = RenderSettings.skybox;
		fogMode = RenderSettings.fogMode;
	}
	
	public void Start()
	{
		// Writes the fog mode a second time after the Awake calls, replacing a mode that another
		// object's Awake may have set in the meantime.
		RenderSettings.fogMode = fogMode;
	}

	public void Awake( ) 
	{
  		RenderSettings.fog = fog;
		RenderSettings.fogMode = fogMode;
   		RenderSettings.fogColor = fogColor;
   		RenderSettings.fogDensity = fogDensity;
   		RenderSettings.ambientLight = ambientLight;
   		RenderSettings.haloStrength = haloStrength;
   		RenderSettings.flareStrength = flareStrength;
   		RenderSettings.skybox = skybox;
   		RenderSettings.fogStartDistance = linearFogStart;
   		RenderSettings.fogEndDistance = linearFogEnd;
	}
}
