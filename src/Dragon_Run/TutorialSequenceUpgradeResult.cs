/*
 * Runs a tutorial that gives the player one free card upgrade on the run result screen, once a
 * prerequisite sequence is done. While it is inactive, it counts ended runs in a persistent custom
 * event count held by the manager. If the player upgrades on the result screen on their own first,
 * it marks itself done. It activates on entering the second result screen, once enough runs have
 * been counted. The activation coroutine picks a card and its slot widgets, forces the slot's
 * price text to the free label, and points at the upgrade button. After resuming, it raises the
 * card level, notifies the server and analytics, shows a closing message, then deactivates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.Monsu.Analytics;
using UnityEngine;

public class TutorialSequenceUpgradeResult : CustomSequence
{

    /// <summary>
    /// Key of the manager's custom event count that holds runs ended while tracking. CanActivate
    /// compares it with trackedRunsToActivate.
    /// </summary>
    protected const string TutorialEventRunsCompletedWhileTracking = "TE_TrackedRunCount";

	/// <summary>
	/// One button and one text per slot. DetermineCardSlot copies the chosen slot's pair into
	/// resultScreenUpgradeButton and freeText.
	/// </summary>
	public BasicUIButton resultScreenFlyingUpgradeButton;
	public BasicUIButton resultScreenItemUpgradeButton;
	public BasicUIButton resultScreenWalkingUpgradeButton;

	public ScalableText freeTextFlyingResultScreen;
	public ScalableText freeTextItemResultScreen;
	public ScalableText freeTextWalkingResultScreen;

    public ScoreScreenUpgradeView resultScreen;
    /// <summary>
    /// 0 for Flying, 1 for Item, 2 for Walking, as set in DetermineCardSlot. Passed to
    /// ShowCardUpgradeVisualSequence.
    /// </summary>
    private int cardSlotIndex;
    private CardDefinition cardToUpgrade;

    private ScalableText freeText;
	private BasicUIButton resultScreenUpgradeButton;

	/// <summary>
	/// Keeps ForceCardBuyTextFree looping. It is set true before the finger prompt and false after
	/// the first yield.
	/// </summary>
	private bool forceFreeText;

    /// <summary>
    /// With the default of 2, the sequence can activate once the tracked count is 2 or more.
    /// </summary>
    public int trackedRunsToActivate = 2;
    private string resultScreenSpeech = "MenuTutorialUpgradeButton";
    private string resultScreenSpeechTwo = "MenuTutorialUpgradeEquipDone";

    /// <summary>
    /// Cleared when the player upgrades unprompted. It is an instance field, not stored through the
    /// manager.
    /// </summary>
    protected bool accumulateRuns = true;

    /// <summary>
    /// Needed so CustomEventOccurredWhileInactive receives run and upgrade events before
    /// activation.
    /// </summary>
    public override bool NotifyOfTutorialEventsWhenInactive {
        get { return true; }
    }

    public override string SequenceRequiredDone {
        get { return typeof(TutorialSequenceBuyCards).ToString(); }
    }

    /// <summary>
    /// Activation needs the base check, at least one selected card that is not evolvable and is
    /// below max level, the second-result-screen event, and enough tracked runs.
    /// </summary>
    public override bool CanActivate(string eventName) {
        bool canActivate = base.CanActivate(eventName);
        if (!canActivate) {
            return false;
        }

        // An empty selection can never activate.
        if (Singleton<GameController>.Instance.SelectedCards.Count == 0) return false;
        bool canAllUpgraded = true;
        foreach (var card in Singleton<GameController>.Instance.SelectedCards) {
            if (Singleton<GameState>.Instance.GetCardLevel(card.ID) < Singleton<GameState>.Instance.GetCardsMaxLevel() &&
                (!(card is EvolvableCardDefinition))) {
                canAllUpgraded = false;
            }
        }
        if (canAllUpgraded) return false;

        canActivate = false;
        if (eventName == "TE_EnteredSecondResultScreen") {
            canActivate = true;
        }

        // Example: with a count of 1 and a threshold of 2, 1 < 2 is true, so the negation is false
        // and activation is refused.
        canActivate = canActivate &&
                    !(mngr.GetCustomEventCount(TutorialEventRunsCompletedWhileTracking) < trackedRunsToActivate);
        
        return canActivate;
    }

    /// <summary>
    /// An unprompted upgrade marks the sequence done and stops further run counting for this
    /// instance.
    /// </summary>
    public override void CustomEventOccurredWhileInactive(string e) {
        if (e == "TE_EnteredResultUpgraded") {
            mngr.MarkCustomSequenceDone(Id);
            accumulateRuns = false;
        }
        if (e == "TE_RunEnded" && accumulateRuns) {
            mngr.SetCustomEventCount(TutorialEventRunsCompletedWhileTracking, mngr.GetCustomEventCount(TutorialEventRunsCompletedWhileTracking) + 1, false);
        }
    }

    public override void Activate(string eventName)
    {
        base.Activate(eventName);
		StartCustomSequenceCoroutine(UpgradeSequenceResultScreen());
    }

	/// <summary>
	/// Rewrites the text every frame while the flag is set, overriding any other write to it in
	/// between.
	/// </summary>
	private IEnumerator ForceCardBuyTextFree() {
		while (forceFreeText) {
            freeText.Text = UtilityFunctions.GetLocalizedStringForIdentifier("CurrencyShopFree");
			yield return null;
		}
	}

    private IEnumerator UpgradeSequenceResultScreen() {
		// DetermineCardSlot also sets freeText and resultScreenUpgradeButton, which the steps
		// below use.
		if (Singleton<GameController>.Instance.SelectedCards != null) {
			DetermineCardSlot ();
		}

        // Without a card, the sequence reports failure and stops before the UI or the text loop
        // start.
        if (cardToUpgrade == null) {
            Logger.Error("Cant start result screen upgrade tutorial, no valid card found!", false);
            mngr.CustomSequenceFailureOccurred(this);
            yield break;
        }

		// Must be true before the loop starts, or ForceCardBuyTextFree would exit at once.
		forceFreeText = true;

		StartCoroutine (ForceCardBuyTextFree ());

        // Setup Tutorial UI
        TutorialLayerUI tutorialUi = SceneSingletonRequireExisting<MainMenuController>.Instance.tutorialLayer;
        tutorialUi.MakeTutorialUIActive();
        tutorialUi.SetCallback(AdvanceActiveCustomSequenceCoroutine);
        tutorialUi.SetupTextTop(UtilityFunctions.GetLocalizedStringForIdentifier(resultScreenSpeech));
        tutorialUi.SetupFingerTap(resultScreenUpgradeButton);
        freeText.Text = UtilityFunctions.GetLocalizedStringForIdentifier("CurrencyShopFree");

        yield return null;

		// The text loop exits on its next iteration.
		forceFreeText = false;

		
        tutorialUi.MakeTutorialUIActive();
        tutorialUi.SetCallback(AdvanceActiveCustomSequenceCoroutine);

        SceneSingleton<MonsuAnalytics>.Instance.TutorialStepDone("TutorialFreeUpgradeClaimedInResultScreen");
        SceneSingleton<MonsuAnalytics>.Instance.SendAllEvents();

        // The level is raised locally first, then the visual plays and the server is told which
        // card was upgraded.
        int lvl = Singleton<GameState>.Instance.OwnedCards.GetCardLevel(cardToUpgrade.ID);
        Singleton<GameState>.Instance.OwnedCards.SetCardLevel(cardToUpgrade.ID, lvl + 1);

        resultScreen.ShowCardUpgradeVisualSequence(cardSlotIndex, cardToUpgrade);

        Singleton<GameController>.Instance.ServerHandler.TutorialUpgrade(cardToUpgrade.ID);

        mngr.MarkCustomSequenceDone(Id);

        tutorialUi.SetupTextTop(UtilityFunctions.GetLocalizedStringForIdentifier(resultScreenSpeechTwo));
        tutorialUi.SetupForTopButtonClick();

        yield return null;

        // Uses local clock time since the game controller's recorded start.
        TimeSpan timeElapsedFromStart = DateTime.Now - Singleton<GameController>.Instance.TimeWhenStarted;
        int runCount = Singleton<GameController>.Instance.TimesRanDuringSession;
        SceneSingleton<MonsuAnalytics>.Instance.TutorialEnded(runCount, timeElapsedFromStart);

        Deactive();
    }

    /// <summary>
    /// Only selected cards that are below max level and not evolvable qualify. They are keyed by
    /// slot, so Add throws if two qualifying cards share a slot. Priority is Flying, then Item,
    /// then Walking. Appear is never chosen. Example: a maxed Flying card plus a level-1 Walking
    /// card gives Walking with index 2. If nothing matches, the fields keep their earlier values.
    /// </summary>
    private void DetermineCardSlot() {

        var upgradableCards = new Dictionary<CardDefinition.CardSlot, CardDefinition>();
        foreach (var card in Singleton<GameController>.Instance.SelectedCards) {
            if (Singleton<GameState>.Instance.OwnedCards.GetCardLevel(card.ID) < Singleton<GameState>.Instance.GetCardsMaxLevel() &&
                (!(card is EvolvableCardDefinition))) {
                upgradableCards.Add(card.Slot, card);
            }
        }

        if (upgradableCards.ContainsKey(CardDefinition.CardSlot.Flying)) {
            cardSlotIndex = 0;
            resultScreenUpgradeButton = resultScreenFlyingUpgradeButton;
            freeText = freeTextFlyingResultScreen;
            upgradableCards.TryGetValue(CardDefinition.CardSlot.Flying, out cardToUpgrade);
        } else if (upgradableCards.ContainsKey(CardDefinition.CardSlot.Item)) {
            cardSlotIndex = 1;
            resultScreenUpgradeButton = resultScreenItemUpgradeButton;
            freeText = freeTextItemResultScreen;
            upgradableCards.TryGetValue(CardDefinition.CardSlot.Item, out cardToUpgrade);
        } else if (upgradableCards.ContainsKey(CardDefinition.CardSlot.Walking)) {
            cardSlotIndex = 2;
            resultScreenUpgradeButton = resultScreenWalkingUpgradeButton;
            freeText = freeTextWalkingResultScreen;
            upgradableCards.TryGetValue(CardDefinition.CardSlot.Walking, out cardToUpgrade);
        }

    }

}
