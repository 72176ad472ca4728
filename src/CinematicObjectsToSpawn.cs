/*
 * Serializable pairing of an object with the animation index to spawn it at.
 */
using UnityEngine;

[System.Serializable]
public class CinematicObjectsToSpawn
{
	public GameObject obj;
	public int animIndexToSpawnAt = -1;
}
