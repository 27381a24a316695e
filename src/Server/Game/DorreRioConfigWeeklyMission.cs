/*
 * Holds one weekly mission read from JSON and writes it back under the same seven keys. Every
 * field, including amount, is read and written as a string. Unlike tutorial missions, the event is
 * always read and always written.
 */
using UnityEngine;
using Boomlagoon.JSON;

public class DorreRioConfigWeeklyMission : IDorreRioBasse
{
    public string name;
    public string displayName;
    public string localizationId;

    public string missionEvent;
    public string amount;
    public string logic;
    public string missionType;
    JSONObject weeklyMissionJson;
    public DorreRioConfigWeeklyMission(JSONObject tempJson)
    {
        name = tempJson.GetString("name");
        displayName= tempJson.GetString("displayName");
        localizationId= tempJson.GetString("localizationId");
        missionEvent = tempJson.GetString("event");
        amount=tempJson.GetString("amount");
        logic=tempJson.GetString("logic");
        missionType = tempJson.GetString("missionType");

    }

    public override JSONObject GenerateJson()
    {
        // Each call rebuilds the object and stores it in weeklyMissionsJson.
        weeklyMissionJson = new JSONObject
        {
            {"name", name},
            {"displayName", displayName},
            {"localizationId", localizationId},
            {"event", missionEvent},
            {"amount", amount},
            {"logic", logic},
            {"missionType", missionType}

        };
        return weeklyMissionJson;
    }
}
