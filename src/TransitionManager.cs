/*
 * Moves the object this is attached to, which callers find on the OrthoCamera, to a target menu's
 * "_CameraPosition" child, or to the menu itself when that child is missing.
 */
using UnityEngine;

public class TransitionManager : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }
    // Update is called once per frame
    void Update()
    {
    }

    public void Transition(GameObject targetMenu, float timeInSeconds)
    {
        if (!targetMenu)
        {
            Debug.LogWarning("TransitionManager::Transition no target menu provided.");
            return;
        }

        Transform cameraPosition = targetMenu.transform.FindChild("_CameraPosition");
        if (cameraPosition == null)
        {
            cameraPosition = targetMenu.transform;
            Debug.Log("TransitionManager::Transition.  Using non-custom camera position.");
        }

        // A nonzero time tweens the move with iTween over that many seconds; zero places it at
        // once.
        if (timeInSeconds != 0.0f)
        {
			iTween.MoveTo( gameObject, cameraPosition.position, timeInSeconds );
		}
		else
		{
			gameObject.transform.position = cameraPosition.position;
		}
	}
}
