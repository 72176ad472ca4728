/*
 * Application-wide helpers: a scene singleton that stops looking itself up after quit, platform
 * and path queries, a per-device ID kept in PlayerPrefs, a store-opened analytics event and ad
 * hiding.
 */
using System;
using UnityEngine;

public class ApplicationUtilities : MonoBehaviour
{
	private const string kUserIDKey = "UserID";

	// The volumes to bring back when the Tapjoy offer wall closes.
	public float m_MusicVolumeBeforeTJ = 1.0f;
	public float m_SfxVolumeBeforeTJ = 1.0f;

	private static ApplicationUtilities instance = null;
	public static ApplicationUtilities Instance
	{
		get
		{
			// Once the application has quit, no scene search is made; the cached instance, or
			// null, is returned as is.
			if(instance == null && !HasShutdown)
			{
				instance = FindObjectOfType(typeof(ApplicationUtilities)) as ApplicationUtilities;
			}
			return instance;
		}
	}

	public static bool HasShutdown
	{
		get;
		private set;
	}

	// True on a phone, false in the editor.
	public static bool OnPlatform()
	{
		return !Application.isEditor;
	}

	public static string PersistentDataPath
	{
		get { return Application.persistentDataPath; }
	}

	// This device's ID, made once and kept.
	public static string UserID
	{
		get
		{
			// The first read creates a GUID and saves it at once, so every later read, in this
			// session or the next, returns the same string.
			if(!PlayerPrefs.HasKey(kUserIDKey))
			{
				PlayerPrefs.SetString(kUserIDKey, Guid.NewGuid().ToString());
				PlayerPrefs.Save();
			}
			return PlayerPrefs.GetString(kUserIDKey);
		}
	}

	public void StoreOpened()
	{
		// The event carries the compressed event data plus the player's hard and soft currency.
		Analytics.instance.LogCustomEvent("StoreOpened", AnalyticsEventData.instance.GetCompressedStringFromEventData(), PlayerInventory.instance.currencyHard, PlayerInventory.instance.currencySoft);
	}

	public void HideAds()
	{
		GWallet.HideAd();
	}

	/// <summary>
	/// Setting HasShutdown keeps Instance from searching the scene again during teardown.
	/// </summary>
	private void OnApplicationQuit()
	{
		HasShutdown = true;
	}
}
