/*
 * Holds the fixed data of one card: identity and prefab IDs, display name, three localized texts,
 * a type, an index, a material name, a slot, and two attributes, each with a base and an addition
 * value. One constructor takes every value. The other copies every property from an existing
 * definition, and derived definitions build on both. Every property except Type has a private
 * setter, so after construction only Type can be changed from outside.
 */
using System;
using Boomlagoon.JSON;
using UnityEngine;
using Boomlagoon.Localization;

public class CardDefinition {

    /// <summary>
    /// The enum values (Flying 0, Walking 1, Item 2) differ from the tutorial's slot indices, where
    /// Item is 1 and Walking is 2.
    /// </summary>
    public enum CardSlot {
        Flying,
        Walking,
        Item,
        Appear
    }

    /// <summary>
    /// Holds the rarity tiers plus non-rarity kinds such as Hero, FireHero and Puzzle.
    /// </summary>
    public enum CardType {
		Useless,
        Common,
        Rare,
        Epic,
        Legendary,
        Ultimate,
        Jugg,
		Hero,
		FireHero,
		Puzzle
    }

    public CardDefinition(string id, string prefabId, string name, LocalizedString descId, LocalizedString usageDescId, LocalizedString attributeDescId, CardType type, int index, string matName, CardSlot slot, float primAttrBase, float primAttrAdd, float secAttrBase, float secAttrAdd)
    {
        this.ID = id;
        this.PrefabID = prefabId;
        this.Name = name;
        this.DescriptionID = descId;
        this.UsageDescriptionID = usageDescId;
        this.AttributeDescriptionID = attributeDescId;
        this.Type = type;
        this.Index = index;
        this.MaterialName = matName;
        this.Slot = slot;
        this.PrimaryAttributeBase = primAttrBase;
        this.PrimaryAttributeAddition = primAttrAdd;
        this.SecondaryAttributeBase = secAttrBase;
        this.SecondaryAttributeAddition = secAttrAdd;
    }

    /// <summary>
    /// Copies all fourteen properties. Any property added to the class must be added here too, or
    /// copies will lose it.
    /// </summary>
    public CardDefinition(CardDefinition other) {
        this.ID = other.ID;
        this.PrefabID = other.PrefabID;
        this.Name = other.Name;
        this.DescriptionID = other.DescriptionID;
        this.UsageDescriptionID = other.UsageDescriptionID;
        this.AttributeDescriptionID = other.AttributeDescriptionID;
        this.Type = other.Type;
        this.Index = other.Index;
        this.MaterialName = other.MaterialName;
        this.Slot = other.Slot;
        this.PrimaryAttributeBase = other.PrimaryAttributeBase;
        this.PrimaryAttributeAddition = other.PrimaryAttributeAddition;
        this.SecondaryAttributeBase = other.SecondaryAttributeBase;
        this.SecondaryAttributeAddition = other.SecondaryAttributeAddition;
    }

    /// <summary>
    /// Id used in game communication
    /// </summary>
    public string ID { get; private set; }

    /// <summary>
    /// ID of the Prefab for the card whenever used
    /// </summary>
    public string PrefabID { get; private set; }

    /// <summary>
    /// Name listed in the UI
    /// </summary>
    public string Name { get; private set; }

    /// <summary>
    /// Description listed in the UI
    /// </summary>
    public LocalizedString DescriptionID { get; private set; }
    
    /// <summary>
    /// Stored as given. This class never reads these texts itself.
    /// </summary>
    public LocalizedString UsageDescriptionID { get; private set; }

    public LocalizedString AttributeDescriptionID { get; private set; }

    /// <summary>
    /// Reflects the rarity of the card in a tangible way
    /// </summary>
    public CardType Type { get; set; }

    public int Index { get; private set; }

    public string MaterialName { get; private set; }

    public CardSlot Slot { get; private set; }

    /// <summary>
    /// Base and addition values are kept separately. No combined attribute value is computed in
    /// this class.
    /// </summary>
    public float PrimaryAttributeBase { get; private set; }

    public float PrimaryAttributeAddition { get; private set; }

    public float SecondaryAttributeBase { get; private set; }

    public float SecondaryAttributeAddition { get; private set; }


}
