using UnityEngine;

public class StoreEquipmentFreePackCountdownTimer : MonoBehaviour {
	
	private System.DateTime nextMidnight;
	// Use this for initialization
	void Start () {
	System.TimeSpan tmp = new System.TimeSpan(24, 0, 0);
		// Today plus 24 hours is the next local midnight, fixed when Start runs.
		nextMidnight = System.DateTime.Today + tmp;
	}
	
	// Update is called once per frame
	void Update () {
		
		// Ensure that the last time we purchased this package is current
		// if not, update the price UI
		System.DateTime lastPurchaseDate = new System.DateTime(
			StoreData.Instance.m_LastFreePackPurchase_Year,
			StoreData.Instance.m_LastFreePackPurchase_Month,
			StoreData.Instance.m_LastFreePackPurchase_Day
		);
		
		// The countdown shows only while the stored purchase date is today. Any other date,
		// earlier or later, unlocks the free pack. The stored year, month and day must form a
		// valid date or the constructor throws.
		if( (lastPurchaseDate - System.DateTime.Today) == System.TimeSpan.Zero) {
			
			BriteviaText buyButtonLabel = gameObject.GetComponentInChildren<BriteviaText>();
			if(buyButtonLabel != null) {
				// At 22:30:15 the label reads 01:29:45. Hours fit because the gap to midnight is
				// under a day.
				System.TimeSpan tmp = GetTimeRemaining();
	            buyButtonLabel.Text = string.Format("{0:00}:{1:00}:{2:00}", tmp.Hours, tmp.Minutes, tmp.Seconds);
			}
		} else {
			
			//We are a new day now... so allow free packs!
			Transform tmpTransform;
			
			//Enable Buy button
			tmpTransform = StoreUtilities.Instance.equipmentCardFreePackRef.gameObject.transform.FindChild("BuyButton");
			if (tmpTransform != null)
			{
				BriteviaButton buyButton = tmpTransform.GetComponent<BriteviaButton>();
				buyButton.Enabled = true;
			}
			
			//Set Buy button to View ("Free")
			tmpTransform = StoreUtilities.Instance.equipmentCardFreePackRef.gameObject.transform.FindChild("BuyLabel");
			if (tmpTransform != null)
			{
				BriteviaText buyLabel = tmpTransform.GetComponent<BriteviaText>();
				buyLabel.Text = "View";
			}
			
			//clear the did purchase flag
			StoreData.Instance.DidPurchaseFreePack = false;
			// Saves the cleared flag, then destroys this timer so the unlock runs only once.
			SaveManager.Save(GlobalData.kSaveName);
			
			Destroy(gameObject);
		}
	}
	
	public System.TimeSpan GetTimeRemaining()
	{
		return nextMidnight - System.DateTime.Now;
	}
}
