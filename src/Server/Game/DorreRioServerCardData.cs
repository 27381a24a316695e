/*
 * Holds one card's id, level, count, unlock flag and upgrade progress, and writes all five as a
 * JSON object with keys named after the fields. A new card starts unlocked with an empty id.
 */
using Boomlagoon.JSON;

public class DorreRioServerCardData : IDorreRioBasse
{
    public string id = string.Empty;
    public int level;
    public int amount;
    public bool unlocked = true;
    public int upgradeProgress;

    public DorreRioServerCardData()
    {
        
    }

    public override JSONObject GenerateJson()
    {
        JSONObject json = new JSONObject
        {
            {"id", id},
            {"level", level},
            {"amount", amount},
            {"unlocked", unlocked},
            {"upgradeProgress", upgradeProgress}
        };
        return json;
    }
}
