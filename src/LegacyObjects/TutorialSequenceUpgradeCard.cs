/*
 * Guides the player through upgrading a card in the card collection. While inactive, it counts
 * ended runs in a manager-held counter, and it stops counting once the player upgrades a card
 * without it. After trackedRunsToActivate runs, it activates when the card view is shown in list
 * layout. Without an upgradable card, it first buys a pack shown as free through the server and
 * shows up to three received cards, then upgrades a fixed card ID. It ends by clicking the upgrade
 * button, recording completion and sending tutorial-end analytics.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boomlagoon.Monsu.Analytics;

public class TutorialSequenceUpgradeCard : CustomSequence
{
    /// <summary>
    /// Name of the manager-held counter of runs that ended while this tutorial waited to activate.
    /// </summary>
    protected const string TutorialEventRunsCompletedWhileTracking = "TE_TrackedRunCount";
    public BasicUIButton cardCollectionCardShopButton;
    public BasicUIButton cardBuyButton;
    public BasicUIButton cardOpenContinueButton;
    public BasicUIButton cardShopCloseButton;
    public BasicUIButton cardCollectionUpgradeButton;
    public ScalableText freeTextCardCollection;
    public CardView cardView;
    public List<ScalableText> freeCostTexts;
    public NewCardsSequence cardsSequence;
    /// <summary>
    /// With the default of 2, the tutorial cannot start until two runs have ended while counting
    /// was on.
    /// </summary>
    public int trackedRunsToActivate = 2;

    private List<string> showCardIds = new List<string>();
    private bool forceFreeText = false;
    private ScalableText freeText;
    private string cardCollectionSpeech = "MenuTutorialCardUpgrade";
    private string cardCollectionSpeechTwo = "MenuTutorialUpgradeEquipDone";
    private string cardToUpgradeId = string.Empty;
    /// <summary>
    /// Cleared when the player upgrades a card without the tutorial, which stops any further runs
    /// from being counted.
    /// </summary>
    protected bool accumulateRuns = true;

    /// <summary>
    /// True so that CustomEventOccurredWhileInactive receives events before activation, which is
    /// how ended runs get counted.
    /// </summary>
    public override bool NotifyOfTutorialEventsWhenInactive
    {
        get
        {
            return true;
        }
    }

    public override string SequenceRequiredDone
    {
        get
        {
            return typeof(TutorialSequenceBuyCards).ToString();
        }
    }

    public override bool CanActivate(string eventName)
    {
        bool canActivate = base.CanActivate(eventName);
        if (!canActivate)
        {
            return false;
        }

        if (eventName != "TE_ViewBecameVisible_" + typeof(CardView))
        {
            return false;
        }

        if (cardView.ActiveLayout != CardView.CardViewLayout.List)
        {
            return false;
        }

        // canActivate is already true at this point, so the result depends only on the run counter
        // reaching trackedRunsToActivate.
        canActivate = canActivate && (mngr.GetCustomEventCount(TutorialEventRunsCompletedWhileTracking) >= trackedRunsToActivate);
        return canActivate;
    }

    public override void CustomEventOccurredWhileInactive(string e)
    {
        //check if the player had started to level a card
        if (e == "TE_EnteredCardUpgraded")
        {
            // A card upgrade entered outside the tutorial marks this tutorial done and turns off
            // run counting.
            mngr.MarkCustomSequenceDone(Id);
            accumulateRuns = false;
        }

        if (e == "TE_RunEnded" && accumulateRuns)
        {
            // The counter is read and stored back plus one, so after two ended runs it holds 2.
            mngr.SetCustomEventCount(TutorialEventRunsCompletedWhileTracking, mngr.GetCustomEventCount(TutorialEventRunsCompletedWhileTracking) + 1, false);
        }
    }

    public override void Activate(string eventName)
    {
        base.Activate(eventName);

        // With no upgradable card, the fixed card ID is used and the shop steps run first;
        // otherwise the upgrade steps start at once.
        cardToUpgradeId = Singleton<GameState>.Instance.OwnedCards.GetUpgradableCardId();

        if (string.IsNullOrEmpty(cardToUpgradeId))
        {
            cardToUpgradeId = "36";
            StartCustomSequenceCoroutine(OpenCardShop());
        }
        else
        {
            StartCustomSequenceCoroutine(UpgradeSequenceCardCollection());
        }
    }

    private IEnumerator OpenCardShop()
    {
        TutorialLayerUI tutorialUi = SceneSingletonRequireExisting<MainMenuController>.Instance.tutorialLayer;
        tutorialUi.SetCallback(AdvanceActiveCustomSequenceCoroutine);
        tutorialUi.SetupFingerTap(cardCollectionCardShopButton);
        tutorialUi.MakeTutorialUIActive();
        yield return null;

        cardCollectionCardShopButton.ClickButton(true);

        StartCustomSequenceCoroutine(CardBuySequence());
    }

    /// <summary>
    /// Rewrites every text in freeCostTexts to the localized free label once per frame while
    /// forceFreeText is true, so any price written by other code is replaced again on the next
    /// frame. The loop ends on the first frame after the flag is cleared.
    /// </summary>
    private IEnumerator ForceCardBuyTextFree()
    {
        while (forceFreeText)
        {
            foreach (ScalableText text in freeCostTexts)
            {
                text.Text = UtilityFunctions.GetLocalizedStringForIdentifier("CurrencyShopFree");
            }
            yield return null;
        }
    }

    private IEnumerator CardBuySequence()
    {
        TutorialLayerUI tutorialUi = SceneSingletonRequireExisting<MainMenuController>.Instance.tutorialLayer;

        //display message that player can buy a new card pack
        SceneSingleton<Boomlagoon.Monsu.Analytics.MonsuAnalytics>.Instance.TutorialStepDone("TutorialSurpriseFreeCards");
        SceneSingleton<Boomlagoon.Monsu.Analytics.MonsuAnalytics>.Instance.SendAllEvents();

        forceFreeText = true;
        StartCoroutine(ForceCardBuyTextFree());

        tutorialUi.SetCallback(AdvanceActiveCustomSequenceCoroutine);
        tutorialUi.SetupTextTop(UtilityFunctions.GetLocalizedStringForIdentifier("MenuTutorialCardShowEpicPack"));
        tutorialUi.SetupFingerTap(cardBuyButton);
        tutorialUi.MakeTutorialUIActive();
        yield return null;

        // Forcing the free label stops once the player has tapped the buy prompt.
        forceFreeText = false;
        SceneSingleton<Boomlagoon.Monsu.Analytics.MonsuAnalytics>.Instance.TutorialStepDone("TutorialFreeCardPackBought");
        SceneSingleton<Boomlagoon.Monsu.Analytics.MonsuAnalytics>.Instance.SendAllEvents();

        //display wait dialog in case analytics and server response take some time
        Singleton<GameController>.Instance.ServerHandler.TutorialBuyUpgradeCards(CardsBought);
        Singleton<GameController>.Instance.LoadingScreen.GetLoadingScreen(LoadingScreenHandler.LoadingScreenType.Light).ShowLoadingScreen(false);
        yield return null;
        Singleton<GameController>.Instance.LoadingScreen.GetLoadingScreen(LoadingScreenHandler.LoadingScreenType.Light).HideLoadingScreen(false);

        Dictionary<string, int> loot = new Dictionary<string, int>();
        List<CardDefinition> lootWithDefs = new List<CardDefinition>();
        int showLimit = 0;
        // Only the first three bought IDs go into the opening animation: with five IDs, three are
        // shown, while all five are refreshed in the card view below.
        foreach (string key in showCardIds)
        {
            loot[key] = 1;
            lootWithDefs.Add(CardDefinitions.GetDefinitionForCardId(key));
            showLimit++;
            if (showLimit >= 3)
            {
                break;
            }
        }
        // The opening animation calls the advance callback when it finishes, which resumes this
        // coroutine.
        cardsSequence.ShowCardOpenSequence(lootWithDefs, null, AdvanceActiveCustomSequenceCoroutine);
        yield return null;

        for (int i = 0; i < showCardIds.Count; i++)
        {
            CardDefinition cardDef = CardDefinitions.GetDefinitionForCardId(showCardIds[i]);
            cardView.RefreshCard(cardDef, true, true);
        }

        tutorialUi.SetCallback(AdvanceActiveCustomSequenceCoroutine);
        tutorialUi.SetupTextTop(UtilityFunctions.GetLocalizedStringForIdentifier("MenuTutorialGotRareCard"));
        tutorialUi.SetupFingerTap(cardOpenContinueButton);
        tutorialUi.MakeTutorialUIActive();
        yield return null;

        cardOpenContinueButton.ClickButton(true);

        tutorialUi.SetCallback(AdvanceActiveCustomSequenceCoroutine);
        tutorialUi.SetupFingerTap(cardShopCloseButton);
        tutorialUi.MakeTutorialUIActive();
        yield return null;

        cardShopCloseButton.ClickButton(true);

        // The shop has been closed by the click above before the upgrade steps start as a new
        // sequence coroutine.
        StartCustomSequenceCoroutine(UpgradeSequenceCardCollection());
    }

    /// <summary>
    /// Server callback for the tutorial card purchase. On failure it deactivates the tutorial and
    /// raises a fatal error without resuming anything. On success it copies the returned IDs into
    /// showCardIds, marks the tutorial done and resumes CardBuySequence.
    /// </summary>
    private void CardsBought(IEnumerable<string> cards, bool success)
    {
        if (!success)
        {
            Deactive();
            Singleton<GameController>.Instance.FatalErrorOccurred("card buy failure", true, "GenericErrorDesc");
            return;
        }
        showCardIds = new List<string>();
        foreach (string id in cards)
        {
            showCardIds.Add(id);
        }

        mngr.MarkCustomSequenceDone(Id);
        AdvanceActiveCustomSequenceCoroutine();
    }

    private IEnumerator UpgradeSequenceCardCollection()
    {
        TutorialLayerUI tutorialUi = SceneSingletonRequireExisting<MainMenuController>.Instance.tutorialLayer;
        tutorialUi.MakeTutorialUIActive();

        // Waits until the card view is no longer busy, checking about every tenth of a second.
        while (cardView.IsCardViewBusy)
        {
            StartCoroutine(WaitFor(0.1f, sequence));
            yield return null;
        }

        CardDefinition cardToUpgrade = CardDefinitions.GetDefinitionForCardId(cardToUpgradeId);
        // An unknown card ID ends the tutorial: it is marked done and also reported as failed.
        if (cardToUpgrade == null)
        {
            Logger.Error("Cant start card collection upgrade tutorial, no valid card found!", false);
            mngr.MarkCustomSequenceDone(Id);
            mngr.CustomSequenceFailureOccurred(this);
            yield break;
        }

        // A card already among the selected cards sits in a selected-card slot, not in the list.
        // It is therefore found through cardView.slots, and the list is not focused on it.
        bool isCardSelected = Singleton<GameController>.Instance.SelectedCards.Contains(cardToUpgrade);

        //search and scroll to the target card
        if (cardView.ActiveLayout != CardView.CardViewLayout.List)
        {
            cardView.SetActiveLayout(CardView.CardViewLayout.List, cardToUpgrade.Index, false);
        }
        else if(!isCardSelected)
        {
            cardView.FocusOnCard(cardToUpgrade.ID);
        }

        tutorialUi.MakeTutorialUIActive();
        StartCoroutine(WaitFor(0.4f, sequence));//scroll
        yield return null;

        CardUIEntry cardui = null;
        if (isCardSelected)
        {
            foreach (SelectedCardSlot slot in cardView.slots)
            {
                if (slot.EquippedCardId == cardToUpgrade.ID)
                {
                    cardui = slot.CardCurrentlySelected;
                    break;
                }
            }
        }
        else
        {
            Transform cardTransform = cardView.GetCurrentTransformForCardIndex(cardToUpgrade.Index);
            cardui = cardTransform.GetComponent<CardUIEntry>();
        }

        tutorialUi.SetCallback(AdvanceActiveCustomSequenceCoroutine);
        tutorialUi.SetupTextTop(UtilityFunctions.GetLocalizedStringForIdentifier(cardCollectionSpeech));
        tutorialUi.SetupFingerTap(cardui);
        yield return null;

        SceneSingleton<Boomlagoon.Monsu.Analytics.MonsuAnalytics>.Instance.TutorialStepDone("TutorialSequenceCardOpenedInCardCollection");
        SceneSingleton<Boomlagoon.Monsu.Analytics.MonsuAnalytics>.Instance.SendAllEvents();

        // After the player taps the card, its details are opened by code, and the same speech
        // stays on screen while the prompt points at the upgrade button.
        cardView.ShowCardDetails(cardToUpgrade.ID);

        tutorialUi.SetCallback(AdvanceActiveCustomSequenceCoroutine);
        tutorialUi.SetupTextTop(UtilityFunctions.GetLocalizedStringForIdentifier(cardCollectionSpeech));
        tutorialUi.SetupFingerTap(cardCollectionUpgradeButton);
        tutorialUi.MakeTutorialUIActive();
        yield return null;

        SceneSingleton<Boomlagoon.Monsu.Analytics.MonsuAnalytics>.Instance.TutorialStepDone("TutorialFreeUpgradeClaimedInCardCollection");
        SceneSingleton<Boomlagoon.Monsu.Analytics.MonsuAnalytics>.Instance.SendAllEvents();

        int cardLevel = Singleton<GameState>.Instance.OwnedCards.GetCardCount(cardToUpgrade.ID);
        // The upgrade click is made by code after the player's tap, and the tutorial is recorded
        // as done right after it, before the closing message.
        cardCollectionUpgradeButton.ClickButton(true);
        mngr.MarkCustomSequenceDone(Id);

        tutorialUi.SetCallback(AdvanceActiveCustomSequenceCoroutine);
        tutorialUi.SetupTextTop(UtilityFunctions.GetLocalizedStringForIdentifier(cardCollectionSpeechTwo));
        tutorialUi.SetupForTopButtonClick();
        tutorialUi.MakeTutorialUIActive();
        yield return null;

        // Analytics receive the time since the game controller's recorded start time and the
        // number of runs played this session.
        TimeSpan timeElapsedFromStart = DateTime.Now - Singleton<GameController>.Instance.TimeWhenStarted;
        int runCount = Singleton<GameController>.Instance.TimesRanDuringSession;
        SceneSingleton<Boomlagoon.Monsu.Analytics.MonsuAnalytics>.Instance.TutorialEnded(runCount, timeElapsedFromStart);
        Deactive();
    }
}
