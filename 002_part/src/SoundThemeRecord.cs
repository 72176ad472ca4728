using UnityEngine;

// A sound theme of the SoundThemes table: the prefab holding its SoundTheme.
[DataBundleClass]
public class SoundThemeRecord
{
	[DataBundleKey] public string name;
	public GameObject soundTheme;
}
