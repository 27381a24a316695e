/*
 * Holds card definitions loaded from a JSON array and keyed by card id. It offers lookups by id
 * and by type, and writes the set back out as a JSON array.
 */
using System.Collections.Generic;
using UnityEngine;
using Boomlagoon.JSON;


#region Cards.cs
public class DorreRioConfigCards
{
    public Dictionary<string,DorreRioConfigCard> configCardsDict;
    JSONArray cardsJson;
    public DorreRioConfigCards(JSONArray jSONArray)
    {
        configCardsDict = new Dictionary<string, DorreRioConfigCard>();
        for( int i = 0; i < jSONArray.Length; i++)
        {
            JSONObject tempCard = jSONArray[i].Obj;
            DorreRioConfigCard card = new DorreRioConfigCard(tempCard);
            // A duplicate id makes Dictionary.Add throw ArgumentException.
            configCardsDict.Add(card.id,card);
        }
    }
    public JSONArray GenerateJsonArray()
    {
        JSONArray cardsArray = new JSONArray();
        foreach (KeyValuePair<string,DorreRioConfigCard> pair in configCardsDict )
        {
            DorreRioConfigCard item = pair.Value;
            cardsArray.Add(item.GenerateJson());
        }
        return cardsArray;
    }
    /// <summary>
    /// Scans every card and compares its id field. It returns string.Empty when no card matches, so
    /// callers must test for empty rather than null.
    /// </summary>
    public string GetCardTypeById(string id)
    {
        foreach (KeyValuePair<string,DorreRioConfigCard> pair in configCardsDict )
        {
            DorreRioConfigCard item = pair.Value;
            if (item.id.Equals(id))
            {
                return item.type;               
            }
        }
        return string.Empty;
    }
    /// <summary>
    /// Returns a new list on each call, empty when no card has that type. The cards in it are the
    /// same objects held by the dictionary.
    /// </summary>
    public List<DorreRioConfigCard> GetCardsByType(string type)
    {
        List<DorreRioConfigCard> cardsList = new List<DorreRioConfigCard>();
        foreach (KeyValuePair<string,DorreRioConfigCard> pair in configCardsDict )
        {
            DorreRioConfigCard item = pair.Value;
            if (item.type.Equals(type))
            {
                cardsList.Add(item);
            }
        }
        return cardsList;
    }
}
#endregion
