using UnityEngine;

/// <summary>
/// Same as basic info - but also shows indicator if card can be evolved.
/// </summary>
public class EvolvableCardInfo : BasicCardInfo
{
    /// <summary>
    /// Ref to gameobject which indicates card can be evolved.
    /// </summary>
    public GameObject evolvableIndicator;

    /// <summary>
    /// Text shown if card is locked.
    /// </summary>
    public ScalableText lockText;  
 
    public override void SetData ( CardDefinition def, int level = -1 )
    {
        base.SetData ( def, level );

        if ( evolvableIndicator != null )
        {
            Singleton<GameState>.Instance.OwnedCards.CardsListeners -= OwnedCardsStatusChanged;
            Singleton<GameState>.Instance.OwnedCards.CardsListeners += OwnedCardsStatusChanged;

            //setup initial visual
            SetupEvolvableIndicator();
        }
    }

    protected void SetupEvolvableIndicator()
    {
        if ( evolvableIndicator == null )
        {
            return;
        }

        var evolvableDef = Definition as EvolvableCardDefinition;

        if ( evolvableDef == null )
        {
            return;
        }

        var owned = Singleton<GameState>.Instance.DoesPlayerOwnAllRequiredCardsForMerge ( evolvableDef, false );
        evolvableIndicator.SetActive ( owned );
    }

    protected void OnDestroy()
    {
        Singleton<GameState>.Instance.OwnedCards.CardsListeners -= OwnedCardsStatusChanged;
    }

    protected void OwnedCardsStatusChanged ( string id )
    {
        SetupEvolvableIndicator();
    }
}
