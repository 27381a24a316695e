/*
 * Extends the base and general event contracts with an event id, a sequence number and the money
 * used.
 */
using Assets.valrara.Analytics.Event;
using Boomlagoon.Analytics.User;


namespace Boomlagoon.Analytics.Event
{
    public interface BusinessEvent: AnalyticsEvent, GeneralEvent
    {
        string EventId { get; }
        int SequenceNumber { get; }
        Money MoneyUsed { get; }
    }
}
