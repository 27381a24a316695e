/*
 * Records, per card id, whether its slot is opened and which unlock ids have been gathered toward
 * it. SetEntryOpened and SetUnlocks create an entry on first use and otherwise change the existing
 * one, so either can be called first for a card. Whether slots are shown is not kept here but in a
 * meta event value on the game controller, where any value above zero counts as visible.
 */
using System.Collections.Generic;
using UnityEngine;

public class CardSlotManager
{
    public class CardSlotEntry
    {
        public CardSlotEntry(string cardId, bool isOpen, List<string> unlocks)
        {
            CardId = cardId;
            IsOpened = isOpen;
            Unlocks = unlocks;
        }

        public string CardId { get; private set; }
        public bool IsOpened { get; set; }
        /// <summary>
        /// May be null, and a null list counts as zero unlocks.
        /// </summary>
        public List<string> Unlocks { get; set; }
    }

    /// <summary>
    /// A slot needs at least this many unlock ids before DoesCardSlotHaveEnoughUnlocks returns
    /// true.
    /// </summary>
    private const int RequiredUnlockCount = 3;
    private const string CardSlotManagerShowSlotsToPlayerMetaEvent = "CardSlotManager_SlotsVisibleToPlayer";

    private Dictionary<string, CardSlotEntry> cardSlotEntries = new Dictionary<string, CardSlotEntry>();

    public int RequiredUnlocksCount
    {
        get
        {
            return RequiredUnlockCount;
        }
    }

    public void SetCardSlotsVisibleToPlayer()
    {
        Singleton<GameController>.Instance.MetaEventsHandler.SetMetaEventData(CardSlotManagerShowSlotsToPlayerMetaEvent, 1);
    }

    public bool AreCardSlotsVisibleToPlayer()
    {
        return Singleton<GameController>.Instance.MetaEventsHandler.GetMetaEventData(CardSlotManagerShowSlotsToPlayerMetaEvent) > 0;
    }

    public CardSlotEntry GetSlotEntryForCardId(string cardId)
    {
        return cardSlotEntries.ContainsKey(cardId) ? cardSlotEntries[cardId] : null;
    }

    public void SetEntryOpened(string id, bool opened)
    {
        var cse = GetSlotEntryForCardId(id);

        if (cse == null)
        {
            // A newly created entry starts with no unlock list.
            SetEntry(new CardSlotEntry (id, opened, null));
        }
        else
        {
            cse.IsOpened = opened;
        }
    }

    public void SetUnlocks(string id, List<string> unlockers)
    {
        var cse = GetSlotEntryForCardId(id);

        if (cse == null)
        {
            // A newly created entry starts closed.
            SetEntry(new CardSlotEntry(id, false, unlockers));
        }
        else
        {
            // The list is stored by reference, so later changes the caller makes to it show up
            // here.
            cse.Unlocks = unlockers;
        }
    }
        
    public bool IsSlotOpenedForCard(string cardId)
    {
        var cse = GetSlotEntryForCardId(cardId);
        return cse != null && cse.IsOpened;
    }

    /// <summary>
    /// Counts list entries including duplicates, so unlocks {a, a, b} already reach the required
    /// three.
    /// </summary>
    public bool DoesCardSlotHaveEnoughUnlocks(string cardId)
    {
        var cse = GetSlotEntryForCardId(cardId);
        if (cse == null)
        {
            return false;
        }

        int unlockCount = 0;
        if (cse.Unlocks != null)
        {
            unlockCount = cse.Unlocks.Count;
        }

        return unlockCount >= RequiredUnlockCount;
    }

    /// <summary>
    /// Entries and their opened state remain, and only the unlock lists become null.
    /// </summary>
    public void ClearAllUnlocks()
    {
        foreach (var kvp in cardSlotEntries)
        {
            kvp.Value.Unlocks = null;
        }
    }

    /// <summary>
    /// Replaces any entry that has the same card id.
    /// </summary>
    public void SetEntry(CardSlotEntry entry)
    {
        cardSlotEntries[entry.CardId] = entry;
    }

    public void ClearEntries()
    {
        cardSlotEntries.Clear();
    }
}
