/*
 * Handles the currency purchase popup's buttons. Cancel transitions back to the menu stored in
 * StoreUtilities.previousMenuRef, using the shared transition time, and then hides all popups. The
 * yes handler does nothing.
 */
using UnityEngine;

public class PurchaseCurrencyScript : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void CancelButtonPressed()
    {
        StoreUtilities.Instance.transitionManager.Transition(StoreUtilities.Instance.previousMenuRef, StoreUtilities.Instance.transitionTime);
        StoreUtilities.Instance.popupManager.HideAllPopups();
        if (StoreUtilities.Instance.previousMenuRef.name == StoreUtilities.Instance.freeRevealPopupRef.name ||
            StoreUtilities.Instance.previousMenuRef.name == StoreUtilities.Instance.superRevealPopupRef.name ||
            StoreUtilities.Instance.previousMenuRef.name == StoreUtilities.Instance.eliteRevealPopupRef.name)
        {
        }

    }

    public void YesButtonPressed()
    {
    }

}
