using System.Collections.Generic;
using UnityEngine;
using Boomlagoon.JSON;

#region EventGroup.cs
public class DorreRioConfigEventGroup {
    /// <summary>
    /// dictionary of event in this group
    /// </summary>
    public Dictionary<double, DorreRioConfigEvent> eventsDict;
    JSONObject eventGroupJson;
    /// <summary>
    /// The group.
    /// </summary>
    public double group;
    /// <summary>
    /// The active.
    /// </summary>
    public bool active;
    /// <summary>
    /// The start time.
    /// </summary>
    public string startTime;
    /// <summary>
    /// The end time.
    /// </summary>
    public string endTime;
    /// <summary>
    /// The refresh time.
    /// </summary>
    public string refreshTime;
    /// <summary>
    /// The icon.
    /// </summary>
    public string icon;
    /// <summary>
    /// The name.
    /// </summary>
    public string name;
    /// <summary>
    /// The t localization identifier.
    /// </summary>
    public string t_localizationId;
    /// <summary>
    /// The d localization identifier.
    /// </summary>
    public string d_localizationId;
    public string stamp;
    /// <summary>
    /// Initializes a new instance of the <see cref="DorreRioConfigEventGroup"/> class.
    /// </summary>
    /// <param name="tempJson">Temp json.</param>
    public DorreRioConfigEventGroup(JSONObject tempJson) {
        group = tempJson.GetNumber("group");
        active = tempJson.GetBoolean("active");
        startTime = tempJson.GetString("startTime");
        endTime = tempJson.GetString("endTime");
        refreshTime = tempJson.GetString("refreshTime");
        icon = tempJson.GetString("icon");
        name = tempJson.GetString("name");
        t_localizationId = tempJson.GetString("t_localizationId");
        d_localizationId = tempJson.GetString("d_localizationId");
        if (tempJson.ContainsKey("stamp"))
        {
            stamp = tempJson.GetString("stamp");
        }
        eventsDict = new Dictionary<double, DorreRioConfigEvent>();
        JSONArray events = tempJson.GetArray("events");
        for( int i = 0; i < events.Length; i++)
        {
            JSONObject tempEvent = events[i].Obj;
            DorreRioConfigEvent tempEventItem = new DorreRioConfigEvent(tempEvent);
            eventsDict.Add(tempEventItem.id,tempEventItem);
        }
    }
    /// <summary>
    /// Generates the json.
    /// </summary>
    /// <returns>The json.</returns>
    public JSONObject GenerateJson()
    {
        JSONArray events = new JSONArray();
        foreach(KeyValuePair<double,DorreRioConfigEvent> item in eventsDict)
        {
            DorreRioConfigEvent eventItem = item.Value;
            events.Add(eventItem.GenerateJson());
        }
        eventGroupJson = new JSONObject{
            {"group",group},
            {"active",active},
            {"startTime",startTime},
            {"endTime", endTime},
            {"refreshTime",refreshTime},
            {"icon", icon},
            {"name",name},
            {"t_localizationId",t_localizationId},
            {"d_localizationId",d_localizationId},
            {"events",events}
        };
        if (!string.IsNullOrEmpty(stamp))
        {
            eventGroupJson.Add("stamp",stamp);
        }
        return eventGroupJson;
    }
}
#endregion
#region EventGroups.cs
public class DorreRioConfigEventGroups {
    /// <summary>
    /// All event groups in this games
    /// </summary>
    public Dictionary<double,DorreRioConfigEventGroup> eventGroupsDict;
    JSONArray eventGroupsJson;
    /// <summary>
    /// Initializes a new instance of the <see cref="DorreRioConfigEventGroups"/> class.
    /// </summary>
    /// <param name="jSONArray">J SO n array.</param>
    public DorreRioConfigEventGroups(JSONArray jSONArray) {
        eventGroupsDict = new Dictionary<double, DorreRioConfigEventGroup>();
        for( int i = 0; i < jSONArray.Length; i++)
        {
            JSONObject tempEventGroup = jSONArray[i].Obj;
            DorreRioConfigEventGroup activityEventGroup = new DorreRioConfigEventGroup(tempEventGroup);
            eventGroupsDict.Add(activityEventGroup.group,activityEventGroup);
        }
    }
    /// <summary>
    /// Generates the json array.
    /// </summary>
    /// <returns>The json array.</returns>
    public JSONArray GenerateJsonArray()
    {
        JSONArray activityArray = new JSONArray();
        foreach (KeyValuePair<double,DorreRioConfigEventGroup> pair in eventGroupsDict )
        {
            DorreRioConfigEventGroup item = pair.Value;
            activityArray.Add(item.GenerateJson());
        }
        return activityArray;
    }

    public DorreRioConfigEvent GetEventByEventId(double CHECK_IN_EVENT_ID)
    {
        foreach (KeyValuePair<double,DorreRioConfigEventGroup> pair in eventGroupsDict )
        {
            DorreRioConfigEventGroup item = pair.Value;
            foreach (KeyValuePair<double,DorreRioConfigEvent> eventPair in item.eventsDict )
            {
                DorreRioConfigEvent eventItem = eventPair.Value;
                if (eventItem.id == CHECK_IN_EVENT_ID)
                {
                    return eventItem;
                }
            }
        }
        return null;
    }

