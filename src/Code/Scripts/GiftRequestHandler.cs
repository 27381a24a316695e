using System;
using System.Collections.Generic;
using Boomlagoon.JSON;

//! A class handling social gifting requests from all social networks. 
public class GiftRequestHandler
{
    private readonly TimeManager tmngr;
    private readonly Dictionary<SocialUserInformation, DateTime> lastRequestSent = new Dictionary<SocialUserInformation, DateTime>();

    //! Init
    public GiftRequestHandler(TimeManager timeManager)
    {
        this.tmngr = timeManager;
    }

    //! Update cooldown states from json
    public void LoadCooldownsFromJson(JSONObject json)
    {
    }

    //! Get the last request time of an individual user.
    public DateTime GetLastRequestSentTime(SocialUserInformation id)
    {
        return this.lastRequestSent.ContainsKey(id) ? this.lastRequestSent[id] : new DateTime(0);
    }

    //! Was a request sent to the friend recently.
    public bool HasCooldownActive(SocialUserInformation id)
    {
        if (!this.lastRequestSent.ContainsKey(id))
        {
            return false;
        }

        DateTime lastRequestSentTo = this.lastRequestSent[id];
        var diff = this.tmngr.GetCurrentTime().Subtract(lastRequestSentTo);
        return diff.TotalMinutes < GameState.Instance.ConfigurationData.GiftRequestTimeoutMinutes;
    }

    //! Send a gifting request to someone.
    public void SendGiftRequestToUser(SocialUserInformation id)
    {
        if (this.HasCooldownActive(id))
        {
            return;
        }

        this.lastRequestSent[id] = this.tmngr.GetCurrentTime();
    }


    //! Clear all request cooldown data.
    public void ClearCooldowns()
    {
        this.lastRequestSent.Clear();
    }

    protected void RequestServerResponse(string userId, bool status)
    {
    }
}
