/*
 * Builds one tutorial mission for each element of the given array and keeps them in array order in
 * tutorialMissionsList.
 */
using UnityEngine;
using System.Collections.Generic;
using Boomlagoon.JSON;

public class DorreRioConfigTutorialMissions
{
    public List<DorreRioConfigTutorialMission> tutorialMissionsList;
    JSONArray tutorialMissionsJson;
    public DorreRioConfigTutorialMissions(JSONArray jSONArray)
    {
        tutorialMissionsList = new List<DorreRioConfigTutorialMission>();
        for (int i = 0; i < jSONArray.Length; i++)
        {
            // Each element is read as an object and parsed by the mission's constructor.
            JSONObject tempJson = jSONArray[i].Obj;
            DorreRioConfigTutorialMission temp = new DorreRioConfigTutorialMission(tempJson);
            tutorialMissionsList.Add(temp);
        }

    }

}
