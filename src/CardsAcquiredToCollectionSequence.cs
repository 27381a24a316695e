using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sequence for animating new cards added to the collection.
/// </summary>
public class CardsAcquiredToCollectionSequence : MonoBehaviour
{
    /// <summary>
    /// Delegate for done listener.
    /// </summary>
    public delegate void CardsAcquiredToCollectionSequenceDone ();

    /// <summary>
    /// Callback for when new card acquire sequences completes.
    /// </summary>
    public event CardsAcquiredToCollectionSequenceDone CardsAcquiredToCollectionSequenceDoneListeners;

    /// <summary>
    /// Reference to card view.
    /// </summary>
    public CardView cardView;
    /// <summary>
    /// Prototype of object to instantiate for effects.
    /// </summary>
    public CardChangesEffect effectPrototype;
    /// <summary>
    /// Prototype of glow to instantiate.
    /// </summary>
    public GameObject glowPrototype;

    /// <summary>
    /// Card turned around audio.
    /// </summary>
    public AudioClip cardTurnedAroundAudio;
    /// <summary>
    /// Card revealed effect audio.
    /// </summary>
    public AudioClip cardRevealedEffectAudio;
    /// <summary>
    /// Cards down to table audio.
    /// </summary>
    public AudioClip cardsDownToTableAudio;

    /// <summary>
    /// Scale animation speed.
    /// </summary>
    public float scaleAnimationSpeed = 5.0f;

    /// <summary>
    /// Focus scroll speed.
    /// </summary>
    public float focusScrollSpeed = 1.0f;
    /// <summary>
    /// Delay between scroll and effects.
    /// </summary>
    public float delayBetweenScrollAndEffects = 0.4f;
    /// <summary>
    /// Offset for highlight position.
    /// </summary>
    public Vector3 highlightOffset = new Vector3 ( -5, 5, 1 );
    /// <summary>
    /// Scale for highlight.
    /// </summary>
    public float highlighScale = 1.1f;
    /// <summary>
    /// The time to highlight.
    /// </summary>
    public float timeToHighlight = 1.0f;
    /// <summary>
    /// Offset for glow textures.
    /// </summary>
    public Vector3 glowOffset = new Vector3 ( 0, 0, -1 );

    /// <summary>
    /// List of effects.
    /// </summary>
    protected List< CardChangesEffect > effects = new List< CardChangesEffect >();
    /// <summary>
    /// Glows to show on highlighted cards.
    /// </summary>
    protected List< GameObject > glows = new List< GameObject >();

    /// <summary>
    /// Whether the new cards acquired sequence is active
    /// </summary>
    public bool IsNewCardsAcquiredSequenceActive { get; private set; }

    /// <summary>
    /// Shows the new cards sequence.
    /// </summary>
    /// <param name="newCards">New cards.</param>
    public void ShowNewCardsSequence ( List< string > newCards )
    {
        SceneSingleton<BackButtonManager>.Instance.BackButtonDisabled = true;

        StartCoroutine ( NewCardsSequence ( newCards ) );
    }

    /// <summary>
    /// Highlights the cards.
    /// </summary>
    /// <returns>The cards.</returns>
    /// <param name="newCards">New cards.</param>
    protected IEnumerator HighlightCards ( List< string > newCards )
    {
        foreach ( var id in newCards )
        {
            var def = CardDefinitions.GetDefinitionForCardId ( id );
            var entry = cardView.GetCardEntryForIndex ( def.Index );

            var startScale = entry.transform.localScale;

            var glow = Instantiate ( glowPrototype ) as GameObject;
            glows.Add ( glow );

            glow.transform.parent = entry.transform.parent;
            UtilityFunctions.CopyTransform ( entry.transform, glow.transform );
            glow.transform.localPosition += glowOffset;

            StartCoroutine ( UtilityFunctions.ScaleTo ( entry.transform, startScale, startScale * highlighScale, 1.0f / timeToHighlight ) );
            StartCoroutine ( MoveToOffset ( entry.transform, highlightOffset, 1.0f / timeToHighlight ) );

            StartCoroutine ( UtilityFunctions.ScaleTo ( glow.transform, Vector3.zero, Vector3.one * highlighScale, 1.0f / timeToHighlight ) ); 
        }

        yield return new WaitForSeconds ( timeToHighlight + 0.1f );
    }

    /// <summary>
    /// Undoes the highlight for cards.
    /// </summary>
    /// <returns>The highlight cards.</returns>
    /// <param name="newCards">New cards.</param>
    protected IEnumerator UndoHighlightCards ( List< string > newCards )
    {
        foreach ( var id in newCards )
        {
            var def = CardDefinitions.GetDefinitionForCardId ( id );
            var entry = cardView.GetCardEntryForIndex ( def.Index );
            var startScale = entry.transform.localScale;

            StartCoroutine ( UtilityFunctions.ScaleTo ( entry.transform, startScale, startScale / highlighScale, 1.0f / timeToHighlight ) );
            StartCoroutine ( MoveToOffset ( entry.transform, -highlightOffset, 1.0f / timeToHighlight ) );
        }

        foreach ( var glow in glows )
        {
            StartCoroutine ( UtilityFunctions.ScaleTo ( glow.transform, glow.transform.localScale, Vector3.zero, 1.0f / timeToHighlight ) ); 
            StartCoroutine ( MoveToOffset ( glow.transform, -highlightOffset, 1.0f / timeToHighlight ) );
        }

        yield return new WaitForSeconds ( timeToHighlight + 0.1f );

        foreach ( var glow in glows )
        {
            Destroy ( glow );
        }

        glows.Clear();
    }

