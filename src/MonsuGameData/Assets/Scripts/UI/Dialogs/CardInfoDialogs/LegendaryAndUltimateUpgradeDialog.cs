/*
 * Lets the player feed owned cards into a legendary or ultimate target card to level it up.
 * ShowForCard stores the target and calls Setup, which builds the card list, or defers that to
 * OnEnable while the dialog is inactive. SacrificeCard and RestoreCard change the per-ID
 * sacrificedCards tally, dim or undim the entry, recompute points and animate a copy to or from
 * the pot. RecalculateUpgradePoints adds each marked card's value to the points already stored and
 * drives the fill bars and buttons. UpgradeClicked sends the tally to the server, and UpgradeDone
 * clears it and then plays the new-card sequence or refreshes the points.
 */
using Boomlagoon.Localization;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Boomlagoon.Monsu.Analytics;

/// <summary>
/// A dialog that is shown when a player want's to upgrade a legendary or ultimate card. 
/// Player's can choose which cards they want to pour to the cards to get it leveled up
/// </summary>
public class LegendaryAndUltimateUpgradeDialog : BasicDialog
{
    /// <summary>
    /// An event shown to the tutorial handler (CustomTutorialTrigger) when first legendary upgrade is shown
    /// </summary>
    public const string TutorialEventEnteredEvolveCardUpgradeDialog = "TE_EnteredEvolveCardUpgradeDialog";

    /// <summary>
    /// A list of cards that are showed in the list
    /// </summary>
    public CardUpgradeListLayout cardList;

    public NewCardsSequence newCardsSequence;

    /// <summary>
    /// The picture of the target card
    /// </summary>
    public CardView cardView;

    /// <summary>
    /// The text that shows the name of the card the player is planning to upgrade in case of legendary upgrade
    /// </summary>
    public ScalableText topicLegendaryUpgrade;

    /// <summary>
    /// The text that shows the name of the card the player is planning to upgrade in case of ultimate upgrade
    /// </summary>
    public ScalableText topicUltimateUpgrade;

	public MeshRenderer cardImageLegendary;
	public MeshRenderer cardImageUltimate;

    public ScalableText cardLevelIndicatorCurrent;
    public ScalableText cardLevelIndicatorNext;

    /// <summary>
    /// Button used on starting the upgrade
    /// </summary>
    public BasicUIButton upgradeButton;
    public BasicUIButton cancelAllButton;

    public ScalableText fillText;
    public ScalingFillBar fillBarCurrent;
    public ScalingFillBar fillBarSaved;

    public AudioClip sacrificeCardAudio;

    /// <summary>
    /// Seconds per card flight; the animations use speed = 1 / cardAnimationTime, so 0.1 gives a
    /// speed of 10.
    /// </summary>
    public float cardAnimationTime = 0.1f;
    public Vector3 cardAnimationOffset = new Vector3(0f, 0f, -1f);
	public Transform cardAnimationTarget;
    public float sacrificeAnimationScale = 0.4f;
    public float restoreAnimationscale = 0.4f;

    public Shader disabledShader;

    public GameObject alreadyAtMaxLevelGraphics;

    /// <summary>
    /// Target card, set by ShowForCard; the loop in CreateCards declares a local with the same
    /// name.
    /// </summary>
    private EvolvableCardDefinition cardDef;

    // Cards shown on the screen
    private Dictionary<int, CardUIEntry> cards = new Dictionary<int, CardUIEntry>();

    /// <summary>
    /// Card ID to the number of copies currently marked for sacrifice. Keys are removed when their
    /// count reaches zero, and the whole dictionary is sent to the server on upgrade.
    /// </summary>
    private Dictionary<string, int> sacrificedCards = new Dictionary<string, int>();

    private Transform cardParent;

    /// <summary>
    /// When true, the next OnEnable rebuilds the card list and raises the tutorial event.
    /// </summary>
    private bool initializeWhenActive;

    /// <summary>
    /// Points already stored on the target; upgradePointsAccumulated is these plus the value of the
    /// pending sacrifices, and upgradePointsNeeded is the cost at the current level.
    /// </summary>
    private int upgradePointsInStore;
    private int upgradePointsAccumulated;
    private int upgradePointsNeeded;

    /// <summary>
    /// In-flight pot animation copies; Setup destroys any that remain so reopening does not leave
    /// stray cards.
    /// </summary>
    private HashSet<CardUIEntry> animatingCards = new HashSet<CardUIEntry>();

