/*
 * Business event recording money spent under an event id and a category hierarchy, with a sequence
 * number. GameAnalytics sends the currency code and the amount in cents.
 */
namespace Boomlagoon.Analytics.Event
{
	public class PurchaseEvent : AbstractGeneralEvent, BusinessEvent
	{
		public PurchaseEvent(AnalyticsSession session, string buildString, string eventId, string[] categoryHierarchy, Money moneyUsed, int sequenceNumber) : base(session, buildString, categoryHierarchy) {
			this.EventId = eventId;
			this.MoneyUsed = moneyUsed;
			this.SequenceNumber = sequenceNumber;
		}		
		
		public string EventId { get; private set; }
		public Money MoneyUsed { get; private set; }
		public int SequenceNumber { get; private set; }
	}
}
