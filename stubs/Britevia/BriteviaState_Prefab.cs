// Stands in for the Britevia UI framework's prefab state: a popup state and the object it shows.
using UnityEngine;

public class BriteviaState_Prefab
{
	public readonly GameObject statePrefab;

	public BriteviaState_Prefab(GameObject statePrefab)
	{
		this.statePrefab = statePrefab;
	}

	public bool HasStatePrefab()
	{
		return statePrefab != null;
	}
}
