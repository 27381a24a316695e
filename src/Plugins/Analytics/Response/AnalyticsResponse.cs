/*
 * Defines the contract for an analytics call's outcome: a success flag plus error text.
 */
namespace Boomlagoon.Analytics.Response
{
    public interface AnalyticsResponse
    {
        bool Ok { get; }
        string Error { get; }
    }
}
