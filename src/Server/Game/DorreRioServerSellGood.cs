/*
 * Represents one market listing, with an id, a bought flag and linked market data.
 */
using Boomlagoon.JSON;
using UnityEngine;

//物品交易市场

public class DorreRioServerSellGood : IDorreRioBasse
{
    public string id="0";
    // 是否被购买
    public bool isBought;
    // 与数据表的联系
    public DorreRioSellMarketData context;

    public DorreRioServerSellGood()
    {
    }

    /// <summary>
    /// The context record must be set first, since its own JSON is nested under "context".
    /// </summary>
    public override JSONObject GenerateJson()
    {
        JSONObject json = new JSONObject
        {
            { "id", id },
            { "isBought", isBought },
            { "context" , context.GenerateJson()}
        };
        return json;
    }
}
