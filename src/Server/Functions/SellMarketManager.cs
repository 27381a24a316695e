/*
 * Loads sell market entries from the "sellMarketItems" array into a dictionary keyed by id. Each
 * entry carries its bundled items, currency, price and time, and is written back under the same
 * key through its own GenerateJson. Callers look entries up by id, getting null for an unknown id,
 * or by time.
 */
using UnityEngine;
using System.Collections.Generic;
using Boomlagoon.JSON;

public class DorreRioConfigSellMarket
{
    public Dictionary<string, DorreRioSellMarketData> SellMarketDatas;

    public DorreRioConfigSellMarket(JSONObject json)
    {
        SellMarketDatas = new Dictionary<string, DorreRioSellMarketData>();
        var marketItems = json.GetArray("sellMarketItems");
        foreach (JSONValue marktItem in marketItems)
        {
            var data = new DorreRioSellMarketData();
            var marketItemData = marktItem.Obj;
            data.id = marketItemData.GetString("id");
            data.items = GenerateItems(marketItemData.GetArray("items"));
            data.currency = marketItemData.GetString("currency");
            data.price = marketItemData.GetNumber("price");
            data.time = marketItemData.GetNumber("time");
            // Dictionary.Add throws on a repeated id, so every id in the array must be unique.
            SellMarketDatas.Add(data.id, data);
        }
    }

    private List<QQSellMarketItem> GenerateItems(JSONArray items)
    {
        var result = new List<QQSellMarketItem>();
        foreach (JSONValue item in items)
        {
            JSONObject temp = item.Obj;
            var tempItem = new QQSellMarketItem();
            tempItem.Id = temp.GetString("id");
            tempItem.Type = temp.GetString("type");
            // The amount is kept as the string that was read.
            tempItem.Amount = temp.GetString("amount");
            result.Add(tempItem);
        }

        return result;
    }

    public JSONObject GenerateJsonArray()
    {
        var json = new JSONObject();
        var sellMarkets = new JSONArray();
        foreach (var item in SellMarketDatas)
            sellMarkets.Add(item.Value.GenerateJson());
        json.Add("sellMarketItems", sellMarkets);
        return json;
    }

    /// <summary>
    /// 通过时间控制，获得可以出售的物品数据
    /// </summary>
    public List<DorreRioSellMarketData> GetDatasByTimes(double time)
    {
        var datas = new List<DorreRioSellMarketData>();
        foreach (var pair in SellMarketDatas)
        {
            var data = pair.Value;
            // Both sides are truncated to int, so a time of 3.2 and a time of 3.9 match the same
            // entries.
            if ((int) data.time == (int) time)
            {
                datas.Add(data);
            }
        }

        return datas;
    }

    public DorreRioSellMarketData GetDataById(string dataId)
    {
        if (SellMarketDatas.ContainsKey(dataId))
            return SellMarketDatas[dataId];
        else
            return null;
    }
}
