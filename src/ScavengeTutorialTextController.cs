/*
 * Keeps a tutorial label beside a POI. Each frame it takes the centre of the POI's collider in the
 * main camera's viewport, adds viewportOffsetVector, and maps that point back to world space
 * through the HUD camera. At Start it rotates once so its up axis points along the offset. It also
 * pulses its scale on a sine wave.
 */
using UnityEngine;

public class ScavengeTutorialTextController : MonoBehaviour 
{
	public GameObject	poiToAttachTo	= null;
	public Vector3		viewportOffsetVector = Vector3.zero;
	
	public float		pulseFrequency		= 1.0f;
	public float		scaleValue			= 1.5f;
	public float		rotateFrequency		= 2.0f;
	
	float				mTimer				= 0.0f;
	
	private Camera		BriteviaCam;
	
	
	void Awake()
	{
		BriteviaCam = HUDVisible.instance.cameraObject.GetComponent<Camera>();
	}
	
	void Start()
	{		
		AlignToPointAtPoi();
	}
	
	public void Update()
	{		
		mTimer += Time.deltaTime;
		
		UpdatePosition();
		
		UpdatePulse();
	}
	
	private void AlignToPointAtPoi()
	{		
		Quaternion alignTowardsPoinRotation = Quaternion.FromToRotation( Vector3.up, viewportOffsetVector );
		
		transform.rotation = alignTowardsPoinRotation;

	}
	
	private void UpdatePosition()
	{
		// poiToAttachTo must be set and have a collider.
		Vector3 poi_viewport_pos = Camera.main.WorldToViewportPoint( poiToAttachTo.collider.bounds.center );
		poi_viewport_pos += viewportOffsetVector;
		Vector3 world_pos = BriteviaCam.ViewportToWorldPoint(poi_viewport_pos);		
		transform.position = world_pos;
	}
	
	private void UpdatePulse()
	{		
		// Example: with scaleValue 1.5 and pulseFrequency 1.0, scale swings between 0.5 and 1.5
		// once per second and reaches 1.5 at 0.25 s.
		float scale = 1.0f + Mathf.Sin( ( mTimer / pulseFrequency) * Mathf.PI * 2.0f ) * ( scaleValue - 1.0f );
		
		transform.localScale = Vector3.one * scale;
		
	}
	
}
