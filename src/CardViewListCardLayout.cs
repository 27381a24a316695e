/*
 * Runs the card list for the card view: clicks and swipes go to the CardView controller, and each
 * card gets a type indicator that follows it. TakeControlOfCards builds the indicators before the
 * base class takes the cards. LayoutCards then moves each indicator under the card parent at its
 * card's position. YieldControlOfCards moves the indicators back under this layout before the
 * cards are released. Indicators are kept in typeIndicators by card key and reused on later
 * takeovers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Layout code for card view.
/// </summary>
public class CardViewListCardLayout : ListCardLayout
{
    /// <summary>
    /// Link to main card view logic.
    /// </summary>
    public CardView controller;
    /// <summary>
    /// Type of indicator visual on button.
    /// </summary>
    public GameObject cardTypeIndicator;

    /// <summary>
    /// Type indicators for each equipped card.
    /// </summary>
    protected Dictionary< int, GameObject > typeIndicators = new Dictionary< int, GameObject >();

    /// <summary>
    /// Called when card pressed.
    /// </summary>
    /// <param name="card">
    /// Selected card.
    /// </param>
    protected override void CardClicked ( CardUIEntry card )
    {
        var info = card.Info;
        var def = info.Definition;
        var id = def.ID;

        // Clicking a card that is already equipped does nothing.
        if ( controller.IsCardEquipped ( id ) )
        {
            //NOOP
        }
        else
        {
            // Legendary, Ultimate and FireHero cards go to the controller's slot handling instead
            // of the details view; NotOwnedCardClicked uses the same three types.
            if ( def.Type == CardDefinition.CardType.Legendary || def.Type == CardDefinition.CardType.Ultimate || def.Type == CardDefinition.CardType.FireHero )
            {
                SlotClicked ( card );
            }
            else
            {
                //go to the selected card details
                var cardPosition = card.transform.localPosition;
                // The x is negated and scaled, so a card at local x -6 with cardScaling 0.5 gives
                // a scroll target x of 3, while y stays at this layout's own y.
                cardPosition.x = -cardPosition.x * cardScaling;
                cardPosition.y = transform.localPosition.y;

                StartCoroutine ( springyList.ScrollTo ( cardPosition, scrollToTime, false ) );

                controller.ShowCardDetails ( id );
            }
        }
    }

    /// <summary>
    /// Layouts cards.
    /// </summary>
    protected override void LayoutCards()
    {
        base.LayoutCards();

        foreach ( var k in cardEntries )
        {
            // Only cards whose icon was created in SetupIndicators have an indicator, so all other
            // cards are skipped here.
            if ( !typeIndicators.ContainsKey ( k.Key ) )
            {
                continue;
            }

            var localPosition = k.Value.transform.localPosition;
            var typeIndicator = typeIndicators[ k.Key ];

            // The indicator is moved under the same parent as the cards, so the card's
            // localPosition places it in the same space.
            typeIndicator.transform.parent = cardParentNode;

            var t = typeIndicator.transform.Find ( "type_icon_pos" );
            t.transform.localScale = new Vector3 ( indicatorScale, indicatorScale, indicatorScale );

            typeIndicator.transform.localScale = new Vector3 ( 1.0f, 1.0f, 1.0f );
            typeIndicator.transform.localPosition = localPosition;
        }
    }

    public override void TakeControlOfCards(Dictionary<int, CardUIEntry> cards, Transform cardParent, int focusCard)
    {
        // Indicators are built first, so the dictionary already holds them when the base class
        // takes the cards.
        SetupIndicators(cards);
        base.TakeControlOfCards(cards, cardParent, focusCard);
    }

    protected void SetupIndicators(Dictionary<int, CardUIEntry> cards)
    {
        foreach (var kvp in cards)
        {
            if (typeIndicators.ContainsKey(kvp.Key))
            {
                continue;
            }

            var indicator = Instantiate(cardTypeIndicator) as GameObject;
            var icon = SceneSingletonRequireExisting<IconsList>.Instance.InstantiateIcon("card_type_icon_" + kvp.Value.Info.Definition.Slot);

            // The icon is looked up by the card's slot. The indicator is stored only when the icon
            // exists, so a card with no icon gets no entry and is tried again on the next
            // takeover.
            if (icon != null)
            {
                var iconGO = icon.gameObject;
                iconGO.transform.parent = indicator.transform.Find("type_icon_pos");
                iconGO.transform.localPosition = Vector3.zero;

                typeIndicators[kvp.Key] = indicator;
            }
        }
    }

    public override void YieldControlOfCards()
    {
        foreach (var kvp in typeIndicators)
        {
            // Indicators go back under this layout before the base class gives up the cards.
            UtilityFunctions.SetParentTransformNegatingLocalTransformChanges (transform, kvp.Value.transform);
        }

        base.YieldControlOfCards();
    }

    protected override void NotOwnedCardClicked( CardUIEntry card )
    {
        CardDefinition def = card.Info.Definition;

        if ( def.Type == CardDefinition.CardType.Legendary || def.Type == CardDefinition.CardType.Ultimate || def.Type == CardDefinition.CardType.FireHero )
        {
            SlotClicked ( card );
        }
        else
        {
            base.NotOwnedCardClicked ( card );
        }
    }

    /// <summary>
    /// Slot clicked.
    /// </summary>
    /// <param name="card">
    /// Card.
    /// </param>
    private void SlotClicked ( CardUIEntry card )
    {
        controller.SlotClicked ( card );
    }

    protected override void CardSwiped ( CardUIEntry entry, Vector2 start, Vector2 end )
    {
        // A swipe equips the swiped card and plays the equip sound, even if the card is already
        // equipped.
        controller.EquipCard ( entry.Info.Definition.ID, false );
        UtilityFunctions.OptionalPlayAudio ( cardEquippedAudio, false, 1f );
    }
}
