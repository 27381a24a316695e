//! A game modifier that increases the level of a card selected to the player.
public class BoostCardsLevelModifier : IBoosterModifier, IGameModifier
{
    //! Mod value
    private readonly int levelModification;

    //! Init
    public BoostCardsLevelModifier(int levelMod)
    {
        levelModification = levelMod;
    }

    //! Called when mod takes effect
    public void BoosterActivated(Booster booster)
    {
        var bonus = GameState.Instance.GetCardLevel(booster.BoosterCardId);
        bonus += levelModification;
        booster.SetAttributes(GameState.Instance.CalculateCardPrimaryAttribute(booster.BoosterCardId, bonus), GameState.Instance.CalculateCardSecondaryAttribute(booster.BoosterCardId, bonus));
    }

    public void Activate()
    {
    }

    public void Deactivate()
    {
    }
}
