/*
 * Component carrying a per-object volume value of 1 by default, with no behaviour.
 */
using UnityEngine;

public class AudioSourceVolumeController : MonoBehaviour
{
	public float Volume = 1.0f;
}
