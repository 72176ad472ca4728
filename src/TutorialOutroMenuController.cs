/*
 * Controls the tutorial outro overlay, whose child objects start hidden and are shown on request.
 * Awake deactivates the whole hierarchy and then reactivates only this object. The blackout,
 * background and text objects therefore stay hidden until ShowBlackoutScreen, ShowTextBackground
 * or ShowText turns them on.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialOutroMenuController : MonoBehaviour
{
    public GameObject blackoutScreenObj;
    public List<GameObject> textObjects;
    public GameObject textBackgroundObj;

    void Awake()
    {
        gameObject.SetActiveRecursively(false);
        gameObject.active = true;
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void ShowTextBackground()
    {
        textBackgroundObj.SetActiveRecursively(true);
    }

    public void ShowBlackoutScreen()
    {
        blackoutScreenObj.SetActiveRecursively(true);
    }

    /// <summary>
    /// ShowText always shows the background. An index at or past the list count shows nothing else,
    /// and HideText ignores such an index in the same way. HideText leaves the background visible.
    /// </summary>
    public void ShowText(int textIndex)
    {
        ShowTextBackground();
        if (textIndex < textObjects.Count)
        {
            textObjects[textIndex].SetActiveRecursively(true);
        }
    }

    public void HideText(int textIndex)
    {
        if (textIndex < textObjects.Count)
        {
            textObjects[textIndex].SetActiveRecursively(false);
        }
    }
}
