using Boomlagoon.JSON;

#region MissionLevelDifficulty.cs
/// <summary>
/// Difficulty (index into the difficulty tables' values) of one mission of the mission map, and whether it is a bonus mission.
/// </summary>
public class DorreRioConfigMissionLevelDifficulty : IDorreRioBasse
{
    public double difficulty;
    public bool isBonus;

    public DorreRioConfigMissionLevelDifficulty(JSONObject tempJson)
    {
        this.difficulty = tempJson.GetNumber("difficulty");
        this.isBonus = tempJson.GetBoolean("isBonus");
    }

    public override JSONObject GenerateJson()
    {
        return new JSONObject
        {
            {"difficulty", new JSONValue(this.difficulty)},
            {"isBonus", new JSONValue(this.isBonus)}
        };
    }
}
#endregion
