/*
 * Groups mission reward lists by the keys of one json object. Each value is an array parsed into a
 * DorreRioConfigMissionReward, and the lists are written back under the same keys.
 */
using System.Collections.Generic;
using Boomlagoon.JSON;

#region MissionRewards.cs
public class DorreRioConfigMissionRewards
{
    public Dictionary<string, DorreRioConfigMissionReward> missionRewardsDict;

    public DorreRioConfigMissionRewards(JSONObject jSONObject)
    {
        missionRewardsDict = new Dictionary<string, DorreRioConfigMissionReward>();
        foreach (KeyValuePair<string, JSONValue> pair in jSONObject)
        {
            // pair.Value.Array expects every value of the object to be an array.
            missionRewardsDict.Add(pair.Key, new DorreRioConfigMissionReward(pair.Value.Array));
        }
    }

    public JSONObject GenerateJson()
    {
        JSONObject json = new JSONObject();
        foreach (KeyValuePair<string, DorreRioConfigMissionReward> pair in missionRewardsDict)
        {
            json.Add(pair.Key, pair.Value.GenerateJsonArray());
        }
        return json;
    }
}
#endregion
