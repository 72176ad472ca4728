/*
 * Drives a revive screen that either lets the player use a held revive or offers to buy revives
 * with hard currency, while a countdown timer runs. Update calls SetupCards every frame until it
 * completes; SetupCards reads the revive offer and a large enough diamond pack from the store
 * table and fills out the use or buy cards. After that, Update runs the countdown. The first
 * revive is a free tutorial one, and it pauses the countdown. Revives are bought from the wallet,
 * or through an in-app purchase of a diamond pack whose success buys revives and consumes one
 * through UseRevive.
 */
using UnityEngine;

public class ReviveMenuSetup : MonoBehaviour
{
	// Manually set up from the prefab

    
    private bool mBuiltCards = false;
    public GameObject useSet;
	public GameObject buySet;
	
	public GameObject reviveCard;
	public GameObject reviveTutorial;
    public GameObject currencyCard;
	public GameObject buyHardCurrencyMenu;
	public GameObject reviveMenu;
	public GameObject pressButton;
	public GameObject lostSet;
	public GameObject buyNoButton;
	
	public GameObject bumpLine1;
	public GameObject bumpLine2;
	public GameObject bumpLine3;
	
	/// <summary>
	/// Starts at 11, so nothing changes on screen until it drops to 10; UpdateCountdownText sets it
	/// back to 11 after it reaches 0.
	/// </summary>
	public float countdownTimer = 11;
	
	DataBundleTableHandle<StoreItemData> storeItemTable;
	
	/// <summary>
	/// The revive offer in use: a free one-revive card during the tutorial, otherwise the first
	/// ReviveSingle entry in the store table. The purchase methods charge its hardCost.
	/// </summary>
	StoreItemData cardData = null;
	StoreItemData diamondData = null;
    /// <summary>
    /// Display defaults until SetupCards reads the store table: 20 hard currency for 10 revives,
    /// and a 20-diamond pack.
    /// </summary>
    int hardCost = 20;
    int diamondPackAmount = 20;
    int reviveQuantity = 10;
	
	public BriteviaText reviveCountText;
	
	public BriteviaText reviveStoreCardAmount;
	public BriteviaText reviveStoreCardPrice;
	
	public BriteviaText diamondStoreCardAmount;
	
	public BriteviaText countdownTimerText;
	
    public BriteviaText reviveButtonPriceText;
    public BriteviaText reviveQuestionText;

	void SetupCards ()
	{
		countdownTimerText.gameObject.SetActiveRecursively(false);
		
		// Holding a revive already counts the tutorial as done, so the free tutorial revive is
		// only offered to a player who holds none.
		if(PlayerInventory.instance.GetReviveCount() > 0 && !ApplicationSettings.instance.Tutorial_Combat_ReviveComplete)
		{
			ApplicationSettings.instance.Tutorial_Combat_ReviveComplete = true;
		}
		
		if(!ApplicationSettings.instance.Tutorial_Combat_ReviveComplete)
		{
			cardData = new StoreItemData();
			cardData.cardType = EStoreCardType.StoreCard_ReviveSingle;
			cardData.hardCost = 0;
			cardData.itemQuantity = 1;
			
			reviveQuantity = 1;
			hardCost = 0;
			
			Instantiate(reviveTutorial);
			countdownTimerText.gameObject.SetActiveRecursively(false);
			// The tutorial pauses the countdown; only ReturnToReviveMenu clears countdownPaused
			// again.
			countdownPaused = true;
		}
		else if (PlayerInventory.instance.GetReviveCount() == 0)
		{
            // The table handle is created once. If its data has not loaded, the method returns
            // before mBuiltCards is set, so Update calls it again next frame.
            if (storeItemTable == null)
            {
                storeItemTable = new DataBundleTableHandle<StoreItemData>(StoreItemDatabase.instance.storeItemData);
            }

			if(storeItemTable == null || !storeItemTable.IsLoaded)
				return;
    		
			foreach (StoreItemData storeItemData in storeItemTable.Data)
	        {
				if (storeItemData.cardType != EStoreCardType.StoreCard_ReviveSingle)
					continue;

				cardData = storeItemData;
                hardCost = storeItemData.hardCost;
                reviveQuantity = storeItemData.itemQuantity;

                break;
			}
			
			// Runs after the revive search, so hardCost is already the revive price and smaller
			// packs are skipped. Example: with a price of 20, packs of 10 and 25 listed in that
			// order pick 25.
			foreach (StoreItemData storeItemData in storeItemTable.Data)
	        {
				if (storeItemData.cardType != EStoreCardType.StoreCard_BloodBucks)
					continue;
				
				if(storeItemData.itemQuantity < hardCost)
					continue;
			
                // Pick the first pack that covers the revive cost.
				diamondPackAmount = storeItemData.itemQuantity;
				diamondData = storeItemData;

				break;
			}
			
			storeItemTable.Dispose();
		}

        if (PlayerInventory.instance.GetReviveCount() > 0)
        {
            // Show the "use" cards
            useSet.SetActiveRecursively(true);
            buySet.SetActiveRecursively(false);

            // Fill it out
            reviveCountText.Text = PlayerInventory.instance.GetReviveCount().ToString();

            reviveButtonPriceText.gameObject.SetActiveRecursively(false);
        }
        else
        {
            // Show the "buy" cards
            useSet.SetActiveRecursively(false);
            buySet.SetActiveRecursively(true);

            reviveCard.SetActiveRecursively(true);
            reviveButtonPriceText.gameObject.SetActiveRecursively(true);

            reviveStoreCardAmount.Text = reviveQuantity.ToString();
            reviveStoreCardPrice.Text = hardCost.ToString();
            reviveButtonPriceText.Text = hardCost.ToString() + " ▼";

            diamondStoreCardAmount.Text = diamondPackAmount.ToString();

            // During the tutorial the revive costs 0; the No button and the price text are hidden.
            if (!ApplicationSettings.instance.Tutorial_Combat_ReviveComplete)
            {
                buyNoButton.SetActiveRecursively(false);
                reviveButtonPriceText.gameObject.SetActiveRecursively(false);
            }
        }

        mBuiltCards = true;
	}
	
