/// <summary>
/// Kinds of black-market item, numbered 0 to 7 in declaration order.
/// </summary>
public enum BlackMarketItemType
{
    coin,
    gem,
    epicCard,
    rareCard,
    consumable,
    hero,
    coinSuit,
    gemSuit
}
