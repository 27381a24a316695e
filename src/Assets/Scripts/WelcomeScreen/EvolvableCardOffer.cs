/*
 * Offer popup that appears when the player owns every card required to evolve some card, or when
 * forced. Its evolve button opens the card gallery on the first such card, and its cancel button
 * hides the popup. The evolvable card is looked up again on click, so ownership changes since
 * Setup are taken into account.
 */
using UnityEngine;

public class EvolvableCardOffer : BasicUIButton
{
    public CardView cardView;
    public BasicUIButton goToEvolveButton;
    public BasicUIButton cancelButton;
    public int frequency = 5;

    public bool IsShowing
    {
        get { return gameObject.activeSelf; }
    }

    public void Setup(bool forceShow = false)
    {
        if (!forceShow)
        {
            EvolvableCardDefinition evolvableCard = GetEvolvableCard();

            if (evolvableCard == null)
            {
                return;
            }
        }

        gameObject.SetActive(true);

        // Removing then adding keeps one subscription per handler when Setup is called repeatedly.
        goToEvolveButton.InputReceiverClickedListeners -= EvolveClicked;
        goToEvolveButton.InputReceiverClickedListeners += EvolveClicked;

        cancelButton.InputReceiverClickedListeners -= CancelClicked;
        cancelButton.InputReceiverClickedListeners += CancelClicked;
    }

    private EvolvableCardDefinition GetEvolvableCard()
    {
        // Returns the first evolvable definition, in list order, whose required cards are all
        // owned, or null if there is none.
        foreach (CardDefinition cardDefinition in CardDefinitions.CardDefinitionsList)
        {
            var evolvableCardDef = cardDefinition as EvolvableCardDefinition;
            if (evolvableCardDef == null)
            {
                continue;
            }

            if (Singleton<GameState>.Instance.DoesPlayerOwnAllRequiredCardsForMerge(evolvableCardDef, true))
            {
                return evolvableCardDef;
            }
        }

        return null;
    }

    private void EvolveClicked(BasicInputReceiver ir)
    {
        EvolvableCardDefinition evolvableCard = GetEvolvableCard();

        // A forced offer with nothing evolvable does nothing on click and stays open.
        if (evolvableCard == null)
        {
            return;
        }

        SceneSingletonRequireExisting<MainMenuController>.Instance.ShowView(MainMenuController.MainMenuSection.CardGallery);
        
        // Outside the focus layout, the gallery switches to the list layout at the card's index;
        // in focus it focuses on the card's id.
        if (cardView.ActiveLayout != CardView.CardViewLayout.Focus)
        {
            cardView.SetActiveLayout(CardView.CardViewLayout.List, evolvableCard.Index);
        }
        else
        {
            cardView.FocusOnCard(evolvableCard.ID);
        }
    }

    private void CancelClicked(BasicInputReceiver ir)
    {
        gameObject.SetActive(false);
    }
}
