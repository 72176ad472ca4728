using UnityEngine;

// Base class for all menus, does not inherit from this
public class MenuBase : MonoBehaviour 
{
	// If true will always stay with the camera
	public bool lockToCamera = false;
	private Camera orthoCamera;
	private float screenWidth = 1024;
	private float screenHeight = 768;
	
	// This function is called at the start of the scene
	void Start () 
	{
		orthoCamera = GameObject.Find("OrthoCamera").GetComponent<Camera>();
	}

	// This functions is called after all update functions in the scene are called
	void LateUpdate()
	{
		// Runs in LateUpdate so the menu follows the camera after other scripts have moved it this
		// frame.
		if(lockToCamera)
		{
			transform.position = orthoCamera.transform.position;
		}
	}
	
	void OnDrawGizmos()
	{
		Gizmos.color = Color.magenta;
		orthoCamera = GameObject.Find("OrthoCamera").GetComponent<Camera>();
		// Draws a 1024x768 outline around the menu in the editor.
		Gizmos.DrawWireCube(transform.position, new Vector3(screenWidth, screenHeight, 0.0f));
	}
}
