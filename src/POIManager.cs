/*
 * Keeps a scene-wide handle to the points of interest and, on start, makes those already used in
 * the current gauntlet unselectable.
 */
using UnityEngine;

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
		// This only clears the handle if it is still this manager, so a newer manager registered
		// in Awake stays in place.
		if (instance == this)
		{
			instance = null;
		}
	}

	void Start()
	{
		foreach (GameObject point in PointsOfInterest)
		{
			// Points are matched by GameObject name, and each one must carry a POIButton.
			if (CurrentGauntlet.instance.usedPOIs.Contains(point.name))
			{
				point.GetComponent<POIButton>().SetSelectable(false);
			}
		}
	}
}
