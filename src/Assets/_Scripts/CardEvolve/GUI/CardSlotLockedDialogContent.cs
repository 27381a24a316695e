/*
 * Fills the locked-slot part of the slot dialog. Setup stores the card and slot entry. When any
 * social provider is logged in, it shows the online view with friend unlock entries and a
 * missing-unlock count; otherwise it shows the offline view. Both views offer closing and an
 * instant unlock paid in the configured currency. On server success, the instant unlock logs
 * analytics, closes the parent dialog and opens the card's evolve or upgrade view. Asking a friend
 * opens a separate dialog for this card.
 */
using System.Collections.Generic;

using UnityEngine;
using Boomlagoon.Monsu.Analytics;

/**
 * Content part of the parent dialog CardSlotLockedDialog, which is shown when card slot is not unlocked
 * and not enough unlocks have been acquired.
 */
public class CardSlotLockedDialogContent : MonoBehaviour {
	public AskSlotUnlockDialog askForPowderDialog;
	public CardSlotLockedDialog parentDialog;
	public CardView cardView;
	public BasicUIButton closeDialog;
	public BasicUIButton openInstantly;
	public ScalableText slotInstantOpenCost;
	public AskForCardSlotUnlockEntry[] askForUnlockButtons;
	public GameObject onlineView;
	public GameObject offlineView;
	public LocalizedText missingUnlocksText;

	/// <summary>
	/// Both are set by Setup and read later by the click handlers.
	/// </summary>
	private EvolvableCardDefinition cardDef;
	private CardSlotManager.CardSlotEntry slotEntry;

	public void Setup(EvolvableCardDefinition c, CardSlotManager.CardSlotEntry e) {
		slotEntry = e;
		cardDef = c;
		if (Singleton<GameController>.Instance.SocialController.AnySocialProviderLoggedIn ()) {
			SetupForFriendsAvailable ();
		} else {
			SetupForNoFriends ();
		}
	}

	/**
	 * Trigger asking for slot unlock. Used via custom GUI hook, not via events.
	 */
	public void AskForSlotUnlock() {
		askForPowderDialog.AskSlotUnlockForCard (cardDef.ID);
	}

	// setups
	private void SetupForFriendsAvailable() {
		SetupCommon ();
		onlineView.SetActive (true);
		offlineView.SetActive (false);
		PopulateAskCardSlotUnlockEntries ();

		int missingPowderCount = 0;
		if (slotEntry != null && slotEntry.Unlocks != null) {
			// The missing count is the required unlocks minus those gathered, floored at zero.
			// E.g. 3 required and 1 gathered shows 2, and a null entry or list shows 0.
			missingPowderCount = Singleton<GameState>.Instance.CardSlotManager.RequiredUnlocksCount - slotEntry.Unlocks.Count;
		}
		missingPowderCount = Mathf.Max (missingPowderCount, 0);
		missingUnlocksText.Text = UtilityFunctions.GetLocalizationFunctionForIdentifier ("CardEvolveYouAreMissingPowder").Invoke (new object[] { missingPowderCount.ToString ("N0") });
	}

	private void SetupForNoFriends() {
		SetupCommon ();
		onlineView.SetActive (false);
		offlineView.SetActive (true);
	}

	private void SetupCommon() {
		// Each listener is removed before being added, so repeated Setup calls leave one
		// subscription.
		closeDialog.InputReceiverClickedListeners -= CloseDialog;
		closeDialog.InputReceiverClickedListeners += CloseDialog;

		openInstantly.InputReceiverClickedListeners -= OpenInstantlyButtonClicked;
		openInstantly.InputReceiverClickedListeners += OpenInstantlyButtonClicked;

		// The cost label comes from the card-slot-unlock purchase data, cast to the non-IAP type.
		GameConfigurationData.NonIapPurchaseData purchaseData = Singleton<GameState>.Instance.ConfigurationData.GetPurchaseDataForType (PurchaseType.cardSlotUnlock)
			as GameConfigurationData.NonIapPurchaseData;
		slotInstantOpenCost.Text = purchaseData.purchaseCost.ToString ("N0");
	}

	private void PopulateAskCardSlotUnlockEntries () {
		// With no slot entry or unlock list, every entry shows as askable.
		if (slotEntry == null || slotEntry.Unlocks == null) {
			foreach (AskForCardSlotUnlockEntry e in askForUnlockButtons) {
				e.SetupNotUnlocked ();
			}
			return;
		}

		List<string> unlocks = slotEntry.Unlocks;
		int unlocksCounter = 0;
		// First fill the items with unlocks (monsu ID)
		foreach (string monsuId in unlocks) {
			// Gathered unlocks fill entries in order. Unlocks beyond the entry count are skipped
			// but still counted, so the loop below then has nothing left to fill.
			if (unlocksCounter < askForUnlockButtons.Length) {
				askForUnlockButtons [unlocksCounter].SetupAlreadyUnlocked (monsuId);
			}
			++unlocksCounter;
		}

		// Fill the rest of the elements with 'unlock this' elements.
		for (; unlocksCounter < askForUnlockButtons.Length; ++unlocksCounter) {
			askForUnlockButtons [unlocksCounter].SetupNotUnlocked ();
		}
	}

	// clickers ........
	private void CloseDialog (BasicInputReceiver ir) {
		parentDialog.Close ();
	}

	private void OpenInstantlyButtonClicked (BasicInputReceiver ir) {
		GameConfigurationData.NonIapPurchaseData purchaseData = Singleton<GameState>.Instance.ConfigurationData.GetPurchaseDataForType (PurchaseType.cardSlotUnlock)
			as GameConfigurationData.NonIapPurchaseData;
		Wallet.Currency currencyUsed = purchaseData.currencyName;
		// If the cost is affordable, the loading screen shows and the server is asked to unlock
		// with gems. Otherwise the main menu's not-enough-gems prompt shows the cost.
		if (Singleton<GameState>.Instance.Wallet.CanAfford (currencyUsed, purchaseData.purchaseCost)) {
			Singleton<GameController>.Instance.LoadingScreen.GetLoadingScreen(LoadingScreenHandler.LoadingScreenType.Light).ShowLoadingScreen(false);
			Singleton<GameController>.Instance.ServerHandler.GetSlotUnlocksWithGems (cardDef.ID, UnlockedWithGems);
		} else {
			SceneSingletonRequireExisting<MainMenuController>.Instance.NotEnoughGems (purchaseData.purchaseCost);
		}
	}

	private void UnlockedWithGems (bool success) {
		// Nothing is logged, closed or refreshed for a failed unlock.
		if (!success) {
			return;
		}

		SceneSingleton<MonsuAnalytics>.Instance.SlotUnlocked (cardDef.ID);
		Singleton<GameController>.Instance.LoadingScreen.GetLoadingScreen(LoadingScreenHandler.LoadingScreenType.Light).HideLoadingScreen(false);
		parentDialog.Close ();
		cardView.RefreshCard (cardDef, true);
		cardView.ShowEvolveOrUpgradeViewForCard (cardDef);
	}
}
