/*
 * Teaches equipping a card by swiping it in the card view. It activates when the view changes to
 * the card view, or when another tutorial ends while the card view is current. It picks the owned
 * card with the lowest Index, switches to the list layout focused on it, and asks for a swipe.
 * After the swipe it equips the card and prompts the player through the loadout view into a run. A
 * score-screen event while active also advances the coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using Boomlagoon.Monsu.Analytics;

public class TutorialSequenceEquipCard : CustomSequence
{
    public BasicInputReceiver equipButton;
    public BasicInputReceiver goToLoadout;
    public BasicInputReceiver goToIngame;
    public CardView cardView;
    public SwipeHelper swipeTargetHelper;
	
	public override string SequenceRequiredDone
	{
		get { return typeof(OpenWeeklyTournamentCardRewardsTutorialSequence).ToString(); }
	}

	/// <summary>
	/// Copies the button references from a newly registered instance; seq must be a
	/// TutorialSequenceEquipCard, since the cast result is dereferenced without a check.
	/// </summary>
	public override void RefreshSequenceFromNewlyRegisteredSequence(CustomSequence seq)
	{
		base.RefreshSequenceFromNewlyRegisteredSequence (seq);
		var r = seq as TutorialSequenceEquipCard;
		equipButton= r.equipButton;
		goToLoadout= r.goToLoadout;
		goToIngame= r.goToIngame;
	}

	public override bool CanActivate(string eventName)
    {
        var baseActivate = base.CanActivate(eventName);        
        if(!baseActivate)
        {
            return false;
        }
        // The "sequence ended" trigger only counts when a main menu exists and its current view is
        // the card view.
        if(eventName == "TE_TutorialSequenceEnded" && SceneSingletonRequireExisting<MainMenuController>.DoesInstanceExist &&
            SceneSingletonRequireExisting<MainMenuController>.Instance.viewController.CurrentActiveView.GetViewName() == typeof(CardView).ToString())
        {
            return true;
        }
        if (eventName == "TE_ChangingViewTo_" + typeof(CardView))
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
    public override void CustomEventOccurredWhileActive(string e)
    {
        if (e == "TE_ScoreScreenDone")
        {
            AdvanceActiveCustomSequenceCoroutine();
        }
    }
    IEnumerator EquipSequence()
	{
		
		CardDefinition cardToEquip= null;
        
		var tutorialUi = SceneSingletonRequireExisting<MainMenuController>.Instance.tutorialLayer;
        // Chooses the owned card with the smallest Index; with owned cards at indices 12, 3 and 7,
        // index 3 is equipped.
        foreach(var id in Singleton<GameState>.Instance.OwnedCards.GetOwnedCardIds())
        {
			var def= CardDefinitions.GetDefinitionForCardId(id);
			if (cardToEquip== null || cardToEquip.Index > def.Index)
			{
				cardToEquip= def;
			}
		}
		
		// With no owned cards the manager is told the sequence failed and the coroutine ends
		// without marking it done.
		if (cardToEquip == null)
		{
			Logger.Error("Cant start equip tutorial, no valid card found!");
            mngr.CustomSequenceFailureOccurred(this);
			yield break;
		}
		// A different layout is switched to the list and positioned on the card index; an existing
		// list layout is just focused on the card id.
		if(cardView.ActiveLayout != CardView.CardViewLayout.List)
			cardView.SetActiveLayout(CardView.CardViewLayout.List, cardToEquip.Index);
		else
			cardView.FocusOnCard(cardToEquip.ID);
		tutorialUi.MakeTutorialUIActive();

        StartCoroutine(WaitFor(0.4f, sequence));
		yield return null;

		// The card transform is read only after the wait, once the layout has moved to the chosen
		// card.
		var cardTransform = cardView.GetCurrentTransformForCardIndex(cardToEquip.Index);

        tutorialUi.SetCallback(AdvanceActiveCustomSequenceCoroutine);
        tutorialUi.SetupTextTop(UtilityFunctions.GetLocalizedStringForIdentifier("MenuTutorialSwipeEquip"));
		tutorialUi.SetupForSwipe(cardTransform, swipeTargetHelper);
		yield return null;
		
		MonsuAnalytics.Instance.TutorialStepDone("TutorialSwipeEquipDone");
		MonsuAnalytics.Instance.SendAllEvents();
		// The card is equipped by code after the swipe gesture resumes the sequence.
		cardView.EquipCard(cardToEquip.ID);
		
        tutorialUi.SetCallback(AdvanceActiveCustomSequenceCoroutine);
        tutorialUi.SetupTextTop(UtilityFunctions.GetLocalizedStringForIdentifier("MenuTutorialSwipeDone"));
        tutorialUi.SetupFingerTap(goToLoadout);
		tutorialUi.MakeTutorialUIActive();
		yield return null;

        tutorialUi.MakeTutorialUIActive();
		SceneSingletonRequireExisting<MainMenuController>.Instance.ShowView(2, false);

        StartCoroutine(WaitFor(0.2f, sequence));
		yield return null;

		MonsuAnalytics.Instance.TutorialStepDone("TutorialAfterSwipeDialogue");
		MonsuAnalytics.Instance.SendAllEvents();
		tutorialUi.SetCallback(AdvanceActiveCustomSequenceCoroutine);
		tutorialUi.SetupTextTop(UtilityFunctions.GetLocalizedStringForIdentifier("MenuTutorialGenericContinueMission"));
		tutorialUi.SetupFingerTap(goToIngame);

		yield return null;
		MonsuAnalytics.Instance.TutorialStepDone("TutorialContinueAfterSwipe");
		MonsuAnalytics.Instance.SendAllEvents();
		// The sequence is marked done before the scene change and deactivated after it is
		// requested.
		mngr.MarkCustomSequenceDone(Id);

		Singleton<GameController>.Instance.GoToRunningScene(true);
        
        Deactive();
		yield return null;

	}
}