    /// <summary>
    /// Shows the dialog and sets everything up for the chosen card 
    /// </summary>
    /// <param name="definition">Target card definition.</param>
    public void ShowForCard(EvolvableCardDefinition definition)
    {
        controller.PushDialog(this);
        cardDef = definition;
        sacrificedCards.Clear();
        Setup();
    }

    public void Setup()
    {
        foreach (CardUIEntry entry in animatingCards)
        {
            Destroy(entry.gameObject);
        }
        animatingCards.Clear();

        Initialize();
        SetupCommon();
        // Set unconditionally, so the next OnEnable rebuilds the list and raises the tutorial
        // event even when the list is also built on the next line.
        initializeWhenActive = true;
        InitializeCardList();
        fillBarCurrent.SetToRatio(0);
        fillBarSaved.SetToRatio(0);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        if (initializeWhenActive)
        {
            initializeWhenActive = false;
            InitializeCardList();

            // Raised only on the enable that consumes the deferred flag.
            CustomSequenceManager.Instance.CustomSequenceEventOccurred(TutorialEventEnteredEvolveCardUpgradeDialog);
        }
    }

    public void SacrificeCard(CardUIEntry entry)
    {
        string id = entry.Info.Definition.ID;

        int leftOverCards = GetCurrentNonSacrificedCardCount(id);

        // Refuses when no unmarked copies remain or the cost is already met. The last accepted
        // card may overshoot: with 90 of 100 points and a card worth 30, the card is accepted and
        // the total becomes 120.
        if (leftOverCards <= 0 || upgradePointsAccumulated >= upgradePointsNeeded)
        {
            return;
        }

        if (!sacrificedCards.ContainsKey(id))
        {
            sacrificedCards[id] = 0;
        }

        sacrificedCards[id]++;

        RefreshCardVisuals(entry);

        // Capped by the max level; it reaches 0 only when the last owned copy has just been
        // marked, and only then is the entry dimmed.
        int count = Mathf.Min(GetCurrentNonSacrificedCardCount(id), GameState.Instance.GetCardsMaxLevel());

        if (count == 0)
        {
            SetCardDisabled(entry, true);
        }
        UtilityFunctions.OptionalPlayAudio(sacrificeCardAudio, false, 1.0f);

        RecalculateUpgradePoints();

        StartCoroutine(AnimateCardToPot(entry));
    }

    public CardUIEntry GetEntryWithIndex(int i)
    {
        if (cards.ContainsKey(i))
        {
            return cards[i];
        }

        return null;
    }

    public void RestoreCard(CardUIEntry entry)
    {
        string id = entry.Info.Definition.ID;
        if (!sacrificedCards.ContainsKey(id) || sacrificedCards[id] == 0)
        {
            // No cards sacrificed
            return;
        }

        sacrificedCards[id]--;

        // The key is dropped at zero so the dictionary sent to the server holds only positive
        // counts.
        if (sacrificedCards[id] == 0)
        {
            sacrificedCards.Remove(id);
        }

        // With a cap of at least 1, a count of 1 right after a restore means the count was 0
        // before, so the entry is undimmed.
        int count = Mathf.Min(GetCurrentNonSacrificedCardCount(id), GameState.Instance.GetCardsMaxLevel());

        if (count == 1)
        {
            SetCardDisabled(entry, false);
        }

        RecalculateUpgradePoints();

        StartCoroutine(AnimateCardFromPot(entry));
    }

    private void RefreshCardVisuals(CardUIEntry entry)
    {
       SetCustomCardDesc(entry);
    }

    private void SetCustomCardDesc(CardUIEntry entry)
    {
        string id = entry.Info.Definition.ID;
        // A count of zero or below shows an empty description instead of an extra-cards text.
        int count = Mathf.Max(0, GetCurrentNonSacrificedCardCount(id));

        entry.Info.ShowCustomDescription(
            count > 0 ? UtilityFunctions.GetLocalizationFunctionForIdentifier(LocalizedString.CardDetailDialogExtraCards.ToString()).Invoke(new object[] { count } ) : string.Empty);
    }

    private void SetCardDisabled(CardUIEntry entry, bool disabled)
    {
        if (entry == null)
            return;

        // Every child mesh's renderer gets disabledShader in both cases; only _ColorRatio differs,
        // 0 when disabled and 1 when enabled.
        MeshFilter[] filters = entry.GetComponentsInChildren<MeshFilter>();

        if (filters == null || filters.Length == 0)
            return;

        foreach (MeshFilter filter in filters)
        {
            Renderer ren = filter.GetComponent<Renderer>();
            ren.material.shader = disabledShader;
            ren.material.SetFloat("_ColorRatio", disabled ? 0.0f : 1.0f);
        }
    }

