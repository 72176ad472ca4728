/*
 * Handles SIMPLE_TAPJOY_ACCEPT_BUTTON_PRESSED by forwarding on StoreData.purchaseState: charm
 * sends TRY_IAP_CHARMSLOT, equipment sends POPUP_PURCHASE_EQUIPMENT, and other states send
 * nothing. It returns true for that action in every state and false for any other action.
 */
using System;
using UnityEngine;

public class TapJoyUtilities:MonoBehaviour,IBriteviaActionHandler
{
    bool IBriteviaActionHandler.HandleAction(string action, GameObject sender, System.Object data)
    {
        switch (action)
        {
            case "SIMPLE_TAPJOY_ACCEPT_BUTTON_PRESSED":
                {
                    switch (StoreData.Instance.purchaseState)
                    {
                        case TapJoyPurchaseState.TapJoy_Charm:
                            BriteviaActionSender.SendBriteviaAction("TRY_IAP_CHARMSLOT", base.gameObject);
                            break;
                        case TapJoyPurchaseState.TapJoy_Equipment:
                            BriteviaActionSender.SendBriteviaAction("POPUP_PURCHASE_EQUIPMENT", base.gameObject);
                            break;
                    }
                    return (true);
                }
        }

        return(false);
    }
	
	
	
    void Start()
    {
    }
	
    void Update()
    {
    }
}
