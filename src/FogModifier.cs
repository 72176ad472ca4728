using UnityEngine;

/// <summary>
/// Applies its own render settings in Awake and puts back the earlier ones in OnDestroy. With
/// several instances, each restores whatever was current at its own Awake. Destroy them in reverse
/// order of creation to end up with the original scene values.
/// </summary>
public class FogModifier : MonoBehaviour
{
	public bool		fog;				// if set to true then fog made active in awake
   	public Color	fogColor;			// fog settings
   	public float	fogDensity;			// fog density for Exponetial and ExponentialSquared fog modes
	public float	linearFogStart;		// fog linear start if in linear mode
	public float	linearFogEnd;		// fog linear end if in linear mode
   	public Color	ambientLight;		// ambient light setting
   	public float	haloStrength;		// set the halo strength on all spotlights if used
   	public float	flareStrength;		// set the flare strength on all spotlights if used
   	public FogMode	fogMode;
   	
   	//store the current settings so they can be put back when destroyed
   	private bool	fog_start;
   	private Color	fogColor_start;
   	private float	fogDensity_start;
   	private float	linearFogStart_start;
   	private float	linearFogEnd_start;
   	private Color	ambientLight_start;
   	private float	haloStrength_start;
   	private float	flareStrength_start;
   	private FogMode	fogMode_start;
	
   	
	//called when Reset is pressed
	public void Reset(){
	}
	
	// Use this for initialization
	public void Start ()
	{
	}
	
	private void Update()
	{
		
	}
	
	// Starts before Start is called.
	public void Awake()
	{
		Debug.Log( "FOG MODIFIER ON!" );
		
		//store current values
  		fog_start = RenderSettings.fog;
   		// Capture comes before any assignment below. If the blocks were swapped, this component's
   		// own values would be stored and OnDestroy would restore nothing.
   		linearFogStart_start = RenderSettings.fogStartDistance;
   		linearFogEnd_start = RenderSettings.fogEndDistance;
   		fogColor_start = RenderSettings.fogColor;
   		fogDensity_start = RenderSettings.fogDensity;
   		ambientLight_start = RenderSettings.ambientLight;
   		haloStrength_start = RenderSettings.haloStrength;
   		flareStrength_start = RenderSettings.flareStrength;
   		fogMode_start = RenderSettings.fogMode;
	
		//set new settings
   		RenderSettings.fog = fog;
		// fogDensity only affects the exponential modes, and fogStartDistance and fogEndDistance
		// only affect Linear mode. All are still set, so switching mode later keeps these values.
		RenderSettings.fogMode = fogMode;
   		RenderSettings.fogColor = fogColor;
   		RenderSettings.fogDensity = fogDensity;
   		RenderSettings.ambientLight = ambientLight;
   		RenderSettings.haloStrength = haloStrength;
   		RenderSettings.flareStrength = flareStrength;
   		RenderSettings.fogStartDistance = linearFogStart;
   		RenderSettings.fogEndDistance = linearFogEnd;
	}
	
	/// <summary>
	/// Unity also calls this when the scene unloads, so the earlier settings come back then too.
	/// </summary>
	private void OnDestroy()
	{
		//revert setting back when destroyed the fog modifier object
		RenderSettings.fog = fog_start;
		RenderSettings.fogMode = fogMode_start;
   		RenderSettings.fogColor = fogColor_start;
   		RenderSettings.fogDensity = fogDensity_start;
   		RenderSettings.ambientLight = ambientLight_start;
   		RenderSettings.haloStrength = haloStrength_start;
   		RenderSettings.flareStrength = flareStrength_start;
   		RenderSettings.fogStartDistance = linearFogStart_start;
   		RenderSettings.fogEndDistance = linearFogEnd_start;
	}
}
