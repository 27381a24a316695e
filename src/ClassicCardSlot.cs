using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Card slot used for showing chosen cards.
/// </summary>
public class ClassicCardSlot : MonoBehaviour
{
    public CardPrefabsList cardPrefabsList;

    /// <summary>
    /// Place where indicates card isn't yet picked for buildup.
    /// </summary>
    public GameObject unequippedCardSlot;
    /// <summary>
    /// Place where indicates card is picked for buildup.
    /// </summary>
    public GameObject equippedCardSlot;

    /// <summary>
    /// Type of the slot.
    /// </summary>
    public CardDefinition.CardSlot slot;

    public float equippedCardScale;

    public float cardDepthOffset = 0.1f;

    /// <summary>
    /// Cards which aren't current anymore.
    /// </summary>
    protected HashSet<CardUIEntry> cardsToDispose = new HashSet<CardUIEntry>();

    /// <summary>
    /// Selected card.
    /// </summary>
    private CardUIEntry selectedCard;

    /// <summary>
    /// Gets the card.
    /// </summary>
    /// <value>The card.</value>
    public CardUIEntry CardCurrentlySelected
    {
        get
        {
            return selectedCard;
        }
    }

    /// <summary>
    /// Gets the equipped card id.
    /// </summary>
    /// <value>The equipped card identifier.</value>
    public string EquippedCardId { get; private set; }

    /// <summary>
    /// Gets a value indicating whether this instance is reserved.
    /// </summary>
    /// <value><c>true</c> if this instance is reserved; otherwise, <c>false</c>.</value>
    public bool IsReserved
    {
        get
        {
            return selectedCard != null;
        }
    }

    public void OnEnable()
    {
    }

    /// <summary>
    /// Unselects current card.
    /// </summary>
    public void DeselectCard()
    {
        if( selectedCard == null )
        {
            return;
        }

        Clear();

        EquippedCardId = null;
        selectedCard = null;

        SetupSlotVisuals();
    }

    /// <summary>
    /// Selects the card with specified id and level.
    /// </summary>
    /// <param name="id">Card identifier.</param>
    /// <param name="level">Card level.</param>
    public void SelectCard( string id, int level )
    {
        DeselectCard();

        EquippedCardId = id;

        CardDefinition def = CardDefinitions.GetDefinitionForCardId ( id );

        BasicCardInfo card = BasicCardInfo.CreateCardFromDefinition( id, cardPrefabsList, level );
        selectedCard = card.GetComponent<CardUIEntry>();

        selectedCard.Info.ShowCardData ( true );

        SetupSlotVisuals();

        selectedCard.transform.parent = transform;

        selectedCard.transform.localScale = new Vector3 ( 0.5f, 0.5f, 0.5f );

        selectedCard.transform.position = transform.position;
    }

    /// <summary>
    /// Sets the up slot visuals.
    /// </summary>
    private void SetupSlotVisuals()
    {
        equippedCardSlot.SetActive ( selectedCard != null );
        unequippedCardSlot.SetActive ( selectedCard == null );
    }

    /// <summary>
    /// Clear the slot.
    /// Dispose assigned card.
    /// </summary>
    public void Clear()
    {
        if( selectedCard != null )
        {
            Destroy ( selectedCard.gameObject );
            selectedCard = null;
        }

        SetupSlotVisuals();
    }

    public void RefreshCard()
    {
        if (selectedCard == null)
        {
            return;
        }

        selectedCard.RefreshCardInfo();
    }

    private void SetCardScale(Transform card)
    {
        card.transform.parent = transform;

        card.transform.localScale = new Vector3 ( equippedCardScale, equippedCardScale, equippedCardScale );
    }
}
