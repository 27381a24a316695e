/*
 * Keeps the mission difficulty tables as a list in the order of the json array and serializes each
 * one back in that same order.
 */
using System.Collections.Generic;
using Boomlagoon.JSON;

#region MissionDifficultyTables.cs
public class DorreRioConfigMissionDifficultyTables
{
    public List<DorreRioConfigMissionDifficultyTable> missionDifficultyTablesList;

    public DorreRioConfigMissionDifficultyTables(JSONArray jSONArray)
    {
        missionDifficultyTablesList = new List<DorreRioConfigMissionDifficultyTable>();
        for (int i = 0; i < jSONArray.Length; i++)
        {
            missionDifficultyTablesList.Add(new DorreRioConfigMissionDifficultyTable(jSONArray[i].Obj));
        }
    }

    public JSONArray GenerateJsonArray()
    {
        JSONArray tablesArray = new JSONArray();
        // List order is kept, so a table's position in the output matches its position in the
        // input.
        foreach (DorreRioConfigMissionDifficultyTable table in missionDifficultyTablesList)
        {
            tablesArray.Add(table.GenerateJson());
        }
        return tablesArray;
    }
}
#endregion
