/*
 * Builds and manages the card collection screen: one UI entry per card definition, kept in a
 * dictionary keyed by layout index under a generated parent transform, and handed to either a list
 * layout or a matrix layout. SetupView and ReInitialize rebuild every entry from owned card levels
 * and then give control to the layout that GameState asks for. SetActiveLayout hands the same
 * entries from one layout to the other. EquipCard and UnequipCard keep the local selectedCards
 * set, the GameController selection and the SelectedCardSlot visuals in step. CreateLock and
 * CheckCanEquip both read the list of blocked card ids that OnEnable loads from configuration.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.Monsu.Analytics;

public class CardView : SwitchableView {

	public GameObject[] additionalCardSlotVisuals;
	/// <summary>
	/// Filled once by Initialize from additionalCardSlotVisuals, keyed by GameObject name;
	/// CreateSlotWithExtraGraphics looks up an evolvable definition's AdditionalCardSlotGraphics
	/// string here.
	/// </summary>
	protected Dictionary<string, GameObject> additionalCardSlotVisualsDict = new Dictionary<string, GameObject>();

	public CardUIEntry notFoundUseless;
	public CardUIEntry notFoundCommon;
	public CardUIEntry notFoundRare;
	public CardUIEntry notFoundEpic;
	public CardUIEntry legendarySlotClosed;
	public CardUIEntry legendarySlotOpen;
	public CardUIEntry legendarySlotHidden;
	public CardUIEntry ultimateSlotClosed;
	public CardUIEntry ultimateSlotOpen;
	public CardUIEntry ultimateSlotHidden;

	public BasicUIButton backButton;
	public BasicUIButton matrixBackButton;

	public CardShop cardShop;

	public float focusScrollSpeedMatrix = 10.0f;
	public float focusScrollSpeedList = 10.0f;

	public CardUIEntry inUseCard;
	public CardShopButton cardShopButton;
	public OpenOfferBundleDialog offerButton;

	/// <summary>
	/// Every card entry currently built, keyed by CardLayoutIndex; the active layout is handed this
	/// dictionary, and AddCard and ClearCards own the destruction of its GameObjects.
	/// </summary>
	protected Dictionary<int, CardUIEntry> cards = new Dictionary<int, CardUIEntry>();
	/// <summary>
	/// Copies per card id that CreateCards subtracts from the owned level, so those copies are not
	/// yet shown as owned.
	/// </summary>
	protected Dictionary<string, int> cardsNotYetKnown;

	public CardPrefabsList cardPrefabList;
	public CardLayout collectionLayout;
	public ListCardLayout zoomedLayout;
	public SwitchableView.SwitchablePartAnimation[] elementsToHideInCollection;
	public SelectedCardSlot[] slots;
	public CardDetailsView detailsView;
	public CardEvolveDialog cardEvolveDialog;
	public CardSlotLockedDialog cardSlotLocked;
	public LegendaryAndUltimateUpgradeDialog legendaryUltimateUpgradeDialog;
	protected Transform cardParent;
	public CardsAcquiredToCollectionSequence newCardsSequence;
	public AudioClip showCardDetailsAudio;

	public delegate void CardLayoutChanged();
	public event CardLayoutChanged CardLayoutChangedListeners;

	/// <summary>
	/// Card ids equipped in this view; EquipCard ignores ids already here, and IsCardEquipped and
	/// EnableEquippedCardGraphics read it.
	/// </summary>
	protected HashSet<string> selectedCards = new HashSet<string>();

	/// <summary>
	/// Card ids that cannot be equipped, loaded in OnEnable from
	/// ConfigurationData.HeroCannotEquipedCards for GameState.EquippedCard.
	/// </summary>
	private List<string> currencyCantEquipCards = new List<string>();

	public AnimationClip cardViewListInAnimation;
	public AnimationClip cardViewListOutAnimation;
	public GameObject bottomBarObj;

	protected bool refreshWhenActivated = false;

	/// <summary>
	/// Focus is an alias with the same value as List, so GetLayout and all comparisons treat it
	/// exactly as List.
	/// </summary>
	public enum CardViewLayout {
		List,
		Matrix,
		Focus = List
	}

	public CardViewLayout ActiveLayout { get; private set; }

	/// <summary>
	/// Stepped by hand in Update, not started as a coroutine; assigning a new one drops the
	/// previous scroll, so at most one focus scroll runs at a time.
	/// </summary>
	protected IEnumerator currentScrollAnimation = null;

	protected List<string> cardsToShowOnEnable = null;
	/// <summary>
	/// True while the new-cards sequence plays or while a sequence is queued in cardsToShowOnEnable
	/// for when the view becomes visible.
	/// </summary>
	public bool IsCardViewBusy { get { return newCardsSequence.IsNewCardsAcquiredSequenceActive || cardsToShowOnEnable != null; } }

	private bool initialized = false;
	//static, because CardView is an instance and will be reinitialized every time player returns to collection
	static protected int lastFocusIndex = -1;


    /// <summary>
    /// Builds the whole view at wake-up and clears the reinitialize flag, so the first OnEnable
    /// does not rebuild everything a second time.
    /// </summary>
    protected void Awake()
    {
        Start();
        SetupView();
        GameState.Instance.needReinitializeCardView = false;
    }

	void PushCardShopDialog(BasicInputReceiver clickedButton)
	{
		if(cardShop != null)
		{
			MainMenuController.Instance.viewController.PushDialog(cardShop);
		}
	}

    /// <summary>
    /// If GameState asks for a rebuild, everything is recreated first; the layout switch then does
    /// nothing when the requested layout is already active. In list mode the slots are reconciled
    /// with the GameController selection and lock visuals are applied.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();
        if (GameState.Instance.needReinitializeCardView)
        {
            ReInitialize();
        }

		this.SetActiveLayout(GameState.Instance.GetNeedShowCardMatrix() ? CardViewLayout.Matrix : CardViewLayout.List, -1);
		matrixBackButton.gameObject.SetActive(GameState.Instance.GetNeedShowCardMatrix());

		currencyCantEquipCards = GameState.Instance.ConfigurationData.HeroCannotEquipedCards[GameState.Instance.EquippedCard];
		if (!GameState.Instance.GetNeedShowCardMatrix())
		{
			CheckEquippedCards();
			CreateLock();
		}
    }

    /// <summary>
    /// Same rebuild as SetupView, but it also plays the hide or show transition for the
    /// collection-only elements and re-equips from the local selectedCards set rather than from
    /// GameController.
    /// </summary>
    private void ReInitialize()
    {
		Initialize();
		UtilityFunctions.MakeTransformIdentity(cardParent);
		foreach (SelectedCardSlot slot in slots)
		{
			slot.Clear();
		}

		CreateCards();

		zoomedLayout.Initialize();
		collectionLayout.Initialize();
		bool needMatrix = GameState.Instance.GetNeedShowCardMatrix();

		if (needMatrix)
		{
			collectionLayout.gameObject.SetActive(true);
			collectionLayout.TakeControlOfCards(cards, cardParent, lastFocusIndex);
			ActiveLayout = CardViewLayout.Matrix;
		}
		else
		{
			zoomedLayout.gameObject.SetActive(true);
			zoomedLayout.TakeControlOfCards(cards, cardParent, lastFocusIndex);
			ActiveLayout = CardViewLayout.List;
			EquipPreviousSelectedCards();
		}

		if (elementsToHideInCollection != null)
		{
			StartCoroutine(PlayAndWaitForTransitionToEnableInput(elementsToHideInCollection, ActiveLayout == CardViewLayout.List));
		}

		GameState.Instance.needReinitializeCardView = false;
    }

	/// <summary>
	/// Guarded so the card parent object and the visuals dictionary are created only once per
	/// instance, even though SetupView and ReInitialize both call it.
	/// </summary>
	private void Initialize()
	{
		if (initialized) return;

		initialized = true;

		GameObject cardParentGO = new GameObject("card_collection_parent");
		cardParent = cardParentGO.transform;
		cardParentGO.transform.parent = transform;

		if (additionalCardSlotVisuals != null)
		{
			foreach (var slotVisual in additionalCardSlotVisuals)
			{
				additionalCardSlotVisualsDict[slotVisual.name] = slotVisual;
			}
		}
	}
	
	/// <summary>
	/// Handles work deferred while the view was inactive: a refresh requested through Refresh, and
	/// new cards queued by DoNewCardsSequence.
	/// </summary>
	protected override void ViewBecameVisible()
	{
		base.ViewBecameVisible();
		if (refreshWhenActivated)
		{
			SetupView();
		}
		if (cardsToShowOnEnable != null) {
			DoNewCardsSequence(cardsToShowOnEnable);
			cardsToShowOnEnable = null;
		}
	}

	/// <summary>
	/// When inactive, only sets a flag; ViewBecameVisible then runs the full SetupView instead of
	/// this lighter rebuild.
	/// </summary>
	public void Refresh()
	{
		if (gameObject.activeInHierarchy)
		{
			RefreshCards();
			foreach (var q in cards)
			{
				// Each entry's scale is reset to one after the rebuild and layout refresh.
				q.Value.transform.localScale = Vector3.one;
			}
		}
		else
		{
			refreshWhenActivated = true;
		}
	}


	/// <summary>
	/// Only cards that already have an entry are handled. With createCard the entry is rebuilt
	/// through CreateCard, which copies the old entry's transform and destroys it; otherwise the
	/// existing entry refreshes its info in place.
	/// </summary>
	public void RefreshCard(CardDefinition def, bool createCard = false, bool refreshCardLayoutOnCardCreate = true)
	{
		if (!cards.ContainsKey(def.Index))
		{
			return;
		}

		int cardLevel = Singleton<GameController>.Instance.GetOwnedCards().GetCardLevel(def.ID);

		if (createCard)
		{
			CreateCard(def, cardLevel);
		}
		else
		{
			cards[def.Index].RefreshCardInfo();
		}

		foreach (var slot in slots)
		{
			if (slot.EquippedCardId != def.ID) continue;

			// A card whose level dropped to zero, for example after being consumed, is taken out
			// of its slot at once and without animation.
			if (cardLevel <= 0)
			{
				UnequipCard(def.ID, true);
			}
			else
			{
				slot.RefreshCard();
			}
		}

		if (detailsView.SelectedCard != null && detailsView.SelectedCard.ID == def.ID)
		{
			detailsView.RefreshCard();
		}

		// The layout refresh runs only after the entry has been replaced, so the layout picks up
		// the new object.
		if (createCard)
		{
			RefreshCardsInLayout(refreshCardLayoutOnCardCreate);
		}
	}

	public void RefreshCardsInLayout(bool refreshCardLayout)
	{
		GetLayout(ActiveLayout).RefreshCards(refreshCardLayout);
		CreateLock();
	}

	//
	//SWITCHING CARD LAYOUT
	//


	private int DetermineFirstUnequippedCard()
	{
		Dictionary<int, CardUIEntry> cardsInLayout = GetCardEntriesInLayout();

		CardUIEntry firstCard = null;

		List<CardUIEntry> orderedList = new List<CardUIEntry>();

		foreach (var card in cardsInLayout)
		{
			CardDefinition def = card.Value.Info.Definition;
			if (Singleton<GameState>.Instance.OwnedCards.GetCardLevel(def.ID) == 0)
			{
				continue;
			}

			if (Singleton<GameController>.Instance.SelectedCards.Contains(def))
			{
				continue;
			}

			//first top row card
			if (orderedList.Count == 0 || orderedList[0].transform.position.y < card.Value.transform.position.y)
			{
				orderedList.Clear();
				orderedList.Add(card.Value);
			}

			if (orderedList.Count > 0)
			{
				if (System.Math.Abs(orderedList[0].transform.position.y - card.Value.transform.position.y) < 0.1f)
				{
					orderedList.Add(card.Value);
				}
			}

		}
		foreach (var card in orderedList)
		{
			if (firstCard == null || firstCard.transform.position.x < card.transform.position.x)
			{
				firstCard = card;
			}
		}

		if (firstCard == null)
		{
			return -1;
		}

		return firstCard.Info.Definition.Index;
	}

	/// <summary>
	/// Returns false without switching when the layout is already active or the current layout
	/// refuses to yield. On success the switch runs as a coroutine, and forceFocusOnCard replaces
	/// focusIndex with DetermineFirstUnequippedCard's result.
	/// </summary>
	public bool SetActiveLayout(CardViewLayout layout, int focusIndex = -1, bool forceFocusOnCard = false)
	{
		if (ActiveLayout == layout) return false;

		CardLayout currentLayout = GetLayout(ActiveLayout);

		if (!currentLayout.CanYield) return false;

		CreateLock();

		if (forceFocusOnCard)
		{
			focusIndex = DetermineFirstUnequippedCard();
		}

		StartCoroutine(SetActiveLayoutSequence(layout, focusIndex));

		return true;
	}

	/// <summary>
	/// Order matters here: the old layout releases the cards before it is deactivated, and the new
	/// one is activated before it takes them. A negative focusIndex carries over the old layout's
	/// focus. Equipped-card graphics and the bottom bar are then set for list mode, and listeners
	/// run last.
	/// </summary>
	public IEnumerator SetActiveLayoutSequence(CardViewLayout layout, int focusIndex)
	{
		CardLayout currentLayout = GetLayout(ActiveLayout);

		currentLayout.YieldControlOfCards();

		currentLayout.gameObject.SetActive(false);

		CardLayout newLayout = GetLayout(layout);
		newLayout.gameObject.SetActive(true);

		newLayout.TakeControlOfCards(cards, cardParent, focusIndex < 0 ? currentLayout.CurrentFocusIndex : focusIndex);

		ActiveLayout = layout;
		SceneSingleton<MonsuAnalytics>.Instance.OpenedNewView(layout + " view in collection.");
		if (ActiveLayout == CardViewLayout.List) CheckEquippedCards();
		EnableEquippedCardGraphics(ActiveLayout == CardViewLayout.List);
		bottomBarObj.SetActive(ActiveLayout == CardViewLayout.List);

		if (CardLayoutChangedListeners != null)
		{
			CardLayoutChangedListeners();
		}

		yield return null;
	}

	/// <summary>
	/// Advances the manual scroll animation one step per frame and clears it once MoveNext reports
	/// the end.
	/// </summary>
	protected override void Update()
	{
		base.Update();

		if (currentScrollAnimation != null)
		{
			if (!currentScrollAnimation.MoveNext())
			{
				currentScrollAnimation = null;
			}
		}
	}

	public Transform GetCurrentTransformForCardIndex(int index)
	{
		if (!cards.ContainsKey(index))
		{
			return null;
		}

		return cards[index].transform;
	}

	public override string GetViewName()
	{
		return typeof(CardView).ToString();
	}

	/// <summary>
	/// Always reports a hit, so this view claims every ray passed to it.
	/// </summary>
	public override bool HitTest(Ray ray)
	{
		return true;
	}

	/// <summary>
	/// Unknown ids are ignored silently; the details view gets told whether the list layout is
	/// active.
	/// </summary>
	public void ShowCardDetails(string id)
	{
		CardDefinition def = CardDefinitions.GetDefinitionForCardId(id);

		if (def == null)
		{
			return;
		}

		UtilityFunctions.OptionalPlayAudio(showCardDetailsAudio, false);
		detailsView.ShowCardDetails(def, ActiveLayout == CardViewLayout.List);
	}

	public Dictionary<int, CardUIEntry> GetCardEntriesInLayout()
	{
		return cards;
	}

	public CardUIEntry GetCardEntryForIndex(int index)
	{
		return cards.ContainsKey(index) ? cards[index] : null;
	}

	public void FocusOnCard(string cardId)
	{
		CardDefinition def = CardDefinitions.GetDefinitionForCardId(cardId);

		if (def == null)
		{
			return;
		}

		// Speed depends on the active layout; the returned enumerator replaces any scroll still
		// running.
		float speed = ActiveLayout == CardViewLayout.Matrix ? focusScrollSpeedMatrix : focusScrollSpeedList;
		currentScrollAnimation = GetLayout(ActiveLayout).FocusCardIndex(def.Index, speed);
	}

	/// <summary>
	/// Saves the list layout's focus into the static field even when the matrix is active, so the
	/// next rebuild reopens at that card.
	/// </summary>
	protected override void OnDisable()
	{
		base.OnDisable();
		lastFocusIndex = GetLayout(CardViewLayout.List).CurrentFocusIndex;
	}

	public void SetCardsNotYetKnown(Dictionary<string, int> notYetKnown)
	{
		cardsNotYetKnown = notYetKnown;
	}

	/// <summary>
	/// Ids longer than two characters are dropped from the caller's list itself. If the object is
	/// still inactive in the hierarchy after SetActive, the list is queued for ViewBecameVisible.
	/// Otherwise any open details view is hidden first.
	/// </summary>
	public void DoNewCardsSequence(List<string> newCards)
	{
		newCards.RemoveAll((string id) => { return id.Length > 2; });
		gameObject.SetActive(true);
		if (gameObject.activeInHierarchy)
		{
			if (detailsView.IsShowing)
			{
				detailsView.HideCardDetails();
			}
			newCardsSequence.ShowNewCardsSequence(newCards);
		} else {
			this.cardsToShowOnEnable = newCards;
		}
	}

	/// <summary>
	/// Skipped for unknown, already equipped or blocked cards, when no slot matches the card's slot
	/// type, or when GameController rejects the selection. When several slots share the type, the
	/// last one in the array is used.
	/// </summary>
	public void EquipCard(string id, bool instant = false)
	{
		CardDefinition def = CardDefinitions.GetDefinitionForCardId(id);

		if (def == null || selectedCards.Contains(id))
		{
			return;
		}

		if(!CheckCanEquip(def)) return;

		SelectedCardSlot slotToUse = null;
		foreach (var slot in slots)
		{
			if (slot.slot != def.Slot) continue;

			slotToUse = slot;
		}

		if (slotToUse == null)
		{
			return;
		}

		if (!Singleton<GameController>.Instance.SelectCard(def))
		{
			return;
		}

		// Any card already in the target slot is unequipped first, so each slot holds one card.
		if (slotToUse.EquippedCardId != null)
		{
			UnequipCard(slotToUse.EquippedCardId);
		}

		// The layout stops taking input for the equipped entry before the slot shows the card.
		GetLayout(ActiveLayout).YieldInputControlOfCard(def.Index);
		selectedCards.Add(id);
		slotToUse.SelectCard(id, instant);
	}

	/// <summary>
	/// Does nothing unless the id was equipped here and some slot holds it. immediate clears the
	/// slot at once; otherwise the slot plays its deselect.
	/// </summary>
	public void UnequipCard(string id, bool immediate = false)
	{
		if (!selectedCards.Contains(id))
		{
			return;
		}

		CardDefinition def = CardDefinitions.GetDefinitionForCardId(id);

		if (def == null)
		{
			return;
		}

		SelectedCardSlot slotToUse = null;
		foreach (var slot in slots)
		{
			if (slot.EquippedCardId != def.ID) continue;

			slotToUse = slot;
		}

		if (slotToUse == null)
		{
			return;
		}

		Singleton<GameController>.Instance.DeselectCard(def);

		selectedCards.Remove(id);

		if (immediate)
		{
			slotToUse.Clear();
		}
		else
		{
			slotToUse.DeselectCard();
		}
	}

	/// <summary>
	/// Builds a replacement entry: either the in-use card with input disabled, or a fresh card from
	/// the prefab list. It is stored with destroyOld false and placed on the old entry's transform.
	/// The old entry is returned, and the caller must destroy it.
	/// </summary>
	public CardUIEntry SetupEquippedGraphicsForCard(int index, bool equip)
	{
		if (!cards.ContainsKey(index))
		{
			return null;
		}

		CardUIEntry entry = cards[index];
		CardDefinition def = entry.Info.Definition;

		CardUIEntry newEntry;

		if (equip)
		{
			newEntry = Instantiate(inUseCard) as CardUIEntry;
			newEntry.InputEnabled = false;
			newEntry.Info.SetData(def, -1);
		}
		else
		{
			BasicCardInfo newCard = BasicCardInfo.CreateCardFromDefinition(def.ID, cardPrefabList);
			newEntry = newCard.GetComponent<CardUIEntry>();
		}

		AddCard(newEntry, false);
		UtilityFunctions.CopyTransform(entry.transform, newEntry.transform);

		return entry;
	}

	/// <summary>
	/// Level above zero means the card is already owned, so the upgrade dialog opens; otherwise the
	/// evolve dialog opens.
	/// </summary>
	public void ShowEvolveOrUpgradeViewForCard(EvolvableCardDefinition cardDef)
	{
		int ownedCount = GameState.Instance.GetCardLevel(cardDef.ID);

		if (ownedCount > 0)
		{
			legendaryUltimateUpgradeDialog.ShowForCard(cardDef);
		}
		else
		{
			cardEvolveDialog.ShowForCard(cardDef);
		}
	}

	/// <summary>
	/// Clicks are ignored while slots are hidden. A closed ultimate slot also needs every merge
	/// requirement owned, and a closed fire-hero slot needs its hero card owned. Open slots, and
	/// every fire-hero card, open evolve or upgrade for an unowned card and details for an owned
	/// one. Other closed slots show the locked dialog.
	/// </summary>
	public void SlotClicked(CardUIEntry card)
	{
		EvolvableCardDefinition def = card.Info.Definition as EvolvableCardDefinition;

		if (def == null)
		{
			Logger.Error("CRITICAL ERROR: card " + card.Info.Definition.ID + " marked as mergable but definition doesn't match ( " + card.Info.Definition.Name + " ).", false);
			return;
		}

		CardSlotManager cardSlotManager = GameState.Instance.CardSlotManager;

		if (!cardSlotManager.AreCardSlotsVisibleToPlayer())
		{
			return;
		}

		if (def.Type == CardDefinition.CardType.Ultimate && !GameState.Instance.CardSlotManager.IsSlotOpenedForCard(def.ID))
		{
			string[] requirements = def.CardsRequiredForMerge;
			bool missingCards = false;

			foreach (var reqiurement in requirements)
			{
				if (GameState.Instance.OwnedCards.GetCardLevel(reqiurement) <= 0)
				{
					missingCards = true;
					break;
				}
			}

			if (missingCards)
			{
				return;
			}
		}

		if (def.Type == CardDefinition.CardType.FireHero && !GameState.Instance.CardSlotManager.IsSlotOpenedForCard(def.ID))
		{
			FireHeroCardDefinition fireHeroDef = def as FireHeroCardDefinition;
			if (Singleton<GameController>.Instance.GetOwnedCards().GetCardLevel(fireHeroDef.EquipedHero) <= 0)
			{
				return;
			}

		}

		if (GameState.Instance.CardSlotManager.IsSlotOpenedForCard(def.ID) || def.Type == CardDefinition.CardType.FireHero)
		{
			if (GameState.Instance.GetCardLevel(def.ID) == 0)
			{
				ShowEvolveOrUpgradeViewForCard(def);
			}
			else
			{
				ShowCardDetails(def.ID);
			}
		}
		else
		{
			cardSlotLocked.ShowForCard(def);
		}
	}

	public bool IsCardEquipped(string id)
	{
		return selectedCards.Contains(id);
	}

	/// <summary>
	/// Any value other than List (and its alias Focus) maps to the matrix layout.
	/// </summary>
	public CardLayout GetLayout(CardViewLayout layout)
	{
		return layout == CardViewLayout.List ? zoomedLayout : collectionLayout;
	}

	/// <summary>
	/// Clears the slots and rebuilds every entry under a reset parent, then hands them to the
	/// layout GameState asks for. In list mode it re-equips from GameController's selection.
	/// </summary>
	protected void SetupView()
	{
		Initialize();
        UtilityFunctions.MakeTransformIdentity(cardParent);
        foreach (SelectedCardSlot slot in slots)
        {
            slot.Clear();
        }

		CreateCards();
		zoomedLayout.Initialize();
		collectionLayout.Initialize();

		if (!GameState.Instance.GetNeedShowCardMatrix())
		{
			zoomedLayout.gameObject.SetActive(true);
			zoomedLayout.TakeControlOfCards(cards, cardParent, lastFocusIndex);
			ActiveLayout = CardViewLayout.List;

			EquipPreviousCards();
		}
		else
		{
			collectionLayout.gameObject.SetActive(true);
			collectionLayout.TakeControlOfCards(cards, cardParent, lastFocusIndex);
			ActiveLayout = CardViewLayout.Matrix;
		}

		bottomBarObj.SetActive(ActiveLayout == CardViewLayout.List);
	}

	/// <summary>
	/// The set is copied and cleared first because EquipCard returns early for ids still in
	/// selectedCards. Cards no longer owned are deselected in GameController instead of being
	/// equipped.
	/// </summary>
	protected void EquipPreviousSelectedCards()
	{
		HashSet<string> tempSelectedCards = new HashSet<string>(selectedCards);
		selectedCards.Clear();

		List<string> notEquippedCards = new List<string>();

		foreach (string id in tempSelectedCards)
		{
			if (GameState.Instance.OwnedCards.GetCardLevel(id) > 0)
			{
				EquipCard(id, true);
			}
			else
			{
				notEquippedCards.Add(id);
			}
		}

		foreach (string id in notEquippedCards)
		{
			Singleton<GameController>.Instance.DeselectCard(CardDefinitions.GetDefinitionForCardId(id));
		}
	}

	/// <summary>
	/// Enumerates a snapshot of GameController's selection, so any change EquipCard makes to that
	/// set does not affect the loop. Deselection of unowned cards waits until after the loop.
	/// </summary>
	protected void EquipPreviousCards()
	{
		HashSet<CardDefinition> tempCards = new HashSet<CardDefinition>(Singleton<GameController>.Instance.SelectedCards);
		List<CardDefinition> notEquippedCards = new List<CardDefinition>();

		foreach (CardDefinition def in tempCards)
		{
			if (GameState.Instance.OwnedCards.GetCardLevel(def.ID) > 0)
			{
				EquipCard(def.ID, true);			
			}
			else
			{
				notEquippedCards.Add(def);
			}
		}

		foreach (CardDefinition def in notEquippedCards)
		{
			Singleton<GameController>.Instance.DeselectCard(def);
		}
	}

	/// <summary>
	/// Clearing the flag here stops ViewBecameVisible from rebuilding again after a refresh that
	/// already ran.
	/// </summary>
	protected void RefreshCards()
	{
		CreateCards();
		RefreshCardsInLayout(true);
		refreshWhenActivated = false;
	}
	
	/// <summary>
	/// Input stays disabled until none of the part animations is playing. The check runs after a
	/// yield, so input comes back no sooner than one frame later.
	/// </summary>
	protected IEnumerator PlayAndWaitForTransitionToEnableInput(SwitchableView.SwitchablePartAnimation[] animations, bool show)
	{
		InputEnabled = false;

		foreach(SwitchableView.SwitchablePartAnimation animation in animations)
		{
			animation.animationPlayer.Play(show ? animation.inAnimation.name : animation.outAnimation.name);
		}

		var wait = true;
		while (wait)
		{
			var isPlaying = false;

			foreach (SwitchableView.SwitchablePartAnimation animation in animations)
			{
				if(animation.animationPlayer.isPlaying)
				{
					isPlaying = true;
					break;
				}
			}

			wait = isPlaying;
			yield return null;
		}

		InputEnabled = true;
	}


	/// <summary>
	/// Swaps each equipped card's entry for the in-use placeholder (true) or a normal card (false),
	/// destroys the old entry, and has the active layout pick up the new objects.
	/// </summary>
	protected void EnableEquippedCardGraphics(bool value)
	{
		foreach (string id in selectedCards)
		{
			CardDefinition def = CardDefinitions.GetDefinitionForCardId(id);
			CardUIEntry card = SetupEquippedGraphicsForCard(def.Index, value);

			Destroy(card.gameObject);
		}

		GetLayout(ActiveLayout).RefreshCards(true);
	}

	/// <summary>
	/// Every existing entry is destroyed first. For example, a card at level 3 with 3 copies not
	/// yet known gets count 0 and is built as a not-found placeholder.
	/// </summary>
	protected void CreateCards()
	{
		ClearCards();

		foreach (CardDefinition def in CardDefinitions.CardDefinitionsList)
		{
			int count = Singleton<GameController>.Instance.GetOwnedCards().GetCardLevel(def.ID);
			if (cardsNotYetKnown != null && cardsNotYetKnown.ContainsKey(def.ID))
			{
				count -= cardsNotYetKnown[def.ID];
			}

			CreateCard(def, count);
		}
	}

	/// <summary>
	/// Cards with the Appear slot get no entry. A count of zero or less gets a placeholder with
	/// level -1, and a type with no placeholder is skipped.
	/// </summary>
	protected void CreateCard(CardDefinition cardDef, int cardCount)
	{
		if (cardDef.Slot == CardDefinition.CardSlot.Appear)
		{
			return;
		}

		if (cardCount <= 0)
		{
			CardUIEntry sp = CreateNotFoundCard(cardDef);

			if (sp == null)
			{
				return;
			}

			sp.Info.SetData(cardDef, -1);
			AddCard(sp, true);
		}
		else
		{
			BasicCardInfo cardInfo = BasicCardInfo.CreateCardFromDefinition(cardDef.ID, cardPrefabList, cardCount);
			AddCard(cardInfo.GetComponent<CardUIEntry>(), true);
		}
	}

	/// <summary>
	/// Plain rarities use fixed placeholders; legendary, ultimate and fire-hero cards go through
	/// slot logic; any other type yields null.
	/// </summary>
	protected CardUIEntry CreateNotFoundCard(CardDefinition def)
	{
		switch (def.Type)
		{
			case CardDefinition.CardType.Useless:
				return Instantiate(notFoundUseless) as CardUIEntry;
			case CardDefinition.CardType.Common:
				return Instantiate(notFoundCommon) as CardUIEntry;
			case CardDefinition.CardType.Rare:
				return Instantiate(notFoundRare) as CardUIEntry;
			case CardDefinition.CardType.Epic:
				return Instantiate(notFoundEpic) as CardUIEntry;
			case CardDefinition.CardType.Legendary:
				return CreateSlotWithExtraGraphics(def);
			case CardDefinition.CardType.Ultimate:
				return CreateSlotWithExtraGraphics(def);
			case CardDefinition.CardType.FireHero:
				return CreateSlotWithExtraGraphics(def);
			default:
				return null;
		}
	}

	/// <summary>
	/// Hidden variants come first: a legendary card while slots are invisible, a fire-hero card
	/// whose hero is unowned, or any other type missing a merge requirement. Otherwise the open or
	/// closed prefab follows the slot state, and a fire-hero card always uses the ultimate open
	/// prefab.
	/// </summary>
	protected CardUIEntry CreateSlotWithExtraGraphics(CardDefinition def)
	{
		CardSlotManager cardSlotManager = GameState.Instance.CardSlotManager;

		EvolvableCardDefinition evolvableDef = def as EvolvableCardDefinition;
		if (evolvableDef.Type == CardDefinition.CardType.Legendary)
		{
			if (!cardSlotManager.AreCardSlotsVisibleToPlayer())
			{
				return Instantiate(legendarySlotHidden) as CardUIEntry;
			}
		}//show LockCard 
        else if (evolvableDef.Type == CardDefinition.CardType.FireHero)
        {
            FireHeroCardDefinition fireHeroDef = def as FireHeroCardDefinition;
			if (Singleton<GameController>.Instance.GetOwnedCards().GetCardLevel(fireHeroDef.EquipedHero) <= 0)
            {
                CardUIEntry cardUIEntry = Instantiate(ultimateSlotHidden) as CardUIEntry;
                FireHeroCardDefinition unlockDef = (FireHeroCardDefinition)def;
                ((EvolvableCardInfo)cardUIEntry.Info).lockText.Text = UtilityFunctions.GetLocalizedStringForIdentifier(unlockDef.LockDescId);
                return cardUIEntry;
            }
        }
		else
		{
			string[] requirements = evolvableDef.CardsRequiredForMerge;
			bool missingCards = false;

			foreach (var reqiurement in requirements)
			{
				if (GameState.Instance.OwnedCards.GetCardLevel(reqiurement) <= 0)
				{
					missingCards = true;
					break;
				}
			}

			if (missingCards)
			{
				CardUIEntry cardUIEntry = Instantiate(ultimateSlotHidden) as CardUIEntry;
				((EvolvableCardInfo)cardUIEntry.Info).lockText.Text = (UtilityFunctions.GetLocalizedStringForIdentifier("CardEvolveUltimateRequirement"));
				return cardUIEntry;
			}
		}

		bool slotOpened = cardSlotManager.IsSlotOpenedForCard(def.ID);

		CardUIEntry newCard = null;
		switch (def.Type)
		{
			case CardDefinition.CardType.Legendary:
				newCard = (slotOpened ? Instantiate(legendarySlotOpen) : Instantiate(legendarySlotClosed)) as CardUIEntry;
				break;
			case CardDefinition.CardType.Ultimate:
				newCard = (slotOpened ? Instantiate(ultimateSlotOpen) : Instantiate(ultimateSlotClosed)) as CardUIEntry;
				break;
			case CardDefinition.CardType.FireHero:
				newCard = Instantiate(ultimateSlotOpen) as CardUIEntry;
				break;
		}

		// Extra visuals are attached only when the definition names one that exists in the
		// dictionary; it is centered on the new entry.
		if (newCard != null && evolvableDef != null && evolvableDef.AdditionalCardSlotGraphics != null && additionalCardSlotVisualsDict.ContainsKey(evolvableDef.AdditionalCardSlotGraphics))
		{
			var slotVisual = Instantiate(additionalCardSlotVisualsDict[evolvableDef.AdditionalCardSlotGraphics]) as GameObject;
			slotVisual.transform.parent = newCard.transform;
			slotVisual.transform.localPosition = Vector3.zero;
		}

		return newCard;
	}

	/// <summary>
	/// Entries are keyed by CardLayoutIndex, so a new card replaces whatever holds that index. With
	/// destroyOld the old transform is copied and the old object destroyed; without it the old
	/// object stays alive and only the dictionary reference changes.
	/// </summary>
	protected void AddCard(CardUIEntry cb, bool destroyOld = true)
	{
		int index = cb.Info.CardLayoutIndex;

		cb.transform.parent = cardParent;

		if (cards.ContainsKey(index) && destroyOld)
		{
			UtilityFunctions.CopyTransform(cards[index].transform, cb.transform);

			Destroy(cards[index].gameObject);
			cards.Remove(index);
		}

		cards[index] = cb;
	}

	/// <summary>
	/// Each unpurchased offer with a recorded offer time calls Show, visible only when 0 &lt; hours
	/// ≤ 24; for example, 5 hours shows it and 30 hides it. Later offer types call Show again, so
	/// the last one reached decides.
	/// </summary>
	protected void TryShowOfferBundleButton()
	{
		Dictionary<PurchaseType, OfferBundle> offers = Singleton<GameController>.Instance.OfferManager.GetOffers();
		foreach (PurchaseType type in offers.Keys)
		{
			if (offers[type].IsPurchased())
				continue;
			System.DateTime offerBought;
			if (Singleton<GameController>.Instance.OfferManager.GetOfferedBundles().TryGetValue(Singleton<GameController>.Instance.OfferManager.GetOffer(type).offerToPurchase, out offerBought))
			{
				double timePassedSinceLastOffer = (Singleton<TimeManager>.Instance.GetCurrentTime() - offerBought).TotalHours;
				offerButton.Show(timePassedSinceLastOffer <= 24 && timePassedSinceLastOffer > 0, offers[type]);
			}
		}
	}

	protected void ClearCards()
	{
		foreach (var card in cards)
		{
			Destroy(card.Value.gameObject);
		}

		cards.Clear();
	}

	bool CheckCanEquip(CardDefinition card)
	{
		if(currencyCantEquipCards.Contains(card.ID)){
			return false;
		}
		return true;
	}

	/// <summary>
	/// First empties slots whose card GameController no longer has selected, then equips every
	/// selected card; EquipCard skips cards already equipped, so only missing ones are added.
	/// </summary>
	private void CheckEquippedCards()
	{
		foreach (var card in slots)
		{
			if (card.EquippedCardId == null) continue;

			CardDefinition def = CardDefinitions.GetDefinitionForCardId(card.EquippedCardId);
			if(!Singleton<GameController>.Instance.SelectedCards.Contains(def)){
				card.DeSelectCardWithoutAnimation();
				UnequipCard(def.ID, true);
			}
		}
		foreach (var cardDef in Singleton<GameController>.Instance.SelectedCards)
		{
			EquipCard(cardDef.ID);
		}
	}

	/// <summary>
	/// Blocked cards are locked and lose input only when owned; blocked cards that are not owned
	/// keep their current state. Every other card is unlocked with input enabled.
	/// </summary>
	public void CreateLock()
	{
		foreach (var card in cards)
		{
			if (currencyCantEquipCards.Contains(card.Value.Info.Definition.ID))
			{
				int count = Singleton<GameState>.Instance.OwnedCards.GetCardLevel(card.Value.Info.Definition.ID);
				
				if (count > 0){
					card.Value.Info.SetLock(true);
					card.Value.InputEnabled = false;
				}
			}
			else
			{
				card.Value.Info.SetLock(false);
				card.Value.InputEnabled = true;
			}
		}
	}
}
