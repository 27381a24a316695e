/*
 * Declares an analytics sink that takes four event kinds through LogEvent overloads, hands back
 * its pending work as requests to send, and can clear its stored events.
 */
using System.Collections.Generic;
using Boomlagoon.Analytics.Event;
using Boomlagoon.Analytics.Event.Interface;
using Boomlagoon.Analytics.Request;


namespace Boomlagoon.Analytics
{
    public interface Analytics
    {
        void LogEvent(UserEvent userEvent);
        void LogEvent(DesignEvent designEvent);
        void LogEvent(BusinessEvent businessEvent);
        void LogEvent(ErrorEvent errorEvent);

        IEnumerable<AnalyticsRequest> GetAllRequests();
        void ClearEvents();
    }
}
