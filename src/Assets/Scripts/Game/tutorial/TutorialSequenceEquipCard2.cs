/*
 * Guides the player through equipping two fixed cards, an item and a pet, after the card purchase
 * tutorial. It activates on the event for changing to the main view. It then taps through play,
 * the item tab, a swipe-equip of the item card, the pet tab, a swipe-equip of the pet card, the
 * next view and the running button. Finally it marks itself done, deactivates and loads the
 * running scene. Each step sets the tutorial layer's callback and target, then yields until the
 * layer advances the sequence.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using Boomlagoon.Monsu.Analytics;

public class TutorialSequenceEquipCard2 : CustomSequence
{
    public SwipeHelper swipeTargetHelper;
    public BasicUIButton playButton;
    public BasicUIButton itemButton;
    public BasicUIButton petButton;
    public BasicUIButton gotoNextViewButton;
    public BasicUIButton runningButton;
    public CardView cardView;
    /// <summary>
    /// Fixed card ids for the two cards this tutorial equips.
    /// </summary>
    private string itemCardId = "25";
    private string petCardId = "14";

    public override string SequenceRequiredDone
    {
        get { return typeof(TutorialSequenceBuyCards).ToString(); }
    }

    public override string RequiredEventToActivate
    {
        get { return "TE_ChangingViewTo_" + typeof(MainView); }
    }

    /// <summary>
    /// Adds no condition of its own; the result is exactly that of the base check.
    /// </summary>
    public override bool CanActivate(string eventName)
    {
        if (base.CanActivate(eventName))
        {
            return true;
        }
        return false;
    }
    public override void Activate(string eventName)
    {
        base.Activate(eventName);
        StartCustomSequenceCoroutine(EquipSequence());
    }
    IEnumerator EquipSequence()
    {
        var tutorialUi = SceneSingletonRequireExisting<MainMenuController>.Instance.tutorialLayer;

        // Still null when first compared, so the item card is always the one chosen.
        CardDefinition cardToEquip = null;

        tutorialUi.SetCallback(AdvanceActiveCustomSequenceCoroutine);
        tutorialUi.SetupFingerTap(playButton);
        tutorialUi.MakeTutorialUIActive();
        yield return null;

        playButton.ClickButton();

        tutorialUi.SetCallback(AdvanceActiveCustomSequenceCoroutine);
        tutorialUi.SetupFingerTap(itemButton);
        tutorialUi.MakeTutorialUIActive();
        yield return null;

        var def = CardDefinitions.GetDefinitionForCardId(itemCardId);
        if (cardToEquip == null || cardToEquip.Index > def.Index)
        {
            cardToEquip = def;
        }
        // A different layout is switched to the list at the card index; an existing list is
        // focused on the card id.
        if (cardView.ActiveLayout != CardView.CardViewLayout.List)
            cardView.SetActiveLayout(CardView.CardViewLayout.List, cardToEquip.Index);
        else
            cardView.FocusOnCard(cardToEquip.ID);
        tutorialUi.MakeTutorialUIActive();

        StartCoroutine(WaitFor(0.4f, sequence));
        yield return null;


        // Read after the wait so the transform belongs to the card's position once the layout has
        // settled.
        var cardTransform = cardView.GetCurrentTransformForCardIndex(cardToEquip.Index);

        tutorialUi.SetCallback(AdvanceActiveCustomSequenceCoroutine);
        tutorialUi.SetupForSwipe(cardTransform, swipeTargetHelper);
        yield return null;

        cardView.EquipCard(cardToEquip.ID);

        tutorialUi.SetCallback(AdvanceActiveCustomSequenceCoroutine);
        tutorialUi.SetupFingerTap(petButton);
        tutorialUi.MakeTutorialUIActive();
        yield return null;

        // The pet card replaces the item card outright, with no index comparison.
        def = CardDefinitions.GetDefinitionForCardId(petCardId); 
        cardToEquip = def;
        if (cardView.ActiveLayout != CardView.CardViewLayout.List)
            cardView.SetActiveLayout(CardView.CardViewLayout.List, cardToEquip.Index);
        else
            cardView.FocusOnCard(cardToEquip.ID);
        tutorialUi.MakeTutorialUIActive();

        StartCoroutine(WaitFor(0.4f, sequence));
        yield return null;


        cardTransform = cardView.GetCurrentTransformForCardIndex(cardToEquip.Index);

        tutorialUi.SetCallback(AdvanceActiveCustomSequenceCoroutine);
        tutorialUi.SetupForSwipe(cardTransform, swipeTargetHelper);
        yield return null;

        cardView.EquipCard(cardToEquip.ID);



        tutorialUi.SetCallback(AdvanceActiveCustomSequenceCoroutine);
        tutorialUi.SetupFingerTap(gotoNextViewButton);
        tutorialUi.MakeTutorialUIActive();
        yield return null;

        gotoNextViewButton.ClickButton();

        tutorialUi.SetCallback(AdvanceActiveCustomSequenceCoroutine);
        tutorialUi.SetupFingerTap(runningButton);
        tutorialUi.MakeTutorialUIActive();
        yield return null;


        // Marked done and deactivated before the running scene is requested.
        mngr.MarkCustomSequenceDone(Id);
        Deactive();
        Singleton<GameController>.Instance.GoToRunningScene(true);
        yield return null;

    }
}
