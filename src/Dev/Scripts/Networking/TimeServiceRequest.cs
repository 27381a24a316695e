/*
 * A request whose constructor sets nothing, aimed at the server's GetTime.ashx endpoint.
 */
using Boomlagoon.JSON;

public class TimeServiceRequest : AbstractServiceRequest
{
    public TimeServiceRequest()
    {
    }

    public override string Url
    {
        get { return NetworkingProperties.SERVER_URL + "GetTime.ashx"; }
    }
}