    private bool IsCurrentCardAlreadyAtMaxLevel()
    {
        return (GameState.Instance.GetCardLevel(cardDef.ID) >= GameState.Instance.GetCardsMaxLevel());
    }

    private int GetCurrentNonSacrificedCardCount(string id)
    {
        // An ID with no entry counts as zero sacrificed.
        int sacrificedNumber = sacrificedCards.ContainsKey(id) ? sacrificedCards[id] : 0;
        int total = GameState.Instance.GetCardCount(id);
        
        return (total - sacrificedNumber);
    }

    /// <summary>
    /// Create the needed parents etc. used to run the game
    /// </summary>
    private void Initialize()
    {
        // The parent is created once and reused each time the dialog is shown again.
        if (cardParent != null)
        {
            return;
        }

        GameObject go = new GameObject ("cards_parent");
		cardParent = go.transform;
		cardParent.parent = transform;
    }

    /// <summary>
    /// Setup the things used by all the card types in this dialog
    /// </summary>
    private void SetupCommon()
    {
        bool isLegendary = cardDef.Type == CardDefinition.CardType.Legendary;
        
        // Show the name of the card the player wants to upgrade
        topicLegendaryUpgrade.gameObject.SetActive(isLegendary);
        topicUltimateUpgrade.gameObject.SetActive(!isLegendary);

        upgradeButton.gameObject.SetActive(true);
        upgradeButton.InputEnabled = true;
        // Removing before adding keeps repeated Setup calls from stacking handlers.
        upgradeButton.InputReceiverClickedListeners -= UpgradeClicked;
        upgradeButton.InputReceiverClickedListeners += UpgradeClicked;

        cancelAllButton.InputReceiverClickedListeners -= CancelAllButtonClicked;
        cancelAllButton.InputReceiverClickedListeners += CancelAllButtonClicked;
        if (isLegendary)
        {
            topicLegendaryUpgrade.Text = cardDef.Name;
            cardImageLegendary.material = SceneSingleton<CardMaterialList>.Instance.GetMaterial(cardDef.MaterialName);
        }
        else
        {
            topicUltimateUpgrade.Text = cardDef.Name;
            cardImageUltimate.material = SceneSingleton<CardMaterialList>.Instance.GetMaterial(cardDef.MaterialName);
        }

        int currentLevel = GameState.Instance.GetCardLevel(cardDef.ID);
        // Clamped, so at the max level both indicators show the same number.
        int nextLevel = Mathf.Min(currentLevel + 1, GameState.Instance.GetCardsMaxLevel());

        cardLevelIndicatorCurrent.Text = currentLevel.ToString("N0");
        cardLevelIndicatorNext.Text = nextLevel.ToString("N0");
    }

    private void CancelAllButtonClicked(BasicInputReceiver ir)
    {
        // Iterates over a copy because RestoreCard decrements and removes keys in sacrificedCards.
        Dictionary<string, int> cardCopy = new Dictionary<string, int>(sacrificedCards);
        foreach (KeyValuePair<string, int> pair in cardCopy)
        {
            int amount = pair.Value;
            CardDefinition def = CardDefinitions.GetDefinitionForCardId(pair.Key);

            // Finds the on-screen entry by the definition's Index, then restores once per marked
            // copy; each restore starts its own fly-back animation.
            CardUIEntry card = cards[def.Index];
            for (int i = 0; i < amount; ++i)
            {
                RestoreCard(card);
            }
        }

        RecalculateUpgradePoints();
    }

    private void UpgradeClicked(BasicInputReceiver ir)
    {
        // Dialog input stays off until the server callback reaches UpgradeDone.
        InputEnabled = false;

        GameController.Instance.LoadingScreen.GetLoadingScreen(LoadingScreenHandler.LoadingScreenType.Light).ShowLoadingScreen(false);
        // The server receives the target ID and the full sacrifice tally, and UpgradeDone is its
        // callback.
        GameController.Instance.ServerHandler.UpgradeLegendaryOrUltimateCard(cardDef.ID, sacrificedCards, UpgradeDone);
    }

