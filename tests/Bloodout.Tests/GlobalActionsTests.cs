using UnityEngine;
using Xunit;

public class GlobalActionsTests
{
	static void Send(string action, GameObject sender)
	{
		BriteviaActionSender.SendBriteviaAction(action, sender);
		Engine.Run(1);
	}

	static GameObject Shown(string name)
	{
		return GameObject.Find(name);
	}

	[Fact]
	public void MenuAndPopupActionsShowAndHideTheirObjects()
	{
		Game.Boot();
		Engine.Run(1);
		Assert.NotNull(Shown("Menu_Inventory"));
		Send("MENU_GAUNTLETSELECT", Shown("Menu_Inventory"));
		Assert.NotNull(Shown("Menu_GauntletSelect"));
		Assert.Null(Shown("Menu_Inventory"));
		Assert.NotNull(Shown("Menu_Stats"));
		Assert.Equal(Color.yellow, Shown("Tabs/GauntletSelectTab").GetComponent<BriteviaButton>().RendererColor);
		Send("MENU_STATS_NONE", null);
		Assert.Null(Shown("Menu_Stats"));

		Send("POPUP_STOREITEMDATA", null);
		Send("POPUP_STOREITEMDATA_HC", null);
		Assert.NotNull(Shown("Popup_StoreItemData_HC"));
		Send("QUEUEMACHINE_POP", null);
		Assert.Null(Shown("Popup_StoreItemData_HC"));
		Assert.NotNull(Shown("Popup_StoreItemData"));
		Send("POPUP_NONE", null);
		Assert.Null(Shown("Popup_StoreItemData"));

		Send("POPUP_SOCIAL", null);
		Assert.Contains("PlayHaven more_games", AAds.Requests);
	}

	[Fact]
	public void BuyingEquipmentChargesItsCurrencyOrOffersThePacksThatCoverTheGap()
	{
		string folder = Game.NewSaveFolder();
		Game.Boot(folder);
		PlayerStats.instance.AddXP(PlayerStats.instance.GetXpRequired(3));
		Send("MENU_GAUNTLETSELECT", null);
		Send("MENU_INVENTORY", null);
		Game.Press("Pipe Cleaver/ArmamentCard/ViewButton");
		Assert.Equal(750, Game.Cached("EQUIPMENTINSTANCE_IAP_COST"));
		Assert.Equal("Buy for 750▲?", Game.Cached("EQUIPMENTINSTANCE_IAP_COST_TAG"));
		GameObject popup = Shown("Popup_Purchase_Equipment");
		Assert.NotNull(popup);

		Send("TRY_IAP_EQUIPMENTCARD", popup);
		Assert.Equal(500, PlayerInventory.instance.currencySoft);
		Assert.Equal(TapJoyPurchaseState.TapJoy_Equipment, StoreData.Instance.purchaseState);
		Assert.True(((StoreItemData)Game.Cached("STOREITEMDATA_SC0_IAP")).itemQuantity >= 250);
		Assert.NotNull(Shown("Popup_StoreItemData_2SC"));
		Send("STOREITEMDATA_IAP_CANCEL_PRESSED", popup);
		Assert.Equal(TapJoyPurchaseState.TapJoy_None, StoreData.Instance.purchaseState);

		PlayerInventory.instance.currencySoft = 1000;
		Send("TRY_IAP_EQUIPMENTCARD", popup);
		Assert.Equal(250, PlayerInventory.instance.currencySoft);
		Assert.True(PlayerInventory.instance.OwnsEquipment(101));
		Engine.Run(35);
		Game.Boot(folder);
		Assert.True(PlayerInventory.instance.OwnsEquipment(101));
	}

	[Fact]
	public void HardCurrencyPurchasesTakeDiamondsOrOfferTwoDiamondPacks()
	{
		Game.Boot();
		PlayerStats.instance.AddXP(PlayerStats.instance.GetXpRequired(5));
		SingletonSpawningMonoBehaviour<BriteviaPersistentDataCache>.Instance.Save("EQUIPMENTINSTANCE_IAP", Game.Item(102, EquipmentInstance.kRareStart));
		Send("TRY_IAP_EQUIPMENTCARD", null);
		Assert.Equal(50, ((StoreItemData)Game.Cached("STOREITEMDATA_HC0_IAP")).itemQuantity);
		Assert.Equal(150, ((StoreItemData)Game.Cached("STOREITEMDATA_HC1_IAP")).itemQuantity);
		Assert.Equal("You need 30 more Death Diamonds.", Game.Cached("STRING_POPUP_STOREITEMDATA"));
		Assert.NotNull(Shown("Popup_StoreItemData_HC"));

		PlayerInventory.instance.currencyHard = 100;
		Send("TRY_IAP_EQUIPMENTCARD", null);
		Assert.Equal(60, PlayerInventory.instance.currencyHard);
		Assert.True(PlayerInventory.instance.OwnsEquipment(102));

		Send("TRY_IAP_CHARMSLOT", null);
		Assert.Equal(35, PlayerInventory.instance.currencyHard);
		Assert.True(StoreData.Instance.m_DidPurchaseCharmSlot);
	}

	[Fact]
	public void ARealMoneyPurchaseStaysUnpaidUntilTheBillingCompletesItThenAnswersOnce()
	{
		Game.Boot();
		Engine.Run(1);
		StoreItemData pack = DataBundleRuntime.Instance.InitializeRecord<StoreItemData>(StoreItemDatabase.instance.storeItemData, "10");
		int answers = 0;
		ProcessIAP.TransactionStatus result = ProcessIAP.TransactionStatus.IAP_Invalid;
		IAPManager.Instance.TryIAP(pack, (status, data) => { answers++; result = status; });
		Engine.Run(10);
		Assert.Equal(0, answers);
		Assert.Equal("com.bloodout.hc_small", AInAppPurchase.Requests[AInAppPurchase.Requests.Count - 1]);

		((CInAppPurchase_Android)GlobalData.Instance.IAP.Plugin).TransactionState = (ICInAppPurchase.TRANSACTION_STATE)2;
		Engine.Run(5);
		Assert.Equal(1, answers);
		Assert.Equal(ProcessIAP.TransactionStatus.IAP_Success, result);
	}
}
