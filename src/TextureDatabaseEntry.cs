/*
 * Data record holding a single texture.
 */
using UnityEngine;

[DataBundleClass]
public class TextureDatabaseEntry
{
	public Texture texture;
}
