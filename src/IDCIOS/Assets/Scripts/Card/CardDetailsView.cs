using UnityEngine;

/// <summary>
/// Panel showing one card in detail, with the player's level of it, next to the card layouts of the card view.
/// </summary>
public class CardDetailsView : MonoBehaviour
{
	public CardPrefabsList cardPrefabs;
	public Transform cardPosition;
	public ScalableText levelText;
	public GameObject visualsRoot;

	/// <summary>
	/// Where the panel stands while the card list is shown, and while the card matrix is shown.
	/// </summary>
	public Transform listLayoutAnchor;
	public Transform matrixLayoutAnchor;

	protected BasicCardInfo shownCard;

	public CardDefinition SelectedCard { get; private set; }

	public bool IsShowing
	{
		get { return SelectedCard != null && visualsRoot.activeSelf; }
	}

	public void ShowCardDetails(CardDefinition def, bool listLayout)
	{
		SelectedCard = def;

		Transform anchor = listLayout ? listLayoutAnchor : matrixLayoutAnchor;
		if (anchor != null)
		{
			transform.position = anchor.position;
		}

		visualsRoot.SetActive(true);
		RefreshCard();
	}

	public void RefreshCard()
	{
		if (SelectedCard == null)
		{
			return;
		}

		if (shownCard != null)
		{
			Destroy(shownCard.gameObject);
		}

		int level = Singleton<GameController>.Instance.GetOwnedCards().GetCardLevel(SelectedCard.ID);
		shownCard = BasicCardInfo.CreateCardFromDefinition(SelectedCard.ID, cardPrefabs, level > 0 ? level : -1);
		shownCard.transform.parent = cardPosition;
		UtilityFunctions.MakeTransformIdentity(shownCard.transform);

		levelText.Text = Mathf.Max(level, 0) + "/" + Singleton<GameState>.Instance.GetCardsMaxLevel();
	}

	public void HideCardDetails()
	{
		if (shownCard != null)
		{
			Destroy(shownCard.gameObject);
			shownCard = null;
		}

		SelectedCard = null;
		visualsRoot.SetActive(false);
	}
}
