/*
 * Makes a point of interest clickable by touch: each frame it looks for touches that ended on this
 * object's collider and passes the click to the grab manager. Once an item is grabbed, its
 * particles and collider are switched off.
 */
using UnityEngine;

public class POIButton : MonoBehaviour 
{
	public GameObject POIManagerGO;

	void Start () 
	{
	}
	
	void Update () 
	{
		// Touch Controls
		for (int i = 0; i < Input.touchCount; i ++)
		{
			// The touch was lifted off the screen
			if(Input.touches[i].phase == TouchPhase.Ended)
			{
				// Only the first ended touch that hits is handled; the return stops the scan for
				// this frame.
				if(didClickHitThis(Input.touches[i].position))
				{
					Activate();
					return;
				}
			}
		}
	}
	
	void Activate()
	{
		if (!POIManager.instance.poiClickDisabled)
        {
            bool itemGrabbed = ScavengeGrabManager.Get().OnPOIClicked(gameObject);
			if(itemGrabbed)
			{
				SetSelectable(false);
			}
		}
	}
	
	// return true if any ray clicked an object that is this object
	bool didClickHitThis(Vector3 clickPosition)
	{
		// The ray is tested against this collider alone, out to 100 units from the main camera's
		// near plane.
		clickPosition.z = Camera.mainCamera.nearClipPlane;
		
		Ray ray = Camera.mainCamera.ScreenPointToRay(clickPosition);
		RaycastHit hit;
		hit = new RaycastHit();
		return collider.Raycast(ray, out hit, 100);
	}
	
	public void SetSelectable(bool selectable)
	{
		ParticleSystem[] renderers = GetComponentsInChildren<ParticleSystem>();
		foreach (ParticleSystem renderer in renderers)
		{
            // The loot_get particles are always hidden, whatever the flag.
            if (renderer.gameObject.name == "loot_get")
            {
                renderer.renderer.enabled = false;
            }
			else
			{
				renderer.renderer.enabled = selectable;
			}
		}
		
		//Turn off/on the collider
		collider.enabled = selectable;
	}
	
	public void SetMeshVisible(bool visible)
	{
		MeshRenderer[] renderers = GetComponentsInChildren<MeshRenderer>();
		foreach (MeshRenderer renderer in renderers)
		{
			renderer.gameObject.active = visible;
		}
	}
}
