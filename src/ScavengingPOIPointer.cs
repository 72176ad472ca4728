using UnityEngine; 


/// <summary>
/// Scavenging POI Pointer
/// This script causes the left and right POI Pointers in the Scavenging Fight 
/// to show up when those pointers indicate a POI that is offscreen.
/// </summary>
public class ScavengingPOIPointer : MonoBehaviour 
{
	public GameObject leftPointer;
	public GameObject rightPointer;
	private int mUsedPOIsAtStart = 0;
	private bool mAttachedToCam = false;
	private bool mScavangeCamStarted = false;
	private bool mPauseMenuActive = false;
	
	private enum EScavengePointDirection
	{
		PointLeft,
		PointRight,
		OnScreen,
		PointBoth,
		POINT_DIRECTION_COUNT,
	}
	
	void Start() 
	{
		// Get() finds this object by this exact name, so both must change together.
		gameObject.name = "ScavangePOIPointer";
		HidePointing();
		mUsedPOIsAtStart = CurrentGauntlet.instance.usedPOIs.Count;
		AttachToCamera();
		
	}
	
	
	void Update() 
	{
		// While paused, the arrows stay hidden and neither found POIs nor targets are checked.
		if (mPauseMenuActive)
		{
			return;
		}
		
		if (!mAttachedToCam)
		{
			AttachToCamera();
		}
		
		// A change in the used POI count means a POI was found. Destroy takes effect at the end of
		// the frame, so the rest of this Update still runs.
		if (mUsedPOIsAtStart != CurrentGauntlet.instance.usedPOIs.Count)
		{
			//We found a poi, kill myself
			Destroy(gameObject);
		}
		
		//Find the Scavaging camera that attaches to the ortho camera
		if (!mScavangeCamStarted)
		{
			FindScavangeBehavior();
		}
		else
		{
			//Cool, we found the scavange cam, so we have attached...
			if (POIManager.Exists())
			{
				EScavengePointDirection direction = EScavengePointDirection.OnScreen;
	            // Only active targets with enabled colliders count. The first off-screen target
	            // sets the direction. A target on the other side switches to PointBoth, and
	            // scanning stops since nothing can change that.
	            foreach(GameObject target in POIManager.instance.PointsOfInterest)
	            {
					if (target != null)
					{
						if (target.active == true && target.collider.enabled)
						{
			                EScavengePointDirection currentDir = GetDirectionToTarget(target);
							
							if (currentDir != EScavengePointDirection.OnScreen)
							{
								if (direction == currentDir)
								{
									//Target is in the same direction, so we are already pointing correctly
								}
								else
								{
									if (direction == EScavengePointDirection.OnScreen)
									{
										//this is the first poi to go off screen
										direction = currentDir;
									}						
									else
									{
										//This must be the 2nd, so we need to point at both
										direction = EScavengePointDirection.PointBoth;
										break;
									}																
								}								
							}
						}
					}
	            }
				
				switch(direction)
				{
				case EScavengePointDirection.PointLeft:
					PointLeft();
					break;
				case EScavengePointDirection.PointRight:
					PointRight();
					break;
				case EScavengePointDirection.PointBoth:
					PointBoth();
					break;
				case EScavengePointDirection.OnScreen:
					HidePointing();				
					break;
				}
			}
		}
	}
	
	EScavengePointDirection GetDirectionToTarget(GameObject target)
	{
        if(target != null)
		{
            Vector3 position = Camera.main.WorldToViewportPoint(target.transform.position);
			
			// Viewport x runs from 0 to 1 across the screen, so x = 1.2 lies past the right edge.
			// Only x is tested, so targets above or below the view count as on screen.
			if (position.x > 1.0f)
			{
				return EScavengePointDirection.PointRight;
			}
			else if (position.x < 0.0f)
			{
				return EScavengePointDirection.PointLeft;
			}
			return EScavengePointDirection.OnScreen;
        }
		
		//Set it to something invalid and above the onscreen directional ints
		return EScavengePointDirection.POINT_DIRECTION_COUNT;
    }
	
	void PointLeft()
	{
		leftPointer.active = true;
		rightPointer.active = false;
	}
	
	void PointRight()
	{
		leftPointer.active = false;
		rightPointer.active = true;
	}
	
	void HidePointing()
	{
		leftPointer.active = false;
		rightPointer.active = false;
	}
	
	void PointBoth()
	{
		leftPointer.active = true;
		rightPointer.active = true;
	}	
	
	void AttachToCamera()
	{
		//Attach myself to the main camera
		GameObject camera = GameObject.FindGameObjectWithTag("OrthoCamera");
		if (camera != null)
		{
			gameObject.transform.parent = camera.transform;
			//Arbitrary distance from the camera, by the camera... this should sit right on top of the ortho camera farclip plane
			gameObject.transform.localPosition = Vector3.forward * 100;
			mAttachedToCam = true;
		}					
	}
	
	void FindScavangeBehavior()
	{
		if (CameraController.Get() == null)
		{
			return;
		}
		
		GameObject camera = CameraController.Get().gameObject;
		
		//Find the first child that has a scavange script attached
		if (camera != null)
		{
			ScavengingCameraPanner scavangeScript = camera.GetComponent<ScavengingCameraPanner>();
			if (scavangeScript != null)
			{
				//found it!
				mScavangeCamStarted = true;
			}
		}
	}
	
	public void SetPauseMenuActive(bool active)
	{
		//If we are opening the menu, then hide our arrows
		if (active)
		{
			HidePointing();
		}
		//Set our value
		mPauseMenuActive = active;
	}
	
	static public ScavengingPOIPointer Get()
	{
		GameObject container = GameObject.Find("ScavangePOIPointer");
		if (container != null)
		{
			return container.GetComponent<ScavengingPOIPointer>();
		}
		return null;
	}
	
}
