/*
 * Describes one outgoing request: its URL, its headers, its body as bytes, and how returned text
 * becomes a response.
 */
using System.Collections.Generic;
using Boomlagoon.Analytics.Response;


namespace Boomlagoon.Analytics.Request
{
    public interface AnalyticsRequest
    {
        string Url { get; }
        IEnumerable<Pair<string, string>> Headers { get; }
        byte[] GetPostData();
        AnalyticsResponse GetResponse(string responseText);
    }
}
