/*
 * User event marking the end of a session. Its User is read from the session, not stored
 * separately.
 */
using Boomlagoon.Analytics;
using Boomlagoon.Analytics.User;

namespace Boomlagoon.Analytics.Event
{
	public class EndSessionEvent : AbstractAnalyticsEvent, UserEvent
	{
		public EndSessionEvent(AnalyticsSession session, string buildString) : base(session, buildString) {
		}
		
		public AnalyticsUser User {
			get {
				return Session.User;
			}
		}
	}
}
