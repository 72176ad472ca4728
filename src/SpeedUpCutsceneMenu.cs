/*
 * On Awake, registers this object and its first BriteviaButton in children with the combat
 * manager's cinematic manager; the button handlers are empty.
 */
using UnityEngine;

public class SpeedUpCutsceneMenu : MonoBehaviour
{
	void Awake()
	{
		CombatManager.Get().mCinematicManager.mSpeedupCutsceneObject = gameObject;
		CombatManager.Get().mCinematicManager.mSpeedupButton = gameObject.GetComponentInChildren<BriteviaButton>();
	}
	
	
	public void OnSpeedupButtonDown()
	{
    }
	
	public void OnSpeedupButtonUp()
	{
	}
}
