/*
 * Adds a prefab object field to the partial blood_squirt class.
 */
using UnityEngine;

public partial class blood_squirt
{
	public GameObject prefab;
}
