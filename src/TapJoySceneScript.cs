using UnityEngine;

/// <summary>
/// Runs the "TapJoy" scene that the store button loads on device, then returns to "Store" once the
/// offer wall closes.
/// </summary>
public class TapJoySceneScript:MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        // Volumes are saved before muting so Update can restore them when leaving.
        AAds.Tapjoy.Launch(true);

        ApplicationUtilities.Instance.m_MusicVolumeBeforeTJ = SoundThemeManager.Instance.MusicVolume;
        ApplicationUtilities.Instance.m_SfxVolumeBeforeTJ = SoundThemeManager.Instance.GlobalVolume;
        SoundThemeManager.Instance.MusicVolume = 0f;  // muting game Music while loading assets since the loading process may take some time
        SoundThemeManager.Instance.GlobalVolume = 0f; // muting game Sfx while loading assets since the loading process may take some time
    }

    // Update is called once per frame
    void Update()
    {
        // if we are no longer viewing the Tapjoy offer wall/result, we return to the main store menu
        if (!TapjoyInterface.InterfaceIsOpen()) // proper method to tell if the offer wall/result is still active

        {
            // Runs on any frame where the interface reports closed, including the very first
            // Update.
            SoundThemeManager.Instance.MusicVolume = ApplicationUtilities.Instance.m_MusicVolumeBeforeTJ;
            SoundThemeManager.Instance.GlobalVolume = ApplicationUtilities.Instance.m_SfxVolumeBeforeTJ;

            LoadingScreen.instance.Open();
            Application.LoadLevel("Store");
        }
    }
}
