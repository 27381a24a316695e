/*
 * Builds a POST body for the server's "test" endpoint from the base request, adding the given save
 * object under "data" when it is not null.
 */
using Boomlagoon.JSON;
using UnityEngine;

public class TemporarySaveServiceRequest : AbstractServiceRequest
{
    public TemporarySaveServiceRequest(JSONObject save)
    {
        CreateRequest(save);
    }

    public override string Url
    {
        get { return NetworkingProperties.SERVER_URL + "test"; }
    }

    private void CreateRequest(JSONObject save)
    {
        var request = CreateRequestBase();
        if (save != null)
        {
            request.Add("data", save);
        }

        SetPostDataFromJson(request);
    }
}