    /// <summary>
    /// Offsets the transform.
    /// </summary>
    /// <returns>The to offset coroutine.</returns>
    /// <param name="tr">Transform.</param>
    /// <param name="localOffset">Local offset.</param>
    /// <param name="speed">Speed.</param>
    protected IEnumerator MoveToOffset ( Transform tr, Vector3 localOffset, float speed )
    {
        var t = 0.0f;
        var previousOffset = Vector3.zero;

        while ( t < 1.0 )
        {
            t += Time.deltaTime * speed;

            if ( t > 1.0f )
            {
                t = 1.0f;
            }

            var offs = localOffset * t;
            var delta = offs - previousOffset;
            previousOffset = offs;

            tr.localPosition += delta;

            yield return null;
        }
    }

    /// <summary>
    /// Sequence of actions related to revealing cards.
    /// </summary>
    /// <returns>The cards sequence.</returns>
    /// <param name="newCards">New cards.</param>
    protected IEnumerator NewCardsSequence( List< string > newCards )
    {
        IsNewCardsAcquiredSequenceActive = true;

        for ( var i = 0; i < newCards.Count; i++ )
        {
            var eff = Instantiate ( effectPrototype ) as CardChangesEffect;
            eff.gameObject.SetActive ( false );
            effects.Add ( eff );
        }

        //show matrix
        var mainMenu = SceneSingletonRequireExisting<MainMenuController>.Instance;
        mainMenu.disableInput.InputEnabled = false;

        var currentLayout = cardView.GetLayout ( cardView.ActiveLayout );

        while ( !currentLayout.CanYield )
        {
            yield return null;
        }

        yield return StartCoroutine ( cardView.SetActiveLayoutSequence ( CardView.CardViewLayout.Matrix, -1 ) );

        mainMenu.disableInput.InputEnabled = false;

        //highlight target screen
        yield return StartCoroutine ( HighlightCards ( newCards ) );

        mainMenu.disableInput.InputEnabled = false;

        foreach ( var newCard in newCards )
        {
            var cardLevel = Singleton<GameState>.Instance.OwnedCards.GetCardLevel ( newCard );
            var def = CardDefinitions.GetDefinitionForCardId ( newCard );

            yield return StartCoroutine ( ScrollToCard ( def ) );

            if ( Singleton<GameController>.Instance.isNew.Contains ( newCard ) || cardLevel <= 1 )
            {
                UtilityFunctions.OptionalPlayAudio ( cardTurnedAroundAudio, false, 1f );

                yield return StartCoroutine ( OpenNewCard ( def ) );

                Singleton<GameController>.Instance.isNew.Remove ( newCard ); 
            }
            else
            {
                yield return StartCoroutine ( ShowUpgrade ( def ) );
            }
        }

        cardView.CreateLock();

        UtilityFunctions.OptionalPlayAudio ( cardsDownToTableAudio, false, 1f );

        yield return StartCoroutine ( UndoHighlightCards ( newCards ) );

        cardView.SetCardsNotYetKnown ( null );
        cardView.Refresh();

        mainMenu.disableInput.InputEnabled = true;

        IsNewCardsAcquiredSequenceActive = false;

        SceneSingleton<BackButtonManager>.Instance.BackButtonDisabled = false;

        //call done listeners.
        if ( CardsAcquiredToCollectionSequenceDoneListeners != null )
        {
            CardsAcquiredToCollectionSequenceDoneListeners();
        }
    }

    /// <summary>
    /// Scrolls to the card.
    /// </summary>
    /// <returns>The to card.</returns>
    /// <param name="def">Def.</param>
    protected IEnumerator ScrollToCard ( CardDefinition def )
    {
        yield return StartCoroutine ( cardView.GetLayout ( cardView.ActiveLayout ).FocusCardIndex ( def.Index, focusScrollSpeed ) );
        yield return new WaitForSeconds ( delayBetweenScrollAndEffects );
    }

    /// <summary>
    /// Opens the new card.
    /// </summary>
    /// <returns>The new card.</returns>
    /// <param name="def">Def.</param>
    protected IEnumerator OpenNewCard ( CardDefinition def )
    {
        var entry = cardView.GetCardEntryForIndex ( def.Index );
        var startScale = entry.transform.localScale;
        var endScale = startScale;
        endScale.x = 0.0f;

        yield return StartCoroutine ( UtilityFunctions.ScaleTo ( entry.transform, startScale, endScale, scaleAnimationSpeed ) );

        cardView.RefreshCard ( def, true, false );

        entry = cardView.GetCardEntryForIndex ( def.Index );
        entry.Info.ShowCardData ( false );

        yield return StartCoroutine ( UtilityFunctions.ScaleTo ( entry.transform, endScale, startScale, scaleAnimationSpeed ) );

        var effect = effects[ 0 ];
        effects.RemoveAt ( 0 );

        UtilityFunctions.OptionalPlayAudio ( cardRevealedEffectAudio, false, 1f );

        yield return StartCoroutine ( effect.NewSequence ( entry ) );
    }

    /// <summary>
    /// Shows the upgrade.
    /// </summary>
    /// <returns>The upgrade.</returns>
    /// <param name="def">Def.</param>
    protected IEnumerator ShowUpgrade ( CardDefinition def )
    {
        var effect = effects[ 0 ];
        effects.RemoveAt ( 0 );

        var entry = cardView.GetCardEntryForIndex ( def.Index );

        UtilityFunctions.OptionalPlayAudio ( cardRevealedEffectAudio, false, 1f );

        yield return StartCoroutine ( effect.UpgradeSequence ( entry ) );

        cardView.RefreshCard ( def, false, false );

        entry.Info.ShowCardData ( false );
    }
}
