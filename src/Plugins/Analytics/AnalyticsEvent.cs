/*
 * Base contract for every event kind: the session it belongs to and a build string.
 */
using Assets.valrara.Analytics.Event;
using Boomlagoon.Analytics.User;


namespace Boomlagoon.Analytics.Event
{
    public interface AnalyticsEvent
    {
        AnalyticsSession Session { get; }
        string BuildString { get; }
    }
}
