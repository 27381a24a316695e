/// <summary>
/// Receives a primary and a secondary float attribute through two setters.
/// </summary>
public interface IBoosterAttributeReceiver
{
    void SetPrimaryAttribute(float attr);
    void SetSecondaryAttribute(float attr);
}