	// Use this for initialization
	void Start ()
	{
		// Resets the panel: the countdown text reads 10 with the first bump line showing, and the
		// gathered loot totals are filled in.
		reviveCard.SetActiveRecursively(false);
		lostSet.SetActiveRecursively(false);
		countdownTimerText.Text = "10";
		bumpLine1.SetActiveRecursively(true);
		bumpLine2.SetActiveRecursively(false);
		bumpLine3.SetActiveRecursively(false);

		GatheredHCSet.SetActiveRecursively(true);
		GatheredHCText.Text = GatheredLoot.instance.HardCurrency.ToString();
		GatheredSCSet.SetActiveRecursively(true);
		GatheredSCText.Text = GatheredLoot.instance.SoftCurrency.ToString();
		
		GatheredVirusSet.SetActiveRecursively(true);
        // Shows 1 when the gathered key is nonzero and 0 otherwise; the virus button takes the
        // current gauntlet tier's tint.
        GatheredVirusText.Text = (int)GatheredLoot.instance.key == 0 ? "0" : "1";
        BriteviaButton gbVirus = GatheredVirusSet.GetComponentInChildren<BriteviaButton>();
        if (gbVirus != null)
        {
            Color tintColor = PlayerStats.instance.GetTierTint(CurrentGauntlet.instance.gauntlet.tier);
            gbVirus.EnabledColor = tintColor;
            gbVirus.SetRendererColor(tintColor);
        }
	}
	
	void UpdateCountdownText ()
	{
		// The countdown text object is deactivated on every call; only its text value and the bump
		// lines change below.
		countdownTimerText.gameObject.SetActiveRecursively(false);
				
		if(countdownTimer <= 10)
		{
			if(countdownTimer <= 0)
			{
				countdownTimer = 11;
			}
			else if(countdownTimerText.Text != Mathf.RoundToInt(countdownTimer).ToString())
			{
				if(countdownTimerText.Text == "10")
				{
					bumpLine1.SetActiveRecursively(true);
					bumpLine2.SetActiveRecursively(false);
					bumpLine3.SetActiveRecursively(false);
				}
				else if(countdownTimerText.Text == "7")
				{
					bumpLine1.SetActiveRecursively(false);
					bumpLine2.SetActiveRecursively(true);
					bumpLine3.SetActiveRecursively(false);
				}
				else if(countdownTimerText.Text == "4")
				{
					bumpLine1.SetActiveRecursively(false);
					bumpLine2.SetActiveRecursively(false);
					bumpLine3.SetActiveRecursively(true);
				}
				
				countdownTimerText.Text = Mathf.RoundToInt(countdownTimer).ToString();
				
				// When the shown value reaches 0 the timer is pinned to 0, so the next frame's
				// decrement takes it below 0 and the next call resets it to 11, restarting the
				// cycle.
				if(countdownTimerText.Text == "0")
				{
					countdownTimer = 0;
				}
			}
		}
	}

