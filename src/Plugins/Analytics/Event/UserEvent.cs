/*
 * Adds the user an event refers to, alongside the session and build data.
 */
using Boomlagoon.Analytics.User;


namespace Boomlagoon.Analytics.Event
{
    public interface UserEvent: AnalyticsEvent
    {
        AnalyticsUser User { get; }
    }
}
