using System;

// resources are arranged hierarchically
[Flags]
public enum ResourceTypeGroup
{
    CurrencyType = 1 << 30,
    CardsType = 1 << 29,
    ConsumableType = 1 << 28,
    MiscType = 1 << 27
}
