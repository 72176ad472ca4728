/*
 * On its first Update only, fills the popup body with the earned gem count read from the
 * persistent cache. A count of 1 uses the singular string; any other count is formatted into the
 * plural one. A missing entry falls back to the singular string, and the cached value must be a
 * boxed uint for the cast to work.
 */
using UnityEngine;

public class Popup_TapJoy_Confirmation_Script : MonoBehaviour
{
	public BriteviaText bodyText = null;
	private bool setText = false;

	// Update is called once per frame
	void Update ()
	{
		if (setText == false)
		{
			setText = true;
			if (SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.GetData("TAPJOY_GEMS_EARNED") != null)
			{
				uint tapGemsEarned = (uint)SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.GetData("TAPJOY_GEMS_EARNED");
				
				if (bodyText != null)
				{
					if (tapGemsEarned == 1)
					{
						bodyText.Text = StringUtils.GetStringFromStringTag("StorePopupManager_1_Free_Death_Diamond");
					}
					else
					{
						bodyText.Text = string.Format(StringUtils.GetStringFromStringTag("StorePopupManager_Free_Death_Diamonds"), tapGemsEarned);
					}
				}
			}
			else
			{
				if (bodyText != null)
				{
					bodyText.Text = StringUtils.GetStringFromStringTag("StorePopupManager_1_Free_Death_Diamond");
					bodyText.enabled = true;
				}
			}
		}
	}
}
