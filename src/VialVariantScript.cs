/*
 * Applies a vial's tint, fill, glow and bubble settings once, on start, to every renderer that
 * PaperDollUtility finds under it.
 */
using UnityEngine;

public class VialVariantScript : MonoBehaviour
{
	public Color tint = Color.white;
	public float fill = 1.0f;
	public float glow;
	public float glowIntensity;
	public float highV;
	public float lowV;
	public float highBubbles;
	public float lowBubbles;

	void Start()
	{
		foreach(Renderer vial in PaperDollUtility.GetAllComponents<Renderer>(transform))
		{
			// Reading material gives each renderer its own material copy, so other objects sharing
			// the material keep their look.
			vial.material.SetColor("_TintColor", tint);
			vial.material.SetFloat("_Fill", fill);
			vial.material.SetFloat("_Glow", glow);
			vial.material.SetFloat("_GlowIntensity", glowIntensity);
			vial.material.SetFloat("_HighV", highV);
			vial.material.SetFloat("_LowV", lowV);
			vial.material.SetFloat("_HighBubbles", highBubbles);
			vial.material.SetFloat("_LowBubbles", lowBubbles);
		}
	}
}
