/*
 * Drives the Store scene end to end: it boots, opens the store, presses cards and popup buttons by
 * name or sends Britevia actions, then checks currencies, inventory, saved state and on-screen
 * text. currencyHard is the diamond balance and currencySoft the skull balance, and the prices
 * traced below put the default start at 10 diamonds and 500 skulls. Billing is simulated through
 * AInAppPurchase.AnswerPaid, which each test switches back off in a finally block, and pack timers
 * are driven by writing dates into StoreData. StoreData, PlayerInventory and the static
 * Actions.seen list outlive a single test, so tests restore the flags they set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StoreTests
{
	// The Britevia actions every object is told of.
	class Actions : MonoBehaviour
	{
		/// <summary>
		/// Static, so the list survives scene loads along with its listener; OpenStore clears it
		/// once the store is open.
		/// </summary>
		public static List<string> seen = new List<string>();
		void OnBriteviaAction(string action) { seen.Add(action); }
	}

	/// <summary>
	/// Boots into the given save folder, or the default one for null, loads Store and waits up to
	/// 300 frames for it to open. It then adds a listener kept across scene loads, so that actions
	/// broadcast later are recorded.
	/// </summary>
	static void OpenStore(string saveFolder = null)
	{
		Game.Boot(saveFolder);
		Application.LoadLevel("Store");
		Assert.True(Engine.RunUntil(() => StoreProcess.StoreOpen, 300));
		GameObject listener = new GameObject("Actions");
		UnityEngine.Object.DontDestroyOnLoad(listener);
		listener.AddComponent<Actions>();
		Actions.seen.Clear();
	}

	/// <summary>
	/// Sends an action as if from the store menu, then runs one frame so the response takes effect
	/// before the next assertion.
	/// </summary>
	static void Send(string action)
	{
		BriteviaActionSender.SendBriteviaAction(action, GameObject.Find("Menu_Store"));
		Engine.Run(1);
	}

	static StoreCard Card(string name)
	{
		// Finds the card in the main scroll list whose title matches; First throws if none does,
		// which fails the test.
		return StoreUtilities.Instance.storeMainScrollList.Items.Select(i => i.gameObject.GetComponent<StoreCard>()).First(c => c.CardNameText.Text == name);
	}

	static string Text(string path)
	{
		return GameObject.Find(path).GetComponent<BriteviaText>().Text;
	}

	static PlayerInventory Inventory { get { return PlayerInventory.instance; } }

	[Fact]
	public void TheStoreOpensFromTheMenuWithACardForEachRecordItsPriceAndArt()
	{
		Game.Boot();
		// Set before opening, so the XP Doubler card is built as owned.
		StoreData.Instance.m_DidPurchaseExperiencePointsDoubler = true;
		BriteviaActionSender.SendBriteviaAction("MENU_STORE", GameObject.Find("Menu_Main"));
		Assert.True(Engine.RunUntil(() => StoreProcess.StoreOpen, 300));
		BriteviaScrollList list = StoreUtilities.Instance.storeMainScrollList;
		// The ▼ suffix marks a diamond price and ▲ a skull price, matching the costs traced in the
		// purchase tests.
		Assert.Equal(16, list.ItemCount);
		Assert.Equal("20▼", Card("5 Revives").CardPriceText.Text);
		Assert.Equal("600▲", Card("3 Flux Vials").CardPriceText.Text);
		Assert.NotNull(Card("Volt Axe").transform.Find("3dModel/Weapon_VoltAxe(Clone)"));
		Assert.NotNull(Card("3 Health Vials").transform.Find("3dModel_Transform").GetComponentInChildren<VialVariantScript>());
		Assert.NotNull(Card("Revive").transform.Find("fx/Revive_FX(Clone)"));

		StoreCard doubler = Card("XP Doubler");
		Assert.Equal("Owned!", doubler.transform.Find("Badges/Badge_Location_04/OwnedBadge(Clone)/Text").GetComponent<BriteviaText>().Text);
		Assert.Equal("", doubler.CardPriceText.Text);
		Assert.False(doubler.transform.Find("BuyButton").GetComponent<BriteviaButton>().Enabled);

		// GotoEquipment scrolls the list to the Free Pack card, so the offset is minus its index
		// times the icon width. For example, index 3 with 200-wide icons gives -600.
		Game.Press("GotoEquipment");
		Engine.Run(30);
		int freePackIndex = list.Items.FindIndex(i => i.gameObject.GetComponent<StoreCard>() == Card("Free Pack"));
		Assert.Equal(-freePackIndex * list.iconSize.x, list.Offset.x);
	}

	[Fact]
	public void AReviveBoughtWithDiamondsIsGrantedSavedAndAffirmedAndTooPoorTheStoreOffersThePackThatCoversIt()
	{
		string saveFolder = Game.NewSaveFolder();
		OpenStore(saveFolder);
		// The revive costs 5 diamonds: the balance drops from 10 to 5 and one revive is added.
		Game.Press("Revive");
		Assert.Equal(5, Inventory.currencyHard);
		Assert.Equal(2, Inventory.GetReviveCount());
		Assert.Equal("You purchased 1 Revives!", StoreUtilities.Instance.purchaseAffirmationMessageRef.Text);
		Game.Press("PopupPurchaseAffirmation/OKButton");
		Assert.Null(GameObject.Find("PopupPurchaseAffirmation"));

		// At 5 diamonds a 20-diamond card cannot be paid. The store caches the 50-diamond pack and
		// a message giving the 15 still needed, and charges nothing.
		Game.Press("5 Revives");
		Assert.NotNull(GameObject.Find("Popup_StoreItemData_HC"));
		Assert.Equal(50, ((StoreItemData)Game.Cached("STOREITEMDATA_HC0_IAP")).itemQuantity);
		Assert.Equal("You need 15 more Death Diamonds.", Game.Cached("STRING_POPUP_STOREITEMDATA"));
		Assert.Equal(5, Inventory.currencyHard);

		// Rebooting from the same folder shows the purchase was saved.
		Game.Boot(saveFolder);
		Assert.Equal(2, Inventory.GetReviveCount());
		Assert.Equal(5, Inventory.currencyHard);
	}

	[Fact]
	public void ADiamondPackGoesToTheBillingWhichLeavesItUnpaidUnlessATestPaysIt()
	{
		OpenStore();
		// With AnswerPaid off, the billing reports IAP_FAILED within three frames and no diamonds
		// are added.
		Game.Press("Pouch of Death Diamonds");
		Engine.Run(3);
		Assert.Contains("IAP_FAILED", Actions.seen);
		Assert.Equal(10, Inventory.currencyHard);
		Assert.Null(GameObject.Find("PopupPurchaseAffirmation"));
		// Confirming the failure clears the card being bought.
		Send("STOREITEMDATA_IAP_FAILED_CONFIRMATION_BUTTON_PRESSED");
		Assert.Null(StoreUtilities.Instance.currentMainMenuStoreCard);

		// Reset in finally, so a failing press cannot leave billing paying for later tests.
		AInAppPurchase.AnswerPaid = true;
		try
		{
			Game.Press("Pouch of Death Diamonds");
			Engine.Run(3);
		}
		finally { AInAppPurchase.AnswerPaid = false; }
		// The balance is 10 + 50 after the paid pack.
		Assert.Equal(60, Inventory.currencyHard);
		Assert.Equal("You purchased 50 Death Diamonds!", StoreUtilities.Instance.purchaseAffirmationMessageRef.Text);
	}

	[Fact]
	public void TheFreePackIsRevealedAndAddedOnceADayThenItsTimerUnlocksItTheNextDay()
	{
		OpenStore();
		int items = Inventory.equipment.Count;
		// Get reveals and adds one item, and stamps today as the claim day.
		Game.Press("Free Pack");
		Game.Press("PopupFreeScratchToReveal/GetButton");
		Assert.True(Engine.RunUntil(() => GameObject.Find("PopupFreeScratchToReveal/ContinueButton") != null, 30));
		Assert.Equal(items + 1, Inventory.equipment.Count);
		Assert.Equal("Free Pack Received!", Text("PopupFreeScratchToReveal/Popup_Header_Label_BriteviaText"));
		Assert.True(StoreData.Instance.DidPurchaseFreePack);
		Assert.Equal(DateTime.Today.Day, StoreData.Instance.m_LastFreePackPurchase_Day);
		StoreCard free = Card("Free Pack");
		Assert.False(free.transform.Find("BuyButton").GetComponent<BriteviaButton>().Enabled);
		Assert.Equal("Locked!", free.transform.Find("BuyLabel").GetComponent<BriteviaText>().Text);
		// The timer counts down to midnight. At 21:15:30, for instance, 2:44:30 remain, and the
		// timer's first five characters read 02:44.
		TimeSpan left = DateTime.Today.AddDays(1) - DateTime.Now;
		Assert.Equal(string.Format("{0:00}:{1:00}", left.Hours, left.Minutes), free.transform.Find("FreePackTimer(Clone)").GetComponent<BriteviaText>().Text.Substring(0, 5));

		Game.Press("PopupFreeScratchToReveal/ContinueButton");
		Assert.Equal("Free Pack Available!", Text("PopupFreeScratchToReveal/Popup_Header_Label_BriteviaText"));
		// Stamping the claim as yesterday, in all three fields, makes the pack free again within
		// two frames: the flag clears, the button reopens and the timer is removed.
		DateTime yesterday = DateTime.Today.AddDays(-1);
		StoreData.Instance.m_LastFreePackPurchase_Day = yesterday.Day;
		StoreData.Instance.m_LastFreePackPurchase_Month = yesterday.Month;
		StoreData.Instance.m_LastFreePackPurchase_Year = yesterday.Year;
		Engine.Run(2);
		Assert.False(StoreData.Instance.DidPurchaseFreePack);
		Assert.True(free.transform.Find("BuyButton").GetComponent<BriteviaButton>().Enabled);
		Assert.Equal("View", free.transform.Find("BuyLabel").GetComponent<BriteviaText>().Text);
		Assert.Null(free.transform.Find("FreePackTimer(Clone)"));
	}

	[Fact]
	public void TheMultiTypeConsumablePackListsItsConsumablesAndPriceIsBoughtAndTooPoorOffersDiamonds()
	{
		string saveFolder = Game.NewSaveFolder();
		OpenStore(saveFolder);
		Game.Press("Vial Sampler Pack");
		Engine.Run(3);
		BriteviaScrollList list = StoreUtilities.Instance.elitePackScrollList;
		Assert.Equal(new[] { "2 Health Vial", "2 Flux Vial" }, list.Items.Select(i => i.gameObject.GetComponent<ConsumableCard>().m_itemName.Text));
		// The label keeps a trailing space after the price.
		Assert.Equal("8▼ ", StoreUtilities.Instance.eliteRevealBuyButtonLabel.Text);
		int consumables = Inventory.consumables.Sum(c => c.Count);
		// Spends 8 of the 10 diamonds and adds 2 + 2 vials.
		Game.Press("PopupEliteScratchToReveal/GetButton");
		Assert.Equal(2, Inventory.currencyHard);
		Assert.Equal(consumables + 4, Inventory.consumables.Sum(c => c.Count));
		Game.Press("PopupPurchaseAffirmation/OKButton");

		// Now at 2 diamonds, the same pack offers diamonds instead and nothing is charged.
		Game.Press("Vial Sampler Pack");
		Engine.Run(3);
		Game.Press("PopupEliteScratchToReveal/GetButton");
		Assert.NotNull(GameObject.Find("Popup_StoreItemData_HC"));
		Assert.Equal(2, Inventory.currencyHard);
		// QUEUEMACHINE_POP closes that offer so the back button can leave the pack. After ten
		// frames the orthographic camera is back at the origin and no card is current.
		Send("QUEUEMACHINE_POP");
		Game.Press("PopupEliteScratchToReveal/BackButton");
		Engine.Run(10);
		Assert.Equal(Vector3.zero, GameObject.Find("OrthoCamera").transform.position);
		Assert.Null(StoreUtilities.Instance.currentMainMenuStoreCard);
		// Rebooting from the save shows the four vials persisted.
		Game.Boot(saveFolder);
		Assert.Equal(consumables + 4, Inventory.consumables.Sum(c => c.Count));
	}

	[Fact]
	public void ASingleEquipmentCardOpensThePurchasePopupAtTheItemsPriceWhichBuysIt()
	{
		OpenStore();
		// Enough for the 90-diamond axe, leaving 10 after the purchase.
		Inventory.currencyHard = 100;
		Assert.Equal("90▼", Card("Volt Axe").CardPriceText.Text);
		Game.Press("Volt Axe");
		Assert.Equal(90, Game.Cached("EQUIPMENTINSTANCE_IAP_COST"));
		Assert.Equal(ERarity.Epic, ((EquipmentInstance)Game.Cached("EQUIPMENTINSTANCE_IAP")).Rarity());
		BriteviaActionSender.SendBriteviaAction("TRY_IAP_EQUIPMENTCARD", GameObject.Find("Popup_Purchase_Equipment"));
		Assert.Equal(10, Inventory.currencyHard);
		Assert.True(Inventory.OwnsEquipment(103));
	}

	[Fact]
	public void TheOfferWallOpensAndClosesThenTheConfirmationShowsTheDiamondsAndTheInterruptedPurchaseResumes()
	{
		OpenStore();
		Game.Press("5 Revives");
		// Pressing a card the player cannot afford records which purchase to resume after Tapjoy.
		Assert.Equal(TapJoyPurchaseState.TapJoy_StoreRevive, StoreData.Instance.purchaseState);
		Game.Press("TapJoyButton");
		Assert.True(TapjoyInterface.InterfaceIsOpen());
		// Music is muted while the wall is open and back to 1 after two frames. The waiting popup
		// then closes within 20 frames and the diamond offer returns.
		Assert.Equal(0f, SoundThemeManager.Instance.MusicVolume);
		Engine.Run(2);
		Assert.Equal(1f, SoundThemeManager.Instance.MusicVolume);
		Assert.NotNull(GameObject.Find("Popup_TapJoy_Waiting"));
		Engine.Run(20);
		Assert.Null(GameObject.Find("Popup_TapJoy_Waiting"));
		Assert.NotNull(GameObject.Find("Popup_StoreItemData_HC"));

		// Caches 20 earned gems for the confirmation text. The test credits the 20 itself, so OK
		// resumes the 20-diamond purchase and the balance drops from 30 back to 10.
		SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.Save("TAPJOY_GEMS_EARNED", 20u);
		Send("POPUP_TAPJOY_CONFIRMATION");
		Assert.Equal("You earned 20 free Death Diamonds!", Text("Popup_TapJoy_Confirmation/Body"));
		Inventory.currencyHard += 20;
		Game.Press("Popup_TapJoy_Confirmation/OKButton");
		Assert.Equal(10, Inventory.currencyHard);
		Assert.Equal(5, Inventory.GetReviveCount());
	}

	[Fact]
	public void DiamondsBoughtFromTheSuggestionPayForThePurchaseTheyWereShortFor()
	{
		OpenStore();
		Game.Press("5 Revives");
		AInAppPurchase.AnswerPaid = true;
		try
		{
			// The 50-diamond pack is paid from the shortage offer and the interrupted purchase
			// completes: 10 + 50 - 20 = 40, and the resume state returns to none.
			BriteviaActionSender.SendBriteviaAction("TRY_IAP_STOREITEMDATA_HC0", GameObject.Find("Popup_StoreItemData_HC"));
			Engine.Run(3);
		}
		finally { AInAppPurchase.AnswerPaid = false; }
		Assert.Equal(10 + 50 - 20, Inventory.currencyHard);
		Assert.Equal(5 + 1, Inventory.GetReviveCount());
		Assert.Equal("You purchased 5 Revives!", StoreUtilities.Instance.purchaseAffirmationMessageRef.Text);
		Assert.Equal(TapJoyPurchaseState.TapJoy_None, StoreData.Instance.purchaseState);
	}

	[Fact]
	public void ACardWithNoDiamondPriceIsPaidInSkullsOrOffersTheSkullPackThatCoversIt()
	{
		OpenStore();
		// At 500 skulls, the 600-skull card opens the skull offer, caching the 2000-skull pack and
		// the 100 still short.
		Game.Press("3 Flux Vials");
		Assert.NotNull(GameObject.Find("Popup_StoreItemData"));
		Assert.Equal(2000, ((StoreItemData)Game.Cached("STOREITEMDATA_IAP")).itemQuantity);
		Assert.Equal("You need 100 more Skulls.", Game.Cached("STRING_POPUP_STOREITEMDATA"));
		Send("STOREITEMDATA_IAP_CANCEL_PRESSED");

		// With 1000 skulls the card is paid in skulls only, leaving 400 with diamonds untouched.
		Inventory.currencySoft = 1000;
		Game.Press("3 Flux Vials");
		Assert.Equal(400, Inventory.currencySoft);
		Assert.Equal(10, Inventory.currencyHard);
		Assert.Equal(3, Inventory.consumables.Find(c => c.Uid == 602).Count);
	}

	[Fact]
	public void TheSuperPackIsBoughtWithDiamondsRevealedAndAddedAndTheEliteOffersDiamondsWhenShort()
	{
		OpenStore();
		// 100 diamonds covers the super pack, which costs 30.
		Inventory.currencyHard = 100;
		int items = Inventory.equipment.Count;
		Game.Press("Super Pack");
		BriteviaScrollList cards = GameObject.Find("PopupSuperScratchToReveal/CardList").GetComponent<BriteviaScrollList>();
		Assert.Equal(4, cards.ItemCount);
		// The first card shown before buying must be among the four items added.
		EquipmentInstance shown = cards.GetItem(0).gameObject.GetComponentInChildren<BaseEquipmentCard>().Equipment;
		Game.Press("PopupSuperScratchToReveal/GetButton");
		Assert.Null(GameObject.Find("PopupSuperScratchToReveal/GetButton"));
		Assert.True(Engine.RunUntil(() => GameObject.Find("PopupSuperScratchToReveal/ContinueButton") != null, 30));
		Assert.Equal(items + 4, Inventory.equipment.Count);
		Assert.Contains(shown, Inventory.equipment);
		Assert.Equal(70, Inventory.currencyHard);
		Assert.Null(GameObject.Find("PopupSuperScratchToReveal/CardList/ScratchCover(Clone)/Lock_Background_BriteviaSprite"));
		Assert.Equal("Super Pack Received!", Text("PopupSuperScratchToReveal/Popup_Header_Label_BriteviaText"));

		// Continuing draws a new set of four and leaves the pack unmarked as bought.
		Game.Press("PopupSuperScratchToReveal/ContinueButton");
		Engine.Run(6);
		Assert.Equal(4, cards.ItemCount);
		Assert.NotSame(shown, cards.GetItem(0).gameObject.GetComponentInChildren<BaseEquipmentCard>().Equipment);
		Assert.False(StoreData.Instance.m_DidPurchaseNonFreePack[0]);

		// At 70 diamonds the elite pack cannot be paid, so the diamond offer opens and nothing is
		// charged.
		Game.Press("Elite Pack");
		Game.Press("PopupEliteScratchToReveal/GetButton");
		Assert.NotNull(GameObject.Find("Popup_StoreItemData_HC"));
		Assert.Equal(70, Inventory.currencyHard);
	}

	/// <summary>
	/// Writes a time into row 0 of the pack timestamps, which these tests read as the super pack,
	/// in second, minute, hour, day, month, year order.
	/// </summary>
	static void StampSuperPack(DateTime time)
	{
		int[] stamp = { time.Second, time.Minute, time.Hour, time.Day, time.Month, time.Year };
		for (int i = 0; i < 6; i++) StoreData.Instance.m_EquipmentPackDateTimes[0, i] = stamp[i];
	}

	[Fact]
	public void APacksShownCardStaysSixHoursThenTheTimerDrawsAnother()
	{
		Game.Boot();
		// A stamp two hours old and a stored card (UID 102, rarity 5) are written before the store
		// loads. The shown card therefore comes from StoreData, and four of the six hours remain,
		// shown as 03:59 once seconds pass.
		StampSuperPack(DateTime.Now.AddHours(-2));
		StoreData.Instance.m_VisibleEquipmentCards[0, 0] = 102;
		StoreData.Instance.m_VisibleEquipmentCards[0, 1] = 5;
		Application.LoadLevel("Store");
		Assert.True(Engine.RunUntil(() => StoreProcess.StoreOpen, 300));
		BriteviaScrollList cards = GameObject.Find("PopupSuperScratchToReveal/CardList").GetComponent<BriteviaScrollList>();
		EquipmentInstance shown = cards.GetItem(0).gameObject.GetComponentInChildren<BaseEquipmentCard>().Equipment;
		Assert.Equal(102, shown.baseType.UID);
		Assert.Equal(5, shown.rarity);
		Assert.StartsWith("03:59:", Card("Super Pack").transform.Find("PackTimer(Clone)").GetComponent<BriteviaText>().Text);

		// A stamp seven hours old is past the six-hour window, so within six frames a new card
		// with a different rarity is drawn and stored. The 04:59 reading matches 6 - (7 - 6) = 5
		// hours left, counted from the stamp.
		StampSuperPack(DateTime.Now.AddHours(-7));
		Engine.Run(6);
		Assert.NotEqual(5, cards.GetItem(0).gameObject.GetComponentInChildren<BaseEquipmentCard>().Equipment.rarity);
		Assert.Equal(StoreData.Instance.m_VisibleEquipmentCards[0, 1], cards.GetItem(0).gameObject.GetComponentInChildren<BaseEquipmentCard>().Equipment.rarity);
		Assert.StartsWith("04:59:", Card("Super Pack").transform.Find("PackTimer(Clone)").GetComponent<BriteviaText>().Text);
	}

	[Fact]
	public void UnderTheCheatsTestLocalizationThePackTimersNameNoPackAndRunWithoutFault()
	{
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Game.Boot();
		// Test localization is switched on and console output captured, then both are restored in
		// finally. Any logged [Exception] fails the test.
		StringUtils.m_TestLoc = true;
		Console.SetOut(log);
		try
		{
			Application.LoadLevel("Store");
			Assert.True(Engine.RunUntil(() => StoreProcess.StoreOpen, 300));
			Engine.Run(10);
		}
		finally
		{
			Console.SetOut(console);
			StringUtils.m_TestLoc = false;
		}
		Assert.DoesNotContain("[Exception]", log.ToString());
	}

	[Fact]
	public void PackDrawsFollowTheStrongestEnemyBeatenAndCharmsComeCommon()
	{
		Game.Boot();
		StoreEquipmentPackMenu menu = new GameObject("Pack").AddComponent<StoreEquipmentPackMenu>();
		EquipmentGroup[] groups = new DataBundleRecordKey("SuperPackItems").InitializeRecords<EquipmentGroup>();
		// Before any progress, 200 draws never give UID 102.
		Assert.DoesNotContain(Enumerable.Range(0, 200).Select(i => menu.GetRandom(groups)), e => e.baseType.UID == 102);

		// Completing the Behemoth mission raises the highest enemy level beaten to 4, after which
		// the same draws do give UID 102.
		CurrentGauntlet.instance.SetCurrentGauntlet(0, 0, GauntletList.kBehemothMission);
		LevelLoader.instance.LoadNextGauntlet();
		Assert.Equal(4, PlayerStats.instance.HighestLevelEnemyDefeated);
		Assert.Contains(Enumerable.Range(0, 200).Select(i => menu.GetRandom(groups)), e => e.baseType.UID == 102);

		// A draw from the accessory group for 401 always comes out common.
		EquipmentGroup[] charms = new DataBundleRecordKey("SuperPackFeatured").InitializeRecords<EquipmentGroup>().Where(g => g.equipment.ToString() == "Accessories.401").ToArray();
		Assert.Equal(ERarity.Common, menu.GetRandom(charms).Rarity());
	}

	[Fact]
	public void TheTapjoyCardOpensTheOfferWallSceneWhichReturnsToTheStore()
	{
		OpenStore();
		// The card switches to the TapJoy scene with all sound muted. Within ten frames it returns
		// to the store, with sound restored and diamonds unchanged.
		Game.Press("Free Death Diamonds");
		Assert.Equal("TapJoy", Application.loadedLevelName);
		Assert.Equal(0f, SoundThemeManager.Instance.GlobalVolume);
		Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Store", 10));
		Assert.Equal(1f, SoundThemeManager.Instance.GlobalVolume);
		Assert.Equal(10, Inventory.currencyHard);
	}

	[Fact]
	public void InTheMenuTheTapjoyConfirmationResumesTheCharmSlotPurchase()
	{
		Game.Boot();
		// From the main menu, the charm slot purchase is unaffordable at the default balance, so
		// TapJoy_Charm is recorded as the purchase to resume.
		BriteviaActionSender.SendBriteviaAction("TRY_IAP_CHARMSLOT", GameObject.Find("Menu_Main"));
		Assert.Equal(TapJoyPurchaseState.TapJoy_Charm, StoreData.Instance.purchaseState);
		BriteviaActionSender.SendBriteviaAction("POPUP_TAPJOY_CONFIRMATION", null);
		// With 30 diamonds, the accept button completes the purchase at a cost of 25.
		PlayerInventory.instance.currencyHard = 30;
		BriteviaActionSender.SendBriteviaAction("SIMPLE_TAPJOY_ACCEPT_BUTTON_PRESSED", GameObject.Find("Popup_TapJoy_Confirmation"));
		Assert.True(StoreData.Instance.m_DidPurchaseCharmSlot);
		Assert.Equal(5, PlayerInventory.instance.currencyHard);
		BriteviaActionSender.SendBriteviaAction("QUEUEMACHINE_POP", GameObject.Find("Popup_TapJoy_Confirmation"));
		Assert.Null(GameObject.Find("Popup_TapJoy_Confirmation"));
	}
}
