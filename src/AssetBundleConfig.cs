/*
 * File names of the data bundle JSON files, and the AssetBundles folder under Unity's persistent
 * data path, built fresh on each read.
 */
using UnityEngine;

public static class AssetBundleConfig
{
	public const string DataBundleName = "DataBundle.json";
	public const string DataBundleStringList = "DataBundleStrings.json";
	public const string BundleAssetInfoName = "BundleAssetInfo.json";
	public const string BundleAssetList = "BundleAssetList.json";

	public static string BundleDataPath
	{
		get { return Application.persistentDataPath + "/AssetBundles"; }
	}
}
