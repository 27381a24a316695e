/*
 * Walks the player through a free card-pack purchase once enough runs have ended. While inactive
 * it counts "TE_RunEnded" events in a custom event counter. It activates when that count reaches
 * trackedRunsToActivate and the main view becomes visible or the score screen finishes. The step
 * coroutines each set the tutorial layer's text, finger target and callback, yield, click the
 * highlighted button and start the next step: back to the menu (score-screen path only), card
 * matrix, shop, buy. The buy step asks the server for cards, and CardsBought fills showCardIds
 * before the card reveal reads it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.Monsu.Analytics;


public class TutorialSequenceBuyCards : CustomSequence
{
    public NewCardsSequence cardsSequence;
    public CardView cardView;

    public BasicUIButton cardOpenContinueButton;
    public BasicUIButton resultScreenBackToMainMenuButton;
    public BasicUIButton openCardMatrixButton;
    public BasicUIButton cardCollectionCardShopButton;
    public BasicUIButton viewSwitchButton;
    public BasicUIButton shopBackButton;
    public BasicUIButton cardViewBackButton;
    public BasicInputReceiver cardBuyButton;
    public ScalableText[] costTexts;
    /// <summary>
    /// Run-end count needed before CanActivate can return true; with 10, the sequence becomes
    /// eligible from the tenth recorded "TE_RunEnded" onwards.
    /// </summary>
    public int trackedRunsToActivate = 10;

    /// <summary>
    /// While true, ForceCardBuyTextFree keeps overwriting every cost label; clearing it ends that
    /// loop on its next frame.
    /// </summary>
    protected bool forceFreeText;
    /// <summary>
    /// Null until CardsBought succeeds; CardBuySequence reads it only after the server callback has
    /// advanced the sequence.
    /// </summary>
    protected List<string> showCardIds;

    /// <summary>
    /// Key of the persistent counter that CustomEventOccurredWhileInactive increments and
    /// CanActivate compares.
    /// </summary>
    protected string trackRunsEvent = "BuyCardsSequenceTrackRuns";

    public override string SequenceRequiredDone
    {
        get { return typeof(TutorialSequenceEquipCard).ToString(); }
    }
    /// <summary>
    /// The run counter is only updated from inactive-event notifications, so this has to stay true
    /// for the sequence to ever reach its threshold.
    /// </summary>
    public override bool NotifyOfTutorialEventsWhenInactive { get { return true; } }

    public override bool CanActivate(string eventName)
    {
        var baseActivate = base.CanActivate(eventName);
        if (!baseActivate)
            return false;
        // Both the trigger event and the run count must hold; with a count of 9 and the default
        // threshold of 10 this returns false even on a matching event.
        bool stateActivate = (eventName == "TE_ViewBecameVisible_" + typeof(MainView) || eventName == "TE_ScoreScreenDone");
        return  stateActivate && ( mngr.GetCustomEventCount(trackRunsEvent) >= trackedRunsToActivate);
    }
    public override void Activate(string eventName)
    {
        base.Activate(eventName);
        // Coming from the score screen adds a first step that taps back to the main menu; any
        // other trigger starts directly at the card matrix.
        if (eventName == "TE_ScoreScreenDone")
        {
            StartCustomSequenceCoroutine(BackToMainMenu());
        }
        else
        {
            StartCustomSequenceCoroutine(OpenCardMatrix());
        }        
    }
    IEnumerator BackToMainMenu()
    {
        var tutorialUI = SceneSingletonRequireExisting<MainMenuController>.Instance.tutorialLayer;
        // AdvanceActiveCustomSequenceCoroutine is the callback that moves this coroutine past its
        // next yield once the player taps the highlighted target.
        tutorialUI.SetCallback(AdvanceActiveCustomSequenceCoroutine);
        tutorialUI.SetupTextTop(UtilityFunctions.GetLocalizedStringForIdentifier("MenuTutorialCardShopIntro"));
        tutorialUI.SetupFingerTap(resultScreenBackToMainMenuButton);
        tutorialUI.MakeTutorialUIActive();
        resultScreenBackToMainMenuButton.InputEnabled = true;
        yield return null;
        // The player's tap only resumes the sequence; the real button press that changes the
        // screen is performed here.
        resultScreenBackToMainMenuButton.ClickButton(true);
        // Each step starts its successor instead of looping, so the chain runs menu, matrix, shop,
        // buy in that order.
        StartCustomSequenceCoroutine(OpenCardMatrix());
        yield break;
    }
    IEnumerator OpenCardMatrix()
    {
        var tutorialUI = SceneSingletonRequireExisting<MainMenuController>.Instance.tutorialLayer;
        tutorialUI.SetCallback(AdvanceActiveCustomSequenceCoroutine);
        tutorialUI.SetupTextBottom(UtilityFunctions.GetLocalizedStringForIdentifier("MenuTutorialCardShopIntro"));
        tutorialUI.SetupFingerTap(openCardMatrixButton);
        tutorialUI.MakeTutorialUIActive();
        yield return null;
        openCardMatrixButton.ClickButton(true);
        StartCustomSequenceCoroutine(OpenCardShop());
        yield break;
    }
    IEnumerator OpenCardShop()
    {
        var tutorialUi = SceneSingletonRequireExisting<MainMenuController>.Instance.tutorialLayer;
        tutorialUi.SetCallback(AdvanceActiveCustomSequenceCoroutine);
        tutorialUi.SetupTextCentered(UtilityFunctions.GetLocalizedStringForIdentifier("MenuTutorialCardShopIntro"));
        tutorialUi.SetupFingerTap(cardCollectionCardShopButton);
        tutorialUi.MakeTutorialUIActive();
        yield return null;
        cardCollectionCardShopButton.ClickButton(true);
        StartCustomSequenceCoroutine(CardBuySequence());
        yield break;
    }
    /// <summary>
    /// Runs as a plain Unity coroutine beside the tutorial sequence and rewrites all cost labels
    /// every frame, so nothing else that sets the price text stays visible while the buy prompt is
    /// up.
    /// </summary>
    IEnumerator ForceCardBuyTextFree()
    {
        while(forceFreeText)
        {
            foreach (var costText in costTexts)
            {
                costText.Text = UtilityFunctions.GetLocalizedStringForIdentifier("CurrencyShopFree");
            }
            yield return null;
        }
    }

    IEnumerator CardBuySequence()
	{
		var tutorialUi = SceneSingletonRequireExisting<MainMenuController>.Instance.tutorialLayer;
		forceFreeText = true;
		MonsuAnalytics.Instance.TutorialStepDone("TutorialSurpriseFreeCards");
		MonsuAnalytics.Instance.SendAllEvents();
		StartCoroutine(ForceCardBuyTextFree());
        tutorialUi.SetCallback(AdvanceActiveCustomSequenceCoroutine);
		tutorialUi.SetupTextTop(UtilityFunctions.GetLocalizedStringForIdentifier("MenuTutorialCardShowEpicPack"));
		tutorialUi.SetupFingerTap(cardBuyButton);
		tutorialUi.MakeTutorialUIActive();
		
		// Resumes after the player taps the buy button; the free-text loop is stopped before the
		// purchase request goes out.
		yield return null;
		
		forceFreeText = false;
		MonsuAnalytics.Instance.TutorialStepDone("TutorialFreeCardPackBought");
		MonsuAnalytics.Instance.SendAllEvents();
		// The server result arrives in CardsBought, which either advances past the next yield or
		// deactivates and raises a fatal error; the light loading screen covers the wait.
		Singleton<GameController>.Instance.ServerHandler.TutorialBuyCards(CardsBought);
		Singleton<GameController>.Instance.LoadingScreen.GetLoadingScreen(LoadingScreenHandler.LoadingScreenType.Light).ShowLoadingScreen (false);
		
		yield return null;
		
		Singleton<GameController>.Instance.LoadingScreen.GetLoadingScreen(LoadingScreenHandler.LoadingScreenType.Light).HideLoadingScreen (false);
		
		var cardDictionary = new Dictionary<string, int>();
		var showCards = new List<CardDefinition>();

		// At most three cards go into the open animation: with five returned ids, the first three
		// are shown, while the refresh loop below still covers all five.
		int newPacks = 0;
		foreach (var id in showCardIds)
		{
			cardDictionary[id] = 1;
			showCards.Add(CardDefinitions.GetDefinitionForCardId(id));
			newPacks++;
			if (newPacks >= 3)
				break;
		}
		// AllCardsVisible advances the sequence once the open animation has revealed every card.
		cardsSequence.ShowCardOpenSequence(showCards, null, AllCardsVisible);
		yield return null;
		// Every bought card is refreshed in the card view, not just the ones shown in the
		// animation.
		for(int i = 0; i< showCardIds.Count; ++i)
		{
			var def = CardDefinitions.GetDefinitionForCardId(showCardIds[i]);
			cardView.RefreshCard(def, true, true);
		}
        tutorialUi.SetCallback(AdvanceActiveCustomSequenceCoroutine);
        tutorialUi.SetupTextTop(UtilityFunctions.GetLocalizedStringForIdentifier("MenuTutorialGotRareCard"));
        tutorialUi.SetupFingerTap(cardOpenContinueButton);
		tutorialUi.MakeTutorialUIActive();
		
		
		yield return null;
		
		cardOpenContinueButton.ClickButton(true);

		tutorialUi.SetCallback(AdvanceActiveCustomSequenceCoroutine);
        
        tutorialUi.SetupFingerTap(shopBackButton);
		tutorialUi.MakeTutorialUIActive();

		yield return null;
		
		// The back button's input is enabled before it is clicked programmatically.
		shopBackButton.InputEnabled = true;
		shopBackButton.ClickButton(true);

		tutorialUi.SetCallback(AdvanceActiveCustomSequenceCoroutine);

		tutorialUi.SetupFingerTap(cardViewBackButton);
		tutorialUi.MakeTutorialUIActive();

		yield return null;
		// Runs after the final tap on the card view back button; the sequence is deactivated
		// before the menu returns to its previous view.
		Deactive();

		SceneSingletonRequireExisting<MainMenuController>.Instance.PreviousView();
		yield break;
	}

	/// <summary>
	/// Server callback for the tutorial purchase; on success it copies the ids, marks the sequence
	/// done before any card animation plays, and resumes CardBuySequence.
	/// </summary>
	void CardsBought(IEnumerable<string> cards, bool success)
	{
		if (!success)
		{
			Deactive();
			Singleton<GameController>.Instance.FatalErrorOccurred("card buy failure", true, "GenericErrorDesc");
			return;
		}

		showCardIds= new List<string>();
		foreach(var id in cards)
		{
			showCardIds.Add(id);
		}
		mngr.MarkCustomSequenceDone(Id);
		AdvanceActiveCustomSequenceCoroutine();
	}

    /// <summary>
    /// Counts each finished run while the sequence waits to become eligible.
    /// </summary>
    public override void CustomEventOccurredWhileInactive(string e)
    {
        if(e == "TE_RunEnded")
        {
            mngr.SetCustomEventCount(trackRunsEvent, mngr.GetCustomEventCount(trackRunsEvent)+1, false);
        }
    }

    /// <summary>
    /// Callback from the card open sequence; it only resumes the tutorial coroutine.
    /// </summary>
    void AllCardsVisible()
    {
        AdvanceActiveCustomSequenceCoroutine();
    }
}
