/*
 * Holds named sound events, each a list of clip names with a volume; GetSoundEvent returns the
 * first event whose name matches exactly, or null.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundTheme : MonoBehaviour
{
	[System.Serializable]
	public class SoundEvent
	{
		public string name;
		public List<string> clips = new List<string>();
		public float volume = 1.0f;
	}

	public List<SoundEvent> soundEvents = new List<SoundEvent>();

	public SoundEvent GetSoundEvent(string eventName)
	{
		foreach (SoundEvent soundEvent in soundEvents)
		{
			if (soundEvent.name == eventName)
			{
				return soundEvent;
			}
		}
		return null;
	}
}
