/*
 * Holds one array of mission rewards keyed by position, so mission number i maps to the i-th row.
 */
using System.Collections.Generic;
using Boomlagoon.JSON;

#region MissionReward.cs
/// <summary>
/// The rewards of one kind of mission (tutorial, normal or bonus), by mission number.
/// </summary>
public class DorreRioConfigMissionReward
{
    public Dictionary<int, QQMissionReward> missionRewardsDict;

    public DorreRioConfigMissionReward(JSONArray jSONArray)
    {
        missionRewardsDict = new Dictionary<int, QQMissionReward>();
        for (int i = 0; i < jSONArray.Length; i++)
        {
            missionRewardsDict.Add(i, new QQMissionReward(jSONArray[i].Obj));
        }
    }

    public JSONArray GenerateJsonArray()
    {
        JSONArray rewardsArray = new JSONArray();
        // Walking the keys 0 to Count-1, which the constructor sets, keeps the output in the
        // input's order.
        for (int i = 0; i < missionRewardsDict.Count; i++)
        {
            rewardsArray.Add(missionRewardsDict[i].GenerateJson());
        }
        return rewardsArray;
    }
}
#endregion
