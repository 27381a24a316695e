/*
 * A modal for previewing and buying one customization item. Show hides buttonsToDisableOnShow and
 * wires the close button; it wires the buy button only for non-HONOR items. Setup then fills in
 * the texts, the price and the hero preview. Buy hands price and currency to
 * MainMenuController.DoNonIapBuySequence, which calls DoItemPurchase back with coin, gem and honor
 * amounts. DoItemPurchase debits the wallet, blocks input behind a loading screen and asks the
 * server to unlock the item, and ItemPurchaseDone handles the reply. Hide restores the buttons and
 * resets the preview to the selected customizations. The back button is bound while the view is
 * enabled.
 */
using System.Collections.Generic;
using Boomlagoon.Monsu.Analytics;
using UnityEngine;

/// <summary>
/// Class describing the basic functionalities of viewing and buying a new selected customization item.
/// </summary>
public class CustomizationItemView : BasicInputReceiver
{
	public GameObject[] buttonsToDisableOnShow;
	public BasicUIButton closeButton;
	public BasicUIButton buyButton;
	public ScalableText itemPrice;
	public CustomizationView customizationView;
	public GameObject CoinIcon;
	public GameObject GemIcon;
	public BasicInputReceiver disableInput;
	public AudioClip itemBoughtAudio;

	public ScalableText customizationDescriptionText;
	public ScalableText customizationNameText;

	/// <summary>
	/// Set by Setup and read by Buy and the purchase callbacks, so these always refer to the item
	/// last shown.
	/// </summary>
	protected string itemId;
	protected GameConfigurationData.CustomizationItemDefinition itemDefinition;

	/// <summary>
	/// Show the specified item.
	/// </summary>
	/// <param name="item">Item to show.</param>
	public void Show(string item)
	{
		foreach (GameObject button in buttonsToDisableOnShow)
		{
			button.SetActive(false);
		}

		gameObject.SetActive(true);

		// Removing before adding keeps a single subscription across repeated Show calls.
		closeButton.InputReceiverClickedListeners -= Hide;
		closeButton.InputReceiverClickedListeners += Hide;

		GameConfigurationData.CustomizationItemDefinition daDev = Singleton<GameState>.Instance.ConfigurationData.GetCustomizationItemDefinition(item);

		if (daDev.currency != Wallet.Currency.HONOR)
		{
			buyButton.gameObject.SetActive(true);
			buyButton.InputReceiverClickedListeners -= Buy;
			buyButton.InputReceiverClickedListeners += Buy;
		}
		else
		{
			buyButton.gameObject.SetActive(false);
		}

		MonsuAnalytics.Instance.OpenedNewView(gameObject.name);

		Setup(item);
	}

	public void Buy(BasicInputReceiver ir)
	{
		// Uses the definition stored by the last Setup call.
		int price = itemDefinition.price;
		Wallet.Currency currency = itemDefinition.currency;

		MainMenuController.Instance.DoNonIapBuySequence(currency, price, DoItemPurchase);
	}

	/// <summary>
	/// Hides the item selling view.
	/// </summary>
	public void Hide(BasicInputReceiver ir = null)
	{
		closeButton.InputReceiverClickedListeners -= Hide;

		foreach (GameObject button in buttonsToDisableOnShow)
		{
			button.SetActive(true);
		}

		customizationView.heroPreview.ClearCustomizations();

		Dictionary<string, string> selectedCustomizations = Singleton<GameController>.Instance.SelectedCustomizations;

		customizationView.heroPreview.SetupCustomizationItemsFromList(selectedCustomizations);

		gameObject.SetActive(false);
	}

	protected override void OnEnable()
	{
		base.OnEnable();

		SceneSingleton<BackButtonManager>.Instance.SetBackButtonAction(BackbuttonClicked);
	}

	protected override void OnDisable()
	{
		base.OnDisable();

		SceneSingleton<BackButtonManager>.Instance.RemoveBackButtonAction(BackbuttonClicked);
	}

