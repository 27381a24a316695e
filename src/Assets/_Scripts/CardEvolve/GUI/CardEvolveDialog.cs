/*
 * Lets the player merge the required cards into one evolvable card. ShowForCard stores the
 * definition and runs Setup, which hands each required card id to a prerequisite widget by index.
 * Each widget then calls SetupButtons to refresh the evolve button. A click asks the server to
 * evolve. The callback logs a funnel analytics step and starts a coroutine that plays the effect,
 * refreshes the consumed cards and shows the new card before closing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.Monsu;
using Boomlagoon.Monsu.Analytics;
using System;

/**
 * This is the dialog used for combining the three cards to either Ultimate or Legendary card.
 * Counterpart to the dialog that was used to upgrade existing card (LegendaryAndUltimateUpgradeDialog).
 */
public class CardEvolveDialog : BasicDialog {
	public NewCardsSequence newCardsSequence;
	public CardView cardView;
	public GameObject topicLegendaryCreate;
	public GameObject topicUltimateCreate;
	public GameObject evolveEffectVisuals;
	public ParticleSystem[] evolveEffectParticles;
	public Animation evolveAnimationTarget;
	public AnimationClip evolveAnimation;
	public float timeToWaitAfterEvolveEffects = 1;
	public BasicUIButton evolveButton;

	// The three different prequisites for card merge
	public CardEvolvePrequisiteUI[] prequisites;

	/// <summary>
	/// Set by ShowForCard. Setup, SetupButtons, the click handler and the evolve sequence all read
	/// it.
	/// </summary>
	private EvolvableCardDefinition cardDef;

	/// <summary>
	/// The funnel step name is a prefix plus the evolve count, e.g. ultimate_card_evolved_1 for a
	/// first ultimate.
	/// </summary>
	private const string AnalyticsEventPrefixUltimateCardEvolved = "ultimate_card_evolved_";
	private const string AnalyticsEventPrefixLegendaryCardEvolve = "legendary_card_evolved_";

	public void ShowForCard(EvolvableCardDefinition definition) {
		evolveEffectVisuals.SetActive (false);
		controller.PushDialog (this);
		cardDef = definition;
		Setup ();
	}

	public void Setup() {
		// Update the three cards with correct info.
		if (cardDef.CardsRequiredForMerge == null || prequisites.Length != cardDef.CardsRequiredForMerge.Length) {
			// Reached when the list is null or its count differs from the widget array. Widgets
			// and topics are then left unset, since widgets pair with card ids by index.
			Logger.Error("CRITICAL: card prequisite count doesn't match between UI and card definition for card " + cardDef.Name, false);
			return;
		}

		int prequisiteCounter = 0;
		foreach (string prequisiteCardId in cardDef.CardsRequiredForMerge) {
			prequisites[prequisiteCounter].SetupForCard(prequisiteCardId);
			prequisiteCounter++;
		}

		SetupCommon ();
	}

	public void SetupButtons() {
		// The button is enabled only when DoesPlayerOwnAllRequiredCardsForMerge returns true. Each
		// prerequisite widget calls this method again, so the last call decides.
		bool notEnoughCardsToMerge = Singleton<GameState>.Instance.DoesPlayerOwnAllRequiredCardsForMerge(cardDef, true);

		evolveButton.gameObject.SetActive (true);
		evolveButton.InputEnabled = notEnoughCardsToMerge;
		// Removing before adding keeps one subscription however often this runs.
		evolveButton.InputReceiverClickedListeners -= DoEvolveClicked;
		evolveButton.InputReceiverClickedListeners += DoEvolveClicked;

		// Samples the evolve animation at time zero so the visuals show its first frame.
		UtilityFunctions.SampleAnimationOneFrameWithNormalizedTime (evolveAnimationTarget, evolveAnimation, 0);
	}

	private void SetupCommon() {
		bool isLegendary = cardDef.Type == CardDefinition.CardType.Legendary;
		topicLegendaryCreate.SetActive (isLegendary);
		topicUltimateCreate.SetActive (!isLegendary);
	}

