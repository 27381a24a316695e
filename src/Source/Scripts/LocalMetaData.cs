/*
 * Stores the latest server time delta as a float and converts it to and from JSON, keeping the
 * current value when the key is missing.
 */
using Boomlagoon.JSON;

public class LocalMetaData
{
    public float LatestServerTimeDelta { get; set; }

    public LocalMetaData()
    {
        LatestServerTimeDelta = 0f;
    }

    public JSONObject ToJson()
    {
        return new JSONObject()
        {
            { "latestServerTimeDelta", LatestServerTimeDelta }
        };
    }

    public void FromJson(JSONObject json)
    {
        LatestServerTimeDelta = json.ContainsKey("latestServerTimeDelta") ? (float)json.GetNumber("latestServerTimeDelta") : LatestServerTimeDelta;
    }
}
