/*
 * Adds merge data to a plain card definition: an array of card IDs needed for a merge and an
 * optional extra slot graphic. Both are filled by the full constructor. The copy constructor
 * copies the base fields and the merge array.
 */
using UnityEngine;
using UnityEngine.UI;
using Boomlagoon.Localization;

public class EvolvableCardDefinition : CardDefinition {

    public EvolvableCardDefinition(string id, string prefabId, string name, LocalizedString descId, LocalizedString usageDescId, LocalizedString attributeDescId, CardType type, int index, string matName, CardSlot slot, float primAttrBase, float primAttrAdd, float secAttrBase, float secAttrAdd, string[] cardsForMerge, string additionalGraphics = null)
        : base(id, prefabId, name, descId, usageDescId, attributeDescId, type, index, matName, slot, primAttrBase, primAttrAdd, secAttrBase, secAttrAdd)
    {
        CardsRequiredForMerge = cardsForMerge;
        AdditionalCardSlotGraphics = additionalGraphics;
    }

    /// <summary>
    /// Assigns the other definition's array reference, so both instances share one array and
    /// element changes show in both.
    /// </summary>
    public EvolvableCardDefinition(EvolvableCardDefinition other) : base(other) {
        this.CardsRequiredForMerge = other.CardsRequiredForMerge;
    }

    /// <summary>
    /// Unlike most card properties, this has a public setter, so it can be replaced after
    /// construction.
    /// </summary>
    public string[] CardsRequiredForMerge { get; set; }

    public string AdditionalCardSlotGraphics { get; private set; }

}
