/*
 * Data bundle record for a component, keyed by UID. It adds a type, a name lookup, a level scalar,
 * a model and vial art settings to ItemStats.
 */
using UnityEngine;

[DataBundleClass]
public class ComponentData : ItemStats
{
	[DataBundleKey] public int UID;
	public EComponentTypes componentType = EComponentTypes.None;
	[DataBundleSchemaFilter(typeof(TaggedString))] public DataBundleRecordKey itemNameLookup;
	public float levelScalar;
	public GameObject modelArt;
	// A consumable's vial: liquid colour (0-255), fill, glow and bubbles.
	public int artTint_R = 255;
	public int artTint_G = 255;
	public int artTint_B = 255;
	public int artTint_A = 255;
	public float artFill = 1.0f;
	public float artGlow;
	public float artGlowIntensity;
	public float artHighV;
	public float artLowV;
	public float artHighBubbles;
	public float artLowBubbles;
}
