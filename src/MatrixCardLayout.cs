using System;
using UnityEngine;

/// <summary>
/// Code for handling card view.
/// </summary>
public class CardViewMatrixCardLayout : MatrixCardLayout
{
    /// <summary>
    /// The controller.
    /// </summary>
    public CardView controller;

    /// <summary>
    /// Not owned card clicked.
    /// </summary>
    /// <param name='card'>
    /// Card.
    /// </param>
    protected override void NotOwnedCardClicked(CardUIEntry card)
    {
        var slot = card.Info.Definition.Type;

        if ( slot == CardDefinition.CardType.Legendary || slot == CardDefinition.CardType.Ultimate || slot == CardDefinition.CardType.FireHero )
        {
           SlotClicked ( card );
        }
        else
        {
            controller.cardShopButton.MissingCardClicked();
        }
    }

    /// <summary>
    /// Cards clicked.
    /// </summary>
    /// <param name='card'>
    /// Card.
    /// </param>
    protected override void CardClicked( CardUIEntry card )
    {
        base.CardClicked ( card );

        CardDefinition def = card.Info.Definition;
        var id = def.ID;

        if ( def.Type == CardDefinition.CardType.Legendary || def.Type == CardDefinition.CardType.Ultimate || def.Type == CardDefinition.CardType.FireHero )
        {
            SlotClicked ( card );
        }
        else
        {
            var cardPosition = card.transform.localPosition;
            cardPosition.x = -cardPosition.x * cardScaling;
            cardPosition.y = transform.localPosition.y;

            controller.ShowCardDetails ( id );
        }
    }

    /// <summary>
    /// Slot clicked.
    /// </summary>
    /// <param name='card'>
    /// Card.
    /// </param>
    private void SlotClicked ( CardUIEntry card )
    {
        controller.SlotClicked ( card );
    }
}
