/*
 * Wraps the mission difficulty rows in a dictionary keyed by their array index, stored as a
 * double.
 */
using System.Collections.Generic;
using Boomlagoon.JSON;

#region MissionLevelDifficulties.cs
public class DorreRioConfigMissionLevelDifficulties
{
    /// <summary>
    /// Difficulty of each mission of the map, by mission index.
    /// </summary>
    public Dictionary<double, DorreRioConfigMissionLevelDifficulty> missionLevelDifficultiesDict;

    public DorreRioConfigMissionLevelDifficulties(JSONArray jSONArray)
    {
        missionLevelDifficultiesDict = new Dictionary<double, DorreRioConfigMissionLevelDifficulty>();
        for (int i = 0; i < jSONArray.Length; i++)
        {
            // Keys run from 0 to n-1 in array order; three rows give keys 0, 1 and 2.
            missionLevelDifficultiesDict.Add(i, new DorreRioConfigMissionLevelDifficulty(jSONArray[i].Obj));
        }
    }

    public JSONArray GenerateJsonArray()
    {
        JSONArray levelsArray = new JSONArray();
        // Looking up 0 to Count-1 writes the rows back in their loaded order, whatever the
        // dictionary's enumeration order.
        for (int i = 0; i < missionLevelDifficultiesDict.Count; i++)
        {
            levelsArray.Add(missionLevelDifficultiesDict[i].GenerateJson());
        }
        return levelsArray;
    }
}
#endregion
