/*
 * Extends the base and general event contracts with float values keyed by name.
 */
using System.Collections.Generic;
using Assets.valrara.Analytics.Event;


namespace Boomlagoon.Analytics.Event
{
    public interface DesignEvent: AnalyticsEvent, GeneralEvent
    {
        IDictionary<string, float> Values { get; }
    }
}
