/*
 * Reads the black market settings from one json object: the daily refresh value, the lists of
 * refresh costs and refresh hours, and the goods keyed by their type. TotalWeight sums the weights
 * of the goods left in BlackMarketItems, and DeleteItem takes one out, so a weighted draw can
 * shrink the pool. GenerateJson writes the settings back under the keys they were read from.
 */
using System.Collections.Generic;
using Boomlagoon.JSON;

/// <summary>
/// The black market's goods (by type, with their weight in the draw), its daily refreshes,
/// what the paid refreshes cost and the hours (UTC) it refreshes by itself.
/// </summary>
public class DDLocalConfigBlackMarket
{
    public Dictionary<string, DDLocalServerBlackMarketData> BlackMarketItems;
    public int OneDayRefreshTime;
    public List<int> RefreshCost;
    public List<int> RefreshTime;
    /// <summary>
    /// The raw items array kept from loading; GenerateJson writes it back unchanged, so DeleteItem
    /// does not change the written goods.
    /// </summary>
    JSONArray itemsJson;

    public DDLocalConfigBlackMarket(JSONObject jSONObject)
    {
        OneDayRefreshTime = (int)jSONObject.GetNumber("oneDayRefreshTime");
        RefreshCost = new List<int>();
        JSONArray costArray = jSONObject.GetArray("refreshCost");
        for (int i = 0; i < costArray.Length; i++)
        {
            // The cast truncates numbers to int, e.g. 2.9 becomes 2.
            RefreshCost.Add((int)costArray[i].Number);
        }
        RefreshTime = new List<int>();
        JSONArray timeArray = jSONObject.GetArray("refreshTime");
        for (int i = 0; i < timeArray.Length; i++)
        {
            RefreshTime.Add((int)timeArray[i].Number);
        }
        itemsJson = jSONObject.GetArray("items");
        BlackMarketItems = new Dictionary<string, DDLocalServerBlackMarketData>();
        for (int i = 0; i < itemsJson.Length; i++)
        {
            JSONObject tempItem = itemsJson[i].Obj;
            DDLocalServerBlackMarketData item = new DDLocalServerBlackMarketData(
                tempItem.GetString("type"),
                (int)tempItem.GetNumber("amount"),
                tempItem.GetString("currency"),
                tempItem.GetNumber("price"),
                (int)tempItem.GetNumber("weight"));
            // Goods are keyed by type; two items with the same type make Add throw.
            BlackMarketItems.Add(item.type, item);
        }
    }

    /// <summary>
    /// Sum of the weights of the goods still on offer.
    /// </summary>
    public int TotalWeight
    {
        get
        {
            // Example: weights 5, 3 and 2 give 10; after DeleteItem removes the weight-3 good, the
            // total is 7. An empty pool gives 0.
            int total = 0;
            foreach (DDLocalServerBlackMarketData item in BlackMarketItems.Values)
            {
                total += item.weight;
            }
            return total;
        }
    }

    public void DeleteItem(string type)
    {
        // An unknown type is ignored rather than throwing.
        if (BlackMarketItems.ContainsKey(type))
        {
            BlackMarketItems.Remove(type);
        }
    }

    public JSONObject GenerateJson()
    {
        JSONArray costArray = new JSONArray();
        foreach (int cost in RefreshCost)
        {
            costArray.Add(new JSONValue(cost));
        }
        JSONArray timeArray = new JSONArray();
        foreach (int hour in RefreshTime)
        {
            timeArray.Add(new JSONValue(hour));
        }
        return new JSONObject
        {
            {"oneDayRefreshTime", new JSONValue(OneDayRefreshTime)},
            {"refreshCost", costArray},
            {"refreshTime", timeArray},
            {"items", itemsJson}
        };
    }
}
