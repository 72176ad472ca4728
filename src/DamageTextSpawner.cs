/*
 * Spawns an unlocalised text label under this object that drifts upward and destroys itself after
 * a fixed lifetime.
 */
using UnityEngine;

public class DamageTextSpawner : MonoBehaviour
{
	public float riseSpeed = 40.0f;
	public float lifetime = 1.5f;

	// The text, drawn at the scale, rises and is gone after the lifetime.
	public GameObject SpawnCustomText(string text, float scale)
	{
		GameObject textObject = new GameObject("SpawnedText");
		textObject.transform.parent = transform;
		textObject.transform.localPosition = Vector3.zero;
		BriteviaText briteviaText = textObject.AddComponent<BriteviaText>();
		briteviaText.Localize = false;
		briteviaText.Text = text;
		briteviaText.GlyphScale = scale;
		// The distance travelled is riseSpeed times lifetime, for example 40 × 1.5 = 60 units up,
		// reached just as the object is destroyed.
		iTween.MoveTo(textObject, textObject.transform.position + Vector3.up * riseSpeed * lifetime, lifetime);
		Destroy(textObject, lifetime);
		return textObject;
	}
}
