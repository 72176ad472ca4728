/*
 * Waits five seconds after Start, then resets the TapJoy purchase state and sends the cached IAP
 * store item data with a QUEUEMACHINE_POP action.
 */
using UnityEngine;
using System.Collections;

public class Popup_TapJoy_Waiting_Script : MonoBehaviour {

	// Update is called once per frame
	void Update () {		
		// Uses local wall-clock time, so changing the device clock changes the wait.
		if(System.DateTime.Now > startTime + maxWaitingTime) {
			
			StoreData.Instance.purchaseState = TapJoyPurchaseState.TapJoy_None;
			
			//Launch the Queue Mech
			itemData = SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.GetData("STOREITEMDATA_IAP") as StoreItemData;

			BriteviaActionSender.SendBriteviaAction("QUEUEMACHINE_POP", gameObject, itemData);
		}
	}	
	
	private System.DateTime startTime;
	void Start() {
		startTime = System.DateTime.Now;
		maxWaitingTime = new System.TimeSpan(0,0,5);
	}	
	private System.TimeSpan maxWaitingTime;
	
	StoreItemData itemData;
		
}
