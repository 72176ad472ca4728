using UnityEngine;

public class PauseMenuHandler : MonoBehaviour
{
	public GameObject lootLostFromPause;	// The child object associated with the "lost profit" popup in pause menu
	public GameObject pauseMenu;			// This contains the pause menu object, used to hide and show the parent of this class.

	public void initLootLostFromPause()
	{
		GameObject lootLostHandler = (GameObject)GameObject.Instantiate(lootLostFromPause);
		// The copy's handler gets the pause menu so its returnToPauseFromLootLost can show it
		// again.
		PauseMenuHandler pauseLoot = lootLostHandler.GetComponentInChildren<PauseMenuHandler>();		// Get this component on the *instantiated* object.
		pauseLoot.pauseMenu = pauseMenu;		// Assign the instantiated with the pause menu.
		
		// Menu and pause button stay hidden until returnToPauseFromLootLost restores both.
		pauseMenu.SetActiveRecursively(false);
		HUDVisible.instance.SetPauseButtonVisibleOverride(false);
		
		// Parent and position the popup under this object.
		lootLostHandler.transform.parent = transform;
		lootLostHandler.transform.localPosition = new Vector3(0, 0, -85);
		lootLostHandler.transform.localRotation = Quaternion.identity;
		lootLostHandler.transform.localScale = Vector3.one;
	}
	
	public void returnToPauseFromLootLost()
	{
		GameObject.Destroy(lootLostFromPause);			// Destroy the old object.
		pauseMenu.SetActiveRecursively(true);			// Reactive the active pause menu.
		HUDVisible.instance.SetPauseButtonVisibleOverride(true);
	}
}
