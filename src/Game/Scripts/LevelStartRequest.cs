/*
 * Builds the POST body announcing a level start: the chosen card IDs, any consumables spent, and
 * the current game mode.
 */
using UnityEngine;

using System.Collections.Generic;
using Boomlagoon.JSON;

public class LevelStartRequest : AbstractServiceRequest
{
    public LevelStartRequest(IEnumerable<string> cardsUsed, Dictionary<ConsumablesStorage.ConsumableType, int> usedConsumables)
    {
        // The body is built here, so every value must be ready before construction; a null
        // cardsUsed throws in the loop below.
        CreateRequest(cardsUsed, usedConsumables);
    }

    public override string Url
    {
        get { return NetworkingProperties.SERVER_URL + "level/start"; }
    }

    private void CreateRequest(IEnumerable<string> cardsUsed, Dictionary<ConsumablesStorage.ConsumableType, int> usedConsumables)
    {
        var json = CreateRequestBase();
        var array = new JSONArray();

        foreach (var item in cardsUsed)
        {
            array.Add(item);
        }

        JSONArray usedConsumablesArray = null;

        // The consumables array is only created for a non-empty dictionary, so a null or empty one
        // leaves "usedConsumables" out of the request rather than sending an empty array.
        if (usedConsumables != null && usedConsumables.Count > 0)
        {
            usedConsumablesArray = new JSONArray();
            foreach (var pair in usedConsumables)
            {
                // The consumable key is cast to ResourceType by its underlying value, so
                // "consumableId" holds the ResourceType member name with that value.
                var res = (ResourceType)pair.Key;
                usedConsumablesArray.Add(new JSONObject()
                {
                    { "consumableId", res.ToString() },
                    { "amount", pair.Value }
                });
            }

        }

        json.Add("chosenCards", array);

        if (usedConsumablesArray != null)
        {
            json.Add("usedConsumables", usedConsumablesArray);
        }

        // The game mode is sent as its numeric value cast to a byte, not as its name.
        json.Add("gameMode", new JSONValue((byte)GameController.CurrentGameMode));

        SetPostDataFromJson(json);
    }
}
