/*
 * Spawns a copy of prefab whenever a collider enters this trigger, and destroys the object named
 * BloodSplat.L.04 whenever one leaves.
 */
using System;
using UnityEngine;

[Serializable]
public partial class blood_squirt : MonoBehaviour
{
    public blood_squirt() { }

    public virtual void OnTriggerEnter(Collider other)
    {
        // The copy keeps prefab's own position and rotation rather than the entering collider's.
        UnityEngine.Object.Instantiate(prefab);
        Debug.Log("skeet");
    }

    public virtual void OnTriggerExit(Collider other)
    {
        // Find searches active objects by name, so only the first match is destroyed.
        UnityEngine.Object.Destroy(GameObject.Find("BloodSplat.L.04"));
    }

    public virtual void Main() { }
}
