/*
 * Second results screen: places the cards used in the last run on their slot anchors, each with an
 * upgrade button, alongside card shop and reselect buttons. Start lays the cards out through
 * ShowUsedCards, which fills the per-slot arrays, then wires each upgrade button to its slot
 * index. An upgrade click stores selectedCard and clickedCardIndex, which the server callback, the
 * upgrade sequence and DoCardHasUpgradedSequence all read; evolvable types open the cards view
 * instead. Input and the back button are disabled while the upgrade animation runs and are
 * restored when it ends.
 */
using Boomlagoon.Monsu.Analytics;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScoreScreenUpgradeView : SwitchableView
{
	public ScoreScreen scoreScreenParent;

	public CardShop cardShop;

	public BasicUIButton reselectCards;

	public BasicUIButton cardShopButton;

	public RestartButton restartButton;

	public CardPrefabsList cardPrefabs;

	public Transform[] cardPosition;

	public LocalizedText[] upgradeCostText;

	public LocalizedText[] upgradeButtonsLegUltText;

	public GameObject[] normalUpgradeVisuals;

	public GameObject[] legUltUpgradeVisuals;

	public BasicUIButton[] upgradeButtons;

	public CardView cardView;

	public GameObject offerPlaque;

	public GameObject cardNode;

	public MissionTimer timer;

	public GameObject[] maxLevelPlaques;

	public GameObject[] emptyCardSlots;

	public GameObject[] elementsToShowWhenEnabled;

	public UpgradeSequence[] upgradeCardSequence;

	public CardDefinition.CardSlot[] cardSlots;

	private CardDefinition selectedCard;

	/// <summary>
	/// Slot index of the card being upgraded; each click overwrites it, and the server callback and
	/// finishing coroutine read it later.
	/// </summary>
	private int clickedCardIndex;

	/// <summary>
	/// Indexed by slot position in cardSlots order, not by selection order; cards uses the same
	/// indexing.
	/// </summary>
	private CardDefinition[] selectedCards = new CardDefinition[3];

	private BasicCardInfo[] cards = new BasicCardInfo[3];

	protected override void OnEnable()
	{
		base.OnEnable();
		GameObject[] array = this.elementsToShowWhenEnabled;
		for (int i = 0; i < array.Length; i++)
		{
			GameObject gameObject = array[i];
			gameObject.SetActive(true);
		}
	}

	protected override void Start()
	{
		Singleton<CustomSequenceManager>.Instance.CustomSequenceEventOccurred("TE_EnteredSecondResultScreen");
		base.Start();
		this.ShowUsedCards();
		// Remove-then-add leaves at most one copy of each handler registered.
		this.reselectCards.InputReceiverClickedListeners -= new BasicInputReceiver.InputReceiverClicked(this.ReselectedCardsClicked);
		this.reselectCards.InputReceiverClickedListeners += new BasicInputReceiver.InputReceiverClicked(this.ReselectedCardsClicked);
		this.cardShopButton.InputReceiverClickedListeners -= new BasicInputReceiver.InputReceiverClicked(this.CardShopButtonClicked);
		this.cardShopButton.InputReceiverClickedListeners += new BasicInputReceiver.InputReceiverClicked(this.CardShopButtonClicked);
		int num = 0;
		BasicUIButton[] array = this.upgradeButtons;
		for (int i = 0; i < array.Length; i++)
		{
			BasicUIButton basicUIButton = array[i];
			// The per-iteration copy gives each closure its own index; button order must match the
			// slot order of the per-slot arrays.
			int index = num;
			basicUIButton.InputReceiverClickedListeners += delegate(BasicInputReceiver ir)
			{
				this.UpgradeCardButtonClicked(ir, index);
			};
			num++;
		}
		bool isOnline = Singleton<GameController>.Instance.GameStateRequestHandler.IsOnline;
		// The timer gets false only when the active mission is a timed bonus mission and the game
		// is online.
		bool flag = Singleton<GameState>.Instance.CurrentWeeklyMissions.CurrentActiveMission != null && Singleton<GameState>.Instance.CurrentWeeklyMissions.CurrentActiveMission.IsBonusMission;
		bool flag2 = flag && Singleton<GameState>.Instance.CurrentWeeklyMissions.BonusMissionEndTime.HasValue;
		bool flag3 = flag2 && isOnline;
		this.timer.Setup(!flag3);
		// With all cards upgraded, the offer plaque is hidden and the card row is centred at x =
		// 0.
		if (Singleton<GameController>.Instance.AreAllCardsUpgraded())
		{
			this.ShowSoldOutVisuals();
		}
		SceneSingleton<BackButtonManager>.Instance.SetBackButtonAction(new Action(this.BackButtonClicked), -1);
	}

	protected override void ViewBecameHidden()
	{
		GameObject[] array = this.elementsToShowWhenEnabled;
		for (int i = 0; i < array.Length; i++)
		{
			GameObject gameObject = array[i];
			gameObject.SetActive(false);
		}
		base.ViewBecameHidden();
	}

	private void ShowSoldOutVisuals()
	{
		this.cardNode.transform.position = new Vector3(0f, this.cardNode.transform.position.y, this.cardNode.transform.position.z);
		this.offerPlaque.SetActive(false);
	}

	private void ShowUsedCards()
	{
		HashSet<CardDefinition> selectedCards = Singleton<GameController>.Instance.SelectedCards;
		if (selectedCards == null || selectedCards.Count == 0)
		{
			return;
		}
		int num = 0;
		foreach (CardDefinition current in selectedCards)
		{
			// Cards beyond cardPosition.Length are not laid out.
			if (num >= this.cardPosition.Length)
			{
				break;
			}
			BasicCardInfo component = BasicCardInfo.CreateCardFromDefinition(current.ID, this.cardPrefabs);
			// i defaults to 0; cards and selectedCards are written only for a slot equal to the
			// card's Slot, and the last match wins.
			int i = 0;
			for (int j = 0; j < this.cardSlots.Length; j++)
			{
				CardDefinition.CardSlot cardSlot = this.cardSlots[j];
				if (component.Definition.Slot == cardSlot)
				{
					i = j;
					this.cards[j] = component;
					this.selectedCards[i] = current;
				}
			}
			// Reparent to the slot anchor, then zero the local position so the card sits on the
			// anchor itself.
			UtilityFunctions.SetParentTransformNegatingLocalTransformChanges(this.cardPosition[i], component.transform);
			this.SetupUpgradeButton(i);
			this.AddEmptyCards();
			component.transform.localPosition = Vector3.zero;
			num++;
		}
	}

	private void AddEmptyCards()
	{
		for (int i = 0; i < this.selectedCards.Length; i++)
		{
			if (this.selectedCards[i] != null)
			{
				this.emptyCardSlots[i].gameObject.SetActive(false);
			}
		}
	}

	private void SetupUpgradeButton(int cardSlotIndex)
	{
		CardDefinition cardDefinition = this.selectedCards[cardSlotIndex];
		int cardLevel = Singleton<GameState>.Instance.GetCardLevel(cardDefinition.ID);
		// Max-level and puzzle cards lose the upgrade button; only the max-level non-puzzle case
		// shows the plaque.
		if (cardLevel >= Singleton<GameState>.Instance.GetCardsMaxLevel() || cardDefinition.Type == CardDefinition.CardType.Puzzle)
		{
			this.upgradeButtons[cardSlotIndex].gameObject.SetActive(false);
			if (cardDefinition.Type != CardDefinition.CardType.Puzzle)
			{
				this.maxLevelPlaques[cardSlotIndex].SetActive(true);
			}
		}
		else
		{
			this.upgradeButtons[cardSlotIndex].gameObject.SetActive(true);
			this.maxLevelPlaques[cardSlotIndex].SetActive(false);
			LocalizedText localizedText = this.upgradeCostText[cardSlotIndex];
			LocalizedText localizedText2 = this.upgradeButtonsLegUltText[cardSlotIndex];
			GameObject gameObject = this.normalUpgradeVisuals[cardSlotIndex];
			GameObject gameObject2 = this.legUltUpgradeVisuals[cardSlotIndex];
			// Evolvable types show a label instead of a cost: the Ult text for Ultimate and
			// FireHero, the Leg text for Legendary.
			if (cardDefinition.Type == CardDefinition.CardType.Ultimate || cardDefinition.Type == CardDefinition.CardType.FireHero || cardDefinition.Type == CardDefinition.CardType.Legendary)
			{
				localizedText.gameObject.SetActive(false);
				localizedText2.gameObject.SetActive(true);
				gameObject.SetActive(false);
				gameObject2.SetActive(true);
				localizedText2.Text = UtilityFunctions.GetLocalizedStringForIdentifier((cardDefinition.Type != CardDefinition.CardType.Ultimate && cardDefinition.Type != CardDefinition.CardType.FireHero) ? "CardEvolveUpgradeTypeLeg" : "CardEvolveUpgradeTypeUlt");
			}
			else
			{
				localizedText.gameObject.SetActive(true);
				localizedText2.gameObject.SetActive(false);
				gameObject.SetActive(true);
				gameObject2.SetActive(false);
				int upgradeCostForCard = Singleton<GameState>.Instance.ConfigurationData.GetUpgradeCostForCard(cardLevel, cardDefinition.Type);
				// N0 adds group separators and no decimals, e.g. 12500 shows as 12,500 in an
				// English culture.
				localizedText.Text = upgradeCostForCard.ToString("N0");
			}
		}
	}

	private void UpgradeCardButtonClicked(BasicInputReceiver ir, int index)
	{
		this.selectedCard = this.selectedCards[index];
		this.clickedCardIndex = index;
		int cardLevel = Singleton<GameState>.Instance.GetCardLevel(this.selectedCard.ID);
		if (cardLevel >= Singleton<GameState>.Instance.GetCardsMaxLevel())
		{
			return;
		}
		if (this.selectedCard.Type == CardDefinition.CardType.Legendary || this.selectedCard.Type == CardDefinition.CardType.Ultimate || this.selectedCard.Type == CardDefinition.CardType.FireHero)
		{
			SceneSingletonRequireExisting<MainMenuController>.Instance.ShowView(ViewController.ViewTypes.MainCards, true);
			// The as cast yields null when the card is not an EvolvableCardDefinition.
			this.cardView.ShowEvolveOrUpgradeViewForCard(this.selectedCard as EvolvableCardDefinition);
		}
		else
		{
			int upgradeCostForCard = Singleton<GameState>.Instance.ConfigurationData.GetUpgradeCostForCard(cardLevel, this.selectedCard.Type);
			// Regular cards upgrade only when owned copies reach the cost for the current level;
			// otherwise the click does nothing.
			if (Singleton<GameState>.Instance.GetCardCount(this.selectedCard.ID) >= upgradeCostForCard)
			{
				this.DoUpgrade(upgradeCostForCard);
			}
		}
	}

	private void DoUpgrade(int cardCost)
	{
		// The callback reads selectedCard and clickedCardIndex when the reply arrives, not when
		// the request is sent.
		Singleton<GameController>.Instance.ServerHandler.UpgradeCard(cardCost, this.selectedCard.ID, delegate(bool success)
		{
			if (!success)
			{
				return;
			}
			// Level and cost are read before the local increment, so analytics get pre-upgrade
			// values: a level-3 card is reported as 3 while its owned level becomes 4.
			int cardLevel = Singleton<GameState>.Instance.GetCardLevel(this.selectedCard.ID);
			int upgradeCostForCard = Singleton<GameState>.Instance.ConfigurationData.GetUpgradeCostForCard(cardLevel, this.selectedCard.Type);
			int num = Singleton<GameState>.Instance.OwnedCards.GetCardLevel(this.selectedCard.ID);
			num++;
			Singleton<GameState>.Instance.OwnedCards.SetCardLevel(this.selectedCard.ID, num);
			this.ShowCardUpgradeVisualSequence(this.clickedCardIndex, this.selectedCard);
			SceneSingleton<MonsuAnalytics>.Instance.CardUpgraded(this.selectedCard.ID, this.selectedCard.Name, cardLevel, upgradeCostForCard);
		}
		);
	}

	public void ShowCardUpgradeVisualSequence(int cardIndex, CardDefinition card)
	{
		this.selectedCard = card;
		this.clickedCardIndex = cardIndex;
		// Input and the back button stay off until DoCardHasUpgradedSequence turns them on, which
		// requires the sequence to call CardUpgraded.
		SceneSingletonRequireExisting<MainMenuController>.Instance.disableInput.InputEnabled = false;
		SceneSingleton<BackButtonManager>.Instance.BackButtonDisabled = true;
		this.upgradeCardSequence[cardIndex].ShowUpgradeSequence(card, new Action(this.CardUpgraded));
	}

	private void CardUpgraded()
	{
		base.StartCoroutine(this.DoCardHasUpgradedSequence());
	}

	private void UpgradeCards()
	{
		this.cards[this.clickedCardIndex].SetData(this.selectedCard, -1);
	}

	private IEnumerator DoCardHasUpgradedSequence()
	{
		Singleton<CustomSequenceManager>.Instance.CustomSequenceEventOccurred("TE_EnteredResultUpgraded");
		// The button is refreshed only after the star animation, showing the next level's cost or
		// the max-level plaque.
		yield return base.StartCoroutine(this.cards[this.clickedCardIndex].AnimateLastStar());
		this.SetupUpgradeButton(this.clickedCardIndex);
		this.UpgradeCards();
		SceneSingletonRequireExisting<MainMenuController>.Instance.disableInput.InputEnabled = true;
		SceneSingleton<BackButtonManager>.Instance.BackButtonDisabled = false;
		yield break;
	}

	private void ReselectedCardsClicked(BasicInputReceiver ir)
	{
		SceneSingletonRequireExisting<MainMenuController>.Instance.ShowView(ViewController.ViewTypes.MainCards, true);
	}

	private void CardShopButtonClicked(BasicInputReceiver ir)
	{
		SceneSingletonRequireExisting<MainMenuController>.Instance.viewController.PushDialog(this.cardShop);
		this.cardShop.SetCustomCardsBoughtHandler(new Action<List<string>>(this.CardsBought));
	}

	private void CardsBought(List<string> c)
	{
		// Each bought id maps to 1; duplicate ids collapse into one key.
		Dictionary<string, int> dictionary = new Dictionary<string, int>();
		foreach (string current in c)
		{
			dictionary[current] = 1;
		}
		// The unknown-card marking is set before the new-cards sequence and cleared only after the
		// cards view is shown.
		this.cardView.SetCardsNotYetKnown(dictionary);
		this.cardView.DoNewCardsSequence(c);
		SceneSingletonRequireExisting<MainMenuController>.Instance.ShowView(ViewController.ViewTypes.MainCards, true);
		this.cardView.SetCardsNotYetKnown(null);
	}

	public override string GetViewName()
	{
		return typeof(ScoreScreenUpgradeView).ToString();
	}

	public void BackButtonClicked()
	{
		this.ReselectedCardsClicked(null);
		// Unregisters itself, so a later back press no longer runs this action.
		SceneSingleton<BackButtonManager>.Instance.RemoveBackButtonAction(new Action(this.BackButtonClicked));
	}
}