    public DorreRioConfigEventGroup GetEventGroupByEventId(double eventId)
    {
        foreach (KeyValuePair<double,DorreRioConfigEventGroup> pair in eventGroupsDict )
        {
            DorreRioConfigEventGroup item = pair.Value;
            foreach (KeyValuePair<double,DorreRioConfigEvent> eventPair in item.eventsDict )
            {
                DorreRioConfigEvent eventItem = eventPair.Value;
                if (eventItem.id == eventId)
                {
                    return item;
                }
            }
        }
        return null;
    }
}
#endregion
#region Event.cs
/// <summary>
/// Q q local config event.
/// </summary>
public class DorreRioConfigEvent : IDorreRioBasse {
    /// <summary>
    /// The identifier.
    /// </summary>
    public double id;
    /// <summary>
    /// The type.
    /// </summary>
    public string type;
    /// <summary>
    /// The value.
    /// </summary>
    public double value;
    /// <summary>
    /// The event rewards.
    /// </summary>
    public List<QQBaseReward> rewardList;
    /// <summary>
    /// Initializes a new instance of the <see cref="DorreRioConfigEvent"/> class.
    /// </summary>
    /// <param name="eventObj">Event object.</param>
    public DorreRioConfigEvent(JSONObject eventObj) {
        id = eventObj.GetNumber("id");
        type = eventObj.GetString("type");
        value = eventObj.GetNumber("value");
        rewardList = new List<QQBaseReward>();
        JSONArray eventRewardsArray = eventObj.GetArray("eventRewards");
        for (int i = 0; i < eventRewardsArray.Length; i++) {
            JSONObject tempReward = eventRewardsArray [i].Obj;
            QQBaseReward eventReward = new QQBaseReward (tempReward);
            rewardList.Add (eventReward);
        }
    }
    /// <summary>
    /// Generates the json.
    /// </summary>
    /// <returns>The json.</returns>
    public override JSONObject GenerateJson()
    {
        JSONArray eventRewardsArray = new JSONArray();
        foreach (QQBaseReward item in rewardList )
        {
            eventRewardsArray.Add(item.GenerateJson());
        }
        JSONObject eventJson = new JSONObject { 
            { "id",id},
            {"type", type },
            {"value", value },
            {"eventRewards", eventRewardsArray}
        };
        return eventJson;
    }
}
#endregion

#region IAPs.cs
public class DorreRioConfigIap : IDorreRioBasse {
    /// <summary>
    /// The name.
    /// </summary>
    public string name;
    /// <summary>
    /// The apple.
    /// </summary>
    public string apple;
    /// <summary>
    /// The google.
    /// </summary>
    public string google;
    /// <summary>
    /// The ch.
    /// </summary>
    public string ch;
    /// <summary>
    /// The price.
    /// </summary>
    public string price;
    public string desc;
    JSONObject iapJson;
    /// <summary>
    /// Initializes a new instance of the <see cref="DorreRioConfigIap"/> class.
    /// </summary>
    /// <param name="tempIap">Temp iap.</param>
    public DorreRioConfigIap(JSONObject tempIap)
    {
        this.name = tempIap.GetString("name");
        this.apple = tempIap.GetString("apple");
        this.google = tempIap.GetString("google");
        this.ch = tempIap.GetString("ch");
        this.price = tempIap.GetString("price");
        this.desc = tempIap.ContainsKey("desc")? tempIap.GetString("desc") : string.Empty;
    }
    /// <summary>
    /// Generates the json.
    /// </summary>
    /// <returns>The json.</returns>
    public override JSONObject GenerateJson()
    {
        this.iapJson  = new JSONObject();
        iapJson.Add("name",new JSONValue(this.name));
        iapJson.Add("apple",new JSONValue(this.apple));
        iapJson.Add("google",new JSONValue(this.google));
        iapJson.Add("ch",new JSONValue(this.ch));
        iapJson.Add("price",new JSONValue(this.price));
        return iapJson;
    }
}
#endregion
#region IAPs.cs
/// <summary>
/// Q q local config iaps.
/// </summary>
public class DorreRioConfigIaps
{
    public Dictionary<string,DorreRioConfigIap> iapsDict;
    public JSONArray iapsArray;
    /// <summary>
    /// Initializes a new instance of the <see cref="DorreRioConfigIaps"/> class.
    /// </summary>
    /// <param name="jSONArray">J SO n array.</param>
    public DorreRioConfigIaps(JSONArray jSONArray)
    {
        iapsDict = new Dictionary<string, DorreRioConfigIap>();
        for( int i = 0; i < jSONArray.Length; i++)
        {
            JSONObject tempIap = jSONArray[i].Obj;
            DorreRioConfigIap iap = new DorreRioConfigIap(tempIap);
            iapsDict.Add(iap.name,iap);
        }
    }

    public JSONArray GenerateJsonArray()
    {
        iapsArray = new JSONArray();
        foreach (KeyValuePair<string,DorreRioConfigIap> pair in iapsDict )
        {
            DorreRioConfigIap item = pair.Value;
            JSONObject json = item.GenerateJson();
            iapsArray.Add(json);
        }
        return iapsArray;
    }
}
#endregion
