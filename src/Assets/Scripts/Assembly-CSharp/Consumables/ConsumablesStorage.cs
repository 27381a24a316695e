/*
 * Holds the player's owned count of each consumable type and whether each type's introductory
 * sequence has been shown. Counts can be set directly, or from a ResourceType whose numeric value
 * is reused as a ConsumableType.
 */
using System;
using System.Collections.Generic;

public class ConsumablesStorage
{
    private Dictionary<ConsumableType, bool> hasConsumableSequenceBeenShown;
    private Dictionary<ConsumableType, int> ownedConsumables;

    public enum ConsumableType
    {
        /// <summary>
        /// The later members take consecutive values after this one. SetConsumableCountFromResource
        /// relies on these values when it casts a ResourceType across.
        /// </summary>
        CardBoost = 268435457,
        MissionBoost,
        MagnetBoost,
        DashBoost,
        PowerupBoost
    }

    public ConsumablesStorage()
    {
        hasConsumableSequenceBeenShown = new Dictionary<ConsumableType, bool>()
        {
            { ConsumableType.CardBoost, false },
            { ConsumableType.MissionBoost, false },
            { ConsumableType.MagnetBoost, false },
            { ConsumableType.DashBoost, false },
            { ConsumableType.PowerupBoost, false },
        };

        ownedConsumables = new Dictionary<ConsumableType, int>();
    }

    public void SetConsumableCountFromResource(ResourceType res, int amount)
    {
        ConsumableType type = (ConsumableType)res;
        // IsDefined checks that the cast value matches a declared member. Otherwise the count is
        // dropped and an error is logged.
        if (Enum.IsDefined(typeof(ConsumableType), type))
        {
            SetConsumableCount(type, amount);
        } else
        {
            Logger.Error("ResourceType " + res + " is not ConsumableType", false);
        }
    }

    public void SetConsumableSequenceAsShown(ConsumableType type)
    {
        hasConsumableSequenceBeenShown[type] = true;
    }

    public bool IsConsumableSequenceShown(ConsumableType type)
    {
        // Every declared type is seeded in the constructor, so only an undeclared value would be
        // missing here and throw.
        return hasConsumableSequenceBeenShown[type];
    }

    public void SetConsumableCount(ConsumableType type, int amount)
    {
        ownedConsumables[type] = amount;
    }

    public int GetConsumableCount(ConsumableType type)
    {
        return ownedConsumables.ContainsKey(type) ? ownedConsumables[type] : 0;
    }
}
