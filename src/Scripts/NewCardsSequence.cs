/*
 * Shows newly received cards as unopened stones that the player taps to reveal.
 * ShowCardOpenSequence activates the view, disables the back button and spawns one stone per card
 * at fixed positions. Hero cards are held back for a second pass of their own. Each stone reports
 * clicks and openings back here. When the last active stone opens, the continue button appears.
 * Pressing it destroys the stones and restores the back button and menu audio, then either runs
 * the held hero cards or invokes the done callback. A tap hint appears over an unopened stone
 * after a period without clicks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NewCardsSequence : BasicInputReceiver
{
    public CameraShakeController camShake;
    public CardPrefabsList cardPrefabs;
    public UnopenedCard unopenedCardPrototypeCommonRareEpic;
    public UnopenedCard unopenedCardPrototypeLegendary;
    public UnopenedCard unopenedCardPrototypeUltimate;
    public Transform[] cardPositionOneOrThreeCards;
    public Transform[] cardPositionTwoCards;
    public BasicUIButton continueButton;
    public GameObject tapHint;
    public Vector3 tapHintOffset = new Vector3(0f, 1f, 0f);
    public float delayBetweenCardSpawn = 0.25f;
    public float timeToShowClickHint = 5f;

    protected Action onAllCardsOpened;
    protected Action onSequenceDone;

    /// <summary>
    /// cardStones holds every stone spawned in this pass, for cleanup. activeCardStones holds only
    /// stones not yet opened; when it is empty, all cards are revealed.
    /// </summary>
    protected HashSet<UnopenedCard> cardStones = new HashSet<UnopenedCard>();
    protected HashSet<UnopenedCard> activeCardStones = new HashSet<UnopenedCard>();
    /// <summary>
    /// Hero cards deferred to the next pass, or null when no pass is pending.
    /// </summary>
    protected List<CardDefinition> mHeroCards;

    /// <summary>
    /// Counts down to showing the tap hint and is reset on each stone click.
    /// </summary>
    protected float cardHintTimer;

    public delegate void NewCardsShownSequenceStarted();
    public event NewCardsShownSequenceStarted NewCardsShownSequenceStartedListeners;

    /// <summary>
    /// True while this GameObject itself is active, which lasts from ShowCardOpenSequence until
    /// SequenceDone.
    /// </summary>
    public bool IsSequenceActive
    {
        get
        {
            return gameObject.activeSelf;
        }
    }


    /// <summary>
    /// The caller's list is changed: hero cards are removed here, and the rest are removed one by
    /// one as stones spawn.
    /// </summary>
    public void ShowCardOpenSequence(List<CardDefinition> cards, Action onSequenceDoneCallback = null, Action onAllCardsOpenedCallback = null)
    {
        // Special case to wait for hero cards until the end so they're always alone and spawn above the others
        List<CardDefinition> heroCards = new List<CardDefinition>();
        foreach (CardDefinition card in cards)
        {
            if (card.ID.Equals("1001") || card.ID.Equals("1002") || card.ID.Equals("1003") || card.ID.Equals("1005"))
                heroCards.Add(card);
        }
        if (heroCards.Count > 0)
        {
            mHeroCards = heroCards;
            foreach (var card in mHeroCards) { cards.Remove(card); }
        }
        else
        {
            mHeroCards = null;
        }

        // set this view to visible
        gameObject.SetActive(true);
        SceneSingleton<BackButtonManager>.Instance.BackButtonDisabled = true;
        
        if (NewCardsShownSequenceStartedListeners != null)
        {
            NewCardsShownSequenceStartedListeners();
        }

        onSequenceDone = onSequenceDoneCallback;
        onAllCardsOpened = onAllCardsOpenedCallback;
        
        // When only hero cards were given, they run now and mHeroCards is cleared, so SequenceDone
        // does not run them again.
        if (cards.Count > 0)
        {
            StartCoroutine(CardOpenSequence(cards));
        }
        else if (mHeroCards != null)
        {
            StartCoroutine(CardOpenSequence(mHeroCards));
            mHeroCards = null;
        }
        else
        {
            Debug.LogError("no card to open");
        }

        SceneSingleton<AmbientAudioHandler>.Instance.PlayAudio(AmbientAudioHandler.AmbientAudioType.CardOpeningAmbient, false);

        // StartCoroutine runs the spawn coroutine up to its first wait, so the first stone is
        // already in activeCardStones here. The hint is placed over that stone, and CardHintLoop
        // starts with a non-empty set.
        RelocateCardTapHint();
        StartCoroutine(CardHintLoop());
    }

    public void CardStoneDestroyed(UnopenedCard card)
    {
        // Reveals the opened card's data and drops its stone from the active set. The continue
        // button is shown once no active stones remain.
        BasicCardInfo cardInfo = card.CardFront.GetComponent<BasicCardInfo>();
        cardInfo.ShowCardData(true);
        activeCardStones.Remove(card);
        if (activeCardStones.Count == 0)
        {
            AllCardsVisible();
        }

        RelocateCardTapHint();
    }

    protected void CardStoneClicked(UnopenedCard card)
    {
        cardHintTimer = timeToShowClickHint;
    }

    protected void RelocateCardTapHint()
    {
        if (activeCardStones.Count == 0)
            return;
        // HashSet order is not defined, so the hint goes over whichever unopened stone the
        // enumerator returns first.
        var enumerator = activeCardStones.GetEnumerator();
        enumerator.MoveNext();
        UnopenedCard firstCard = enumerator.Current;
        tapHint.transform.position = firstCard.transform.position + tapHintOffset;
    }

    protected IEnumerator CardHintLoop()
    {
        cardHintTimer = timeToShowClickHint;
        // The loop ends once every stone is opened, and the hint is then switched off.
        while (activeCardStones.Count > 0)
        {
            cardHintTimer -= Time.deltaTime;
            // The hint shows only after timeToShowClickHint seconds (5 by default) pass without a
            // stone click.
            tapHint.SetActive(cardHintTimer < 0f);
            yield return null;
        }
        tapHint.SetActive(false);
    }

    protected IEnumerator CardOpenSequence(List<CardDefinition> cards)
    {
        yield return StartCoroutine(SpawnCardStones(cards));
    }


    protected IEnumerator SpawnCardStones(List<CardDefinition> cards)
    {
        // cardsCount is taken before the loop because cards shrinks on each pass. Each pass
        // removes a random remaining card, so the reveal order is shuffled.
        int cardsCount = cards.Count;
        for (int i = 0; i < cardsCount; ++i)
        {
            int cardindex = UnityEngine.Random.Range(0, cards.Count);
            CardDefinition card = cards[cardindex];
            cards.RemoveAt(cardindex);

            UnopenedCard unopenedCardPrototype = null;
            // Legendary gets its own prototype, Ultimate and FireHero share one, and the other
            // listed types use the common prototype.
            switch (card.Type)
            {
                case CardDefinition.CardType.Useless:
                case CardDefinition.CardType.Common:
                case CardDefinition.CardType.Rare:
                case CardDefinition.CardType.Epic:
                case CardDefinition.CardType.Jugg:
                case CardDefinition.CardType.Hero:
                    unopenedCardPrototype = unopenedCardPrototypeCommonRareEpic;
                    break;
                case CardDefinition.CardType.Legendary:
                    unopenedCardPrototype = unopenedCardPrototypeLegendary;
                    break;
                case CardDefinition.CardType.Ultimate:
                case CardDefinition.CardType.FireHero:
                    unopenedCardPrototype = unopenedCardPrototypeUltimate;
                    break;

            }

            UnopenedCard cardStone;
            // Exactly two cards use the two-card layout. Any other count indexes the one-or-three
            // layout by spawn order, so that array needs one entry per card.
            if (cardsCount != 2)
            {
                cardStone = Instantiate(unopenedCardPrototype, cardPositionOneOrThreeCards[i].position, cardPositionOneOrThreeCards[i].rotation) as UnopenedCard;
                cardStone.transform.parent = cardPositionOneOrThreeCards[i];
            }
            else
            {
                cardStone = Instantiate(unopenedCardPrototype, cardPositionTwoCards[i].position, cardPositionTwoCards[i].rotation) as UnopenedCard;
                cardStone.transform.parent = cardPositionTwoCards[i];
            }
            cardStone.SetAndRegisterInputParent(this);
            // Each stone gets a card front built from the definition and a fresh instance of the
            // back side for the card's type.
            cardStone.Setup(card, camShake, BasicCardInfo.CreateCardFromDefinition(card.ID, cardPrefabs).gameObject, Instantiate((UnityEngine.Object)cardPrefabs.GetPrefabForCardType(card.Type).cardBackSide) as GameObject);
            cardStone.CardOpenedCallback = CardStoneDestroyed;
            cardStone.CardClickedCallback = CardStoneClicked;
            cardStone.Show();
            cardStones.Add(cardStone);
            activeCardStones.Add(cardStone);
            // Staggers the stone spawns by delayBetweenCardSpawn seconds.
            yield return new WaitForSeconds(delayBetweenCardSpawn);
        }
    }

    protected void AllCardsVisible()
    {
        continueButton.gameObject.SetActive(true);
        // Unsubscribing first avoids a duplicate handler when a later pass makes all cards visible
        // again.
        continueButton.InputReceiverClickedListeners -= ContinueClicked;
        continueButton.InputReceiverClickedListeners += ContinueClicked;

        if (onAllCardsOpened != null)
            onAllCardsOpened();
    }

    protected void ContinueClicked(BasicInputReceiver ir)
    {
        continueButton.gameObject.SetActive(false);
        SequenceDone();
    }

    protected void SequenceDone()
    {

        SceneSingleton<AmbientAudioHandler>.Instance.PlayAudio(AmbientAudioHandler.AmbientAudioType.Mainmenu, false);

        // Opened and unopened stones are destroyed alike, then the set is cleared for the next
        // pass.
        foreach (UnopenedCard c in cardStones)
        {
            Destroy(c.gameObject);
        }

        cardStones.Clear();
        SceneSingleton<BackButtonManager>.Instance.BackButtonDisabled = false;

        // The view is deactivated before a hero pass starts; ShowCardOpenSequence activates it
        // again.
        gameObject.SetActive(false);

        if (mHeroCards != null)
        {
            // The hero pass gets the same done callback but not the all-opened callback. Every
            // card in it is a hero, so it takes the hero-only branch, which resets mHeroCards to
            // null and ends the chain.
            ShowCardOpenSequence(mHeroCards, onSequenceDone);
        }
        else if (onSequenceDone != null)
        {
            onSequenceDone.Invoke();
        }
    }
}
