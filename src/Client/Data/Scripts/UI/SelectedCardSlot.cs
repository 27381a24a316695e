/*
 * Holds at most one equipped card for a single slot type: selecting asks the view for an equipped
 * card object, reparents it to this button and animates it in, while deselecting flies it back to
 * its place in the view's zoomed layout and destroys it. Clicking an empty slot scrolls the view
 * to the leftmost owned card of this slot type, clicking a filled slot shows the card's details,
 * and a swipe unequips it through the view. Cards mid-flight on deselect are tracked in
 * cardsToDispose so OnDisable can finish them if their coroutine stops. Equipped and unequipped
 * slot visuals are toggled so that exactly one is active.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class SelectedCardSlot : BasicUIButton
{   
    /// <summary>
    /// Cards whose deselect animation has started but not finished; OnDisable finishes and destroys
    /// any left here.
    /// </summary>
    protected HashSet<CardUIEntry> cardsToDispose = new HashSet<CardUIEntry>();

    public float cardDepthOffset = 0.1f;
    /// <summary>
    /// Numerator of the move speed; MoveCardTo divides it by the travel distance.
    /// </summary>
    private const float CardMoveSpeed = 40f;
    public CardView view;
    public AudioClip cardEquippedAudio;
    public AudioClip cardUnequippedAudio;
    public GameObject unequippedCardSlot;
    public GameObject equippedCardSlot;
    public BasicUIButton scrollToTypeButton;
    public CardDefinition.CardSlot slot;
    public SwipeHelper swipeHelper;

    public float equippedCardScale;
    

    private CardUIEntry selectedCard;

    public CardUIEntry CardCurrentlySelected
    {
        get { return selectedCard; }
    }

    public string EquippedCardId
    {
        get;
        private set;
    }

    public bool IsReserved
    {
        get
        {
            return selectedCard != null;
        }
    }

    protected override void Start()
    {
        base.Start();
        // Removing before adding keeps a single registration of the handler.
        scrollToTypeButton.InputReceiverClickedListeners -= ScrollToType;
        scrollToTypeButton.InputReceiverClickedListeners += ScrollToType;
    }

    public void DeselectCard()
    {
        if(selectedCard == null)
        {
            return;
        }
        
        selectedCard.InputReceiverClickedListeners -= CardClicked;
        // The coroutine reads selectedCard synchronously up to its first yield, before the field
        // is cleared below, so this order must stay.
        StartCoroutine(DeselectCardSequence(selectedCard));
        
        EquippedCardId = null;
        selectedCard = null;
        SetupSlotVisuals();
    }

    public void SelectCard(string id, bool instant)
    {
        // Any previous card starts flying back before the new one is created.
        DeselectCard();
        
        EquippedCardId = id;
        
        CardDefinition definition = CardDefinitions.GetDefinitionForCardId(id);
        selectedCard = view.SetupEquippedGraphicsForCard(definition.Index, true);
        selectedCard.Info.ShowCardData(false);
        view.RefreshCardsInLayout(true);
        // Makes this slot the card's input parent, so its clicks arrive here rather than at the
        // parent the view gave it.
        selectedCard.SetAndRegisterInputParent(this);
        
        // Remove-then-add keeps a single CardClicked registration.
        selectedCard.InputReceiverClickedListeners -= CardClicked;
        selectedCard.InputReceiverClickedListeners += CardClicked;

        SetupSlotVisuals();
        MoveCardToSlot(instant);        
    }
    
    public void Clear()
    {
        if(selectedCard != null)
        {
            // Unlike DeselectCard, the card is destroyed at once with no animation and without
            // removing its click listener first.
            Destroy(selectedCard.gameObject);
            selectedCard = null;
            EquippedCardId = null;
        }
        
        SetupSlotVisuals();
    }
    
    public void RefreshCard()
    {
        if(selectedCard == null)
        {
            return;
        }
        
        selectedCard.RefreshCardInfo();
    }

    #region input events
    public override void OnStartClick(bool clickStarted, Vector2 position, Ray ray)
    {
        base.OnStartClick(clickStarted, position, ray);
        if(!clickStarted)
        {
            return;
        }
        
        swipeHelper.InputBegin(clickStarted, position, ray);
        // The callback is set on every started click, so a completed swipe reports to
        // SwipeSucceeded.
        swipeHelper.OnSwipeAction = SwipeSucceeded;
    }

    public override void OnHoldClick(Vector2 position, Ray ray)
    {
        base.OnHoldClick(position, ray);
        // Only clicks that began on this element feed the swipe tracker.
        if(!clickStartedOnElement)
        {
            return;
        }
        swipeHelper.InputUpdate(position, ray);
    }

    public override void OnEndClick(bool hit, Vector2 position, Ray ray)
    {
        // A last update with the release point lets the swipe helper decide before the click is
        // judged.
        swipeHelper.InputUpdate(position, ray);
        base.OnEndClick(hit, position, ray);
        // A gesture decided as a swipe is not also treated as a click.
        if(swipeHelper.WasSwipeDecisionDone && swipeHelper.IsSwipeActive)
        {
            return;
        }
        
        // Only an empty slot scrolls to a candidate card; a filled slot handles clicks through
        // CardClicked.
        if(WasElementClicked(hit) && !IsReserved) { ScrollToType(null); }
    }    

    protected void ScrollToType(BasicInputReceiver ir)
    {
        string cardToScrollTo = FindFirstCardOfSlotType();
        if(cardToScrollTo == null)
        {
            return;
        }
        view.FocusOnCard(cardToScrollTo);
    }
    
    protected void CardClicked(BasicInputReceiver ir)
    {
        // Ignores the card click when the same gesture was a swipe.
        if(swipeHelper.WasSwipeDecisionDone && swipeHelper.IsSwipeActive)
        {
            return;
        }

        if(IsReserved)
        {
            view.ShowCardDetails(EquippedCardId);
        }
    }
    
    protected void SwipeSucceeded(Vector2 sp, Vector2 ep, Ray sr, Ray er)
    {
        if(!IsReserved) 
        {
            return;
        }
              
        UtilityFunctions.OptionalPlayAudio(cardUnequippedAudio, false);
        
        // The view is asked to unequip by id; this slot's own fields are not changed here.
        view.UnequipCard(EquippedCardId, false);
    }
    #endregion

    #region helper functions
    protected string FindFirstCardOfSlotType()
    {
        Dictionary<int, CardUIEntry> cardInLayout = view.GetCardEntriesInLayout();
        CardUIEntry candidate = null;
        
        // Keeps the card with the smallest world x among cards of this slot whose owned level is
        // not 0; on equal x the later card wins, e.g. x values 3, 1, 1 pick the third.
        foreach(KeyValuePair<int, CardUIEntry> card in cardInLayout)
        {
            CardDefinition definition = card.Value.Info.Definition;
            if(definition.Slot != slot) { continue; }
            if(Singleton<GameState>.Instance.OwnedCards.GetCardLevel(definition.ID) == 0) { continue; }
            if(candidate != null)
            {
                if(candidate.transform.position.x < card.Value.transform.position.x)
                {
                    continue;   
                }
            }
            candidate = card.Value;
        }
        
        if(candidate == null)
        {
            return null;
        }
        
        return candidate.Info.Definition.ID;
    }
    #endregion

    protected override void OnDisable()
    {
        base.OnDisable();
        // Coroutines stop when the object is disabled, so cards left here never reached the end of
        // DeselectCardSequence; this runs its final steps instead, skipping entries that are
        // already destroyed.
        foreach(CardUIEntry card in cardsToDispose)
        {
            if(card == null) { continue; }
            SetupEquippedGraphicsForCard(card);
            Destroy(card.gameObject);
        }
        cardsToDispose.Clear();
    }
    
    protected void MoveCardToSlot(bool instant)
    {       
        // Assigning a parent keeps world scale, so the local scale changes; the difference between
        // the local scale after and before reparenting is passed as the scale change.
        Vector3 originalCardGlobalScale = selectedCard.transform.localScale;
        selectedCard.transform.parent = transform;
        Vector3 scalingToSlot = selectedCard.transform.localScale;
        selectedCard.transform.rotation = transform.rotation;
        // The target sits cardDepthOffset along world forward from the slot's position.
        StartCoroutine(MoveCardTo(selectedCard.transform, transform.position + Vector3.forward*cardDepthOffset, scalingToSlot - originalCardGlobalScale, instant));
    }
    
    protected IEnumerator DeselectCardSequence(CardUIEntry card)
    {      
        //We keep a reference here so when we disable the tooltip 
        //we have something to dispose of.
        cardsToDispose.Add(card);
        
        CardDefinition definition = card.Info.Definition;
        Transform currentTransform = view.GetCurrentTransformForCardIndex(definition.Index);
        
        // DeselectCard clears selectedCard right after starting this coroutine, but these lines
        // run before the first yield, so the field still holds this card.
        Vector3 originalCardLocalScale = selectedCard.transform.localScale;
        // The card scales uniformly toward the zoomed layout's card scale while it moves.
        float currentScale = view.zoomedLayout.cardScaling;
        
        // Detached to the root, the card keeps its world position and travels independently of the
        // slot.
        selectedCard.transform.parent = null;
        selectedCard.transform.localRotation = Quaternion.identity;
        
        yield return StartCoroutine(
            MoveCardTo(
                selectedCard.transform, 
                currentTransform.position,
                new Vector3(currentScale, currentScale, currentScale) - originalCardLocalScale, 
                false));        
        
        // After arriving, the view's graphics and layout are refreshed, and only then is the
        // flying card removed from the pending set and destroyed.
        SetupEquippedGraphicsForCard(card);
        view.RefreshCardsInLayout(true);
        
        cardsToDispose.Remove(card);
        Destroy(card.gameObject);
    }
    
    protected void SetupEquippedGraphicsForCard(CardUIEntry card)
    {
        // Only the side effects of the view call are wanted; the entry it returns is destroyed
        // straight away.
        CardUIEntry clone = view.SetupEquippedGraphicsForCard(card.Info.Definition.Index, false);
        Destroy(clone.gameObject);
    }
    
    protected IEnumerator MoveCardTo(Transform card, Vector3 to, Vector3 scaling, bool instant)
    {       
        // Speed is inverse to distance, e.g. 40 over a distance of 10 gives 4 and over 20 gives 2.
        float speed = CardMoveSpeed / ((card.transform.position - to).magnitude);
        if(scaling != Vector3.zero && !instant) 
        {
            // Scaling runs alongside the move and is not awaited; only the move is.
            StartCoroutine(UtilityFunctions.ScaleTo(card.transform, card.transform.localScale, card.transform.localScale + scaling, speed));
        }
        // An instant move reparents the card to the slot at equippedCardScale and snaps its
        // position, skipping both animations.
        if(instant) { SetCardScale(card); }
        if(!instant)
        {
            yield return StartCoroutine(UtilityFunctions.MoveToPosition(card.transform, card.transform.position, to, speed));
        }
        else
        {
            card.transform.position = to;
        }
    }
    
    private void SetupSlotVisuals()
    {
        equippedCardSlot.SetActive(selectedCard != null);
        unequippedCardSlot.SetActive(selectedCard == null);
    }
    
    private void SetCardScale(Transform card)
    {
        card.transform.parent = transform;
        card.transform.localScale = new Vector3(equippedCardScale, equippedCardScale, equippedCardScale);
    }

    public void DeSelectCardWithoutAnimation()
    {
        // Only refreshes the view's graphics for the held card; selectedCard and EquippedCardId
        // are left unchanged.
        SetupEquippedGraphicsForCard(selectedCard);
    }
}
