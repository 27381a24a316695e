/*
 * Builds a dictionary of rewards keyed by name from a JSON array, and turns that dictionary back
 * into a JSON array of each reward's own JSON.
 */
using System.Collections.Generic;
using Boomlagoon.JSON;

#region Rewards.cs
public class DorreRioConfigRewards
{
    public Dictionary<string, DorreRioConfigReward> rewardsDict;

    public DorreRioConfigRewards(JSONArray jSONArray)
    {
        rewardsDict = new Dictionary<string, DorreRioConfigReward>();
        for (int i = 0; i < jSONArray.Length; i++)
        {
            DorreRioConfigReward reward = new DorreRioConfigReward(jSONArray[i].Obj);
            // Two rewards with the same name make Add throw, so the whole constructor fails.
            rewardsDict.Add(reward.name, reward);
        }
    }

    public JSONArray GenerateJsonArray()
    {
        JSONArray rewardsArray = new JSONArray();
        foreach (KeyValuePair<string, DorreRioConfigReward> pair in rewardsDict)
        {
            rewardsArray.Add(pair.Value.GenerateJson());
        }
        return rewardsArray;
    }
}
#endregion