	/// <summary>
	/// Nonzero, so TransitionManager tweens the camera with iTween over a thousandth of a second
	/// instead of placing it at once.
	/// </summary>
	float transitionTime = 0.001f;
	bool countdownPaused = false;
	void Update()
	{
		if (!mBuiltCards)
        {
            SetupCards();
        }
		else
        {
            // While paused the timer stays frozen; SetupCards has already finished by this point.
            if (countdownPaused)
                return;

            countdownTimer -= Time.deltaTime;
            UpdateCountdownText();
        }
    }
	
	public void GiveUpMission()
	{
        // Sets the countdown text to 0 without touching the timer, and swaps the revive prompt for
        // the lost set.
        CombatManager.Get().mCombatSFXTheme.PlaySoundEvent("ScavengeStart");
		SoundThemeDatabase.instance.PlayDefeatStinger();
		
		countdownTimerText.Text = "0";
		pressButton.SetActiveRecursively(false);
        lostSet.SetActiveRecursively(true);

        if (reviveQuestionText != null)
        {
            reviveQuestionText.gameObject.SetActiveRecursively(false);
        }
	}
	
	/// <summary>
	/// Restores the prompt and rebuilds the use or buy cards from the current revive count, using
	/// the values SetupCards stored without reading the store table again.
	/// </summary>
	public void CloseGiveUpPopup()
	{
		lostSet.SetActiveRecursively(false);
		pressButton.SetActiveRecursively(true);

        if (reviveQuestionText != null)
        {
            reviveQuestionText.gameObject.SetActiveRecursively(true);
        }
		
		if (!ApplicationSettings.instance.Tutorial_Combat_ReviveComplete)
		{
			reviveButtonPriceText.gameObject.SetActiveRecursively(false);
		}

		if(PlayerInventory.instance.GetReviveCount() > 0)
	    {
			// Show the "use" cards
			useSet.SetActiveRecursively(true);
            buySet.SetActiveRecursively(false);
						
			// Fill it out
            reviveCountText.Text = PlayerInventory.instance.GetReviveCount().ToString();
			
            reviveButtonPriceText.gameObject.SetActiveRecursively(false);
        }
        else
        {
            // Show the "buy" cards
            useSet.SetActiveRecursively(false);
            buySet.SetActiveRecursively(true);
			
			reviveCard.SetActiveRecursively(true);
			reviveButtonPriceText.gameObject.SetActiveRecursively(true);

            reviveStoreCardAmount.Text = reviveQuantity.ToString();
            reviveStoreCardPrice.Text = hardCost.ToString();
            reviveButtonPriceText.Text = hardCost.ToString() + " ▼";

			diamondStoreCardAmount.Text = diamondPackAmount.ToString();

            if (!ApplicationSettings.instance.Tutorial_Combat_ReviveComplete)
            {
                buyNoButton.SetActiveRecursively(false);
				reviveButtonPriceText.gameObject.SetActiveRecursively(false);
			}
        }
	}
	
	public GameObject GatheredHCSet;
	public GameObject GatheredSCSet;
	public GameObject GatheredVirusSet;
	public BriteviaText GatheredHCText;
	public BriteviaText GatheredSCText;
	public BriteviaText GatheredVirusText;
	public GameObject CharmCardPosition;
	
	public void UseRevive ()
	{
		// Tutorial path: marks the tutorial done, rebuilds the cards for a player with no revives,
		// grants one revive and calls itself. The recursive call takes the next branch and
		// consumes that revive.
		if(!ApplicationSettings.instance.Tutorial_Combat_ReviveComplete)
		{
			ApplicationSettings.instance.Tutorial_Combat_ReviveComplete = true;

			SetupCards();

			PlayerInventory.instance.AddRevives(1);
			reviveButtonPriceText.gameObject.SetActiveRecursively(false);
			UseRevive();
		}
		else if (PlayerInventory.instance.GetReviveCount() > 0)
		{
			// Consumes one revive and restores health and block to their maxima before leaving the
			// menu for combat.
			PlayerInventory.instance.RemoveConsumable(PlayerInventory.kReviveID);
			
			// Revive Stats
			PlayerStats playerStats = PlayerStats.instance;
            playerStats.Health = (int)(playerStats.MaxHealth * 1.0f);
            playerStats.Block = (int)(playerStats.MaxBlock * 1.0f);
			
			InGameMenuHelper.instance.CloseReviveOpenCombat();
			
			if(CombatManager.Get() != null)
			{
                CombatManager.Get().OnHealthConsumableUsed();
			}
		}
		else
		{
			BuyRevivePack();
		}
	}
	
	public void ReturnToReviveMenu()
	{
		TransitionManager transitionManager = GameObject.FindWithTag("OrthoCamera").GetComponent<TransitionManager>();
		transitionManager.Transition(reviveMenu, transitionTime);
		
		countdownTimer = 11;
		countdownTimerText.Text = "10";
		countdownPaused = false;
	}
	