	private void BackbuttonClicked()
	{
		Hide();
	}

	protected void DoItemPurchase(int coinsCost, int gemsCost, int honor)
	{
		Wallet wallet = Singleton<GameState>.Instance.Wallet;

		// Costs are passed negated to take them off the balances before the server call; the honor
		// amount is not used here.
		wallet.ModifyBalanceForCurrency(Wallet.Currency.COINS, -coinsCost);
		wallet.ModifyBalanceForCurrency(Wallet.Currency.GEMS, -gemsCost);

		Singleton<GameController>.Instance.LoadingScreen.GetLoadingScreen(LoadingScreenHandler.LoadingScreenType.Light).ShowLoadingScreen(false);

		// Input stays off until ItemPurchaseDone turns it back on.
		disableInput.InputEnabled = false;

		Singleton<GameController>.Instance.ServerHandler.UnlockCustomizationItem(coinsCost, gemsCost, itemId, Singleton<GameController>.Instance.SelectedCustomizations,
			(bool succ) =>
			{
				ItemPurchaseDone(succ, coinsCost, gemsCost);
			});
	}

	protected void ItemPurchaseDone(bool successful, int coinsUsed, int gemsUsed)
	{
		Singleton<GameController>.Instance.LoadingScreen.GetLoadingScreen(LoadingScreenHandler.LoadingScreenType.Light).HideLoadingScreen(false);

		if (disableInput != null)
		{
			disableInput.InputEnabled = true;
		}

		// After a failed unlock the loading screen is gone and input is back, but the view stays
		// open.
		if (!successful)
		{
			return;
		}

		UtilityFunctions.OptionalPlayAudio(itemBoughtAudio);

		// Equipping through the view updates the preview and the entry for this item's category in
		// SelectedCustomizations.
		customizationView.SetCustomizationItem(itemId);
		Singleton<EventController>.Instance.EventOccurred(GameEvent.CustomizationItemBought, itemId);

		MonsuAnalytics.Instance.ItemPurchasedWithCoins(itemId, itemDefinition.price, "customization");

		// A nonzero gem amount means gems covered part of the cost, which is reported as a
		// conversion.
		if (gemsUsed > 0)
		{
			MonsuAnalytics.Instance.GemsConvertedToCoins(gemsUsed);
		}

		// Hide rebuilds the preview from SelectedCustomizations, which now hold this item. Refresh
		// then runs Setup on every button.
		Hide();
		customizationView.Refresh();
	}

	protected void Setup(string item)
	{
		itemId = item;

		itemDefinition = Singleton<GameState>.Instance.ConfigurationData.GetCustomizationItemDefinition(itemId);

		// With no definition, the texts, the preview and the price keep their previous values.
		if (itemDefinition == null)
		{
			Logger.Error("no item definition found for identifier " + item);
			return;
		}

		customizationDescriptionText.Text = UtilityFunctions.GetLocalizedStringForIdentifier(itemDefinition.descriptionID);
		customizationNameText.Text = UtilityFunctions.GetLocalizedStringForIdentifier(itemDefinition.nameID);

		GameConfigurationData.CustomizationItemDefinition def = Singleton<GameState>.Instance.ConfigurationData.GetCustomizationItemDefinition(itemId);
		CustomizationItem customizationItem = CustomizationItemList.Instance.GetItemPrototypeForID(def.prefabID);
		customizationView.heroPreview.SetCustomizationItemFromPrototype(customizationItem);

		switch (itemDefinition.currency)
		{
			case Wallet.Currency.COINS:
				CoinIcon.SetActive(true);
				GemIcon.SetActive(false);
				break;
			case Wallet.Currency.GEMS:
				CoinIcon.SetActive(false);
				GemIcon.SetActive(true);
				break;
			case Wallet.Currency.HONOR:
				// HONOR items return before the price line, so the price text is not updated.
				return;
		}

		itemPrice.Text = itemDefinition.price.ToString();
	}
}
