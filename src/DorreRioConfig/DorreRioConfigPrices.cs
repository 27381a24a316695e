/*
 * Indexes the price rows by name for lookup and writes them back as an array, in dictionary
 * enumeration order.
 */
using System.Collections.Generic;
using Boomlagoon.JSON;

#region Prices.cs
public class DorreRioConfigPrices
{
    public Dictionary<string, DorreRioConfigPrice> pricesDict;

    public DorreRioConfigPrices(JSONArray jSONArray)
    {
        pricesDict = new Dictionary<string, DorreRioConfigPrice>();
        for (int i = 0; i < jSONArray.Length; i++)
        {
            DorreRioConfigPrice price = new DorreRioConfigPrice(jSONArray[i].Obj);
            // Names must be unique; a repeated name makes Dictionary.Add throw while the config
            // loads.
            pricesDict.Add(price.name, price);
        }
    }

    public JSONArray GenerateJsonArray()
    {
        JSONArray pricesArray = new JSONArray();
        foreach (KeyValuePair<string, DorreRioConfigPrice> pair in pricesDict)
        {
            pricesArray.Add(pair.Value.GenerateJson());
        }
        return pricesArray;
    }
}
#endregion
