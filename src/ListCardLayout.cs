using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Layouts cards in the list.
/// </summary>
public class ListCardLayout : ScrollableCardLayout
{
    /// <summary>
    /// Transform used for determining number ofs card should be hihglighted/selected based on position.
    /// </summary>
    public Transform relativeCenterTransform;

    /// <summary>
    /// Reference of swipe helpers.
    /// Should be assigned externally.
    /// </summary>
    public SwipeHelper[] swipeHelpers;

    /// <summary>
    /// Sound to play when card equiped.
    /// </summary>
    public AudioClip cardEquippedAudio;

    /// <summary>
    /// The time it takes to scroll to a position
    /// </summary>
    public float scrollToTime = 0.3f;
    public float indicatorScale = 1f;

    /// <summary>
    /// Positions indexes mapping.
    /// It is used to determine in which order cards are placed in glob.
    /// </summary>
    protected Dictionary< int, int > positionIndexMappings = new Dictionary< int, int >();

    /// <summary>
    /// Layouts cards.
    /// </summary>
    protected override void LayoutCards()
    {
        CreateIndexMappings();

        var scale = CalculateNeededParentScale();

        var cardSize = CalculateCardSize();
        var cardWidth = cardSize.x;

        var listStartX = GetListStartX();

        foreach ( var kvp in cardEntries )
        {
            var position = Vector3.zero;

            var mappingIndex = positionIndexMappings [ kvp.Key ];

            position.x = -mappingIndex * cardWidth + listStartX;

            kvp.Value.transform.localPosition = position;

            kvp.Value.Info.ShowCardData ( true );
        }

        springyList.listLength = Mathf.Max ( cardWidth * cardEntries.Count * scale.x - ( ListPadding * scale.x * 2 ), 0 );

        var bounds = new Bounds();

        var boundsSize = cardSize;
        boundsSize.x *= cardEntries.Count * scale.x;

        var boundsPosition = bounds.center;
        boundsPosition.x = -boundsSize.x * 0.5f + ListPadding * scale.x;

        bounds.size = boundsSize;
        bounds.center = boundsPosition;

        draggableObject.explicitBounds = bounds;
    }

    /// <summary>
    /// Creates the index positions mappings.
    /// Allows to change almost indefinetly layout but still use 0,1,2,3,4,5.. indexes in the cards.
    /// By default it has one to one relation.
    /// </summary>
    protected virtual void CreateIndexMappings()
    {
        positionIndexMappings.Clear();

        foreach( var kvp in cardEntries )
        {
            positionIndexMappings [ kvp.Key ] = kvp.Key;
        }
    }

    /// <summary>
    /// Calculates the current active index.
    /// Used to determine card list is following.
    /// </summary>
    /// <returns>The current active index.</returns>
    protected override int CalculateCurrentActiveIndex()
    {
        var cardSize = CalculateCardSize();
        var cardWidth = cardSize.x;
        
        var localCardPosition = cardParentNode.InverseTransformPoint ( relativeCenterTransform.position );

        localCardPosition.x -= ListPadding;
        
        var dot = Vector3.Dot ( Vector3.left, localCardPosition );
        
        var index = Mathf.Clamp ( Mathf.FloorToInt ( dot / cardWidth ), 0, cardEntries.Count );

        //get index by the position
        var position = 0;

        foreach ( var kvp in positionIndexMappings )
        {
            if ( kvp.Value != index )
            {
                continue;
            }

            position = kvp.Key;
        }

        return position;
    }

    /// <summary>
    /// Calculates the local position of the card.
    /// </summary>
    /// <returns>The card position.</returns>
    /// <param name="index">Index.</param>
    protected override Vector3 CalculateCardLocalPosition ( int index )
    {
        var position = Vector3.zero;

        var cardSize = CalculateCardSize();
        var cardWidth = cardSize.x;

        var listStartX = GetListStartX();

        var mappingIndex = positionIndexMappings [ index ];

        position.x = listStartX - cardWidth * mappingIndex;

        return position;
    }

