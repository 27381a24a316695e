/*
 * Indexes the card evolve rows by card id and writes them back as one array, in dictionary
 * enumeration order.
 */
using System.Collections.Generic;
using Boomlagoon.JSON;

#region CardEvolves.cs
public class DorreRioConfigCardEvolves
{
    public Dictionary<string, DorreRioConfigCardEvolve> cardEvolvesDict;

    public DorreRioConfigCardEvolves(JSONArray jSONArray)
    {
        cardEvolvesDict = new Dictionary<string, DorreRioConfigCardEvolve>();
        for (int i = 0; i < jSONArray.Length; i++)
        {
            DorreRioConfigCardEvolve evolve = new DorreRioConfigCardEvolve(jSONArray[i].Obj);
            // Each id may appear once; a second row with the same id makes Add throw while the
            // config loads.
            cardEvolvesDict.Add(evolve.id, evolve);
        }
    }

    public JSONArray GenerateJsonArray()
    {
        JSONArray evolvesArray = new JSONArray();
        foreach (KeyValuePair<string, DorreRioConfigCardEvolve> pair in cardEvolvesDict)
        {
            evolvesArray.Add(pair.Value.GenerateJson());
        }
        return evolvesArray;
    }
}
#endregion
