using UnityEngine;

// The level's points of interest, the spots that can be scavenged after a won fight. A point already taken in this
// gauntlet stays spent; clicks on the points can be held off (the scavenging tutorial does until it has been read).
public class POIManager : MonoBehaviour
{
	public static POIManager instance = null;

	public GameObject[] PointsOfInterest;
	public bool poiClickDisabled = false;

	public static bool Exists()
	{
		return instance != null;
	}

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	void Start()
	{
		foreach (GameObject point in PointsOfInterest)
		{
			if (CurrentGauntlet.instance.usedPOIs.Contains(point.name))
			{
				point.GetComponent<POIButton>().SetSelectable(false);
			}
		}
	}
}
