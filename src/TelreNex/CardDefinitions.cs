/*
 * Builds every card definition once, on the first read of either public collection, by taking the
 * card array from the configuration manager and turning each JSON object into a definition. Fire
 * hero cards get their own definition type, legendary and ultimate cards become evolvable
 * definitions, and every other card becomes a plain definition. The list keeps the table's order,
 * and the dictionary maps each id to its definition. Look-ups by id and the evolvable filter go
 * through the properties, so they trigger the load too. The two letter conversions translate
 * between the table's type letters and card types.
 */
using System;
using System.Collections.Generic;
using Boomlagoon.JSON;
using Boomlagoon.Localization;

//! All cards of the game, built once from the card table of the game's configuration.
public static class CardDefinitions
{
    /// <summary>
    /// Null until Load runs; Load checks only this field to decide whether the cards are already
    /// built.
    /// </summary>
    private static List<CardDefinition> cardDefinitionsList;
    private static Dictionary<string, CardDefinition> cardDefinitionsDict;

    /// <summary>
    /// Both properties call Load on every read, which returns at once after the first build.
    /// </summary>
    public static List<CardDefinition> CardDefinitionsList
    {
        get
        {
            Load();
            return cardDefinitionsList;
        }
    }

    public static Dictionary<string, CardDefinition> CardDefinitionsDict
    {
        get
        {
            Load();
            return cardDefinitionsDict;
        }
    }

    public static CardDefinition GetDefinitionForCardId(string id)
    {
        // A null id or one missing from the table gives null rather than throwing.
        if (id == null || !CardDefinitionsDict.ContainsKey(id))
        {
            return null;
        }
        return CardDefinitionsDict[id];
    }

    //! Cards that are made by evolving (merging) other cards.
    public static List<EvolvableCardDefinition> GetEvolvableDefinitions()
    {
        // Filled by a type test, so it holds each definition created as EvolvableCardDefinition or
        // a type derived from it, in table order; a new list is built on each call.
        List<EvolvableCardDefinition> evolvables = new List<EvolvableCardDefinition>();
        foreach (CardDefinition definition in CardDefinitionsList)
        {
            EvolvableCardDefinition evolvable = definition as EvolvableCardDefinition;
            if (evolvable != null)
            {
                evolvables.Add(evolvable);
            }
        }
        return evolvables;
    }

    //! Card type for the type letter of the card table.
    public static CardDefinition.CardType GetCardTypeForLetter(string letter)
    {
        // Unknown, empty or null letters all give Useless, and the match is case-sensitive, so "C"
        // is Useless too.
        switch (letter)
        {
            case "c": return CardDefinition.CardType.Common;
            case "r": return CardDefinition.CardType.Rare;
            case "e": return CardDefinition.CardType.Epic;
            case "l": return CardDefinition.CardType.Legendary;
            case "t": return CardDefinition.CardType.Ultimate;
            case "x": return CardDefinition.CardType.FireHero;
            case "j": return CardDefinition.CardType.Jugg;
            case "h": return CardDefinition.CardType.Hero;
            case "p": return CardDefinition.CardType.Puzzle;
            default: return CardDefinition.CardType.Useless;
        }
    }

    //! Type letter of the card table for a card type.
    public static string GetLetterForCardType(CardDefinition.CardType type)
    {
        // Reverses GetCardTypeForLetter for the nine mapped types; any other type, Useless
        // included, gives "u", which maps back to Useless.
        switch (type)
        {
            case CardDefinition.CardType.Common: return "c";
            case CardDefinition.CardType.Rare: return "r";
            case CardDefinition.CardType.Epic: return "e";
            case CardDefinition.CardType.Legendary: return "l";
            case CardDefinition.CardType.Ultimate: return "t";
            case CardDefinition.CardType.FireHero: return "x";
            case CardDefinition.CardType.Jugg: return "j";
            case CardDefinition.CardType.Hero: return "h";
            case CardDefinition.CardType.Puzzle: return "p";
            default: return "u";
        }
    }

