/*
 * Declares a class built from a JSON array, with a private JSONArray field.
 */
using UnityEngine;
using Boomlagoon.JSON;

public class DorreRioConfigWeeklyMissionDifficultys
{
    JSONArray jSONArray;
    public DorreRioConfigWeeklyMissionDifficultys(JSONArray jSONArray)
    {

    }

}
