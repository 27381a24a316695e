/*
 * Holds one tutorial mission read from JSON and writes it back under the same keys. The event key
 * is optional in both directions: it is read only when present and written only when non-empty, so
 * an empty event is dropped on output.
 */
using UnityEngine;
using Boomlagoon.JSON;

public class DorreRioConfigTutorialMission : IDorreRioBasse
{
    public string name;
    public string localizationId;
    public double amount;
    public string logic;
    public string missionType;
    //完成条件
    public string missionEvent;
    JSONObject tutorialMissionJson;
    public DorreRioConfigTutorialMission(JSONObject tempJson)
     {
        name = tempJson.GetString("name");
        localizationId = tempJson.GetString("localizationId");
        amount = tempJson.GetNumber("amount");
        logic = tempJson.GetString("logic");
        missionType = tempJson.GetString("missionType");
        if (tempJson.ContainsKey("event"))
        {
            missionEvent = tempJson.GetString("event");
        }

    }
    
    public override JSONObject GenerateJson()
    {
        // Each call builds a new object and stores it in tutorialMissionJson, replacing the
        // previous one.
        tutorialMissionJson = new JSONObject
        {
            {"name", name},
            {"localizationId", localizationId},
            {"amount", amount},
            {"logic", logic},
            {"missionType", missionType}

        };
        if (!string.IsNullOrEmpty(missionEvent))
        {
            tutorialMissionJson.Add("event", missionEvent);
        }
        return tutorialMissionJson;
    }
}
