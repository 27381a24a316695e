/*
 * Error event carrying a message and a severity along with the session and build.
 * GameAnalyticsErrorRequest sends the message and the lower-cased severity name.
 */
using Boomlagoon.Analytics.Event.Interface;
using Boomlagoon.Analytics;

namespace Assets.valrara.Analytics.Event.Implementation
{
	public class ErrorMessageEvent : Boomlagoon.Analytics.Event.AbstractAnalyticsEvent, Boomlagoon.Analytics.Event.Interface.ErrorEvent
	{
		public ErrorMessageEvent(AnalyticsSession session, string buildString, string message, ErrorSeverity severity) : base(session, buildString) {
			this.Message = message;
			this.Severity = severity;
		}
		
		public string Message { get; private set; }
		
		public ErrorSeverity Severity { get; private set; }		
	}
}
