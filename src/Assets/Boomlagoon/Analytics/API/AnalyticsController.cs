/*
 * Fans analytics events out to every enabled backend, then turns each backend's queued events into
 * requests for the dispatcher. A caller enables backends, logs events through the typed LogEvent
 * overloads and calls SendAllEvents to flush them. StartSession and EndSession overwrite Session
 * and Build and log a session event. SimpleDesignEvent.Build reads Session and Build when it
 * stamps new events.
 */
using Boomlagoon.Analytics.Event;
using Boomlagoon.Analytics.Event.Interface;
using Boomlagoon.Analytics.Request;
using Boomlagoon.Analytics.Response;
using System.Collections.Generic;

namespace Boomlagoon.Analytics
{
	public class AnalyticsController
	{
		public AnalyticsSession Session { get; private set; }
		public string Build { get; private set; }
		
		private readonly AnalyticsRequestDispatcher requestDispatcher;
		private readonly List<Analytics> analyticsList = new List<Analytics>();
		
		public enum AnalyticsImplementation {
			GameAnalytics,
		}
		
		public AnalyticsController(string buildString, AnalyticsRequestDispatcher requestDispatcher) {
			this.Build = buildString;
			this.requestDispatcher = requestDispatcher;
		}
		
		/// <summary>
		/// Only one backend per exact runtime type is kept. Enabling a second GameAnalytics
		/// instance leaves the first in place and drops the new one.
		/// </summary>
		public void EnableAnalytics(Analytics analytics) {
			var type = analytics.GetType();
			foreach (var entry in analyticsList) {
				if (entry.GetType() == type) {
					return; //Analytics is already enabled
				}
			}
			analyticsList.Add(analytics);
		}
		
		/// <summary>
		/// Each overload hands the event to every enabled backend, in the order they were enabled.
		/// </summary>
		public void LogEvent(UserEvent userEvent) {
			foreach (var analytics in analyticsList) {
				analytics.LogEvent(userEvent);
			}
		}
		
		public void LogEvent(DesignEvent designEvent) {
			foreach (var analytics in analyticsList) {
				analytics.LogEvent(designEvent);
			}
		}
		
		public void LogEvent(BusinessEvent businessEvent) {
			foreach (var analytics in analyticsList) {
				analytics.LogEvent(businessEvent);
			}
		}
		
		public void LogEvent(ErrorEvent errorEvent) {
			foreach (var analytics in analyticsList) {
				analytics.LogEvent(errorEvent);
			}
		}
		
		/// <summary>
		/// Events are cleared once their requests have been handed to the dispatcher, whatever the
		/// responses say. A failed request is only logged, and its events are not queued again.
		/// </summary>
		public void SendAllEvents() {
			foreach (var analytics in analyticsList) {
				var requests = analytics.GetAllRequests();
				foreach (var request in requests) {
					requestDispatcher.DispatchRequest(request, delegate(AnalyticsResponse response) {
						if (response.Ok) {
							return;
						}
						Logger.Error("Failed to send analytics event: " + response.Error, false);
					});
				}
				analytics.ClearEvents();
			}
		}
		
		public void StartSession(AnalyticsSession session, string versionString) {
			this.Build = versionString;
			this.Session = session;
			LogEvent(new NewSessionEvent(Session, versionString));
		}
		
		public void EndSession(AnalyticsSession session, string versionString) {
			this.Build = versionString;
			this.Session = session;
			LogEvent(new EndSessionEvent(Session, versionString));
		}
	}
}
