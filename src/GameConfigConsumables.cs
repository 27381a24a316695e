/*
 * Turns a JSON array of consumable entries into DorreRioConfigConsumable objects keyed by purchase
 * id. Each entry reads its two strings from JSON and can write them back out as a JSON object.
 */
using System.Collections.Generic;
using UnityEngine;
using Boomlagoon.JSON;

#region Consumables.cs
public class DorreRioConfigConsumable : IDorreRioBasse
{
    public string purchaseId;
    public string consumableId;

    JSONObject consumableJson;

    public DorreRioConfigConsumable(JSONObject tempJson)
    {
        this.purchaseId = tempJson.GetString("purchaseId");
        this.consumableId = tempJson.GetString("consumableId");
    }

    public override JSONObject GenerateJson()
    {
        // Builds a new object on every call and caches it in consumableJson, so the returned
        // object reflects the current field values.
        consumableJson = new JSONObject{
            {"purchaseId",new JSONValue(this.purchaseId)},
            {"consumableId",new JSONValue(this.consumableId)},
        };
        return consumableJson;
    }
}
#endregion
#region Consumables.cs
public class DorreRioConfigConsumables
{
    public Dictionary<string,DorreRioConfigConsumable> consumablesDict;
    JSONArray consumablesJson;
    public DorreRioConfigConsumables(JSONArray jSONArray)
    {
        consumablesDict = new Dictionary<string, DorreRioConfigConsumable>();
        for( int i = 0; i < jSONArray.Length; i++)
        {
            JSONObject tempMission = jSONArray[i].Obj;
            DorreRioConfigConsumable card = new DorreRioConfigConsumable(tempMission);
            // Keyed by purchaseId; a second entry with the same purchaseId makes Dictionary.Add
            // throw ArgumentException and stops construction.
            consumablesDict.Add(card.purchaseId,card);
        }
    }

}
#endregion
