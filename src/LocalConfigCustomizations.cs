/*
 * Parses customization data from JSON into two lookups. One holds sets, each an id with a list of
 * part strings. The other holds individual customizations keyed by name, each with a category,
 * user, currency and price. Each container builds its dictionary from a JSON array in its
 * constructor and writes its entries back out as a JSON array through each entry's GenerateJson.
 * The set container also answers lookups by set id and returns null when the id is unknown.
 */
using System.Collections.Generic;
using UnityEngine;
using Boomlagoon.JSON;
#region CustomizationSet.cs
public class DorreRioCustomizationSet : IDorreRioBasse {
    public string id;
    public List<string> parts;
    JSONObject setJson;
    public DorreRioCustomizationSet(JSONObject tempIap)
    {
        this.id = tempIap.GetString("id");
        this.parts = new List<string>();
        // Each element of parts is read as a string, and an empty array gives an empty list.
        JSONArray tempArray =  tempIap.GetArray("parts");
        for(int i = 0; i < tempArray.Length; i++)
        {
            string item = tempArray[i].Str;
            parts.Add(item);
        }
    }
    public override JSONObject GenerateJson()
    {
        // A new object replaces setJson on every call. Parts are copied element by element into a
        // fresh array, in list order.
        setJson = new JSONObject();
        setJson.Add("id",new JSONValue(this.id));
        JSONArray itemArray = new JSONArray();
        foreach (string item in parts)
        {
            itemArray.Add(new JSONValue(item));
        }
        setJson.Add("parts",itemArray);
        return setJson;
    }
}
#endregion
#region CustomizationSets.cs
public class DorreRioConfigCustomizationSets
{
    public Dictionary<string,DorreRioCustomizationSet> customizationSetsDict;
    JSONArray customizationSetsArray;
    public DorreRioConfigCustomizationSets(JSONArray jSONArray)
    {
        customizationSetsDict = new Dictionary<string, DorreRioCustomizationSet>();
        for( int i = 0; i < jSONArray.Length; i++)
        {
            JSONObject tempSet = jSONArray[i].Obj;
            DorreRioCustomizationSet tempCategory = new DorreRioCustomizationSet(tempSet);
            // A repeated set id makes Dictionary.Add throw ArgumentException.
            customizationSetsDict.Add(tempCategory.id,tempCategory);
        }
    }

    public JSONArray GenerateJsonArray()
    {
        customizationSetsArray = new JSONArray();
        foreach (KeyValuePair<string,DorreRioCustomizationSet> pair in customizationSetsDict )
        {
            DorreRioCustomizationSet item = pair.Value;
            JSONObject json = item.GenerateJson();
            customizationSetsArray.Add(json);
        }
        return customizationSetsArray;
    }

    /// <summary>
    /// The argument is matched against set ids, which are the dictionary keys. It returns null when
    /// the id is absent, and a null argument makes ContainsKey throw ArgumentNullException.
    /// </summary>
    public DorreRioCustomizationSet GetSetsByCustomizationId(string setName)
    {
        if (customizationSetsDict.ContainsKey(setName))
        {
            return customizationSetsDict[setName];
        }
        return null;
    }

    /// <summary>
    /// Returns the set's own parts list, not a copy, so a caller's changes to it alter the set and
    /// what GenerateJson later writes. Returns null when the set id is unknown.
    /// </summary>
    public List<string> GetCustomizationsBySetName(string setname)
    {
        if (customizationSetsDict.ContainsKey(setname))
        {
            DorreRioCustomizationSet set = customizationSetsDict[setname];
            return set.parts;
        }
        return null;
    }
}
#endregion
#region Customization
public class DorreRioConfigCustomization : IDorreRioBasse{
    public string name;
    public string category;
    public string user;
    public string currency;
    public double price;
    JSONObject customizationJson;
    public DorreRioConfigCustomization(JSONObject tempCustomization)
    {
        this.name = tempCustomization.GetString("name");
        this.category = tempCustomization.GetString("category");
        this.user = tempCustomization.GetString("user");
        this.currency = tempCustomization.GetString("currency");
        this.price = tempCustomization.GetNumber("price");
    }
    public override JSONObject GenerateJson()
    {
        // Builds a new object on each call instead of storing it, so a caller can change the
        // returned object without affecting later calls.
        JSONObject json = new JSONObject{
            {"name", new JSONValue(this.name)},
            {"category", new JSONValue(this.category)},
            {"user", new JSONValue(this.user)},
            {"currency", new JSONValue(this.currency)},
            {"price", new JSONValue(this.price)}
        };
        return json;
    }
}
#endregion

#region Customizations.cs
public class DorreRioConfigCustomizations
{
    public Dictionary<string, DorreRioConfigCustomization> customizationsDict;
    JSONArray customizationsJson;
    public DorreRioConfigCustomizations(JSONArray jSONArray)
    {
        customizationsDict = new Dictionary<string, DorreRioConfigCustomization>();
        for( int i = 0; i < jSONArray.Length; i++)
        {
            JSONObject tempCustomization = jSONArray[i].Obj;
            DorreRioConfigCustomization customization = new DorreRioConfigCustomization(tempCustomization);
            // Keyed by name, so each customization name must be unique or Dictionary.Add throws
            // ArgumentException.
            customizationsDict.Add(customization.name,customization);
        }
    }
    public JSONArray GenerateJsonArray()
    {
        JSONArray customizationsArray = new JSONArray();
        foreach (KeyValuePair<string,DorreRioConfigCustomization> pair in customizationsDict )
        {
            DorreRioConfigCustomization item = pair.Value;
            customizationsArray.Add(item.GenerateJson());
        }
        return customizationsArray;
    }
}
#endregion