    /// <summary>
    /// Gets the list start x.
    /// Little offset to the middle.
    /// </summary>
    /// <returns>The list start x.</returns>
    protected float GetListStartX()
    {
        var cardSize = CalculateCardSize();
        var cardWidth = cardSize.x;
        var listStartX = -cardWidth * 0.5f + ListPadding;

        return listStartX;
    }
    /// <summary>
    /// Called when start click happens.
    /// </summary>
    /// <param name="clickStarted">Whether it hits draggable object.</param>
    /// <param name="position">Position of input.</param>
    /// <param name="ray">Hit ray.</param>
    public override void OnStartClick ( bool clickStarted, Vector2 position, Ray ray )
    {
        clickStartedOnElement = clickStarted;
        
        if ( !clickStartedOnElement )
        {
            return;
        }
        
        if ( swipeHelpers != null )
        {
            foreach ( var swipe in swipeHelpers )
            {
                swipe.OnSwipeAction = SwipeOccurred;
                swipe.InputBegin ( clickStarted, position, ray );
            }
        }
    }

    /// <summary>
    /// Called when hold click happens.
    /// </summary>
    /// <param name="position">Position of input.</param>
    /// <param name="ray">Hit ray.</param>
    public override void OnHoldClick ( Vector2 position, Ray ray )
    {
        if ( !clickStartedOnElement )
        {
            return;
        }

        var totalSwipeEnabledCount = 0;
        var swipeActivelyDecidesCount = 0;

        if ( swipeHelpers != null )
        {
            foreach ( var swipe in swipeHelpers )
            {
                if ( swipe.IsSwipeActive )
                {
                    totalSwipeEnabledCount++;

                    swipe.InputUpdate ( position, ray );
                    
                    if ( !swipe.IsSwipeActive )
                    {
                        swipeActivelyDecidesCount++;
                    }
                }
            }
        }

        if ( totalSwipeEnabledCount == 0 )
        {
            base.OnHoldClick ( position, ray );
        }
        else
        {
            if ( swipeActivelyDecidesCount == totalSwipeEnabledCount )
            {
                base.OnStartClick( clickStartedOnElement, position, ray );
            }
            else
            {
                //other input helpers are in middle of decision.
                //NOOP
            }
        }
    }

    /// <summary>
    /// Called when end click happens.
    /// </summary>
    /// <param name="hit">Whether it hits draggable objec.</param>
    /// <param name="position">Position of input.</param>
    /// <param name="ray">Hit ray.</param>
    public override void OnEndClick ( bool hit, Vector2 position, Ray ray )
    {
        if ( !clickStartedOnElement )
        {
            return;
        }

        var hasSwipeEnabled = false;
        var hasSwipeWhichDecided = false;

        if ( swipeHelpers != null )
        {
            foreach ( var swipe in swipeHelpers )
            {
                swipe.InputUpdate ( position, ray );

                if ( swipe.IsSwipeActive )
                {
                    hasSwipeEnabled = true;
                }
                else if ( swipe.WasSwipeDecisionDone )
                {
                    hasSwipeWhichDecided = true;
                }
            }
        }

        if ( !hasSwipeEnabled )
        {
            base.OnEndClick ( hit, position, ray );
        }
        else
        {
            if ( !hasSwipeWhichDecided )
            {
                //This is a situation when swipeAxis has a different axis than the slide.
                
                //start card slide effect if possible
                base.OnStartClick(clickStartedOnElement, position, ray);

                //attempt to slide the card
                base.OnEndClick ( hit, position, ray );
            }
            else
            {
                //Swipe took action and card was swiped.
                //do NOOP
            }
        }
    }

    /// <summary>
    /// Swipe occurred.
    /// </summary>
    /// <param name="start">Start.</param>
    /// <param name="end">End.</param>
    protected virtual void SwipeOccurred ( Vector2 start, Vector2 end, Ray startRay, Ray endRay )
    {
        CardUIEntry entry = null;
        var ray = new Ray();

        foreach ( var kvp in cardEntries )
        {
            var card = kvp.Value;

            //pick entry which is tapped
            ray.origin = card.transform.InverseTransformPoint ( startRay.origin );
            ray.direction = card.transform.InverseTransformDirection ( startRay.direction );

            if ( !card.GetBounds().IntersectRay ( ray ) )
            {
                continue;
            }

            entry = card;
            break;
        }

        if ( entry != null )
        {
            CardSwiped ( entry, start, end );
        }
    }

    protected virtual void CardSwiped ( CardUIEntry entry, Vector2 start, Vector2 end )
    {
    }
}
