/*
 * Extends the evolvable card definition with two strings, the equipped hero and a lock description
 * ID. Every other argument, including the merge list and the optional extra graphics, goes
 * straight to the base constructor.
 */
using UnityEngine;
using Boomlagoon.Localization;

public class FireHeroCardDefinition : EvolvableCardDefinition {

    public FireHeroCardDefinition(string id, string prefabId, string name, LocalizedString descId, LocalizedString usageDescId, LocalizedString attributeDescId, CardType type, int index, string matName, CardSlot slot, string equipedHero, string lockDescId, float primAttrBase, float primAttrAdd, float secAttrBase, float secAttrAdd, string[] cardsForMerge, string additionalGraphics = null)
        : base(id, prefabId, name, descId, usageDescId, attributeDescId, type, index, matName, slot, primAttrBase, primAttrAdd, secAttrBase, secAttrAdd, cardsForMerge, additionalGraphics)
    {
        EquipedHero = equipedHero;
        LockDescId = lockDescId;
    }

    /// <summary>
    /// Set only by the constructor. Callers can read it but not change it.
    /// </summary>
    public string EquipedHero { get; private set; }

    public string LockDescId { get; private set; }

}
