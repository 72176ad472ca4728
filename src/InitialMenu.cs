using UnityEngine;

public class InitialMenu : MonoBehaviour 
{
	public GameObject menu;
	
	/// <summary>
	/// Cameras sit 100 units back on z from the menu marker, e.g. marker (10,5,0) puts both cameras
	/// at (10,5,-100).
	/// </summary>
	private Vector3 cameraOffset = new Vector3(0,0,-100);
	
	// Use this for initialization
	void Start () 
	{
		//Find desired camera position
		Transform desiredCameraPosition = menu.transform.FindChild("_CameraPosition").transform;
		
		//Find and cache cameras
		Camera menuCamera = GameObject.Find("OrthoCamera").GetComponent<Camera>();
		Camera background = GameObject.Find("BackgroundOrthoCamera").GetComponent<Camera>();
		
		//Move cameras to actual positions
		menuCamera.transform.position = desiredCameraPosition.position + cameraOffset;
		background.transform.position = desiredCameraPosition.position + cameraOffset;
	}
}
