/*
 * Defines error severities, ordered from Critical to Debug, and an event that pairs a message with
 * one of them.
 */
using Boomlagoon.Analytics.Event;
using Boomlagoon.Analytics.User;


namespace Boomlagoon.Analytics.Event.Interface
{
    public enum ErrorSeverity
    {
        Critical, Error, Warning, Info, Debug
    }

    public interface ErrorEvent: AnalyticsEvent
    {
        string Message { get; }
        ErrorSeverity Severity { get; }
    }
}
