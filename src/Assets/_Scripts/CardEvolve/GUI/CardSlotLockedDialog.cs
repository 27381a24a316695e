using UnityEngine;
using Boomlagoon.Monsu;
using Boomlagoon.Monsu.Analytics;

/**
 * Dialog displayed when attempting to evolve a card that does not have all the prequisites
 * for evolving. This includes e.g. not enough card levels, or the card slot being not available
 * (even though all three cards would exist).
 */
public class CardSlotLockedDialog : BasicDialog {
	public CardSlotLockedDialogContent lockedContent;
	public CardSlotReadyToBeOpenedContent readyToOpenContent;
	public GameObject legendaryTitle;
	public GameObject ultimateTitle;

	public void ShowForCard(EvolvableCardDefinition definition) {
		Setup (definition);
		controller.PushDialog (this);
		SceneSingleton<MonsuAnalytics>.Instance.SlotUnlockDialogShown (definition.ID);
	}

	public void Setup(EvolvableCardDefinition definition) {
		bool haveEnoughUnlocks = Singleton<GameState>.Instance.CardSlotManager.DoesCardSlotHaveEnoughUnlocks (definition.ID);
		legendaryTitle.gameObject.SetActive (definition.Type == CardDefinition.CardType.Legendary);
		ultimateTitle.gameObject.SetActive (definition.Type != CardDefinition.CardType.Legendary);
		readyToOpenContent.gameObject.SetActive (haveEnoughUnlocks);
		lockedContent.gameObject.SetActive (!haveEnoughUnlocks);

		if (haveEnoughUnlocks) {
			readyToOpenContent.Setup (definition, Singleton<GameState>.Instance.CardSlotManager.GetSlotEntryForCardId (definition.ID));
		} else {
			lockedContent.Setup (definition, Singleton<GameState>.Instance.CardSlotManager.GetSlotEntryForCardId (definition.ID));
		}
	}
}
