/*
 * Reads a JSON array of rows into a dictionary keyed by each row's 1-based position, and can write
 * the rows back as a JSON array. Each row holds one number per rarity. DorreRioConfigCardUpgrade
 * parses and serializes one row, and GetLimitExpByType picks one of its values from a one-letter
 * type code.
 */
using System.Collections.Generic;
using UnityEngine;
using Boomlagoon.JSON;


#region CardsUpgrades.cs
public class DorreRioConfigCardUpgrade : IDorreRioBasse
{
    public double common;
    public double rare;
    public double epic;
    public double legendary;
    public double ultimate;
    public double exclusive;


    JSONObject cardUpgradeJson;
 
    public DorreRioConfigCardUpgrade(JSONObject tempJson)
    {
        this.common = tempJson.GetNumber("common");
        this.rare = tempJson.GetNumber("rare");
        this.epic = tempJson.GetNumber("epic");
        this.legendary = tempJson.GetNumber("legendary");
        this.ultimate = tempJson.GetNumber("ultimate");
        this.exclusive = tempJson.GetNumber("exclusive");

    }
    public override JSONObject GenerateJson()
    {
        cardUpgradeJson = new JSONObject
        {
            {"common",new JSONValue(this.common)},
            {"rare",new JSONValue(this.rare)},
            {"epic",new JSONValue(this.epic)},
            {"legendary",new JSONValue(this.legendary)},
            {"ultimate",new JSONValue(this.ultimate)},
            {"exclusive",new JSONValue(this.exclusive)}
        };
        return cardUpgradeJson;
    }
    /// <summary>
    /// Maps "l" to legendary, "t" to ultimate and "x" to exclusive, and maps any other code to 0,
    /// including any code for the common, rare or epic values. The cast truncates toward zero, so
    /// 12.7 becomes 12. A null type throws on Equals.
    /// </summary>
    public int GetLimitExpByType(string type)
    {
        if (type.Equals("l"))
        {
            return (int)legendary;
        }else if (type.Equals("t"))
        {
            return (int)ultimate;
        }else if (type.Equals("x"))
        {
            return (int)exclusive;
        }else{
            return 0;
        }
    }
}

public class DorreRioConfigCardUpgrades
{
    public Dictionary<int,DorreRioConfigCardUpgrade> cardUpgradesDict;
    JSONArray cardUpgradesJson;

    public DorreRioConfigCardUpgrades(JSONArray jSONArray)
    {
        cardUpgradesDict = new Dictionary<int, DorreRioConfigCardUpgrade>();
        for( int i = 0; i < jSONArray.Length; i++)
        {
            JSONObject tempCardUpgrade = jSONArray[i].Obj;
            DorreRioConfigCardUpgrade cardUpgrade = new DorreRioConfigCardUpgrade(tempCardUpgrade);
            // Keys start at 1: the first array element is stored under 1 and the third under 3.
            cardUpgradesDict.Add(i+1, cardUpgrade);
        }
    }

    public JSONArray GenerateJsonArray()
    {
        JSONArray cardUpgradesArray = new JSONArray();
        // Each row is re-serialized in dictionary enumeration order, and the integer keys are not
        // written.
        foreach (KeyValuePair<int,DorreRioConfigCardUpgrade> pair in cardUpgradesDict )
        {
            DorreRioConfigCardUpgrade item = pair.Value;
            cardUpgradesArray.Add(item.GenerateJson());
        }
        return cardUpgradesArray;
    }
}
#endregion