    private static void Load()
    {
        if (cardDefinitionsList != null)
        {
            return;
        }
        cardDefinitionsList = new List<CardDefinition>();
        cardDefinitionsDict = new Dictionary<string, CardDefinition>();

        // Each element's position becomes the definition's index, so the first card in the table
        // gets 0.
        JSONArray cards = DorreRioConfigManager.Instance.qqConfigCards.GenerateJsonArray();
        for (int i = 0; i < cards.Length; i++)
        {
            CardDefinition definition = CreateDefinition(cards[i].Obj, i);
            cardDefinitionsList.Add(definition);
            // A later card whose ID repeats an earlier one replaces it in the dictionary, while
            // both stay in the list.
            cardDefinitionsDict[definition.ID] = definition;
        }
    }

    private static CardDefinition CreateDefinition(JSONObject card, int index)
    {
        string id = card.GetString("id");
        string prefabId = card.GetString("prefab");
        string name = card.GetString("name");
        LocalizedString descId = ParseLocalizedString(card.GetString("desc"));
        LocalizedString usageDescId = ParseLocalizedString(card.GetString("usage"));
        LocalizedString attributeDescId = ParseLocalizedString(card.GetString("attribute"));
        CardDefinition.CardType type = GetCardTypeForLetter(card.GetString("type"));
        string material = card.GetString("material");
        CardDefinition.CardSlot slot;
        // Enum.TryParse also accepts a number such as "2"; on a missing or unmatched name it
        // leaves slot at the enum's default value, and the result is ignored.
        Enum.TryParse(card.GetString("slot"), out slot);
        // The array is read as four numbers in order, primary base, primary addition, secondary
        // base and secondary addition, so [10, 2, 5, 1] gives a primary of 10 plus 2.
        JSONArray attributes = card.GetArray("attributes");
        float primaryBase = (float)attributes[0].Number;
        float primaryAddition = (float)attributes[1].Number;
        float secondaryBase = (float)attributes[2].Number;
        float secondaryAddition = (float)attributes[3].Number;

        // Stays null when the card has no merge array; only fire hero and evolvable definitions
        // receive it, and plain definitions drop it.
        string[] cardsForMerge = null;
        JSONArray merge = card.GetArray("merge");
        if (merge != null)
        {
            cardsForMerge = new string[merge.Length];
            for (int i = 0; i < merge.Length; i++)
            {
                cardsForMerge[i] = merge[i].Str;
            }
        }

        // Legendary and Ultimate share the evolvable branch, and fire heroes also take the extra
        // hero and lockDesc strings.
        switch (type)
        {
            case CardDefinition.CardType.FireHero:
                return new FireHeroCardDefinition(id, prefabId, name, descId, usageDescId, attributeDescId, type, index, material, slot,
                    card.GetString("hero"), card.GetString("lockDesc"), primaryBase, primaryAddition, secondaryBase, secondaryAddition, cardsForMerge);
            case CardDefinition.CardType.Legendary:
            case CardDefinition.CardType.Ultimate:
                return new EvolvableCardDefinition(id, prefabId, name, descId, usageDescId, attributeDescId, type, index, material, slot,
                    primaryBase, primaryAddition, secondaryBase, secondaryAddition, cardsForMerge);
            default:
                return new CardDefinition(id, prefabId, name, descId, usageDescId, attributeDescId, type, index, material, slot,
                    primaryBase, primaryAddition, secondaryBase, secondaryAddition);
        }
    }

    /// <summary>
    /// A missing or unknown identifier leaves the enum's default value, so every such card gets
    /// that same default member.
    /// </summary>
    private static LocalizedString ParseLocalizedString(string identifier)
    {
        LocalizedString value;
        Enum.TryParse(identifier, out value);
        return value;
    }
}
