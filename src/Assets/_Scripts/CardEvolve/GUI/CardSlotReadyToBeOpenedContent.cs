/*
 * Fills the ready-to-open part of the slot dialog. Setup stores the card and slot entry, wires the
 * close and open buttons, picks the description by card type and shows each friend who gave an
 * unlock. The open button shows a loading screen and asks the server to open the slot. The
 * callback hides the loading screen, logs the unlock, closes the dialog and refreshes the card.
 */
using System;

using UnityEngine;
using Boomlagoon.Monsu.Analytics;

/**
 * Part of the dialog CardSlotLockedDialog, which is displayed when the card slot has been unlocked
 * of enough unlocks and the player has decided to enter slot opening mode.
 */
public class CardSlotReadyToBeOpenedContent : MonoBehaviour {
	public CardSlotLockedDialog parentDialog;
	public CardView cardView;
	public BasicUIButton closeDialog;
	public BasicUIButton openSlotButton;
	public SocialUserPictureAndNameUI[] userEntries;
	public ScalableText description;

	private EvolvableCardDefinition cardDef;
	private CardSlotManager.CardSlotEntry slotEntry;

	public void Setup(EvolvableCardDefinition c, CardSlotManager.CardSlotEntry e) {
		cardDef = c;
		slotEntry = e;
		closeDialog.InputReceiverClickedListeners -= CloseDialog;
		closeDialog.InputReceiverClickedListeners += CloseDialog;

		openSlotButton.InputReceiverClickedListeners -= OpenSlotButtonClicked;
		openSlotButton.InputReceiverClickedListeners += OpenSlotButtonClicked;

		// Ultimate and FireHero cards use the ultimate text; any other type uses the legendary
		// one.
		description.Text = UtilityFunctions.GetLocalizedStringForIdentifier (
			cardDef.Type == CardDefinition.CardType.Ultimate || cardDef.Type == CardDefinition.CardType.FireHero ? "CardEvolveUltimateSlotOpen" : "CardEvolveLegendarySlotOpen");

		// Friends fill entries in unlock order. Unlocks beyond the entry count are skipped, and
		// entries past the unlock count are left as they were.
		if (slotEntry.Unlocks != null) {
			int unlockCounter = 0;
			foreach (string monsuId in slotEntry.Unlocks) {
				if (unlockCounter < userEntries.Length) {
					userEntries [unlockCounter].Setup (Singleton<GameController>.Instance.SocialController.GetFriendByMonsuId (monsuId));
				}
				++unlockCounter;
			}
		}
	}

	// clickers :D
	private void CloseDialog (BasicInputReceiver ir) {
		parentDialog.Close ();
	}

	public void OpenSlotButtonClicked(BasicInputReceiver ir) {
		Singleton<GameController>.Instance.LoadingScreen.GetLoadingScreen(LoadingScreenHandler.LoadingScreenType.Light).ShowLoadingScreen(false);
		Singleton<GameController>.Instance.ServerHandler.OpenSlot (cardDef.ID, OpenSlotDone);
	}

	public void OpenSlotDone(bool success, string cardId) {
		Singleton<GameController>.Instance.LoadingScreen.GetLoadingScreen(LoadingScreenHandler.LoadingScreenType.Light).HideLoadingScreen(false);
		SceneSingleton<MonsuAnalytics>.Instance.SlotUnlocked(cardDef.ID);
		parentDialog.Close ();
		cardView.RefreshCard (cardDef, true);
	}
}
