/*
 * Gathers weekly missions into one dictionary keyed by mission name. They come from an optional
 * "tutorial" object, then the "easy", "normal" and "hard" arrays, in that order. The tier a
 * mission came from is not kept.
 */
using UnityEngine;
using System.Collections.Generic;
using Boomlagoon.JSON;

public class DorreRioConfigWeeklyMissions
{
    public Dictionary<string,DorreRioConfigWeeklyMission> weeklyMissionsDict;
    JSONObject weeklyMissionsJson;

    public DorreRioConfigWeeklyMissions(JSONObject jSONObject)
    {
        weeklyMissionsDict = new Dictionary<string, DorreRioConfigWeeklyMission>();
        JSONObject tutMissionJson = jSONObject.GetObject("tutorial");
        // Only the tutorial entry is checked for null; the three tier arrays are read without a
        // check.
        if (tutMissionJson != null)
        {
            DorreRioConfigWeeklyMission tutMission = new DorreRioConfigWeeklyMission(tutMissionJson);
            weeklyMissionsDict.Add(tutMission.name, tutMission);
        }
        JSONArray easyMissionsArray = jSONObject.GetArray("easy");

        for (int i = 0; i < easyMissionsArray.Length; i++)
        {
            JSONObject tempJson = easyMissionsArray[i].Obj;
            DorreRioConfigWeeklyMission temp = new DorreRioConfigWeeklyMission(tempJson);
            // Dictionary.Add throws on a repeated name, so names must be unique across the
            // tutorial entry and all three tiers.
            weeklyMissionsDict.Add(temp.name,temp);
        }
        JSONArray normalMissionsArray = jSONObject.GetArray("normal");

        for (int i = 0; i < normalMissionsArray.Length; i++)
        {
            JSONObject tempjson = normalMissionsArray[i].Obj;
            DorreRioConfigWeeklyMission temp = new DorreRioConfigWeeklyMission(tempjson);
            weeklyMissionsDict.Add(temp.name, temp);
        }
        JSONArray hardMissionsArray = jSONObject.GetArray("hard");

        for (int i = 0; i < hardMissionsArray.Length; i++)
        {
            JSONObject tempJson = hardMissionsArray[i].Obj;
            DorreRioConfigWeeklyMission temp = new DorreRioConfigWeeklyMission(tempJson);
            weeklyMissionsDict.Add(temp.name, temp);
        }
    }
	
}
