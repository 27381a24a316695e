using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Places the cards of the card view. The card view owns the cards; one layout at a time takes control of them,
/// positions them under its card parent and handles the clicks on them.
/// </summary>
public abstract class CardLayout : BasicInputReceiver
{
	/// <summary>
	/// Scale of the cards in this layout.
	/// </summary>
	public float cardScaling = 1f;

	/// <summary>
	/// Size of a card when the cards have no bounds of their own.
	/// </summary>
	public Vector3 defaultCardSize = new Vector3(2f, 3f, 0.1f);

	[SerializeField] protected float listPadding;

	protected Dictionary<int, CardUIEntry> cardEntries = new Dictionary<int, CardUIEntry>();
	protected Transform cardParentNode;
	protected bool initialized;
	protected bool focusing;

	public float ListPadding
	{
		get { return listPadding; }
	}

	/// <summary>
	/// Whether the layout can give the cards to another layout now.
	/// </summary>
	public bool CanYield
	{
		get { return !focusing; }
	}

	public int CurrentFocusIndex
	{
		get { return CalculateCurrentActiveIndex(); }
	}

	public virtual void Initialize()
	{
		if (initialized) { return; }
		initialized = true;
	}

	public virtual void TakeControlOfCards(Dictionary<int, CardUIEntry> cards, Transform cardParent, int focusCard)
	{
		Initialize();

		cardEntries = cards;
		cardParentNode = cardParent;
		cardParentNode.parent = transform;
		cardParentNode.localPosition = Vector3.zero;
		cardParentNode.localScale = CalculateNeededParentScale();

		RefreshCards(true);

		if (focusCard >= 0 && cardEntries.ContainsKey(focusCard))
		{
			transform.localPosition = CalculateLocalFocusPosition(focusCard);
		}
	}

	public virtual void YieldControlOfCards()
	{
		foreach (KeyValuePair<int, CardUIEntry> entry in cardEntries)
		{
			if (entry.Value == null) { continue; }

			entry.Value.InputReceiverClickedListeners -= EntryClicked;
			entry.Value.UnregisterInputParent();
		}

		cardEntries = new Dictionary<int, CardUIEntry>();
		cardParentNode = null;
	}

	/// <summary>
	/// Takes input away from one card, e.g. when it gets equipped and leaves the layout.
	/// </summary>
	public void YieldInputControlOfCard(int index)
	{
		CardUIEntry entry;
		if (!cardEntries.TryGetValue(index, out entry) || entry == null)
		{
			return;
		}

		entry.InputReceiverClickedListeners -= EntryClicked;
		entry.UnregisterInputParent();
	}

	/// <summary>
	/// Listens to cards added since the last refresh and places all cards again if asked.
	/// </summary>
	public virtual void RefreshCards(bool refreshlayout)
	{
		foreach (KeyValuePair<int, CardUIEntry> entry in cardEntries)
		{
			if (entry.Value == null) { continue; }

			entry.Value.InputReceiverClickedListeners -= EntryClicked;
			entry.Value.InputReceiverClickedListeners += EntryClicked;
		}

		if (refreshlayout && cardParentNode != null)
		{
			LayoutCards();
		}
	}

	/// <summary>
	/// Moves the layout so that the card of the index is in focus.
	/// </summary>
	public virtual IEnumerator FocusCardIndex(int index, float speed)
	{
		focusing = true;
		Vector3 target = CalculateLocalFocusPosition(index);

		while ((transform.localPosition - target).sqrMagnitude > 0.0001f)
		{
			Vector3 toTarget = target - transform.localPosition;
			float step = speed * Time.deltaTime;
			transform.localPosition = toTarget.magnitude <= step ? target : transform.localPosition + toTarget.normalized * step;
			yield return null;
		}

		transform.localPosition = target;
		focusing = false;
	}

	protected abstract void LayoutCards();

	protected virtual Vector3 CalculateCardLocalPosition(int index)
	{
		CardUIEntry entry;
		return cardEntries.TryGetValue(index, out entry) && entry != null ? entry.transform.localPosition : Vector3.zero;
	}

	protected virtual int CalculateCurrentActiveIndex()
	{
		return -1;
	}

	/// <summary>
	/// Local position of the layout which brings the card of the index to the layout's origin.
	/// </summary>
	protected virtual Vector3 CalculateLocalFocusPosition(int index)
	{
		Vector3 cardPosition = CalculateCardLocalPosition(index);
		Vector3 scale = CalculateNeededParentScale();
		Vector3 localPosition = transform.localPosition;
		localPosition.x = -cardPosition.x * scale.x;
		return localPosition;
	}

	/// <summary>
	/// Size of one card, without the layout's scaling.
	/// </summary>
	protected Vector3 CalculateCardSize()
	{
		foreach (KeyValuePair<int, CardUIEntry> entry in cardEntries)
		{
			if (entry.Value == null) { continue; }

			Vector3 size = Vector3.Scale(entry.Value.GetBounds().size, entry.Value.transform.localScale);
			if (size.x > 0 && size.y > 0)
			{
				return size;
			}
		}
		return defaultCardSize;
	}

	protected Vector3 CalculateNeededParentScale()
	{
		return Vector3.one * cardScaling;
	}

	/// <summary>
	/// An owned card was clicked: bring it into focus.
	/// </summary>
	protected virtual void CardClicked(CardUIEntry card)
	{
		FocusCard(card);
	}

	/// <summary>
	/// A card the player does not own was clicked: bring it into focus.
	/// </summary>
	protected virtual void NotOwnedCardClicked(CardUIEntry card)
	{
		FocusCard(card);
	}

	private void FocusCard(CardUIEntry card)
	{
		foreach (KeyValuePair<int, CardUIEntry> entry in cardEntries)
		{
			if (entry.Value == card)
			{
				StartCoroutine(FocusCardIndex(entry.Key, CalculateCardSize().x * 10f));
				return;
			}
		}
	}

	private void EntryClicked(BasicInputReceiver ir)
	{
		CardUIEntry card = ir as CardUIEntry;
		if (card == null || card.Info == null || card.Info.Definition == null)
		{
			return;
		}

		if (Singleton<GameController>.Instance.GetOwnedCards().GetCardLevel(card.Info.Definition.ID) > 0)
		{
			CardClicked(card);
		}
		else
		{
			NotOwnedCardClicked(card);
		}
	}
}