    private void UpgradeDone(bool success, bool newCardReceived, string id)
    {
        InputEnabled = true;

        // On failure, input is turned back on and the tally is left unchanged.
        if (!success)
        {
            return;
        }
        var newLevel = newCardReceived;

        if (newLevel)
        {
            // Reports the level one below the level GameState now returns.
            MonsuAnalytics.Instance.EvolvableCardUpgradeDone(id, GameState.Instance.GetCardLevel(id) - 1);
        }

        foreach (KeyValuePair<string, int> pair in sacrificedCards)
        {
            string sacrificedCardId = pair.Key;
            CardDefinition sacrificedDefinition = CardDefinitions.GetDefinitionForCardId(sacrificedCardId);

            // Update the layout of the cards
            cardView.RefreshCard(sacrificedDefinition, true, true);
        }
        sacrificedCards.Clear();

        GameController.Instance.LoadingScreen.GetLoadingScreen(LoadingScreenHandler.LoadingScreenType.Light).HideLoadingScreen(true);
        if (newCardReceived)
        {
            // Show new card effect
            ImmediateHide();
            // Marks the new card as not yet known so the new-cards sequence treats it as new, then
            // clears that marker after the sequence starts.
            Dictionary<string, int> newCardInfo = new Dictionary<string, int>();
            newCardInfo[id] = 1;
            cardView.SetCardsNotYetKnown(newCardInfo);
            Close();
            cardView.DoNewCardsSequence(new List<string>() { id });
            cardView.SetCardsNotYetKnown(null);
        }
        else
        {
            // With no new card, points are recalculated against the level GameState now returns.
            RecalculateUpgradePoints();
        }
    }

    private void RecalculateUpgradePoints()
    {
        int currentLevel = GameState.Instance.GetCardLevel(cardDef.ID);

        upgradePointsNeeded = GameState.Instance.ConfigurationData.GetUpgradeCostForCard(currentLevel, cardDef.Type);

        upgradePointsInStore = GameState.Instance.OwnedCards.GetCardUpgradePoints(cardDef.ID);

        upgradePointsAccumulated = upgradePointsInStore;
        foreach (KeyValuePair<string, int> pair in sacrificedCards)
        {
            // Example: 20 stored points plus two copies of a card worth 15 each gives 20 + 30 =
            // 50.
            upgradePointsAccumulated += GameState.Instance.GetCardValuePerLevelForMergableCardUpgrade(pair.Key) * pair.Value;
        }

        RefreshUpgradeView();
    }

    private void RefreshUpgradeView()
    {
        bool cardIsAtMaxLevel = IsCurrentCardAlreadyAtMaxLevel();

        // With 50 accumulated, 20 stored and 100 needed, the bars animate to 0.5 and 0.2.
        fillBarCurrent.AnimateToRatio((float)upgradePointsAccumulated / (float)upgradePointsNeeded);
        fillBarSaved.AnimateToRatio((float)upgradePointsInStore / (float)upgradePointsNeeded);

        fillText.Text = upgradePointsAccumulated + "/" + upgradePointsNeeded;

        // Upgrade and cancel-all are available only when at least one marked card adds points
        // beyond the stored amount and the target is below the max level.
        upgradeButton.InputEnabled = upgradePointsAccumulated > upgradePointsInStore && !cardIsAtMaxLevel;

        cancelAllButton.gameObject.SetActive(upgradePointsAccumulated > upgradePointsInStore && !cardIsAtMaxLevel);
        alreadyAtMaxLevelGraphics.SetActive(cardIsAtMaxLevel);
    }

    #region Card List functions

    /// <summary>
    /// Initializes the cards and the UI scroll list
    /// </summary>
    private void InitializeCardList()
    {
        if (!gameObject.activeInHierarchy)
        {
            //For some reason trying to show the dialog when not active causes a relayout which is damn heavy operation and nearly crashes the app (WHYYYYY UNITY?!?!?!)
            initializeWhenActive = true;
            return;
        }
        // Reset card parent positions & rotations
        UtilityFunctions.MakeTransformIdentity(cardParent);

        // At the max level no cards are created and the points view is not refreshed here.
        if (IsCurrentCardAlreadyAtMaxLevel())
        {
            return;
        }
        // Create the cards
        CreateCards();
        
        gameObject.SetActive(true);
        cardList.Initialize();
        cardList.TakeControlOfCards(cards, cardParent, -1);

        RecalculateUpgradePoints();
    }

    /// <summary>
    /// Creates the card from list of card types. If the card type is not owned by the player creates a card-back instead
    /// </summary>
    public void CreateCards()
    {
        // Destroys the previous entries before rebuilding.
        ClearCards();

        // True for Ultimate or FireHero targets; only then are legendary cards offered for
        // sacrifice.
        bool ultimate = (cardDef.Type == CardDefinition.CardType.Ultimate || cardDef.Type == CardDefinition.CardType.FireHero);


        // Inside the loop, cardDef is the candidate card, not the target; the target's type was
        // already captured in ultimate.
        foreach (CardDefinition cardDef in CardDefinitions.CardDefinitionsList)
        {
			int count = GameController.Instance.GetOwnedCards().GetCardCount(cardDef.ID);
            // Skips unowned cards, legendary cards unless the target is ultimate, and every
            // Ultimate, Jugg, Hero and FireHero card.
            if(GameState.Instance.OwnedCards.GetCardCount(cardDef.ID) <=0 
				|| (cardDef.Type == CardDefinition.CardType.Legendary && !ultimate)
				|| cardDef.Type == CardDefinition.CardType.Ultimate
				|| cardDef.Type == CardDefinition.CardType.Jugg
				|| cardDef.Type == CardDefinition.CardType.Hero
				|| cardDef.Type == CardDefinition.CardType.FireHero)
            {
                continue;
            }
            CreateCard(cardDef, count);
        }
    }

