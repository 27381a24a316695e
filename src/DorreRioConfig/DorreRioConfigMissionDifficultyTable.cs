/*
 * Reads one mission difficulty table from a json object, copies its values array into a list of
 * doubles, and writes the table back under the same keys.
 */
using System.Collections.Generic;
using Boomlagoon.JSON;

#region MissionDifficultyTable.cs
/// <summary>
/// A kind of mission (its event, logic and text) with the amount to reach at each difficulty.
/// </summary>
public class DorreRioConfigMissionDifficultyTable : IDorreRioBasse
{
    public string localizationId;
    public string tableEvent;
    public string logic;
    public List<double> values;

    public DorreRioConfigMissionDifficultyTable(JSONObject tempJson)
    {
        this.localizationId = tempJson.GetString("localizationId");
        // The json key is event, stored as tableEvent because event is a C# keyword.
        this.tableEvent = tempJson.GetString("event");
        this.logic = tempJson.GetString("logic");
        // A fresh list is filled on each construction, so values keeps the array's order and
        // length; for example, [10, 20, 40] gives three entries.
        this.values = new List<double>();
        JSONArray valuesArray = tempJson.GetArray("values");
        for (int i = 0; i < valuesArray.Length; i++)
        {
            this.values.Add(valuesArray[i].Number);
        }
    }

    public override JSONObject GenerateJson()
    {
        JSONArray valuesArray = new JSONArray();
        foreach (double value in values)
        {
            valuesArray.Add(new JSONValue(value));
        }
        return new JSONObject
        {
            {"localizationId", new JSONValue(this.localizationId)},
            {"event", new JSONValue(this.tableEvent)},
            {"logic", new JSONValue(this.logic)},
            {"values", valuesArray}
        };
    }
}
#endregion
