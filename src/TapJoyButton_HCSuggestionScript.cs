/*
 * Opens the Tapjoy offer wall from the hard-currency suggestion popup and restores the game once
 * the wall is done. The button handler sets wasTapJoyPressed, launches Tapjoy, saves the music and
 * effects volumes in ApplicationUtilities and then mutes both. Update watches the flag each frame.
 * On platform, it waits until TapjoyInterface reports the interface closed, restores the volumes,
 * sends POPUP_TAPJOY_WAITING with the cached STOREITEMDATA_IAP data and pops the queue half a
 * second later. Off platform, it restores and pops on the next frame.
 */
using UnityEngine;
using System.Collections;

public class TapJoyButton_HCSuggestionScript : MonoBehaviour
{
    public StoreItemData itemData;
    /// <summary>
    /// Set by the button and cleared as soon as Update handles it, so the restore runs once per
    /// press.
    /// </summary>
    bool wasTapJoyPressed = false;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (ApplicationUtilities.OnPlatform())
        {
            if (wasTapJoyPressed && !TapjoyInterface.InterfaceIsOpen())
            {
                wasTapJoyPressed = false;
                SoundThemeManager.Instance.MusicVolume = ApplicationUtilities.Instance.m_MusicVolumeBeforeTJ;
                SoundThemeManager.Instance.GlobalVolume = ApplicationUtilities.Instance.m_SfxVolumeBeforeTJ;

                itemData = (SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.GetData("STOREITEMDATA_IAP") as StoreItemData);
                BriteviaActionSender.SendBriteviaAction("POPUP_TAPJOY_WAITING", gameObject, itemData);
                StartCoroutine(WaitAndPop());
            }
        }
        else
        {
            if (wasTapJoyPressed)
            {
                wasTapJoyPressed = false;
                SoundThemeManager.Instance.MusicVolume = ApplicationUtilities.Instance.m_MusicVolumeBeforeTJ;
                SoundThemeManager.Instance.GlobalVolume = ApplicationUtilities.Instance.m_SfxVolumeBeforeTJ;

                BriteviaActionSender.SendBriteviaAction("QUEUEMACHINE_POP", gameObject);
            }
        }
    }

    IEnumerator WaitAndPop()
    {
        yield return new WaitForSeconds(0.5f);
        BriteviaActionSender.SendBriteviaAction("QUEUEMACHINE_POP", gameObject);
    }

    public void HC_Suggestion_TapJoyButtonPressed()
    {
        wasTapJoyPressed = true;
        AAds.Tapjoy.Launch(true);

        ApplicationUtilities.Instance.m_MusicVolumeBeforeTJ = SoundThemeManager.Instance.MusicVolume;
        ApplicationUtilities.Instance.m_SfxVolumeBeforeTJ = SoundThemeManager.Instance.GlobalVolume;
        SoundThemeManager.Instance.MusicVolume = 0f;  // muting game Music while loading assets since the loading process may take some time
        SoundThemeManager.Instance.GlobalVolume = 0f; // muting game Sfx while loading assets since the loading process may take some time
    }
}