	public void SpeedUpCountdown()
	{
		// Does nothing during the tutorial.
		if(!ApplicationSettings.instance.Tutorial_Combat_ReviveComplete)
			return;

		countdownTimer--; // Already decremented by update, so must deduct another second
		// Rounding and then adding 0.49 keeps the new whole number on screen for almost a second.
		// Example: 7.3 becomes 6.3, rounds to 6 and is set to 6.49, which shows 6 until Update
		// brings it below 5.5.
		countdownTimer = Mathf.RoundToInt(countdownTimer)+0.49f;
		UpdateCountdownText();
	}
	
	public void BuyRevivePack ()
	{
		Debug.Log("Tutorial complete");
		
		// Uses the price in cardData as set by SetupCards. With enough hard currency the revives
		// are bought, saved locally and to the cloud, and one is used at once.
		if(PlayerInventory.instance.currencyHard >= cardData.hardCost)
		{
			// Charge Wallet
			if(!GWalletHelper.SubtractCurrency(cardData.hardCost, "DEBIT_IN_APP_PURCHASE", "Revive Purchase - " + cardData.itemQuantity))
			{
				// The check in GWalletHelper fails for some reason.
				PlayerInventory.instance.currencyHard -= cardData.hardCost;
			}
			
			int numRevivesFromTutorial = 0;
			// One extra revive is added when the tutorial is still open and no revives are held.
			if(PlayerInventory.instance.GetReviveCount() == 0 && !ApplicationSettings.instance.Tutorial_Combat_ReviveComplete)
			{
				numRevivesFromTutorial = 1;
			}
			
			PlayerInventory.instance.AddRevives(cardData.itemQuantity + numRevivesFromTutorial);
			
			SaveManager.Save(GlobalData.kSaveName, SaveTarget.Local | SaveTarget.Cloud);
			
			Analytics.instance.LogCustomEvent("dashboard_RevivesBoughtInCombat", AnalyticsEventData.instance.GetCompressedStringFromEventData(), (int)cardData.itemQuantity, 0);
			
			UseRevive();
		}
		else
		{
			// Without enough hard currency, moves to the currency purchase menu and pauses the
			// countdown until ReturnToReviveMenu resumes it.
			TransitionManager transitionManager = GameObject.FindWithTag("OrthoCamera").GetComponent<TransitionManager>();
			transitionManager.Transition(buyHardCurrencyMenu, transitionTime);
			countdownPaused = true;
		}
	}
	
    public void BuyDiamondsFromRevive()
    {
		if(diamondData != null)
		{
			// Buys the diamond pack chosen in SetupCards; HandleIAPResult receives the outcome.
			IAPManager.Instance.TryIAP(diamondData, new IAPManager.IAPResultDelegate(HandleIAPResult));
		}
		else
		{
			Debug.Log("Could not find death diamond card data!");
		}
	}
	
	public void HandleIAPResult (ProcessIAP.TransactionStatus status, StoreItemData storeItemData){
		// Only success continues; failed, cancelled and all other statuses leave the menu as it
		// is.
		switch (status) {
		case ProcessIAP.TransactionStatus.IAP_Failed:
		case ProcessIAP.TransactionStatus.IAP_Cancelled:
			break;
		
		case ProcessIAP.TransactionStatus.IAP_Success:
			GetDiamondsBuyRevivesAndRez (storeItemData);
			break;
			
		default:
			break;
		}
	}
	
	private void GetDiamondsBuyRevivesAndRez (StoreItemData data)
	{
        Analytics.instance.LogCustomEvent("dashboard_HardCurrencyBoughtInCombat", AnalyticsEventData.instance.GetCompressedStringFromEventData(), data.itemQuantity, 0);

		StoreCard storeCard = reviveCard.GetComponent<StoreCard>();

		// Charge
		if(!GWalletHelper.SubtractCurrency(cardData.hardCost, "DEBIT_IN_APP_PURCHASE", "dashboard_HardCurrencyBoughtInCombat - " + data.itemQuantity))
		{
			// The check in GWalletHelper fails for some reason.
			PlayerInventory.instance.currencyHard -= cardData.hardCost;
		}

		int numRevivesFromTutorial = 0;
		if(PlayerInventory.instance.GetReviveCount() == 0 && !ApplicationSettings.instance.Tutorial_Combat_ReviveComplete)
		{
			numRevivesFromTutorial = 1;
		}
		
		PlayerInventory.instance.AddRevives(cardData.itemQuantity + numRevivesFromTutorial);
		
		SaveManager.Save(GlobalData.kSaveName, SaveTarget.Local | SaveTarget.Cloud);
		
		UseRevive();
	}
}
