/*
 * Holds one side mission's fields, which callers fill in because the constructor sets nothing. It
 * writes them as JSON with missionevent under "event" and isbonus under "isBonus".
 */
using Boomlagoon.JSON;
/// <summary>
/// 缓存的服务器支线任务数据
/// </summary>
public class DorreRioServerMissionData : IDorreRioBasse
{
	public string localizationId;
	public string missionevent;
	public double amount;
	public string logic;
	public bool isbonus;
	public double difficulty;

	public DorreRioServerMissionData()
	{ 
	}
    public override JSONObject GenerateJson()
    {
        JSONObject json = new JSONObject
        {
            {"localizationId", localizationId},
            {"event", missionevent},
            {"amount", amount},
            {"logic", logic},
            {"isBonus", isbonus},
            {"difficulty", difficulty},
        };
        return json;
    }
}
