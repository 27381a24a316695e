using System.Collections.Generic;
using Boomlagoon.JSON;

#region MissionLocks.cs
/// <summary>
/// The mission map is locked every few missions: the score to reach to go past each lock.
/// </summary>
public class DorreRioConfigMissionLocks
{
    public SortedDictionary<double, double> missionLocksDict;

    public DorreRioConfigMissionLocks(JSONArray jSONArray)
    {
        missionLocksDict = new SortedDictionary<double, double>();
        for (int i = 0; i < jSONArray.Length; i++)
        {
            JSONObject tempLock = jSONArray[i].Obj;
            missionLocksDict.Add(tempLock.GetNumber("mission"), tempLock.GetNumber("score"));
        }
    }

    /// <summary>
    /// Score needed to unlock the missions after the lock at or after the given mission.
    /// </summary>
    public double GetUnlockValue(double missionProgress)
    {
        double value = 0;
        foreach (KeyValuePair<double, double> pair in missionLocksDict)
        {
            value = pair.Value;
            if (pair.Key >= missionProgress)
            {
                break;
            }
        }
        return value;
    }

    public JSONArray GenerateJsonArray()
    {
        JSONArray locksArray = new JSONArray();
        foreach (KeyValuePair<double, double> pair in missionLocksDict)
        {
            locksArray.Add(new JSONObject
            {
                {"mission", new JSONValue(pair.Key)},
                {"score", new JSONValue(pair.Value)}
            });
        }
        return locksArray;
    }
}
#endregion
