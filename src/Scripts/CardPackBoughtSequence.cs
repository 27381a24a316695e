/*
 * Plays what follows a card pack purchase. Listed input receivers and the shop content are
 * disabled, the banner for the pack type is animated, and the cards are handed to a
 * NewCardsSequence. When that sequence finishes, input is restored and each card is refreshed in
 * the card view. StartCardSequence only stores the pack type and cards; the sequence begins once
 * this object is active in the hierarchy, so OnEnable tries again when a purchase arrives while
 * the object is inactive. The back button stays disabled from StartCardSequence until
 * CardSequenceDone.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boomlagoon.Monsu.Analytics;

public class CardPackBoughtSequence : BasicInputReceiver
{
    public Action<List<string>> CustomCardsBoughtHandler { get; set; }
    public CardView cardsView;
    public CardShop shopView;
    public GameObject cardShopContent;
    public CardPrefabsList prefabList;
    public BasicInputReceiver[] inputReceiversToDisableInCardSequence;
    public GameObject packPurchasedNode;
    public GameObject commonPackText;
    public GameObject rarePackText;
    public GameObject epicPackText;

    // Animation
    public Animation showpackTextAnimation;
    
    public NewCardsSequence sequence;
    /// <summary>
    /// Stored after the banner animation so that CardSequenceDone can report the pack type for each
    /// newly received card.
    /// </summary>
    private CardShop.CardPackType cardPackTypeForAnalytics;
    
    /// <summary>
    /// IDs of the cards being opened. Filled in ShowCardPackSequence and set back to null in
    /// CardSequenceDone.
    /// </summary>
    protected List<string> newCards;

    private CardShop.CardPackType typeBought;
    /// <summary>
    /// Pending cards; a non-null value means a purchase is waiting to be shown.
    /// </summary>
    private List<CardDefinition> cardsReceived;

    public void StartCardSequence(CardShop.CardPackType type, List<CardDefinition> cards)
    {
        SceneSingleton<BackButtonManager>.Instance.BackButtonDisabled = true;
        
        typeBought = type;
        cardsReceived = cards;
        TryToStartCardPackBought();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        TryToStartCardPackBought();
    }

    /// <summary>
    /// Returns early until cards are pending and the object is active. Whichever of
    /// StartCardSequence or OnEnable comes second starts the sequence.
    /// </summary>
    protected void TryToStartCardPackBought()
    {
        if (cardsReceived == null || !gameObject.activeInHierarchy)
            return;

        foreach (BasicInputReceiver currReceiver in inputReceiversToDisableInCardSequence)
        {
            currReceiver.InputEnabled = false;
        }

        cardShopContent.SetActive(false);

        // cardsReceived is cleared before the coroutine starts, so the purchase counts as consumed
        // and a later OnEnable cannot start the same sequence twice.
        List<CardDefinition> tempCards = cardsReceived;
        cardsReceived = null;
        StartCoroutine(ShowCardPackSequence(typeBought, tempCards));  

        // Resetting the stored type is harmless because the coroutine already received its own
        // copy as an argument.
        typeBought = CardShop.CardPackType.Common;
    }

    protected void DefaultSequenceDoneFlow(List<string> cards)
    {
        shopView.Close();
        cardsView.DoNewCardsSequence(cards);
    }

    protected IEnumerator ShowCardPackSequence(CardShop.CardPackType type, List<CardDefinition> cards)
    {
        newCards = new List<string>();

        foreach (CardDefinition card in cards)
        {
            newCards.Add(card.ID);
        }

        // The banner animation has to finish before any cards start spawning.
        yield return StartCoroutine(ShowCardPackText(type));
        
        cardPackTypeForAnalytics = type;

        // NewCardsSequence removes entries from this list as it spawns them, which is why the IDs
        // were copied into newCards first.
        sequence.ShowCardOpenSequence(cards, CardSequenceDone);
    }

    protected void CardSequenceDone()
    {
        cardShopContent.SetActive(true);

        foreach (BasicInputReceiver currReceiver in inputReceiversToDisableInCardSequence)
        {
            currReceiver.InputEnabled = true;
        }

        // newCards is detached before the loop so the field is already null when the sequence
        // ends.
        List<string> tempCards = newCards;
        newCards = null;

        SceneSingleton<BackButtonManager>.Instance.BackButtonDisabled = false;


        foreach (string currCardID in tempCards)
        {
            if (CardDefinitions.GetDefinitionForCardId(currCardID) != null)
            {
                CardDefinition newCard = CardDefinitions.GetDefinitionForCardId(currCardID);
                int level = Singleton<GameController>.Instance.GetOwnedCards().GetCardLevel(newCard.ID);
                // A level of 1 or less counts as a newly received card: it is reported to
                // analytics and refreshed with the new flag set. Higher levels refresh with that
                // flag false.
                if (level <= 1)
                {
                    SceneSingleton<MonsuAnalytics>.Instance.ReceivedNewCard(newCard.Name, cardPackTypeForAnalytics.ToString());
                }
                cardsView.RefreshCard(newCard, level <= 1, true);
            }
        }
    }

    protected IEnumerator ShowCardPackText(CardShop.CardPackType type)
    {
        GameObject activatedText = null;
        // Maps each of the three pack types to its banner object.
        switch (type)
        {
            case CardShop.CardPackType.Common:
                {
                    activatedText = commonPackText;
                }
                break;
            case CardShop.CardPackType.Rare:
                {
                    activatedText = rarePackText;
                }
                break;
            case CardShop.CardPackType.Epic:
                {
                    activatedText = epicPackText;
                }
                break;
        }

        packPurchasedNode.SetActive(true);
        activatedText.SetActive(true);
        // Plays the animation's default clip and waits for it to end before the banner and its
        // parent node are hidden.
        showpackTextAnimation.Play(showpackTextAnimation.clip.name);
        yield return StartCoroutine(UtilityFunctions.WaitforAnimationToFinish(showpackTextAnimation, showpackTextAnimation.clip.name));
        activatedText.SetActive(false);
        packPurchasedNode.SetActive(false);
    }
}
