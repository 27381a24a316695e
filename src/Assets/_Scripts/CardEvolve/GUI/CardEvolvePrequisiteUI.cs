/*
 * Shows one required card of the evolve dialog as not owned, needing an upgrade, or ready.
 * SetupForCard picks the state by comparing the uncapped card level with the configured level
 * needed. It then rebuilds the card visual and has the dialog refresh its evolve button. An
 * upgrade asks the server for max level, plays the upgrade and star animations, then reruns
 * SetupForCard.
 */
using UnityEngine;
using Boomlagoon.Monsu.Analytics;
using System.Collections;
using System.Collections.Generic;

public class CardEvolvePrequisiteUI : BasicInputReceiver {
	public CardEvolveDialog evolveDialog;
	public CardPrefabsList prefabs;
	public UpgradeSequence upgradeSequence;
	public GameObject cardVisualsParentNode;
	public GameObject notOwnedGraphics;
	public GameObject prequisiteOkGraphics;
	public GameObject upgradeNeeded;
	public BasicUIButton cardNeedButton;
	public ScalableText cardNeedCountText;
	public BasicUIButton upgradeButton;
	public ScalableText upgradeCostText;

	private CardDefinition cardDef;
	private bool canBeUpgradedWithCoins;
	private CardUIEntry cardUI;

	public void SetupForCard(string cardId) {
		cardDef = CardDefinitions.GetDefinitionForCardId (cardId);
		// Evolvable cards cannot be upgraded with coins, so for them the upgrade button stays
		// hidden.
		canBeUpgradedWithCoins = !(cardDef is EvolvableCardDefinition);
		int cardCount = Singleton<GameState> .Instance.GetUncappedCardLevel(cardId);
		int neededCount = Singleton<GameState> .Instance.ConfigurationData.GetNumberOfCardLevelsRequiredWhenUsedInEvolve();

		// Below the needed level, a level of zero or a card count under the max-level upgrade cost
		// shows as not owned; otherwise the card needs an upgrade. E.g. at level 3 of 5 needed
		// with an upgrade cost of 50, 40 cards shows not owned and 60 shows needing an upgrade.
		if (cardCount < neededCount) {
			if(cardCount == 0 || Singleton<GameState>.Instance.GetCardCount(cardId) < Singleton<GameState>.Instance.GetCostToUpgradeCardToMaxLevel(cardId)) {
				SetupNotOwned();
			}
			else {
				SetupUpgradeNeeded();
			}
		}
		else {
			SetupReadyToEvolve();
		}
		// Each widget refreshes the dialog's evolve button after its own setup.
		evolveDialog.SetupButtons();
	}

	public void SetupNotOwned() {
		notOwnedGraphics.SetActive(true);
		prequisiteOkGraphics.SetActive(false);
		upgradeNeeded.SetActive(false);
		int cardsNeeded = Singleton<GameState>.Instance.GetCostToUpgradeCardToMaxLevel(cardDef.ID);
		// A negative cost hides the card-need button; otherwise the button shows the cost with
		// thousands separators.
		if(cardsNeeded < 0) {
			cardNeedButton.gameObject.SetActive(false);
		}
		else {
			cardNeedButton.gameObject.SetActive(true);
			cardNeedCountText.Text = cardsNeeded.ToString("N0");
		}
		SetupCard();
	}

	public void SetupUpgradeNeeded() {
		notOwnedGraphics.SetActive(false);
		prequisiteOkGraphics.SetActive(false);
		upgradeNeeded.SetActive(true);

		int cardLevel = Singleton<GameState>.Instance.GetCardLevel(cardDef.ID);
		// The upgrade button shows only for non-evolvable cards below max level, and its label is
		// the total cost to reach max.
		if(canBeUpgradedWithCoins && cardLevel < Singleton<GameState>.Instance.GetCardsMaxLevel()) {
			upgradeButton.gameObject.SetActive(true);
			int totalUpgradeCost = Singleton<GameState>.Instance.GetCostToUpgradeCardToMaxLevel(cardDef.ID);
			upgradeCostText.Text = totalUpgradeCost.ToString("N0");
			upgradeButton.InputReceiverClickedListeners -= UpgradeButtonClicked;
			upgradeButton.InputReceiverClickedListeners += UpgradeButtonClicked;
		}
		else {
			upgradeButton.gameObject.SetActive(false);
		}
		SetupCard();
	}

