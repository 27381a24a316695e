/*
 * Lists resource kinds, each numbered as its ResourceTypeGroup bit plus a small offset within that
 * group.
 */
using System;

// resources are arranged hierarchically
[Flags]
public enum ResourceType
{
    Invalid = 0, Unknown = -1,

    COINS = ResourceTypeGroup.CurrencyType + 1, GEMS = ResourceTypeGroup.CurrencyType + 2, HONOR = ResourceTypeGroup.CurrencyType + 3,
	
	/// <summary>
	/// Members without a value count up from the one before, so cardPackCommon is CardsType + 2 and
	/// epicCard is CardsType + 7.
	/// </summary>
	cards = ResourceTypeGroup.CardsType + 1, cardPackCommon, cardPackRare, cardPackEpic, commonCard, rareCard, epicCard,
	
	cardBoostConsumable = ResourceTypeGroup.ConsumableType + 1, missionBoostConsumable, magnetBoostConsumable, dashBoostConsumable, powerupBoostConsumable,
	
	CUSTOMITEMS = ResourceTypeGroup.MiscType + 1, HEARTS, missionRewardBuff
}
