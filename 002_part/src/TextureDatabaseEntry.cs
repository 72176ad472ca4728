using UnityEngine;

// One texture of the texture database, keyed by its texture enumeration name.
[DataBundleClass]
public class TextureDatabaseEntry
{
	public Texture texture;
}
