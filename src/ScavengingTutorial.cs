/*
 * Keeps itself under the camera tagged OrthoCamera. Once 1.5 s have passed and the POIManager
 * exists, it re-enables POI clicks. When the gauntlet's used-POI count rises, it marks the
 * scavenging tutorial complete and destroys itself.
 */
using UnityEngine;

public class ScavengingTutorial : MonoBehaviour 
{	
	bool enabledClicks = false;
	int startingUsedPOIs  = 0;
	bool mAttachedToCamera = false;
	float lifetime	= 1.5f;
	
	void Start () 
	{
		// The baseline is taken at Start, so only POIs used afterwards finish the tutorial.
		startingUsedPOIs = CurrentGauntlet.instance.usedPOIs.Count;
		AttachToCamera();
	}
	
	void Update () 
	{
		if ( !mAttachedToCamera )
		{
			AttachToCamera();	
		}
		
		lifetime -= Time.deltaTime;
		if ( lifetime <= 0.0f && enabledClicks == false && POIManager.Exists() )
		{
			POIManager.instance.poiClickDisabled = false;
			enabledClicks = true;
		}
		
		//if a POI was used
		if ( CurrentGauntlet.instance.usedPOIs.Count > startingUsedPOIs )
		{
			ApplicationSettings.instance.ScavengingTutorialComplete = true;
			Destroy( gameObject );	
		}
	}
	
	void AttachToCamera()
	{
		GameObject camGOB = GameObject.FindGameObjectWithTag("OrthoCamera");
		if ( camGOB != null )
		{	
			gameObject.transform.parent = camGOB.transform;
			gameObject.transform.localPosition = Vector3.forward * 100.0f + Vector3.down * 220.0f;
			mAttachedToCamera = true;
		}
	}
}
