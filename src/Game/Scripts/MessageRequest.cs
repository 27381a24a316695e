/*
 * Request to a named messaging service that adds the sender's display name to the base JSON that
 * GenericRequest builds.
 */
using UnityEngine;

using System.Collections.Generic;
using Boomlagoon.JSON;

public class MessageRequest : GenericRequest
{
    public MessageRequest(string service, IEnumerable<Pair<string, JSONValue>> keyValuePairs) 
		: base(service, keyValuePairs)
    {
    }

	public MessageRequest(string service, string key, JSONValue jsonValue)
        : base(service, key, jsonValue)
    {
    }

    protected override JSONObject CreateRequestBase()
    {
        var json = base.CreateRequestBase();
        // When the social controller has no current user, the key is still sent, with an empty
        // string rather than null.
        string senderName = null;
        var me = Singleton<GameController>.Instance.SocialController.GetMe();
        if (me != null)
        {
            senderName = me.Name;
        }
        else
        {
            senderName = string.Empty;
        }

        json.Add("senderName", senderName);
        return json;
    }
}