	public void SetupReadyToEvolve() {
		notOwnedGraphics.SetActive(false);
		prequisiteOkGraphics.SetActive(true);
		upgradeNeeded.SetActive(false);
		SetupCard();
	}

	private void SetupCard() {
		// Any earlier card visual is destroyed first, so repeated setups leave one card under the
		// parent node.
		if (cardUI != null) {
			Destroy(cardUI.gameObject);
		}
		cardUI = BasicCardInfo.CreateCardFromDefinition(cardDef.ID, this.prefabs).GetComponent<CardUIEntry>();
		cardUI.transform.localPosition = Vector3.zero;
		cardUI.transform.localScale = Vector3.one;
		UtilityFunctions.SetParentTransformNegatingLocalTransformChanges(this.cardVisualsParentNode.transform, cardUI.transform);
	}

	private void UpgradeButtonClicked(BasicInputReceiver ir) {
		int currentLevel = Singleton<GameState>.Instance.GetCardLevel(cardDef.ID);
		
		// Clicks are ignored at max level or when the card count is below the upgrade cost.
		if (currentLevel >= Singleton<GameState>.Instance.GetCardsMaxLevel()) {
			return;
		}
		int costToUpgradeToMaxLevel = Singleton<GameState>.Instance.GetCostToUpgradeCardToMaxLevel(cardDef.ID);
		if (Singleton<GameState>.Instance.GetCardCount(cardDef.ID) >= costToUpgradeToMaxLevel) {
			DoUpgrade(costToUpgradeToMaxLevel);
		}
	}

	protected void DoUpgrade(int cardCost) {
		// The level gap is taken before the upgrade, so the star animation can show that many new
		// stars.
		int levelDelta = Singleton<GameState>.Instance.GetCardsMaxLevel() - Singleton<GameState>.Instance.GetCardLevel(cardDef.ID);
		Singleton<GameController>.Instance.ServerHandler.UpgradeCardToMaxLevel(cardCost, cardDef.ID, delegate(bool success) {
			// On failure nothing changes. On success, main menu input stays off until
			// DoCardHasUpgradedSequence turns it back on.
			if (!success) return;
			MainMenuController.Instance.disableInput.InputEnabled = false;
			
			int newCost = Singleton<GameState>.Instance.GetCostToUpgradeCardToMaxLevel(cardDef.ID);
			// Also set the upgraded count
			Singleton<GameState>.Instance.OwnedCards.SetCardLevel(cardDef.ID, Singleton<GameState>.Instance.GetCardsMaxLevel());
			
			upgradeSequence.ShowUpgradeSequence(cardDef, () => {
				CardUpgraded(levelDelta);
			});
			
			// Analytics event for the upgraded card.
			SceneSingleton<MonsuAnalytics>.Instance.ItemPurchasedWithCoins("max_card_upgrade", newCost);
		});
	}

	protected void CardUpgraded(int numberOfLevelsAdvanced) {
		if(cardUI == null) return;
		evolveDialog.cardView.RefreshCard(cardDef, false);
		StartCoroutine(DoCardHasUpgradedSequence(numberOfLevelsAdvanced));
	}

	protected IEnumerator DoCardHasUpgradedSequence(int numberOfLevelsAdvanced) {
		cardUI.Info.SetData(cardDef, -1);
		yield return this.StartCoroutine(cardUI.Info.AnimateLastStars(numberOfLevelsAdvanced));

		// SetupForCard reruns to pick the new state and rebuild the visual, then input is
		// restored.
		SetupForCard(cardDef.ID);
		MainMenuController.Instance.disableInput.InputEnabled = true;
	}
}
