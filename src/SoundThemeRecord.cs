/*
 * Record keyed by name whose object carries a SoundTheme component.
 */
using UnityEngine;

[DataBundleClass]
public class SoundThemeRecord
{
	[DataBundleKey] public string name;
	public GameObject soundTheme;
}
