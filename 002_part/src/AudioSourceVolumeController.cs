using UnityEngine;

// The volume its object's sound plays at (the rage loop is silenced when rage ends).
public class AudioSourceVolumeController : MonoBehaviour
{
	public float Volume = 1.0f;
}
