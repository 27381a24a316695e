/*
 * Loads a JSON array of card type upgrade values into a dictionary keyed by each entry's type. It
 * writes them back as a JSON array by asking each entry for its own JSON.
 */
using System.Collections.Generic;
using UnityEngine;
using Boomlagoon.JSON;

#region CardTypeUpgradeValues.cs
public class DorreRioConfigCardTypeUpgradeValues
{
    public Dictionary<string,DorreRioConfigCardTypeUpgradeValue> cardTypeUpgradeValuesDict;
    JSONArray cardTypeUpgradeValuesJson;

    public DorreRioConfigCardTypeUpgradeValues(JSONArray jSONArray)
    {
        cardTypeUpgradeValuesDict = new Dictionary<string, DorreRioConfigCardTypeUpgradeValue>();
        for( int i = 0; i < jSONArray.Length; i++)
        {
            JSONObject tempCardTypeUpgradeValue = jSONArray[i].Obj;
            DorreRioConfigCardTypeUpgradeValue CardTypeUpgradeValue = new DorreRioConfigCardTypeUpgradeValue(tempCardTypeUpgradeValue);
            // A repeated type makes Dictionary.Add throw ArgumentException, so each type must
            // appear once in the input array.
            cardTypeUpgradeValuesDict.Add(CardTypeUpgradeValue.type,CardTypeUpgradeValue);
        }
    }

    public JSONArray GenerateJsonArray()
    {
        JSONArray cardTypeUpgradeValuesArray = new JSONArray();
        // Output order is the dictionary's enumeration order, which is not guaranteed to match the
        // input array.
        foreach (KeyValuePair<string,DorreRioConfigCardTypeUpgradeValue> pair in cardTypeUpgradeValuesDict )
        {
            DorreRioConfigCardTypeUpgradeValue item = pair.Value;
            JSONObject json = item.GenerateJson();
            cardTypeUpgradeValuesArray.Add(json);
        }
        return cardTypeUpgradeValuesArray;
    }
}
#endregion
