using Boomlagoon.JSON;

#region Reward.cs
/// <summary>
/// A named reward (achievements, tutorial packs): its type, amount and, for cards, the card ids separated by commas.
/// </summary>
public class DorreRioConfigReward : IDorreRioBasse
{
    public string name;
    public string rewardType;
    public double rewardAmount;
    public string rewardId;

    public DorreRioConfigReward(JSONObject tempJson)
    {
        this.name = tempJson.GetString("name");
        this.rewardType = tempJson.GetString("rewardType");
        this.rewardAmount = tempJson.GetNumber("rewardAmount");
        this.rewardId = tempJson.ContainsKey("rewardId") ? tempJson.GetString("rewardId") : string.Empty;
    }

    public override JSONObject GenerateJson()
    {
        return new JSONObject
        {
            {"name", new JSONValue(this.name)},
            {"rewardType", new JSONValue(this.rewardType)},
            {"rewardAmount", new JSONValue(this.rewardAmount)},
            {"rewardId", new JSONValue(this.rewardId)}
        };
    }
}
#endregion