    protected void CreateCard(CardDefinition def, int cardCount)
    {
        // A count of zero or below gets a not-found placeholder filled with the definition;
        // otherwise a real card is built from cardView's prefab list.
        if (cardCount <= 0)
        {
            CardUIEntry newCard = CreateNotFoundCard(def);
            newCard.Info.SetData(def);
            AddCard(newCard);
        }
        else
        {
            BasicCardInfo info = BasicCardInfo.CreateCardFromDefinition(def.ID, cardView.cardPrefabList, 0);
            AddCard(info.GetComponent<CardUIEntry>());   
        }
    }

    protected CardUIEntry CreateNotFoundCard(CardDefinition def)
    {
        return Instantiate(cardView.notFoundUseless) as CardUIEntry;
    }

    protected void AddCard(CardUIEntry cb, bool destroyOld = true)
    {
        // CardLayoutIndex is the dictionary key. A new card with the same index takes over the old
        // card's transform before the old one is destroyed.
        int cardCount = cb.Info.CardLayoutIndex;

        cb.transform.parent = cardParent;
        SetCustomCardDesc(cb);
        if (cards.ContainsKey(cardCount) && destroyOld)
        {
            UtilityFunctions.CopyTransform(cards[cardCount].transform, cb.transform);
            Destroy (cards[cardCount].gameObject);
            cards.Remove(cardCount);
        }

        cards[cardCount] = cb;
    }

    protected void ClearCards()
    {
        foreach (KeyValuePair<int, CardUIEntry> pair in cards)
        {
            Destroy (pair.Value.gameObject);
        }

        // Cleared after the loop, since removing entries inside the foreach would invalidate the
        // enumerator.
        cards.Clear();
    }

    #endregion

    #region Animating card to and from pot

    private IEnumerator AnimateCardToPot(CardUIEntry entry)
    {
        // A copy is animated so the real entry stays in the list.
        CardUIEntry copy = Instantiate(entry) as CardUIEntry;
        copy.transform.parent = transform;

        UtilityFunctions.CopyTransformWorld(entry.transform, copy.transform);
        // The copy starts at the list parent's local scale after being moved under the dialog.
        copy.transform.localScale = entry.transform.parent.localScale;
        animatingCards.Add(copy);

        float speed = 1.0f / cardAnimationTime;
        // Scaling runs alongside the move without being awaited; the copy is destroyed once the
        // move finishes.
        StartCoroutine(UtilityFunctions.ScaleTo(copy.transform, copy.transform.localScale, Vector3.one * sacrificeAnimationScale, speed));
        yield return StartCoroutine(UtilityFunctions.MoveToPosition(copy.transform, copy.transform.position + cardAnimationOffset, cardAnimationTarget.position, speed));
        animatingCards.Remove(copy);

        Destroy(copy.gameObject);
    }

    private IEnumerator AnimateCardFromPot(CardUIEntry entry)
    {
        CardUIEntry copy = Instantiate(entry) as CardUIEntry;
        copy.transform.parent = transform;
        UtilityFunctions.CopyTransformWorld(entry.transform, copy.transform);
        copy.transform.localScale = entry.transform.parent.localScale;
        animatingCards.Add(copy);


        float speed = 1.0f / cardAnimationTime;
        // The reverse flight grows from restoreAnimationscale back to the starting scale while
        // moving from the pot target to the entry.
        StartCoroutine(UtilityFunctions.ScaleTo(copy.transform, Vector3.one * restoreAnimationscale, copy.transform.localScale, speed));
        yield return StartCoroutine(UtilityFunctions.MoveToPosition(copy.transform, cardAnimationTarget, entry.transform, speed, cardAnimationOffset));

        // The description updates only when the copy lands, whereas SacrificeCard updates it at
        // once.
        RefreshCardVisuals(entry);
        animatingCards.Remove(copy);
        Destroy(copy.gameObject);
    }

    #endregion
}
