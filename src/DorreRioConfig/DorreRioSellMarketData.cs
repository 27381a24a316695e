using System.Collections.Generic;
using Boomlagoon.JSON;

/// <summary>
/// A good of the sell market: what it gives, its price and currency (GEMS, or RMBS for the paid goods),
/// and the week (time) it is on sale.
/// </summary>
public class DorreRioSellMarketData : IDorreRioBasse
{
    public string id;
    public List<QQSellMarketItem> items;
    public string currency;
    public double price;
    public double time;

    public DorreRioSellMarketData()
    {
    }

    public override JSONObject GenerateJson()
    {
        JSONArray itemsArray = new JSONArray();
        if (items != null)
        {
            foreach (QQSellMarketItem item in items)
            {
                itemsArray.Add(item.GenerateJson());
            }
        }
        return new JSONObject
        {
            {"id", new JSONValue(this.id)},
            {"items", itemsArray},
            {"currency", new JSONValue(this.currency)},
            {"price", new JSONValue(this.price)},
            {"time", new JSONValue(this.time)}
        };
    }
}
