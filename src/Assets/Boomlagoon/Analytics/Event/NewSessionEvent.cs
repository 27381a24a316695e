/*
 * User event marking the start of a session. User comes from the session, which the base never
 * leaves null.
 */
using Boomlagoon.Analytics;
using Boomlagoon.Analytics.User;

namespace Boomlagoon.Analytics.Event
{
	public class NewSessionEvent : AbstractAnalyticsEvent, UserEvent
	{		
		
		public NewSessionEvent(AnalyticsSession session, string buildString) : base(session, buildString) {
		}
		
		public AnalyticsUser User {
			get {
				return Session.User;
			}
		}
	}
}
