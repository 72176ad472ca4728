using UnityEngine;

public class ScavengingCameraTutorial : MonoBehaviour 
{	
	bool cameraPanned = false;
	bool poisDisabled = false;
	float lifetime = 4.0f;

	ScavengingCameraPanner cameraPannerScript = null;
	POIManager poiManager = null;
	bool mPlacedByCam = false;
	
	void Start()
	{	
		AttachToCam();
		// The tutorial starts hidden and is shown only once the camera panner is found.
		HideTutorial();
	}
	
	void Update ()
	{
		//attempt to attach to cam repeatedly until succesful
		if ( !mPlacedByCam )
		{
			AttachToCam();
		}
		
		//attempt to initialize references until succesful
		if ( cameraPannerScript == null && CameraController.Get() != null )
		{
			GrabCamPannerScript();	
		}
		
		if ( poiManager == null )
		{
			GrabPOIManager();	
		}
		
		//if necessary things are attached, do the things
		if ( cameraPannerScript != null )
		{	
			// Latched, so a single pan anywhere in the tutorial counts.
			cameraPanned = cameraPanned || cameraPannerScript.Moved();	
		}
		else
		{
			// Until the panner exists, lifetime does not count down. The 4 seconds therefore start
			// only once the tutorial is visible.
			return;	
		}
		
		//once enough time has elapsed, and the player has moved the camera, and we found the POI Manager, switch over to tutorial state 2
		lifetime -= Time.deltaTime;
		if ( lifetime <= 0.0f && cameraPanned && poiManager != null  )
		{
			OnTutorialFinished();	
		}
	}	
	
	void OnTutorialFinished()
	{	
		GameObject go = new GameObject("ScavPOITutorialLoader");
		SceneObjectsSpawner spawnerScript = go.AddComponent<SceneObjectsSpawner>();
		spawnerScript.objectToLoad = ESceneObjects.ScavengePointTutorial;
		// Spawns the loader for the next tutorial step, then destroys itself so this runs only
		// once.
		Destroy( gameObject );		
	}
	
	void AttachToCam()
	{
		GameObject camGOB = GameObject.FindGameObjectWithTag("OrthoCamera");
		if (camGOB != null)
		{	
			gameObject.transform.parent = camGOB.transform;
			// Sits 100 units in front of the ortho camera. mPlacedByCam stops further reparenting.
			gameObject.transform.localPosition = Vector3.forward * 100.0f;
			mPlacedByCam = true;
		}
	}
	
	void GrabCamPannerScript()
	{
		GameObject camGOB = CameraController.Get().gameObject;
		
		if ( camGOB != null )
		{
			cameraPannerScript = camGOB.GetComponent<ScavengingCameraPanner>();
			if ( cameraPannerScript != null )
			{
				ShowTutorial();			
			}
		}
	}
	
	void GrabPOIManager()
	{
		GameObject POIManagerGOB = GameObject.Find("POIManager");
		if ( POIManagerGOB != null )
		{	
			poiManager = POIManagerGOB.GetComponent<POIManager>();
			if ( poiManager != null )
			{
				// POI clicks are turned off as soon as the manager is found.
				poiManager.poiClickDisabled = true;
			}
		}
	}
	
	void HideTutorial()
	{
		gameObject.SetActiveRecursively(false);
		gameObject.active = true;		//because I want update to continue to be ticked to complete the tutorial
	}
	
	void ShowTutorial()
	{
		gameObject.SetActiveRecursively(true);
	}
}
