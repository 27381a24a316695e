/*
 * Holds an event's session and build string. A null session becomes a new session for user
 * nullUser, so Session is never null.
 */
using Boomlagoon.Analytics;

namespace Boomlagoon.Analytics.Event
{
	public class AbstractAnalyticsEvent : AnalyticsEvent
	{
		public AbstractAnalyticsEvent(AnalyticsSession session, string buildString) {
			if (session == null) {
				session = new AnalyticsSession(new User.BasicAnalyticsUser("nullUser"));
			}
			this.Session = session;
			this.BuildString = buildString;
		}
		
		public AnalyticsSession Session { get; private set; }
		public string BuildString { get; private set; }
	}
}
