/*
 * Drives the options and pause menu buttons: tutorials, about, cloud save, achievements and the
 * notification switch. Start sets the initial state of the debug button, the cloud icons and the
 * notification icons. ToggleNotifications then keeps the on/off icon pair matching the
 * notification setting. On the device platform that setting lives in the notification manager;
 * elsewhere it is only the local notificationEnabled flag, which starts false for every new
 * instance.
 */
using UnityEngine;

public class OptionsPauseMenu : MonoBehaviour {
	
	public GameObject optionsPopup = null;
	public GameObject pausePopup = null;
	public GameObject socialPopup = null;
	public GameObject aboutPopup = null;
	public GameObject haxButton;
	public GameObject cloudSavePopup = null;
	public GameObject iCloudEnabledIcon = null;
	public GameObject iCloudDisabledIcon = null;
	
	public GameObject notifications_on;
	public GameObject notifications_off;
	
	private bool notificationEnabled;
	
	// Use this for initialization
	void Start ()
	{
		if (haxButton != null)
		{
			if (Debug.isDebugBuild)
			{
				haxButton.SetActiveRecursively(true);
			}
			else
			{
				haxButton.SetActiveRecursively(false);
			}
		}
		
		// Both cloud icons start hidden, and nothing in this class shows them again.
		if (iCloudEnabledIcon != null)
		{
			iCloudEnabledIcon.SetActiveRecursively(false);
		}
		if (iCloudDisabledIcon != null)
		{
			iCloudDisabledIcon.SetActiveRecursively(false);
		}
		
		if ((ApplicationUtilities.OnPlatform() == true && ANotificationManager.IsEnabled() == true) || (ApplicationUtilities.OnPlatform() == false && notificationEnabled == true))
		{
			if (notifications_on != null)
			{
				notifications_on.SetActiveRecursively(true);
			}
			if (notifications_off != null)
			{
				notifications_off.SetActiveRecursively(false);
			}
		}
		else
		{
			if (notifications_on != null)
			{
				notifications_on.SetActiveRecursively(false);
			}
			if (notifications_off != null)
			{
				notifications_off.SetActiveRecursively(true);
			}
		}
	}
	
	public void PlayTutorial1FromOptions()
	{
		InitialGameSetup.BuildAndStartTutorial();
	}
	
	public void PlayTutorial2FromOptions()
	{
		InitialGameSetup.BuildAndStartAdvancedTutorial();
    }
	
	/// <summary>
	/// Instantiates a copy of the about popup and rewrites two of its texts, found by object name.
	/// The first becomes "v" plus the app version; the second keeps its tagged string and gets the
	/// build tag appended after two &lt;N&gt; markers.
	/// </summary>
	public void ShowAboutPopup()
	{
		GameObject popup = (GameObject)Instantiate(aboutPopup);
		BriteviaText[] glt = popup.GetComponentsInChildren<BriteviaText>();
		foreach(BriteviaText gui in glt)
		{
			Debug.Log("Name: " + gui.name + " current Text: " + gui.Text + " Ref: " + gui.TaggedStringReference);
			if(gui.name.Equals("Glu Legal 1"))
			{
				gui.Text = "v" + AJavaTools.GameInfo.GetVersionName();
			}
			else if(gui.name.Equals("Glu Legal 3"))
			{
				gui.Text = StringUtils.GetStringFromStringRef(gui.TaggedStringReference) + "<N><N>" + AJavaTools.Properties.GetBuildTag();
			}
			Debug.Log("After Name: " + gui.name + " current Text: " + gui.Text + " Ref: " + gui.TaggedStringReference);			
		}		
	}
	
	/// <summary>
	/// When cloud storage is available, plays the select sound, opens the cloud save popup and
	/// sends POPUP_NONE. Otherwise it plays the cancel sound and asks for the disabled popup
	/// instead.
	/// </summary>
	public void ShowCloudSavePopup()
	{
		if (FileManager.CheckCloudStorageAvailability() == true)
		{
			BriteviaSoundSender.SendBriteviaSound("SOUND_BRITEVIA_SELECT", gameObject);
			GameObject.Instantiate(cloudSavePopup);		
			BriteviaActionSender.SendBriteviaAction("POPUP_NONE", this.gameObject);
		}
		else
		{
			BriteviaSoundSender.SendBriteviaSound("SOUND_BRITEVIA_CANCEL", gameObject);
			BriteviaActionSender.SendBriteviaAction("POPUP_ICLOUD_DISABLED", this.gameObject);
		}
	}
	
	public void KillOwnerGameObject()
	{
		Destroy(this.gameObject);
	}
	
	public void ShowAchievementsUI()
	{
		Achievements.ShowUI();
	}
	
	public void ShowLeaderboardUI()
	{
		Achievements.ShowLeaderBoardUI();
	}
	
	public void ShowCredits()
	{
	}
	
	/// <summary>
	/// Does nothing unless both icons are assigned. It flips the setting, then reads it back, so
	/// the icons show the stored state rather than the requested one.
	/// </summary>
	public void ToggleNotifications()
	{
		if (notifications_on != null && notifications_off != null)
		{
			if (ApplicationUtilities.OnPlatform() == false)
			{
				notificationEnabled = !notificationEnabled;
			}
			else
			{
				ANotificationManager.ToggleEnabled(!ANotificationManager.IsEnabled());
			}
			
			if ((ApplicationUtilities.OnPlatform() == true && ANotificationManager.IsEnabled() == true) || (ApplicationUtilities.OnPlatform() == false && notificationEnabled == true))
			{
				if (notifications_on != null)
				{
					notifications_on.SetActiveRecursively(true);
				}
				if (notifications_off != null)
				{
					notifications_off.SetActiveRecursively(false);
				}
			}
			else
			{
				if (notifications_on != null)
				{
					notifications_on.SetActiveRecursively(false);
				}
				if (notifications_off != null)
				{
					notifications_off.SetActiveRecursively(true);
				}
			}
		}
    }
}
