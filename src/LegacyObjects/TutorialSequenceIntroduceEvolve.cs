/*
 * Introduces card evolving in the main menu once the card-buying tutorial is done and the player
 * holds enough leveled cards. The coroutine first makes sure some evolvable card has an open slot,
 * asking the server to unlock one if needed. It then waits for the card-opening animation, view
 * switching and the card view to settle. Next it leads the player into the card view, scrolls the
 * list to that card and opens its slot. It ends with one of two messages, depending on whether
 * every card needed to evolve it is already owned.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialSequenceIntroduceEvolve : CustomSequence
{
    public CardView cardView;
    public BasicUIButton goToCardView;
    public NewCardsSequence cardsOpeningSequence;
    /// <summary>
    /// Number of counted owned cards needed before the tutorial may start; DoesPlayerOwnEnoughCards
    /// decides which cards count.
    /// </summary>
    public int requiredOwnedDifferentCards = 10;

    public override string SequenceRequiredDone
    {
        get
        {
            return typeof(TutorialSequenceBuyCards).ToString();
        }
    }

    public override bool CanActivate(string eventName)
    {
        if (!base.CanActivate(eventName))
        {
            return false;
        }

        // Either event works: arriving at the second result screen, or the card view becoming
        // visible, whose event name ends with the CardView type name.
        if ((eventName == "TE_EnteredSecondResultScreen" || eventName == "TE_ViewBecameVisible_" + typeof(CardView)) &&
            DoesPlayerOwnEnoughCards())
        {
            return true;
        }
        return false;
    }

    public override void Activate(string eventName)
    {
        base.Activate(eventName);

        StartCustomSequenceCoroutine(EvolveIntroduceSequence());
    }

    private IEnumerator EvolveIntroduceSequence()
    {
        EvolvableCardDefinition cardDef = GetOpenedSlot();
        if (cardDef == null)
        {
            // The callback advances the paused sequence only when the server reports success. The
            // slot lookup then runs again, and if it still finds nothing, the failure is reported
            // to the manager and the coroutine ends.
            Singleton<GameController>.Instance.ServerHandler.TutorialUnlockSlot((s) =>
            {if (s){AdvanceActiveCustomSequenceCoroutine();}});
            yield return null;

            cardDef = GetOpenedSlot();

            if (cardDef == null)
            {
                Logger.Error("Cant start evolve introduction tutorial, unable to open a slot!", false);
                mngr.CustomSequenceFailureOccurred(this);
                yield break;
            }
        }

        // WaitFor is handed the sequence with a 0.1 second delay, so these loops re-check their
        // condition roughly every tenth of a second.
        while (cardsOpeningSequence.IsSequenceActive)
        {
            StartCoroutine(WaitFor(0.1f, sequence));
            yield return null;
        }

        Singleton<GameState>.Instance.CardSlotManager.SetCardSlotsVisibleToPlayer();

        TutorialLayerUI tutorialUi = SceneSingletonRequireExisting<MainMenuController>.Instance.tutorialLayer;
        tutorialUi.MakeTutorialUIActive();

        while (!SceneSingletonRequireExisting<MainMenuController>.Instance.viewController.ViewSwitchAllowed)
        {
            StartCoroutine(WaitFor(0.1f, sequence));
            yield return null;
        }

        while (cardView.IsCardViewBusy)
        {
            StartCoroutine(WaitFor(0.1f, sequence));
            yield return null;
        }

        // When the player is not already in the card view, the prompt points at the button that
        // opens it. After the player taps, the button is clicked by code and 0.4 seconds are
        // allowed for the view to scroll.
        if (SceneSingletonRequireExisting<MainMenuController>.Instance.viewController.CurrentActiveView == null ||
            SceneSingletonRequireExisting<MainMenuController>.Instance.viewController.CurrentActiveView.GetViewName() != typeof(CardView).ToString())
        {
            tutorialUi.SetCallback(AdvanceActiveCustomSequenceCoroutine);
            tutorialUi.SetupTextTop(UtilityFunctions.GetLocalizedStringForIdentifier("MenuTutorialEvolve1"));
            tutorialUi.SetupFingerTap(goToCardView);
            yield return null;

            goToCardView.ClickButton(true);

            tutorialUi.MakeTutorialUIActive();
            StartCoroutine(WaitFor(0.4f, sequence));//scroll
            yield return null;
        }

        tutorialUi.SetCallback(AdvanceActiveCustomSequenceCoroutine);
        tutorialUi.SetupTextTop(UtilityFunctions.GetLocalizedStringForIdentifier("MenuTutorialEvolve2"));

        // Every evolvable card entry is refreshed before the list is positioned on the chosen
        // card.
        IEnumerable<EvolvableCardDefinition> defs = GetCardDefinitionsWithSlots();
        foreach (EvolvableCardDefinition def in defs)
        {
            cardView.RefreshCard(def, true, true);
        }

        // Switching to the list layout positions it at the card's index; when the list is already
        // active, focusing on the card's ID moves it there instead.
        if (cardView.ActiveLayout != CardView.CardViewLayout.List)
        {
            cardView.SetActiveLayout(CardView.CardViewLayout.List, cardDef.Index, false);
        }
        else
        {
            cardView.FocusOnCard(cardDef.ID);
        }

        StartCoroutine(WaitFor(0.4f, sequence));//scroll
        yield return null;

        // The entry is looked up only after the 0.4 second scroll wait, because it comes from the
        // card's current transform in the list.
        Transform cardTransform = cardView.GetCurrentTransformForCardIndex(cardDef.Index);
        CardUIEntry cardui = cardTransform.GetComponent<CardUIEntry>();

        tutorialUi.SetupFingerTap(cardui);
        yield return null;

        cardView.SlotClicked(cardui);

        tutorialUi.SetCallback(AdvanceActiveCustomSequenceCoroutine);
        tutorialUi.SetupTextTop(UtilityFunctions.GetLocalizedStringForIdentifier("MenuTutorialEvolve3"));
        tutorialUi.SetupForTopButtonClick();
        tutorialUi.MakeTutorialUIActive();
        yield return null;

        tutorialUi.SetCallback(AdvanceActiveCustomSequenceCoroutine);
        tutorialUi.SetupTextTop(UtilityFunctions.GetLocalizedStringForIdentifier("MenuTutorialEvolve4"));
        tutorialUi.SetupForTopButtonClick();
        tutorialUi.MakeTutorialUIActive();
        yield return null;

        // The sequence is recorded as done before the closing messages, which only inform the
        // player.
        mngr.MarkCustomSequenceDone(Id);

        SceneSingleton<Boomlagoon.Monsu.Analytics.MonsuAnalytics>.Instance.EvolveFunnelStepDone("EvolveTutorialShown");
        SceneSingleton<Boomlagoon.Monsu.Analytics.MonsuAnalytics>.Instance.SendAllEvents();

        // When all cards needed to evolve this card are already owned, the separate
        // evolve-possible tutorial is marked done as well, and message 6 is shown in place of
        // message 5.
        if (Singleton<GameState>.Instance.DoesPlayerOwnAllRequiredCardsForMerge(cardDef, true))
        {
            mngr.MarkCustomSequenceDone(typeof(TutorialSequenceEvolvePossible).ToString());
            tutorialUi.SetCallback(AdvanceActiveCustomSequenceCoroutine);
            tutorialUi.SetupTextTop(UtilityFunctions.GetLocalizedStringForIdentifier("MenuTutorialEvolve6"));
            tutorialUi.SetupForTopButtonClick();
            tutorialUi.MakeTutorialUIActive();
            yield return null;
        }
        else
        {
            tutorialUi.SetCallback(AdvanceActiveCustomSequenceCoroutine);
            tutorialUi.SetupTextTop(UtilityFunctions.GetLocalizedStringForIdentifier("MenuTutorialEvolve5"));
            tutorialUi.SetupForTopButtonClick();
            tutorialUi.MakeTutorialUIActive();
            yield return null;
        }

        Deactive();
    }

    private EvolvableCardDefinition GetOpenedSlot()
    {
        IEnumerable<EvolvableCardDefinition> defs = GetCardDefinitionsWithSlots();
        foreach (EvolvableCardDefinition def in defs)
        {
            if (Singleton<GameState>.Instance.CardSlotManager.IsSlotOpenedForCard(def.ID))
            {
                return def;
            }
        }
        return null;
    }

    private IEnumerable<EvolvableCardDefinition> GetCardDefinitionsWithSlots()
    {
        return CardDefinitions.GetEvolvableDefinitions();
    }

    /// <summary>
    /// Counts owned card IDs whose level is above zero and skips IDs longer than two characters. It
    /// returns true as soon as the count reaches requiredOwnedDifferentCards: with the default of
    /// 10, ten such IDs are enough, while an ID like "105" never counts.
    /// </summary>
    private bool DoesPlayerOwnEnoughCards()
    {
        int count = 0;
        IEnumerable<string> ownedIds = Singleton<GameState>.Instance.OwnedCards.GetOwnedCardIds();
        foreach (string id in ownedIds)
        {
            if (Singleton<GameState>.Instance.OwnedCards.GetCardLevel(id) > 0)
            {
                if(id.Length > 2) {continue;}
                count++;

                if (count >= requiredOwnedDifferentCards)
                {
                    return true;
                }
            }
        }
        return false;
    }
}
