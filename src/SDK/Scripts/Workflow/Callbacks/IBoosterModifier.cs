/// <summary>
/// A game modifier that is told whenever a booster is activated.
/// </summary>
public interface IBoosterModifier : IGameModifier
{
    void BoosterActivated(Booster booster);
}
