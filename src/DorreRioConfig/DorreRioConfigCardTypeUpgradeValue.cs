using Boomlagoon.JSON;

#region CardTypeUpgradeValue.cs
/// <summary>
/// Upgrade points a sacrificed card of this type letter gives.
/// </summary>
public class DorreRioConfigCardTypeUpgradeValue : IDorreRioBasse
{
    public string type;
    public double value;

    public DorreRioConfigCardTypeUpgradeValue(JSONObject tempJson)
    {
        this.type = tempJson.GetString("type");
        this.value = tempJson.GetNumber("value");
    }

    public override JSONObject GenerateJson()
    {
        return new JSONObject
        {
            {"type", new JSONValue(this.type)},
            {"value", new JSONValue(this.value)}
        };
    }
}
#endregion
