/*
 * Looks up a named event in its base theme and logs one clip picked at random. With no theme,
 * event or clips it only warns and keeps lastSoundEvent.
 */
using UnityEngine;

public class SoundThemePlayer : MonoBehaviour
{
	public SoundTheme baseTheme;

	public string lastSoundEvent = string.Empty;

	public void PlaySoundEvent(string eventName)
	{
		SoundTheme.SoundEvent soundEvent = baseTheme != null ? baseTheme.GetSoundEvent(eventName) : null;
		if (soundEvent == null || soundEvent.clips.Count == 0)
		{
			Debug.LogWarning("SoundThemePlayer: no sound " + eventName);
			return;
		}
		lastSoundEvent = eventName;
		Debug.Log("Sound: " + eventName + " (" + soundEvent.clips[Random.Range(0, soundEvent.clips.Count)] + ")");
	}
}
