using UnityEngine;

public class AutoOrthohack : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		Camera c = GetComponent<Camera>();
		
		if (c)
		{
			// Base orthographic size relative to this aspectRatio
			float aspectRatio	= 1.3333334f;
			
			float realAspectRatio = (float)Screen.width / (float)Screen.height;
			
			Debug.Log("Real Aspect Ratio: " + realAspectRatio + ".");
			// Keeps the 4:3 width. A 16:9 screen gives a scale of 0.75, so a size of 10 becomes
			// 7.5.
			float orthoScale = aspectRatio / realAspectRatio;
			Debug.Log("orthoScale: " + orthoScale + ".");

			c.orthographicSize =  orthoScale * c.orthographicSize;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