	private void DoEvolveClicked(BasicInputReceiver ir) {
		// Ownership is checked again at click time rather than relying on the button's enabled
		// state.
		if(!Singleton<GameState>.Instance.DoesPlayerOwnAllRequiredCardsForMerge(cardDef, true)) {
			Logger.Error("tried to evolve without having prequisites for it!", false);
			return;
		}
		InputEnabled = false;
		Singleton<GameController> .Instance.LoadingScreen.GetLoadingScreen(LoadingScreenHandler.LoadingScreenType.Light).ShowLoadingScreen(false);
		Singleton<GameController>.Instance.ServerHandler.EvolveCard (cardDef, CardEvolveDone);
	}

	private void CardEvolveDone(bool success, string cardThatWasEvolved) {
		Singleton<GameController>.Instance.LoadingScreen.GetLoadingScreen(LoadingScreenHandler.LoadingScreenType.Light).HideLoadingScreen(false);
		InputEnabled = true;

		// Send analytics event for this
		EvolvableCardDefinition evolvedCardDefinition = CardDefinitions.GetDefinitionForCardId(cardThatWasEvolved) as EvolvableCardDefinition;
		// Ultimate and FireHero share the ultimate prefix; every other type uses the legendary
		// prefix.
		string funnelStepNamePrefix = evolvedCardDefinition.Type == CardDefinition.CardType.Ultimate || evolvedCardDefinition.Type == CardDefinition.CardType.FireHero
			? AnalyticsEventPrefixUltimateCardEvolved : AnalyticsEventPrefixLegendaryCardEvolve;
		// we need to check how many legendaries anyone has evolved already so that we can log the funnel step in analytics accordingly
		int numOwnedEvolvedCards = 0;
		// Same-type evolvable cards already owned, excluding the new one, give the step number.
		// E.g. owning two other legendaries logs legendary_card_evolved_3.
		var definitions = CardDefinitions.GetEvolvableDefinitions();
		foreach(EvolvableCardDefinition definition in definitions) {
			// if the card is a card that was just evolved, we don't count it from owned cards count.
			if(definition.ID == cardThatWasEvolved)
				continue;
			// Only consider same type card for the count.
			if(definition.Type != evolvedCardDefinition.Type)
				continue;
			if(Singleton<GameState>.Instance.OwnedCards.DoesCardEntryExist(definition.ID)) {
				numOwnedEvolvedCards++;
			}
		}
		SceneSingleton<MonsuAnalytics>.Instance.EvolveFunnelStepDone (funnelStepNamePrefix + (numOwnedEvolvedCards + 1));
		SceneSingleton<MonsuAnalytics>.Instance.SendAllEvents ();

		StartCoroutine(EvolveSequence(cardThatWasEvolved));
	}

	private IEnumerator EvolveSequence(string cardThatWasEvolved) {
		// Input stays off through the animation and the wait after it.
		InputEnabled = false;

		evolveEffectVisuals.SetActive (true);
		evolveAnimationTarget.Play(evolveAnimation.name);
		UtilityFunctions.OptionalPlayParticles(evolveEffectParticles);

		yield return StartCoroutine(UtilityFunctions.WaitforAnimationToFinish(evolveAnimationTarget, evolveAnimation.name));
		yield return new WaitForSeconds(timeToWaitAfterEvolveEffects);

		InputEnabled = true;

		// Consumed cards left at level zero are deselected, and every consumed card's view is
		// refreshed.
		foreach(string requirement in cardDef.CardsRequiredForMerge) {
			CardDefinition def = CardDefinitions.GetDefinitionForCardId(requirement);
			int stillOWned = Singleton<GameState>.Instance.OwnedCards.GetCardLevel(requirement);
			if (stillOWned == 0) {
				Singleton<GameController>.Instance.DeselectCard (def);
			}
			cardView.RefreshCard(def, true);
		}
		List<CardDefinition> newCards = new List<CardDefinition>();
		newCards.Add(CardDefinitions.GetDefinitionForCardId(cardThatWasEvolved));

		List<string> cardIdList = new List<string>();
		cardIdList.Add(cardThatWasEvolved);

		var dict = new Dictionary<string, int>();
		dict[cardThatWasEvolved] = 1;
		// The dialog closes only after the new-card sequence finishes, and the evolved card's view
		// is refreshed first.
		newCardsSequence.ShowCardOpenSequence(newCards, () => {
			this.cardView.RefreshCard(this.cardDef, true);
			this.Close();
		});
	}
}
