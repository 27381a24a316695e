/*
 * Tracks each card's level, copy count and upgrade points in three tables keyed by card id.
 * SetCardLevel and SetCardCount notify CardsListeners only when a value really changes, and mark
 * the owned counts for recount through a flag that the two owned-count getters share. Ownership is
 * judged from the level table, while GetUpgradableCardId walks the count table and expects a
 * matching level entry for each id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CardManager
{
    private readonly Dictionary<string, int> cardUpgradePoints = new Dictionary<string, int>();
    private readonly Dictionary<string, int> cardsAmount = new Dictionary<string, int>();
    private readonly Dictionary<string, int> cardsLevel = new Dictionary<string, int>();

    private int ownedCardsCount;
    public int ownedHerosCount = 0;
    /// <summary>
    /// Set to false by any level or count change and by ClearOwnedCardsAndCardCounts, and read by
    /// both GetOwnedCardsCount and GetOwnedHerosCount.
    /// </summary>
    private bool cardCountValid;

    /// <summary>
    /// Raised with the affected card id, once per real change to a level or count, and only when
    /// something is subscribed.
    /// </summary>
    public event CardStatusChanged CardsListeners;

    public delegate void CardStatusChanged(string cardId);

    public IEnumerable<string> GetOwnedCardIds()
    {
        return cardsLevel.Keys;
    }

    public int GetCardCount(string cardId)
    {
        return cardsAmount.ContainsKey(cardId) ? cardsAmount[cardId] : 0;
    }

    public int GetCardLevel(string cardId)
    {
        return cardsLevel.ContainsKey(cardId) ? cardsLevel[cardId] : 0;
    }

    public int GetCardUpgradePoints(string cardId)
    {
        return cardUpgradePoints.ContainsKey(cardId) ? cardUpgradePoints[cardId] : 0;
    }

    public void SetCardUpgradePoints(string cardId, int points)
    {
        cardUpgradePoints[cardId] = points;
    }

    public bool DoesCardEntryExist(string cardId)
    {
        return cardsLevel.ContainsKey(cardId);
    }

    public void SetCardInfo(string cardId, int level, int count)
    {
        SetCardLevel(cardId, level);
        SetCardCount(cardId, count);
    }

    public void SetCardCount(string cardId, int count)
    {
        // An id seen for the first time counts as a change even when the count is 0, so listeners
        // still hear about it.
        bool change = !cardsAmount.ContainsKey(cardId) || cardsAmount[cardId] != count;
        if (change)
        {
            cardCountValid = false;
        }
        cardsAmount[cardId] = count;
        if (CardsListeners != null && change)
        {
            CardsListeners(cardId);
        }
    }

    public void SetCardLevel(string cardId, int level)
    {
        // Same change test as for counts, so SetCardInfo can raise the event twice for one card
        // when both the level and the count differ.
        bool change = !cardsLevel.ContainsKey(cardId) || cardsLevel[cardId] != level;
        if (change)
        {
            cardCountValid = false;
        }
        cardsLevel[cardId] = level;
        if (CardsListeners != null && change)
        {
            CardsListeners(cardId);
        }
    }

    /// <summary>
    /// Counts only ids of at most two characters whose level is above zero. For example, levels
    /// {"A1":2, "B2":0, "hero_x":3} give 1.
    /// </summary>
    public int GetOwnedCardsCount()
    {
        if (!cardCountValid)
        {
            var count = 0;
            foreach (var cardInfo in cardsLevel)
            {
                // Do not count trails
                if (cardInfo.Key.Length > 2)
                {
                    continue;
                }

                if (cardInfo.Value <= 0)
                {
                    continue;
                }
                
                count++;
            }

            ownedCardsCount = count;
        }

        return ownedCardsCount;
    }

    public void ClearUpgradePoints()
    {
        cardUpgradePoints.Clear();
    }

    /// <summary>
    /// Upgrade points are left alone and are cleared separately by ClearUpgradePoints.
    /// </summary>
    public void ClearOwnedCardsAndCardCounts()
    {
        cardsLevel.Clear();
        cardsAmount.Clear();
        cardCountValid = false;
    }

    /// <summary>
    /// Returns the first id, in dictionary order, whose copy count reaches the configured cost for
    /// its current level and card type, or an empty string if none does. Each id in the count table
    /// must also have a level entry, or the level lookup throws KeyNotFoundException.
    /// </summary>
    public string GetUpgradableCardId()
    {
        foreach (var kv in cardsAmount)
        {
            string cardId = kv.Key;
            var def = CardDefinitions.GetDefinitionForCardId(cardId);
            int cost = Singleton<GameState>.Instance.ConfigurationData.GetUpgradeCostForCard(cardsLevel[cardId], def.Type);

            if (kv.Value >= cost)
            {
                return cardId;
            }
        }

        return string.Empty;
    }

    public int GetOwnedHerosCount()
    {
        if (!cardCountValid)
        {
            // Starts at 1 and adds one for each id longer than two characters, without checking
            // the level. With no such ids the result is 1, and two such ids give 3.
            int count = 1;
            foreach (KeyValuePair<string, int> cardInfo in cardsLevel)
            {
                if (cardInfo.Key.Length > 2)
                {
                    count++;
                }
            }
            ownedHerosCount = count;
        }
        return ownedHerosCount;
    }
}
